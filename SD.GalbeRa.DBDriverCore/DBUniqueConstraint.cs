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
	/// A unique constraint of a table.
	/// </summary>
	public class DBUniqueConstraint : DBElementBase
	{
		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBElementChangeType> _constraintName;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="constraintName">Name of the constraint.</param>
		public DBUniqueConstraint(string constraintName)
		{
			this.Fields = new List<DBTableField>();
			_constraintName = new CommandifiedMember<string, DBElementChangeType>("ConstraintName", DBElementChangeType.Name, constraintName ?? string.Empty);
			_constraintName.ValueChanged += (s, e) =>
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnElementChanged(DBElementChangeType.Name, this);
				};
		}


		/// <summary>
		/// Checks whether this constraint is valid: it has fields and they're all fields of its table.
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		public bool CheckIfIsValid()
		{
			return (this.AppliesToTable != null) && (this.Fields.Count > 0) && this.Fields.All(f => (f != null) && (f.ParentTable == this.AppliesToTable));
		}


		#region Serialization
		/// <summary>
		/// Writes this constraint as UniqueConstraint element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("UniqueConstraint");
			writer.WriteAttributeString("Name", this.ConstraintName);
			this.WriteBaseAttributes(writer);
			foreach(var field in this.Fields)
			{
				writer.WriteStartElement("UcField");
				writer.WriteAttributeString("Name", field.FieldName);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the UniqueConstraint element the reader is positioned on into this constraint. The constraint has to be in its table already.
		/// </summary>
		internal void ReadFromXml(XmlReader reader)
		{
			_constraintName.SetInitialValue(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			if(reader.IsEmptyElement)
			{
				return;
			}
			using(var subReader = reader.GetSubtreeReader())
			{
				while(subReader.ReadNext())
				{
					if(subReader.LocalName != "UcField")
					{
						continue;
					}
					var field = this.AppliesToTable == null ? null : this.AppliesToTable.Fields.FirstOrDefault(f => f.FieldName == subReader.GetMandatoryAttribute("Name"));
					if(field != null)
					{
						this.Fields.Add(field);
					}
				}
			}
		}
		#endregion


		/// <summary>
		/// Returns the name of the constraint with its table.
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0} ({1})", this.ConstraintName, this.AppliesToTable == null ? string.Empty : this.AppliesToTable.FullName);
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
		/// Gets the table the constraint is defined on.
		/// </summary>
		public DBTable AppliesToTable
		{
			get { return this.ContainingElement as DBTable; }
		}

		/// <summary>
		/// Gets the fields of the constraint.
		/// </summary>
		public List<DBTableField> Fields { get; private set; }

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
