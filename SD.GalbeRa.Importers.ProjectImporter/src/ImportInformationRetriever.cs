using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Importers.ProjectImporter
{
	/// <summary>
	/// Retrieves the entity model elements of a project as the data to import: the entities and value types selected, with the value types
	/// their fields use (and, if asked, their supertypes), the type shortcuts, inheritance edges and relationships between them and their fields
	/// mapped onto related fields. The project is loaded from the project file, or set by the copy/paste producer controller.
	/// </summary>
	public class ImportInformationRetriever : ImportInformationRetrieverBase, ICopyPasteDataProducer
	{
		#region Class Member Declarations
		private Project _sourceProject;
		private readonly Dictionary<ImportableElementType, Dictionary<Guid, object>> _elementsPerObjectIDPerType = new Dictionary<ImportableElementType, Dictionary<Guid, object>>();
		#endregion


		/// <summary>
		/// Gets the elements which can be imported: the entities and value types of the project loaded from the project file.
		/// </summary>
		/// <returns>the elements in raw format, to show to the user</returns>
		public override List<RawImportableElementDefinition> GetFirstLevelInfo()
		{
			base.SubTaskProgressInitHandler(1);
			base.SubTaskProgressTaskStartHandler("Loading the project to import from");
			SetSourceProject(Project.Load(this.ProjectFilename));
			base.SubTaskProgressTaskCompletedHandler();
			var toReturn = new List<RawImportableElementDefinition>();
			AddFirstLevelElements(toReturn, ImportableElementType.Entity, _sourceProject.EntityModel.Vertices.OrderBy(e => e.FullName), 
								  e => new RawImportableEntityModelElementDefinition(ImportableElementType.Entity, e.Name, e.GroupName, e.GetSuperType()?.Name ?? string.Empty,
																					 e.GetSuperType()?.GroupName ?? string.Empty));
			AddFirstLevelElements(toReturn, ImportableElementType.ValueType, _sourceProject.ValueTypes.OrderBy(v => v.FullName), 
								  v => new RawImportableEntityModelElementDefinition(ImportableElementType.ValueType, v.Name, v.GroupName));
			return toReturn;
		}


		/// <summary>
		/// Adds a raw definition made by the creator specified per element specified to the definitions specified, and caches the elements 
		/// per definition as the first level elements of the type specified.
		/// </summary>
		private void AddFirstLevelElements<T>(List<RawImportableElementDefinition> definitions, ImportableElementType elementType, IEnumerable<T> elements,
											  Func<T, RawImportableElementDefinition> createDefinition)
		{
			var elementPerObjectID = new Dictionary<Guid, object>();
			foreach(var element in elements)
			{
				var raw = createDefinition(element);
				definitions.Add(raw);
				elementPerObjectID.Add(raw.ObjectID, element);
			}
			SetFirstLevelCaches(elementPerObjectID, elementType);
		}


		/// <summary>
		/// Gets the data to import for the entities and value types specified (other elements are skipped), with the elements they need.
		/// </summary>
		/// <param name="elementsToImport">The elements to import, as produced by GetFirstLevelInfo or collected by the copy action.</param>
		/// <returns>the data to import</returns>
		public override ImportableData GetSecondLevelInfo(List<RawImportableElementDefinition> elementsToImport)
		{
			var importablePerElement = new Dictionary<EntityBaseElement, ImportableEntityBaseElement>();
			var importablePerField = new Dictionary<IFieldElementCore, ImportableField>();
			foreach(var raw in elementsToImport)
			{
				var element = _elementsPerObjectIDPerType.GetValue(raw.ElementType)?.GetValue(raw.ObjectID) as EntityBaseElement;
				if(element != null)
				{
					AddImportable(element, (raw as RawImportableEntityModelElementDefinition)?.DestinationGroupName ?? element.GroupName, true, importablePerElement, 
								  importablePerField);
				}
			}
			if(this.ImportSuperTypesAutomatically)
			{
				foreach(var entity in importablePerElement.Keys.OfType<EntityDefinition>().ToList())
				{
					for(var superType = entity.GetSuperType(); superType != null; superType = superType.GetSuperType())
					{
						AddImportable(superType, superType.GroupName, false, importablePerElement, importablePerField);
					}
				}
			}
			// the value types the fields are of, also those of the fields of those value types.
			var toVisit = new Queue<EntityBaseElement>(importablePerElement.Keys);
			while(toVisit.Count > 0)
			{
				foreach(var valueType in toVisit.Dequeue().Fields.Select(f => f.FieldType).OfType<ValueTypeDefinition>().ToList())
				{
					if(AddImportable(valueType, valueType.GroupName, false, importablePerElement, importablePerField))
					{
						toVisit.Enqueue(valueType);
					}
				}
			}
			var toReturn = new ImportableData();
			toReturn.Entities.AddRange(importablePerElement.Values.OfType<ImportableEntity>());
			toReturn.ValueTypes.AddRange(importablePerElement.Values.OfType<ImportableValueType>());
			toReturn.TypeShortcuts.AddRange(importablePerElement.Keys.SelectMany(e => e.Fields).Select(f => f.FieldType).OfType<TypeShortcut>()
																.Where(s => !s.IsSystemTypeShortcut).Distinct().Select(s => new ImportableTypeShortcut(s)));
			var entities = importablePerElement.Where(kvp => kvp.Key is EntityDefinition).ToDictionary(kvp => (EntityDefinition)kvp.Key, kvp => (ImportableEntity)kvp.Value);
			foreach(var kvp in entities)
			{
				var importableSuperType = entities.GetValue(kvp.Key.GetSuperType());
				if(importableSuperType != null)
				{
					toReturn.InheritanceEdges.Add(new ImportableInheritanceEdge { SubType = kvp.Value, SuperType = importableSuperType });
				}
			}
			AddRelationshipsAndForfs(toReturn, entities, importablePerField);
			return toReturn;
		}


		/// <summary>
		/// Adds the relationships between the entities to import, and the fields mapped onto related fields which use those relationships.
		/// </summary>
		private void AddRelationshipsAndForfs(ImportableData toReturn, Dictionary<EntityDefinition, ImportableEntity> entities, 
											  Dictionary<IFieldElementCore, ImportableField> importablePerField)
		{
			var importablePerRelationship = new Dictionary<NormalRelationshipEdge, ImportableNormalRelationship>();
			foreach(var relationship in _sourceProject.GetAllNormalRelationships().Where(r => entities.ContainsKey(r.StartVertex) && entities.ContainsKey(r.EndVertex)))
			{
				var importable = new ImportableNormalRelationship
								 {
									 StartEntity = entities[relationship.StartVertex], EndEntity = entities[relationship.EndVertex], 
									 StartNavigator = relationship.StartEntityNavigator, EndNavigator = relationship.EndEntityNavigator,
									 RelationshipType = relationship.RelationshipType, StartEntityIsOptional = relationship.StartEntityIsOptional, 
									 EndEntityIsOptional = relationship.EndEntityIsOptional, StartEntityIsPkSide = relationship.StartEntityIsPkSide,
									 ModelOnly = relationship.ModelOnly, UpdateRuleAction = relationship.UpdateRuleAction, DeleteRuleAction = relationship.DeleteRuleAction
								 };
				importable.FieldRelationships.AddRange(relationship.GetPkFkFieldPairs().Select(p => new Pair<ImportableField, ImportableField>(importablePerField.GetValue(p.Value1), 
																																			  importablePerField.GetValue(p.Value2))));
				importablePerRelationship.Add(relationship, importable);
				toReturn.Relationships.Add(importable);
			}
			foreach(var relationship in _sourceProject.GetAllIndirectRelationships().Where(r => entities.ContainsKey(r.StartVertex) && entities.ContainsKey(r.EndVertex) &&
																								 importablePerRelationship.ContainsKey(r.FirstRelationship) && 
																								 importablePerRelationship.ContainsKey(r.SecondRelationship)))
			{
				toReturn.Relationships.Add(new ImportableIndirectRelationship
										   {
											   StartEntity = entities[relationship.StartVertex], EndEntity = entities[relationship.EndVertex], 
											   StartNavigator = relationship.StartEntityNavigator, EndNavigator = relationship.EndEntityNavigator, 
											   RelationshipType = relationship.RelationshipType, FirstRelationship = importablePerRelationship[relationship.FirstRelationship],
											   SecondRelationship = importablePerRelationship[relationship.SecondRelationship]
										   });
			}
			foreach(var kvp in entities)
			{
				kvp.Value.Forfs.AddRange(kvp.Key.FieldsMappedOntoRelatedFields.Where(f => importablePerRelationship.ContainsKey(f.MappedField.RelationshipUsed) && 
																						  importablePerField.ContainsKey(f.MappedField.Field))
														  .Select(f => new ImportableForf
																	   {
																		   Name = f.Name, IsReadOnly = f.IsReadOnly, RelatedField = importablePerField[f.MappedField.Field],
																		   UsedRelationship = importablePerRelationship[f.MappedField.RelationshipUsed], 
																		   ViaStartNavigator = f.MappedField.ViaStartNavigator
																	   }));
			}
		}


		/// <summary>
		/// Adds the importable of the entity or value type specified, with its fields and unique constraints, if it's not added yet.
		/// </summary>
		/// <returns>true if it was added, false if it was already added</returns>
		private static bool AddImportable(EntityBaseElement element, string groupName, bool includedDirectly, Dictionary<EntityBaseElement, ImportableEntityBaseElement> importablePerElement,
										  Dictionary<IFieldElementCore, ImportableField> importablePerField)
		{
			if(importablePerElement.ContainsKey(element))
			{
				return false;
			}
			var entity = element as EntityDefinition;
			ImportableEntityBaseElement toAdd = (entity == null) ? (ImportableEntityBaseElement)new ImportableValueType() 
																: new ImportableEntity { IsAbstract = entity.IsAbstract, InheritanceType = entity.InheritanceType, 
																						 DiscriminatorValue = entity.DiscriminatorValue };
			toAdd.Name = element.Name;
			toAdd.Group = groupName;
			toAdd.IsIncludedDirectly = includedDirectly;
			foreach(var field in element.Fields)
			{
				var importableField = new ImportableField
									  {
										  Name = field.Name, FieldType = field.FieldType?.FieldTypeForXml, IsPartOfIdentifyingFields = field.IsPartOfIdentifyingFields,
										  MaxLength = field.MaxLength, Precision = field.Precision, Scale = field.Scale, IsReadOnly = field.IsReadOnly, 
										  IsOptional = field.IsOptional, IsDiscriminator = field.IsDiscriminator, Description = field.Description, Direction = field.Direction,
										  IsAutoCreatedFkField = field.IsForeignKeyField, FieldIndex = field.FieldIndex
									  };
				toAdd.Fields.Add(importableField);
				importablePerField.Add(field, importableField);
			}
			if(entity != null)
			{
				((ImportableEntity)toAdd).DiscriminatorField = importablePerField.GetValue(entity.DiscriminatorField);
			}
			foreach(var uniqueConstraint in element.UniqueConstraints)
			{
				var importableConstraint = new ImportableUniqueConstraint { Name = uniqueConstraint.Name };
				importableConstraint.AddRange(uniqueConstraint.Select(f => importablePerField.GetValue(f)).Where(f => f != null));
				toAdd.UniqueConstraints.Add(importableConstraint);
			}
			importablePerElement.Add(element, toAdd);
			return true;
		}


		#region ICopyPasteDataProducer Members
		/// <summary>
		/// Stores the elements per object id of the raw elements of the element type specified, so the raw elements can be resolved to them.
		/// </summary>
		/// <param name="elementsForCaches">The elements per object id of their raw element.</param>
		/// <param name="elementType">Type of the elements.</param>
		public void SetFirstLevelCaches(Dictionary<Guid, object> elementsForCaches, ImportableElementType elementType)
		{
			_elementsPerObjectIDPerType[elementType] = elementsForCaches;
		}


		/// <summary>
		/// Sets the project the elements are imported from.
		/// </summary>
		/// <param name="sourceProject">The project to import the elements from.</param>
		public void SetSourceProject(Project sourceProject)
		{
			_sourceProject = sourceProject;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the full path of the project file to import the elements from.
		/// </summary>
		public string ProjectFilename { get; set; }
		#endregion
	}
}
