using System;
using System.ComponentModel.Design.Serialization;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Xml.XPath;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Design;


namespace ILOG.Diagrammer
{
    /// <summary>
    /// Represents a change in a style object.
    /// </summary>
    public class StyleChangeEventArgs : EventArgs
    {
        private StyleChangeType _type;

        /// <summary>
        /// Only library code can raise these events. Subscribers only read the type.
        /// </summary>
        internal StyleChangeEventArgs(StyleChangeType type)
        {
            _type = type;
        }

        /// <summary>
        /// Returns the change type.
        /// </summary>
        public StyleChangeType ChangeType
        {
            get { return _type; }
        }
    }
}
