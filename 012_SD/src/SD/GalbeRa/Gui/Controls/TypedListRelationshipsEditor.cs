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
	/// Editor of the relationships of a typed list, between the entities it is built on: they are shown in a grid.
	/// </summary>
	internal class TypedListRelationshipsEditor : XtraUserControl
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
		public TypedListRelationshipsEditor()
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
			this.Name = "TypedListRelationshipsEditor";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Binds the relationships of the typed list specified to the grid.
		/// </summary>
		/// <param name="toBind">The typed list. Can be null.</param>
		internal void BindData(TypedListDefinition toBind)
		{
			_boundElement = toBind;
			VisualizeTypedList();
		}


		/// <summary>
		/// Shows the relationships of the bound typed list again.
		/// </summary>
		internal void VisualizeTypedList()
		{
			_mainBindingSource.DataSource = _boundElement == null ? (IList)new ArrayList() : (IList)_boundElement.Edges.ToList();
		}

	}
}
