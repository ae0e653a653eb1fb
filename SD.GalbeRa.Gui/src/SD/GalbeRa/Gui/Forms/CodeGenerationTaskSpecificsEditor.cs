/*
 * Lets the user choose the language, platform, template group, preset, template-binding order and
 * ad-hoc template sets for one code generation cycle, and writes those choices back into the
 * CodeGenerationCyclePreferences passed to the constructor. The constructor builds name-keyed
 * lookups limited to what the target framework supports. OnLoad then runs PerformOnLoad, which
 * fills the controls while _suppressEvents is set and afterwards selects the first entries and the
 * saved values. Those selections fire the change handlers: language and platform changes rebuild
 * the template bindings list, platform and template group changes rebuild the preset list, and
 * each path ends in ValidateControls, which enables or disables OK. On OK, FormClosing checks the
 * root namespace and only then copies the selections into the preferences.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using Application = System.Windows.Forms.Application;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>Dialog for configuring the code generation specifics of a task.</summary>
	internal class CodeGenerationTaskSpecificsEditor : DevExpress.XtraEditors.XtraForm
	{
		#region Class Member Declarations
		// Miscellaneous private data
		private readonly Dictionary<string, Language> _languages;
		/// <summary>
		/// Keyed by platform name. PerformOnLoad looks up the saved PlatformName here, so a saved
		/// platform the framework no longer supports is not found.
		/// </summary>
		private readonly Dictionary<string, Platform> _platforms;
		/// <summary>
		/// Maps each template group name to its description. The change handler shows that
		/// description when a group is picked.
		/// </summary>
		private readonly Dictionary<string, string> _templateGroups;
		private Language _selectedLanguage;
		private Platform _selectedPlatform;
		private string _selectedTemplateGroup;
		/// <summary>
		/// Stays null until both a language and a platform are selected, and is replaced on every
		/// later change of either one. ValidateControls treats null as invalid.
		/// </summary>
		private BindingList<TemplateBindings> _bindableBindings;
		/// <summary>
		/// One instance is kept for the dialog's lifetime. PerformPresetFilter clears and refills
		/// it, and PerformOnLoad searches it for the saved preset.
		/// </summary>
		private BindingList<Preset> _boundPresets;
		private Preset _selectedPreset;
		private readonly CodeGenerationCyclePreferences _cyclePreferences;
		private readonly Framework _targetFramework;
		private readonly CodeGenerationMetaDataStore _codeGenerationMetaData;
		private readonly Project _currentProject;
		/// <summary>
		/// Set while PerformOnLoad fills the data sources and again in Dispose. The combo and list
		/// handlers check it first and return early.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// Starts false, so the bindings tab is hidden until the user clicks the advanced button.
		/// </summary>
		private bool _inAdvancedMode;
		/// <summary>
		/// Owns the tooltip, image lists and binding sources created in InitializeComponent, and is
		/// disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Class Constructors

		/// <summary>CTor</summary>
		internal CodeGenerationTaskSpecificsEditor(CodeGenerationCyclePreferences cyclePreferences)
		{
			// Rejects a null argument before any control is built, because every later step reads
			// or writes these preferences.
			ArgumentVerifier.CantBeNull(cyclePreferences, "cyclePreferences");

			InitializeComponent();
			// The inner edit box is only configured when the editor exposes one.
			if(this._destinationPathTextBox.MaskBox != null)
			{
				// Suggests existing directory names while the destination path is typed.
				this._destinationPathTextBox.MaskBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
				this._destinationPathTextBox.MaskBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
			}
			_inAdvancedMode = false;
			_cyclePreferences = cyclePreferences;
			_selectedLanguage = null;
			_selectedPlatform = null;
			// Starts empty, not null, because PerformPresetFilter reads its Length.
			_selectedTemplateGroup = string.Empty;
			_bindableBindings = null;
			_selectedPreset = null;
			_boundPresets = new BindingList<Preset>();
			// Taken once here. AllDriverIDsFromCurrentProject and the browse button both read this
			// field and handle a null project.
			_currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			_codeGenerationMetaData = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore;
			// Every later use of _targetFramework assumes this lookup found the framework named in
			// the preferences.
			_targetFramework = this._codeGenerationMetaData.Frameworks.FindFirstByKey(cyclePreferences.FrameworkName);
			// Language names must be unique. ToDictionary throws on a duplicate key.
			_languages = _codeGenerationMetaData.Languages.OrderBy(l => l.Name, ApplicationUtils.GetNameOrderingComparer()).ToDictionary(l => l.Name);
			// Platforms are sorted in descending name order and kept only when the target
			// framework supports them. The combo shows them in this order, so index 0 is the last
			// name alphabetically.
			_platforms = _codeGenerationMetaData.Platforms.OrderByDescending(p => p.Name, ApplicationUtils.GetNameOrderingComparer()).Where(p => _targetFramework.SupportedPlatforms.Contains(p.Name)).ToDictionary(k => k.Name);
			// Filled only with groups that the target framework lists as supported, in the order
			// produced by the name comparer.
			_templateGroups = new Dictionary<string, string>();
			foreach (var g in _codeGenerationMetaData.TemplateGroups.Where(kvp => _targetFramework.SupportedTemplateGroups.Contains(kvp.Key)).OrderBy(kvp => kvp.Key, ApplicationUtils.GetNameOrderingComparer()))
			{
				// A duplicate key would make Add throw.
				_templateGroups.Add(g.Key, g.Value);
			}
			// The designer size becomes the minimum, so a saved, larger size applied on the next
			// line can only grow the dialog.
			this.MinimumSize = this.Size;
			// Size values are read and written under the same dialog type key that OnClosed uses.
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.CodeGenerationConfigurator);
			this.Icon = Resources.AppIcon_v5;
		}


		#endregion

		
		#region Event Handlers


		/// <summary> OnLoad, it will initialize the control data.</summary>
		/// <param name="e">event args</param>
		protected override void OnLoad(System.EventArgs e)
		{
			// The base class raises the Load event before the data is filled.
			base.OnLoad(e);
			// Inside Visual Studio the data is loaded right away. Otherwise loading is posted to
			// the message queue so the form can show before the metadata refresh runs.
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				PerformOnLoad();
			}
			else
			{
				BeginInvoke(new MethodInvoker(PerformOnLoad));
			}
		}


		/// <summary>
		/// Stores the size however the dialog is closed, including by Cancel.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.CodeGenerationConfigurator, this.Size);
		}

		private void PerformOnLoad()
		{
			// Refreshes the metadata before any control is filled. The lookups used below were
			// built in the constructor.
			GuiStateSingleton.GetInstance().GuiController.PerformRefreshCodeGenerationMetaData();
			if(_cyclePreferences.LastGenerationCycleStartedOn != null)
			{
				// Appends to the designer's label text, so the label ends in either a formatted
				// time stamp or "unknown".
				this._lastGenerationDateLabel.Text += _cyclePreferences.LastGenerationCycleStartedOn.Value.ToString("dd-MMM-yyyy HH:mm.ss");
			}
			else
			{
				this._lastGenerationDateLabel.Text += "unknown";
			}
			// show all read-only controls.
			this._targetFrameworkTextBox.Text = this._targetFramework.Name;
			// The output type is shown as description text, read-only.
			this._outputTypeTextBox.Text = _cyclePreferences.OutputType.ConvertCodeGenerationOutputTypeToDescriptionText();
			this._destinationPathTextBox.Text = _cyclePreferences.DestinationRootFolder;
			this._rootNamespaceTextBox.Text = _cyclePreferences.RootNamespace;
			// While this flag is set, the change handlers return early. Filling the data sources
			// would otherwise fire them against half-populated lists before the saved preferences
			// are applied.
			_suppressEvents = true;

			// populate combo boxes
			this._languageBindingSource.DataSource = _languages.Values;
			// The combos only show entries once these binding sources are filled. ItemIndex
			// selection below depends on that.
			this._platformBindingSource.DataSource = _platforms.Values;
			// The drop-down is grown to show every platform without scrolling.
			if(_platforms.Count > this._platformComboBox.Properties.DropDownRows)
			{
				this._platformComboBox.Properties.DropDownRows = _platforms.Count;
			}
			// These keys are ordered with the default string ordering, not with the name comparer
			// used to build _templateGroups.
			this._templateGroupComboBox.Properties.Items.AddRange(_templateGroups.Keys.OrderBy(s => s).ToList());
			// From here on, each selection fires its handler. Selecting index 0 first gives every
			// combo a value even when the saved name no longer exists, and the saved values below
			// then override it.
			_suppressEvents = false;
			if(_languages.Count > 0)
			{
				this._languageComboBox.ItemIndex = 0;
			}
			if(_platforms.Count > 0)
			{
				this._platformComboBox.ItemIndex = 0;
			}
			if(_templateGroups.Count > 0)
			{
				this._templateGroupComboBox.SelectedIndex = 0;
			}
			// set the language to use
			if(_languages.ContainsKey(_cyclePreferences.LanguageName))
			{
				// When the saved language is missing, the index-0 selection made above stays in
				// place.
				this._languageComboBox.EditValue = _languages[_cyclePreferences.LanguageName];
			}
			if(_platforms.ContainsKey(_cyclePreferences.PlatformName))
			{
				this._platformComboBox.EditValue = _platforms[_cyclePreferences.PlatformName];
			}
			else
			{
				// When there is no saved match, the first platform marked as default is used. When
				// none is marked, the index-0 platform stays.
				var defaultPlatform = _platforms.Where(pair=>pair.Value.IsDefault).Select(pair=>pair.Value).FirstOrDefault();
				if(defaultPlatform != null)
				{
					this._platformComboBox.EditValue = defaultPlatform;
				}
			}
			// An empty saved group keeps the index-0 group chosen above.
			if(!string.IsNullOrEmpty(_cyclePreferences.TemplateGroup))
			{
				this._templateGroupComboBox.EditValue = _cyclePreferences.TemplateGroup;
			}
			// select the preset we're using. 
			var selectedPreset = _boundPresets.FirstOrDefault(p => p.Name == _cyclePreferences.PresetName);
			if(selectedPreset!=null)
			{
				this._presetsComboBox.EditValue = selectedPreset;
			}
			// sort the bindings on precedence
			if(_bindableBindings != null)
			{
				// Reorders the bindings so those named in the saved preferences come first in
				// their saved order. This only runs if a language or platform change has already
				// built the list.
				_bindableBindings.SortBindings(_cyclePreferences.TemplateBindings);
			}
			// The grid, then the tab visibility, and finally ValidateControls, so the OK button
			// reflects every selection made above.
			BindAdHocTemplateSetsToGrid();
			ReflectAdvancedSimpleMode();
			ValidateControls();
		}


		/// <summary>
		/// Builds a two-column table whose column names match the grid's FieldName values,
		/// IncludeInRun and AdHocTemplateSetFilename.
		/// </summary>
		private void BindAdHocTemplateSetsToGrid()
		{
			var toBind = new DataTable();
			toBind.Columns.Add("IncludeInRun", typeof(bool));
			toBind.Columns.Add("AdHocTemplateSetFilename", typeof(string));
			// Only sets that apply to the target framework's model type are listed.
			var knownAdHocTemplateSets = _codeGenerationMetaData.LoadedTemplateBindingsManager.GetKnownAdhocTemplateSetsFiltered(this._targetFramework.UsedByModelType);
			// A HashSet makes each row's check a single lookup. Duplicate saved names collapse
			// into one entry.
			var setsToRun = new HashSet<string>(_cyclePreferences.AdHocTemplateSetFilenames);
			foreach(var templateSet in knownAdHocTemplateSets)
			{
				// The checkbox is set by comparing against the relative part of the path. The grid
				// stores the full path, which FillCodeGenerationCyclePreferences strips back to
				// relative form when saving.
				toBind.Rows.Add(new object[] {setsToRun.Contains(templateSet.RelativePathFilenamePart), templateSet.PathFilename});
			}
			// Replacing the DataSource discards any earlier check state. SelectedAdHocTemplateSets
			// reads this table back.
			this._adhocTemplateSetsGrid.DataSource = toBind;
		}



		/// <summary>
		/// Toggles the mode. It is only reachable from the advanced/simple button.
		/// </summary>
		private void HandleAdvancedSimpleClick()
		{
			this._inAdvancedMode = !_inAdvancedMode;
			ReflectAdvancedSimpleMode();
		}


		/// <summary>
		/// The button text names the mode a click switches to: "Advanced..." while the bindings tab
		/// is hidden.
		/// </summary>
		private void ReflectAdvancedSimpleMode()
		{
			this._bindingsTab.PageVisible = this._inAdvancedMode;
			this._advancedSimpleButton.Text = this._inAdvancedMode ? "Simple..." : "Advanced...";
		}


		/// <summary>
		/// Only enables or disables OK. The syntax of the root namespace is checked separately at
		/// close by ValidateRootNamespace. A box holding only spaces fails here because of Trim.
		/// </summary>
		private void ValidateControls()
		{
			bool isValid = true;
			// A language without namespaces disables the root namespace box, and then an empty
			// value is allowed.
			isValid &= this._rootNamespaceTextBox.Text.Trim().Length > 0 || !this._rootNamespaceTextBox.Enabled;
			isValid &= this._destinationPathTextBox.Text.Trim().Length > 0;
			if(_bindableBindings != null)
			{
				isValid &= _bindableBindings.Count > 0;
			}
			else
			{
				// No bindings list yet means language or platform was never selected, so OK stays
				// disabled.
				isValid = false;
			}
			// All four combos need a value. An empty preset list therefore keeps OK disabled.
			isValid &= (_presetsComboBox.EditValue != null);
			isValid &= (_languageComboBox.EditValue != null);
			isValid &= (_platformComboBox.EditValue != null);
			isValid &= (_templateGroupComboBox.EditValue != null);

			// Runs after every text change, selection change and move, so OK always reflects the
			// current state.
			this._okButton.Enabled = isValid;
		}


		/// <summary> Perform filtering on the TemplateBindings and rebind them to the list. </summary>
		private void PerformTemplateBindingsFilter()
		{
			// Both selections are needed to filter the bindings. Until then _bindableBindings
			// stays null and ValidateControls keeps OK disabled.
			if((_selectedPlatform == null) || (_selectedLanguage == null))
			{
				return;
			}

			// A new list is built on every language or platform change, so any reordering done by
			// hand is lost. The filter also uses the driver IDs of the databases in the current
			// project.
			_bindableBindings = new BindingList<TemplateBindings>(_codeGenerationMetaData.LoadedTemplateBindingsManager.GetTemplateBindingsWithFilter(this._selectedLanguage.Name, _selectedPlatform.Name, this.AllDriverIDsFromCurrentProject, _targetFramework.Name));
			// Rebinding the list box can raise its SelectedIndexChanged handler, which updates the
			// move buttons and the template grid.
			this._templateBindingsListBox.DataSource = _bindableBindings;
			ValidateControls();
		}


		/// <summary> Perform the movement of a selected template bindings set in the binding list </summary>
		/// <param name="moveUp">true if the move is an up move, false otherwise</param>
		private void PerformMoveUpDownTemplateBindings(bool moveUp)
		{
			// The list box is bound to _bindableBindings, so its items are TemplateBindings.
			TemplateBindings selected = (TemplateBindings)this._templateBindingsListBox.SelectedItem;
			if(selected == null)
			{
				return;
			}
			int index = this._templateBindingsListBox.SelectedIndex;
			// Remove the item, then reinsert it one place over. Moving index 2 up gives
			// RemoveAt(2) then Insert(1). The move buttons are disabled at the ends by
			// SetTemplateBindingsMoveUpDown, so the new index stays within range.
			this._bindableBindings.RemoveAt(index);
			if(moveUp)
			{
				index--;
			}
			else
			{
				index++;
			}
			// BindingList raises ListChanged on RemoveAt and Insert, so the list box redraws the
			// new order.
			this._bindableBindings.Insert(index, selected);
			// Reselecting the moved item keeps it selected across repeated clicks. The change also
			// refreshes the move button states through the selection handler.
			this._templateBindingsListBox.SelectedIndex = index;
			ValidateControls();
		}



		/// <summary> Performs filtering on the preset list based on selected template group. </summary>
		private void PerformPresetFilter()
		{
			// Cleared before the check below. Without a platform or a group, the list stays empty
			// and no index is set.
			this._boundPresets.Clear();
			if((this._selectedPlatform != null) && (this._selectedTemplateGroup.Length > 0))
			{
				// Default presets come first, then the rest by name, so index 0 below selects the
				// default preset when there is one.
				this._boundPresets.AddRange(this._codeGenerationMetaData.LoadedPresetManager.GetPresetsWithFilter(this._selectedPlatform.Name, this._selectedTemplateGroup, _targetFramework.Name, false, false).OrderByDescending(p => p.IsDefault).ThenBy(p => p.Name));

			}
			// refresh the binding source
			this._presetBindingSource.DataSource = null;
			this._presetBindingSource.DataSource = _boundPresets;
			if(_boundPresets.Count > 0)
			{
				// Index 0 is the default preset when one exists, because of the ordering above.
				this._presetsComboBox.ItemIndex = 0;
			}
			ValidateControls();
		}


		/// <summary> Sets the move up and move down buttons' Enabled state depending on the selected index in
		/// the listbox and the number of items in the bindings list.</summary>
		private void SetTemplateBindingsMoveUpDown()
		{
			// Example: with 3 bindings, index 2 disables Move down and index 0 disables Move up.
			// Index -1 disables both.
			this._moveTemplateBindingsDownButton.Enabled = (this._templateBindingsListBox.SelectedIndex >= 0) && (this._templateBindingsListBox.SelectedIndex < (this._bindableBindings.Count - 1));
			this._moveTemplateBindingsUpButton.Enabled = this._templateBindingsListBox.SelectedIndex > 0;
		}


		/// <summary>
		/// Validates the root namespace
		/// </summary>
		/// <returns>true if valid,false otherwise</returns>
		private bool ValidateRootNamespace()
		{
			if(!this._rootNamespaceTextBox.Enabled)
			{
				// disabled fields aren't checked.
				return true;
			}

			// Check if the rootnamespace is empty.
			string rootNamespace = this._rootNamespaceTextBox.Text.Replace(" ", "").Replace("\t", "");
			// The value is only empty if the input held nothing but spaces or tabs.
			if(rootNamespace.Length <= 0)
			{
				// A Hand icon with an OK button. The caller then refocuses the box and cancels the
				// close.
				GeneralGuiUtils.ShowMessage(this, "The root namespace can't be of zero length. The CLS compliant variant of the name you specified has a length of 0 characters.", "Namespace naming eror.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			// Spaces and tabs are removed and one trailing dot is dropped. For example, "My
			// App.Data." becomes "MyApp.Data".
			this._rootNamespaceTextBox.Text = rootNamespace.EndsWith(".") ? rootNamespace.Substring(0, rootNamespace.Length - 1) : rootNamespace;
			return true;
		}


		/// <summary> Perform OK button action, which is called from both the onclosing and the click event on this.okButton </summary>
		private void HandleOkClick()
		{
			// done. _cyclePreferences is filled in FormClosing once validation has passed.
			this.DialogResult = DialogResult.OK;
			// Setting DialogResult before Close is what makes FormClosing validate and fill the
			// preferences. The OK button's designer DialogResult is also OK.
			this.Close();
		}
		

		///<summary>Populates the _cyclePreferences member with the gui selected data</summary>
		private void FillCodeGenerationCyclePreferences()
		{
			// The text was already normalised by ValidateRootNamespace in FormClosing. Stripping
			// and trimming again here is harmless.
			_cyclePreferences.RootNamespace = this._rootNamespaceTextBox.Text.Replace(" ", "").Replace("\t", "").Trim();
			_cyclePreferences.DestinationRootFolder = this._destinationPathTextBox.Text;
			// The Selected properties return empty strings when nothing is chosen, so no null name
			// is stored.
			_cyclePreferences.LanguageName = this.SelectedLanguageName;
			_cyclePreferences.PlatformName = this.SelectedPlatformName;
			_cyclePreferences.PresetName = this.SelectedPresetName;
			// Stores the names in list order. PerformOnLoad passes them back to SortBindings on
			// the next open.
			_cyclePreferences.TemplateBindings = this.SelectedTemplateBindingsOrder;
			_cyclePreferences.TemplateGroup = this.SelectedTemplateGroup;
			// Full paths from the grid are turned back into the relative form stored in the
			// preferences, which matches the comparison in BindAdHocTemplateSetsToGrid.
			_cyclePreferences.AdHocTemplateSetFilenames = this.SelectedAdHocTemplateSets.Select(s => s.StripRelativePathPartFromFullPathFilename()).ToList();
		}


		#region Class Event handlers

		/// <summary>
		/// Shows the folder picker, starting from the current destination text or the project
		/// folder it stands for.
		/// </summary>
		private void _destinationPathBrowseButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The try/finally restores the default cursor even if the dialog throws.
				Cursor = Cursors.WaitCursor;
				// Pumps messages so the wait cursor shows before the folder dialog opens.
				Application.DoEvents();
				string currentDestinationFolder = this._destinationPathTextBox.Text;

				// if the current destination folder is .\ or ..\ and a project is already selected: mimic windows explorer by showing the project's folder
				string projectFolder = (_currentProject == null) ? string.Empty : Path.GetDirectoryName(_currentProject.Properties.ProjectLocationPathFilename);
				// The mapping applies only when a project is loaded and its folder exists.
				// Otherwise the text is passed to the dialog unchanged.
				if (!string.IsNullOrEmpty(projectFolder) && Directory.Exists(projectFolder))
				{
					// Only the exact texts ".\" and "..\" are mapped. ".\sub" is passed on as it
					// is.
					switch (currentDestinationFolder)
					{
						case @".\":
							currentDestinationFolder = projectFolder;
							break;
						case @"..\":
							// The parent of a root folder is null. The resulting exception is
							// swallowed and the relative text is kept.
							try
							{
								currentDestinationFolder = Directory.GetParent(projectFolder).FullName;
							}
							catch
							{
							}
							break;
					}
				}

				this._folderBrowser.SelectedPath = currentDestinationFolder;
				this._folderBrowser.Description = "Select the destination root folder for the generated code";
				// Replaces the designer's DesktopDirectory root on every click.
				this._folderBrowser.RootFolder = Environment.SpecialFolder.MyComputer;
				if (this._folderBrowser.ShowDialog(this) == DialogResult.OK)
				{
					// Only an OK result changes the text. TextChanged then revalidates.
					this._destinationPathTextBox.Text = this._folderBrowser.SelectedPath;
				}
			}
			finally
			{
				this.Cursor=Cursors.Default;
			}
		}


		/// <summary>
		/// The OK button's designer DialogResult is OK, and HandleOkClick sets it again before
		/// closing.
		/// </summary>
		private void _okButton_Click(object sender, System.EventArgs e)
		{
			this.HandleOkClick();
		}


		private void _destinationPathTextBox_TextChanged(object sender, System.EventArgs e)
		{
			ValidateControls();
		}


		/// <summary>
		/// ValidateControls runs before the group state is updated. PerformPresetFilter runs it
		/// again at the end with the new presets.
		/// </summary>
		private void _templateGroupComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this._suppressEvents)
			{
				return;
			}
			ValidateControls();
			// Clearing the combo text, the description and _selectedTemplateGroup makes
			// PerformPresetFilter leave the preset list empty.
			if(this._templateGroupComboBox.EditValue==null)
			{
				this._templateGroupComboBox.Text = string.Empty;
				this._templateGroupDescriptionTextBox.Text = string.Empty;
				this._selectedTemplateGroup = string.Empty;
			}
			else
			{
				// Template group items are plain strings, so EditValue is the group name. Its
				// description is looked up in _templateGroups and is empty if the name is not
				// found.
				string selectedTemplateGroup = (_templateGroupComboBox.EditValue as string) ?? string.Empty;
				// GetValue comes from the imported collection extensions. A null result is turned
				// into an empty description.
				string templateGroup = _templateGroups.GetValue(selectedTemplateGroup) ?? string.Empty;
				this._templateGroupDescriptionTextBox.Text = templateGroup;
				this._selectedTemplateGroup = selectedTemplateGroup;
			}
			PerformPresetFilter();
		}


		/// <summary>
		/// Updates the selected language and the namespace box, then rebuilds the bindings.
		/// </summary>
		private void _languageComboBox_EditValueChanged(object sender, System.EventArgs e)
		{
			if(this._suppressEvents)
			{
				return;
			}
			// The language lookup is bound to Language objects, so EditValue holds the object
			// itself.
			var selectedLanguage = (Language)this._languageComboBox.EditValue;
			// A null value keeps the previously selected language and leaves the bindings list
			// unchanged.
			if(selectedLanguage != null)
			{
				_selectedLanguage = selectedLanguage;
				// A language that lacks namespaces disables the root namespace box. Validation
				// then skips that box.
				this._rootNamespaceTextBox.Enabled = selectedLanguage.SupportsNamespaces;
				PerformTemplateBindingsFilter();
			}
		}


		/// <summary>
		/// A platform change affects both filters: the bindings need language and platform, and the
		/// presets need platform and template group.
		/// </summary>
		private void _platformComboBox_EditValueChanged(object sender, EventArgs e)
		{
			if(this._suppressEvents)
			{
				return;
			}
			var selectedPlatform = (Platform)this._platformComboBox.EditValue;
			if(selectedPlatform != null)
			{
				_selectedPlatform = selectedPlatform;
				PerformTemplateBindingsFilter();
				PerformPresetFilter();
			}
			// Runs even when the value became null, so OK reflects the cleared combo.
			ValidateControls();
		}

		
		/// <summary>
		/// Updates the move buttons, then shows the selected binding's description and its
		/// template-to-file entries.
		/// </summary>
		private void _templateBindingsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this._suppressEvents)
			{
				return;
			}
			TemplateBindings bindings = (TemplateBindings)this._templateBindingsListBox.SelectedItem;
			// The buttons are updated before the null check, so clearing the selection disables
			// them both.
			this.SetTemplateBindingsMoveUpDown();
			if(bindings == null)
			{
				return;
			}
			this._selectedTemplateBindingsDescriptionTextBox.Text = bindings.Description;
			DataTable templateIDFilenameList = bindings.GetReadOnlyTemplateIDFilenameList();
			// The table's columns must match the grid FieldNames TemplateID, Filename and
			// Language. The grid groups and sorts on Language first.
			this._templateBindingsGrid.DataSource = templateIDFilenameList;
		}


		/// <summary>
		/// Moves the selected binding one place toward the front, which gives it higher precedence.
		/// </summary>
		private void _moveTemplateBindingsUpButton_Click(object sender, System.EventArgs e)
		{
			// no button clicks if nothing is selected.
			if(this._templateBindingsListBox.SelectedIndex < 0)
			{
				return;
			}
			this.PerformMoveUpDownTemplateBindings(true);
		}


		/// <summary>
		/// Moves the selected binding one place toward the end.
		/// </summary>
		private void _moveTemplateBindingsDownButton_Click(object sender, System.EventArgs e)
		{
			// no button clicks if nothing is selected.
			if(this._templateBindingsListBox.SelectedIndex < 0)
			{
				return;
			}
			this.PerformMoveUpDownTemplateBindings(false);
		}


		/// <summary>
		/// The cancel button's DialogResult is Cancel, so FormClosing skips validation and the
		/// preferences stay untouched.
		/// </summary>
		private void _cancelButton_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}


		/// <summary>
		/// Also wired in the designer to the read-only target framework and output type boxes.
		/// Their text is set in PerformOnLoad, which triggers an early validation.
		/// </summary>
		private void _rootNamespaceTextBox_TextChanged(object sender, System.EventArgs e)
		{
			ValidateControls();
		}


		private void _advancedSimpleButton_Click(object sender, EventArgs e)
		{
			HandleAdvancedSimpleClick();
		}


		/// <summary>
		/// Not guarded by _suppressEvents. _selectedPreset follows every change, including the
		/// index-0 selection in PerformPresetFilter. A non-Preset value yields null.
		/// </summary>
		private void _presetsComboBox_EditValueChanged(object sender, EventArgs e)
		{
			_selectedPreset = this._presetsComboBox.EditValue as Preset;
		}


		/// <summary>
		/// Closing with OK is vetoed when the root namespace is invalid. The preferences are only
		/// written once validation has passed.
		/// </summary>
		private void CodeGenerationTaskSpecificsEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cancel and other closes skip validation.
			if(this.DialogResult != DialogResult.OK)
			{
				return;
			}
			// validate the root namespace,
			bool validationResult = ValidateRootNamespace();
			if(!validationResult)
			{
				this._rootNamespaceTextBox.Focus();
			}
			else
			{
				// fill _cyclePreferences
				FillCodeGenerationCyclePreferences();
			}
			// Cancelling the close keeps the dialog open with the namespace box focused.
			e.Cancel = !validationResult;
		}

		#endregion


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed only on an explicit Dispose, not during
			// finalisation.
			if(disposing)
			{
				// Suppresses the change handlers that can fire while the controls are torn down.
				_suppressEvents = true;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		#endregion


		#region Class Property Definitions

		/// <summary>
		/// Returns an empty string, never null, when no language has been chosen.
		/// </summary>
		public string SelectedLanguageName
		{
			get
			{
				if(_selectedLanguage == null)
				{
					return string.Empty;
				}
				return _selectedLanguage.Name;
			}
		}


		/// <summary>
		/// Returns an empty string when no platform has been chosen.
		/// </summary>
		public string SelectedPlatformName
		{
			get
			{
				if(_selectedPlatform == null)
				{
					return string.Empty;
				}

				return _selectedPlatform.Name;
			}
		}


		/// <summary>
		/// Tracks the preset combo through _selectedPreset and returns an empty string when none is
		/// set.
		/// </summary>
		public string SelectedPresetName
		{
			get
			{
				if(_selectedPreset == null)
				{
					return string.Empty;
				}
				return _selectedPreset.Name;
			}
		}

		
		/// <summary>
		/// Empty when no group is selected, because the field starts empty and is reset on a null
		/// selection.
		/// </summary>
		public string SelectedTemplateGroup
		{
			get
			{
				return _selectedTemplateGroup;
			}
		}

		/// <summary>
		/// Returns the binding names in current list order, which is the precedence order. The list
		/// is empty before a language and a platform are both chosen.
		/// </summary>
		public List<string> SelectedTemplateBindingsOrder
		{
			get
			{
				List<string> toReturn = new List<string>();
				if(_bindableBindings != null)
				{
					toReturn.AddRange(_bindableBindings.Select(bindings => bindings.Name));
				}
				return toReturn;
			}
		}


		/// <summary>
		/// Returns the full paths of the checked rows. FillCodeGenerationCyclePreferences converts
		/// them back to relative form.
		/// </summary>
		public List<string> SelectedAdHocTemplateSets
		{
			get
			{
				var toReturn = new List<string>();
				var selectedData = this._adhocTemplateSetsGrid.DataSource as DataTable;
				if (selectedData != null)
				{
					foreach (DataRow row in selectedData.Rows)
					{
						// Column 0 is IncludeInRun and column 1 is the full filename, as built in
						// BindAdHocTemplateSetsToGrid.
						if ((bool)row[0])
						{
							// The cast to bool on row[0] needs a non-null cell. The table built in
							// BindAdHocTemplateSetsToGrid always fills both cells.
							toReturn.Add(row[1] as string);
						}
					}
				}
				return toReturn;
			}
		}


		/// <summary>
		/// The selected language to generate code for
		/// </summary>
		public Language SelectedLanguage
		{
			get
			{
				return _selectedLanguage;
			}
		}


		/// <summary>
		/// Null until a platform is chosen in the combo.
		/// </summary>
		public Platform SelectedPlatform
		{
			get
			{
				return _selectedPlatform;
			}
		}

		
		/// <summary>
		/// Returns a new list, so callers can change it without affecting the list box's order.
		/// </summary>
		public List<TemplateBindings> TemplateBindingsToUse
		{
			get
			{
				// This throws if the bindings list was never built, because no language or
				// platform was chosen.
				return new List<TemplateBindings>(_bindableBindings);
			}
		}


		/// <summary>
		/// Supplies the driver IDs passed to GetTemplateBindingsWithFilter.
		/// </summary>
		private List<string> AllDriverIDsFromCurrentProject
		{
			get
			{
				if(_currentProject == null)
				{
					return new List<string>();
				}
				// Empty when no project is loaded, and the bindings filter then receives no driver
				// IDs.
				return _currentProject.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList(); 
			}
		}

		#endregion


		#region InitializeComponent
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CodeGenerationTaskSpecificsEditor));
			this._mainToolTip = new System.Windows.Forms.ToolTip(this.components);
			this._rootNamespaceTextBox = new DevExpress.XtraEditors.TextEdit();
			this._destinationPathBrowseButton = new DevExpress.XtraEditors.SimpleButton();
			this._destinationPathTextBox = new DevExpress.XtraEditors.TextEdit();
			this._folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBox2 = new DevExpress.XtraEditors.GroupControl();
			this._templateBindingsListBox = new DevExpress.XtraEditors.ListBoxControl();
			this._selectedTemplateBindingsDescriptionTextBox = new DevExpress.XtraEditors.MemoEdit();
			this.groupBox6 = new DevExpress.XtraEditors.GroupControl();
			this._templateBindingsGrid = new DevExpress.XtraGrid.GridControl();
			this._templateBindingsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._templateIdColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._filenameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._languageColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.label9 = new DevExpress.XtraEditors.LabelControl();
			this._moveTemplateBindingsDownButton = new DevExpress.XtraEditors.SimpleButton();
			this._moveTemplateBindingsUpButton = new DevExpress.XtraEditors.SimpleButton();
			this.label8 = new DevExpress.XtraEditors.LabelControl();
			this._runQueueIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._iconsImageList = new System.Windows.Forms.ImageList(this.components);
			this._presetBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._advancedSimpleButton = new DevExpress.XtraEditors.SimpleButton();
			this._lastGenerationDateLabel = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._presetsComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this.label26 = new DevExpress.XtraEditors.LabelControl();
			this._templateGroupComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
			this._platformComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._platformBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._languageComboBox = new DevExpress.XtraEditors.LookUpEdit();
			this._languageBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this._templateGroupDescriptionTextBox = new DevExpress.XtraEditors.MemoEdit();
			this.label3 = new DevExpress.XtraEditors.LabelControl();
			this._outputTypeTextBox = new DevExpress.XtraEditors.TextEdit();
			this._targetFrameworkTextBox = new DevExpress.XtraEditors.TextEdit();
			this.label5 = new DevExpress.XtraEditors.LabelControl();
			this.label2 = new DevExpress.XtraEditors.LabelControl();
			this.label7 = new DevExpress.XtraEditors.LabelControl();
			this.label4 = new DevExpress.XtraEditors.LabelControl();
			this.label1 = new DevExpress.XtraEditors.LabelControl();
			this.groupBox3 = new DevExpress.XtraEditors.GroupControl();
			this.notePanel1 = new SD.GalbeRa.Gui.Controls.NotePanel();
			this.label6 = new DevExpress.XtraEditors.LabelControl();
			this._cancelButton = new DevExpress.XtraEditors.SimpleButton();
			this._configurationTabs = new DevExpress.XtraTab.XtraTabControl();
			this._generalSettingsTab = new DevExpress.XtraTab.XtraTabPage();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this._adhocTemplateSetsGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
			this._adhocTemplateSetsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this._includeInRunColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this._adhocTemplateSetFilenameColumn = new DevExpress.XtraGrid.Columns.GridColumn();
			this._bindingsTab = new DevExpress.XtraTab.XtraTabPage();
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this._rootNamespaceTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._destinationPathTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsListBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedTemplateBindingsDescriptionTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).BeginInit();
			this.groupBox6.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._runQueueIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._presetBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._presetsComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._platformComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._platformBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._languageComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._languageBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupDescriptionTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._outputTypeTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._targetFrameworkTextBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).BeginInit();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._configurationTabs)).BeginInit();
			this._configurationTabs.SuspendLayout();
			this._generalSettingsTab.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._adhocTemplateSetsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._adhocTemplateSetsGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			this._bindingsTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// _mainToolTip
			// 
			this._mainToolTip.AutomaticDelay = 300;
			this._mainToolTip.AutoPopDelay = 3000;
			this._mainToolTip.InitialDelay = 600;
			this._mainToolTip.ReshowDelay = 60;
			// 
			// _rootNamespaceTextBox
			// 
			this._rootNamespaceTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._rootNamespaceTextBox.Location = new System.Drawing.Point(132, 98);
			this._rootNamespaceTextBox.Name = "_rootNamespaceTextBox";
			this._rootNamespaceTextBox.Size = new System.Drawing.Size(480, 20);
			this._rootNamespaceTextBox.TabIndex = 4;
			this._mainToolTip.SetToolTip(this._rootNamespaceTextBox, "Specify the complete root namespace to use in the generated code. This root namespace will be appended by the different namespaces in the code.");
			this._rootNamespaceTextBox.TextChanged += new System.EventHandler(this._rootNamespaceTextBox_TextChanged);
			// 
			// _destinationPathBrowseButton
			// 
			this._destinationPathBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._destinationPathBrowseButton.Location = new System.Drawing.Point(583, 26);
			this._destinationPathBrowseButton.Name = "_destinationPathBrowseButton";
			this._destinationPathBrowseButton.Size = new System.Drawing.Size(24, 20);
			this._destinationPathBrowseButton.TabIndex = 1;
			this._destinationPathBrowseButton.Text = "...";
			this._mainToolTip.SetToolTip(this._destinationPathBrowseButton, "Browse for the destination root folder");
			this._destinationPathBrowseButton.Click += new System.EventHandler(this._destinationPathBrowseButton_Click);
			// 
			// _destinationPathTextBox
			// 
			this._destinationPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._destinationPathTextBox.Location = new System.Drawing.Point(132, 26);
			this._destinationPathTextBox.Name = "_destinationPathTextBox";
			this._destinationPathTextBox.Size = new System.Drawing.Size(445, 20);
			this._destinationPathTextBox.TabIndex = 0;
			this._mainToolTip.SetToolTip(this._destinationPathTextBox, resources.GetString("_destinationPathTextBox.ToolTip"));
			this._destinationPathTextBox.TextChanged += new System.EventHandler(this._destinationPathTextBox_TextChanged);
			// 
			// _folderBrowser
			// 
			this._folderBrowser.RootFolder = System.Environment.SpecialFolder.DesktopDirectory;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox2.Appearance.Options.UseBackColor = true;
			this.groupBox2.Controls.Add(this._templateBindingsListBox);
			this.groupBox2.Controls.Add(this._selectedTemplateBindingsDescriptionTextBox);
			this.groupBox2.Controls.Add(this.groupBox6);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this._moveTemplateBindingsDownButton);
			this.groupBox2.Controls.Add(this._moveTemplateBindingsUpButton);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Location = new System.Drawing.Point(3, 3);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(604, 555);
			this.groupBox2.TabIndex = 0;
			this.groupBox2.Text = "Found template bindings";
			// 
			// _templateBindingsListBox
			// 
			this._templateBindingsListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._templateBindingsListBox.Location = new System.Drawing.Point(6, 39);
			this._templateBindingsListBox.Name = "_templateBindingsListBox";
			this._templateBindingsListBox.Size = new System.Drawing.Size(371, 219);
			this._templateBindingsListBox.TabIndex = 7;
			this._templateBindingsListBox.SelectedIndexChanged += new System.EventHandler(this._templateBindingsListBox_SelectedIndexChanged);
			// 
			// _selectedTemplateBindingsDescriptionTextBox
			// 
			this._selectedTemplateBindingsDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this._selectedTemplateBindingsDescriptionTextBox.Location = new System.Drawing.Point(383, 55);
			this._selectedTemplateBindingsDescriptionTextBox.Name = "_selectedTemplateBindingsDescriptionTextBox";
			this._selectedTemplateBindingsDescriptionTextBox.Properties.ReadOnly = true;
			this._selectedTemplateBindingsDescriptionTextBox.Size = new System.Drawing.Size(215, 147);
			this._selectedTemplateBindingsDescriptionTextBox.TabIndex = 6;
			// 
			// groupBox6
			// 
			this.groupBox6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox6.Controls.Add(this._templateBindingsGrid);
			this.groupBox6.Location = new System.Drawing.Point(6, 265);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(592, 283);
			this.groupBox6.TabIndex = 5;
			this.groupBox6.Text = "TemplateID - Filename bindings defined in selected template bindings";
			// 
			// _templateBindingsGrid
			// 
			this._templateBindingsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._templateBindingsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._templateBindingsGrid.Location = new System.Drawing.Point(6, 24);
			this._templateBindingsGrid.MainView = this._templateBindingsGridView;
			this._templateBindingsGrid.Name = "_templateBindingsGrid";
			this._templateBindingsGrid.Size = new System.Drawing.Size(579, 254);
			this._templateBindingsGrid.TabIndex = 24;
			this._templateBindingsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._templateBindingsGridView});
			// 
			// _templateBindingsGridView
			// 
			this._templateBindingsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._templateIdColumn,
            this._filenameColumn,
            this._languageColumn});
			this._templateBindingsGridView.GridControl = this._templateBindingsGrid;
			this._templateBindingsGridView.GroupCount = 1;
			this._templateBindingsGridView.Name = "_templateBindingsGridView";
			this._templateBindingsGridView.OptionsBehavior.AutoExpandAllGroups = true;
			this._templateBindingsGridView.OptionsBehavior.Editable = false;
			this._templateBindingsGridView.OptionsCustomization.AllowGroup = false;
			this._templateBindingsGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._languageColumn, DevExpress.Data.ColumnSortOrder.Ascending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this._templateIdColumn, DevExpress.Data.ColumnSortOrder.Ascending)});
			// 
			// _templateIdColumn
			// 
			this._templateIdColumn.Caption = "TemplateID";
			this._templateIdColumn.FieldName = "TemplateID";
			this._templateIdColumn.Name = "_templateIdColumn";
			this._templateIdColumn.OptionsColumn.AllowMove = false;
			this._templateIdColumn.SortMode = DevExpress.XtraGrid.ColumnSortMode.Value;
			this._templateIdColumn.Visible = true;
			this._templateIdColumn.VisibleIndex = 0;
			// 
			// _filenameColumn
			// 
			this._filenameColumn.Caption = "Filename";
			this._filenameColumn.FieldName = "Filename";
			this._filenameColumn.Name = "_filenameColumn";
			this._filenameColumn.OptionsColumn.AllowMove = false;
			this._filenameColumn.Visible = true;
			this._filenameColumn.VisibleIndex = 1;
			// 
			// _languageColumn
			// 
			this._languageColumn.Caption = "Language";
			this._languageColumn.FieldName = "Language";
			this._languageColumn.Name = "_languageColumn";
			this._languageColumn.OptionsColumn.AllowMove = false;
			this._languageColumn.Visible = true;
			this._languageColumn.VisibleIndex = 2;
			// 
			// label9
			// 
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.label9.Location = new System.Drawing.Point(383, 36);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(53, 13);
			this.label9.TabIndex = 0;
			this.label9.Text = "Description";
			// 
			// _moveTemplateBindingsDownButton
			// 
			this._moveTemplateBindingsDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._moveTemplateBindingsDownButton.Location = new System.Drawing.Point(523, 236);
			this._moveTemplateBindingsDownButton.Name = "_moveTemplateBindingsDownButton";
			this._moveTemplateBindingsDownButton.Size = new System.Drawing.Size(75, 23);
			this._moveTemplateBindingsDownButton.TabIndex = 2;
			this._moveTemplateBindingsDownButton.Text = "Move down";
			this._moveTemplateBindingsDownButton.Click += new System.EventHandler(this._moveTemplateBindingsDownButton_Click);
			// 
			// _moveTemplateBindingsUpButton
			// 
			this._moveTemplateBindingsUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._moveTemplateBindingsUpButton.Location = new System.Drawing.Point(523, 208);
			this._moveTemplateBindingsUpButton.Name = "_moveTemplateBindingsUpButton";
			this._moveTemplateBindingsUpButton.Size = new System.Drawing.Size(75, 23);
			this._moveTemplateBindingsUpButton.TabIndex = 2;
			this._moveTemplateBindingsUpButton.Text = "Move up";
			this._moveTemplateBindingsUpButton.Click += new System.EventHandler(this._moveTemplateBindingsUpButton_Click);
			// 
			// label8
			// 
			this.label8.Location = new System.Drawing.Point(6, 24);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(194, 13);
			this.label8.TabIndex = 1;
			this.label8.Text = "Template bindings sorted on precedence";
			// 
			// _runQueueIcons
			// 
			this._runQueueIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_runQueueIcons.ImageStream")));
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TaskGroup, "TaskGroup", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._runQueueIcons.Images.SetKeyName(0, "TaskGroup");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Task, "Task", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._runQueueIcons.Images.SetKeyName(1, "Task");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.GroupIcon_v5, "GroupIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._runQueueIcons.Images.SetKeyName(2, "GroupIcon_v5");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TaskParameter, "TaskParameter", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._runQueueIcons.Images.SetKeyName(3, "TaskParameter");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.Assembly_6212, "Assembly_6212", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._runQueueIcons.Images.SetKeyName(4, "Assembly_6212");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.class_16xLG, "class_16xLG", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._runQueueIcons.Images.SetKeyName(5, "class_16xLG");
			this._runQueueIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.CatalogsIcon_v5, "CatalogsIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._runQueueIcons.Images.SetKeyName(6, "CatalogsIcon_v5");
			// 
			// _iconsImageList
			// 
			this._iconsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_iconsImageList.ImageStream")));
			this._iconsImageList.TransparentColor = System.Drawing.Color.Transparent;
			this._iconsImageList.Images.SetKeyName(0, "TasksIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(1, "TaskIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(2, "TaskParametersIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(3, "ParameterIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(4, "AssemblyIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(5, "ClassIcon_v3.png");
			this._iconsImageList.Images.SetKeyName(6, "DisabledTaskIcon_v3.bmp");
			this._iconsImageList.Images.SetKeyName(7, "DisabledTasksIcon_v3.bmp");
			this._iconsImageList.Images.SetKeyName(8, "CatalogsIcon_v3.png");
			// 
			// _presetBindingSource
			// 
			this._presetBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks.RunQueue);
			// 
			// _advancedSimpleButton
			// 
			this._advancedSimpleButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._advancedSimpleButton.Location = new System.Drawing.Point(3, 492);
			this._advancedSimpleButton.Name = "_advancedSimpleButton";
			this._advancedSimpleButton.Size = new System.Drawing.Size(123, 26);
			this._advancedSimpleButton.TabIndex = 3;
			this._advancedSimpleButton.Text = "Advanced...";
			this._advancedSimpleButton.Click += new System.EventHandler(this._advancedSimpleButton_Click);
			// 
			// _lastGenerationDateLabel
			// 
			this._lastGenerationDateLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this._lastGenerationDateLabel.Appearance.BackColor = System.Drawing.Color.Transparent;
			this._lastGenerationDateLabel.Appearance.Options.UseBackColor = true;
			this._lastGenerationDateLabel.Location = new System.Drawing.Point(8, 627);
			this._lastGenerationDateLabel.Name = "_lastGenerationDateLabel";
			this._lastGenerationDateLabel.Size = new System.Drawing.Size(248, 13);
			this._lastGenerationDateLabel.TabIndex = 3;
			this._lastGenerationDateLabel.Text = "Output for this output type was last generated on: ";
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox1.Appearance.Options.UseBackColor = true;
			this.groupBox1.Controls.Add(this._presetsComboBox);
			this.groupBox1.Controls.Add(this.label26);
			this.groupBox1.Controls.Add(this._templateGroupComboBox);
			this.groupBox1.Controls.Add(this._platformComboBox);
			this.groupBox1.Controls.Add(this._languageComboBox);
			this.groupBox1.Controls.Add(this._templateGroupDescriptionTextBox);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this._outputTypeTextBox);
			this.groupBox1.Controls.Add(this._targetFrameworkTextBox);
			this.groupBox1.Controls.Add(this._rootNamespaceTextBox);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(3, 3);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(618, 216);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.Text = "General execution parameters";
			// 
			// _presetsComboBox
			// 
			this._presetsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._presetsComboBox.Location = new System.Drawing.Point(132, 188);
			this._presetsComboBox.Name = "_presetsComboBox";
			this._presetsComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._presetsComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 5, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
			this._presetsComboBox.Properties.DataSource = this._presetBindingSource;
			this._presetsComboBox.Properties.DisplayMember = "Name";
			this._presetsComboBox.Properties.NullText = "";
			this._presetsComboBox.Properties.ShowHeader = false;
			this._presetsComboBox.Size = new System.Drawing.Size(480, 20);
			this._presetsComboBox.TabIndex = 6;
			this._presetsComboBox.EditValueChanged += new System.EventHandler(this._presetsComboBox_EditValueChanged);
			// 
			// label26
			// 
			this.label26.Location = new System.Drawing.Point(6, 191);
			this.label26.Name = "label26";
			this.label26.Size = new System.Drawing.Size(75, 13);
			this.label26.TabIndex = 12;
			this.label26.Text = "Selected preset";
			// 
			// _templateGroupComboBox
			// 
			this._templateGroupComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._templateGroupComboBox.Location = new System.Drawing.Point(132, 122);
			this._templateGroupComboBox.Name = "_templateGroupComboBox";
			this._templateGroupComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._templateGroupComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._templateGroupComboBox.Size = new System.Drawing.Size(480, 20);
			this._templateGroupComboBox.TabIndex = 5;
			this._templateGroupComboBox.SelectedIndexChanged += new System.EventHandler(this._templateGroupComboBox_SelectedIndexChanged);
			// 
			// _platformComboBox
			// 
			this._platformComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._platformComboBox.Location = new System.Drawing.Point(381, 74);
			this._platformComboBox.Name = "_platformComboBox";
			this._platformComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._platformComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 5, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
			this._platformComboBox.Properties.DataSource = this._platformBindingSource;
			this._platformComboBox.Properties.DisplayMember = "Name";
			this._platformComboBox.Properties.NullText = "";
			this._platformComboBox.Properties.ShowHeader = false;
			this._platformComboBox.Size = new System.Drawing.Size(231, 20);
			this._platformComboBox.TabIndex = 3;
			this._platformComboBox.EditValueChanged += new System.EventHandler(this._platformComboBox_EditValueChanged);
			// 
			// _platformBindingSource
			// 
			this._platformBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Platform);
			// 
			// _languageComboBox
			// 
			this._languageComboBox.Location = new System.Drawing.Point(132, 74);
			this._languageComboBox.Name = "_languageComboBox";
			this._languageComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._languageComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 37, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.None, DevExpress.Utils.DefaultBoolean.Default)});
			this._languageComboBox.Properties.DataSource = this._languageBindingSource;
			this._languageComboBox.Properties.DisplayMember = "Name";
			this._languageComboBox.Properties.NullText = "";
			this._languageComboBox.Properties.ShowHeader = false;
			this._languageComboBox.Size = new System.Drawing.Size(148, 20);
			this._languageComboBox.TabIndex = 2;
			this._languageComboBox.EditValueChanged += new System.EventHandler(this._languageComboBox_EditValueChanged);
			// 
			// _languageBindingSource
			// 
			this._languageBindingSource.DataSource = typeof(SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Language);
			// 
			// _templateGroupDescriptionTextBox
			// 
			this._templateGroupDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._templateGroupDescriptionTextBox.Location = new System.Drawing.Point(132, 142);
			this._templateGroupDescriptionTextBox.Name = "_templateGroupDescriptionTextBox";
			this._templateGroupDescriptionTextBox.Properties.ReadOnly = true;
			this._templateGroupDescriptionTextBox.Size = new System.Drawing.Size(480, 42);
			this._templateGroupDescriptionTextBox.TabIndex = 10;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(6, 125);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(75, 13);
			this.label3.TabIndex = 8;
			this.label3.Text = "Template group";
			// 
			// _outputTypeTextBox
			// 
			this._outputTypeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._outputTypeTextBox.Location = new System.Drawing.Point(132, 50);
			this._outputTypeTextBox.Name = "_outputTypeTextBox";
			this._outputTypeTextBox.Properties.ReadOnly = true;
			this._outputTypeTextBox.Size = new System.Drawing.Size(480, 20);
			this._outputTypeTextBox.TabIndex = 1;
			this._outputTypeTextBox.TextChanged += new System.EventHandler(this._rootNamespaceTextBox_TextChanged);
			// 
			// _targetFrameworkTextBox
			// 
			this._targetFrameworkTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._targetFrameworkTextBox.Location = new System.Drawing.Point(132, 26);
			this._targetFrameworkTextBox.Name = "_targetFrameworkTextBox";
			this._targetFrameworkTextBox.Properties.ReadOnly = true;
			this._targetFrameworkTextBox.Size = new System.Drawing.Size(480, 20);
			this._targetFrameworkTextBox.TabIndex = 0;
			this._targetFrameworkTextBox.TextChanged += new System.EventHandler(this._rootNamespaceTextBox_TextChanged);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(6, 101);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "Root namespace";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(300, 77);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Target platform";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(6, 53);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(59, 13);
			this.label7.TabIndex = 8;
			this.label7.Text = "Output type";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(6, 29);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(86, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Target framework";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(6, 77);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 13);
			this.label1.TabIndex = 8;
			this.label1.Text = "Target language";
			// 
			// groupBox3
			// 
			this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox3.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.groupBox3.Appearance.Options.UseBackColor = true;
			this.groupBox3.Controls.Add(this.notePanel1);
			this.groupBox3.Controls.Add(this._destinationPathBrowseButton);
			this.groupBox3.Controls.Add(this._destinationPathTextBox);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Location = new System.Drawing.Point(3, 225);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(618, 94);
			this.groupBox3.TabIndex = 1;
			this.groupBox3.Text = "Code file parameters";
			// 
			// notePanel1
			// 
			this.notePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.notePanel1.Location = new System.Drawing.Point(132, 49);
			this.notePanel1.Name = "notePanel1";
			this.notePanel1.PanelText = "Tip: specify .\\foldername if you want to generate code to a folder relative to th" +
				"e project folder path. If the folder doesn\'t exist, it will be created.";
			this.notePanel1.Size = new System.Drawing.Size(445, 39);
			this.notePanel1.TabIndex = 3;
			this.notePanel1.TabStop = false;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(6, 28);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(108, 13);
			this.label6.TabIndex = 0;
			this.label6.Text = "Destination root folder";
			// 
			// _cancelButton
			// 
			this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._cancelButton.Location = new System.Drawing.Point(330, 560);
			this._cancelButton.Name = "_cancelButton";
			this._cancelButton.Size = new System.Drawing.Size(65, 23);
			this._cancelButton.TabIndex = 2;
			this._cancelButton.Text = "Cancel";
			this._cancelButton.Click += new System.EventHandler(this._cancelButton_Click);
			// 
			// _configurationTabs
			// 
			this._configurationTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._configurationTabs.Location = new System.Drawing.Point(4, 5);
			this._configurationTabs.Name = "_configurationTabs";
			this._configurationTabs.SelectedTabPage = this._generalSettingsTab;
			this._configurationTabs.Size = new System.Drawing.Size(630, 549);
			this._configurationTabs.TabIndex = 0;
			this._configurationTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this._generalSettingsTab,
            this._bindingsTab});
			// 
			// _generalSettingsTab
			// 
			this._generalSettingsTab.Controls.Add(this.groupControl1);
			this._generalSettingsTab.Controls.Add(this._lastGenerationDateLabel);
			this._generalSettingsTab.Controls.Add(this._advancedSimpleButton);
			this._generalSettingsTab.Controls.Add(this.groupBox1);
			this._generalSettingsTab.Controls.Add(this.groupBox3);
			this._generalSettingsTab.Name = "_generalSettingsTab";
			this._generalSettingsTab.Size = new System.Drawing.Size(624, 521);
			this._generalSettingsTab.Text = "General settings";
			// 
			// groupControl1
			// 
			this.groupControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.groupControl1.Controls.Add(this._adhocTemplateSetsGrid);
			this.groupControl1.Location = new System.Drawing.Point(4, 326);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(617, 132);
			this.groupControl1.TabIndex = 2;
			this.groupControl1.Text = "Additional template sets to run";
			// 
			// _adhocTemplateSetsGrid
			// 
			this._adhocTemplateSetsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._adhocTemplateSetsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._adhocTemplateSetsGrid.Location = new System.Drawing.Point(5, 23);
			this._adhocTemplateSetsGrid.MainView = this._adhocTemplateSetsGridView;
			this._adhocTemplateSetsGrid.Name = "_adhocTemplateSetsGrid";
			this._adhocTemplateSetsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
			this._adhocTemplateSetsGrid.Size = new System.Drawing.Size(607, 104);
			this._adhocTemplateSetsGrid.TabIndex = 0;
			this._adhocTemplateSetsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._adhocTemplateSetsGridView});
			// 
			// _adhocTemplateSetsGridView
			// 
			this._adhocTemplateSetsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this._includeInRunColumn,
            this._adhocTemplateSetFilenameColumn});
			this._adhocTemplateSetsGridView.GridControl = this._adhocTemplateSetsGrid;
			this._adhocTemplateSetsGridView.Name = "_adhocTemplateSetsGridView";
			this._adhocTemplateSetsGridView.OptionsCustomization.AllowGroup = false;
			this._adhocTemplateSetsGridView.OptionsView.ShowGroupPanel = false;
			// 
			// _includeInRunColumn
			// 
			this._includeInRunColumn.Caption = "Include in run";
			this._includeInRunColumn.ColumnEdit = this.repositoryItemCheckEdit1;
			this._includeInRunColumn.FieldName = "IncludeInRun";
			this._includeInRunColumn.Name = "_includeInRunColumn";
			this._includeInRunColumn.Visible = true;
			this._includeInRunColumn.VisibleIndex = 0;
			this._includeInRunColumn.Width = 79;
			// 
			// repositoryItemCheckEdit1
			// 
			this.repositoryItemCheckEdit1.AutoHeight = false;
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// _adhocTemplateSetFilenameColumn
			// 
			this._adhocTemplateSetFilenameColumn.Caption = "Ad-hoc template set filename";
			this._adhocTemplateSetFilenameColumn.FieldName = "AdHocTemplateSetFilename";
			this._adhocTemplateSetFilenameColumn.Name = "_adhocTemplateSetFilenameColumn";
			this._adhocTemplateSetFilenameColumn.OptionsColumn.AllowEdit = false;
			this._adhocTemplateSetFilenameColumn.Visible = true;
			this._adhocTemplateSetFilenameColumn.VisibleIndex = 1;
			this._adhocTemplateSetFilenameColumn.Width = 510;
			// 
			// _bindingsTab
			// 
			this._bindingsTab.Controls.Add(this.groupBox2);
			this._bindingsTab.Name = "_bindingsTab";
			this._bindingsTab.Size = new System.Drawing.Size(624, 521);
			this._bindingsTab.Text = "Template bindings";
			// 
			// _okButton
			// 
			this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._okButton.Location = new System.Drawing.Point(243, 560);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(65, 23);
			this._okButton.TabIndex = 1;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// CodeGenerationTaskSpecificsEditor
			// 
			this.AcceptButton = this._okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._cancelButton;
			this.ClientSize = new System.Drawing.Size(639, 590);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._cancelButton);
			this.Controls.Add(this._configurationTabs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "CodeGenerationTaskSpecificsEditor";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Configure the code generation specifics for the task";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CodeGenerationTaskSpecificsEditor_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this._rootNamespaceTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._destinationPathTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox2)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsListBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedTemplateBindingsDescriptionTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox6)).EndInit();
			this.groupBox6.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._templateBindingsGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._runQueueIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._presetBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._presetsComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._platformComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._platformBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._languageComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._languageBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._templateGroupDescriptionTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._outputTypeTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._targetFrameworkTextBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox3)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._configurationTabs)).EndInit();
			this._configurationTabs.ResumeLayout(false);
			this._generalSettingsTab.ResumeLayout(false);
			this._generalSettingsTab.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._adhocTemplateSetsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._adhocTemplateSetsGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this._bindingsTab.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ToolTip _mainToolTip;
		/// <summary>
		/// Its designer root folder is replaced with MyComputer each time the browse button is
		/// clicked.
		/// </summary>
		private System.Windows.Forms.FolderBrowserDialog _folderBrowser;
		
		private DevExpress.XtraEditors.GroupControl groupBox1;
		private DevExpress.XtraEditors.LabelControl label3;
		private DevExpress.XtraEditors.TextEdit _rootNamespaceTextBox;
		private DevExpress.XtraEditors.LabelControl label5;
		private DevExpress.XtraEditors.LabelControl label2;
		private DevExpress.XtraEditors.LabelControl label1;
		private DevExpress.XtraEditors.GroupControl groupBox3;
		private DevExpress.XtraEditors.SimpleButton _destinationPathBrowseButton;
		private DevExpress.XtraEditors.TextEdit _destinationPathTextBox;
		private DevExpress.XtraEditors.LabelControl label6;
		private System.Windows.Forms.BindingSource _platformBindingSource;
		private System.Windows.Forms.BindingSource _languageBindingSource;
		private DevExpress.XtraEditors.GroupControl groupBox2;
		private DevExpress.XtraEditors.LabelControl label8;
		private DevExpress.XtraEditors.SimpleButton _moveTemplateBindingsDownButton;
		private DevExpress.XtraEditors.SimpleButton _moveTemplateBindingsUpButton;
		private System.Windows.Forms.ImageList _iconsImageList;
		private DevExpress.XtraEditors.GroupControl groupBox6;
		private DevExpress.XtraEditors.SimpleButton _cancelButton;
		private DevExpress.XtraEditors.LabelControl _lastGenerationDateLabel;
		private Controls.NotePanel notePanel1;
		private DevExpress.XtraEditors.TextEdit _targetFrameworkTextBox;
		private DevExpress.XtraEditors.LabelControl label4;
		private DevExpress.XtraEditors.TextEdit _outputTypeTextBox;
		private DevExpress.XtraEditors.LabelControl label7;
		private DevExpress.XtraEditors.LabelControl label9;
		private DevExpress.XtraEditors.SimpleButton _advancedSimpleButton;
		private DevExpress.XtraEditors.MemoEdit _templateGroupDescriptionTextBox;
		private DevExpress.XtraTab.XtraTabControl _configurationTabs;
		private DevExpress.XtraTab.XtraTabPage _generalSettingsTab;
		private DevExpress.XtraTab.XtraTabPage _bindingsTab;
		private DevExpress.XtraEditors.MemoEdit _selectedTemplateBindingsDescriptionTextBox;
		private DevExpress.XtraEditors.ListBoxControl _templateBindingsListBox;
		private DevExpress.XtraGrid.GridControl _templateBindingsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _templateBindingsGridView;
		private DevExpress.XtraGrid.Columns.GridColumn _templateIdColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _filenameColumn;
		private DevExpress.XtraGrid.Columns.GridColumn _languageColumn;
		/// <summary>
		/// It has no ValueMember, and the change handler casts EditValue to Language, so the lookup
		/// holds whole objects.
		/// </summary>
		private DevExpress.XtraEditors.LookUpEdit _languageComboBox;
		private DevExpress.XtraEditors.LookUpEdit _platformComboBox;
		/// <summary>
		/// Unlike the lookups, this combo holds plain name strings, so its EditValue is the group
		/// name itself.
		/// </summary>
		private DevExpress.XtraEditors.ComboBoxEdit _templateGroupComboBox;
		/// <summary>
		/// The designer type binding is replaced with _boundPresets by PerformPresetFilter.
		/// </summary>
		private System.Windows.Forms.BindingSource _presetBindingSource;
		private DevExpress.Utils.ImageCollection _runQueueIcons;
		private DevExpress.XtraEditors.SimpleButton _okButton;
		private DevExpress.XtraEditors.LookUpEdit _presetsComboBox;
		private DevExpress.XtraEditors.LabelControl label26;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private Gui.Controls.BetterXtraGrid _adhocTemplateSetsGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView _adhocTemplateSetsGridView;
		private DevExpress.XtraGrid.Columns.GridColumn _includeInRunColumn;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn _adhocTemplateSetFilenameColumn;
	}
}
