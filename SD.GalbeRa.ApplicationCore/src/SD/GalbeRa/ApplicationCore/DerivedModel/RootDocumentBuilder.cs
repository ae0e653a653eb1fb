using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core.Exceptions;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Visitor implementation which builds the documents which are created. Client code visits the documents and this builder will create the new documents for all these fields.
	/// </summary>
	public class RootDocumentBuilder
	{
		#region Class Member Declarations
		/// <summary>
		/// Navigators on the path from the root entity; the stack is reversed when it is turned
		/// into a path, so the path runs root-first.
		/// </summary>
		private Stack<Navigator> _navigatorPath;
		/// <summary>
		/// The top of this stack is the document that new fields are added to. Each Handle call
		/// that pushes must be matched by a PostHandle call that pops.
		/// </summary>
		private Stack<DocumentDefinitionBase> _activeDocuments;
		private RootDocumentDefinition _documentBuilt;
		#endregion 

		/// <summary>
		/// CTor
		/// </summary>
		public RootDocumentBuilder()
		{
			_navigatorPath = new Stack<Navigator>();
			_activeDocuments = new Stack<DocumentDefinitionBase>();
		}
		

		/// <summary>
		/// Handles a navigator. Pushes the navigator onto the path stack
		/// </summary>
		/// <param name="navigator">Navigator to handle</param>
		public void HandleNavigator(Navigator navigator)
		{
			_navigatorPath.Push(navigator);
		}


		/// <summary>
		/// Handles an entity field. Creates a new field source instance and adds the field to the definition in the active document
		/// </summary>
		/// <param name="field">Field to handle</param>
		/// <exception cref="InternalErrorException">thrown when document building is out of bounds.</exception>
		public void HandleEntityField(IFieldElementCore field)
		{
			ArgumentVerifier.CantBeNull(field, "field");
			if(_activeDocuments.Count == 0)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "no active documents!");
			}
			// get active document and determine if the field is a valuetype. If it is, the inner path* shouldn't be copied.
			var toBuild = _activeDocuments.Peek();
			// A field without a field type gives no source and is skipped without adding a field.
			var source = CreateFieldSourceFromField(field);
			if(source == null)
			{
				return;
			}
			toBuild.AddField(new DocumentFieldDefinition(source));
		}


		/// <summary>
		/// Handles the root entity for the document specified. Called when starting the visiting of the root entity for the new document. Creates the
		/// Root Document definition. Effectively the RootDocumentBuilder is ready after this call to create a new document. Validators are created
		/// </summary>
		/// <param name="entityDefinition">entity to handle</param>
		/// <param name="nameToUse">Name to use for the new document.</param>
		/// <param name="createValidators">if set to true, validators for the document are created</param>
		public void HandleRootEntity(EntityDefinition entityDefinition, string nameToUse = "", bool createValidators = false)
		{
			ArgumentVerifier.CantBeNull(entityDefinition, "entityDefinition");
			// A name of null, empty or only whitespace falls back to the entity's name.
			var toBuild = new RootDocumentDefinition(String.IsNullOrWhiteSpace(nameToUse) ? entityDefinition.Name : nameToUse, entityDefinition);
			if(createValidators)
			{
				toBuild.CreateValidators();
			}
			_activeDocuments.Push(toBuild);
			// Only the last root entity handled is kept; starting a new root replaces the document
			// returned by DocumentBuilt.
			_documentBuilt = toBuild;
		}


		/// <summary>
		/// Performs post handling of an entity
		/// </summary>
		public void PostHandleEntity()
		{
			// Pops without checking; a call with no matching push makes Stack throw
			// InvalidOperationException.
			_activeDocuments.Pop();
		}


		/// <summary>
		/// Performs the post handling of a valuetype.
		/// </summary>
		public void PostHandleValueType()
		{
			_activeDocuments.Pop();
		}


		/// <summary>
		/// Perform posthandling of navigator
		/// </summary>
		public void PostHandleNavigator()
		{
			_navigatorPath.Pop();
		}


		/// <summary>
		/// Handles the value type specified but as an embedded document, named after the field the value type is present at
		/// </summary>
		/// <param name="valueType">Value type.</param>
		/// <param name="field">The field the value type is present at.</param>
		public void HandleValueType(ValueTypeDefinition valueType, IFieldElementCore field)
		{
			ArgumentVerifier.CantBeNull(valueType, "valueType");
			if(_activeDocuments.Count == 0)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "no active documents!");
			}
			
			// get active document and determine if the field is a valuetype. If it is, the inner path* shouldn't be copied.
			var toBuild = _activeDocuments.Peek();

			// create path
			var rootElement = CreateReferencedElement(valueType, field);
			
			// create the embedded document with subtypes and create a field for it in the _currentDocument.
			var embeddedDocument = new EmbeddedDocumentDefinition(rootElement.CreateEmbeddedDocumentName(), rootElement);

			// push the result on to the active documents stack, so the fields of the following entity/field uses these fields to push new results to.
			_activeDocuments.Push(embeddedDocument);

			// The parent was peeked before the push, so the field goes to the outer document and
			// not to the new embedded one.
			toBuild.AddField(new DocumentFieldDefinition(embeddedDocument));
		}


		/// <summary>
		/// Handles the valuetype specified.
		/// </summary>
		/// <param name="valueType">the valuetype to handle.</param>
		/// <param name="name">the name to use for the valuetype.</param>
		/// <param name="rootElement">the root element to use for the document.</param>
		/// <returns>the embedded documentdefinition created to represent the valuetype</returns>
		public EmbeddedDocumentDefinition HandleValueType(ValueTypeDefinition valueType, string name, ReferencedElement rootElement)
		{
			var embeddedDocument = new EmbeddedDocumentDefinition(name, rootElement);

			// push the result on to the active documents stack, so the fields of the following entity/field uses these fields to push new results to.
			_activeDocuments.Push(embeddedDocument);
			// The fields are handled while the new document is on top of the stack, so they go
			// into it; the pop afterwards brings back the caller's document.
			foreach(var field in valueType.Fields)
			{
				HandleEntityField(field);
			}
			_activeDocuments.Pop();
			return embeddedDocument;
		}


		/// <summary>
		/// Handles an entity definition belonging to a navigator.
		/// </summary>
		/// <param name="entityDefinition">Entity definition to handle</param>
		/// <param name="isSubtype">if set to true, the entity is a subtype specialization of a document.</param>
		/// <exception cref="InternalErrorException">thrown when document building is out of bounds</exception>
		public void HandleEntity(EntityDefinition entityDefinition, bool isSubtype = false)
		{
			ArgumentVerifier.CantBeNull(entityDefinition, "entityDefinition");
			if(_activeDocuments.Count == 0)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "no active documents!");
			}
			// An embedded entity needs at least one navigator, because its referenced path is
			// built from the navigator stack.
			if(_navigatorPath.Count == 0)
			{
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "no active navigators!");
			}
			var toBuild = _activeDocuments.Peek();

			var rootElement = CreateReferencedElement(entityDefinition);

			// create the embedded document with subtypes and create a field for it in the _currentDocument.
			var embeddedDocument = new EmbeddedDocumentDefinition(rootElement.CreateEmbeddedDocumentName(), rootElement);

			// push the result on to the active documents stack, so the fields of the following entity/field uses these fields to push new results to.
			_activeDocuments.Push(embeddedDocument);

			// A subtype goes into the parent's subtype set instead of becoming a field, so the
			// parent has to be an embedded document.
			if(isSubtype)
			{
				var toBuildAsEmbeddedSubtypedDoc = toBuild as EmbeddedDocumentDefinition;
				if(!(toBuild is EmbeddedDocumentDefinition))
				{
					throw new InternalErrorException(MethodBase.GetCurrentMethod(), "current document isn't an embedded doc!");
				}

				toBuildAsEmbeddedSubtypedDoc.AddSubtype(embeddedDocument);
			}
			else
			{
				toBuild.AddField(new DocumentFieldDefinition(embeddedDocument));
			}
		}


		/// <summary>
		/// Creates the field source from the field passed in and returns it. 
		/// Can return null if the field's type is null.
		/// </summary>
		/// <param name="field">The field to get the source from.</param>
		/// <returns>the new field source, or null if no source could be retrieved to be used to create the document field from.</returns>
		private IDocumentFieldSource CreateFieldSourceFromField(IFieldElementCore field)
		{
			if(field==null)
			{
				return null;
			}

			var fieldType = field.FieldType;
			if(fieldType == null)
			{
				return null;
			}

			// get active document
			var parentDocument = _activeDocuments.Peek();
			IDocumentFieldSource toReturn = null;
			switch(fieldType.KindOfType)
			{
				case FieldTypeKind.DotNetType:
					// The parent's root element is cloned, so every field source keeps its own
					// copy of the path.
					toReturn = new EntityFieldSource(parentDocument.RootElement.Clone(), field);
					break;
				case FieldTypeKind.ValueTypeDefinition:
					var valueType = (ValueTypeDefinition)fieldType;
					// A value-typed field becomes a nested embedded document filled right away;
					// other kinds of field type leave the result null.
					toReturn = HandleValueType(valueType, field.Name, CreateReferencedElement(valueType, field));
					break;
			}
			return toReturn;
		}


		/// <summary>
		/// Creates the navigator path to the entity specified
		/// </summary>
		private ReferencedElement CreateReferencedElement(EntityDefinition entity)
		{
			return new ReferencedElement(
				new ReferencedEntity(entity, _navigatorPath.Reverse()));
		}


		/// <summary>
		/// Creates the navigator path and valuetype path to the valuetype specified.
		/// </summary>
		private ReferencedElement CreateReferencedElement(ValueTypeDefinition valueType, IFieldElementCore field)
		{
			var parentDocument = _activeDocuments.Peek();
			// in case the parent document is an subdocument generated for a valuetype, we have to collect the path and ReferencedElement from the parent.
			// otherwise the field passed in is a new (sub) substree so it has to be newly created because the path will be different. 
			var currentValueTypePath = parentDocument.RootElement.NoValueType ? new List<IFieldElementCore>() : new List<IFieldElementCore>(parentDocument.RootElement.ReferencedValueType.Path.PathElements);
			currentValueTypePath.Add(field);
			// The entity reference is cloned so changing this element's path leaves the parent's
			// untouched.
			return new ReferencedElement(parentDocument.RootElement.ReferencedEntity.Clone(),
									new ReferencedValueType(valueType, currentValueTypePath));
		}
	
		#region Class Property Declarations
		/// <summary>
		/// Gets the document built.
		/// </summary>
		public RootDocumentDefinition DocumentBuilt
		{
			get { return _documentBuilt; }
		}
		#endregion
	}
}
