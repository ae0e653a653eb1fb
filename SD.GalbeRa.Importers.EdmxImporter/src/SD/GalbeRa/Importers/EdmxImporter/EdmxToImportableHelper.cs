using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.Entity.Core.EntityClient;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Reflection;
using System.IO;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Exceptions;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Importers.EdmxImporter.CustomExtensions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.Edmx;

namespace SD.GalbeRa.Importers.EdmxImporter
{
    /// <summary>
    /// Class which connects to an edmx data source to retrieve information for the importer
    /// </summary>
    public class EdmxToImportableHelper
    {
        #region Class Member Declarations
        private ObjectContextExtended _context;
        private XElement _msl;
        private Dictionary<Guid, EntityType> _entityTypePerRawElementObjectID;
        private Dictionary<Guid, ComplexType> _complexTypePerRawElementObjectID;
        private Dictionary<EntityType, ImportableEntity> _entityTypeToImportable;
        private Dictionary<EdmProperty, ImportableField> _propertyToImportable;
        private Dictionary<ComplexType, ImportableValueType> _complexTypeToImportable;
        private Dictionary<EntityType, EdmProperty> _entityTypeDiscriminatorProperty;
        private Dictionary<string, string> _edmxPropertyType2ImportableFieldType;
        private Dictionary<EntityType, EntityType> _entityTypeToStoreEntityType;
        private Dictionary<EdmProperty, EdmProperty> _propertyToStoreProperty;
        private Dictionary<AssociationType, ImportableNormalRelationship> _normalRelationshipPerAssociationType;
        private Dictionary<AssociationType, ImportableIndirectRelationship> _indirectRelationshipPerAssociationType;
        private Dictionary<string, TypeShortcut> _typeShorcutsDefaults;
        private Dictionary<string, Pair<short, int>> _dbFixedTypesDefaultPrecisionAndScale;
        private Dictionary<string, int> _dbFixedTypesDefaultMaxLength;
        private Dictionary<string, int> _dbFlexibleTypesDefaultMaxLength;
        private string _providerName;
        private string _driverID;
        private string _providerManifestTokenToUse;
        private ImportableDBSequence _defaultImportableSequenceToUse;
        private DBDriverBase _driverToUse;
        private Dictionary<EntityType, ImportableDBTable> _storeEntityTypeToImportable;
        private Dictionary<EdmProperty, ImportableDBField> _storePropertyToImportable;
        private Dictionary<ImportableEntity, ImportableDBTable> _importableEntityToImportableDBTable;
        private Dictionary<ImportableField, ImportableDBField> _importableFieldToImportableDBField;
        private Dictionary<EntityType, GroupableModelElementMapping> _mappingPerEntityType;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="EdmxToImportableHelper"/> class.
        /// </summary>
        /// <param name="fileName">The name of edmx file.</param>
        /// <param name="entryExeLocation">The entry executable location.</param>
        /// <remarks>Will throw an importerAbortException if the file couldn't be loaded into an EDM model</remarks>
        public EdmxToImportableHelper(string fileName, string entryExeLocation)
        {
            // initialize the members
            _entityTypePerRawElementObjectID = new Dictionary<Guid, EntityType>();
            _complexTypePerRawElementObjectID = new Dictionary<Guid, ComplexType>();
            _entityTypeToImportable = new Dictionary<EntityType, ImportableEntity>();
            _propertyToImportable = new Dictionary<EdmProperty, ImportableField>();
            _entityTypeDiscriminatorProperty = new Dictionary<EntityType, EdmProperty>();
            _complexTypeToImportable = new Dictionary<ComplexType, ImportableValueType>();
            _normalRelationshipPerAssociationType = new Dictionary<AssociationType, ImportableNormalRelationship>();
            _indirectRelationshipPerAssociationType = new Dictionary<AssociationType, ImportableIndirectRelationship>();
            _providerManifestTokenToUse = string.Empty;

            // Order matters. The context supplies the connection string that LoadDriverInformation
            // reads. InitializeMappings loads the MSL and the manifest token before the schema is
            // initialized. InitializeSchemaInfo creates the store caches that GetEntityTypeInStore
            // uses.
            this.InitializeContext(fileName);
            this.InitializeMappings(fileName);
            this.InitializeSchemaInfo(entryExeLocation);
            this.InitializeTypes();
        }


        /// <summary>
        /// Initializes the connection of the importer.
        /// </summary>
        private void InitializeContext(string fileName)
        {
            // Any load failure is turned into an ImporterAbortException so the importer stops with
            // the file name in the message.
            try
            {
                _context = EdmxLoader.ProduceObjectContextFromEdmx(fileName);
            }
            catch(Exception ex)
            {
                // wrap inner first, outer will be the EldeRia Specific ImporterAbortException
                throw new ImporterAbortException(string.Format("The file {0} could not be loaded.", fileName), ex);
            }
        }


        /// <summary>
        /// Initializes the mappings read into class members
        /// </summary>
        /// <param name="fileName">The name of edmx file.</param>
        private void InitializeMappings(string fileName)
        {
            try
            {
                XDocument edmx = XDocument.Load(fileName);
                _msl = EdmxLoader.GetMslFromEdmx(edmx);

                XElement ssdl = EdmxLoader.GetSsdlFromEdmx(edmx);

                // The manifest token is optional. Without it, the empty string set in the
                // constructor is kept.
                XAttribute providerManifest = ssdl.Attribute("ProviderManifestToken");
                if (providerManifest != null)
                {
                    _providerManifestTokenToUse = providerManifest.Value;
                }
            }
            catch(Exception ex)
            {
                // wrap inner first, outer will be the EldeRia Specific ImporterAbortException
                throw new ImporterAbortException(string.Format("Error trying to get SSDL in file {0}.", fileName), ex);
            }
        }


