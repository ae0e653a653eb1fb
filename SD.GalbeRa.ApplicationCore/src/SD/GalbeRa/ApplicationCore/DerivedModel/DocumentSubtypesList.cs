using System.Collections.Generic;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Collection class for the set of entity elements a document can be a specialized version of.
	/// </summary>
	internal class DocumentSubtypesList : DocumentDefinitionList<EmbeddedDocumentDefinition>
	{
		#region Class Property Definitions

		internal DocumentSubtypesList(EmbeddedDocumentDefinition containingDocument)
		{
			this.ContainingDocument = containingDocument;
		}


		/// <summary>
		/// Gets the ordered equivalent of this collection, ordered by Name
		/// </summary>
		protected override IEnumerable<EmbeddedDocumentDefinition> GetOrderedEquivalent()
		{
			// Subtypes are sorted by their source element name, through the explicit
			// IDocumentFieldSource interface.
			return this.OrderBy(m => ((IDocumentFieldSource)m).ElementName);
		}


		/// <summary>
		/// Performs the cleanup on removed item. Called from after-remove event handler
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void PerformCleanupOnRemovedItem(EmbeddedDocumentDefinition item)
		{
			base.PerformCleanupOnRemovedItem(item);
			// The back reference is cleared after the base cleanup, so a removed subtype doesn't
			// point at a list it isn't in anymore.
			item.ContainingSubtypesList = null;
		}


		/// <summary>
		/// Performs the setup on added item. Called from after-add event handler
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void PerformSetupOnAddedItem(EmbeddedDocumentDefinition item)
		{
			base.PerformSetupOnAddedItem(item);
			// The back reference is set after base setup, so each subtype knows which list holds
			// it.
			item.ContainingSubtypesList = this;
		}


		/// <summary>
		/// Gets or sets the document which contains this list of subtypes.
		/// </summary>
		internal EmbeddedDocumentDefinition ContainingDocument { get; set; }
		#endregion
	}
}
