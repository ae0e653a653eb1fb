using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
#pragma warning disable 1591
	/// <summary>
	/// Container for default store instances per target element type. You have to call Init() prior to adding stores, as the
	/// container contains stores for the complete set of target element types
	/// </summary>
	public class DefaultsPerTargetElementTypeContainer : Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer>
	{
		/// <summary>
		/// Gets or sets the update contained element func.
		/// </summary>
		/// <value>The update contained element func.</value>
		public Action<FrameworkSettingTargetElementType, OutputSettingValuesContainer> UpdateContainedElementFunc { get; set; }


		#region Class Property Declarations

		/// <summary>
		///     Method Init
		/// </summary>
		/// <param name="toProcess"></param>
		/// <returns></returns>
		public void Init(HashSet<FrameworkSettingTargetElementType> toProcess)
		{
			// Clearing first makes Init a full reset: stores from a previous call, or for types no
			// longer in toProcess, are dropped and their settings lost.
			Clear();

			// Enumerating the enum rather than toProcess means values in toProcess that aren't
			// defined members of the enum get no store, and stores are added in enum declaration
			// order.
			foreach(
				FrameworkSettingTargetElementType targetElementType in
				Enum.GetValues(typeof (FrameworkSettingTargetElementType)).Cast<FrameworkSettingTargetElementType>().Where(
							targetElementType => toProcess.Contains(targetElementType)))
			{
				Add(targetElementType, new OutputSettingValuesContainer(targetElementType, "Defaults"));
			}
		}


		/// <summary>
		/// Returns a clone of all default settings containers per target element type.
		/// </summary>
		/// <param name="switchOffNotifications">If set to true the returned cloned values container has its notifications switched off.</param>
		/// <returns></returns>
		public Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> GetDefaultsPerTargetElementTypeClone(bool switchOffNotifications)
		{
			Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> toReturn = new Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer>();
			foreach(KeyValuePair<FrameworkSettingTargetElementType, OutputSettingValuesContainer> v in this)
			{
				var clone = v.Value.Clone();
				if(switchOffNotifications)
				{
					clone.NotifyProjectIfValueChanges = false;
				}
				toReturn.Add(v.Key, clone);
			}
			return toReturn;
		}


		/// <summary>
		/// Sets the defaults per target element type from the passed in dictionary. Returns true if different items were set. 
		/// </summary>
		/// <param name="newValues">The new values.</param>
		/// <returns></returns>
		public bool SetDefaultsPerTargetElementType(Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> newValues)
		{
			// loop through the hashmap and check for differences
			bool itemsDifferent = (this.Count != newValues.Count);
			foreach(KeyValuePair<FrameworkSettingTargetElementType, OutputSettingValuesContainer> kvp in this)
			{
				// Only keys of this container are compared; a key present only in newValues is
				// caught by the count check when the counts differ.
				itemsDifferent |= !(kvp.Value.Equals(newValues.GetValue(kvp.Key)));
			}
			
			// The passed-in containers are stored as they are, not copied, so later edits to them
			// through newValues show up here.
			Clear();
			foreach(KeyValuePair<FrameworkSettingTargetElementType, OutputSettingValuesContainer> kvp in newValues)
			{
				Add(kvp.Key, kvp.Value);
				// Notifications are switched back on because the values typically come from a
				// clone taken with notifications off.
				kvp.Value.NotifyProjectIfValueChanges = true;
				if(this.UpdateContainedElementFunc != null)
				{
					// Each new store is pushed to the contained elements right away, so they never
					// keep settings from the replaced store.
					this.UpdateContainedElementFunc(kvp.Key, kvp.Value);
				}
			}
			// The result only says whether the values differ; the replacement and the push to
			// elements happen either way.
			return itemsDifferent;
		}

		
		/// <summary>
		/// Serializes the parameters to the passed in serializer
		/// </summary>
		/// <param name="serializer">XmlWrapper to XML</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("CodeGenerationMetaDataDefaults");
			foreach(KeyValuePair<FrameworkSettingTargetElementType, OutputSettingValuesContainer> toSerialize in this)
			{
				// serialize an outputsettingvalues container for this targettype. 
				if(!toSerialize.Value.IsEmpty)
				{
					serializer.Writer.WriteStartElement("TargetElement");
					// The type is written as its integer enum value, so renumbering the enum
					// breaks reading previously saved files.
					serializer.Writer.WriteAttributeString("Type", System.Xml.XmlConvert.ToString((int)toSerialize.Key));
					toSerialize.Value.SerializeToWriter(serializer);
					serializer.Writer.WriteEndElement();
				}
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// If there was an updateContainedElementFunc assigned, the code in that func is run to update all elements in the container with the 
		/// values of the default store for the right entity code generation target. 
		/// </summary>
		public void UpdateContainedElementsOutputSettingValuesContainerWithDefaults()
		{
			if(this.UpdateContainedElementFunc == null)
			{
				return;
			}
			foreach(KeyValuePair<FrameworkSettingTargetElementType, OutputSettingValuesContainer> d in this)
			{
				this.UpdateContainedElementFunc(d.Key, d.Value);
			}
		}


		#endregion

		
		#region Private/Internal methods
		/// <summary>
		/// deserializes the parameters from the read xml structure
		/// </summary>
		/// <param name="reader">The reader.</param>
		internal void DeserializeFromReader(System.Xml.XmlReader reader)
		{
			using(var subReader = reader.GetSubtreeReader())
			{
				// Captured before reading so any failure can be reported against the position of
				// this element.
				XmlSourceInfo xmlInfo = reader.GetXmlSourceInfoForCurrentElement();
				try
				{
					while(subReader.ReadNext())
					{
						// An empty TargetElement has no settings to read, so it is skipped before
						// its Type is parsed.
						if(subReader.IsEmptyElement)
						{
							continue;
						}
						// A missing or non-numeric Type attribute throws here and surfaces as an
						// XmlReadException.
						var type = (FrameworkSettingTargetElementType)System.Xml.XmlConvert.ToInt32(subReader.GetAttribute("Type"));
						// The store comes from Init; for a type that isn't in the container this
						// is null and the next read throws, so Init must run before deserializing.
						var outputSettingValues = this.GetValue(type);
						using(var subSubReader = subReader.GetSubtreeReader())
						{
							while(subSubReader.ReadNext())
							{
								outputSettingValues.DeserializeFromReader(subSubReader);
							}
						}
					}
				}
				catch(Exception ex)
				{
					throw new SD.GalbeRa.Core.Exceptions.XmlReadException(ex, xmlInfo);
				}
			}
		}


		/// <summary>
		/// Should be used when adding default stores at deserialization (to merge with previously deserialized containers). Can only be used once the container
		/// is initialized with the full set of target element types. 
		/// </summary>
		/// <param name="targetElementType">Type of the target element.</param>
		/// <param name="defaultStore">The default store.</param>
		internal void AddDefaultStore(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer defaultStore)
		{
			var existingStore = this.GetValue(targetElementType);
			// With no existing store the passed-in instance itself is kept, not a copy.
			if(existingStore == null)
			{
				existingStore = defaultStore;
			}
			else
			{
				// merge the store with the existing store
				existingStore.MergeContainerWithThis(defaultStore);
			}
			// Assigned through the indexer so a type missing from the container is added rather
			// than throwing on a duplicate key.
			this[targetElementType] = existingStore;
		}
		#endregion
	}
}
