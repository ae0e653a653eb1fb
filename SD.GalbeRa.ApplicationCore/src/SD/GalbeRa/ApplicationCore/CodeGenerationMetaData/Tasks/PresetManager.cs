using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using System.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
	/// <summary>
	/// Class which manages loading and providing preset elements from files at different directories
	/// </summary>
	public class PresetManager
	{
		#region Class Member Declarations
		private readonly Dictionary<string, Preset> _knownPresets;
		private readonly MultiValueDictionary<string, Preset> _elementsPerPlatform, _elementsPerTemplateGroup, _elementsPerFramework;
		#endregion


		/// <summary>
		/// Default constructor
		/// </summary>
		public PresetManager()
		{
			_knownPresets = new Dictionary<string, Preset>();
			_elementsPerPlatform = new MultiValueDictionary<string, Preset>();
			_elementsPerTemplateGroup = new MultiValueDictionary<string, Preset>();
			_elementsPerFramework = new MultiValueDictionary<string, Preset>();
		}


		/// <summary>
		/// Gets the presets which matches the patterns given in the parameters
		/// </summary>
		/// <param name="platformName">Name of the platform.If null, the filter isn't applied</param>
		/// <param name="templateGroup">The template group.If null, the filter isn't applied</param>
		/// <param name="frameworkName">Name of the framework.If null, the filter isn't applied</param>
		/// <param name="forProjectCycleTasks">if set to <c>true</c> only presets are returned which can be used in the project cycle.</param>
		/// <param name="forAdditionalCycleTasks">if set to <c>true</c> only presets are returned which can be used in the additional cycle.</param>
		/// <returns>
		/// List of preset objects which meet the filter requirements. The list is sorted on preset name.
		/// </returns>
		public List<Preset> GetPresetsWithFilter(string platformName, string templateGroup, string frameworkName,
												 bool forProjectCycleTasks = false, bool forAdditionalCycleTasks = false)
		{
			// The filtering is done by each preset's MatchesFilter over all known presets, not
			// through the per-platform, per-template-group or per-framework dictionaries.
			return _knownPresets.Values
					.Where(p => p.MatchesFilter(platformName, templateGroup, frameworkName, forProjectCycleTasks, forAdditionalCycleTasks))
					.OrderBy(p => p.Name, ApplicationUtils.GetNameOrderingComparer())
					.ToList();
		}


		/// <summary>
		/// Loads all selection preset files from the locally known tasks folders (which is constructing by taking the current directory and for all frameworks available,
		/// getting TaskFolder from the SelectedFramework data part (which is a relative folder name)). Routine is re-entrant.
		/// </summary>
		public void LoadPresetFiles(params string[] additionalTasksFolders)
		{
			// Clearing first makes the routine re-entrant. It also removes the framework, platform
			// and template group keys, which are re-registered below before any file is loaded.
			Reset();

			CodeGenerationMetaDataStore mds = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			var platformNames = mds.Platforms.Select(platform => platform.Name);
			foreach(string name in platformNames)
			{
				// Each known platform gets an empty set even when no preset targets it. The
				// AddToSupported* methods only add to keys that already exist, and "applies to
				// all" walks these keys, so they must be in place before the first preset is
				// loaded.
				_elementsPerPlatform.Add(name, new HashSet<Preset>());
			}

			foreach(var templateGroup in mds.TemplateGroups.Keys)
			{
				_elementsPerTemplateGroup.Add(templateGroup, new HashSet<Preset>());
			}

			var frameworkNames = mds.Frameworks.Select(mdsFramework => mdsFramework.Name);
			foreach(var name in frameworkNames)
			{
				_elementsPerFramework.Add(name, new HashSet<Preset>());
			}

			var reachableTaskFolders = CoreStateSingleton.GetInstance().GetAllReachableTaskFolders();
			// The extra folders are appended after the reachable task folders. A preset whose name
			// is already taken is renamed on load, so a preset in an extra folder loses to an
			// earlier one with the same name.
			reachableTaskFolders.AddRange(additionalTasksFolders);
			// One failing file doesn't stop the loop, because LoadPresetFile reports its own
			// errors and returns.
			foreach(var foundFile in ApplicationUtils.GetFilesOfTypeFromFolders(reachableTaskFolders, "*.preset"))
			{
				LoadPresetFile(foundFile);
			}
		}


		/// <summary>
		/// Load the specified preset from the file indicated and registers it in the known presets data structure.
		/// </summary>
		/// <param name="filename">Filename of the file to load</param>
		public void LoadPresetFile(string filename)
		{
			try
			{
				var preset = new XmlDocument();
				preset.Load(filename);
				var nsMgr = XmlUtils.GetNamespaceManager(preset);

				// The root must be an sd:preset element in the namespace supplied by the namespace
				// manager.
				var presetElement = Preset.ParsePresetNode(preset.SelectSingleNode("/sd:preset", nsMgr));
				presetElement.Filename = filename;

				// If an existing preset with the same filename currently exists, remove that first.
				var alreadyExistingPresetFromSameFile = _knownPresets.Values.FirstOrDefault(p => p.Filename == filename);
				// Reloading the same file replaces the preset loaded from it. The old one is
				// removed before adding, otherwise its name would clash with the reloaded preset
				// and the new one would be renamed.
				if(alreadyExistingPresetFromSameFile != null)
				{
					RemovePreset(alreadyExistingPresetFromSameFile);
				}
				AddNewPreset(presetElement);
			}
			catch(Exception ex)
			{
				// Any failure while loading or parsing only dispatches a message. The file is
				// skipped and nothing is registered for it.
				MessageManagerSingleton.GetInstance().DispatchNormalMessage("PresetManager", "The file '{0}' couldn't be loaded due to an error: '{1}'",
																			true, false,
																			filename, ex.Message);
			}
		}


		/// <summary>
		/// Adds the new preset.
		/// </summary>
		/// <param name="newPreset">The new preset.</param>
		private void AddNewPreset(Preset newPreset)
		{
			var existingPresetWithSameName = _knownPresets.GetValue(newPreset.Name);
			// A name clash with a preset from another file is resolved by renaming the new preset
			// in memory. The file itself isn't changed.
			if(existingPresetWithSameName != null)
			{
				string newName = CoreUtils.MakeUniqueName(_knownPresets.Keys, newPreset.Name, true);
				MessageManagerSingleton.GetInstance().DispatchNormalMessage("PresetManager",
																			"Preset file '{0}' has the same name as newly loaded preset file '{1}': '{2}'. The preset of "+
																			"the latter file will be renamed to '{3}' in-memory. It's recommended you change the name of one of the presets in their preset file.",
																			true, false, existingPresetWithSameName.Filename,
																			newPreset.Filename, existingPresetWithSameName.Name, newName);
				// The name must be set before registering, because the name is the key.
				// RemovePreset later looks the preset up by this name.
				newPreset.Name = newName;
			}

			// register new preset
			_knownPresets[newPreset.Name] = newPreset;

			// The index additions come after the rename so the same object, with its final name,
			// goes into all four structures.
			AddToSupportedFrameworks(newPreset);
			AddToSupportedPlatforms(newPreset);
			AddToSupportedTemplateGroups(newPreset);
		}


		/// <summary>
		/// Removes the preset from these data structures if it's present.
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		private void RemovePreset(Preset toRemove)
		{
			// This works because the preset is keyed on its current Name. Changing Name after
			// registration would leave a stale entry.
			_knownPresets.Remove(toRemove.Name);
			RemoveFromMultiValueDictionary(toRemove, _elementsPerFramework);
			RemoveFromMultiValueDictionary(toRemove, _elementsPerPlatform);
			RemoveFromMultiValueDictionary(toRemove, _elementsPerTemplateGroup);
		}


		/// <summary>
		/// Removes the preset from the multi value dictionary passed in.
		/// </summary>
		/// <param name="toRemove">The preset to remove.</param>
		/// <param name="container">The container.</param>
		private void RemoveFromMultiValueDictionary(Preset toRemove, MultiValueDictionary<string, Preset> container)
		{
			// The keys are copied with ToList first, because Remove changes the container and it
			// can't change while being enumerated.
			foreach(var key in container.Where(kvp => kvp.Value.Contains(toRemove)).Select(kvp => kvp.Key).ToList())
			{
				container.Remove(key, toRemove);
			}
		}


		/// <summary>
		/// Adds the new preset to the set of presets per framework
		/// </summary>
		/// <param name="elementToAdd">The element to add.</param>
		private void AddToSupportedFrameworks(Preset elementToAdd)
		{
			// An empty framework list means the preset applies to every known framework. A
			// non-empty list that names only unknown frameworks leaves the preset in no framework
			// bucket at all.
			if(elementToAdd.SupportedFrameworks.Count > 0)
			{
				foreach(var supportedFrameWork in elementToAdd.SupportedFrameworks)
				{
					// only add to known frameworks: ignore others
					if(_elementsPerFramework.ContainsKey(supportedFrameWork))
					{
						_elementsPerFramework.Add(supportedFrameWork, elementToAdd);
					}
				}
			}
			else
			{
				// no specific frameworks given: apply to all known frameworks
				foreach(var knownFramework in _elementsPerFramework.Keys.ToList())
				{
					_elementsPerFramework.Add(knownFramework, elementToAdd);
				}
			}
		}


		/// <summary>
		/// Adds the new preset to the set of presets per platform
		/// </summary>
		/// <param name="elementToAdd">The element to add.</param>
		private void AddToSupportedPlatforms(Preset elementToAdd)
		{
			// Same rule as for frameworks: an empty list means all known platforms, and unknown
			// names are ignored.
			if(elementToAdd.SupportedPlatforms.Count > 0)
			{
				foreach(var supportedPlatform in elementToAdd.SupportedPlatforms)
				{
					// only add to known platforms: ignore others
					if(_elementsPerPlatform.ContainsKey(supportedPlatform))
					{
						_elementsPerPlatform.Add(supportedPlatform, elementToAdd);
					}
				}
			}
			else
			{
				// no specific platforms given: apply to all known platforms
				foreach(var knownPlatform in _elementsPerPlatform.Keys.ToList())
				{
					_elementsPerPlatform.Add(knownPlatform, elementToAdd);
				}
			}
		}


		/// <summary>
		/// Adds the new preset to the set of presets per supported template group
		/// </summary>
		/// <param name="elementToAdd">The element to add.</param>
		private void AddToSupportedTemplateGroups(Preset elementToAdd)
		{
			// Same rule: an empty list means all known template groups, and unknown names are
			// ignored.
			if(elementToAdd.SupportedTemplateGroups.Count > 0)
			{
				foreach(var supportedPlatform in elementToAdd.SupportedTemplateGroups)
				{
					// only add to known template groups: ignore others
					if(_elementsPerTemplateGroup.ContainsKey(supportedPlatform))
					{
						_elementsPerTemplateGroup.Add(supportedPlatform, elementToAdd);
					}
				}
			}
			else
			{
				// no specific template groups given: apply to all known template groups
				foreach(var knownPlatform in _elementsPerTemplateGroup.Keys.ToList())
				{
					_elementsPerTemplateGroup.Add(knownPlatform, elementToAdd);
				}
			}
		}
		

		/// <summary>
		/// Resets the known presets and element per x dictionaries.
		/// </summary>
		private void Reset()
		{
			_knownPresets.Clear();
			_elementsPerPlatform.Clear();
			_elementsPerTemplateGroup.Clear();
			_elementsPerFramework.Clear();
		}


		#region Class Property Declarations
		/// <summary>
		/// The list of known, loaded preset files/ elements. Indexed on preset element name.
		/// </summary>
		public Dictionary<string, Preset> KnownPresets
		{
			// This returns the live dictionary. Adding to or removing from it directly bypasses
			// the three per-x indexes.
			get { return _knownPresets; }
		}

		/// <summary>
		/// Dictionary indexed on platform name which contains all preset elements which are applicable to that platform. Use this 
		/// data structure to create search filters
		/// </summary>
		public MultiValueDictionary<string, Preset> ElementsPerPlatform
		{
			get { return _elementsPerPlatform; }
		}

		/// <summary>
		/// Dictionary indexed on template group name which contains all preset elements which are applicable to that  name. Use this 
		/// data structure to create search filters
		/// </summary>
		public MultiValueDictionary<string, Preset> ElementsPerTemplateGroup
		{
			get { return _elementsPerTemplateGroup; }
		}

		/// <summary>
		/// Dictionary indexed on framework name which contains all preset elements which are applicable to that framework. Use this 
		/// data structure to create search filters
		/// </summary>
		public MultiValueDictionary<string, Preset> ElementsPerFramework
		{
			get { return _elementsPerFramework; }
		}
		#endregion
	}
}
