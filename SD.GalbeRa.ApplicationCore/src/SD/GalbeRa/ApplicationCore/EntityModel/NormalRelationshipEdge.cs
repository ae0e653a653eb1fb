using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
    /// <summary>
    /// Class which represents a normal relationship (m:1 - 1:n - 1:1) between 2 EntityDefinition instances
    /// </summary>
    public class NormalRelationshipEdge : RelationshipEdge
    {
        #region Class Member Declarations
        private readonly CommandifiedMember<bool, RelationshipEdgeChangeType> _startEntityIsOptional, _endEntityIsOptional, _startEntityIsPkSide, _modelOnly;
        private readonly CommandifiedMember<ForeignKeyRuleAction, RelationshipEdgeChangeType> _updateRuleAction, _deleteRuleAction;
        private readonly FieldRelationshipList _fieldRelationships;
        #endregion

        #region Class Properties

        /// <summary>
        /// Gets or sets a value indicating whether the relationship is optional at the side of the entity which is at the start of the arrow of the
        /// edge. (IOW, can an instance be related or should it always be related)
        /// </summary>
        [AllowInFilter(1)]
        public bool StartEntityIsOptional
        {
            get { return _startEntityIsOptional.MemberValue; }
            set { _startEntityIsOptional.MemberValue = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the relationship is optional at the side of the entity which is at the end of the arrow of the
        /// edge. (IOW, can an instance be related or should it always be related)
        /// </summary>
        [AllowInFilter(2)]
        public bool EndEntityIsOptional
        {
            get { return _endEntityIsOptional.MemberValue; }
            set { _endEntityIsOptional.MemberValue = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the entity on the start side is the primary key side of this relationship.
        /// </summary>
        [AllowInFilter(3)]
        public bool StartEntityIsPkSide
        {
            get { return _startEntityIsPkSide.MemberValue; }
            set { SetStartEntityIsPkSide(value); }
        }


        /// <summary>
        /// Gets the entity definitions which is on the primary key side of this relationship, defined in the designer.
        /// </summary>
        public EntityDefinition EntityPkSide
        {
            get { return StartEntityIsPkSide ? StartVertex : EndVertex; }
        }


        /// <summary>
        /// Gets the entity definitions which is on the foreign key side of this relationship, defined in the designer.
        /// </summary>
        public EntityDefinition EntityFkSide
        {
            get { return StartEntityIsPkSide ? EndVertex : StartVertex; }
        }


        /// <summary>
        /// Gets the navigator used by the fk side.
        /// </summary>
        public string NavigatorFkSide
        {
            get { return StartEntityIsPkSide ? EndEntityNavigator : StartEntityNavigator; }
        }


        /// <summary>
        /// Gets the navigator used by the pk side.
        /// </summary>
        public string NavigatorPkSide
        {
            get { return StartEntityIsPkSide ? StartEntityNavigator : EndEntityNavigator; }
        }


        /// <summary>
        /// Gets a value indicating whether this instance is a candidate for being a target-per-entity supertype, or it already is one.
        /// </summary>
        [AllowInFilter(5)]
        public bool IsTargetPerEntityCandidate
        {
            get
            {
                return DetermineIfIsTargetPerEntityCandidate();
            }
        }
        
        
        /// <summary>
        /// Gets a value indicating whether the field(s) of the fk side are the pk of the fk side entity.
        /// </summary>
        [AllowInFilter(4)]
        public bool FkFieldsFormPkOfFkSide
        {
            get
            {
                return DetermineIfFkFieldsFormPkOfFkSide();
            }
        }
        

        /// <summary>
        /// Gets the full name for xml for a relationship instance, this one uses the entity full names and the navigator names instead of the relationship edge name
        /// which isn't human readable enough.
        /// </summary>
        public string FullNameForXml
        {
            // Built from entity full names and navigators, so renaming a navigator changes this
            // name.
            get { return string.Format("{0}.{1}-{2}.{3}", StartVertex.FullName, StartEntityNavigator, EndVertex.FullName, EndEntityNavigator); }
        }


        /// <summary>
        /// Gets the field relationships which belong to this relationship edge. This is the field mapping list.
        /// </summary>
        public IList<FieldRelationship> FieldRelationships
        {
            get { return _fieldRelationships; }
        }


        /// <summary>
        /// Gets or sets the update rule action of this relationship.
        /// </summary>
        [AllowInFilter(6)]
        public ForeignKeyRuleAction UpdateRuleAction
        {
            get { return _updateRuleAction.MemberValue; }
            set { _updateRuleAction.MemberValue = value; }
        }


        /// <summary>
        /// Gets or sets the delete rule action of this relationship.
        /// </summary>
        [AllowInFilter(7)]
        public ForeignKeyRuleAction DeleteRuleAction
        {
            get { return _deleteRuleAction.MemberValue; }
            set { _deleteRuleAction.MemberValue = value; }
        }


        /// <summary>
        /// Gets or sets a value indicating whether the relationship with this edge is only a model based relationship. This means
        /// the relationship is only visible in the model and will not produce a db mapping in the resulting code. The mapping
        /// is therefore purely virtual. Mostly used to reverse engineer o/r diagrams without field relationships (fk->pk mappings)
        /// </summary>
        public override bool ModelOnly
        {
            get { return _modelOnly.MemberValue; }
            set { _modelOnly.MemberValue = value; }
        }
        #endregion


        #region Ctor and more
        /// <summary>
        /// Creates a new instance of the <see cref="NormalRelationshipEdge"/> class with the configured arguments. This constructor will determine the relationship
        /// navigator property names by itself.
        /// </summary>
        /// <param name="startEntity">The start entity which is the 'plural' entity side of the relationship. This entity will hold a foreign key relationship
        /// to the supplied <i>endEntity</i>.</param>
        /// <param name="endEntity">The end entity which is the 'singular' entity side of the relationship, and holds the primary key side of the relationship.</param>
        /// <param name="modelOnly">if set to <c>true</c> [model only].</param>
        public NormalRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, bool modelOnly)
            : this(startEntity, endEntity, EntityRelationshipType.Undefined, string.Empty, string.Empty, false, false, false, modelOnly, 0, 0)
        {
        }


        /// <summary>
        /// Creates a new instance of the <see cref="NormalRelationshipEdge"/> class with the configured arguments. This constructor will determine the relationship
        /// navigator property names by itself.
        /// </summary>
        /// <param name="startEntity">The start entity which is the 'plural' entity side of the relationship. This entity will hold a foreign key relationship
        /// to the supplied <i>endEntity</i>.</param>
        /// <param name="endEntity">The end entity which is the 'singular' entity side of the relationship, and holds the primary key side of the relationship.</param>
        /// <param name="relationshipType">Type of the entity relationship.</param>
        /// <param name="modelOnly">Flag if the relationship is model only</param>
        public NormalRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, EntityRelationshipType relationshipType, bool modelOnly)
            : this(startEntity, endEntity, relationshipType, string.Empty, string.Empty, relationshipType == EntityRelationshipType.OneToMany, false, false, modelOnly, 0, 0)
        {
        }


        /// <summary>
        /// Creates a new instance of the <see cref="NormalRelationshipEdge"/> class with the specified configuration parameters
        /// </summary>
        /// <param name="startEntity">The start entity.</param>
        /// <param name="endEntity">The end entity.</param>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="startEntityNavigator">The navigator the start entity, e.g. 'Orders' in the example Employee-Orders-Order (where Orders is the property name to get the
        /// Order instances from the Employee instance)</param>
        /// <param name="endEntityNavigator">The navigator the end entity, e.g. 'Orders' in the example Employee-Orders-Order (where Employee is the property name to get the
        /// Employee instance from the Order instance)</param>
        /// <param name="modelOnly">Flag if the relationship is model only</param>
        public NormalRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, EntityRelationshipType relationshipType, string startEntityNavigator, string endEntityNavigator, bool modelOnly)
            : this(startEntity, endEntity, relationshipType, startEntityNavigator, endEntityNavigator, relationshipType==EntityRelationshipType.OneToMany, false, false, modelOnly, 0, 0)
        {
        }


        /// <summary>
        /// Creates a new instance of the <see cref="NormalRelationshipEdge"/> class with the specified configuration parameters
        /// </summary>
        /// <param name="startEntity">The start entity.</param>
        /// <param name="endEntity">The end entity.</param>
        /// <param name="relationshipType">Type of the relationship.</param>
        /// <param name="startEntityNavigator">The navigator the start entity, e.g. 'Orders' in the example Employee-Orders-Order (where Orders is the property name to get the
        /// Order instances from the Employee instance)</param>
        /// <param name="endEntityNavigator">The navigator the end entity, e.g. 'Orders' in the example Employee-Orders-Order (where Employee is the property name to get the
        /// Employee instance from the Order instance)</param>
        /// <param name="startEntityIsPkSide">if set to <c>true</c> [start entity is pk side].</param>
        /// <param name="startEntityIsOptional">if set to <c>true</c> [start entity is optional].</param>
        /// <param name="endEntityIsOptional">if set to <c>true</c> [end entity is optional].</param>
        /// <param name="modelOnly">Flag if the relationship is model only</param>
        /// <param name="updateRuleAction">The relationship's update rule action.</param>
        /// <param name="deleteRuleAction">The relationship's delete rule action.</param>
        public NormalRelationshipEdge(EntityDefinition startEntity, EntityDefinition endEntity, EntityRelationshipType relationshipType,
                                      string startEntityNavigator, string endEntityNavigator, bool startEntityIsPkSide, bool startEntityIsOptional, bool endEntityIsOptional, bool modelOnly,
                                      ForeignKeyRuleAction updateRuleAction, ForeignKeyRuleAction deleteRuleAction)
            : base(startEntity, endEntity, relationshipType, startEntityNavigator, endEntityNavigator)
        {
            _startEntityIsOptional = new CommandifiedMember<bool, RelationshipEdgeChangeType>("StartEntityIsOptional", RelationshipEdgeChangeType.StartEntityIsOptional, startEntityIsOptional);
            _endEntityIsOptional = new CommandifiedMember<bool, RelationshipEdgeChangeType>("EndEntityIsOptional", RelationshipEdgeChangeType.EndEntityIsOptional, endEntityIsOptional);
            _startEntityIsPkSide = new CommandifiedMember<bool, RelationshipEdgeChangeType>("StartEntityIsPkSide", RelationshipEdgeChangeType.StartEntityIsPkSide, startEntityIsPkSide);
            _updateRuleAction = new CommandifiedMember<ForeignKeyRuleAction, RelationshipEdgeChangeType>("UpdateRuleAction", RelationshipEdgeChangeType.UpdateRuleAction, updateRuleAction);
            _deleteRuleAction = new CommandifiedMember<ForeignKeyRuleAction, RelationshipEdgeChangeType>("DeleteRuleAction", RelationshipEdgeChangeType.DeleteRuleAction, deleteRuleAction);
            _modelOnly = new CommandifiedMember<bool, RelationshipEdgeChangeType>("ModelOnly", RelationshipEdgeChangeType.ModelOnly, modelOnly);
            _fieldRelationships = new FieldRelationshipList();

            // Events are bound before the field relationships are created, so the initial list
            // fill runs with list events suppressed by InitializeFieldRelationships.
            this.BindEvents();
            this.InitializeFieldRelationships();
        }
        #endregion

        
        /// <summary>
        /// Serializes this instance to the writer in the <i>serializer</i> object
        /// </summary>
        /// <param name="serializer">Instance of a serializer object.</param>
        public override void SerializeToWriter(ISerializer serializer)
        {
            // The cast requires the serializer to be a ProjectSerializer; the returned name is
            // written instead of the edge's own name.
            string name = ((ProjectSerializer)serializer).AddNormalRelationshipEdgeToDictionaries(this);

            serializer.Writer.WriteStartElement("NormalRelationship");
            serializer.Writer.WriteAttributeString("Name", name);
            serializer.Writer.WriteAttributeString("Start", this.StartVertex.FullNameForXml);
            serializer.Writer.WriteAttributeString("End", this.EndVertex.FullNameForXml);
            serializer.Writer.WriteOptionalAttributeString("StartNavigator", this.StartEntityNavigator);
            serializer.Writer.WriteOptionalAttributeString("EndNavigator", this.EndEntityNavigator);
            serializer.Writer.WriteAttributeString("Type", XmlConvert.ToString((int)this.RelationshipType));
            // Optional attributes take the value as a second argument to decide whether the
            // attribute is written; this keeps default values out of the project file.
            serializer.Writer.WriteOptionalAttributeString("StartIsOptional", this.StartEntityIsOptional, XmlConvert.ToString(this.StartEntityIsOptional));
            serializer.Writer.WriteOptionalAttributeString("EndIsOptional", this.EndEntityIsOptional, XmlConvert.ToString(this.EndEntityIsOptional));
            serializer.Writer.WriteOptionalAttributeString("StartIsPkSide", this.StartEntityIsPkSide, XmlConvert.ToString(this.StartEntityIsPkSide));
            serializer.Writer.WriteOptionalAttributeString("ModelOnly", this.ModelOnly, XmlConvert.ToString(this.ModelOnly));
            serializer.Writer.WriteOptionalAttributeString("UpdateRuleAction", (int)this.UpdateRuleAction, XmlConvert.ToString((int)this.UpdateRuleAction));
            serializer.Writer.WriteOptionalAttributeString("DeleteRuleAction", (int)this.DeleteRuleAction, XmlConvert.ToString((int)this.DeleteRuleAction));

            // serialize FieldRelationship objects
            _fieldRelationships.SerializeToWriter(serializer);
            // serialize the OutputSetting objects
            this.SerializeOutputSettingValues(serializer);
            // Field relationships and output settings are written as child elements before the
            // element is closed, so DeserializeInnerElements finds them inside it.
            serializer.Writer.WriteEndElement();
        }
        
        
        /// <summary>
        /// Toggles the model only flag.
        /// </summary>
        public override void ToggleModelOnlyFlag()
        {
            this.ModelOnly = !this.ModelOnly;
        }
        

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the source entity, relationship type and target entity
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            string modelOnlySuffix = string.Empty, startEntityNavigatorSuffix = string.Empty,
                   endEntityNavigatorSuffix = string.Empty;
            this.DetermineToStringSuffixes(out modelOnlySuffix, out startEntityNavigatorSuffix, out endEntityNavigatorSuffix);
            return string.Format("{0}.{1}{2} - {3}.{4}{5} {6}{7}", this.StartVertex.FullName, this.StartEntityNavigator, startEntityNavigatorSuffix, this.EndVertex.FullName, this.EndEntityNavigator, endEntityNavigatorSuffix, ApplicationUtils.RelationshipType2String(this.RelationshipType), modelOnlySuffix);
        }
        
        
        protected override string ToStringReverse()
        {
            string modelOnlySuffix = string.Empty, startEntityNavigatorSuffix = string.Empty,
                   endEntityNavigatorSuffix = string.Empty;
            this.DetermineToStringSuffixes(out modelOnlySuffix, out startEntityNavigatorSuffix, out endEntityNavigatorSuffix);
            // Same layout as ToString but viewed from the end vertex, with the relationship type
            // inverted, for example 1:n shown as m:1.
            return string.Format("{0}.{1}{2} - {3}.{4}{5} {6}{7}", this.EndVertex.FullName, this.EndEntityNavigator, endEntityNavigatorSuffix, this.StartVertex.FullName, this.StartEntityNavigator, startEntityNavigatorSuffix, ApplicationUtils.RelationshipType2String(ApplicationUtils.GetOppositeRelationshipType(this.RelationshipType)), modelOnlySuffix);
        }


        /// <summary>
        /// Will update the containing fields of this normal relationship with the given list of new pk-fk field pairs. 
        /// </summary>
        /// <param name="pkFieldFkFieldInfo">The pk field fk field info.</param>
        public void UpdateFieldRelationships(IEnumerable<Pair<string, FieldElement>> pkFieldFkFieldInfo)
        {
            // The list is first brought in line with the current pk of the pk side, so each
            // incoming pair can only match a pk field that still exists.
            this.InitializeFieldRelationships();

            foreach(Pair<string, FieldElement> currentPair in pkFieldFkFieldInfo)
            {
                Pair<string, FieldElement> pairForClosure = currentPair;
                // Pairs are matched on pk field name; a pair whose name matches no field
                // relationship is ignored. If two pairs share a name, the later one wins.
                FieldRelationship fr = this._fieldRelationships.FirstOrDefault(f => f.PkField.Name == pairForClosure.Value1);
                if(fr != null)
                {
                    fr.FkField = currentPair.Value2;
                }
            }
            // Assigning fk fields can change which fields are involved, so the fk fields'
            // optionality is re-aligned with the fk side afterwards.
            this.SetFkFieldsToOptionalIfRequired();
        }


        /// <summary>
        /// Will assign the given fk field to the given pk field for the fk side
        /// </summary>
        /// <param name="pkField">The pk field.</param>
        /// <param name="fkField">The fk field.</param>
        public void AssignFkFieldToPkField(IIdentifyingField pkField, FieldElement fkField)
        {
            // Matching is by reference on the pk field; a pk field not in this relationship leaves
            // the mapping unchanged.
            FieldRelationship fr = this._fieldRelationships.FirstOrDefault(f => f.PkField == pkField);
            if(fr != null)
            {
                fr.FkField = fkField;
            }
        }


        /// <summary>
        /// Determines if the given field is already part of the mapping from pk side to fk side for the mappings defined in this RelationshipEdge
        /// </summary>
        /// <param name="fkField">The field to check</param>
        /// <returns>True if fkField is assigned to any pk field, otherwise false</returns>
        public bool ContainsFieldAsFkField(IFieldElementCore fkField)
        {
            return _fieldRelationships.Any(fr => fr.FkField == fkField);
        }


        /// <summary>
        /// Gets the pk fields as string, commaseparated, from the pk side,
        /// </summary>
        /// <param name="useSeparator">if set to <c>true</c> a comma will be used as separator.</param>
        /// <returns>string with the pk fields</returns>
        public string GetPkFieldsAsStringFromPkSide(bool useSeparator)
        {
            return this.EntityPkSide.GetIdentifyingFieldsAsStringSimple(useSeparator);
        }


        /// <summary>
        /// Gets the fk fields as string from the fk side.
        /// </summary>
        /// <param name="useSeparator">if set to <c>true</c> a comma will be used as separator.</param>
        /// <returns>string with the fk fields</returns>
        public string GetFkFieldsAsStringFromFkSide(bool useSeparator)
        {
            IEnumerable<string> fieldlist = from fr in this.FieldRelationships
                                             where fr.FkField != null
                                             orderby fr.FkField.Name
                                             select fr.FkField.Name;
            // Fk fields are sorted by name and null fk fields left out, so the text is the same
            // whatever the mapping order; without a separator the names are joined directly.
            return string.Join(useSeparator ? ", " : string.Empty, fieldlist.ToArray());
        }


        /// <summary>
        /// Gets the FieldElement objects representing the fk fields of the relationship.
        /// </summary>
        /// <returns>the FieldElement objects which define the fk fields</returns>
        public IEnumerable<FieldElement> GetFkFieldsFromFkSide()
        {
            // Unmapped pk fields yield null entries here.
            return from ffr in this._fieldRelationships
                   select ffr.FkField;
        }


        /// <summary>
        /// Gets the FieldElement objects representing the pk fields of the relationship.
        /// </summary>
        /// <returns>the FieldElement objects which define the pk fields</returns>
        public IEnumerable<IIdentifyingField> GetPkFieldsFromPkSide()
        {
            return from ffr in this._fieldRelationships
                   select ffr.PkField;
        }


        /// <summary>
        /// Gets the fields (however, the fk fields are returned only) which don't have an assigned pk field counterpart, which
        /// have to be populated by code.
        /// </summary>
        /// <returns>the FieldElement objects which should be populated by code</returns>
        public IEnumerable<FieldRelationship> GetFieldRelationshipsToPopulate()
        {
            return from ffr in this._fieldRelationships
                   where ffr.FkField == null
                   select ffr;
        }
        

        /// <summary>
        /// Gets the fk field which is assigned to the given pk field.
        /// </summary>
        /// <param name="pkField">The pk field.</param>
        /// <returns>field object which is assigned or null if pkField is not part of the relationship or unmapped</returns>
        public FieldElement GetFkFieldAssignedToPkField(IIdentifyingField pkField)
        {
            return this._fieldRelationships.Where(fr => fr.PkField == pkField).Select(fr => fr.FkField).FirstOrDefault();
        }


        /// <summary>
        /// Gets the List of pairs of pk fields and their fk equivalent, both for the fk side
        /// </summary>
        /// <returns>List of pairs of pk field-fk fields</returns>
        public List<Pair<IFieldElementCore, IFieldElementCore>> GetPkFkFieldPairs()
        {
            return (from fr in this._fieldRelationships
                    select new Pair<IFieldElementCore, IFieldElementCore>(fr.PkField, fr.FkField)).OrderBy(p=>p.Value1.Name, ApplicationUtils.GetNameOrderingComparer()).ToList();
        }


        /// <summary>
        /// Gets the pk field which is assigned to the given fk field.
        /// </summary>
        /// <param name="fkField">The fk field.</param>
        /// <returns>field object which is assigned or null if fkField is unmapped</returns>
        public IIdentifyingField GetPkFieldAssignedToFkField(IFieldElementCore fkField)
        {
            return this._fieldRelationships.Where(fr => fr.FkField == fkField).Select(fr => fr.PkField).FirstOrDefault();
        }


        /// <summary>
        /// Gets a new UniqueConstraint instance formed by the fields making up the fk side and which are mapped to the right entity in this
        /// relationship. Returns null if the relationship is not 1:1, or IsTargetPerEntityCandidate is true.
        /// </summary>
        /// <returns>UniqueConstraint instance or null if not applicable</returns>
        public UniqueConstraint GetUniqueConstraintFormedByFkSide()
        {
            // No constraint is returned for non-1:1 relationships or when the fk fields already
            // are the fk side's pk, since that pk already makes them unique.
            if(this.RelationshipType != EntityRelationshipType.OneToOne || this.FkFieldsFormPkOfFkSide)
            {
                return null;
            }

            UniqueConstraint toReturn = new UniqueConstraint();
            // Unmapped pk fields have null fk fields, which are left out of the constraint.
            toReturn.AddRange(this.GetFkFieldsFromFkSide().Cast<IFieldElementCore>().Where(f=>f!=null));
            return toReturn;
        }


        /// <summary>
        /// Gets the entity on the one-side of this relationship. Basically returns the entity on the pk side, as in a 1:1 relationship
        /// one entity is the one-side and the other the many-side. It's a bit arbitrary but in our case by definition the pk side: IOW
        /// it's the entity which is related to a given entity on the other side.
        /// </summary>
        public EntityDefinition GetEntityOnOneSide()
        {
            // A start vertex is the default, so 1:n and any other type return the start vertex;
            // 1:1 returns the pk side and m:1 returns the end vertex.
            EntityDefinition toReturn = this.StartVertex;
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.OneToOne:
                    toReturn = this.EntityPkSide;
                    break;
                case EntityRelationshipType.OneToMany:
                    toReturn = this.StartVertex;
                    break;
                case EntityRelationshipType.ManyToOne:
                    toReturn = this.EndVertex;
                    break;
            }
            return toReturn;
        }


        /// <summary>
        /// Gets the entity on the many-side of this relationship. Returns null for relationship types other than 1:n and m:1.
        /// </summary>
        public EntityDefinition GetEntityOnManySide()
        {
            // Returns null for 1:1 and any other type besides 1:n and m:1.
            EntityDefinition toReturn = null;
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.OneToMany:
                    toReturn = this.EndVertex;
                    break;
                case EntityRelationshipType.ManyToOne:
                    toReturn = this.StartVertex;
                    break;
            }
            return toReturn;
        }
        
        
        /// <summary>
        /// Deserializes the inner elements of this element using the <paramref name="reader" />, selecting the correct element and passing the xml down to the child
        /// object to let it deserialize itself.
        /// </summary>
        /// <param name="reader">The reader to use to deserialize from</param>
        /// <param name="containingProject">The containing project for this deserialization.</param>
        internal void DeserializeInnerElements(XmlReader reader, Project containingProject)
        {
            // deserialize using subtree readers to make sure other developers can place their optional extra XML elements in the project file safely.
            using(XmlReader subReader = reader.GetSubtreeReader())
            {
                // Any child other than FieldRelationships is treated as output setting values.
                while (subReader.ReadNext())
                {
                    if (subReader.LocalName == "FieldRelationships")
                    {
                        // The outer reader is passed on, not the subtree reader; both point at the
                        // same node at this point.
                        this._fieldRelationships.DeserializeFromReader(reader, containingProject, this);
                    }
                    else
                    {
                        this.DeserializeOutputSettingValues(reader);
                    }
                }
            }
        }


        /// <summary>
        /// Deserializes the field relationships.
        /// </summary>
        /// <param name="fkPkFieldNamePairs">The fk pk field name pairs.</param>
        /// <param name="containingProject">The containing project.</param>
        internal void DeserializeFieldRelationships(List<Pair<string,string>> fkPkFieldNamePairs, Project containingProject)
        {
            this._fieldRelationships.DeserializeFieldRelationships(fkPkFieldNamePairs, this, containingProject);
            // After loading, the entity-side optionality flags are derived from the loaded fk
            // fields, not the other way round.
            this.ResetOptionalityIfRequired();
        }


        /// <summary>
        /// Sets the fk fields to optional if required, that is: if all fields of the fk side are optional, the fks are set optional, otherwise
        /// the fks are reset to mandatory 
        /// </summary>
        internal void SetFkFieldsToOptionalIfRequired()
        {
            if(this.RelationshipType == EntityRelationshipType.ManyToMany)
            {
                return;
            }
            // When the fk fields are exactly the pk of the fk side (a 1:1 that is a
            // target-per-entity candidate), optionality of those fields is never touched.
            if(this.FkFieldsFormPkOfFkSide)
            {
                return;
            }

            // The fk side is the entity that is not the pk side, so its optionality is the flag of
            // the opposite vertex: with StartEntityIsPkSide true the start flag is used, otherwise
            // the end flag. The same expression appears in ResetOptionalityIfRequired and both
            // must stay in step.
            bool fkSideIsOptional = (this.StartEntityIsPkSide && this.StartEntityIsOptional) || ((!this.StartEntityIsPkSide && this.EndEntityIsOptional));
            // Null fk fields are skipped before comparing flags. If the assigned fk fields
            // disagree on optionality (two distinct values, so Count is 2) and the fk side is
            // optional, nothing is changed and the mixed flags are left as they are.
            if(this.FieldRelationships.Where(fr => fr.FkField != null).Select(fr => fr.FkField.IsOptional).Distinct().Count() > 1 && fkSideIsOptional)
            {
                // two or more optionality flags set to different values and fk side is optional: can't populate the fk fields because the optionality will then give
                // compile errors in the generated code: you can't link entities not using all fields for a given link. -> not performed.
                return;
            }
            // Fields that are part of the identifying fields of their entity keep their
            // optionality; every other assigned fk field takes the fk side's optionality, so with
            // a mandatory fk side all of them become mandatory.
            foreach(FieldRelationship fr in this.FieldRelationships)
            {
                // don't change the optional flag of FKs if the fields are a PK -> not supported, nor possible.
                if(fr.FkField != null && !fr.FkField.IsPartOfIdentifyingFields)
                {
                    fr.FkField.IsOptional = fkSideIsOptional;
                }
            }
        }
        
        
        /// <summary>
        /// Implementation of the validate actions for a specific model element type. This method
        /// is always called by Validate after the default validation checks are done, if there were no problems in the defaults validation
        /// checks. This method performs error correction first which can result in new error messages being requested for correction. These
        /// error messages will be queued upon a called to Validate in this class. If an outside caller requests these messages to correct and it
        /// has already done a first round, a AlreadyBeingValidatedException will occur because a message has already been queued then. This is
        /// done to prevent infinite recursion chains.
        /// </summary>
        /// <param name="containingProject">The containing project for this element.</param>
        /// <returns>
        /// Returns true if the element validated correct, otherwise false.
        /// </returns>
        protected internal override bool Validate(Project containingProject)
        {
            bool errors = false;
            // check if the pk side has any identifying fields. Is done first because it needs to be done to be able to persist the project (IOW: it's a
            // static model error instead of a runtime one)
            if(!this.EntityPkSide.IdentifyingFields.Any())
            {
                errors = true;
                MessageManagerSingleton.GetInstance().DispatchMessage(
                    new ErrorMessage(this.FullDescription, true,
                        @"The PK side of the relationship '{0}' has no identifying fields set.", this.FullDescription)
                        .AddCorrection("Open entity '{0}' in its editor and manually set one or more fields as the identifying fields for this entity.".AsFormatted(this.EntityPkSide.FullName), 1, 
                            ()=> { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new EntityDefinitionSourceLocationData(this.EntityPkSide)); } )
                        .AddCorrection("Open relationship '{0}' in its editor and redefine the relationship's primary key side.".AsFormatted(this.FullDescription), 2,
                            ()=> { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); } )
                        .AddCorrection("Remove '{0}' from the project".AsFormatted(this.FullDescription), 3, ()=> { containingProject.RemoveRelationship(this); return true; }));
            }
            else
            {
                // check if fk fields match the identifying fields set. Is done second because it's always possible to resolve this problem by picking a different pk side
                if(this._fieldRelationships.Any(fr => fr.FkField == null))
                {
                    // yes, not all pk fields have a counterpart for the fk side
                    errors = true;
                    MessageManagerSingleton.GetInstance().DispatchMessage(
                        new ErrorMessage(this.FullDescription, true,
                                "The relationship '{0}' has for at least one primary key field no corresponding foreign key field defined.",
                                this.FullDescription)
                            .AddCorrection("Open relationship '{0}' in its editor and specify the missing foreign key field(s).".AsFormatted(this.FullDescription), 1,
                                () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); })
                            .AddCorrection("Remove '{0}' from the project".AsFormatted(this.FullDescription), 2, () => { containingProject.RemoveRelationship(this); return true; })
                            .AddCorrection("Auto-create a new foreign key field in '{0}' for every primary key field in '{1}' which doesn't have a corresponding foreign key field defined for relationship '{2}'".AsFormatted(this.EntityFkSide.FullName, this.EntityPkSide.FullName, this.FullDescription), 3,
                                () => { this.EntityFkSide.AddForeignKeyFieldsForRelationship(this); return true; }));
                }
                // Fewer field relationships than pk fields means at least one pk field is not
                // mapped at all, for example a pk of 2 fields with 1 mapping.
                if(this._fieldRelationships.Count < this.EntityPkSide.IdentifyingFields.Count())
                {
                    // the number of assigned field relationships differs from the number of fields of the pk side. This is probably a half set
                    // new relationship which will, though allowed at design time, map onto a many:many relationship which isn't supported.
                    errors = true;
                    MessageManagerSingleton.GetInstance().DispatchMessage(
                        new ErrorMessage(this.FullDescription, true,
                                "The relationship '{0}' has for at least one primary key field no corresponding foreign key field assigned. This creates an unsupported m:n relationship",
                                this.FullDescription)
                            .AddCorrection("Open relationship '{0}' in its editor and specify the missing foreign key field(s).".AsFormatted(this.FullDescription), 1,
                                () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); }));
                }
                
                // Distinct counts null as one value, so two unmapped pk fields also trip this
                // check besides a real duplicate; for example 3 mappings with fk fields A, A, B
                // give 3 > 2.
                if(this._fieldRelationships.Count > this._fieldRelationships.Select(fr => fr.FkField).Distinct().Count())
                {
                    // a field is defined more than once in the set of assigned fk fields. This doesn't work as how is the code generation to know
                    // how to fill the field. This validation procedure runs regardless of the target platform.
                    errors = true;
                    MessageManagerSingleton.GetInstance().DispatchMessage(
                        new ErrorMessage(this.FullDescription, true,
                                "The relationship '{0}' has at least one foreign key field specified more than once. This leads to issues at runtime.",
                                this.FullDescription)
                            .AddCorrection("Open relationship '{0}' in its editor and specify each foreign key field only once.".AsFormatted(this.FullDescription), 1,
                                () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); }));
                }

                // check if all fk fields format the pk, in that case the relationship is selfreferential
                bool fkFieldsFormPk = this.FieldRelationships.Count > 0;
                foreach(FieldRelationship fr in this.FieldRelationships.ToList())
                {
                    if ((fr.FkField!=null) && (fr.PkField!=null) && (fr.FkField.FieldType != null))
                    {
                        // Reference equality: the relationship points to itself only if every
                        // checked fk field is the same object as its pk field. Mappings skipped by
                        // the null checks do not clear the flag.
                        fkFieldsFormPk &= (fr.FkField == fr.PkField);
                        
                        if (fr.FkField.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition)
                        {
							errors = true;
                            MessageManagerSingleton.GetInstance().DispatchMessage(
                                new ErrorMessage(this.FullDescription, true,
                                        "The relationship '{0}' has for the primary key field '{1}' the foreign key field '{2}' assigned, however the foreign key field '{2}' has a ValueTypeDefinition as field type, which isn't supported", this.FullDescription, fr.PkField.FullName, fr.FkField.FullNameWithContainer)
                                    .AddCorrection("Open relationship '{0}' in its editor and specify a different field as foreign key field for the primary key field '{1}'".AsFormatted(this.FullDescription, fr.PkField.FullName), 1,
                                        () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); }));
                        }
                        else
                        {
                            // Local copies are captured by the correction lambdas, which may run
                            // after this loop has moved on.
                            var fkField = fr.FkField;
                            var pkField = fr.PkField;
					
							if (fr.FkField.FieldType!=fr.PkField.FieldType)
							{
								errors = true;
								MessageManagerSingleton.GetInstance().DispatchMessage(
									new ErrorMessage(this.FullDescription, true,
											"The relationship '{0}' has for the primary key field '{1}' the foreign key field '{2}' assigned, which has a different value for 'field type' ({3}) set than the primary key field ({4}).", this.FullDescription, fr.PkField.FullName, fr.FkField.FullNameWithContainer, fkField.FieldType, pkField.FieldType)
										.AddCorrection("Sync the field type of foreign key field '{0}' with the field type ({1}) of its assigned primary key field '{2}'".AsFormatted(fkField.FullNameWithContainer, pkField.FieldType, pkField.FullName), 1, 
											() => {fkField.FieldType = pkField.FieldType; return true; })
										.AddCorrection("Open the entity on foreign key side '{0}' of the relationship '{1}' to manually edit the foreign key field '{2}'".AsFormatted(fkField.ContainingElement.FullName, this.FullDescription, fkField.FullNameWithContainer), 2,
											() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(fkField.ContainingElement.CreateSourceLocationDataObject()); }));
							}
						
							// Length is compared only when at least one side has a length in the
							// range 1 to 8191, and then only for string and byte array types. For
							// example 50 against 100 is reported, but 0 against 0 and 9000 against
							// 9000 are not checked.
							if ((fr.FkField.MaxLength > 0 && fr.FkField.MaxLength < 8192) || (fr.PkField.MaxLength > 0 && fr.PkField.MaxLength < 8192))
							{
								if (new Type[]{typeof(string), typeof(byte[])}.Contains(fr.FkField.FieldType.RepresentedType) && fr.FkField.MaxLength != fr.PkField.MaxLength)
								{
									errors = true;
									MessageManagerSingleton.GetInstance().DispatchMessage(
										new ErrorMessage(this.FullDescription, true,
												"The relationship '{0}' has for the primary key field '{1}' the foreign key field '{2}' assigned, which has a different value for 'length' ({3}) set than the primary key field ({4}).", this.FullDescription, fr.PkField.FullName, fr.FkField.FullNameWithContainer, fkField.MaxLength, pkField.MaxLength)
											.AddCorrection("Sync the length of foreign key field '{0}' with the length ({1}) of its assigned primary key field '{2}'".AsFormatted(fkField.FullNameWithContainer, pkField.MaxLength, pkField.FullName), 1, 
												() => {fkField.MaxLength = pkField.MaxLength; return true; })
											.AddCorrection("Open the entity on foreign key side '{0}' of the relationship '{1}' to manually edit the foreign key field '{2}'".AsFormatted(fkField.ContainingElement.FullName, this.FullDescription, fkField.FullNameWithContainer), 2,
												() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(fkField.ContainingElement.CreateSourceLocationDataObject()); }));
								}
							}

							// Precision and scale are compared only for decimal fields.
							if (fr.FkField.FieldType.RepresentedType==typeof(decimal))
							{
								if (fr.FkField.Precision != fr.PkField.Precision)
								{
									errors = true;
									MessageManagerSingleton.GetInstance().DispatchMessage(
										new ErrorMessage(this.FullDescription, true,
												"The relationship '{0}' has for the primary key field '{1}' the foreign key field '{2}' assigned, which has a different value for 'precision' ({3}) set than the primary key field ({4}).", this.FullDescription, fr.PkField.FullName, fr.FkField.FullNameWithContainer, fkField.Precision, pkField.Precision)
											.AddCorrection("Sync the precision of foreign key field '{0}' with the precision ({1}) of its assigned primary key field '{2}'".AsFormatted(fkField.FullNameWithContainer, pkField.Precision, pkField.FullName), 1, 
												() => {fkField.Precision = pkField.Precision; return true; })
											.AddCorrection("Open the entity on foreign key side '{0}' of the relationship '{1}' to manually edit the foreign key field '{2}'".AsFormatted(fkField.ContainingElement.FullName, this.FullDescription, fkField.FullNameWithContainer), 2,
												() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(fkField.ContainingElement.CreateSourceLocationDataObject()); }));
								}

								if (fr.FkField.Scale != fr.PkField.Scale)
								{
									errors = true;
									MessageManagerSingleton.GetInstance().DispatchMessage(
										new ErrorMessage(this.FullDescription, true,
												"The relationship '{0}' has for the primary key field '{1}' the foreign key field '{2}' assigned, which has a different value for 'scale' ({3}) set than the primary key field ({4}).", this.FullDescription, fr.PkField.FullName, fr.FkField.FullNameWithContainer, fkField.Scale, pkField.Scale)
											.AddCorrection("Sync the scale of foreign key field '{0}' with the scale ({1}) of its assigned primary key field '{2}'".AsFormatted(fkField.FullNameWithContainer, pkField.Scale, pkField.FullName), 1, 
												() => {fkField.Scale = pkField.Scale; return true; })
											.AddCorrection("Open the entity on foreign key side '{0}' of the relationship '{1}' to manually edit the foreign key field '{2}'".AsFormatted(fkField.ContainingElement.FullName, this.FullDescription, fkField.FullNameWithContainer), 2,
												() => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(fkField.ContainingElement.CreateSourceLocationDataObject()); }));
								}
							}
						}
					}
                }
                if(fkFieldsFormPk)
                {
                    errors = true;
                    MessageManagerSingleton.GetInstance().DispatchMessage(
                        new ErrorMessage(this.FullDescription, true,
                                "The relationship '{0}' has all its foreign key fields point to themselves, which isn't supported.", this.FullDescription)
                            .AddCorrection("Open relationship '{0}' in its editor and specify a different field as foreign key field for a primary key field".AsFormatted(this.FullDescription), 1,
                                () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(this)); })
                            .AddCorrection("Remove '{0}' from the project".AsFormatted(this.FullDescription), 2, () => { containingProject.RemoveRelationship(this); return true; }));
                }
            }
            // The base validation always runs, even when errors were found here, so its messages
            // are dispatched as well.
            return base.Validate(containingProject) && !errors;
        }

        
        /// <summary>
        /// Called when StartEntityIsPkSide changed.
        /// </summary>
        protected override void OnStartEntityIsPkSideChanged()
        {
            // remove all field relationship objects and re-instantiate them for the vertices on the model side
            foreach(FieldRelationship fr in this._fieldRelationships.ToList())
            {
                fr.MarkAsRemoved();
            }

            // All old mappings were removed above, so this rebuilds one empty mapping per
            // identifying field of the new pk side.
            this.InitializeFieldRelationships();
            base.OnStartEntityIsPkSideChanged();
        }
        

       
        /// <summary>
        /// Binds the events.
        /// </summary>
        private void BindEvents()
        {
            this._startEntityIsOptional.ValueChanged += _member_ValueChanged;
            this._endEntityIsOptional.ValueChanged += _member_ValueChanged;
            this._startEntityIsPkSide.ValueChanged += _member_ValueChanged;
            this._modelOnly.ValueChanged += _member_ValueChanged;
            this.StartVertex.GroupableModelElementChanged += StartVertex_GroupableModelElementChanged;
            this.EndVertex.GroupableModelElementChanged += EndVertex_GroupableModelElementChanged;
            this._fieldRelationships.ListChanged += _fieldRelationships_ListChanged;
            this._fieldRelationships.FkFieldOptionalityChanged += _fieldRelationships_FkFieldOptionalityChanged;
        }


        /// <summary>
        /// If events aren't suppressed and the element isn't being deserialized, marks the element as changed with the type of change specified
        /// in the argument. If the typeOfChange specified equals RelationshipEdgeChangeType.StartEntityIsPkSide, the foreign key fields for this
        /// relationship are added to the entity on the fk side.
        /// </summary>
        /// <param name="typeOfChange">Type of the change.</param>
        protected override void MarkElementAsChanged(RelationshipEdgeChangeType typeOfChange)
        {
            // During deserialization or with suppressed events no change is recorded and no fk
            // fields are generated, so loading a project does not alter the model.
            if(!this.SuppressEvents && !this.Deserializing)
            {
                // we need to stop the event firing for the deserialization process, only when the real change happens we should
                // dispatch the event.
                base.MarkElementAsChanged(typeOfChange);
                switch(typeOfChange)
                {
                    case RelationshipEdgeChangeType.StartEntityIsPkSide:
                        // perform model changes.
                        this.EntityFkSide.AddForeignKeyFieldsForRelationship(this);
                        break;
                }
            }
        }
        
        
        /// <summary>
        /// Resets the optionality if required: it checks if all field set optionality flags match with the optionality
        /// of the start or end entity and if not, it will set them.
        /// </summary>
        private void ResetOptionalityIfRequired()
        {
            bool allFkFieldsAreOptional = true;
            foreach(FieldRelationship fr in this.FieldRelationships)
            {
                // A null fk field or one that is part of the identifying fields makes the result
                // false. An empty field relationship list leaves it true, so the fk side would be
                // set optional.
                allFkFieldsAreOptional &= ((fr.FkField != null) && (!fr.FkField.IsPartOfIdentifyingFields) && (fr.FkField.IsOptional));
            }
            
            // Same derivation as in SetFkFieldsToOptionalIfRequired; changing one without the
            // other makes the two methods push optionality in opposite directions.
            bool entitySideIsOptional = (this.StartEntityIsPkSide && this.StartEntityIsOptional) || ((!this.StartEntityIsPkSide && this.EndEntityIsOptional));
            // Only the flag of the fk side's entity is rewritten: when the start entity is the pk
            // side, the fk side is the end, yet the start flag is the one assigned here, mirroring
            // the expression on line 838.
            if(allFkFieldsAreOptional != entitySideIsOptional)
            {
                if(this.StartEntityIsPkSide)
                {
                    this.StartEntityIsOptional = allFkFieldsAreOptional;
                }
                else
                {
                    this.EndEntityIsOptional = allFkFieldsAreOptional;
                }
            }
        }


        /// <summary>
        /// Called when RelationshipType changed
        /// </summary>
        protected override void OnRelationshipTypeChanged()
        {
            base.OnRelationshipTypeChanged();
            
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.ManyToMany:
                    // The base handler has already run by this point, so the exception is raised
                    // after the type change was processed there.
                    throw new ArgumentException("RelationshipType can't be set to ManyToMany for NormalRelationEdge instances");
                case EntityRelationshipType.ManyToOne:
                    // Changing the type forces the pk side to match it; this goes through
                    // SetStartEntityIsPkSide, which checks against the type just set, so the
                    // assignment is accepted.
                    this.StartEntityIsPkSide = false;
                    break;
                case EntityRelationshipType.OneToMany:
                    this.StartEntityIsPkSide = true;
                    break;
            }
        }
        
        
        /// <summary>
        /// Sets the start is pk side.
        /// </summary>
        /// <param name="value">if set to <c>true</c> [value].</param>
        private void SetStartEntityIsPkSide(bool value)
        {
            // A 1:n fixes the start entity as pk side and an m:1 fixes it as fk side; only for
            // other types (such as 1:1) can the caller choose freely.
            bool? stateForRelationshipType = null;
            switch(this.RelationshipType)
            {
                case EntityRelationshipType.OneToMany:
                    stateForRelationshipType = true;
                    break;
                case EntityRelationshipType.ManyToOne:
                    stateForRelationshipType = false;
                    break;
            }
            // set the value asked for if the local member is allowed to be set on the relationship, otherwise, not.
            if(!stateForRelationshipType.HasValue)
            {
                this._startEntityIsPkSide.MemberValue = value;
            }
            else
            {
                // only allow the value to be equal to what's asked for
                if(stateForRelationshipType == value)
                {
                    this._startEntityIsPkSide.MemberValue = value;
                }
            }
        }


        /// <summary>
        /// Determines if the field(s) of the fk side of this relationship form a valid target-per-entity supertype relationship. This is the case if the fk side
        /// is the pk of the entity and the relationship is a 1:1 relationship. This however doesn't mean it is already addorned with a TargetPerEntity
        /// supertype. This only happens if IsTargetPerEntityCandidate is true and the supertype is generalized (and indeed enforced as a TPE)
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is a target-per-entity supertype candidate; otherwise, <c>false</c>.
        /// </returns>
        private bool DetermineIfIsTargetPerEntityCandidate()
        {
            return (this.RelationshipType == EntityRelationshipType.OneToOne) && (this.FkFieldsFormPkOfFkSide);
        }
        
        
        /// <summary>
        /// Determines if the fields selected for the fk side are the ones forming the pk of the fk side entity.
        /// </summary>
        /// <returns>true if the fields mapped on the fk side are the pk of the fk side entity, otherwise false</returns>
        private bool DetermineIfFkFieldsFormPkOfFkSide()
        {
            // Cast requires each fk field to be an IIdentifyingField. The check is a set
            // comparison, so order and duplicates do not matter.
            IEnumerable<IIdentifyingField> frFkFields = this.GetFkFieldsFromFkSide().Cast<IIdentifyingField>();
            return this.EntityFkSide.IdentifyingFields.SetEqual(frFkFields);
        }
        
        
        /// <summary>
        /// Determines the to string suffixes.
        /// </summary>
        /// <param name="modelOnlySuffix">The model only suffix.</param>
        /// <param name="startEntityNavigatorSuffix">The start entity navigator suffix.</param>
        /// <param name="endEntityNavigatorSuffix">The end entity navigator suffix.</param>
        private void DetermineToStringSuffixes(out string modelOnlySuffix, out string startEntityNavigatorSuffix, out string endEntityNavigatorSuffix)
        {
            modelOnlySuffix = this.ModelOnly ? " (Model only)" : string.Empty;
            startEntityNavigatorSuffix = string.Empty;
            endEntityNavigatorSuffix = string.Empty;
            // The pk/fk side suffixes are added only for a 1:1 relationship of an entity with
            // itself, where both ends would otherwise read the same.
            if((this.RelationshipType == EntityRelationshipType.OneToOne) && (this.StartVertex == this.EndVertex) && (this.StartVertex != null))
            {
                startEntityNavigatorSuffix = this.StartEntityIsPkSide ? " (pk side)" : " (fk side)";
                endEntityNavigatorSuffix = this.StartEntityIsPkSide ? " (fk side)" : " (pk side)";
            }
        }
        
        
        /// <summary>
        /// Initializes the field relationships. This method is fairly conservative, it won't remove field relationships which have their PK fields as one of the currently
        /// set identifying fields of the new PK side. If a new PK field is currently set, a FieldRelationship is already present or one is created. Field relationships which
        /// have a PK field assigned which isn't anymore part of the PK side are removed.
        /// </summary>
        private void InitializeFieldRelationships()
        {
            // During construction or when a vertex is not set, there is no pk side to read
            // identifying fields from, so the list is left as it is.
            if(this.EntityPkSide == null)
            {
                return;
            }
            // first remove all field relationship objects for PK fields which are no longer contained in the PK side identifying fields
            List<FieldRelationship> toRemove = this._fieldRelationships.Where(fr => !this.EntityPkSide.IdentifyingFields.Contains(fr.PkField)).ToList();
            for(int i = 0; i < toRemove.Count; i++)
            {
                toRemove[i].MarkAsRemoved();
            }

            // now create a field relationship object for each PK side pk field which isn't represented in the _fieldRelationships list.
            bool previouslySuppressing = this._fieldRelationships.SuppressEvents;
            this._fieldRelationships.SuppressEvents = true;
            // Except yields only identifying fields that have no field relationship yet, so
            // calling this repeatedly never creates duplicate entries for one pk field.
            foreach(IIdentifyingField pkFieldNotPresentInFieldRelationship in this.EntityPkSide.IdentifyingFields.Except(this.FieldRelationships.Select(ffr => ffr.PkField)))
            {
                FieldRelationship fr = new FieldRelationship(pkFieldNotPresentInFieldRelationship, this);
                // New entries start with a null fk field; Validate reports these until an fk field
                // is assigned, and GetFieldRelationshipsToPopulate returns them.
                this.FieldRelationships.Add(fr);
            }
            this._fieldRelationships.SuppressEvents = previouslySuppressing;
        }
        
        
        /// <summary>
        /// Handles the start or end vertex is from pk side, only when vertex is pk side. if the changeType is IdentifyingFields or SuperType
        /// </summary>
        /// <param name="startVertex">if set to <c>true</c> [start vertex].</param>
        /// <param name="e">The instance containing the event data.</param>
        private void HandleVertexContentsChanged(bool startVertex, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
        {
            // Only changes to the entity currently on the pk side matter: its identifying fields
            // define the pk fields of the mappings.
            if((startVertex && this.StartEntityIsPkSide) || (!startVertex && !this.StartEntityIsPkSide))
            {
                // we're only interested in particular events and only for the pk side.
                switch(e.TypeOfChange)
                {
                    case GroupableModelElementChangeType.IdentifyingFields:
                    case GroupableModelElementChangeType.SuperType:
                        // A supertype change is handled the same as a change of identifying
                        // fields, since both can alter the pk fields the mappings refer to.
                        this.InitializeFieldRelationships();
                        break;
                    default:
                        break;
                }
            }
        }

        
        /// <summary>
        /// Handles the changed event of the start vertex, if typeOfChange is relevant, the events is passed further down the hierarchy.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        void StartVertex_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
        {
            this.HandleVertexContentsChanged(true, e);
        }


        /// <summary>
        /// Handles the changed event of the end vertex, if typeOfChange is relevant, the events is passed further down the hierarchy.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        void EndVertex_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
        {
            this.HandleVertexContentsChanged(false, e);
        }


        /// <summary>
        /// Handles the ListChanged event of the _fieldRelationships control. 
        /// </summary>
        private void _fieldRelationships_ListChanged(object sender, ListChangedEventArgs e)
        {
            this.MarkElementAsChanged(RelationshipEdgeChangeType.FieldRelationship);
        }


        /// <summary>
        /// Handles the FkFieldOptionalityChanged event of the _fieldRelationships control. 
        /// </summary>
        private void _fieldRelationships_FkFieldOptionalityChanged(object sender, EventArgs e)
        {
            // Field optionality changes flow back into the entity-side flags here, while
            // SetFkFieldsToOptionalIfRequired flows the other way, from the flags to the fields.
            this.ResetOptionalityIfRequired();
        }
    }
}
