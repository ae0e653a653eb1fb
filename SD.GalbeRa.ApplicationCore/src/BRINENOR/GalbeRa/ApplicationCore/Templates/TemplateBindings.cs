using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;

using BRINENOR.GalbeRa.ApplicationCore;

namespace BRINENOR.GalbeRa.ApplicationCore.Templates
{
	/// <summary>
	/// Actual bindings object, defined by a templateBindings object.
	/// </summary>
	public class TemplateBindings
	{
		#region Members
		private int _precedenceLevel;
		private string _name, _description, _driverID, _rootFolder, _fileName;
		/// <summary>
		/// Keyed first by template ID, then by language name. Platform is not part of the key, so
		/// bindings for several platforms collapse into one entry per language.
		/// </summary>
		private Dictionary<string, Dictionary<string, FilenameTemplateLanguage>> _bindingsPerLanguage;
		/// <summary>
		/// Same shape as the bindings: template ID, then language, then file contents. It is filled
		/// only by LoadTemplateFilesContents.
		/// </summary>
		private Dictionary<string, Dictionary<string, string>> _templateContentsPerLanguage;
		private List<string> _supportedLanguages;
		private List<string> _supportedPlatforms;
		/// <summary>
		/// Static and overwritten on every parse, so parsing two bindings documents at the same
		/// time on different threads would share one manager.
		/// </summary>
		private static XmlNamespaceManager _nsManager = null;
		#endregion

		/// <summary>CTor, inits all members</summary>
		public TemplateBindings()
		{
			// Default precedence used when an object is built in code. ParseTemplateBindingsNode
			// always replaces it with the attribute value.
			_precedenceLevel = 10;
			_name = string.Empty;
			_description = string.Empty;
			_driverID = string.Empty;
			_rootFolder = string.Empty;
			_fileName = string.Empty;
			_bindingsPerLanguage = new Dictionary<string, Dictionary<string, FilenameTemplateLanguage>>();
			_templateContentsPerLanguage = new Dictionary<string, Dictionary<string, string>>();
			_supportedLanguages = new List<string>();
			_supportedPlatforms = new List<string>();
		}


		/// <summary>
		/// Gets the text representation of the binding objet, the name of the binding
		/// </summary>
		/// <returns>a string representation of this binding object</returns>
		public override string ToString()
		{
			return _name;
		}


		/// <summary>
		/// Gets the contents of a template file, if available. If the contents of the file aren't available,
		/// it will return String.Empty. The caller can't distinguish between an error and a not available template
		/// file.
		/// </summary>
		/// <param name="templateID">The template ID to grab the content for</param>
		/// <param name="platformName">Name of the target platform.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <returns>Contents of the file or String.Empty of not available.</returns>
		public string GetTemplateFileContents(string templateID, string platformName, string languageName)
		{
			// Language and platform are checked before the lookup. A template ID that is loaded
			// for an unsupported language or platform therefore still yields empty.
			if(!_supportedLanguages.Contains(languageName))
			{
				return string.Empty;
			}
			if(!_supportedPlatforms.Contains(platformName))
			{
				return string.Empty;
			}
			if(!_templateContentsPerLanguage.ContainsKey(templateID))
			{
				return string.Empty;
			}
			if(!_templateContentsPerLanguage[templateID].ContainsKey(languageName))
			{
				return string.Empty;
			}
			// Platform is not used in the key. Any supported platform returns the same contents
			// for a given ID and language.
			return _templateContentsPerLanguage[templateID][languageName];
		}


		/// <summary>
		/// Method to return the filename associated with the given templateID by this bindings object.
		/// </summary>
		/// <param name="templateID">The template ID to return the filename for.</param>
		/// <param name="platformName">Name of the target platform.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <returns>a complete path to the template using this binding.</returns>
		public string GetTemplateFileName(string templateID, string platformName, string languageName)
		{
			// check if the language and template platform are supported
			if(!_supportedLanguages.Contains(languageName))
			{
				return string.Empty;
			}
			if(!_supportedPlatforms.Contains(platformName))
			{
				return string.Empty;
			}
			if(!_bindingsPerLanguage.ContainsKey(templateID))
			{
				return string.Empty;
			}
			if(!_bindingsPerLanguage[templateID].ContainsKey(languageName))
			{
				return string.Empty;
			}
			// Example: a root of "C:\T" and a filename of "a\b.template" give "C:\T\a\b.template".
			// If Filename is rooted, Path.Combine returns it unchanged.
			return Path.Combine(_rootFolder, _bindingsPerLanguage[templateID][languageName].Filename);
		}


