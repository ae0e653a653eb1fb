using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.WorkBroker;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>Class which represents the project and all settings so it represents the structure and all data needed in designtime</summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		/// <summary>
		/// Sets the Work collector to use. If not set (null), the default work collector is used.
		/// </summary>
		internal WorkCollector WorkCollectorToUse
		{
			set
			{
				// The collector is stored first so QueueWorkItemInWorkCollector sees it even while
				// Properties is still null.
				_workCollectorToUse = value;
				// Properties can be null when this is set, for example before the project
				// properties exist. In that case only the local field is updated.
				if(Properties != null)
				{
					Properties.WorkCollectorToUse = value;
				}
			}
		}

		/// <summary>
		/// Converts all the passed in fields contained by the containing element to a value type with group name/value type pair passed in. Uses
		/// to entity and valuetype settings to remove containing reference to the fields NOT in fieldsToConvert. The call will be ignored
		/// if there are no fields to convert, of if the fields to convert aren't all contained by the containing element. The
		/// valueTypeName should be an already existing value element in this project, otherwise the call is ignored. 
		/// </summary>
		/// <param name="containingElement">The containing element instance : fields have to be contained by this element, otherwise
		/// the call is ignored</param>
		/// <param name="fieldsToConvert">The field list with fields to convert to a value type. Can be an empty list</param>
		/// <param name="groupName">Name of the group, e.g. the grouping name of the valuetype definition</param>
		/// <param name="valueTypeName">Name of the value type to which the fields will be linked.</param>
		internal void ConvertFieldsInEntityBaseElementIntoValueType(EntityBaseElement containingElement, List<FieldElement> fieldsToConvert, string groupName, string valueTypeName)
		{
			// A null element, a null list or an empty list makes the call a no-op.
			if(containingElement == null || fieldsToConvert == null || fieldsToConvert.Count <= 0)
			{
				return;
			}
			// If even one field belongs to a different element, nothing is converted. No partial
			// conversion takes place.
			if(fieldsToConvert.Any(f => f.ContainingElement != containingElement))
			{
				return;
			}
			// The group name is not checked. Only a missing or empty value type name stops the
			// call.
			if(string.IsNullOrEmpty(valueTypeName))
			{
				return;
			}
			containingElement.ReplaceExistingFieldsInElementWithValueType(fieldsToConvert, new ValueTypeDefinition(groupName, valueTypeName), ValueTypes, true);
		}

		/// <summary>Gets all matching value types.</summary>
		/// <param name="fields">The collection to search.</param>
		/// <returns>list with ValueTypeDefinitions with same predicate as element, or empty list if not found</returns>
		internal List<ValueTypeDefinition> GetAllMatchingValueTypes(List<FieldElement> fields)
		{
			return ValueTypes.GetAllMatchingValueTypes(fields);
		}

		/// <summary>
		/// Gets all the groupable model elements, like entities, value types, tvf calls, sp calls, typed lists and typed views in this project and returns these as a single list. Handy for when
		/// it's not important to known which are which, but all are needed.
		/// </summary>
		/// <returns>
		/// The list containing all 
		/// </returns>
		internal IEnumerable<GroupableModelElement> GetAllGroupableModelElements()
		{
			// Union drops duplicates using the elements' equality and is evaluated lazily. The
			// project's lists are therefore read when the result is enumerated, not when this
			// method is called.
			return GetAllEntities().Cast<GroupableModelElement>().
										Union(ValueTypes).
										Union(SPCalls).
										Union(TvfCalls).
										Union(TypedViews);
		}

		/// <summary>Gets all groupable elements.</summary>
		internal IEnumerable<IGroupableElement> GetAllGroupableElements()
		{
			// Typed lists are added only here, so they appear in GetAllGroupableElements but not
			// in GetAllGroupableModelElements.
			return GetAllGroupableModelElements().Cast<IGroupableElement>().Union(TypedLists);
		}

		/// <summary>
		/// Check whether the relational model is vendor specific, a catalog and/or schema is asked so return true if the driver matching driverID isn't found (project
		/// load problem)
		/// </summary>
		/// <remarks>
		/// Delegate call to meta data engine
		/// </remarks>
		/// <param name="driverID">ID of the driver</param>
		/// <returns>false if the relational model isn't vendor specific, doesn't support a catalog/schema, or if true if not</returns>
		internal bool CheckIfRelationalModelDataContainerAllowsNewElements(string driverID)
		{
			return MetaData.CheckIfRelationalModelDataContainerAllowsNewElements(driverID);
		}

		/// <summary>
		/// Gets the preferred type to use for the entityDefinition passed in. It takes into account inheritance 
		/// hierarchies defined in this project. Currently only used for SelfServicing/AdapterNet runtime configuration files. 
		/// </summary>
		/// <param name="entity">The entity for which the type to use is required</param>
		/// <returns>The preferred type to use, which can be an artifical type instance or an abstract type</returns>
		/// <remarks>Asks the entity model this project holds</remarks>
		internal EntityDefinition GetPreferredSuperTypeForEntity(EntityDefinition entity)
		{
			return EntityModel.GetPreferredSuperTypeForEntity(entity);
		}

		/// <summary>
		/// Retrieves the normal relationships encapsulated in this project model's normal relationships as well as the 
		/// matching meta data constraints. It maps all of those RelationalDataTargetElement instances on their own according to their actual type.
		/// </summary>
		/// <param name="driverID">The optional driver ID to use if needed to retrieve all the meta data constraints. Use in e.g. the 
		/// GUI to retrieve constraints for all available catalogs and schemas.</param>
		/// <returns>A dictionary wit per NormalRelationshipEdge the matching pair of meta data elements. If no matching meta data
		/// were found, the card inheritance data is set to the default cardinality for the edge</returns>
		internal Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(string driverID)
		{
			return MetaData.RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(driverID, GetAllNormalRelationships().ToList(), (r, i) => MappingData.GetFieldPairsForNormalRelationship(r, i));
		}

		/// <summary>
		/// Retrieves the inheritance edges encapsulated in this project model's inheritance hierarchies as well as
		/// the matching meta data constraints. It maps all of those RelationalDataTargetElement instances on their own according to their
		/// actual type.
		/// </summary>
		/// <param name="driverID">The optional driver ID to use if needed to retrieve all the meta data constraints. Use in e.g. the 
		/// GUI to retrieve constraints for all available catalogs and schemas.</param>
		/// <returns>A dictionary with per inheritance edge the matching meta data element in it. If no matching meta data were found,
		/// the card inheritance data is set to the default cardinality for the edge</returns>
		internal Dictionary<InheritanceEdge, DBForeignKeyConstraint> RetrieveInheritanceEdgesToMetaDataElementPairs(string driverID)
		{
			// Only edges whose start and end vertices are both TargetPerEntity are passed on.
			// Edges touching any other hierarchy type never get a foreign key constraint in the
			// result.
			var tpeEdges = from e in InheritanceHierarchies.Edges
						   where (e.StartVertex.InheritanceType == InheritanceHierarchyType.TargetPerEntity) && (e.EndVertex.InheritanceType == InheritanceHierarchyType.TargetPerEntity)
						   select e;
			return MetaData.RetrieveInheritanceEdgesToMetaDataElementPairs(driverID, tpeEdges, (r, i) => MappingData.GetFieldPairsForInheritanceEdge(r, i));
		}

		/// <summary>
		/// Retrieves the unique constraints encapsulated in this project model's entities as well as
		/// the matching meta data constraints. It maps all the RelationalDataTargetElement instances on their own according to their
		/// actual type.
		/// </summary>
		/// <param name="driverID">The driver ID to use if needed to retrieve all the meta data constraints. Use in e.g. the 
		/// GUI to retrieve constraints for all available catalogs and schemas.</param>
		/// <param name="alsoValueTypedUCs">if set to <c>true</c> also the value type connected fields within entities are included in the
		/// resulting dictionary.</param>
		/// <returns>A dictionary with per uniqueConstraint the matching meta data element in it. If no matching meta data were found, the card
		/// inheritance data is set to the default cardinality for the edge</returns>
		/// <remarks>
		/// Only the unique constraints are returned with mappings to mappable targets. For instance, a value type can't map
		/// onto a DBUniqueConstraint object, so only if either all the fields are mapped directly onto table fields, or 
		/// some fields are mapped on table fields and some fields are connected to a defined value type resulting in 
		/// value type based DBUniqueConstraints, unique constraint info are returned.</remarks>
		internal Dictionary<UniqueConstraint, DBUniqueConstraint> RetrieveUniqueConstraintsToMetaDataElementPairs(string driverID, bool alsoValueTypedUCs)
		{
			return MetaData.RetrieveUniqueConstraintsToMetaDataElementPairs(driverID, alsoValueTypedUCs, EntityModel.ObtainUCsWithMappableFieldsPerEntity(alsoValueTypedUCs), (e, i) => MappingData.GetGroupableModelElementMapping(e, i));
		}

		/// <summary>
		/// Retrieves the automatic navigator names for the relationships found in the entitymodel. 
		/// </summary>
		/// <returns>A dictionary of 'relationships with their respective single and multi value navigator names</returns>
		/// <remarks>Utility function used by the relationship refresh function in the code generation process, so a project is read, changed and saved</remarks>
		internal Dictionary<RelationshipEdge, Pair<string, string>> RetrieveAutomaticNavigatorNamesForRelationships()
		{
			return EntityModel.RetrieveAutomaticNavigatorNamesForRelationships();
		}

		/// <summary>
		/// If the project settings specify to store the current time as when the last time the project was synced with the catalogs/schemas defined
		/// for SyncSource bound catalogs and schemas, it will store the date time into the syncsources. It will only change the value if it is different, so only
		/// for the SyncSource bound catalogs and schemas it will set the actual new time.
		/// </summary>
		internal void SetDateTimeOnModelSyncedSchemas()
		{
			// Sync times are stored only when the project properties ask for it. Otherwise the
			// syncsources keep their old values.
			if(Properties.StoreTimeLastSyncIntoProject)
			{
				MetaData.SetDateTimeOnModelSyncedSchemas();
			}
		}

		/// <summary>
		/// Performs field index reset operations, if project settings specify this is required.
		/// </summary>
		/// <param name="driverId">The driver id to use.</param>
		/// <param name="parentLogNode">The parent log node to log to.</param>
		internal void PerformFieldIndexResets(string driverId, LogNode parentLogNode)
		{
			// Without this project setting, field order is left as it is after a relational model
			// sync.
			if(!Properties.ResetFieldOrderBasedOnTargetOrderAtRelationalModelDataSync)
			{
				return;
			}
			MappingData.PerformFieldIndexResets(driverId, parentLogNode);
		}

		/// <summary>
		/// Initializes the syncsources so information obtained about the model is updated inside the syncSource objets of the model.
		/// </summary>
		/// <returns>True if the initialization was successfull, false if not. Returns false if there are no syncsources.</returns>
		internal bool InitializeSyncSources()
		{
			return MetaData.InitializeSyncSources();
		}

		/// <summary>
		/// Finds the matching type conversion type for the match rule passed in. As the first match in the set is returned, matching is based on the driver ID and the database type definition only. 
		/// The typemapping of the connection for the passed in driver in the project is used to find the dbTypeDefinition in the set of type conversions, and for each found type conversion the
		/// match rule is used to see if the passed in modelDotNetType matches as well. The first found type is returned. If none is found, null is returned.
		/// </summary>
		/// <param name="modelDotNetType">Type of the model .net.</param>
		/// <param name="dbTypeDefinition">The database type definition.</param>
		/// <param name="driverId">The driver id for which a datatype definition is specified.</param>
		/// <returns>The matching type conversion found or null if none is found</returns>
		/// <remarks>Asks the datamapping part for the serach operation</remarks>
		internal TypeConversionDefinition FindMatchingTypeConversion(Type modelDotNetType, DBTypeDefinition dbTypeDefinition, string driverId)
		{
			return MappingData.FindMatchingTypeConversion(modelDotNetType, dbTypeDefinition, driverId);
		}

		/// <summary>
		/// Creates the new TVF call definition instance.
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="tvfCallName">Name of the TVF call.</param>
		/// <param name="returnElement">The return element.</param>
		/// <returns>Inserts a new TvfCall into the project</returns>
		internal TvfCallDefinition CreateNewTvfCallDefinition(string groupName, string tvfCallName, GroupableModelElement returnElement)
		{
			return GroupableModelElementFactory.CreateNewTvfCallDefinitionInstance(this, groupName, tvfCallName, returnElement);
		}

		/// <summary>
		/// Automatically adds all enum types as shortcuts.
		/// </summary>
		internal void AutoAddEnumTypesAsShortcuts()
		{
			AutoAddTypeShortcutsForNETTypes(GetAllCoreTypesOfAllTypeConvertersAndImportedTypes().Where(t => t.IsEnum));
		}

		/// <summary>
		/// Takes a list of .NET types and creates new type shortcuts for them, where possible.
		/// </summary>
		/// <param name="netTypesFound">The net types found.</param>
		internal void AutoAddTypeShortcutsForNETTypes(IEnumerable<Type> netTypesFound)
		{
			TypeShortcuts.AutoAddTypeShortcutsForNETTypes(netTypesFound, c => ManageTypeShortcuts(c));
		}

		/// <summary>
		/// Reflects the table rename in the uniqueConstraints and the foreign keys of this project. If one of
		/// the uniqueConstraints or the foreign keys maps onto the passed in renamed table, the name is
		/// changed either directly or reflected in the resulting name.
		/// </summary>
		/// <param name="driverID">The driver ID to use.</param>
		/// <param name="renamedTable">The renamed tableobject.</param>
		internal void ReflectTableRenameInConstraints(string driverID, DBTable renamedTable)
		{
			MetaData.ReflectTableRenameInConstraints(driverID, renamedTable, Properties);
		}

		/// <summary>
		/// Reflects the table field rename in constraints used in this project. If one of
		/// the uniqueConstraints or the foreign keys maps onto the passed in renamed tablefield, the name is
		/// changed either directly or reflected in the resulting name.
		/// </summary>
		/// <param name="driverID">The driver ID to use.</param>
		/// <param name="renamedTableField">The renamed table field object.</param>
		internal void ReflectTableFieldRenameInConstraints(string driverID, DBTableField renamedTableField)
		{
			MetaData.ReflectTableFieldRenameInConstraints(driverID, renamedTableField, Properties);
		}

		/// <summary>
		/// Adds the db specific template bindings for the driver id specified so the codegenpreferences object is enriched with extra template bindings. 
		/// If driverID is String.Empty or null, no bindings are added. 
		/// </summary>
		/// <param name="codeGenPreferences">The code gen preferences.</param>
		/// <param name="driverId">The driver id to get the binding for.</param>
		private void AddDbSpecificTemplateBindings(CodeGenerationCyclePreferences codeGenPreferences, string driverId)
		{
			// Without preferences or a driver id, no database-specific bindings are appended.
			if(codeGenPreferences == null || string.IsNullOrEmpty(driverId))
			{
				return;
			}
			var templateBindings = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.LoadedTemplateBindingsManager.
															GetTemplateBindingsWithFilter(string.Empty, codeGenPreferences.PlatformName, new List<string>() { driverId }, codeGenPreferences.FrameworkName);
			codeGenPreferences.AppendTemplateBindings(templateBindings);
		}

		/// <summary>
		/// Updates the contained elements output setting values container, which the targetElementType passed in, with defaults for all elements of contains the passed in targetElementType.
		/// </summary>
		/// <param name="targetElementType">The element type to update containers with defaults for</param>
		/// <param name="container">The container to update</param>
		private void UpdateContainedElementsOutputSettingValuesContainerWithDefaults(FrameworkSettingTargetElementType targetElementType, OutputSettingValuesContainer container)
		{
			// Target element types not listed here leave the container unchanged.
			switch(targetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
				case FrameworkSettingTargetElementType.NavigatorSingleValue:
				case FrameworkSettingTargetElementType.NavigatorCollection:
					EntityModel.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.ValueType:
					ValueTypes.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				// Normal fields live both in entities and in value types, so both are updated.
				case FrameworkSettingTargetElementType.NormalField:
					EntityModel.UpdateOutputSettingValuesContainersWithDefaults(container);
					ValueTypes.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.SPCall:
					SPCalls.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					TvfCalls.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.TypedList:
				case FrameworkSettingTargetElementType.TypedListField:
					TypedLists.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				case FrameworkSettingTargetElementType.TypedView:
				case FrameworkSettingTargetElementType.TypedViewField:
					TypedViews.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
				// Fields mapped onto related fields belong to entities, so only the entity model
				// is updated.
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
					EntityModel.UpdateOutputSettingValuesContainersWithDefaults(container);
					break;
			}
		}

		/// <summary>
		/// Updates the CodeGenerationCyclePreferences with data from the project, like project name etc.
		/// </summary>
		/// <param name="toUpdate">The codegen preferences to update</param>
		private CodeGenerationCyclePreferences UpdateCodeGenerationCyclePreferencesWithObjects(CodeGenerationCyclePreferences toUpdate)
		{
			// The instance passed in is modified in place. The return value is the same object.
			CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.UpdateCodeGenerationCyclePreferencesForOutput(toUpdate, Properties.RootNameSpace, ProjectName, toUpdate.FrameworkName);
			return toUpdate;
		}

		/// <summary>
		/// Performs the rename of the group operation for a specific element.
		/// </summary>
		/// <param name="oldName">The old name.</param>
		/// <param name="newName">The new name.</param>
		private void PerformRenameGroup(string oldName, string newName)
		{
			var newNameToUse = newName;
			var newNameLowerCase = newName.ToLowerInvariant();
			// The comparison ignores case. A rename that only changes case, such as "Sales" to
			// "SALES", skips the lookup so the new casing is applied as given.
			if(oldName.ToLowerInvariant() != newNameLowerCase)
			{
				// Check whether another group has now this name. This can happen if we for example created a group X2 and
				// we want to edit the name of a different group to X2 again. The group X2 is now temporary until an element 
				// is added to that group. If we now edit the other element's group into X2 again, the element is renamed to X2
				// while the temporary group X2 still exists. In that case, grab the temporary group X2 and move the element
				// into the group with the exact same name. Otherwise we'd leave X2 behind as a temporary group and have 
				// 2 X2 groups, one with two elements now and the temporary group with 0 elements.
				var foundGroupNameToUse = GetAllGroupNames().FirstOrDefault(s => s.ToLowerInvariant() == newNameLowerCase);
				if(!string.IsNullOrWhiteSpace(foundGroupNameToUse))
				{
					newNameToUse = foundGroupNameToUse;
				}
			}

			// Entity
			var foundGroup = GetAllEntitiesByGroupName().FirstOrDefault(g=>g.Key == oldName);
			// A kind of element with no group of that name is left untouched. The same holds for
			// each block below.
			if(foundGroup!=null)
			{
				foreach(var e in foundGroup)
				{
					e.GroupName = newNameToUse;
				}
			}

			// Valuetype
			var foundValueTypeGroup = GetAllValueTypesByGroupName().FirstOrDefault(g=>g.Key == oldName);
			if(foundValueTypeGroup!=null)
			{
				foreach(var e in foundValueTypeGroup)
				{
					e.GroupName = newNameToUse;
				}
			}

			// Typedlist
			var foundTypedListGroup = GetAllTypedListsByGroupName().FirstOrDefault(g => g.Key == oldName);
			if(foundTypedListGroup != null)
			{
				foreach(var e in foundTypedListGroup)
				{
					e.GroupName = newNameToUse;
				}
			}

			// Typedview
			var foundTypedViewGroup = GetAllTypedViewsByGroupName().FirstOrDefault(g => g.Key == oldName);
			if(foundTypedViewGroup != null)
			{
				foreach(var e in foundTypedViewGroup)
				{
					e.GroupName = newNameToUse;
				}
			}

			// SPCall
			var foundSPCallGroup = GetAllSPCallsByGroupName().FirstOrDefault(g=>g.Key == oldName);
			if(foundSPCallGroup!=null)
			{
				foreach(var e in foundSPCallGroup)
				{
					e.GroupName = newNameToUse;
				}
			}

			// TvfCall
			var foundTvfCallGroup = GetAllTvfCallsByGroupName().FirstOrDefault(g=>g.Key == oldName);
			if(foundTvfCallGroup!=null)
			{
				foreach(var e in foundTvfCallGroup)
				{
					e.GroupName = newNameToUse;
				}
			}
		}

		/// <summary>
		/// Serializes the code generation setting block
		/// </summary>
		/// <param name="serializer">The serializer object to use</param>
		private void SerializeCodeGenerationCyclePreferences(ISerializer serializer)
		{
			// The whole element is omitted when the dictionary is empty, so a project without
			// preferences adds nothing to the file.
			if(CodeGenerationCyclePreferencesPerOutputType.Count > 0)
			{
				serializer.Writer.WriteStartElement("CodeGenerationCyclePreferences");
				foreach(var pair in CodeGenerationCyclePreferencesPerOutputType)
				{
					serializer.Writer.WriteStartElement("OutputType");
					// The output type is stored as its integer value.
					// DeserializeCodeGenerationCyclePreferences casts it back, so renumbering the
					// enum breaks existing files.
					serializer.Writer.WriteAttributeString("Value", XmlConvert.ToString((int)pair.Key));
					pair.Value.SerializeToWriter(serializer);
					serializer.Writer.WriteEndElement();
				}
				serializer.Writer.WriteEndElement();
			}
			// The wrapper element is written only when at least one of the two lists has entries.
			// Each inner element is likewise written only for a non-empty list.
			if(AdditionalEntityModelCycleTaskPreferences.Count>0 || AdditionalProjectCycleTaskPreferences.Count>0)
			{
				serializer.Writer.WriteStartElement("AdditionalCodeGenerationCyclePreferences");

				if(AdditionalEntityModelCycleTaskPreferences.Count>0)
				{
					serializer.Writer.WriteStartElement("EntityModel");
					foreach(var pref in AdditionalEntityModelCycleTaskPreferences)
					{
						pref.SerializeToWriter(serializer);
					}
					serializer.Writer.WriteEndElement();
				}
				if(AdditionalProjectCycleTaskPreferences.Count>0)
				{
					serializer.Writer.WriteStartElement("Project");
					foreach(var pref in AdditionalProjectCycleTaskPreferences)
					{
						pref.SerializeToWriter(serializer);
					}
					serializer.Writer.WriteEndElement();
				}

				serializer.Writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Serializes the entity model.
		/// </summary>
		/// <param name="serializer">The serializer object to use</param>
		private void SerializeEntityModel(ISerializer serializer)
		{
			// If there are no value types and no entity vertices, nothing is written. On load the
			// EntityModel element is then absent, and DeserializeEntityModel is not reached for
			// it.
			if((ValueTypes.Count <= 0) && (!EntityModel.Vertices.Any()))
			{
				return;
			}
			serializer.Writer.WriteStartElement("EntityModel");
			// Value types are written before the entity model. The reader does not depend on this
			// order, because it switches on element names.
			ValueTypes.SerializeToWriter(serializer);
			EntityModel.SerializeToWriter(serializer);
			serializer.Writer.WriteEndElement();
		}

		/// <summary>
		/// Deserializes the entity model.
		/// </summary>
		/// <param name="reader">XmlReader to read from</param>
		private void DeserializeEntityModel(XmlReader reader)
		{
			// The reader is positioned before the subtree is taken, so the subtree starts on the
			// EntityModel element.
			reader.PrepareReaderForFirstRead();
			using(var subtree = reader.GetSubtreeReader())
			{
				while(subtree.ReadNext())
				{
					// Sections are dispatched by element name, so their order in the file doesn't
					// matter here. Unknown element names are skipped silently.
					switch(subtree.LocalName)
					{
						case "ValueTypeDefinitions":
							ValueTypes.DeserializeFromReader(subtree, this);
							break;
						case "EntityDefinitions":
							EntityModel.DeserializeEntitiesFromReader(subtree, this);
							break;
						case "Relationships":
							EntityModel.DeserializeRelationshipsFromReader(subtree, this);
							break;
						case "InheritanceHierarchies":
							InheritanceHierarchies.DeserializeFromReader(subtree, this);
							break;
					}
				}
			}
			// This runs only after every section of the entity model subtree has been read.
			// Entities, value types, relationships and hierarchies can then be resolved against
			// each other, whatever order the sections appeared in.
			DeserializationTempData.DeserializeAdditionalData(this);
		}

		/// <summary>
		/// Deserializes the code generation cycle preferences
		/// </summary>
		/// <param name="reader">XmlReader to read from</param>
		private void DeserializeCodeGenerationCyclePreferences(XmlReader reader)
		{
			// The source info is captured before the subtree reader is created and read. That way
			// an error reported below points at the CodeGenerationCyclePreferences element itself,
			// not at wherever the reader stopped.
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			using(var subtree = reader.GetSubtreeReader())
			{
				try
				{
					while(subtree.ReadNext())
					{
						if(subtree.LocalName=="OutputType")
						{
							// A missing Value attribute is read as output type 3. The attribute is
							// written as the integer value of the enum key, so it is cast straight
							// back to CodeGenerationCycleOutputType without a range check.
							var outputType = (CodeGenerationCycleOutputType)XmlConvert.ToInt32(subtree.GetAttribute("Value") ?? "3");
							var pref = new CodeGenerationCyclePreferences {OutputType = outputType};
							pref.DeserializeFromReader(subtree);
							CodeGenerationCyclePreferencesPerOutputType.Add(outputType, pref);
						}
					}
				}
				catch(Exception ex)
				{
					// Any failure inside the block, including ones from
					// pref.DeserializeFromReader, is rethrown as an XmlReadException that carries
					// the block's source info.
					throw new XmlReadException(ex, sourceInfo);
				}
			}
		}


		/// <summary>
		/// Deserializes the additional code generation cycle preferences
		/// </summary>
		/// <param name="reader">XmlReader to read from</param>
		private void DeserializeAdditionalCodeGenerationCyclePreferences(XmlReader reader)
		{
			var sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			using(var subtree = reader.GetSubtreeReader())
			{
				try
				{
					while(subtree.ReadNext())
					{
						switch(subtree.LocalName)
						{
							case "EntityModel":
								using(var subTree2 = subtree.GetSubtreeReader())
								{
									// This source info comes from the outer reader, so it marks
									// the EntityModel element, not the individual preference
									// element that failed.
									var subTree2SourceInfo = subtree.GetXmlSourceInfoForCurrentElement();
									while(subTree2.ReadNext())
									{
										try
										{
											// Additional preferences are always created with the
											// SourceCode output type; their XML carries no
											// OutputType attribute to read it from.
											var pref = new CodeGenerationCyclePreferences { OutputType = CodeGenerationCycleOutputType.SourceCode };
											pref.DeserializeFromReader(subTree2);
											AdditionalEntityModelCycleTaskPreferences.Add(pref);
										}
										catch(Exception ex)
										{
											// This XmlReadException is caught again by the outer
											// handler and wrapped a second time with the source
											// info of the AdditionalCodeGenerationCyclePreferences
											// element. The inner exception keeps the more precise
											// position.
											throw new XmlReadException(ex, subTree2SourceInfo);
										}
									}
								}
								break;
							case "Project":
								using(var subTree2 = subtree.GetSubtreeReader())
								{
									var subTree2SourceInfo = subtree.GetXmlSourceInfoForCurrentElement();
									while(subTree2.ReadNext())
									{
										try
										{
											// This mirrors the EntityModel branch: every
											// additional project-level preference gets the
											// SourceCode output type.
											var pref = new CodeGenerationCyclePreferences { OutputType = CodeGenerationCycleOutputType.SourceCode };
											pref.DeserializeFromReader(subTree2);
											AdditionalProjectCycleTaskPreferences.Add(pref);
										}
										catch(Exception ex)
										{
											throw new XmlReadException(ex, subTree2SourceInfo);
										}
									}
								}
								break;
						}
					}
				}
				catch(Exception ex)
				{
					// This is the outermost wrapper for the additional preferences block. It uses
					// the position captured before the subtree was opened.
					throw new XmlReadException(ex, sourceInfo);
				}
			}
		}

		/// <summary>
		/// Queues the workitem passed in to the work collector if not null
		/// </summary>
		/// <param name="toQueue">To queue.</param>
		private void QueueWorkItemInWorkCollector(WorkItemBase toQueue)
		{
			// don't do anything if toQueue is null, or if the work collector is null.
			if(toQueue == null || _workCollectorToUse == null)
			{
				return;
			}
			_workCollectorToUse.AddWork(toQueue);
		}

		/// <summary>
		/// Handles the QueriesChanged event of the SavedElementSearchQueries.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void SavedElementSearchQueries_QueriesChanged(object sender, EventArgs e)
		{
			// Any change to the saved search queries marks the whole project as changed, so it is
			// offered for saving.
			IsChanged = true;
		}

		/// <summary>
		/// Gets the additional interfaces which are to be created for this element.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>
		/// list of additional interfaces.
		/// </returns>
		public IEnumerable<string> GetAdditionalInterfaces(ITargetFrameworkHolder frameworkHolder)
		{
			// A new empty list is returned on each call, so callers can modify it without
			// affecting later calls.
			return new List<string>();
		}
		
		/// <summary>
		/// Gets the additional namespaces required by generated code for this element. 
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>
		/// list of additional namespaces required by generated code for this element.
		/// </returns>
		public IEnumerable<string> GetAdditionalNamespaces(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}
		/// <summary>
		/// Gets the attributes which are to be placed onto this element. 
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>
		/// list of attributes to decorate this element with.
		/// </returns>
		public IEnumerable<string> GetAttributes(ITargetFrameworkHolder frameworkHolder)
		{
			return new List<string>();
		}

		/// <summary>
		/// Gets the real string value for a setting connected to this instance. The project has no such settings, so an empty string is returned.
		/// </summary>
		/// <param name="settingName">Name of the setting.</param>
		/// <param name="frameworkHolder">Framework holder instance with the framework settings</param>
		/// <returns>
		/// An empty string
		/// </returns>
		public string GetRealStringSettingValueWithMacrosResolved(string settingName, ITargetFrameworkHolder frameworkHolder)
		{
			// The project has no settings of its own, so the result is empty for every setting
			// name.
			return string.Empty;
		}

		/// <summary>Gets the typed views defined in this project.</summary>
		public TypedViewDefinitionList TypedViews { get; private set; }

		/// <summary>Gets/sets the date time onload</summary>
		internal DateTime? DateTimeOnLoad { get; set; }
	}
}
