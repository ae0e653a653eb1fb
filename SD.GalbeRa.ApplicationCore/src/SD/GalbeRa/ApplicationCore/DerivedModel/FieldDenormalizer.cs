using System;
using System.Collections.Generic;
using System.Linq;

using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Helper class which will denormalize fields from the field's source for a specific structured set in a root document. 
	/// </summary>
	public class FieldDenormalizer : DocumentVisitor
	{
	    #region Class Member Declarations
        private HashSet<DocumentFieldDefinition> _fieldsToDenormalize;
        private DocumentDefinitionBase _sourceDoc;
        private DocumentDefinitionBase _destinationDoc;
        #endregion

        /// <summary>
        /// Denormalizes the fields specified from the source of the field (which has to be a structured set) within the root document specified.
        /// Denormalizing all fields from the source to the root document in one pass.
        /// </summary>
        /// <param name="fieldsToDenormalize">The fields to denormalize.</param>
        /// <param name="rootDocument">The root document.</param>
        public void Denormalize(List<DocumentFieldDefinition> fieldsToDenormalize, RootDocumentDefinition rootDocument)
        {
            ArgumentVerifier.CantBeNull(fieldsToDenormalize, "fieldsToDenormalize");
            ArgumentVerifier.CantBeNull(rootDocument, "rootDocument");
            // Fields that can't be denormalized are dropped, and the hash set removes duplicates
            // so each field is moved only once.
            _fieldsToDenormalize = (from f in fieldsToDenormalize
                                   where f.CanBeDenormalized
                                   select f).ToHashSet();
            // grab the first field to denormalize and use its source as the source we want an instance of in the inner document
            var firstField = _fieldsToDenormalize.FirstOrDefault();
            // An empty or fully filtered list leaves both documents unchanged.
            if(firstField == null)
            {
                // no fields to denormalize 
                return;
            }
            // The source is taken from the first kept field only, so all fields passed in are
            // expected to share one containing document; fields from another document would still
            // be removed from this one.
            _sourceDoc = firstField.ContainingDocument;		// ContainingDocument is the source, since firstField is within a document it contains, which is the source.
            if(_sourceDoc == null)
            {
               // can't denormalize, all were invalid fields -> abort.
                return;
            }
            // visit each field in the root document, until we found the parent of the source. 
            _destinationDoc = null;
            Visit(rootDocument);
            // If no marked field is met while walking the root document, nothing is moved.
            if(_destinationDoc == null)
            {
                // couldn't resolve the destination document instance -> abort.
                return;
            }

            // our PreviousVisitedDocument is the parent of the source. So we
            // can move our fields to our root document after cloning them.
            bool prefixFieldsWithNavigatorName = rootDocument.ContainingModel.Settings.PrefixDenormalizedFieldsWithNavigatorName;
            foreach(DocumentFieldDefinition curFieldToDenormalize in _fieldsToDenormalize)
            {
                // clone the field, move it to the destination document and remove it from the current doc.
                DocumentFieldDefinition clonedField = curFieldToDenormalize.Clone();
                // Fields the user renamed keep their chosen name; only untouched names get the
                // navigator prefix.
                if(prefixFieldsWithNavigatorName && !clonedField.HasBeenRenamed)
                {
                    // Only sources that are reached through a structured-set field implement
                    // IDocumentFieldSource; otherwise the cloned field keeps its own name.
                    var sourceContainingField = curFieldToDenormalize.ContainingDocument as IDocumentFieldSource;
                    if(sourceContainingField != null)
                    {
                        // prefix the field name with the name of the containing structured set field. 
                        var containingField = sourceContainingField.ContainingField;
                        // The name is a plain concatenation with no separator, e.g. a containing
                        // field "Address" and a field "City" give "AddressCity".
                        clonedField.Name = containingField.Name + clonedField.Name;
                    }
                }
                // The clone is added before the original is removed, so the field exists in one of
                // the two documents at every step.
                _destinationDoc.AddField(clonedField);
                _sourceDoc.RemoveField(curFieldToDenormalize);
            }
        }


        #region Class methodimplementations		
		/// <summary>
		/// Visits the fields. Sets the destination document to the PreviousVisitedDocument when the toVisit field is marked to be denormalized
        /// and no destination has been found yet, so the marked fields can be denormalized after the visit is finished.
		/// </summary>
		/// <param name="toVisit">The field instance to visit.</param>
		protected override void Visit(DocumentFieldDefinition toVisit)
		{
            // Only the first marked field found during the walk sets the destination, so later
            // matches in other branches never redirect it.
            if(_fieldsToDenormalize.Contains(toVisit))
            {
                if(_destinationDoc == null)
                {
                    // PreviousVisitedDocument is the document holding the source's containing
                    // field, i.e. the level the fields move up into.
                    _destinationDoc = this.PreviousVisitedDocument;
                }
            }
			base.Visit(toVisit);
		}
		#endregion
	}
}
