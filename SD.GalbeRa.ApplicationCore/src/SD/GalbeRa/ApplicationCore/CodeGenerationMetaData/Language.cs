using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Class which holds the information about a language.
	/// </summary>
	public class Language
	{
		#region Class Member Declarations
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		private readonly Dictionary<string, string> _keywords;
		#endregion


		/// <summary>
		/// CTor, inits owned members.
		/// </summary>
		public Language()
		{
			_keywords = new Dictionary<string, string>();
			this.Name = string.Empty;
			this.FileExtension = string.Empty;
			this.ArrayIndexOperatorCloseChar = "]";
			this.ArrayIndexOperatorOpenChar = "[";
			this.HasArrayIndexOperatorOnIdentifier = false;
			this.LineConcatenator = string.Empty;
			this.SupportsNamespaces = true;
		}


		/// <summary>
		/// Parses the language definition node.
		/// </summary>
		/// <param name="languageNode">The language node.</param>
		/// <returns></returns>
		public static Language ParseLanguageDefinitionNode(XmlNode languageNode)
		{
			// The keyword query below uses the "sd" prefix, so it needs the namespace manager from
			// the owning document.
			var nsMgr = languageNode.OwnerDocument.GetNamespaceManager();
			var toReturn = new Language();
			toReturn.Name = languageNode.GetAttributeValue("name");
			toReturn.FileExtension = languageNode.GetAttributeValue("fileExtension");
			// The constructor defaults for these members are overwritten with the raw attribute
			// values, even when those values are empty.
			toReturn.ArrayIndexOperatorCloseChar = languageNode.GetAttributeValue("arrayIndexOperatorCloseChar");
			toReturn.ArrayIndexOperatorOpenChar = languageNode.GetAttributeValue("arrayIndexOperatorOpenChar");
			// Unlike isDefault in Platform, these booleans are parsed with no length check, so the
			// attributes are required or XmlConvert throws.
			toReturn.HasArrayIndexOperatorOnIdentifier = XmlConvert.ToBoolean(languageNode.GetAttributeValue("hasArrayIndexOperatorOnIdentifier"));
			toReturn.LineConcatenator = languageNode.GetAttributeValue("lineConcatenator");
			toReturn.SupportsNamespaces = XmlConvert.ToBoolean(languageNode.GetAttributeValue("supportsNamespaces"));
			toReturn.AttributeAssignmentOperator = languageNode.GetAttributeValue("attributeAssignmentOperator");
			// Of all the attributes, only the assignment operator and the attribute pattern get
			// fallbacks when empty.
			if(toReturn.AttributeAssignmentOperator.Length <= 0)
			{
				toReturn.AttributeAssignmentOperator = "=";
			}
			toReturn.AttributePattern = languageNode.GetAttributeValue("attributePattern");
			if(toReturn.AttributePattern.Length <= 0)
			{
				// {0} is a format placeholder; with "Obsolete" this pattern gives "[Obsolete]".
				toReturn.AttributePattern = "[{0}]";
			}
			// The absolute path is evaluated from the document root, so languageNode has to be the
			// language element of its own document.
			var keywords = languageNode.SelectNodes("/sd:language/sd:keywords/*", nsMgr);
			if(keywords != null)
			{
				foreach(XmlNode currentNode in keywords)
				{
					string keyName = currentNode.GetAttributeValue("name");
					string keyValue = currentNode.GetAttributeValue("value");
					// Keywords without a name are skipped; a repeated name overwrites the earlier
					// one.
					if(keyName.Length > 0)
					{
						toReturn.Keywords[keyName] = keyValue;
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the specified keyword value. If it isn't present in the keyword collection, the method returns
		/// string.Empty
		/// </summary>
		/// <param name="keywordName">Name of the keyword.</param>
		/// <returns></returns>
		public string GetKeyword(string keywordName)
		{
			// A missing keyword returns an empty string, never null.
			return _keywords.GetValue(keywordName) ?? string.Empty;
		}




		#region Class property Declarations
		/// <summary>
		/// Gets or sets the array index operator close char.
		/// </summary>
		public string ArrayIndexOperatorCloseChar { get; set; }


		/// <summary>
		/// Gets or sets the array index operator open char.
		/// </summary>
		public string ArrayIndexOperatorOpenChar { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this instance has array index operator on identifier.
		/// </summary>
		public bool HasArrayIndexOperatorOnIdentifier { get; set; }


		/// <summary>
		/// Gets or sets the file extension.
		/// </summary>
		public string FileExtension { get; set; }

		/// <summary>
		/// Gets the keywords.
		/// </summary>
		public Dictionary<string, string> Keywords
		{
			get { return _keywords; }
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the line concatenator.
		/// </summary>
		public string LineConcatenator { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this instance supports namespaces.
		/// </summary>
		public bool SupportsNamespaces { get; set; }


		/// <summary>
		/// Gets or sets the attribute pattern.
		/// </summary>
		public string AttributePattern { get; set; }


		/// <summary>
		/// Gets or sets the assignment operator.
		/// </summary>
		/// <value>The assignment operator.</value>
		public string AttributeAssignmentOperator { get; set; }
		#endregion
	}
}
