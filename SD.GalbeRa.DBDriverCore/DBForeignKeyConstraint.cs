using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A foreign key constraint of a table (the foreign key side, AppliesToTable) which refers to the primary key fields of another table
	/// (the primary key side, PKSide). ForeignKeyFields[i] refers to PrimaryKeyFields[i].
	/// </summary>
	public class DBForeignKeyConstraint : DBElementBase, IDisposable
	{
		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBElementChangeType> _constraintName;
		private readonly CommandifiedMember<ForeignKeyRuleAction, DBElementChangeType> _updateRuleAction, _deleteRuleAction;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="constraintName">Name of the constraint.</param>
		public DBForeignKeyConstraint(string constraintName)
		{
			this.ForeignKeyFields = new List<DBTableField>();
			this.PrimaryKeyFields = new List<DBTableField>();
			_constraintName = new CommandifiedMember<string, DBElementChangeType>("ConstraintName", DBElementChangeType.Name, constraintName ?? string.Empty);
			_constraintName.ValueChanged += (s, e) =>
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnElementChanged(DBElementChangeType.Name, this);
				};
			_updateRuleAction = new CommandifiedMember<ForeignKeyRuleAction, DBElementChangeType>("UpdateRuleAction", DBElementChangeType.Definition, ForeignKeyRuleAction.NoAction);
			_updateRuleAction.ValueChanged += (s, e) => this.OnDefinitionChanged();
			_deleteRuleAction = new CommandifiedMember<ForeignKeyRuleAction, DBElementChangeType>("DeleteRuleAction", DBElementChangeType.Definition, ForeignKeyRuleAction.NoAction);
			_deleteRuleAction.ValueChanged += (s, e) => this.OnDefinitionChanged();
		}


		/// <summary>
		/// Checks whether this constraint is valid: it has a primary key side, at least one field pair, and all foreign key fields are in the
		/// foreign key side and all primary key fields in the primary key side.
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		public bool CheckIfIsValid()
		{
			if((this.PKSide == null) || (this.AppliesToTable == null) || (this.ForeignKeyFields.Count <= 0) || (this.ForeignKeyFields.Count != this.PrimaryKeyFields.Count))
			{
				return false;
			}
			return this.ForeignKeyFields.All(f => (f != null) && (f.ParentTable == this.AppliesToTable)) &&
				   this.PrimaryKeyFields.All(f => (f != null) && (f.ParentTable == this.PKSide));
		}


		/// <summary>
		/// Sets the primary key side of this constraint to the table specified. The primary key fields are replaced with the fields with the 
		/// same names (case insensitive) in that table; a field not found there leaves a null entry, which makes the constraint invalid.
		/// </summary>
		/// <param name="newPkSide">The new primary key side. Null makes the constraint invalid.</param>
		public void SetNewPkSide(DBTable newPkSide)
		{
			var newPkFields = this.PrimaryKeyFields.Select(f => (newPkSide == null || f == null) ? null : 
																	newPkSide.Fields.FirstOrDefault(nf => string.Equals(nf.FieldName, f.FieldName, StringComparison.OrdinalIgnoreCase)))
													 .ToList();
			this.PKSide = newPkSide;
			this.PrimaryKeyFields = newPkFields;
		}


		/// <summary>
		/// Gets the unique constraint of the foreign key side which is defined on exactly the foreign key fields, which makes the 
		/// relationship 1:1.
		/// </summary>
		/// <returns>the unique constraint, or null if there's none</returns>
		public DBUniqueConstraint GetUniqueConstraintUsedByFk()
		{
			if(this.AppliesToTable == null)
			{
				return null;
			}
			var fkFieldSet = new HashSet<DBTableField>(this.ForeignKeyFields);
			return this.AppliesToTable.UniqueConstraints.FirstOrDefault(uc => !uc.MarkedForDeletion && fkFieldSet.SetEquals(uc.Fields));
		}


		/// <summary>
		/// Gets the foreign key field which refers to the primary key field specified.
		/// </summary>
		/// <param name="primaryKeyField">The primary key field.</param>
		/// <returns>the foreign key field, or null if the primary key field isn't referred to by this constraint</returns>
		public DBTableField GetFkFieldRelatedToPkField(IProjectElementFieldMapTargetElement primaryKeyField)
		{
			var index = this.PrimaryKeyFields.IndexOf(primaryKeyField as DBTableField);
			return ((index < 0) || (index >= this.ForeignKeyFields.Count)) ? null : this.ForeignKeyFields[index];
		}


		/// <summary>
		/// Determines the type of the relationship this constraint defines: 1:1 if the foreign key fields are unique in the foreign key side
		/// (they form its primary key or a unique constraint), m:1 otherwise.
		/// </summary>
		internal DBRelationshipType DetermineRelationshipType()
		{
			var fkFieldSet = new HashSet<DBTableField>(this.ForeignKeyFields);
			bool fkFieldsAreUnique = (this.AppliesToTable != null) && 
									 (fkFieldSet.SetEquals(this.AppliesToTable.PrimaryKeyFields) || (this.GetUniqueConstraintUsedByFk() != null));
			return fkFieldsAreUnique ? DBRelationshipType.OneToOne : DBRelationshipType.ManyToOne;
		}


		/// <summary>
		/// Releases the references of this constraint to the tables and fields it's defined on.
		/// </summary>
		public void Dispose()
		{
			this.PKSide = null;
			this.ForeignKeyFields = new List<DBTableField>();
			this.PrimaryKeyFields = new List<DBTableField>();
		}


		/// <summary>
		/// Sets the primary key side and the field pairs of this constraint.
		/// </summary>
		internal void SetFields(DBTable pkSide, List<DBTableField> foreignKeyFields, List<DBTableField> primaryKeyFields)
		{
			if(this.PKSide != null)
			{
				this.OnDefinitionChanged();
			}
			this.PKSide = pkSide;
			this.ForeignKeyFields = foreignKeyFields.ToList();
			this.PrimaryKeyFields = primaryKeyFields.ToList();
		}


		private void OnDefinitionChanged()
		{
			this.MarkAsChanged();
			this.OnElementChanged(DBElementChangeType.Definition, this);
		}


		#region Serialization
		/// <summary>
		/// Writes this constraint as ForeignKeyConstraint element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("ForeignKeyConstraint");
			writer.WriteAttributeString("Name", this.ConstraintName);
			if(this.PKSide != null)
			{
				writer.WriteAttributeString("PkSideSchema", this.PKSide.ContainingSchema == null ? string.Empty : this.PKSide.ContainingSchema.SchemaOwner);
				writer.WriteAttributeString("PkSideTable", this.PKSide.Name);
			}
			writer.WriteOptionalAttributeString("UpdateRuleAction", this.UpdateRuleAction, XmlConvert.ToString((int)this.UpdateRuleAction), ForeignKeyRuleAction.NoAction);
			writer.WriteOptionalAttributeString("DeleteRuleAction", this.DeleteRuleAction, XmlConvert.ToString((int)this.DeleteRuleAction), ForeignKeyRuleAction.NoAction);
			this.WriteBaseAttributes(writer);
			for(int i = 0; i < this.ForeignKeyFields.Count; i++)
			{
				writer.WriteStartElement("FieldPair");
				writer.WriteAttributeString("FkField", this.ForeignKeyFields[i] == null ? string.Empty : this.ForeignKeyFields[i].FieldName);
				writer.WriteAttributeString("PkField", ((i >= this.PrimaryKeyFields.Count) || (this.PrimaryKeyFields[i] == null)) ? string.Empty : this.PrimaryKeyFields[i].FieldName);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the ForeignKeyConstraint element the reader is positioned on into this constraint. The primary key side and fields are 
		/// resolved after the catalog has been read: a constraint which can't be resolved is removed from its table.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, List<Action> referencesToResolve)
		{
			_constraintName.SetInitialValue(reader.GetMandatoryAttribute("Name"));
			var pkSideSchema = reader.GetOptionalAttribute("PkSideSchema", s => s, string.Empty);
			var pkSideTable = reader.GetOptionalAttribute("PkSideTable", s => s, string.Empty);
			_updateRuleAction.SetInitialValue(reader.GetOptionalAttribute("UpdateRuleAction", s => (ForeignKeyRuleAction)XmlConvert.ToInt32(s), ForeignKeyRuleAction.NoAction));
			_deleteRuleAction.SetInitialValue(reader.GetOptionalAttribute("DeleteRuleAction", s => (ForeignKeyRuleAction)XmlConvert.ToInt32(s), ForeignKeyRuleAction.NoAction));
			this.ReadBaseAttributes(reader);
			var fieldNamePairs = new List<Pair<string, string>>();
			if(!reader.IsEmptyElement)
			{
				using(var subReader = reader.GetSubtreeReader())
				{
					while(subReader.ReadNext())
					{
						if(subReader.LocalName == "FieldPair")
						{
							fieldNamePairs.Add(new Pair<string, string>(subReader.GetMandatoryAttribute("FkField"), subReader.GetMandatoryAttribute("PkField")));
						}
					}
				}
			}
			referencesToResolve.Add(() =>
				{
					var fkSide = this.AppliesToTable;
					var catalog = (fkSide == null || fkSide.ContainingSchema == null) ? null : fkSide.ContainingSchema.ParentCatalog;
					var schema = catalog == null ? null : catalog.FindSchemaByName(pkSideSchema);
					this.PKSide = schema == null ? null : schema.FindTableByName(pkSideTable);
					this.ForeignKeyFields = fieldNamePairs.Select(p => fkSide.Fields.FirstOrDefault(f => f.FieldName == p.Value1)).ToList();
					this.PrimaryKeyFields = fieldNamePairs.Select(p => this.PKSide == null ? null : this.PKSide.Fields.FirstOrDefault(f => f.FieldName == p.Value2)).ToList();
					if(!this.CheckIfIsValid() && (fkSide != null))
					{
						fkSide.ForeignKeyConstraints.Remove(this);
					}
				});
		}
		#endregion


		/// <summary>
		/// Returns the name of the constraint with the tables it's defined on.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} ({1} -> {2})", this.ConstraintName, this.AppliesToTable == null ? string.Empty : this.AppliesToTable.FullName,
								 this.PKSide == null ? string.Empty : this.PKSide.FullName);
		}


		/// <summary>
		/// Reports a change of this constraint as change of its table.
		/// </summary>
		internal override void ReportChange(EventArgs relatedEventArgs)
		{
			this.AppliesToTable?.ReportConstraintChange(this);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the constraint.
		/// </summary>
		public string ConstraintName
		{
			get { return _constraintName.MemberValue; }
			set { _constraintName.MemberValue = value; }
		}

		/// <summary>
		/// Gets the table the constraint is defined on: the foreign key side.
		/// </summary>
		public DBTable AppliesToTable
		{
			get { return this.ContainingElement as DBTable; }
		}

		/// <summary>
		/// Gets the table the constraint refers to: the primary key side.
		/// </summary>
		public DBTable PKSide { get; private set; }

		/// <summary>
		/// Gets the foreign key fields, in the foreign key side.
		/// </summary>
		public List<DBTableField> ForeignKeyFields { get; private set; }

		/// <summary>
		/// Gets the primary key fields referred to, in the primary key side.
		/// </summary>
		public List<DBTableField> PrimaryKeyFields { get; private set; }

		/// <summary>
		/// Gets or sets the action performed on the foreign key side when the primary key side row is updated.
		/// </summary>
		public ForeignKeyRuleAction UpdateRuleAction
		{
			get { return _updateRuleAction.MemberValue; }
			set { _updateRuleAction.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets the action performed on the foreign key side when the primary key side row is deleted.
		/// </summary>
		public ForeignKeyRuleAction DeleteRuleAction
		{
			get { return _deleteRuleAction.MemberValue; }
			set { _deleteRuleAction.MemberValue = value; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.Table; }
		}
		#endregion
	}
}
