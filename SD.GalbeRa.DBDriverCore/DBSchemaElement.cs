using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Base class of the elements contained in a schema: tables, views, stored procedures, table valued functions and sequences.
	/// </summary>
	public abstract class DBSchemaElement : DBElementBase, IExcludable
	{
		#region Class Member Declarations
		private readonly CommandifiedMember<string, DBElementChangeType> _name;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the element.</param>
		protected DBSchemaElement(string name)
		{
			_name = new CommandifiedMember<string, DBElementChangeType>("Name", DBElementChangeType.Name, name ?? string.Empty);
			_name.ValueChanged += (s, e) =>
				{
					this.RecordRename(e.OriginalValue, e.NewValue);
					this.OnNameChanged();
				};
		}


		/// <summary>
		/// Excludes this element: it's removed from its schema and marked as removed.
		/// </summary>
		public void Exclude()
		{
			this.RemoveFromContainingSchema();
			this.MarkElementAsRemoved();
		}


		/// <summary>
		/// Finds the field with the name specified, case sensitive. 
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>the field or null if not found</returns>
		public IProjectElementFieldMapTargetElement FindFieldByName(string fieldName)
		{
			return this.FindFieldByName(fieldName, false);
		}


		/// <summary>
		/// Finds the field with the name specified.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="caseInsensitive">if set to true, the names are compared case insensitive.</param>
		/// <returns>the field or null if not found</returns>
		public IProjectElementFieldMapTargetElement FindFieldByName(string fieldName, bool caseInsensitive)
		{
			var comparison = caseInsensitive ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			return this.GetMappableFields().FirstOrDefault(f => string.Equals(f.FieldName, fieldName, comparison));
		}


		/// <summary>
		/// Sets the name without recording a rename, e.g. when the element is read from xml.
		/// </summary>
		/// <param name="name">The name.</param>
		internal void SetNameInitially(string name)
		{
			_name.SetInitialValue(name);
		}


		/// <summary>
		/// Gets the fields of this element which can be the target of a field mapping. Empty for elements without fields.
		/// </summary>
		internal virtual IReadOnlyList<IProjectElementFieldMapTargetElement> GetMappableFields()
		{
			return new List<IProjectElementFieldMapTargetElement>();
		}


		/// <summary>
		/// Removes this element from the list of its schema which contains it.
		/// </summary>
		protected abstract void RemoveFromContainingSchema();


		/// <summary>
		/// Called when the name changed. Reports the change.
		/// </summary>
		protected virtual void OnNameChanged()
		{
			this.OnElementChanged(DBElementChangeType.Name, this);
		}


		/// <summary>
		/// Returns the full name of the element.
		/// </summary>
		public override string ToString()
		{
			return this.FullName;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the name of the element.
		/// </summary>
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets the schema containing this element.
		/// </summary>
		public DBSchema ContainingSchema
		{
			get { return this.ContainingElement as DBSchema; }
			set { this.ContainingElement = value; }
		}

		/// <summary>
		/// Gets the ID of the driver of the database this element is in.
		/// </summary>
		public string UsedDriverID
		{
			get { return ((this.ContainingSchema == null) || (this.ContainingSchema.ParentCatalog == null)) ? string.Empty : this.ContainingSchema.ParentCatalog.UsedDriverID; }
		}

		/// <summary>
		/// Gets the ID of the driver of the database this element is in.
		/// </summary>
		public string DriverID
		{
			get { return this.UsedDriverID; }
		}

		/// <summary>
		/// Gets the full name of the element: schema.name
		/// </summary>
		public virtual string FullName
		{
			get { return this.ContainingSchema == null ? this.Name : this.ContainingSchema.SchemaOwner + "." + this.Name; }
		}

		/// <summary>
		/// Gets the full name of the element including the catalog: catalog.schema.name
		/// </summary>
		public virtual string FullNameWithCatalog
		{
			get { return this.ContainingSchema == null ? this.Name : this.ContainingSchema.FullNameWithCatalog + "." + this.Name; }
		}

		/// <summary>
		/// Gets the full name of the element including the catalog as used in xml: catalog:schema:name
		/// </summary>
		public virtual string FullNameForXmlWithCatalog
		{
			get { return this.ContainingSchema == null ? this.Name : this.ContainingSchema.FullNameForXmlWithCatalog + ":" + this.Name; }
		}
		#endregion
	}
}
