using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Provides a cache which is to be used in a code generation cycle. The cache is available from each GenerationBase instance.
	/// </summary>
	public class CodeGenerationCycleCache
	{
		/// <summary>
		/// Key under which the set of completed cycle task source names is kept in the cross-cycle
		/// cache; it shares that dictionary with caller keys, so a caller using the same key would
		/// replace the set.
		/// </summary>
		private static readonly string CycleTasksDoneCrossCycleCacheKey = "CycleTasksDone";

		/// <summary>
		/// Run queue key to a per-queue dictionary of values; entries for the same queue key are
		/// merged, not replaced, by AddRunQueueCache.
		/// </summary>
		private Dictionary<string, Dictionary<string, object>> _cacheData;
		private Dictionary<string, object> _crossCycleCache;
		/// <summary>
		/// One layer per executing run queue; lookups read every layer, so references cached by an
		/// outer run queue stay visible to nested ones until popped.
		/// </summary>
		private Stack<MultiValueDictionary<int, VsNetProjectReference>> _vsNetProjectReferencePerIdCaches;
		/// <summary>
		/// Guards all three collections; every public member that touches them takes this lock, and
		/// the methods that call each other rely on Monitor being re-entrant on the same thread.
		/// </summary>
		private object _semaphore = new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeGenerationCycleCache"/> class.
		/// </summary>
		public CodeGenerationCycleCache()
		{
			_cacheData = new Dictionary<string, Dictionary<string, object>>();
			_crossCycleCache = new Dictionary<string, object>();
			_vsNetProjectReferencePerIdCaches = new Stack<MultiValueDictionary<int, VsNetProjectReference>>();
		}

		/// <summary>
		/// Pushes a VsNet project reference per ID cache on the internal stack.
		/// </summary>
		public void PushVsNetProjectReferencePerIdCache()
		{
			lock(_semaphore)
			{
				_vsNetProjectReferencePerIdCaches.Push(new MultiValueDictionary<int, VsNetProjectReference>());
			}
		}

		/// <summary>
		/// Pops a Vs Net project reference per ID cache from the internal stack.
		/// </summary>
		public void PopVsNetProjectReferencePerIdCache()
		{
			lock(_semaphore)
			{
				// Throws InvalidOperationException if the stack is empty, so each pop must be
				// paired with an earlier push.
				_vsNetProjectReferencePerIdCaches.Pop();
			}
		}

		/// <summary>
		/// Caches the given vsNetProjectReference for the object with the given id
		/// </summary>
		/// <param name="id">The id of the owner of the reference</param>
		/// <param name="projectReference">The reference to store.</param>
		public void CacheVsNetProjectReferenceForId(int id, VsNetProjectReference projectReference)
		{
			// A null reference is ignored rather than stored, so the per-id sets never contain
			// null.
			if(projectReference == null)
			{
				return;
			}
			lock(_semaphore)
			{
				// Caching before any run queue has pushed a layer creates one on demand; that
				// layer is never popped by a matching PostExecuteRunQueue.
				if(_vsNetProjectReferencePerIdCaches.Count <= 0)
				{
					// Re-enters the lock already held by this thread, which Monitor allows.
					PushVsNetProjectReferencePerIdCache();
				}
				_vsNetProjectReferencePerIdCaches.Peek().Add(id, projectReference);
			}
		}

		/// <summary>
		/// Gets the set of cached VS Net project references for an element with the given ID. If none are cached, an empty set is returned.
		/// </summary>
		/// <param name="id">The id of the element to get the references for.</param>
		/// <returns></returns>
		public HashSet<VsNetProjectReference> GetCachedVsNetProjectReferencesForId(int id)
		{
			lock(_semaphore)
			{
				if(_vsNetProjectReferencePerIdCaches.Count <= 0)
				{
					return new HashSet<VsNetProjectReference>();
				}
				// A HashSet collapses a reference cached for the same id in several layers into
				// one entry, e.g. the same reference in two layers yields one element.
				var toReturn = new HashSet<VsNetProjectReference>();
				// Stack enumeration runs from the most recently pushed layer down to the oldest.
				foreach(var cache in _vsNetProjectReferencePerIdCaches)
				{
					toReturn.AddRange((IEnumerable<VsNetProjectReference>)cache.GetValues(id, true));
				}
				return toReturn;
			}
		}

		/// <summary>
		/// Stores the cycle task source name as completed.
		/// </summary>
		/// <param name="cycleTaskSourceName">Name of the cycle task source.</param>
		public void StoreCycleTaskSourceNameAsCompleted(string cycleTaskSourceName)
		{
			lock(_semaphore)
			{
				// Re-entrant call into the locked accessors; the check-then-add below stays atomic
				// because the whole sequence holds the lock.
				var completedCycleTaskSourceNames = GetValueFromCrossCycleCache(CycleTasksDoneCrossCycleCacheKey) as HashSet<string>;
				if(completedCycleTaskSourceNames == null)
				{
					completedCycleTaskSourceNames = new HashSet<string>();
					// The set is stored once and then mutated in place, so later adds need no
					// write back into the cache.
					AddValueToCrossCycleCache(CycleTasksDoneCrossCycleCacheKey, completedCycleTaskSourceNames);
				}
				completedCycleTaskSourceNames.Add(cycleTaskSourceName);
			}
		}

		/// <summary>
		/// Determines if cycle task with the given source name has been completed.
		/// </summary>
		/// <param name="cycleTaskSourceName">Name of the cycle task source.</param>
		public bool DetermineIfCycleTaskHasBeenCompleted(string cycleTaskSourceName)
		{
			lock(_semaphore)
			{
				var completedCycleTaskSourceNames = GetValueFromCrossCycleCache(CycleTasksDoneCrossCycleCacheKey) as HashSet<string>;
				if(completedCycleTaskSourceNames == null)
				{
					return false;
				}
				return completedCycleTaskSourceNames.Contains(cycleTaskSourceName);
			}
		}

		/// <summary>
		/// Adds the given value with the given key to the cross cycle cache. The value is retained over all the cycles in the run too.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="value">The value.</param>
		public void AddValueToCrossCycleCache(string key, object value)
		{
			lock(_semaphore)
			{
				// Indexer assignment overwrites an existing key instead of throwing on duplicates.
				_crossCycleCache[key] = value;
			}
		}

		/// <summary>
		/// Gets the value associated with the given key from the cross-cycle cache. The value is retained over all the cycles in the run until set explicitly.
		/// </summary>
		/// <param name="key">The key.</param>
		public object GetValueFromCrossCycleCache(string key)
		{
			lock(_semaphore)
			{
				return _crossCycleCache.GetValue(key);
			}
		}

		/// <summary>
		/// Adds the run queue cache dictionary to the cache using the key name.
		/// </summary>
		/// <param name="keyName">The key value.</param>
		/// <param name="runQueueCacheToAdd">The run queue cache to add.</param>
		public void AddRunQueueCache(string keyName, Dictionary<string, object> runQueueCacheToAdd)
		{
			ArgumentVerifier.CantBeNull(keyName, nameof(keyName));
			ArgumentVerifier.CantBeNull(runQueueCacheToAdd, nameof(runQueueCacheToAdd));
			
			lock(_semaphore)
			{
				// Merging into an existing sub-cache means a later call with the same key
				// overwrites values per value key, e.g. adding {A=1} then {A=2, B=3} leaves {A=2,
				// B=3}.
				var subCache = _cacheData.GetValue(keyName);
				if(subCache == null)
				{
					subCache = new Dictionary<string, object>();
					_cacheData[keyName] = subCache;
				}
				foreach(var pair in runQueueCacheToAdd)
				{
					subCache[pair.Key] = pair.Value;
				}
			}
		}

		/// <summary>
		/// Gets the value from the cache, using the given run queue key and value key. First lookup is using the queue key name, the second by the project name
		/// as key.
		/// </summary>
		/// <param name="runQueueKey">The run queue key.</param>
		/// <param name="valueKey">The value key.</param>
		/// <returns>Null if nothing is found in the cache, the found object otherwise.</returns>
		public object GetValueFromCache(string runQueueKey, string valueKey)
		{		
			// A null, empty or whitespace key falls back to the "DefaultGroup" sub-cache.
			var source = (string.IsNullOrWhiteSpace(runQueueKey) ? "DefaultGroup" : runQueueKey);
			lock(_semaphore)
			{
				// When no sub-cache exists for the queue key, the sub-cache stored under
				// ProjectName is tried next; a null ProjectName is passed straight to GetValue.
				var cacheEntry = _cacheData.GetValue(source) ?? _cacheData.GetValue(ProjectName);
				if(cacheEntry==null)
				{
					return null;
				}
				return cacheEntry.GetValue(valueKey);
			}
		}

		/// <summary>
		/// Gets or sets the name of the project this cache is used for.
		/// </summary>
		public string ProjectName { get; set; }
	}

	/// <summary>
	/// Class which is used to store code generation cycle preferences for one generation cycle. This class is stored in DerivedModelDefinition as
	/// 'CurrentCyclePreferences', which is used by default. Furthermore, it's serialized to and de-serialized from the project file. 
	/// </summary>
	public class CodeGenerationCyclePreferences : ISerializableToXml
	{
		#region Properties
		/// <summary>
		/// Gets or sets the root namespace to generate code for.
		/// </summary>
		public string RootNamespace { get; set; }

		/// <summary>
		/// Gets or sets the name of the language to generate for
		/// </summary>
		public string LanguageName { get; set; }

		/// <summary>
		/// Gets or sets the name of the platform.
		/// </summary>
		public string PlatformName { get; set; }

		/// <summary>
		/// Gets or sets the name of the framework.
		/// </summary>
		public string FrameworkName { get; set; }

		/// <summary>
		/// Gets or sets the template bindings to use for the code generation run
		/// </summary>
		public List<string> TemplateBindings { get; set; }

		/// <summary>
		/// Gets or sets the name of the preset to use
		/// </summary>
		public string PresetName { get; set; }

		/// <summary>
		/// Gets or sets the name of the template group to use.
		/// </summary>
		public string TemplateGroup { get; set; }

		/// <summary>
		/// Gets the destination root folder to generate to
		/// </summary>
		public string DestinationRootFolder { get; set; }

		/// <summary>
		/// Gets or sets the last generation cycle started on.
		/// </summary>
		public DateTime? LastGenerationCycleStartedOn { get; set; }
		
		/// <summary>
		/// Gets or sets the output type
		/// </summary>
		public CodeGenerationCycleOutputType OutputType { get; set; }

		/// <summary>
		/// Gets or sets the set of absolute filenames of the templates to use as ad-hoc templates, if any. 
		/// </summary>
		public List<string> AdHocTemplateSetFilenames { get; set; }

		/// <summary>
		/// Internal ID. Used to compare two instances for equality
		/// </summary>
		internal Guid Id { get; private set; }

		/// <summary>
		/// Flag, when true, indicates the task built with these preferences is for an additional task and false for the preferences for the task to generate code
		/// from the definition.
		/// </summary>
		internal bool ForAdditionalCycleTask { get; set; }

		/// <summary>
		/// Gets the isvalid
		/// </summary>
		public bool IsValid => DetermineIsValid();

		/// <summary>
		/// Description
		/// </summary>
		public string Description => BuildDescription();
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeGenerationCyclePreferences"/> class.
		/// </summary>
		public CodeGenerationCyclePreferences()
		{
			// All string settings start empty instead of null so serialization, comparison and the
			// validity checks work on a fresh instance.
			LanguageName = string.Empty;
			DestinationRootFolder = string.Empty;
			PlatformName = string.Empty;
			PresetName = string.Empty;
			RootNamespace = string.Empty;
			FrameworkName = string.Empty;
			TemplateGroup = string.Empty;
			TemplateBindings = new List<string>();
			OutputType = CodeGenerationCycleOutputType.SourceCode;
			AdHocTemplateSetFilenames = new List<string>();
			
			// create a random guid for this instance. This guid is used to match instances with each other when the whole combobox collection is checked against
			// to see if there's already an entry for a new created preference instance (e.g. in the designer).
			Id = Guid.NewGuid();
			ForAdditionalCycleTask = false;
		}

		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <returns>A clone of this instance</returns>
		public CodeGenerationCyclePreferences Clone()
		{
			var toReturn = new CodeGenerationCyclePreferences()
						   {
							   LanguageName = this.LanguageName, 
							   DestinationRootFolder = this.DestinationRootFolder,
							   PlatformName = this.PlatformName, 
							   PresetName = this.PresetName, 
							   RootNamespace = this.RootNamespace, 
							   FrameworkName = this.FrameworkName,
							   TemplateGroup = this.TemplateGroup,
							   OutputType = this.OutputType,
							   AdHocTemplateSetFilenames = this.AdHocTemplateSetFilenames?.ToList(),
							   Id = this.Id,
							   ForAdditionalCycleTask = this.ForAdditionalCycleTask
						   };
			// TemplateBindings gets its own list, filled from the source, so binding changes on
			// the clone don't reach the source.
			toReturn.TemplateBindings.AddRange(this.TemplateBindings);
			return toReturn;
		}


		/// <summary>
		/// Serializes the content of this implementing object to the specified serializer
		/// </summary>
		/// <param name="serializer">The target serializer to write the serialized data to</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("LastUsedPreferences");
			serializer.Writer.WriteElementWithAttribute("DestinationRootFolder", "Value", DestinationRootFolder);
			serializer.Writer.WriteElementWithAttribute("FrameworkName", "Value", FrameworkName);
			serializer.Writer.WriteElementWithAttribute("LanguageName", "Value", LanguageName);
			serializer.Writer.WriteElementWithAttribute("PlatformName", "Value", PlatformName);
			serializer.Writer.WriteElementWithAttribute("PresetName", "Value", PresetName);
			serializer.Writer.WriteElementWithAttribute("RootNamespace", "Value", RootNamespace);
			serializer.Writer.WriteElementWithAttribute("TemplateGroup", "Value", TemplateGroup);
			// Written only when true; on load an absent element leaves the constructor default of
			// false.
			if(ForAdditionalCycleTask)
			{
				serializer.Writer.WriteElementWithAttribute("ForAdditionalCycleTask", "Value", System.Xml.XmlConvert.ToString(this.ForAdditionalCycleTask));
			}
			if(LastGenerationCycleStartedOn.HasValue)
			{
				// Stored as UTC text so reading it back with the same mode gives the same instant
				// on any machine.
				serializer.Writer.WriteElementWithAttribute("LastGenerationCycleStartedOn", "Value", System.Xml.XmlConvert.ToString(LastGenerationCycleStartedOn.Value, System.Xml.XmlDateTimeSerializationMode.Utc));
			}
			serializer.Writer.WriteStartElement("TemplateBindings");
			foreach(var d in TemplateBindings)
			{
				serializer.Writer.WriteElementWithAttribute("Binding", "Name", d);
			}
			serializer.Writer.WriteEndElement();
			serializer.Writer.WriteStartElement("AdhocTemplateSets");
			foreach(var d in this.AdHocTemplateSetFilenames)
			{
				// only store the last part of the path for these elements.
				var adHocFilename = CoreUtils.StripRelativePathPartFromFullPathFilename(d);
				serializer.Writer.WriteElementWithAttribute("AdhocTemplateSet", "Name", adHocFilename);
			}
			serializer.Writer.WriteEndElement();

			serializer.Writer.WriteEndElement();
		}

		/// <summary>
		/// Compares the current object with the other object and returns true if object types match and all prefs match.
		/// </summary>
		/// <param name="obj">The OBJ.</param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Equal only when the Id also matches, so two separately created instances with
			// identical settings are never equal. TemplateGroup, OutputType and the flags are not
			// compared; bindings and ad-hoc files must match in order.
			return (obj is CodeGenerationCyclePreferences target) &&
					(Id == target.Id) &&
					(this.DestinationRootFolder == target.DestinationRootFolder) &&
					(this.LanguageName == target.LanguageName) &&
					(this.PlatformName == target.PlatformName) &&
					(this.PresetName == target.PresetName) &&
					(this.FrameworkName == target.FrameworkName) &&
					(this.RootNamespace == target.RootNamespace) &&
					((this.TemplateBindings != null) && (target.TemplateBindings != null) &&
					 (this.TemplateBindings.SequenceEqual(target.TemplateBindings))) && 
					((this.AdHocTemplateSetFilenames != null) && (target.AdHocTemplateSetFilenames != null) &&
					 (this.AdHocTemplateSetFilenames.SequenceEqual(target.AdHocTemplateSetFilenames)));
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			// Reference-based hash, so equal instances that are different objects can hash
			// differently in hash-based collections.
			return base.GetHashCode();
		}

		/// <summary>
		/// Appends the template bindings given to the bindings list.
		/// </summary>
		/// <param name="templateBindings">The template bindings.</param>
		internal void AppendTemplateBindings(List<Templates.TemplateBindings> templateBindings)
		{
			// Only names not already present are added and the existing order is kept, e.g.
			// existing [A, B] plus [B, C] gives [A, B, C].
			TemplateBindings.AddRange(templateBindings.Select(t => t.Name).Except(TemplateBindings));
		}


		/// <summary>
		/// Resets the preferences for the new framework.
		/// </summary>
		/// <param name="newFrameworkName">New name of the framework.</param>
		internal void ResetForNewFramework(string newFrameworkName)
		{
			this.FrameworkName = newFrameworkName;
			// Bindings, preset, template group and ad-hoc sets depend on the framework, so they
			// are cleared whenever it changes.
			this.TemplateBindings?.Clear();
			this.PresetName = string.Empty;
			this.TemplateGroup = string.Empty;
			this.AdHocTemplateSetFilenames?.Clear();
		}


		/// <summary>
		/// Deserializes the state from the reader given. The first element read from the reader is considered to be the root element of this object state
		/// </summary>
		/// <param name="reader">The reader to use as the source of the serialized data</param>
		internal void DeserializeFromReader(System.Xml.XmlReader reader)
		{
			// Moves the reader onto the root element so the subtree reader starts at this object's
			// element.
			reader.PrepareReaderForFirstRead();
			using(var readerForThisElement = reader.GetSubtreeReader())
			{
				while(readerForThisElement.ReadNext())
				{
					// Unknown element names are skipped, and the root element name itself has no
					// case. A missing element keeps its current value.
					switch(readerForThisElement.LocalName)
					{
						case "LanguageName":
							LanguageName = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "DestinationRootFolder":
							DestinationRootFolder = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "PlatformName":
							PlatformName = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "PresetName":
							PresetName = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "RootNamespace":
							RootNamespace = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "LastGenerationCycleStartedOn":
							// Read back in UTC mode to match how it was written.
							LastGenerationCycleStartedOn = System.Xml.XmlConvert.ToDateTime(readerForThisElement.GetMandatoryAttribute("Value"), System.Xml.XmlDateTimeSerializationMode.Utc);
							break;
						case "FrameworkName":
							FrameworkName = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "TemplateGroup":
							TemplateGroup = readerForThisElement.GetMandatoryAttribute("Value");
							break;
						case "TemplateBindings":
							// Appends to the existing list, so loading into an already filled
							// instance adds duplicates.
							DeserializeTemplateBindings(readerForThisElement);
							break;
						case "AdhocTemplateSets":
							DeserializeAdHocTemplateSets(readerForThisElement);
							break;
						case "ForAdditionalCycleTask":
							ForAdditionalCycleTask = System.Xml.XmlConvert.ToBoolean(readerForThisElement.GetMandatoryAttribute("Value"));
							break;
					}
				}
			}
		}

		/// <summary>
		/// Deserializes the template bindings from the reader given.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		private void DeserializeTemplateBindings(System.Xml.XmlReader reader)
		{
			using(var readerForThisElement = reader.GetSubtreeReader())
			{
				while(readerForThisElement.ReadNext())
				{
					// Each element in the subtree must carry a Name attribute; a missing one makes
					// GetMandatoryAttribute fail the load.
					TemplateBindings.Add(readerForThisElement.GetMandatoryAttribute("Name"));
				}
			}
		}

		/// <summary>
		/// Deserializes the ad hoc template sets from the reader given.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		private void DeserializeAdHocTemplateSets(System.Xml.XmlReader reader)
		{
			using(var readerForThisElement = reader.GetSubtreeReader())
			{
				while(readerForThisElement.ReadNext())
				{
					AdHocTemplateSetFilenames.Add(readerForThisElement.GetMandatoryAttribute("Name"));
				}
			}
		}

		/// <summary>
		/// Builds the description.
		/// </summary>
		/// <returns></returns>
		private string BuildDescription()
		{
			var toReturn = new StringBuilder();
			toReturn.AppendFormat("Platform: {0}{1}", this.PlatformName, System.Environment.NewLine);
			toReturn.AppendFormat("Output language: {0}{1}", this.LanguageName, System.Environment.NewLine);
			toReturn.AppendFormat("Framework: {0}{1}", this.FrameworkName, System.Environment.NewLine);
			toReturn.AppendFormat("Preset: {0}{1}", this.PresetName, System.Environment.NewLine);
			toReturn.AppendFormat("Root namespace: {0}{1}", this.RootNamespace, System.Environment.NewLine);
			// No line break follows the destination folder, so the optional note below starts with
			// its own two newlines.
			toReturn.AppendFormat("Destination folder: {0}", this.DestinationRootFolder, System.Environment.NewLine);
			if(!ForAdditionalCycleTask)
			{
				toReturn.AppendFormat("{0}{0}(This task is generated by the designer and can't be removed)", System.Environment.NewLine);
			}
			return toReturn.ToString();
		}

		/// <summary>
		/// Sets IsValid by checking the current state. 
		/// </summary>
		private bool DetermineIsValid()
		{
			bool toReturn = true;
			// A root namespace is only required when the output is source code.
			toReturn &= !((OutputType == CodeGenerationCycleOutputType.SourceCode) && string.IsNullOrWhiteSpace(RootNamespace));
			toReturn &= !string.IsNullOrWhiteSpace(LanguageName);
			toReturn &= !string.IsNullOrWhiteSpace(PlatformName);
			toReturn &= !string.IsNullOrWhiteSpace(FrameworkName);
			toReturn &= !string.IsNullOrWhiteSpace(PresetName);
			toReturn &= !string.IsNullOrWhiteSpace(TemplateGroup);
			toReturn &= !string.IsNullOrWhiteSpace(DestinationRootFolder);
			toReturn &= (TemplateBindings.Count > 0);
			// The costlier store check against the loaded metadata only runs after all the local
			// checks have passed.
			if(toReturn)
			{
				toReturn &= SD.GalbeRa.ApplicationCore.Configuration.CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.CheckCyclePreferencesValidity(this);
			}
			return toReturn;
		}
	}
}
