namespace SD.GalbeRa.ApplicationCore
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Drawing.Drawing2D;
    using System.ComponentModel;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;

    using BRINENOR.Tools.Algorithmia.UtilityClasses;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
    using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

    using SD.GalbeRa.ApplicationCore.Configuration;
    using SD.GalbeRa.DBDriverCore;
    using SD.GalbeRa.Core;
    using SD.GalbeRa.Core.Xml;
    using SD.GalbeRa.ApplicationCore.ProjectClasses;
    using SD.GalbeRa.ApplicationCore.MessageReporting;
    using SD.GalbeRa.ApplicationCore.EntityModel;
    using SD.GalbeRa.ApplicationCore.Extensibility;
    using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
    using SD.GalbeRa.ApplicationCore.TvfCalls;
    using SD.GalbeRa.ApplicationCore.TypedViews;
    using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
    using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
    using SD.GalbeRa.ApplicationCore.DerivedModel;

    /// <summary>
    /// Especially for 2.0 useful methods.
    /// </summary>
    public static class ApplicationUtils
    {
        /// <summary>
        /// Determines the type of the template based on the passed in template filename
        /// </summary>
        /// <param name="templateFilename">Filename of the template.</param>
        /// <returns></returns>
        public static TemplateType DetermineTemplateType(string templateFilename)
        {
            if(string.IsNullOrWhiteSpace(templateFilename))
            {
                return TemplateType.Unknown;
            }

            var extension = Path.GetExtension(templateFilename);
            if(string.IsNullOrEmpty(extension))
            {
                return TemplateType.Unknown;
            }

            // The extension comparison is case-insensitive, so ".LPT" also maps to Lpt.
            switch(extension.ToLowerInvariant())
            {
                case ".lpt":
                    return TemplateType.Lpt;
                case ".template":
                    return TemplateType.Tdl;
                default:
                    return TemplateType.Unknown;
            }
        }


        /// <summary>
        /// Waits for the passed in Task[] object for the given timeout and re-throws any exceptions if the Task objects have a faulted status.
        /// </summary>
        /// <param name="millisecondsTimeout">The milliseconds timeout.</param>
        /// <param name="toWait">To wait.</param>
        /// <exception cref="ArgumentNullException">If <i>toWait</i> is null</exception>
        /// <exception cref="ArgumentOutOfRangeException">If <i>millisecondsTimeout</i> is less than -1</exception>
        /// <exception cref="AggregateException">If one or more tasks threw an exception while running.</exception>
        public static void WaitTasksAndReportExceptions(int millisecondsTimeout, params Task[] toWait)
        {
            try
            {
                // Wait for all tasks to finish and get the result of the generation process.
                Task.WaitAll(toWait, millisecondsTimeout);
            }
            catch(AggregateException aggregateExceptions)
            {
                // An exception was thrown by the task.
                // We cannot continue, so throw the exception
                // (it can be handled by an event subscriber, or otherwise it will be handled by UI)
                throw aggregateExceptions.Flatten();
            }
        }


        /// <summary>
        /// Waits for the passed in Task[] object infinitely and re-throws any exceptions if the Task objects have a faulted status.
        /// </summary>
        /// <param name="toWait">To wait.</param>
        /// <exception cref="ArgumentNullException">If <i>toWait</i> is null</exception>
        /// <exception cref="AggregateException">If one or more tasks threw an exception while running.</exception>
        public static void WaitTasksAndReportExceptions(params Task[] toWait)
        {
            WaitTasksAndReportExceptions(System.Threading.Timeout.Infinite, toWait);
        }


        /// <summary>
        /// Constructs a list of ActionCombinationType instances from the passed in 'delimited' string, which is a string format list containing ActionCombinationType instances.
        /// </summary>
        /// <param name="combinationsInStringFormat">The combinations in string format to construct a list of ActionCombinationType instances for</param>
        /// <returns>A list of ActionCombinationType instances, parsed from the string representation passed in, e.g. "3,2,0" will yield 3 ActionCombinationType instances.</returns>
        public static List<ActionCombinationType> ConstructActionCombinationTypesFromDelimitedString(string combinationsInStringFormat)
        {
            var toReturn = new List<ActionCombinationType>();
            // A null input string throws here.
            string[] types = combinationsInStringFormat.Split(new [] { ','});
            foreach(string t in types)
            {
                int valueToCheck = 0;
                if(int.TryParse(t, out valueToCheck))
                {
                    toReturn.Add((ActionCombinationType)valueToCheck);
                }
            }
            // Non-numeric entries are skipped and duplicates removed, so "3,2,0,3,x" yields three
            // values in order 3, 2, 0. Numbers outside the enum's named values are still cast and
            // kept.
            return toReturn.Distinct().ToList();
        }

        
        /// <summary>
        /// Creates the name of the connection string key name for the database for the driver id specified. 
        /// The passed in ConnectionStringKeyNamePatternDefault (format: 'ConnectionString.{$ProviderName}', where {$ProviderName} is the short name of the driver), can be overriden 
        /// by a key in the core configuration file: ConnectionStringKeyNamePattern (e.g. 'ConnectionString_{$ProviderName}').
        /// </summary>
        /// <param name="driverID">driver ID in the configuration file to retrieve the short name for.</param>
        /// <param name="connectionStringKeyNamePatternDefault">The default pattern to override</param>
        /// <param name="connectionStringKeyNamePattern">The pattern override</param>
        /// <returns>The connection string key name for given driverID</returns>
        public static string CreateConnectionStringKeyNameForDatabase(string driverID, string connectionStringKeyNamePatternDefault, string connectionStringKeyNamePattern)
        {
            DatabaseDriverConfiguration driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
            if(driverConfiguration == null)
            {
                // With an unknown driver the driver id itself is returned as the key name, and no
                // pattern is applied.
                return driverID;
            }

            var nameToUse = connectionStringKeyNamePatternDefault;
            // A pattern of only whitespace counts as not set, so the default pattern is used. A
            // null override throws on Trim.
            if(connectionStringKeyNamePattern.Trim().Length > 0)
            {
                nameToUse = connectionStringKeyNamePattern;
            }
            return nameToUse.Replace("{$ProviderName}", driverConfiguration.ShortName);
        }


        /// <summary>
        /// Gets all foreign key constraints targeted by model relationships. Queries the lookup table for edges which are derived from db relationships and for inheritance hierarchy // interface implementation edges and 
        /// returns a multi-value-dictionary with per FK table name all foreign key constraints residing in that table (so you can quickly find which model relationships model foreign key relationships which are originantly in a given table)
        /// </summary>
        /// <param name="relationshipsToMetaDataElements">Dictionary from the datamodel template session stored which maps normal relationship edges onto MetaData Elements, which are used to which the relationship refers: this can be a FK constraint, a UC constraint or nothing</param>
        /// <param name="inheritanceEdgesToMetaDataElements">Dictionary from the datamodel template session stored which maps inheritance edges onto MetaData elements, which are used to which the relationship refers: this can be a FK constraint or nothing</param>
        /// <returns>MVDictionary with key: fk table name and value: a list of FK constraints applying to fields in that table, which are the target of mapped model relationships</returns>
        public static MultiValueDictionary<string, DBForeignKeyConstraint> GetAllForeignKeyConstraintsTargetedByModelRelationships(Dictionary<NormalRelationshipEdge, Pair<DBForeignKeyConstraint, DBUniqueConstraint>> relationshipsToMetaDataElements, Dictionary<InheritanceEdge, DBForeignKeyConstraint> inheritanceEdgesToMetaDataElements)
        {
            var toReturn = new MultiValueDictionary<string, DBForeignKeyConstraint>();

            // Constraints are grouped by the group name of the start entity of each edge. Edges
            // without a mapped element are left out below.
            var groupedNormalRelationships = relationshipsToMetaDataElements.GroupBy(kvp => kvp.Key.StartVertex.GroupName).Select(g => g);
            var groupedInheritanceRelationships = inheritanceEdgesToMetaDataElements.GroupBy(kvp => kvp.Key.StartVertex.GroupName).Select(g => g);

            foreach(var groupedForeignKeyConstraints in groupedNormalRelationships)
            {
                // For normal relationships only the foreign key half of the pair is taken. The
                // unique constraint half is ignored.
                foreach(var foreignKeyConstraint in groupedForeignKeyConstraints.Where(kvp => kvp.Value != null).Select(kvp=>kvp.Value.Value1))
                {
                    toReturn.Add(groupedForeignKeyConstraints.Key, foreignKeyConstraint);
                }
            }
            foreach(var groupedForeignKeyConstraints in groupedInheritanceRelationships)
            {
                foreach(var foreignKeyConstraint in groupedForeignKeyConstraints.Where(kvp=>kvp.Value!=null).Select(kvp=>kvp.Value))
                {
                    toReturn.Add(groupedForeignKeyConstraints.Key, foreignKeyConstraint);
                }
            }
            return toReturn;
        }


        /// <summary>
        /// Creates the raw element definitions from the given target elements (which can be tables, views, sp's, tvf's, e.g.)
        /// </summary>
        /// <param name="targetsToMap">Targets to map</param>
        /// <param name="driverID">The driver ID.</param>
        /// <param name="elementType">Type of the element to create.</param>
        /// <param name="currentNamesInUse">The current names in use.</param>
        /// <param name="alreadyMappedTargets">The already mapped targets.</param>
        /// <param name="containingProject">The containing project.</param>
        /// <returns>list with raw element definitions</returns>
        public static List<RawElementDefinition> CreateRawElementDefinitionsFromTargets(List<IProjectElementMapTargetElement> targetsToMap, string driverID, ProjectElementType elementType, HashSet<string> currentNamesInUse, HashSet<IProjectElementMapTargetElement> alreadyMappedTargets, Project containingProject)
        {
            var toReturn = new List<RawElementDefinition>();

            var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
            bool databaseSupportsSchemaNames = false;
            if(driver != null)
            {
                // Schema names are considered supported only when the driver has both schemas and
                // catalogs. Without a driver this stays false.
                databaseSupportsSchemaNames = (driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsSchemas) && driver.RdbmsFunctionalityAspects.Contains(RdbmsFunctionalityAspect.SupportsMultipleCatalogs));
            }
            var defaultSchemaOwnerName = driver == null ? string.Empty : driver.GetDefaultSchemaName().ToLowerInvariant();

            Func<IProjectElementMapTargetElement, string> nameCreatorFunc = (t) => CreateElementName(elementType, t, containingProject.Properties);

            // The caller's set is copied, so names reserved for this batch do not leak back into
            // it.
            var localNamesInUse = new HashSet<string>(currentNamesInUse);

            // create raw elements
            bool groupNameBasedOnSchemaName = containingProject.Properties.SetGroupNameAfterSchemaName;
            foreach(var target in targetsToMap)
            {
                string groupNameToUse = string.Empty;
                // The schema name is compared case-insensitively with the driver's default schema.
                // Elements in the default schema get no group name.
                if(groupNameBasedOnSchemaName && (target.ContainingSchema != null) && (target.ContainingSchema.SchemaOwner.ToLowerInvariant() != defaultSchemaOwnerName))
                {
                    // the schema has a name and will be used as GroupName, which will be used as namespace in generated code. 
                    // it's not the default schema user name for the current dbms driver used so we will use it after CLS
                    // compliant-ing it.
                    groupNameToUse = CoreUtils.MakeCLSCompliantName(target.ContainingSchema.SchemaOwner, containingProject.Properties.MakeElementNamePascalCasing, containingProject.Properties.RemoveUnderscoresFromElementName);
                }

                string entityNameAsString = nameCreatorFunc(target);
                string entityFullName = string.Empty;
                string entityName = ApplicationUtils.CreateUniqueElementName(nameCreatorFunc, localNamesInUse, target, groupNameToUse, containingProject.Properties, true, out entityFullName);
                // Each new full name is reserved at once, so two targets in the same batch that
                // produce the same name get distinct names.
                localNamesInUse.Add(entityFullName);

                // The original caller set is passed on, not the local copy with the batch's
                // reserved names.
                toReturn.Add(new RawElementDefinition(target, groupNameToUse, entityName, databaseSupportsSchemaNames, toReturn, containingProject, 
                                                      alreadyMappedTargets.Contains(target), currentNamesInUse, entityNameAsString)
                            {
                                AddToProject = !alreadyMappedTargets.Contains(target),
                                NameCreatorFunc = nameCreatorFunc
                            });
            }
            return toReturn;
        }


        /// <summary>
        /// Creates the elements from raw definitions: empty entity definitions, raw typed view definitions, raw s.p. call definitions, raw tvf call definitions, raw value type definitions
        /// </summary>
        /// <param name="rawDefinitions">The raw definitions to convert to core elements</param>
        /// <param name="storage">The storage to store the element in, to call 'AddElement' on.</param>
        /// <param name="typeShortcutsPerType">The type shortcuts per type.</param>
        /// <param name="elementCreatorFunc">The element creator func, which is called to create the empty element shell for the approriate insertion call to the model (e.g. AddEntity in storage class)</param>
        /// <param name="populateAndMapFunc">The populate and map func, which is called to populate and map the empty element with the definitions from the raw element definition</param>
        /// <param name="designerAfterNewElementEventFunc">The designer event to fire after a new element has been added to the model. non-NULL</param>
        /// <param name="designerAfterNewElementsEventFunc">The designer event to fire after all new elements are added to the model. Non null.</param>
        /// <returns>list with all newly created and populated elements</returns>
        public static List<T> CreateElementsFromRawDefinitions<T>(List<RawElementDefinition> rawDefinitions, ICollection<T> storage, MultiValueDictionary<Type, TypeShortcut> typeShortcutsPerType, Func<string, string, T> elementCreatorFunc, Action<T, IProjectElementMapTargetElement, MultiValueDictionary<Type, TypeShortcut>> populateAndMapFunc, Action<T> designerAfterNewElementEventFunc, Action<List<T>> designerAfterNewElementsEventFunc)
            where T:GroupableModelElement
        {
            // An empty definition list returns before any callback runs, so the batch event is not
            // raised.
            if(rawDefinitions.Count <= 0)
            {
                return new List<T>();
            }

            var toReturnSet = new HashSet<T>();
            foreach(var definition in rawDefinitions)
            {
                var newElement = elementCreatorFunc(definition.GroupName, definition.ElementName);
                if(newElement == null)
                {
                    // Skipped because the element type (T) isn't matching the definition 
                    continue;
                }
                
                // freeze designer notifications.
                newElement.SuppressEvents = true;
                // The element is added to storage before it is populated, with events suppressed.
                // Designer listeners therefore see it only once it is complete, through the
                // callback after events are switched back on.
                storage.Add(newElement);
                populateAndMapFunc(newElement, definition.Target, typeShortcutsPerType);

                // The set drops duplicate elements that a creator might return more than once. The
                // order of the list built from it below is not guaranteed to follow the
                // definitions.
                toReturnSet.Add(newElement);
                newElement.SuppressEvents = false;
                designerAfterNewElementEventFunc(newElement);
            }
            List<T> toReturn = toReturnSet.ToList();
            // The batch event fires even when every definition was skipped, with an empty list.
            designerAfterNewElementsEventFunc(toReturn);
            return toReturn;
        }


        /// <summary>
        /// Gets a comparer function which compares strings according to a linguistic sorting method defined by the current culture set in the preferences.
        /// </summary>
        /// <returns>StringComparer instance</returns>
        public static StringComparer GetNameOrderingComparer()
        {
            // Invariant culture gives the same name order on every machine. Current culture
            // follows the user's locale.
            if(!CoreStateSingleton.GetInstance().CurrentPreferences.UseCurrentCultureForNameSorting)
            {
                return StringComparer.InvariantCulture;
            }
            return StringComparer.CurrentCulture;
        }


        /// <summary>
        /// Gets the copy paste data format string to use for copy/paste data. 
        /// </summary>
        /// <returns>format string</returns>
        public static string GetCopyPasteDataFormatString()
        {
            return string.Format("GalbeRa v{0} copied data", ApplicationConstants.GalbeRaVersion);
        }


        /// <summary>
        /// Gets the profile root folder to use to store persistent application settings.
        /// </summary>
        /// <returns>profile root folder</returns>
        public static string GetProfileRootFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalbeRa");
        }


        /// <summary>
        /// Gets the data folder to our own mydocuments folder. 
        /// </summary>
        /// <returns>complete filename of our own dir in MyDocuments, or string.Empty if create dir failed</returns>
        public static string GetOwnMyDocumentsLocatedDataFolder()
        {
            string filenameToInspect = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "GalbeRa"); 
            // When the folder cannot be created an empty string is returned, so callers must check
            // for it before combining paths.
            if(!Directory.Exists(filenameToInspect))
            {
                try
                {
                    Directory.CreateDirectory(filenameToInspect);
                }
                catch
                {
                    // failed.
                    filenameToInspect = string.Empty;
                }
            }
            return filenameToInspect;
        }


        /// <summary>
        /// Converts a FrameworkSettingTargetElementType value to the real .NET type it encapsulates.
        /// </summary>
        /// <param name="elementType">value to convert.</param>
        /// <returns>converted value</returns>
        public static Type ConvertFrameworkSettingTargetElementTypeToRealType(FrameworkSettingTargetElementType elementType)
        {
            Type toReturn = typeof(object);

            switch(elementType)
            {
                case FrameworkSettingTargetElementType.Entity:
                    toReturn = typeof(EntityDefinition); 
                    break;
                case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
                    toReturn = typeof(FieldMappedOntoRelatedField); 
                    break;
                case FrameworkSettingTargetElementType.NavigatorSingleValue:
                case FrameworkSettingTargetElementType.NavigatorCollection:
                    toReturn = typeof(Navigator); 
                    break;
                case FrameworkSettingTargetElementType.NormalField:
                case FrameworkSettingTargetElementType.TypedViewField:
                    toReturn = typeof(FieldElement); 
                    break;
                case FrameworkSettingTargetElementType.Project:
                    toReturn = typeof(Project); 
                    break;
                case FrameworkSettingTargetElementType.SPCall:
                    toReturn = typeof(SPCallDefinition); 
                    break;
                case FrameworkSettingTargetElementType.SPCallParameter:
                    toReturn = typeof(SPCallParameterDefinition); 
                    break;
                case FrameworkSettingTargetElementType.TypedList:
                    toReturn = typeof(TypedListDefinition); 
                    break;
                case FrameworkSettingTargetElementType.TypedListField:
                    toReturn = typeof(TypedListFieldDefinition); 
                    break;
                case FrameworkSettingTargetElementType.TypedView:
                    toReturn = typeof(TypedViewDefinition); 
                    break;
                case FrameworkSettingTargetElementType.ValueType:
                    toReturn = typeof(ValueTypeDefinition); 
                    break;
                case FrameworkSettingTargetElementType.TvfCall:
                    toReturn = typeof(TvfCallDefinition); 
                    break;
                case FrameworkSettingTargetElementType.TvfCallParameter:
                    toReturn = typeof(TvfCallParameterDefinition); 
                    break;
                case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
                case FrameworkSettingTargetElementType.DerivedElementFieldSetOfElements:
                case FrameworkSettingTargetElementType.DerivedElementFieldSingleElement:
                    toReturn = typeof(DocumentFieldDefinition);
                    break;
                case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
                    toReturn = typeof(EmbeddedDocumentDefinition);
                    break;
                case FrameworkSettingTargetElementType.RootDerivedElement:
                    toReturn = typeof(RootDocumentDefinition);
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Converts name macros in the given list to real name values
        /// </summary>
        /// <param name="stringsToConvert">The strings to convert.</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="fullName">The full name.</param>
        /// <param name="containerName">Name of the container.</param>
        /// <returns>list with converted strings</returns>
        public static IEnumerable<string> ConvertNameMacrosToRealValues(this IEnumerable<string> stringsToConvert, string groupName, string elementName, string fullName, string containerName)
        {
            ArgumentVerifier.CantBeNull(stringsToConvert, nameof(stringsToConvert));
            return stringsToConvert.Select(toConvert => ConvertNameMacrosToRealValuesForString(toConvert, groupName, elementName, fullName, containerName));
        }


        /// <summary>
        /// From a MVDictionary which contains per type a collection of facets in the form of TypeShortcut instances, a facet of a type is filtered and returned for the passed in field element.
        /// Which TypeShortcut is returned depends on the length, precision and scale values of the passed in field element. Because there can be >1 typeshortcuts
        /// for a given type, a targetting value is passed in.
        /// </summary>
        /// <param name="toFilter">The typeconversions to filter</param>
        /// <param name="maxLength">Length of the max.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>Matching typeconversion
        /// or null if no matching value typeshortcut could be found</returns>
        public static NETToDBTypeConversion FilterMatchingDbTypeConversions(IEnumerable<NETToDBTypeConversion> toFilter, int maxLength, int precision, int scale)
        {
            var toFilterSet = toFilter;

            // Length-only filtering is used when a length is given and neither precision nor scale
            // is positive. A converter matches when it has no length filter and its length
            // override equals the length, or when its length filter accepts the length.
            if((maxLength >= 0) && (precision <= 0) && (scale <= 0))
            {
                // filter on length value.
                toFilterSet = toFilterSet.Where(dtc => ((dtc.LengthFilter == null) && (dtc.LengthOverride == maxLength)) || ((dtc.LengthFilter != null) && (dtc.LengthFilter(maxLength))));
            }
            else
            {
                // Precision and scale filters are applied independently and narrow the set
                // together. An override of -1 matches any value when no filter delegate is set.
                if(precision >= 0)
                {
                    // filter on precision value.
                    toFilterSet = toFilterSet.Where(dtc => ((dtc.PrecisionFilter == null) && ((dtc.PrecisionOverride == precision) || (dtc.PrecisionOverride == -1))) || ((dtc.PrecisionFilter != null) && (dtc.PrecisionFilter(precision))));
                }
                if(scale >= 0)
                {
                    toFilterSet = toFilterSet.Where(dtc => ((dtc.ScaleFilter == null) && ((dtc.ScaleOverride == scale) || (dtc.ScaleOverride == -1) )) || ((dtc.ScaleFilter != null) && (dtc.ScaleFilter(scale))));
                }
            }

            // Materialize once so the deferred filters are not evaluated again for each count and
            // lookup.
            var toFilterList = toFilterSet.ToList();
            if(toFilterList.Count > 1)
            {
                // there should be only 1 result for a specific type. To enforce this, we'll group the results on the .NET type they target: a type should
                // have one matching type, but e.g. byte can be the result for both one with a length filter and one which is the default. We then select the
                // groups where the default match should be applied, which should be only 1 (based on the length supplied!) 
                // for each .NET type
                if(toFilterList.GroupBy(dtc => dtc.NETType).Select(g => g).Count() != 1)
                {
                    return null;
                }
                
                // there's more than one result where the length filter doesn't matter. We'll just return the first one and assume it's on purpose that there are more typeshortcuts
                // per .NET type. 
                return toFilterList.First();
            }
            else if(toFilterList.Count == 1)
            {
                return toFilterList[0];
            }
            else
            {
                // nothing found.
                return null;
            }
        }


        /// <summary>
        /// Converts field macros in the given list to real field values using the values passed in.
        /// </summary>
        /// <param name="stringsToConvert">The strings to convert.</param>
        /// <param name="navigatorName">the navigator name to use</param>
        /// <param name="isPrimaryKey">if set to true [is primary key].</param>
        /// <param name="isForeignKey">if set to true [is foreign key].</param>
        /// <param name="isOptional">if set to true [is optional].</param>
        /// <param name="isReadOnly">if set to true [is read only].</param>
        /// <param name="length">The length.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>list with converted strings</returns>
        public static IEnumerable<string> ConvertFieldMacrosToRealValues(this IEnumerable<string> stringsToConvert, string navigatorName, bool isPrimaryKey, bool isForeignKey, bool isOptional, bool isReadOnly, int length, int precision, int scale)
        {
            ArgumentVerifier.CantBeNull(stringsToConvert, nameof(stringsToConvert));
            return stringsToConvert.Select(toConvert => ConvertFieldMacrosToRealValuesForString(toConvert, navigatorName, isPrimaryKey, isForeignKey, isOptional, isReadOnly, length, precision, scale));
        }


        /// <summary>
        /// Converts field macros in the given list to empty strings. 
        /// </summary>
        /// <param name="stringsToConvert">The strings to convert.</param>
        /// <returns>list with converted strings with all macros in it replaced with empty string</returns>
        public static IEnumerable<string> ConvertFieldMacrosToEmptyStrings(IEnumerable<string> stringsToConvert)
        {
            ArgumentVerifier.CantBeNull(stringsToConvert, nameof(stringsToConvert));
            return stringsToConvert.Select(toConvert => ConvertFieldMacrosToEmptyStringsForString(toConvert));
        }


        /// <summary>
        /// Converts the field macros to real values for string.
        /// </summary>
        /// <param name="toConvert">To convert.</param>
        /// <param name="navigatorName">Name of the navigator.</param>
        /// <param name="isPrimaryKey">if set to true [is primary key].</param>
        /// <param name="isForeignKey">if set to true [is foreign key].</param>
        /// <param name="isOptional">if set to true [is optional].</param>
        /// <param name="isReadOnly">if set to true [is read only].</param>
        /// <param name="length">The length.</param>
        /// <param name="precision">The precision.</param>
        /// <param name="scale">The scale.</param>
        /// <returns>string with converted macros</returns>
        public static string ConvertFieldMacrosToRealValuesForString(string toConvert, string navigatorName, bool isPrimaryKey, bool isForeignKey, bool isOptional, bool isReadOnly, int length, int precision, int scale)
        {
            // Boolean macros become "$true" or "$false" rather than plain words, so later template
            // processing can still recognize them.
            return toConvert.Replace("$navigatorName", navigatorName)
                            .Replace("$isPrimaryKey", isPrimaryKey ? "$true" : "$false")
                            .Replace("$isForeignKey", isForeignKey ? "$true" : "$false")
                            .Replace("$isOptional", isOptional ? "$true" : "$false")
                            .Replace("$isReadOnly", isReadOnly ? "$true" : "$false")
                            .Replace("$length", length.ToString())
                            .Replace("$precision", precision.ToString())
                            .Replace("$scale", scale.ToString());
        }
        

        
        /// <summary>
        /// Converts the field macros to empty strings for string.
        /// </summary>
        /// <param name="toConvert">To convert.</param>
        /// <returns>string with all macros replaced with the empty string</returns>
        public static string ConvertFieldMacrosToEmptyStringsForString(string toConvert)
        {
            return toConvert.Replace("$navigatorName", string.Empty)
                            .Replace("$isPrimaryKey", string.Empty)
                            .Replace("$isForeignKey", string.Empty)
                            .Replace("$isOptional", string.Empty)
                            .Replace("$isReadOnly", string.Empty)
                            .Replace("$length", string.Empty)
                            .Replace("$precision", string.Empty)
                            .Replace("$scale", string.Empty);
        }


        /// <summary>
        /// Converts the name macros to real values for string.
        /// </summary>
        /// <param name="toConvert">The string with the macros</param>
        /// <param name="groupName">Name of the group.</param>
        /// <param name="elementName">Name of the element.</param>
        /// <param name="fullName">The full name.</param>
        /// <param name="containerName">Name of the container.</param>
        /// <returns>string with macro's replaced by the actual values defined for the element</returns>
        public static string ConvertNameMacrosToRealValuesForString(this string toConvert, string groupName, string elementName, string fullName, string containerName)
        {
            return toConvert.Replace("{$GroupName}", groupName)
                            .Replace("{$Name}", elementName)
                            .Replace("{$FullName}", fullName)
                            .Replace("{$ContainerName}", containerName)
                            .Replace("{$FriendlyName}", string.Join(" ", CoreUtils.FragmentizeString(elementName, true, true).Where(s => !s.Equals("_")).ToArray()));
        }


        /// <summary>
        /// Converts the type of the code generation output type to description text.
        /// </summary>
        /// <param name="outputType">Type of the output.</param>
        /// <returns>text to use in a description message to the user</returns>
        public static string ConvertCodeGenerationOutputTypeToDescriptionText(this CodeGenerationCycleOutputType outputType)
        {
            var toReturn = string.Empty;
            switch(outputType)
            {
                case CodeGenerationCycleOutputType.CreateDDLSQL:
                    toReturn = "DDL SQL Create script";
                    break;
                case CodeGenerationCycleOutputType.SourceCode:
                    toReturn = "Source-code (e.g. entity classes)";
                    break;
                case CodeGenerationCycleOutputType.UpdateDDLSQL:
                    toReturn = "DDL SQL Update script";
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Syncs the name with a generated name, if the current name isn't exactly the same as the generated name, and the old and new generated names don't equal eachother. 
        /// <remarks>If the old and new generated names are the same, there's no actual change in the underlying structure (metadata, p.e.) which requires a name change, so
        /// then the name is never changed. if the old and new generated names are different, there's an actual change. This function will determine then if
        /// the element name should be changed as well. The element name if left alone (and therefore returns false) when set to isn't part of the project (that's why we don't have
        /// a xfocus and context param: they're the same), or when the new generated name isn't different from the old one (that makes no sense then). If the sync preference is overruled, and the project property
        /// is set to another value, that is taken into account as well: the project preference overrules the program preferences.</remarks>
        /// </summary>
        /// <param name="renameFunc">function to call which does the actual renaming</param>
        /// <param name="currentElementName">Name of the current element.</param>
        /// <param name="oldGeneratedName">Name of the old generated.</param>
        /// <param name="newGeneratedName">Name of the new generated.</param>
        /// <param name="syncMappedElementNamesAfterRefresh">if set to true [sync mapped element names after refresh].</param>
        /// <param name="syncRenamedMappedElementNamesAfterRefresh">if set to true [sync renamed mapped element names after refresh].</param>
        /// <returns>true if the name was synced, false otherwise</returns>
        public static bool SyncName(Action<string> renameFunc, string currentElementName, string oldGeneratedName, string newGeneratedName, bool syncMappedElementNamesAfterRefresh, bool syncRenamedMappedElementNamesAfterRefresh)
        {
            if(!syncMappedElementNamesAfterRefresh)
            {
                return false;
            }
            
            // The checks run in this order: the sync preference, a real change in the generated
            // name, a user rename, and finally whether the name already matches. A user-renamed
            // element is synced only when the second flag allows it.
            if(oldGeneratedName == newGeneratedName)
            {
                // no sync needed, names are the same.
                return false;
            }

            if((currentElementName != oldGeneratedName) && (!syncRenamedMappedElementNamesAfterRefresh))
            {
                // user has renamed the element to a new name: the sync process should not sync elements renamed
                // by the user.
                return false;
            }

            if(currentElementName == newGeneratedName)
            {
                // name of element is already the same. no sync needed.
                return false;
            }

            // rename element
            renameFunc(newGeneratedName);
            return true;
        }


        /// <summary>
        /// Converts a RelationshipType from Data layer value space to application layer value space
        /// </summary>
        /// <param name="toConvert">value to convert.</param>
        /// <returns>converted value</returns>
        public static EntityRelationshipType ConvertDBRelationshipTypeToEntityRelationshipType(DBRelationshipType toConvert)
        {
            var toReturn = EntityRelationshipType.Undefined;
            switch(toConvert)
            {
                case DBRelationshipType.ManyToMany:
                    toReturn = EntityRelationshipType.ManyToMany; 
                    break;
                case DBRelationshipType.ManyToOne:
                    toReturn = EntityRelationshipType.ManyToOne; 
                    break;
                case DBRelationshipType.OneToOne:
                    toReturn = EntityRelationshipType.OneToOne; 
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Finds all files of the specified type from folders. Returns a list of complete paths to each file found.
        /// </summary>
        /// <remarks>Doesn't perform recursion.</remarks>
        /// <param name="foldersToTraverse">The folders to traverse, these values have to be complete paths</param>
        /// <param name="fileTypePattern">The file type pattern, can contain wildcards.</param>
        /// <returns>List with complete paths to files in the specified folders, and with the specified type</returns>
        /// <exception cref="ArgumentNullException">When <i>foldersToTraverse</i> is null</exception>
        public static List<string> GetFilesOfTypeFromFolders(IEnumerable<string> foldersToTraverse, string fileTypePattern)
        {
            var toReturn = new List<string>();

            // traverse each folder for files with specified file type/pattern. If found, add path to found files to list
            foreach(var folderToLookupFilesInto in foldersToTraverse)
            {
                // Empty and missing folder paths are skipped without error. A null entry throws on
                // Length.
                if((folderToLookupFilesInto.Length > 0) && (Directory.Exists(folderToLookupFilesInto)))
                {
                    string[] filesFoundPerFolder = Directory.GetFiles(folderToLookupFilesInto, fileTypePattern);
                    toReturn.AddRange(filesFoundPerFolder);
                }
            }
            return toReturn;
        }


        /// <summary>
        /// Converts a RelationshipType enum value into a string
        /// </summary>
        /// <param name="relationshipType">type of the relationship.</param>
        /// <returns>string</returns>
        public static string RelationshipType2String(EntityRelationshipType relationshipType)
        {
            return RelationshipType2String(relationshipType, true);
        }


        /// <summary>
        /// Converts a RelationshipType enum value into a string
        /// </summary>
        /// <param name="relationshipType">type of the relationship.</param>
        /// <param name="wrapInBrackets">if set to true [wrap in brackets].</param>
        /// <returns>string</returns>
        public static string RelationshipType2String(EntityRelationshipType relationshipType, bool wrapInBrackets)
        {
            string toReturn = "";
            switch(relationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    toReturn = "m:n";
                    break;
                case EntityRelationshipType.ManyToOne:
                    toReturn = "m:1";
                    break;
                case EntityRelationshipType.OneToMany:
                    toReturn = "1:n";
                    break;
                case EntityRelationshipType.OneToOne:
                    toReturn = "1:1";
                    break;
            }
            if(wrapInBrackets)
            {
                toReturn = "(" + toReturn + ")";
            }
            return toReturn;
        }


        /// <summary>
        /// Converts string/int pairs as they're normally found in xml to the real type of the discriminator value
        /// </summary>
        /// <param name="discriminatorValueAsString">The string with the discriminator value.</param>
        /// <param name="discriminatorValueTypeAsInt">The enum int value indicating ow to convert the string value</param>
        /// <returns>discriminator value as a real type</returns>
        public static object ConvertXmlElementsToDiscriminatorValue(string discriminatorValueAsString, int discriminatorValueTypeAsInt)
        {
            object toReturn = null;
            // The XmlConvert calls throw on text that does not fit the target type. Unknown or
            // Unrecognized type values return null.
            switch((DiscriminatorValueType)discriminatorValueTypeAsInt)
            {
                case DiscriminatorValueType.Byte:
                    toReturn = XmlConvert.ToByte(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.Decimal:
                    toReturn = XmlConvert.ToDecimal(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.Guid:
                    toReturn = XmlConvert.ToGuid(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.Int16:
                    toReturn = XmlConvert.ToInt16(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.Int32:
                    toReturn = XmlConvert.ToInt32(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.Int64:
                    toReturn = XmlConvert.ToInt64(discriminatorValueAsString);
                    break;
                case DiscriminatorValueType.String:
                    toReturn = discriminatorValueAsString;
                    break;
            }

            return toReturn;
        }


        /// <summary>
        /// Converts a discriminator value into the xml elements which are contained in the section. It returns the string representation of the value. Also
        /// the type of the value is filled into an out parameter
        /// </summary>
        /// <param name="discriminatorValue">The discriminator value.</param>
        /// <param name="discriminatorValueTypeAsString">[out] The string with the type the value is, as a member of the DiscriminatorValueType enum</param>
        /// <returns>discriminator value in a string format, ready to be written out to XML</returns>
        public static string ConvertDiscriminatorValueToXmlElements(object discriminatorValue, out string discriminatorValueTypeAsString)
        {
            string discriminatorValueAsString = string.Empty;
            DiscriminatorValueType discriminatorValueType = DiscriminatorValueType.Unknown;
            if(discriminatorValue != null)
            {
                switch(Type.GetTypeCode(discriminatorValue.GetType()))
                {
                    case TypeCode.Int64:
                        discriminatorValueType = DiscriminatorValueType.Int64;
                        discriminatorValueAsString = XmlConvert.ToString(Convert.ToInt64(discriminatorValue));
                        break;
                    case TypeCode.Int32:
                        discriminatorValueType = DiscriminatorValueType.Int32;
                        discriminatorValueAsString = XmlConvert.ToString(Convert.ToInt32(discriminatorValue));
                        break;
                    case TypeCode.Int16:
                        discriminatorValueType = DiscriminatorValueType.Int16;
                        discriminatorValueAsString = XmlConvert.ToString(Convert.ToInt16(discriminatorValue));
                        break;
                    case TypeCode.Byte:
                        discriminatorValueType = DiscriminatorValueType.Byte;
                        discriminatorValueAsString = XmlConvert.ToString(Convert.ToByte(discriminatorValue));
                        break;
                    case TypeCode.String:
                        discriminatorValueType = DiscriminatorValueType.String;
                        discriminatorValueAsString = (string)discriminatorValue;
                        break;			
                    case TypeCode.Decimal:
                        discriminatorValueType = DiscriminatorValueType.Decimal;
                        discriminatorValueAsString = XmlConvert.ToString(Convert.ToDecimal(discriminatorValue));
                        break;			
                    case TypeCode.Object:
                        // Guid has no TypeCode of its own, so it is recognized by exact type under
                        // TypeCode.Object. Any other object type stays Unknown.
                        if(discriminatorValue.GetType()==typeof(Guid))
                        {
                            discriminatorValueType = DiscriminatorValueType.Guid;
                            discriminatorValueAsString = XmlConvert.ToString((Guid)discriminatorValue);
                        }
                        break;
                }
            }

            // An unsupported value type, or a null value, leaves the type as Unknown with an empty
            // value string. The caller still receives the Unknown enum value written as an integer
            // string.
            discriminatorValueTypeAsString = XmlConvert.ToString((int)discriminatorValueType);
            return discriminatorValueAsString;
        }


        /// <summary>
        /// Determines the real value of a tristate bool, which might have the Default value set. Determines which value to return based on the preferences value passed in.
        /// When the preferences value is false, and projectpropertiesvalue is Default -> false otherwise -> true. When the preferences value is true -> inverse of above.
        /// </summary>
        /// <param name="preferencesValue">The value in the preferences to use as base</param>
        /// <param name="projectPropertiesValue">The value to use which might have the Default setting in it.</param>
        /// <returns>true or false value as bool and not tristatebool</returns>
        public static bool DetermineRealValue(bool preferencesValue, TriStateBool projectPropertiesValue)
        {
            var toReturn = preferencesValue;

            // Default defers to the preferences value. True and False from the project always
            // override it.
            switch(projectPropertiesValue)
            {
                case TriStateBool.Default:
                    toReturn = preferencesValue;
                    break;
                case TriStateBool.False:
                    toReturn = false;
                    break;
                case TriStateBool.True:
                    toReturn = true;
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Gets the opposite relationship type of the one passed in. 
        /// </summary>
        /// <param name="toConvert">To convert.</param>
        /// <returns>converted value of OneToMany when toconvert is ManyToOne, ManyToOne when toconvert is OneToMany, the Value of toConvert otherwise</returns>
        public static EntityRelationshipType GetOppositeRelationshipType(EntityRelationshipType toConvert)
        {
            // Only 1:n and m:1 swap. 1:1, m:n and undefined return unchanged.
            EntityRelationshipType returnValue = toConvert;
            switch(toConvert)
            {
                case EntityRelationshipType.OneToMany:
                    returnValue = EntityRelationshipType.ManyToOne;
                    break;
                case EntityRelationshipType.ManyToOne:
                    returnValue = EntityRelationshipType.OneToMany;
                    break;
            }
            return returnValue;
        }


        /// <summary>
        /// Using the project properties passed in, creates the for Fk name of a forf element
        /// </summary>
        /// <param name="relatedField">The related field to name.</param>
        /// <param name="properties">The properties.</param>
        /// <returns>forf name as string</returns>
        public static string CreateForfName(RelatedFieldElement relatedField, ProjectProperties properties)
        {
            StringBuilder fieldName = new StringBuilder(256);
            // An empty project pattern falls back to the related field name alone.
            fieldName.Append(properties.FieldMappedOntoRelatedFieldPattern);
            
            // check on empty pattern, use fixed pattern then.
            if(fieldName.Length <= 0)
            {
                fieldName.Append("{$RelatedFieldName}");
            }
            fieldName.Replace("{$RelatedEntityName}", relatedField.Field.ContainingElement.FullName);
            fieldName.Replace("{$RelatedFieldName}", relatedField.Field.Name);
            return fieldName.ToString();
        }

        
        /// <summary>
        /// Using the project properties passed in, creates the for Fk field name of a Fk field which will be created for an PKField in a related entity
        /// </summary>
        /// <param name="pkField">The pk field to make a fk field for.</param>
        /// <param name="navigatorUsed">The navigator name which is used for this field (which is also used for mapping)</param>
        /// <param name="properties">The properties.</param>
        /// <returns>name as string</returns>
        public static string CreateForeignKeyFieldName(IIdentifyingField pkField, string navigatorUsed, ProjectProperties properties)
        {
            if(pkField == null)
            {
                return "ILLEGAL";
            }
            
            StringBuilder fieldName = new StringBuilder(256);
            // A null properties object is allowed here and leads to the default pattern
            // "{$NavigatorName}{$RelatedFieldName}", e.g. navigator "Customer" and field "Id" give
            // "CustomerId".
            if(properties != null)
            {
                fieldName.Append(properties.ForeignKeyFieldPattern);
            }
            
            // check on empty pattern, use fixed pattern then.
            if(fieldName.Length <= 0)
            {
                fieldName.Append("{$NavigatorName}{$RelatedFieldName}");
            }
            fieldName.Replace("{$NavigatorName}", navigatorUsed);
            fieldName.Replace("{$RelatedFieldName}", pkField.Name);
            fieldName.Replace("{$RelatedEntityName}", pkField.ContainingElement.Name);
            return fieldName.ToString();
        }


        /// <summary>
        /// Creates the name of a fk constraint based on the passed in properties for the per property retrieved pattern
        /// </summary>
        /// <param name="fkConstraint">the constraint to create a name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the passed in constraint</returns>
        public static string CreateFkConstraintName(DBForeignKeyConstraint fkConstraint, ProjectProperties properties, string driverID)
        {
            if((fkConstraint == null) || (fkConstraint.AppliesToTable == null) || (fkConstraint.PKSide == null))
            {
                return "ILLEGAL";
            }

            // The foreign key fields are ordered by ordinal position, so the expanded name does
            // not depend on the collection's order.
            string[] fieldNames = fkConstraint.ForeignKeyFields.OrderBy(f => f.OrdinalPosition).Select(f => f.FieldName).ToArray();
            
            var foreignKeyConstraintPattern = properties.ForeignKeyConstraintPattern;
            if(string.IsNullOrEmpty(foreignKeyConstraintPattern))
            {
                foreignKeyConstraintPattern = "FK_{$Guid}";
            }
            return CreateConstraintName(fkConstraint.AppliesToTable, fkConstraint.PKSide, properties, fieldNames, driverID, foreignKeyConstraintPattern);
        }
        

        /// <summary>
        /// Creates the name of a fk constraint based on the passed in properties for the per property retrieved pattern. The input is a list of 
        /// Pairs where Value1 of the pairs is the fk field and Value2 is the pk field.
        /// </summary>
        /// <param name="fieldPairs">List with fk/pk field pairs to use for the constraint.</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the fk constraint based on the fields passed in</returns>
        public static string CreateFkConstraintName(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs, ProjectProperties properties, string driverID)
        {
            if((fieldPairs == null) || (fieldPairs.Count <= 0))
            {
                return "ILLEGAL";
            }

            string[] fkFields = fieldPairs.OrderBy(fp => fp.Value1.OrdinalPosition).Select(fp => fp.Value1.FieldName).ToArray();
            
            var foreignKeyConstraintPattern = properties.ForeignKeyConstraintPattern;
            if(string.IsNullOrEmpty(foreignKeyConstraintPattern))
            {
                foreignKeyConstraintPattern = "FK_{$Guid}";
            }
            // The first pair alone decides the tables, so all pairs are expected to share the same
            // fk and pk tables.
            return CreateConstraintName(fieldPairs[0].Value1.Parent, fieldPairs[0].Value2.Parent, properties, fkFields, driverID, foreignKeyConstraintPattern);
        }


        /// <summary>
        /// Creates the name of a PK constraint based on the passed in properties for the per property retrieved pattern
        /// </summary>
        /// <param name="sourceTable">the table to derive a name for the constraint for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the passed in constraint</returns>
        public static string CreatePkConstraintName(DBTable sourceTable, ProjectProperties properties, string driverID)
        {
            if(sourceTable == null)
            {
                return "ILLEGAL";
            }

            var primaryKeyConstraintPattern = properties.PrimaryKeyConstraintPattern;
            if(string.IsNullOrEmpty(primaryKeyConstraintPattern))
            {
                primaryKeyConstraintPattern = "PK_{$Guid}";
            }

            string[] pkFieldNames = sourceTable.PrimaryKeyFields.OrderBy(f => f.OrdinalPosition).Select(f => f.FieldName).ToArray();
            // A primary key constraint has no second table, so null is passed for it.
            return CreateConstraintName(sourceTable, null, properties, pkFieldNames, driverID, primaryKeyConstraintPattern);
        }


        /// <summary>
        /// Create the name of a Unique kconstraint based on the passed in properties for the per property retrieved pattern.
        /// Uses the fields in the uc constraint and the table holding it to create name of the uc constraint
        /// </summary>
        /// <param name="uc">The Uc constraint</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the passed in constraint</returns>
        public static string CreateUniqueConstraintName(DBUniqueConstraint uc, ProjectProperties properties, string driverID)
        {
            // A unique constraint without fields gets "ILLEGAL" rather than a name.
            if((uc == null) || (uc.Fields.Count <= 0))
            {
                return "ILLEGAL";
            }
            
            return CreateUniqueConstraintName(uc.AppliesToTable, uc.Fields.OrderBy(f => f.OrdinalPosition).Select(f => f.FieldName).ToArray(), properties, driverID);
        }
        

        /// <summary>
        /// Create the name of a Unique kconstraint based on the passed in properties for the per property retrieved pattern.
        /// </summary>
        /// <param name="sourceTable">the table to create the unique constraint name for</param>
        /// <param name="fields">the target fields of the unique constraint</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the passed in constraint</returns>
        public static string CreateUniqueConstraintName(IProjectElementMapTargetElement sourceTable, IEnumerable<IProjectElementFieldMapTargetElement> fields, ProjectProperties properties, string driverID)
        {
            if(fields == null)
            {
                return "ILLEGAL";
            }
            
            return CreateUniqueConstraintName(sourceTable, fields.OrderBy(f => f.OrdinalPosition).Select(f => f.FieldName).ToArray(), properties, driverID);
        }


        /// <summary>
        /// Create the name of a Unique kconstraint based on the passed in properties for the per property retrieved pattern.
        /// </summary>
        /// <param name="sourceTable">the table to create the unique constraint name for</param>
        /// <param name="fieldNames">The fields the uc constraints applies to</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverID">id of the driver to create the name for</param>
        /// <returns>name for the passed in constraint</returns>
        public static string CreateUniqueConstraintName(IProjectElementMapTargetElement sourceTable, string[] fieldNames, ProjectProperties properties, string driverID)
        {
            if(sourceTable == null)
            {
                return "ILLEGAL";
            }
            var uniqueConstraintPattern = properties.UniqueConstraintPattern;
            if(string.IsNullOrEmpty(uniqueConstraintPattern))
            {
                uniqueConstraintPattern = "UC_{$Guid}";
            }
            return CreateConstraintName(sourceTable, null, properties, fieldNames, driverID, uniqueConstraintPattern);
        }


        /// <summary>
        /// Creates the name for a constraint based on the additionalTable passed in. If additionalTable isn't supplied, it's ignored, and a name is generated without the
        /// additionalTable element.
        /// </summary>
        /// <param name="mainTable">The main table to generate the name for.</param>
        /// <param name="additionalTable">The additional table to generate the name with, might be null</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="fieldNames">The field names to apply as macro to the pattern, in order of creation in the name produced</param>
        /// <param name="driverID">The driver ID.</param>
        /// <param name="patternToUse">pattern to use for the constraint</param>
        /// <returns>generated name</returns>
        public static string CreateConstraintName(IProjectElementMapTargetElement mainTable, IProjectElementMapTargetElement additionalTable, ProjectProperties properties, string[] fieldNames, string driverID, string patternToUse)
        {
            DatabaseDriverConfiguration driverConfiguration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
            // Both a main table and a known driver configuration are required. Without the
            // configuration there is no case sensitivity or length limit, and "ILLEGAL" is
            // returned.
            if((mainTable==null) || (driverConfiguration == null))
            {
                return "ILLEGAL";
            }
            StringBuilder constraintName = new StringBuilder(patternToUse, 256);
            // The "N" format yields 32 hex digits with no dashes. Substring(5) keeps the last 27,
            // so "FK_{$Guid}" gives a 30-character name before casing and clamping. The value
            // differs on every call, so names from Guid patterns are never stable across calls.
            constraintName.Replace("{$Guid}", Guid.NewGuid().ToString("N").Substring(5));
            if(additionalTable != null)
            {
                constraintName.Replace("{$PkTableName}", additionalTable.Name);
            }
            // Dots in a qualified table name become underscores so the name stays one identifier,
            // e.g. "dbo.Order" becomes "dbo_Order". The pk table name above is inserted without
            // this replacement.
            constraintName.Replace("{$TableName}", mainTable.Name.Replace('.', '_'));
            // Field names are joined with no separator, in the order given. Callers sort them by
            // ordinal position first, so ["OrderId","LineNo"] gives "OrderIdLineNo".
            constraintName.Replace("{$FieldNames}", string.Join("", fieldNames));

            // Casing, underscore insertion and length clamping are applied last, to the fully
            // expanded name. A clamp can therefore cut off part of the Guid or field names.
            return CreateMetaDataElementName(constraintName.ToString(), properties, driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
        }


        /// <summary>
        /// Creates a sequence name for a field
        /// </summary>
        /// <param name="sequencedField">The sequenced field in the relational model</param>
        /// <param name="properties">The project properties to use</param>
        /// <param name="caseSensitiveDatabase">if set to true the database the generated name(s) are for is case sensitive for its element names</param>
        /// <param name="nameLengthLimit">name length limit of the database the names are generated for</param>
        /// <returns>name for the matching sequence</returns>
        public static string CreateSequenceMatchingName(IProjectElementFieldMapTargetElement sequencedField, ProjectProperties properties, bool caseSensitiveDatabase, int nameLengthLimit)
        {
            if(sequencedField == null)
            {
                return "ILLEGAL";
            }
            StringBuilder fieldName = new StringBuilder(256);
            if(properties != null)
            {
                fieldName.Append(properties.SequenceNameMatchingPattern);
            }
            
            // check on empty pattern, use fixed pattern then.
            if(fieldName.Length <= 0)
            {
                fieldName.Append("SEQ_{$TableName}");
            }
            // The table name goes in as is, with no dot replacement, unlike constraint names.
            fieldName.Replace("{$TableName}", sequencedField.Parent.Name);
            fieldName.Replace("{$FieldName}", sequencedField.FieldName);
            return CreateMetaDataElementName(fieldName.ToString(), properties, caseSensitiveDatabase, nameLengthLimit);
        }
        

        /// <summary>
        /// Creates a sequence name for a field
        /// </summary>
        /// <param name="sequencedField">The sequence field to create the name for</param>
        /// <param name="properties">The project properties to use</param>
        /// <param name="caseSensitiveDatabase">if set to true the database the generated name(s) are for is case sensitive for its element names</param>
        /// <param name="nameLengthLimit">name length limit of the database the names are generated for</param>
        /// <returns>name for the matching sequence</returns>
        public static string CreateSequenceName(FieldElement sequencedField, ProjectProperties properties, bool caseSensitiveDatabase, int nameLengthLimit)
        {
            if(sequencedField == null || sequencedField.ContainingElement == null)
            {
                return "ILLEGAL";
            }
            StringBuilder fieldName = new StringBuilder(256);
            if(properties != null)
            {
                fieldName.Append(properties.SequencePattern);
            }
            
            // check on empty pattern, use fixed pattern then.
            if(fieldName.Length <= 0)
            {
                fieldName.Append("SEQ_{$EntityName}");
            }
            // The entity name is used without its group, so equal entity names in different groups
            // yield the same sequence name.
            fieldName.Replace("{$EntityName}", sequencedField.ContainingElement.Name);
            fieldName.Replace("{$FieldName}", sequencedField.Name);
            return CreateMetaDataElementName(fieldName.ToString(), properties, caseSensitiveDatabase, nameLengthLimit);
        }


        /// <summary>
        /// Clamps a metadata name to the database's name length limit
        /// </summary>
        /// <param name="driverId">The id of the database driver to apply the name length limit</param>
        /// <param name="toClamp">The string to clamp to the db name length limit</param>
        /// <returns>string clamped in name length if driver is passed in.</returns>
        public static string ClampMetaDataNameToNameLengthLimit(string driverId, string toClamp)
        {
            var toReturn = toClamp;
            var configuration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverId);
            // The name is left as is when it is null or empty, when the driver is unknown, or when
            // the limit is 0 or less.
            if(!string.IsNullOrEmpty(toClamp) && (configuration != null) && (configuration.NameLengthLimit > 0) && (toClamp.Length > configuration.NameLengthLimit))
            {
                toReturn = toClamp.Substring(0, configuration.NameLengthLimit);
            }
            return toReturn;
        }


        /// <summary>
        /// Create the name of an entity based on the passed in  target using the pattern retrieved from the ProjectProperties object passed in
        /// </summary>
        /// <param name="target">the target to create the entity name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <returns>entity name for the target passed in</returns>
        public static string CreateEntityName(IProjectElementMapTargetElement target, ProjectProperties properties)
        {
            return CreateElementName(target, properties, properties.EntityNameStripPattern);
        }


        /// <summary>
        /// Creates the name of a field to use in the code generation process based on the target passed in and the property strip pattern passed in which should be in regex format. 
        /// This method is for mapping targets (so we know we have a table, view or resultset), and is a basic wrapper around the CoreUtils.StripName() and CoreUtils.CLSCompliantName() methods
        /// </summary>
        /// <param name="target">the target to create a name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="stripPattern">the pattern to use to strip parts off</param>
        /// <returns>a name for the element to use in the code generation process</returns>
        public static string CreateFieldName(IProjectElementFieldMapTargetElement target, ProjectProperties properties, string stripPattern)
        {
            // The field name is stripped first, then made CLS compliant, with project
            // abbreviations and casing options applied.
            return CoreUtils.MakeCLSCompliantName(CoreUtils.StripName(target.FieldName, stripPattern), properties.Abbreviations, true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
        }


        /// <summary>
        /// Takes the name provided by 'nameCreatorFunc' and verifies it with names provided via the already existing elements contained in the projectElementCache object. If the name is within conflict with one of the 
        /// already existing elements, 'groupNameToUse' and/or digits are used to make sure that the name is unique. The produced unique element name is new provided via the param list, which is unaltered.
        /// </summary>
        /// <param name="nameCreatorFunc">function to create a name for the supplied target</param>
        /// <param name="allNamesInUse">The already existing names.</param>
        /// <param name="target">The target to create the element name for.</param>
        /// <param name="groupNameToUse">group name to use. Is appended at the front in the case that groupnames have their own namespace (GroupUsageType.AsSeparateProjects).</param>
        /// <param name="properties">properties to use for creating/checking the names</param>
        /// <param name="lowerCaseFullName">If true, the full name which is passed back via out is constructed with all lower-cased parts, otherwise the name is constructed the same as the element name</param>
        /// <param name="fullName">[out] The full name - lower-cased - of the element, which is groupname + elementname lowercased</param>
        /// <returns>unique element name without the group name</returns>
        public static string CreateUniqueElementName(Func<IProjectElementMapTargetElement, string> nameCreatorFunc, HashSet<string> allNamesInUse, IProjectElementMapTargetElement target, string groupNameToUse, ProjectProperties properties, bool lowerCaseFullName, out string fullName)
        {
            string toReturn = nameCreatorFunc(target);
            string groupNamePart = string.Empty;
            if(properties.GroupUsage == GroupUsageType.AsSeparateProjects)
            {
                // The group prefix only takes part in uniqueness when groups are separate
                // projects. Otherwise equal names in different groups collide.
                if(!string.IsNullOrEmpty(groupNameToUse))
                {
                    groupNamePart = groupNameToUse.ToLowerInvariant() + ".";
                }
            }

            var prefixPatternApplyMode = properties.ElementNamePrefixPatternIsAppliedWhen;
            var prefixToUse = ApplicationUtils.ConvertElementNamePrefixMatrixToRealValues(target, properties.ElementNamePrefixPattern);
            var prefixApplied = false;

            // In Always mode the prefix goes on before any uniqueness check. The
            // OnlyForDuplicateNames branch in the loop then never adds it a second time.
            if(prefixPatternApplyMode == WhenToApplyElementNamePrefixPattern.Always)
            {
                toReturn = prefixToUse + toReturn;
                prefixApplied = true;
            }

            // always lower-case as the DB might and might not be case sensitive, so we have to take that into account. 
            string toReturnLowerCased = toReturn.ToLowerInvariant();

            if(allNamesInUse != null)
            {
                // see if the names are not in use yet, if so, we can revert back to the default name produced with the pattern, which doesn't feature a counter.
                int counter = 0;
                bool stopChecking = false;
                while(!stopChecking)
                {
                    // Each probe looks up group prefix + lower-cased name + padded counter in the
                    // set. Lookups are lower-cased because the database may or may not be case
                    // sensitive. For a duplicate, the prefix (OnlyForDuplicateNames mode) is tried
                    // first, exactly once, and only later conflicts raise the counter. So with
                    // prefix "Sales" and "customer" taken, the first retry is "salescustomer"
                    // before any counter is added.
                    stopChecking = !(allNamesInUse.Contains(groupNamePart+toReturnLowerCased + SD.GalbeRa.Core.ExtensionMethods.PaddingCounterToString(counter)));
                    if(!stopChecking)
                    {
                        // name is in conflict. Apply name prefix if it's an option now
                        if((prefixPatternApplyMode == WhenToApplyElementNamePrefixPattern.OnlyForDuplicateNames) && (!prefixApplied))
                        {
                            toReturn = prefixToUse + toReturn;
                            toReturnLowerCased = toReturn.ToLowerInvariant();
                            prefixApplied = true;
                        }
                        else
                        {
                            counter++;
                        }
                    }
                }
                // The counter that ended the loop is appended to the cased name and to the
                // lower-cased copy used in the full name below.
                toReturn = toReturn + SD.GalbeRa.Core.ExtensionMethods.PaddingCounterToString(counter);
                toReturnLowerCased = toReturnLowerCased + SD.GalbeRa.Core.ExtensionMethods.PaddingCounterToString(counter);
            }

            // create full name, which is made of 'GroupName'+'.'+'Elementname'
            fullName = groupNamePart + (lowerCaseFullName ? toReturnLowerCased : toReturn);
            return toReturn;
        }


        /// <summary>
        /// Converts the element name prefix pattern matrix to real values, ready for name generation.
        /// </summary>
        /// <param name="target">The target element.</param>
        /// <param name="elementNamePrefixPattern">The pattern with the matrix values</param>
        /// <returns>a string in which the macro's are replaced with actual values.</returns>
        public static string ConvertElementNamePrefixMatrixToRealValues(IProjectElementMapTargetElement target, string elementNamePrefixPattern)
        {
            if(target == null)
            {
                // A null target yields no prefix at all, not the pattern text.
                return string.Empty;
            }
            
            // replace $SchemaName and $CatalogName.
            string schemaName = target.ContainingSchema?.SchemaOwner ?? string.Empty;
            // Without a containing schema both macros become empty, so a "{$SchemaName}_" prefix
            // reduces to "_".
            string catalogName = target.ContainingSchema?.ParentCatalog.CatalogName ?? string.Empty;

            return elementNamePrefixPattern.Replace("{$SchemaName}", schemaName)
                                                   .Replace("{$CatalogName}", catalogName);
        }


        /// <summary>
        /// Create the name of a typed view based on the passed in target using the pattern retrieved from the ProjectProperties object passed in. 
        /// <remarks>For typed views we need the surrounding procedure or Tvf in the name as well as the resultset name if the procedure or Tvf contains more
        /// than 1 resultset. This method takes care of that.</remarks>
        /// </summary>
        /// <param name="target">the target to create the typed view name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <returns>typed view name for the target passed in</returns>
        public static string CreateTypedViewName(IProjectElementMapTargetElement target, ProjectProperties properties)
        {
            if(target == null)
            {
                return "ILLEGAL";
            }

            string procNameStripPattern = string.Empty;
            switch(target.ElementType)
            {
                case ProjectElementMapTargetElementType.TableValuedFunction:
                    procNameStripPattern = properties.TableValuedFunctionNameStripPattern;
                    break;
                case ProjectElementMapTargetElementType.StoredProcedure:
                    procNameStripPattern = properties.StoredProcNameStripPattern;
                    break;
                default:
                    return CreateElementName(target, properties, properties.TypedViewNameStripPattern);
            }
            var nameCreator = new StringBuilder(256);
            if(properties != null)
            {
                nameCreator.Append(properties.TypedViewMappedOnResultsetPattern);
            }
            
            // check on empty pattern, use fixed pattern then.
            if(nameCreator.Length <= 0)
            {
                nameCreator.Append("{$ProcFunctionName}{$ResultsetName}Result");
            }

            // Only stored procedure and table-valued function targets get here. All other target
            // types returned through the default branch above.
            DBStoredProcedureResultset resultsetTarget = (target as DBStoredProcedureResultset);
            // The procedure's own strip pattern is applied to the procedure part only. The typed
            // view strip pattern is not used on this path.
            nameCreator.Replace("{$ProcFunctionName}", CoreUtils.StripName(resultsetTarget.OwningStoredProcedure.Name, procNameStripPattern));
            // The resultset name is included only when the procedure has a number of resultsets
            // other than one. A single-resultset procedure "GetOrders" gives "GetOrdersResult"
            // with the default pattern.
            nameCreator.Replace("{$ResultsetName}", (resultsetTarget.OwningStoredProcedure.NumberOfResultsets != 1) ? resultsetTarget.Name : string.Empty);
            // The assembled name still goes through CLS compliancy and optional singularization
            // like any other element name.
            return CreateElementName(nameCreator.ToString(), properties);
        }


        /// <summary>
        /// Create the name of an Sp call based on the passed in target using the pattern retrieved from the ProjectProperties object passed in
        /// </summary>
        /// <param name="target">the target to create the sp call element name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <returns>sp call name for the target passed in</returns>
        public static string CreateSPCallName(IProjectElementMapTargetElement target, ProjectProperties properties)
        {
            if(target == null)
            {
                return "ILLEGAL";
            }
            
            return CoreUtils.MakeCLSCompliantName(CoreUtils.StripName(target.Name, properties.StoredProcNameStripPattern), properties.Abbreviations, true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
        }


        /// <summary>
        /// Create the name of a Tvf call based on the passed in target using the pattern retrieved from the ProjectProperties object passed in
        /// </summary>
        /// <param name="target">the target to create the sp call element name for</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <returns>Tvf call name for the target passed in</returns>
        public static string CreateTvfCallName(IProjectElementMapTargetElement target, ProjectProperties properties)
        {
            if(target == null)
            {
                return "ILLEGAL";
            }
            return CoreUtils.MakeCLSCompliantName(CoreUtils.StripName(target.Name, properties.TableValuedFunctionNameStripPattern), properties.Abbreviations, true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
        }


        /// <summary>
        /// Creates the element name for the given target and its type using the properties object. The result is that based on the type of the element, the 
        /// correct entity name, typedview name, s.p. call name 
        /// or tvf call name are returned, using the following Create method: CreateEntityName(), CreateTypedViewName(), CreateSPCallName() and 
        /// CreateTvfCallName() 
        /// </summary>
        /// <param name="elementType">Type of the element to create a name for</param>
        /// <param name="target">The target to create an element name for</param>
        /// <param name="properties">the properties object to use</param>
        /// <returns>Element name created based on the properties, stripping patterns etc. If the element type is not an entity, typed view, sp call or tvf call, the target name is used without a strip pattern</returns>
        public static string CreateElementName(ProjectElementType elementType, IProjectElementMapTargetElement target, ProjectProperties properties)
        {
            string elementName = string.Empty;
            // create named based on the target's type. 
            switch(elementType)
            {
                case ProjectElementType.Entity:		// entity
                    elementName = CreateEntityName(target, properties);
                    break;
                case ProjectElementType.TypedView:	// TypedView
                    elementName = CreateTypedViewName(target, properties);
                    break;
                case ProjectElementType.SPCall: // sp call
                    elementName = CreateSPCallName(target, properties);
                    break;
                case ProjectElementType.TvfCall:	// tvf call
                    elementName = CreateTvfCallName(target, properties);
                    break;
                default:	// other 
                    elementName = CreateElementName(target, properties, string.Empty);
                    break;
            }
            return elementName;
        }


        /// <summary>
        /// Creates the element name for the given target and uses the nameStripPattern passed to see which parts of the element name created should be stripped. It does some checks on the passed in element
        /// and/or the properties object passed in. For entities, use CreateEntityName, for typedviews, use CreateTypedViewName instead of this method. This method is for a generic element name: 
        /// field names for example or typedview fields, sp/tvf call elements or typedlist fields. 
        /// </summary>
        /// <param name="target">The target to create the element name for</param>
        /// <param name="properties">the properties object to use</param>
        /// <param name="nameStripPattern">The pattern which defines parts to strip from the name</param>
        /// <returns>Element name created based on the properties, using a strip pattern</returns>
        public static string CreateElementName(IProjectElementMapTargetElement target, ProjectProperties properties, string nameStripPattern)
        {
            if(target == null)
            {
                return "ILLEGAL";
            }
            
            // A null target gives "ILLEGAL" instead of a name. Callers that make names unique
            // treat it like any other name.
            return CreateElementName(CoreUtils.StripName(target.Name, nameStripPattern), properties);
        }


        /// <summary>
        /// Creates the element name for the given target name string and uses the current properties. The name is CLS compliantied and stripped of any patterns passed in. 
        /// For entities, use CreateEntityName, for typedviews, use CreateTypedViewName instead of this method. This method is for a generic element name: 
        /// field names for example or typedview fields, sp/tvf call elements or typedlist fields. 
        /// </summary>
        /// <param name="targetName">The target name to create the element name for. Should have had its stripping patterns applied beforehand if applicable.</param>
        /// <param name="properties">the properties object to use</param>
        /// <returns>Element name created based on the properties, using a strip pattern</returns>
        public static string CreateElementName(string targetName, ProjectProperties properties)
        {
            var toReturn = CoreUtils.MakeCLSCompliantName(targetName, properties.Abbreviations, true, properties.MakeElementNamePascalCasing, properties.RemoveUnderscoresFromElementName);
            // Singularization goes through the designer event, so its result depends on the
            // handler attached there.
            return properties.SingularizeElementNames ? DesignerEventController.OnNamePluralToSingularConversion(toReturn) : toReturn;
        }


        /// <summary>
        /// Takes the given name passed in as a projectElementName and case sensitivity of the db and applies a CLSCompliantName on
        /// the name. If casesensitivedatabase is false, it's converted to uppercase letters only. If true, the name is checked so the
        /// name is clscompliant and converted to all uppercase if it's 1 word or all lowercase if it's more than one word.
        /// This method also checks whether the ElementName contains an Underscore before word breaks without preceeding underscores. If so,
        /// and the preferences and/or project properties say an underscore is to be inserted, this is done.
        /// </summary>
        /// <param name="projectElementName">Name of the project element to convert to the meta data element name</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="driverId">The driver id to look up the metadata definition for</param>
        /// <returns>metaDataElement</returns>
        public static string CreateMetaDataElementName(string projectElementName, ProjectProperties properties, string driverId)
        {
            var toReturn = projectElementName;
            var configuration = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverId);
            if(configuration != null)
            {
                toReturn = CreateMetaDataElementName(projectElementName, properties, configuration.CaseSensitiveElementNames, configuration.NameLengthLimit);
            }
            return toReturn;
        }


        /// <summary>
        /// Takes the given name passed in as a projectElementName and case sensitivity of the db and applies a CLSCompliantName on
        /// the name. If casesensitivedatabase is false, it's converted to uppercase letters only. If true, the name is checked so the
        /// name is clscompliant and converted to all uppercase if it's 1 word or all lowercase if it's more than one word.
        /// This method also checks whether the ElementName contains an Underscore before word breaks without preceeding underscores. If so,
        /// and the preferences and/or project properties say an underscore is to be inserted, this is done.
        /// </summary>
        /// <param name="projectElementName">Name of the project element to convert to the meta data element name</param>
        /// <param name="properties">properties to use for creating the name</param>
        /// <param name="caseSensitiveDatabase">if set to true the database the generated name(s) are for is case sensitive for its element names</param>
        /// <param name="nameLengthLimit">name length limit of the database the names are generated for</param>
        /// <returns>metaDataElement</returns>
        public static string CreateMetaDataElementName(string projectElementName, ProjectProperties properties, bool caseSensitiveDatabase, int nameLengthLimit)
        {
            // The underscore step runs only when the flag matching the database's case sensitivity
            // is set. The other flag is ignored.
            var toReturn = projectElementName;
            // add any underscores 
            if((properties.InsertUnderscoreAtWordBreakCaseSensitiveDBs && caseSensitiveDatabase)
                ||(properties.InsertUnderscoreAtWordBreakCaseInsensitiveDBs && !caseSensitiveDatabase))
            {
                // do underscore checking, fragment the name.
                List<string> words = CoreUtils.FragmentizeString(projectElementName);
                StringBuilder resultingMetaDataElementName = new StringBuilder();
                bool wordAppendedBefore = false;
                foreach(string word in words)
                {
                    bool wordAppendedBeforeOldValue = wordAppendedBefore;
                    // A fragment counts as a word unless it is the underscore fragment itself. An
                    // underscore is inserted only between two consecutive real words. So
                    // "OrderLine" fragments to "Order","Line" and becomes "Order_Line", while
                    // "Order_Line" keeps its single underscore.
                    wordAppendedBefore = !word.Equals("_");
                    if(wordAppendedBefore)
                    {
                        // if we've appended a word before and it was an underscore, we don't need to
                        // insert another underscore, as it would be doubled then
                        if(wordAppendedBeforeOldValue)
                        {
                            resultingMetaDataElementName.Append("_");
                        }
                    }
                    resultingMetaDataElementName.Append(word);
                }
                toReturn = resultingMetaDataElementName.ToString();
            }

            // Any casing value other than AllUpperCase or AllLowerCase leaves the name as built.
            RelationalModelDataElementNameCasingType nameCasing = caseSensitiveDatabase ? properties.RelationalModelDataElementNameCasingCaseSensitiveDBs : properties.RelationalModelDataElementNameCasingCaseInsensitiveDBs;
            switch(nameCasing)
            {
                case RelationalModelDataElementNameCasingType.AllUpperCase:
                    toReturn = toReturn.ToUpperInvariant();
                    break;
                case RelationalModelDataElementNameCasingType.AllLowerCase:
                    toReturn = toReturn.ToLowerInvariant();
                    break;
            }

            // check on namelength limit: if the name is longer than it, clamp it to the length limit
            if((nameLengthLimit > 0) && (toReturn.Length > nameLengthLimit))
            {
                toReturn = toReturn.Substring(0, nameLengthLimit);
            }
            return toReturn;
        }


        /// <summary>
        /// Creates the navigator names based on the relationship type, name pattern and the names of the start and endentities passed in and returns the name for the navigator who has
        /// start as name and endEntity as the type the navigator is for. 
        /// </summary>
        /// <param name="relationship">The relationship.</param>
        /// <param name="properties">The ProjectProperties object to get the navigator pattern from, and other preference settings</param>
        /// <param name="startNavigator">[out] name for the navigator which targets the start entity</param>
        /// <param name="endNavigator">[out] name for the navigator which targets the end entity</param>
        public static void CreateNavigatorNames(RelationshipEdge relationship, ProjectProperties properties, out string startNavigator, out string endNavigator)
        {
            EntityDefinition startEntity = relationship.StartVertex;
            EntityDefinition endEntity = relationship.EndVertex;

            // determine the fields used in the relationship
            List<IFieldElementCore> startFields = new List<IFieldElementCore>();
            List<IFieldElementCore> endFields = new List<IFieldElementCore>();

            // create the navigator names, two names required.
            EntityDefinition relatedIntermediateEntity = null;
            if(relationship.RelationshipType == EntityRelationshipType.ManyToMany)
            {
                // For m:n the intermediate entity's primary key fields come from the first
                // relationship for the start side and from the second relationship for the end
                // side.
                IndirectRelationshipEdge relationshipAsM2M = (IndirectRelationshipEdge)relationship;
                relatedIntermediateEntity = relationshipAsM2M.DetermineIntermediateEntity();
                
                // The intermediate entity field side is the PK-side in the first and second relationship. The first relationship's intermediate entity part
                // is therefore the source of startField, the 2nd relationship's intermediate entity part is the source of endField
                startFields.AddRange(relationshipAsM2M.FirstRelationship.GetPkFieldsFromPkSide().Cast<IFieldElementCore>());
                endFields.AddRange(relationshipAsM2M.SecondRelationship.GetPkFieldsFromPkSide().Cast<IFieldElementCore>());
            }
            else
            {
                // direct relationship.
                NormalRelationshipEdge relationshipAsDirect = (NormalRelationshipEdge)relationship;
                // The side that holds the primary key decides which field list feeds the start
                // navigator's {$StartEntityFieldNames}.
                if(relationshipAsDirect.StartEntityIsPkSide)
                {
                    // for start navigator, pk part is start entity, for end navigator, fk part of start is end entity.
                    startFields.AddRange(relationshipAsDirect.GetPkFieldsFromPkSide().Cast<IFieldElementCore>());
                    endFields.AddRange(relationshipAsDirect.GetFkFieldsFromFkSide().Cast<IFieldElementCore>());
                }
                else
                {
                    // for start navigator, fk part is start entity, for end navigator, pk part of start is end entity.
                    startFields.AddRange(relationshipAsDirect.GetFkFieldsFromFkSide().Cast<IFieldElementCore>());
                    endFields.AddRange(relationshipAsDirect.GetPkFieldsFromPkSide().Cast<IFieldElementCore>());
                }
            }
            startNavigator = CreateNavigatorName(startEntity, endEntity, relatedIntermediateEntity, relationship.RelationshipType, 
                                                 properties, startFields, endFields);
            // The end navigator swaps start and end and uses the opposite relationship type, so a
            // 1:n seen from the start becomes m:1 from the end. The field lists swap with them.
            endNavigator = CreateNavigatorName(endEntity, startEntity, relatedIntermediateEntity, 
                                               GetOppositeRelationshipType(relationship.RelationshipType), properties, endFields, startFields);
        }


        /// <summary>
        /// Creates the name for a navigator, used in a relationship.
        /// </summary>
        /// <param name="startEntity">The start entity.</param>
        /// <param name="endEntity">The end entity.</param>
        /// <param name="intermediateEntity">The intermediate entity in case of an M:N, null otherwise</param>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="startFields">The start fields.</param>
        /// <param name="endFields">The end fields.</param>
        /// <returns>
        /// Name for the navigator on the end or the 'many' side of the relationship.
        /// </returns>
        public static string CreateNavigatorName(EntityDefinition startEntity, EntityDefinition endEntity, EntityDefinition intermediateEntity, EntityRelationshipType relationshipType, ProjectProperties properties, IEnumerable<IFieldElementCore> startFields, IEnumerable<IFieldElementCore> endFields)
        {
            var navigatorNameConstructor = new StringBuilder(256);
            var patterns = properties.FragmentsPerPattern;
            HashSet<FieldNamePatternMacroType> macrosToReplace = null;

            switch(relationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    navigatorNameConstructor.Append(properties.NavigatorMappedOntoManyToManyPattern);
                    patterns.TryGetValue(FieldNamePatternType.FieldMappedOnManyToManyPattern, out macrosToReplace);
                    if(macrosToReplace != null)
                    {
                        if(macrosToReplace.Contains(FieldNamePatternMacroType.IntermediateEntityNameSingular))
                        {
                            navigatorNameConstructor.Replace("{$IntermediateEntityName$S}", DesignerEventController.OnNamePluralToSingularConversion(intermediateEntity.Name));
                        }
                        if(macrosToReplace.Contains(FieldNamePatternMacroType.IntermediateEntityNamePlural))
                        {
                            navigatorNameConstructor.Replace("{$IntermediateEntityName$P}", DesignerEventController.OnNameSingularToPluralConversion(intermediateEntity.Name));
                        }
                        if(macrosToReplace.Contains(FieldNamePatternMacroType.IntermediateEntityName))
                        {
                            navigatorNameConstructor.Replace("{$IntermediateEntityName}", intermediateEntity.Name);
                        }
                    }
                    break;
                case EntityRelationshipType.OneToMany:
                    navigatorNameConstructor.Append(properties.NavigatorMappedOntoOneToManyPattern);
                    patterns.TryGetValue(FieldNamePatternType.FieldMappedOnOneToManyPattern, out macrosToReplace);
                    break;
                case EntityRelationshipType.ManyToOne:
                // One-to-one navigators share the m:1 pattern.
                case EntityRelationshipType.OneToOne:
                    navigatorNameConstructor.Append(properties.NavigatorMappedOntoOneManyToOnePattern);
                    patterns.TryGetValue(FieldNamePatternType.FieldMappedOnOneManyToOnePattern, out macrosToReplace);
                    break;
            }
            
            // Null fields are skipped and names are concatenated with no separator, e.g.
            // "CustomerId" and "ShopId" give "CustomerIdShopId".
            string startFieldsString = startFields == null ? string.Empty : string.Join(string.Empty, startFields.Where(f => f != null).Select(f => f.Name).ToArray());
            string endFieldsString = endFields == null ? string.Empty : string.Join(string.Empty, endFields.Where(f => f != null).Select(f => f.Name).ToArray());

            // Entity name macros are replaced only when the pattern's parsed fragments list them.
            // The field name macros below are always replaced.
            if(macrosToReplace != null)
            {
                if(macrosToReplace.Contains(FieldNamePatternMacroType.StartEntityNameSingular))
                {
                    navigatorNameConstructor.Replace("{$StartEntityName$S}", DesignerEventController.OnNamePluralToSingularConversion(startEntity.Name));
                }
                if(macrosToReplace.Contains(FieldNamePatternMacroType.StartEntityNamePlural))
                {
                    navigatorNameConstructor.Replace("{$StartEntityName$P}", DesignerEventController.OnNameSingularToPluralConversion(startEntity.Name));
                }
                if(macrosToReplace.Contains(FieldNamePatternMacroType.StartEntityName))
                {
                    navigatorNameConstructor.Replace("{$StartEntityName}", startEntity.Name);
                }
                if(macrosToReplace.Contains(FieldNamePatternMacroType.EndEntityNameSingular))
                {
                    navigatorNameConstructor.Replace("{$EndEntityName$S}", DesignerEventController.OnNamePluralToSingularConversion(endEntity.Name));
                }
                if(macrosToReplace.Contains(FieldNamePatternMacroType.EndEntityNamePlural))
                {
                    navigatorNameConstructor.Replace("{$EndEntityName$P}", DesignerEventController.OnNameSingularToPluralConversion(endEntity.Name));
                }
                if(macrosToReplace.Contains(FieldNamePatternMacroType.EndEntityName))
                {
                    navigatorNameConstructor.Replace("{$EndEntityName}", endEntity.Name);
                }
            }
            navigatorNameConstructor.Replace("{$StartEntityFieldNames}", startFieldsString);
            navigatorNameConstructor.Replace("{$EndEntityFieldNames}", endFieldsString);
            return navigatorNameConstructor.ToString();
        }


        /// <summary>
        /// Switches off event raising on the elements passed in, if the elements is an ISuppressableEventsSupporter.
        /// </summary>
        /// <typeparam name="TElement">type of element instances contained in the passed in list</typeparam>
        /// <param name="elements">The elements to switch off events for</param>
        public static void SwitchOffEventRaisingForBatch<TElement>(List<TElement> elements)
        {
            if(elements.Count <= 0)
            {
                // empty.
                return;
            }
            
            // Only the first element is checked. The cast in the loop assumes the whole list has
            // that element's type, and throws for any element that does not implement the
            // interface.
            if(!(elements[0] is ISuppressableEventsSupporter))
            {
                // not an instance of a type which supports event suppression.
                return;
            }
            
            // all elements are an instance of the same type, so it will work for all of them. Therefore just switch
            // events off for all of them.
            foreach(TElement toSwitchOff in elements)
            {
                ((ISuppressableEventsSupporter)toSwitchOff).SuppressEvents = true;
            }
        }


        /// <summary>
        /// Processes the given assembly for type converters and puts those found in the dictionary
        /// passed in.
        /// </summary>
        /// <param name="toProcess">The assembly to process.</param>
        /// <param name="toFill">The dictionary to fill with TypeConverter instances</param>
        internal static void ProcessAssemblyForTypeConverters(Assembly toProcess, Dictionary<string, TypeConverterDefinition> toFill)
        {
            foreach(Type typeInAssembly in toProcess.GetTypes())
            {
                // Abstract and open generic converters cannot be instantiated by name, so they are
                // not tried.
                if(typeInAssembly.IsSubclassOf(typeof(TypeConverter)) && !typeInAssembly.IsAbstract && !typeInAssembly.ContainsGenericParameters)
                {
                    // found candidate type
                    try
                    {
                        // CreateInstance by full name needs a public parameterless constructor. A
                        // failure lands in the catch below, which only reports it and moves on to
                        // the next type.
                        TypeConverter typeConverterInstance = (TypeConverter)toProcess.CreateInstance(typeInAssembly.FullName);
                        if(typeConverterInstance == null)
                        {
                            continue;
                        }
                        // The core type a converter handles is found by asking it to create a
                        // default instance. Converters returning null here cannot be registered
                        // and are reported instead.
                        if(typeConverterInstance.CreateInstance(null, null)==null)
                        {
                            // this particular type converter doesn't return an instance when CreateInstance(null, null) is called, so the core type
                            // it converts can't be determined.
                            MessageManagerSingleton.GetInstance().DispatchNormalMessage("TypeConverterLoader", "Calling CreateInstance(null, null) on an instance of type converter type '{0}' from assembly '{1}' returned null: the core type of this type converted couldn't be determined because of this. The type converter will be unavailable.", true, false, typeInAssembly.FullName, toProcess.Location);
                            continue;
                        }
                        DesignOnlyAttribute[] designOnlyAttributes = (DesignOnlyAttribute[])typeInAssembly.GetCustomAttributes(typeof(DesignOnlyAttribute), true);
                        DesignOnlyAttribute designOnlyAttribute = designOnlyAttributes.FirstOrDefault() as DesignOnlyAttribute;
                        TypeConverterDefinition toInsert = new TypeConverterDefinition();
                        toInsert.AssemblyName = toProcess.FullName;
                        toInsert.ConverterInstance = typeConverterInstance;
                        toInsert.TypeFullName = typeInAssembly.FullName;
                        toInsert.DesignOnly = ((designOnlyAttribute!=null) && (designOnlyAttribute.IsDesignOnly));
                        object[] descriptionAttributes = typeInAssembly.GetCustomAttributes(typeof(DescriptionAttribute), true);
                        if(descriptionAttributes.Length > 0)
                        {
                            toInsert.Description = ((DescriptionAttribute)descriptionAttributes[0]).Description;
                        }
                        // The first converter with a given full type name wins. Later assemblies
                        // with the same type name are silently skipped.
                        if(!toFill.ContainsKey(typeInAssembly.FullName))
                        {
                            toFill.Add(typeInAssembly.FullName, toInsert);
                            MessageManagerSingleton.GetInstance().DispatchNormalMessage("TypeConverterLoader", "Successfully instantiated type converter '{0}' from assembly file '{1}'.", false, true, toInsert.TypeFullName, toProcess.Location);
                        }
                    }
                    catch(Exception ex)
                    {
                        // an exception occured, process messaging, and continue with the next one in the list
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("TypeConverterLoader", "Error instantiating type converter type '{0}' from assembly '{1}' : {2}. The type converter will be unavailable.", true, false, typeInAssembly.FullName, toProcess.Location, ex.Message);
                    }
                }
            }
        }


        /// <summary>
        /// Filters out assemblies which shouldn't be loaded into the Reflection context, as
        /// they're already loaded in prior for sure. Therefore it returns a filtered list of filenames in which these assemblies aren't
        /// present
        /// </summary>
        /// <param name="filenamesToFilter">The filenames to filter.</param>
        /// <returns>list with filenames of assemblies which are NOT one of core, application core and tools.</returns>
        public static List<string> FilterOutLoadedAssemblyFileNames(IEnumerable<string> filenamesToFilter)
        {
            HashSet<string> namesToSkip = new HashSet<string>{"sd.tools.algorithmia.dll", "sd.tools.bclextensions.dll",
                "sd.elderia.pro.core.dll" , "sd.elderia.pro.applicationcore.dll"};
            // File names are compared lower-cased, so the check is case-insensitive. The directory
            // part of each path is ignored.
            return filenamesToFilter.Where(fn => !namesToSkip.Contains(Path.GetFileName(fn).ToLowerInvariant())).ToList();
        }


        /// <summary>
        /// Converts the type of the encoding to an xml encoding string. 
        /// </summary>
        /// <param name="typeOfEncoding">encoding type to convert to a(n) (xml) encoding string</param>
        /// <returns>an encoding string which can be used in an xml defintion string.</returns>
        public static string EncodingTypeToXmlEncoding(EncodingType typeOfEncoding)
        {
            string encodingName = "UTF-8";
            // Both ASCII variants are written as UTF-8. Any value not listed also falls back to
            // UTF-8.
            switch(typeOfEncoding)
            {
                case EncodingType.Ascii:
                case EncodingType.Utf8:
                case EncodingType.UsAscii:
                    encodingName = "UTF-8";
                    break;
                case EncodingType.Utf16:
                case EncodingType.BigEndianUnicode:
                    encodingName = "UTF-16";
                    break;
            }
            return encodingName;
        }


        /// <summary>
        /// Checks if the project file with the name passed in is already saved in the latest version of the file (the last loaded/saved with the current
        /// LLBG Pro version, configured in ApplicationConstants).
        /// </summary>
        /// <param name="destinationFileName">Name of the destination file.</param>
        /// <param name="existingFileVersion">The existing file version, if not overwritable.</param>
        /// <returns>true if the file is saved by the current galbera version, false otherwise</returns>
        internal static bool CheckIfProjectFileIsSavedWithCurrentVersion(string destinationFileName, out string existingFileVersion)
        {
            bool toReturn = true;
            existingFileVersion = ApplicationConstants.GalbeRaVersion;     // current version, if current version is to be used, not overwritable.

            // check if we deal with a project file which is saved with this version:
            XmlReader xmlReader = XmlUtils.CreateXmlReader(destinationFileName);
            // When the reader cannot be prepared, the method reports the file as current with the
            // current version string. A readable file without a Project element gets an empty
            // version and false.
            if(xmlReader.PrepareReaderForFirstRead())
            {
                existingFileVersion = string.Empty;

                // find project element
                while(!xmlReader.EOF && (xmlReader.LocalName != "Project"))
                {
                    xmlReader.Read();
                }
                if(!xmlReader.EOF)
                {
                    // GetAttribute returns null when the Version attribute is absent. The
                    // comparison then fails and the out value is null.
                    existingFileVersion = xmlReader.GetAttribute("Version");
                    toReturn = (existingFileVersion == ApplicationConstants.GalbeRaVersion);
                }
            }
            
            // The reader is closed on normal exit only. An exception while reading skips this
            // line.
            xmlReader.Close();
            return toReturn;
        }


        /// <summary>
        /// Creates a unique normalrelationshipname for the dictionary passed in.
        /// </summary>
        /// <param name="normalRelationshipEdgePerName">The dictionary with the existing names</param>
        /// <param name="relationship">The relationship to create a name for</param>
        /// <returns>a unique name for a new entry in the dictionary</returns>
        internal static string CreateUniqueNormalRelationshipName(Dictionary<string, NormalRelationshipEdge> normalRelationshipEdgePerName, NormalRelationshipEdge relationship)
        {
            string baseName = relationship.FullNameForXml;
            string toReturn = baseName;
            int count = 1;
            while(normalRelationshipEdgePerName.ContainsKey(toReturn))
            {
                // The first duplicate becomes "{baseName}_1", then "_2", and so on until the key
                // is free.
                toReturn = $"{baseName}_{count}";
                count++;
            }
            return toReturn;
        }


        /// <summary>
        /// Determines the entity name and the field name from an xml name, which is formatted: [Namespace]:[EntityName]:[FieldName]
        /// </summary>
        /// <param name="xmlFieldName">the name to use for determining the two parts</param>
        /// <param name="fullEntityName">Name of the full entity.</param>
        /// <param name="fieldName">Name of the field.</param>
        internal static void DetermineEntityNameAndFieldNameFromXmlName(string xmlFieldName, out string fullEntityName, out string fieldName)
        {
            string[] parts = xmlFieldName.Split(':');
            // The name must contain at least three colon-separated parts, otherwise indexing
            // throws. An empty namespace part, as in ":Customer:Name", gives "Customer" without a
            // leading dot.
            fieldName = parts[2];
            if(parts[0].Length > 0)
            {
                fullEntityName = $"{parts[0]}.{parts[1]}";
            }
            else
            {
                fullEntityName = parts[1];
            }
        }


        /// <summary>
        /// Creates a unique name for a database element based on the name passed in
        /// </summary>
        /// <param name="currentNames">Current names which are currently in use</param>
        /// <param name="newName">The new name to make unique</param>
        /// <returns>unique a name unique for its existence in the list passed in</returns>
        internal static string CreateUniqueDBElementName(IEnumerable<string> currentNames, string newName)
        {
            HashSet<string> setOfNames = new HashSet<string>(currentNames);
            string toReturn = newName;
            int counter = 1;
            while(setOfNames.Contains(toReturn))
            {
                // The counter is appended without a separator: "IX_Order" becomes "IX_Order1",
                // then "IX_Order2". The set copy means the incoming sequence is enumerated only
                // once.
                toReturn = $"{newName}{counter}";
                counter++;
            }
            return toReturn;
        }


        /// <summary>
        /// Parses the supported template groups in the node passed in and fills the passed in element's dictionaries.
        /// </summary>
        /// <param name="element">The element to fill with the data in dictionaries.</param>
        /// <param name="nodeToParse">The xml node to parse.</param>
        /// <param name="nsManager">The xml namespace manager instance to resolve xml namespaces.</param>
        internal static void ParseSupportedTemplateGroups(ISupportedAspectsInfo element, XmlNode nodeToParse, XmlNamespaceManager nsManager)
        {
            XmlNodeList supportedTemplateGroupNodes = nodeToParse.SelectNodes("sd:supportedTemplateGroups/sd:templateGroup", nsManager);
            if(supportedTemplateGroupNodes == null)
            {
                return;
            }
            
            foreach(XmlNode templateGroupNode in supportedTemplateGroupNodes)
            {
                string templateGroupName = XmlUtils.GetAttributeValue(templateGroupNode, "name");
                // Entries without a name attribute are skipped, assuming the helper returns an
                // empty string for a missing attribute.
                if(templateGroupName.Length <= 0)
                {
                    continue;
                }
                element.SupportedTemplateGroups.Add(templateGroupName);
            }
        }


        /// <summary>
        /// Parses the supported platforms in the node passed in and fills the passed in element's dictionaries.
        /// </summary>
        /// <param name="element">The element to fill with the data in dictionaries.</param>
        /// <param name="nodeToParse">The xml node to parse.</param>
        /// <param name="nsManager">The xml namespace manager instance to resolve xml namespaces.</param>
        internal static void ParseSupportedPlatforms(ISupportedAspectsInfo element, XmlNode nodeToParse, XmlNamespaceManager nsManager)
        {
            XmlNodeList supportedPlatformNodes = nodeToParse.SelectNodes("sd:supportedPlatforms/sd:platform", nsManager);
            if(supportedPlatformNodes == null)
            {
                return;
            }
            
            foreach(XmlNode platformNode in supportedPlatformNodes)
            {
                string platformName = XmlUtils.GetAttributeValue(platformNode, "name");
                if(platformName.Length <= 0)
                {
                    continue;
                }
                element.SupportedPlatforms.Add(platformName);
            }
        }


        /// <summary>
        /// Parses the supported frameworks in the node passed in and fills the passed in element's dictionaries.
        /// </summary>
        /// <param name="element">The element to fill with the data in dictionaries.</param>
        /// <param name="nodeToParse">The xml node to parse.</param>
        /// <param name="nsManager">The xml namespace manager instance to resolve xml namespaces.</param>
        internal static void ParseSupportedFrameworks(ISupportedAspectsInfo element, XmlNode nodeToParse, XmlNamespaceManager nsManager)
        {
            XmlNodeList supportedFrameworksNodes = nodeToParse.SelectNodes("sd:supportedFrameworks/sd:framework", nsManager);
            if(supportedFrameworksNodes == null)
            {
                return;
            }

            foreach(XmlNode frameworkNode in supportedFrameworksNodes)
            {
                string frameworkName = XmlUtils.GetAttributeValue(frameworkNode, "name");
                if(frameworkName.Length <= 0)
                {
                    continue;
                }
                element.SupportedFrameworks.Add(frameworkName);
            }
        }


        #region Sub Members
        /// <summary>
        /// [WIN only] Performs strong name verification on the file with the name given.
        /// It has to be a CLR based file type (.dll, .lph etc.). Returns true if verification
        /// is done and successful, false otherwise. When verification
        /// is done, also the pfWasVerified value is assigned.
        /// </summary>
        /// <param name="wszFilePath">File to verify.</param>
        /// <param name="fForceVerification">Force verification.</param>
        /// <param name="pfWasVerified">Was verified or the skip flag was set.</param>
        /// <returns>
        /// True if successful, false otherwise
        /// </returns>
        [DllImport("mscoree.dll", CharSet = CharSet.Unicode)]
        private static extern bool StrongNameSignatureVerificationEx(string wszFilePath, 
                                                                      bool fForceVerification, 
                                                                      ref bool pfWasVerified);
        #endregion
    }
}
