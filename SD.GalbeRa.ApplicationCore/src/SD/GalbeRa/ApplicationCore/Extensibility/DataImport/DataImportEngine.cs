using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using UniqueConstraint = SD.GalbeRa.ApplicationCore.EntityModel.UniqueConstraint;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Imports the data of an ImportableData container into a project: type shortcuts, value types, entities (fields, identifying fields,
	/// unique constraints, discriminator), inheritance edges, normal and indirect relationships, fields mapped onto related fields, typed views,
	/// stored procedure calls, table valued function calls, typed lists, derived models, relational model data and the mappings onto it.
	/// Used by Project.ImportData (importers, e.g. the EDMX importer) and by Project.PasteData (copy/paste between projects).
	/// </summary>
	public partial class DataImportEngine
	{
		#region Class Member Declarations
		private readonly Project _targetProject;
		private readonly bool _isImport;
		private readonly Dictionary<ImportableEntity, EntityDefinition> _entityPerImportable;
		private readonly Dictionary<ImportableValueType, ValueTypeDefinition> _valueTypePerImportable;
		private readonly Dictionary<ImportableField, FieldElement> _fieldPerImportable;
		private readonly Dictionary<string, string> _valueTypeNameTranslations;
		private readonly Dictionary<ImportableNormalRelationship, NormalRelationshipEdge> _relationshipPerImportable;
		private HashSet<string> _namesInUse;
		private LogNode _log;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="DataImportEngine"/> class.
		/// </summary>
		/// <param name="targetProject">The project to import the data into.</param>
		/// <param name="isImport">true if the data comes from an importer (the log has 'Import' headers), false for a paste action.</param>
		public DataImportEngine(Project targetProject, bool isImport)
		{
			ArgumentVerifier.CantBeNull(targetProject, "targetProject");
			_targetProject = targetProject;
			_isImport = isImport;
			_entityPerImportable = new Dictionary<ImportableEntity, EntityDefinition>();
			_valueTypePerImportable = new Dictionary<ImportableValueType, ValueTypeDefinition>();
			_fieldPerImportable = new Dictionary<ImportableField, FieldElement>();
			_valueTypeNameTranslations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			_relationshipPerImportable = new Dictionary<ImportableNormalRelationship, NormalRelationshipEdge>();
			_elementPerImportable = new Dictionary<ImportableGroupableModelElement, GroupableModelElement>();
			_targetPerImportable = new Dictionary<ImportableDBTarget, IProjectElementMapTargetElement>();
			_targetFieldPerImportable = new Dictionary<ImportableDBField, IProjectElementFieldMapTargetElement>();
			_catalogsPerDriverID = new Dictionary<string, IList<DBCatalog>>();
		}


		/// <summary>
		/// Imports the data specified into the target project. All elements are imported as new elements (full import).
		/// </summary>
		/// <param name="dataToImport">The data to import.</param>
		/// <param name="preferences">The preferences to use. Can be null.</param>
		/// <returns>the log of the import</returns>
		public LogNode Import(ImportableData dataToImport, UserConfiguration preferences)
		{
			return Import(dataToImport, preferences, true);
		}


		/// <summary>
		/// Imports the data specified into the target project.
		/// </summary>
		/// <param name="dataToImport">The data to import.</param>
		/// <param name="preferences">The preferences to use. Can be null.</param>
		/// <param name="fullPaste">If true, every element is imported as a new element, with a new name if its name is already in use. If false,
		/// entities and value types which already exist in the project (same group and name) are matched with their counterparts: missing fields
		/// are added to them and no new element is created.</param>
		/// <returns>the log of the import</returns>
		public LogNode Import(ImportableData dataToImport, UserConfiguration preferences, bool fullPaste)
		{
			ArgumentVerifier.CantBeNull(dataToImport, "dataToImport");
			_log = new LogNode(string.Format("{0} of model data into project '{1}'.", _isImport ? "Import" : "Paste", _targetProject.Properties.ProjectName), 
							   LogNodeType.HeaderNode);
			_namesInUse = _targetProject.GetAllUniqueGroupableModelElementNames();

			ImportTypeShortcuts(dataToImport.TypeShortcuts);
			// value types first: entity fields can have a value type as type.
			var valueTypes = dataToImport.ValueTypes.Where(vt => vt != null).ToList();
			foreach(var valueType in valueTypes)
			{
				CreateValueType(valueType, fullPaste);
			}
			foreach(var valueType in valueTypes)
			{
				PopulateFields(valueType, _valueTypePerImportable.GetValue(valueType));
			}
			var entities = dataToImport.Entities.Where(e => e != null).ToList();
			foreach(var entity in entities)
			{
				CreateEntity(entity, fullPaste);
			}
			foreach(var entity in entities)
			{
				var created = _entityPerImportable.GetValue(entity);
				PopulateFields(entity, created);
			}
			ImportInheritanceEdges(dataToImport.InheritanceEdges);
			foreach(var entity in entities)
			{
				var created = _entityPerImportable.GetValue(entity);
				ImportEntitySpecifics(entity, created);
			}
			foreach(var valueType in valueTypes)
			{
				ImportUniqueConstraints(valueType, _valueTypePerImportable.GetValue(valueType));
			}
			ImportRelationships(dataToImport.Relationships);
			foreach(var entity in entities)
			{
				ImportForfs(entity, _entityPerImportable.GetValue(entity));
			}
			// typed views first: a tvf call can return a typed view.
			ImportGroupableModelElements(dataToImport.TypedViews, (i, g, n) => _targetProject.CreateNewTypedViewDefinition(g, n), e => _targetProject.TypedViews.Add(e));
			ImportGroupableModelElements(dataToImport.SPCalls, (i, g, n) => _targetProject.CreateNewSPCallDefinition(g, n), e => _targetProject.SPCalls.Add(e));
			ImportGroupableModelElements(dataToImport.TvfCalls, (i, g, n) => _targetProject.CreateNewTvfCallDefinition(g, n, GetImportedElement(i.ReturnElement)), 
										 e => _targetProject.TvfCalls.Add(e));
			ImportTypedLists(dataToImport.TypedLists);
			ImportDerivedModels(dataToImport.DerivedModels, dataToImport.RootDocuments);
			ImportRelationalModelData(dataToImport.DBData);
			ImportMappings(dataToImport.MappingData);
			return _log;
		}


		/// <summary>
		/// Imports the type shortcuts which aren't yet in the project.
		/// </summary>
		private void ImportTypeShortcuts(IEnumerable<ImportableTypeShortcut> typeShortcuts)
		{
			foreach(var shortcut in typeShortcuts.Where(ts => ts != null && !string.IsNullOrEmpty(ts.Shortcut) && !ts.IsSystemTypeShortcut))
			{
				if(_targetProject.TypeShortcuts.Any(ts => ts.Shortcut == shortcut.Shortcut))
				{
					continue;
				}
				_targetProject.AddNewCustomTypeShortcut(shortcut.ToTypeShortcut());
				AddLine(LogNodeType.Modification, "Type shortcut '{0}' added.", shortcut.Shortcut);
			}
		}


		/// <summary>
		/// Creates (or, with a partial paste, finds) the value type for the importable value type specified.
		/// </summary>
		private void CreateValueType(ImportableValueType toImport, bool fullPaste)
		{
			string groupName = toImport.Group ?? string.Empty;
			if(!fullPaste)
			{
				var existing = _targetProject.ValueTypes.FirstOrDefault(vt => string.Equals(vt.GroupName, groupName, StringComparison.OrdinalIgnoreCase) &&
																			  string.Equals(vt.Name, toImport.Name, StringComparison.OrdinalIgnoreCase));
				if(existing != null)
				{
					_valueTypePerImportable[toImport] = existing;
					RegisterValueTypeName(toImport, existing);
					AddLine(LogNodeType.Information, "Value type '{0}' already exists, matched with the existing value type.", toImport.FullName);
					return;
				}
			}
			string nameToUse = MakeUniqueElementName(groupName, toImport.Name);
			var created = _targetProject.AddNewValueType(groupName, nameToUse);
			if(created == null)
			{
				AddLine(LogNodeType.Warning, "Value type '{0}' wasn't added: a plug-in refused it.", toImport.FullName);
				return;
			}
			_valueTypePerImportable[toImport] = created;
			RegisterValueTypeName(toImport, created);
			AddLine(LogNodeType.Modification, "Value type '{0}' added as '{1}'.", toImport.FullName, created.FullName);
		}


		/// <summary>
		/// Creates (or, with a partial paste, finds) the entity for the importable entity specified.
		/// </summary>
		private void CreateEntity(ImportableEntity toImport, bool fullPaste)
		{
			string groupName = toImport.Group ?? string.Empty;
			if(!fullPaste)
			{
				var existing = _targetProject.EntityModel.Vertices.FirstOrDefault(e => string.Equals(e.GroupName, groupName, StringComparison.OrdinalIgnoreCase) &&
																					   string.Equals(e.Name, toImport.Name, StringComparison.OrdinalIgnoreCase));
				if(existing != null)
				{
					_entityPerImportable[toImport] = existing;
					AddLine(LogNodeType.Information, "Entity '{0}' already exists, matched with the existing entity.", toImport.FullName);
					return;
				}
			}
			string nameToUse = MakeUniqueElementName(groupName, toImport.Name);
			var created = _targetProject.AddNewEntity(groupName, nameToUse);
			if(created == null)
			{
				AddLine(LogNodeType.Warning, "Entity '{0}' wasn't added: a plug-in refused it.", toImport.FullName);
				return;
			}
			created.IsAbstract = toImport.IsAbstract;
			_entityPerImportable[toImport] = created;
			AddLine(LogNodeType.Modification, "Entity '{0}' added as '{1}'.", toImport.FullName, created.FullName);
		}


		/// <summary>
		/// Adds the fields of the importable element to the element specified. Fields with a name already in use in the element are matched
		/// with the existing field.
		/// </summary>
		private void PopulateFields(ImportableGroupableModelElement toImport, GroupableModelElement target)
		{
			if(target == null)
			{
				return;
			}
			foreach(var field in toImport.Fields.Where(f => f != null).OrderBy(f => f.FieldIndex < 0 ? int.MaxValue : f.FieldIndex))
			{
				var existing = target.Fields.FirstOrDefault(f => string.Equals(f.Name, field.Name, StringComparison.OrdinalIgnoreCase));
				if(existing != null)
				{
					_fieldPerImportable[field] = existing;
					continue;
				}
				IFieldType fieldType = ResolveFieldType(field.FieldType);
				if(fieldType == null)
				{
					AddLine(LogNodeType.Error, "Field '{0}.{1}' wasn't imported: its type '{2}' isn't known in the project.", target.FullName, field.Name, field.FieldType);
					continue;
				}
				string nameToUse = CoreUtils.MakeUniqueName(target.GetAllNamesInUseByOwnedElements(), field.Name, false);
				var newField = new FieldElement(target, nameToUse, field.MaxLength, field.Precision, field.Scale, field.Description ?? string.Empty, field.IsOptional,
												field.IsReadOnly, fieldType, field.IsPartOfIdentifyingFields && (target is EntityDefinition),
												field.Direction == 0 ? ParameterDirection.Input : field.Direction, target.FieldsTargetElementType);
				if(field.FieldIndex >= 0)
				{
					newField.FieldIndex = field.FieldIndex;
				}
				target.Fields.Add(newField);
				_fieldPerImportable[field] = newField;
			}
		}


		/// <summary>
		/// Imports the entity specific data: unique constraints and discriminator field/value.
		/// </summary>
		private void ImportEntitySpecifics(ImportableEntity toImport, EntityDefinition target)
		{
			if(target == null)
			{
				return;
			}
			ImportUniqueConstraints(toImport, target);
			if(toImport.DiscriminatorField != null)
			{
				var discriminatorField = _fieldPerImportable.GetValue(toImport.DiscriminatorField);
				if(discriminatorField != null && discriminatorField.ContainingElement == target)
				{
					target.SetDiscriminatorField(discriminatorField);
				}
			}
			if(toImport.DiscriminatorValue != null)
			{
				target.DiscriminatorValue = toImport.DiscriminatorValue;
			}
		}


		/// <summary>
		/// Imports the unique constraints of the importable element into the element specified.
		/// </summary>
		private void ImportUniqueConstraints(ImportableEntityBaseElement toImport, EntityBaseElement target)
		{
			if(target == null || toImport.UniqueConstraints == null)
			{
				return;
			}
			foreach(var uc in toImport.UniqueConstraints.Where(u => u != null && u.Count > 0))
			{
				var fields = uc.Select(f => _fieldPerImportable.GetValue(f)).ToList();
				if(fields.Any(f => f == null))
				{
					AddLine(LogNodeType.Warning, "Unique constraint '{0}' of '{1}' wasn't imported: not all its fields were imported.", uc.Name, target.FullName);
					continue;
				}
				if(target.UniqueConstraints.Any(u => string.Equals(u.Name, uc.Name, StringComparison.OrdinalIgnoreCase)))
				{
					continue;
				}
				var newUc = new UniqueConstraint(uc.Name ?? string.Empty);
				foreach(var field in fields)
				{
					newUc.Add(field);
				}
				target.UniqueConstraints.Add(newUc);
			}
		}


		/// <summary>
		/// Imports the inheritance edges: the subtype's supertype is set to the supertype using the hierarchy type of the supertype (or, for a root, 
		/// of the importable supertype).
		/// </summary>
		private void ImportInheritanceEdges(IEnumerable<ImportableInheritanceEdge> edges)
		{
			foreach(var edge in edges.Where(e => e != null && e.SubType != null && e.SuperType != null))
			{
				var subType = _entityPerImportable.GetValue(edge.SubType);
				var superType = _entityPerImportable.GetValue(edge.SuperType);
				if(subType == null || superType == null)
				{
					AddLine(LogNodeType.Warning, "Inheritance edge '{0}' -> '{1}' wasn't imported: not both entities were imported.", edge.SubType.FullName, edge.SuperType.FullName);
					continue;
				}
				if(subType.GetSuperType() == superType)
				{
					continue;
				}
				var hierarchyType = edge.SuperType.InheritanceType;
				if(hierarchyType == InheritanceHierarchyType.None)
				{
					hierarchyType = edge.SubType.InheritanceType == InheritanceHierarchyType.None ? InheritanceHierarchyType.TargetPerEntity : edge.SubType.InheritanceType;
				}
				_targetProject.SetSuperTypeForEntity(subType, superType, hierarchyType);
				AddLine(LogNodeType.Modification, "Entity '{0}' made a subtype of '{1}'.", subType.FullName, superType.FullName);
			}
		}


		/// <summary>
		/// Imports the relationships: first all normal relationships, then the indirect (m:n) ones, which refer to normal relationships.
		/// </summary>
		private void ImportRelationships(IEnumerable<ImportableRelationship> relationships)
		{
			var all = relationships.Where(r => r != null).ToList();
			// normal relationships directly in the list and the ones referred to by indirect relationships only.
			var normalRelationships = all.OfType<ImportableNormalRelationship>().ToList();
			foreach(var indirect in all.OfType<ImportableIndirectRelationship>())
			{
				foreach(var referred in new[] { indirect.FirstRelationship, indirect.SecondRelationship })
				{
					if(referred != null && !normalRelationships.Contains(referred))
					{
						normalRelationships.Add(referred);
					}
				}
			}
			foreach(var relationship in normalRelationships)
			{
				ImportNormalRelationship(relationship);
			}
			foreach(var relationship in all.OfType<ImportableIndirectRelationship>())
			{
				ImportIndirectRelationship(relationship);
			}
		}


		private void ImportNormalRelationship(ImportableNormalRelationship toImport)
		{
			if(toImport.StartEntity == null || toImport.EndEntity == null)
			{
				return;
			}
			var startEntity = _entityPerImportable.GetValue(toImport.StartEntity);
			var endEntity = _entityPerImportable.GetValue(toImport.EndEntity);
			if(startEntity == null || endEntity == null)
			{
				AddLine(LogNodeType.Warning, "Relationship '{0}' wasn't imported: not both entities were imported.", toImport.ToString());
				return;
			}
			var relationshipType = toImport.RelationshipType;
			bool startIsPkSide = toImport.StartEntityIsPkSide;
			if(relationshipType == EntityRelationshipType.OneToMany)
			{
				startIsPkSide = true;
			}
			else if(relationshipType == EntityRelationshipType.ManyToOne)
			{
				startIsPkSide = false;
			}
			// an existing relationship with the same navigators between the same entities is matched, not duplicated (partial paste).
			var existing = _targetProject.GetAllNormalRelationships().FirstOrDefault(r => r.StartVertex == startEntity && r.EndVertex == endEntity &&
																							  r.RelationshipType == relationshipType &&
																							  r.StartEntityNavigator == (toImport.StartNavigator ?? string.Empty) &&
																							  r.EndEntityNavigator == (toImport.EndNavigator ?? string.Empty));
			if(existing != null)
			{
				_relationshipPerImportable[toImport] = existing;
				return;
			}
			var newRelationship = new NormalRelationshipEdge(startEntity, endEntity, relationshipType, toImport.StartNavigator ?? string.Empty,
															 toImport.EndNavigator ?? string.Empty, startIsPkSide, toImport.StartEntityIsOptional,
															 toImport.EndEntityIsOptional, toImport.ModelOnly, toImport.UpdateRuleAction, toImport.DeleteRuleAction);
			// pk field -> fk field pairs: the fk fields are the imported fields, so no new fk fields are created for them when the relationship
			// is added. PK fields without an imported fk field get a new fk field.
			var pkFkPairs = new List<Pair<string, FieldElement>>();
			foreach(var pair in toImport.FieldRelationships.Where(p => p != null && p.Value1 != null && p.Value2 != null))
			{
				var pkField = _fieldPerImportable.GetValue(pair.Value1);
				var fkField = _fieldPerImportable.GetValue(pair.Value2);
				if(pkField != null && fkField != null)
				{
					pkFkPairs.Add(new Pair<string, FieldElement>(pkField.Name, fkField));
				}
			}
			newRelationship.UpdateFieldRelationships(pkFkPairs);
			_targetProject.AddRelationship(newRelationship);
			_relationshipPerImportable[toImport] = newRelationship;
			AddLine(LogNodeType.Modification, "Relationship '{0}' added.", newRelationship.ToString());
		}


		private void ImportIndirectRelationship(ImportableIndirectRelationship toImport)
		{
			if(toImport.StartEntity == null || toImport.EndEntity == null || toImport.FirstRelationship == null || toImport.SecondRelationship == null)
			{
				return;
			}
			var startEntity = _entityPerImportable.GetValue(toImport.StartEntity);
			var endEntity = _entityPerImportable.GetValue(toImport.EndEntity);
			var first = _relationshipPerImportable.GetValue(toImport.FirstRelationship);
			var second = _relationshipPerImportable.GetValue(toImport.SecondRelationship);
			if(startEntity == null || endEntity == null || first == null || second == null)
			{
				AddLine(LogNodeType.Warning, "Relationship '{0}' wasn't imported: not all its entities and relationships were imported.", toImport.ToString());
				return;
			}
			if(_targetProject.GetAllIndirectRelationships().Any(r => r.StartVertex == startEntity && r.EndVertex == endEntity &&
																	  r.StartEntityNavigator == (toImport.StartNavigator ?? string.Empty) &&
																	  r.EndEntityNavigator == (toImport.EndNavigator ?? string.Empty)))
			{
				return;
			}
			var newRelationship = new IndirectRelationshipEdge(startEntity, endEntity, new NormalRelationshipPair(first, second), toImport.StartNavigator ?? string.Empty,
															   toImport.EndNavigator ?? string.Empty);
			_targetProject.AddRelationship(newRelationship);
			AddLine(LogNodeType.Modification, "Relationship '{0}' added.", newRelationship.ToString());
		}


		/// <summary>
		/// Imports the fields mapped onto related fields of the entity specified.
		/// </summary>
		private void ImportForfs(ImportableEntity toImport, EntityDefinition target)
		{
			if(target == null || toImport.Forfs.Count <= 0)
			{
				return;
			}
			var relatedFields = _targetProject.GetAllRelatedFieldElementsForEntity(target).ToList();
			foreach(var forf in toImport.Forfs.Where(f => f != null && f.RelatedField != null && f.UsedRelationship != null))
			{
				var relationship = _relationshipPerImportable.GetValue(forf.UsedRelationship);
				var relatedField = _fieldPerImportable.GetValue(forf.RelatedField);
				var relatedFieldElement = relatedFields.FirstOrDefault(rf => rf.RelationshipUsed == relationship && rf.Field == relatedField && rf.ViaStartNavigator == forf.ViaStartNavigator);
				if(relatedFieldElement == null)
				{
					AddLine(LogNodeType.Warning, "Field mapped onto related field '{0}.{1}' wasn't imported: the related field isn't reachable.", target.FullName, forf.Name);
					continue;
				}
				string nameToUse = CoreUtils.MakeUniqueName(target.GetAllNamesInUseByOwnedElements(), forf.Name, false);
				target.FieldsMappedOntoRelatedFields.Add(new FieldMappedOntoRelatedField(target, nameToUse, relatedFieldElement, forf.IsReadOnly));
			}
		}


		/// <summary>
		/// Resolves the field type specified: a type shortcut, or a value type ('Group:Name' or the name of an imported value type).
		/// </summary>
		private IFieldType ResolveFieldType(string fieldTypeAsString)
		{
			if(string.IsNullOrEmpty(fieldTypeAsString))
			{
				return null;
			}
			string typeToUse = _valueTypeNameTranslations.GetValue(fieldTypeAsString) ?? fieldTypeAsString;
			var toReturn = _targetProject.GetFieldTypeInstance(typeToUse);
			if(toReturn == null && !typeToUse.Contains(":"))
			{
				// a value type in the default group
				toReturn = _targetProject.GetFieldTypeInstance(":" + typeToUse);
			}
			return toReturn;
		}


		/// <summary>
		/// Registers the names under which importable fields can refer to the value type specified.
		/// </summary>
		private void RegisterValueTypeName(ImportableValueType toImport, ValueTypeDefinition created)
		{
			string newName = string.Format("{0}:{1}", created.GroupName, created.Name);
			_valueTypeNameTranslations[toImport.FullName] = newName;
			if(string.IsNullOrEmpty(toImport.Group) && !string.IsNullOrEmpty(toImport.Name))
			{
				_valueTypeNameTranslations[toImport.Name] = newName;
			}
		}


		/// <summary>
		/// Makes a name for a new groupable model element which isn't in use yet in the project.
		/// </summary>
		private string MakeUniqueElementName(string groupName, string name)
		{
			string nameToUse = string.IsNullOrEmpty(name) ? "ImportedElement" : name;
			bool groupsAreSeparateProjects = _targetProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects;
			Func<string, string> toKey = n => (groupsAreSeparateProjects && !string.IsNullOrEmpty(groupName) ? string.Format("{0}.{1}", groupName, n) : n).ToLowerInvariant();
			string candidate = nameToUse;
			int counter = 1;
			while(_namesInUse.Contains(toKey(candidate)))
			{
				candidate = nameToUse + counter;
				counter++;
			}
			_namesInUse.Add(toKey(candidate));
			return candidate;
		}


		private void AddLine(LogNodeType nodeType, string format, params object[] args)
		{
			_log.AddChildNodes(new[] { new LogNode(string.Format(format, args), nodeType) });
		}
	}
}
