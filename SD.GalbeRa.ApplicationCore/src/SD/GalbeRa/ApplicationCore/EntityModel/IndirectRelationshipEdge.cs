using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Edge which defined indirect relationship between two entities (m:n).
	/// </summary>
	public class IndirectRelationshipEdge : RelationshipEdge
	{
		private readonly NormalRelationshipPair _relationships;
		private bool _eventsBound;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="IndirectRelationshipEdge"/> class.
		/// </summary>
		/// <param name="startEntity">The start entity.</param>
		/// <param name="endEntity">The end entity.</param>
		/// <param name="relationships">One pair of normal relationships establishing this indirect relationship.</param>
		public IndirectRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, NormalRelationshipPair relationships)
			: this(startEntity, endEntity, relationships, string.Empty, string.Empty)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="IndirectRelationshipEdge"/> class.
		/// </summary>
		/// <param name="startEntity">The start entity.</param>
		/// <param name="endEntity">The end entity.</param>
		/// <param name="relationships">One pair of normal relationships establishing this indirect relationship.</param>
		/// <param name="startNavigator">The start navigator.</param>
		/// <param name="endNavigator">The end navigator.</param>
		public IndirectRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, NormalRelationshipPair relationships,
										string startNavigator, string endNavigator)
			: base(startEntity, endEntity, EntityRelationshipType.ManyToMany, startNavigator, endNavigator)
		{
			// Value1 and Value2 are both required: event binding, ModelOnly, serialization and
			// DetermineIntermediateEntity dereference them without checks.
			ArgumentVerifier.CantBeNull(relationships, "relationships");
			ArgumentVerifier.CantBeNull(relationships.Value1, "relationships.Value1");
			ArgumentVerifier.CantBeNull(relationships.Value2, "relationships.Value2");
			_relationships = relationships;
			// Binding happens after _relationships is assigned because BindEvents reads it.
			BindEvents();
			// Set again after the base constructor so the type is always ManyToMany for this
			// subtype.
			RelationshipType = EntityRelationshipType.ManyToMany;
		}


		/// <summary>
		/// Determines whether this edge is the same as the specified edge comparing only start and end vertices and inner relationships.
		/// </summary>
		/// <param name="toCompareWith">To compare with.</param>
		/// <returns>
		/// 	<c>true</c> if this edge is the same as the specified edge; otherwise, <c>false</c>.
		/// </returns>
		public bool SoftEquals(IndirectRelationshipEdge toCompareWith)
		{
			if(toCompareWith == null)
			{
				return false;
			}
			// Start and end are compared as an unordered set, so an edge A-B soft-equals B-A when
			// the inner pair is equal.
			List<EntityDefinition> thisSet = new List<EntityDefinition> { this.StartVertex, this.EndVertex };
			List<EntityDefinition> otherSet = new List<EntityDefinition> { toCompareWith.StartVertex, toCompareWith.EndVertex };
			return thisSet.SetEqual(otherSet) && this._relationships.Equals(toCompareWith._relationships);
		}


		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override string ToString()
		{
			// The same text layout is used in ToStringReverse with start and end swapped; keep
			// both in step.
			string modelOnlyString = ModelOnly ? " (Model only)" : string.Empty;
			return string.Format("{0}.{1} - {2}.{3} (m:n) (via {4}){5}", StartVertex.FullName, StartEntityNavigator, EndVertex.FullName, EndEntityNavigator, DetermineIntermediateEntity().FullName, modelOnlyString);
		}


		/// <summary>
		/// Toggles the flag ModelOnly for the elements of this relationship edge, defined as the relationship's being model only.
		/// </summary>
		public override void ToggleModelOnlyFlag()
		{
			// no-op. Wrap original edges instead. 
		}


		/// <summary>
		/// Gets a string reprensentation of this edge, but from the endvertex to the startvertex. Is used by ToString() and ToStringForGraph()
		/// </summary>
		/// <returns></returns>
		protected override string ToStringReverse()
		{
			string modelOnlyString = ModelOnly ? " (Model only)" : string.Empty;
			return string.Format("{0}.{1} - {2}.{3} (m:n) (via {4}){5}", EndVertex.FullName, EndEntityNavigator, StartVertex.FullName, StartEntityNavigator, DetermineIntermediateEntity().FullName, modelOnlyString);
		}


		/// <summary>
		/// Determines the intermediate entity (the fk side entity of the first relationship).
		/// </summary>
		/// <returns></returns>
		public EntityDefinition DetermineIntermediateEntity()
		{
			// Only Value1 is used; the intermediate entity is taken to be the FK side of the first
			// relationship.
			return Relationships.Value1.EntityFkSide;
		}


		/// <summary>
		/// Serializes this element instance to the serializer passed in.
		/// </summary>
		/// <param name="serializer">Serializer to use.</param>
		public override void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("IndirectRelationship");
			serializer.Writer.WriteAttributeString("Start", StartVertex.FullNameForXml);
			serializer.Writer.WriteAttributeString("End", EndVertex.FullNameForXml);
			serializer.Writer.WriteOptionalAttributeString("StartNavigator", StartEntityNavigator);
			serializer.Writer.WriteOptionalAttributeString("EndNavigator", EndEntityNavigator);
			// Relationships are stored by name, not inline, so the serializer must be a
			// ProjectSerializer whose dictionaries already hold names for both normal edges; the
			// cast throws otherwise.
			serializer.Writer.WriteAttributeString("Relationship1", ((ProjectSerializer)serializer).GetNameForNormalRelationshipEdgeFromDictionaries(Relationships.Value1));
			serializer.Writer.WriteAttributeString("Relationship2", ((ProjectSerializer)serializer).GetNameForNormalRelationshipEdgeFromDictionaries(Relationships.Value2));
			// Output setting values are written inside the IndirectRelationship element, before it
			// is closed, so DeserializeInnerElements can read them as its inner elements.
			base.SerializeOutputSettingValues(serializer);
			serializer.Writer.WriteEndElement();		// IndirectRelationship
		}


		/// <summary>
		/// Deserializes the inner elements of this edge which were discovered while deserializing the project.
		/// </summary>
		/// <param name="reader"></param>
		/// <param name="containingProject"></param>
		internal void DeserializeInnerElements(XmlReader reader, Project containingProject)
		{
			using(XmlReader subtreeReader = reader.GetSubtreeReader())
			{
				while(subtreeReader.ReadNext())
				{
					// read inner elements 
					base.DeserializeOutputSettingValues(reader);	// reader is already at the right level.
				}
			}
		}


		/// <summary>
		/// Binds the events.
		/// </summary>
		internal void BindEvents()
		{
			// The guard keeps the handler from being attached twice, which would raise the changed
			// notification twice per inner change.
			if(!_eventsBound)
			{
				this._relationships.Value1.RelationEdgeChanged += _relationships_RelationEdgeChanged;
				this._relationships.Value2.RelationEdgeChanged += _relationships_RelationEdgeChanged;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		internal void UnbindEvents()
		{
			// Unbinding must run before the edge is discarded, or the wrapped edges keep a
			// reference to it through their event and keep reporting changes to it.
			if(_eventsBound)
			{
				this._relationships.Value1.RelationEdgeChanged -= _relationships_RelationEdgeChanged;
				this._relationships.Value2.RelationEdgeChanged -= _relationships_RelationEdgeChanged;
				_eventsBound = false;
			}
		}
		
		
		private void _relationships_RelationEdgeChanged(object sender, ElementChangedEventArgs<RelationshipEdgeChangeType, RelationshipEdge> e)
		{
			// Any change in either wrapped relationship marks this edge changed, so listeners of
			// the m:n edge see edits made to the underlying 1:n / m:1 edges.
			MarkElementAsChanged(RelationshipEdgeChangeType.InnerRelationship);
			// A change of relationship type means the pair can no longer form this m:n
			// relationship, so the edge is marked removed rather than only changed.
			if(e.TypeOfChange == RelationshipEdgeChangeType.RelationshipType)
			{
				// mark this relationship as removed
				MarkElementAsRemoved();
			}
		}


		/// <summary>
		/// Determines whether this relationship is a pure many-to-many relationship or an 1:n relationship with an intermediate entity. 
		/// </summary>
		/// <returns></returns>
		public bool CheckIfIsPureManyToMany()
		{
			EntityDefinition intermediate = DetermineIntermediateEntity();
			if(intermediate == null)
			{
				// Without an intermediate entity there are no fields to compare, so the edge is
				// treated as not pure.
				return false;
			}

			// create set of fields which represent the FK which is common in both of the underlying relationships and the referential PK of the intermediate entity.
			// if the sets are equal, this relationship is bidirectional, all its fields exist only within the list of identifying fields of the PK of the intermediate entity
			// and the number of identifying fields is equals to the number of total fields of the intermediate entity.
			List<FieldElement> fields = Relationships.Value1.GetFkFieldsFromFkSide().Union(Relationships.Value2.GetFkFieldsFromFkSide()).ToList();
			// Pure link table only when the union of both FK field sets equals the intermediate's
			// identifying fields and those identifying fields are all of its fields. Example: an
			// intermediate with PK (A_Id, B_Id) and no other field is pure; adding a Quantity
			// field makes three fields against two identifying fields, so it is not pure.
			return fields.SetEqual(intermediate.IdentifyingFields.Cast<FieldElement>()) &&
					fields.Count() == intermediate.IdentifyingFields.Count() &&
					intermediate.IdentifyingFields.Count() == intermediate.Fields.Count();
		}

		#region Class Property Definitions

		/// <summary>
		/// Gets the relationship pair this indirect relationship is based on.
		/// </summary>
		public NormalRelationshipPair Relationships
		{
			get { return _relationships; }
		}


		/// <summary>
		/// Gets the first original relationship wrapped / presented by this instance.
		/// </summary>
		[AllowInFilter(AllowObjectInFilterType.AutoCodeCompletion)]
		public NormalRelationshipEdge FirstRelationship
		{
			get { return _relationships != null ? _relationships.Value1 : null; }
		}

		/// <summary>
		/// Gets the second original relationship wrapped / presented by this instance.
		/// </summary>
		[AllowInFilter(AllowObjectInFilterType.Select)]
		public NormalRelationshipEdge SecondRelationship
		{
			get { return _relationships != null ? _relationships.Value2 : null; }
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is a pure many-to-many relationship or a 1:n + n:1 relationship with an intermediate entity.
		/// </summary>
		[AllowInFilter(AllowObjectInFilterType.AutoCodeCompletionAndSelect)]
		public bool IsPureManyToMany
		{
			get { return CheckIfIsPureManyToMany(); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether model only is true, which means that the end user has a model only relationship, which is the difference between 
		/// identity relations and the ones the end-user has.
		/// </summary>
		/// <remarks>
		/// Unsettable for this subtype, it returns true if one of the contained relationship edges has the model-only flag set to true
		/// </remarks>
		public override bool ModelOnly
		{
			// The edge counts as model only when either wrapped relationship is model only; the
			// setter ignores values because the flag is derived.
			get { return this.FirstRelationship.ModelOnly || this.SecondRelationship.ModelOnly; }
			set { }
		}

		/// <summary>
		/// Determines whether some of the navigators this edge contains are set to Hidden (for the target framework). Makes it slower. Disables the Add/Remove Relationship
		/// features when true.
		/// </summary>
		public bool HasHiddenNavigatorInContainedRelationships
		{
			get
			{
				// Returns false instead of throwing when either inner edge is missing.
				if(FirstRelationship == null || SecondRelationship==null)
				{
					return false;
				}
				return FirstRelationship.StartNavigatorIsHidden || FirstRelationship.EndNavigatorIsHidden ||
						SecondRelationship.StartNavigatorIsHidden || SecondRelationship.EndNavigatorIsHidden;
			}
		}
		#endregion
	}
}
