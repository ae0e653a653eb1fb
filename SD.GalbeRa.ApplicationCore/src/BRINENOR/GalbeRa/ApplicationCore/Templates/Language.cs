namespace BRINENOR.GalbeRa.ApplicationCore.Templates
{
	/// <summary>
	/// Configuration element which defines a language in .Templates.config
	/// </summary>
	public class Language
	{
		#region Class Member Declarations
		private string _name;
		private string _fileExtension;
		private string _arrayIndexOperatorOpenChar;
		private string _arrayIndexOperatorCloseChar;
		private string _lineConcatenator;
		private bool _hasArrayIndexOperatorOnIdentifier;
		private System.Collections.Generic.Dictionary<string, string> _keywords;
		#endregion

	
		#region Class Property Declarations
		/// <summary>Gets or sets the array index operator close char.</summary>
		/// <value>The array index operator close char.</value>
		public string ArrayIndexOperatorCloseChar 
		{
			get { return _arrayIndexOperatorCloseChar; }
			set { _arrayIndexOperatorCloseChar = value; }
		}
		
		/// <summary>Gets or sets the array index operator open char.</summary>
		/// <value>The array index operator open char.</value>
		public string ArrayIndexOperatorOpenChar 
		{
			get { return _arrayIndexOperatorOpenChar; }
			set { _arrayIndexOperatorOpenChar = value; }
		}

		/// <summary>Gets or sets a value indicating whether this instance has array index operator on identifier.</summary>
		/// <value>
		/// 	<c>true</c> if this instance has array index operator on identifier; otherwise, <c>false</c>.</value>
		public bool HasArrayIndexOperatorOnIdentifier 
		{
			get { return _hasArrayIndexOperatorOnIdentifier; }
			set { _hasArrayIndexOperatorOnIdentifier = value; }
		}
		
		/// <summary>Gets or sets the file extension.</summary>
		/// <value>The file extension.</value>
		public string FileExtension 
		{
			get { return _fileExtension; }
			set { _fileExtension = value; }
		}	
	
		/// <summary>
		/// Gets a dictionary of keywords, with an in-code key and a templatecode language specific representation
		/// </summary>
		/// <value>The keywords.</value>
		public System.Collections.Generic.Dictionary<string, string> Keywords 
		{
			get { return _keywords; }
		}

		/// <summary>Returns the name of the language.</summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>Gets or sets the line concatenator.</summary>
		/// <value>The line concatenator.</value>
		public string LineConcatenator
		{
			get { return _lineConcatenator; }
			set { _lineConcatenator = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public Language()
		{
			_keywords = new System.Collections.Generic.Dictionary<string, string>();
			_name = "";
			_fileExtension = "";
			// These are the defaults if the object is built in code. ParseLanguageDefinitionNode
			// overwrites them with the attribute values.
			_arrayIndexOperatorCloseChar = "]";
			_arrayIndexOperatorOpenChar = "[";
			_hasArrayIndexOperatorOnIdentifier = false;
			_lineConcatenator = "";
		}
		#endregion


		/// <summary>Parses the language definition node.</summary>
		/// <param name="languageNode">The XML node to parse.</param>
		/// <returns>parsed instance</returns>
		public static Language ParseLanguageDefinitionNode(System.Xml.XmlNode languageNode)
		{
			System.Xml.XmlNamespaceManager nsmgr = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetNamespaceManager(languageNode.OwnerDocument);
			
			Language toReturn = new Language();
			toReturn.Name = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "name");
			toReturn.FileExtension = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "fileExtension");
			toReturn.ArrayIndexOperatorCloseChar = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "arrayIndexOperatorCloseChar");
			toReturn.ArrayIndexOperatorOpenChar = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "arrayIndexOperatorOpenChar");
			// XmlConvert accepts only "true", "false", "1" or "0". Any other value throws, so a
			// missing attribute fails if GetAttributeValue returns an empty string.
			toReturn.HasArrayIndexOperatorOnIdentifier = System.Xml.XmlConvert.ToBoolean(BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "hasArrayIndexOperatorOnIdentifier"));
			toReturn.LineConcatenator = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(languageNode, "lineConcatenator");

			// This path is absolute from the document root, so it reads keywords from the root
			// sd:language element whatever node was passed in.
			System.Xml.XmlNodeList keywordItems = languageNode.SelectNodes("/sd:language/sd:keywords/*", nsmgr);
			string name, value;
			foreach(System.Xml.XmlNode keywordItem in keywordItems)
			{
				name = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(keywordItem, "name");
				value = BRINENOR.GalbeRa.ApplicationCore.GeneralUtils.GetAttributeValue(keywordItem, "value");
				// Keywords without a name are skipped. A repeated name keeps its last value.
				if(name.Length > 0)
				{
					toReturn.Keywords[name] = value;
				}
			}
			return toReturn;
		}


		/// <summary>Gets the keyword.</summary>
		/// <param name="keywordName">Name of the keyword.</param>
		/// <returns>The templatecode specific item for the specified generic keywordname</returns>
		public string GetKeyword(string keywordName)
		{
			string toReturn = string.Empty;
			// An unknown keyword gives an empty string and never throws. A null keyword name still
			// throws from the dictionary.
			if(!_keywords.TryGetValue(keywordName, out toReturn))
			{
				toReturn = string.Empty;
			}
			return toReturn;
		}
	}
}
