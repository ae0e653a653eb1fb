/*
 * Carries out GUI-triggered changes to the current project: adding and removing entities in a
 * model view, creating relationships, value types and typed lists, moving a typed list field,
 * renaming project elements, and reverse engineering fields, entities, typed views, stored
 * procedure calls and table valued function calls from relational targets. Most actions read the
 * current project and preferences from GuiStateSingleton, show a modal dialog owned by
 * _mainWindow, and return early on Cancel or an empty selection. Many of the resulting changes go
 * through the command infrastructure, via Command.DoNow, an undoable period on
 * CommandQueueManagerSingleton, EnqueueAndRunCommand or
 * WrapAndExecuteCommandForSlowProjectManipulation, so a batch of edits is recorded under one
 * described command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Forms;
using EntitySelector = SD.GalbeRa.Gui.Forms.EntitySelector;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Controller class which is responsible for state/actions ran from the gui.
	/// </summary>
	internal partial class GuiController
	{
		#region Public Methods used for interaction from GUI classes

		/// <summary>
		/// Performs the add entities to model view action.
		/// </summary>
		/// <param name="modelView">The model view.</param>
		/// <param name="initialEntitiesToChooseFrom">If not null, this dictionary is used to offer up to choose from in the selection dialog. Doesn't have to
		/// be complete. An optional hint description per entity.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Method '{0}' passes a literal string as parameter '{1}' of a call to '{2}'. Retrieve the following string(s) from a resource table instead: \"Adding entities to model view '{0}'\".", MessageId = "SD.Tools.Algorithmia.Commands.Command`1.DoNow(System.Action,System.Action,System.String)")]
		/// <remarks>String is a format string</remarks>
		internal void PerformAddEntitiesToModelViewAction(ModelView modelView, Dictionary<EntityDefinition, string> initialEntitiesToChooseFrom)
		{
			// Without an open project there is nothing to add to, and the project is needed below
			// to list all entities when no candidates are passed in.
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			// Candidates offered in the selector, mapped from entity to an optional hint text
			// shown with it.
			Dictionary<EntityDefinition, string> entitiesToChooseFrom = new Dictionary<EntityDefinition, string>();
			// A null or empty hint dictionary means every project entity not already a vertex of
			// the view is offered with an empty hint. Otherwise only the passed entities that are
			// not yet in the view are offered, with their hints. For example, with project
			// entities A, B and C and A already in the view, the first path offers B and C.
			if(initialEntitiesToChooseFrom == null || initialEntitiesToChooseFrom.Count <= 0)
			{
				// Except yields distinct elements, so Add below never gets the same key twice.
				foreach(EntityDefinition entityDefinition in currentProject.GetAllEntities().Except(modelView.Vertices))
				{
					entitiesToChooseFrom.Add(entityDefinition, string.Empty);
				}
			}
			else
			{
				// A set makes the membership test per candidate cheap instead of scanning the
				// vertex list each time.
				HashSet<EntityDefinition> entitiesAlreadyInView = new HashSet<EntityDefinition>(modelView.Vertices);
				foreach(KeyValuePair<EntityDefinition, string> kvp in initialEntitiesToChooseFrom)
				{
					if(!entitiesAlreadyInView.Contains(kvp.Key))
					{
						// Keys come from a dictionary and are therefore unique, so this Add cannot
						// hit a duplicate key.
						entitiesToChooseFrom.Add(kvp.Key, kvp.Value);
					}
				}
			}
			
			// early exit
			if(entitiesToChooseFrom.Count <= 0)
			{
				// Every candidate is already in the view, so no dialog is shown and nothing
				// changes.
				return;
			}
			// The using block disposes the modal selector once the choice has been read; its
			// caption names the target view.
			using(EntitySelector selector = new EntitySelector("Select the entities to add to the model view '{0}'".AsFormatted(modelView.Name)))
			{
				selector.BindData(entitiesToChooseFrom);
				// Only Cancel aborts; any other dialog result goes on to read the checked
				// entities.
				if(selector.ShowDialog(_mainWindow) == DialogResult.Cancel)
				{
					return;
				}
				// The checked entities are later passed to modelView.AddEntities inside
				// Command.DoNow, with a null second argument and a description naming the view.
				IList<EntityDefinition> entitiesToAdd = selector.CheckedEntities;
				// An OK with nothing checked ends here, so no empty command is recorded.
				if(entitiesToAdd.Count <= 0)
				{
					return;
				}
				// Do command now
				Command<ModelView>.DoNow(() => modelView.AddEntities(entitiesToAdd), null, "Adding entities to model view '{0}'".AsFormatted(modelView.Name));
			}
		}


		/// <summary>
		/// Performs the remove entities from model view action.
		/// </summary>
		/// <param name="source">The model view to remove the entities from</param>
		/// <param name="entities">The entities.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Method '{0}' passes a literal string as parameter '{1}' of a call to '{2}'. Retrieve the following string(s) from a resource table instead: \"Removing entities from model view '{0}'\".", MessageId = "SD.Tools.Algorithmia.Commands.Command`1.DoNow(System.Action,System.Action,System.String)")]
		/// <remarks>String is a format string</remarks>
		internal void PerformRemoveEntitiesFromModelViewAction(ModelView source, List<EntityDefinition> entities)
		{
			// No project or no source view means no change; otherwise source.RemoveEntities runs
			// inside Command.DoNow with a null second argument and a description naming the view.
			// The entities list is handed on as given.
			if(GuiStateSingleton.GetInstance().CurrentProject == null || source == null)
			{
				return;
			}
			// Do command now
			Command<ModelView>.DoNow((Action)(() => source.RemoveEntities(entities)), null, "Removing entities from model view '{0}'".AsFormatted(source.Name));
		}


		/// <summary>
		/// Performs the entry point for creating a new normal relationship.
		/// </summary>
		/// <param name="startEntity">The start entity, if any</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		internal void PerformCreateNewNormalRelationshipAction(EntityDefinition startEntity)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			// The editor is built with a null argument and its EditResult is read after the dialog
			// as the relationship to add.
			using(NormalRelationshipEditor editor = new NormalRelationshipEditor(null))
			{
				// Preselects the start entity in the editor; startEntity may be null, as the
				// parameter text says.
				editor.StartEntityToSelect = startEntity;
				if(editor.ShowDialog(this._mainWindow) == DialogResult.Cancel)
				{
					return;
				}
				// do a undoableperiod command so any field relation editing inside the relationship editor is part of the same, unified undo/redo queue
				// entry
				UndoablePeriodCommand undoablePeriodCommand = new UndoablePeriodCommand("Create new relationship");
				// The created edge is read before the period starts; the period itself is started
				// inside the using block, before the editor is disposed.
				NormalRelationshipEdge relationshipCreated = editor.EditResult;
				CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(undoablePeriodCommand, () => 
					{
						// Field relationships edited in the dialog are applied to the edge before
						// it is added to the project, and both steps share one undo entry.
						relationshipCreated.UpdateFieldRelationships(editor.FieldFieldPairsEdited);
						GuiStateSingleton.GetInstance().CurrentProject.AddRelationship(relationshipCreated);
					});
			}
		}


		/// <summary>
		/// Performs the entry point for creating a new many-to-many relationship.
		/// </summary>
		/// <param name="startEntity">The start entity if any</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		internal void PerformCreateNewManyToManyRelationshipAction(EntityDefinition startEntity)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			// Declared outside the using block so the editor can be disposed before the
			// relationship is added to the project.
			IndirectRelationshipEdge relationshipCreated;
			using(IndirectRelationshipEditor editor = new IndirectRelationshipEditor(null))
			{
				editor.StartEntityToSelect = startEntity;
				if(editor.ShowDialog(this._mainWindow) == DialogResult.Cancel)
				{
					return;
				}
				relationshipCreated = editor.EditResult;
			}
			// Added with a direct AddRelationship call once the dialog is closed and disposed.
			GuiStateSingleton.GetInstance().CurrentProject.AddRelationship(relationshipCreated);
		}


		/// <summary>
		/// Performs the entry point for creating a new valuetype
		/// </summary>
		/// <param name="preferredGroupName">The preferred group's name, to end up in, optional</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void PerformCreateNewValueTypeAction(string preferredGroupName)
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			// Asks for a group and name, starting from the preferred group; a null result ends the
			// action with no change.
			NewElementSpecifics elementSpecifics = this.GetNewGroupedElementName(preferredGroupName, "New ValueType Definition", false, null);
			if(elementSpecifics != null)
			{
				var valueType = GuiStateSingleton.GetInstance().CurrentProject.AddNewValueType(elementSpecifics.GroupName, elementSpecifics.Name);
				// The new value type is opened in its editor only when it was created and the user
				// preference asks for newly created elements to be opened.
				if(valueType != null && GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
				{
					this.OpenValueTypeInEditor(valueType as ValueTypeDefinition, SourceLocationEditorHintType.Unknown, null);
				}
			}
		}
		
		
		/// <summary>
		/// Performs the entry point for creating a new typed list
		/// </summary>
		/// <param name="preferredGroupName">The preferred group's name, to end up in, optional</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void PerformCreateNewTypedListAction(string preferredGroupName)
		{
			// Same flow as the value type action: ask for group and name, create the typed list,
			// then open it when the preference is set.
			NewElementSpecifics elementSpecifics = this.GetNewGroupedElementName(preferredGroupName, "New Typed List Definition", false, null);
			if(elementSpecifics == null)
			{
				return;
			}
			var typedList = GuiStateSingleton.GetInstance().CurrentProject.AddNewTypedList(elementSpecifics.GroupName, elementSpecifics.Name);
			if(typedList != null && GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
			{
				this.OpenTypedListInEditor(typedList as TypedListDefinition, SourceLocationEditorHintType.Unknown, null);
			}
		}


		/// <summary>
		/// Performs the entry point for creating a new typed list based how entities are descendents of the
		///	the passed in entities.
		/// </summary>
		/// <param name="preferredGroupName">Name of the preferred group.</param>
		/// <param name="initialEntities">Entities which are used to construct owned fields ad their names.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void PerformCreateNewTypedListBasedOnEntitiesAction(string preferredGroupName, List<EntityDefinition> initialEntities)
		{
			// The name is asked before the undoable period starts, so cancelling this prompt
			// records nothing.
			NewElementSpecifics newElementSpecifics = this.GetNewGroupedElementName(preferredGroupName, "New Typed List Definition", false, null);
			if(newElementSpecifics == null)
			{
				return;
			}
			UndoablePeriodCommand undoablePeriod = new UndoablePeriodCommand("Adding {0} entities to typedlist {1}".AsFormatted(initialEntities.Count, newElementSpecifics.Name));
			// Creating the typed list, adding the entities and opening the editor all run inside
			// one undoable period, so one undo removes the whole result.
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(undoablePeriod, ()=>
				{
					// The hard cast throws if the returned element is another type, while a null
					// result passes through and is checked next.
					var typedList = (TypedListDefinition)GuiStateSingleton.GetInstance().CurrentProject.AddNewTypedList(newElementSpecifics.GroupName, newElementSpecifics.Name);
					if(typedList != null)
					{
						// Distinct adds each entity once even when the list repeats it; for [A, A,
						// B] only A and B are added, each with an empty string second argument.
						foreach(EntityDefinition entityToAdd in initialEntities.Distinct())
						{
							typedList.AddEntity(entityToAdd, string.Empty);
						}
						if(GuiStateSingleton.GetInstance().Preferences.OpenNewlyCreatedProjectElementInEditor)
						{
							this.OpenTypedListInEditor(typedList, SourceLocationEditorHintType.Unknown, null);
						}
					}
				});
		}


		/// <summary>
		/// Performs the action to move a treenode up or down in its container. Does it in an undoable period if applicable.
		/// </summary>
		/// <param name="elementToMove">The element to move.</param>
		/// <param name="elementType">Type of the element.</param>
		/// <param name="parentOfElementToMove">The parent of element to move.</param>
		/// <param name="upWards">if set to <c>true</c> [up wards].</param>
		/// <param name="currentIndex">Index of the current.</param>
		internal void PerformMoveProjectElementUpDownInItsContainerAction(object elementToMove, ProjectExplorerNodeType elementType, object parentOfElementToMove, bool upWards, int currentIndex)
		{
			// Only typed list fields are moved; every other node type is ignored. The target index
			// is one lower when moving up and one higher when moving down, so a field at index 3
			// goes to 2 or 4; the indices are not checked here, and the parent is cast to
			// TypedListDefinition.
			if(elementType == ProjectExplorerNodeType.TypedListFieldDefinition)
			{
				((TypedListDefinition)parentOfElementToMove).MoveFieldInFieldList(currentIndex, upWards ? currentIndex - 1 : currentIndex + 1);
			}
		}


		/// <summary>
		/// Renames by mapping the node type to the element's current name and a setter closure,
		/// then handing both to PerformRenameOfElement. Container, root and other listed node
		/// types, plus any unlisted type, return without prompting.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		internal void PerformRenameProjectElementAction(object elementToRename, ProjectExplorerNodeType elementType)
		{
			// Read once and used only by the Project case.
			var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			
			string oldName;
			bool isGroup = false;
			// Each setter closure captures the cast element, so PerformRenameOfElement can apply
			// the new name without knowing the element's type.
			Action<string> newNameSetter;
			switch(elementType)
			{
				case ProjectExplorerNodeType.Project:
					{
						// The current name is read from Properties.ProjectName, while the setter
						// writes through currentProject.ProjectName.
						oldName = currentProject.Properties.ProjectName;
						newNameSetter = s => currentProject.ProjectName = s;
						break;
					}
				
				// These node types are grouped model elements and share the Name property of
				// GroupableModelElement.
				case ProjectExplorerNodeType.EntityDefinition:
				case ProjectExplorerNodeType.ValueTypeDefinition:
				case ProjectExplorerNodeType.Subtype:
				case ProjectExplorerNodeType.TypedViewDefinition:
				case ProjectExplorerNodeType.SPCallDefinition:
				case ProjectExplorerNodeType.TvfCallDefinition:
					{
						var modelElement = (GroupableModelElement)elementToRename;
						oldName = modelElement.Name;
						newNameSetter = s => modelElement.Name = s;
					}
					break;

				case ProjectExplorerNodeType.TypedListDefinition:
					{
						var tl = ((TypedListDefinition)elementToRename);
						oldName = tl.Name;
						newNameSetter = s => tl.Name = s;
					}
					break;

				case ProjectExplorerNodeType.DerivedModel:
					{
						var dm = ((DerivedModelDefinition)elementToRename);
						oldName = dm.Name;
						newNameSetter = s => dm.Name = s;
					}
					break;

				// The three document node kinds share DocumentDefinitionBase and are renamed
				// through its Name.
				case ProjectExplorerNodeType.RootDocument:
				case ProjectExplorerNodeType.EmbeddedDocument:
				case ProjectExplorerNodeType.EmbeddedDocumentSubtype:
					{
						var doc = ((ApplicationCore.DerivedModel.DocumentDefinitionBase)elementToRename);
						oldName = doc.Name;
						newNameSetter = s => doc.Name = s;
					}
					break;

				case ProjectExplorerNodeType.DocumentField:
					{
						var field = ((ApplicationCore.DerivedModel.DocumentFieldDefinition)elementToRename);
						oldName = field.Name;
						newNameSetter = s => field.Name = s;
					}
					break;
				
				// Field-like elements and parameters of these node types are renamed through the
				// IFieldElementCore interface.
				case ProjectExplorerNodeType.EntityFieldDefinition:
				case ProjectExplorerNodeType.ValueTypeFieldDefinition:
				case ProjectExplorerNodeType.TypedViewFieldDefinition:
				case ProjectExplorerNodeType.SPCallParameterDefinition:
				case ProjectExplorerNodeType.TvfCallParameterDefinition:
					{
						var fieldElement = (IFieldElementCore)elementToRename;
						oldName = fieldElement.Name;
						newNameSetter = s => fieldElement.Name = s;
					}
					break;

				// For a typed list field the editable name is its FieldAlias, not a Name property.
				case ProjectExplorerNodeType.TypedListFieldDefinition:
					{
						var field = ((TypedListFieldDefinition)elementToRename);
						oldName = field.FieldAlias;
						newNameSetter = s => field.FieldAlias = s;
					}
					break;
				
				case ProjectExplorerNodeType.Forf:
					{
						var forf = ((FieldMappedOntoRelatedField)elementToRename);
						oldName = forf.Name;
						newNameSetter = s => forf.Name = s;
					}
					break;
				
				case ProjectExplorerNodeType.ModelView:
					{
						var modelView = ((ModelView)elementToRename);
						oldName = modelView.Name;
						newNameSetter = s => modelView.Name = s;
					}
					break;
				
				// These node types cannot be renamed, so the method leaves without asking for a
				// name.
				case ProjectExplorerNodeType.EntityFieldsRoot:
				case ProjectExplorerNodeType.ValueTypeFieldsRoot:
				case ProjectExplorerNodeType.TypedListFieldsRoot:
				case ProjectExplorerNodeType.TypedViewsRoot:
				case ProjectExplorerNodeType.TypedViewFieldsRoot:
				case ProjectExplorerNodeType.SPCallsRoot:
				case ProjectExplorerNodeType.SPCallParametersRoot:
				case ProjectExplorerNodeType.Framework:
				case ProjectExplorerNodeType.ModelViewsRoot:
				case ProjectExplorerNodeType.FieldRelationship:
				case ProjectExplorerNodeType.TvfCallsRoot:
				case ProjectExplorerNodeType.TvfCallParametersRoot:
				case ProjectExplorerNodeType.TvfCallReturnElementRoot:
				case ProjectExplorerNodeType.TvfCallReturnElement:
				case ProjectExplorerNodeType.DerivedModelsRoot:
					return;

				// A group node carries only its name as a string; isGroup tells
				// PerformRenameOfElement this is a group, and the setter renames it through
				// PerformRenameGroup using the old and the new name.
				case ProjectExplorerNodeType.Group:
					isGroup = true;
					oldName = (string)elementToRename;
					newNameSetter = s => PerformRenameGroup((string)elementToRename, s);
					break;

				case ProjectExplorerNodeType.Navigator:
					// Value1 is the relationship and Value2 picks the side: true renames the start
					// entity navigator, false the end entity navigator.
					var navigatorData = (Pair<RelationshipEdge, bool>)elementToRename;
					if(navigatorData.Value2)
					{
						oldName = navigatorData.Value1.StartEntityNavigator;
						newNameSetter = s => navigatorData.Value1.StartEntityNavigator = s;
					}
					else
					{
						oldName = navigatorData.Value1.EndEntityNavigator;
						newNameSetter = s => navigatorData.Value1.EndEntityNavigator = s;
					}
					break;
				
				// Unlisted node types are left unchanged.
				default:
					return;
			}
			
			// Every case that reaches this line has assigned both oldName and newNameSetter, which
			// the switch needs for definite assignment.
			this.PerformRenameOfElement(isGroup, oldName, newNameSetter);
		}


		/// <summary>
		/// Performs the reverse engineer fields action.
		/// </summary>
		/// <param name="elementMapping">The element mapping.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Method '{0}' passes a literal string as parameter '{1}' of a call to '{2}'. Retrieve the following string(s) from a resource table instead: \"Reverse engineer '{0}' field(s) to element fields for the element '{1}'\".", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void PerformReverseEngineerFieldsAction(GroupableModelElementMapping elementMapping)
		{
			// A mapping without both a target and a mapped element gives nothing to reverse
			// engineer from.
			if(elementMapping == null || elementMapping.MappedTarget == null || elementMapping.MappedElement == null)
			{
				return;
			}
			// Mappings of stored procedure calls are excluded from this field reverse engineering.
			if(elementMapping.MappedElement is ApplicationCore.StoredProcedureCalls.SPCallDefinition)
			{
				return;
			}
			// Declared outside the using block so the selection is kept after the selector is
			// disposed.
			IList<IProjectElementFieldMapTargetElement> selectedFields = null;
			using(ReverseEngineerFieldsSelector fieldSelector = new ReverseEngineerFieldsSelector(elementMapping))
			{
				if(fieldSelector.ShowDialog(_mainWindow) == DialogResult.Cancel)
				{
					return;
				}
				selectedFields = fieldSelector.SelectedFields;
			}
			// Nothing selected means no command is created.
			if(selectedFields == null || selectedFields.Count <= 0)
			{
				return;
			}
			GroupableModelElement elementToPopulate = elementMapping.MappedElement;
			// Names already used by the element's owned elements are collected into a set and
			// passed to PopulateAndMap together with the selected fields.
			HashSet<string> givenNames = new HashSet<string>(elementToPopulate.GetAllNamesInUseByOwnedElements());
			// Type shortcuts of the project, grouped by type, are also passed to the population
			// step.
			var typeShortCutsPerType = GuiStateSingleton.GetInstance().CurrentProject.GetAllTypeShortcutsByType();
			// The description gives the number of selected fields and the element's full name,
			// e.g. 5 fields for the element it populates.
			UndoablePeriodCommand reverseEngineerFieldsCommand = new UndoablePeriodCommand("Reverse engineer '{0}' field(s) to element fields for the element '{1}'".AsFormatted(selectedFields.Count, elementToPopulate.FullName));
			// PopulateAndMap runs inside the undoable period through the slow-manipulation
			// wrapper, so all new fields form one undo entry.
			this.WrapAndExecuteCommandForSlowProjectManipulation(reverseEngineerFieldsCommand, () => elementToPopulate.PopulateAndMap(selectedFields, elementMapping, givenNames, typeShortCutsPerType, true));
		}
		
		
		/// <summary>
		/// Performs the construct target per entity hierarchies action
		/// </summary>
		internal void PerformConstructTargetPerEntityHierarchiesAction()
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			// The parameterless overload applies the action to every entity in the current
			// project.
			this.PerformConstructTargetPerEntityHierarchiesAction(currentProject.GetAllEntities());
		}
		
		
		/// <summary>
		/// Performs the construct target per entity hierarchies action
		/// </summary>
		/// <param name="entities">The entities.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void PerformConstructTargetPerEntityHierarchiesAction(IEnumerable<EntityDefinition> entities)
		{
			// An empty sequence creates no command; note that Any enumerates the sequence here,
			// and the command enumerates it again when it runs.
			if(!entities.Any())
			{
				return;
			}

			// The Before and After actions wrap both Do and Undo in Begin and
			// EndIntensiveBatchUIUpdate, so the UI is updated in one batch in both directions.
			var ctpeCommand = new Command<EntityDefinition>(()=> GuiStateSingleton.GetInstance().CurrentProject.ConstructTargetPerEntityHierarchiesForEntities(entities),
															null, "Construct Target-per-Entity hierarchies on one or more entities")
						{
							AfterDoAction = ()=> EndIntensiveBatchUIUpdate(),
							AfterUndoAction = ()=> EndIntensiveBatchUIUpdate(),
							BeforeDoAction = ()=> BeginIntensiveBatchUIUpdate(),
							BeforeUndoAction = ()=> BeginIntensiveBatchUIUpdate()
						};
			// The command is queued and run right away, which makes the hierarchy construction
			// undoable.
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(ctpeCommand);
		}
		
		
		/// <summary>
		/// Performs the reverse engineer entities from targets action.
		/// </summary>
		/// <param name="mappableTargets">The mappable targets to reverse engineer entities from.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		internal void PerformReverseEngineerEntitiesFromTargetsAction(IEnumerable<IProjectElementMapTargetElement> mappableTargets)
		{
			List<RawElementDefinition> rawEntitiesToReverseEngineer;
			try
			{
				// The wait cursor is shown while targets are collected, and finally restores the
				// default cursor even if collecting throws.
				_mainWindow.Cursor = Cursors.WaitCursor;
				rawEntitiesToReverseEngineer = this.ObtainListOfElementsToAddToProject(mappableTargets, ProjectElementType.Entity, "Reverse engineer relational model data elements to Entity Definitions", "New Entities", "Entity name");
			}
			finally
			{
				_mainWindow.Cursor = Cursors.Default;
			}
			// An empty result, such as nothing chosen, ends the action with no command.
			if(rawEntitiesToReverseEngineer.Count <= 0)
			{
				return;
			}
			UndoablePeriodCommand createNewEntities = new UndoablePeriodCommand("Reverse engineer entities from targets");
			// Creating the entities and setting the reverse-engineered feature hint state run
			// inside the same wrapped undoable period.
			this.WrapAndExecuteCommandForSlowProjectManipulation(createNewEntities, ()=>
				{
					GuiStateSingleton.GetInstance().CurrentProject.CreateNewEntityDefinitionsFromRawDefinitions(rawEntitiesToReverseEngineer);
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectElementsReverseEngineered, true);
				});
		}


		/// <summary>
		/// Performs the reverse engineer typed views from targets action.
		/// </summary>
		/// <param name="mappableTargets">The mappable targets to reverse engineer typed views from.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
		internal void PerformReverseEngineerTypedViewsFromTargetsAction(IEnumerable<IProjectElementMapTargetElement> mappableTargets)
		{
			// Same flow as the entity action, but without the wait cursor: collect raw typed view
			// definitions, stop on an empty list, then create them in one wrapped period.
			List<RawElementDefinition> rawTypedViewsToReverseEngineer = this.ObtainListOfElementsToAddToProject(mappableTargets, ProjectElementType.TypedView, "Reverse engineer relational model data elements to TypedView Definitions", "New TypedViews", "TypedView name");
			if(rawTypedViewsToReverseEngineer.Count <= 0)
			{
				return;
			}
			UndoablePeriodCommand createNewTypedViews = new UndoablePeriodCommand("Reverse engineer typed views from targets");
			this.WrapAndExecuteCommandForSlowProjectManipulation(createNewTypedViews, () =>
				{
					// The feature hint state is set after the typed views are created, in the same
					// period.
					GuiStateSingleton.GetInstance().CurrentProject.CreateNewTypedViewDefinitionsFromRawDefinitions(rawTypedViewsToReverseEngineer);
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectElementsReverseEngineered, true);
				});
		}


		/// <summary>
		/// Performs the reverse engineer SP calls from targets action.
		/// </summary>
		/// <param name="mappableTargets">The mappable targets to reverse engineer SP calls from.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
		internal void PerformReverseEngineerSPCallsFromTargetsAction(IEnumerable<IProjectElementMapTargetElement> mappableTargets)
		{
			// Same flow for stored procedure calls, collected under the element type SPCall.
			var rawSPCallsToReverseEngineer = this.ObtainListOfElementsToAddToProject(mappableTargets, ProjectElementType.SPCall, "Reverse engineer relational model data elements to Stored Procedure calls", "New Stored Procedure Calls", "Call name");
			if(rawSPCallsToReverseEngineer.Count <= 0)
			{
				return;
			}
			UndoablePeriodCommand createNewSPCalls = new UndoablePeriodCommand("Reverse engineer SP Calls from targets");
			this.WrapAndExecuteCommandForSlowProjectManipulation(createNewSPCalls, () =>
				{
					GuiStateSingleton.GetInstance().CurrentProject.CreateNewSPCallDefinitionsFromRawDefinitions(rawSPCallsToReverseEngineer);
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectElementsReverseEngineered, true);
				});
		}


		/// <summary>
		/// Performs the reverse engineer TVF calls from targets action.
		/// </summary>
		/// <param name="mappableTargets">The mappable targets to reverse engineer TVF calls from.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "SD.Tools.Algorithmia.Commands.UndoablePeriodCommand.#ctor(System.String)")]
		internal void PerformReverseEngineerTvfCallsFromTargetsAction(IEnumerable<IProjectElementMapTargetElement> mappableTargets)
		{
			// Same flow for table valued function calls, collected under the element type TvfCall.
			var rawTvfCallsToReverseEngineer = this.ObtainListOfElementsToAddToProject(mappableTargets, ProjectElementType.TvfCall, "Reverse engineer relational model data elements to Table Valued Function calls", "New Table Valued Function Calls", "Call name");
			if(rawTvfCallsToReverseEngineer.Count <= 0)
			{
				return;
			}
			UndoablePeriodCommand createNewTvfCalls = new UndoablePeriodCommand("Reverse engineer Tvf Calls from targets");
			this.WrapAndExecuteCommandForSlowProjectManipulation(createNewTvfCalls, () =>
				{
					// The new calls are created and the feature hint state is set within one
					// wrapped undoable period.
					GuiStateSingleton.GetInstance().CurrentProject.CreateNewTvfCallDefinitionsFromRawDefinitions(rawTvfCallsToReverseEngineer);
					FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectElementsReverseEngineered, true);
				});
		}
		#endregion
	}
}
