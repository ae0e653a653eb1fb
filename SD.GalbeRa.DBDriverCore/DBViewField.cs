using System;
using System.Collections.Generic;
using System.Data;
using System.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A field of a view or of a resultset of a stored procedure or table valued function.
	/// </summary>
	public class DBViewField : DBTypedElementBase, IProjectElementFieldMapTargetElement
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="typeDefinition">The type definition of the field.</param>
		/// <param name="isNullable">if set to true the field is nullable.</param>
		/// <param name="ordinalPosition">The ordinal position of the field, 1 based.</param>
		public DBViewField(string fieldName, DBTypeDefinition typeDefinition, bool isNullable, int ordinalPosition)
			: base(typeDefinition)
		{
			this.FieldName = fieldName ?? string.Empty;
			this.IsNullable = isNullable;
			this.OrdinalPosition = ordinalPosition;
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
			writer.WriteOptionalAttributeString("IsNullable", this.IsNullable);
			writer.WriteOptionalAttributeString("IsIdentity", this.IsIdentity);
			this.WriteCustomProperties(writer);
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Field element the reader is positioned on as a new field.
		/// </summary>
		internal static DBViewField ReadFromXml(XmlReader reader, DBDriverBase driverInstance)
		{
			var typeDefinition = new DBTypeDefinition();
			var toReturn = new DBViewField(reader.GetMandatoryAttribute("Name"), typeDefinition, reader.GetOptionalAttribute("IsNullable", s => XmlConvert.ToBoolean(s), false),
										   reader.GetOptionalAttribute("Ordinal", s => XmlConvert.ToInt32(s), 0));
			typeDefinition.ReadAttributes(reader, driverInstance);
			toReturn.IsIdentity = reader.GetOptionalAttribute("IsIdentity", s => XmlConvert.ToBoolean(s), false);
			if(reader.IsEmptyElement)
			{
				return toReturn;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName == "CustomProperties")
					{
						toReturn.ReadCustomProperties(subReader);
					}
				}
			}
			return toReturn;
		}
		#endregion


		/// <summary>
		/// Returns the full name of the field.
		/// </summary>
		public override string ToString()
		{
			return this.FullName;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		public string FieldName { get; private set; }

		/// <summary>
		/// Gets the view or resultset this field is in.
		/// </summary>
		public IProjectElementMapTargetElement ParentView
		{
			get { return this.ContainingElement as IProjectElementMapTargetElement; }
		}

		/// <summary>
		/// Gets the view or resultset this field is in.
		/// </summary>
		public IProjectElementMapTargetElement Parent
		{
			get { return this.ParentView; }
		}

		/// <summary>
		/// Gets the full name of the field: full name of its parent.field
		/// </summary>
		public string FullName
		{
			get { return this.ParentView == null ? this.FieldName : this.ParentView.FullName + "." + this.FieldName; }
		}

		/// <summary>
		/// Gets a value indicating whether the field is nullable.
		/// </summary>
		public bool IsNullable { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the field is an identity field.
		/// </summary>
		public bool IsIdentity { get; set; }

		/// <summary>
		/// Gets a value indicating whether the field is part of a primary key: false.
		/// </summary>
		public bool IsPrimaryKey
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the field is a foreign key field: false.
		/// </summary>
		public bool IsForeignKey
		{
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the field is a computed field: false.
		/// </summary>
		public bool IsComputed
		{
			get { return false; }
		}

		/// <summary>
		/// Gets the position of the field, 1 based.
		/// </summary>
		public int OrdinalPosition { get; private set; }

		/// <summary>
		/// Gets the default sequence of the field: null.
		/// </summary>
		public DBSequence DefaultSequence
		{
			get { return null; }
		}

		/// <summary>
		/// Gets the direction of the field: Input.
		/// </summary>
		public ParameterDirection Direction
		{
			get { return ParameterDirection.Input; }
		}

		/// <summary>
		/// Gets the type of this element: changes of a field are changes of its view.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.View; }
		}
		#endregion
	}
}
