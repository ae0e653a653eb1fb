using System;
using System.Collections.Generic;
using System.Xml;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
    /// <summary>
    /// Governing object for all mappings to a target (database) for one driver. This object is serialized as part of a project file.
    /// </summary>
    public partial class DatabaseMappingData : ISerializableToXml
    {
        /// <summary>
        /// Serializes the SP call mappings part of this mapping data object as xml to the writer in the serializer 
        /// specified. 
        /// </summary>
        /// <param name="serializer">The serializer which will be used to perform the serialization.</param>
        private void SerializeSPCallMappings(ISerializer serializer)
        {
            serializer.Writer.WriteStartElement("SPCallMappings");
            // Mappings without a target are left out because they can't be serialized. Sorting by
            // the element's full name gives a stable element order in the project file, no matter
            // what order the mappings are held in.
            foreach(SPCallMapping mapping in _spCallMappings.Where(m=>m.MappedTarget!=null).OrderBy(m=>m.MappedElement.FullName, ApplicationUtils.GetNameOrderingComparer()))
            {
                mapping.SerializeToWriter(serializer);
            }
            serializer.Writer.WriteEndElement();		// </SPCallMappings>
        }
                

        /// <summary>
        /// Serializes the TVF call mappings part of this mapping data object as xml to the writer in the serializer 
        /// specified. 
        /// </summary>
        /// <param name="serializer">The serializer which will be used to perform the serialization.</param>
        private void SerializeTvfCallMappings(ISerializer serializer)
        {
            serializer.Writer.WriteStartElement("TvfCallMappings");
            // Uses the same filter and ordering as the SP call mappings, so TVF call mappings are
            // written in a stable order.
            foreach(GroupableModelElementMapping mapping in _tvfCallMappings.Where(m=>m.MappedTarget!=null).OrderBy(m=>m.MappedElement.FullName, ApplicationUtils.GetNameOrderingComparer()))
            {
                mapping.SerializeToWriter(serializer);
            }
            serializer.Writer.WriteEndElement();		// </TvfCallMappings>
        }


        /// <summary>
        /// Serializes the TypeConversionDefinitions part of this mapping data object as xml to the writer in the serializer 
        /// specified. 
        /// </summary>
        /// <param name="serializer">The serializer which will be used to perform the serialization.</param>
        private void SerializeTypeConversionDefinitions(ISerializer serializer)
        {
            serializer.Writer.WriteStartElement("TypeConversionDefinitions");
            // A full multi-key ordering makes the written order of definitions stable. The final
            // tie-breakers are the filter length, precision and scale.
            foreach(TypeConversionDefinition def in _typeConversionDefinitions.OrderBy(tcd=>tcd.ConverterToUseName)
                                                                                .ThenBy(tcd=>tcd.DbDotNetType.FullName)
                                                                                .ThenBy(tcd=>tcd.FilterDbType)
                                                                                .ThenBy(tcd=>tcd.FilterLength)
                                                                                .ThenBy(tcd=>tcd.FilterPrecision)
                                                                                .ThenBy(tcd=>tcd.FilterScale))
            {
                def.SerializeToWriter(serializer);
            }
            serializer.Writer.WriteEndElement();		// </TypeConversionDefinitions>
        }


        /// <summary>
        /// Deserializes the entity mappings data from the element the reader is on. The
        /// reader's current pointer is supposed to be on the begin-element position of the 'EntityCatalogElementMappings' 
        /// element. If a mapping is found, the mapping object is set on the relevant entity element instance. 
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        /// <param name="containingProject">The project with which this entity mapping is associated. Used to locate found mappings.</param>
        private void DeserializeEntityMappings(XmlReader reader, Project containingProject)
        {
            // ToDictionary throws on a duplicate FullNameForXml, so two entities with the same XML
            // name make deserialization fail before any mapping is read.
            DeserializeMappings<EntityMapping, EntityDefinition>(reader, containingProject, containingProject.EntityModel.Vertices.ToDictionary(e => e.FullNameForXml), "EntityName", 
                                                                                                e => new EntityMapping(e, _driverID), _entityMappings);
        }

        /// <summary>
        /// Deserializes the typedview mappings data from the element the reader is on. The
        /// reader's current pointer is supposed to be on the begin-element position of the 'TypedViewCatalogElementMappings' 
        /// element. If a mapping is found, the mapping object is set on the relevant typedview element instance. 
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        /// <param name="containingProject">The project with which this typedview mapping is associated. Used to locate found mappings.</param>
        private void DeserializeTypedViewMappings(XmlReader reader, Project containingProject)
        {
            DeserializeMappings<TypedViewMapping, TypedViewDefinition>(reader, containingProject, containingProject.TypedViews.ToDictionary(tv => tv.FullNameForXml), "TypedViewName", 
                                                                                                                tv => new TypedViewMapping(tv, _driverID), _typedViewMappings);
        }

        /// <summary>
        /// Deserializes the SP call mappings data from the element the reader is on. The
        /// reader's current pointer is supposed to be on the begin-element position of the 'SPCallCatalogElementMappings' 
        /// element. If a mapping is found, the mapping object is set on the relevant SP call element instance. 
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        /// <param name="containingProject">The project with which this SP call mapping is associated. Used to locate found mappings.</param>
        private void DeserializeSPCallMappings(XmlReader reader, Project containingProject)
        {
            // Adding by key throws on a duplicate FullNameForXml, the same as ToDictionary does
            // for entities and typed views.
            Dictionary<string, SPCallDefinition> spCallDefinitionsPerNameForXml = new Dictionary<string, SPCallDefinition>();
            foreach(SPCallDefinition definition in containingProject.SPCalls)
            {
                spCallDefinitionsPerNameForXml.Add(definition.FullNameForXml, definition);
            }	// for each catalogelement in relational model

            DeserializeMappings<SPCallMapping, SPCallDefinition>(reader, containingProject, spCallDefinitionsPerNameForXml, "SPCallName",
                                                                 spCallDefinition => new SPCallMapping(spCallDefinition, _driverID), _spCallMappings);
        }


        /// <summary>
        /// Deserializes the TVF call mappings data from the element the reader is on. The
        /// reader's current pointer is supposed to be on the begin-element position of the 'TvfCallCatalogElementMappings' 
        /// element. If a mapping is found, the mapping object is set on the relevant TVF call element instance. 
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        /// <param name="containingProject">The project with which this TVF call mapping is associated. Used to locate found mappings.</param>
        private void DeserializeTvfCallMappings(XmlReader reader, Project containingProject)
        {
            Dictionary<string, TvfCallDefinition> tvfCallDefinitionsPerNameForXml = new Dictionary<string, TvfCallDefinition>();
            foreach(TvfCallDefinition definition in containingProject.TvfCalls)
            {
                tvfCallDefinitionsPerNameForXml.Add(definition.FullNameForXml, definition);
            }	// for each catalogelement in relational model

            DeserializeMappings<TvfCallMapping, TvfCallDefinition>(reader, containingProject, tvfCallDefinitionsPerNameForXml, "TvfCallName",
                                                                                                        tvfCallDefinition => new TvfCallMapping(tvfCallDefinition, _driverID),
                                                                                                        _tvfCallMappings);
        }

        /// <summary>
        /// Deserializes the mappings defined in the xml and adds mappings which resolve back to existing definitions with 'containingProject' by the name specified in the xml.
        /// </summary>
        /// <typeparam name="TElement">The type of the entity of which the mappings have to be resolved</typeparam>
        private static void DeserializeMappings<TMapping, TElement>(XmlReader reader, Project containingProject, Dictionary<string, TElement> elementsPerFullName, 
                                                                    string elementAttributeName, Func<TElement, TMapping> mappingCreationFunc, 
                                                                    ICollection<GroupableModelElementMapping> container)
            where TMapping:GroupableModelElementMapping
            where TElement : class
        {
            // Reading through a subtree reader keeps the loop inside the current element, so the
            // outer reader is left positioned at that element's end afterwards.
            using(XmlReader subTree = reader.GetSubtreeReader())
            {
                while(subTree.ReadNext())
                {
                    // A missing attribute returns null, and the lookup below then finds no
                    // element, which leads to the same exception as an unknown name.
                    string nameToFind = subTree.GetAttribute(elementAttributeName);		// get the full name of the entity
                                                                                        // find the entity in the project using this name
                    TElement element = elementsPerFullName.GetValue(nameToFind);
                    // A mapping whose element no longer exists is treated as a corrupt file rather
                    // than skipped. The exception carries the XML line and position so the entry
                    // can be located.
                    if(element==null)
                    {
                        // element not found, throw exception.
                        XmlSourceInfo si = subTree.GetXmlSourceInfoForCurrentElement();
                        throw new XmlException(string.Format("A mapping is defined for the element '{0}' however that element isn't found in the project. Line {1}, Position {2}",
                                                            nameToFind, si.LineNumber, si.LinePosition));
                    }
                    // create mapping, deserialize it. In Deserialization the mapping is bound to the element.
                    TMapping mapping = mappingCreationFunc(element);
                    // The mapping is added to the container only after it has deserialized
                    // successfully, so a failing read never leaves a half-filled mapping in the
                    // container.
                    mapping.DeserializeFromReader(subTree, containingProject);
                    container.Add(mapping);
                }
                // done
            }
        }
        
        
        /// <summary>
        /// Deserializes the type conversion definitions data from the element the reader is on. The
        /// reader's current pointer is supposed to be on the begin-element position of the 'TypeConversionDefinitions' 
        /// element. 
        /// </summary>
        private void DeserializeTypeConversionDefinitions(XmlReader reader, Project containingProject)
        {
            // for the deserialization of the type conversion definitions, a dictionary is required which contains all imported types per fullName. This is
            // a lot of work to fetch for every TypeConversionDefinition, therefor we fetch it once and pass it on to the cloned TypeConversionDefinitions.
            Dictionary<string, Type> importedTypesPerFullName = containingProject.GetAllCoreTypesOfAllTypeConvertersAndImportedTypes().ToDictionary(t=>t.GetFullTypeName());
            using(XmlReader subtree = reader.GetSubtreeReader())
            {
                while(subtree.ReadNext())
                {
                    // A fresh definition is created for each XML element. The imported-types
                    // dictionary built above is shared by all of them, so it is only built once.
                    TypeConversionDefinition def = new TypeConversionDefinition();
                    def.DeserializeFromReader(subtree, importedTypesPerFullName, containingProject);
                    // Definitions whose converter couldn't be resolved are dropped silently, so
                    // they vanish from the file on the next save.
                    if(def.ConverterToUse != null)
                    {
                        // only add if the converter is still available (no error conditions)
                        _typeConversionDefinitions.Add(def);
                    }
                }
            }
        }
        

        /// <summary>
        /// Reports every problem found through the message manager rather than stopping at the
        /// first one, and returns false if any check failed. Checks run in this order: unmapped
        /// elements, duplicate mappings per target type, mappings without a target, and finally
        /// each mapping's own validation.
        /// </summary>
        private static bool ValidateElementMappings<TElement>(IEnumerable<TElement> allExistingElements, IEnumerable<GroupableModelElementMapping> mappingsToCheck, 
                                                              string dbDescription, string elementTypeName, Project containingProject) 
            where TElement : GroupableModelElement
        {
            bool isValid = true;
            // The list is built once because the sequence is walked by every check below; isValid
            // starts true and each check only ever sets it to false.
            List<GroupableModelElementMapping> mappingList = mappingsToCheck.ToListSafe();

            #region Look for elements without mappings
            // check which elements don't have a mapping in the mappings set passed in. The mappings set is not checked as this needs to be done
            // for each mapping.
            HashSet<TElement> nonMappedElements;
            // Entity mappings count as mapped only when the mapped entity has IsMappable set to
            // true. Such an entity therefore shows up in the non-mapped set, while mappings with a
            // null MappedElement are left out of the subtraction.
            if(typeof(TElement) == typeof(EntityDefinition))
            {
                // we're validating entities, we ignore the mappings for elements which have IsMappable set to false.
                nonMappedElements = new HashSet<TElement>(allExistingElements.Except(mappingList.Where(m=>m.MappedElement!=null && 
                                                                                                        ((EntityDefinition)m.MappedElement).IsMappable)
                                                                                                .Select(m=>m.MappedElement).Cast<TElement>()));
            }
            else
            {
                // custom elements or typedviews etc.
                nonMappedElements = new HashSet<TElement>(allExistingElements.Except(mappingList.Select(m=>m.MappedElement).Cast<TElement>()));
            }
            foreach(TElement element in nonMappedElements)
            {
                // The location is created outside the correction lambda and captured by it, so the
                // correction still has a filled-in location when it runs later.
                SourceLocationData locationData = element.CreateSourceLocationDataObject();
                locationData.EditorHint = SourceLocationEditorHintType.Mappings;
                isValid = false;

                CorrectableMessage msg = new ErrorMessage(element.FullName, true, "The {0} '{1}' doesn't have a mapping to a target element in the target database with driver '{2}'",
                        elementTypeName, element.FullName, dbDescription)
                            .AddCorrection("Open '{0}' in its editor and manually map the {1} to a target.".AsFormatted(element.FullName, elementTypeName), 1, () =>
                                {	// the use of element.CreateSourceLocationDataObject creates an issue, as when the correction action of
									// the editor is called in DispatchContext.InvokeCorrectionGroup(), the original sourcelocationdata object
									// is empty as the editor isn't loaded yet. Therefore it's made into a seperate object.
                                    MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(locationData);
                                }, CorrectionActionType.None);
                // Only entities get the second correction, because the sync feature only auto-maps
                // entities.
                if(element is EntityDefinition)
                {
                    msg.AddCorrection("Open 'Sync Relational Model Data' to auto-map '{0}' onto a new or matching existing target in relational model data for database '{1}'".AsFormatted(element.FullName, dbDescription), 2,
                                () =>
                                {
                                    MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new SourceLocationData(SourceLocationDataType.SyncRelationalModelData));
                                }, CorrectionActionType.None);
                }
                MessageManagerSingleton.GetInstance().DispatchMessage(msg);
            }
            #endregion

            #region Look for double mappings, i.e. mappings to the same target element for the same element
            // elements can never have the exact same mapping to the same target if they don't target SP calls parameters, so detect that and correct that and
            // if the targets are SP calls parameters, no corrections. Also, a mappings set can have double mappings for the same target. Find those as well and correct.
            // gather catalog elements with more than one mapping. This will be the mapping list wherePredicate will cause the targets who have more than one mapping
            // to be in the list.
            MultiValueDictionary<TElement, GroupableModelElementMapping> mappingsSortedByElement = new MultiValueDictionary<TElement, GroupableModelElementMapping>();
            // Mappings without an element or a target are skipped here; a missing target is
            // reported by the orphaned-mapping check further down instead.
            foreach(GroupableModelElementMapping mapping in mappingList.Where(m => m.MappedElement != null && m.MappedTarget != null))
            {
                mappingsSortedByElement.Add((TElement)mapping.MappedElement, mapping);
            }
            // An element with several mappings is only an error when two or more of them point at
            // the same kind of target element. One mapping per target element type is allowed,
            // e.g. three mappings of types A, A and B give one error listing the two A mappings.
            foreach(KeyValuePair<TElement, HashSet<GroupableModelElementMapping>> pair in mappingsSortedByElement.Where(kvp=>kvp.Value.Count>1))
            {
                // multiple mappings found. Find now the multiple mappings which have the same target type. If there are multiple mappings available which
                // have the same target type, we have to complain about them. We therefor have to group mappings with the same target element type together.
                // Every grouping containing more than 1 mapping has to be complained about.
                foreach(var grouping in pair.Value.GroupBy(m => m.MappedTarget.ElementType)
                                                .Select(t => t)
                                                .Where(t => t.Count() > 1)
                                                .ToList())// dbelement target types
                {
                    isValid = false;
                    TElement elementToComplainAbout = pair.Key;
                    ErrorMessage msg = new ErrorMessage(elementToComplainAbout.FullName, true, "The {0} '{1}' has multiple mappings to a target element in the same target database with driver '{2}'. An element can have " +
                        "just one mapping to one target.", elementTypeName, elementToComplainAbout.FullName, dbDescription);
                    // Corrections are numbered 1, 2, 3 and so on, one per duplicate mapping, so
                    // the user picks which of them to remove.
                    int correctionNumber = 1;
                    foreach(GroupableModelElementMapping mapping in grouping)
                    {
                        // Each correction closure captures its own copy of the mapping, so every
                        // correction removes the mapping it names and not whichever one the loop
                        // reached last.
                        GroupableModelElementMapping mappingForClosure = mapping;
                        msg.AddCorrection("Remove the mapping to target '{0}".AsFormatted(mappingForClosure.MappedTarget.FullNameWithCatalog), correctionNumber,
                                () =>
                                {
                                    return containingProject.RemoveMappingBetweenCatalogElementAndDatabaseOfThisDriver(mappingForClosure);
                                }, CorrectionActionType.None);

                        correctionNumber++;
                    }
                    MessageManagerSingleton.GetInstance().DispatchMessage(msg);
                }
            }
            #endregion

            #region Look for mappings with no element assigned on the target side, for elements with a mapping
            // for the case where an element has a mapping definition for a given database, however no mapped target was indicated. This is an orphaned
            // mapping definition, not usable nor serializable.
            var elementsWithOrphanedMappings = (from m in mappingList
                                                where m.MappedTarget == null 
                                                select m.MappedElement).Cast<TElement>().ToList();
            // An element appears once per orphaned mapping it has, so two orphaned mappings on one
            // element produce two messages.
            foreach(TElement element in elementsWithOrphanedMappings)
            {
                SourceLocationData locationData = element.CreateSourceLocationDataObject();
                locationData.EditorHint = SourceLocationEditorHintType.Mappings;
                isValid = false;

                CorrectableMessage msg = new ErrorMessage(element.FullName, true, "The {0} '{1}' has a mapping definition for the target database with driver '{2}' but there's no " +
                        "target element specified in the mapping.'", elementTypeName, element.FullName, dbDescription)
                            .AddCorrection("Open '{0}' in its editor and manually map the {1} to a target.".AsFormatted(element.FullName, elementTypeName), 1,
                                    () =>
                                    {	// the use of element.CreateSourceLocationDataObject creates an issue, as when the correction action of
										// the editor is called in DispatchContext.InvokeCorrectionGroup(), the original sourcelocationdata object
										// is empty as the editor isn't loaded yet. Therefore it's made into a seperate object.
                                        MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(locationData);
                                    }, CorrectionActionType.None);
                if(element is EntityDefinition)
                {
                    msg.AddCorrection("Open 'Sync Relational Model Data' to auto-map '{0}' onto a new or matching existing  target in relational model data for database '{1}'".AsFormatted(element.FullName, dbDescription), 2,
                                    () =>
                                    {
                                        MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new SourceLocationData(SourceLocationDataType.SyncRelationalModelData));
                                    }, CorrectionActionType.None);
                }
                MessageManagerSingleton.GetInstance().DispatchMessage(msg);
            }
            #endregion

            // have the mappings check if a mapping is valid. Do this after we've checked for all mappings and their targets as sanity checks, otherwise we
            // would have invalid mappings passed to the mappings objects Validate() method which most likely gives an error as the target element can be null.
            foreach(GroupableModelElementMapping mapping in mappingList)
            {
                // first clean up previous find messages as the mappings will create the errors again if they can't find the mapped object.
                SourceLocationData locationData = mapping.MappedElement.CreateSourceLocationDataObject();
                locationData.EditorHint = SourceLocationEditorHintType.Mappings;
                // Errors from an earlier validation run are cleared first, since Validate logs
                // them again for anything it still can't resolve; without this, stale errors would
                // pile up.
                mapping.ClearLoggedErrors();
                // Validate is called first and combined with && afterwards, so every mapping is
                // validated and logs its errors even after an earlier check has already set
                // isValid to false.
                isValid = mapping.Validate(() =>
                                    {	// the use of element.CreateSourceLocationDataObject creates an issue, as when the correction action of
										// the editor is called in DispatchContext.InvokeCorrectionGroup(), the original sourcelocationdata object
										// is empty as the editor isn't loaded yet. Therefore it's made into a seperate object.
                                        MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(locationData);
                                    }, dbDescription) && isValid;
            }

            return isValid;
        }

        private void BindEvents()
        {
            // The guard makes this method idempotent; subscribing twice would make every handler
            // run twice for each change.
            if(_eventsBound)
            {
                return;
            }
            // All four mapping collections share the same three handlers, so a change in any of
            // them is handled the same way.
            _entityMappings.ElementRemoved += _groupableModelElementMappings_ElementRemoved;
            _entityMappings.ListChanged += _groupableModelElementMappings_ListChanged;
            _entityMappings.DetailedElementInListChanged += _groupableModelElementMappings_DetailedElementInListChanged;
            _typedViewMappings.ElementRemoved += _groupableModelElementMappings_ElementRemoved;
            _typedViewMappings.ListChanged += _groupableModelElementMappings_ListChanged;
            _typedViewMappings.DetailedElementInListChanged += _groupableModelElementMappings_DetailedElementInListChanged;
            _spCallMappings.ElementRemoved += _groupableModelElementMappings_ElementRemoved;
            _spCallMappings.ListChanged += _groupableModelElementMappings_ListChanged;
            _spCallMappings.DetailedElementInListChanged += _groupableModelElementMappings_DetailedElementInListChanged;
            _tvfCallMappings.ElementRemoved += _groupableModelElementMappings_ElementRemoved;
            _tvfCallMappings.ListChanged += _groupableModelElementMappings_ListChanged;
            _tvfCallMappings.DetailedElementInListChanged += _groupableModelElementMappings_DetailedElementInListChanged;
            _eventsBound = true;
        }
    }
}
