using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A table in a schema, with its fields, primary key, foreign key constraints and unique constraints.
	/// </summary>
	public class DBTable : DBSchemaElement, IProjectElementMapTargetElement
	{
		#region Class Member Declarations
		private readonly CommandifiedList<DBTableField> _fields;
		private readonly CommandifiedList<DBForeignKeyConstraint> _foreignKeyConstraints;
		private readonly CommandifiedList<DBUniqueConstraint> _uniqueConstraints;
		private readonly CommandifiedMember<string, DBTableChangeType> _pkConstraintName;
		private List<DBTableField> _primaryKeyFields;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the table.</param>
		public DBTable(string name) : base(name)
		{
			_fields = this.CreateChildList<DBTableField>();
			_foreignKeyConstraints = this.CreateChildList<DBForeignKeyConstraint>(fk => this.ReportConstraintChange(fk));
			_uniqueConstraints = this.CreateChildList<DBUniqueConstraint>(uc => this.ReportConstraintChange(uc));
			_primaryKeyFields = new List<DBTableField>();
			_pkConstraintName = new CommandifiedMember<string, DBTableChangeType>("PkConstraintName", DBTableChangeType.PrimaryKeyConstraint, string.Empty);
			_pkConstraintName.ValueChanged += (s, e) => this.OnElementChanged(DBTableChangeType.PrimaryKeyConstraint, this);
		}


		#region Field related methods
		/// <summary>
		/// Creates a new field in this table, for a field of a project element. If no db type is specified, the first db type the driver 
		/// reports as compatible with the .NET type specified is used.
		/// </summary>
		/// <param name="driverToUse">The driver of the database.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="netType">The .NET type of the project element's field.</param>
		/// <param name="maxLength">The length.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		/// <param name="isOptional">if set to true, the field is nullable.</param>
		/// <param name="isPartOfPrimaryKey">if set to true, the field is added to the primary key.</param>
		/// <param name="dbType">The db type to use, or -1 to use the first db type compatible with the .NET type.</param>
		/// <param name="resultNode">The log node with the result of the action.</param>
		/// <returns>the new field, or null if no db type could be determined</returns>
		public IProjectElementFieldMapTargetElement CreateNewField(DBDriverBase driverToUse, string fieldName, Type netType, int maxLength, int precision, int scale, bool isOptional,
																   bool isPartOfPrimaryKey, int dbType, out LogNode resultNode)
		{
			resultNode = null;
			int dbTypeToUse = dbType;
			int lengthToUse = maxLength;
			int precisionToUse = precision;
			int scaleToUse = scale;
			if((dbTypeToUse < 0) && (driverToUse != null))
			{
				var compatibleType = driverToUse.GetCompatibleDBTypeDefinitionsForNetType(netType, precision, scale, maxLength, string.Empty).FirstOrDefault();
				if(compatibleType != null)
				{
					dbTypeToUse = compatibleType.DBType;
					lengthToUse = compatibleType.Length;
					precisionToUse = compatibleType.Precision;
					scaleToUse = compatibleType.Scale;
				}
			}
			if(dbTypeToUse < 0)
			{
				resultNode = new LogNode(string.Format("No compatible db type found for .NET type '{0}': field '{1}' isn't created in table '{2}'", 
													   netType == null ? string.Empty : netType.FullName, fieldName, this.FullNameWithCatalog), LogNodeType.Warning);
				return null;
			}
			var toReturn = this.CreateNewField(driverToUse, dbTypeToUse, fieldName, lengthToUse, precisionToUse, scaleToUse, isOptional);
			if(isPartOfPrimaryKey)
			{
				this.SetPkFields(_primaryKeyFields.Concat(new[] { toReturn }).ToList());
			}
			resultNode = new LogNode(string.Format("New field '{0}' of type '{1}' created in table '{2}'", fieldName, toReturn.TypeDefinition, this.FullNameWithCatalog), LogNodeType.Information);
			return toReturn;
		}


		/// <summary>
		/// Creates a new field in this table with the type specified. The field is added at the end of the table.
		/// </summary>
		/// <param name="driverToUse">The driver of the database.</param>
		/// <param name="dbType">The db type of the field.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="maxLength">The length.</param>
		/// <param name="precision">The precision.</param>
		/// <param name="scale">The scale.</param>
		/// <param name="isNullable">if set to true, the field is nullable.</param>
		/// <returns>the new field</returns>
		public DBTableField CreateNewField(DBDriverBase driverToUse, int dbType, string fieldName, int maxLength, int precision, int scale, bool isNullable)
		{
			var typeDefinition = new DBTypeDefinition();
			typeDefinition.DBType = dbType;
			typeDefinition.Length = maxLength;
			typeDefinition.Precision = precision;
			typeDefinition.Scale = scale;
			if(driverToUse != null)
			{
				typeDefinition.DBTypeAsString = driverToUse.ConvertDBTypeToString(dbType);
				typeDefinition.DBTypeAsNETType = driverToUse.ConvertDBTypeToNETType(dbType, precision, scale);
				typeDefinition.RequiresInsertValue = driverToUse.DBTypeRequiresInsertValue(dbType);
			}
			var toReturn = new DBTableField(fieldName, typeDefinition) { CreatedByDesigner = true };
			toReturn.SetInitialValues(isNullable, false, false, _fields.Count + 1);
			_fields.Add(toReturn);
			return toReturn;
		}


		/// <summary>
		/// Sets the fields which form the primary key of this table. If the primary key of a table which exists in the database changes, the
		/// primary key constraint has to be dropped and created again when the change is exported.
		/// </summary>
		/// <param name="pkFields">The primary key fields, all fields of this table.</param>
		/// <returns>true if the primary key changed, false otherwise</returns>
		public bool SetPkFields(List<DBTableField> pkFields)
		{
			var newPkFields = (pkFields ?? new List<DBTableField>()).Where(f => f != null).Distinct().ToList();
			if(newPkFields.SequenceEqual(_primaryKeyFields))
			{
				return false;
			}
			var originalPkFields = _primaryKeyFields;
			var originalIsChanged = this.IsChanged;
			Command<DBTable>.DoNow(() => 
				{
					if(originalPkFields.Count > 0)
					{
						this.MarkAsChanged();
					}
					this.PerformSetPkFields(newPkFields);
				}, 
				() => 
				{
					this.IsChanged = originalIsChanged;
					this.PerformSetPkFields(originalPkFields);
				}, "Set primary key fields");
			return true;
		}


		/// <summary>
		/// Sets the name of the primary key constraint, if the table has a primary key and its constraint has no name yet.
		/// </summary>
		/// <param name="pkConstraintName">Name of the primary key constraint.</param>
		public void SetPkConstraintNameIfNecessary(string pkConstraintName)
		{
			if((_primaryKeyFields.Count > 0) && string.IsNullOrEmpty(this.PkConstraintName))
			{
				this.PkConstraintName = pkConstraintName;
			}
		}


		/// <summary>
		/// Sets the default values specified on the fields of this table. A default value is set on a primary key field only if the 
		/// defaults specify that.
		/// </summary>
		/// <param name="defaultValuePerField">The defaults per field. Fields which aren't fields of this table are skipped.</param>
		/// <returns>the log nodes of the default values set</returns>
		public List<LogNode> SetDefaultValuesOnFields(List<Pair<IProjectElementFieldMapTargetElement, TypeShortcutDefaults>> defaultValuePerField)
		{
			var toReturn = new List<LogNode>();
			foreach(var pair in defaultValuePerField)
			{
				var field = pair.Value1 as DBTableField;
				var defaults = pair.Value2;
				if((field == null) || (defaults == null) || (field.ParentTable != this))
				{
					continue;
				}
				if(field.IsPrimaryKey && !defaults.AlsoOnPkFields)
				{
					continue;
				}
				var valueToSet = defaults.Value ?? string.Empty;
				if(field.DefaultValue == valueToSet)
				{
					continue;
				}
				field.DefaultValue = valueToSet;
				toReturn.Add(new LogNode(string.Format("Default value of field '{0}' set to '{1}'", field.FullName, valueToSet), LogNodeType.Information));
			}
			return toReturn;
		}
		#endregion


		#region Constraint related methods
		/// <summary>
		/// Finds the foreign key constraints of this table which are defined on the two field sets specified: the foreign key fields (in this
		/// table) and the primary key fields (in the primary key side table). The order of the two sets doesn't matter.
		/// </summary>
		/// <param name="fieldSet1">The first set of fields.</param>
		/// <param name="fieldSet2">The second set of fields.</param>
		public IEnumerable<DBForeignKeyConstraint> FindFKConstraintsByFieldSets(List<DBTableField> fieldSet1, List<DBTableField> fieldSet2)
		{
			return _foreignKeyConstraints.Where(fk => (SetEquals(fk.ForeignKeyFields, fieldSet1) && SetEquals(fk.PrimaryKeyFields, fieldSet2)) ||
													  (SetEquals(fk.ForeignKeyFields, fieldSet2) && SetEquals(fk.PrimaryKeyFields, fieldSet1))).ToList();
		}


		/// <summary>
		/// Finds the unique constraints of this table which are defined on the field set specified.
		/// </summary>
		/// <param name="fields">The fields.</param>
		public IEnumerable<DBUniqueConstraint> FindUCConstraintsByFieldSet(List<DBTableField> fields)
		{
			return _uniqueConstraints.Where(uc => SetEquals(uc.Fields, fields)).ToList();
		}


		/// <summary>
		/// Creates a foreign key constraint on this table for the field pairs specified (foreign key field of this table, primary key field),
		/// if there's no foreign key constraint on the foreign key fields yet. An existing constraint on the foreign key fields is returned 
		/// instead, and is no longer marked for deletion; if it refers to other primary key fields, it's redefined on the primary key fields
		/// specified, unless the constraint is for a model only relationship.
		/// </summary>
		/// <param name="fieldPairs">The field pairs: Value1 is the foreign key field in this table, Value2 the primary key field.</param>
		/// <param name="fkName">Name of the new foreign key constraint.</param>
		/// <param name="messageReporter">Func to report messages with. Can be null.</param>
		/// <param name="forModelOnlyRelationship">if set to true, the constraint is for a relationship which only exists in the model.</param>
		/// <param name="newFkCreated">set to true if a new constraint was created.</param>
		/// <returns>the new or existing foreign key constraint, or null if the field pairs aren't valid</returns>
		public DBForeignKeyConstraint CreateNewFkConstraintIfNecessary(List<Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>> fieldPairs, string fkName,
																	   Action<string> messageReporter, bool forModelOnlyRelationship, out bool newFkCreated)
		{
			newFkCreated = false;
			var fkFields = fieldPairs.Select(p => p.Value1 as DBTableField).ToList();
			var pkFields = fieldPairs.Select(p => p.Value2 as DBTableField).ToList();
			if(fkFields.Any(f => (f == null) || (f.ParentTable != this)) || pkFields.Any(f => (f == null) || (f.ParentTable == null)) || (pkFields.Select(f => f.ParentTable).Distinct().Count() != 1))
			{
				return null;
			}
			var pkSide = pkFields[0].ParentTable;
			var existing = _foreignKeyConstraints.FirstOrDefault(fk => SetEquals(fk.ForeignKeyFields, fkFields));
			if(existing != null)
			{
				existing.MarkedForDeletion = false;
				if(!forModelOnlyRelationship && ((existing.PKSide != pkSide) || !existing.PrimaryKeyFields.SequenceEqual(pkFields)))
				{
					existing.SetFields(pkSide, fkFields, pkFields);
					messageReporter?.Invoke(string.Format("Foreign key constraint '{0}' redefined to refer to table '{1}'", existing.ConstraintName, pkSide.FullNameWithCatalog));
				}
				return existing;
			}
			var toReturn = new DBForeignKeyConstraint(fkName) { CreatedByDesigner = true };
			toReturn.SetFields(pkSide, fkFields, pkFields);
			_foreignKeyConstraints.Add(toReturn);
			newFkCreated = true;
			return toReturn;
		}


		/// <summary>
		/// Creates a unique constraint on this table for the fields specified, if there's no unique constraint on these fields yet. An 
		/// existing constraint on the fields is returned instead, and is no longer marked for deletion.
		/// </summary>
		/// <param name="fields">The fields, all fields of this table.</param>
		/// <param name="ucName">Name of the new unique constraint.</param>
		/// <param name="messageReporter">Func to report messages with. Can be null.</param>
		/// <param name="forModelOnlyRelationship">if set to true, the constraint is for a relationship which only exists in the model.</param>
		/// <param name="newUcCreated">set to true if a new constraint was created.</param>
		/// <returns>the new or existing unique constraint, or null if the fields aren't valid</returns>
		public DBUniqueConstraint CreateNewUcConstraintIfNecessary(List<IProjectElementFieldMapTargetElement> fields, string ucName, Action<string> messageReporter, 
																   bool forModelOnlyRelationship, out bool newUcCreated)
		{
			newUcCreated = false;
			var ucFields = fields.Select(f => f as DBTableField).ToList();
			if((ucFields.Count <= 0) || ucFields.Any(f => (f == null) || (f.ParentTable != this)))
			{
				return null;
			}
			var existing = _uniqueConstraints.FirstOrDefault(uc => SetEquals(uc.Fields, ucFields));
			if(existing != null)
			{
				existing.MarkedForDeletion = false;
				return existing;
			}
			var toReturn = new DBUniqueConstraint(ucName) { CreatedByDesigner = true };
			toReturn.Fields.AddRange(ucFields);
			_uniqueConstraints.Add(toReturn);
			newUcCreated = true;
			messageReporter?.Invoke(string.Format("Unique constraint '{0}' created on table '{1}'", ucName, this.FullNameWithCatalog));
			return toReturn;
		}


		/// <summary>
		/// Removes the elements of this table marked for deletion: fields, foreign key constraints and unique constraints.
		/// </summary>
		internal bool RemoveElementsMarkedForDeletion()
		{
			bool toReturn = DBSchema.RemoveMarked(_foreignKeyConstraints);
			toReturn |= DBSchema.RemoveMarked(_uniqueConstraints);
			var fieldsToRemove = _fields.Where(f => f.MarkedForDeletion).ToList();
			if(fieldsToRemove.Count > 0)
			{
				this.SetPkFields(_primaryKeyFields.Except(fieldsToRemove).ToList());
				foreach(var field in fieldsToRemove)
				{
					_fields.Remove(field);
				}
				toReturn = true;
			}
			return toReturn;
		}


		/// <summary>
		/// Reports an addition, removal or change of the constraint specified as change of this table.
		/// </summary>
		internal void ReportConstraintChange(DBElementBase constraint)
		{
			this.OnElementChanged(constraint is DBForeignKeyConstraint ? DBTableChangeType.ForeignKeyConstraint : DBTableChangeType.UniqueConstraint, this);
		}


		private void PerformSetPkFields(List<DBTableField> pkFields)
		{
			_primaryKeyFields = pkFields;
			this.OnElementChanged(DBTableChangeType.PrimaryKeyConstraint, this);
		}


		private static bool SetEquals(IEnumerable<DBTableField> fields1, IEnumerable<DBTableField> fields2)
		{
			var set1 = new HashSet<DBTableField>(fields1 ?? Enumerable.Empty<DBTableField>());
			var list2 = (fields2 ?? Enumerable.Empty<DBTableField>()).ToList();
			return (set1.Count == list2.Count) && set1.SetEquals(list2);
		}
		#endregion


		#region Serialization
		/// <summary>
		/// Writes this table as Table element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Table");
			writer.WriteAttributeString("Name", this.Name);
			this.WriteBaseAttributes(writer);
			writer.WriteOptionalAttributeString("PkConstraintName", this.PkConstraintName);
			writer.WriteOptionalAttributeString("IsTemporalTable", this.IsTemporalTable);
			this.WriteCustomProperties(writer);
			writer.WriteStartElement("Fields");
			foreach(var field in _fields)
			{
				field.WriteToXml(writer);
			}
			writer.WriteEndElement();
			if(_primaryKeyFields.Count > 0)
			{
				writer.WriteStartElement("PrimaryKey");
				foreach(var field in _primaryKeyFields)
				{
					writer.WriteStartElement("PkField");
					writer.WriteAttributeString("Name", field.FieldName);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
			foreach(var uc in _uniqueConstraints)
			{
				uc.WriteToXml(writer);
			}
			foreach(var fk in _foreignKeyConstraints)
			{
				fk.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Table element the reader is positioned on into this table. Foreign keys and default sequences are resolved later by 
		/// actions added to referencesToResolve.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance, List<Action> referencesToResolve)
		{
			this.SetNameInitially(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			_pkConstraintName.SetInitialValue(reader.GetOptionalAttribute("PkConstraintName", s => s, string.Empty));
			this.IsTemporalTable = reader.GetOptionalAttribute("IsTemporalTable", s => XmlConvert.ToBoolean(s), false);
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					switch(subReader.LocalName)
					{
						case "CustomProperties":
							this.ReadCustomProperties(subReader);
							break;
						case "Field":
							var field = new DBTableField(string.Empty, new DBTypeDefinition());
							_fields.Add(field);
							field.ReadFromXml(subReader, driverInstance, referencesToResolve);
							break;
						case "PkField":
							var pkField = _fields.FirstOrDefault(f => f.FieldName == subReader.GetMandatoryAttribute("Name"));
							if(pkField != null)
							{
								_primaryKeyFields.Add(pkField);
							}
							break;
						case "UniqueConstraint":
							var uc = new DBUniqueConstraint(string.Empty);
							_uniqueConstraints.Add(uc);
							uc.ReadFromXml(subReader);
							break;
						case "ForeignKeyConstraint":
							var fk = new DBForeignKeyConstraint(string.Empty);
							_foreignKeyConstraints.Add(fk);
							fk.ReadFromXml(subReader, referencesToResolve);
							break;
					}
				}
			}
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Gets the child elements of this table.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _fields.ToListSafe().Cast<DBElementBase>().Concat(_foreignKeyConstraints.ToListSafe()).Concat(_uniqueConstraints.ToListSafe()).ToList();
		}


		/// <summary>
		/// Gets the fields of this table.
		/// </summary>
		internal override IReadOnlyList<IProjectElementFieldMapTargetElement> GetMappableFields()
		{
			return _fields;
		}


		/// <summary>
		/// Removes this table from its schema.
		/// </summary>
		protected override void RemoveFromContainingSchema()
		{
			this.ContainingSchema?.Tables.Remove(this);
		}


		/// <summary>
		/// Reports the change of the marked for deletion flag.
		/// </summary>
		protected override void OnMarkedForDeletionChanged()
		{
			this.OnElementChanged(DBTableChangeType.MarkedForDeletion, this);
		}


		/// <summary>
		/// Reports the rename as table change.
		/// </summary>
		protected override void OnNameChanged()
		{
			this.OnElementChanged(DBTableChangeType.Name, this);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the fields of this table.
		/// </summary>
		public CommandifiedList<DBTableField> Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the fields which form the primary key of this table, in the order of the primary key.
		/// </summary>
		public IReadOnlyList<DBTableField> PrimaryKeyFields
		{
			get { return _primaryKeyFields.AsReadOnly(); }
		}

		/// <summary>
		/// Gets or sets the name of the primary key constraint.
		/// </summary>
		public string PkConstraintName
		{
			get { return _pkConstraintName.MemberValue; }
			set { _pkConstraintName.MemberValue = value; }
		}

		/// <summary>
		/// Gets the foreign key constraints defined on this table (this table is their foreign key side).
		/// </summary>
		public CommandifiedList<DBForeignKeyConstraint> ForeignKeyConstraints
		{
			get { return _foreignKeyConstraints; }
		}

		/// <summary>
		/// Gets the unique constraints defined on this table.
		/// </summary>
		public CommandifiedList<DBUniqueConstraint> UniqueConstraints
		{
			get { return _uniqueConstraints; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this table is a system versioned temporal table.
		/// </summary>
		public bool IsTemporalTable { get; set; }

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		public ProjectElementMapTargetElementType ElementType
		{
			get { return ProjectElementMapTargetElementType.Table; }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.Fields
		{
			get { return _fields; }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.PrimaryKeyFields
		{
			get { return _primaryKeyFields.AsReadOnly(); }
		}

		IReadOnlyList<DBUniqueConstraint> IProjectElementMapTargetElement.UniqueConstraints
		{
			get { return _uniqueConstraints; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override SD.GalbeRa.Core.ContainedElementType TypeOfElement
		{
			get { return SD.GalbeRa.Core.ContainedElementType.Table; }
		}
		#endregion
	}
}
