using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the fields of a groupable model element (entity, value type, typed view, stored procedure call, table valued function call):
	/// the fields are shown in a grid, in which they can be edited if CanAddFields is set.
	/// </summary>
	internal class FieldsEditor : XtraUserControl
	{
		#region Class Member Declarations
		private GroupControl _fieldsGroupControl;
		private GridControl _fieldsGrid;
		private GridView _fieldsView;
		private BindingSource _fieldsBindingSource;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public FieldsEditor()
		{
			InitializeComponent();
			this.CanAddFields = true;
		}


		/// <summary>
		/// Binds the fields of the element specified to the editor.
		/// </summary>
		/// <param name="element">The element which fields to edit. Can be null.</param>
		internal void BindData(GroupableModelElement element)
		{
			_fieldsBindingSource.DataSource = element == null ? (IList)new ArrayList() : element.Fields;
			_fieldsGroupControl.Text = element == null ? "Fields" : string.Format("Fields of '{0}'", element.FullName);
		}


		/// <summary>
		/// Makes the field specified the current field in the grid.
		/// </summary>
		/// <param name="fieldToSelect">The field to select.</param>
		internal void SelectField(object fieldToSelect)
		{
			int index = _fieldsBindingSource.IndexOf(fieldToSelect);
			if(index >= 0)
			{
				_fieldsBindingSource.Position = index;
			}
		}


		private void InitializeComponent()
		{
			_fieldsGroupControl = new GroupControl();
			_fieldsGrid = new GridControl();
			_fieldsView = new GridView();
			_fieldsBindingSource = new BindingSource();
			this.SuspendLayout();
			_fieldsGrid.Dock = DockStyle.Fill;
			_fieldsGrid.DataSource = _fieldsBindingSource;
			_fieldsGrid.MainView = _fieldsView;
			_fieldsGrid.Name = "_fieldsGrid";
			_fieldsView.GridControl = _fieldsGrid;
			_fieldsGroupControl.Controls.Add(_fieldsGrid);
			_fieldsGroupControl.Dock = DockStyle.Fill;
			_fieldsGroupControl.Text = "Fields";
			this.Controls.Add(_fieldsGroupControl);
			this.Name = "FieldsEditor";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the value type whose fields are edited, which therefore can't be the type of one of its own fields. Null if the edited
		/// element isn't a value type.
		/// </summary>
		internal ValueTypeDefinition ValueTypeDefinitionToFilterOut { get; set; }

		/// <summary>
		/// Gets or sets whether fields can be added and edited in the grid.
		/// </summary>
		internal bool CanAddFields
		{
			get { return !_fieldsGrid.ReadOnly; }
			set
			{
				_fieldsGrid.ReadOnly = !value;
				_fieldsGrid.AllowUserToAddRows = value;
			}
		}
		#endregion
	}
}
