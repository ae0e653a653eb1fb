using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BRINENOR.GalbeRa.ApplicationCore.Templates
{
	/// <summary>
	/// Keeps the loaded template bindings keyed by their Name. Because loading assigns through the
	/// indexer, a later file with the same Name replaces an earlier one instead of throwing.
	/// </summary>
	public class TemplateBindingsManager
	{
		#region Class Member Declarations
		private Dictionary<string, TemplateBindings>  _knownTemplateBindings;
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TemplateBindingsManager"/> class.
		/// </summary>
		public TemplateBindingsManager()
		{
			_knownTemplateBindings = new Dictionary<string, TemplateBindings>();
		}


		/// <summary>
		/// Loads the template bindings files.
		/// </summary>
		/// <param name="templatesRootFolder">The templates root folder.</param>
		/// <param name="additionalTemplatesFolderConfig">The additional templates folder config.</param>
		/// <param name="additionalTemplatesFolderProject">The additional templates folder project.</param>
		/// <param name="knownPlatforms">The known platforms.</param>
		/// <exception cref="ApplicationException"></exception>
		public void LoadTemplateBindingsFiles(string templatesRootFolder, string additionalTemplatesFolderConfig, string additionalTemplatesFolderProject, ICollection<string> knownPlatforms)
		{
			List<string> bindingsFiles = new List<string>();
			// The root folder is always scanned. The two additional folders are only scanned when
			// their string is non-empty. Directory.GetFiles throws if a folder doesn't exist.
			string[] templateBindingsList = Directory.GetFiles(templatesRootFolder, "*.templatebindings");
			bindingsFiles.AddRange(templateBindingsList);
			if(additionalTemplatesFolderConfig.Length > 0)
			{
				templateBindingsList = Directory.GetFiles(additionalTemplatesFolderConfig, "*.templatebindings");
				bindingsFiles.AddRange(templateBindingsList);
			}
			// project specific ones
			if(additionalTemplatesFolderProject.Length > 0)
			{
				templateBindingsList = Directory.GetFiles(additionalTemplatesFolderProject, "*.templatebindings");
				bindingsFiles.AddRange(templateBindingsList);
			}
			// Files are processed as root first, then config, then project. With last-wins by
			// Name, project bindings override config ones, and config ones override root ones.
			foreach(string fileName in bindingsFiles)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					// With no resolver, external DTDs and entities referenced by the file aren't
					// fetched.
					doc.XmlResolver = null;
					doc.Load(fileName);
					var nsManager = GeneralUtils.GetNamespaceManager(doc);
					XmlNode templateBindingsNode = doc.SelectSingleNode("/sd:templateBindings", nsManager);
					TemplateBindings tb = TemplateBindings.ParseTemplateBindingsNode(templateBindingsNode, knownPlatforms);
					tb.RootFolder = Path.GetDirectoryName(fileName);
					tb.FileName = fileName;
					_knownTemplateBindings[tb.Name] = tb;
				}
				catch(Exception ex)
				{
					// One bad file aborts the rest of the load, but files parsed before it stay in
					// the dictionary. The original exception is kept as InnerException.
					throw new ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", fileName, ex.Message), ex);
				}
			}
		}


		/// <summary>
		/// Gets the template bindings with filter.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <param name="platformName">Name of the platform.</param>
		/// <param name="databaseDriverID">The database driver ID.</param>
		/// <returns></returns>
		public List<TemplateBindings> GetTemplateBindingsWithFilter(string languageName, string platformName, string databaseDriverID)
		{
			List<TemplateBindings> toReturn = new List<TemplateBindings>();
			foreach(TemplateBindings tb in _knownTemplateBindings.Values)
			{
				if(tb.MatchesFilter(languageName, platformName, databaseDriverID))
				{
					toReturn.Add(tb);
				}
			}
			// The negated compare sorts descending, so the highest PrecedenceLevel comes first.
			// For example, levels 1, 5, 3 become 5, 3, 1. List.Sort isn't stable, so equal levels
			// come out in no fixed order.
			toReturn.Sort((a, b) => -a.PrecedenceLevel.CompareTo(b.PrecedenceLevel));
			return toReturn;
		}
		
		#region Class Property Declarations
		/// <summary>
		/// Gets the known template bindings.
		/// </summary>
		/// <value>The known template bindings.</value>
		public Dictionary<string, TemplateBindings>  KnownTemplateBindings
		{
			// This is the live dictionary, not a copy. Changes made through it change what the
			// filter sees.
			get { return _knownTemplateBindings;}
		}
		#endregion
	}
}