        /// <summary>
        /// Initializes the type lookup classes
        /// </summary>
        private void InitializeTypes()
        {
            _edmxPropertyType2ImportableFieldType = new Dictionary<string, string>();
            _edmxPropertyType2ImportableFieldType.Add("Boolean", "bool");
            _edmxPropertyType2ImportableFieldType.Add("Byte", "byte");
            _edmxPropertyType2ImportableFieldType.Add("Byte[]", "byte[]");
            _edmxPropertyType2ImportableFieldType.Add("Binary", "byte[]");
            _edmxPropertyType2ImportableFieldType.Add("Char", "char");
            _edmxPropertyType2ImportableFieldType.Add("DateTime", "datetime");
            _edmxPropertyType2ImportableFieldType.Add("DateTimeOffset", "datetimeoffset");
            _edmxPropertyType2ImportableFieldType.Add("Decimal", "decimal");
            _edmxPropertyType2ImportableFieldType.Add("Double", "double");
            _edmxPropertyType2ImportableFieldType.Add("Guid", "guid");
            _edmxPropertyType2ImportableFieldType.Add("Int32", "int");
            _edmxPropertyType2ImportableFieldType.Add("IPAddress", "ipaddress");
            _edmxPropertyType2ImportableFieldType.Add("Int64", "long");
            _edmxPropertyType2ImportableFieldType.Add("Object", "object");
            _edmxPropertyType2ImportableFieldType.Add("SByte", "sbyte");
            _edmxPropertyType2ImportableFieldType.Add("Int16", "short");
            _edmxPropertyType2ImportableFieldType.Add("Single", "single");
            _edmxPropertyType2ImportableFieldType.Add("String", "string");
            _edmxPropertyType2ImportableFieldType.Add("TimeSpan", "timespan");
            _edmxPropertyType2ImportableFieldType.Add("UInt16", "ushort");
            _edmxPropertyType2ImportableFieldType.Add("UInt32", "uint");
            _edmxPropertyType2ImportableFieldType.Add("UInt64", "ulong");
            // Both Time and TimeSpan map to timespan, and both Binary and Byte[] map to byte[].
            _edmxPropertyType2ImportableFieldType.Add("Time", "timespan");

            _typeShorcutsDefaults = new Dictionary<string, TypeShortcut>();
            // Only the first shortcut per represented type is kept. Add throws if two types share
            // a shortcut name.
            var typeShortcuts = from kvp in new Project().GetAllTypeShortcutsByType()
                                select kvp.Value.First();
            foreach (TypeShortcut shortcut in typeShortcuts)
            {
                _typeShorcutsDefaults.Add(shortcut.Shortcut, shortcut);
            }

            _dbFixedTypesDefaultPrecisionAndScale = new Dictionary<string, Pair<short, int>>();

            // The key is the store type name. The values are used as precision and scale before
            // any facet is looked at. For example, a real column always gives precision 24, scale
            // 0.
            _dbFixedTypesDefaultPrecisionAndScale.Add("datetime", new Pair<short, int>(0, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("datetime2", new Pair<short, int>(0, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("datetimeoffset", new Pair<short, int>(0, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("time", new Pair<short, int>(0, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("timestamp", new Pair<short, int>(0, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("float", new Pair<short, int>(38, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("real", new Pair<short, int>(24, 0));
            _dbFixedTypesDefaultPrecisionAndScale.Add("int", new Pair<short, int>(10, 0));

            _dbFixedTypesDefaultMaxLength = new Dictionary<string, int>();
            // The fixed max lengths win over the MaxLength facet. For example, an xml column
            // always gets Int32.MaxValue.
            _dbFixedTypesDefaultMaxLength.Add("ntext", 1073741823);
            _dbFixedTypesDefaultMaxLength.Add("time", 0);
            _dbFixedTypesDefaultMaxLength.Add("timespan", 0);
            _dbFixedTypesDefaultMaxLength.Add("timestamp", 0);
            _dbFixedTypesDefaultMaxLength.Add("xml", Int32.MaxValue);

            _dbFlexibleTypesDefaultMaxLength = new Dictionary<string, int>();
            // The flexible defaults apply only when neither a facet nor a driver override gives a
            // length.
            _dbFlexibleTypesDefaultMaxLength.Add("byte[]", Int32.MaxValue);
            _dbFlexibleTypesDefaultMaxLength.Add("varchar", Int32.MaxValue);
            _dbFlexibleTypesDefaultMaxLength.Add("varbinary", Int32.MaxValue);
        }
        #endregion


        #region Entity Methods
        /// <summary>
        /// Gets a list of Entities, Value Types or inheritance edges found in the edmx
        /// </summary>
        /// <param name="toReturn">List of entities, Value Types or inheritance edges found in the edmx</param>
        public void GetRawEntities(List<RawImportableElementDefinition> toReturn)
        {
            ReadOnlyCollection<EntityType> enitites = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.CSpace);

            foreach (EntityType entity in enitites)
            {
                EntityType storeEntityType = this.GetEntityTypeInStore(entity);
                string groupName = this.GetGroupNameToUse(storeEntityType);
                RawImportableElementDefinition rawElement = new RawImportableEntityModelElementDefinition(ImportableElementType.Entity, entity.Name, groupName);
                if (entity.BaseType != null)
                {
                    // The base type's group is found through its own store table, because it may
                    // live in a different schema than the subtype.
                    EntityType storeBaseEntityType = this.GetEntityTypeInStore((EntityType)entity.BaseType);
                    string baseGroupName = this.GetGroupNameToUse(storeBaseEntityType);
                    rawElement = new RawImportableEntityModelElementDefinition(ImportableElementType.Entity, entity.Name, groupName, entity.BaseType.Name, baseGroupName);
                }
                
                // The ObjectID links the user's later choice back to the EntityType. Add throws if
                // the same ObjectID comes twice.
                _entityTypePerRawElementObjectID.Add(rawElement.ObjectID, entity);
                toReturn.Add(rawElement);
            }
        }



        /// <summary>
        /// Determines the top level entities and super entities to be imported to the EldeRia Model and save them into the secondLevelInfo Data
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData Object containing the main information</param>
        /// <param name="elementsToImport">The List of Raw Elements that were chosen for import</param>
        /// <param name="importSuperTypesAutomatically">If super types of the chosen entities should be determined</param>
        public void DetermineEntitiesToImport(ImportableData secondLevelInfo, List<RawImportableElementDefinition> elementsToImport, bool importSuperTypesAutomatically)
        {
            foreach (RawImportableEntityModelElementDefinition elementToImport in elementsToImport.Where(re => re.ElementType == ImportableElementType.Entity))
            {
                // Raw elements with an unknown ObjectID are skipped silently.
                EntityType entity = _entityTypePerRawElementObjectID.GetValue(elementToImport.ObjectID);
                if (entity != null)
                {
                    ImportableEntity importableEntity = this.GetImportable(entity);
                    importableEntity.Group = elementToImport.DestinationGroupName;
                    secondLevelInfo.Entities.Add(importableEntity);
                }
            }

            if (importSuperTypesAutomatically)
            {
                // Ancestors are collected for every imported subtype. Types added through
                // relationships during the first loop are included. Only ancestors not yet
                // imported are added.
                HashSet<EntityType> subTypes = _entityTypeToImportable.Where(kvp => kvp.Key.BaseType != null).Select(kvp => kvp.Key).ToHashSet();
                var ancestors = subTypes.SelectMany(ie => this.GetAncestors(ie), (ie, superType) => new { ie, superType })
                            .Where(a => !_entityTypeToImportable.ContainsKey(a.superType));

                var typesToImport = ancestors.Select(a => a.superType).ToHashSet();
                foreach (EntityType type in typesToImport)
                {
                    // Automatically added supertypes keep the empty group set in GetImportable.
                    // They do not get a destination group.
                    secondLevelInfo.Entities.Add(this.GetImportable(type));
                }
            }
        }


        /// <summary>
        /// Gets the EldeRia ImportableEntity with all field info filled in, given an EntityType as defined in the Conceptual Model
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>A fully populated ImportableEntity object based on the provided EntityType</returns>
        private ImportableEntity GetImportable(EntityType entity)
        {
            if (entity == null)
            {
                return null;
            }

            ImportableEntity toReturn = _entityTypeToImportable.GetValue(entity);
            if (toReturn != null)
            {
                return toReturn;
            }

            ImportableField discriminatorField = null;
            object discriminatorValue = null;
            InheritanceHierarchyType inheritanceType = InheritanceHierarchyType.None;
            // An entity counts as part of a hierarchy if it has a base type or if any conceptual
            // type names it as base, matched by FullName.
            bool hasOrIsSubtype = entity.BaseType != null ||
                _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.CSpace).Any(e => e.BaseType != null && e.BaseType.FullName == entity.FullName);

            if (hasOrIsSubtype)
            {
                // A subtype with a discriminator Condition in its root's mapping is treated as
                // single-table inheritance. Without one, it is treated as target-per-entity.
                EdmProperty discriminatorProperty = this.GetDiscriminatorProperty(entity);
                inheritanceType = (discriminatorProperty == null) ? InheritanceHierarchyType.TargetPerEntity : InheritanceHierarchyType.TargetPerEntityHierarchy;
                if (inheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy)
                {
                    discriminatorValue = this.GetDiscriminatorValue(entity);
                    // Only the root of a single-table hierarchy carries the discriminator field.
                    // Subtypes carry just their own discriminator value.
                    if (entity.BaseType == null)
                    {
                        discriminatorField = this.GetImportableFromDiscriminatorProperty(discriminatorProperty, entity);
                    }
                }
            }
            
            toReturn = new ImportableEntity()
            {
                Group = string.Empty,
                DiscriminatorField = discriminatorField,
                DiscriminatorValue = discriminatorValue,
                InheritanceType = inheritanceType,
                IsAbstract = entity.Abstract,
                Name = entity.Name
            };

            // The entity is cached before its fields are built. Building fields can reach back to
            // this entity through relationship fields, and the cache entry stops that from
            // recursing.
            _entityTypeToImportable.Add(entity, toReturn);
            
            GetImportableFields(toReturn.Fields, entity);
            return toReturn;
        }


        /// <summary>
        /// Gets the importable fields of the given complextype.
        /// </summary>
        /// <param name="toFill">The list to fill.</param>
        /// <param name="entity">The entity.</param>
        private void GetImportableFields(ICollection<ImportableField> toFill, EntityType entity)
        {
            foreach (EdmProperty property in entity.Properties)
            {
                // Inherited properties are skipped, so a subtype's importable entity holds only
                // the fields it declares itself.
                if (property.DeclaringType.FullName != entity.FullName)
                {
                    continue;
                }
                ImportableField field = this.GetImportable(property, entity);
                if (field != null)
                {
                    toFill.Add(field);
                }
            }

            // The discriminator is a store column with no conceptual property, so it is added
            // here, on the root only.
            if (entity.BaseType == null)
            {
                EdmProperty discriminatorProperty = this.GetDiscriminatorProperty(entity);
                if (discriminatorProperty != null)
                {
                    ImportableField field = this.GetImportableFromDiscriminatorProperty(discriminatorProperty, entity);
                    toFill.Add(field);
                }
            }

            List<AssociationType> associations = _context.MetadataWorkspace.GetItems<AssociationType>(DataSpace.CSpace)
                                                .SelectMany(a => a.RelationshipEndMembers, (a, m) => new { a, m })
                                                .Select(a => new
                                                {
                                                    a.a,
                                                    e = (EntityType)a.m.TypeUsage.EdmType.MetadataProperties.FirstOrDefault(mp => mp.Name == "ElementType").Value
                                                }).Where(a => a.e.FullName == entity.FullName)
                                                .Select(a => a.a).Distinct().ToList();

            foreach (AssociationType association in associations)
            {
                // Associations with a referential constraint already expose their FK as scalar
                // properties. Many-to-many associations have no FK on either side. Only
                // independent associations get FK fields created.
                if (this.GetRelationshipType(association) == EntityRelationshipType.ManyToMany || association.ReferentialConstraints.Count > 0)
                {
                    continue;
                }

                this.GetImportableFields(toFill, association, entity);
            }
        }


        /// <summary>
        /// Gets the importable fields of the given association type, limiting it to those in the owner
        /// </summary>
        /// <param name="toFill">To fill.</param>
        /// <param name="association">The association.</param>
        /// <param name="owner">The owner.</param>
        private void GetImportableFields(ICollection<ImportableField> toFill, AssociationType association, EntityType owner)
        {
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(association);
            List<Pair<ImportableField, ImportableField>> relationshipFields = this.GetRelationshipFields(association);

            // FK fields belong only to the FK-side entity, so nothing is added when the owner is
            // the PK side.
            if (pkFkEntities.Value2.FullName == owner.FullName)
            {
                foreach (Pair<ImportableField, ImportableField> fkPair in relationshipFields)
                {
                    toFill.Add(fkPair.Value2);
                }
            }
        }
        #endregion


        #region Field Methods
        /// <summary>
        /// Gets the EldeRia ImportableField, given a Field object as defined in the Conceptual Model
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>A populated ImportableField object, based off of the passed in EdmProperty</returns>
        private ImportableField GetImportable(EdmProperty property)
        {
            return this.GetImportable(property, (EdmType)property.DeclaringType);
        }

        /// <summary>
        /// Gets the EldeRia ImportableField, given a Field object as defined in the Conceptual Model
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="declaringType">Type of the declaring.</param>
        /// <returns>A populated ImportableField object, based off of the passed in EdmProperty</returns>
        private ImportableField GetImportable(EdmProperty property, EdmType declaringType)
        {
            if (property == null)
            {
                return null;
            }

            // The cache is keyed by property only, so the declaringType of the first call decides
            // the identifier and discriminator flags for all later calls.
            ImportableField toReturn = _propertyToImportable.GetValue(property);
            if (toReturn != null)
            {
                return toReturn;
            }

            bool identifier = false;
            if (declaringType.BuiltInTypeKind == BuiltInTypeKind.EntityType)
            {
                EntityType casted = declaringType as EntityType;
                // The key match ignores case, so a property that differs from a key member only in
                // casing is still marked as identifying.
                identifier = casted.KeyMembers.Any(k => k.Name.ToLower() == property.Name.ToLower());
            }

            EdmProperty discriminatorProperty = null;
            if (declaringType.BuiltInTypeKind == BuiltInTypeKind.EntityType)
            {
                EntityType casted = declaringType as EntityType;
                discriminatorProperty = this.GetDiscriminatorProperty(casted);
            }
            // The discriminator is matched by name. The discriminator property is a store column,
            // so a conceptual property with the same name as that column is flagged as well.
            bool isDiscriminator = (discriminatorProperty != null && discriminatorProperty.Name == property.Name);

            string shortcut = this.GetPropertyShortcutTypeName(property);
            int maxLength = this.GetMaxLength(property, DataSpace.CSpace);
            int precision = this.GetPrecision(property, DataSpace.CSpace);
            int scale = this.GetScale(property, DataSpace.CSpace);

            toReturn = new ImportableField()
            {
                Description = string.Empty,
                Direction = ParameterDirection.Input,
                FieldType = shortcut,
                IsDiscriminator = isDiscriminator,
                IsOptional = property.Nullable,
                IsPartOfIdentifyingFields = identifier,
                MaxLength = maxLength,
                Name = property.Name,
                Precision = precision,
                Scale = scale,
                FieldIndex = -1,
                IsReadOnly = false,
                IsAutoCreatedFkField = false
            };

            _propertyToImportable.Add(property, toReturn);
            return toReturn;
        }


        /// <summary>
        /// Gets the EldeRia ImportableField, given a Field object as defined in the Conceptual Model
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="isNullable">if set to <see langword="true"/> [is nullable].</param>
        /// <returns>A populated ImportableField object, based off of the passed in EdmProperty</returns>
        private ImportableField GetImportable(EdmProperty property, EntityType entity, string propertyName, bool isNullable)
        {
            ImportableField toReturn = this.GetImportable(property);
            // This renames and changes nullability on the cached field instance, not on a copy.
            // Any later GetImportable(property) for the same property returns the renamed field.
            toReturn.Name = propertyName;
            toReturn.IsOptional = isNullable;
            return toReturn;
        }
        
        
        /// <summary>
        /// Creates a copy of an Importable Field
        /// </summary>
        /// <param name="fieldToCopy">The field to copy.</param>
        /// <returns>A copy of the importable field passed in</returns>
        private ImportableField CreateImportableFieldCopy(ImportableField fieldToCopy)
        {
            return new ImportableField()
            {
                Description = fieldToCopy.Description,
                Direction = fieldToCopy.Direction,
                FieldType = fieldToCopy.FieldType,
                IsDiscriminator = fieldToCopy.IsDiscriminator,
                IsOptional = fieldToCopy.IsOptional,
                IsPartOfIdentifyingFields = fieldToCopy.IsPartOfIdentifyingFields,
                IsReadOnly = fieldToCopy.IsReadOnly,
                MaxLength = fieldToCopy.MaxLength,
                Name = fieldToCopy.Name,
                Precision = fieldToCopy.Precision,
                Scale = fieldToCopy.Scale,
                FieldIndex = fieldToCopy.FieldIndex,
                IsAutoCreatedFkField = fieldToCopy.IsAutoCreatedFkField
            };
        }
        #endregion


        #region Property Methods
        /// <summary>
        /// Gets the name of the property shortcut type (as defined by the EldeRia importer) given a provided Edm Property
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>
        /// A string containing the name of the property shortcut type to use for the given property.
        /// </returns>
        private string GetPropertyShortcutTypeName(EdmProperty property)
        {
            string toReturn = string.Empty;
            string nativeType = this.GetPropertyNETTypeName(property);

            string shortcut = _edmxPropertyType2ImportableFieldType.GetValue(nativeType);

            // When no shortcut matches, the type name itself is used as the field type.
            toReturn = shortcut ?? nativeType;

            return toReturn;
        }


        /// <summary>
        /// Gets the native type name from a given Edm Property
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>The name of the native type for the provided EdmProperty</returns>
        private string GetPropertyNETTypeName(EdmProperty property)
        {
            string toReturn = string.Empty;
            if (property.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
            {
                // A complex type gives ":" followed by its name, with an empty prefix. For
                // example, Address gives ":Address". No shortcut matches it, so that text becomes
                // the field type.
                toReturn = string.Format("{0}:{1}", string.Empty, property.TypeUsage.EdmType.Name);
            }
            else
            {
                // For a type derived from a primitive, the base type's name is used, so the
                // shortcut lookup sees the primitive name.
                EdmType baseType = property.TypeUsage.EdmType.BaseType ?? property.TypeUsage.EdmType;
                toReturn = baseType.Name;
            }
     
            return toReturn;
        }


        /// <summary>
        /// Converts a RawMapping TypeName property to a solely type name with no namespace and prefix
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>A simple type name string, with no prefxes or namespaces</returns>
        /// <example>
        /// The string '(IsTypeOf(EdmxImporterRoundtripModel.Company))' converts to 'EdmxImporterRoundTripModel.Company'
        /// </example>
        private string ConvertRawMappingTypeNameToSimpleName(string typeName)
        {
            // This turns "IsTypeOf(Ns.Company)" into "Ns.Company" and leaves "Ns.Company"
            // unchanged. Only the first type in the attribute is kept.
            string toReturn = "^\\s*(IsTypeOf)?\\s*\\(?\\s*([^)\\s]+)\\s*\\)?";
            return Regex.Replace(typeName, toReturn, "$2");
        }


        /// <summary>
        /// Gets the max length information of the property, given a provided space
        /// </summary>
        /// <param name="property">the EdmProperty to retrieve information about</param>
        /// <param name="space">the namespace space</param>
        /// <returns>the max length of the property as a string, given the provided parameters</returns>
        /// <remarks>
        /// The following mechanisms for retrieving max length are used, in this order:
        /// 1. A hard coded max length exists for the type.
        /// 2. The MaxLength Facet is filled in for the datatype
        /// 3. We specify a max length to use based off of various fields
        /// 4. We check to see if the datatype is flexible, and if so, what the default max length is
        /// 5. We retrieve the max length information from the EldeRia Type Shortcuts.
        /// </remarks>
        private int GetMaxLength(EdmProperty property, DataSpace space)
        {
            int toReturn = 0;
            bool maxLengthFound = false;

            // Complex properties map to several columns, so they get no length of their own.
            // Precision and scale are handled the same way below.
            if (property.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
            {
                return toReturn;
            }

            string edmTypeName = property.TypeUsage.EdmType.Name;
            // For conceptual properties, the mapped store column's type name is used for every
            // lookup below. It falls back to the conceptual type name when no column is found.
            if (space == DataSpace.CSpace)
            {
                EdmProperty storeProperty = this.GetPropertyInStore(property);
                edmTypeName = (storeProperty != null) ? storeProperty.TypeUsage.EdmType.Name : property.TypeUsage.EdmType.Name;
            }

            if (!maxLengthFound)
            {
                if (_dbFixedTypesDefaultMaxLength.ContainsKey(edmTypeName))
                {
                    toReturn = _dbFixedTypesDefaultMaxLength.GetValue(edmTypeName);
                    maxLengthFound = true;
                }
            }

            if (!maxLengthFound)
            {
                Facet maxLengthFacet = property.TypeUsage.Facets.FirstOrDefault(f => f.Name == "MaxLength" && f.Value != null);
                if (maxLengthFacet != null)
                {
                    int result = 0;
                    // A facet value that is not an integer, such as "Max", fails to parse and
                    // falls through to the later steps.
                    if (Int32.TryParse(maxLengthFacet.Value.ToString(), out result))
                    {
                        toReturn = result;
                        maxLengthFound = true;
                    }
                }
            }

            if (!maxLengthFound)
            {
                int dbType = this.GetDBType(edmTypeName);
                // The first conversion with this DB type decides. An override of -1 means none.
                NETToDBTypeConversion conversion = _driverToUse.NETToDBTypeConversions.FirstOrDefault(tc => tc.DBType == dbType);
                if (conversion != null && conversion.LengthOverride != -1)
                {
                    toReturn = conversion.LengthOverride;
                    maxLengthFound = true;
                }
            }

            if (!maxLengthFound)
            {
                if(_dbFlexibleTypesDefaultMaxLength.ContainsKey(edmTypeName))
                {
                    toReturn = _dbFlexibleTypesDefaultMaxLength.GetValue(edmTypeName);
                    maxLengthFound = true;
                }
            }

            if (!maxLengthFound)
            {
                string typeShortcut = this.GetPropertyShortcutTypeName(property);
                TypeShortcut shortcut = _typeShorcutsDefaults.GetValue(typeShortcut);
                // Zero is used when no shortcut exists for the type.
                toReturn = (shortcut != null) ? shortcut.DefaultLength : 0;
                maxLengthFound = true;
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the EDM Property in the store that corresponds to the EdmProperty provided.
        /// This method is used when trying to retrieve data type for properties with user defined types (UDT's).  Since UDT properties
        /// do not always carry the necessary information within the Edmx, we use the 'Store Only' section of the Edmx to read in properties.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns>an EdmProperty in the store that corresponds to a property passed in</returns>
        private EdmProperty GetPropertyInStore(EdmProperty property)
        {
            // Properties of complex types are not mapped per type in the store, so no store
            // property is looked up for them.
            if (property.DeclaringType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
            {
                return null;
            }

            EntityType storeEntityType = this.GetEntityTypeInStore((EntityType)property.DeclaringType);
            if (storeEntityType == null)
            {
                return null;
            }
            
            // The column name comes from the MSL ScalarProperty mapping. A property with no
            // mapping gives a null column name and so no store property.
            string columnToFind = this.GetPropertyToColumnDictionary((EntityType)property.DeclaringType).GetValue(property.Name);
            EdmProperty toReturn = storeEntityType.Properties.FirstOrDefault(p => p.Name == columnToFind);
            return toReturn;
        }
       

        /// <summary>
        /// Gets the precision information of the property, given a provided space
        /// </summary>
        /// <param name="property">the EdmProperty to retrieve information about</param>
        /// <param name="space">the namespace space</param>
        /// <returns>the precision of the property as a string, given the provided parameters</returns>
        /// <remarks>
        /// The following mechanisms for retrieving precision are used, in this order:
        /// 1. A hard coded precision exists for the type.
        /// 2. The Precision Facet is filled in for the datatype
        /// 3. We retrieve the precision information from the EldeRia Type Shortcuts.
        /// </remarks>
        private int GetPrecision(EdmProperty property, DataSpace space)
        {
            int toReturn = 0;
            bool precisionFound = false;

            if (property.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
            {
                return toReturn;
            }
            
            string edmTypeName = property.TypeUsage.EdmType.Name;
            if (space == DataSpace.CSpace)
            {
                EdmProperty storeProperty = this.GetPropertyInStore(property);
                edmTypeName = (storeProperty != null) ? storeProperty.TypeUsage.EdmType.Name : property.TypeUsage.EdmType.Name;
            }

            if (!precisionFound)
            {
                if (_dbFixedTypesDefaultPrecisionAndScale.ContainsKey(edmTypeName))
                {
                    toReturn = _dbFixedTypesDefaultPrecisionAndScale.GetValue(edmTypeName).Value1;
                    precisionFound = true;
                }
            }

            if (!precisionFound)
            {
                Facet precisionFacet = property.TypeUsage.Facets.FirstOrDefault(f => f.Name == "Precision" && f.Value != null);
                if (precisionFacet != null)
                {
                    short result = 0;
                    // Precision and scale facets are parsed as Int16, so values outside that range
                    // fall through to the driver and shortcut defaults.
                    if (Int16.TryParse(precisionFacet.Value.ToString(), out result))
                    {
                        toReturn = result;
                        precisionFound = true;
                    }
                }
            }

            if (!precisionFound)
            {
                int dbType = this.GetDBType(edmTypeName);
                NETToDBTypeConversion conversion = _driverToUse.NETToDBTypeConversions.FirstOrDefault(tc => tc.DBType == dbType);
                if (conversion != null && conversion.PrecisionOverride != -1)
                {
                    toReturn = conversion.PrecisionOverride;
                    precisionFound = true;
                }
            }

            if (!precisionFound)
            {
                string typeShortcut = this.GetPropertyShortcutTypeName(property);
                TypeShortcut shortcut = _typeShorcutsDefaults.GetValue(typeShortcut);
                toReturn = (shortcut != null) ? shortcut.DefaultPrecision : 0;
                precisionFound = true;
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the scale information of the property, given a provided space
        /// </summary>
        /// <param name="property">the EdmProperty to retrieve information about</param>
        /// <param name="space">the namespace space</param>
        /// <returns>the scale of the property as a string, given the provided parameters</returns>
        /// <remarks>
        /// The following mechanisms for retrieving scale are used, in this order:
        /// 1. A hard coded scale exists for the type.
        /// 2. The Scale Facet is filled in for the datatype
        /// 3. We retrieve the scale information from the EldeRia Type Shortcuts
        /// </remarks>
        private int GetScale(EdmProperty property, DataSpace space)
        {
            int toReturn = 0;
            bool scaleFound = false;

            if (property.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
            {
                return toReturn;
            }

            string edmTypeName = property.TypeUsage.EdmType.Name;
            if (space == DataSpace.CSpace)
            {
                EdmProperty storeProperty = this.GetPropertyInStore(property);
                edmTypeName = (storeProperty != null) ? storeProperty.TypeUsage.EdmType.Name : property.TypeUsage.EdmType.Name;
            }

            if (!scaleFound)
            {
                if (_dbFixedTypesDefaultPrecisionAndScale.ContainsKey(edmTypeName))
                {
                    toReturn = _dbFixedTypesDefaultPrecisionAndScale.GetValue(edmTypeName).Value2;
                    scaleFound = true;
                }
            }

            if (!scaleFound)
            {
                Facet scaleFacet = property.TypeUsage.Facets.FirstOrDefault(f => f.Name == "Scale" && f.Value != null);
                if (scaleFacet != null)
                {
                    short result = 0;
                    if (Int16.TryParse(scaleFacet.Value.ToString(), out result))
                    {
                        toReturn = result;
                        scaleFound = true;
                    }
                }
            }

            if (!scaleFound)
            {
                int dbType = this.GetDBType(edmTypeName);
                NETToDBTypeConversion conversion = _driverToUse.NETToDBTypeConversions.FirstOrDefault(tc => tc.DBType == dbType);
                if (conversion != null && conversion.ScaleOverride != -1)
                {
                    toReturn = conversion.ScaleOverride;
                    scaleFound = true;
                }
            }

            if (!scaleFound)
            {
                string typeShortcut = this.GetPropertyShortcutTypeName(property);
                TypeShortcut shortcut = _typeShorcutsDefaults.GetValue(typeShortcut);
                toReturn = (shortcut != null) ? shortcut.DefaultScale : 0;
                scaleFound = true;
            }

            return toReturn;
        }

        /// <summary>
        /// Converts a name string to Pascal casing.  The string is expected to either be in camel casing or pascal casing when it is passed in
        /// </summary>
        /// <param name="input">the string to convert</param>
        /// <returns>A string in pascal casing</returns>
        public string ConvertToPascalCasing(string input)
        {
            string toReturn = string.Empty;

            // This splits on capitalised words and all-caps runs. Characters that match no word,
            // such as digits or underscores, are dropped. For example, "order_line" gives
            // "OrderLine".
            MatchCollection matches = Regex.Matches(input, "([A-Z]+(?=$|[A-Z][a-z])|[A-Z]?[a-z]+)");
            foreach (var item in matches)
            {
                var s = item.ToString();
                // One-letter parts are lower-cased, not capitalised. For example, "aB" gives "ab".
                toReturn += (s.Length == 1) ? s.ToLower() : string.Format("{0}{1}", s.Substring(0, 1).ToUpper(), s.Substring(1).ToLower());
            }
            return toReturn;
        }
        #endregion


        #region Normal Relationship Methods
        /// <summary>
        /// Determines the normal relationships to import and saves them to the passed in ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">The ImportableData object containing the main import information</param>
        public void DetermineNormalRelationshipsToImport(ImportableData secondLevelInfo)
        {
            var associationsToSearch = _context.MetadataWorkspace.GetItems<AssociationType>(DataSpace.CSpace)
                .Where(a => this.GetRelationshipType(a) != EntityRelationshipType.ManyToMany);
            foreach (AssociationType association in associationsToSearch)
            {
                Pair<EntityType, EntityType> entities = this.GetPkFkEntities(association);
                bool toImport = false;
                // Both ends must already be imported, so this has to run after
                // DetermineEntitiesToImport.
                toImport = entities.Value1 != null && _entityTypeToImportable.Keys.Contains(entities.Value1);
                toImport &= entities.Value2 != null && _entityTypeToImportable.Keys.Contains(entities.Value2);
                if (toImport)
                {
                    secondLevelInfo.Relationships.Add(this.GetImportable(association));
                }
            }
        }


        /// <summary>
        /// Gets the EldeRia ImportableNormalRelationship with all main info filled in, given an AssociationType as defined in the Conceptual Model
        /// </summary>
        /// <param name="association">The association type to convert.</param>
        /// <returns>An ImportableNormalRelationship based on the assocation type found in the conceptual model</returns>
        private ImportableNormalRelationship GetImportable(AssociationType association)
        {
            if (this.GetRelationshipType(association) == EntityRelationshipType.ManyToMany)
            {
                return null;
            }

            ImportableNormalRelationship toReturn = _normalRelationshipPerAssociationType.GetValue(association);
            if(toReturn != null)
            {
                return toReturn;
            }

            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(association);
            Pair<NavigationProperty, NavigationProperty> pkFkNavigators = this.GetPkFkNavigators(association);

            string startNav = pkFkNavigators.Value2 != null ? pkFkNavigators.Value2.Name : string.Empty;
            string endNav = pkFkNavigators.Value1 != null ? pkFkNavigators.Value1.Name : string.Empty;

            // The relationship starts at the FK side, so StartEntity is the FK entity and
            // StartNavigator is the navigator on that entity. This keeps it consistent with
            // ManyToOne from GetRelationshipType.
            toReturn = new ImportableNormalRelationship()
            {
                StartNavigator = startNav,
                StartEntity = this.GetImportable(pkFkEntities.Value2),
                EndNavigator = endNav,
                EndEntity = this.GetImportable(pkFkEntities.Value1),
                RelationshipType = this.GetRelationshipType(association),
                StartEntityIsPkSide = false,
                ModelOnly = false
            };

            toReturn.FieldRelationships.AddRange(this.GetRelationshipFields(association));
            // The PK side is optional when any FK field is nullable. For example, a nullable
            // CustomerId makes the Customer end optional.
            toReturn.EndEntityIsOptional = toReturn.FieldRelationships.Any(fr => fr.Value2.IsOptional);
            toReturn.StartEntityIsOptional = false;
            _normalRelationshipPerAssociationType.Add(association, toReturn);

            return toReturn;
        }


        /// <summary>
        /// Gets the field relationships for the association type provided.
        /// </summary>
        /// <param name="association">The association.</param>
        /// <returns></returns>
        private List<Pair<ImportableField, ImportableField>> GetRelationshipFields(AssociationType association)
        {
            List<Pair<ImportableField, ImportableField>> toReturn = new List<Pair<ImportableField, ImportableField>>();

            ReferentialConstraint constraint = association.ReferentialConstraints.FirstOrDefault();
            if (constraint != null)
            {
                // FromProperties and ToProperties line up by index: principal first, dependent
                // second. That matches the (PK, FK) order used throughout.
                for (int i = 0; i < constraint.FromProperties.Count; i++)
                {
                    toReturn.Add(new Pair<ImportableField,ImportableField>(this.GetImportable(constraint.FromProperties[i]), this.GetImportable(constraint.ToProperties[i])));
                }

                return toReturn;
            }

            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(association);

            // Independent associations have no referential constraint, so the FK columns are read
            // from the AssociationSetMapping in the MSL instead.
            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement associationMapping = _msl.Descendants(XName.Get("AssociationSetMapping", modelNamespace)).First(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == association.FullName);

            // The EndProperty for the PK role maps each PK property name to the FK column in the
            // store table.
            XElement endProperty = associationMapping.Descendants(XName.Get("EndProperty", modelNamespace)).First(ep => ep.Attribute("Name").Value == pkFkRoles.Value1.Name);
            var scalarProperties = endProperty.Elements(XName.Get("ScalarProperty", modelNamespace));

            EntityType storeEntityType = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.SSpace).First(e => e.Name == associationMapping.Attribute("StoreEntitySet").Value);

            foreach (XElement scalarPropertyElement in scalarProperties)
            {
                string propertyName = scalarPropertyElement.Attribute("Name").Value;
                EdmProperty principalProperty = pkFkEntities.Value1.Properties.First(p => p.Name == propertyName);
                string columnName = scalarPropertyElement.Attribute("ColumnName").Value;
                EdmProperty foreignKeyPropertyInStore = storeEntityType.Properties.First(p => p.Name == columnName);
                // The column name becomes the new FK field name. It is made CLS compliant and then
                // unique among the FK entity's property names, so it cannot clash with an existing
                // property. For example, a column named like an existing property gets a distinct
                // name.
                columnName = CoreUtils.MakeCLSCompliantName(columnName, true, true, true);
                columnName = CoreUtils.MakeUniqueName(pkFkEntities.Value2.Properties.Select(p => p.Name), columnName, true);

                ImportableField principalField = GetImportable(principalProperty);
                // The FK field is built from the store column, so its type and lengths come from
                // the store. Its nullability is taken from the column too.
                ImportableField foreignKeyField = GetImportable(foreignKeyPropertyInStore, pkFkEntities.Value2, columnName, foreignKeyPropertyInStore.Nullable);
                toReturn.Add(new Pair<ImportableField, ImportableField>(principalField, foreignKeyField));
            }

            return toReturn;
        }
        #endregion

        #region Indirect Relationship Methods
        /// <summary>
        /// Determines the indirect relationships to import and saves them to the ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        public void DetermineIndirectRelationshipsToImport(ImportableData secondLevelInfo)
        {
            var associationsToSearch = _context.MetadataWorkspace.GetItems<AssociationType>(DataSpace.CSpace)
                .Where(a => this.GetRelationshipType(a) == EntityRelationshipType.ManyToMany);
            foreach (AssociationType association in associationsToSearch)
            {
                Pair<EntityType, EntityType> entities = this.GetPkFkEntities(association);
                bool toImport = false;
                // Both ends must already be imported, so this has to run after
                // DetermineEntitiesToImport.
                toImport = entities.Value1 != null && _entityTypeToImportable.Keys.Contains(entities.Value1);
                toImport &= entities.Value2 != null && _entityTypeToImportable.Keys.Contains(entities.Value2);
                if (toImport)
                {
                    secondLevelInfo.Relationships.Add(this.GetImportableIndirectRelationship(association, secondLevelInfo));
                }
            }
        }


        /// <summary>
        /// Gets the EldeRia ImportableIndirectRelationship with all main info filled in, given an AssociationType as defined in the Conceptual Model
        /// </summary>
        /// <param name="association">The association type to convert.</param>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        /// <returns>An ImportableIndirectRelationship based on the assocation type found in the conceptual model</returns>
        private ImportableIndirectRelationship GetImportableIndirectRelationship(AssociationType association, ImportableData secondLevelInfo)
        {
            if (this.GetRelationshipType(association) != EntityRelationshipType.ManyToMany)
            {
                return null;
            }

            ImportableIndirectRelationship toReturn = _indirectRelationshipPerAssociationType.GetValue(association);
            if (toReturn != null)
            {
                return toReturn;
            }
            
            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(pkFkRoles);

            Pair<NavigationProperty, NavigationProperty> pkFkNavigators = this.GetPkFkNavigators(association);

            ImportableNormalRelationship firstRelationship, secondRelationship;
            ImportableEntity intermediateEntity = this.GetImportableForIntermediateEntity(association, secondLevelInfo, out firstRelationship, out secondRelationship);

            // In a many-to-many relationship, Value1 is simply the first declared end, so the
            // start and end follow declaration order.
            string startNav = pkFkNavigators.Value1 == null ? string.Empty : pkFkNavigators.Value1.Name;
            string endNav = pkFkNavigators.Value2 == null ? string.Empty : pkFkNavigators.Value2.Name;

            toReturn = new ImportableIndirectRelationship()
            {
                EndNavigator = endNav,
                RelationshipType = EntityRelationshipType.ManyToMany,
                StartNavigator = startNav,
                FirstRelationship = firstRelationship,
                SecondRelationship = secondRelationship,
                StartEntity = this.GetImportable(pkFkEntities.Value1),
                EndEntity = this.GetImportable(pkFkEntities.Value2)
            };

            _indirectRelationshipPerAssociationType.Add(association, toReturn);
            return toReturn;
        }

        /// <summary>
        /// Gets the importable normal relationship to import.
        /// </summary>
        /// <param name="pkSideEntity">The pk side entity.</param>
        /// <param name="intermediateEntity">The intermediate entity.</param>
        /// <returns>A normal relationship that is designed to be imported into the EldeRia Model</returns>
        private ImportableNormalRelationship GetImportableNormalRelationshipForIntermediateEnd(ImportableEntity pkSideEntity, ImportableEntity intermediateEntity)
        {
            ImportableNormalRelationship toReturn = new ImportableNormalRelationship()
            {
                StartNavigator = string.Empty,
                StartEntity = intermediateEntity,
                EndNavigator = string.Empty,
                EndEntity = pkSideEntity,
                RelationshipType = EntityRelationshipType.ManyToOne,
                StartEntityIsPkSide = false,
                EndEntityIsOptional = false,
                ModelOnly = false,
                StartEntityIsOptional = false
            };

            // Each identifying field of the PK side is copied into the intermediate entity, and
            // the copy is paired with the original as the FK field. For example, a PK side with
            // key Id gives the intermediate entity a field Id.
            foreach (ImportableField field in pkSideEntity.Fields.Where(f => f.IsPartOfIdentifyingFields))
            {
                ImportableField fieldCopy = this.CreateImportableFieldCopy(field);
                intermediateEntity.Fields.Add(fieldCopy);
                toReturn.FieldRelationships.Add(new Pair<ImportableField, ImportableField>(field, fieldCopy));
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the importable for intermediate entity.
        /// </summary>
        /// <param name="association">The association.</param>
        /// <param name="secondLevelInfo">The second level info.</param>
        /// <param name="firstIntermediateRelationshipImportable">The first intermediate relationship importable.</param>
        /// <param name="secondIntermediateRelationshipImportable">The second intermediate relationship importable.</param>
        /// <returns>The Importable intermediate entity to be created in the Importer</returns>
        private ImportableEntity GetImportableForIntermediateEntity(AssociationType association, ImportableData secondLevelInfo, out ImportableNormalRelationship firstIntermediateRelationshipImportable, out ImportableNormalRelationship secondIntermediateRelationshipImportable)
        {
            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement associationMapping = _msl.Descendants(XName.Get("AssociationSetMapping", modelNamespace)).First(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == association.FullName);

            // The store table named in the AssociationSetMapping is the link table of the
            // many-to-many association.
            EntityType storeEntityType = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.SSpace).FirstOrDefault(e => e.Name == associationMapping.Attribute("StoreEntitySet").Value);
            string groupName = this.GetGroupNameToUse(storeEntityType);

            ImportableEntity toReturn = new ImportableEntity()
            {
                Group = groupName,
                DiscriminatorField = null,
                DiscriminatorValue = null,
                InheritanceType = InheritanceHierarchyType.None,
                IsAbstract = false,
                Name = this.ConvertToPascalCasing(storeEntityType.Name)
            };

            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(pkFkRoles);

            ImportableEntity pkSideEntity = this.GetImportable(pkFkEntities.Value1);
            ImportableEntity fkSideEntity = this.GetImportable(pkFkEntities.Value2);

            firstIntermediateRelationshipImportable = GetImportableNormalRelationshipForIntermediateEnd(pkSideEntity, toReturn);
            secondIntermediateRelationshipImportable = GetImportableNormalRelationshipForIntermediateEnd(fkSideEntity, toReturn);

            // This adds the intermediate entity and its two relationships straight to the import
            // data. The caller only adds the indirect relationship itself. The per-association
            // cache in GetImportableIndirectRelationship keeps a repeated call from adding them
            // twice.
            secondLevelInfo.Entities.Add(toReturn);
            // The intermediate entity is keyed by its store EntityType. That lets
            // DetermineMappingsAndMetaDataToImport find it, and GetEntityTypeInStore then finds no
            // EntityTypeMapping for it, so the store type itself is used as the mapping target.
            _entityTypeToImportable.Add(storeEntityType, toReturn);

            secondLevelInfo.Relationships.Add(firstIntermediateRelationshipImportable);
            secondLevelInfo.Relationships.Add(secondIntermediateRelationshipImportable);
            return toReturn;
        }
        #endregion


        #region Roundtrip Helper Methods
        /// <summary>
        /// Gets the PK and FK relationship roles.
        /// </summary>
        /// <param name="association">The association.</param>
        /// <returns>A pair containing the relationship role that is on the primary key side, and the FK side</returns>
        private Pair<RelationshipEndMember, RelationshipEndMember> GetPkFkEnds(AssociationType association)
        {
            ReferentialConstraint constraint = association.ReferentialConstraints.FirstOrDefault();

            Pair<RelationshipEndMember, RelationshipEndMember> results = new Pair<RelationshipEndMember, RelationshipEndMember>();

            // A many-to-many association has no PK side, so the ends are returned in declaration
            // order.
            bool isManyToManyAccordingToConceptualModel = association.RelationshipEndMembers.Where(m => m.RelationshipMultiplicity == RelationshipMultiplicity.Many).Count() == 2;
            if (isManyToManyAccordingToConceptualModel)
            {
                results.Value1 = association.RelationshipEndMembers[0];
                results.Value2 = association.RelationshipEndMembers[1];
                return results;
            }
            
            if (constraint != null)
            {
                // With a referential constraint, the From role is the principal (PK) side and the
                // To role is the dependent (FK) side.
                results.Value1 = constraint.FromRole;
                results.Value2 = constraint.ToRole;
            }
            else if (association.RelationshipEndMembers.Where(m => m.RelationshipMultiplicity == RelationshipMultiplicity.Many).Count() == 0)
            {
                // Without a constraint and without a Many end, the One end is taken as the
                // PK side and the ZeroOrOne end as the FK side.
                results.Value1 = association.RelationshipEndMembers.FirstOrDefault(m => m.RelationshipMultiplicity == RelationshipMultiplicity.One);
                results.Value2 = association.RelationshipEndMembers.FirstOrDefault(m => m.RelationshipMultiplicity == RelationshipMultiplicity.ZeroOrOne);
            }
            else
            {
                // Without a constraint on a one-to-many, the non-Many end is the PK side.
                results.Value1 = association.RelationshipEndMembers.FirstOrDefault(m => m.RelationshipMultiplicity != RelationshipMultiplicity.Many);
                results.Value2 = association.RelationshipEndMembers.FirstOrDefault(m => m.RelationshipMultiplicity == RelationshipMultiplicity.Many);
            }
            return results;
        }


        /// <summary>
        /// Gets the PK and FK entities.
        /// </summary>
        /// <param name="pkFkRoles">The pk fk roles.</param>
        /// <returns>A Pair containing fhe Entity type on the Primary Key side, and the one on the Foreign Key side</returns>
        private Pair<EntityType, EntityType> GetPkFkEntities(Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles)
        {
            EntityType pkEntity = null;
            if (pkFkRoles.Value1 != null)
            {
                pkEntity = (EntityType)pkFkRoles.Value1.TypeUsage.EdmType.MetadataProperties.FirstOrDefault(mp => mp.Name == "ElementType").Value;
            }

            EntityType fkEntity = null;
            if (pkFkRoles.Value2 != null)
            {
                fkEntity = (EntityType)pkFkRoles.Value2.TypeUsage.EdmType.MetadataProperties.FirstOrDefault(mp => mp.Name == "ElementType").Value;
            }

            return new Pair<EntityType, EntityType>(pkEntity, fkEntity);
        }


        /// <summary>
        /// Gets the PK and FK entities.
        /// </summary>
        /// <param name="association">The association.</param>
        /// <returns>A Pair containing fhe Entity type on the Primary Key side, and the one on the Foreign Key side</returns>
        private Pair<EntityType, EntityType> GetPkFkEntities(AssociationType association)
        {
            Pair<RelationshipEndMember, RelationshipEndMember> results = this.GetPkFkEnds(association);
            return GetPkFkEntities(results);
        }


        /// <summary>
        /// Gets the pk fk navigators
        /// </summary>
        /// <param name="association">The association.</param>
        /// <returns>A pair containing the named navigation properties for the provided association</returns>
        private Pair<NavigationProperty, NavigationProperty> GetPkFkNavigators(AssociationType association)
        {
            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(pkFkRoles);

            NavigationProperty pkNav = null;
            if (pkFkEntities.Value1 != null)
            {
                // A navigator is matched by the role it points to and by the association's
                // FullName. That tells apart several associations between the same two entities.
                pkNav = pkFkEntities.Value1.NavigationProperties.FirstOrDefault(n => n.ToEndMember.Name == pkFkRoles.Value2.Name && n.RelationshipType.FullName == association.FullName);
            }

            NavigationProperty fkNav = null;
            if (pkFkEntities.Value2 != null)
            {
                fkNav = pkFkEntities.Value2.NavigationProperties.FirstOrDefault(n => n.ToEndMember.Name == pkFkRoles.Value1.Name && n.RelationshipType.FullName == association.FullName);
            }

            return new Pair<NavigationProperty, NavigationProperty>(pkNav, fkNav);
        }


        /// <summary>
        /// Gets the type of the relationship
        /// </summary>
        /// <param name="association">the association</param>
        /// <returns>The EntityRelationshipType corresponding to the association provided</returns>
        private EntityRelationshipType GetRelationshipType(AssociationType association)
        {
            EntityRelationshipType toReturn = EntityRelationshipType.OneToOne;

            Pair<RelationshipEndMember, RelationshipEndMember> pkFkRoles = this.GetPkFkEnds(association);
            // The relationship type is seen from the FK side. Many on the FK side with a single PK
            // side gives ManyToOne, and Many on both sides gives ManyToMany.
            if (pkFkRoles.Value2.RelationshipMultiplicity == RelationshipMultiplicity.Many)
            {
                if (pkFkRoles.Value1.RelationshipMultiplicity == RelationshipMultiplicity.Many)
                {
                    toReturn = EntityRelationshipType.ManyToMany;
                }
                else
                {
                    toReturn = EntityRelationshipType.ManyToOne;
                }
            }
            else if (pkFkRoles.Value1.RelationshipMultiplicity == RelationshipMultiplicity.Many)
            {
                toReturn = EntityRelationshipType.OneToMany;
            }
            else
            {
                toReturn = EntityRelationshipType.OneToOne;
            }

            return toReturn;
        }
        #endregion


        #region ValueType Methods
        /// <summary>
        /// Gets the raw complex types.
        /// </summary>
        /// <param name="toReturn">List of entities, Value Types or inheritance edges found in the edmx</param>
        public void GetRawValueTypes(List<RawImportableElementDefinition> toReturn)
        {
            var complexTypes = _context.MetadataWorkspace.GetItems<ComplexType>(DataSpace.CSpace);
            foreach (ComplexType complexType in complexTypes)
            {
                RawImportableElementDefinition rawElement = new RawImportableEntityModelElementDefinition(ImportableElementType.ValueType, complexType.Name, string.Empty);


                // The ObjectID links the user's choice back to the ComplexType. Value types start
                // with no group.
                _complexTypePerRawElementObjectID.Add(rawElement.ObjectID, complexType);
                toReturn.Add(rawElement);
            }
        }


        /// <summary>
        /// Determines the value types to import and saves them into the ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        /// <param name="elementsToImport">the raw elements chosen for import</param>
        public void DetermineValueTypesToImport(ImportableData secondLevelInfo, List<RawImportableElementDefinition> elementsToImport)
        {
            HashSet<ComplexType> complexTypesFound = new HashSet<ComplexType>();
            Dictionary<ComplexType, string> complexTypeToDestinationGroupName = new Dictionary<ComplexType, string>();

            foreach (RawImportableEntityModelElementDefinition elementToImport in elementsToImport.Where(re => re.ElementType == ImportableElementType.ValueType))
            {
                ComplexType complexType = _complexTypePerRawElementObjectID.GetValue(elementToImport.ObjectID);
                if (complexType != null)
                {
                    complexTypesFound.Add(complexType);
                    // Add throws if two chosen raw elements resolve to the same complex type.
                    complexTypeToDestinationGroupName.Add(complexType, elementToImport.DestinationGroupName);
                }
            }

            complexTypesFound.AddRange(_entityTypeToImportable.Keys.SelectMany(entity => entity.Properties, (entity, field) => new { entity, field })
                .Where(a => a.field.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
                .Select(a => a.field.TypeUsage.EdmType as ComplexType));

            foreach (ComplexType complexType in complexTypesFound)
            {
                ImportableValueType toAdd = this.GetImportable(complexType);
                string groupName = complexTypeToDestinationGroupName.GetValue(complexType);
                if(groupName != null)
                {
                    toAdd.Group = groupName;
                }

                secondLevelInfo.ValueTypes.Add(toAdd);
            }
        }


        /// <summary>
        /// Gets the EldeRia ImportableValueType with all main info filled in, given a ComplexType as defined in the conceptual model
        /// </summary>
        /// <param name="complexType">The complex type to convert to an ImportableValueType</param>
        /// <returns>An ImportableValueType based off the provided ComplexType specified</returns>
        private ImportableValueType GetImportable(ComplexType complexType)
        {
            ImportableValueType toReturn = _complexTypeToImportable.GetValue(complexType);
            if (toReturn != null)
            {
                return toReturn;
            }

            toReturn = new ImportableValueType()
            {
                Group = string.Empty,
                Name = complexType.Name
            };

            // The value type is cached before its fields are built, so a self-reference cannot
            // recurse without end.
            _complexTypeToImportable.Add(complexType, toReturn);

            GetImportableFields(toReturn.Fields, complexType);
            return toReturn;
        }


        /// <summary>
        /// Gets the importable fields of the given value type.
        /// </summary>
        /// <param name="toFill">The list to fill.</param>
        /// <param name="element">The element.</param>
        private void GetImportableFields(ICollection<ImportableField> toFill, ComplexType element)
        {
            ImportableField field;
            foreach (EdmProperty property in element.Properties)
            {
                field = this.GetImportable(property, (EdmType)property.DeclaringType);
                if (field != null)
                {
                    toFill.Add(field);
                }
            }
        }
        #endregion


        #region Inheritance Methods
        /// <summary>
        /// Determines the inheritance edges to import and saves them into the ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>       
        public void DetermineInheritanceEdgesToImport(ImportableData secondLevelInfo)
        {
            IEnumerable<EntityType> entities = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.CSpace).Where(e => e.BaseType != null);
          
            foreach (EntityType entity in entities)
            {
                EntityType baseType = (EntityType)entity.BaseType;
                // An edge is created only when both sub and super type are imported.
                if (!_entityTypeToImportable.ContainsKey(entity) || !_entityTypeToImportable.ContainsKey(baseType))
                {
                    continue;
                }
                
                ImportableInheritanceEdge ancestor = new ImportableInheritanceEdge()
                {
                    SubType = this.GetImportable(entity),
                    SuperType = this.GetImportable(baseType)
                };

                secondLevelInfo.InheritanceEdges.Add(ancestor);
            }
        }


        /// <summary>
        /// Gets the discriminator EdmProperty from the provided EntityType
        /// </summary>
        /// <param name="entity">the EntityType to retrieve the EdmProperty from</param>
        /// <returns>A populated EdmProperty based off the provided EntityType</returns>
        /// <remarks>Will cache all retrieved EdmProperties from a given EntityType off instead of calling back to the EF multiple times</remarks>
        private EdmProperty GetDiscriminatorProperty(EntityType entity)
        {
            if (_entityTypeDiscriminatorProperty.Keys.Contains(entity))
            {
                return _entityTypeDiscriminatorProperty[entity];
            }

            EdmProperty toReturn = null;
            // The mapping is always read from the top of the hierarchy. In a single-table
            // hierarchy only the root mapping names the shared table.
            EntityType entityToCheck = this.GetTopBaseType(entity);

            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement entityMapping = _msl.Descendants(XName.Get("EntityTypeMapping", modelNamespace))
                .FirstOrDefault(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == entityToCheck.FullName);

            // When no mapping is found, nothing is cached, so later calls search the MSL again.
            if (entityMapping == null)
            {
                return toReturn;
            }

            XElement mappingFragment = entityMapping.Descendants(XName.Get("MappingFragment", modelNamespace)).FirstOrDefault();
            // The first Condition that has a ColumnName in the first MappingFragment is taken as
            // the discriminator. Conditions on properties, without a ColumnName, are ignored.
            XElement discriminatorCondition = mappingFragment.Elements(XName.Get("Condition", modelNamespace)).Where(sp => sp.Attribute("ColumnName") != null).FirstOrDefault();

            if (discriminatorCondition != null)
            {
                string columnName = discriminatorCondition.Attribute("ColumnName").Value;
                string mappingStoreEntitySet = mappingFragment.Attribute("StoreEntitySet").Value;
                EntityType storeEntityType = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.SSpace).FirstOrDefault(e => e.Name == mappingStoreEntitySet);
                // The returned property belongs to the store (SSpace) type, not to the conceptual
                // entity.
                toReturn = storeEntityType.Properties.Where(p => p.Name == columnName).First();
                // The result is cached for this entity and its direct subtypes only. Deeper
                // subtypes are resolved on their own call, which reads the same root mapping
                // again.
                _entityTypeDiscriminatorProperty.Add(entity, toReturn);
                var subTypes = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.CSpace)
                    .Where(e => e.BaseType != null && e.BaseType.FullName == entity.FullName);
                foreach(EntityType subType in subTypes)
                {
                    if(!_entityTypeDiscriminatorProperty.ContainsKey(subType))
                    {
                        _entityTypeDiscriminatorProperty.Add(subType, toReturn);
                    }
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the importable from discriminator property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private ImportableField GetImportableFromDiscriminatorProperty(EdmProperty property, EntityType entity)
        {
            if (property == null)
            {
                return null;
            }

            string propertyName = this.ConvertToPascalCasing(property.Name);
            ImportableField toReturn = this.GetImportable(property, entity, propertyName, property.Nullable);
            return toReturn;
        }


        /// <summary>
        /// Gets the value of the discriminator for a given EntityType
        /// </summary>
        /// <param name="entity">the EntityType to retrieve the discriminator value of</param>
        /// <returns>Returns the raw value of the discriminator for the provided EntityType, stored as an object</returns>
        private object GetDiscriminatorValue(EntityType entity)
        {
            EdmProperty discriminatorProperty = this.GetDiscriminatorProperty(entity);
            if (discriminatorProperty == null)
            {
                return null;
            }

            object toReturn = null;

            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement mappingFragment = _msl.Descendants(XName.Get("EntityTypeMapping", modelNamespace))
                .First(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == entity.FullName)
                .Descendants(XName.Get("MappingFragment",modelNamespace)).FirstOrDefault();

            // The Condition is matched on the discriminator column name, so each type's own
            // fragment supplies its own value.
            XElement discriminatorCondition = mappingFragment.Elements(XName.Get("Condition",modelNamespace)).Where(sp => sp.Attribute("ColumnName") != null && sp.Attribute("ColumnName").Value == discriminatorProperty.Name).FirstOrDefault();
            if (discriminatorCondition != null)
            {
                object rawValue = discriminatorCondition.Attribute("Value").Value;
                toReturn = this.GetRealDiscriminatorValue(rawValue, discriminatorProperty);
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the real discriminator value casted to the proper type.
        /// </summary>
        /// <param name="value">The value to cast.</param>
        /// <param name="discriminatorProperty">The discriminator property containing info about the underlying type.</param>
        /// <returns>An Object representing the value cast to it's primitive type</returns>
        private object GetRealDiscriminatorValue(object value, EdmProperty discriminatorProperty)
        {
            // For a type derived from a primitive, the base primitive supplies the CLR type.
            PrimitiveType dataType = (PrimitiveType)(discriminatorProperty.TypeUsage.EdmType.BaseType ?? discriminatorProperty.TypeUsage.EdmType);
            Type clrType = dataType.ClrEquivalentType;
            // The Condition value is text from the MSL. It is converted to the CLR type of the
            // discriminator column, for example "2" becomes 2 for an Int32 column. It throws if
            // the text does not fit that type.
            object toReturn = Convert.ChangeType(value, clrType);
            return toReturn;
        }


        /// <summary>
        /// Gets the type of the top base.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        private EntityType GetTopBaseType(EntityType entity)
        {
            if (entity.BaseType == null)
            {
                return entity;
            }

            // This walks the BaseType chain up to the root. A type without a base is its own root.
            return GetTopBaseType((EntityType)entity.BaseType);
        }


        /// <summary>
        /// Gets the ancestors of the provided EntityType
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>A HashSet containing all ancestors of the provided EntityType</returns>
        private HashSet<EntityType> GetAncestors(EntityType entity)
        {
            HashSet<EntityType> toReturn = new HashSet<EntityType>();
            
            if (entity.BaseType != null)
            {
                toReturn.Add((EntityType)entity.BaseType);
                // Ancestors are returned nearest first, up to the root. For example, C : B : A
                // gives {B, A}.
                toReturn.AddRange(GetAncestors((EntityType)entity.BaseType));
            }

            return toReturn;
        }
        #endregion


        #region TypeShortcuts methods
        /// <summary>
        /// Determines the type shortcuts to import and saves them into the ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        public void DetermineTypeShortcutsToImport(ImportableData secondLevelInfo)
        {
            foreach (TypeShortcut shortcut in _typeShorcutsDefaults.Values)
            {
                // The defaults are keyed by shortcut name, so each name is added once.
                secondLevelInfo.TypeShortcuts.Add(new ImportableTypeShortcut(shortcut));
            }
        }
        #endregion


        #region Database Methods
        /// <summary>
        /// Initializes the schema information.
        /// </summary>
        protected void InitializeSchemaInfo(string entryExeLocation)
        {
            LoadDriverInformation(entryExeLocation);
            // This must follow LoadDriverInformation because it asks the driver for sequences.
            SetDefaultSequenceRetrievalMethod(_providerManifestTokenToUse);

            _entityTypeToStoreEntityType = new Dictionary<EntityType, EntityType>();
            _propertyToStoreProperty = new Dictionary<EdmProperty, EdmProperty>();
            _storeEntityTypeToImportable = new Dictionary<EntityType, ImportableDBTable>();
            _storePropertyToImportable = new Dictionary<EdmProperty, ImportableDBField>();
            _mappingPerEntityType = new Dictionary<EntityType, GroupableModelElementMapping>();
            _importableFieldToImportableDBField = new Dictionary<ImportableField, ImportableDBField>();
            _importableEntityToImportableDBTable = new Dictionary<ImportableEntity, ImportableDBTable>();
        }


        /// <summary>
        /// Loads information into the _driverToUse Member.
        /// </summary>
        /// <param name="entryExeLocation">The entry exe location.</param>
        private void LoadDriverInformation(string entryExeLocation)
        {
            EntityConnectionStringBuilder connectionBuilder = new EntityConnectionStringBuilder(_context.Connection.ConnectionString);
            _providerName = connectionBuilder.Provider;
            _driverID = ProviderNameToDriverID(_providerName);

            StringBuilder inMemoryLogger = new StringBuilder();

            // Core messages are buffered in memory and not shown. Failures surface through the
            // ImporterAbortException below.
            Action<string, string> loggingFunction = (message, caption) => { inMemoryLogger.AppendFormat("{0}:: {1}{2}", caption, message, Environment.NewLine); };           
            try
            {
                string coreLocation = Path.GetDirectoryName(typeof(CoreStateSingleton).Assembly.Location);
                // A core the host program has initialized already is used as it is: initializing it
                // again repeats its licence check and loads its drivers a second time.
                if(!CoreStateSingleton.GetInstance().IsInitialized)
                {
                    CoreStateSingleton.GetInstance().Initialize(coreLocation, loggingFunction, loggingFunction, loggingFunction);
                    
                    // The driver configuration is read from the entry executable's config file, so
                    // that path must point to the host application.
                    System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(entryExeLocation);
                    CoreStateSingleton.GetInstance().ConfigurationSettings = new ApplicationConfiguration(config, coreLocation);
                    CoreStateSingleton.GetInstance().LoadObjectsAndConfigData();
                }

                // An unknown provider gives an empty driver ID here. A null driver aborts below.
                _driverToUse = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_driverID, false);
            }
            catch(Exception ex)
            {
                // wrap inner first, outer will be the EldeRia Specific ImporterAbortException
                throw new ImporterAbortException(string.Format("Could not load provider '{0}'.", _providerName), ex);
            }

            // Every later type lookup uses the driver, so the import cannot continue without one.
            if (_driverToUse == null)
	        {
	            // could not load driver, abort
                throw new ImporterAbortException(string.Format("Could not load provider '{0}'.", _providerName));
	        }
        }


        /// <summary>
        /// Converts the name of an ADO.NET provider into an EldeRia Driver ID.
        /// </summary>
        /// <param name="providerName">the name of the ADO.NET provider</param>
        /// <returns></returns>
        private static string ProviderNameToDriverID(string providerName)
        {
            string toReturn;
            switch (providerName)
            {
                case "System.Data.SqlClient":
                    toReturn = "2D18D138-1DD2-467E-86CC-4838250611AE";
                    break;
                case "iAnywhere.Data.SQLAnywhere":
                    toReturn = "3FABDE1A-21DF-4fcb-96FD-BBFA8F18B1EA";
                    break;
                case "Devart.Data.MySql":
                    toReturn = "758A392F-06F3-498b-AED9-D85A4C795BDA";
                    break;
                case "Npgsql":
                    toReturn = "88EBFD8C-CBDD-4452-88AF-1C99E41A123F";
                    break;
                case "IBM.Data.DB2":
                    toReturn = "BB438EBA-A0B5-4236-A2B8-64D828A138AF";
                    break;
                case "FirebirdSql.Data.FirebirdClient":
                    toReturn = "BCF16BE3-7E29-4E07-AC27-9FBF79D3CA7A";
                    break;
                case "Oracle.DataAccess.Client":
                    toReturn = "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74";
                    break;
                default:
                    toReturn = string.Empty;
                    break;
            }

            return toReturn;
        }


        /// <summary>
        /// Sets the default sequence retrieval method based on the provider manifest token we pulled out of the schema information.
        /// </summary>
        /// <param name="providerManifestToken">The MSL driver manifest retrieved from the edmx.</param>
        /// <remarks>This method forces the EldeRia Importer to always use non-custom driver sequence retrieval</remarks>
        public void SetDefaultSequenceRetrievalMethod(string providerManifestToken)
        {
            // The first system sequence of the driver is used for every identity column. The token
            // argument does not affect the choice.
            DBSequence systemSequenceToUse = _driverToUse.GetAllSystemSequences().FirstOrDefault();
            if (systemSequenceToUse != null)
            {
                _defaultImportableSequenceToUse = new ImportableDBSequence()
                {
                    Name = systemSequenceToUse.Name, IsSystemSequence = true
                };
            }
        }


        /// <summary>
        /// Determines the mappings and meta data to import and saves them into the ImportableData object
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        public void DetermineMappingsAndMetaDataToImport(ImportableData secondLevelInfo)
        {
            ImportableDBData dbData = new ImportableDBData() { DriverID = _driverID };
            ImportableMappingData mappingData = new ImportableMappingData() { DriverID = _driverID };
            
            foreach (EntityType toBeImported in _entityTypeToImportable.Keys)
            {
                this.CreateImportableDataAndMappings(toBeImported, dbData, mappingData);
            }

            // FK constraints are only looked for when at least one table was imported.
            if (!dbData.IsEmpty())
            {
                this.DetermineFKConstraintsToImport(dbData);
            }

            secondLevelInfo.DBData.Add(dbData);
            secondLevelInfo.MappingData.Add(mappingData);

            // This must run after the mapping data is added, because it walks
            // secondLevelInfo.MappingData.
            this.PostProcessTypeMappings(secondLevelInfo);
        }


        /// <summary>
        /// Creates the importable data and mappings for the given entity, saving them to the provided ImportableDBData and ImportableMappingData objects
        /// </summary>
        /// <param name="entity">the entity to process</param>
        /// <param name="dbData">The ImportableData object containing the main DB import information</param>
        /// <param name="mappingData">the ImportableData object containing the main mapping import data</param>
        private void CreateImportableDataAndMappings(EntityType entity, ImportableDBData dbData, ImportableMappingData mappingData)
        {
            ImportableEntity importableEntity = _entityTypeToImportable.GetValue(entity);
            if (importableEntity == null)
            {
                return;
            }

            // Intermediate entities are keyed by their store type and have no EntityTypeMapping,
            // so the store type itself serves as the target.
            EntityType storeEntityType = this.GetEntityTypeInStore(entity);
            if (storeEntityType == null)
            {
                storeEntityType = entity;
            }
            
            ImportableDBTable target = this.GetImportableTarget(storeEntityType);
            if(target == null)
            {
                return;
            }
            
            ImportableGroupableModelElementMapping<ImportableEntity> mapping = this.GetImportableMapping(entity, storeEntityType);
            if (mapping == null)
            {
                return;
            }

            dbData.Add(target);
            mappingData.Add(mapping);
        }


        /// <summary>
        /// Gets the importable mapping based off the provided conceptual model EntityType
        /// </summary>
        /// <param name="entity">the EntityType to map with</param>
        /// <param name="storeEntity">the store EntityType to map with</param>
        /// <returns>An ImportableGroupableModelElementMapping with field mappings on all fields except zero or one-to-one dependent fields
        /// (those are mapped on the pk side)</returns>
        private ImportableGroupableModelElementMapping<ImportableEntity> GetImportableMapping(EntityType entity, EntityType storeEntity)
        {
            if (entity == null || storeEntity == null)
            {
                return null;
            }

            ImportableEntity importableEntity = _entityTypeToImportable.GetValue(entity);
            ImportableDBTable importableDbTable = _storeEntityTypeToImportable.GetValue(storeEntity);
            Dictionary<string, string> propertyToColumnMapping = this.GetPropertyToColumnDictionary(entity);

            ImportableGroupableModelElementMapping<ImportableEntity> toReturn = new ImportableGroupableModelElementMapping<ImportableEntity>()
            {
                MappedElement = importableEntity,
                MappedTarget = importableDbTable
            };

            // Single-table subtypes get no field mappings of their own. Their fields map through
            // the shared table of the root.
            if (importableEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy && entity.BaseType != null)
            {
                return toReturn;
            }

            foreach (var field in importableEntity.Fields)
            {
                // Unmapped fields fall back to their own name, the discriminator field to its column. The column lookup ignores case.
                string targetFieldName = propertyToColumnMapping.GetValue(field.Name) ?? ((field == importableEntity.DiscriminatorField) ? this.GetDiscriminatorProperty(entity).Name : field.Name);
                ImportableDBField targetImportableField = importableDbTable.Fields.FirstOrDefault(f => f.FieldName.ToLower() == targetFieldName.ToLower());

                // A field already mapped by name is not mapped twice.
                if (!toReturn.FieldMappings.Any(fm => fm.MappedField.ReferredField.Name == field.Name))
                {
                    EdmProperty eProperty = entity.Properties.Any(p => p.Name == field.Name) ? entity.Properties.GetValue(field.Name, true) : null;
                    if (eProperty != null && eProperty.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
                    {
                        this.AddComplexMappings(importableDbTable, propertyToColumnMapping, toReturn, eProperty);
                    }
                    else
                    {
                        toReturn.FieldMappings.Add(GetImportableMapping(field, targetImportableField));
                    }
                }
            }

            // Target-per-entity subtypes also map the root's identifying fields onto their own
            // table's key columns.
            if (importableEntity.InheritanceType == InheritanceHierarchyType.TargetPerEntity && entity.BaseType != null)
            {
                EntityType baseType = this.GetTopBaseType(entity);
                ImportableEntity baseTypeEntity = _entityTypeToImportable.GetValue(baseType);
                var subTypeFields = baseTypeEntity.Fields.Where(f => f.IsPartOfIdentifyingFields);
                foreach(ImportableField field in subTypeFields)
                {
                    string columnName = propertyToColumnMapping.GetValue(field.Name);
                    ImportableDBField targetImportableField = importableDbTable.Fields.FirstOrDefault(f => f.FieldName == columnName);
                    toReturn.FieldMappings.Add(this.GetImportableMapping(field, targetImportableField));
                }
            }

            // This runs once per entity, because the entity keys of _entityTypeToImportable are
            // unique.
            _importableEntityToImportableDBTable.Add(importableEntity, importableDbTable);
            return toReturn;
        }


        /// <summary>
        /// Adds the complex field mappings to the current mapping.
        /// </summary>
        /// <param name="mappedTarget">The mapped target.</param>
        /// <param name="propertyNameToColumnName">Name of the property to column.</param>
        /// <param name="toReturn">The mapping object to continue adding mappings to.</param>
        /// <param name="property">The property.</param>
        private void AddComplexMappings(ImportableDBTable mappedTarget, Dictionary<string, string> propertyNameToColumnName, ImportableGroupableModelElementMapping<ImportableEntity> toReturn, EdmProperty property)
        {
            ComplexType complexType = (ComplexType)property.TypeUsage.EdmType;
            ImportableValueType modelTypeOfComplextype = _complexTypeToImportable.GetValue(complexType);
            
            foreach (EdmProperty complexProperty in complexType.Properties)
            {
                // Nested complex types are walked recursively. Their scalar properties map to
                // columns of the same table.
                if (complexProperty.TypeUsage.EdmType.BuiltInTypeKind == BuiltInTypeKind.ComplexType)
                {
                    this.AddComplexMappings(mappedTarget, propertyNameToColumnName, toReturn, complexProperty);
                    continue;
                }

                ImportableField field = modelTypeOfComplextype.Fields.FirstOrDefault(f => f.Name == complexProperty.Name);
                // The column is looked up by the complex property's own name, so equally named
                // properties in different complex types get the same column.
                string targetFieldName = propertyNameToColumnName.GetValue(complexProperty.Name);
                ImportableDBField targetImportableField = mappedTarget.Fields.FirstOrDefault(f => f.FieldName == targetFieldName);
                toReturn.FieldMappings.Add(this.GetImportableMapping(field, targetImportableField));
            }
        }


        /// <summary>
        /// Gets the importable mapping.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="targetField">The target field.</param>
        /// <returns>An importable field mapping for the two provided fields</returns>
        private ImportableFieldMapping GetImportableMapping(ImportableField field, ImportableDBField targetField)
        {
            ImportableMappableFieldWrapper mappedField = new ImportableMappableFieldWrapper()
            {
                ReferredField = field
            };

            mappedField.Path.Add(field);

            ImportableFieldMapping toReturn = new ImportableFieldMapping()
            {
                MappedField = mappedField,
                MappedTarget = targetField,
                SequenceToUse = this.GetSequenceToUse(targetField),
                TypeConverterToUse = null
            };

            // The first target found for a field is kept.
            if (!_importableFieldToImportableDBField.ContainsKey(field))
            {
                _importableFieldToImportableDBField.Add(field, targetField);
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the geDataTable to use
        /// </summary>
        /// <param name="storeEntityType">the store entity that we are storing the information about</param>
        /// <returns>A corresponding ImportableDBTable based on the EntityTye given</returns>
        private ImportableDBTable GetImportableTarget(EntityType storeEntityType)
        {
            ImportableDBTable toReturn = null;
            if (storeEntityType == null)
            {
                return toReturn;
            }

            toReturn = _storeEntityTypeToImportable.GetValue(storeEntityType);
            if (toReturn != null)
            {
                return toReturn;
            }

            toReturn = new ImportableDBTable()
            {
                Catalog = this.GetCatalogName(storeEntityType),
                Schema = this.GetSchemaName(storeEntityType),
                Name = storeEntityType.Name
            };

            // The table is registered before its fields are built because each field resolves its
            // Parent through this method. Registering after the loop would recurse without end.
            _storeEntityTypeToImportable.Add(storeEntityType, toReturn);

            // Ordinal positions are 1-based, in store property order. They replace the -1 set when
            // the field was created.
            int i = 1;
            foreach(EdmProperty property in storeEntityType.Properties)
            {
                ImportableDBField importableProperty = this.GetImportableTarget(property);
                if (importableProperty != null)
                {
                    importableProperty.OrdinalPosition = i;
                    toReturn.Fields.Add(importableProperty);
                    i++;
                }
            }
            return toReturn;
        }


        /// <summary>
        /// Gets the EntityType in the store that corresponds to the conceptualEntity provided
        /// </summary>
        /// <param name="conceptualEntity">the entity type as defined in the conceptual model</param>
        /// <returns>the EntityType in the store that corresponds to the conceptualEntity provided</returns>
        private EntityType GetEntityTypeInStore(EntityType conceptualEntity)
        {
            EntityType toReturn = _entityTypeToStoreEntityType.GetValue(conceptualEntity);
            if (toReturn != null)
            {
                return toReturn;
            }

            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement entityMapping = _msl.Descendants(XName.Get("EntityTypeMapping", modelNamespace))
                .FirstOrDefault(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == conceptualEntity.FullName);

            if (entityMapping == null)
            {
                return null;
            }

            XElement mappingFragment = entityMapping.Descendants(XName.Get("MappingFragment", modelNamespace)).FirstOrDefault();

            // Only the first MappingFragment is read, so an entity split over several tables maps
            // to the first table only.
            string mappingStoreEntitySet = mappingFragment.Attribute("StoreEntitySet").Value;
            EntityType storeEntityType = _context.MetadataWorkspace.GetItems<EntityType>(DataSpace.SSpace).FirstOrDefault(e => e.Name == mappingStoreEntitySet);
            // The cache is filled on the first successful MSL lookup. Later calls for the same
            // type skip the XML search.
            _entityTypeToStoreEntityType.Add(conceptualEntity, storeEntityType);
            return storeEntityType;
        }


        /// <summary>
        /// Gets a dictionary containing the property to column mapping given an EntityType
        /// </summary>
        /// <param name="conceptualEntity">the ConceptualEntity type as defined in the conceptual model</param>
        /// <returns>a dictionary containing the property name in the conceptual model to the column name in the store</returns>
        private Dictionary<string, string> GetPropertyToColumnDictionary(EntityType conceptualEntity)
        {
            Dictionary<string, string> toReturn = new Dictionary<string, string>();

            string modelNamespace = this._msl.Name.Namespace.NamespaceName;
            XElement entityMapping = _msl.Descendants(XName.Get("EntityTypeMapping", modelNamespace))
                .FirstOrDefault(mf => ConvertRawMappingTypeNameToSimpleName(mf.Attribute("TypeName").Value) == conceptualEntity.FullName);

            if (entityMapping == null)
            {
                return toReturn;
            }
       
            XElement mappingFragment = entityMapping.Descendants(XName.Get("MappingFragment", modelNamespace)).FirstOrDefault();

            var scalarProperties = mappingFragment.Elements(XName.Get("ScalarProperty", modelNamespace));

            foreach (XElement scalarPropertyElement in scalarProperties)
            {
                string propertyName = scalarPropertyElement.Attribute("Name").Value;
                string columnName = scalarPropertyElement.Attribute("ColumnName").Value;
                // Add throws if the same property name appears twice in the fragment.
                toReturn.Add(propertyName, columnName);
            }

            var complexProperties = mappingFragment.Elements(XName.Get("ComplexProperty", modelNamespace));
            // Complex property mappings are flattened into the same dictionary by leaf property
            // name.
            AddComplexMappingsToPropertyToColumnDictionary(toReturn, complexProperties);

            return toReturn;
        }


        /// <summary>
        /// Adds the complex mappings to property to column dictionary.
        /// </summary>
        /// <param name="toReturn">To return.</param>
        /// <param name="complexMappings">The complex mappings.</param>
        private void AddComplexMappingsToPropertyToColumnDictionary(Dictionary<string, string> toReturn, IEnumerable<XElement> complexMappings)
        {
            foreach (XElement compMapElement in complexMappings)
            {
                var scalars = compMapElement.Elements(XName.Get("ScalarProperty", this._msl.Name.Namespace.NamespaceName));
                foreach (XElement scalarElement in scalars)
                {
                    string propertyName = scalarElement.Attribute("Name").Value;
                    string columnName = scalarElement.Attribute("ColumnName").Value;
                    // Nested complex properties share the dictionary, so two leaf properties with
                    // the same name throw on Add.
                    toReturn.Add(propertyName, columnName);
                }

                var deeperCompPropElems = compMapElement.Elements(XName.Get("ComplexProperty", this._msl.Name.Namespace.NamespaceName));
                if (deeperCompPropElems.Count() > 0)
                {
                    this.AddComplexMappingsToPropertyToColumnDictionary(toReturn, deeperCompPropElems);
                }
            }
        }


        /// <summary>
        /// Gets the sequence to use for the target field, if it has one.  Does not check to the see if the provided field is an identity
        /// field, that is assumed at this point
        /// </summary>
        /// <param name="targetField">the field to look up a sequence for</param>
        /// <returns>a sequence object from the driver, if it exists</returns>
        private ImportableDBSequence GetSequenceToUse(ImportableDBField targetField)
        {
            // Only identity columns get a sequence. When the driver has no system sequence, they
            // get null.
            if (targetField == null || !targetField.IsIdentity)
            {
                return null;
            }

            return _defaultImportableSequenceToUse;
        }


        /// <summary>
        /// Gets the name of the catalog.
        /// </summary>
        /// <param name="storeEntityType">Type of the store entity.</param>
        /// <returns>The catalog name of the provided entity type</returns>
        /// <remarks>Catalog mappings do not yet exist within the model designer</remarks>
        private string GetCatalogName(EntityType storeEntityType)
        {
            // The first store container name is used as the catalog for every table.
            EntityContainer container = _context.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.SSpace).FirstOrDefault();
            if(container != null)
            {
                return container.Name;
            }

            return string.Empty;
        }


        /// <summary>
        /// Gets the name of the schema.
        /// </summary>
        /// <param name="storeEntityType">Type of the store entity.</param>
        /// <returns>The schema name of the provided entity type</returns>
        private string GetSchemaName(EntityType storeEntityType)
        {
            ReadOnlyCollection<EntityContainer> containers = _context.MetadataWorkspace.GetItems<EntityContainer>(DataSpace.SSpace);
            string toReturn = string.Empty;
            // The entity set lookup ignores case. Only the first container's result is used.
            EntitySet entitySet = containers.Select(c => c.GetEntitySetByName(storeEntityType.Name, true)).FirstOrDefault();
            if (entitySet != null)
            {
                MetadataProperty schema = entitySet.MetadataProperties.FirstOrDefault(md => md.Name == "Schema");
                                    
                if (schema != null)
                {
                    toReturn = schema.Value == null ? string.Empty : schema.Value.ToString();
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the name of the group to use for an entity with the given store entity type
        /// </summary>
        /// <param name="storeEntityType">Type of the store entity.</param>
        /// <returns>the group name to use for a store entity, or empty if none is found</returns>
        /// <remarks>
        /// No method of identifying a group name exists in the model designer for a given entity or value type, so grouping will
        /// be done at a schema level instead of at an entity by entity level.
        /// </remarks>
        private string GetGroupNameToUse(EntityType storeEntityType)
        {
            string schemaName = this.GetSchemaName(storeEntityType);            
            if(_driverToUse == null)
            {
                // Without a driver, dbo is taken as the default schema and gets no group.
                return schemaName.ToLowerInvariant() == "dbo" ? string.Empty : schemaName;
            }
            else
            {
                // The driver's default schema is compared with the lower-cased schema name, so it
                // matches only when the driver returns it in lower case.
                return (_driverToUse.GetDefaultSchemaName() == schemaName.ToLowerInvariant()) ? string.Empty : schemaName;
            }
        }


        /// <summary>
        /// Gets the importable target.
        /// </summary>
        /// <param name="storeProperty">The store property.</param>
        /// <returns></returns>
        private ImportableDBField GetImportableTarget(EdmProperty storeProperty)
        {
            ImportableDBField toReturn = null;

            toReturn = _storePropertyToImportable.GetValue(storeProperty);
            if (toReturn != null)
            {
                return toReturn;
            }

            toReturn = new ImportableDBField();
            EdmType edmStoreType = storeProperty.TypeUsage.EdmType;
            int dbType = this.GetDBType(edmStoreType.Name);

            int precision = this.GetPrecision(storeProperty, DataSpace.SSpace);
            int scale = this.GetScale(storeProperty, DataSpace.SSpace);
            int maxLength = this.GetMaxLength(storeProperty, DataSpace.SSpace);

            toReturn.CustomProperties = new CustomProperties();
            toReturn.DBType = dbType;
            toReturn.DbTypeAsNETType = _driverToUse.ConvertDBTypeToNETType(dbType, precision, scale);
            toReturn.DbTypeAsString = _driverToUse.ConvertDBTypeToString(dbType);
            toReturn.DefaultSequence = null;
            toReturn.DefaultValue = storeProperty.DefaultValueFromFacet();
            toReturn.Direction = ParameterDirection.InputOutput;
            toReturn.FieldName = storeProperty.Name;
            toReturn.IsComputed = storeProperty.IsComputed();
            toReturn.IsForeignKey = storeProperty.IsForeignKey(_context);
            toReturn.IsIdentity = storeProperty.IsIdentity();
            toReturn.IsNullable = storeProperty.IsNullable();
            toReturn.IsPrimaryKey = storeProperty.IsPrimaryKey();
            // Only an identity uniqueidentifier column is flagged as a row GUID.
            toReturn.IsRowGUID = (toReturn.DbTypeAsString == "uniqueidentifier") && toReturn.IsIdentity;
            toReturn.IsTimeStamp = false;
            toReturn.Length = maxLength;
            toReturn.NetTypeSetByUserDefinedType = false;
            toReturn.OrdinalPosition = -1;
            // Asking for the parent table can re-enter this method through
            // GetImportableTarget(EntityType). That method registers the table before it builds
            // the fields, so the call gets the cached table back instead of recursing without end.
            toReturn.Parent = this.GetImportableTarget((EntityType)storeProperty.DeclaringType);
            toReturn.Precision = precision;
            toReturn.RequiresInsertValue = false;
            toReturn.Scale = scale;

            toReturn.UserDefinedTypeCatalog = string.Empty;
            toReturn.UserDefinedTypeName = string.Empty;
            toReturn.UserDefinedTypeOwner = string.Empty;
            _storePropertyToImportable.Add(storeProperty, toReturn);

            return toReturn;
        }


        /// <summary>
        /// Gets the database type of the provided store type.
        /// </summary>
        /// <param name="typeName">the name of the type to find the DB Type for</param>
        /// <returns>an integer corresponding to the DB type that the provided type is referred to in the driver</returns>
        private int GetDBType(string typeName)
        {
            string edmTypeRegEx = "^\\s*([^(\\s]+)\\s*\\(?\\s*([^)\\s]*)\\s*\\)?";
            // The size part is stripped before the driver lookup. For example, "nvarchar(max)"
            // gives "nvarchar" and "decimal(18,2)" gives "decimal".
            string edmTypeName = Regex.Replace(typeName, edmTypeRegEx, "$1");
            return _driverToUse.ConvertStringToDBType(edmTypeName);
        }


        /// <summary>
        /// Determines the FK constraints to import and saves them to the ImportableDBData object
        /// </summary>
        /// <param name="dbData">the ImportableDBData Object containing the main import information</param>
        private void DetermineFKConstraintsToImport(ImportableDBData dbData)
        {
            // Get all the AssociationTypes (constraints) in the store section of the Edmx
            var associationsToSearch = _context.MetadataWorkspace.GetItems<AssociationType>(DataSpace.SSpace);

            foreach (AssociationType association in associationsToSearch)
            {
                Pair<EntityType, EntityType> entities = this.GetPkFkEntities(association);
                bool toImport = false;
                // Both tables must already be imported as targets for the constraint to be
                // included.
                toImport = entities.Value1 != null && _storeEntityTypeToImportable.Keys.Contains(entities.Value1);
                toImport &= entities.Value2 != null && _storeEntityTypeToImportable.Keys.Contains(entities.Value2);
                if (toImport)
                {
                    ImportableDBForeignKeyConstraint target = this.GetImportableTarget(association);
                    if (target != null)
                    {
                        dbData.ForeignKeyConstraints.Add(target);
                    }
                }
            }
        }


        /// <summary>
        /// Gets the importable DB Foreign key constraints that are to be applied to a target for the given association type
        /// </summary>
        /// <param name="association">the association type to retrieve a DB Foreign Key from</param>
        /// <returns>The constraints found on a foreign key for the given association</returns>
        private ImportableDBForeignKeyConstraint GetImportableTarget(AssociationType association)
        {
            Pair<EntityType, EntityType> pkFkEntities = this.GetPkFkEntities(association);
            // The constraint is applied to the FK-side table.
            ImportableDBTable firstEntity = this.GetImportableTarget(pkFkEntities.Value2);
            string requestedName = association.Name;
            if (firstEntity == null)
            {
                return null;
            }

            ImportableDBForeignKeyConstraint toReturn = new ImportableDBForeignKeyConstraint()
            {
                Name = requestedName,
                AppliedToTable = firstEntity
            };


            List<Pair<ImportableDBField, ImportableDBField>> keyPairs = this.GetRelationshipTargetFields(association);

            foreach (Pair<ImportableDBField, ImportableDBField> toProcess in keyPairs)
            {
                ImportableDBField field1 = toProcess.Value2;
                if (field1 != null)
                {
                    ImportableDBField field2 = toProcess.Value1;
                    if (field2 != null)
                    {
                        // Pairs are stored as (PK field, FK field). Pairs with a missing side are
                        // dropped.
                        toReturn.FieldPairs.Add(new Pair<ImportableDBField, ImportableDBField>(field2, field1));
                    }
                }
            }

            // A constraint without any complete field pair is not imported.
            if (!toReturn.FieldPairs.Any())
            {
                return null;
            }

            return toReturn;
        }


        /// <summary>
        /// Gets the relationship target fields.
        /// </summary>
        /// <param name="storeAssociation">The store association.</param>
        /// <returns>A list of pairs containing the key pair for the provided association</returns>
        private List<Pair<ImportableDBField, ImportableDBField>> GetRelationshipTargetFields(AssociationType storeAssociation)
        {
            List<Pair<ImportableDBField, ImportableDBField>> toReturn = new List<Pair<ImportableDBField, ImportableDBField>>();
            ReferentialConstraint constraint = storeAssociation.ReferentialConstraints.FirstOrDefault();
            if (constraint != null)
            {
                for (int i = 0; i < constraint.FromProperties.Count; i++)
                {
                    ImportableDBField fromProperty = this.GetImportableTarget(constraint.FromProperties[i]);
                    ImportableDBField toProperty = this.GetImportableTarget(constraint.ToProperties[i]);
                    toReturn.Add(new Pair<ImportableDBField,ImportableDBField>(fromProperty, toProperty));
                }
            }

            return toReturn;
        }


        /// <summary>
        /// Post processes the type mappings froma  given ImportableData object, ensuring all properties that are mapped
        /// to the same column have the same length.  This is a post processing effect of the EldeRia Model not maintaining
        /// distinctly mapped fields on columns, even if the column lengths are not equal.
        /// </summary>
        /// <param name="secondLevelInfo">the ImportableData object containing the main import information</param>
        public void PostProcessTypeMappings(ImportableData secondLevelInfo)
        {
            var fieldMappingsToCheck = secondLevelInfo.MappingData.SelectMany(md => md.EntityMappings, (md, em) => new { md, em })
                                    .SelectMany(e => e.em.FieldMappings, (e, fm) => new { e, fm })
                                    .Where(a => a.fm.MappedTarget != null && a.fm.MappedField.ReferredField.MaxLength != a.fm.MappedTarget.Length).Select(a => a.fm);

            foreach (ImportableFieldMapping fieldMapping in fieldMappingsToCheck)
            {
                // Both sides are widened to the larger length. For example, a field of 50 mapped
                // to a column of 100 makes both 100.
                int maxLength = Math.Max(fieldMapping.MappedField.ReferredField.MaxLength, fieldMapping.MappedTarget.Length);
                fieldMapping.MappedField.ReferredField.MaxLength = fieldMapping.MappedTarget.Length = maxLength;
            }
        }

        #endregion
    }
}
