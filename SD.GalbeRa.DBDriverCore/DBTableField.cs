using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A field of a table. Changes to a field which exists in the database (type, nullability, identity, default) are recorded so they're 
	/// exported as DDL SQL.
	/// </summary>
	public class DBTableField : DBTypedElementBase, IProjectElementFieldMapTargetElement
	{
		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBTableFieldChangeType> _fieldName;
		private readonly CommandifiedMember<bool, DBTableFieldChangeType> _isNullable, _isIdentity;
		private readonly CommandifiedMember<string, DBTableFieldChangeType> _defaultValue;
		private readonly CommandifiedMember<DBSequence, DBTableFieldChangeType> _defaultSequence;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="typeDefinition">The type definition of the field.</param>
		public DBTableField(string fieldName, DBTypeDefinition typeDefinition)
			: base(typeDefinition)
		{
			this.TypeDefinition.Changed += (s, e) => this.OnFieldChanged(DBTableFieldChangeType.TypeDefinition);
			_fieldName = new CommandifiedMember<string, DBTableFieldChangeType>("FieldName", DBTableFieldChangeType.Name, fieldName ?? string.Empty);
			_fieldName.ValueChanged += (s, e) =>
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnElementChanged(DBTableFieldChangeType.Name, this);
				};
			_isNullable = this.CreateMember("IsNullable", DBTableFieldChangeType.IsNullable, false);
			_isIdentity = this.CreateMember("IsIdentity", DBTableFieldChangeType.IsIdentity, false);
			_defaultValue = this.CreateMember("DefaultValue", DBTableFieldChangeType.DefaultValue, string.Empty);
			_defaultSequence = this.CreateMember<DBSequence>("DefaultSequence", DBTableFieldChangeType.DefaultValue, null);
			this.Direction = ParameterDirection.Input;
		}


		/// <summary>
		/// Sets the values of the field without recording them as changes, e.g. when the field is retrieved from the database.
		/// </summary>
		/// <param name="isNullable">if set to true the field is nullable.</param>
		/// <param name="isIdentity">if set to true the field is an identity field.</param>
		/// <param name="isComputed">if set to true the field is a computed field.</param>
		/// <param name="ordinalPosition">The ordinal position, 1 based.</param>
		public void SetInitialValues(bool isNullable, bool isIdentity, bool isComputed, int ordinalPosition)
		{
			_isNullable.SetInitialValue(isNullable);
			_isIdentity.SetInitialValue(isIdentity);
			this.IsComputed = isComputed;
			this.OrdinalPosition = ordinalPosition;
		}


		/// <summary>
		/// Sets the ordinal position of the field, e.g. to sync it with the field index of the field mapped onto it.
		/// </summary>
		/// <param name="ordinalPosition">The ordinal position, 1 based.</param>
		public void ForceOrdinalWrite(int ordinalPosition)
		{
			this.OrdinalPosition = ordinalPosition;
			this.OnFieldChanged(DBTableFieldChangeType.TypeDefinition);
		}


		#region Serialization
		/// <summary>
		/// Writes this field as Field element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Field");
			writer.WriteAttributeString("Name", this.FieldName);
			writer.WriteAttributeString("Ordinal", XmlConvert.ToString(this.OrdinalPosition));
			this.TypeDefinition.WriteAttributes(writer);
			this.WriteBaseAttributes(writer);
			writer.WriteOptionalAttributeString("IsNullable", this.IsNullable);
			writer.WriteOptionalAttributeString("IsIdentity", this.IsIdentity);
			writer.WriteOptionalAttributeString("IsComputed", this.IsComputed);
			writer.WriteOptionalAttributeString("IsTemporalPeriodStart", this.IsTemporalPeriodStart);
			writer.WriteOptionalAttributeString("IsTemporalPeriodEnd", this.IsTemporalPeriodEnd);
			writer.WriteOptionalAttributeString("DefaultValue", this.DefaultValue);
			if(this.DefaultSequence != null)
			{
				writer.WriteAttributeString("DefaultSequence", this.DefaultSequence.FullNameForXml);
			}
			this.WriteCustomProperties(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Field element the reader is positioned on into this field.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance, List<Action> referencesToResolve)
		{
			_fieldName.SetInitialValue(reader.GetMandatoryAttribute("Name"));
			this.OrdinalPosition = reader.GetOptionalAttribute("Ordinal", s => XmlConvert.ToInt32(s), 0);
			this.TypeDefinition.ReadAttributes(reader, driverInstance);
			this.ReadBaseAttributes(reader);
			_isNullable.SetInitialValue(reader.GetOptionalAttribute("IsNullable", s => XmlConvert.ToBoolean(s), false));
			_isIdentity.SetInitialValue(reader.GetOptionalAttribute("IsIdentity", s => XmlConvert.ToBoolean(s), false));
			this.IsComputed = reader.GetOptionalAttribute("IsComputed", s => XmlConvert.ToBoolean(s), false);
			this.IsTemporalPeriodStart = reader.GetOptionalAttribute("IsTemporalPeriodStart", s => XmlConvert.ToBoolean(s), false);
			this.IsTemporalPeriodEnd = reader.GetOptionalAttribute("IsTemporalPeriodEnd", s => XmlConvert.ToBoolean(s), false);
			_defaultValue.SetInitialValue(reader.GetOptionalAttribute("DefaultValue", s => s, string.Empty));
			var defaultSequenceName = reader.GetAttribute("DefaultSequence");
			if(!string.IsNullOrEmpty(defaultSequenceName))
			{
				referencesToResolve.Add(() =>
					{
						var catalog = (this.ParentTable == null || this.ParentTable.ContainingSchema == null) ? null : this.ParentTable.ContainingSchema.ParentCatalog;
						if(catalog != null)
						{
							_defaultSequence.SetInitialValue(catalog.FindSequenceByFullNameForXml(defaultSequenceName, driverInstance));
						}
					});
			}
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName == "CustomProperties")
					{
						this.ReadCustomProperties(subReader);
					}
				}
			}
		}
		#endregion


		#region Private methods
		private CommandifiedMember<T, DBTableFieldChangeType> CreateMember<T>(string name, DBTableFieldChangeType changeType, T initialValue)
		{
			var toReturn = new CommandifiedMember<T, DBTableFieldChangeType>(name, changeType, initialValue);
			toReturn.ValueChanged += (s, e) => this.OnFieldChanged(changeType);
			return toReturn;
		}


		private void OnFieldChanged(DBTableFieldChangeType changeType)
		{
			this.MarkAsChanged();
			this.OnElementChanged(changeType, this);
		}
		#endregion


		/// <summary>
		/// Reports the change of the marked for deletion flag.
		/// </summary>
		protected override void OnMarkedForDeletionChanged()
		{
			this.OnElementChanged(DBTableFieldChangeType.MarkedForDeletion, this);
		}


		/// <summary>
		/// Returns the full name of the field.
		/// </summary>
		public override string ToString()
		{
			return this.FullName;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the field.
		/// </summary>
		public string FieldName
		{
			get { return _fieldName.MemberValue; }
			set { _fieldName.MemberValue = value; }
		}

		/// <summary>
		/// Gets the table this field is in.
		/// </summary>
		public DBTable ParentTable
		{
			get { return this.ContainingElement as DBTable; }
		}

		/// <summary>
		/// Gets the table this field is in.
		/// </summary>
		public IProjectElementMapTargetElement Parent
		{
			get { return this.ParentTable; }
		}

		/// <summary>
		/// Gets the full name of the field: schema.table.field
		/// </summary>
		public string FullName
		{
			get { return this.ParentTable == null ? this.FieldName : this.ParentTable.FullName + "." + this.FieldName; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field is nullable.
		/// </summary>
		public bool IsNullable
		{
			get { return _isNullable.MemberValue; }
			set { _isNullable.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field is an identity field.
		/// </summary>
		public bool IsIdentity
		{
			get { return _isIdentity.MemberValue; }
			set { _isIdentity.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field is a computed field.
		/// </summary>
		public bool IsComputed { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field is part of the primary key of its table. Setting it adds the field to or removes
		/// it from the primary key of its table.
		/// </summary>
		public bool IsPrimaryKey
		{
			get { return (this.ParentTable != null) && this.ParentTable.PrimaryKeyFields.Contains(this); }
			set
			{
				if((this.ParentTable == null) || (value == this.IsPrimaryKey))
				{
					return;
				}
				var pkFields = this.ParentTable.PrimaryKeyFields.ToList();
				if(value)
				{
					pkFields.Add(this);
				}
				else
				{
					pkFields.Remove(this);
				}
				this.ParentTable.SetPkFields(pkFields);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the field is a foreign key field of a foreign key constraint of its table.
		/// </summary>
		public bool IsForeignKey
		{
			get { return (this.ParentTable != null) && this.ParentTable.ForeignKeyConstraints.Any(fk => fk.ForeignKeyFields.Contains(this)); }
		}

		/// <summary>
		/// Gets the position of the field in its table, 1 based.
		/// </summary>
		public int OrdinalPosition { get; private set; }

		/// <summary>
		/// Gets or sets the default value of the field, as text. Empty if the field has no default value.
		/// </summary>
		public string DefaultValue
		{
			get { return _defaultValue.MemberValue; }
			set { _defaultValue.MemberValue = value ?? string.Empty; }
		}

		/// <summary>
		/// Gets or sets the sequence which is the default value of the field.
		/// </summary>
		public DBSequence DefaultSequence
		{
			get { return _defaultSequence.MemberValue; }
			set { _defaultSequence.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the field is the period start field of a temporal table.
		/// </summary>
		public bool IsTemporalPeriodStart { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field is the period end field of a temporal table.
		/// </summary>
		public bool IsTemporalPeriodEnd { get; set; }

		/// <summary>
		/// Gets the direction of the field: Input.
		/// </summary>
		public ParameterDirection Direction { get; private set; }

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.TableField; }
		}
		#endregion
	}
}
