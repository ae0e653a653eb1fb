using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Data;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// ImportableDBField serves as a DOM element, representing a DBfield for a data source. This element has all details about a field in a structure that doesn't
	/// depend on the source the details are coming from.
	/// </summary>
	[Serializable]
	public class ImportableDBField
	{
		/// <summary>
		/// Sets or gets the DefaultValue
		/// </summary>
		public string DefaultValue { get; set; }
		/// <summary>
		/// Determines if [IsForeignKey]
		/// </summary>
		public bool IsForeignKey { get; set; }
		/// <summary>
		/// Determines if [IsPrimaryKey]
		/// </summary>
		public bool IsPrimaryKey { get; set; }
		/// <summary>
		/// Determines if [IsNullable]
		/// </summary>
		public bool IsNullable { get; set; }
		/// <summary>
		/// Determines if [IsTimeStamp]
		/// </summary>
		public bool IsTimeStamp { get; set; }
		/// <summary>
		/// Determines if [IsComputed]
		/// </summary>
		public bool IsComputed { get; set; }
		/// <summary>
		/// Determines if [IsIdentity]
		/// </summary>
		public bool IsIdentity { get; set; }
		/// <summary>
		/// Determines if [IsRowGUID]
		/// </summary>
		public bool IsRowGUID { get; set; }
		/// <summary>
		/// Determines if [IsResultsetParameter]
		/// </summary>
		public bool IsResultsetParameter { get; set; }
		/// <summary>
		/// Sets or gets the Parent
		/// </summary>
		public ImportableDBTarget Parent { get; set; }
		/// <summary>
		/// Sets or gets the DbTypeAsString
		/// </summary>
		public string DbTypeAsString { get; set; }
		/// <summary>
		/// Sets or gets the DbTypeAsNetType
		/// </summary>
		public System.Type DbTypeAsNETType { get; set; }
		/// <summary>
		/// Sets or gets the Length
		/// </summary>
		public int Length { get; set; }
		/// <summary>
		/// Sets or gets the Precision
		/// </summary>
		public int Precision { get; set; }
		/// <summary>
		/// Sets or gets the Scale
		/// </summary>
		public int Scale { get; set; }
		/// <summary>
		/// Sets or gets the FieldName
		/// </summary>
		public string FieldName { get; set; }
		/// <summary>
		/// Sets or gets the ParameterDirection
		/// </summary>
		public ParameterDirection Direction { get; set; }
		/// <summary>
		/// Sets or gets the OrdinalPosition
		/// </summary>
		public int OrdinalPosition { get; set; }
		/// <summary>
		/// Sets or gets the CustomProperties
		/// </summary>
		public CustomProperties CustomProperties { get; set; }
		/// <summary>
		/// Sets or gets the DefaultSequence
		/// </summary>
		public ImportableDBSequence DefaultSequence { get; set; }
		/// <summary>
		/// Sets or gets the NetTypeSetByUserDefinedType
		/// </summary>
		public bool NetTypeSetByUserDefinedType { get; set; }
		/// <summary>
		/// Sets or gets the DBType for this field
		/// </summary>
		public int DBType { get; set; }
		/// <summary>
		/// Sets or gets the UserDefinedTypeName
		/// </summary>
		public string UserDefinedTypeName { get; set; }
		/// <summary>
		/// Sets or gets the UserDefinedTypeOwner
		/// </summary>
		public string UserDefinedTypeOwner { get; set; }
		/// <summary>
		/// Sets or gets the UserDefinedTypeCatalog
		/// </summary>
		public string UserDefinedTypeCatalog { get; set; }
		/// <summary>
		/// Gets or sets if this ImportableDBField requires an insert value if it's used inside a
		/// Stored Procedure. 
		/// </summary>
		public bool RequiresInsertValue { get; set; }
	}


	/// <summary>
	/// ImportableDBForeignKeyConstraint serves as DOM element, representing a database foreign key constraint. 
	/// </summary>
	[Serializable]
	public class ImportableDBForeignKeyConstraint
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBForeignKeyConstraint"/> class.
		/// </summary>
		public ImportableDBForeignKeyConstraint()
		{
			// The list is created here and its setter is private, so FieldPairs is never null and
			// callers add pairs to this list instead of replacing it. Each pair links two
			// ImportableDBField instances belonging to the constraint.
			this.FieldPairs = new List<BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<ImportableDBField, ImportableDBField>>();
		}
		

		/// <summary>
		/// Gets the field pairs.
		/// </summary>
		public List<BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<ImportableDBField, ImportableDBField>> FieldPairs { get; private set; }


		/// <summary>
		/// Gets or sets the applied to table.
		/// </summary>
		public ImportableDBTable AppliedToTable { get; set; }


		/// <summary>
		/// Gets or sets the Name of the constraint
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the custom properties.
		/// </summary>
		public CustomProperties CustomProperties { get; set; }
	}


	/// <summary>
	/// Functional descendent of ImportableDBTarget, which has a reference to a parent, the ImportableDBStoredProcedure it's in.
	/// </summary>
	[Serializable]
	public class ImportableDBResultset : ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBResultset" /> class.
		/// </summary>
		public ImportableDBResultset()
			: base(DBElementType.Resultset)
		{
		}

	
		/// <summary>
		/// Gets or sets the parent stored procedure.
		/// </summary>
		public ImportableDBTarget ParentStoredProcedure { get; set; }


		/// <summary>
		/// Used for MetaData purposes.
		/// </summary>
		protected internal override string FullNameForMetaData
		{
			get
			{
				// A resultset without a parent stored procedure still gets a name, with an empty
				// prefix. With a parent in catalog "Sales", schema "dbo", named "GetOrders", and a
				// resultset named "R1", this gives "Sales:dbo:GetOrders:R1". Without a parent it
				// gives ":R1".
				return string.Format("{0}:{1}", this.ParentStoredProcedure == null ? string.Empty : this.ParentStoredProcedure.FullNameForMetaData, this.Name);
			}
		}
	}


	/// <summary>
	/// ImportableDBSequence serves as DOM element, representing a database Sequence or a field which has an identity setting.
	/// </summary>
	[Serializable]
	public class ImportableDBSequence
	{
		/// <summary>
		/// Determines if [is system sequence].
		/// </summary>
		public bool IsSystemSequence { get; set; }


		/// <summary>
		/// Gets or sets the name of the sequence.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the Schema of the sequence.
		/// </summary>
		public string Schema { get; set; }


		/// <summary>
		/// Gets or sets the Catalog of the sequence.
		/// </summary>
		public string Catalog { get; set; }
	}


	/// <summary>
	/// ImportableDBStoredProcedure serves as DOM element, representing a database stored procedure.
	/// </summary>
	[Serializable]
	public class ImportableDBStoredProcedure : ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBStoredProcedure"/> class.
		/// </summary>
		public ImportableDBStoredProcedure()
			: base(DBDriverCore.DBElementType.StoredProcedure)
		{
			// The list is created here with a private setter, so Resultsets is never null.
			// NumberOfResultsets is a separate settable value, and nothing here keeps it equal to
			// Resultsets.Count.
			this.Resultsets = new List<ImportableDBResultset>();
		}
		

		/// <summary>
		/// Gets the resultsets.
		/// </summary>
		public List<ImportableDBResultset> Resultsets { get; private set; }


		/// <summary>
		/// Gets or sets the number of resultsets.
		/// </summary>
		public int NumberOfResultsets { get; set; }
	}


	/// <summary>
	/// ImportableDBTable serves as DOM element, representing a database table.
	/// </summary>
	[Serializable]
	public class ImportableDBTable : ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBTable"/> class.
		/// </summary>
		public ImportableDBTable()
			: base(DBDriverCore.DBElementType.Table)
		{
			// The list is created here with a private setter, so UniqueConstraints on a table is
			// never null, even when the table has no constraints.
			this.UniqueConstraints = new List<ImportableDBUniqueConstraint>();
		}
		

		/// <summary>
		/// Gets or sets the unique constraints.
		/// </summary>
		public List<ImportableDBUniqueConstraint> UniqueConstraints { get; private set; }
	}


	/// <summary>
	/// Base DOM element for Tables and StoredProcedures
	/// </summary>
	[Serializable]
	public class ImportableDBTarget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBTarget"/> class.
		/// </summary>
		public ImportableDBTarget()
			: this(DBDriverCore.DBElementType.Table)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableDBTarget"/> class.
		/// </summary>
		/// <param name="elementType">Type of the element.</param>
		protected ImportableDBTarget(DBElementType elementType)
		{
			// ElementType can only be set through a constructor. The parameterless constructor
			// passes Table, so a plain ImportableDBTarget counts as a table. Derived types pass
			// their own kind.
			this.ElementType = elementType;
			// Fields is created here with a private setter, so every target, including resultsets
			// and stored procedures, has a non-null Fields list.
			this.Fields = new List<ImportableDBField>();
		}


		/// <summary>
		/// Returns the full name of the target
		/// </summary>
		public string FullName
		{
			get
			{
				// A dot is added only after a non-empty part, so missing catalog or schema parts
				// leave no stray separators. "Sales", "dbo", "Orders" gives "Sales.dbo.Orders". An
				// empty catalog with "dbo" and "Orders" gives "dbo.Orders". A null Name adds
				// nothing.
				return string.Format("{0}{1}{2}{3}{4}", this.Catalog, string.IsNullOrEmpty(Catalog) ? string.Empty : ".",
										this.Schema, string.IsNullOrEmpty(Schema) ? string.Empty : ".",
										this.Name);
			}
		}


		/// <summary>
		/// Gets the full name used for MetaData feedback purposes.
		/// </summary>
		protected internal virtual string FullNameForMetaData
		{
			get
			{
				// Unlike FullName, every segment is always emitted, so there are always exactly
				// two colons. An empty catalog and schema with name "Orders" gives "::Orders".
				// Resultsets override this and prefix their parent's value.
				return string.Format("{0}:{1}:{2}", this.Catalog, this.Schema, this.Name);
			}
		}


		/// <summary>
		/// Sets or gets the Name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Sets or gets the Fields
		/// </summary>
		public List<ImportableDBField> Fields { get; private set; }
		/// <summary>
		/// Sets or gets the Schema
		/// </summary>
		public string Schema { get; set; }
		/// <summary>
		/// Sets or gets the Catalog
		/// </summary>
		public string Catalog { get; set; }
		/// <summary>
		/// Sets or gets the ElementType
		/// </summary>
		public DBElementType ElementType { get; private set; }
		/// <summary>
		/// Gets or sets the custom properties.
		/// </summary>
		public CustomProperties CustomProperties { get; set; }
	}


	/// <summary>
	/// ImportableDBUniqueConstraint serves as DOM element, representing a database unique constraint.
	/// </summary>
	[Serializable]
	public class ImportableDBUniqueConstraint : List<ImportableDBField>
	{
		/// <summary>
		/// Gets or sets the Name of the constraint
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the custom properties.
		/// </summary>
		public CustomProperties CustomProperties { get; set; }
	}


	/// <summary>
	/// ImportableEntity serves as a DOM element, representing an Entity for a data source. This element has all details about an entity in a structure that doesn't
	/// depend on the source the details are coming from.
	/// </summary>
	[Serializable]
	public class ImportableEntity : ImportableEntityBaseElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableEntity"/> class.
		/// </summary>
		public ImportableEntity()
		{
			// Forfs is created here with a private setter, so an entity always has a non-null
			// list, which may be empty.
			this.Forfs = new List<ImportableForf>();
		}
		

		/// <summary>
		/// Gets or sets the Forfs.
		/// </summary>
		public List<ImportableForf> Forfs { get; private set; }


		/// <summary>
		/// Gets or sets a value indicating whether this instance is abstract.
		/// </summary>
		public bool IsAbstract { get; set; }


		/// <summary>
		/// Gets or sets the type of the inheritance.
		/// </summary>
		public InheritanceHierarchyType InheritanceType { get; set; }
		

		/// <summary>
		/// Gets or sets the discriminator value.
		/// </summary>
		public object DiscriminatorValue { get; set; }


		/// <summary>
		/// Gets or sets the discriminator field.
		/// </summary>
		public ImportableField DiscriminatorField { get; set; }
	}


	/// <summary>
	/// Rappresents a field mapping between a field in a DBTarget (Table, StoredProcedure) and a field in a ModelElement
	/// (Entity, TypedView or SP Call).
	/// </summary>
	[Serializable]
	public class ImportableFieldMapping
	{
		/// <summary>
		/// Gets or sets the mapped field.
		/// </summary>
		public ImportableMappableFieldWrapper MappedField { get; set; }


		/// <summary>
		/// Gets or sets the mapped target.
		/// </summary>
		public ImportableDBField MappedTarget { get; set; }


		/// <summary>
		/// Gets or sets the sequence to use.
		/// </summary>
		public ImportableDBSequence SequenceToUse { get; set; }


		/// <summary>
		/// Gets or sets a value indicating the type converter to use. If empty, the default will be used.
		/// </summary>
		public string TypeConverterToUse { get; set; }
	}


	/// <summary>
	/// ImportableForf serves as a DOM element, representing a field on a related field as part of an Entity. This element has all details about a field in a structure that doesn't
	/// depend on the source the details are coming from.
	/// </summary>
	[Serializable]
	public class ImportableForf
	{
		/// <summary>
		/// Gets or sets the name for this ImportableForf (navigator name)
		/// </summary>
		public string Name { get; set; }
		
		
		/// <summary>
		/// Gets or sets a value indicating whether this instance is read only.
		/// </summary>
		public bool IsReadOnly { get; set; }
		
		
		/// <summary>
		/// Gets or sets the related field.
		/// </summary>
		public ImportableField RelatedField { get; set; }
		
		
		/// <summary>
		/// Gets or sets the used relationship.
		/// </summary>
		public ImportableNormalRelationship UsedRelationship { get; set; }


		/// <summary>
		/// Gets or sets the ViaStartNavigator flag.
		/// </summary>
		public bool ViaStartNavigator { get; set;}
	}


	/// <summary>
	/// Defines an ImportableElement which is groupable, for example Entities, SPCalls, TypedViews.
	/// </summary>
	[Serializable]
	public abstract class ImportableGroupableModelElement
	{
		/// <summary>
		/// CTor
		/// </summary>
		protected ImportableGroupableModelElement()
		{
			// Fields is a HashSet, so adding the same ImportableField instance twice keeps only
			// one entry. ImportableField does not override equality, so two distinct instances
			// with the same name are both kept. A HashSet keeps no defined order, so FieldIndex on
			// each field is the place to record a position.
			this.Fields = new HashSet<ImportableField>();

			// Each instance gets a fresh GUID when constructed. The setter is public, so callers
			// can replace it to keep an identity that already exists.
			this.ObjectID = System.Guid.NewGuid();
		}

		/// <summary>
		/// Gets or sets the object GUID.
		/// </summary>
		public System.Guid ObjectID { get; set;}

		/// <summary>
		/// Gets or sets the fields.
		/// </summary>
		public HashSet<ImportableField> Fields { get; private set; }


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the group name.
		/// </summary>
		public string Group { get; set; }


		/// <summary>
		/// Gets the full name.
		/// </summary>
		public string FullName
		{
			// A null group is written as empty, so an ungrouped element "Customer" gives
			// ":Customer" and "Sales" with "Customer" gives "Sales:Customer". Two elements with
			// the same group and name produce the same FullName.
			get { return string.Format("{0}:{1}", this.Group ?? string.Empty, this.Name); }
		}


		/// <summary>
		/// Gets or sets a value indicating whether this instance is included directly.
		/// </summary>
		public bool IsIncludedDirectly { get; set; }
	}


	/// <summary>
	/// Defines an ImportableGroupableModelElement which is non-view, like Entities.
	/// </summary>
	[Serializable]
	public abstract class ImportableEntityBaseElement : ImportableGroupableModelElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableEntityBaseElement"/> class.
		/// </summary>
		protected ImportableEntityBaseElement()
		{
			// The list starts out non-null, but this setter is public. Unlike the other
			// collections here, it can be replaced, including with null.
			this.UniqueConstraints = new List<ImportableUniqueConstraint>();
		}
		

		/// <summary>
		/// Gets or sets the unique constraints.
		/// </summary>
		public List<ImportableUniqueConstraint> UniqueConstraints { get; set;}
	}


	/// <summary>
	/// ImportableField serves as a DOM element, representing a field element. This element has all details about a field in a structure that doesn't
	/// depend on the source the details are coming from.
	/// </summary>
	[Serializable]
	public class ImportableField
	{
		/// <summary>
		/// Sets or gets the Name
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// Gets or sets the FieldType
		/// </summary>
		public string FieldType { get; set;}
		/// <summary>
		/// Sets or gets the IsPartOfIdentifyingFields
		/// </summary>
		public bool IsPartOfIdentifyingFields { get; set; }
		/// <summary>
		/// Sets or gets the MaxLength
		/// </summary>
		public int MaxLength { get; set; }
		/// <summary>
		/// Sets or gets the Precision
		/// </summary>
		public int Precision { get; set; }
		/// <summary>
		/// Sets or gets the Scale
		/// </summary>
		public int Scale { get; set; }
		/// <summary>
		/// Sets or gets the IsReadOnly
		/// </summary>
		public bool IsReadOnly { get; set; }
		/// <summary>
		/// Sets or gets the IsOptional
		/// </summary>
		public bool IsOptional { get; set; }
		/// <summary>
		/// Sets or gets the IsDiscriminator
		/// </summary>
		public bool IsDiscriminator { get; set; }
		/// <summary>
		/// Sets or gets the Description
		/// </summary>
		public string Description { get; set; }
		/// <summary>
		/// Sets or gets the direction of the field
		/// </summary>
		public ParameterDirection Direction { get; set; }
		/// <summary>
		/// Sets or gets if the field is auto-created.
		/// </summary>
		public bool IsAutoCreatedFkField { get; set; }
		/// <summary>
		/// Sets or gets the FieldIndex
		/// </summary>
		public int FieldIndex { get; set; }
	}


	/// <summary>
	/// Defines a class which holds the mapping data for an ImportableGroupableModelElement or a derived type. 
	/// </summary>
	/// <typeparam name="TElement">The type of the mapped element.</typeparam>
	[Serializable]
	public class ImportableGroupableModelElementMapping<TElement> where TElement : ImportableGroupableModelElement
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableGroupableModelElementMapping{T}"/> class.
		/// </summary>
		public ImportableGroupableModelElementMapping()
		{
			// FieldMappings is created here with a private setter, so a mapping always has a
			// non-null list, even before any field mappings are added.
			this.FieldMappings = new List<ImportableFieldMapping>();
		}


		/// <summary>
		/// Gets the field mappings.
		/// </summary>
		public List<ImportableFieldMapping> FieldMappings { get; private set; }


		/// <summary>
		/// Gets or sets the mapped element.
		/// </summary>
		public TElement MappedElement { get; set; }


		/// <summary>
		/// Gets or sets the mapped target.
		/// </summary>
		public ImportableDBTarget MappedTarget { get; set; }
		

		/// <summary>
		/// Gets or sets a value indicating whether this instance is auto created (as opposed to be provided by the user)
		/// </summary>
		public bool IsAutoCreated { get; set; }
	}


	/// <summary>
	/// Defines an Indirect DOM Element definition of an Indirect relationship. The indirect relationship is represented by the two
	/// relationships FirstRelationship and SecondRelationship.
	/// </summary>
	[Serializable]
	public class ImportableIndirectRelationship : ImportableRelationship
	{
		/// <summary>
		/// Gets or sets the first relationship.
		/// </summary>
		public ImportableNormalRelationship FirstRelationship { get; set; }


		/// <summary>
		/// Gets or sets the second relationship.
		/// </summary>
		public ImportableNormalRelationship SecondRelationship { get; set; }
	}


	/// <summary>
	/// Defines a DOM element definition of an edge in an inheritance relationship, connecting a subtype with its supertype.
	/// </summary>
	[Serializable]
	public class ImportableInheritanceEdge
	{
		/// <summary>
		/// Gets or sets the subtype of the inheritance edge
		/// </summary>
		public ImportableEntity SubType { get; set; }


		/// <summary>
		/// Gets or sets the supertype of the inheritance edge
		/// </summary>
		public ImportableEntity SuperType { get; set; }
	}


	/// <summary>
	/// Rappresents mappable field, which references a field in a model element together with the path of fields which leads to it.
	/// </summary>
	[Serializable]
	public class ImportableMappableFieldWrapper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableMappableFieldWrapper"/> class.
		/// </summary>
		public ImportableMappableFieldWrapper()
		{
			// Path starts out empty with a private setter. An empty path describes a ReferredField
			// reached directly on the model element, with no intermediate fields.
			this.Path = new List<ImportableField>();
		}


		#region properties

		/// <summary>
		/// Gets or sets the referred field. This is the field which is in the Model, and will be mapped. 
		/// </summary>
		public ImportableField ReferredField { get; set; }


		/// <summary>
		/// Gets the path of ImportableFields which define how to get from the actual object in a Model element to this field, referred to by ReferredField.
		/// </summary>
		public List<ImportableField> Path { get; private set;} 

		#endregion
	}


	/// <summary>
	/// Serves as a container for the mappings of Entity, SPCall, TypedView and TVF call elements.
	/// </summary>
	[Serializable]
	public class ImportableMappingData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableMappingData"/> class.
		/// </summary>
		public ImportableMappingData()
		{
			// All four lists are created here with private setters. They are never null, and the
			// Add overloads below only append to them.
			this.EntityMappings = new List<ImportableGroupableModelElementMapping<ImportableEntity>>();
			this.SPCallMappings = new List<ImportableGroupableModelElementMapping<ImportableSPCall>>();
			this.TypedViewMappings = new List<ImportableGroupableModelElementMapping<ImportableTypedView>>();
			this.TvfCallMappings = new List<ImportableGroupableModelElementMapping<ImportableTvfCall>>();
		}
		

		/// <summary>
		/// Returns true if the instance is empty
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			return !this.EntityMappings.Any() && !this.TypedViewMappings.Any() && !this.SPCallMappings.Any() && !this.TvfCallMappings.Any();
		}


		/// <summary>
		/// Adds the specified mapping.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public void Add(ImportableGroupableModelElementMapping<ImportableEntity> mapping)
		{
			// A null mapping is silently ignored rather than rejected, so callers may pass the
			// result of a lookup that found nothing.
			if (mapping == null)
			{
				return;
			}

			this.EntityMappings.Add(mapping);
		}


		/// <summary>
		/// Adds the specified mapping.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public void Add(ImportableGroupableModelElementMapping<ImportableTypedView> mapping)
		{
			// A null mapping is silently ignored, the same as for the entity overload.
			if (mapping == null)
			{
				return;
			}

			this.TypedViewMappings.Add(mapping);
		}


		/// <summary>
		/// Adds the specified mapping.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public void Add(ImportableGroupableModelElementMapping<ImportableSPCall> mapping)
		{
			// A null mapping is silently ignored, the same as for the entity overload.
			if (mapping == null)
			{
				return;
			}

			this.SPCallMappings.Add(mapping);
		}


		/// <summary>
		/// Adds the specified mapping.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		public void Add(ImportableGroupableModelElementMapping<ImportableTvfCall> mapping)
		{
			// A null mapping is silently ignored, the same as for the entity overload.
			if (mapping == null)
			{
				return;
			}

			this.TvfCallMappings.Add(mapping);
		}


		/// <summary>
		/// Gets or sets the driver ID for which these mappings were generated.
		/// </summary>
		public string DriverID { get; set;}
		/// <summary>
		/// Sets or gets the EntityMappings
		/// </summary>
		public List<ImportableGroupableModelElementMapping<ImportableEntity>> EntityMappings { get; private set; }
		/// <summary>
		/// Sets or gets the TypedViewMappings
		/// </summary>
		public List<ImportableGroupableModelElementMapping<ImportableTypedView>> TypedViewMappings { get; private set; }
		/// <summary>
		/// Sets or gets the SPCallMappings
		/// </summary>
		public List<ImportableGroupableModelElementMapping<ImportableSPCall>> SPCallMappings { get; private set; }
		/// <summary>
		/// Sets or gets the TvfCallMappings
		/// </summary>
		public List<ImportableGroupableModelElementMapping<ImportableTvfCall>> TvfCallMappings { get; private set; }
	}


	/// <summary>
	/// Defines an Relationship DOM Element definition. All attributes can be set manually, however we recommend to use generated Importable models as much as possible. 
	/// </summary>
	[Serializable]
	public class ImportableNormalRelationship : ImportableRelationship
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableNormalRelationship"/> class.
		/// </summary>
		public ImportableNormalRelationship()
		{
			// FieldRelationships is created here with a private setter, so it is never null. Each
			// pair links two ImportableField instances of the related entities.
			this.FieldRelationships = new List<BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<ImportableField, ImportableField>>();
			// Both rule actions default to None, so a relationship built without explicit rules
			// carries no cascade behaviour.
			this.UpdateRuleAction = SD.GalbeRa.Core.ForeignKeyRuleAction.NoAction;
			this.DeleteRuleAction = SD.GalbeRa.Core.ForeignKeyRuleAction.NoAction;
		}
		

		/// <summary>
		/// Gets or sets the field relationships.
		/// </summary>
		public List<BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<ImportableField, ImportableField>> FieldRelationships { get; private set; }


		/// <summary>
		/// Sets or gets the StartEntityIsOptional
		/// </summary>
		public bool StartEntityIsOptional { get; set;}
		/// <summary>
		/// Sets or gets the EndEntityIsOptional
		/// </summary>
		public bool EndEntityIsOptional { get; set;}
		/// <summary>
		/// Sets or gets the StartEntityIsPkSide
		/// </summary>
		public bool StartEntityIsPkSide { get; set; }
		/// <summary>
		/// Sets or gets the ModelOnly
		/// </summary>
		public bool ModelOnly { get; set; }
		/// <summary>
		/// Sets or gets the UpdateRuleAction
		/// </summary>
		public SD.GalbeRa.Core.ForeignKeyRuleAction UpdateRuleAction { get; set; }
		/// <summary>
		/// Sets or gets the DeleteRuleAction
		/// </summary>
		public SD.GalbeRa.Core.ForeignKeyRuleAction DeleteRuleAction { get; set; }
	}


	/// <summary>
	/// Defines an Relationship DOM Element definition. All attributes can be set manually, however we recommend to use generated Importable models as much as possible. 
	/// </summary>
	[Serializable]
	public abstract class ImportableRelationship
	{
		/// <summary>
		/// Makes a string version of the relationship.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// A missing start or end entity is written as an empty name instead of throwing, so
			// the text form also works for half-built relationships. For example, ".Orders
			// OneToMany Sales:Order.Customer" when the start entity is null. Entities use their
			// group-qualified FullName.
			return string.Format("{0}.{1} {2} {3}.{4}", this.StartEntity == null ? string.Empty : this.StartEntity.FullName, this.StartNavigator, this.RelationshipType,
													this.EndEntity == null ? string.Empty : this.EndEntity.FullName, this.EndNavigator);
		}


		/// <summary>
		/// Gets or sets the start rolename.
		/// </summary>
		public string StartNavigator { get; set; }
		/// <summary>
		/// Gets or sets the end rolename.
		/// </summary>
		public string EndNavigator { get; set; }
		/// <summary>
		/// Gets or sets the relationship type.
		/// </summary>
		public EntityRelationshipType RelationshipType { get; set; }
		/// <summary>
		/// Gets or sets the start entity.
		/// </summary>
		public ImportableEntity StartEntity { get; set; }
		/// <summary>
		/// Gets or sets the end entity.
		/// </summary>
		public ImportableEntity EndEntity { get; set; }
	}


	/// <summary>
	/// Defines an DOM element of an SPCall
	/// </summary>
	[Serializable]
	public class ImportableSPCall : ImportableGroupableModelElement
	{
	}


	/// <summary>
	/// Defines a TypedList DOM element.
	/// </summary>
	[Serializable]
	public class ImportableTypedList
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableTypedList"/> class.
		/// </summary>
		public ImportableTypedList()
		{
			// All three lists are created here with private setters, so a typed list always has
			// non-null, possibly empty, aliases, fields and relationships.
			this.EntityAliases = new List<ImportableTypedListEntityAlias>();
			this.Fields = new List<ImportableTypedListField>();
			this.Relationships = new List<ImportableTypedListRelationship>();
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets the group.
		/// </summary>
		public string Group { get; set; }

		/// <summary>
		/// Gets or sets the entity aliases.
		/// </summary>
		public List<ImportableTypedListEntityAlias> EntityAliases { get; private set; }

		/// <summary>
		/// Gets or sets the fields.
		/// </summary>
		public List<ImportableTypedListField> Fields { get; private set; }


		/// <summary>
		/// Gets or sets the relationships.
		/// </summary>
		public List<ImportableTypedListRelationship> Relationships { get; private set; }


		/// <summary>
		/// Gets the full name.
		/// </summary>
		public string FullName
		{
			// A null group becomes empty, giving ":Name", the same format as
			// ImportableGroupableModelElement.FullName.
			get { return string.Format("{0}:{1}", this.Group ?? string.Empty, this.Name); }
		}
	}

	/// <summary>
	/// DOM element for an entity alias.
	/// </summary>
	[Serializable]
	public class ImportableTypedListEntityAlias
	{
		/// <summary>
		/// Gets or sets the represented entity.
		/// </summary>
		public ImportableEntity RepresentedEntity { get; set; }

		/// <summary>
		/// Gets or sets the alias.
		/// </summary>
		public string Alias { get; set; }
	}


	/// <summary>
	/// DOM element for a TypedList field
	/// </summary>
	[Serializable]
	public class ImportableTypedListField
	{
		/// <summary>
		/// Gets or sets the represented field.
		/// </summary>
		public ImportableMappableFieldWrapper RepresentedField { get; set; }


		/// <summary>
		/// Gets or sets the source entity alias.
		/// </summary>
		public ImportableTypedListEntityAlias SourceEntityAlias { get; set; }


		/// <summary>
		/// Gets or sets the field alias.
		/// </summary>
		public string FieldAlias { get; set; }


		/// <summary>
		/// Gets or sets the caption.
		/// </summary>
		public string Caption { get; set; }


		/// <summary>
		/// Gets or sets the aggregate function to use.
		/// </summary>
		public AggregateFunction AggregateFunctionToUse { get; set; }
	}

	/// <summary>
	/// DOM element for a TypedList relationship.
	/// </summary>
	[Serializable]
	public class ImportableTypedListRelationship
	{
		/// <summary>
		/// Gets or sets the start entity alias.
		/// </summary>
		public ImportableTypedListEntityAlias StartEntityAlias { get; set; }
		/// <summary>
		/// Gets or sets the end entity alias.
		/// </summary>
		public ImportableTypedListEntityAlias EndEntityAlias { get; set; }
		/// <summary>
		/// Gets or sets the represented relationship.
		/// </summary>
		public ImportableNormalRelationship RepresentedRelationship { get; set; }
		/// <summary>
		/// Gets or sets the hint for joins.
		/// </summary>
		public JoinHint HintForJoins { get; set; }
		
		
		/// <summary>
		/// Gets or sets a value indicating whether [start alias is relationship start entity].
		/// </summary>
		public bool StartAliasIsRelationshipStartEntity { get; set; }
	}


	/// <summary>
	/// Defines an DOM element of a TypedView
	/// </summary>
	[Serializable]
	public class ImportableTypedView : ImportableGroupableModelElement
	{
	}


	/// <summary>
	/// Serves as a DOM data container for an TypeShortcut instance. 
	/// </summary>
	[Serializable]
	public class ImportableTypeShortcut
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportableTypeShortcut"/> class.
		/// </summary>
		/// <param name="toImport">To import.</param>
		public ImportableTypeShortcut(EntityModel.TypeShortcut toImport)
		{
			// A null source is rejected here, so the property reads below cannot fail on a null
			// reference.
			BRINENOR.Tools.Algorithmia.UtilityClasses.ArgumentVerifier.CantBeNull(toImport, "toImport");
			
			this.ID = toImport.ID;
			this.Shortcut = toImport.Shortcut;
			this.RepresentedType = toImport.RepresentedType;
			this.DefaultLength = toImport.DefaultLength;
			this.DefaultPrecision = toImport.DefaultPrecision;
			this.DefaultScale = toImport.DefaultScale;
			this.IsSystemTypeShortcut = toImport.IsSystemTypeShortcut;
			// A new dictionary is built, and each per-driver default is cloned, so changing the
			// defaults on this container does not change the source TypeShortcut, and vice versa.
			this.DefaultValuesPerDriverID = new Dictionary<string, Core.GeneralDataStructures.TypeShortcutDefaults>();
			foreach(var typeShortcutPerDriverPair in toImport.DefaultValuesPerDriverID)
			{
				// The keys come from an existing dictionary, so they are unique and Add cannot hit
				// a duplicate key here.
				this.DefaultValuesPerDriverID.Add(typeShortcutPerDriverPair.Key, typeShortcutPerDriverPair.Value.Clone());
			}
		}


		/// <summary>
		/// Converts the DOM data to a new TypeShortcut instance with user data copied in.
		/// This TypeShortcut can be added to the model using AddTypeShortcut
		/// </summary>
		/// <returns></returns>
		public EntityModel.TypeShortcut ToTypeShortcut()
		{
			// ID is set separately from construction, so the shortcut gets the Guid held in this
			// container.
			var shortcut = new EntityModel.TypeShortcut(this.Shortcut, this.RepresentedType, this.IsSystemTypeShortcut);
			shortcut.ID = this.ID;
			shortcut.DefaultLength = this.DefaultLength;
			shortcut.DefaultPrecision = this.DefaultPrecision;
			shortcut.DefaultScale = this.DefaultScale;
			foreach(var dataPair in this.DefaultValuesPerDriverID)
			{
				// The defaults are cloned again, so the returned shortcut and this container never
				// share TypeShortcutDefaults instances.
				shortcut.DefaultValuesPerDriverID.Add(dataPair.Key, dataPair.Value.Clone());
			}

			return shortcut;
		}


		/// <summary>
		/// Gets or sets the default values per driver ID. The defaults values contain a length, precision and scale. 
		/// </summary>
		public Dictionary<string, Core.GeneralDataStructures.TypeShortcutDefaults> DefaultValuesPerDriverID;
		/// <summary>
		/// Gets or sets the ID
		/// </summary>
		public Guid ID { get; set; }
		/// <summary>
		/// Gets or sets a value indicating if this is a system type shortcut
		/// </summary>
		public bool IsSystemTypeShortcut { get; set; }
		/// <summary>
		/// Gets or sets the shortcut
		/// </summary>
		public string Shortcut { get; set; }
		/// <summary>
		/// Gets or sets the represented type
		/// </summary>
		public Type RepresentedType { get; set; }
		/// <summary>
		/// Gets or sets the default length.
		/// </summary>
		public int DefaultLength { get; set; }
		/// <summary>
		/// Gets or sets the default precision.
		/// </summary>
		public int DefaultPrecision { get; set; }
		/// <summary>
		/// Gets or sets the default scale.
		/// </summary>
		public int DefaultScale { get; set; }
	}


	/// <summary>
	/// Defines an DOM element definition of a Entity unique constraint. A Unique constraint has a name and list of fields in the Entity. 
	/// </summary>
	[Serializable]
	public class ImportableUniqueConstraint : List<ImportableField>
	{
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }
	}


	/// <summary>
	/// ImportableValueType serves as DOM element, representing a ValueType to be imported within Model Importers.
	/// </summary>
	[Serializable]
	public class ImportableValueType : ImportableEntityBaseElement
	{
	}


	/// <summary>
	/// Raw importable element definition for entity model elements, which holds the source and destination group names and
	/// the supertype information of the element.
	/// </summary>
	[Serializable]
	public class RawImportableEntityModelElementDefinition : RawImportableElementDefinition
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="RawImportableEntityModelElementDefinition"/> class.
		/// </summary>
		/// <param name="elementType">Type of the element.</param>
		/// <param name="sourceName">name of the element in the source</param>
		/// <param name="groupName">name of the group which the element is part of</param>
		public RawImportableEntityModelElementDefinition(ImportableElementType elementType, string sourceName, string groupName)
			: this(elementType, sourceName, groupName, string.Empty, string.Empty)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RawImportableEntityModelElementDefinition"/> class.
		/// </summary>
		/// <param name="elementType">Type of the element.</param>
		/// <param name="sourceName">name of the element in the source</param>
		/// <param name="groupName">name of the group which the element is part of</param>
		/// <param name="superTypeName">Super type name.</param>
		/// <param name="superTypeGroupName">Name of the super type group.</param>
		public RawImportableEntityModelElementDefinition(ImportableElementType elementType, string sourceName, string groupName, string superTypeName, string superTypeGroupName)
			: base(sourceName, elementType)
		{
			// Only null is rejected, and empty strings are allowed. The shorter constructor passes
			// string.Empty for both supertype names, which means "no supertype". SuperTypeFullName
			// then returns empty.
			BRINENOR.Tools.Algorithmia.UtilityClasses.ArgumentVerifier.CantBeNull(groupName, "groupName");
			BRINENOR.Tools.Algorithmia.UtilityClasses.ArgumentVerifier.CantBeNull(superTypeName, "superTypeName");
			BRINENOR.Tools.Algorithmia.UtilityClasses.ArgumentVerifier.CantBeNull(superTypeGroupName, "superTypeGroupName");
			
			this.SourceGroupName = groupName;
			// The field is set directly instead of through DestinationGroupName. No validator is
			// set at construction time, and the property setter would throw. The destination
			// therefore starts out equal to the source group.
			_destinationGroupName = groupName;
			this.SuperTypeName = superTypeName;
			this.SuperTypeGroupName = superTypeGroupName;
			// InitCore marks the destination group as valid. A new or deserialized instance stays
			// valid until an assigned DestinationGroupName fails validation.
			InitCore();
		}


		#region deserialization ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="RawImportableEntityModelElementDefinition"/> class.
		/// </summary>
		/// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
		/// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
		protected RawImportableEntityModelElementDefinition(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// These keys must match the names written in GetObjectData exactly. The validator is
			// not serialized, so SetGroupNameValidator has to be called again before
			// DestinationGroupName is assigned on a deserialized instance.
			this.SourceGroupName = info.GetString("SourceGroupName");
			_destinationGroupName = info.GetString("_destinationGroupName");
			this.SuperTypeName = info.GetString("SuperTypeName");
			this.SuperTypeGroupName = info.GetString("SuperTypeGroupName");
			InitCore();
		}

		#endregion


		#region serializer

		/// <summary>
		/// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">SerializationInfo</param>
		/// <param name="context">context</param>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			// The base data is written first, and the base deserialization constructor reads its
			// own keys. The four keys below must stay in sync with the deserialization
			// constructor.
			base.GetObjectData(info, context);
			info.AddValue("SourceGroupName", this.SourceGroupName);
			info.AddValue("_destinationGroupName", _destinationGroupName);
			info.AddValue("SuperTypeName", this.SuperTypeName);
			info.AddValue("SuperTypeGroupName", this.SuperTypeGroupName);
		}

		#endregion


		/// <summary>
		/// Sets the group name validator to use.
		/// </summary>
		/// <param name="validatorToUse">The validator to use.</param>
		internal void SetGroupNameValidator(Core.IValidator<string> validatorToUse)
		{
			// A null validator is rejected here, so a null _groupNameValidator only means no
			// validator has been set yet.
			BRINENOR.Tools.Algorithmia.UtilityClasses.ArgumentVerifier.CantBeNull(validatorToUse, "validatorToUse");
			_groupNameValidator = validatorToUse;
		}


		/// <summary>
		/// Initializes the core.
		/// </summary>
		private void InitCore()
		{
			// This is shared by the normal and deserialization constructors. Validity is not
			// stored in the serialized data, so it is always reset to true.
			_destinationGroupNameIsValid = true;
		}


		/// <summary>
		/// Validates the name of the group.
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		private void ValidateGroupName(string nameToValidate)
		{
			if(_groupNameValidator == null)
			{
				// Assigning DestinationGroupName before SetGroupNameValidator has been called ends
				// up here.
				throw new Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), "_groupNameValidator is null while the name has to be validated");
			}
			string suggestionIfInvalid;	// not used
			// An empty error is passed on when validation succeeds, so an earlier error on
			// DestinationGroupName is cleared.
			string error = string.Empty;
			// The result is kept in _destinationGroupNameIsValid, which IsValid returns.
			_destinationGroupNameIsValid = _groupNameValidator.Validate(nameToValidate, false, out suggestionIfInvalid);
			if(!_destinationGroupNameIsValid)
			{
				error = _groupNameValidator.ValidationError;
			}
			SetPropertyError("DestinationGroupName", error);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the source group
		/// </summary>
		public string SourceGroupName { get; private set; }
		/// <summary>
		/// Gets or sets the name of the destination group
		/// </summary>
		public string DestinationGroupName
		{
			get { return _destinationGroupName; }
			set
			{
				// Validation runs before the value is stored, but an invalid value is still
				// stored. Only the error and IsValid reflect that the value was rejected.
				this.ValidateGroupName(value);
				_destinationGroupName=value;
				this.OnPropertyChanged("DestinationGroupName");
			}
		}
		/// <summary>
		/// Gets or sets the super type name of the element.
		/// </summary>
		public string SuperTypeName { get; private set; }
		/// <summary>
		/// Gets or sets the name the Supertype group in the source
		/// </summary>
		public string SuperTypeGroupName { get; private set; }
		/// <summary>
		/// gets the super type full name
		/// </summary>
		public string SuperTypeFullName
		{
			get
			{
				// Without a supertype name the result is empty, even if a supertype group name is
				// set.
				string toReturn = string.Empty;
				if(!string.IsNullOrEmpty(this.SuperTypeName))
				{
					// A group is added as a dot prefix only when it is non-empty. "Sales" with
					// "Party" gives "Sales.Party", and an empty group with "Party" gives "Party".
					toReturn = string.Format("{0}{1}", string.IsNullOrEmpty(this.SuperTypeGroupName) ? string.Empty : this.SuperTypeGroupName+".", this.SuperTypeName);
				}
				return toReturn;
			}
		}
		/// <summary>
		/// gets the source full name
		/// </summary>
		public override string SourceFullName
		{
			get
			{
				// An empty SourceName gives an empty result, even when a source group is set.
				string toReturn = string.Empty;
				if(!string.IsNullOrEmpty(this.SourceName))
				{
					// The same dot-prefix rule as SuperTypeFullName applies. "Sales" with
					// "Customer" gives "Sales.Customer".
					toReturn = string.Format("{0}{1}", string.IsNullOrEmpty(this.SourceGroupName) ? string.Empty : this.SourceGroupName+".", this.SourceName);
				}
				return toReturn;
			}
		}
		/// <summary>
		/// Checks if the object is valid. 
		/// </summary>
		public override bool IsValid
		{
			// Validity depends only on the last DestinationGroupName validation, or is true if no
			// name has been assigned since construction.
			get { return _destinationGroupNameIsValid; }
		}

		#endregion

		#region Class Member Declarations
		private string _destinationGroupName;
		private bool _destinationGroupNameIsValid;
		private SD.GalbeRa.Core.IValidator<string> _groupNameValidator;
		#endregion
	}


}
