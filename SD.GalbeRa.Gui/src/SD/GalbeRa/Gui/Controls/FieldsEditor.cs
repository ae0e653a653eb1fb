using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Gui.Classes;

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
		private RepositoryItemLookUpEdit _fieldTypeLookUp;
		private ValueTypeDefinition _valueTypeDefinitionToFilterOut;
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
			_fieldsBindingSource.DataSource = element == null ? (IList)new List<FieldElement>() : element.Fields;
			FillFieldTypes();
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


		/// <summary>
		/// Fills the types a field can get: the type shortcuts and the value types of the project, but for the value type filtered out.
		/// </summary>
		private void FillFieldTypes()
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			_fieldTypeLookUp.DataSource = project == null ? new List<IFieldType>() :
											project.TypeShortcuts.Cast<IFieldType>().Concat(project.ValueTypes.Where(v => v != _valueTypeDefinitionToFilterOut)).ToList();
		}


		/// <summary>
		/// Adds a column for the field property specified to the grid.
		/// </summary>
		private void AddColumn(string fieldName, string caption, int width, RepositoryItem columnEdit = null)
		{
			_fieldsView.Columns.Add(new GridColumn { FieldName = fieldName, Caption = caption, Width = width, ColumnEdit = columnEdit,
													 VisibleIndex = _fieldsView.Columns.Count });
		}


		private void InitializeComponent()
		{
			_fieldsGroupControl = new GroupControl();
			_fieldsGrid = new GridControl();
			_fieldsView = new GridView();
			// a typed list, so the grid's columns know the types of the field properties (check boxes for the flags).
			_fieldsBindingSource = new BindingSource { DataSource = new List<FieldElement>() };
			this.SuspendLayout();
			_fieldsGrid.Dock = DockStyle.Fill;
			_fieldsGrid.DataSource = _fieldsBindingSource;
			_fieldsGrid.MainView = _fieldsView;
			_fieldsGrid.Name = "_fieldsGrid";
			_fieldsView.GridControl = _fieldsGrid;
			_fieldTypeLookUp = new RepositoryItemLookUpEdit();
			AddColumn("Name", "Name", 150);
			AddColumn("FieldType", "Type", 120, _fieldTypeLookUp);
			AddColumn("MaxLength", "Length", 60);
			AddColumn("Precision", "Precision", 60);
			AddColumn("Scale", "Scale", 60);
			AddColumn("IsOptional", "Optional", 60);
			AddColumn("IsPartOfIdentifyingFields", "Identifying", 70);
			AddColumn("IsReadOnly", "Read-only", 70);
			AddColumn("Description", "Description", 200);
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
		internal ValueTypeDefinition ValueTypeDefinitionToFilterOut
		{
			get { return _valueTypeDefinitionToFilterOut; }
			set
			{
				_valueTypeDefinitionToFilterOut = value;
				FillFieldTypes();
			}
		}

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
