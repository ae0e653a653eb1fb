using System.Collections;

namespace ILOG.Diagrammer.SVG.Css {
    /// <summary>
    /// Represent a CSS selector, like
    /// prefix1#tag:pseudo2[att1="value"][att2][att3]:pseudo2.cl1.cl2
    /// or
    /// tag
    /// no white spaces are allowed for selector
    /// </summary>
    internal sealed class Selector {
        public const int DESCENDANT = 0;
        public const int CHILD = 1;
        public const int ADJACENT = 2;

        /// <summary>
        /// "*" stands for any element when no tag is given.
        /// </summary>
        public string _root = "*"; // default
        public ArrayList _classes = new ArrayList(2); // of string
        public bool _isID; // # instead of .
        public string _id;
        private ArrayList _pseudoV = new ArrayList(1); // of string
        /// <summary>
        /// Null until Cleanup is called.
        /// </summary>
        public string[] _pseudo;
        private ArrayList _attV = new ArrayList(1); // of Attribute
        /// <summary>
        /// Null until Cleanup is called.
        /// </summary>
        public Attribute[] _attributes;
        public int _transition; // space: DESCENDANT, > : CHILD

        public void AddClass(string CSSclass) {
            _classes.Add(CSSclass);
        }

        public void AddPseudo(string pseudo) {
            _pseudoV.Add(pseudo);
        }

        public void AddAttribute(Attribute att) {
            _attV.Add(att);
        }

        /// <summary>
        /// Must be called once, after every AddPseudo and AddAttribute call. After it runs, those
        /// two methods and a second Cleanup throw NullReferenceException because the lists are
        /// null. _classes is left as a list.
        /// </summary>
        public void Cleanup() {
            _pseudo = new string[_pseudoV.Count];
            _pseudoV.CopyTo(_pseudo);
            _attributes = new Attribute[_attV.Count];
            _attV.CopyTo(_attributes);
            // the temporary lists are no longer used after Cleanup
            _pseudoV = null;
            _attV = null;
        }
    }
}
