using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// This class is a base implementation of a visitor class for documents. It mainly offers the DocumentSourceType visitor methods
	/// which relay the visitor calls to the right method, existing in this class and which perform (optional) processing and calling the next visitor.
	///
	/// Functionality regarding iterating through the document isn't added to the base class to provide flexibility which would otherwise be impossible
	/// when by overriding publically accessible methods. 
	/// 
	/// The visitor methods in this class are supposed to be overridden by derived classes to provide specific behavior.
	/// </summary>
	public class DocumentVisitor
	{

		#region Class Member Declarations
		private Stack<DocumentDefinitionBase> _documentsVisited;
		#endregion
		
		/// <summary>
		/// CTor
		/// </summary>
		public DocumentVisitor()
		{
			_documentsVisited = new Stack<DocumentDefinitionBase>();
		}
		

		/// <summary>
		/// Visits the document passed in. 
		/// </summary>
		/// <param name="toVisit">Document to visit. Can be a recursive definition, therefore it's a base class instance.</param>
		public virtual void Visit(DocumentDefinitionBase toVisit)
		{
			if(toVisit == null)
			{
				return;
			}
			// The stack mirrors how deep the visit is, which is what CurrentVisitedDocument and
			// PreviousVisitedDocument read.
			_documentsVisited.Push(toVisit);
		
			// loop over field elements, call visitor for each
			foreach(var field in toVisit.Fields)
			{
				Visit(field);
			}
			
			// visit as a document
			var asEmbedded = toVisit as EmbeddedDocumentDefinition;
			if(asEmbedded != null)
			{
				// visit subtypes if present
				foreach(var subtype in asEmbedded.SetOfSubtypes)
				{
					Visit(subtype);
				}
			}

			_documentsVisited.Pop();
		}


		/// <summary>
		/// Visits the document field definition passed in. 
		/// </summary>
		/// <param name="toVisit">Field to visit.</param>
		protected virtual void Visit(DocumentFieldDefinition toVisit)
		{
			if(toVisit == null || toVisit.Source == null)
			{
				return;
			}
			// Fields from entities, and fields without a source, are leaves; only document sources
			// are visited further.
			switch(toVisit.Source.SourceType)
			{
				case DocumentFieldSourceType.EntityField:
				case DocumentFieldSourceType.Unknown:
					break;
				case DocumentFieldSourceType.Document:
				case DocumentFieldSourceType.ListOfDocuments:
					var embedded = toVisit.Source as EmbeddedDocumentDefinition;
					if(embedded == null)
					{
						return;
					}
					Visit(embedded);
					break;
			}
		}


		/// <summary>
		/// Gets the last visited document. If none is currently visited, null is returned.
		/// </summary>
		protected DocumentDefinitionBase CurrentVisitedDocument
		{
			get
			{
				return _documentsVisited.Count == 0 ? null : _documentsVisited.Peek();
			}
		}


		/// <summary>
		/// Returns the document visited before the current one which is visited. When there's no more, null is returned.
		/// </summary>
		protected DocumentDefinitionBase PreviousVisitedDocument
		{
			get
			{
				// the document stack holds at least two items before we can return an item which is not the current visited document.
				if(_documentsVisited.Count < 2)
				{
					return null;
				}

				// pop current document, get next document, push the popped document, return the next document
				var currentDoc = _documentsVisited.Pop();
				var toReturn = _documentsVisited.Peek();
				_documentsVisited.Push(currentDoc);
				
				return toReturn;
			}
		}
	}
}
