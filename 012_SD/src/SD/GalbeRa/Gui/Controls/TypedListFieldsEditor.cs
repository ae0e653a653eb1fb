using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the fields of a typed list: they are shown in a grid.
	/// </summary>
	internal class TypedListFieldsEditor : XtraUserControl
	{
		#region Class Member Declarations
		private GridControl _mainGrid;
		private GridView _mainView;
		private BindingSource _mainBindingSource;
		private TypedListDefinition _boundElement;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public TypedListFieldsEditor()
		{
			_mainGrid = new GridControl();
			_mainView = new GridView();
			_mainBindingSource = new BindingSource();
			this.SuspendLayout();
			_mainGrid.Dock = DockStyle.Fill;
			_mainGrid.DataSource = _mainBindingSource;
			_mainGrid.MainView = _mainView;
			_mainGrid.Name = "_mainGrid";
			_mainView.GridControl = _mainGrid;
			this.Controls.Add(_mainGrid);
			this.Name = "TypedListFieldsEditor";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Binds the fields of the typed list specified to the grid.
		/// </summary>
		/// <param name="toBind">The typed list. Can be null.</param>
		internal void BindData(TypedListDefinition toBind)
		{
			_boundElement = toBind;
			VisualizeData();
		}


		/// <summary>
		/// Shows the fields of the bound typed list again.
		/// </summary>
		internal void VisualizeData()
		{
			_mainBindingSource.DataSource = _boundElement == null ? (IList)new ArrayList() : (IList)_boundElement.Fields.ToList();
		}


		/// <summary>
		/// Makes the field specified the current row.
		/// </summary>
		/// <param name="fieldToSelect">The field to select.</param>
		internal void SelectField(object fieldToSelect)
		{
			int index = _mainBindingSource.IndexOf(fieldToSelect);
			if(index >= 0)
			{
				_mainBindingSource.Position = index;
			}
		}
	}
}
