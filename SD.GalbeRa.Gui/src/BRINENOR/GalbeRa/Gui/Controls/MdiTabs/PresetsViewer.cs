using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// User control which views the found presets and allows the copying of presets.
	/// </summary>
	public partial class PresetsViewer : DevExpress.XtraEditors.XtraUserControl, IIconProvider
	{
		#region Nested types

		/// <summary>
		/// Values index into _runQueueIcons in the order the designer inserts the images (0
		/// TaskGroup through 6 CatalogsIcon_v5), so reordering members here or in the image
		/// collection changes which icon every run queue node shows.
		/// </summary>
		private enum IconIndex
		{
			TasksIcon = 0,
			TaskIcon,
			ParametersIcon,
			ParameterIcon,
			AssemblyIcon,
			TaskPerformerClassIcon,
			ForSpecificDatabaseIcon
		}

		/// <summary>
		/// Stored in each node's tag as NodeTypeSpecification; FindNodeOfType relies on it to
		/// locate a child node, such as the parameters root, under a task node.
		/// </summary>
		private enum RunQueueNodeType
		{
			TaskGroupNode,
			ForSpecificDatabaseNode,
			TaskNode,
			AssemblyNode,
			TaskPerformerClassNode,
			ParametersRootNode,
			ParameterNode
		}

		#endregion

		private Preset _activePreset;
		private string _selectedPlatformName;
		private string _selectedFrameworkName;
		private string _selectedTemplateGroup;
		private bool _suppressEvents;
		private Control _activeControl;

		/// <summary>
		/// Initializes a new instance of the <see cref="PresetsViewer"/> class.
		/// </summary>
		public PresetsViewer()
		{
			InitializeComponent();
			this.Text = "Presets Viewer";
			this.Icon = Resources.PresetsViewerIcon_v5;
			_selectedPlatformName = string.Empty;
			_selectedFrameworkName = string.Empty;
			_suppressEvents = false;
		}


		/// <summary>
		/// Visualizes the filter contents, by obtaining the information from the CodeGenerationMetaDataStore and setting it
		/// in this object. 
		/// </summary>
		internal void VisualizeFilterContents()
		{
			try
			{
				// Repopulating the data sources and assigning EditValue raises EditValueChanged on
				// each filter box; while this flag is set FilterElement_EditValueChanged ignores
				// those, so the preset list is rebuilt once afterwards by the caller, not once per
				// box.
				_suppressEvents = true;

				// The current selections are read before the data sources are replaced, so a
				// refresh of the metadata store keeps what the user had picked instead of falling
				// back to <Any>.
				string selectedFramework = (_frameworkComboBox.EditValue as string) ?? string.Empty;
				string selectedPlatform = (_platformComboBox.EditValue as string) ?? string.Empty;
				string selectedTemplateGroup = (_templateGroupComboBox.EditValue as string) ?? string.Empty;
				
				var store = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;

				// first the frameworks
				var frameworkList = new BindingList<Pair<string, string>> { new Pair<string, string>("<Any>", String.Empty) };
				foreach(var fx in store.Frameworks.OrderBy(f=>f.Name))
				{
					frameworkList.Add(new Pair<string, string>(fx.Name, fx.Name));
				}
				_frameworkComboBox.Properties.DataSource = frameworkList;
				if(frameworkList.Count > 0)
				{
					// The list always holds at least the <Any> entry, so this branch always runs;
					// the drop-down shows at most 15 rows, e.g. 40 frameworks plus <Any> gives 15
					// rows, 3 plus <Any> gives 4.
					_frameworkComboBox.Properties.DropDownRows = Math.Min(15, frameworkList.Count);
				}
				
				// then the platforms.
				var platformList = new BindingList<Pair<string, string>> { new Pair<string, string>("<Any>", String.Empty) };
				foreach(var platform in store.Platforms.OrderBy(p=>p.Name))
				{
					platformList.Add(new Pair<string, string>(platform.Name, platform.Name));
				}
				_platformComboBox.Properties.DataSource = platformList;
				if(platformList.Count > 0)
				{
					_platformComboBox.Properties.DropDownRows = Math.Min(15, platformList.Count);
				}

				// next the template groups
				var templateGroupList = new BindingList<Pair<string, string>> { new Pair<string, string>("<Any>", String.Empty) };
				foreach(var templateGroupName in store.TemplateGroups.Keys.OrderBy(s=>s))
				{
					templateGroupList.Add(new Pair<string, string>(templateGroupName, templateGroupName));
				}
				_templateGroupComboBox.Properties.DataSource = templateGroupList;
				if(templateGroupList.Count > 0)
				{
					// too many rows is annoying so we restrict the amount of rows to a fixed amount, or the number of rows if that is smaller.
					_templateGroupComboBox.Properties.DropDownRows = Math.Min(15, templateGroupList.Count);
				}

				// defaults for these list boxes
				var currentProject = GuiStateSingleton.GetInstance().CurrentProject;
				// The project's target framework is only a default: it is applied when nothing was
				// chosen before, and an existing choice, including one from before a store
				// refresh, wins over it.
				if(currentProject == null || string.IsNullOrEmpty(currentProject.TargetFrameworkName))
				{
					_frameworkComboBox.EditValue = selectedFramework;
				}
				else
				{
					// use the targetframeworkname only if nothing was selected before.
					_frameworkComboBox.EditValue = string.IsNullOrEmpty(selectedFramework) ? currentProject.TargetFrameworkName : selectedFramework;
				}
				_platformComboBox.EditValue = selectedPlatform;
				_templateGroupComboBox.EditValue = selectedTemplateGroup;
			}
			finally
			{
				_suppressEvents = false;
			}
		}


		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Control.Load" /> event.
		/// </summary>
		/// <param name="e">The e.</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Detached again in Dispose; without that the store would keep this control alive and
			// call into it after disposal.
			CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ContentRefreshed += CodeGenerationMetaDataStoreContentRefreshed;
			ResetGuiBindings();
		}

		/// <summary>
		/// Inheriting classes should override this method to handle the leave event.
		/// Called before the Leave event occurs.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnLeave(EventArgs e)
		{
			// Remembers which direct child held focus when the tab is left, so OnEnter can restore
			// it; stays null if no direct child contained focus.
			_activeControl = null;
			foreach(Control control in Controls)
			{
				if(control.ContainsFocus)
				{
					_activeControl = control;
					break;
				}
			}
			base.OnLeave(e);
		}


		/// <summary>
		/// Inheriting classes should override this method to handle the enter event.
		/// Called before the Enter event occurs.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
		protected override void OnEnter(EventArgs e)
		{
			if(_activeControl != null)
			{
				// this has to happen on a delegate. 
				BeginInvoke(new Action(() => _activeControl.Focus()));
			}
			base.OnEnter(e);
		}


		/// <summary>
		/// Resets presets found in this viewer in gui
		/// </summary>
		private void ResetGuiBindings()
		{
			// Filters must be filled first, because ReflectBindingsInGui reads the filter boxes to
			// choose which presets to list.
			VisualizeFilterContents();
			ReflectBindingsInGui();
		}

        
		/// <summary>
		/// Obtains the selected filter values (Platform, Framework, Template group) from the gui for filtering in the presets list.
		/// </summary>
		private void ObtainSelectedFilterValues()
		{
			string frameworkName = _frameworkComboBox.EditValue as string;
			_selectedFrameworkName = frameworkName ?? string.Empty;
			frameworkName = _platformComboBox.EditValue as string;
			_selectedPlatformName = frameworkName ?? string.Empty;
			frameworkName = _templateGroupComboBox.EditValue as string;
			_selectedTemplateGroup = frameworkName ?? string.Empty;
		}

		
		/// <summary>
		/// Reflects the bindings in Presets information into the gui here, it updates the textboxes, etc. and (re)loads the presets matching the filter values.
		/// </summary>
		private void ReflectBindingsInGui()
		{
			// remember currently selected presetname
			string currentActivePresetName = _activePreset == null ? string.Empty : _activePreset.Name;
			// clear the selected preset.
			_activePreset = null;
			// clear the bound texts.
			_presetFilename.Text = string.Empty;
			_mainToolTip.SetToolTip(_presetFilename, string.Empty);
			_editPresetAsXmlButton.Enabled = false;
			_presetsComboBox.Properties.DataSource = null;
			_presetsComboBox.EditValue = null;
			// Passing null clears the run queue tree, so no stale tasks stay visible when no
			// preset matches the filters.
			ViewSelectedRunQueue(null);
			// obtain selected filter values: we read selected platform, framework and template group here into properties
			ObtainSelectedFilterValues();

			// obtain the presets matching the filter values.
			List<Preset> presets = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.LoadedPresetManager.GetPresetsWithFilter(_selectedPlatformName, _selectedTemplateGroup, _selectedFrameworkName, false, false);
			// Ordinal comparison gives a stable, culture-independent order, e.g. "Zeta" sorts
			// before "alpha" because upper case comes first.
			presets.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.Ordinal));
			_presetsComboBox.Properties.DataSource = new BindingList<Preset>(presets);
			if(presets.Count > 0)
			{
				var activePreset = presets.FirstOrDefault(p => p.Name == currentActivePresetName);
				if(activePreset == null)
				{
					// the found list of presets doesn't contain this element anymore. Select the first one.
					_presetsComboBox.ItemIndex = 0;
				}
				else
				{
					// select the found preset
					_presetsComboBox.EditValue = activePreset;
				}
				// Capped at 15 rows in the same way as the filter boxes.
				_presetsComboBox.Properties.DropDownRows = Math.Min(15, presets.Count);
			}
		}
		
		
		/// <summary>
		/// actual bindings of presets found are reflected here, so this raw viewer will be filled with all information.
		/// </summary>
		private void ReflectSelectedPresetInGui()
		{
			// A null value occurs while the preset list is cleared or rebound; the details then
			// stay as ReflectBindingsInGui cleared them.
			if(_presetsComboBox.EditValue == null)
			{
				return;
			}

			_editPresetAsXmlButton.Enabled = true;
			
			_activePreset = (Preset)_presetsComboBox.EditValue;
			_presetFilename.Text = _activePreset.Filename;
			_mainToolTip.SetToolTip(_presetFilename, _activePreset.Filename);
			_isDefaultCheckBox.Checked = _activePreset.IsDefault;		
			_createdByTextBox.Text = _activePreset.CreatedBy;
			
			// view the run queue as constructed from the preset, applied using the current filter settings, so the user can see what's exactly run. 
			var taskManager = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.LoadedTaskManager;
			var presetToView = _activePreset;
			// the platformname, templategroup and framworkname to use are the one selected in the filter boxes, and if that's not given, the first element.
			string platformNameToUse = !string.IsNullOrEmpty(_selectedPlatformName) ? _selectedPlatformName : _activePreset.SupportedPlatforms.FirstOrDefault() ?? string.Empty;
			string templateGroupToUse = !string.IsNullOrEmpty(_selectedTemplateGroup) ? _selectedTemplateGroup : _activePreset.SupportedTemplateGroups.FirstOrDefault() ?? string.Empty;
			string frameworkNameToUse = !string.IsNullOrEmpty(_selectedFrameworkName) ? _selectedFrameworkName : _activePreset.SupportedFrameworks.FirstOrDefault() ?? string.Empty;
			var toView = taskManager.CreateRunQueueFromPreset(presetToView, platformNameToUse, templateGroupToUse, frameworkNameToUse);
			ViewSelectedRunQueue(toView);
		}
		
        
		/// <summary>
		/// views the passed runqueue into the listview
		/// </summary>
		/// <param name="toView">To view.</param>
		private void ViewSelectedRunQueue(RunQueue toView)
		{
			// Nodes are rebuilt inside an unbound load so the tree does not redraw for every node
			// added; EndUnboundLoad must always follow, including when toView is null.
			_runQueueTreeView.BeginUnboundLoad();
			_runQueueTreeView.Nodes.Clear();
			if(toView != null)
			{
				var parentNode = _runQueueTreeView.CreateNewTreeListNode(null, "Run queue", RunQueueNodeType.TaskGroupNode, null, (int)IconIndex.TasksIcon);
				// Only Task and TaskGroup elements are shown; any other element type is skipped.
				foreach(TaskGroupElement taskGroupElement in toView)
				{
					switch(taskGroupElement.Type)
					{
						case TaskGroupElementType.Task:
							var taskToView = (Task)taskGroupElement;
							CreateTaskNode(parentNode, taskToView);
							break;
						case TaskGroupElementType.TaskGroup:
							var groupToView = (TaskGroup)taskGroupElement;
							ViewTaskGroup(parentNode, groupToView);
							break;
					}
				}
				parentNode.Expanded = true;
				_runQueueTreeView.FocusedNode = parentNode;
				_runQueueTreeView.CalculateBestFitColumns();
			}
			_runQueueTreeView.EndUnboundLoad();
		}
		
        
		/// <summary>
		/// Creates the tasknode in the passed treenode for the task passed in parameter toViewTask
		/// </summary>
		/// <param name="parentNode">Parent node where the grouptasknode should be put under as a child.</param>
		/// <param name="taskToView">The task to view.</param>
		private void CreateTaskNode(TreeListNode parentNode, Task taskToView)
		{
			// Child nodes are created in a fixed order; the parameters root must exist before
			// RefreshTaskParameterNodes, which finds it by node type.
			var taskNode = _runQueueTreeView.CreateNewTreeListNode(parentNode, taskToView.DisplayName, RunQueueNodeType.TaskNode, taskToView, (int)IconIndex.TaskIcon, !taskToView.IsEnabled);
			_runQueueTreeView.CreateAndAddNewTreeListNode(taskNode, "Assembly: " + taskToView.AssemblyFilename, RunQueueNodeType.AssemblyNode, taskToView, (int)IconIndex.AssemblyIcon, !taskToView.IsEnabled);
			_runQueueTreeView.CreateAndAddNewTreeListNode(taskNode, "TaskPerformer class: " + taskToView.TaskPerformerClass, RunQueueNodeType.TaskPerformerClassNode, taskToView, (int)IconIndex.TaskPerformerClassIcon, !taskToView.IsEnabled);
			_runQueueTreeView.CreateAndAddNewTreeListNode(taskNode, "For specific database: " + TaskGroupElement.CreateDescriptionForForSpecificDatabaseProperty(taskToView.ForSpecificDatabase), RunQueueNodeType.ForSpecificDatabaseNode, taskToView, (int)IconIndex.ForSpecificDatabaseIcon, !taskToView.IsEnabled);
			_runQueueTreeView.CreateAndAddNewTreeListNode(taskNode, "Parameters", RunQueueNodeType.ParametersRootNode, taskToView, (int)IconIndex.ParametersIcon, !taskToView.IsEnabled);
			RefreshTaskParameterNodes(taskNode, taskToView);
			// Called with true so dimming follows only the task's own flag here; a disabled
			// enclosing group dims it again afterwards through ViewTaskGroup.
			ReflectEnableFlagForElementNode(taskNode, taskToView.IsEnabled);
		}


		private static TreeListNode FindNodeOfType(TreeListNode parent, RunQueueNodeType typeToSearch)
		{
			// Every node created here carries a TagEntry<RunQueueNodeType> as its tag; a node with
			// another tag type would make this cast throw.
			return parent.Nodes.AsEnumerable().FirstOrDefault(t => ((TagEntry<RunQueueNodeType>)t.Tag).NodeTypeSpecification == typeToSearch);
		}
		
        
		/// <summary>
		/// Views the task group passed in toViewGroup recursively
		/// </summary>
		/// <param name="parentNode">Parent node where this grouptask node should be put under as a child.</param>
		/// <param name="groupToView">The group to view.</param>
		private void ViewTaskGroup(TreeListNode parentNode, TaskGroup groupToView)
		{
			var groupNode = _runQueueTreeView.CreateAndAddNewTreeListNode(parentNode, groupToView.DisplayName, RunQueueNodeType.TaskGroupNode, groupToView, (int)IconIndex.TasksIcon, !groupToView.IsEnabled);
			_runQueueTreeView.CreateAndAddNewTreeListNode(groupNode, "For specific database: " + TaskGroupElement.CreateDescriptionForForSpecificDatabaseProperty(groupToView.ForSpecificDatabase), RunQueueNodeType.ForSpecificDatabaseNode, groupToView, (int)IconIndex.ForSpecificDatabaseIcon, !groupToView.IsEnabled);

			foreach(TaskGroupElement taskGroupElement in groupToView)
			{
				switch(taskGroupElement.Type)
				{
					case TaskGroupElementType.Task:
						var taskToView = (Task)taskGroupElement;
						CreateTaskNode(groupNode, taskToView);
						break;
					case TaskGroupElementType.TaskGroup:
						var innerGroupToView = (TaskGroup)taskGroupElement;
						ViewTaskGroup(groupNode, innerGroupToView);
						break;
				}
			}
			// if this group element is not enabled, all elements below this element obtain the default disabled look. 
			if(!groupToView.IsEnabled)
			{
				ReflectEnableFlagForElementNode(groupNode, false);
			}
			if(groupNode != null)
			{
				groupNode.Expanded = true;
			}
		}


		/// <summary>
		/// Refreshes the task parameter nodes in the treenode passed in taskNode, using the task passed in taskToView.
		/// </summary>
		/// <param name="taskNode">Task node.</param>
		/// <param name="taskToView">The task to view.</param>
		private void RefreshTaskParameterNodes(TreeListNode taskNode, Task taskToView)
		{
			TreeListNode parameterRootNode = FindNodeOfType(taskNode, RunQueueNodeType.ParametersRootNode);
			if(parameterRootNode == null)
			{
				return;
			}
			// With no parameters the root node stays as an empty "Parameters" entry.
			if(taskToView.Parameters.Count <= 0)
			{
				return;
			}

			parameterRootNode.Nodes.Clear();
			foreach(TaskParameter toView in taskToView.Parameters.Values)
			{
				_runQueueTreeView.CreateAndAddNewTreeListNode(parameterRootNode, string.Format("{0} = {1}", toView.Name, toView.Value), RunQueueNodeType.ParameterNode, taskToView, (int)IconIndex.ParameterIcon, !taskToView.IsEnabled);
			}
		}
		
		
		/// <summary>
		/// Toggles the disabled color of the node passed in elementNode based on the value passed in valueToSet and the internal state of the
		/// task/grouptask. If valueToSet is false it is assumed it's the parent who's not enabled, disabling all sub nodes anyway.
		/// </summary>
		/// <param name="elementNode">Element node.</param>
		/// <param name="valueToSet">The value to set.</param>
		private void ReflectEnableFlagForElementNode(TreeListNode elementNode, bool valueToSet)
		{
			// obtain the data:
			var taskGroupElement = (TaskGroupElement)((TagEntry<RunQueueNodeType>)elementNode.Tag).RepresentedObject;
			if(taskGroupElement == null)
			{
				return;
			}

			switch(taskGroupElement.Type)
			{
				case TaskGroupElementType.Task:
					// A node is dimmed when either the element itself or any ancestor is disabled;
					// valueToSet carries the ancestors' state down.
					_runQueueTreeView.ToggleFontDimmingForNode(elementNode, !(taskGroupElement.IsEnabled && valueToSet));
					foreach(TreeListNode childNode in elementNode.Nodes)
					{
						_runQueueTreeView.ToggleFontDimmingForNode(childNode, !(taskGroupElement.IsEnabled && valueToSet));
					}
					break;
				case TaskGroupElementType.TaskGroup:
					_runQueueTreeView.ToggleFontDimmingForNode(elementNode, !(taskGroupElement.IsEnabled && valueToSet));
					foreach(TreeListNode childNode in elementNode.Nodes)
					{
						// Passing the combined flag down means a disabled group dims its entire
						// subtree regardless of the children's own flags.
						ReflectEnableFlagForElementNode(childNode, (valueToSet && taskGroupElement.IsEnabled));
					}
					break;
			}
		}


		/// <summary>
		/// Handles loading of current selected preset as xml
		/// </summary>
		private void HandleEditCurrentSelectedPresetAsXml()
		{
			if(_activePreset == null)
			{
				return;
			}
			OpenPresetAsXml(_activePreset.Filename);
		}


		/// <summary>
		/// Opens the preset at the specified filename as xml in an editor, reloading the preset file when it's used.
		/// </summary>
		private void OpenPresetAsXml(string filename)
		{
			// Runs when the opened file is used, so the store rereads the preset from disk; the
			// ContentRefreshed handler then rebuilds this viewer.
			Action<string> useAction = delegate(string file)
			{
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ReloadPresetFile(file); 

			};
			GuiStateSingleton.GetInstance().GuiController.PerformFileDropAction(new [] {filename}, useAction);
		}


		/// <summary>
		/// Handles new preset creation and saving. 
		/// </summary>
		private void HandleNewPresetButtonClick()
		{
			var newPreset = Preset.CreateEmptyNewPreset();
			// leave the selection of templategroup/framework/platform as it is, put them defaults in for this new preset.
			ObtainSelectedFilterValues();
			// A new preset always gets one template group; "General" is used when the filter is
			// <Any>, while framework and platform are left empty in that case.
			newPreset.SupportedTemplateGroups.Add(!string.IsNullOrEmpty(_selectedTemplateGroup) ? _selectedTemplateGroup : "General");
			if(!string.IsNullOrEmpty(_selectedFrameworkName))
			{
				newPreset.SupportedFrameworks.Add(_selectedFrameworkName);
			}
			if(!string.IsNullOrEmpty(_selectedPlatformName))
			{
				newPreset.SupportedPlatforms.Add(_selectedPlatformName);
			}

			// now save it to a file, again with a saving dialog. 
			SavePresetToFile(newPreset, "MyPreset", "mypreset.preset");
		}


		/// <summary>
		/// Handles the copy as new button click, which copies the current selected preset into a new preset. 
		/// </summary>
		private void HandleCopyAsNewButtonClick()
		{
			if(_activePreset == null)
			{
				return;
			}

			// The copy is proposed next to the original, e.g. "C:\Presets\Default.preset" gives
			// "C:\Presets\Default Copy.preset"; the user can change it in the save dialog.
			string filename = Path.Combine(Path.GetDirectoryName(_activePreset.Filename) ?? string.Empty, Path.GetFileNameWithoutExtension(_activePreset.Filename) + " Copy.preset");
			SavePresetToFile(_activePreset, _activePreset.Name + " Copy", filename);
		}


		/// <summary>
		/// Saves the preset presented in toSave to a user-specified filename, through the presetSaveInfoRetriever form.
		/// The initial values are presented using the parameters initialName and initialFilename. 
		/// </summary>
		/// <param name="toSave">To save.</param>
		/// <param name="initialName">Initial name.</param>
		/// <param name="initialFilename">Initial filename.</param>
		private void SavePresetToFile(Preset toSave, string initialName, string initialFilename)
		{
			string name = initialName;
			string filename = initialFilename;
			using(var form = new PresetSaveInfoRetriever(name, filename))
			{
				if(form.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				name = form.PresetName;
				filename = form.Filename;
			}

			try
			{
				// The same Preset instance is saved under the new name and file; in the copy case
				// this is the currently active preset.
				toSave.Save(filename, name, GuiStateSingleton.GetInstance().Preferences.EncodingToUse);
			}
			catch(Exception e)
			{
				// Failure is both logged and shown, and the method stops before reloading, so a
				// file that was not written is never loaded into the store.
				MessageManagerSingleton.GetInstance().DispatchNormalMessage("PresetViewer", "Saving of preset '{0}' to file '{1}' failed: '{2}'", true, false, new object[]{name, filename, e.Message});
				MessageBox.Show(this, string.Format("Save failed: {0}", e.Message), "Save failure", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// The new file is loaded into the store before it is opened, so the preset appears in
			// the list even if the user never edits it.
			CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ReloadPresetFile(filename);
			OpenPresetAsXml(filename);
		}


		private void _presetsComboBox_EditValueChanged(object sender, EventArgs e)
		{
			if(_presetsComboBox.EditValue == null)
			{
				return;
			}
			ReflectSelectedPresetInGui();
		}


		private void _copyAsNewButton_Click(object sender, EventArgs e)
		{
			HandleCopyAsNewButtonClick();
		}


		private void FilterElement_EditValueChanged(object sender, EventArgs e)
		{
			// Set by VisualizeFilterContents while it repopulates the boxes; without this check
			// each box assignment would rebuild the preset list.
			if(_suppressEvents)
			{
				return;
			}
			ReflectBindingsInGui();
		}


		private void _editTemplateBindingsAsXmlButton_Click(object sender, EventArgs e)
		{
			HandleEditCurrentSelectedPresetAsXml();
		}


		private void CodeGenerationMetaDataStoreContentRefreshed(object sender, EventArgs e)
		{
			ResetGuiBindings();
		}


		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ContentRefreshed -= CodeGenerationMetaDataStoreContentRefreshed;
		
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


		private void _runQueueTreeView_AfterExpand(object sender, NodeEventArgs e)
		{
			// Column widths are refit after each expand because BestFitVisibleOnly sizes only to
			// nodes that are visible.
			_runQueueTreeView.CalculateBestFitColumns();
		}
		
        
		private void _newPresetButton_Click(object sender, EventArgs e)
		{
			HandleNewPresetButtonClick();
		}
		

		private void _runQueueTreeView_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
		{
			_runQueueTreeView.OnCustomDrawNodeCell(e);
		}


		public System.Drawing.Image Icon { get; private set; }
	}
}
