using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog shown before a plugin runs: it passes the project elements the plugin is run on to the plugin, shows what the plugin is and
	/// hosts the plugin's configuration control, so the user can configure the run before starting it.
	/// </summary>
	internal class PluginStartInfoGatherer : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _pluginNameLabel;
		private LabelControl _pluginDescriptionLabel;
		private PanelControl _configurationPanel;
		private SimpleButton _runButton;
		private SimpleButton _cancelButton;
		private readonly PluginBase _pluginToRun;
		private readonly RunPluginEventArgs _runnerArguments;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="pluginToRun">The plugin to run.</param>
		/// <param name="runnerArguments">The arguments of the run, with the project elements to run the plugin on.</param>
		internal PluginStartInfoGatherer(PluginBase pluginToRun, RunPluginEventArgs runnerArguments)
		{
			ArgumentVerifier.CantBeNull(pluginToRun, "pluginToRun");
			ArgumentVerifier.CantBeNull(runnerArguments, "runnerArguments");
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_pluginToRun = pluginToRun;
			_runnerArguments = runnerArguments;
			// Restores the size stored in OnClosed for this dialog type; unlike the other dialogs
			// this one keeps a resizable border.
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.PluginStartInfoGatherer);
		}


		/// <summary>
		/// Passes the project elements to the plugin and shows its configuration control. If the plugin refuses to start, the dialog closes.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Element lists are filled before BeforeExecute is called, so the plugin has them when
			// it decides whether to start.
			PassProjectElementsToPlugin();
			if(!_pluginToRun.BeforeExecute())
			{
				// A refused start closes with Cancel before the title, labels and configuration
				// control are set up.
				this.DialogResult = DialogResult.Cancel;
				this.Close();
				return;
			}
			// A description passed with the run arguments takes precedence over the plugin's own
			// Describe().
			var description = _runnerArguments.Description ?? _pluginToRun.Describe();
			this.Text = string.Format("Run plugin '{0}'", description.Name);
			_pluginNameLabel.Text = string.Format("{0} {1} ({2})", description.Name, description.Version, description.Vendor);
			_pluginDescriptionLabel.Text = description.Description ?? string.Empty;
			var configurationControl = _pluginToRun.GetConfigurationControl();
			if(configurationControl != null)
			{
				// Docked to fill so the control resizes with the panel, which is anchored on all
				// sides.
				configurationControl.Dock = DockStyle.Fill;
				_configurationPanel.Controls.Add(configurationControl);
			}
		}


		/// <summary>
		/// Stores the size of the dialog.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// Stored on every close, including Cancel and the refused start in OnLoad.
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.PluginStartInfoGatherer, this.Size);
		}


		/// <summary>
		/// Adds the project element(s) of the run arguments to the element list of the plugin of their type.
		/// </summary>
		private void PassProjectElementsToPlugin()
		{
			var elements = _runnerArguments.ProjectElementArgument as IEnumerable;
			// A string is enumerable as characters, so it is wrapped as one element; any
			// non-enumerable argument, null included, becomes a one-element array.
			if((elements == null) || (_runnerArguments.ProjectElementArgument is string))
			{
				elements = new[] { _runnerArguments.ProjectElementArgument };
			}
			// Elements of other types, and a null element, match no check and are skipped; the
			// first matching type check decides the list an element goes to.
			foreach(object element in elements)
			{
				if(element is EntityDefinition)
				{
					_pluginToRun.Entities.Add((EntityDefinition)element);
				}
				else if(element is ValueTypeDefinition)
				{
					_pluginToRun.ValueTypes.Add((ValueTypeDefinition)element);
				}
				else if(element is TypedListDefinition)
				{
					_pluginToRun.TypedLists.Add((TypedListDefinition)element);
				}
				else if(element is TypedViewDefinition)
				{
					_pluginToRun.TypedViews.Add((TypedViewDefinition)element);
				}
				else if(element is SPCallDefinition)
				{
					_pluginToRun.SPCalls.Add((SPCallDefinition)element);
				}
				else if(element is TvfCallDefinition)
				{
					_pluginToRun.TvfCalls.Add((TvfCallDefinition)element);
				}
				else if(element is RootDocumentDefinition)
				{
					_pluginToRun.RootDocuments.Add((RootDocumentDefinition)element);
				}
			}
		}


		private void _runButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void InitializeComponent()
		{
			_pluginNameLabel = new LabelControl();
			_pluginDescriptionLabel = new LabelControl();
			_configurationPanel = new PanelControl();
			_runButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _pluginNameLabel
			// 
			_pluginNameLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_pluginNameLabel.Location = new System.Drawing.Point(12, 12);
			_pluginNameLabel.Name = "_pluginNameLabel";
			_pluginNameLabel.Size = new System.Drawing.Size(560, 16);
			// 
			// _pluginDescriptionLabel
			// 
			_pluginDescriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			_pluginDescriptionLabel.Location = new System.Drawing.Point(12, 34);
			_pluginDescriptionLabel.Name = "_pluginDescriptionLabel";
			_pluginDescriptionLabel.Size = new System.Drawing.Size(560, 40);
			// 
			// _configurationPanel
			// 
			_configurationPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_configurationPanel.Location = new System.Drawing.Point(12, 80);
			_configurationPanel.Name = "_configurationPanel";
			_configurationPanel.Size = new System.Drawing.Size(560, 300);
			// 
			// _runButton
			// 
			_runButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_runButton.Location = new System.Drawing.Point(416, 392);
			_runButton.Name = "_runButton";
			_runButton.Size = new System.Drawing.Size(75, 23);
			_runButton.TabIndex = 1;
			_runButton.Text = "Run";
			_runButton.Click += new EventHandler(_runButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(497, 392);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 2;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// PluginStartInfoGatherer
			// 
			this.AcceptButton = _runButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(584, 427);
			this.Controls.Add(_pluginNameLabel);
			this.Controls.Add(_pluginDescriptionLabel);
			this.Controls.Add(_configurationPanel);
			this.Controls.Add(_runButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "PluginStartInfoGatherer";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