		/// <summary>Returns a list which contains all distinct template ids for the given language as keys</summary>
		/// <param name="languageName">name of language</param>
		/// <returns>a list containing all distinct template ids for the given language name</returns>
		public List<string> GetDistinctTemplateIDs(string languageName)
		{
			var toReturn = new List<string>();
			foreach(KeyValuePair<string, Dictionary<string, FilenameTemplateLanguage>> pair in _bindingsPerLanguage)
			{
				if(pair.Value.ContainsKey(languageName))
				{
					toReturn.Add(pair.Key);
				}
			}
			return toReturn;
		}


		/// <summary>Returns a list which contains all distinct template ids for the given language which have
		/// filenames ending with the given template extension (e.g. ".vb", case insensitive) as keys</summary>
		/// <param name="languageName">name of language</param>
		/// <param name="templateExtension">template extension</param>
		/// <returns>a list containing all distinct template ids for the given language name and filenames for templates which
		/// end with the given template extension</returns>
		public List<string> GetDistinctTemplateIDs(string languageName, string templateExtension)
		{
			var toReturn = new List<string>();
			foreach(KeyValuePair<string, Dictionary<string, FilenameTemplateLanguage>> pair in _bindingsPerLanguage)
			{
				// Only the filename is lowercased. The extension passed in must already be
				// lowercase, otherwise nothing matches.
				if(pair.Value.ContainsKey(languageName) &&
					pair.Value[languageName].Filename.ToLowerInvariant().EndsWith(templateExtension))
				{
					toReturn.Add(pair.Key);
				}
			}
			return toReturn;
		}


		/// <summary>Method to load the contents of the template files available through this bindings object. The contents are
		/// stored per template id and per language.</summary>
		public void LoadTemplateFilesContents()
		{
			foreach(KeyValuePair<string, Dictionary<string, FilenameTemplateLanguage>> templateIDFilePair in _bindingsPerLanguage)
			{
				// an entry for every template id.
				Dictionary<string, string> dictEntry = null;
				// An existing per-ID dictionary is reused. On a second call, Add below throws on
				// keys that are already loaded.
				if(!_templateContentsPerLanguage.TryGetValue(templateIDFilePair.Key, out dictEntry))
				{
					// load the contents for it per language
					dictEntry = new Dictionary<string, string>();
					_templateContentsPerLanguage.Add(templateIDFilePair.Key, dictEntry);
				}
				
				foreach(KeyValuePair<string, FilenameTemplateLanguage> templateData in templateIDFilePair.Value)
				{
					// load the filename and read the contents of this file
					string filename = templateData.Value.Filename;
					string combinedFilename = Path.Combine(_rootFolder, filename);
					// Missing files are skipped silently, so their ID and language have no entry
					// and GetTemplateFileContents returns empty.
					if(File.Exists(combinedFilename))
					{
						// If ReadToEnd throws, Close is never reached and the file handle stays
						// open until finalization.
						StreamReader reader = new StreamReader(combinedFilename);
						string toWrite = reader.ReadToEnd();
						reader.Close();
						
						dictEntry.Add(templateData.Key, toWrite);
					}
				}
			}
		}


		/// <summary>Parses a templateBindings node and returns the filled object.</summary>
		/// <param name="node">The node.</param>
		/// <param name="platforms">List of platforms</param>
		/// <returns>The fully parsed and filled TemplateBindings node.</returns>
		public static TemplateBindings ParseTemplateBindingsNode(XmlNode node, ICollection<string> platforms)
		{
			// The manager must be set before ParsePlatforms and ParseLanguageNodes, because both
			// query with the "sd" prefix.
			_nsManager = GeneralUtils.GetNamespaceManager(node.OwnerDocument);
			TemplateBindings toReturn = new TemplateBindings();
			toReturn.Name = GeneralUtils.GetAttributeValue(node, "name");
			toReturn.DriverID = GeneralUtils.GetAttributeValue(node, "databaseDriverID");
			toReturn.Description = GeneralUtils.GetAttributeValue(node, "description");
			// XmlConvert.ToInt32 throws when the attribute is absent or not an integer, so
			// precedenceLevel is effectively required.
			toReturn._precedenceLevel = System.Xml.XmlConvert.ToInt32(GeneralUtils.GetAttributeValue(node, "precedenceLevel"));
			// parse the platforms
			ICollection<string> supportedPlatforms = ParsePlatforms(node, platforms);
			toReturn._supportedPlatforms.AddRange(supportedPlatforms);
			ParseLanguageNodes(toReturn, node, supportedPlatforms);

			return toReturn;
		}


