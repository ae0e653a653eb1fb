using System.Collections.Generic;
using System.Xml;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
    /// <summary>
    /// Contains information about a platform. For multi-platform database targets, different
    /// platform values apply. The platform is loaded by the internal version of the Task-XML
    /// file and available when a task has been executed. 
    /// </summary>
    public class Platform
    {
        #region Class Member Declarations

        private string _name;
        private Dictionary<string, string> _aspects;

        #endregion Class Member Declarations

        /// <summary>
        /// Default CTor
        /// </summary>
        public Platform()
        {
            _aspects = new Dictionary<string, string>();
            _name = string.Empty;
        }


        #region Static Parsing Methods

        /// <summary>
        /// Will parse the given rootNode into a Platform object.
        /// </summary>
        /// <param name="rootNode">Node with in it the specification of a platform under
        /// the Task-xml v1.x format.</param>
        /// <returns>Filled Platform object with the information supplied with the root node.</returns>
        public static Platform ParsePlatformDefinitionNode(XmlNode rootNode)
        {
            // The sd prefix used in the XPath below has to be registered in this namespace
            // manager, otherwise the query cannot resolve it.
            XmlNamespaceManager nsmgr = GeneralUtils.GetNamespaceManager(rootNode.OwnerDocument);
            Platform toReturn = new Platform();
            toReturn.Name = GeneralUtils.GetAttributeValue(rootNode, "name");

            // parse the aspects
            XmlNodeList aspectList = rootNode.SelectNodes("/sd:platform/sd:aspects/*", nsmgr);

            foreach (XmlNode nodeAspect in aspectList)
            {
                string pName = GeneralUtils.GetAttributeValue(nodeAspect, "name");
                string pValue = GeneralUtils.GetAttributeValue(nodeAspect, "value");

                // Aspects with no name are skipped. A repeated name overwrites the earlier one, so
                // the last value wins.
                if (pName.Length > 0)
                {
                    toReturn.Aspects[pName] = pValue;
                }
            }
        
            return toReturn;
        }

        #endregion Static Parsing Methods


        #region Class Public Methods

        /// <summary>
        /// Retrieves the value mapped to the Aspect specified with the parameter name. If no 
        /// aspect with the name specified is found, an empty string is returned.
        /// </summary>
        /// <param name="name">Name of the Aspec to return the value of.</param>
        /// <returns>Value found, or empty string</returns>
        public string GetAspectValue(string name)
        {
            string toReturn = string.Empty;
            // When the key is missing, TryGetValue sets the out value to null. It is reset to
            // empty so that callers never get null for a missing aspect.
            if (!_aspects.TryGetValue(name, out toReturn))
            {
                toReturn = string.Empty;
            }
            return toReturn;
        }

        #endregion Class Public Methods

        
        #region Class Property Definitions

        /// <summary>
        /// Returns the collection of Platform 'Aspects', which are: key/value pairs of properties
        /// of the target Platform, containing for example database type information, naming style
        /// information and format option information.
        /// </summary>
        public Dictionary<string, string> Aspects
        {
            // The live dictionary is returned, and callers can add or remove aspects directly.
            get { return _aspects; }
        }

        /// <summary>
        /// Gets/sets the platform name.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        #endregion Class Property Definitions
    }
}
