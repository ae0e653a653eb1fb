using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which contains all mapping data of a particular SD.GalbeRa project.
	/// </summary>
	public partial class DatabaseMappingData : ISerializableToXml
	{
		#region Fields
		private readonly ChangeAwareKeyedCommandifiedList<GroupableModelElementMapping, GroupableModelElement, GroupableModelElementMappingChangeType> 
			_entityMappings, _typedViewMappings, _spCallMappings, _tvfCallMappings;
		private readonly string _driverID;
		private readonly List<TypeConversionDefinition> _typeConversionDefinitions;
		private bool _deserializing;
		private bool _eventsBound;
		#endregion

		#region Events
		/// <summary>
		/// Occurs when a GroupableModelElementMapping is Added to any of the contained element mapping collections
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping>> GroupableModelElementMappingAdded;

		/// <summary>
		/// Occurs when a GroupableModelElementMapping is removed from any of the contained element mapping collections
		/// </summary>
		public event EventHandler<ProjectElementAddedRemovedEventArgs<GroupableModelElementMapping>> GroupableModelElementMappingRemoved;
		
		/// <summary>
		/// Occurs when one of the elements in the GroupableModelElementMapping collections is changed in a noteworthy way, 
		/// like when a mapping is changed from entity to typed view. This is not a direct event from a mapping but a representative
		/// event which represents changes done to any mapping contained in this store.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementMappingChangeType, GroupableModelElementMapping>> GroupableModelElementMappingChanged;
		#endregion


		/// <summary>
		/// CTor.
		/// </summary>
		/// <param name="driverID">Driver ID for which mappings are stored here</param>
		public DatabaseMappingData(string driverID)
		{
			// Every mapping collection below is keyed on the mapped element, so lookups by element
			// go through FindFirstByKey instead of a scan.
			_driverID = driverID;
			_entityMappings = new ChangeAwareKeyedCommandifiedList<GroupableModelElementMapping, GroupableModelElement, GroupableModelElementMappingChangeType>(m => m.MappedElement, "MappedElement", true);
			_typedViewMappings = new ChangeAwareKeyedCommandifiedList<GroupableModelElementMapping, GroupableModelElement, GroupableModelElementMappingChangeType>(m => m.MappedElement, "MappedElement", true);
			_spCallMappings = new ChangeAwareKeyedCommandifiedList<GroupableModelElementMapping, GroupableModelElement, GroupableModelElementMappingChangeType>(m => m.MappedElement, "MappedElement", true);
			_tvfCallMappings = new ChangeAwareKeyedCommandifiedList<GroupableModelElementMapping, GroupableModelElement, GroupableModelElementMappingChangeType>(m => m.MappedElement, "MappedElement", true);
			_typeConversionDefinitions = new List<TypeConversionDefinition>();
			// Bound last, because the handlers attach to the four collections created above.
			BindEvents();
		}
		

		/// <summary>
		/// Serializes the data contained by this instance to the writer provided. The serialized data will be deserialized using
		/// the DeserializeFromReader() method.
		/// </summary>
		/// <param name="serializer">The serializer object to use for writing as well as other obtained data.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// The Type attribute carries the driver ID, so one stored block belongs to exactly one
			// driver.
			serializer.Writer.WriteStartElement("MappingStore");
			serializer.Writer.WriteAttributeString("Type", DriverID);
			// Writing order is fixed, but the reader dispatches on element names, so reordering
			// these calls does not break loading.
			SerializeEntityMappings(serializer);
			SerializeTypedViewMappings(serializer);
			SerializeSPCallMappings(serializer);
			SerializeTvfCallMappings(serializer);
			SerializeTypeConversionDefinitions(serializer);
			serializer.Writer.WriteEndElement();
		}
		

		/// <summary>
		/// Deserializes the data contained by this instance from the reader provided, serialized with the SerializeToWriter() method.
		/// </summary>
		/// <param name="reader">The reader object to use for reading data with as well as other obtained data.</param>
		/// <param name="containingProject">The project this data belongs to.</param>
		public void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				// Set before anything is read, and reset in the finally block whether loading
				// succeeds or throws.
				_deserializing = true;
				// Events are detached while mappings are loaded, so filling the collections raises
				// no Added or Changed notifications for elements that already existed in the saved
				// project.
				UnbindEvents();
				using(XmlReader dataReader=reader.GetSubtreeReader())
				{
					while(dataReader.ReadNext())
					{
						// Elements with any other name are skipped, so data this version does not
						// know about is ignored rather than rejected.
						switch(dataReader.LocalName)
						{
							case "EntityMappings":
								DeserializeEntityMappings(dataReader, containingProject);
								break;
							case "TypedViewMappings":
								DeserializeTypedViewMappings(dataReader, containingProject);
								break;
							case "SPCallMappings":
								DeserializeSPCallMappings(dataReader, containingProject);
								break;
							case "TvfCallMappings":
								DeserializeTvfCallMappings(dataReader, containingProject);
								break;
							case "TypeConversionDefinitions":
								DeserializeTypeConversionDefinitions(dataReader, containingProject);
								break;
						}
					}
				}
				// This sits inside the try after the read loop, so it runs only when the whole
				// subtree was read without an exception.
				BindEvents();
			}
			finally
			{
				_deserializing = false;
			}
		}
		

		/// <summary>
		/// Gets a list with all GroupableModelElements mapped on the target provided.
		/// </summary>
		/// <param name="target">Target for which mapped GroupableModelElements are requested</param>
		/// <returns>List with all mapped GroupableModelElements</returns>
		public List<GroupableModelElement> GetAllGroupableModelElementsMappedOnTarget(IProjectElementMapTargetElement target)
		{
			// Results come back in a fixed order: entities, then typed views, then TVF calls, then
			// SP calls. Targets are compared by reference, and a null target gathers all unmapped
			// elements.
			return _entityMappings.Where(m => m.MappedTarget == target).Select(m => m.MappedElement).Concat(
					_typedViewMappings.Where(m => m.MappedTarget == target).Select(m => m.MappedElement)).Concat(
					_tvfCallMappings.Where(m => m.MappedTarget == target).Select(m => m.MappedElement)).Concat(
					_spCallMappings.Where(m => m.MappedTarget == target).Select(m => m.MappedElement)).ToList();
		}
		

		/// <summary>
		/// Gets a dictionary with mapping target as key, and a list of all entities mapped on that target as value, from all mapped entities.
		/// </summary>
		/// <returns>Dictionary with mapping target as key, and a list of all entities mapped on that target as value, from all mapped entities</returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> GetAllMappedEntitiesPerTarget()
		{
			MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> toReturn = 
				new MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition>();
			// ToListSafe iterates over a snapshot, so the loop does not depend on the live
			// collection while it enumerates. Mappings without a target are left out, so an
			// element with no target never appears as a key.
			foreach(GroupableModelElementMapping map in _entityMappings.ToListSafe().Where(m=>m.MappedTarget!=null))
			{
				// The cast assumes that only entity mappings are stored in this collection. Any
				// other element type throws InvalidCastException.
				toReturn.Add(map.MappedTarget, (EntityDefinition)map.MappedElement);
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Gets a dictionary with mapping target as key, and a list of all typed views mapped on that target as value, from all mapped typed views.
		/// </summary>
		/// <returns>Dictionary with mapping target as key, and a list of all typed views mapped on that target as value, from all mapped typed views</returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, TypedViewDefinition> GetAllMappedTypedViewsPerTarget()
		{
			MultiValueDictionary<IProjectElementMapTargetElement, TypedViewDefinition> toReturn = 
				new MultiValueDictionary<IProjectElementMapTargetElement, TypedViewDefinition>();
			// Mappings whose target is null are left out. A view with several mappings on one
			// target shows up once per mapping.
			foreach(TypedViewMapping map in _typedViewMappings.Where(m=>m.MappedTarget!=null))
			{
				toReturn.Add(map.MappedTarget, (TypedViewDefinition)map.MappedElement);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets a dictionary with mapping target as key, and a list of all SP calls mapped on that target as value, from all mapped SP calls.
		/// </summary>
		/// <returns>Dictionary with mapping target as key, and a list of all SP calls mapped on that target as value, from all mapped SP calls</returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, SPCallDefinition> GetAllMappedSPCallsPerTarget()
		{
			MultiValueDictionary<IProjectElementMapTargetElement, SPCallDefinition> toReturn = 
				new MultiValueDictionary<IProjectElementMapTargetElement, SPCallDefinition>();
			foreach(SPCallMapping map in _spCallMappings.Where(m=>m.MappedTarget!=null))
			{
				toReturn.Add(map.MappedTarget, (SPCallDefinition)map.MappedElement);
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Gets a dictionary with mapping target as key, and a list of all TVF calls mapped on that target as value, from all mapped TVF calls.
		/// </summary>
		/// <returns>Dictionary with mapping target as key, and a list of all TVF calls mapped on that target as value, from all mapped TVF calls</returns>
		public MultiValueDictionary<IProjectElementMapTargetElement, TvfCallDefinition> GetAllMappedTvfCallsPerTarget()
		{
			MultiValueDictionary<IProjectElementMapTargetElement, TvfCallDefinition> toReturn = 
				new MultiValueDictionary<IProjectElementMapTargetElement, TvfCallDefinition>();
			foreach(GroupableModelElementMapping map in _tvfCallMappings.Where(m=>m.MappedTarget!=null))
			{
				toReturn.Add(map.MappedTarget, (TvfCallDefinition)map.MappedElement);
			}
			return toReturn;
		}		
		

		/// <summary>
		/// Gets or creates a GroupableModelElementMapping object for the element, placed in the proper collection based on the element type.
		/// When not found, a new one is created. Will not create a mapping on a target.
		/// </summary>
		/// <param name="elementToMap">Element of which the mapping object has to be found or created.</param>
		/// <param name="desiredIsAutoCreatedFlagValue">flag value of the IsAutoCreated flag of the mapping object. When creating a new one, the flag is set to this value.</param>
		/// <param name="initialActionCombination">The initial action combination value, if IsAutoCreated is explicitly enabled.</param>
		/// <returns>Mapping object for the element or a newly created one</returns>
		public GroupableModelElementMapping GetOrCreateGroupableModelElementMapping(GroupableModelElement elementToMap, bool desiredIsAutoCreatedFlagValue, ActionCombinationType initialActionCombination)
		{
			// The null target means no target is assigned. Only the mapping object is found or
			// created.
			return this.GetOrCreateGroupableModelElementMapping(elementToMap, (IProjectElementMapTargetElement)null, desiredIsAutoCreatedFlagValue, initialActionCombination);
		}
		
		
		/// <summary>
		/// Finds mapping by element. This is a wrapper for the specific find methods, of which the search is based on the type. The search is done within the
		/// element mapping context of the search context type. 
		/// </summary>
		/// <param name="element">The element to find the mapping for.</param>
		/// <param name="desiredIsAutoCreatedFlagValue">for entity & typed view mapping searches on context, the isAutoCreated flag to filter on</param>
		/// <returns>mapping or null if not available in this mapping store</returns>
		public GroupableModelElementMapping FindMappingByElement(GroupableModelElement element, bool desiredIsAutoCreatedFlagValue)
		{
			// A null element, or an element of any type other than the four handled below, gives
			// null instead of throwing.
			if(element == null)
			{
				return null;
			}
			GroupableModelElementMapping toReturn = null;
			if(element is EntityDefinition)
			{
				toReturn = this.FindEntityMappingByEntity(element as EntityDefinition, desiredIsAutoCreatedFlagValue);
			}
			else if(element is TypedViewDefinition)
			{
				toReturn = this.FindTypedViewMappingByTypedView(element as TypedViewDefinition, desiredIsAutoCreatedFlagValue);
			}
			else if(element is SPCallDefinition)
			{
				// SP call and TVF call lookups ignore the IsAutoCreated flag, so
				// desiredIsAutoCreatedFlagValue has no effect for these two types.
				toReturn = this.FindSPCallMappingBySPCall(element as SPCallDefinition);
			}
			else if(element is TvfCallDefinition)
			{
				toReturn = this.FindTvfCallMappingByTvfCall(element as TvfCallDefinition);
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Determines whether an entity mapping is available for the entity specified
		/// </summary>
		public EntityMapping FindEntityMappingByEntity(EntityDefinition mappedEntity, bool desiredIsAutoCreatedFlagValue)
		{
			// An element can have more than one mapping here, for example one auto-created and one
			// not. The keyed lookup returns only the first one, which may carry the wrong flag.
			EntityMapping toReturn = (EntityMapping)this._entityMappings.FindFirstByKey(mappedEntity);
			if((toReturn != null) && (toReturn.IsAutoCreated != desiredIsAutoCreatedFlagValue))
			{
				// Fallback linear scan for a mapping of this entity with the requested flag. The
				// result is null when none matches, even though the keyed lookup found a mapping.
				toReturn = this._entityMappings.Cast<EntityMapping>().FirstOrDefault(m => (m.IsAutoCreated == desiredIsAutoCreatedFlagValue) &&
																							(m.MappedElement == mappedEntity));
			}
			return toReturn;
		}


		/// <summary>
		/// Determines whether a typed view mapping is available for the typed view specified
		/// </summary>
		public TypedViewMapping FindTypedViewMappingByTypedView(TypedViewDefinition mappedTypedView, bool desiredIsAutoCreatedFlagValue)
		{
			// Same two-step lookup as for entities: a fast keyed hit first, then a scan when the
			// first hit has the other IsAutoCreated value.
			TypedViewMapping toReturn = (TypedViewMapping)this._typedViewMappings.FindFirstByKey(mappedTypedView);
			if((toReturn != null) && (toReturn.IsAutoCreated != desiredIsAutoCreatedFlagValue))
			{
				toReturn = this._typedViewMappings.Cast<TypedViewMapping>().FirstOrDefault(m => (m.IsAutoCreated == desiredIsAutoCreatedFlagValue) &&
																							(m.MappedElement == mappedTypedView));
			}
			return toReturn;
		}


		/// <summary>
		/// Finds a SP call mapping by SP call spec.
		/// </summary>
		/// <param name="mappedSPCall">The mapped SP call.</param>
		/// <returns>mapping or null if not available in the collection</returns>
		public SPCallMapping FindSPCallMappingBySPCall(SPCallDefinition mappedSPCall)
		{
			return (SPCallMapping)this._spCallMappings.FindFirstByKey(mappedSPCall);
		}
		

		/// <summary>
		/// Finds a TVF call mapping by TVF call spec.
		/// </summary>
		/// <param name="mappedTvfCall">The mapped TVF call.</param>
		/// <returns>mapping or null if not available in the collection</returns>
		public TvfCallMapping FindTvfCallMappingByTvfCall(TvfCallDefinition mappedTvfCall)
		{
			return (TvfCallMapping)this._tvfCallMappings.FindFirstByKey(mappedTvfCall);
		}
		
		
		/// <summary>
		/// Removes an mapping which matches the element specified from all element mapping collections, if available.
		/// </summary>
		/// <param name="element">Element for which the mapping to remove</param>
		public void RemoveGroupableModelElementMapping(GroupableModelElement element)
		{
			// False means only a mapping that was not auto-created is removed. An auto-created
			// mapping for the same element stays.
			this.RemoveGroupableModelElementMapping(element, false);
		}

		
		/// <summary>
		/// Removes an mapping which matches the element specified from all element mapping collections, if available.
		/// </summary>
		/// <param name="element">Element for which the mapping to remove</param>
		/// <param name="desiredIsAutoCreatedFlagValue">flag value of the IsAutoCreated flag of the mapping object to remove.</param>
		public void RemoveGroupableModelElementMapping(GroupableModelElement element, bool desiredIsAutoCreatedFlagValue)
		{
			// Elements of any other type are ignored without an error.
			if(element is EntityDefinition)
			{
				this.RemoveEntityMapping(element as EntityDefinition, desiredIsAutoCreatedFlagValue);
			}
			else if(element is TypedViewDefinition)
			{
				this.RemoveTypedViewMapping(element as TypedViewDefinition, desiredIsAutoCreatedFlagValue);
			}
			else if(element is SPCallDefinition)
			{
				this.RemoveSPCallMapping(element as SPCallDefinition);
			}
			else if(element is TvfCallDefinition)
			{
				this.RemoveTvfCallMapping(element as TvfCallDefinition);
			}
		}
		

		/// <summary>
		/// Removes an entity mapping if available
		/// </summary>
		public void RemoveEntityMapping(EntityDefinition entity)
		{
			this.RemoveEntityMapping(entity, false);
		}
		

		/// <summary>
		/// Removes an entity mapping if available
		/// </summary>
		public void RemoveEntityMapping(EntityDefinition entity, bool onlyAutoCreated)
		{
			// The flag selects which mapping is removed, not whether one is removed. False targets
			// the mapping that was not auto-created.
			EntityMapping map = this.FindEntityMappingByEntity(entity, onlyAutoCreated);
			if(map != null)
			{
				// Handlers are detached before removal, so the removed mapping no longer drives
				// change events on this store.
				map.UnbindEvents();
				this.EntityMappings.Remove(map);
			}
		}


		/// <summary>
		/// Gets the elements from the set specified which aren't mapped on a target in the mapping collection of the type specified.
		/// </summary>
		/// <typeparam name="TElement">The type of the elements.</typeparam>
		/// <param name="allExistingElements">All existing elements to check.</param>
		/// <param name="typeOfMappingToCheck">The type of mapping to check.</param>
		/// <returns>the elements in allExistingElements which aren't mapped</returns>
		public IEnumerable<TElement> GetUnmappedElements<TElement>(IEnumerable<TElement> allExistingElements, MappingType typeOfMappingToCheck)
		{
			bool filterOutAutoCreated = false;
			IEnumerable<GroupableModelElementMapping> mappingsToCheck;
			switch(typeOfMappingToCheck)
			{
				case MappingType.EntityMapping:
					mappingsToCheck = _entityMappings;
					// Only for entities, auto-created mappings do not count as mapped. An entity
					// whose only mapping is auto-created is therefore reported as unmapped.
					filterOutAutoCreated = true;
					break;
				case MappingType.SPCallMapping:
					mappingsToCheck = _spCallMappings;
					break;
				case MappingType.TvfCallMapping:
					mappingsToCheck = _tvfCallMappings;
					break;
				case MappingType.TypedViewMaping:
					mappingsToCheck = _typedViewMappings;
					break;
				default:
					// An unrecognised mapping type gives an empty sequence, meaning "nothing
					// unmapped", not "everything unmapped".
					return new List<TElement>();
			}
			// Except has set semantics, so duplicates in allExistingElements come back once. A
			// mapping with a null target does not count, so its element is still reported as
			// unmapped. Example: elements {A, B, C}, where A is mapped on a table and B has a null
			// target, gives {B, C}.
			return allExistingElements.Except(mappingsToCheck.Where(m => (m.MappedTarget != null) && (!filterOutAutoCreated || !m.IsAutoCreated))
														.Select(m => m.MappedElement).Cast<TElement>());
		}


		/// <summary>
		/// Remove the typed view mapping if available
		/// </summary>
		public void RemoveTypedViewMapping(TypedViewDefinition typedView)
		{
			this.RemoveTypedViewMapping(typedView, false);
		}

		
		/// <summary>
		/// Remove the typed view mapping if available
		/// </summary>
		public void RemoveTypedViewMapping(TypedViewDefinition typedView, bool onlyAutoCreated)
		{
			TypedViewMapping map = this.FindTypedViewMappingByTypedView(typedView, onlyAutoCreated);
			if(map != null)
			{
				// Handlers are detached before the mapping leaves the collection, the same order
				// as in RemoveEntityMapping.
				map.UnbindEvents();
				this.TypedViewMappings.Remove(map);
			}
		}


		/// <summary>
		/// Removes the groupable model element mapping.
		/// </summary>
		/// <param name="toRemove">mapping to remove</param>
		internal void RemoveGroupableModelElementMapping(GroupableModelElementMapping toRemove)
		{
			if(toRemove==null)
			{
				return;
			}
			// Selects the collection by the mapping's own TypeOfMapping, not by the element type,
			// so the mapping must report the same kind as the collection that holds it.
			switch(toRemove.TypeOfMapping)
			{
				case MappingType.EntityMapping:
					this.EntityMappings.Remove(toRemove);
					break;
				case MappingType.TypedViewMaping:
					this.TypedViewMappings.Remove(toRemove);
					break;
				case MappingType.SPCallMapping:
					this.SPCallMappings.Remove(toRemove);
					break;
				case MappingType.TvfCallMapping:
					this.TvfCallMappings.Remove(toRemove);
					break;
				default:
					// Throws for any other mapping type, and that mapping keeps its event handlers
					// because the unbind below is never reached.
					throw new ArgumentOutOfRangeException();
			}
			// Handlers are detached only after the mapping is removed from its collection.
			toRemove.UnbindEvents();
		}


		/// <summary>
		/// Auto-assigns the type converters depending on the project properties
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		internal void AutoAssignTypeConverters(Project containingProject)
		{
			// Nothing is assigned unless the project setting is on, so existing field mappings
			// stay as they are.
			if(!containingProject.Properties.AutoAssignTypeConverterToFieldMapping)
			{
				return;
			}
			// Each mapping kind is processed separately: entities, SP calls, typed views, then TVF
			// calls.
			this.PerformAutoAssignTypeConverters(_entityMappings, containingProject);
			this.PerformAutoAssignTypeConverters(_spCallMappings, containingProject);
			this.PerformAutoAssignTypeConverters(_typedViewMappings, containingProject);			
			this.PerformAutoAssignTypeConverters(_tvfCallMappings, containingProject);			
		}
		

		/// <summary>
		/// Validates this instance, which should now be finalized after loading.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <returns>
		/// 	Returns true if this validation succeeded, otherwise false.
		/// </returns>
		internal bool Validate(Project containingProject)
		{
			bool outcome = true;
			// When the driver configuration is not in the cache, driverName stays empty and
			// validation still runs.
			DatabaseDriverConfiguration config = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(this.DriverID);
			string driverName = string.Empty;
			if(config != null)
			{
				driverName = config.Name;
			}
			// The non-short-circuit & makes all four validations run even after one fails, so
			// every kind of mapping reports its problems. Using && would stop at the first
			// failure.
			outcome &= this.ValidateEntityMappingSpecifics(containingProject, driverName)
						& this.ValidateTypedViewMappingSpecifics(containingProject, driverName)
						& this.ValidateSPCallMappingSpecifics(containingProject, driverName)
						& this.ValidateTvfCallMappingSpecifics(containingProject, driverName);
			return outcome;
		}
	}
}
