using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.ApplicationCore.Configuration;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// UserControl for selecting a framework which allows the user to select a framework they will use in their project.
	/// </summary>
	public class FrameworkSelector : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary>
		/// Occurs when the selection has changed, 
		/// </summary>
		public event EventHandler SelectionChanged;
		private FrameworkUsingModelType _modelType;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraEditors.LookUpEdit _targetFrameworkLookupEdit;

		/// <summary>
		/// CTor
		/// </summary>
		public FrameworkSelector()
		{
			_modelType = FrameworkUsingModelType.Unknown;
			// Legacy frameworks are included unless a host clears this flag; the flag is only read
			// in RefreshLookup, so changing it later has no effect until the next load or
			// ModelType change.
			IncludeLegacyFrameworks = true;
			InitializeComponent();
		}


		/// <summary>
		/// Handles the load event. Fills the lookup with the available frameworks.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RefreshLookup();
		}


		private void RefreshLookup()
		{
			// Legacy frameworks sort after non-legacy ones, then by SortOrder, then by Name, so
			// with legacy included the current frameworks stay at the top.
			var availableFrameworks = new BindingList<Framework>(CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.GetAllFrameworksForModelType(_modelType, IncludeLegacyFrameworks).OrderBy(f => f.IsLegacy).ThenBy(f => f.SortOrder).ThenBy(f => f.Name).ToList());
			_targetFrameworkLookupEdit.Properties.DataSource = availableFrameworks;
			// Every refresh clears the selection, so setting ModelType drops any framework picked
			// earlier and shows the NullText prompt.
			_targetFrameworkLookupEdit.ItemIndex = -1;
			// The drop-down is sized to the item count, so the whole list shows without scrolling.
			_targetFrameworkLookupEdit.Properties.DropDownRows = availableFrameworks.Count;
		}


		private void _targetFrameworkLookupEdit_EditValueChanged(object sender, EventArgs e)
		{
			SelectionChanged.RaiseEvent(this);
		}


		/// <summary>
		/// Gets or sets the model type to filter the frameworks on.
		/// </summary>
		[Description("The model type to filter the frameworks on.")]
		public FrameworkUsingModelType ModelType
		{
			get { return _modelType; }
			set
			{
				// Setting this rebuilds the list straight away, so it goes to the metadata store
				// even before the control has loaded.
				_modelType = value;
				RefreshLookup();
			}
		}


		/// <summary>
		/// Gets or sets the selected framework for the target.
		/// </summary>
		public Framework TargetFrameworkSelected
		{
			get { return _targetFrameworkLookupEdit.EditValue as Framework; }
			set { _targetFrameworkLookupEdit.EditValue = value; }
		}


		/// <summary>
		/// Gets or sets a flag which controls whether legacy frameworks are included in the list or not. Default is true (legacy frameworks are included)
		/// </summary>
		[Description("If true, all frameworks are included in the list, if false, only the non-legacy frameworks are included.")]
		public bool IncludeLegacyFrameworks { get; set; }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._targetFrameworkLookupEdit = new DevExpress.XtraEditors.LookUpEdit();
			((System.ComponentModel.ISupportInitialize)(this._targetFrameworkLookupEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _targetFrameworkLookupEdit
			// 
			this._targetFrameworkLookupEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
						| System.Windows.Forms.AnchorStyles.Left) 
						| System.Windows.Forms.AnchorStyles.Right)));
			this._targetFrameworkLookupEdit.Location = new System.Drawing.Point(0, 0);
			this._targetFrameworkLookupEdit.Margin = new System.Windows.Forms.Padding(0);
			this._targetFrameworkLookupEdit.Name = "_targetFrameworkLookupEdit";
			this._targetFrameworkLookupEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._targetFrameworkLookupEdit.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
				new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name")});
			this._targetFrameworkLookupEdit.Properties.DisplayMember = "Name";
			this._targetFrameworkLookupEdit.Properties.NullText = "<Please select a framework>";
			this._targetFrameworkLookupEdit.Properties.ShowHeader = false;
			this._targetFrameworkLookupEdit.Size = new System.Drawing.Size(576, 20);
			this._targetFrameworkLookupEdit.TabIndex = 11;
			this._targetFrameworkLookupEdit.EditValueChanged += new System.EventHandler(this._targetFrameworkLookupEdit_EditValueChanged);
			// 
			// FrameworkSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._targetFrameworkLookupEdit);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FrameworkSelector";
			this.Size = new System.Drawing.Size(576, 20);
			((System.ComponentModel.ISupportInitialize)(this._targetFrameworkLookupEdit.Properties)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
