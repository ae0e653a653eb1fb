using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
    /// <summary>
    /// Class which contains all project data and is the starting point for every project stored in a persistent state. 
    /// All actual elements in a project are stored in this class.
    /// </summary>
    public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
    {
        #region Members for general IO related to this controller

        #region Specific action-retrieval methods

        /// <summary>
        /// Gets the type converter definition with the specified name
        /// </summary>
        /// <param name="typeConverterName">Name of the type converter.</param>
        /// <returns>the type converter definition, or NULL if not found</returns>
        public TypeConverterDefinition GetTypeConverterDefinition(string typeConverterName)
        {
            // The project's own converters take precedence over the globally loaded store, so a
            // project-specific definition with the same name overrides a loaded one.
            TypeConverterDefinition definition = AdditionalTypeConverters.GetValue(typeConverterName) ?? CoreStateSingleton.GetInstance().LoadedTypeConverterStore.GetValue(typeConverterName);
            if (definition == null)
            {
                // The exact-name lookup failed, so the search falls back to the type name alone,
                // again with the project's converters first. For example, "A.B.Conv" can resolve
                // to "X.Y.Conv".
                definition = AdditionalTypeConverters.FindWithTypeName(typeConverterName);
                if (definition == null)
                {
                    definition = CoreStateSingleton.GetInstance().LoadedTypeConverterStore.FindWithTypeName(typeConverterName);
                }
                if (definition != null)
                {
                    // found, but with different typenamespace. Report this so the user isn't hampered by unsolicited warnings/errors.
                    string message = string.Format("The typeconverter '{0}' wasn't found, however a typeconverter with the same name in a different namespace was: '{1}', which is used instead.",
                                                    typeConverterName, definition.TypeFullName);
                    // This is only a normal message, not a warning, so substituting a converter
                    // from another namespace doesn't show up as an error to the user.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectIO, message);
                }
            }
            return definition;
        }


        /// <summary>
        /// Retrieves all type conversion definitions for the specified driver.
        /// </summary>
        /// <param name="driverId">The driver id.</param>
        /// <returns></returns>
        public List<TypeConversionDefinition> GetAllTypeConversionDefinitionsForDatabase(string driverId)
        {
            return MappingData.GetAllTypeConversionDefinitionsForDatabase(driverId);
        }



        /// <summary>
        /// Updates the edited type conversion definitions.
        /// </summary>
        /// <param name="editedConversions">The edited conversions, keyed per driver ID.</param>
        public void UpdateEditedTypeConversionDefinitions(Dictionary<string, List<TypeConversionDefinition>> editedConversions)
        {
            MappingData.UpdateEditedTypeConversionDefinitions(editedConversions);
        }
        #endregion
        #endregion

        #region Members related to IO related to reverse engineering

        #region Additional specific methods

        /// <summary>
        /// Gets all Foreign Key Constraints which are targeted by Relationships in the Model
        /// </summary>
        /// <param name="driverID">The driver ID for which we want the FKs stored per catalog name.</param>
        /// <returns>A lookup-able collection object MultiValueDictionary(about FKs (as DBConstraint object), stored per catalog name</returns>
        public MultiValueDictionary<string, DBForeignKeyConstraint> GetAllForeignKeyConstraintsTargetedByModelRelationships(string driverID)
        {
            var normalRelationships = RetrieveNormalRelationshipEdgesToMetaDataElementsPairs(driverID);
            var inheritanceRelationships = RetrieveInheritanceEdgesToMetaDataElementPairs(driverID);
            return ApplicationUtils.GetAllForeignKeyConstraintsTargetedByModelRelationships(normalRelationships, inheritanceRelationships);
        }

        /// <summary>
        /// Creates raw element definition objects from the given target meta data specifiers specified in targetsToMap.
        /// </summary>
        /// <param name="targetsToMap">The meta data objects which are mapped directly on the created element definitions. </param>
        /// <param name="elementType">The element type which is to be created in the mapping, e.g. Entity, Typed View, etc.</param>
        /// <returns>
        /// List of new raw element definitions, based on the specified target arguments. Each element definition is uniquely named.
        /// </returns>
        public List<RawElementDefinition> CreateRawElementDefinitionsFromTargets(List<IProjectElementMapTargetElement> targetsToMap, ProjectElementType elementType)
        {
            // An empty list returns at once. Without this check, reading targetsToMap[0] below
            // would throw. The driver is taken from the first target only.
            if(targetsToMap.Count <= 0)
            {
                // nothing to do. Return an empty list, no input given.
                return new List<RawElementDefinition>();
            }

            string driverID = targetsToMap[0].ContainingSchema.ParentCatalog.UsedDriverID;
            // Targets that are already mapped for this element type and driver are passed along so
            // that elements aren't created for them a second time.
            HashSet<IProjectElementMapTargetElement> alreadyMappedTargets = MappingData.GetAlreadyMappedTargetsOfSpecifiedType(elementType, driverID);
            return ApplicationUtils.CreateRawElementDefinitionsFromTargets(targetsToMap, driverID, elementType,
                                                                            this.GetAllUniqueGroupableModelElementNames(), alreadyMappedTargets,
                                                                            this);
        }


        /// <summary>
        /// Gets all unique groupable model element names. Respects the setting for GroupUsage.
        /// </summary>
        /// <returns></returns>
        public HashSet<string> GetAllUniqueGroupableModelElementNames()
        {
            // Names are lower-cased so uniqueness checks ignore case: "Customer" and "customer"
            // collide.
            Func<IGroupableElement, string> nameRetrieverFunc = (e) => { return e.Name.ToLowerInvariant(); };
            // With separate-project group usage, the full (group-qualified) name is compared
            // instead, so the same name can be reused in different groups.
            if(this.Properties.GroupUsage == GroupUsageType.AsSeparateProjects)
            {
                nameRetrieverFunc = (e) => { return e.FullName.ToLowerInvariant(); };
            }
            // Typed lists, typed views, SP calls, TVF calls and value types share one name space
            // with entities. Duplicates collapse in the set.
            var toReturn = new HashSet<string>(this.EntityModel.Vertices.Select(e => nameRetrieverFunc(e)));
            toReturn.AddRange(this.TypedLists.Select(tl => nameRetrieverFunc(tl)));
            toReturn.AddRange(this.TypedViews.Select(tv => nameRetrieverFunc(tv)));
            toReturn.AddRange(this.SPCalls.Select(sp => nameRetrieverFunc(sp)));
            toReturn.AddRange(this.TvfCalls.Select(tvf => nameRetrieverFunc(tvf)));
            toReturn.AddRange(this.ValueTypes.Select(vt => nameRetrieverFunc(vt)));
            return toReturn;
        }



        /// <summary>
        /// Creates the new entities and connects them to the mapping objects. Adds new definitions to model automatically.
        /// </summary>
        /// <param name="rawEntityDefinitions">The raw entity definitions.</param>
        public List<EntityDefinition> CreateNewEntityDefinitionsFromRawDefinitions(List<RawElementDefinition> rawEntityDefinitions)
        {
            // An empty list returns at once. Without this check, reading rawEntityDefinitions[0]
            // below would throw.
            if(rawEntityDefinitions.Count <= 0)
            {
                // nothing to do. Return an empty list, no input given.
                return new List<EntityDefinition>();
            }

            MultiValueDictionary<Type, TypeShortcut> type2Shortcut = this.GetAllTypeShortcutsByType();
            // keep track of new entities, so we can build relationships without sorting on the DB.
            HashSet<EntityDefinition> newEntities = new HashSet<EntityDefinition>();
            HashSet<DBCatalog> containingCatalogs = new HashSet<DBCatalog>();
            // keep track of where the mappings are, so we can correctly sort based on potentially stale haystacks.
            MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition> reverseMappingSites = 
                new MultiValueDictionary<IProjectElementMapTargetElement, EntityDefinition>();
            // All raw definitions are taken to share one driver. Only the first element's catalog
            // is read, so a list that mixes drivers is handled as if it were all the first driver.
            string usedDriverID = rawEntityDefinitions[0].Target.ContainingSchema.ParentCatalog.UsedDriverID;
            List<EntityMapping> newMappings = new List<EntityMapping>();
            foreach(RawElementDefinition rawEntity in rawEntityDefinitions)
            {
                // create an element.
                EntityDefinition newEntityChild = this.CreateNewEntityDefinition(rawEntity.GroupName, rawEntity.ElementName);
                // A null result means the entity couldn't be created. That definition is skipped,
                // so the returned list can be shorter than the input.
                if(newEntityChild == null)
                {
                    // failed.
                    continue;
                }
                // signal that we don't need to call the relationship builder after messing with the mapping.
                newEntityChild.SuppressEvents = true;
                // mapping
                newMappings.Add(this.MappingData.PopulateAndMapNewEntity(newEntityChild, rawEntity.Target, type2Shortcut));
                // keep track of this entity in the new entities hashset.
                newEntities.Add(newEntityChild);
                // Each catalog is collected once, so relationship discovery is limited to the
                // catalogs of the new targets.
                containingCatalogs.Add(rawEntity.Target.ContainingSchema.ParentCatalog);
                // Reverse lookup from a database target to the new entities mapped on it.
                // Relationships are resolved through this lookup rather than through any ordering
                // of the database metadata.
                reverseMappingSites.Add(rawEntity.Target, newEntityChild);
            }
            // build relationship edges between the new entities. Relationship edges might not be fully qualified
            // as certain parts of the relationships might be present in other projects or subsystems, which we can't know from here.
            // First collect all constraints, hashed per dbconstraint which is targeted as relationship, per UsedDriverID from the model
            var constraints = this.GetAllForeignKeyConstraintsTargetedByModelRelationships(usedDriverID);
            HashSet<DBUniqueConstraint> processedUniqueConstraints;
            var indirectRelationshipHaystack = new MultiValueDictionary<EntityDefinition, string>();
            var normalRelationships = ReverseEngineeringService.ReverseEngineerNormalRelationships(this, containingCatalogs, newEntities, reverseMappingSites, usedDriverID,
                                                                                                   constraints, false, out processedUniqueConstraints, out indirectRelationshipHaystack);
            // Reverse engineer the unique constraints into the project's meta data
            ReverseEngineeringService.ReverseEngineerUniqueConstraints(this, reverseMappingSites, processedUniqueConstraints, usedDriverID);

            // after that's done, we can construct indirect relationships. We pass in the haystack with class name strings from the
            // normal relationship builder.
            var indirectRelationships = ReverseEngineeringService.ReverseEngineerIndirectRelationships(this, normalRelationships, indirectRelationshipHaystack);

            // add everything new to the target project. The order is important.
            foreach(EntityDefinition newEntityChild in newEntities)
            {
                newEntityChild.SuppressEvents = false;
                this.AddNewEntityToModel(newEntityChild);
            }
            foreach(NormalRelationshipEdge normalRelationship in normalRelationships)
            {
                this.AddRelationship(normalRelationship);
            }
            foreach(IndirectRelationshipEdge indirectRelationship in indirectRelationships)
            {
                this.AddRelationship(indirectRelationship);
            }
            // mappings get their events enabled lastly, because otherwise the parents aren't known
            foreach(EntityMapping newMapping in newMappings)
            {
                newMapping.SuppressEvents = false;
            }

            // call event interceptor. This will call our processor if it's loaded
            var toReturn = newEntities.ToList();
            // This fires once for the whole batch, after everything has been added and its events
            // enabled.
            DesignerEventController.OnEntitiesAfterAdd(toReturn);
            return toReturn;
        }


        /// <summary>
        /// Creates the new typed view definitions and connects them to the mapping objects. Adds new definitions to model automatically.
        /// </summary>
        /// <param name="rawTypedViewDefinitions">The raw typed view definitions.</param>
        /// <returns></returns>
        public List<TypedViewDefinition> CreateNewTypedViewDefinitionsFromRawDefinitions(List<RawElementDefinition> rawTypedViewDefinitions)
        {
            return ApplicationUtils.CreateElementsFromRawDefinitions(rawTypedViewDefinitions, this.TypedViews, this.GetAllTypeShortcutsByType(),
                                                                (groupName, elementName) => { return this.CreateNewTypedViewDefinition(groupName, elementName); },
                                                                (tv, t, e) => { this.MappingData.PopulateAndMapNewTypedView(tv, t, e); },
                                                                (tv) => { DesignerEventController.OnTypedViewAfterAdd(tv); },
                                                                (l) => { DesignerEventController.OnTypedViewsAfterAdd(l); });
        }



        /// <summary>
        /// Creates the new SP call definitions and connects them to the mapping objects. Adds new definitions to model automatically.
        /// </summary>
        /// <param name="rawSPCallDefinitions">The raw SP call definitions.</param>
        public List<SPCallDefinition> CreateNewSPCallDefinitionsFromRawDefinitions(List<RawElementDefinition> rawSPCallDefinitions)
        {
            return ApplicationUtils.CreateElementsFromRawDefinitions(rawSPCallDefinitions, this.SPCalls, this.GetAllTypeShortcutsByType(),
                                                            (groupName, elementName) => { return this.CreateNewSPCallDefinition(groupName, elementName); },
                                                            (tv, t, e) => { this.MappingData.PopulateAndMapNewSPCall(tv, t, e); },
                                                            (sp) => { DesignerEventController.OnSPCallAfterAdd(sp); },
                                                            (l) => { DesignerEventController.OnSPCallsAfterAdd(l); });
        }


        /// <summary>
        /// Creates the new Tvf call definitions and connects them to the mapping objects. Adds new definitions to model automatically.
        /// </summary>
        /// <param name="rawTvfCallDefinitions">The raw Tvf call definitions.</param>
        public List<TvfCallDefinition> CreateNewTvfCallDefinitionsFromRawDefinitions(List<RawElementDefinition> rawTvfCallDefinitions)
        {
            // An empty list returns at once, and the batch event is not raised.
            if(rawTvfCallDefinitions.Count <= 0)
            {
                // nothing to do. Return an empty list, no input given.
                return new List<TvfCallDefinition>();
            }

            MultiValueDictionary<Type, TypeShortcut> type2Shortcut = this.GetAllTypeShortcutsByType();
            // keep track of new tvf calls.
            HashSet<TvfCallDefinition> newTvfs = new HashSet<TvfCallDefinition>();
            var existingNames = new HashSet<string>(this.GetAllUniqueGroupableModelElementNames());
            foreach(var rawDef in rawTvfCallDefinitions)
            {
                // Only table-valued function targets can produce a call here. Any other target
                // type is skipped without a message.
                var tvfTarget = rawDef.Target as DBTableValuedFunction;
                if(tvfTarget == null)
                {
                    continue;
                }
                var returnElementName = rawDef.ReturnElementName;
                // Only the default return name triggers this. In that case a typed view is created
                // for the function's result set and used as the return element, and any other name
                // is used exactly as given.
                if(rawDef.ReturnElementName == RawElementDefinition.DefaultReturnElementName)
                {
                    // generate a unique name for the typed view.
                    string tvfResultTvName = ApplicationUtils.CreateUniqueElementName(t => ApplicationUtils.CreateTypedViewName(t, this.Properties), existingNames, 
                                                tvfTarget.Resultset, rawDef.GroupName, this.Properties, false, out returnElementName);
                    // generate a typed view
                    var typedViewForResultSet = this.CreateNewTypedViewDefinitionsFromRawDefinitions(
                            new List<RawElementDefinition>()
                            {
                                new RawElementDefinition(tvfTarget.Resultset, rawDef.GroupName, tvfResultTvName, 
                                    false, new List<RawElementDefinition>(), this, false, new HashSet<string>(), string.Empty)
                            });
                    // name can be wrong, because the name of the typed view as suggested in the createname function isn't necessarily the same in the caller.
                    if(typedViewForResultSet.Any())
                    { 
                        returnElementName = typedViewForResultSet[0].FullName;
                    }
                }
                var newTvfCallChild = this.CreateNewTvfCallDefinition(rawDef.GroupName, rawDef.ElementName, returnElementName);
                if(newTvfCallChild == null)
                {
                    // failed.
                    continue;
                }
                // signal that we don't need to call the relationship builder after messing with the mapping.
                newTvfCallChild.SuppressEvents = true;
                // Unlike the entity path, each call is added to the project and its events are
                // enabled right away, one at a time, because no relationships have to be built
                // across the batch.
                this.TvfCalls.Add(newTvfCallChild);
                this.MappingData.PopulateAndMapNewTvfCall(newTvfCallChild, rawDef.Target, type2Shortcut);
                // keep track of this tvf call in the new tvf calls hashset.
                newTvfs.Add(newTvfCallChild);
                newTvfCallChild.SuppressEvents = false;
                DesignerEventController.OnTvfCallAfterAdd(newTvfCallChild);
            }
            var toReturn = newTvfs.ToList();
            DesignerEventController.OnTvfCallsAfterAdd(toReturn);
            return toReturn;
        }
        #endregion
        #endregion

        #region Members for Model related helper methods

        /// <summary>
        /// Finds the entity base element (entityelement or valuetypeelement) with the name specified here
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>EntityBaseElement object if it was found, null otherwise</returns>
        public EntityBaseElement FindEntityBaseElement(string groupName, string elementName)
        {
            // check all entities in the entitymodel.
            string groupNameToUse = groupName.ToLowerInvariant();
            string elementNameToUse = elementName.ToLowerInvariant();
            // Matching ignores case in both group and name. Entities are searched before value
            // types, so an entity wins when both have the same name.
            EntityBaseElement toReturn = this.EntityModel.Vertices.FirstOrDefault(v => (v.GroupName.ToLowerInvariant() == groupNameToUse)
                                                                                       && (v.Name.ToLowerInvariant() == elementNameToUse));
            if(toReturn == null)
            {
                // check all value types in the valuetypes collection.
                toReturn = ValueTypes.FirstOrDefault(v => v.GroupName.ToLowerInvariant() == groupNameToUse
                                                          && v.Name.ToLowerInvariant() == elementNameToUse);
            }
            return toReturn;
        }


        /// <summary>
        /// Finds the groupable model element, which can be an entity, value type or typed view
        /// </summary>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <returns>GroupableModelElement object if it was found, null otherwise</returns>
        public GroupableModelElement FindGroupableModelElement(string groupName, string elementName)
        {
            GroupableModelElement toReturn = this.FindEntityBaseElement(groupName, elementName);
            if(toReturn != null)
            {
                // found
                return toReturn;
            }
            string groupNameToUse = groupName.ToLowerInvariant();
            string elementNameToUse = elementName.ToLowerInvariant();
            // Typed views are checked only after entities and value types, which take precedence
            // on a name clash.
            toReturn = this.TypedViews.Cast<GroupableModelElement>().FirstOrDefault(v => (v.GroupName.ToLowerInvariant() == groupNameToUse)
                                                                                       && (v.Name.ToLowerInvariant() == elementNameToUse));
            return toReturn;
        }
        #endregion

        #region Additional mapping / target helper methods

        /// <summary>
        /// Retrieves the groupable model element mapping for the element specified, for the driver specified. It doesn't matter how the mapping
        /// was retrieved, auto-creation by the system or manually by the user.
        /// </summary>
        /// <param name="element">The element to retrieve the mapping for.</param>
        /// <param name="driverID">The driver ID.</param>
        /// <returns>GroupableModelElementMapping object if present, null otherwise.</returns>
        public GroupableModelElementMapping GetGroupableModelElementMapping(GroupableModelElement element, string driverID)
        {
            return this.MappingData.GetGroupableModelElementMapping(element, driverID);
        }



        /// <summary>
        /// Retrieves the groupable model element mapping for the element specified, for the driver specified.
        /// </summary>
        /// <param name="element">The element to retrieve the mapping for.</param>
        /// <param name="driverID">The driver ID.</param>
        /// <param name="desiredIsAutoCreatedFlagValue">The desired value of the IsAutoCreated flag of the mappings. If you retrieve only mappings which
        /// are supposed to be user created, false should be passed, if you want only auto created mappings, pass true.</param>
        /// <returns>GroupableModelElementMapping object if present, null otherwise.</returns>
        public GroupableModelElementMapping GetGroupableModelElementMapping(GroupableModelElement element, string driverID, bool desiredIsAutoCreatedFlagValue)
        {
            return this.MappingData.GetGroupableModelElementMapping(element, driverID, desiredIsAutoCreatedFlagValue);
        }


        /// <summary>
        /// Gets the groupable model sub element mapping of the subElement specified based on the driverID and the element specified as owner.
        /// </summary>
        /// <param name="subElement">The sub element.</param>
        /// <param name="containingElement">The containing element.</param>
        /// <param name="driverID">The driver ID.</param>
        /// <returns>FieldMapping object which is the mapping of the subElement, or null if the mapping wasn't found</returns>
        public FieldMapping GetGroupableModelSubElementMapping(IFieldElementCore subElement, 
                                                                GroupableModelElement containingElement,
                                                                string driverID)
        {
            // A null sub element gives null and no mapping lookup is done. A null result is also
            // returned when the containing element has no mapping for this driver.
            if(subElement == null)
            {
                return null;
            }
            GroupableModelElementMapping relatedMapping = this.GetGroupableModelElementMapping(containingElement, driverID);
            if(relatedMapping != null)
            {
                return relatedMapping.GetFieldMappingOfField(subElement);
            }
            return null;
        }


        /// <summary>
        /// Gets the current groupableModelElementMapping from the model for the specified element. In case no mapping is present, e.g.: if the mapped target is already
        /// changed, the method tries to retrieve a groupableModelElement mapping for the specified mapped target. If that fails, a new groupableModelElementMapping is
        /// created and associated with the element and the model. This allows easy acquisition of a current (as in: up-to-date w.r.t. a certain mappedTarget instance) mapping
        /// object for an element. 
        /// </summary>
        /// <param name="element">The element for which the mapping object has to be retrieved</param>
        /// <param name="mappedTarget">The mapped target for which the mappings object should be created if not present,</param>
        /// <param name="onlyAutoCreated">if true, only mappings for the given targets which are autocreated are returned, if false both autocreated and manually created mappings
        /// are returned.</param>
        /// <returns>The mapping object for the specified element with an up-do-date mapping for the mapped target specified, e.g. the mapping object is for the target specified</returns>
        public GroupableModelElementMapping GetOrCreateGroupableModelElementMapping(GroupableModelElement element, IProjectElementMapTargetElement mappedTarget, bool onlyAutoCreated)
        {
            ArgumentVerifier.CantBeNull(mappedTarget, "mappedTarget");
            return this.MappingData.GetOrCreateGroupableModelElementMapping(element, mappedTarget, onlyAutoCreated);
        }



        /// <summary>
        /// Gets the current groupableModelElementMapping from the model for the specified element. In case no mapping is present, e.g.: if the mapped target is already
        /// changed, the method tries to retrieve a groupableModelElement mapping for the specified mapped target. If that fails, NULL is returned.
        /// </summary>
        /// <param name="element">The element for which the mapping object has to be retrieved</param>
        /// <param name="selectedDriverID">The selected driver ID.</param>
        /// <param name="onlyAutoCreated">if true, only mappings for the given targets which are autocreated are returned, if false both autocreated and manually created mappings
        /// are returned.</param>
        /// <returns>The mapping object for the specified element with an up-do-date mapping for the mapped target specified, e.g. the mapping object is for the target specified
        /// if no mapping elements were added, the mapping object if present for the target specified, or null if the object isn't present for the specified driverID</returns>
        public GroupableModelElementMapping GetOrCreateGroupableModelElementMapping(GroupableModelElement element, string selectedDriverID, bool onlyAutoCreated)
        {
            return this.MappingData.GetOrCreateGroupableModelElementMapping(element, selectedDriverID, onlyAutoCreated);
        }


        /// <summary>
        /// Retrieves the typeshortcut or valuetypedefinition with the fieldTypeAsString. If the fieldTypeAsString is a combination of two strings, separated by
        /// a colon, e.g. 'Group:ValueTypeName', the combination is regarded as a value type with group name Group and name ValueTypeName, and the valuetype 
        /// is retrieved. Otherwise, it's regarded as a shortcut and is retrieved. If no TypeShortcut or valuetypedefinition is found, null is returned.
        /// </summary>
        /// <param name="fieldTypeAsString">The field type as string.</param>
        /// <returns></returns>
        public IFieldType GetFieldTypeInstance(string fieldTypeAsString)
        {
            // The shortcut match is case-sensitive and exact, and it is tried before the
            // Group:Name form. A shortcut whose text contains a colon therefore still resolves as
            // a shortcut.
            TypeShortcut toReturn = TypeShortcuts.FirstOrDefault(sc => sc.Shortcut == fieldTypeAsString);
            if(toReturn != null)
            {
                return toReturn;
            }
            // TypeShortcut not found. It's either a valuetype or an error.
            string[] fragments = fieldTypeAsString.Split(':');
            // Without a colon the value can't name a value type. With more than one colon, only
            // the first two fragments are used, so "G:N:X" looks up group "G", name "N".
            if(fragments.Length == 1)
            {
                // no valuetype, error.
                return null;
            }
            // Unlike FindEntityBaseElement, this comparison is case-sensitive.
            return ValueTypes.FirstOrDefault(vt => vt.GroupName == fragments[0] && vt.Name == fragments[1]);
        }



        /// <summary>
        /// Retrieves all type shortcuts in the project, as an type -> type shortcut mapping
        /// </summary>
        /// <returns>Multi dictionary with Type objects as keys and lists of type shortcuts, posing as the key, as values</returns>
        public MultiValueDictionary<Type, TypeShortcut> GetAllTypeShortcutsByType()
        {
            // One CLR type can have several shortcuts, so every shortcut is kept per type.
            return this.TypeShortcuts.ToMultiValueDictionary(tc => tc.RepresentedType);
        }
        #endregion
    }
}
