using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using System.Reflection;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.Interfaces;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// UI-class for wrapping a project element mapping to an entity. All data a user can change for a project element mapping is put in properties. Validation
	/// takes place during the value assignment to the fields. Internal methods which are useful from a UI perspective are also included.
	/// </summary>
	public class EntityMapping : GroupableModelElementMapping
	{
		#region Constants
		internal const string MappedElementAttributeNameForXml = "EntityName";
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor. Object should be initialized when it's created so it's ready for use.
		/// </summary>
		/// <param name="mappedEntity">Entity the new instance is mapped on.</param>
		/// <param name="driverID">ID of the database driver associated with this mapping.</param>
		public EntityMapping(EntityDefinition mappedEntity, string driverID) : this(mappedEntity, null, driverID, true, ActionCombinationType.CreateRetrieveUpdateDelete)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedEntity">The mapped entity.</param>
		/// <param name="mappedTarget">The mapped target.</param>
		/// <param name="driverID">ID of the database driver associated with this mapping.</param>
		/// <param name="initFieldMappings">if set to <c>true</c> the field mappings are also initialized.</param>
		/// <param name="actionCombination">Type of the action combination.</param>
		internal EntityMapping(EntityDefinition mappedEntity, IProjectElementMapTargetElement mappedTarget, string driverID, bool initFieldMappings, ActionCombinationType actionCombination) : 
					base(mappedEntity, mappedTarget, driverID, initFieldMappings, MappingType.EntityMapping, actionCombination)
		{
		}
		#endregion

	
		#region Class Member Methods
		/// <summary>
		/// Gets all potential sequences for the project and the target which is mapped for this mapping. If the target is not mapped, 
		/// only the system sequences of the driver for the project are returned. The returned collection contains null as the first element.
		/// </summary>
		/// <param name="containingProject">Containing project.</param>
		/// <returns>IEnumerable with all potential sequences</returns>
		public List<DBSequence> GetAllPotentialSequences(Project containingProject)
		{
			// Index 0 is always null so a UI can offer "no sequence" as the first choice; when
			// there is no metadata for the driver, the list holds only that null.
			List<DBSequence> toReturn = new List<DBSequence>() {null};
			SD.GalbeRa.ApplicationCore.MetaData.DatabaseMetaData metaData = containingProject.MetaData.GetMetaDataForDriverID(this.DriverID);
			if(metaData != null)
			{
				toReturn.AddRange(metaData.SystemSequences);
				if(this.MappedTarget != null)
				{
					// a target has been mapped: add all sequences from the mapped schema and the mapped target
					IEnumerable<DBSequence> sequencesToAdd = metaData.GetAllSchemaSequences();
					if(sequencesToAdd != null)
					{
						// Sequences in the target's own schema come first, sorted by name,
						// followed by all schema sequences sorted by full name with catalog. Union
						// drops duplicates, so a sequence from the own schema is not listed a
						// second time.
						IEnumerable<DBSequence> sequencesInSchema = ((this.MappedTarget.ContainingSchema == null) 
															? sequencesToAdd.OrderBy(s=>s.FullNameWithCatalog, ApplicationUtils.GetNameOrderingComparer()) 
															: this.MappedTarget.ContainingSchema.Sequences.OrderBy(s=>s.Name, ApplicationUtils.GetNameOrderingComparer())
															.Union(sequencesToAdd.OrderBy(s=>s.FullNameWithCatalog, ApplicationUtils.GetNameOrderingComparer())));
						toReturn.AddRange(sequencesInSchema);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets all mappable fields which contain a sequence reference.
		/// </summary>
		/// <returns>IEnumerable of MappableFieldWrappers instances which are mapped on a target field that has a sequence specified for use.</returns>
		public IEnumerable<MappableFieldWrapper> GetAllMappableFieldsWhichContainASequence()
		{
			return from fm in this.FieldMappings
				   where fm.SequenceToUse != null
				   select fm.MappedFieldWrapper;
		}


		/// <summary>
		/// Gets all field mappings which contain a sequence reference.
		/// </summary>
		/// <returns>IEnumerable of FieldMapping instances which are mapped on a target field that has a sequence specified for use.</returns>
		public IEnumerable<FieldMapping> GetAllFieldMappingsWhichContainASequence()
		{
			return from fm in this.FieldMappings
				   where fm.SequenceToUse != null
				   select fm;
		}
		#endregion


		#region Class property Declarations
		public EntityDefinition MappedEntity
		{
			get { return (EntityDefinition)this.MappedElement; }
		}
		#endregion


		#region Class redefines for base
		/// <summary>
		/// Individual mapping classes which are different for this attribute to serialize when serializing the base class.
		/// </summary>
		/// <param name="serializer">the serializer, for extra info</param>
		protected override void SerializeAdditionalAttributes(ISerializer serializer)
		{
			// The action combination is stored as its integer value; 0 (CreateRetrieveUpdateDelete) is left out
			// of the XML, except for a UDV target, for which a missing attribute is read back as Retrieve.
			bool isUdvTarget = (this.MappedTarget != null) && (this.MappedTarget.ElementType == ProjectElementMapTargetElementType.Udv);
			serializer.Writer.WriteOptionalAttributeString("ActionCombination", (int)this.ActionCombination, ((int)this.ActionCombination).ToString(), isUdvTarget ? -1 : 0);
			base.SerializeAdditionalAttributes(serializer);
		}


		/// <summary>
		/// Individual mapping classes which are different for this attribute to deserialize when deserializing the base class.
		/// </summary>
		/// <param name="localReader">a subreader which contains only the subtree of the currently read element</param>
		protected override void DeserializeAdditionalAttributes(XmlReader localReader)
		{
			// This default must match what the entity's constructor set, because a missing
			// attribute means the default value was left out when writing.
			ActionCombinationType defaultActionCombination = ActionCombinationType.CreateRetrieveUpdateDelete;
			// UDV based entities are default mapped to retrieve only. They themselves set the action combination to retrieve only
			// in their ctor, so we have to use that as the default at deserialization time.
			if((this.MappedTarget != null) && this.MappedTarget.ElementType == ProjectElementMapTargetElementType.Udv)
			{
				// A mapping on a UDV target gets Retrieve as its default, so an attribute left out
				// for such a mapping is read back as retrieve only.
				defaultActionCombination = ActionCombinationType.Retrieve;
			}
			this.ActionCombination = localReader.GetOptionalAttribute<ActionCombinationType>("ActionCombination", s=>(ActionCombinationType)XmlConvert.ToInt32(s), defaultActionCombination);	
			base.DeserializeAdditionalAttributes(localReader);
		}
		#endregion


		#region Class redefines for GroupableModelElementMapping
		/// <summary>
		/// Creates a new field mapping instance given the parameters passed in. The method will return a new instance of a derived class of FieldMapping, suitable for this mapping.
		/// </summary>
		/// <param name="field">Field which is the mapped element in the field mapping</param>
		/// <param name="targetField">Target field to map the field onto</param>
		/// <param name="containingProject">Project this mapping is contained in</param>
		/// <param name="converterToUse">Converter use</param>
		/// <returns></returns>
		protected internal override FieldMapping CreateNewFieldMapping(IMappableField field, IProjectElementFieldMapTargetElement targetField, Project containingProject, TypeConverterDefinition converterToUse)
		{
			FieldMapping toReturn = base.CreateNewFieldMapping(field, targetField, containingProject, converterToUse);
			MapperCore.SetSequenceIfRequired(toReturn, targetField, this, containingProject, false);
			return toReturn;
		}


		/// <summary>
		/// Gets the actual string to strip from the field name of a mapped element, given the configuration project properties specified.
		/// </summary>
		/// <param name="properties">Configuration properties to use</param>
		/// <returns>string to strip off the field name of a mapped element, or null if not configured</returns>
		protected internal override string GetFieldStripPatternForMappedElement(ProjectProperties properties)
		{
			return properties.EntityFieldNameStripPattern;
		}

			
		/// <summary>
		/// Performs additional validations
		/// </summary>
		/// <param name="goLocationFunc">Pointer to a method for going to the location of the error</param>
		/// <param name="dbDescription">String description of the name and type of the database.</param>
		/// <returns>
		/// True if there are additional errors, false otherwise
		/// </returns>
		protected override bool AdditionalValidations(Action goLocationFunc, string dbDescription)
		{
			// True means the mapping passed these checks and false means an error was logged,
			// which is the reverse of what the summary says.
			bool toReturn = true;

			EntityDefinition entityDef = this.MappedElement as EntityDefinition;
			if(entityDef==null)
			{
				if(this.MappedElement != null)
				{
					// A non-entity element here breaks the type rule of this class; a null mapped
					// element just skips the entity checks.
					throw new InternalErrorException(MethodInfo.GetCurrentMethod(), 
															"The mapping for element '{0}' is an EntityMapping but the mapped element is of type '{1}'".AsFormatted(this.MappedElement.FullName, this.MappedElement.GetType().FullName));
				}
			}
			else
			{
				foreach(UniqueConstraint uc in entityDef.UniqueConstraints)
				{
					// A unique constraint may not span tables: the distinct parent tables of the
					// targets of its plain field members are counted. For example, fields A and B
					// of one constraint mapped to columns of T1 and T2 give 2, which is an error.
					// Only the first such constraint is reported.
					if(this.FieldMappings.Where(efm=> (efm.MappedTarget != null) && 
									(efm.MappedFieldInstance.TypeOfMappableField == MappableFieldType.FieldElement) &&
									uc.Contains((FieldElement)efm.MappedFieldInstance)).Select(efm => efm.MappedTarget.Parent).Distinct().Count() > 1)
					{
						LoggedErrors.AppendPropertyError("FieldMappings", "The unique constraint '{0}' is mapped onto two or more tables".AsFormatted(uc.Name));
						toReturn = false;
						break;
					}
				}

				// check whether a foreign key mapping and a normal field mapping are mapped onto the same target
				foreach(var kvp in this.FieldMappings.Where(fm => fm.MappedTarget != null).ToMultiValueDictionary(fm => fm.MappedTarget).Where(kvp => ((kvp.Value.Count > 1) && kvp.Value.Any(fm=>fm.MappedFieldInstance.TypeOfMappableField == MappableFieldType.ForeignKeyField))))
				{
					LoggedErrors.AppendPropertyError("FieldMappings", "The target '{0}' is mapped by more than one field and at least one of them is a foreign key field. Foreign key field targets can only be the target of one field (the foreign key field).".AsFormatted(kvp.Key.FullName));
					toReturn = false;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Handles the change in an element on which this mapping is based
		/// </summary>
		/// <param name="typeOfChange">What type of change took place</param>
		protected override void HandleGroupableModelElementChanged(GroupableModelElementChangeType typeOfChange)
		{
			// A hierarchy change can make existing field mappings invalid, so they are checked and
			// corrected rather than handled by the base class.
			if(typeOfChange == GroupableModelElementChangeType.InheritanceHierarchy)
			{
				CheckAndCorrectFieldMappings();
			}
			else
			{
				base.HandleGroupableModelElementChanged(typeOfChange);
			}
		}


		/// <summary>
		/// Returns the element name for this mapping, used during serialization
		/// </summary>
		/// <returns></returns>
		protected override string GetElementNameForXml()
		{
			return "EntityMapping";
		}


		/// <summary>
		/// Gets the name of the mapped element attribute name for XML.
		/// </summary>
		/// <returns></returns>
		protected override string GetMappedElementAttributeNameForXml()
		{
			return EntityMapping.MappedElementAttributeNameForXml;
		}
		#endregion


		#region General properties
		/// <summary>
		/// Returns the project element map target element types this mapping type can use, given the project element map we're in.
		/// </summary>
		/// <value></value>
		public override List<ProjectElementMapTargetElementType> UsableTargetTypes
		{
			// A new list is built on each call, so callers can change it without affecting this
			// mapping.
			get { return new List<ProjectElementMapTargetElementType>() {ProjectElementMapTargetElementType.Table, ProjectElementMapTargetElementType.View}; }
		}
		#endregion
	}
}
