using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Automation;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ContextSensitiveActions;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility.DataImport;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.GeneratorCore;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Controls.MdiTabs;
using SD.GalbeRa.Gui.Forms;
using EntitySelector = SD.GalbeRa.Gui.Forms.EntitySelector;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// The commands of the gui controller which the menus, the explorers and the editors call: project validation, code and DDL SQL
	/// generation, adding relational model data, import, the general element editors, and the helpers of the other parts.
	/// </summary>
	internal partial class GuiController
	{
		#region Batch updates and command wrapping
		private void BeginUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
			_mainWindow.BeginUIBatchUpdate(elementsToNotify);
		}


		private void EndUIBatchUpdate(BatchUIUpdateNotificationElementType elementsToNotify)
		{
			_mainWindow.EndUIBatchUpdate(elementsToNotify);
		}


		private void BeginIntensiveBatchUIUpdate()
		{
			_mainWindow.BeginIntensiveBatchUIUpdate();
		}


		private void EndIntensiveBatchUIUpdate()
		{
			_mainWindow.EndIntensiveBatchUIUpdate();
		}


		/// <summary>
		/// Makes the command specified run (and be undone) inside a batch update of the elements specified, so the many events it causes
		/// update the ui once.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="elementsToNotify">The elements to notify.</param>
		private void WrapEventHeavyCommand(CommandBase command, BatchUIUpdateNotificationElementType elementsToNotify)
		{
			command.BeforeDoAction = command.BeforeUndoAction = () => this.BeginUIBatchUpdate(elementsToNotify);
			command.AfterDoAction = command.AfterUndoAction = () => this.EndUIBatchUpdate(elementsToNotify);
		}


		/// <summary>
		/// Wraps the command specified with WrapEventHeavyCommand for the project explorer and runs it.
		/// </summary>
		/// <param name="command">The command.</param>
		private void WrapAndExecuteEventHeavyCommand(CommandBase command)
		{
			this.WrapAndExecuteEventHeavyCommand(command, BatchUIUpdateNotificationElementType.ProjectExplorer);
		}


		/// <summary>
		/// Wraps the command specified with WrapEventHeavyCommand for the elements specified and runs it.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="elementsToNotify">The elements to notify.</param>
		private void WrapAndExecuteEventHeavyCommand(CommandBase command, BatchUIUpdateNotificationElementType elementsToNotify)
		{
			this.WrapEventHeavyCommand(command, elementsToNotify);
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(command);
		}
		#endregion


		#region Project related helpers
		/// <summary>
		/// Creates a save file dialog configured to save a GalbeRa project.
		/// </summary>
		private SaveFileDialog CreateSaveProjectFileAsDialog()
		{
			return new SaveFileDialog
				   {
					   DefaultExt = "galberaj",
					   Filter = "GalbeRa Project files|*.galberaj",
					   AddExtension = true,
					   OverwritePrompt = true,
					   Title = "Save the project as"
				   };
		}


		/// <summary>
		/// Saves the project and creates a backup of it, before an action which changes the project in bulk. The result is reported to the user.
		/// </summary>
		/// <param name="actionDescription">Description of the action the backup is made for.</param>
		/// <param name="messageSource">The source of the message reporting the backup.</param>
		/// <returns>true if the backup was made, false otherwise</returns>
		private bool CreateBackupOfLiveProject(string actionDescription, string messageSource)
		{
			string backupFilename;
			bool succeeded = this.PerformSaveProjectAndCreateBackupAction(out backupFilename);
			if(succeeded)
			{
				MessageManagerSingleton.GetInstance().DispatchNormalMessage(messageSource, "Backup of the project made before '{0}' in '{1}'.", actionDescription, backupFilename);
			}
			else
			{
				GeneralGuiUtils.ShowMessage(_mainWindow, "The backup of the project before '{0}' couldn't be made, so '{0}' isn't performed.".AsFormatted(actionDescription),
											"Backup failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return succeeded;
		}


		/// <summary>
		/// Stores the coordinates of the glyphs in the open model views into the model views, so they're saved with the project.
		/// </summary>
		private void StoreCoordinatesInOpenModelViews()
		{
			foreach(var viewer in _mainWindow.GetAllActiveMdiTabContents().OfType<ModelViewViewer>())
			{
				viewer.StoreCoordinatesInModelView();
			}
		}


		/// <summary>
		/// Starts the automatic code generation after a save, in the background, if the project asks for it.
		/// </summary>
		private void StartAutoCodeGenActionIfRequired()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if((project == null) || !project.Properties.AutomaticallyGenerateSourceCodeOnProjectSave)
			{
				return;
			}
			var callBacks = new Dictionary<ProgressCallBack, object>
							{
								{ ProgressCallBack.SubTaskName, new ApplicationOutputLogLineCallBack(_mainWindow.LogLineToApplicationOutputWindow) }
							};
			AutoCodeGenController.StartCycle(callBacks, vsNetProjectsCreated => _mainWindow.BeginInvoke((MethodInvoker)(() => _mainWindow.PerformPostAutoCodeGenerationWork(vsNetProjectsCreated))));
		}


		/// <summary>
		/// Tells the home tab, if open, that a project has been loaded.
		/// </summary>
		private void SignalHomeTabOfProjectLoad()
		{
			(GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(GuiConstants.HomeTabInstanceID) as HomeTab)?.PerformPostProjectLoadActions();
		}


		/// <summary>
		/// Initializes the sync sources of the relational model data of the loaded project.
		/// </summary>
		private void PerformInitializeSyncSources()
		{
			GuiStateSingleton.GetInstance().CurrentProject?.MetaData.InitializeSyncSources();
		}


		/// <summary>
		/// Resets the local overrides of the sync sources of the relational model data, so the sync sources of the project are used.
		/// </summary>
		internal void PerformResetLocalSyncSourceOverrides()
		{
			GuiStateSingleton.GetInstance().CurrentProject?.MetaData.ResetLocalSyncSourceOverrides();
		}


		/// <summary>
		/// Asks the user for the name of a new element, in the preferred group, and validates it as a name of a new entity model element.
		/// </summary>
		/// <param name="preferredGroupName">The group the element is created in.</param>
		/// <param name="proposedName">The name proposed to the user.</param>
		/// <param name="forEntity">if set to true, the element is an entity, which gets the preferred supertype.</param>
		/// <param name="preferredSuperType">The supertype of a new entity. Can be null.</param>
		/// <returns>the specifics of the new element, or null if the user cancelled</returns>
		private NewElementSpecifics GetNewGroupedElementName(string preferredGroupName, string proposedName, bool forEntity, EntityDefinition preferredSuperType)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return null;
			}
			string groupName = preferredGroupName ?? string.Empty;
			string nameToShow = proposedName;
			var validator = new EntityModelNameValidator(project);
			while(true)
			{
				using(var input = new StringInput(proposedName, "Please specify the name of the new element" + (groupName.Length > 0 ? " in group '{0}'".AsFormatted(groupName) : string.Empty)) 
								  { Input = nameToShow })
				{
					if(input.ShowDialog(_mainWindow) != DialogResult.OK)
					{
						return null;
					}
					nameToShow = input.Input;
				}
				string errorText;
				string correctName;
				if(validator.ValidateNewEntityModelElementName(nameToShow, groupName, false, out errorText, out correctName))
				{
					return new NewElementSpecifics { Name = correctName, GroupName = groupName, SuperType = forEntity ? preferredSuperType : null };
				}
				GeneralGuiUtils.ShowMessage(_mainWindow, errorText, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		/// <summary>
		/// Renames an element through the setter specified, undoably. The user is asked for the new name.
		/// </summary>
		/// <param name="isGroup">if set to true, the element is a group.</param>
		/// <param name="oldName">The current name.</param>
		/// <param name="newNameSetter">The setter which sets the new name.</param>
		private void PerformRenameOfElement(bool isGroup, string oldName, Action<string> newNameSetter)
		{
			string newName;
			using(var input = new StringInput(isGroup ? "Rename group" : "Rename element", "Please specify the new name") { Input = oldName })
			{
				if(input.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return;
				}
				newName = input.Input;
			}
			if(string.IsNullOrWhiteSpace(newName) || (newName == oldName))
			{
				return;
			}
			try
			{
				var renameCommand = new Command<string>(() => newNameSetter(newName), () => newNameSetter(oldName), "Rename '{0}' to '{1}'".AsFormatted(oldName, newName));
				this.WrapAndExecuteEventHeavyCommand(renameCommand, BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
			}
			catch(Exception ex)
			{
				GeneralGuiUtils.ShowMessage(_mainWindow, ex.Message, "Error occured during renaming", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}


		/// <summary>
		/// Renames the group specified: all elements in the group are moved to the group with the new name.
		/// </summary>
		private void PerformRenameGroup(string oldGroupName, string newGroupName)
		{
			GuiStateSingleton.GetInstance().CurrentProject.RenameGroup(oldGroupName, newGroupName);
		}
		#endregion


		#region Element commands
		/// <summary>
		/// Removes the elements represented by the tags specified from the project, undoably, after the user confirmed it. Nodes of other types
		/// than elements (e.g. the roots of the fields) are skipped.
		/// </summary>
		/// <param name="elementsToRemove">The tags of the elements to remove.</param>
		/// <param name="containingModelView">The model view the removal was requested from. Can be null.</param>
		internal void PerformRemoveElementsFromProject(List<TagEntry<ProjectExplorerNodeType>> elementsToRemove, ModelView containingModelView)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			var removals = ((project == null) || (elementsToRemove == null)) ? new List<Action>() 
																		  : elementsToRemove.Select(t => GetRemovalAction(project, t)).Where(a => a != null).ToList();
			if(removals.Count <= 0)
			{
				return;
			}
			if(GeneralGuiUtils.ShowMessage(_mainWindow, "Are you sure you want to remove the {0} selected element(s) from the project?".AsFormatted(removals.Count), 
										   "Please confirm removal", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			var removalPeriod = new UndoablePeriodCommand("Remove {0} element(s) from the project".AsFormatted(removals.Count));
			this.WrapEventHeavyCommand(removalPeriod, BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(removalPeriod, () => removals.ForEach(r => r()));
		}


		/// <summary>
		/// Gets the action which removes the element of the tag specified, through the call of the core which removes an element of the tag's 
		/// node type, or null if the node type isn't of an element which can be removed.
		/// </summary>
		private static Action GetRemovalAction(Project project, TagEntry<ProjectExplorerNodeType> tag)
		{
			var element = tag.RepresentedObject;
			switch(tag.NodeTypeSpecification)
			{
				case ProjectExplorerNodeType.EntityDefinition:
				case ProjectExplorerNodeType.Subtype:
					return () => project.RemoveEntityDefinition((EntityDefinition)element);
				case ProjectExplorerNodeType.Relationship:
					return () => project.RemoveRelationship((RelationshipEdge)element);
				case ProjectExplorerNodeType.ValueTypeDefinition:
					return () => project.RemoveValueTypeDefinition((ValueTypeDefinition)element);
				case ProjectExplorerNodeType.TypedListDefinition:
					return () => project.RemoveTypedListDefinition((TypedListDefinition)element);
				case ProjectExplorerNodeType.TypedViewDefinition:
					return () => project.RemoveTypedViewDefinition((TypedViewDefinition)element);
				case ProjectExplorerNodeType.SPCallDefinition:
					return () => project.RemoveSPCallDefinition((SPCallDefinition)element);
				case ProjectExplorerNodeType.TvfCallDefinition:
					return () => project.RemoveTvfCallDefinition((TvfCallDefinition)element);
				case ProjectExplorerNodeType.ModelView:
					return () => project.RemoveModelView((ModelView)element);
				case ProjectExplorerNodeType.DerivedModel:
					return () => project.RemoveDerivedModel((DerivedModelDefinition)element);
				case ProjectExplorerNodeType.RootDocument:
					return () => project.RemoveRootDocument((RootDocumentDefinition)element);
				case ProjectExplorerNodeType.EntityFieldDefinition:
				case ProjectExplorerNodeType.ValueTypeFieldDefinition:
					return () => ((FieldElement)element).ContainingElement.RemoveFieldElement((FieldElement)element);
				case ProjectExplorerNodeType.Forf:
					return () => ((FieldMappedOntoRelatedField)element).ContainingElement.FieldsMappedOntoRelatedFields.Remove((FieldMappedOntoRelatedField)element);
				case ProjectExplorerNodeType.Navigator:
					// a navigator is removed by hiding it: it gets no name. The bool tells whether it's the navigator of the start entity.
					var navigator = (Pair<RelationshipEdge, bool>)element;
					return navigator.Value2 ? (Action)(() => navigator.Value1.StartEntityNavigator = string.Empty) : () => navigator.Value1.EndEntityNavigator = string.Empty;
				case ProjectExplorerNodeType.TypedListFieldDefinition:
					return () => ((TypedListFieldDefinition)element).ContainingTypedList.RemoveField((TypedListFieldDefinition)element);
				case ProjectExplorerNodeType.DocumentField:
					return () => ((DocumentFieldDefinition)element).ContainingDocument.RemoveField((DocumentFieldDefinition)element);
				case ProjectExplorerNodeType.EmbeddedDocument:
				case ProjectExplorerNodeType.EmbeddedDocumentSubtype:
					// a sub-type is removed from its super-type document, another embedded document with the field it's in.
					var document = (EmbeddedDocumentDefinition)element;
					if(document.ContainingSuperTypeDocument != null)
					{
						return () => document.ContainingSuperTypeDocument.RemoveAdditionalType(document);
					}
					return () => document.ContainingField.ContainingDocument.RemoveField(document.ContainingField);
				default:
					return null;
			}
		}


		/// <summary>
		/// Moves the elements specified to a group the user picks.
		/// </summary>
		/// <param name="elementsToMove">The elements to move.</param>
		internal void PerformMoveElementsToGroupAction(IEnumerable<IGroupableElement> elementsToMove)
		{
			var toMove = elementsToMove?.ToList();
			if((toMove == null) || (toMove.Count <= 0))
			{
				return;
			}
			string groupName = this.ObtainGroupName();
			if(groupName == null)
			{
				return;
			}
			var oldGroupNames = toMove.ToDictionary(e => e, e => e.GroupName);
			var moveCommand = new Command<string>(() => toMove.ForEach(e => e.GroupName = groupName), () => toMove.ForEach(e => e.GroupName = oldGroupNames[e]),
												  "Move {0} element(s) to group '{1}'".AsFormatted(toMove.Count, groupName));
			this.WrapAndExecuteEventHeavyCommand(moveCommand);
		}


		/// <summary>
		/// Makes the entities specified subtypes of an entity the user picks.
		/// </summary>
		/// <param name="entities">The entities to make a subtype.</param>
		internal void PerformMakeEntitiesSubtypeOfAction(IEnumerable<EntityDefinition> entities)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			var subtypes = entities?.ToList();
			if((project == null) || (subtypes == null) || (subtypes.Count <= 0))
			{
				return;
			}
			EntityDefinition superType;
			using(var selector = new EntitySelector("Select the entity to make the selected entities a subtype of"))
			{
				selector.BindData(project.EntityModel.Vertices.Except(subtypes).ToDictionary(e => e, e => string.Empty));
				if(selector.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return;
				}
				superType = selector.CheckedEntities.FirstOrDefault();
			}
			if(superType == null)
			{
				return;
			}
			var period = new UndoablePeriodCommand("Make entities subtype of '{0}'".AsFormatted(superType.FullName));
			this.WrapEventHeavyCommand(period, BatchUIUpdateNotificationElementType.ProjectExplorer);
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, () => project.MakeEntitiesSubtypeOf(subtypes, superType, InheritanceHierarchyType.TargetPerEntity));
		}


		/// <summary>
		/// Copies the elements of the project explorer nodes specified onto the clipboard, through the copy/paste controller of the project 
		/// importer.
		/// </summary>
		/// <param name="nodesToCopy">The tags of the nodes to copy. Nodes of other types than the elements which can be copied are skipped.</param>
		internal void PerformCopyToClipboardAction(List<TagEntry<ProjectExplorerNodeType>> nodesToCopy)
		{
			var copyPasteController = CoreStateSingleton.GetInstance().LoadedImporterStore.GetCopyPasteProducerController();
			if(copyPasteController == null)
			{
				throw new InvalidOperationException("No copy/paste controller plugin found. Did you remove the GalbeRa project importer?");
			}
			var typePerNodeType = new Dictionary<ProjectExplorerNodeType, ImportableElementType>
								  {
									  { ProjectExplorerNodeType.EntityDefinition, ImportableElementType.Entity }, { ProjectExplorerNodeType.Subtype, ImportableElementType.Entity },
									  { ProjectExplorerNodeType.ValueTypeDefinition, ImportableElementType.ValueType }, 
									  { ProjectExplorerNodeType.TypedListDefinition, ImportableElementType.TypedList },
									  { ProjectExplorerNodeType.TypedViewDefinition, ImportableElementType.TypedView }, 
									  { ProjectExplorerNodeType.SPCallDefinition, ImportableElementType.StoredProcedureCall },
									  { ProjectExplorerNodeType.TvfCallDefinition, ImportableElementType.TvfCall }, 
									  { ProjectExplorerNodeType.RootDocument, ImportableElementType.RootDocumentDefinition }
								  };
			var rawElementsToCopy = new List<RawImportableElementDefinition>();
			var elementsForCaches = new Dictionary<ImportableElementType, Dictionary<Guid, object>>();
			foreach(var nodesOfType in nodesToCopy.Where(t => typePerNodeType.ContainsKey(t.NodeTypeSpecification)).GroupBy(t => typePerNodeType[t.NodeTypeSpecification]))
			{
				var elementsForCache = new Dictionary<Guid, object>();
				elementsForCaches.Add(nodesOfType.Key, elementsForCache);
				if(nodesOfType.Key == ImportableElementType.RootDocumentDefinition)
				{
					CollectImportableDerivedModelData(rawElementsToCopy, elementsForCache, nodesOfType);
				}
				else
				{
					CollectImportableEntityModelData<IGroupableElement>(nodesOfType.Key, rawElementsToCopy, elementsForCache, nodesOfType);
				}
			}
			this.PerformCopyToClipboardAction(copyPasteController, rawElementsToCopy, elementsForCaches);
		}


		/// <summary>
		/// Copies the elements specified onto the clipboard, in the importable format the copy/paste controller produces from the project.
		/// </summary>
		internal void PerformCopyToClipboardAction(ICopyPasteProducerController copyPasteController, List<RawImportableElementDefinition> elementsToCopy, 
												   Dictionary<ImportableElementType, Dictionary<Guid, object>> elementsForCaches)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if((project == null) || (copyPasteController == null) || (elementsToCopy == null) || (elementsToCopy.Count <= 0))
			{
				return;
			}
			var dataForClipboard = copyPasteController.GetDataForClipboard(project, elementsToCopy, elementsForCaches);
			if(dataForClipboard != null)
			{
				Clipboard.SetData(typeof(ImportableData).FullName, dataForClipboard);
			}
		}


		/// <summary>
		/// Pastes the elements on the clipboard, copied with PerformCopyToClipboardAction, into the project, undoably.
		/// </summary>
		/// <param name="fullPaste">if set to true, the elements are pasted as new elements, otherwise the elements already in the project (same
		/// group and name) are matched with their counterparts.</param>
		/// <param name="pasteInSpecificGroup">if set to true, the user picks the group the elements are pasted in.</param>
		internal void PerformPasteFromClipboardAction(bool fullPaste, bool pasteInSpecificGroup)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			var dataToImport = Clipboard.GetData(typeof(ImportableData).FullName) as ImportableData;
			if((project == null) || (dataToImport == null))
			{
				return;
			}
			if(pasteInSpecificGroup)
			{
				string groupName = this.ObtainGroupName();
				if(groupName == null)
				{
					return;
				}
				foreach(var element in dataToImport.Entities.Cast<ImportableGroupableModelElement>().Concat(dataToImport.ValueTypes))
				{
					element.Group = groupName;
				}
			}
			var period = new UndoablePeriodCommand("Paste elements into the project");
			this.WrapEventHeavyCommand(period, BatchUIUpdateNotificationElementType.ProjectExplorer);
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, () => project.PasteData(dataToImport, GuiStateSingleton.GetInstance().Preferences, fullPaste));
		}


		/// <summary>
		/// Removes the elements represented by the tags specified from the project.
		/// </summary>
		internal void PerformRemoveProjectElementsAction(List<TagEntry<ProjectExplorerNodeType>> elementsToRemove)
		{
			this.PerformRemoveElementsFromProject(elementsToRemove, null);
		}


		/// <summary>
		/// Lets the user edit the discriminator info of the entity specified, which is in a target-per-entity-hierarchy hierarchy, in the 
		/// discriminator info edit pane. The edits are validated when the dialog closes.
		/// </summary>
		/// <param name="entity">The entity.</param>
		internal void PerformEditDiscriminatorInfoAction(EntityDefinition entity)
		{
			var subHierarchy = (entity == null) ? null : GuiStateSingleton.GetInstance().CurrentProject?.GetSubHierarchyForEntity(entity);
			if(subHierarchy == null)
			{
				return;
			}
			var editPane = new DiscriminatorInfoEditPane { Dock = DockStyle.Top };
			editPane.BindData(entity, subHierarchy);
			using(var host = new DevExpress.XtraEditors.XtraForm { Text = "Edit discriminator info", ClientSize = new System.Drawing.Size(editPane.Width, editPane.Height + 40),
																	StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, Icon = Resources.AppIcon_v5 })
			{
				var closeButton = new DevExpress.XtraEditors.SimpleButton { Text = "Close", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(editPane.Width - 87, editPane.Height + 8),
																			Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
				host.Controls.AddRange(new Control[] { editPane, closeButton });
				host.AcceptButton = closeButton;
				host.FormClosing += (sender, e) => e.Cancel = !host.ValidateChildren();
				host.ShowDialog(_mainWindow);
			}
		}


		/// <summary>
		/// Lets the user pick another target framework for the holder specified (the project or a derived model), which is then set on it.
		/// </summary>
		/// <param name="holder">The holder of the target framework to switch.</param>
		internal void PerformSwitchTargetFrameworkAction(ITargetFrameworkHolder holder)
		{
			if(holder == null)
			{
				return;
			}
			using(var selector = new FrameworkSelectorForm(holder.ModelType, "Select the new target framework of " + holder.HolderDescription))
			{
				if((selector.ShowDialog(_mainWindow) == DialogResult.OK) && (selector.SelectedFramework != null))
				{
					holder.SetTargetFramework(selector.SelectedFramework);
				}
			}
		}


		/// <summary>
		/// Makes the fields of the target mapped by the field mappings specified follow the model fields they're mapped to.
		/// </summary>
		internal void PerformSyncTargetFieldsWithModelFieldsAction(GroupableModelElementMapping mapping, List<FieldMapping> fieldMappings)
		{
			if((mapping == null) || (fieldMappings == null) || (fieldMappings.Count <= 0))
			{
				return;
			}
			var period = new UndoablePeriodCommand("Sync target fields with model fields");
			this.WrapEventHeavyCommand(period, BatchUIUpdateNotificationElementType.CatalogExplorer);
			var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(mapping.DriverID, false);
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, () => fieldMappings.Where(m => m.MappedTarget != null).ToList()
																									   .ForEach(m => m.SyncTargetFieldWithModelField(driver)));
		}


		/// <summary>
		/// Makes the model fields mapped by the field mappings specified follow the target fields they're mapped onto.
		/// </summary>
		internal void PerformSyncModelFieldsWithTargetFieldsAction(List<FieldMapping> fieldMappings)
		{
			if((fieldMappings == null) || (fieldMappings.Count <= 0))
			{
				return;
			}
			var period = new UndoablePeriodCommand("Sync model fields with target fields");
			this.WrapEventHeavyCommand(period, BatchUIUpdateNotificationElementType.ProjectExplorer);
			var typeShortcuts = GuiStateSingleton.GetInstance().CurrentProject.TypeShortcuts;
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, () => fieldMappings.Where(m => m.MappedTarget != null).ToList()
																									   .ForEach(m => m.SyncModelFieldWithTargetField(typeShortcuts)));
		}


		/// <summary>
		/// Sets the number of resultsets of the procedures specified. Called as the command of PerformSetNumberOfResultsetsAction.
		/// </summary>
		private void PerformSetNumberOfResultsetsCommand(int numberOfResultsets, IEnumerable<DBStoredProcedure> procs)
		{
			foreach(var proc in procs)
			{
				proc.NumberOfResultsets = numberOfResultsets;
			}
		}


		/// <summary>
		/// Excludes the catalog elements of the tags specified from the project. Called as the command of PerformExcludeFromProjectAction.
		/// </summary>
		private void PerformExcludeFromProjectCommand(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			foreach(var element in elementNodesFromCatalogExplorer.Select(t => t.RepresentedObject).OfType<IExcludable>())
			{
				project.MetaData.ExcludeContainedElement(element);
			}
		}


		/// <summary>
		/// Toggles the 'marked for deletion' flag of the catalog elements of the tags specified. Called as the command of 
		/// PerformToggleMarkedForDeletionAction.
		/// </summary>
		private void PerformToggleMarkedForDeletionCommand(List<TagEntry<CatalogExplorerNodeType>> elementNodesFromCatalogExplorer)
		{
			foreach(var element in elementNodesFromCatalogExplorer.Select(t => t.RepresentedObject).OfType<DBElementBase>())
			{
				element.MarkedForDeletion = !element.MarkedForDeletion;
			}
		}
		#endregion


		#region Project wide actions
		/// <summary>
		/// Validates the project: the model elements, the mappings and the derived models, with the validators of the target frameworks. The
		/// results are shown in the errors/warnings pane.
		/// </summary>
		/// <param name="showResultMessage">if set to true, the result is reported in the application output as well.</param>
		/// <returns>true if the project is valid, false otherwise</returns>
		internal bool PerformProjectValidationAction(bool showResultMessage)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return false;
			}
			bool isValid;
			try
			{
				_mainWindow.Cursor = Cursors.WaitCursor;
				MessageManagerSingleton.GetInstance().ClearCorrectableMessages();
				isValid = project.ValidateAndOptionallyAdjustMetaData(false);
			}
			finally
			{
				_mainWindow.Cursor = Cursors.Default;
			}
			if(isValid)
			{
				FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.ProjectSuccessfullyValidated, true);
			}
			if(showResultMessage)
			{
				MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.GeneralOperations, isValid ? "Project validation completed: no errors found." 
																													: "Project validation completed: errors found. See the Errors / Warnings pane.");
			}
			return isValid;
		}


		/// <summary>
		/// Generates source code: the user configures the code generation tasks, after which the project is validated and the tasks are performed 
		/// in the background, with the progress in the status bar and the log in the application output.
		/// </summary>
		internal void PerformGenerateSourceCodeAction()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			List<CodeGenerationTaskBase> tasksToPerform;
			bool useDebugBuild;
			using(var viewer = new CodeGenerationTaskViewer(CodeGenerationCycleOutputType.SourceCode, () => project.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode)))
			{
				if(viewer.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return;
				}
				tasksToPerform = viewer.BoundTasks.ToList();
				useDebugBuild = viewer.UseDebugBuild;
			}
			this.StoreCyclePreferencesOfTasks(project, tasksToPerform);
			if(this.PerformProjectValidationAction(true))
			{
				this.PerformCodeGenerationTasks(tasksToPerform, ContextSensitiveState.CodeGenerated, null, useDebugBuild);
			}
		}


		/// <summary>
		/// Lets the user edit the code generation tasks of the project, which are used by the automatic code generation after a save.
		/// </summary>
		internal void PerformEditCodeGenerationTasksAction()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			using(var editor = new CodeGenerationTaskEditor(() => project.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode)))
			{
				if(editor.ShowDialog(_mainWindow) == DialogResult.OK)
				{
					this.StoreCyclePreferencesOfTasks(project, editor.BoundTasks);
				}
			}
		}


		/// <summary>
		/// Stores the cycle preferences of the tasks specified in the project, which is marked as changed if one of them differs from the stored one.
		/// </summary>
		private void StoreCyclePreferencesOfTasks(Project project, List<CodeGenerationTaskBase> tasks)
		{
			if(tasks.Aggregate(false, (changed, task) => task.UpdateCyclePreferences() | changed))
			{
				project.IsChanged = true;
			}
		}


		/// <summary>
		/// Exports the relational model data of the databases specified as DDL SQL: create scripts or update scripts.
		/// </summary>
		/// <param name="driverIDs">The ids of the drivers of the databases to export.</param>
		/// <param name="updateScripts">if set to true, update scripts are generated, otherwise create scripts.</param>
		/// <param name="showTaskViewer">if set to true, the user configures the tasks first; otherwise they're performed as they are.</param>
		/// <param name="postExportAction">Action to run after the export, on the ui thread. Can be null.</param>
		internal void PerformMetaDataExportToDDLSQLAction(List<string> driverIDs, bool updateScripts, bool showTaskViewer, Action postExportAction)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if((project == null) || (driverIDs == null) || (driverIDs.Count <= 0))
			{
				return;
			}
			var outputType = updateScripts ? CodeGenerationCycleOutputType.UpdateDDLSQL : CodeGenerationCycleOutputType.CreateDDLSQL;
			// one task per database: the task of the project for the output type, for that database and its catalogs.
			Func<List<CodeGenerationTaskBase>> taskProducer = () => driverIDs.Select(driverID =>
				{
					var task = project.GetAllCodeGenerationTasksForOutputType(outputType).OfType<DDLSQLCodeGenerationTask>().First();
					task.ForSpecificDatabase = driverID;
					task.CatalogsToProcess = project.MetaData.GetMetaDataForDriverID(driverID)?.PopulatedCatalogs.ToList() ?? new List<DBCatalog>();
					return (CodeGenerationTaskBase)task;
				}).ToList();
			List<CodeGenerationTaskBase> tasksToPerform;
			bool useDebugBuild = false;
			if(showTaskViewer)
			{
				using(var viewer = new CodeGenerationTaskViewer(outputType, taskProducer))
				{
					if(viewer.ShowDialog(_mainWindow) != DialogResult.OK)
					{
						return;
					}
					tasksToPerform = viewer.BoundTasks.ToList();
					useDebugBuild = viewer.UseDebugBuild;
				}
			}
			else
			{
				tasksToPerform = taskProducer();
			}
			// after the export the changes exported are no longer pending: the post-export steps run for each database, and the export is signalled.
			this.PerformCodeGenerationTasks(tasksToPerform, ContextSensitiveState.CodeGenerated, postExportAction, useDebugBuild, () =>
				{
					foreach(var task in tasksToPerform.OfType<DDLSQLCodeGenerationTask>().Where(t => t.IsEnabled))
					{
						project.PerformPostDDLSQLExportActions(task.ForSpecificDatabase, task.CatalogsToProcess);
					}
					GuiStateSingleton.GetInstance().ProjectController.RaiseDDLSQLExported();
				});
		}


		/// <summary>
		/// Performs the enabled code generation tasks of the tasks specified with the generator, in the background. The progress is shown in the 
		/// status bar, the log in the application output. Afterwards, on the ui thread, postSuccessAction runs if all tasks succeeded, then postAction.
		/// </summary>
		private void PerformCodeGenerationTasks(List<CodeGenerationTaskBase> tasks, ContextSensitiveState stateAfterSuccess, Action postAction, bool useDebugBuild, 
												Action postSuccessAction = null)
		{
			var tasksToPerform = tasks?.Where(t => t.IsEnabled).ToList();
			if((tasksToPerform == null) || (tasksToPerform.Count <= 0))
			{
				return;
			}
			var configuration = CoreStateSingleton.GetInstance().ConfigurationSettings;
			_mainWindow.InitStatusBarProgressBar(tasksToPerform.Count);
			ParallelWorkBrokerSingleton.GetInstance().QueueWork(() =>
				{
					bool allSucceeded = true;
					foreach(var task in tasksToPerform)
					{
						var generator = new Generator
										{
											LogLineHandler = (line, source, isVerbose, appendNewLine) => _mainWindow.LogLineToApplicationOutputWindow(line, source, isVerbose, appendNewLine),
											AlwaysBuildTemplatesUsingDebugBuild = useDebugBuild
										};
						allSucceeded &= generator.Start(task, configuration, false);
						_mainWindow.MoveStatusBarProgressBar();
					}
					_mainWindow.BeginInvoke((MethodInvoker)(() =>
						{
							MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.GeneralOperations, allSucceeded ? "Code generation completed." 
																																			: "Code generation completed with errors. See the application output.", 
																						!allSucceeded, false);
							if(allSucceeded)
							{
								FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(stateAfterSuccess, true);
								postSuccessAction?.Invoke();
							}
							postAction?.Invoke();
						}));
				}, DispatchQueueType.CodeGenerationQueue);
		}


		/// <summary>
		/// Refreshes the code generation meta-data (frameworks, templates, tasks), after which the auto code generation state is shown again.
		/// </summary>
		internal void PerformRefreshCodeGenerationMetaData()
		{
			try
			{
				_mainWindow.Cursor = Cursors.WaitCursor;
				CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(GuiStateSingleton.GetInstance().Preferences, GuiStateSingleton.GetInstance().CurrentProject);
				MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.GeneralOperations, "Code generation meta-data refreshed.");
			}
			finally
			{
				_mainWindow.Cursor = Cursors.Default;
			}
			_mainWindow.PerformPostSettingsEditActions();
		}


		/// <summary>
		/// Rescans the type converters and the type import files, so the ones added since the start are available.
		/// </summary>
		internal void PerformRescanTypeConvertersAndTypeImportFilesAction()
		{
			var coreState = CoreStateSingleton.GetInstance();
			coreState.LoadedTypeConverterStore.ProbeTypeConvertersAndTypeImports(coreState.TypeConvertersRootFolder, string.Empty);
			MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.GeneralOperations, "Type converters and type import files rescanned.");
		}


		/// <summary>
		/// Retrieves relational model data from a database into the project through the meta-data retrieval wizard. If the project has 
		/// relational model data of that database already, it's refreshed with the data retrieved, and the log of the refresh is shown.
		/// </summary>
		internal void PerformAddMetaDataFromDatabaseAction()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			using(var wizard = new MetaDataRetrievalWizard())
			{
				if(wizard.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return;
				}
				this.BeginUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
				try
				{
					string driverID = wizard.DriverUsed.DBDriverID;
					if(project.GetAllDriverIDsOfDatabasesWithMetaDataInProject().Contains(driverID))
					{
						var refreshLog = project.RefreshMetaData(driverID, wizard.PopulatedCatalogs, GuiStateSingleton.GetInstance().Preferences, 
																 Enum.GetValues(typeof(ProgressCallBack)).Cast<ProgressCallBack>().ToDictionary(c => c, c => (object)null));
						new LogNodeViewer(refreshLog, "Relational model data refresh results", LogViewerContext.SyncRelationalModelDataLog).ShowDialog(_mainWindow);
					}
					else
					{
						project.AddMetaData(wizard.DriverUsed, wizard.PopulatedCatalogs);
					}
					_mainWindow.ShowErrorsInApplicationOutputWindow(wizard.PopulatedCatalogs.ToList());
				}
				finally
				{
					this.EndUIBatchUpdate(BatchUIUpdateNotificationElementType.ProjectExplorer | BatchUIUpdateNotificationElementType.CatalogExplorer);
				}
			}
			PerformInitializeSyncSources();
			_mainWindow.VisualizeMetaData();
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.RelationalModelDataRetrieved, true);
		}


		/// <summary>
		/// Adds an empty relational model data container for a database the user picks, to which the model is mapped (model first).
		/// </summary>
		internal void PerformAddMetaAndMappingDataStorageForDatabaseAction()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			using(var selector = new DatabaseTypeSelectorForm())
			{
				if(selector.ShowDialog(_mainWindow) != DialogResult.OK || string.IsNullOrEmpty(selector.SelectedDriverID))
				{
					return;
				}
				var driver = CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(selector.SelectedDriverID, false);
				if(driver == null)
				{
					return;
				}
				project.AddEmptyMetaAndMappingDataStore(driver);
			}
			PerformInitializeSyncSources();
			_mainWindow.VisualizeMetaData();
			FeatureHintManagerSingleton.GetInstance().SetCurrentContextSensitiveState(ContextSensitiveState.RelationalModelDataContainerCreated, true);
		}


		/// <summary>
		/// Imports data from another source into the project through an importer the user picks in the import wizard.
		/// </summary>
		internal void PerformImportDataAction()
		{
			if((GuiStateSingleton.GetInstance().CurrentProject == null) || !CoreStateSingleton.GetInstance().LoadedImporterStore.Any())
			{
				return;
			}
			ImportableData dataToImport;
			using(var wizard = new ImportDataRetrievalWizard())
			{
				if(wizard.ShowDialog(_mainWindow) != DialogResult.OK)
				{
					return;
				}
				var importer = wizard.ImporterToUse;
				if(importer == null)
				{
					return;
				}
				importer.ImportSuperTypesAutomatically = wizard.ImportSuperTypesAutomatically;
				importer.ImportMappingsAndRelationalModelData = wizard.ImportMappingsAndRelationalModelData;
				var progressViewer = new ProgressViewerStarter();
				try
				{
					progressViewer.Show(_mainWindow);
					importer.SetCallBacks(progressViewer.GetAllCallBacks());
					dataToImport = importer.GetSecondLevelInfo(wizard.ElementsToImport);
				}
				finally
				{
					progressViewer.Close();
				}
			}
			if(dataToImport != null)
			{
				this.PerformDataImportIntoProject(dataToImport);
			}
		}
		#endregion


		#region Tabs, files and screens
		/// <summary>
		/// Opens the files dropped on the designer: a project file is opened as the project, other files in the text editor.
		/// </summary>
		/// <param name="droppedFilenames">The filenames dropped.</param>
		internal void PerformFileDropAction(Array droppedFilenames)
		{
			this.PerformFileDropAction(droppedFilenames, null);
		}


		/// <summary>
		/// Opens the files dropped on the designer: a project file is opened as the project, other files in the text editor, in the languages known
		/// for their extension (else as plain text), which runs the post save action after a save.
		/// </summary>
		/// <param name="droppedFilenames">The filenames dropped.</param>
		/// <param name="postSaveAction">The action to run after a file has been saved. Can be null.</param>
		internal void PerformFileDropAction(Array droppedFilenames, Action<string> postSaveAction)
		{
			if(droppedFilenames == null)
			{
				return;
			}
			var filenames = droppedFilenames.Cast<object>().Select(f => f as string).Where(f => !string.IsNullOrEmpty(f)).ToList();
			var projectFile = filenames.FirstOrDefault(f => string.Equals(Path.GetExtension(f), ".galberaj", StringComparison.OrdinalIgnoreCase));
			if(projectFile != null)
			{
				this.PerformOpenProjectAction(projectFile);
			}
			var codeGenerationMetaData = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			var filesToEdit = filenames.Where(f => f != projectFile)
									   .Select(f => new { Filename = f, Languages = codeGenerationMetaData.GetLanguagesForFileExtension(Path.GetExtension(f).ToLowerInvariant()) })
									   .Select(f => new EditableFileInfo(null, f.Languages?.Value1 ?? "Plain Text", f.Filename, f.Languages?.Value2 ?? string.Empty))
									   .ToList();
			if(filesToEdit.Count > 0)
			{
				this.OpenEditableFilesInTextEditor(filesToEdit, postSaveAction);
			}
		}


		/// <summary>
		/// Sets the icon of the tab opened for the key specified to the icon of the tab's contents.
		/// </summary>
		private void ResetIconOnTab(object tabKey)
		{
			var tabContents = GuiStateSingleton.GetInstance().GetTabControlForInvolvedObject(tabKey);
			var document = tabContents == null ? null : _mainWindow.GetMdiTabForKey(tabContents);
			if((document != null) && (tabContents is IIconProvider iconProvider))
			{
				document.Image = iconProvider.Icon;
			}
		}


		/// <summary>
		/// Opens the url specified in the browser. A key of the help urls in the resources is resolved to the url.
		/// </summary>
		/// <param name="urlOrResourceKey">The url or the key of a url in the resources.</param>
		internal void NavigateToMoreInformationURL(string urlOrResourceKey)
		{
			if(string.IsNullOrEmpty(urlOrResourceKey))
			{
				return;
			}
			string url = Resources.ResourceManager.GetString(urlOrResourceKey) ?? urlOrResourceKey;
			Process.Start(url);
		}


		/// <summary>
		/// Adds the feature hints per context sensitive state: after the model has been changed the project is to be validated (a successful
		/// validation leaves those states), and a successfully validated project can be used for code generation.
		/// </summary>
		internal void InitializeContextSensitiveStates()
		{
			var manager = FeatureHintManagerSingleton.GetInstance();
			manager.AddFeatureHint(new FeatureHint("Validate the project", "Validates the project and shows the errors and warnings found.", () => this.PerformProjectValidationAction(true)),
								   new List<ContextSensitiveState> { ContextSensitiveState.ProjectElementsReverseEngineered, ContextSensitiveState.EntityCreated, 
																	 ContextSensitiveState.DerivedElementCreated, ContextSensitiveState.DerivedModelCreated });
			manager.AddFeatureHint(new FeatureHint("Generate source code", "Generates source code from the project.", this.PerformGenerateSourceCodeAction),
								   new List<ContextSensitiveState> { ContextSensitiveState.ProjectSuccessfullyValidated });
		}


		/// <summary>
		/// Shows the quick model editor, in which elements are created through text commands.
		/// </summary>
		internal void ShowQuickModelEditor()
		{
			if(GuiStateSingleton.GetInstance().CurrentProject == null)
			{
				return;
			}
			this.OpenFormInMdiHost(GuiConstants.QuickModelInstanceID, () => new QuickModelEditor());
		}


		/// <summary>
		/// Shows the presets viewer.
		/// </summary>
		internal void ShowPresetsViewer()
		{
			this.OpenFormInMdiHost(GuiConstants.PresetsViewerInstanceID, () => new PresetsViewer());
		}


		/// <summary>
		/// Shows the template bindings viewer.
		/// </summary>
		internal void ShowTemplateBindingsViewer()
		{
			this.OpenFormInMdiHost(GuiConstants.TemplateBindingsViewerInstanceID, () => new TemplateBindingsViewer());
		}


		/// <summary>
		/// Shows the general entity editor: one tab in which any entity can be edited, the entity selected in the project explorer.
		/// </summary>
		internal void ShowGeneralEntityEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralEntityEditorInstanceID, () => new EntityEditor("General Entity Editor"));
		}


		/// <summary>
		/// Shows the general value type editor: one tab in which any value type can be edited, the value type selected in the project explorer.
		/// </summary>
		internal void ShowGeneralValueTypeEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralValueTypeEditorInstanceID, () => new ValueTypeEditor("General Value Type Editor"));
		}


		/// <summary>
		/// Shows the general typed list editor: one tab in which any typed list can be edited, the typed list selected in the project explorer.
		/// </summary>
		internal void ShowGeneralTypedListEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralTypedListEditorInstanceID, () => new TypedListEditor("General Typed List Editor"));
		}


		/// <summary>
		/// Shows the general typed view editor: one tab in which any typed view can be edited, the typed view selected in the project explorer.
		/// </summary>
		internal void ShowGeneralTypedViewEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralTypedViewEditorInstanceID, () => new TypedViewEditor("General Typed View Editor"));
		}


		/// <summary>
		/// Shows the general stored procedure call editor: one tab in which any stored procedure call can be edited, the call selected in the 
		/// project explorer.
		/// </summary>
		internal void ShowGeneralSPCallEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralSPCallEditorInstanceID, () => new SPCallEditor("General Stored Procedure Call Editor"));
		}


		/// <summary>
		/// Shows the general table valued function call editor: one tab in which any table valued function call can be edited, the call selected
		/// in the project explorer.
		/// </summary>
		internal void ShowGeneralTvfCallEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralTvfCallEditorInstanceID, () => new TvfCallEditor("General Table Valued Function Call Editor"));
		}


		/// <summary>
		/// Shows the general derived element editor: one tab in which any root document of a derived model can be edited, the root document 
		/// selected in the project explorer.
		/// </summary>
		internal void ShowGeneralDerivedElementEditor()
		{
			this.ShowGeneralEditor(GuiConstants.GeneralDerivedElementEditorInstanceID, () => new RootDocumentEditor("General Derived Element Editor"));
		}


		/// <summary>
		/// Opens the general editor with the key specified, made by the creator specified, and shows the element selected in the project explorer
		/// in it (the OpenXInGeneric*Editor methods, which the explorer calls when its selection changes).
		/// </summary>
		private void ShowGeneralEditor(string tabKey, Func<Control> editorCreator)
		{
			this.OpenFormInMdiHost(tabKey, editorCreator);
			_mainWindow.ProjectExplorerControl.OpenSelectedElementsInGenericEditors();
		}
		#endregion


		#region Reverse engineering overloads for a driver
		/// <summary>
		/// Reverse engineers entities from the tables of the database of the driver specified (the only or the main one if empty).
		/// </summary>
		internal void PerformReverseEngineerEntitiesFromTablesAction()
		{
			this.PerformReverseEngineerEntitiesFromTargetsAction(ProjectElementMapTargetElementType.Table);
		}


		/// <summary>
		/// Reverse engineers entities from the views of the database (the only or the main one).
		/// </summary>
		internal void PerformReverseEngineerEntitiesFromViewsAction()
		{
			this.PerformReverseEngineerEntitiesFromTargetsAction(ProjectElementMapTargetElementType.View);
		}


		/// <summary>
		/// Reverse engineers typed views from the targets of the type specified in the database of the driver specified (the only or the main 
		/// one if empty).
		/// </summary>
		internal void PerformReverseEngineerTypedViewsFromTargetsAction(ProjectElementMapTargetElementType targetType, string driverId)
		{
			var theDriverId = string.IsNullOrEmpty(driverId) ? GetFirstDriverIdFromProject() : driverId;
			if(string.IsNullOrEmpty(theDriverId))
			{
				return;
			}
			this.PerformReverseEngineerTypedViewsFromTargetsAction(GuiStateSingleton.GetInstance().CurrentProject.MetaData.GetAllMappingTargets(theDriverId)
																					 .Where(mt => mt.ElementType == targetType));
		}


		/// <summary>
		/// Creates stored procedure calls for the stored procedures in the database of the driver specified (the only or the main one if empty).
		/// </summary>
		internal void PerformReverseEngineerSPCallsFromTargetsAction(string driverId)
		{
			var theDriverId = string.IsNullOrEmpty(driverId) ? GetFirstDriverIdFromProject() : driverId;
			if(string.IsNullOrEmpty(theDriverId))
			{
				return;
			}
			this.PerformReverseEngineerSPCallsFromTargetsAction(GuiStateSingleton.GetInstance().CurrentProject.MetaData.GetAllMappingTargets(theDriverId)
																			 .Where(mt => mt.ElementType == ProjectElementMapTargetElementType.StoredProcedure));
		}


		/// <summary>
		/// Creates table valued function calls for the table valued functions in the database of the driver specified (the only or the main one 
		/// if empty).
		/// </summary>
		internal void PerformReverseEngineerTvfCallsFromTargetsAction(string driverId)
		{
			var theDriverId = string.IsNullOrEmpty(driverId) ? GetFirstDriverIdFromProject() : driverId;
			if(string.IsNullOrEmpty(theDriverId))
			{
				return;
			}
			this.PerformReverseEngineerTvfCallsFromTargetsAction(GuiStateSingleton.GetInstance().CurrentProject.MetaData.GetAllMappingTargets(theDriverId)
																			  .Where(mt => mt.ElementType == ProjectElementMapTargetElementType.TableValuedFunction));
		}
		#endregion
	}
}
