using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user picks the target framework for a model of the type specified.
	/// </summary>
	internal class FrameworkSelectorForm : XtraForm
	{
		#region Class Member Declarations
		private FrameworkSelector _frameworkSelector;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="modelType">The type of the model the framework is for.</param>
		/// <param name="description">The text above the framework list.</param>
		internal FrameworkSelectorForm(FrameworkUsingModelType modelType, string description)
		{
			var descriptionLabel = new LabelControl { Location = new Point(12, 12), Text = description };
			_frameworkSelector = new FrameworkSelector { Location = new Point(12, 36), Size = new Size(400, 20), ModelType = modelType };
			var okButton = new SimpleButton { Location = new Point(256, 70), Size = new Size(75, 23), Text = "OK", DialogResult = DialogResult.OK };
			var cancelButton = new SimpleButton { Location = new Point(337, 70), Size = new Size(75, 23), Text = "Cancel", DialogResult = DialogResult.Cancel };
			this.Controls.AddRange(new Control[] { descriptionLabel, _frameworkSelector, okButton, cancelButton });
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
			this.ClientSize = new Size(424, 105);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select target framework";
			this.Icon = Resources.AppIcon_v5;
		}


		/// <summary>
		/// Gets the framework selected, or null if none was selected.
		/// </summary>
		internal Framework SelectedFramework
		{
			get { return _frameworkSelector.TargetFrameworkSelected; }
		}
	}
}
