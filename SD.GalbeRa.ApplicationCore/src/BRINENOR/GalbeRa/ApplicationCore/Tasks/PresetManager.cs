using System.Collections.Generic;
using System.Xml;
using System.IO;
using BRINENOR.GalbeRa.ApplicationCore.Templates;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// Object which stores all known presets and which can quickly retrieve them based on a filter (platform, templategroup).
	/// </summary>
	public class PresetManager
	{
		#region Class Member Declarations
		private Dictionary<string, Preset> _knownPresets;
		private Dictionary<string, List<Preset>> _elementsPerPlatform;
		private Dictionary<string, List<Preset>> _elementsPerTemplateGroup;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public PresetManager()
		{
			_knownPresets = new Dictionary<string, Preset>();
			_elementsPerPlatform = new Dictionary<string, List<Preset>>();
			_elementsPerTemplateGroup = new Dictionary<string, List<Preset>>();
		}


		/// <summary>
		/// Gets a list of all known presets for the given filter criteria
		/// </summary>
		/// <param name="platformName">the platform filter to use</param>
		/// <param name="templateGroup">the template group filter to use</param>
		/// <returns>List of presets</returns>
		public List<Preset> GetPresetsWithFilter(string platformName, string templateGroup)
		{
			List<Preset> toReturn = new List<Preset>();
			foreach(Preset p in _knownPresets.Values)
			{
				if(p.MatchesFilter(platformName, templateGroup))
				{
					toReturn.Add(p);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Loads the preset files found in the folder passed in. Only *.preset files are loaded.
		/// </summary>
		/// <param name="tasksRootFolder">The tasks root folder.</param>
		/// <param name="additionalTasksFolder">The additional tasks folder.</param>
		/// <param name="knownPlatforms">The known platforms.</param>
		/// <param name="knownTemplateGroups">The known template groups.</param>
		public void LoadPresetFiles(string tasksRootFolder, string additionalTasksFolder, ICollection<string> knownPlatforms, ICollection<string> knownTemplateGroups)
		{
			foreach(string knownPlatform in knownPlatforms)
			{
				// Dictionary.Add throws when this method runs a second time on the same manager,
				// or when the collection holds a duplicate name.
				this._elementsPerPlatform.Add(knownPlatform, new List<Preset>());
			}
			foreach(string knownTemplateGroup in knownTemplateGroups)
			{
				this._elementsPerTemplateGroup.Add(knownTemplateGroup, new List<Preset>());
			}
			List<string> presetFiles = new List<string>();
			string[] knownFiles = Directory.GetFiles(tasksRootFolder, "*.preset");
			presetFiles.AddRange(knownFiles);
			// An empty string means there is no extra folder. A null value throws here.
			if(additionalTasksFolder.Length > 0)
			{
				knownFiles = Directory.GetFiles(additionalTasksFolder, "*.preset");
				presetFiles.AddRange(knownFiles);
			}
			
			foreach(string path in presetFiles)
			{
				try
				{
					XmlDocument doc = new XmlDocument();
					// Prevents resolving external DTDs and entities while loading preset files.
					doc.XmlResolver = null;
					doc.Load(path);
					XmlNamespaceManager nsmgr = GeneralUtils.GetNamespaceManager(doc);
					XmlNode presetNode = doc.SelectSingleNode("/sd:preset", nsmgr);
					Preset toAdd = Preset.ParsePresetNode(presetNode);
					toAdd.Filename = path;
					this.AddToSupportedPlatforms(toAdd);
					this.AddToSupportedTemplateGroups(toAdd);
					// Presets are keyed by name, so a later file with the same name replaces an
					// earlier one in this dictionary. The earlier preset still stays in the
					// platform and template group lists.
					this._knownPresets[toAdd.Name] = toAdd;
				}
				catch(System.Exception ex)
				{
					// The first bad file stops the load. Presets already read stay registered.
					throw new System.ApplicationException(string.Format("The file '{0}' couldn't be loaded due to an error: '{1}'", path, ex.Message), ex);
				}
			}
		}
		
	
		/// <summary>
		/// Adds the preset to the cache for supported platforms.
		/// </summary>
		/// <param name="elementToAdd">The element to add.</param>
		private void AddToSupportedPlatforms(Preset elementToAdd)
		{
			// A preset with no platforms listed goes into every known platform's list. Unknown
			// platform names are ignored.
			if(elementToAdd.SupportedPlatforms.Count > 0)
			{
				foreach(string platform in elementToAdd.SupportedPlatforms)
				{
					if(this._elementsPerPlatform.ContainsKey(platform))
					{
						this._elementsPerPlatform[platform].Add(elementToAdd);
					}
				}
			}
			else
			{
				foreach(List<Preset> list in this._elementsPerPlatform.Values)
				{
					list.Add(elementToAdd);
				}
			}
		}


		/// <summary>
		/// Adds the preset to the cache for supported template groups.
		/// </summary>
		/// <param name="elementToAdd">The element to add.</param>
		private void AddToSupportedTemplateGroups(Preset elementToAdd)
		{
			// A preset with no template groups listed goes into every known group's list. Unknown
			// group names are ignored.
			if(elementToAdd.SupportedTemplateGroups.Count > 0)
			{
				foreach(string templateGroup in elementToAdd.SupportedTemplateGroups)
				{
					if(this._elementsPerTemplateGroup.ContainsKey(templateGroup))
					{
						this._elementsPerTemplateGroup[templateGroup].Add(elementToAdd);
					}
				}
			}
			else
			{
				foreach(List<Preset> list in this._elementsPerTemplateGroup.Values)
				{
					list.Add(elementToAdd);
				}
			}
		}


		/// <summary>
		/// Adds a new preset to this preset manager and caches it, etc.
		/// </summary>
		/// <param name="newPreset">The new preset.</param>
		public void AddNewPreset(Preset newPreset)
		{
			if(this._knownPresets.ContainsKey(newPreset.Name))
			{
				throw new InternalArgumentErrorException("AddNewPreset", "PresetManager", "newPreset.Name is already present in this manager, while the preset is new.", "newPreset");
			}
			this._knownPresets.Add(newPreset.Name, newPreset);

			List<Preset> presetList;
			// Unlike the loader, this path creates a list for a platform it has not seen before. A
			// preset with no platforms is not added to any platform list.
			foreach(string extPlatform in newPreset.SupportedPlatforms)
			{
				presetList = null;
				if(!this._elementsPerPlatform.TryGetValue(extPlatform, out presetList))
				{
					presetList = new List<Preset>();
					this._elementsPerPlatform.Add(extPlatform, presetList);
				}
				presetList.Add(newPreset);
			}
			foreach(string templateGroup in newPreset.SupportedTemplateGroups)
			{
				List<Preset> presetList2;
				presetList2 = null;
				if(!this._elementsPerTemplateGroup.TryGetValue(templateGroup, out presetList2))
				{
					presetList2 = new List<Preset>();
					this._elementsPerTemplateGroup.Add(templateGroup, presetList2);
				}
				presetList2.Add(newPreset);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Property which stores all known presets with as key the name of preset.<br></br>
		/// PRIVATE property, don't use it.
		/// </summary>
		public Dictionary<string, Preset> KnownPresets
		{
			get { return this._knownPresets; }
		}
		
		/// <summary>
		/// Gets the elements per platform.
		/// </summary>
		public Dictionary<string, List<Preset>> ElementsPerPlatform
		{
			get { return this._elementsPerPlatform; }
		}

		/// <summary>
		/// Gets the elements per template group.
		/// </summary>
		public Dictionary<string, List<Preset>> ElementsPerTemplateGroup
		{
			get { return this._elementsPerTemplateGroup; }
		}
		#endregion
	}
}