		/// <summary>Parses the XML for the platforms in a templateBinding file node. If not present, assumes this bindings object
		/// supports all passed in platforms</summary>
		/// <param name="node">The node to parse</param>
		/// <param name="platforms">The platforms to assume when no platforms node is present.</param>
		/// <returns>A collection of platforms which are to be assumed are supported by this bindings file.</returns>
		private static ICollection<string> ParsePlatforms(XmlNode node, ICollection<string> platforms)
		{
			ICollection<string> toReturn = new List<string>();
			// The XPath is absolute and starts at the document root, so the node passed in only
			// supplies the document. Its own position does not matter.
			XmlNodeList platformsList = node.SelectNodes("/sd:templateBindings/sd:supportedPlatforms/sd:platform", _nsManager);
			foreach(XmlNode platformNode in platformsList)
			{
				toReturn.Add(GeneralUtils.GetAttributeValue(platformNode, "name"));
			}
			// An empty platforms list means no restriction. The caller's collection itself is
			// returned and later copied into _supportedPlatforms.
			if(toReturn.Count <= 0)
			{
				// none found. Accept all
				return platforms;
			}
			return toReturn;
		}


		/// <summary>Parses all children language nodes found and gathers all templateBinding nodes in it and parses those.</summary>
		/// <param name="toReturn">The templateBindings object to return, already partly filled with data</param>
		/// <param name="node">The templateBindings node.</param>
		/// <param name="platforms">The platforms.</param>
		private static void ParseLanguageNodes(TemplateBindings toReturn, XmlNode node, ICollection<string> platforms)
		{
			// Absolute path, like the one in ParsePlatforms. Only language nodes directly under
			// the root templateBindings element are read.
			XmlNodeList languageList = node.SelectNodes("/sd:templateBindings/sd:language", _nsManager);
			foreach(XmlNode languageNode in languageList)
			{
				string languageName = GeneralUtils.GetAttributeValue(languageNode, "name");
				XmlNodeList templateBindingsOnPlatform = languageNode.SelectNodes("sd:templateBinding", _nsManager);
				foreach(XmlNode templateBindingNode in templateBindingsOnPlatform)
				{
					ParseTemplateBindingNode(toReturn, templateBindingNode, languageName, platforms);
				}
				// A language is added as supported even when it has no templateBinding children.
				// Duplicate language nodes add the name twice.
				toReturn.SupportedLanguages.Add(languageName);
			}
		}


		/// <summary>Parses the template binding node found into the given toReturn instance</summary>
		/// <param name="toReturn">The templateBindings object to return, already partly filled with data</param>
		/// <param name="templateBindingNode">The template binding node.</param>
		/// <param name="platforms">The supported platform names</param>
		/// <param name="languageName">Name of the language the template is for.</param>
		private static void ParseTemplateBindingNode(TemplateBindings toReturn, XmlNode templateBindingNode, string languageName, ICollection<string> platforms)
		{
			string templateID = GeneralUtils.GetAttributeValue(templateBindingNode, "templateID");
			string filename = GeneralUtils.GetAttributeValue(templateBindingNode, "filename");
			string templateLanguage = GeneralUtils.GetAttributeValue(templateBindingNode, "templateLanguage");
			// An explicit templateLanguage attribute always wins. The extension only decides the
			// default, case-insensitively: "X.Template" gives TDL.
			if(templateLanguage.Length <= 0)
			{
				// isn't set, feed with default language. If it ends with .template, used TDL, otherwise used
				// the file's languageName
				if(Path.GetExtension(filename.ToLowerInvariant())==".template")
				{
					templateLanguage = "TDL";
				}
				else
				{
					templateLanguage = languageName;
				}
			}
			// Each platform calls AddBinding with the same key. The effect is a single entry, and
			// the last platform wins.
			foreach(string platformName in platforms)
			{
				toReturn.AddBinding(templateID, filename, languageName, platformName, templateLanguage);
			}
		}


