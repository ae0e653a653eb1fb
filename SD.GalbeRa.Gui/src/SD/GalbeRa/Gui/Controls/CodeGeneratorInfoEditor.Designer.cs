using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;

namespace SD.GalbeRa.Gui.Controls
{
	internal partial class CodeGeneratorInfoEditor
	{
		private IContainer components;
		private ImageComboBoxEdit _outputSettingsElementComboBox;
		private Label _outputSettingsElementLabel;
		private OutputSettingsEditor _outputSettingsEditor;
		private DevExpress.Utils.ImageCollection _outputSettingsComboBoxIcons;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CodeGeneratorInfoEditor));
			this._outputSettingsElementComboBox = new ImageComboBoxEdit();
			this._outputSettingsComboBoxIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._outputSettingsElementLabel = new Label();
			this._outputSettingsEditor = new OutputSettingsEditor();
			((ISupportInitialize)(this._outputSettingsElementComboBox.Properties)).BeginInit();
			((ISupportInitialize)(this._outputSettingsComboBoxIcons)).BeginInit();
			this.SuspendLayout();
			// 
			// _outputSettingsElementComboBox
			// 
			this._outputSettingsElementComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			this._outputSettingsElementComboBox.Location = new Point(98, 2);
			this._outputSettingsElementComboBox.Name = "_outputSettingsElementComboBox";
			this._outputSettingsElementComboBox.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
			this._outputSettingsElementComboBox.Properties.DropDownRows = 15;
			this._outputSettingsElementComboBox.Properties.SmallImages = this._outputSettingsComboBoxIcons;
			this._outputSettingsElementComboBox.Properties.EditValueChanged += new EventHandler(this._outputSettingsElementComboBox_Properties_EditValueChanged);
			this._outputSettingsElementComboBox.Size = new Size(907, 20);
			this._outputSettingsElementComboBox.TabIndex = 0;
			// 
			// _outputSettingsComboBoxIcons
			// 
			this._outputSettingsComboBoxIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_outputSettingsComboBoxIcons.ImageStream")));
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityIcon_v5, "EntityIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(0, "EntityIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ValueTypeIcon_v5, "ValueTypeIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(1, "ValueTypeIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedListIcon_v5, "TypedListIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(2, "TypedListIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TypedViewIcon_v5, "TypedViewIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 3);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(3, "TypedViewIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5, "StoredProcIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 4);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(4, "StoredProcIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_v5, "EntityFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 5);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(5, "EntityFieldIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.NavigatorIcon_v5, "NavigatorIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 6);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(6, "NavigatorIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.ForfIcon_v5, "ForfIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 7);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(7, "ForfIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.InputOutputParameterIcon_v5, "InputOutputParameterIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 8);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(8, "InputOutputParameterIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.TVFIcon_v5, "TVFIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 9);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(9, "TVFIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.RootDocumentIcon_v5, "RootDocumentIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 10);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(10, "RootDocumentIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldEmbDocIcon_v5, "DocumentFieldEmbDocIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 11);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(11, "DocumentFieldEmbDocIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentFieldIcon_v5, "DocumentFieldIcon_v5", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 12);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(12, "DocumentFieldIcon_v5");
			// 
			// _outputSettingsElementLabel
			// 
			this._outputSettingsElementLabel.AutoSize = true;
			this._outputSettingsElementLabel.Location = new Point(3, 5);
			this._outputSettingsElementLabel.Name = "_outputSettingsElementLabel";
			this._outputSettingsElementLabel.Size = new Size(45, 13);
			this._outputSettingsElementLabel.TabIndex = 6;
			this._outputSettingsElementLabel.Text = "Element";
			// 
			// _outputSettingsEditor
			// 
			this._outputSettingsEditor.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this._outputSettingsEditor.Location = new Point(3, 28);
			this._outputSettingsEditor.Name = "_outputSettingsEditor";
			this._outputSettingsEditor.Size = new Size(1002, 688);
			this._outputSettingsEditor.TabIndex = 1;
			// 
			// CodeGeneratorInfoEditor
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this._outputSettingsEditor);
			this.Controls.Add(this._outputSettingsElementComboBox);
			this.Controls.Add(this._outputSettingsElementLabel);
			this.Name = "CodeGeneratorInfoEditor";
			this.Size = new Size(1008, 719);
			((ISupportInitialize)(this._outputSettingsElementComboBox.Properties)).EndInit();
			((ISupportInitialize)(this._outputSettingsComboBoxIcons)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Private Id

		private enum IconIndex
		{
			Entity,
			ValueType,
			TypedList,
			TypedView,
			SPCall,
			Field,
			Navigator,
			Forf,
			Parameter,
			TvfCall,
			RootDocument,
			EmbeddedDocument,
			DocumentField
		}
		#endregion
	}
}
