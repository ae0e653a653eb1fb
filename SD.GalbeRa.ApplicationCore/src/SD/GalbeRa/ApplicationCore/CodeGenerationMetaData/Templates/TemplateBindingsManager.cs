using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates
{
	/// <summary>
	/// Class which manages all meta-data about template bindings templates available
	/// </summary>
	public class TemplateBindingsManager
	{
		#region Class Member Declarations
		/// <summary>
		/// Keyed by the bindings' Name, so a later file with the same name replaces an earlier one.
		/// </summary>
		private readonly Dictionary<string, TemplateBindings> _knownTemplateBindings;
		/// <summary>
		/// Keyed by full file path, so duplicate names in different folders are kept as separate
		/// entries.
		/// </summary>
		private readonly Dictionary<string, AdHocTemplateSet> _knownAdhocTemplateSets;
		#endregion



		/// <summary>
		/// CTor
		/// </summary>
		public TemplateBindingsManager()
		{
			_knownTemplateBindings = new Dictionary<string, TemplateBindings>();
			_knownAdhocTemplateSets = new Dictionary<string, AdHocTemplateSet>();
		}


		/// <summary>
		/// Loads the ad hoc template binding files.
		/// </summary>
		/// <param name="sharedFrameworksTemplatesFolder">The shared frameworks templates folder.</param>
		/// <param name="additionalTemplatesFolderConfig">The additional templates folder for config setting.</param>
		/// <param name="additionalTemplatesFolderProject">The additional templates folder for project setting.</param>
		public void LoadAdHocTemplateFiles(string sharedFrameworksTemplatesFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject)
		{
			foreach(string templateBindingFile in GetFilesToProcess(sharedFrameworksTemplatesFolder, additionalTemplatesFolderConfig, additionalTemplatesFolderProject, "*.adhoctemplates"))
			{
				try
				{
					var doc = new System.Xml.XmlDocument();
					doc.Load(templateBindingFile);
					var nsMgr = XmlUtils.GetNamespaceManager(doc);
					var templateBindings = AdHocTemplateSet.ParseAdHocTemplatesNode(doc.SelectSingleNode("/sd:adhocTemplates", nsMgr), templateBindingFile);
					if(templateBindings!=null)
					{
						// A null parse result is skipped without an error. Only exceptions abort
						// loading.
						_knownAdhocTemplateSets[templateBindingFile] = templateBindings;
					}
				}
				catch(Exception ex)
				{
					// Any failure in one file aborts the whole load, and files after it are not
					// processed.
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", templateBindingFile, ex.Message), ex);
				}
			}
		}


		/// <summary>
		/// Loads the template bindings files in the indicated folder file sets.
		/// </summary>
		/// <param name="knownFrameworks">all known frameworks to use to get the framework data folder files as well. As ad hoc frameworks can reference framework not known via the default methods
		/// (e.g. default framework is PlainSelfService, data folder file refers to FullSelfService) we need to pass the user defined frameworks to this method as well. </param>
		/// <param name="sharedFrameworksTemplatesFolder">The shared frameworks templates folder.</param>
		/// <param name="additionalTemplatesFolderConfig">The additional templates folder for config setting.</param>
		/// <param name="additionalTemplatesFolderProject">The additional templates folder for project setting.</param>
		/// <param name="knownPlatforms">The known platforms.</param>
		public void LoadTemplateBindingsFiles(IEnumerable<Framework> knownFrameworks, string sharedFrameworksTemplatesFolder, string additionalTemplatesFolderConfig, 
												string additionalTemplatesFolderProject, ICollection<string> knownPlatforms)
		{
			var filesToProcess = GetFilesToProcess(sharedFrameworksTemplatesFolder, additionalTemplatesFolderConfig, additionalTemplatesFolderProject, "*.templatebindings");

			// framework specific template files are specified in the frameworks' data folder as well. Add them here to the filesToProcess list. 
			var allFrameworks = knownFrameworks as Framework[] ?? knownFrameworks.ToArray();
			foreach(var f in allFrameworks)
			{
				// A framework without a "Templates" subfolder in its data folder is skipped.
				var frameworkTemplatesFolder = Path.Combine(f.DataFolder, "Templates");
				if(Directory.Exists(frameworkTemplatesFolder))
				{
					filesToProcess.AddRange(Directory.GetFiles(frameworkTemplatesFolder, "*.templatebindings"));
				}
			}
			var allFrameworkNames = allFrameworks.Select(f => f.Name).ToList();

			// Files load in order: shared folder, config folder, project folder, then framework
			// data folders. Because later files with the same Name overwrite earlier ones, the
			// last file loaded wins.
			foreach(string templateBindingFile in filesToProcess)
			{
				try
				{
					System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
					doc.Load(templateBindingFile);
					var nsMgr = XmlUtils.GetNamespaceManager(doc);
					var templateBindings = TemplateBindings.ParseTemplateBindingsNode(doc.SelectSingleNode("/sd:templateBindings", nsMgr), knownPlatforms, allFrameworkNames);
					// RootFolder must be set after parsing, because template filenames are
					// resolved relative to it.
					templateBindings.RootFolder = System.IO.Path.GetDirectoryName(templateBindingFile);
					templateBindings.FileName = templateBindingFile;
					_knownTemplateBindings[templateBindings.Name] = templateBindings;
				}
				catch(Exception ex)
				{
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", templateBindingFile, ex.Message), ex);
				}
			}
		}


		/// <summary>
		/// Gets the template bindings list with filtered entries only.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="driverIDs">The driver ID to get the templates for.</param>
		/// <param name="frameworkName">Name of the framework.</param>
		/// <returns>
		/// list with all template bindings matching the filters given
		/// </returns>
		public List<TemplateBindings> GetTemplateBindingsWithFilter(string languageName, string platformName, List<string> driverIDs, string frameworkName)
		{
			var toReturn = _knownTemplateBindings.Values.Where(bindings => bindings.MatchesFilter(languageName, platformName, driverIDs, frameworkName)).ToList();
			// sort them in decreasing order
			toReturn.Sort((a, b) => -a.PrecedenceLevel.CompareTo(b.PrecedenceLevel));
			return toReturn;
		}


		/// <summary>
		/// Gets the list of known ad hoc template sets. These are selection for the 'from disk' case.
		/// </summary>
		/// <param name="modelType"></param>
		/// <returns></returns>
		public List<AdHocTemplateSet> GetKnownAdhocTemplateSetsFiltered(FrameworkUsingModelType modelType)
		{
			// HasFlag needs at least every bit of modelType set in UsedByModelType. A modelType of
			// zero matches every set.
			return _knownAdhocTemplateSets.Where(kvp => kvp.Value.UsedByModelType.HasFlag(modelType)).Select(kvp => kvp.Value).ToList();
		}


		/// <summary>
		/// Select the ad hoc template sets for the supplied list of filenames.
		/// </summary>
		/// <param name="adhocTemplateSetFilenames"></param>
		/// <returns></returns>
		public List<AdHocTemplateSet> GetAdhocTemplateSets(List<string> adhocTemplateSetFilenames)
		{
			List<AdHocTemplateSet> toReturn = new List<AdHocTemplateSet>();
			foreach(var filename in adhocTemplateSetFilenames)
			{
				// A filename that matches several sets adds them all, and requested names that are
				// repeated add the same set again.
				foreach(var kvp in _knownAdhocTemplateSets.Where(kvp => string.Compare(kvp.Value.RelativePathFilenamePart, filename, System.StringComparison.CurrentCulture)==0))
				{
					toReturn.Add(kvp.Value);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the files to process.
		/// </summary>
		/// <param name="sharedFrameworksTemplatesFolder">The shared frameworks templates folder.</param>
		/// <param name="additionalTemplatesFolderConfig">The additional templates folder for config setting.</param>
		/// <param name="additionalTemplatesFolderProject">The additional templates folder for project setting.</param>
		/// <param name="filePattern">The file pattern.</param>
		/// <returns></returns>
		private static List<string> GetFilesToProcess(string sharedFrameworksTemplatesFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject, string filePattern)
		{
			List<string> toReturn = new List<string>();
			// The shared folder must exist, or Directory.GetFiles throws. The additional folders
			// are optional and are skipped when empty or missing.
			string[] allFiles = Directory.GetFiles(sharedFrameworksTemplatesFolder, filePattern);
			toReturn.AddRange(allFiles);
			// process additional files as well, they're paths
			if(additionalTemplatesFolderConfig.Length > 0 && Directory.Exists(additionalTemplatesFolderConfig))
			{
				// load all templatebindings files from the additional folder, if not empty
				allFiles = Directory.GetFiles(additionalTemplatesFolderConfig, filePattern);
				toReturn.AddRange(allFiles);
			}

			if(additionalTemplatesFolderProject.Length > 0 && Directory.Exists(additionalTemplatesFolderProject))
			{
				// load all templatebindings files from the additional folder, if not empty
				allFiles = Directory.GetFiles(additionalTemplatesFolderProject, filePattern);
				toReturn.AddRange(allFiles);
			}
			return toReturn;
		}
		#region Class Property Declarations

		/// <summary>
		/// Gets the known template bindings.
		/// </summary>
		/// <value>The known template bindings.</value>
		public Dictionary<string, TemplateBindings> KnownTemplateBindings
		{
			get
			{
				return _knownTemplateBindings;
			}
		}
		#endregion
	}
}