		/// <summary>Adds the binding for the given templateID (per app-type and language) into this bindings object. All parameters
		/// are assumed to be fully validated.</summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="platform">The platform.</param>
		/// <param name="templateLanguage">The template language.</param>
		public void AddBinding(string templateID, string fileName, string languageName, string platform, string templateLanguage)
		{
			Dictionary<string, FilenameTemplateLanguage> languageDictionary = null;
			if(!_bindingsPerLanguage.TryGetValue(templateID, out languageDictionary))
			{
				// create a new one
				languageDictionary = new Dictionary<string, FilenameTemplateLanguage>();
				_bindingsPerLanguage.Add(templateID, languageDictionary);
			}
			FilenameTemplateLanguage filenameObject = new FilenameTemplateLanguage();
			// Indexer assignment, not Add, so a repeated ID and language pair replaces the earlier
			// binding instead of throwing.
			languageDictionary[languageName] = filenameObject;
			filenameObject.Filename = fileName;
			filenameObject.TemplateLanguage = templateLanguage;
		}


		/// <summary>Determines whether the name of the specified language name matches the given platform name and databasedriver id given</summary>
		/// <param name="languageName">Name of the language</param>
		/// <param name="platformName">Name of the platform name.</param>
		/// <param name="databaseDriverID">ID of the database driver.</param>
		/// <returns>true if the bindings object matched the filter, false otherwise.</returns>
		internal bool MatchesFilter(string languageName, string platformName, string databaseDriverID)
		{
			// An empty driver ID matches every database driver. Otherwise the match is exact and
			// case-sensitive.
			return ((_driverID.Length <= 0) || (_driverID == databaseDriverID)) &&
				(_supportedLanguages.Contains(languageName) && _supportedPlatforms.Contains(platformName));
		}

		/// <summary>
		/// Returns a DataTable which can be bound to a DataGridView or another readonly databoundcontrol.
		/// </summary>
		/// <returns>Bindable datatable</returns>
		public DataTable GetReadOnlyTemplateIDFilenameList()
		{
			DataTable returnedTable = new DataTable();
			returnedTable.Columns.Add(new DataColumn("Language"));
			returnedTable.Columns.Add(new DataColumn("TemplateID"));
			returnedTable.Columns.Add(new DataColumn("Filename"));
			returnedTable.Columns.Add(new DataColumn("TemplateLanguage"));
			foreach(KeyValuePair<string, Dictionary<string, FilenameTemplateLanguage>> templateIDFilePair in _bindingsPerLanguage)
			{
				foreach(KeyValuePair<string, FilenameTemplateLanguage> templateData in templateIDFilePair.Value)
				{
					// The column order is Language, TemplateID, Filename, TemplateLanguage. The
					// outer key is the template ID and the inner key is the language.
					returnedTable.Rows.Add(new object[] {templateData.Key, templateIDFilePair.Key, templateData.Value.Filename, 
															templateData.Value.TemplateLanguage});
				}
			}
			return returnedTable;
		}
		#region Class Property Definitions
		/// <summary>Gets the list of languages this template bindings supports.</summary>
		public List<string> SupportedLanguages
		{
			get { return _supportedLanguages; }
		}


		/// <summary>Gets the list of platforms this templateBinding supports. If no platforms node was present in this
		/// binding file, the platforms list holds the platforms passed in when the bindings were parsed.</summary>
		public List<string> SupportedPlatforms
		{
			get { return _supportedPlatforms; }
		}


		/// <summary>
		/// Returns the template contents as a dictionary. Key is the template id, value another dictionary with as key the language name and as value the loaded template contents.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> TemplateContentsPerLanguage
		{
			get { return _templateContentsPerLanguage; }
		}


		/// <summary>Gets the root folder where the argument given file resides.</summary>
		public string RootFolder
		{
			set { _rootFolder = value; }
			get { return _rootFolder; }
		}


		/// <summary>
		/// Gets / sets filename of the templateBindings file
		/// </summary>
		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}


		/// <summary>
		/// Gets / Sets the name of the template bindings
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}


		/// <summary>
		/// Gets / Sets the description of the template bindings
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}


		/// <summary>
		/// Gets / Sets the database driver ID of the template bindings
		/// </summary>
		public string DriverID
		{
			get { return _driverID; }
			set { _driverID = value; }
		}


		/// <summary>
		/// Gets the list of bindings, per target language
		/// </summary>
		public Dictionary<string, Dictionary<string, FilenameTemplateLanguage>> BindingsPerLanguage
		{
			get { return _bindingsPerLanguage; }
		}


		/// <summary>
		/// Gets or sets the precedence level of this bindings object.
		/// </summary>
		public int PrecedenceLevel
		{
			get { return _precedenceLevel; }
			set { _precedenceLevel = value; }
		}
		#endregion 
	}
}
