using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Controller which controls the gui and helps with gui interaction.
	/// </summary>
	internal partial class GuiController
	{
		#region Class Member Declarations
		private readonly MainWindow _mainWindow;
		private readonly GoLocationDispatcher _locationDispatcher;
		#endregion

		#region Class Constructor

		/// <summary>CTor</summary>
		/// <param name="mainWindow">MainWindow instance</param>
		internal GuiController(MainWindow mainWindow)
		{
			// because we need a holder for the mainwindow object, we need to hold MW instance in here for internal control stuff which is not passed on 
			// through open traces.
			ArgumentVerifier.CantBeNull(mainWindow, "mainWindow");
			this._mainWindow = mainWindow;
			this._locationDispatcher = new GoLocationDispatcher();

			// Inject a function into the plugin runner functionality to kick off PR2. Injecting avoids a reference from AppCore to the Gui assembly
			DesignerEventController.RunPluginFunc = PerformRunPluginAction;
		}
		#endregion

		#region Class Public Static Actions: Actions executed per BRINENOR.Tools.Algorithmia.Commands.Command<T> implementations. To centralize the code.
		/// <summary>
		/// Switches all singleton stated to the context given. This will activate context specific parts. 
		/// </summary>
		/// <param name="contextId">Id to activate</param>
		/// <remarks>Should only be called up to the moment an operation has to be performed for the context. As most singletons will construct
		/// singletons per context, this method is recursive and can be called often. Therefore we've chosen to call it when an operation has
		/// to be performed and the state has to be in the right context.</remarks>
		internal static void SwitchSingletonStatesToContext(Guid contextId)
		{
			// Every per-context singleton, including the command queue stack, must be switched
			// together. If one is missed, operations such as undo or messages would act on another
			// context's state.
			CoreStateSingleton.SetCurrentState(contextId);
			GuiStateSingleton.SetCurrentState(contextId);
			DesignerEventController.SetCurrentState(contextId);
			MessageManagerSingleton.SetCurrentState(contextId);
			FeatureHintManagerSingleton.SetCurrentState(contextId);
			// The command queue manager we can call explicitly instead of through this.
			CommandQueueManagerSingleton.GetInstance().ActivateCommandQueueStack(contextId);
			ApplicationIdleDispatcherSingleton.SetCurrentState(contextId);
			ParallelWorkBrokerSingleton.SetCurrentState(contextId);
		}
		#endregion

		#region Class API: MW wrapper methods

		/// <summary>
		/// Performs the reverse engineering of elements from existing targets in a database. The type defines what schema element type is targeted
		/// to get entities from, the source type defines what source element user selected, e.g. if type is Entity and source is table, tables have
		/// to be read. 
		/// </summary>
		/// <param name="targetElementType">target type</param>
		/// <param name="sourceElementType">Type selected /derived element as source</param>
		/// <param name="driverID">The id of the driver of the database.</param>
		internal void PerformReverseEngineeringRequest(ReverseEngineerTargetType targetElementType, ProjectElementMapTargetElementType sourceElementType,
													   string driverID)
		{
			// Target types not listed here are ignored silently. SP calls and TVF calls do not
			// take the source element type, only the driver ID.
			switch(targetElementType)
			{
				case ReverseEngineerTargetType.Entity:
					this.PerformReverseEngineerEntitiesFromTargetsAction(sourceElementType, driverID);
					break;
				case ReverseEngineerTargetType.TypedView:
					this.PerformReverseEngineerTypedViewsFromTargetsAction(sourceElementType, driverID);
					break;
				case ReverseEngineerTargetType.StoredProcedureCall:
					this.PerformReverseEngineerSPCallsFromTargetsAction(driverID);
					break;
				case ReverseEngineerTargetType.TableValuedFunctionCall:
					this.PerformReverseEngineerTvfCallsFromTargetsAction(driverID);
					break;
			}
		}


		/// <summary>
		/// Gets all recent project names.
		/// </summary>
		/// <returns>List with all available recent project names.</returns>
		internal List<string> GetAllRecentProjectNames()
		{
			if(this._mainWindow == null)
			{
				return new List<string>();
			}
			return this._mainWindow.RecentProjectsManager.ToList<string>();
		}


		/// <summary>
		/// Opens the element searcher tab.
		/// </summary>
		internal void OpenElementSearcher()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			// A fixed GUID key means only one element searcher tab exists. Calling this again
			// focuses the existing tab.
			this.OpenFormInMdiHost(GuiConstants.ElementSearcherInstanceID, () => new ElementSearcher());
		}


		/// <summary>
		/// Opens the home tab.
		/// </summary>
		internal void OpenHomeTab()
		{
			// A fixed key keeps the home tab single-instance.
			this.OpenFormInMdiHost(GuiConstants.HomeTabInstanceID, () => new HomeTab());
		}


		/// <summary>
		/// Opens the sync relational model data tab.
		/// </summary>
		internal void OpenSyncRelationalModelDataTab()
		{
			var projectInstance = CoreStateSingleton.GetInstance().CurrentProject;
			if(projectInstance == null)
			{
				return;
			}

			// No database with metadata in the project means there is nothing to sync yet. The
			// user first chooses database-first or model-first. If the selector is closed without
			// a choice, nothing happens and no tab opens.
			if(projectInstance.GetAllDriverIDsOfDatabasesWithMetaDataInProject().Count() <= 0)
			{
				// user hasn't imported any metadata from his database(s)yet, or our model has defined yet what data access should do with the data.
				// launch the switcher form for the user to make a choice
				using (var switcher = new RelationalDataSourceSelector())
				{
					switcher.ShowDialog(_mainWindow);
					switch (switcher.ActionChosen)
					{
						case RelationalDataSourceSelector.ActionChosenType.DatabaseFirst:
							this.PerformAddMetaDataFromDatabaseAction();
							break;
						case RelationalDataSourceSelector.ActionChosenType.ModelFirst:
							this.PerformAddMetaAndMappingDataStorageForDatabaseAction();
							break;
					}
				}

			}
			else
			{
				// The sync tab is only opened once at least one database with metadata exists in
				// the project.
				this.OpenFormInMdiHost(GuiConstants.SyncTabInstanceID, () => new SyncRelationalModelDataTab());
			}
		}


		/// <summary>
		/// Opens a typedlist for editing in the MDI host.
		/// </summary>
		/// <param name="typedListDefinition">Typed list definition to edit.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenTypedListInEditor(TypedListDefinition typedListDefinition, SourceLocationEditorHintType editorHint=SourceLocationEditorHintType.Unknown,
											object representedObject = null)
		{
			// The definition instance itself is the tab key, so each typed list gets one editor
			// tab.
			this.OpenFormInMdiHost(typedListDefinition, () => new TypedListEditor(typedListDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens a typedview for editing in the MDI host.
		/// </summary>
		/// <param name="typedViewDefinition">Typed view definition to edit.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenTypedViewInEditor(TypedViewDefinition typedViewDefinition, SourceLocationEditorHintType editorHint = SourceLocationEditorHintType.Unknown,
											object representedObject = null)
		{
			this.OpenFormInMdiHost(typedViewDefinition, () => new TypedViewEditor(typedViewDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens a sp call for editing in the MDI host.
		/// </summary>
		/// <param name="spCallDefinition">SP call definition to edit.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenSPCallInEditor(SPCallDefinition spCallDefinition, SourceLocationEditorHintType editorHint = SourceLocationEditorHintType.Unknown,
										 object representedObject = null)
		{
			this.OpenFormInMdiHost(spCallDefinition, () => new SPCallEditor(spCallDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens a tvf call for editing in the MDI host.
		/// </summary>
		/// <param name="tvfCallDefinition">TVF call definition to edit.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenTvfCallInEditor(TvfCallDefinition tvfCallDefinition, SourceLocationEditorHintType editorHint = SourceLocationEditorHintType.Unknown,
										 object representedObject = null)
		{
			this.OpenFormInMdiHost(tvfCallDefinition, () => new TvfCallEditor(tvfCallDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens a model view for viewing in the MDI host.
		/// </summary>
		/// <param name="modelView">model view to view</param>
		internal void OpenModelViewInEditor(ModelView modelView)
		{
			// No editor hint is passed, so the viewer opens without focusing any specific part.
			this.OpenFormInMdiHost(modelView, () => new ModelViewViewer(modelView));
		}


		/// <summary>
		/// Opens a entity for editing in the MDI host.
		/// </summary>
		/// <param name="entityDefinition">Entity definition.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenEntityInEditor(EntityDefinition entityDefinition, SourceLocationEditorHintType editorHint = SourceLocationEditorHintType.Unknown,
										 object representedObject = null)
		{
			this.OpenFormInMdiHost(entityDefinition, () => new EntityEditor(entityDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens a root document for editing in the MDI host.
		/// </summary>
		/// <param name="rootDocumentDefinition">Root document definition.</param>
		internal void OpenRootDocumentInEditor(RootDocumentDefinition rootDocumentDefinition)
		{
			this.OpenFormInMdiHost(rootDocumentDefinition, () => new RootDocumentEditor(rootDocumentDefinition));
		}


		/// <summary>
		/// Opens a ValueType for editing in the MDI host.
		/// </summary>
		/// <param name="valueTypeDefinition">valuetype definition to edit.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object.</param>
		internal void OpenValueTypeInEditor(ValueTypeDefinition valueTypeDefinition, SourceLocationEditorHintType editorHint = SourceLocationEditorHintType.Unknown,
											object representedObject = null)
		{
			this.OpenFormInMdiHost(valueTypeDefinition, () => new ValueTypeEditor(valueTypeDefinition), editorHint, null, representedObject);
		}


		/// <summary>
		/// Opens the passed in relationship edge for editing in the MDI host. Requires to know the type of the edge
		/// </summary>
		/// <param name="toOpen">to edit edge</param>
		/// <exception cref="ArgumentNullException">When toOpen is null.</exception>
		internal void OpenRelationshipInEditor(RelationshipEdge toOpen)
		{
			// is this a normal or an indirect? Open proper form. When a closes with OK, start transaction to: remove toOpen from project and add editedEdge to project.
			var normalEdge = toOpen as NormalRelationshipEdge;
			RelationshipEdge editedEdge = null;
			Command<RelationshipEdge> relationshipRemovalCommand = null;
			// Anything that is not a NormalRelationshipEdge is handed to the indirect editor
			// through an 'as' cast. An edge of neither kind reaches it as null.
			if(normalEdge == null)
			{
				using (var editor = new IndirectRelationshipEditor(toOpen as IndirectRelationshipEdge))
				{
					if(editor.ShowDialog(this._mainWindow)==DialogResult.OK)
					{
						// change relationship
						editedEdge = editor.EditResult;
						// get the edited edge with whatever new values the user has set. This is an a new edge, completely different. We have to build a command
						// to edit toOpen with the results in editedEdge.
						relationshipRemovalCommand = editor.CommandToRun;
					}
				}
			}
			else
			{
				using (var editor = new NormalRelationshipEditor(normalEdge))
				{
					if(editor.ShowDialog(this._mainWindow) == DialogResult.OK)
					{
						// change relationship
						editedEdge = editor.EditResult;
						// get the edited edge with whatever new values the user has set. This is an a new edge, completely different. We have to build a command
						// to edit toOpen with the results in editedEdge.
						relationshipRemovalCommand = editor.CommandToRun;
					}
				}
			}
		
			// recreateFks is set only when the editor returned the same edge instance and that
			// edge is a normal relationship. Indirect relationships have no FK fields to rebuild.
			bool recreateFks = false;
			if(editedEdge != null)
			{
				// When the editor produced a different edge instance, its CommandToRun is
				// replaced. The replacement removes the old edge and adds the new one. The removal
				// comes first, so the project never holds both edges at once.
				if(toOpen != editedEdge)
				{
					relationshipRemovalCommand = new Command<RelationshipEdge>(() =>
					{
						GuiStateSingleton.GetInstance().CurrentProject.RemoveRelationship(toOpen);
						GuiStateSingleton.GetInstance().CurrentProject.AddRelationship(editedEdge);
					}, null, "Replace relationship '{0}' with '{1}'".AsFormatted(toOpen.FullDescription, editedEdge.FullDescription));
				}
				else
				{
					recreateFks = normalEdge != null;
				}
			}

			// run command with event cleaning, if present
			if(relationshipRemovalCommand != null)
			{
				// build a command / period / touchRange for doing all this without firing events to UI
				var theTransaction = new UndoablePeriodCommand("Editing a relationship");
				// Begin and End bracket both the wrapped command and the FK recreation. Both
				// changes therefore fall inside the same undoable period named "Editing a
				// relationship".
				CommandQueueManagerSingleton.GetInstance().BeginUndoablePeriod(theTransaction);
				this.WrapAndExecuteEventHeavyCommand(relationshipRemovalCommand);
				if(recreateFks)
				{
					// recreate overruled fks after edits.; do this after the transaction, 
					// it will add the FKs, which are BasicTreeNodeData, directly to the MW without UI events, which is not wanted.
					normalEdge.EntityFkSide.AddForeignKeyFieldsForRelationship(normalEdge);
				}
				CommandQueueManagerSingleton.GetInstance().EndUndoablePeriod(theTransaction);
			}
		}


		/// <summary>
		/// Opens the project settings editor form and shows it modally. 
		/// </summary>
		internal void OpenProjectSettingsInEditor()
		{
			if (GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			var changeCollector = new ApplicationCore.WorkBroker.WorkCollector();
			// The initial OK is always overwritten by the ShowDialog result before it is read.
			var result = DialogResult.OK;
			using (var settingsEditor = new ProjectSettingsEditor())
			{
				// The editor records the required propagation work into the collector instead of
				// applying it immediately. The work is executed below only if the dialog ends with
				// OK.
				settingsEditor.WorkCollectorToUse = changeCollector;
				result = settingsEditor.ShowDialog(this._mainWindow);
			}
			// this will take the settings and perform actions now if required. 
			if (result == DialogResult.OK)
			{
				// edit state. Collect actions. 
				PerformCollectedWorkItems(changeCollector, "setting changes propagation across project");
				_mainWindow.PerformPostSettingsEditActions();
			}
		}


		/// <summary>
		/// Perform bulk updates on entities regarding outputsettings
		/// </summary>
		internal void OpenBulkElementSettingsManipulator()
		{
			if (GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			using (var editor = new BulkOutputSettingValuesManipulator())
			{
				editor.ShowDialog(this._mainWindow);
			}
		}


		/// <summary>
		/// Opens the project clone manager dialog.
		/// </summary>
		internal void OpenProjectCloneManager()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			using(var form = new ProjectCloneManager())
			{
				form.ShowDialog(this._mainWindow);
			}
		}


		/// <summary>
		/// Opens the passed in <see cref="entityToEdit"/> in the generic entity editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="entityToEdit">The entity to edit in a generic entity editor tab.</param>
		internal void OpenEntityInGenericEntityEditor(EntityDefinition entityToEdit)
		{
			if (entityToEdit == null)
			{
				return;
			}
			// This fixed GUID string is the key under which the generic entity editor tab
			// registers itself. Per-element editor tabs are keyed by the element instance and are
			// never found here.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralEntityEditorInstanceID) as EntityEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditEntity(entityToEdit);
		}
		
		
		/// <summary>
		/// Opens the passed in <see cref="documentToEdit"/> in the generic root document editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="documentToEdit">The root document to edit in a generic root document editor tab.</param>
		public void OpenRootDocumentInGenericDerivedElementEditor(RootDocumentDefinition documentToEdit)
		{
			if (documentToEdit == null)
			{
				return;
			}
			// Fixed key of the generic root document editor tab. Element-keyed editor tabs are not
			// found through it.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralDerivedElementEditorInstanceID) as RootDocumentEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditRootDocument(documentToEdit);
		}


		/// <summary>
		/// Opens the passed in <see cref="typedViewToEdit" /> in the generic TypedView editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="typedViewToEdit">The typedview to edit in a generic TypedView editor tab.</param>
		internal void OpenTypedViewInGenericTypedViewEditor(TypedViewDefinition typedViewToEdit)
		{
			if (typedViewToEdit == null)
			{
				return;
			}
			// Fixed key of the generic typed view editor tab.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralTypedViewEditorInstanceID) as TypedViewEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditTypedView(typedViewToEdit);
		}


		/// <summary>
		/// Opens the passed in <see cref="typedListToEdit" /> in the generic TypedList editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="typedListToEdit">The typedList to edit in a generic TypedList editor tab.</param>
		internal void OpenTypedListInGenericTypedListEditor(TypedListDefinition typedListToEdit)
		{
			if (typedListToEdit == null)
			{
				return;
			}
			// Fixed key of the generic typed list editor tab.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralTypedListEditorInstanceID) as TypedListEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditTypedList(typedListToEdit);
		}


		/// <summary>
		/// Opens the passed in <see cref="valueTypeToEdit" /> in the generic ValueType editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="valueTypeToEdit">The ValueType to edit in a generic ValueType editor tab.</param>
		internal void OpenValueTypeInGenericValueTypeEditor(ValueTypeDefinition valueTypeToEdit)
		{
			if (valueTypeToEdit == null)
			{
				return;
			}
			// Fixed key of the generic value type editor tab.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralValueTypeEditorInstanceID) as ValueTypeEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditValueType(valueTypeToEdit);
		}


		/// <summary>
		/// Opens the passed in <see cref="spCallToEdit" /> in the generic spCall editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="spCallToEdit">The spCall to edit in a generic spCall editor tab.</param>
		internal void OpenSPCallInGenericSPCallEditor(SPCallDefinition spCallToEdit)
		{
			if (spCallToEdit == null)
			{
				return;
			}
			// Fixed key of the generic SP call editor tab.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralSPCallEditorInstanceID) as SPCallEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditSPCall(spCallToEdit);
		}


		/// <summary>
		/// Opens the passed in <see cref="tvfCallToEdit" /> in the generic tvfCall editor tab, if that tab is open.
		/// If no such tab is open, nothing happens.
		/// </summary>
		/// <param name="tvfCallToEdit">The tvfCall to edit in a generic tvfCall editor tab.</param>
		internal void OpenTvfCallInGenericTvfCallEditor(TvfCallDefinition tvfCallToEdit)
		{
			if (tvfCallToEdit == null)
			{
				return;
			}
			// Fixed key of the generic TVF call editor tab.
			var editorTab = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.GeneralTvfCallEditorInstanceID) as TvfCallEditor;
			if (editorTab == null)
			{
				return;
			}
			editorTab.EditTvfCall(tvfCallToEdit);
		}


		/// <summary>
		/// Opens the passed in elements for visualization in the catalog details viewer. If the form is not open, it will be opened.
		/// If no input is given, details are cleared on the screen
		/// </summary>
		/// <param name="elementNodesFromCatalogExplorer">The element nodes from catalog explorer.</param>
		internal void OpenElementsInCatalogDetailsViewer(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer)
		{
			OpenElementsInCatalogDetailsViewer(elementNodesFromCatalogExplorer, false);
		}


		/// <summary>
		/// Opens the passed in elements for visualization in the catalog details viewer. If the form is not open, it will be opened, unless only if open is set.		/// </summary>
		/// <param name="elementNodesFromCatalogExplorer">The element nodes from catalog explorer.</param>
		/// <param name="onlyIfDetailsViewerOpen">if set to <c>true</c> the details are only set if the editor is open already. Otherwise it will be opened.</param>
		internal void OpenElementsInCatalogDetailsViewer(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer, bool onlyIfDetailsViewerOpen)
		{
			// The single & is deliberate: both operands are always evaluated, so the tab lookup
			// runs even when onlyIfDetailsViewerOpen is false. It returns early only when the
			// viewer is not open and the caller asked for the open-only mode.
			if (GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.CatalogDetailsViewerInstanceID)==null & onlyIfDetailsViewerOpen)
			{
				// not open, do nothing
				return;
			}
			// This key must match the key in the check above. Otherwise the open-only test and the
			// opened tab refer to different registrations. The cast throws if something other than
			// a CatalogDetailsViewer was registered under this key.
			var viewer = (CatalogDetailsViewer)this.OpenFormInMdiHost(GuiConstants.CatalogDetailsViewerInstanceID, 
										() =>  new CatalogDetailsViewer(), SourceLocationEditorHintType.Unknown, null, null);
			viewer.VisualizeDetails(elementNodesFromCatalogExplorer);
		}


		/// <summary>
		/// Performs a screen for setting the field ordering for the field elements in a GroupableModelElement instance
		/// </summary>
		/// <param name="element">The GroupableModelElement instance to display in the field order selector</param>
		internal void PerformSetFieldOrdering(GroupableModelElement element)
		{
			// A null element or an element without fields is a no-op, and the selector dialog is
			// not shown.
			if((element == null) || !element.Fields.Any())
			{
				return;
			}
			IList<FieldElement> fieldsInNewOrder = null;
			using(var orderSelector = new FieldOrderSelector(element))
			{
				// Only Cancel aborts. Any other dialog result goes on to read FieldsInNewOrder.
				if(orderSelector.ShowDialog(this._mainWindow) == DialogResult.Cancel)
				{
					// cancelled, exit, don't touch the element
					return;
				}
				fieldsInNewOrder = orderSelector.FieldsInNewOrder;
			}
			// A null or empty order leaves the element untouched. Otherwise the reorder runs
			// through Command.DoNow, so it is recorded as an undoable step.
			if((fieldsInNewOrder != null) && (fieldsInNewOrder.Any()))
			{
				// new order established. 
				Command<GroupableModelElement>.DoNow(() => element.SetNewFieldOrder(fieldsInNewOrder), null,
					"Set new field order");
			}
		}


		/// <summary>
		/// Lookups the provided <see cref="toLookup" /> object in the project explorer.
		/// </summary>
		/// <param name="toLookup">To lookup.</param>
		internal void PerformLookupInProjectExplorerAction(object toLookup)
		{
			this._mainWindow.LookupInProjectExplorer(toLookup);
		}


		/// <summary>
		/// Lookups the provided <see paramref="toLookup"/> object in the catalog explorer.
		/// </summary>
		/// <param name="toLookup">To lookup.</param>
		internal void PerformLookupInCatalogExplorerAction(object toLookup)
		{
			this._mainWindow.LookupInCatalogExplorer(toLookup);
		}


		/// <summary>
		/// Excludes the tagged elements from catalog entry list: <paramref name="elementNodesFromCatalogExplorer"/> from the project.x
		/// </summary>
		/// <param name="elementNodesFromCatalogExplorer">The element nodes from catalog explorer.</param>
		internal void PerformExcludeFromProjectAction(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer)
		{
			// The int type argument only satisfies Command<T>. The batch flags limit UI refreshes
			// to the catalog explorer and the details viewer while the command runs.
			CommandBase commandToExecute = new Command<int>(() => PerformExcludeFromProjectCommand(elementNodesFromCatalogExplorer));
			this.WrapAndExecuteEventHeavyCommand(commandToExecute, BatchUIUpdateNotificationElementType.CatalogExplorer |
															  BatchUIUpdateNotificationElementType.CatalogsDetailsViewer);
		}


		/// <summary>
		/// Toggles the 'marked for deletion' flag for the tagged elements from catalog entry list: <paramref name="elementNodesFromCatalogExplorer"/> from the project.x
		/// </summary>
		/// <param name="elementNodesFromCatalogExplorer">The element nodes from catalog explorer.</param>
		internal void PerformToggleMarkedForDeletionAction(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer)
		{
			// Same batching as the exclude action: catalog explorer and details viewer updates are
			// bundled while the flags are toggled.
			CommandBase commandToExecute = new Command<int>(() => PerformToggleMarkedForDeletionCommand(elementNodesFromCatalogExplorer));
			this.WrapAndExecuteEventHeavyCommand(commandToExecute, BatchUIUpdateNotificationElementType.CatalogExplorer |
															  BatchUIUpdateNotificationElementType.CatalogsDetailsViewer);
		}


		/// <summary>
		/// Sets the main form tab tool tip.
		/// </summary>
		/// <param name="controlOnTab">The control on tab.</param>
		/// <param name="toolTipText">The tool tip text.</param>
		internal void SetMainFormTabToolTip(Control controlOnTab, string toolTipText)
		{
			if(this._mainWindow == null)
			{
				return;
			}
			this._mainWindow.SetTabToolTip(controlOnTab, toolTipText);
		}
		
		
		/// <summary>
		/// Opens the provided form into the MDI host. The given <paramref name="formKey"/> will be used to lookup the form control taken from <paramref name="formCreatorFunc"/>
		/// to open / focus.
		/// </summary>
		/// <param name="formKey">The form key.</param>
		/// <param name="formCreatorFunc">The form creator func.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="preferredTabIcon">The preferred tab icon.</param>
		/// <param name="representedObject">The represented object to focus.</param>
		internal Control OpenFormInMdiHost(object formKey, Func<Control> formCreatorFunc, SourceLocationEditorHintType editorHint=SourceLocationEditorHintType.Unknown,
			Image preferredTabIcon = null, object representedObject = null)
		{
			// The discard receives the already-open flag, which callers of this overload do not
			// need.
			bool _;
			return this.OpenFormInMdiHost(formKey, formCreatorFunc, editorHint, representedObject, out _);
		}


		/// <summary>
		/// Opens the provided form into the MDI host. The given <paramref name="formKey" /> will be used to lookup the form
		/// control taken from <paramref name="formCreatorFunc" />
		/// to open / focus.
		/// </summary>
		/// <param name="formKey">The form key.</param>
		/// <param name="formCreatorFunc">The form creator func.</param>
		/// <param name="editorHint">The editor hint.</param>
		/// <param name="representedObject">The represented object to focus.</param>
		/// <param name="wasAlreadyOpen">Returns if the form was already open</param>
		internal Control OpenFormInMdiHost(object formKey, Func<Control> formCreatorFunc, SourceLocationEditorHintType editorHint, object representedObject, out bool wasAlreadyOpen)
		{
			// The wait cursor is reset in the finally block, so it is restored even when
			// formCreatorFunc, AddMdiTab or PerformOnLoad throws.
			_mainWindow.Cursor = Cursors.WaitCursor;
			wasAlreadyOpen = false;
			try
			{
				// Lookup is by formKey. Element-bound editors pass the element instance, so each
				// element gets one tab. Singleton tabs pass a fixed GUID string, so there is one
				// tab for the whole window. Reusing a key re-focuses the existing tab instead of
				// creating a new one.
				var form = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(formKey);
				if(form == null)
				{
					form = formCreatorFunc();
					// Order matters here. The control is added to the MDI host and registered
					// under its key before Show and PerformOnLoad. Code running during load can
					// then already find the tab through GetTabControlForInvolvedObject.
					this._mainWindow.AddMdiTab(form);
					GuiStateSingleton.GetInstance().AddTabControlForInvolvedObject(formKey, form);
					form.Show();
					var editor = form as IEditorForm;
					if (editor != null)
					{
						// we need to wait with sending the PerformOnLoad event to the editor instance until the form is already added to controls in mdi host
						editor.PerformOnLoad();
					}
					// An editor's boxes and tab caption are bound to its element. Mono's currency manager pushes an element's
					// property change to those controls only while the element is being edited there, so a change the element
					// announces (a rename made elsewhere, undo/redo, the identifying fields set in the fields grid) is pushed to them here.
					if((formKey is System.ComponentModel.INotifyPropertyChanged element) && (form.DataBindings.Count > 0))
					{
						System.ComponentModel.PropertyChangedEventHandler handler = (s, e) => (form.DataBindings[0].BindingManagerBase as CurrencyManager)?.Refresh();
						element.PropertyChanged += handler;
						form.Disposed += (s, e) => element.PropertyChanged -= handler;
					}
				}
				else
				{
					_mainWindow.ActivateMdiTab(form);
					wasAlreadyOpen = true;
				}
				// The editor hint and represented object are applied to both newly created and
				// already open tabs. Re-opening an element can therefore still jump to a specific
				// part of its editor.
				var hintReceiver = form as IEditorForm;
				if(hintReceiver != null)
				{
					hintReceiver.ActivateEditorPart(editorHint, representedObject);
				}
				return form;
			}
			finally
			{
				_mainWindow.Cursor = Cursors.Default;
			}
		}


		/// <summary>
		/// Creates an open file dialog configured to open a GalbeRa Project.
		/// </summary>
		/// <returns>configured openfiledialog</returns>
		internal static OpenFileDialog CreateOpenProjectFileDialog()
		{
			// The caller owns the returned dialog and has to dispose it.
			var toReturn = new OpenFileDialog
			{
				DefaultExt = "galberaj",
				Filter = "GalbeRa Project files|*.galberaj",
				InitialDirectory = "c:\\",
				Title = "Select the project to open"
			};
			return toReturn;
		}


		/// <summary>
		/// Performs the required steps to open a text file on the indicated location in the indicated penplugin in the texteditor tab in the mdi host
		/// </summary>
		/// <param name="locationData">the object containing various necessary elements to open the file and to point it to the indicated location</param>
		internal void GoToLocationInTextEditor(TextEditorSourceLocationData locationData)
		{
			//first activate the text editor tab with our file there. If the file isn't open yet, it will be opened.
			OpenEditableTextFileInTextEditor(locationData.Filename);
			//now find the openeditor control, store compilation results, which may have been passed in, so we can display them if the user
			//clicks on errors in the error list
			var toCheck = (TextEditor)GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(locationData.Filename);
			if(toCheck == null)
			{
				return;
			}
			// Compile results are only replaced when new ones are passed, so results already
			// stored on the editor survive a plain navigation.
			if(locationData.CompilationResults != null)
			{
				toCheck.TemplateCompileResults = locationData.CompilationResults;
			}
			//now indicate the user the location indicated by the source location data object. 
			toCheck.ExplicitGotoLine(locationData.LineNumber, locationData.ColumnNumber);
		}


		/// <summary>
		/// Helper method for OpenEditableFilesInTextEditor() for opening a text file with the standard text editor
		/// </summary>
		/// <param name="filename">the filename + path of the text file to open</param>
		internal void OpenEditableTextFileInTextEditor(string filename)
		{
			string projectLanguage = "C#";
			// The extension check is case-insensitive. Any extension other than .vb, including
			// none at all, opens as C#. A null filename throws here, because Path.GetExtension
			// returns null for it.
			if(Path.GetExtension(filename).ToLowerInvariant()==".vb")
			{
				projectLanguage = "VB.NET";
			}
			// Only the language and the filename are supplied. The other EditableFileInfo values
			// are null or empty.
			this.OpenEditableFilesInTextEditor(new List<EditableFileInfo> {new EditableFileInfo(null, projectLanguage, filename, string.Empty)});
		}


		/// <summary>
		/// calls EnableDisableSaveAllEditedFilesCmd() on the main window
		/// </summary>
		internal void EnableDisableSaveAllEditedFilesCmd()
		{
			if(this._mainWindow == null)
			{
				return;
			}
			this._mainWindow.EnableDisableSaveAllEditedFilesCmd();
		}


		/// <summary>
		/// Convenience method for opening one or more files in the Text editor. It will first make the text editor tab in the catalogs pane 
		/// the selected one, then will perform a series of StandardTextEditor.AddADocumentToTheEditor()
		/// to create a new tab in the text editor for each of the specified files. 
		/// </summary>
		/// <param name="filesToEdit">A list of objects containing the filename, optionally the templategroup name and templateID, and the language
		/// to be used with each file to edit</param>
		internal void OpenEditableFilesInTextEditor(List<EditableFileInfo> filesToEdit)
		{
			// The cast picks the overload taking an Action<string> and makes clear that no
			// callback is passed.
			OpenEditableFilesInTextEditor(filesToEdit, (Action<string>)null);
		}
		#endregion
	}
}
