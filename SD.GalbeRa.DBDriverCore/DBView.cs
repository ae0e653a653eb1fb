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
	/// A view in a schema.
	/// </summary>
	public class DBView : DBSchemaElement, IProjectElementMapTargetElement
	{
		#region Class Member Declarations
		private readonly CommandifiedList<DBViewField> _fields;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the view.</param>
		public DBView(string name) : base(name)
		{
			_fields = this.CreateChildList<DBViewField>();
		}


		#region Serialization
		/// <summary>
		/// Writes this view as View element.
		/// </summary>
		internal void WriteToXml(XmlWriter writer)
		{
			writer.WriteStartElement("View");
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
		/// Reads the View element the reader is positioned on into this view.
		/// </summary>
		internal void ReadFromXml(XmlReader reader, DBDriverBase driverInstance)
		{
			this.SetNameInitially(reader.GetMandatoryAttribute("Name"));
			this.ReadBaseAttributes(reader);
			ReadChildElements(this, reader, driverInstance, f => _fields.Add(f));
		}


		/// <summary>
		/// Reads the custom properties and fields of the element the reader is positioned on, for an element with view fields.
		/// </summary>
		internal static void ReadChildElements(DBElementBase element, XmlReader reader, DBDriverBase driverInstance, Action<DBViewField> addFieldAction)
		{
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
							element.ReadCustomProperties(subReader);
							break;
						case "Field":
							addFieldAction(DBViewField.ReadFromXml(subReader, driverInstance));
							break;
					}
				}
			}
		}
		#endregion


		#region Overrides
		/// <summary>
		/// Gets the child elements of this view: its fields.
		/// </summary>
		internal override IEnumerable<DBElementBase> GetChildElements()
		{
			return _fields.ToListSafe();
		}


		/// <summary>
		/// Gets the fields of this view.
		/// </summary>
		internal override IReadOnlyList<IProjectElementFieldMapTargetElement> GetMappableFields()
		{
			return _fields;
		}


		/// <summary>
		/// Removes this view from its schema.
		/// </summary>
		protected override void RemoveFromContainingSchema()
		{
			this.ContainingSchema?.Views.Remove(this);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the fields of this view.
		/// </summary>
		public CommandifiedList<DBViewField> Fields
		{
			get { return _fields; }
		}

		/// <summary>
		/// Gets the type of this element.
		/// </summary>
		public ProjectElementMapTargetElementType ElementType
		{
			get { return ProjectElementMapTargetElementType.View; }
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
		/// Gets the type of this element.
		/// </summary>
		internal override ContainedElementType TypeOfElement
		{
			get { return ContainedElementType.View; }
		}
		#endregion
	}
}
