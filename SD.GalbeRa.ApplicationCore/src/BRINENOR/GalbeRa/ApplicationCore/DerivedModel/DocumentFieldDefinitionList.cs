using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using System.Xml.Serialization;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Encapsulates a collection of Field object in a document.
	/// </summary>
	public class DocumentFieldDefinitionList : CommandifiedList<DocumentFieldDefinition> 
	{
		#region fields 
		private DocumentDefinitionBase _containingDocument;
		private bool _deserializing;
		#endregion

		#region Class Constructor
		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="containingDocument">The containing document.</param>
		public DocumentFieldDefinitionList(DocumentDefinitionBase containingDocument) : base(true)
		{
			ArgumentVerifier.CantBeNull(containingDocument, "containingDocument");
			_containingDocument = containingDocument;
		}
		#endregion



		#region Serialization		
		/// <summary>
		/// Serializes this object to the xml writer specified. 
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		/// <param name="activeDocument">The active document. For serialization in the context of subtypes</param>
		public void SerializeToWriter(ISerializer serializer, DocumentDefinitionBase activeDocument)
		{
			// An empty list writes no Fields element at all, so readers must treat a missing
			// element as no fields.
			if(!this.Any())
			{
				return;
			}
			
			serializer.Writer.WriteStartElement("Fields");	// <Fields>
			// Fields are written sorted by name so the file output stays stable whatever the list
			// order.
			foreach (DocumentFieldDefinition field in this.OrderBy(x => x.Name))
			{
				field.SerializeToWriter(serializer, activeDocument);
			}
			serializer.Writer.WriteEndElement();			//	</Fields>
		}
		#endregion


		#region Deserialization		
		/// <summary>
		/// Deserializes a list of DocumentFieldDefinition objects from the Xml reader specified.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			try
			{
				this.SuppressEvents=true;
				_deserializing = true;
				// Events stay unbound while fields are read and are only bound again after the
				// whole list is loaded; if reading throws, they stay unbound.
				this.UnbindEvents();
				//	<Fields>
				using(XmlReader subTreeReader = reader.GetSubtreeReader())
				{
					//	<Field>...</Field>
					while(subTreeReader.ReadNext())
					{
						DocumentFieldDefinition d = new DocumentFieldDefinition();
						// The field reads from the subtree reader, which drives the loop, so each
						// call consumes one Field element.
						d.DeserializeFromReader(subTreeReader, containingProject, parentReferencedElement);
						this.Add(d);
					}
				}
				this.BindEvents();
			}
			finally
			{
				_deserializing = false; 
				this.SuppressEvents = false;
			}
		}
		#endregion

		
		#region Class Event handlers
		/// <summary>
		/// Binds the events.
		/// </summary>
		internal void BindEvents()
		{
			foreach(DocumentFieldDefinition f in this)
			{
				f.BindEvents();
			}
		}


		/// <summary>
		/// Unbinds the events.
		/// </summary>
		internal void UnbindEvents()
		{
			foreach(DocumentFieldDefinition f in this)
			{
				f.UnbindEvents();
			}
		}
		#endregion

		
		#region Class  Overrides implementation
		/// <summary>
		/// Raises the <see cref="E:AddingItem"/> event.
		/// </summary>
		/// <param name="item">The item.</param>
		/// <remarks>Checks if the new field has a unique name</remarks>
		protected override void OnAddingItem(DocumentFieldDefinition item)
		{
			// Renaming happens before the field is bound, so the rename raises no change events
			// into the model.
			this.MakeNamesUnique(item);
			item.ContainingList = this;
			item.BindEvents();
			item.CreateValidators();

			base.OnAddingItem(item);
		}

		/// <summary>
		/// Makes the field unique in both item names as names for its source.
		/// </summary>
		/// <param name="fieldToBeAdd">The field to be added.</param>
		private void MakeNamesUnique(DocumentFieldDefinition fieldToBeAdd)
		{
			// Names read from the project file are taken as they are; renaming here would break
			// references to those names elsewhere in the model.
			if (_deserializing)
			{
				// Don't correct names while deserializing, we need the exact names from the model file.
				return;
			}
			// Only names already in the list count, so a field added first keeps its name and
			// later clashes get renamed.
			fieldToBeAdd.Name = CoreUtils.MakeUniqueName(this.Select(f => f.Name).ToList(), fieldToBeAdd.Name, true);
			EmbeddedDocumentDefinition documentDefinition = fieldToBeAdd.Source as EmbeddedDocumentDefinition;
			if(documentDefinition!=null)
			{
				// Embedded sub-document names are unique among this list's embedded sources only,
				// separate from field names.
				var allDocumentElementNames = this.Select(field => field.Source).OfType<EmbeddedDocumentDefinition>().Select(d => d.Name).ToList();
				documentDefinition.Name = CoreUtils.MakeUniqueName(allDocumentElementNames, documentDefinition.Name, true);
			}
		}


		/// <summary>
		/// Raises the <see cref="CommandifiedCollection{T}.Clearing"/> event.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(DocumentFieldDefinition f in this)
			{
				// Each removed field is detached from this list and its events unbound, so a
				// cleared field no longer reacts to changes.
				f.ContainingList = null;
				f.UnbindEvents();
			}
			base.OnClearing();
		}


		/// <summary>
		/// Raises the <see cref="E:RemovingItem"/> event.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItem(DocumentFieldDefinition item)
		{
			item.ContainingList = null;
			item.UnbindEvents();
			base.OnRemovingItem(item);
		}

		#endregion


		
		#region Class Properties
		/// <summary>
		/// Gets the containing document.
		/// </summary>
		public DocumentDefinitionBase ContainingDocument
		{
			get { return _containingDocument; }
		}
		#endregion
	}
}
