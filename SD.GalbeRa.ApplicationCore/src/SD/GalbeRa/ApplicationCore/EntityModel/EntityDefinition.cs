using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using System.ComponentModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.ApplicationCore.Validation;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Entity definition class. Contains information about an entity 
	/// </summary>
	public class EntityDefinition : EntityBaseElement
	{
		#region Class Member Declarations
		private readonly ForfList _fieldsMappedOntoRelatedFields;
		private CommandifiedMember<bool, GroupableModelElementChangeType> _isAbstract;
		private CommandifiedMember<InheritanceHierarchyType, GroupableModelElementChangeType> _inheritanceType;
		private CommandifiedMember<object, GroupableModelElementChangeType> _discriminatorValue;

		private readonly EntityModelGraph _containingEntityModel;
		private bool _eventsBound = false;
		#endregion


		#region Constructor
		/// <summary>
		/// CTor. Creates an empty EntityDefinition
		/// </summary>
		/// <param name="containingEntityModel"> </param>
		public EntityDefinition(EntityModelGraph containingEntityModel)
			: this(string.Empty, string.Empty, containingEntityModel)
		{
		}


		/// <summary>
		/// CTor. Creates an EntityDefinition object initialized with a given GroupName and a given Name
		/// </summary>
		/// <param name="groupName">Name of the group. Used to group vertices (entities in this class) together in the model</param>
		/// <param name="name">Name of the entity. Used as show-name if the model</param>
		/// <param name="containingEntityModel"> </param>
		public EntityDefinition(string groupName, string name, EntityModelGraph containingEntityModel)
			: base(groupName, name, FrameworkSettingTargetElementType.Entity, FrameworkSettingTargetElementType.NormalField)
		{
			_fieldsMappedOntoRelatedFields = new ForfList();  // childtype doesn't have a list Index Getter
			// The factory gives new forfs this entity as their owner.
			_fieldsMappedOntoRelatedFields.NewElementFactoryFunc = () => new FieldMappedOntoRelatedField(this);
			_fieldsMappedOntoRelatedFields.ListChanged += _fieldsMappedOntoRelatedFields_ListChanged;

			_isAbstract = new CommandifiedMember<bool, GroupableModelElementChangeType>("IsAbstract", GroupableModelElementChangeType.IsAbstract);
			_inheritanceType = new CommandifiedMember<InheritanceHierarchyType, GroupableModelElementChangeType>("InheritanceType",GroupableModelElementChangeType.InheritanceType, InheritanceHierarchyType.None);
			_discriminatorValue = new CommandifiedMember<object, GroupableModelElementChangeType>("DiscriminatorValue", GroupableModelElementChangeType.DiscriminatorValue);

			_containingEntityModel = containingEntityModel;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the containing project
		/// </summary>
		internal protected override SD.GalbeRa.ApplicationCore.ProjectClasses.Project ContainingProject
		{
			get { return _containingEntityModel.ContainingProject; }
			// The project always comes from the containing model and cannot be assigned here.
			set { throw new NotSupportedException("Setter of ContainingProject isn't supported in EntityDefinition"); }
		}
		

		/// <summary>
		/// Gets an enumerable list of current identifying fields. PK fields defined in this entity or partly in this entity if this entity is a sub-type. Recursive call to all super-entities.
		/// </summary>
		public IEnumerable<IIdentifyingField> IdentifyingFields
		{
			get { return GetIdentifyingFields(); }
		}

		/// <summary>
		/// Gets the count of PK fields for this entity. This count can differ from IdentifyingFields.ToList().Count if the entity is a sub-type.
		/// </summary>
		[AllowInSettingRule("No. of PK fields")]
		public int IdentifyingFieldsCount { get { return this.IdentifyingFields.Count(); } }


		/// <summary>
		/// Gets an enumerable list of all potential identifying fields. This is  the list of FieldElements minus the set of value-typed fields.
		/// </summary>
		public IEnumerable<IIdentifyingField> PotentialIdentifyingFields
		{
			get { return GetPotentialIdentifyingFields(); }
		}

		/// <summary>
		/// Gets the identifying fields as a String.
		/// </summary>
		public string IdentifyingFieldsAsString
		{
			get { return GetIdentifyingFieldsAsString(); }
		}


		/// <summary>
		/// Gets the FieldMappedOntoRelatedFields for this element
		/// </summary>
		/// <remarks>Used by Xml serializer</remarks>
		public ForfList FieldsMappedOntoRelatedFields
		{
			get { return _fieldsMappedOntoRelatedFields; }
		}


		/// <summary>
		/// Property defining if this entity should be abstract.
		/// </summary>
		[AllowInFilter(3)]
		[AllowInSettingRule("Is abstract")]
		public bool IsAbstract
		{
			get { return _isAbstract.MemberValue; }
			set { _isAbstract.MemberValue = value; }
		}


		/// <summary>
		/// Property returning if this entity is a sub-type, meaning inheritance is being used and this entity is not the root entity.
		/// </summary>
		[AllowInFilter(4)]
		[AllowInSettingRule("Is sub-type")]
		public bool IsSubType
		{
			get { return GetIsSubTypeValue(); }
		}
		

		/// <summary>
		/// Property returning if this entity is the root entity of an inheritance hierarchy (so no less not more than the point from where inheritance chains downwards). 
		/// </summary>
		[AllowInFilter(5)]
		[AllowInSettingRule("Is hierarchy root")]
		public bool IsHierarchyRoot
		{
			get { return GetIsHierarchyRootValue(); }
		}


		/// <summary>
		/// Property defining what type of inheritance has to be used for this entity
		/// </summary>
		[AllowInFilter(2)]
		[AllowInSettingRule("Inheritance type")]
		public InheritanceHierarchyType InheritanceType
		{
			get { return _inheritanceType.MemberValue; }
			set
			{
				// The old value is captured before the command runs, so the check inside can tell
				// whether the type actually changed.
				var currentValue = this.InheritanceType;
				// The assignment and the discriminator reset run inside one command, so a single
				// undo restores both.
				Command<InheritanceHierarchyType>.DoNow(()=>
								{
									_inheritanceType.MemberValue = value;
									if(currentValue != this.InheritanceType)
									{
										// The discriminator is reset only when the entity leaves
										// TargetPerEntityHierarchy. Changing between other types
										// keeps any discriminator info.
										if(currentValue == InheritanceHierarchyType.TargetPerEntityHierarchy)
										{
											this.ResetDiscriminatorInfo();
										}
									}
								});
			}
		}


		/// <summary>
		/// Property returning the field marked as the discriminator, if any.
		/// </summary>
		[AllowInFilter(6)]
		public IFieldElementCore DiscriminatorField
		{
			get { return this.Fields.Cast<IFieldElementCore>().FirstOrDefault(f => f.IsDiscriminator); }
		}

		/// <summary>
		/// Property defining what the value of the discriminator field for this entity has to be for this entity
		/// </summary>
		[AllowInFilter(7)]
		[AllowInSettingRule("Discriminator value")]
		public object DiscriminatorValue
		{
			get { return _discriminatorValue.MemberValue; }
			set { _discriminatorValue.MemberValue = value; }
		}


		/// <summary>
		/// Property returning if this entity is a pure M:N intermediate entity, meaning it has no inheritance nor filters and is used in a M:N relation
		/// </summary>
		[AllowInFilter(8)]
		[AllowInSettingRule("Is pure M:N intermediate")]
		public bool IsPureManyToManyIntermediate { get { return CheckIfIsPureManyToManyIntermediate(); } }

		/// <summary>
		/// Gets a value indicating whether this entity can be mapped onto a target: every entity can be mapped onto a table or a view (see
		/// EntityMapping.UsableTargetTypes), so this is true.
		/// </summary>
		public bool IsMappable { get { return true; } }
		#endregion


		#region Class Member Methods
		/// <summary>
		/// Gets all contained output setting values targets.
		/// </summary>
		/// <returns></returns>
		public override List<IOutputSettingValuesTarget> GetAllContainedOutputSettingValuesTargets()
		{
			var toReturn = base.GetAllContainedOutputSettingValuesTargets();
			
			// add the navigator names which are set in this entity. Navigators can't live without a containing element.
			var msModel = CoreStateSingleton.GetInstance();
			List<RelationshipEdge> containedRelationships = msModel.CurrentProject.GetAllRelationshipsForEntity(this, false).ToList();
			// Union removes a navigator that appears twice. OrderBy then sorts the result with the
			// project's name comparer.
			var navigatorItems =
				(from r in containedRelationships
					let sn = r.GetStartNavigatorAsObject()
					where !String.IsNullOrEmpty(sn.NavigatorName) && r.StartVertex == this
					select sn).Union(
					from r in containedRelationships
					let en = r.GetEndNavigatorAsObject()
					where !String.IsNullOrEmpty(en.NavigatorName) && r.EndVertex == this
					select en).OrderBy(n => n.NavigatorName, ApplicationUtils.GetNameOrderingComparer());
			toReturn.AddRange(navigatorItems);

			// add field mapped onto related fields.
			toReturn.AddRange(this.FieldsMappedOntoRelatedFields);
			return toReturn;
		}


		/// <summary>
		/// Returns a list of all fields which are suitable as discriminator fields.
		/// </summary>
		/// <returns>List with fields.</returns>
		public List<IFieldElementCore> GetPotentialDiscriminatorFields()
		{
			// A discriminator must be required, have a field type, and have a represented type in
			// this fixed list of integral, string, Guid, decimal and bool types.
			return (from IFieldElementCore f in this.Fields
				where(!f.IsOptional && (f.FieldType != null) && (new[] { typeof(Int64), typeof(Int32), typeof(Int16), typeof(byte), typeof(string), typeof(Guid), typeof(decimal), typeof(bool) }).Contains(f.FieldType.RepresentedType))
				select f).ToList();
		}


		public void SetDiscriminatorField(IFieldElementCore newDiscriminatorField)
		{
			ArgumentVerifier.CantBeNull(newDiscriminatorField, "newDiscriminatorField");
			// A field that is not a FieldElement, or is not owned by this entity, is ignored and
			// left unchanged.
			if(!(newDiscriminatorField is FieldElement))
			{
				return;
			}
			if(!this.Fields.Contains((FieldElement)newDiscriminatorField))
			{
				return;
			}

			// At most one discriminator exists per entity. The current one is cleared first.
			if(this.DiscriminatorField != null)
			{
				this.DiscriminatorField.IsDiscriminator = false;
			}
			
			newDiscriminatorField.IsDiscriminator = true;
			// The discriminator field is made read-only when it is set.
			newDiscriminatorField.IsReadOnly = true;
		}


		public void SetIdentifyingFields(List<IIdentifyingField> newIdentifyingFields, bool performValidation)
		{
			// Both differences are computed against the current set, including inherited
			// identifying fields. The method returns early when nothing differs, before any
			// validation runs.
			List<IIdentifyingField> elementsToRemove = this.IdentifyingFields.Where(f => !newIdentifyingFields.Contains(f)).ToList();
			List<IIdentifyingField> elementsToAdd = newIdentifyingFields.Where(f => !this.IdentifyingFields.Contains(f)).ToList();
            
			if((elementsToAdd.Count <= 0) && (elementsToRemove.Count <= 0)) return;

			string errorMessage;
			// Validation checks the complete new set, not only the added fields. On failure it
			// throws before anything is changed.
			if(performValidation && !this.VerifyIfIdentifyingFieldsFormUniqueTuple(newIdentifyingFields, out errorMessage))
			{
				throw new ValidationException(errorMessage, "IdentifyingFields");
			}

			// The change runs as a command so that it can be undone as one step.
			Command<IIdentifyingField>.DoNow(() => this.UpdateIdentifyingFields(elementsToRemove, elementsToAdd), null, "Replace set of identifying fields with new set of identifying fields");
		}

		
		/// <summary>
		/// Gets an enumerable list of relationships which contain a given field as the foreign key field. Recursive calls to this method on all super-types.
		/// </summary>
		/// <param name="fkField">The fk field, which must be a field in this element.</param>
		/// <returns></returns>
		public IEnumerable<NormalRelationshipEdge> GetAllRelationshipsContainingFkField(IFieldElementCore fkField)
		{
			return GetAllRelationshipsContainingFkField(fkField, false);
		}


		/// <summary>
		/// Gets an enumerable list of relationships which contain a given field as the foreign key field. Recursive calls to this method on all super-types.
		/// </summary>
		/// <param name="fkField">The fk field, which must be a field in this element</param>
		/// <param name="includeInherited">Flag to specify if also Inherited elements from the parent element should be included.</param>
		/// <returns></returns>
		public IEnumerable<NormalRelationshipEdge> GetAllRelationshipsContainingFkField(IFieldElementCore fkField, bool includeInherited)
		{
			if(_containingEntityModel == null)
			{
				return new List<NormalRelationshipEdge>();
			}
			Project project = _containingEntityModel.ContainingProject;
			if(project == null)
			{
				return new List<NormalRelationshipEdge>();
			}
			var relations = project.GetAllRelationshipsOfSpecificTypesForEntity(this, includeInherited, new HashSet<EntityRelationshipType> { EntityRelationshipType.ManyToOne, EntityRelationshipType.OneToMany, EntityRelationshipType.OneToOne } );
			// Only the 1:1, 1:n and m:1 relationships of this entity, plus inherited ones on
			// request, are searched.
			return relations.Select(t=>t.Value1).Cast<NormalRelationshipEdge>().Where(r => r.ContainsFieldAsFkField(fkField));
		}


		/// <summary>
		/// Gets the fk side navigator of the first many:1, 1:n or 1:1 relationship which has the specified field as fk field. Navigators of 1:1 relationships are only returned if the containing
		/// entity is in the FK side of that relationship. If no such relationship is found, or the navigator name is empty, it returns empty string.
		/// </summary>
		/// <param name="fkField">The fk field to search with.</param>
		/// <returns>The navigator name which is in use in the relationship on the fk side of the relationship and where fkField is set as a fk field, or otherwise empty string.</returns>
		public string GetFkNavigatorForFirstRelationshipContainingFkField(IFieldElementCore fkField)
		{
			if(fkField == null)
			{
				return string.Empty;
			}
			// Inherited relationships are included. The first match wins when several
			// relationships use the field.
			NormalRelationshipEdge relation = this.GetAllRelationshipsContainingFkField(fkField, true).FirstOrDefault();
			if(relation != null)
			{
				return relation.NavigatorFkSide;
			}
			return string.Empty;
		}


		/// <summary>
		/// Gets a list of all navigators, appropriate to this instance. Use sparingly.
		/// </summary>
		/// <param name="includeInherited">Flag to specify if also Inherited elements from the parent element should be included.</param>
		/// <returns></returns>
		public List<Navigator> GetAllNavigators(bool includeInherited)
		{
			var toReturn = new List<Navigator>();
			Project project = _containingEntityModel.ContainingProject;
			if(project == null)
			{
				return toReturn;
			}
			var relations = project.GetAllRelationshipsOfSpecificTypesForEntity(this, includeInherited, new HashSet<EntityRelationshipType> { EntityRelationshipType.ManyToMany, EntityRelationshipType.ManyToOne, EntityRelationshipType.OneToMany, EntityRelationshipType.OneToOne}); ;
			// Value2 selects which end belongs to this entity. Navigators with empty names are
			// dropped.
			toReturn.AddRange(relations.Select(
					pair => pair.Value2 ? pair.Value1.GetStartNavigatorAsObject() : pair.Value1.GetEndNavigatorAsObject())
									.Where(navigatorToReturn => !string.IsNullOrEmpty(navigatorToReturn.NavigatorName)));
			return toReturn;
		}


		/// <summary>
		/// Gets a list of all fields which should be on the entity so should be visualized. If the entity uses FieldOrdering, the ordering will be applied and all fields are returned in that
		/// order. If it doesn't use FieldOrdering, all PK fields are first returned followed by all fields. 
		/// </summary>
		/// <returns>List of fields in order which should be visualized</returns>
		public List<IFieldElementCore> GetAllFieldsForVisualization()
		{
			if(this.Fields.HasFieldOrdering)
			{
				return this.Fields.ApplyFieldOrdering().Cast<IFieldElementCore>().ToList();
			}
			// Without custom ordering, fields are listed as directly owned PK fields first, then
			// the remaining fields. Each group is ordered on its own.
			return this.GetIdentifyingFields(false).ApplyFieldOrdering().Cast<IFieldElementCore>().Union(((IEnumerable<IFieldElementCore>)this.Fields.Where(f => !f.IsPartOfIdentifyingFields)).ApplyFieldOrdering()).ToList();
		}


		/// <summary>
		/// Checks if the given set of fields can be moved to a super-sub type. IOW: can this element be refactored? This method should be called before calling RefactorSelectedFieldsToSupertype
		/// on the GroupableModelElement, otherwise the compile methods will fail.
		/// </summary>
		/// <param name="fields">The fields to check</param>
		/// <returns>true if the fields can be refactored to the supertype, false otherwise.</returns>
		public override bool CheckIfFieldsCanBeMovedToSuperSubType(List<FieldElement> fields)
		{
			// Fields can move to a super or subtype only when the list is non-empty, no field is a
			// PK or discriminator field, and this entity takes part in inheritance.
			return ((fields!=null) && (fields.Count > 0) 
					&& !fields.Any(f => f.IsPartOfIdentifyingFields)
					&& !fields.Any(f => f.IsDiscriminator)
					&& (this.InheritanceType != InheritanceHierarchyType.None));
		}


		/// <summary>
		/// Gets all fields contained in this instance. Used for uniformity of access.
		/// </summary>
		/// <param name="includeInherited">Flag to specify if inherited fields have to be included from the parent element or not.</param>
		/// <param name="includeIdentifyingFieldsForSubtypes">if set to true, identifying fields are included even if this instance is a sub-type.</param>
		/// <returns></returns>
		public override IEnumerable<IFieldElementCore> GetAllFieldsInElement(bool includeInherited, bool includeIdentifyingFieldsForSubtypes)
		{
			IEnumerable<IFieldElementCore> toReturn = new List<IFieldElementCore>();
			if(includeInherited)
			{
				EntityDefinition superType = this.GetSuperType();
				if(superType!=null)
				{
					toReturn = superType.GetAllFieldsInElement(true);
				}
			}
			// ToListSafe takes a snapshot of Fields before it is enumerated lazily.
			IEnumerable<IFieldElementCore> directFields = this.Fields.ToListSafe().Cast<IFieldElementCore>();
			// A subtype's inherited PK fields are added only on request. Otherwise they would come
			// from both the supertype part and this one.
			if(includeIdentifyingFieldsForSubtypes || !this.IsSubType)
			{
				// if we must also include the identifying fields for subtypes, or we aren't a sub-type, add the identifying fields as well.
				directFields = directFields.Union(this.IdentifyingFields);
			}
			directFields = directFields.ApplyFieldOrdering();
			// now merge two lists. Sanity method, we will guarantee at this point that there won't be an overlap though.
			return toReturn.Concat(directFields).Distinct();
		}

		#region CreateSourceLocationDataObject
		/// <summary>
		/// Creates an initialized instance of a SourceLocationData object taylored for this model element. Same reference is used for all
		/// messags which point to this instance.
		/// </summary>
		/// <returns>An initialized instance of SourceLocationData for this model element.</returns>
		public override SourceLocationData CreateSourceLocationDataObject()
		{
			return new EntityDefinitionSourceLocationData(this);
		}
		#endregion


		#region GetSuperType
		/// <summary>
		/// Gets the super type for this entity definition, if any.
		/// </summary>
		/// <returns>EntityDefinition instance if this entity is a subtype, null otherwise</returns>
		public EntityDefinition GetSuperType()
		{
			if((_containingEntityModel == null) || (_containingEntityModel.ContainingProject == null))
			{
				return null;
			}
			return _containingEntityModel.ContainingProject.GetSupertypeForEntity(this);
		}
		#endregion


		#region GetAllSubTypes
		/// <summary>
		/// Gets the chain of directly and indirectly derived EntityDefinition instances. 
		/// </summary>
		/// <returns>EntityDefinition instances.</returns>
		public IEnumerable<EntityDefinition> GetAllSubTypes()
		{
			if((_containingEntityModel == null) || (_containingEntityModel.ContainingProject == null))
			{
				return new List<EntityDefinition>();
			}
			return _containingEntityModel.ContainingProject.GetAllSubtypesForEntity(this);
		}
		#endregion

		#region GetAllDirectSubTypes
		/// <summary>
		/// Gets the list of directly derived EntityDefinition instances.
		/// </summary>
		/// <returns>A list with direct subtypes of this instance instance.</returns>
		public IEnumerable<EntityDefinition> GetAllDirectSubTypes()
		{
			if((_containingEntityModel == null) || (_containingEntityModel.ContainingProject == null))
			{
				return new List<EntityDefinition>();
			}
			return _containingEntityModel.ContainingProject.GetAllDirectSubtypesForEntity(this);
		}
		#endregion


		/// <summary>
		/// Creates the and adds fk field name from pk field using the given Navigator and then adds it to this entity (the new fk is created in this entity).
		/// </summary>
		/// <param name="pkField">The pk field to clone from.</param>
		/// <param name="fkSideNavigator">The fk side navigator to use in the name.</param>
		/// <param name="properties">The project properties, for naming.</param>
		/// <returns>The new added fk field.</returns>
		public FieldElement CreateAndAddFkFieldFromPkField(FieldElement pkField, string fkSideNavigator, ProjectProperties properties)
		{
			// The clone is named from the PK field and the FK-side navigator. It is then made
			// unique against all names in use, including inherited navigators and forfs, before it
			// is added.
			FieldElement toReturn = pkField.CreateCloneAsFkField(this, ApplicationUtils.CreateForeignKeyFieldName(pkField, fkSideNavigator, properties));
			IEnumerable<string> namesInUse = this.GetAllNamesInUseByOwnedElements();
			toReturn.Name = CoreUtils.MakeUniqueName(namesInUse, toReturn.Name, true);
			this.Fields.Add(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Creates a new mapping object for this instance
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>Filled entity mapping instance</returns>
		internal override GroupableModelElementMapping CreateMappingObjectForThisInstance(string driverID)
		{
			return new EntityMapping(this, driverID);
		}


		/// <summary>
		/// Finalizes the super type switch for this instance, if applicable.
		/// </summary>
		/// <param name="pkPkRelationship">The PK-PK relationship between this instance and the new super type. A Refactoring class executes the code, one by one, so by the time the
		/// relationship is removed, we aren't able anymore to determine the relationship that was used here to switch. This has to be remembered.</param>
		internal void FinalizeSupertypeSwitch(NormalRelationshipEdge pkPkRelationship)
		{
			// If we became a sub-type and we previously had an inheritance hierarchy, we first remove all identifying fields from us.
			this.RemoveIdentifyingFields(pkPkRelationship);
			// now we have to walk all inherited fields, forfs and navigators and check if one or more are the same in name. Remove the fields and forfs from us.
			this.RemoveDuplicateFieldsIfSubType();

			// If we became a subtype but we kept our TPH or TPC, mark us as changed as well, so the mapping of our FK specified in relationship will be rewritten.
			if(this.InheritanceType != InheritanceHierarchyType.None)
			{
				this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
			}
		}


		/// <summary>
		/// Adds the foreign key fields for the given relationship. 
		/// </summary>
		/// <param name="relationship">The relationship is used to determine how the fields are to be named on both sides.</param>
		/// <returns>The dictionary mapping the given pk to the created fk.</returns>
		internal Dictionary<IIdentifyingField, FieldElement> AddForeignKeyFieldsForRelationship(NormalRelationshipEdge relationship)
		{
			var toReturn = new Dictionary<IIdentifyingField, FieldElement>();
			// make sure this entity is the fk side/role, otherwise return.
			if(relationship.EntityFkSide != this)
			{
				return toReturn;
			}

			// determine the FK side navigator
			string fkSideNavigator = relationship.StartEntityIsPkSide ? relationship.EndEntityNavigator : relationship.StartEntityNavigator;

			// first check if the PK side's identifying fields aren't empty: if so, don't do anything.
			if(!relationship.EntityPkSide.IdentifyingFields.Any())
			{
				return toReturn;
			}
			// Properties stay null when there is no model. CreateAndAddFkFieldFromPkField receives
			// them as they are.
			ProjectProperties properties = null;
			if(_containingEntityModel != null)
			{
				properties = _containingEntityModel.ContainingProject.Properties;
			}

			foreach(FieldRelationship fr in relationship.GetFieldRelationshipsToPopulate())
			{
				var pkField = fr.PkField as FieldElement;
				// Only PK fields that are FieldElements are cloned. Other identifying fields are
				// skipped and are not in the result.
				if(pkField != null)
				{
					FieldElement newFkField = this.CreateAndAddFkFieldFromPkField(pkField, fkSideNavigator, properties);
					fr.FkField = newFkField;
					toReturn.Add(pkField, newFkField);
				}
			}
			
			// now apply the rules if any fk field is set to optional
			relationship.SetFkFieldsToOptionalIfRequired();
			return toReturn;
		}


		/// <summary>
		/// Resets the discriminator info, having : no discriminator field set, no discriminator value set
		/// </summary>
		internal void ResetDiscriminatorInfo()
		{
			IFieldElementCore discField = this.DiscriminatorField;
			if(discField != null)
			{
				discField.IsDiscriminator = false;
			}
			this.DiscriminatorValue = null;
		}


		/// <summary>
		/// Gets the identifying fields as a simple string, meaning not DBFields nor .FullName yet
		/// </summary>
		/// <param name="useSeparator">if set to true a comma and a space are used to separate the elements in the string</param>
		/// <returns></returns>
		internal string GetIdentifyingFieldsAsStringSimple(bool useSeparator)
		{
			// The fields are sorted by name, so the result does not depend on the order of the
			// fields.
			IEnumerable<string> fieldNames = this.IdentifyingFields.ToListSafe().OrderBy(f => f.Name).Select(f => f.Name);
			return string.Join(useSeparator ? ", " : string.Empty, fieldNames.ToArray());
		}


		/// <summary>
		/// Gets the Fields mapped onto related fields inherited by this instance
		/// </summary>
		/// <returns>A list with Fields mapped onto related fields inherited by this instance.</returns>
		internal List<FieldMappedOntoRelatedField> GetInheritedForfs()
		{
			EntityDefinition superType = this.GetSuperType();
			var forms = new List<FieldMappedOntoRelatedField>();
			if((superType != null))
			{
				forms.AddRange(superType.FieldsMappedOntoRelatedFields.ToListSafe());
				forms.AddRange(superType.GetInheritedForfs()); // call to parent super type.
			}
			return forms;
		}


		/// <summary>
		/// Gets the inherited fields.
		/// </summary>
		/// <returns>A list with all the inherited fields.</returns>
		internal List<IFieldElementCore> GetInheritedFields()
		{
			EntityDefinition superType = this.GetSuperType();
			var fields = new List<IFieldElementCore>();
			if((superType != null))
			{
				fields.AddRange(superType.Fields.ToListSafe().Cast<IFieldElementCore>());
				fields.AddRange(superType.GetInheritedFields()); // call to parent super type.
			}
			return fields;
		}


		/// <summary>
		/// Gets all names of navigators and Fields Mapped Onto Related Fields used in this instance, be it directly defined in it or inherited from a parent entity.
		/// </summary>
		/// <param name="includeInherited">if set to true inherited names are included in the returned list.</param>
		/// <returns></returns>
		internal IEnumerable<string> GetAllNamesOfNavigatorsAndForfs(bool includeInherited)
		{
			// An end counts only when it is on this entity and its navigator name is not empty.
			// Forf names are only this entity's own, even when includeInherited is true.
			return (from r in ContainingProject.GetAllRelationshipsForEntity(this, includeInherited)
					where ((r.StartVertex == this) && (r.StartEntityNavigator.Length > 0)) || ((r.EndVertex == this) && (r.EndEntityNavigator.Length > 0))
					select r.StartVertex == this ? r.StartEntityNavigator : r.EndEntityNavigator).Union(from FieldMappedOntoRelatedField f in this.FieldsMappedOntoRelatedFields
																										select f.Name);
		}


		/// <summary>
		/// Get all names of directly owned objects by this element: Fields, Fields Mapped Onto Related Fields and navigators. Navigators
		/// are inherited through I/SubType, fields and FORFs are not: these are owned directly by the element on which this method is called.
		/// </summary>
		/// <returns></returns>
		internal IEnumerable<string> GetAllNamesOfDirectlyOwnedObjects()
		{
			foreach(IFieldElementCore field in this.Fields)
			{
				yield return field.Name;
			}
			foreach(string name in GetAllNamesOfNavigatorsAndForfs(false))
			{
				yield return name;
			}
		}


		/// <summary>
		/// Gets all unique constraints in this element, mapped onto the Mappable field wrappers which are part of the unique constraint. 
		/// </summary>
		/// <param name="alsoValueTypedUCs">if set to true also UCs consisting only of value typed fields are returned.</param>
		/// <returns>Dictionary with as keys unique constraints, with as values lists of mappable field wrappers which have the same set of mappable fields </returns>
		internal MultiValueDictionary<UniqueConstraint, MappableFieldWrapper> GetAllUCsWithMappableFields(bool alsoValueTypedUCs)
		{
			var wrappers = GetAllMappableFields();
			var ucMapping = new MultiValueDictionary<UniqueConstraint, MappableFieldWrapper>();
			foreach(MappableFieldWrapper wr in wrappers)
			{
				List<UniqueConstraint> ucsContainingWrapper = this.GetAllContainingUniqueConstraints(wr, 0, alsoValueTypedUCs);
				if(ucsContainingWrapper.Any())
				{
					foreach(UniqueConstraint uc in ucsContainingWrapper)
					{
						ucMapping.Add(uc, wr);
					}
				}
			}
			return ucMapping;
		}


		/// <summary>
		/// Performs custom update logic to update the passed in setting values container with defaults.
		/// </summary>
		/// <param name="defaultsContainer">Defaults container to update</param>
		protected internal override void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			// we only have to process obejcts this element owns the OSVs of, so Self, Fields and Fields mapped onto related fields.
			switch(defaultsContainer.ForTargetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
				case FrameworkSettingTargetElementType.NormalField:
					base.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
					break;
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
					foreach(FieldMappedOntoRelatedField forf in this.FieldsMappedOntoRelatedFields)
					{
						forf.OutputSettingValues.UpdateContainedDataWithDefaults(defaultsContainer);
					}
					break;
			}
		}



		/// <summary>
		/// Determines if the element should have field ordering enabled or not, based on state.
		/// </summary>
		/// <returns>
		/// true if the element should use field ordering, false otherwise
		/// </returns>
		protected internal override bool DetermineIfElementShouldHaveFieldOrdering()
		{
			// if we don't have a parent entity graph, we can't determine.
			if(_containingEntityModel == null)
			{
				return base.DetermineIfElementShouldHaveFieldOrdering();
			}
			// see if we have a containing project and start using the project property
			return ((_containingEntityModel.ContainingProject != null) && (_containingEntityModel.ContainingProject.Properties.UseCustomFieldOrderingOnNewElements));
		}


		/// <summary>
		/// Validates this instance and its contained instances, recursively. This method doesn't perform logic validation (like does a relation exist) but only format for example.
		/// </summary>
		/// <param name="containingProject">Project in which the calling element is hosted</param>
		/// <param name="silentValidation">if set to true validation errors are not dispatched through the MessageDispatcher</param>
		/// <returns>
		/// true if this instance is validated, false otherwise.
		/// </returns>
		protected internal override bool Validate(Project containingProject, bool silentValidation)
		{
			bool toReturn = true;
			// ToListSafe iterates a snapshot, so a correction that removes a forf does not disturb
			// the loop. The &= keeps validating after the first failure, so every message is
			// reported.
			foreach(var forf in this.FieldsMappedOntoRelatedFields.ToListSafe())
			{
				toReturn &= forf.Validate(()=>MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()));
			}
			string errorMessage;
			bool identifyingFieldsAreValid = VerifyIfIdentifyingFieldsFormUniqueTuple(this.IdentifyingFields.ToListSafe(), out errorMessage);
			toReturn &= identifyingFieldsAreValid;
			if(!identifyingFieldsAreValid && !silentValidation)
			{
				MessageManagerSingleton.GetInstance().DispatchMessage(
						new ErrorMessage(this.FullName, true, errorMessage).
							AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", this.FullName), 1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject())));
			}
			// An entity with no inheritance must have at least one field or forf. In a hierarchy
			// an empty entity is allowed.
			if(this.InheritanceType == InheritanceHierarchyType.None)
			{
				if((this.Fields.Count <= 0) && (this.FieldsMappedOntoRelatedFields.Count <= 0))
				{
					toReturn = false;
					if(!silentValidation)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(
							new ErrorMessage(this.FullName, true, "The entity '{0}' has no fields, foreign keys nor fields mapped onto related fields and isn't in an inheritance hierarchy.", this.FullName).
								AddCorrection(string.Format("Open '{0}' in its editor and manually add one or more fields.", this.FullName), 1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject())).
								AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 2, () => { this.ContainingProject.RemoveEntityDefinition(this); return true; }));
					}
				}
			}
			else if(containingProject.GetSupertypeForEntity(this) != null)
			{
				var inheritedNames = new HashSet<string>();
				// we are a sub-type, so check if the field and forfs in this entity don't have a name equal to any of the inherited ones.
				inheritedNames.AddRange(this.GetInheritedFields().Select(f => f.Name));
				// add forfs
				inheritedNames.AddRange(this.GetInheritedForfs().Select(f => f.Name));

				// inheritedNames populated at this point, so check field and forfs
				foreach(FieldElement f in this.Fields.ToListSafe().Where(f => inheritedNames.Contains(f.Name)))
				{
					toReturn = false;
					if(!silentValidation)
					{
						// The loop variable is copied so each correction lambda removes its own
						// field.
						FieldElement fieldToProcess = f;
						MessageManagerSingleton.GetInstance().DispatchMessage(
							new ErrorMessage(this.FullName, true, "In entity '{0}', the field '{1}' overrides an inherited field, foreign key field or field-mapped-onto-related-field, which leads to an ambiguous data-mapping.", this.FullName, f.Name).
								AddCorrection(string.Format("Open '{0}' in its editor and manually rename field '{1}' or make '{0}' a sub-type of another entity.", this.FullName, f.Name), 1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject())).
								AddCorrection(string.Format("Remove '{0}' from entity '{1}'", f.FullName, this.FullName), 2, () => this.Fields.Remove(fieldToProcess)));
					}
				}
				foreach(FieldMappedOntoRelatedField f in this.FieldsMappedOntoRelatedFields.ToListSafe().Where(f => inheritedNames.Contains(f.Name)))
				{
					toReturn = false;
					if(!silentValidation)
					{
						FieldMappedOntoRelatedField fieldToProcess = f;
						MessageManagerSingleton.GetInstance().DispatchMessage(
							new ErrorMessage(this.FullName, true, "In entity '{0}', the Field-mapped-onto-related-field '{1}' overrides an inherited field, foreign key field or field-mapped-onto-related-field, which leads to an ambiguous data-mapping.", this.FullName, f.Name).
								AddCorrection(string.Format("Open entity '{0}' in its editor and manually rename Field-mapped-onto-related-field '{1}' or make '{0}' a sub-type of another entity.", this.FullName, f.Name), 1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject())).
								AddCorrection(string.Format("Remove '{0}' from entity '{1}'", f.Name, this.FullName), 2, () => this.FieldsMappedOntoRelatedFields.Remove(fieldToProcess)));
					}
				}
			}
			// validate ourselves as well
			return base.Validate(containingProject, silentValidation) && toReturn;
		}


		/// <summary>
		/// Performs the post-refresh fix on duplicate names: renames fields, fields mapped onto related fields and navigators which have the same
		/// name as other fields, navigators or field mapped onto related fields in this entity.
		/// </summary>
		/// <param name="parentLogNode">The parent log node.</param>
		protected override void PerformFixDuplicateNamesAfterRefresh(LogNode parentLogNode)
		{
			// Replace duplicate names for fields, navigators and Fields mapped onto related fields, in this case. 
			bool oldSuppressEventValue = this.SuppressEvents;
			// Suppression on the entity is restored at the end to its previous value, not forced
			// to false, so an outer caller's suppression stays intact.
			this.SuppressEvents = true;
			var definedNames = new HashSet<string>();
			
			// fields
			foreach(FieldElement field in this.Fields.Cast<FieldElement>())
			{
				// Names are compared in lower invariant case, so "Id" and "id" collide. Fields are
				// processed first and keep their names, then forfs, then navigators. A later
				// duplicate gets one underscore for each clash. For example, fields "Id" and "ID"
				// give "Id" and "ID_", with "id" and "id_" recorded as taken.
				string currentName = field.Name.ToLowerInvariant();
				string appendToName = string.Empty;
				bool oldFieldSuppressEventsValue = field.SuppressEvents;
				// Per-element event suppression is saved and restored, so the rename raises no
				// change events for the element.
				field.SuppressEvents = true;
				while(definedNames.Contains(currentName + appendToName))
				{
					appendToName += "_";
				}
				if(appendToName.Length > 0)
				{
					var log = new LogNode("Field '{0}.{1}' has been renamed to '{2}' because its name was already in use by another element in its containing element".AsFormatted(this.FullName, field.Name, field.Name + appendToName), LogNodeType.Warning);
					parentLogNode.Nodes.Add(Guid.NewGuid(), log);
				}
				// Only the suffix is appended, so the original casing of the name is kept. The
				// set, by contrast, stores the lowered form.
				field.Name += appendToName;
				definedNames.Add(currentName + appendToName);
				field.SuppressEvents = oldFieldSuppressEventsValue;
			}
			// forfs
			foreach(FieldMappedOntoRelatedField forf in this.FieldsMappedOntoRelatedFields)
			{
				string currentName = forf.Name.ToLowerInvariant();
				string appendToName = string.Empty;
				bool oldForfSuppressEventsValue = forf.SuppressEvents;
				forf.SuppressEvents = true;
				while(definedNames.Contains(currentName + appendToName))
				{
					appendToName += "_";
				}
				if(appendToName.Length > 0)
				{
					var log = new LogNode("Field-mapped-onto-related-field '{0}.{1}' has been renamed to '{2}' because its name was already in use by another element in its containing element".AsFormatted(this.FullName, forf.Name, forf.Name + appendToName), LogNodeType.Warning);
					parentLogNode.Nodes.Add(Guid.NewGuid(), log);
				}
				forf.Name += appendToName;
				definedNames.Add(currentName + appendToName);
				forf.SuppressEvents = oldForfSuppressEventsValue;
			}
			// Only relationships directly on this entity are checked. Inherited navigators are not
			// renamed here.
			var relationships = this.ContainingProject.GetAllRelationshipsForEntity(this, false);
			// navigators.
			foreach(RelationshipEdge relationship in from r in relationships
													 where (r.StartVertex == this) && (r.StartEntityNavigator.Length > 0) || (r.EndVertex == this) && (r.EndEntityNavigator.Length > 0)
													 select r)
			{
				bool oldRelSuppressEventsValue = relationship.SuppressEvents;
				relationship.SuppressEvents = true;
				List<Pair<string, bool>> navigatorList = new List<Pair<string, bool>>();
				// In a self-relationship both the start and the end navigator belong to this
				// entity, so both are checked.
				if(relationship.StartVertex == this)
				{
					// in start
					navigatorList.Add(new Pair<string, bool>(relationship.StartEntityNavigator, true));
				}
				if(relationship.EndVertex == this)
				{
					// in end
					navigatorList.Add(new Pair<string, bool>(relationship.EndEntityNavigator, false));
				}
				
				// now we have a list of all navigator names. Go on.
				foreach(var navigator in navigatorList)
				{
					string currentName = navigator.Value1.ToLowerInvariant();
					bool isStart = navigator.Value2;
					// A navigator with an empty name is left alone and takes no entry in the set
					// of taken names.
					if(currentName.Length > 0)
					{
						// an empty navigator name is possible (m:n)
						string appendToName = string.Empty;
						while(definedNames.Contains(currentName + appendToName))
						{
							appendToName += "_";
						}
						if(appendToName.Length > 0)
						{
							// rename navigator
							string navigatorName = isStart ? relationship.StartEntityNavigator : relationship.EndEntityNavigator;
							var log = new LogNode("Navigator '{0}' on relationship '{1}' has been renamed to '{2}' because its name was already in use by another element".AsFormatted(navigatorName, relationship.FullDescription, navigatorName + appendToName), LogNodeType.Warning);
							parentLogNode.Nodes.Add(Guid.NewGuid(), log);
						}
						if(isStart)
						{
							relationship.StartEntityNavigator += appendToName;
						}
						else
						{
							relationship.EndEntityNavigator += appendToName;
						}
						definedNames.Add(currentName + appendToName);
					}
				}
				relationship.SuppressEvents = oldRelSuppressEventsValue;
			}
			this.SuppressEvents = oldSuppressEventValue;
		}


		/// <summary>
		/// Gets the element naming related pattern.
		/// </summary>
		/// <param name="properties">The properties.</param>
		/// <returns></returns>
		protected override string GetFieldNameStripPattern(ProjectProperties properties)
		{
			return properties.EntityFieldNameStripPattern;
		}


		/// <summary>
		/// Creates the validator(s) for this instance.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <remarks>Created due to refactoring (Replace Method with Method Object)</remarks>
		protected internal override void CreateValidators(Project containingProject)
		{
			base.CreateValidators(containingProject);
			this._fieldsMappedOntoRelatedFields.NameValidatorToUse = new FieldNameValidator(this, containingProject);
		}


		/// <summary>
		/// Propagates the validators to the loaded objects.
		/// </summary>
		/// <remarks>Created due to refactoring (Replace Method with Method Object)</remarks>
		protected internal override void PropagateValidatorsToLoadedObjects()
		{
			base.PropagateValidatorsToLoadedObjects();
			this._fieldsMappedOntoRelatedFields.PropagateValidatorsToLoadedObjects();
		}


		/// <summary>
		/// Gets the additional mappable fields this instance exposes: identifying fields, if set.
		/// </summary>
		/// <param name="includeIdentifyingFields">if set to true, identifying fields are also returned. Inherited identifying fields are included.</param>
		/// <returns>available mappable fields</returns>
		protected override IEnumerable<MappableFieldWrapper> GetAdditionalMappableFields(bool includeIdentifyingFields)
		{
			// Only TargetPerEntity subtypes expose their identifying fields, which include
			// inherited ones, as extra mappable fields.
			if(this.IsSubType && includeIdentifyingFields && (this.InheritanceType == InheritanceHierarchyType.TargetPerEntity))
			{
				foreach(IMappableField field in this.IdentifyingFields)
				{
					yield return new MappableFieldWrapper(field);
				}
			}
		}


		/// <summary>
		/// Gets the additional names in use by owned elements, which are not already directly owned by this element.
		/// </summary>
		/// <returns></returns>
		protected override IEnumerable<string> GetAdditionalNamesInUseByOwnedElements()
		{
			return GetAllNamesOfNavigatorsAndForfs(true);
		}


		/// <summary>
		/// Gets all fields which are suitable for UCs.
		/// </summary>
		/// <returns>A hashset with unique constraints.</returns>
		/// <remarks>We can't override the GetAllMappableFields() because the order is important here: first PK fields.</remarks>
		protected override HashSet<IFieldElementCore> GetAllFieldsSuitableForUCs()
		{
			HashSet<IFieldElementCore> toReturn = base.GetAllFieldsSuitableForUCs();
			// PK fields are added after the base set. The base result is a HashSet, so fields
			// already in it are not duplicated.
			toReturn.AddRange(this.IdentifyingFields.Cast<IFieldElementCore>());
			return toReturn;
		}


		/// <summary>
		/// Gets the fields which are inherited by this instance, including all fields (pk and 'normal' fields), the inherited fields.
		/// </summary>
		/// <returns>enumerable with fields inherited from a supertype of this instance.</returns>
		protected override IEnumerable<MappableFieldWrapper> GetInheritedMappableFields()
		{
			// Without a model, an inheritance type or a supertype, the base behaviour is used.
			// Otherwise all mappable fields of the supertype chain are inherited.
			if((_containingEntityModel == null) || (this.InheritanceType == InheritanceHierarchyType.None))
			{
				return base.GetInheritedMappableFields();
			}
			EntityDefinition supertype = this.GetSuperType();
			if(supertype == null)
			{
				return base.GetInheritedMappableFields();
			}
			return supertype.GetAllMappableFields(true);
		}


		/// <summary>
		/// Called when the current element is changed.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected override void OnGroupableModelElementChanged(GroupableModelElementChangeType typeOfChange)
		{
			base.OnGroupableModelElementChanged(typeOfChange);
			// A hierarchy change alters the set of inherited PK fields, so the identifying-field
			// change and property notifications are raised as well.
			if(typeOfChange == GroupableModelElementChangeType.InheritanceHierarchy)
			{
				base.OnGroupableModelElementChanged(GroupableModelElementChangeType.IdentifyingFields);
				this.OnPropertyChanged("IdentifyingFields");
				this.OnPropertyChanged("IdentifyingFieldsAsString");
			}
		}


		/// <summary>
		/// Handles changes which weren't handled by MarkElementAsChanged, but can be overriden in derived classes.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected override void HandleUnhandledMarkElementAsChanged(GroupableModelElementChangeType typeOfChange)
		{
			if(typeOfChange == GroupableModelElementChangeType.IsAbstract)
			{
				this.OnPropertyChanged("IsAbstract");
				return;
			}
			base.HandleUnhandledMarkElementAsChanged(typeOfChange);
		}


		/// <summary>
		/// Handles the remove of an element from the Fields collection.
		/// </summary>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.CollectionElementRemovedEventArgs{T}"/> instance containing the event data.</param>
		protected override void HandleFieldRemoved(CollectionElementRemovedEventArgs<FieldElement> e)
		{
			base.HandleFieldRemoved(e);
			// Removing the discriminator field clears the value for the same reason.
			if(e.InvolvedElement.IsDiscriminator)
			{
				this.DiscriminatorValue = null;
			}
		}


		/// <summary>
		/// Optionally handles field index updates 
		/// </summary>
		protected override void HandleFieldIndexesUpdated()
		{
			base.HandleFieldIndexesUpdated();
			this.OnPropertyChanged("IdentifyingFieldsAsString");
		}


		/// <summary>
		/// Handles the field in fields changed event raised by the EntityField instances in the Fields list
		/// </summary>
		/// <param name="e">The instance containing the event data.</param>
		protected override void HandleFieldInFieldsChanged(ElementInListChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			base.HandleFieldInFieldsChanged(e);
			switch(e.TypeOfChange)
			{
				// A change in FK status is marked as a Fields change.
				case FieldElementChangeType.IsForeignKeyField:
					// fk field changes can influence the mapping.
					this.MarkElementAsChanged(GroupableModelElementChangeType.Fields);
					break;
				case FieldElementChangeType.IsDiscriminator:
					// Clearing the discriminator flag also drops the discriminator value, so a
					// value never remains without a field.
					if(!e.InvolvedElement.IsDiscriminator)
					{
						this.DiscriminatorValue = null;
					}
					break;
				case FieldElementChangeType.IsPartOfIdentifyingFields:
					this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
					this.OnPropertyChanged("IdentifyingFieldsAsString");
					if(e.InvolvedElement.IsPartOfIdentifyingFields)
					{
						// a field was set to identifying field. Lets see if that leads to another FK field being added to ourselves because we're the PK side of a FK-PK relationship
						// where one or more identifying fields were added during design (not extensible endless loop situation!)
						Command<object>.DoNow(()=>{ this.AddForeignKeyFieldsToRelatedEntities(); } , null, "Sync FK fields due to PK field change");
					}
					break;
				// A rename is marked as an IdentifyingFields change and refreshes
				// IdentifyingFieldsAsString.
				case FieldElementChangeType.Name:
					this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
					this.OnPropertyChanged("IdentifyingFieldsAsString");
					break;
			}
		}


		/// <summary>
		/// Handles ListChanged events raised by the MemberCollection in which Fields, Forf and Navigators are located.
		/// </summary>
		/// <param name="e">The instance containing the event data.</param>
		protected override void HandleFieldsListChanged(ListChangedEventArgs e)
		{
			// Handle list change of fields, by an add, remove, move or reset action, not when an element changes
			if(!this.SuppressEvents)
			{
				base.HandleFieldsListChanged(e);
				switch(e.ListChangedType)
				{
					case ListChangedType.Reset:
					case ListChangedType.ItemAdded:
					case ListChangedType.ItemDeleted:
					case ListChangedType.ItemMoved:
						this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
						this.OnPropertyChanged("IdentifyingFieldsAsString");
						break;
				}
			}
		}


		/// <summary>
		/// Gets the element name as written in an xml representation
		/// </summary>
		/// <returns></returns>
		protected internal override string GetElementNameForXml()
		{
			return "EntityDefinition";
		}


		/// <summary>
		/// Returns the name of element as it should be written to the error output channel. All messages which are about this element will point to this name
		/// as the object which has the problem.
		/// </summary>
		/// <returns>The name of the element as it should be written down in error messages.</returns>
		public override string GetElementNameForErrorReporting()
		{
			return "Entity";
		}


		/// <summary>
		/// Performs the self-binding of event handlers to contained objects if needed.
		/// </summary>
		protected internal override void BindEventHandlers()
		{
			base.BindEventHandlers();
			this.BindEvents();
		}


		/// <summary>
		/// Performs the self unbinding of event handlers from contained objects if needed.
		/// </summary>
		protected internal override void UnbindEventHandlers()
		{
			base.UnbindEventHandlers();
			this.UnbindEvents();
		}


		/// <summary>
		/// Serializes additional data which wasn't serialized by the base class
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		protected override void SerializeAdditionalData(ISerializer serializer)
		{
			base.SerializeAdditionalData(serializer);
			this._fieldsMappedOntoRelatedFields.SerializeToWriter(serializer);
		}


		/// <summary>
		/// serializes additional attributes for writing
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		/// <remarks>This method doesn't contain security related logic. It's only called internally from SerializeToXml.</remarks>
		protected override void SerializeAdditionalAttributes(ISerializer serializer)
		{
			// serializes members
			base.SerializeAdditionalAttributes(serializer);
			serializer.Writer.WriteOptionalAttributeString<bool>("IsAbstract", this.IsAbstract, XmlConvert.ToString(this.IsAbstract));
			// For None the attribute is omitted, and the reader falls back to 0 when it is absent.
			// The enum is written as its integer value.
			if(this.InheritanceType != InheritanceHierarchyType.None)
			{
				// If Inheritance is set to None, don't write it, as the default of the attribute will be None. Otherwise the InheritanceType will be written
				serializer.Writer.WriteOptionalAttributeString<InheritanceHierarchyType>("InheritanceType", this.InheritanceType, XmlConvert.ToString((int)this.InheritanceType));
			}
			// The value and its type code are always written as a pair. The reader rejects a value
			// that has no valid type code.
			if(this.DiscriminatorValue != null)
			{
				string discriminatorValueType;
				string discriminatorValue = ApplicationUtils.ConvertDiscriminatorValueToXmlElements(this.DiscriminatorValue, out discriminatorValueType);
				serializer.Writer.WriteOptionalAttributeString<string>("DiscriminatorValue", discriminatorValue);
				serializer.Writer.WriteOptionalAttributeString<string>("DiscriminatorValueType", discriminatorValueType);
			}
		}


		/// <summary>
		/// Deserializes this instance from the passed in XmlReader. 
		/// </summary>
		/// <param name="reader">XmlReader to deserialize from.</param>
		/// <param name="containingProject">The project this instance is added to.</param>
		/// <remarks>Containing project can be null, however can't be used to deserialize from flat deserialization files</remarks>
		public override void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			base.DeserializeFromReader(reader, containingProject);
			containingProject.DeserializationTempData.EntityPerFullName.Add(this.FullNameForXml, this);
		}


		/// <summary>
		/// Deserializes additional data from an XmlReader pointing to a container which failed to deserialize using the basic deserialization methods. This method can
		/// be overridden to deserialize child objects inside a container, when the container can't be deserialized with the regular deserialization methods present in this
		/// class, like DeserializeFromReader and DeserializeFromString.
		/// </summary>
		/// <param name="reader">XmlReader to deserialize from. The container is the current node.</param>
		/// <param name="containingProject">The project this instance is added to.</param>
		/// <remarks>Containing project can be null, however can't be used to deserialize from flat deserialization files</remarks>
		protected override void DeserializeAdditionalData(XmlReader reader, Project containingProject)
		{
			base.DeserializeAdditionalData(reader, containingProject);
			if(reader.LocalName == "Forfs")
			{
				_fieldsMappedOntoRelatedFields.DeserializeFromReader(reader, this, containingProject);
			}
		}


		/// <summary>
		/// Deserializes additional attributes for this instance from the set of attributes available in the reader
		/// </summary>
		/// <param name="reader">XmlReader pointing to the current element, with a collection of available attributes to deserialze from</param>
		/// <param name="containingProject">If this element is to be added to a project after deserialization, this project instance
		/// tells you to which project the element is going to be added. Useful
		/// for quickly resolving cross references inside the deserialized project graph.</param>
		protected override void DeserializeAdditionalAttributes(XmlReader reader, Project containingProject)
		{
			// Events are unbound before the members are rebuilt, because each CommandifiedMember
			// below is replaced by a new instance. If the handlers stayed on the old instances
			// they could never be removed, and UnbindEvents would later detach them from the wrong
			// objects. BindEvents at the end attaches the handlers to the new instances, so all
			// values are in place before any change event can fire.
			this.UnbindEvents();
			// deserializes members
			// take all data first, then bind the events. Needed because of the fact that binding an event might raise other events
			base.DeserializeAdditionalAttributes(reader, containingProject);
			this._isAbstract = new CommandifiedMember<bool, GroupableModelElementChangeType>("IsAbstract", GroupableModelElementChangeType.IsAbstract, reader.GetOptionalAttribute<bool>("IsAbstract", s => XmlConvert.ToBoolean(s)));
			// A missing InheritanceType attribute reads as 0. The writer omits the attribute for
			// None, so the round trip holds only while None has the integer value 0.
			int readValue = reader.GetOptionalAttribute<int>("InheritanceType", s=>XmlConvert.ToInt32(s), 0);
			// enum values are stored here as integers too, as Converting explicitly by attribute doesn't work. Type is still InheritanceHierarchyType.
			this._inheritanceType = new CommandifiedMember<InheritanceHierarchyType, GroupableModelElementChangeType>("InheritanceType", GroupableModelElementChangeType.InheritanceType, (InheritanceHierarchyType)readValue);
			string discriminatorValue = reader.GetOptionalAttribute<string>("DiscriminatorValue", s=>s, string.Empty);
			if(string.IsNullOrEmpty(discriminatorValue))
			{
				// this member doesn't have to be set to a valid value
				this._discriminatorValue = new CommandifiedMember<object, GroupableModelElementChangeType>("DiscriminatorValue", GroupableModelElementChangeType.DiscriminatorValue);
			}
			else
			{
				// both attributes are required then.
				int discriminatorValueType = reader.GetOptionalAttribute<int>("DiscriminatorValueType", s => XmlConvert.ToInt32(s), -1);
				// A discriminator value without a usable type cannot be converted back, so the
				// load stops. A missing attribute reads as -1, and 0 or lower is rejected as well,
				// even when 0 is a defined enum value.
				if(((discriminatorValueType <= 0) || !Enum.IsDefined(typeof(DiscriminatorValueType), discriminatorValueType)))
				{
					XmlSourceInfo locationInfo = reader.GetXmlSourceInfoForCurrentElement();
					throw new XmlException(string.Format("The DiscriminatorValueType attribute value for the DiscriminatorValue is missing, empty or not a valid DiscriminatorValueType value while a valid value is expected as a DiscriminatorValue is specified. Line {0}, Position {1}", locationInfo.LineNumber, locationInfo.LinePosition));
				}
				// The stored string and its type code are turned back into a typed object. This
				// mirrors ConvertDiscriminatorValueToXmlElements in SerializeAdditionalAttributes.
				this._discriminatorValue = new CommandifiedMember<object, GroupableModelElementChangeType>("DiscriminatorValue", GroupableModelElementChangeType.DiscriminatorValue, ApplicationUtils.ConvertXmlElementsToDiscriminatorValue(discriminatorValue, discriminatorValueType));
			}
			this.BindEvents();
		}
		#endregion


		#region Private members
		/// <summary>
		/// Verifies if the passed in set of identifying fields form a unique tuple
		/// </summary>
		/// <param name="tupleToTest">Tuple to test.</param>
		/// <param name="errorMessage">The error message if the method returns false.</param>
		/// <returns>true if the set forms a unique tuple, false otherwise</returns>
		private bool VerifyIfIdentifyingFieldsFormUniqueTuple(IEnumerable<IIdentifyingField> tupleToTest, out string errorMessage)
		{
			bool toReturn = true;
			errorMessage = string.Empty;
			var tupleAsArray = tupleToTest as IIdentifyingField[] ?? tupleToTest.ToArray();
			// An empty identifying set counts as valid here.
			if(!tupleAsArray.Any())
			{
				return true;
			}

			if(tupleAsArray.Length == 1)
			{
				// just one field. Could be a PK/UC on an FK. 
				IIdentifyingField pkField = tupleAsArray[0];
				// A single identifying field is rejected when it is an FK in a non-1:1
				// relationship whose only field relationship it forms. Many rows can share such a
				// value. Identifying sets with more than one field are not checked and always
				// pass.
				if((pkField != null) && pkField.IsForeignKeyField && (this.GetAllRelationshipsContainingFkField(pkField)
																			.FirstOrDefault(r => (r.RelationshipType != EntityRelationshipType.OneToOne) && (r.FieldRelationships.Count == 1)) != null))
				{
					// we have a violation.
					toReturn = false;
					errorMessage = string.Format("In entity '{0}' the set of identifying fields contains just one field and that field, '{1}', is a foreign key in a 1:n/m:1 relationship and therefore isn't a unique value.", this.FullName, pkField.FullName);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Binds the events raised by contained objects to local event handlers
		/// </summary>
		private void BindEvents()
		{
			// The flag makes binding and unbinding idempotent, so each handler is attached at most
			// once.
			if(!_eventsBound)
			{
				_isAbstract.ValueChanged += this._member_ValueChanged;
				_inheritanceType.ValueChanged += this._member_ValueChanged;
				_discriminatorValue.ValueChanged += this._member_ValueChanged;
				this.FieldsMappedOntoRelatedFields.BindEventHandlers();
				_eventsBound = true;
			}
		}


		/// <summary>
		/// unbinds the events raised by contained objects from local event handlers.
		/// </summary>
		private void UnbindEvents()
		{
			if(_eventsBound)
			{
				_isAbstract.ValueChanged -= this._member_ValueChanged;
				_inheritanceType.ValueChanged -= this._member_ValueChanged;
				_discriminatorValue.ValueChanged -= this._member_ValueChanged;
				this.FieldsMappedOntoRelatedFields.UnbindEventHandlers();
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Removes the identifying fields, so this instance has no PK fields. This call is also used by the refactoring code to remove PK fields when a supertype is set.
		/// </summary>
		/// <param name="pkPkRelationship">Used by the refactoring code: if it's specified, the code won't add fk fields. only removes identifying fields.</param>
		private void RemoveIdentifyingFields(NormalRelationshipEdge pkPkRelationship)
		{
			bool oldValue;
			// PK fields are removed with events suppressed, then Fields and IdentifyingFields
			// changes are raised once. When pkPkRelationship is given, the refactoring code is
			// moving the PK into a supertype, so no FK fields are pushed to related entities.
			oldValue = this.SuppressEvents;
			this.SuppressEvents = true;
			// ToList takes a snapshot, because removing fields while enumerating Fields would
			// change the collection being iterated.
			foreach(FieldElement field in this.Fields.Where(f => f.IsPartOfIdentifyingFields).ToList())
			{
				this.RemoveFieldElement(field);
			}
			this.SuppressEvents = oldValue;
			this.MarkElementAsChanged(GroupableModelElementChangeType.Fields);
			this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
			this.OnPropertyChanged("IdentifyingFieldsAsString");
			if(pkPkRelationship == null)
			{
				this.AddForeignKeyFieldsToRelatedEntities();
			}
		}


		/// <summary>
		/// Removes the duplicate fields if we are a subtype: the set of fields which has the same name as inherited fields from a supertype
		/// </summary>
		private void RemoveDuplicateFieldsIfSubType()
		{
			// Duplicate removal applies only to subtypes that have an inheritance type and a
			// resolvable supertype.
			if((this.InheritanceType == InheritanceHierarchyType.None) || !this.IsSubType)
			{
				return;
			}
			EntityDefinition superType = this.GetSuperType();
			if(superType == null)
			{
				return;
			}
			// Inherited names come from the supertype chain with identifying fields of subtypes
			// left out. They are compared case-insensitively, so a local "name" is removed when
			// "Name" is inherited.
			IEnumerable<IFieldElementCore> inheritedFields = superType.GetAllFieldsInElement(true, false);
			HashSet<string> superTypeFieldNames = new HashSet<string>(inheritedFields.Select(f => f.Name.ToLowerInvariant()));

			// walk our local fields: remove all fields which have the same name as any of the ones which were inherited. This
			// way we 'overwrite' the parent's definition with the same field.
			foreach(var field in this.Fields.Where(f => superTypeFieldNames.Contains(f.Name.ToLowerInvariant())).ToList())
			{
				this.Fields.Remove(field);
			}
		}


		/// <summary>
		/// Adds the foreign key fields to related entities.
		/// </summary>
		private void AddForeignKeyFieldsToRelatedEntities()
		{
			if(_containingEntityModel == null)
			{
				// this instance does not have a model. No point in continuing.
				return;
			}
			// walk all relationships for this element: we are going to add all fk fields in one go in the fk side entities. To do that right, we're going
			// to walk all relationships which are found for this entity in the project and for each of these relationships we'll see if this entity is the
			// fk side/role for that relationship. If so, we're going to offer the fk side entity a ptr to ourselves so it can add the new fk fields.
			// now we'll also do this for all subtypes of this instance: our 1:n/1:1 relationships are valid for all subtypes as well.
			foreach(NormalRelationshipEdge e in _containingEntityModel.ContainingProject.GetAllRelationshipsForEntity(this, false).OfType<NormalRelationshipEdge>())
			{
				e.EntityFkSide.AddForeignKeyFieldsForRelationship(e);
			}
			foreach(EntityDefinition definition in _containingEntityModel.ContainingProject.GetAllSubtypesForEntity(this))
			{
				definition.AddForeignKeyFieldsToRelatedEntities();
			}
		}


		/// <summary>
		/// Gets the is hierarchy root value for IsHierarchyRoot property.
		/// </summary>
		/// <returns>true if this instance is the hierarchy root</returns>
		private bool GetIsHierarchyRootValue()
		{
			// Only an entity with a non-None inheritance type and no supertype is a hierarchy
			// root. An entity with None is neither a root nor a subtype.
			bool toReturn = (InheritanceType != InheritanceHierarchyType.None);
			if(toReturn)
			{
				toReturn = (_containingEntityModel.ContainingProject.GetSupertypeForEntity(this) == null);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the is sub type value for IsSubType property.
		/// </summary>
		/// <returns>true if this instance is a subtype in an inheritance hierarchy, false otherwise</returns>
		private bool GetIsSubTypeValue()
		{
			// A subtype is any entity with an inheritance type that is not the root.
			return (InheritanceType != InheritanceHierarchyType.None) && !IsHierarchyRoot;
		}


		/// <summary>
		/// Updates the identifying fields in this instance: those fields specified in elementsToRemove will have their Key property reset to false and
		/// those fields specified in elementsToAdd will have their Key property set to true.
		/// </summary>
		/// <param name="elementsToRemove">The list of field elements to remove from the set of PK fields.</param>
		/// <param name="elementsToAdd">The list of field elements to add to the set of PK fields.</param>
		private void UpdateIdentifyingFields(IEnumerable<IIdentifyingField> elementsToRemove, IEnumerable<IIdentifyingField> elementsToAdd)
		{
			// The key flags are flipped with events suppressed, so no per-field change events are
			// raised. A single IdentifyingFields change is marked afterwards.
			bool oldValue = this.SuppressEvents;
			this.SuppressEvents = true;
			foreach(IIdentifyingField removeField in elementsToRemove)
			{
				removeField.IsPartOfIdentifyingFields = false;
			}
			foreach(IIdentifyingField addField in elementsToAdd)
			{
				addField.IsPartOfIdentifyingFields = true;
			}

			this.SuppressEvents = oldValue;
			this.MarkElementAsChanged(GroupableModelElementChangeType.IdentifyingFields);
		}


		/// <summary>
		/// Gets the identifying fields as a string, for read only display
		/// </summary>
		/// <returns>PK fields as a comma separated string</returns>
		private string GetIdentifyingFieldsAsString()
		{
			IEnumerable<string> fieldNames = this.IdentifyingFields.ApplyFieldOrdering().Select(f => f.FullName);
			string toReturn = string.Join(", ", fieldNames.ToArray());
			// An empty PK set is shown as "<empty>" rather than an empty string.
			if(toReturn.Length <= 0)
			{
				toReturn = "<empty>";
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the identifying fields defined both in this instance directly and if it's a subtype, in its supertypes. Identifying fields in supertypes
		/// are always part of the found PK set in a subtype. The fields returned are IdentifyingField instances
		/// </summary>
		/// <returns></returns>
		private IEnumerable<IIdentifyingField> GetIdentifyingFields()
		{
			return this.GetIdentifyingFields(true);
		}


		/// <summary>
		/// Gets the identifying fields.
		/// </summary>
		/// <param name="includeInherited">if set to true also identifying fields from a parent entity are returned.</param>
		/// <returns></returns>
		private IEnumerable<IIdentifyingField> GetIdentifyingFields(bool includeInherited)
		{
			// The PK set is this entity's flagged fields, plus every supertype's set through the
			// recursive IdentifyingFields call. Union removes duplicates.
			IEnumerable<IIdentifyingField>  toReturn = this.Fields.Where(f => f.IsPartOfIdentifyingFields).Cast<IIdentifyingField>();

			if(includeInherited && (_containingEntityModel != null))
			{
				EntityDefinition superType = _containingEntityModel.ContainingProject.GetSupertypeForEntity(this);
				if(superType != null)
				{
					toReturn = toReturn.Union(superType.IdentifyingFields);
				}
			}
			return toReturn;
		}

		
		/// <summary>
		/// Gets a list of all fields available in this entity which are potential identifying fields. Based on the field-type. If the field type is represented by a struct
		/// it won't be returned.
		/// </summary>
		/// <returns></returns>
		private IEnumerable<IIdentifyingField> GetPotentialIdentifyingFields()
		{
			// Fields without a field type, and fields whose type is a value-type definition, are
			// excluded.
			return this.Fields.Where(f => (f.FieldType != null) && (f.FieldType.KindOfType != FieldTypeKind.ValueTypeDefinition)).Cast<IIdentifyingField>();
		}


		/// <summary>
		/// Checks if this instance is a pure M:N intermediate entity, meaning it has no inheritance nor filters and is used in a M:N relation
		/// </summary>
		/// <returns>true if this instance is a pure M:N intermediate entity, false otherwise</returns>
		private bool CheckIfIsPureManyToManyIntermediate()
		{
			// The intermediate entity of every many-to-many edge is compared with this entity.
			// Edges with that RelationshipType must be IndirectRelationshipEdge instances, or the
			// cast throws.
			return _containingEntityModel.Edges.Where(e => e.RelationshipType == EntityRelationshipType.ManyToMany).Cast<IndirectRelationshipEdge>().Where(e=>e.DetermineIntermediateEntity() == this).Any(e=>e.IsPureManyToMany);
		}


		/// <summary>
		/// Handles ListChanged events fired from the list with field mapped onto related fields
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ListChangedEventArgs" /> instance containing the event data.</param>
		private void _fieldsMappedOntoRelatedFields_ListChanged(object sender, ListChangedEventArgs e)
		{
			// Any list change to the forfs marks the entity as changed.
			MarkElementAsChanged(GroupableModelElementChangeType.FieldsMappedOntoRelatedFields);
		}
		#endregion
	}
}
