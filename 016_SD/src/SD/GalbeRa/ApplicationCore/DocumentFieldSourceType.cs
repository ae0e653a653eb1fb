using System;

namespace SD.GalbeRa.ApplicationCore
{
    /// <summary>
    /// Enum for identifying the type of the source for the document field
    /// </summary>
    public enum DocumentFieldSourceType
    {
        /// <summary>
        /// Unknown is 0; the real kinds start at 1.
        /// </summary>
        Unknown,
        EntityField,
        Document,
        ListOfDocuments,
        /// <summary>
        /// No source: same value as Unknown
        /// </summary>
        NoSource = Unknown,
        /// <summary>
        /// A single embedded document: same value as Document
        /// </summary>
        EmbeddedDocument = Document,
        /// <summary>
        /// A list of documents, each the root of its own document structure: same value as ListOfDocuments
        /// </summary>
        RootDocument = ListOfDocuments,
        /// <summary>
        /// Same value as ListOfDocuments.
        /// </summary>
        EntityList = ListOfDocuments,
        /// <summary>
        /// Same value as ListOfDocuments.
        /// </summary>
        Navigator = ListOfDocuments,
        /// <summary>
        /// Same value as EntityField.
        /// </summary>
        DocumentField = EntityField,
        /// <summary>
        /// A property of the document
        /// </summary>
        Property = 4,
        /// <summary>
        /// A filter property of the document
        /// </summary>
        FilterProperty = 5
    }
}
