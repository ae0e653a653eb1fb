using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Extensibility
{
	/// <summary>
	/// Base class for Framework validator objects. Contains several static utility methods to apply common error reporting systems for framework validator objects.
	/// </summary>
	public abstract class FrameworkValidatorBase
	{
		#region Public abstract methods

		/// <summary>
		/// Validates the project passed in, reports errors to the MessageManager.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <returns>
		/// true if validation passed for this target framework, false otherwise
		/// </returns>
		public abstract bool Validate(Project toValidate);

		#endregion

		#region Protected methods

		/// <summary>
		/// Reports the not utilized inheritance hierarchies.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <returns>true if a message is dispatched to the user, false otherwise.</returns>
		protected internal virtual bool ReportNotUtilizedInheritanceHierarchies(Project containingProject)
		{
			// Passing null is taken to mean "no filter", which may not hold. When there are no
			// pk-pk relationships the method dispatches nothing and still returns true.
			var pkPkRelationships = containingProject.EntityModel.GetAllOneToOnePkPkRelationships(null);
			if(pkPkRelationships.Count <= 0)
			{
				return true;
			}

			// information
			var message = new InformationMessage("Entity Model Data Analysis", true,
								"There are {0} pk-pk relationships in the model, which can be used for inheritance hierarchies of type 'Target-Per-Entity'. Expand this message for options.", 
								pkPkRelationships.Count);
			message.AddTag("EntityModelDataAnalysis");
			// This correction only raises a request for the inheritance-creation UI. It changes
			// nothing in the project itself.
			message.AddCorrection("Construct Target-Per-Entity hierarchies from pk-pk relationships", 1, () =>
			{
				MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new SourceLocationData(SourceLocationDataType.CreateInheritanceHierarchesRequest));
			}, CorrectionActionType.Execute);
			DispatchCorrectableMessage(message);
			// This message is informational only, so validation always passes here.
			return true;
		}


		/// <summary>
		/// Reports the entities without identifying fields as correctable message.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected bool ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(Project toValidate, bool error)
		{
			// creation and retrieval are the only allowed actioncombinations for entities without identifying fields.
			return ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(toValidate, error, 
				new HashSet<ActionCombinationType>() { ActionCombinationType.CreateRetrieve, ActionCombinationType.Retrieve });
		}


		/// <summary>
		/// Reports the non pure many to many relationships.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected bool ReportNonPureManyToManyRelationships(Project toValidate, bool error)
		{
			bool toReturn = true;
			// Only indirect (m:n) edges are checked, and only those whose intermediate entity
			// makes them non-pure.
			foreach(var nonPureMN in toValidate.EntityModel.GetEdgesSyncedAsList().OfType<IndirectRelationshipEdge>().Where(e => !e.IsPureManyToMany))
			{
				if(error)
				{
					toReturn = false;
				}
				// The intermediate entity is resolved once here and captured, so the first
				// correction opens this same entity.
				var intermediateEntityForClosure = nonPureMN.DetermineIntermediateEntity();
				var nonPureMNForClosure = nonPureMN;
				var message = CreateCorrectableMessage(error, "DZ0035", true,
														"The m:n relationship '{0}' is an objectified relationship as its intermediate entity '{1}' has non-PK fields. This relationship and its navigators aren't supported by the target framework and are ignored. Any code relying on them being here will therefore fail.",
														nonPureMN.FullDescription, intermediateEntityForClosure.FullName);

				message.AddCorrection(string.Format("Open entity '{0}' and remove all non-pk fields", intermediateEntityForClosure.FullName), 1,
						() =>
						{
							MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(intermediateEntityForClosure.CreateSourceLocationDataObject());
						}, CorrectionActionType.None);
				message.AddCorrection(string.Format("Remove relationship '{0}' from the project.", nonPureMNForClosure.FullDescription), 2, 
						() =>
						{
							// This removal runs when the user picks the correction, not during
							// validation. Returning true marks it as handled.
							toValidate.RemoveRelationship(nonPureMNForClosure);
							return true;
						}, CorrectionActionType.None);
				DispatchCorrectableMessage(message);
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the entities without identifying fields as correctable message. Overloaded version to be able to specify the allowed actioncombinations for entities without 
		/// identifying fields.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <param name="combinationsToAllow">The combinations to allow.</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportEntitiesWithoutIdentifyingFieldsAsCorrectableMessage(Project toValidate, bool error, HashSet<ActionCombinationType> combinationsToAllow)
		{
			bool toReturn = true;
			// do this per database in project
			var allDbs = toValidate.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			// An entity with no identifying fields is checked once per database with metadata. One
			// entity can therefore produce several messages, one for each offending database
			// mapping.
			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList().Where(e => !e.IdentifyingFields.Any()))
			{
				foreach(var dbDriverID in allDbs)
				{
					var mapping = toValidate.GetGroupableModelElementMapping(entity, dbDriverID, false);
					// Only table mappings are checked. Entities mapped to other target kinds pass,
					// whatever their action combination.
					if((mapping.MappedTarget.ElementType == ProjectElementMapTargetElementType.Table)
						&& !combinationsToAllow.Contains(mapping.ActionCombination))
					{
						// disallowed action combination on a table mapping
						if(error)
						{
							toReturn = false;
						}
						var dbDescription = this.GetDbDescriptionForDriverID(dbDriverID);
						var entityForClosure = entity;
						var actionCombForClosure = mapping.ActionCombination;
						var targetForClosure = mapping.MappedTarget;
						var message = this.CreateCorrectableMessage(error, "DZ0016", true,
																"The entity '{0}' has on its mapping for database '{1}' to target {2} '{3}' the actions '{4}' as allowed actions, " +
																"however these require that the entity has at least one identifying field defined though currently has no field(s) set as identifying field(s). " +
																"This isn't supported by the target framework.", entityForClosure.FullName, dbDescription, targetForClosure.ElementType.ToString().ToLowerInvariant(),
																targetForClosure.FullNameWithCatalog, actionCombForClosure.ToString());
						message.AddCorrection(string.Format("Open entity '{0}' and define at least one field as its identifying field", entityForClosure.FullName), 1, () =>
														{
															MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(entityForClosure.CreateSourceLocationDataObject());
														}, CorrectionActionType.None);
						// Correction 1 opens the editor, so the numbers for the
						// allowed-combination corrections start at 2 and go up by one per allowed
						// combination. With the default set of two, they are numbered 2 and 3.
						int chainer = 2;
						foreach(var allowedCombination in combinationsToAllow)
						{
							// This sets the hint on a newly created locator that is neither stored
							// nor passed on, so it has no effect on the corrections added below.
							entityForClosure.CreateSourceLocationDataObject().EditorHint = SourceLocationEditorHintType.Mappings;
							message.AddCorrection(string.Format("Set the allowed actions for '{0}' to '{1}'", entityForClosure.FullName, 
							                                    allowedCombination.ToString()), chainer++, () =>
															{
																// The closure captures the mapping object itself, so
																// choosing this correction changes the entity's
																// action combination on that database's mapping
																// directly. Each correction captures its own
																// allowedCombination, because foreach gives each
																// iteration a fresh variable.
																mapping.ActionCombination = allowedCombination;
																return true;
															}, CorrectionActionType.None);
						}
						this.DispatchCorrectableMessage(message);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the value type usage as a correctable message.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportValueTypeUsageAsCorrectableMessage(Project toValidate, bool error)
		{
			bool toReturn = true;
			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList())
			{
				// Fields with a null FieldType are skipped, so they never cause this message.
				foreach(var field in entity.Fields.ToListSafe().Where(f => (f.FieldType != null) && (f.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition)))
				{
					if(error)
					{
						toReturn = false;
					}
					var entityForClosure = entity;
					var message = CreateCorrectableMessage(error, "DZ0017", true, "The field '{0}' in entity '{1}' has as its field type a ValueTypeDefinition. This isn't supported by the target framework", 
															field.Name, entity.FullName);
					message.AddCorrection(string.Format("Open entity '{0}' and refactor field '{1}' to local fields", entity.FullName, field.Name), 1, 
											() =>
												{
													MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(entityForClosure.CreateSourceLocationDataObject());
												}, 
											CorrectionActionType.None);
					DispatchCorrectableMessage(message);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the non optional fields in split off entities as correctable message.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportNonOptionalFieldsInSplitOffEntitiesAsCorrectableMessage(Project toValidate, bool error)
		{
			bool toReturn = true;
			// do this per database in project
			var allDbs = toValidate.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			foreach(var dbDriverID in allDbs)
			{
				var splitOffEntities = toValidate.GetAllSplitOffEntities(dbDriverID);
				var dbDescription = this.GetDbDescriptionForDriverID(dbDriverID);
				foreach(var splitOffTableToSourceTable in splitOffEntities)
				{
					var sourceTableMapping = toValidate.GetGroupableModelElementMapping(splitOffTableToSourceTable.Key, dbDriverID);
					// The list is copied with ToList before iterating, so the loop reads a fixed
					// copy of the split-off list.
					foreach(var splitOffTable in splitOffTableToSourceTable.Value.ToList())
					{
						var splitOffTableMapping = toValidate.GetGroupableModelElementMapping(splitOffTable, dbDriverID);
						// find all mapped fields which are not mapped in the split-off table. Take those fields which aren't optional and are therefore non-optional. 
						// Mark them as problem.
						var nonMappedFieldTargets = splitOffTableMapping.GetAllMappedFieldTargets().Except(sourceTableMapping.GetAllMappedFieldTargets());
						foreach(var field in splitOffTableMapping.GetAllMappedFieldsForGivenTargets(nonMappedFieldTargets))
						{
							if(!field.IsOptional)
							{
								// The result becomes false here even when error is false, so a
								// warning from this check still fails validation.
								toReturn = false;
								var involvedEntity = splitOffTable;
								var sourceTable = splitOffTableToSourceTable.Key;
								var fieldPathForClosure = field.PathAsString;
								var message = this.CreateCorrectableMessage(error, "DZ0022", true,
									("For the database with driver '{0}', the field '{1}' in entity '{2}' isn't marked as optional, while its containing entity is a split-off entity of entity '{3}' " +
									"which doesn't have this field mapped. Split-off entities with non-optional non-identifying fields aren't supported by the target framework: all non-identifying fields in the split-off entity " +
									"have to be optional.").AsFormatted(dbDescription,
										fieldPathForClosure, involvedEntity.FullName, sourceTable.FullName));
								message.AddCorrection("Open entity '{0}' in its editor and manually mark the field as Optional or otherwise correct the error.".AsFormatted(involvedEntity.FullName),
									1, () =>
									{
										MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(involvedEntity.CreateSourceLocationDataObject());
									}, CorrectionActionType.None);
								DispatchCorrectableMessage(message);
							}
						}
					}
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Reports the discriminator fields in pk as correctable message.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportDiscriminatorFieldsInPkAsCorrectableMessage(Project toValidate, bool error)
		{
			bool toReturn = true;
			// Only TargetPerEntityHierarchy entities whose discriminator field is also an
			// identifying field are reported. The ToList fixes the set before any messages are
			// dispatched.
			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList().Where(e => (e.DiscriminatorField != null) && (e.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy) && e.DiscriminatorField.IsPartOfIdentifyingFields).ToList())
			{
				// Any match makes the result false, even as a warning. Only the message wording
				// depends on error.
				toReturn = false;
				var entityForClosure = entity;
				var sourceLocator = entityForClosure.CreateSourceLocationDataObject();
				sourceLocator.EditorHint = SourceLocationEditorHintType.InheritanceInfo;
				string errorOrWarningAddition = error ? "which isn't supported by the target framework" : "which isn't recommended";
				var message = CreateCorrectableMessage(error, "DZ0018", true, "The entity '{0}' has as discriminator field '{1}' however that field is also part of the identifying fields, {2}",
															entityForClosure.FullName, entityForClosure.DiscriminatorField.Name, errorOrWarningAddition);
				message.AddCorrection(string.Format("Open entity '{0}' and specify another field as discriminator field or alter the identifying fields", entityForClosure.FullName), 1, () =>
														{
															MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
														}, CorrectionActionType.None);
				DispatchCorrectableMessage(message);
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the multiple inheritance types per hierarchy as correctable messages.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportMultipleInheritanceTypesPerHierarchyAsCorrectableMessage(Project toValidate, bool error)
		{
			bool toReturn = true;
			var finder = new InheritanceHierarchiesFinder(toValidate.InheritanceHierarchies);
			finder.FindHierarchies();

			foreach(var root in finder.HierarchyRoots)
			{
				// A root without a hierarchy view is skipped. Within a view, every vertex whose
				// inheritance type differs from the root's is reported, one message per entity.
				var hierarchyView = finder.HierarchyPerEntity.GetValue(root);
				if(hierarchyView != null)
				{
					var hierarchyRootForClosure = root;
					foreach(var entity in hierarchyView.Vertices.Where(v => v.InheritanceType != hierarchyRootForClosure.InheritanceType))
					{
						if(error)
						{
							toReturn = false;
						}
						var entityForClosure = entity;
						var sourceLocator = entityForClosure.CreateSourceLocationDataObject();
						sourceLocator.EditorHint = SourceLocationEditorHintType.InheritanceInfo;
						// The fourth argument, the root's full name, has no placeholder in the
						// text, so it doesn't appear in the message.
						var message = CreateCorrectableMessage(error, "DZ0019", true, "The entity '{0}' has as inheritance hierarchy type '{1}', which differs from the inheritance hierarchy type '{2}' of the inheritance hierarchy root. This isn't supported by the target framework",
															entityForClosure.FullName, entityForClosure.InheritanceType.ToString(), hierarchyRootForClosure.InheritanceType.ToString(), hierarchyRootForClosure.FullName);
						message.AddCorrection(string.Format("Open entity '{0}' and give it the inheritance hierarchy type '{1}', the same as the root", entityForClosure.FullName, hierarchyRootForClosure.InheritanceType), 1, () =>
															{
																MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
															}, CorrectionActionType.None);
						DispatchCorrectableMessage(message);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the sub element name conflicts as correctable messages.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportSubElementNameConflictsAsCorrectableMessages(Project toValidate, bool error)
		{
			bool toReturn = true;
			// navigator vs entity names
			foreach(var edge in toValidate.EntityModel.GetEdgesSyncedAsList())
			{
				// end
				toReturn &= this.ReportNavigatorNameEqualToEntityAsCorrectableMessage(edge.EndEntityNavigator, edge.EndVertex, edge, error);
				// start
				toReturn &= this.ReportNavigatorNameEqualToEntityAsCorrectableMessage(edge.StartEntityNavigator, edge.StartVertex, edge, error);
			}

			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList())
			{
				// The field list is copied first, then every field is compared with its containing
				// entity's name.
				foreach(var field in entity.GetAllFieldsInElement(false, true).ToList())
				{
					toReturn &= this.ReportSubElementNameEqualToContainingElementNameAsCorrectableMessage(field.Name, entity, error);
				}
			}

			foreach(var vt in toValidate.ValueTypes.ToListSafe())
			{
				// Value-type fields are cast to IFieldElementCore so the field ordering can be
				// applied. Their names are then checked against the value type's name.
				foreach(var field in vt.Fields.ToListSafe().Cast<IFieldElementCore>().ApplyFieldOrdering())
				{
					toReturn &= this.ReportSubElementNameEqualToContainingElementNameAsCorrectableMessage(field.Name, vt, error);
				}
			}
			return toReturn;
		}



		/// <summary>
		/// Reports the TVF calls as correctable messages.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportTvfCallsAsCorrectableMessages(Project toValidate, bool error)
		{
			bool toReturn = true;
			// A target without support for these calls fails validation on the first one, even
			// when they are reported only as warnings. Each call gets its own removal correction.
			if(toValidate.TvfCalls.Count > 0)
			{
				toReturn = false;
				// The collection is copied with ToListSafe so that a removal correction run later
				// doesn't change the collection being iterated here.
				foreach(var tvfCall in toValidate.TvfCalls.ToListSafe())
				{
					// unsupported
					var tvfCallForClosure = tvfCall;
					var message = CreateCorrectableMessage(error, "DZ0020", true, "The target framework chosen doesn't support Table Valued Function calls. " +
														"The Table Valued Function '{0}' therefore has to be removed from the project.", tvfCall.FullName);
					message.AddCorrection(string.Format("Remove table valued function call '{0}' from the project", tvfCall.FullName), 1, () =>
													{
														toValidate.RemoveTvfCallDefinition(tvfCallForClosure);
														return true;
													}, CorrectionActionType.None);
					DispatchCorrectableMessage(message);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the SP calls as correctable messages.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportSPCallsAsCorrectableMessages(Project toValidate, bool error)
		{
			bool toReturn = true;
			if(toValidate.SPCalls.Count > 0)
			{
				toReturn = false;
				foreach(var spCall in toValidate.SPCalls.ToListSafe())
				{
					// unsupported
					var spCallForClosure = spCall;
					// This check uses the same warning ID as the non-pure m:n relationship check.
					var message = CreateCorrectableMessage(error, "DZ0035", true, "The target framework chosen doesn't support stored procedure calls. " +
														"The Stored Procedure Call '{0}' therefore has to be removed from the project.", spCall.FullName);
					message.AddCorrection(string.Format("Remove stored procedure call '{0}' from the project", spCall.FullName), 1, () =>
													{
														toValidate.RemoveSPCallDefinition(spCallForClosure);
														return true;
													}, CorrectionActionType.None);
					DispatchCorrectableMessage(message);
				}
			}
			return toReturn;
		}




		/// <summary>
		/// Reports the typed views as correctable messages.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportTypedViewsAsCorrectableMessages(Project toValidate, bool error)
		{
			bool toReturn = true;
			// Typed views follow the same pattern: any typed view fails validation, and each one
			// offers a removal correction.
			if(toValidate.TypedViews.Count > 0)
			{
				toReturn = false;
				foreach(var typedView in toValidate.TypedViews.ToListSafe())
				{
					// unsupported
					var typedViewForClosure = typedView;
					var message = CreateCorrectableMessage(error, "DZ0037", true, "The target framework chosen doesn't support typed views. " +
														"The Typed View '{0}' therefore has to be removed from the project.", typedView.FullName);
					message.AddCorrection(string.Format("Remove typed view '{0}' from the project", typedView.FullName), 1, () =>
													{
														toValidate.RemoveTypedViewDefinition(typedViewForClosure);
														return true;
													}, CorrectionActionType.None);
					DispatchCorrectableMessage(message);
				}
			}
			return toReturn;
		}




		/// <summary>
		/// Reports the non-system sequence usage as correctable message. The problem description with the details is reported in the correctable message,
		/// but the message as a whole should provide a summary and should not be correctable, as it aggregates several problems.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>true if the validation passed, false otherwise</returns>
		protected virtual bool ReportNonSystemSequenceUsageAsCorrectableMessage(Project toValidate, string driverID)
		{
			bool toReturn = true;
			var dbDescription = this.GetDbDescriptionForDriverID(driverID);
			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList())
			{
				foreach(var mapping in toValidate.GetAllMappingsForGroupableModelElement(entity, false).Where(gm => gm.DriverID == driverID))
				{
					// Only field mappings whose sequence has a containing schema are reported.
					// Sequences without a schema pass.
					foreach(var fieldMapping in mapping.FieldMappings.ToListSafe().Where(x => (x.SequenceToUse != null) && (x.SequenceToUse.ContainingSchema != null)))
					{
						toReturn = false;
						var entityForClosure = entity;
						var sourceLocator = entityForClosure.CreateSourceLocationDataObject();
						sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
						// The message is always an error, so the empty warning ID is never used.
						var message = CreateCorrectableMessage(true, string.Empty, true, "The entity '{0}' has a non-system sequence defined on the mapping for field '{1}'. " +
																	"Non-system sequences are not supported by the chosen target framework for database '{2}'",
																	entityForClosure.FullName, fieldMapping.MappedFieldName, dbDescription);
						message.AddCorrection("Open the entity '{0}' in its editor and set the sequence to a system sequence, if possible.".AsFormatted(entityForClosure.FullName), 1, () =>
														{
															MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator);
														}, CorrectionActionType.None);
						DispatchCorrectableMessage(message);
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the binary PK fields as correctable message.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <returns>true if the validation passed, false otherwise</returns>
		protected virtual bool ReportBinaryPkFieldsAsCorrectableMessage(Project toValidate)
		{
			bool toReturn = true;
			// This needs FieldType to be non-null on every identifying field, since unlike the
			// value-type check there is no null test here. Only simple byte[] types match.
			foreach(var entity in toValidate.EntityModel.GetVerticesSyncedAsList().Where(e => e.IdentifyingFields.Any(f => (f.FieldType.KindOfType == FieldTypeKind.DotNetType) && (f.FieldType.RepresentedType == typeof(byte[])))))
			{
				toReturn = false;
				var entityForClosure = entity;
				var message = CreateCorrectableMessage(true, string.Empty, true, "The entity '{0}' has at least one field in the identifying field set which is of type byte[]. The chosen target framework doesn't support identifying fields of type byte[]",
															entityForClosure.FullName);
				message.AddCorrection("Open the entity '{0}' in its editor and make sure the identifying fields aren't of type byte[]".AsFormatted(entityForClosure.FullName), 1, () =>
										{
											MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(entityForClosure.CreateSourceLocationDataObject());
										}, CorrectionActionType.None);
				DispatchCorrectableMessage(message);
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the navigator name equal to entity as correctable message.
		/// </summary>
		/// <param name="navigator">The navigator.</param>
		/// <param name="entity">The entity.</param>
		/// <param name="relationship">The relationship.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportNavigatorNameEqualToEntityAsCorrectableMessage(string navigator, EntityDefinition entity, RelationshipEdge relationship, bool error)
		{
			bool toReturn = true;
			if(string.IsNullOrEmpty(navigator) || entity == null)
			{
				// issue with edge passes to us, not our business
				return true;
			}
			// Navigator and entity names are compared case-insensitively, so "Order" and "order"
			// count as a clash. This check always reports an error, whatever the caller's error
			// flag; it returns false on a match.
			if(navigator.ToLowerInvariant() == entity.Name.ToLowerInvariant())
			{
				toReturn = false;
				var message = CreateCorrectableMessage(true, string.Empty, true, "The entity '{0}' contains navigator '{1}' for relationship '{2}', however the navigator has the same name as the entity, something which isn't supported by the target framework.", entity.FullName, navigator, relationship.FullDescription );
				message.AddCorrection("Open the relationship '{0}' in its editor and change the navigator '{1}' into something else.".AsFormatted(relationship.FullDescription, navigator), 1, () =>
										     {
											     MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RelationshipSourceLocationData(relationship));
										     }, CorrectionActionType.None);
				DispatchCorrectableMessage(message);
			}
			return toReturn;
		}


		/// <summary>
		/// Reports the sub element name equal to containing element name as correctable message. Containing element is the typed catalog, typed schema, entity, relationship, vt or son.
		/// </summary>
		/// <param name="subElementName">Name of the sub element.</param>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <returns>true if validation passed, false otherwise</returns>
		protected virtual bool ReportSubElementNameEqualToContainingElementNameAsCorrectableMessage(string subElementName, GroupableModelElement containingElement, bool error)
		{
			bool toReturn = true;
			if(string.IsNullOrEmpty(subElementName) || containingElement == null)
			{
				// issue with parameters passes to us, not our business
				return true;
			}
			// This is a case-insensitive match on the names. On a match the result is false only
			// when reporting errors; a warning still returns true, so warnings alone never fail
			// validation.
			if(subElementName.ToLowerInvariant() == containingElement.Name.ToLowerInvariant())
			{
				// This differs from the other checks, which set false only inside an if(error)
				// block. The effect is the same: only an error makes the result false.
				toReturn = !error;
				var message = CreateCorrectableMessage(error, "DZ0021", true, "The {0} '{1}' contains field '{2}', however the field has the same name as the {0}, something which isn't supported by the target framework.",
										containingElement.GetElementNameForErrorReporting(), containingElement.FullName, subElementName);
				message.AddCorrection("Open the {0} '{1}' in its editor and change the name of field '{2}' into something else.".AsFormatted(containingElement.GetElementNameForErrorReporting(), containingElement.FullName, subElementName), 1, () =>
										     {
											     MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(containingElement.CreateSourceLocationDataObject());
										     }, CorrectionActionType.None);
				DispatchCorrectableMessage(message);
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the db description given the driver ID. Returns the driverID string itself if not found
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns>The configuration name of the driver, or the driver ID if not found</returns>
		protected string GetDbDescriptionForDriverID(string driverID)
		{
			return GetDbDescriptionForDriverID(driverID, NameTypeToReturn.ConfigName);
		}


		/// <summary>
		/// Gets the db description given the driver ID. Returns the driverID string itself if not found
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="nameToReturn">The name type to return.</param>
		/// <returns>The requested name of the driver, or the driver ID if not found</returns>
		protected string GetDbDescriptionForDriverID(string driverID, NameTypeToReturn nameToReturn)
		{
			var driverConfig = CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(driverID);
			// The driver ID is the fallback when the driver configuration isn't cached. Any
			// unlisted enum value falls back to the config name.
			string toReturn = driverID;
			if(driverConfig != null)
			{
				switch(nameToReturn)
				{
					case NameTypeToReturn.ConfigName:
						toReturn = driverConfig.Name;
						break;
					case NameTypeToReturn.DatabaseName:
						toReturn = driverConfig.DatabaseName;
						break;
					case NameTypeToReturn.DatabaseShortName:
						toReturn = driverConfig.DatabaseShortName;
						break;
					default:
						toReturn = driverConfig.Name;
						break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Creates and dispatches a new correctable message.
		/// </summary>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <param name="warningID">The warning ID.</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">The message text args.</param>
		protected void CreateAndDispatchCorrectableMessage(bool error, string warningID, string messageText, params string[] messageTextArgs)
		{
			// Corrections here are not choices, unlike the messages built by the Report methods.
			MessageManagerSingleton.GetInstance().DispatchMessage(CreateCorrectableMessage(error, warningID, false, messageText, messageTextArgs));
		}


		/// <summary>
		/// Creates a new correctable message.
		/// </summary>
		/// <param name="error">if set to <c>true</c> [error].</param>
		/// <param name="warningID">The warning ID.</param>
		/// <param name="correctionsAreChoices">if set to <c>true</c> [corrections are choices].</param>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">The message text args.</param>
		/// <returns>Created message</returns>
		protected CorrectableMessage CreateCorrectableMessage(bool error, string warningID, bool correctionsAreChoices, string messageText, params string[] messageTextArgs)
		{
			// An error message takes no warning ID, so warningID matters only for warnings.
			return error ? new ErrorMessage(MessageSourceConstants.ProjectValidation, correctionsAreChoices, messageText, messageTextArgs) : new WarningMessage(MessageSourceConstants.ProjectValidation, warningID, correctionsAreChoices, messageText, messageTextArgs);
		}


		/// <summary>
		/// Creates and dispatches a new normal message.
		/// </summary>
		/// <param name="messageText">The message text.</param>
		/// <param name="messageTextArgs">The message text args.</param>
		protected void CreateAndDispatchNormalMessage(string messageText, params string[] messageTextArgs)
		{
			MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectValidation, messageText, messageTextArgs);
		}

		/// <summary>
		/// Dispatches the correctable message passed in. Should be a normal message already equipped with the correct fields.
		/// </summary>
		/// <param name="toDispatch">The message to dispatch.</param>
		protected void DispatchCorrectableMessage(CorrectableMessage toDispatch)
		{
			// should have the fields correctly initialized, so just dispatch it.
			if(toDispatch == null)
			{
				return;
			}
			MessageManagerSingleton.GetInstance().DispatchMessage(toDispatch);
		}

		/// <summary>
		/// Determines what name in a db model definition has to be used, defining the type to return. 
		/// </summary>
		protected enum NameTypeToReturn
		{
			/// <summary>
			/// This is the default name used by the one-argument overload.
			/// </summary>
			ConfigName,
			DatabaseName,
			DatabaseShortName
		}

		#endregion
	}
}
