using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates
{
	/// <summary>
	/// Class which holds meta-data about a bunch of template files mapped to codeelements.
	/// </summary>
	public class TemplateBindings
	{
		#region Class Member Declarations
		/// <summary>
		/// Per template id the template bindings per language.
		/// A given template id gives you a set of language / template binding combinations. These are the files that should be used to
		/// generate code for that language. 
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, TemplateBinding>> _bindingsPerLanguage;

		/// <summary>
		/// Per template id, per language the content of the template. As a single Templatebindings object can map different
		/// templateIDs to the same template files, to avoid having the same file in memory multiple times, it's contents are
		/// stored in this collection
		/// A given template id and language maps to the contents of that template
		/// </summary>
		private readonly Dictionary<string, Dictionary<string, string>> _templateContentsPerLanguage;

		/// <summary>
		/// The supported languages. Designer hint.
		/// </summary>
		private readonly List<string> _supportedLanguages;

		/// <summary>
		/// The supported platforms. Designer hint.
		/// </summary>
		private readonly List<string> _supportedPlatforms;

		/// <summary>
		/// The supported frameworks. Designer hint.
		/// </summary>
		private readonly List<string> _supportedFrameworks;

		/// <summary>
		/// The supported drivers. Designer hint
		/// </summary>
		private readonly HashSet<string> _supportedDrivers;

		/// <summary>
		/// Indicates if this templatesets was created via the AdHoc methods (i.e. from the files found in an Ad Hoc template sets)
		/// </summary>
		private bool _createdFromAdHocTemplateSet;
		#endregion


		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="createdFromAdHocTemplateSet">Flag if this object was created from the Ad Hoc template source</param>
		public TemplateBindings(bool createdFromAdHocTemplateSet = false)
		{
			// Any value works as a default, since ParseTemplateBindingsNode always overwrites it
			// from the precedenceLevel attribute. Only instances built without parsing keep 10.
			this.PrecedenceLevel = 10;
			this.Name = String.Empty;
			this.Description = String.Empty;
			this.RootFolder = String.Empty;
			this.FileName = String.Empty;
			// Drivers use a HashSet so the databaseDriverID attribute and the supportedDrivers
			// child nodes can name the same driver without it being stored twice.
			_supportedDrivers = new HashSet<string>();
			_bindingsPerLanguage = new Dictionary<string, Dictionary<string, TemplateBinding>>();
			_templateContentsPerLanguage = new Dictionary<string, Dictionary<string, string>>();
			_supportedLanguages = new List<string>();
			_supportedPlatforms = new List<string>();
			_supportedFrameworks = new List<string>();
			_createdFromAdHocTemplateSet = createdFromAdHocTemplateSet;
		}


		/// <summary>
		/// Returns the name of these bindings
		/// </summary>
		/// <returns>Returns the name of these bindings</returns>
		public override string ToString()
		{
			return this.Name;
		}


		/// <summary>
		/// Gets the full content of the template file identified with the templateID filled with TD. This call 
		/// can only be made after the templates are actually loaded with method LoadTemplateFilesContents.
		/// </summary>
		/// <param name="templateID">The templateID of the template to get the contents of.</param>
		/// <param name="platformName">Name of the platform</param>
		/// <param name="languageName">Name of the language</param>
		/// <returns>the contents of the template file identified by the passed in id, or empty string if there was no content.</returns>
		public string GetTemplateFileContents(string templateID, string platformName, string languageName)
		{
			// Ad hoc content is stored under the empty-string language key, so the language and
			// platform checks below would never match here and are bypassed.
			if(_createdFromAdHocTemplateSet)
			{
				// ad hoc templates are different from standard files, ignore the params and fetch the first one found.
				if(!_templateContentsPerLanguage.ContainsKey(templateID))
				{
					return String.Empty;
				}
				// This throws KeyNotFoundException if the template ID was loaded without an entry
				// under the empty-string key.
				return _templateContentsPerLanguage[templateID][String.Empty];
			}
			// Both names must be supported by this set before any lookup happens. A set that lacks
			// the platform returns empty even when the file content was loaded.
			string languageToUse = GetLanguageToUse(languageName);
			string platformToUse = GetPlatformToUse(platformName);
			if(!_supportedLanguages.Contains(languageToUse))
			{
				return String.Empty;
			}
			if(!_supportedPlatforms.Contains(platformToUse))
			{
				return String.Empty;
			}
			// Contents only exist after LoadTemplateFilesContents has run. Before that, every call
			// ends here with an empty string.
			if(!_templateContentsPerLanguage.ContainsKey(templateID))
			{
				return String.Empty;
			}
			if(!_templateContentsPerLanguage[templateID].ContainsKey(languageToUse))
			{
				return String.Empty;
			}
			return _templateContentsPerLanguage[templateID][languageToUse];
		}


		/// <summary>
		/// Gets the filename of the template file with the templateID
		/// </summary>
		/// <param name="templateID">The templateID of the template to get the contents of.</param>
		/// <param name="platformName"></param>
		/// <param name="languageName"></param>
		/// <returns>the filename of the template file identified by the passed in id, or empty string if there was no content.</returns>
		public string GetTemplateFileName(string templateID, string platformName, string languageName)
		{
			string languageToUse = GetLanguageToUse(languageName);
			string platformToUse = GetPlatformToUse(platformName);
			if(!_supportedLanguages.Contains(languageToUse))
			{
				return String.Empty;
			}
			if(!_supportedPlatforms.Contains(platformToUse))
			{
				return String.Empty;
			}
			if(!_bindingsPerLanguage.ContainsKey(templateID))
			{
				return String.Empty;
			}
			if(!_bindingsPerLanguage[templateID].ContainsKey(languageToUse))
			{
				return String.Empty;
			}
			// The stored filename is relative to RootFolder, which the manager sets to the
			// directory of the bindings file.
			return Path.Combine(this.RootFolder, _bindingsPerLanguage[templateID][languageToUse].TemplatePathFilename);
		}


		/// <summary>
		/// Returns a list of all template IDs found for the passed in language. Used by the Compiled Framework generator to generate static metadata.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <returns>List with all template IDs known in this binding for the passed in language</returns>
		public List<string> GetDistinctTemplateIDs(string languageName)
		{
			string languageToUse = GetLanguageToUse(languageName);
			// Only template IDs with a binding for this exact language key are returned. The
			// comparison is ordinal and case-sensitive, as with Dictionary's default comparer.
			return _bindingsPerLanguage.Where(kvp => kvp.Value.ContainsKey(languageToUse)).Select(kvp => kvp.Key).ToList();
		}


		/// <summary>
		/// Returns a list of all template IDs found for the passed in language which have an extension equal to the passed in extension
		/// For instance if there is a template count.copy.vb in this templateset, which would get c# preprocessed code as well and compiled 
		/// it would generate implementations of the required methods 'Count' (with an underscore) and 'Count2' (without an underscore), which
		/// would at runtime result in conflicting method implementation exceptions. This method is used to cull .Copy.* / .Predicate.* templates
		/// before compilation.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="templateExtension">The template extension.</param>
		/// <returns>List with all template IDs known in this binding for the passed in language</returns>
		public List<string> GetDistinctTemplateIDs(string languageName, string templateExtension)
		{
			return GetDistinctTemplateIDs(GetLanguageToUse(languageName), templateExtension, alsoIncludeOnlyTemplates: false);
		}


		/// <summary>
		/// Returns a list of all template IDs found for the passed in language which have an extension equal to the passed in extension
		/// For instance if there is a template count.copy.vb in this templateset, which would get c# preprocessed code as well and compiled 
		/// it would generate implementations of the required methods 'Count' (with an underscore) and 'Count2' (without an underscore), which
		/// would at runtime result in conflicting method implementation exceptions. This method is used to cull .Copy.* / .Predicate.* templates
		/// before compilation.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="templateExtension">The template extension.</param>
		/// <param name="alsoIncludeOnlyTemplates">Normal mode is set to false. When set to true templates with the includeOnly attribute are also returned</param>
		/// <returns>List with all template IDs known in this binding for the passed in language</returns>
		public List<string> GetDistinctTemplateIDs(string languageName, string templateExtension, bool alsoIncludeOnlyTemplates)
		{
			// The language is resolved inside the lambda, so for ad hoc sets every lookup uses the
			// empty-string key.
			return _bindingsPerLanguage.Select(
				kvp => new
				{
					kvp,
					bindingForLanguage = kvp.Value.GetValue(GetLanguageToUse(languageName))
				})
				.Where(a =>
				{
					if(a.bindingForLanguage != null)
					{
						// When alsoIncludeOnlyTemplates is false, only non-includeOnly bindings
						// pass. When it is true, both kinds pass.
						if(a.bindingForLanguage.IncludeOnly == alsoIncludeOnlyTemplates || a.bindingForLanguage.IncludeOnly == false)
						{
							// Path.GetExtension keeps the dot and compares case-sensitively. For
							// "count.copy.vb" it yields ".vb", so templateExtension must be passed
							// as ".vb", not ".copy.vb".
							return (Path.GetExtension(a.bindingForLanguage.TemplatePathFilename) == templateExtension);
						}
					}
					return false;
				}).Select(a => a.kvp.Key).ToList();
		}


		/// <summary>
		/// Load the templates of which the filenames are registered in this meta-data into memory. 
		/// </summary>
		public void LoadTemplateFilesContents()
		{
			// A second call overwrites existing entries rather than duplicating them. Entries for
			// files that have since been deleted stay in place.
			foreach(var kvp in _bindingsPerLanguage)
			{
				// get or create the templatecontents for the given template id.
				Dictionary<string, string> contentsPerLanguage;
				// Every template ID gets a contents dictionary, even one whose files are all
				// missing. The ContainsKey check in GetTemplateFileContents therefore passes, and
				// the lookup falls through to the language check.
				if(!_templateContentsPerLanguage.TryGetValue(kvp.Key, out contentsPerLanguage))
				{
					contentsPerLanguage = new Dictionary<string, string>();
					_templateContentsPerLanguage.Add(kvp.Key, contentsPerLanguage);
				}

				foreach(var innerKvp in kvp.Value)
				{
					// get the path filename
					string templateFile = innerKvp.Value.TemplatePathFilename;
					string templatePathFilename = Path.Combine(this.RootFolder, templateFile);
					// Missing files are skipped silently, so GetTemplateFileContents later returns
					// empty for them instead of throwing.
					if(File.Exists(templatePathFilename))
					{
						// The reader is not disposed if ReadToEnd throws, which leaves the file
						// handle open until finalization.
						StreamReader sr = new StreamReader(templatePathFilename);
						string fileContent = sr.ReadToEnd();
						sr.Close();
						contentsPerLanguage[innerKvp.Key] = fileContent;
					}
				}
			}
		}


		/// <summary>
		/// Parses the template bindings node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="platforms">The known platforms.</param>
		/// <param name="frameworks">The frameworks.</param>
		/// <returns></returns>
		/// <exception cref="System.Xml.XmlException"></exception>
		public static TemplateBindings ParseTemplateBindingsNode(XmlNode node, ICollection<string> platforms, ICollection<string> frameworks)
		{
			TemplateBindings toReturn = new TemplateBindings(false);
			toReturn.Name = XmlUtils.GetAttributeValue(node, "name");
			string driverID = XmlUtils.GetAttributeValue(node, "databaseDriverID");
			if(!String.IsNullOrEmpty(driverID))
			{
				toReturn.SupportedDrivers.Add(driverID);
			}

			toReturn.Description = XmlUtils.GetAttributeValue(node, "description");
			// XmlConvert.ToInt32 throws on an empty or missing attribute, so precedenceLevel is in
			// effect required. That error reaches the manager's catch block and is wrapped with
			// the file name.
			toReturn.PrecedenceLevel = XmlConvert.ToInt32(XmlUtils.GetAttributeValue(node, "precedenceLevel"));
			var supportedPlatforms = ParsePlatforms(node, platforms);
			toReturn.SupportedPlatforms.AddRange(supportedPlatforms);
			var supportedFrameworks = ParseFrameworks(node, frameworks);
			toReturn.SupportedFrameworks.AddRange(supportedFrameworks);
			var supportedDrivers = ParseDatabaseDrivers(node);
			toReturn.SupportedDrivers.AddRange(supportedDrivers);
			// Language nodes are parsed last, after the filter lists are filled.
			ParseLanguageNodes(toReturn, node);
			return toReturn;
		}


		/// <summary>
		/// Parses the supported platforms node.
		/// </summary>
		/// <param name="node">The supportedPlatforms node</param>
		/// <param name="platforms">The fallback platforms in case of none are defined</param>
		/// <returns></returns>
		private static ICollection<string> ParsePlatforms(XmlNode node, ICollection<string> platforms)
		{
			ICollection<string> toReturn = new List<string>();

			// parse the supported platform
			XmlNodeList platformNodes = node.SelectNodes("/sd:templateBindings/sd:supportedPlatforms/sd:platform", XmlUtils.GetNamespaceManager(node.OwnerDocument));
			if(platformNodes!=null)
			{
				foreach(XmlNode platformNode in platformNodes)
				{
					toReturn.Add(XmlUtils.GetAttributeValue(platformNode, "name"));
				}
			}
			// An empty or absent supportedPlatforms element means every known platform is
			// supported. The caller's collection is returned as-is, not copied, so AddRange copies
			// it into this set.
			if(toReturn.Count > 0)
			{
				return toReturn;
			}
			return platforms;
		}


		/// <summary>
		/// Parses the database drivers node
		/// </summary>
		/// <param name="node">The supportedDrivers node</param>
		/// <returns></returns>
		private static ICollection<string> ParseDatabaseDrivers(XmlNode node)
		{
			ICollection<string> toReturn = new List<string>();

			// parse the supported drivers
			XmlNodeList driverNodes = node.SelectNodes("/sd:templateBindings/sd:supportedDrivers/sd:driver", XmlUtils.GetNamespaceManager(node.OwnerDocument));
			if(driverNodes!=null)
			{
				foreach(XmlNode driverNode in driverNodes)
				{
					toReturn.Add(XmlUtils.GetAttributeValue(driverNode, "id"));
				}
			}
			// Unlike platforms and frameworks, there is no fallback for drivers. An empty result,
			// together with no databaseDriverID attribute, makes MatchesFilter accept any driver.
			return toReturn;
		}


		/// <summary>
		/// Parses the supported frameworks node.
		/// </summary>
		/// <param name="node">The supportedFrameworks node</param>
		/// <param name="frameworks">The fallback frameworks in case of none are defined</param>
		/// <returns></returns>
		private static ICollection<string> ParseFrameworks(XmlNode node, ICollection<string> frameworks)
		{
			ICollection<string> toReturn = new List<string>();

			// parse the supported frameworks
			XmlNodeList frameworkNodes = node.SelectNodes("/sd:templateBindings/sd:supportedFrameworks/sd:framework", XmlUtils.GetNamespaceManager(node.OwnerDocument));
			if(frameworkNodes!=null)
			{
				foreach(XmlNode frameworkNode in frameworkNodes)
				{
					toReturn.Add(XmlUtils.GetAttributeValue(frameworkNode, "name"));
				}
			}
			// An empty or absent supportedFrameworks element means every known framework is
			// supported.
			if(toReturn.Count > 0)
			{
				return toReturn;
			}
			return frameworks;
		}


		/// <summary>
		/// Parses the language nodes for this templateBindings node.
		/// </summary>
		/// <param name="toFill">The toFill.</param>
		/// <param name="node">The node.</param>
		/// <exception cref="System.Xml.XmlException"></exception>
		private static void ParseLanguageNodes(TemplateBindings toFill, XmlNode node)
		{
			XmlNamespaceManager nsMgr = XmlUtils.GetNamespaceManager(node.OwnerDocument);
			XmlNodeList languageNodes = node.SelectNodes("/sd:templateBindings/sd:language", nsMgr);
			if(languageNodes != null)
			{
				foreach(XmlNode currentLanguageNode in languageNodes)
				{
					string languageName = XmlUtils.GetAttributeValue(currentLanguageNode, "name");
					XmlNodeList templateBindingNodes = currentLanguageNode.SelectNodes("sd:templateBinding", nsMgr);
					if(templateBindingNodes != null)
					{
						foreach(XmlNode templateBindingNode in templateBindingNodes)
						{
							ParseTemplateBindingNode(toFill, templateBindingNode, languageName);
						}
					}
					// A language is added even when it has no templateBinding nodes, so it still
					// passes the language filter. A language name repeated in the file is added
					// twice.
					toFill.SupportedLanguages.Add(languageName);
				}
			}
		}


		/// <summary>
		/// Parses the template binding node.
		/// </summary>
		/// <param name="toReturn">The template bindings instance to populate.</param>
		/// <param name="templateBindingNode">The template binding node.</param>
		/// <param name="languageName">The language name that this node is applicable for.</param>
		/// <exception cref="System.Xml.XmlException"></exception>
		private static void ParseTemplateBindingNode(TemplateBindings toReturn, XmlNode templateBindingNode, string languageName)
		{
			string templateID = XmlUtils.GetAttributeValue(templateBindingNode, "templateID");
			string filename = XmlUtils.GetAttributeValue(templateBindingNode, "filename");
			string templateLanguage = XmlUtils.GetAttributeValue(templateBindingNode, "templateLanguage");
			// This assumes GetAttributeValue returns an empty string, not null, for a missing
			// attribute. Otherwise .Length would throw here.
			if(templateLanguage.Length <= 0)
			{
				// A file ending in ".template" defaults to TDL, checked case-insensitively through
				// the lowercase conversion; any other file takes the target language. For example,
				// "Entity.Template" becomes TDL, and "Entity.cs" with language C# becomes C#.
				templateLanguage = (Path.GetExtension(filename.ToLowerInvariant()) == ".template") ? "TDL" : languageName;
			}
			string includeOnly = XmlUtils.GetAttributeValue(templateBindingNode, "includeOnly");
			// default is false, which is indicated by an empty string.
			bool templateShouldBeIncludedOnly = String.IsNullOrEmpty(includeOnly) ? false : XmlConvert.ToBoolean(includeOnly);
			toReturn.AddBinding(templateID, filename, languageName, templateLanguage, templateShouldBeIncludedOnly);
		}


		/// <summary>
		/// Adds a binding to the instance.
		/// </summary>
		/// <param name="templateID">The template ID.</param>
		/// <param name="fileName">Name of the file.</param>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="templateLanguage">The template language.</param>
		/// <param name="includeOnly">Flag which indicates if the templates in the file should be included only in other templates, and not be rendered when a user
		/// adds templates from a set.</param>
		public void AddBinding(string templateID, string fileName, string languageName, string templateLanguage, bool includeOnly)
		{
			Dictionary<string, TemplateBinding> currentLanguageList = _bindingsPerLanguage.GetValue(templateID);
			if(currentLanguageList == null)
			{
				currentLanguageList = new Dictionary<string, TemplateBinding>();
				_bindingsPerLanguage.Add(templateID, currentLanguageList);
			}
			// A duplicate template ID for the same language overwrites the earlier binding, so the
			// last one in document order wins.
			currentLanguageList[languageName] = new TemplateBinding(templateLanguage, templateID, fileName, includeOnly);
		}


		/// <summary>
		/// Checks if this template set matches the passed in filters. Returns true if all supplied filter matches this templateset. 
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="driverIDs">The driver ID.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>true if this template set matches the passed in filters, false otherwise</returns>
		internal bool MatchesFilter(string languageName, string platformName, List<string> driverIDs, string frameworkName)
		{
			if(_createdFromAdHocTemplateSet)
			{
				// these template sets can be compiled for all cases, as the content is provided from the
				// templates given in an Ad Hoc template set, not from the store on disk.
				return true;
			}
			bool match = true;
			// An empty driver set on this binding counts as a wildcard. Otherwise at least one
			// requested driver must be supported.
			if(driverIDs?.Count>0)
			{
				match &= (_supportedDrivers.Count == 0) || driverIDs.Any(id => _supportedDrivers.Contains(id));
			}
			// An empty filter string means "don't filter on this". A null languageName,
			// platformName or frameworkName throws here, unlike driverIDs, which may be null.
			if(languageName.Length > 0)
			{
				match &= _supportedLanguages.Contains(languageName);
			}
			if(platformName.Length > 0)
			{
				match &= _supportedPlatforms.Contains(platformName);
			}
			if(frameworkName.Length > 0)
			{
				match &= _supportedFrameworks.Contains(frameworkName);
			}
			return match;
		}


		/// <summary>
		/// Gets a read only list with templateID / filename combinations.
		/// </summary>
		/// <returns>DataTable with 5 columns: Language, TemplateID, Filename, TemplateLanguage, IncludeOnly</returns>
		public DataTable GetReadOnlyTemplateIDFilenameList()
		{
			DataTable toReturn = new DataTable();
			toReturn.Columns.Add(new DataColumn("Language"));
			toReturn.Columns.Add(new DataColumn("TemplateID"));
			toReturn.Columns.Add(new DataColumn("Filename"));
			toReturn.Columns.Add(new DataColumn("TemplateLanguage"));
			toReturn.Columns.Add(new DataColumn("IncludeOnly", typeof(bool)));

			// go over each templateid / language / templatebinding
			foreach(var outerKVP in _bindingsPerLanguage)
			{
				foreach(var kvp in outerKVP.Value)
				{
					// The column order must match the Columns.Add calls above, because Rows.Add
					// maps values by position.
					toReturn.Rows.Add(new object[]
					{
						kvp.Key,
						outerKVP.Key,
						kvp.Value.TemplatePathFilename,
						kvp.Value.TemplateLanguageName,
						kvp.Value.IncludeOnly
					});
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Saves the template bindings to file.
		/// </summary>
		/// <param name="templateBindingsFilename">The template bindings filename.</param>
		/// <param name="name">The name.</param>
		/// <param name="description">The description.</param>
		/// <param name="precedence">The precedence.</param>
		/// <param name="supportedDriverIDs">The supported driver identifier.</param>
		/// <param name="supportedPlatforms">The supported platforms.</param>
		/// <param name="supportedFrameworks"></param>
		/// <param name="bindingsToSave">The bindings to save.</param>
		public static void SaveTemplateBindingsToFile(string templateBindingsFilename, string name, string description, decimal precedence, List<string> supportedDriverIDs,
														List<string> supportedPlatforms, List<string> supportedFrameworks, DataTable bindingsToSave)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.CloseOutput = true;
			settings.Indent = true;
			settings.IndentChars = "\t";
			using(XmlWriter writer = XmlWriter.Create(templateBindingsFilename, settings))
			{
				try
				{
					writer.WriteStartElement("templateBindings", "http://sd/elderia/pro/templateBindingsDefinition.xsd");
					writer.WriteAttributeString("name", name);
					writer.WriteAttributeString("description", description);
					// The decimal is written as-is. A fractional value would later fail
					// XmlConvert.ToInt32 when parsed, so only whole numbers round-trip.
					writer.WriteAttributeString("precedenceLevel", XmlConvert.ToString(precedence));
					writer.WriteStartElement("supportedPlatforms");
					// The empty container element is still written when the list is empty. On
					// reading, that means "all platforms", and for frameworks "all frameworks".
					if(supportedPlatforms.Count > 0)
					{
						foreach(string platform in supportedPlatforms)
						{
							writer.WriteStartElement("platform");
							writer.WriteAttributeString("name", platform);
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();

					writer.WriteStartElement("supportedFrameworks");
					if(supportedFrameworks.Count > 0)
					{
						foreach(string framework in supportedFrameworks)
						{
							writer.WriteStartElement("framework");
							writer.WriteAttributeString("name", framework);
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();

					writer.WriteStartElement("supportedDrivers");
					if(supportedDriverIDs.Count > 0)
					{
						foreach(string driverID in supportedDriverIDs)
						{
							writer.WriteStartElement("driver");
							writer.WriteAttributeString("id", driverID);
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();

					// Only rows whose Language matches a language known to the loaded metadata
					// store are saved. Rows for any other language are dropped from the file.
					foreach(var language in CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Languages.OrderBy(l=>l.Name))
					{
						// Single quotes are doubled because the name is embedded in a DataView
						// filter expression, where a bare quote would end the string literal.
						DataView view = new DataView(bindingsToSave, "Language='" + (language.Name ?? string.Empty).Replace("'", "''") + "'", string.Empty,
								DataViewRowState.CurrentRows);
						if(view.Count > 0)
						{
							writer.WriteStartElement("language");
							writer.WriteAttributeString("name", language.Name);
							foreach(DataRowView rv in view)
							{
								writer.WriteStartElement("templateBinding");
								writer.WriteAttributeString("templateID", rv["TemplateID"].ToString());
								writer.WriteAttributeString("filename", rv["Filename"].ToString());
								writer.WriteAttributeString("templateLanguage", rv["TemplateLanguage"].ToString());
								// includeOnly is written only when true, matching the parser's
								// default of false for an absent attribute.
								if(Convert.ToBoolean(rv["IncludeOnly"]))
								{
									writer.WriteAttributeString("includeOnly", XmlConvert.ToString(true));
								}
								writer.WriteEndElement();
							}
							writer.WriteEndElement();
						}
					}

					writer.WriteEndElement();
					writer.Flush();
				}
				finally
				{
					// The using block would also dispose the writer, so this explicit Close is an
					// extra close. With CloseOutput set, it also closes the file stream.
					writer.Close();
				}
			}
		}



		/// <summary>
		/// Get the actual language name to use: if this instance is created using an ad hoc template set, it ignores the parameter languageName and uses String.empty. 
		/// In all other cases it returns the parameter languageName.
		/// </summary>
		/// <param name="languageName">Name the name of the language to filter templates on</param>
		/// <returns>languageName or String.empty, based on the created source.</returns>
		private string GetLanguageToUse(string languageName)
		{
			// Ad hoc sets store everything under the empty-string key, so callers' language names
			// are mapped to it.
			if(!_createdFromAdHocTemplateSet)
			{
				return languageName;
			}
			return String.Empty;
		}


		/// <summary>
		/// Get the actual platformname to use: if this instance is created using an ad hoc template set, it ignores the params and uses String.empty. 
		/// In all other cases it returns the parameter.
		/// </summary>
		/// <param name="platformName"></param>
		/// <returns>platformName or String.empty, based on the created source.</returns>
		private string GetPlatformToUse(string platformName)
		{
			if(!_createdFromAdHocTemplateSet)
			{
				return platformName;
			}
			return String.Empty;
		}
		#region Class Property Declarations

		/// <summary>
		/// Gets the supported languages.
		/// </summary>
		/// <value>The supported languages.</value>
		public List<string> SupportedLanguages
		{
			get
			{
				return _supportedLanguages;
			}
		}


		/// <summary>
		/// Gets the supported platforms.
		/// </summary>
		/// <value>The supported platforms.</value>
		public List<string> SupportedPlatforms
		{
			get
			{
				return _supportedPlatforms;
			}
		}


		/// <summary>
		/// Gets the supported frameworks.
		/// </summary>
		/// <value>The supported frameworks.</value>
		public List<string> SupportedFrameworks
		{
			get
			{
				return _supportedFrameworks;
			}
		}


		/// <summary>
		/// Gets the supported drivers.
		/// </summary>
		/// <value>The supported drivers.</value>
		public HashSet<string> SupportedDrivers
		{
			get
			{
				return _supportedDrivers;
			}
		}


		/// <summary>
		/// Gets the loaded template contents, per template id per language.
		/// </summary>
		public Dictionary<string, Dictionary<string, string>> TemplateContentsPerLanguage
		{
			get
			{
				return _templateContentsPerLanguage;
			}
		}


		/// <summary>
		/// Gets/sets root folder of these bindings (Folder (plus rel. path if any) on disk where the templates and this files sits, for example 'SD.XRMAdapter')
		/// </summary>
		public string RootFolder { get; set; }


		/// <summary>
		/// Gets/sets filename of this file, which contains the meta data
		/// </summary>
		public string FileName { get; set; }


		/// <summary>
		/// Gets/sets name of these templatebindings (readable name)
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets/sets a description of these templatebindings (readable text)
		/// </summary>
		public string Description { get; set; }


		/// <summary>
		/// Gets / sets the driverid this templatebindings uses / should be used with. Returns the first supported driver or an empty string if there are none.
		/// Setting a non-empty value adds it to the supported drivers.
		/// </summary>
		[Obsolete("Use the SupportedDrivers property instead")]
		public string DriverID
		{
			get
			{
				// A HashSet has no defined order, so "first" is not necessarily the first driver
				// that was added.
				return (_supportedDrivers.Count == 0) ? string.Empty : _supportedDrivers.First();
			}
			set
			{
				if(!string.IsNullOrEmpty(value))
				{
					_supportedDrivers.Add(value);
				}
			}
		}


		/// <summary>
		/// Gets the bindings per language.
		/// </summary>
		/// <value>the dictionary with per templateID per supported language a template binding as found in the .templatebindings files.</value>
		public Dictionary<string, Dictionary<string, TemplateBinding>> BindingsPerLanguage
		{ 
			get { return _bindingsPerLanguage; }
		}


		/// <summary>
		/// Gets or sets the precedence level of these bindings, compared to others with the same or a different set of filters.
		/// </summary>
		/// <value>The precedence level.</value>
		public int PrecedenceLevel { get; set; }
		#endregion
	}
}
