using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog which gathers the information for a new project: its name, location, creator, target framework and what to start it with.
	/// </summary>
	internal class NewProjectInfoRetriever : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _projectNameLabel;
		private TextEdit _projectNameTextBox;
		private LabelControl _projectLocationLabel;
		private TextEdit _projectLocationTextBox;
		private SimpleButton _browseButton;
		private LabelControl _projectCreatorLabel;
		private TextEdit _projectCreatorTextBox;
		private LabelControl _frameworkLabel;
		private FrameworkSelector _frameworkSelector;
		private LabelControl _rootNamespaceLabel;
		private TextEdit _rootNamespaceTextBox;
		private LabelControl _initialContentsLabel;
		private ComboBoxEdit _initialContentsComboBox;
		private CheckEdit _autoCodeGenCheckBox;
		private CheckEdit _verifyProjectSettingsCheckBox;
		private SimpleButton _codeGenerationSettingsButton;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		/// <summary>
		/// Built on first use and rebuilt only when another framework is selected. Settings edited
		/// for the same framework survive reopening the settings dialog.
		/// </summary>
		private CodeGenerationCyclePreferences _entityModelCodeGenPreferences;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="initialFilename">The initial filename of the project. If specified, its name and folder are proposed.</param>
		internal NewProjectInfoRetriever(string initialFilename)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_frameworkSelector.ModelType = FrameworkUsingModelType.EntityModel;
			// The order of these items must match the InitialProjectContentsType values, because
			// InitialProjectContents casts the selected index.
			_initialContentsComboBox.Properties.Items.AddRange(new object[] { "Empty project", "Relational model data retrieved from a database",
																			  "Empty relational model data container for a database" });
			_initialContentsComboBox.SelectedIndex = 0;
			_projectCreatorTextBox.Text = Environment.UserName;
			_autoCodeGenCheckBox.Checked = GuiStateSingleton.GetInstance().Preferences.AutomaticallyGenerateSourceCodeOnProjectSave;
			if(string.IsNullOrEmpty(initialFilename))
			{
				// A missing preferred folder leaves the location empty instead of null.
				_projectLocationTextBox.Text = GuiStateSingleton.GetInstance().Preferences.PreferredProjectFolder ?? string.Empty;
			}
			else
			{
				_projectNameTextBox.Text = Path.GetFileNameWithoutExtension(initialFilename);
				// GetDirectoryName returns null for a root path, which becomes an empty location.
				_projectLocationTextBox.Text = Path.GetDirectoryName(initialFilename) ?? string.Empty;
			}
		}


		private void _browseButton_Click(object sender, EventArgs e)
		{
			using(var folderBrowser = new FolderBrowserDialog())
			{
				folderBrowser.SelectedPath = _projectLocationTextBox.Text;
				if(folderBrowser.ShowDialog(this) == DialogResult.OK)
				{
					_projectLocationTextBox.Text = folderBrowser.SelectedPath;
				}
			}
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			string errorText = string.Empty;
			if(this.ProjectName.Length <= 0)
			{
				errorText = "Please specify a name for the project.";
			}
			else if(!CoreStateSingleton.GetInstance().StartedFromVSNet && (this.ProjectLocation.Length <= 0))
			{
				errorText = "Please specify the folder to store the project in.";
			}
			else if(this.SelectedFramework == null)
			{
				errorText = "Please select the target framework for the project.";
			}
			if(errorText.Length > 0)
			{
				GeneralGuiUtils.ShowMessage(this, errorText, "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _codeGenerationSettingsButton_Click(object sender, EventArgs e)
		{
			var codeGenPreferences = GetEntityModelCodeGenPreferences();
			if(codeGenPreferences == null)
			{
				GeneralGuiUtils.ShowMessage(this, "Please select the target framework for the project first.", "Error in input", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			using(var editor = new CodeGenerationTaskSpecificsEditor(codeGenPreferences))
			{
				if(editor.ShowDialog(this) == DialogResult.OK)
				{
					// The root namespace is copied back because GetEntityModelCodeGenPreferences
					// overwrites RootNamespace with the text box each call. Without this, a
					// namespace set in the editor would be lost.
					_rootNamespaceTextBox.Text = codeGenPreferences.RootNamespace;
				}
			}
		}


		/// <summary>
		/// Gets the code generation preferences of the entity model with the root namespace specified. They're initialized from the data of the 
		/// selected framework when it's first asked for or another framework was selected.
		/// </summary>
		/// <returns>the preferences, or null if no framework was selected</returns>
		private CodeGenerationCyclePreferences GetEntityModelCodeGenPreferences()
		{
			if(this.SelectedFramework == null)
			{
				return null;
			}
			// Changing the framework discards edits made for the previous one. The project name is
			// read only when the preferences are built, so a later rename isn't passed on.
			if((_entityModelCodeGenPreferences == null) || (_entityModelCodeGenPreferences.FrameworkName != this.SelectedFramework.Name))
			{
				_entityModelCodeGenPreferences = new CodeGenerationCyclePreferences()
												 {
													 DestinationRootFolder = GuiStateSingleton.GetInstance().Preferences.DefaultSourceCodeDestinationFolder
												 };
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.UpdateCodeGenerationCyclePreferencesForOutput(_entityModelCodeGenPreferences, string.Empty, 
																																this.ProjectName, this.SelectedFramework.Name);
			}
			// The text box always wins over whatever namespace the preferences held.
			_entityModelCodeGenPreferences.RootNamespace = _rootNamespaceTextBox.Text.Trim();
			return _entityModelCodeGenPreferences;
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		/// <summary>
		/// Each of the six rows is 28 px lower than the one above. After the loop, top is 12 + 6 *
		/// 28 = 180, so the checkboxes sit at 180 and 204 and the buttons at 240. The location box
		/// is narrowed to 346 so it ends at 474, leaving room for the browse button at x 480 on the
		/// second row (y 40).
		/// </summary>
		private void InitializeComponent()
		{
			_projectNameLabel = new LabelControl();
			_projectNameTextBox = new TextEdit();
			_projectLocationLabel = new LabelControl();
			_projectLocationTextBox = new TextEdit();
			_browseButton = new SimpleButton();
			_projectCreatorLabel = new LabelControl();
			_projectCreatorTextBox = new TextEdit();
			_frameworkLabel = new LabelControl();
			_frameworkSelector = new FrameworkSelector();
			_rootNamespaceLabel = new LabelControl();
			_rootNamespaceTextBox = new TextEdit();
			_initialContentsLabel = new LabelControl();
			_initialContentsComboBox = new ComboBoxEdit();
			_autoCodeGenCheckBox = new CheckEdit();
			_verifyProjectSettingsCheckBox = new CheckEdit();
			_codeGenerationSettingsButton = new SimpleButton();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			int top = 12;
			foreach(var labelAndEditor in new Tuple<LabelControl, Control, string>[] {
													Tuple.Create(_projectNameLabel, (Control)_projectNameTextBox, "Name"),
													Tuple.Create(_projectLocationLabel, (Control)_projectLocationTextBox, "Location"),
													Tuple.Create(_projectCreatorLabel, (Control)_projectCreatorTextBox, "Creator"),
													Tuple.Create(_frameworkLabel, (Control)_frameworkSelector, "Target framework"),
													Tuple.Create(_rootNamespaceLabel, (Control)_rootNamespaceTextBox, "Root namespace"),
													Tuple.Create(_initialContentsLabel, (Control)_initialContentsComboBox, "Start with")})
			{
				labelAndEditor.Item1.Location = new System.Drawing.Point(12, top + 3);
				labelAndEditor.Item1.Size = new System.Drawing.Size(110, 16);
				labelAndEditor.Item1.Text = labelAndEditor.Item3;
				labelAndEditor.Item2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				labelAndEditor.Item2.Location = new System.Drawing.Point(128, top);
				labelAndEditor.Item2.Size = new System.Drawing.Size(384, 20);
				this.Controls.Add(labelAndEditor.Item1);
				this.Controls.Add(labelAndEditor.Item2);
				top += 28;
			}
			_projectLocationTextBox.Size = new System.Drawing.Size(346, 20);
			// 
			// _browseButton
			// 
			_browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_browseButton.Location = new System.Drawing.Point(480, 40);
			_browseButton.Name = "_browseButton";
			_browseButton.Size = new System.Drawing.Size(32, 20);
			_browseButton.Text = "...";
			_browseButton.Click += new EventHandler(_browseButton_Click);
			// 
			// _initialContentsComboBox
			// 
			_initialContentsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			// 
			// _autoCodeGenCheckBox
			// 
			_autoCodeGenCheckBox.Location = new System.Drawing.Point(128, top);
			_autoCodeGenCheckBox.Name = "_autoCodeGenCheckBox";
			_autoCodeGenCheckBox.Size = new System.Drawing.Size(384, 20);
			_autoCodeGenCheckBox.Text = "Generate source code when the project is saved";
			// 
			// _verifyProjectSettingsCheckBox
			// 
			_verifyProjectSettingsCheckBox.Location = new System.Drawing.Point(128, top + 24);
			_verifyProjectSettingsCheckBox.Name = "_verifyProjectSettingsCheckBox";
			_verifyProjectSettingsCheckBox.Size = new System.Drawing.Size(384, 20);
			_verifyProjectSettingsCheckBox.Text = "Open the project settings after the project has been created";
			// 
			// _codeGenerationSettingsButton
			// 
			_codeGenerationSettingsButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_codeGenerationSettingsButton.Location = new System.Drawing.Point(12, top + 60);
			_codeGenerationSettingsButton.Name = "_codeGenerationSettingsButton";
			_codeGenerationSettingsButton.Size = new System.Drawing.Size(180, 23);
			_codeGenerationSettingsButton.Text = "Code generation settings...";
			_codeGenerationSettingsButton.Click += new EventHandler(_codeGenerationSettingsButton_Click);
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(356, top + 60);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(437, top + 60);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// NewProjectInfoRetriever
			// 
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(524, top + 95);
			this.Controls.Add(_browseButton);
			this.Controls.Add(_autoCodeGenCheckBox);
			this.Controls.Add(_verifyProjectSettingsCheckBox);
			this.Controls.Add(_codeGenerationSettingsButton);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewProjectInfoRetriever";
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Create a new project";
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name of the project.
		/// </summary>
		internal string ProjectName
		{
			get { return _projectNameTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the folder to store the project in.
		/// </summary>
		internal string ProjectLocation
		{
			get { return _projectLocationTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the creator of the project.
		/// </summary>
		internal string ProjectCreator
		{
			get { return _projectCreatorTextBox.Text.Trim(); }
		}

		/// <summary>
		/// Gets the selected target framework.
		/// </summary>
		internal Framework SelectedFramework
		{
			get { return _frameworkSelector.TargetFrameworkSelected; }
		}

		/// <summary>
		/// Gets what to start the project with.
		/// </summary>
		internal InitialProjectContentsType InitialProjectContents
		{
			// SelectedIndex is -1 when nothing is selected. Math.Max maps that to 0, the empty
			// project.
			get { return (InitialProjectContentsType)Math.Max(0, _initialContentsComboBox.SelectedIndex); }
		}

		/// <summary>
		/// Gets the code generation preferences for the entity model specified: the defaults of the selected framework's data, as changed in the
		/// code generation settings, with the root namespace specified. Null if no root namespace or framework was specified.
		/// </summary>
		internal CodeGenerationCyclePreferences EntityModelCodeGenPreferences
		{
			// Without a root namespace this is null, even if code generation settings were edited.
			get { return (_rootNamespaceTextBox.Text.Trim().Length <= 0) ? null : GetEntityModelCodeGenPreferences(); }
		}

		/// <summary>
		/// Gets a value indicating whether source code has to be generated when the project is saved.
		/// </summary>
		internal bool AutoCodeGenAtProjectSavePreference
		{
			get { return _autoCodeGenCheckBox.Checked; }
		}

		/// <summary>
		/// Gets a value indicating whether the project settings have to be shown after the project has been created.
		/// </summary>
		internal bool VerifyProjectSettings
		{
			get { return _verifyProjectSettingsCheckBox.Checked; }
		}
		#endregion
	}
}
