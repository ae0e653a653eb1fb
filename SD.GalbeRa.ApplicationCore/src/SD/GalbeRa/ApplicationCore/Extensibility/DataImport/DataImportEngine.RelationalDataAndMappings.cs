using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// The part of the DataImportEngine which imports the typed views, stored procedure calls, table valued function calls, typed lists, derived 
	/// models, the relational model data and the mappings of the model elements onto it.
	/// </summary>
	public partial class DataImportEngine
	{
		#region Class Member Declarations
		private readonly Dictionary<ImportableGroupableModelElement, GroupableModelElement> _elementPerImportable;
		private readonly Dictionary<ImportableDBTarget, IProjectElementMapTargetElement> _targetPerImportable;
		private readonly Dictionary<ImportableDBField, IProjectElementFieldMapTargetElement> _targetFieldPerImportable;
		private readonly Dictionary<string, IList<DBCatalog>> _catalogsPerDriverID;
		#endregion


		/// <summary>
		/// Imports the typed views, stored procedure calls or table valued function calls specified, with their fields. Mappings are imported with 
		/// the relational model data.
		/// </summary>
		private void ImportGroupableModelElements<TImportable, TElement>(IEnumerable<TImportable> toImport, Func<TImportable, string, string, TElement> createFunc, 
																		   Action<TElement> addToProjectAction)
			where TImportable : ImportableGroupableModelElement
			where TElement : GroupableModelElement
		{
			foreach(var importable in toImport.Where(e => e != null))
			{
				string groupName = importable.Group ?? string.Empty;
				var created = createFunc(importable, groupName, MakeUniqueElementName(groupName, importable.Name));
				if(created == null)
				{
					AddLine(LogNodeType.Warning, "'{0}' wasn't added: a plug-in refused it.", importable.FullName);
					continue;
				}
				addToProjectAction(created);
				_elementPerImportable[importable] = created;
				PopulateFields(importable, created);
				AddLine(LogNodeType.Modification, "'{0}' added as '{1}'.", importable.FullName, created.FullName);
			}
		}


		/// <summary>
		/// Imports the typed lists: the entity aliases (the typed list connects them through the relationships between their entities), the
		/// relationships specified with their join hints and the fields.
		/// </summary>
		private void ImportTypedLists(IEnumerable<ImportableTypedList> typedLists)
		{
			foreach(var importable in typedLists.Where(tl => tl != null))
			{
				string groupName = importable.Group ?? string.Empty;
				var created = _targetProject.AddNewTypedList(groupName, MakeUniqueElementName(groupName, importable.Name));
				if(created == null)
				{
					AddLine(LogNodeType.Warning, "Typed list '{0}' wasn't added: a plug-in refused it.", importable.FullName);
					continue;
				}
				var aliasPerImportable = new Dictionary<ImportableTypedListEntityAlias, EntityAlias>();
				foreach(var alias in importable.EntityAliases.Where(a => a != null))
				{
					var entity = _entityPerImportable.GetValue(alias.RepresentedEntity);
					if(entity == null)
					{
						AddLine(LogNodeType.Warning, "Entity alias '{0}' of typed list '{1}' wasn't imported: its entity wasn't imported.", alias.Alias, importable.FullName);
						continue;
					}
					var newAlias = new EntityAlias(entity, alias.Alias ?? string.Empty);
					created.AddEntityAlias(newAlias);
					aliasPerImportable[alias] = newAlias;
				}
				foreach(var relationship in importable.Relationships.Where(r => r != null))
				{
					var startAlias = aliasPerImportable.GetValue(relationship.StartEntityAlias);
					var endAlias = aliasPerImportable.GetValue(relationship.EndEntityAlias);
					var represented = _relationshipPerImportable.GetValue(relationship.RepresentedRelationship);
					if(startAlias == null || endAlias == null || represented == null)
					{
						continue;
					}
					var existing = created.Edges.FirstOrDefault(e => ((e.StartVertex == startAlias && e.EndVertex == endAlias) || (e.StartVertex == endAlias && e.EndVertex == startAlias)) &&
																	 e.RepresentedRelationship == represented);
					if(existing != null)
					{
						existing.HintForJoins = relationship.HintForJoins;
						continue;
					}
					created.SetAlternativeConnectionRelationshipForEntityAlias(endAlias, new TypedListRelationshipEdge(startAlias, endAlias, represented, relationship.HintForJoins,
																													   relationship.StartAliasIsRelationshipStartEntity));
				}
				foreach(var field in importable.Fields.Where(f => f != null && f.RepresentedField != null))
				{
					var sourceAlias = aliasPerImportable.GetValue(field.SourceEntityAlias);
					var wrapper = CreateMappableFieldWrapper(field.RepresentedField.Path.Any() ? field.RepresentedField.Path : new List<ImportableField> { field.RepresentedField.ReferredField });
					if(sourceAlias == null || wrapper == null)
					{
						AddLine(LogNodeType.Warning, "Field '{0}' of typed list '{1}' wasn't imported: its source field wasn't imported.", field.FieldAlias, importable.FullName);
						continue;
					}
					var newField = new TypedListFieldDefinition(wrapper, sourceAlias, field.FieldAlias ?? wrapper.ReferredField.Name)
									{
										AggregateFunctionToUse = field.AggregateFunctionToUse
									};
					if(!string.IsNullOrEmpty(field.Caption))
					{
						newField.Caption = field.Caption;
					}
					created.AddField(newField);
				}
				AddLine(LogNodeType.Modification, "Typed list '{0}' added as '{1}'.", importable.FullName, created.FullName);
			}
		}


		/// <summary>
		/// Imports the derived models with their settings and target framework, and the root documents specified into the derived model they're 
		/// destined for (the one of their containing model if no destination is given).
		/// </summary>
		private void ImportDerivedModels(IEnumerable<ImportableDerivedModel> derivedModels, IEnumerable<ImportableRootDocumentDefinition> rootDocuments)
		{
			var modelPerImportable = new Dictionary<ImportableDerivedModel, DerivedModelDefinition>();
			foreach(var importable in derivedModels.Where(dm => dm != null))
			{
				string nameToUse = CoreUtils.MakeUniqueName(_targetProject.DerivedModels.Select(dm => dm.Name), importable.Name ?? "ImportedModel", false);
				var created = _targetProject.DerivedModels.CreateNewDerivedModelDefinition(nameToUse);
				var framework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FirstOrDefault(f => f.Name == importable.TargetFrameworkName);
				if(framework != null)
				{
					created.SetTargetFramework(framework);
				}
				if(!string.IsNullOrEmpty(importable.SettingDataXml))
				{
					using(var reader = XmlReader.Create(new StringReader(importable.SettingDataXml)))
					{
						created.DeserializeSettingContentsFromImport(reader);
					}
				}
				modelPerImportable[importable] = created;
				AddLine(LogNodeType.Modification, "Derived model '{0}' added as '{1}'.", importable.Name, created.Name);
			}
			foreach(var importable in rootDocuments.Where(rd => rd != null))
			{
				var model = string.IsNullOrEmpty(importable.DestinationDerivedModelName)
								? modelPerImportable.GetValue(importable.ContainingModel)
								: _targetProject.DerivedModels.FirstOrDefault(dm => dm.Name == importable.DestinationDerivedModelName);
				var rootElement = CreateReferencedElement(importable.RootElement);
				if(model == null || rootElement == null)
				{
					AddLine(LogNodeType.Warning, "Document '{0}' wasn't imported: its derived model or its root element isn't in the project.", importable.Name);
					continue;
				}
				var created = new RootDocumentDefinition(importable.Name, rootElement);
				created.CreateValidators();
				model.Add(created);
				AddDocumentFields(importable, created, rootElement);
				AddLine(LogNodeType.Modification, "Document '{0}' added to derived model '{1}'.", created.Name, model.Name);
			}
		}


		/// <summary>
		/// Adds the fields of the importable document to the document specified: fields of the document's element and embedded documents.
		/// </summary>
		private void AddDocumentFields(ImportableDocumentDefinitionBase toImport, DocumentDefinitionBase target, ReferencedElement parentElement)
		{
			foreach(var field in toImport.Fields.Where(f => f != null && f.Source != null))
			{
				IDocumentFieldSource source = null;
				var entityFieldSource = field.Source as ImportableEntityFieldSource;
				var embeddedDocument = field.Source as ImportableEmbeddedDocumentDefinition;
				if(entityFieldSource != null)
				{
					var sourceField = _fieldPerImportable.GetValue(entityFieldSource.SourceField);
					var sourceElement = entityFieldSource.SourceElement == null ? parentElement : CreateReferencedElement(entityFieldSource.SourceElement);
					if(sourceField != null && sourceElement != null)
					{
						source = new EntityFieldSource(sourceElement, sourceField);
					}
				}
				else if(embeddedDocument != null)
				{
					source = CreateEmbeddedDocument(embeddedDocument);
				}
				if(source == null)
				{
					AddLine(LogNodeType.Warning, "Field '{0}' of document '{1}' wasn't imported: its source isn't in the project.", field.Name, target.Name);
					continue;
				}
				target.AddField(new DocumentFieldDefinition(source, field.Name));
			}
		}


		/// <summary>
		/// Creates the embedded document for the importable embedded document specified, with its fields and subtypes.
		/// </summary>
		private EmbeddedDocumentDefinition CreateEmbeddedDocument(ImportableEmbeddedDocumentDefinition toImport)
		{
			var rootElement = CreateReferencedElement(toImport.RootElement);
			if(rootElement == null)
			{
				return null;
			}
			var toReturn = new EmbeddedDocumentDefinition(toImport.Name, rootElement);
			toReturn.CreateValidators();
			AddDocumentFields(toImport, toReturn, rootElement);
			foreach(var subtype in toImport.SetOfSubtypes.Where(s => s != null).Select(s => CreateEmbeddedDocument(s)).Where(s => s != null))
			{
				toReturn.AddSubtype(subtype);
			}
			return toReturn;
		}


		/// <summary>
		/// Creates the referenced element (an entity reached over a path of navigators, or a value type reached over a path of fields) for the 
		/// importable referenced element specified. Returns null if not all its parts were imported.
		/// </summary>
		private ReferencedElement CreateReferencedElement(ImportableReferencedElement toImport)
		{
			if(toImport == null || toImport.ReferencedEntity == null)
			{
				return null;
			}
			var entity = _entityPerImportable.GetValue(toImport.ReferencedEntity.Entity);
			var navigators = toImport.ReferencedEntity.SourcePath.Select(n => GetNavigator(n)).ToList();
			if(entity == null || navigators.Any(n => n == null))
			{
				return null;
			}
			var referencedEntity = new ReferencedEntity(entity, navigators);
			if(toImport.ReferenceValueType == null)
			{
				return new ReferencedElement(referencedEntity);
			}
			var valueType = _valueTypePerImportable.GetValue(toImport.ReferenceValueType.ValueType);
			var fieldPath = toImport.ReferenceValueType.SourcePath.Select(f => (IFieldElementCore)_fieldPerImportable.GetValue(f)).ToList();
			if(valueType == null || fieldPath.Any(f => f == null))
			{
				return null;
			}
			return new ReferencedElement(referencedEntity, new ReferencedValueType(valueType, fieldPath));
		}


		/// <summary>
		/// Gets the navigator of the imported relationship which the importable navigator specified describes.
		/// </summary>
		private Navigator GetNavigator(ImportableNavigator toFind)
		{
			if(toFind == null || toFind.Relationship == null)
			{
				return null;
			}
			RelationshipEdge relationship = null;
			var normalRelationship = toFind.Relationship as ImportableNormalRelationship;
			if(normalRelationship != null)
			{
				relationship = _relationshipPerImportable.GetValue(normalRelationship);
			}
			else
			{
				var startEntity = _entityPerImportable.GetValue(toFind.Relationship.StartEntity);
				var endEntity = _entityPerImportable.GetValue(toFind.Relationship.EndEntity);
				relationship = _targetProject.GetAllIndirectRelationships().FirstOrDefault(r => r.StartVertex == startEntity && r.EndVertex == endEntity &&
																								r.StartEntityNavigator == (toFind.Relationship.StartNavigator ?? string.Empty));
			}
			if(relationship == null)
			{
				return null;
			}
			return toFind.IsStartNavigator ? relationship.GetStartNavigatorAsObject() : relationship.GetEndNavigatorAsObject();
		}


		/// <summary>
		/// Imports the relational model data: per database the catalogs, schemas, tables (with their fields, primary key and unique constraints), 
		/// views, stored procedures (with their parameters and resultsets), sequences and foreign key constraints. Elements already in the project's 
		/// relational model data are kept; fields missing in them are added. A project without relational model data for the database gets it.
		/// </summary>
		private void ImportRelationalModelData(IEnumerable<ImportableDBData> dbDataToImport)
		{
			foreach(var dbData in dbDataToImport.Where(d => d != null && !string.IsNullOrEmpty(d.DriverID)))
			{
				if(GetCatalogs(dbData.DriverID) == null)
				{
					continue;
				}
				foreach(var target in dbData.Tables.Cast<ImportableDBTarget>().Concat(dbData.Views).Concat(dbData.StoredProcedures))
				{
					GetOrCreateTarget(target, dbData.DriverID);
				}
				foreach(var sequence in dbData.Sequences)
				{
					GetOrCreateSequence(sequence, dbData.DriverID);
				}
				foreach(var fkConstraint in dbData.ForeignKeyConstraints.Where(fk => fk != null))
				{
					ImportForeignKeyConstraint(fkConstraint);
				}
				AddLine(LogNodeType.Modification, "Relational model data imported for database '{0}': {1} table(s), {2} view(s), {3} stored procedure(s).", 
						dbData.DriverID, dbData.Tables.Count, dbData.Views.Count, dbData.StoredProcedures.Count);
			}
		}


		/// <summary>
		/// Gets the catalogs of the relational model data of the project for the database of the driver specified. If the project has no relational 
		/// model data for the database, it's added. Returns null (and logs an error) if the driver isn't loaded.
		/// </summary>
		private IList<DBCatalog> GetCatalogs(string driverID)
		{
			IList<DBCatalog> toReturn;
			if(_catalogsPerDriverID.TryGetValue(driverID, out toReturn))
			{
				return toReturn;
			}
			if(_targetProject.MetaData.GetMetaDataForDriverID(driverID) == null)
			{
				var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
				if(driver == null)
				{
					AddLine(LogNodeType.Error, "Relational model data and mappings for database '{0}' weren't imported: no driver with that ID is loaded.", driverID);
					_catalogsPerDriverID[driverID] = null;
					return null;
				}
				_targetProject.AddMetaData(driver, new List<DBCatalog>());
			}
			toReturn = _targetProject.MetaData.GetMetaDataForDriverID(driverID).PopulatedCatalogs;
			_catalogsPerDriverID[driverID] = toReturn;
			return toReturn;
		}


		/// <summary>
		/// Gets the schema with the name specified in the catalog with the name specified, creating both if they're not there.
		/// </summary>
		private DBSchema GetOrCreateSchema(string driverID, string catalogName, string schemaName)
		{
			var catalogs = GetCatalogs(driverID);
			var catalog = catalogs.FirstOrDefault(c => string.Equals(c.CatalogName, catalogName ?? string.Empty, StringComparison.OrdinalIgnoreCase));
			if(catalog == null)
			{
				catalog = new DBCatalog(driverID, catalogName ?? string.Empty);
				catalogs.Add(catalog);
			}
			var schema = catalog.FindSchemaByName(schemaName ?? string.Empty, true);
			if(schema == null)
			{
				schema = new DBSchema(schemaName ?? string.Empty);
				catalog.Schemas.Add(schema);
			}
			return schema;
		}


		/// <summary>
		/// Gets (and creates if it's not there) the relational model element for the importable target specified: a table, view, stored procedure,
		/// table valued function or a resultset of a stored procedure.
		/// </summary>
		private IProjectElementMapTargetElement GetOrCreateTarget(ImportableDBTarget toImport, string driverID)
		{
			if(toImport == null || GetCatalogs(driverID) == null)
			{
				return null;
			}
			IProjectElementMapTargetElement toReturn;
			if(_targetPerImportable.TryGetValue(toImport, out toReturn))
			{
				return toReturn;
			}
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(driverID, false);
			var resultset = toImport as ImportableDBResultset;
			if(resultset != null)
			{
				var storedProcedure = GetOrCreateTarget(resultset.ParentStoredProcedure, driverID) as DBStoredProcedure;
				toReturn = storedProcedure == null ? null : storedProcedure.Resultsets.FirstOrDefault(r => r.Name == resultset.Name);
				_targetPerImportable[toImport] = toReturn;
				return toReturn;
			}
			var schema = GetOrCreateSchema(driverID, toImport.Catalog, toImport.Schema);
			switch(toImport.ElementType)
			{
				case DBElementType.View:
					var view = schema.FindViewByName(toImport.Name, true);
					if(view == null)
					{
						view = new DBView(toImport.Name);
						schema.Views.Add(view);
					}
					foreach(var field in toImport.Fields.Where(f => f != null && view.FindFieldByName(f.FieldName, true) == null))
					{
						view.Fields.Add(new DBViewField(field.FieldName, CreateTypeDefinition(field, driver), field.IsNullable, field.OrdinalPosition));
					}
					toReturn = view;
					break;
				case DBElementType.StoredProcedure:
				case DBElementType.TableValuedFunction:
					toReturn = GetOrCreateStoredProcedure(toImport, schema, driver);
					break;
				default:
					toReturn = GetOrCreateTable((ImportableDBTable)toImport, schema, driver, driverID);
					break;
			}
			_targetPerImportable[toImport] = toReturn;
			foreach(var field in toImport.Fields.Where(f => f != null))
			{
				_targetFieldPerImportable[field] = toReturn.FindFieldByName(field.FieldName, true);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets (and creates if it's not there) the table for the importable table specified, with the fields, primary key and unique constraints 
		/// it doesn't have yet.
		/// </summary>
		private DBTable GetOrCreateTable(ImportableDBTable toImport, DBSchema schema, DBDriverBase driver, string driverID)
		{
			var table = schema.FindTableByName(toImport.Name, true);
			if(table == null)
			{
				table = new DBTable(toImport.Name);
				schema.Tables.Add(table);
			}
			int ordinal = table.Fields.Count;
			foreach(var field in toImport.Fields.Where(f => f != null && table.FindFieldByName(f.FieldName, true) == null).OrderBy(f => f.OrdinalPosition))
			{
				ordinal++;
				var newField = new DBTableField(field.FieldName, CreateTypeDefinition(field, driver));
				newField.SetInitialValues(field.IsNullable, field.IsIdentity, field.IsComputed, field.OrdinalPosition > 0 ? field.OrdinalPosition : ordinal);
				newField.DefaultValue = field.DefaultValue;
				newField.DefaultSequence = GetOrCreateSequence(field.DefaultSequence, driverID);
				table.Fields.Add(newField);
			}
			var pkFields = toImport.Fields.Where(f => f != null && f.IsPrimaryKey).Select(f => (DBTableField)table.FindFieldByName(f.FieldName, true)).ToList();
			if(pkFields.Any() && !table.PrimaryKeyFields.Any())
			{
				table.SetPkFields(pkFields);
			}
			foreach(var uniqueConstraint in toImport.UniqueConstraints.Where(uc => uc != null && uc.Count > 0))
			{
				bool newUcCreated;
				var created = table.CreateNewUcConstraintIfNecessary(uniqueConstraint.Select(f => table.FindFieldByName(f.FieldName, true)).ToList(), 
																	 uniqueConstraint.Name ?? string.Empty, null, false, out newUcCreated);
				if(created != null && newUcCreated)
				{
					created.CreatedByDesigner = false;
				}
			}
			return table;
		}


		/// <summary>
		/// Gets (and creates if it's not there) the stored procedure or table valued function for the importable target specified, with its 
		/// parameters and resultsets.
		/// </summary>
		private DBStoredProcedure GetOrCreateStoredProcedure(ImportableDBTarget toImport, DBSchema schema, DBDriverBase driver)
		{
			bool isTvf = toImport.ElementType == DBElementType.TableValuedFunction;
			DBStoredProcedure toReturn = isTvf ? schema.FindTableValuedFunctionByName(toImport.Name, true) : schema.FindStoredProcedureByName(toImport.Name, true);
			if(toReturn != null)
			{
				return toReturn;
			}
			var resultsets = new List<ImportableDBResultset>();
			if(isTvf)
			{
				var tvf = new DBTableValuedFunction(toImport.Name);
				schema.TableValuedFunctions.Add(tvf);
				toReturn = tvf;
				var importableTvf = toImport as ImportableDBTableValuedFunction;
				if(importableTvf != null && importableTvf.Resultset != null)
				{
					tvf.Resultset = new DBStoredProcedureResultset(importableTvf.Resultset.Name);
					AddFields(importableTvf.Resultset, tvf.Resultset, driver);
					_targetPerImportable[importableTvf.Resultset] = tvf.Resultset;
				}
			}
			else
			{
				toReturn = new DBStoredProcedure(toImport.Name);
				schema.StoredProcedures.Add(toReturn);
				var storedProcedure = toImport as ImportableDBStoredProcedure;
				if(storedProcedure != null)
				{
					resultsets.AddRange(storedProcedure.Resultsets.Where(r => r != null));
					toReturn.NumberOfResultsets = Math.Max(storedProcedure.NumberOfResultsets, resultsets.Count);
				}
			}
			foreach(var parameter in toImport.Fields.Where(f => f != null && !f.IsResultsetParameter))
			{
				toReturn.AddParameter(new DBStoredProcedureParameter(parameter.FieldName, CreateTypeDefinition(parameter, driver), parameter.Direction, parameter.OrdinalPosition));
			}
			foreach(var resultset in resultsets)
			{
				var newResultset = new DBStoredProcedureResultset(resultset.Name);
				toReturn.Resultsets.Add(newResultset);
				AddFields(resultset, newResultset, driver);
				_targetPerImportable[resultset] = newResultset;
			}
			return toReturn;
		}


		/// <summary>
		/// Adds the fields of the importable resultset to the resultset specified.
		/// </summary>
		private void AddFields(ImportableDBTarget toImport, DBStoredProcedureResultset target, DBDriverBase driver)
		{
			foreach(var field in toImport.Fields.Where(f => f != null))
			{
				target.Fields.Add(new DBViewField(field.FieldName, CreateTypeDefinition(field, driver), field.IsNullable, field.OrdinalPosition));
				_targetFieldPerImportable[field] = target.FindFieldByName(field.FieldName, true);
			}
		}


		/// <summary>
		/// Creates the db type definition of the importable field specified.
		/// </summary>
		private static DBTypeDefinition CreateTypeDefinition(ImportableDBField field, DBDriverBase driver)
		{
			return new DBTypeDefinition()
					{
						DBType = field.DBType,
						DBTypeAsString = string.IsNullOrEmpty(field.DbTypeAsString) ? driver.ConvertDBTypeToString(field.DBType) : field.DbTypeAsString,
						DBTypeAsNETType = field.DbTypeAsNETType ?? driver.ConvertDBTypeToNETType(field.DBType, field.Precision, field.Scale),
						Length = field.Length,
						Precision = field.Precision,
						Scale = field.Scale,
						RequiresInsertValue = field.RequiresInsertValue,
						UserDefinedTypeCatalog = field.UserDefinedTypeCatalog ?? string.Empty,
						UserDefinedTypeOwner = field.UserDefinedTypeOwner ?? string.Empty,
						UserDefinedTypeName = field.UserDefinedTypeName ?? string.Empty,
						NetTypeSetByUserDefinedType = field.NetTypeSetByUserDefinedType
					};
		}


		/// <summary>
		/// Gets (and creates if it's not there) the sequence for the importable sequence specified: a system sequence of the database, or a 
		/// sequence in a schema.
		/// </summary>
		private DBSequence GetOrCreateSequence(ImportableDBSequence toImport, string driverID)
		{
			if(toImport == null || string.IsNullOrEmpty(toImport.Name) || GetCatalogs(driverID) == null)
			{
				return null;
			}
			if(toImport.IsSystemSequence)
			{
				return _targetProject.MetaData.GetMetaDataForDriverID(driverID).SystemSequences.FirstOrDefault(s => s.Name == toImport.Name);
			}
			var schema = GetOrCreateSchema(driverID, toImport.Catalog, toImport.Schema);
			var toReturn = schema.FindSequenceByName(toImport.Name, true);
			if(toReturn == null)
			{
				toReturn = new DBSequence(schema, toImport.Name);
				schema.Sequences.Add(toReturn);
			}
			return toReturn;
		}


		/// <summary>
		/// Imports the foreign key constraint specified onto the table it's applied to. Its field pairs are (primary key field, foreign key field).
		/// </summary>
		private void ImportForeignKeyConstraint(ImportableDBForeignKeyConstraint toImport)
		{
			var table = toImport.AppliedToTable == null ? null : _targetPerImportable.GetValue(toImport.AppliedToTable) as DBTable;
			var fieldPairs = toImport.FieldPairs.Where(p => p != null)
											 .Select(p => new Pair<IProjectElementFieldMapTargetElement, IProjectElementFieldMapTargetElement>(GetTargetField(p.Value2), GetTargetField(p.Value1)))
											 .ToList();
			bool newFkCreated = false;
			var created = (table == null || !fieldPairs.Any()) ? null : table.CreateNewFkConstraintIfNecessary(fieldPairs, toImport.Name ?? string.Empty, null, false, out newFkCreated);
			if(created == null)
			{
				AddLine(LogNodeType.Warning, "Foreign key constraint '{0}' wasn't imported: not all its fields were imported.", toImport.Name);
				return;
			}
			if(newFkCreated)
			{
				created.CreatedByDesigner = false;
			}
		}


		private IProjectElementFieldMapTargetElement GetTargetField(ImportableDBField field)
		{
			if(field == null)
			{
				return null;
			}
			var toReturn = _targetFieldPerImportable.GetValue(field);
			if(toReturn == null && field.Parent != null && !_targetPerImportable.ContainsKey(field.Parent))
			{
				// a field of a target which isn't in the relational model data to import, e.g. the primary key side of a constraint.
				foreach(var driverID in _catalogsPerDriverID.Where(p => p.Value != null).Select(p => p.Key).ToList())
				{
					GetOrCreateTarget(field.Parent, driverID);
				}
				toReturn = _targetFieldPerImportable.GetValue(field);
			}
			return toReturn;
		}


		/// <summary>
		/// Imports the mappings of the imported entities, typed views, stored procedure calls and table valued function calls onto the relational 
		/// model data of their database. Targets which aren't in the relational model data yet are added to it.
		/// </summary>
		private void ImportMappings(IEnumerable<ImportableMappingData> mappingDataToImport)
		{
			foreach(var mappingData in mappingDataToImport.Where(md => md != null && !string.IsNullOrEmpty(md.DriverID)))
			{
				if(GetCatalogs(mappingData.DriverID) == null)
				{
					continue;
				}
				int numberImported = mappingData.EntityMappings.Count(m => ImportMapping(m, mappingData.DriverID)) +
									 mappingData.TypedViewMappings.Count(m => ImportMapping(m, mappingData.DriverID)) +
									 mappingData.SPCallMappings.Count(m => ImportMapping(m, mappingData.DriverID)) +
									 mappingData.TvfCallMappings.Count(m => ImportMapping(m, mappingData.DriverID));
				AddLine(LogNodeType.Modification, "{0} mapping(s) imported for database '{1}'.", numberImported, mappingData.DriverID);
			}
		}


		/// <summary>
		/// Imports the mapping specified: the element is mapped onto the target, its fields onto the target's fields as specified.
		/// </summary>
		/// <returns>true if the mapping was imported</returns>
		private bool ImportMapping<TElement>(ImportableGroupableModelElementMapping<TElement> toImport, string driverID)
			where TElement : ImportableGroupableModelElement
		{
			if(toImport == null)
			{
				return false;
			}
			var element = GetImportedElement(toImport.MappedElement);
			var target = GetOrCreateTarget(toImport.MappedTarget, driverID);
			if(element == null || target == null)
			{
				AddLine(LogNodeType.Warning, "The mapping of '{0}' wasn't imported: the element or its target wasn't imported.", 
						toImport.MappedElement == null ? string.Empty : toImport.MappedElement.FullName);
				return false;
			}
			var mapping = _targetProject.MappingData.GetOrCreateGroupableModelElementMapping(element, driverID, toImport.IsAutoCreated);
			mapping.SetNewMappedTarget(target, true);
			foreach(var fieldMapping in toImport.FieldMappings.Where(fm => fm != null && fm.MappedField != null))
			{
				var targetField = GetTargetField(fieldMapping.MappedTarget);
				var path = fieldMapping.MappedField.Path.Any() ? fieldMapping.MappedField.Path : new List<ImportableField> { fieldMapping.MappedField.ReferredField };
				var fieldPath = path.Select(f => (IMappableField)_fieldPerImportable.GetValue(f)).ToList();
				if(targetField == null || fieldPath.Any(f => f == null))
				{
					continue;
				}
				// a path which starts inside a value type is the path of a field of the element with that value type as type.
				var existing = mapping.FieldMappings.FirstOrDefault(fm => fm.MappedFieldWrapper.Path.Skip(fm.MappedFieldWrapper.Path.Count - fieldPath.Count).SequenceEqual(fieldPath) &&
																		  (fm.MappedTarget == null || fieldPath[0].ContainingElement == element));
				var wrapper = existing == null ? CreateMappableFieldWrapper(path) : existing.MappedFieldWrapper;
				if(wrapper == null)
				{
					continue;
				}
				var typeConverter = string.IsNullOrEmpty(fieldMapping.TypeConverterToUse) ? null :
										(CoreStateSingleton.GetInstance().LoadedTypeConverterStore.FindWithTypeName(fieldMapping.TypeConverterToUse) ??
										 _targetProject.AdditionalTypeConverters.FindWithTypeName(fieldMapping.TypeConverterToUse));
				var newFieldMapping = existing ?? mapping.AddNewFieldMapping(wrapper, targetField, null, null);
				newFieldMapping.MappedTarget = targetField;
				newFieldMapping.SequenceToUse = GetOrCreateSequence(fieldMapping.SequenceToUse, driverID);
				newFieldMapping.TypeConverterToUse = typeConverter;
			}
			return true;
		}


		/// <summary>
		/// Creates the mappable field wrapper for the path of imported fields specified (a field of the element, followed by the fields inside its
		/// value type, if any).
		/// </summary>
		private MappableFieldWrapper CreateMappableFieldWrapper(List<ImportableField> path)
		{
			var fields = path.Select(f => (IMappableField)_fieldPerImportable.GetValue(f)).ToList();
			if(!fields.Any() || fields.Any(f => f == null))
			{
				return null;
			}
			var toReturn = new MappableFieldWrapper(fields[fields.Count - 1]);
			for(int i = fields.Count - 2; i >= 0; i--)
			{
				toReturn = new MappableFieldWrapper(fields[i], toReturn);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the project element created for the importable element specified: an entity, value type, typed view, stored procedure call or table 
		/// valued function call. Null if it wasn't imported.
		/// </summary>
		private GroupableModelElement GetImportedElement(ImportableGroupableModelElement importable)
		{
			if(importable == null)
			{
				return null;
			}
			return (GroupableModelElement)_entityPerImportable.GetValue(importable as ImportableEntity) ?? 
				   (GroupableModelElement)_valueTypePerImportable.GetValue(importable as ImportableValueType) ??
				   _elementPerImportable.GetValue(importable);
		}
	}
}
