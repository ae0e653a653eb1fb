using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the name of the group of an element: the names of the groups in the current project can be picked, a new name can be typed.
	/// </summary>
	internal class GroupNameEditor : XtraUserControl
	{
		#region Class Member Declarations
		private readonly ComboBoxEdit _groupNameComboBox;
		#endregion

		/// <summary>
		/// Raised when the selected value has changed.
		/// </summary>
		public event EventHandler SelectedValueChanged;


		/// <summary>
		/// CTor
		/// </summary>
		public GroupNameEditor()
		{
			_groupNameComboBox = new ComboBoxEdit { Dock = System.Windows.Forms.DockStyle.Fill };
			_groupNameComboBox.EditValueChanged += (s, e) => this.SelectedValueChanged?.Invoke(this, EventArgs.Empty);
			this.Controls.Add(_groupNameComboBox);
			this.Height = 20;
		}


		/// <summary>
		/// Fills the list with the group names in use in the current project.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			var groupNames = project.EntityModel.Vertices.Select(v => v.GroupName)
									.Concat(project.ValueTypes.Select(v => v.GroupName))
									.Concat(project.TypedLists.Select(t => t.GroupName))
									.Concat(project.TypedViews.Select(t => t.GroupName))
									.Concat(project.SPCalls.Select(s => s.GroupName))
									.Concat(project.TvfCalls.Select(t => t.GroupName))
									.Where(g => !string.IsNullOrEmpty(g))
									.Distinct()
									.OrderBy(g => g)
									.ToArray();
			_groupNameComboBox.Properties.Items.Clear();
			_groupNameComboBox.Properties.Items.AddRange(groupNames);
		}


		/// <summary>
		/// Gets or sets the group name selected or typed.
		/// </summary>
		[Bindable(true)]
		public string SelectedValue
		{
			get { return (_groupNameComboBox.EditValue as string) ?? _groupNameComboBox.Text ?? string.Empty; }
			set { _groupNameComboBox.EditValue = value ?? string.Empty; }
		}
	}
}
