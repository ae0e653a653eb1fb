using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// A resultset returned by a stored procedure or a table valued function.
	/// </summary>
	public class DBStoredProcedureResultset : DBElementBase, IProjectElementMapTargetElement
	{
		#region Class Member Declarations
		private readonly CommandifiedList<DBViewField> _fields;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the resultset.</param>
		public DBStoredProcedureResultset(string name)
		{
			this.Name = name ?? string.Empty;
			_fields = this.CreateChildList<DBViewField>();
		}


		/// <summary>
		/// Finds the field with the name specified, case sensitive.
		/// </summary>
		public IProjectElementFieldMapTargetElement FindFieldByName(string fieldName)
		{
			return this.FindFieldByName(fieldName, false);
		}


		/// <summary>
		/// Finds the field with the name specified.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		public IProjectElementFieldMapTargetElement FindFieldByName(string fieldName, bool caseInsensitive)
		{
			var comparison = caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return _fields.FirstOrDefault(f => string.Equals(f.FieldName, fieldName, comparison));
		}


		#region Serialization
		/// <summary>
		/// Writes this resultset as Resultset element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("Resultset");
			writer.WriteAttributeString("Name", this.Name);
			this.WriteBaseAttributes(writer);
			this.WriteCustomProperties(writer);
			foreach(var field in _fields)
			{
				field.WriteToXml(writer);
			}
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the Resultset element the reader is positioned on into this resultset.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance)
		{
			this.ReadBaseAttributes(reader);
			DBView.ReadChildElements(this, reader, driverInstance, f => _fields.Add(f));
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Gets the child elements of this resultset: its fields.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _fields.ToListSafe();
		}


		/// <summary>
		/// Returns the full name of the resultset.
		/// </summary>
		public override string ToString()
		{
			return this.FullName;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the resultset.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the stored procedure or table valued function which returns this resultset.
		/// </summary>
		public DBStoredProcedure OwningStoredProcedure
		{
			get { return this.ContainingElement as DBStoredProcedure; }
		}

		/// <summary>
		/// Gets the schema of the procedure which returns this resultset.
		/// </summary>
		public DBSchema ContainingSchema
		{
			get { return this.OwningStoredProcedure == null ? null : this.OwningStoredProcedure.ContainingSchema; }
		}

		/// <summary>
		/// Gets the fields of this resultset.
		/// </summary>
		public CommandifiedList<DBViewField> Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the full name of this resultset: full name of the procedure.resultset
		/// </summary>
		public string FullName
		{
			get { return this.OwningStoredProcedure == null ? this.Name : this.OwningStoredProcedure.FullName + "." + this.Name; }
		}

		/// <summary>
		/// Gets the full name of this resultset including the catalog: catalog.schema.procedure.resultset
		/// </summary>
		public string FullNameWithCatalog
		{
			get { return this.OwningStoredProcedure == null ? this.Name : this.OwningStoredProcedure.FullNameWithCatalog + "." + this.Name; }
		}

		/// <summary>
		/// Gets the full name of this resultset including the catalog as used in xml: catalog:schema:procedure:resultset
		/// </summary>
		public string FullNameForXmlWithCatalog
		{
			get { return this.OwningStoredProcedure == null ? this.Name : this.OwningStoredProcedure.FullNameForXmlWithCatalog + ":" + this.Name; }
		}

		/// <summary>
		/// Gets the ID of the driver of the database this resultset is in.
		/// </summary>
		public string DriverID
		{
			get { return this.OwningStoredProcedure == null ? string.Empty : this.OwningStoredProcedure.DriverID; }
		}

		/// <summary>
		/// Gets the type of this element: StoredProcedureResultset, or TableValuedFunctionResultset for the resultset of a table valued 
		/// function.
		/// </summary>
		public ProjectElementMapTargetElementType ElementType
		{
			get { return this.OwningStoredProcedure is DBTableValuedFunction ? ProjectElementMapTargetElementType.TableValuedFunctionResultset : ProjectElementMapTargetElementType.StoredProcedureResultset; }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.Fields
		{
			get { return _fields; }
		}

		IReadOnlyList<IProjectElementFieldMapTargetElement> IProjectElementMapTargetElement.PrimaryKeyFields
		{
			get { return new List<IProjectElementFieldMapTargetElement>(); }
		}

		IReadOnlyList<DBUniqueConstraint> IProjectElementMapTargetElement.UniqueConstraints
		{
			get { return new List<DBUniqueConstraint>(); }
		}

		/// <summary>
		/// Gets the type of this element: changes of a resultset are changes of its procedure.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return this.OwningStoredProcedure is DBTableValuedFunction ? ContainedElementType.TableValuedFunction : ContainedElementType.StoredProcedure; }
		}
		#endregion
	}
}
