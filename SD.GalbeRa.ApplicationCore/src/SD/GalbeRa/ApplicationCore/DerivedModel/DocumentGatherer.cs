using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Visitor implementation which gathers all visited documents
	/// </summary>
	public class DocumentGatherer : DocumentVisitor
	{
		/// <summary>
		/// A HashSet, so a document reached more than once is gathered only once and the order of
		/// the result isn't defined.
		/// </summary>
		private HashSet<DocumentDefinitionBase> _gatheredDocuments;
		
		/// <summary>
		/// CTor
		/// </summary>
		public DocumentGatherer()
		{
			_gatheredDocuments = new HashSet<DocumentDefinitionBase>();
		}


		/// <summary>
		/// Resets the gatherer's state
		/// </summary>
		public void Reset()
		{
			// Call this before reusing the gatherer, otherwise documents from the previous visit
			// stay in the result.
			_gatheredDocuments.Clear();
		}
		
		
		/// <summary>
		/// Visits the document passed in. Override if required.
		/// </summary>
		/// <param name="toVisit">Document to visit</param>
		public override void Visit(DocumentDefinitionBase toVisit)
		{
			if(toVisit == null)
			{
				return;
			}
			// The document is recorded before its fields and subtypes are visited.
			_gatheredDocuments.Add(toVisit);
			base.Visit(toVisit);
		}


		/// <summary>
		/// Gets the gathered documents.
		/// </summary>
		public IEnumerable<DocumentDefinitionBase> GatheredDocuments
		{
			get { return _gatheredDocuments; }
		}
	}
}
