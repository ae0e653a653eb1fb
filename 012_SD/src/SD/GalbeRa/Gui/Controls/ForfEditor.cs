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
	/// Editor of the fields mapped onto related fields of an entity: they are shown in a grid.
	/// </summary>
	internal class ForfEditor : XtraUserControl
	{
		#region Class Member Declarations
		private GridControl _mainGrid;
		private GridView _mainView;
		private BindingSource _mainBindingSource;
		private EntityDefinition _boundElement;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ForfEditor()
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
			this.Name = "ForfEditor";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Binds the fields mapped onto related fields of the entity specified to the grid.
		/// </summary>
		/// <param name="toBind">The entity. Can be null.</param>
		internal void BindData(EntityDefinition toBind)
		{
			_boundElement = toBind;
			VisualizeData();
		}


		/// <summary>
		/// Shows the fields mapped onto related fields of the bound entity again.
		/// </summary>
		internal void VisualizeData()
		{
			_mainBindingSource.DataSource = _boundElement == null ? (IList)new ArrayList() : (IList)_boundElement.FieldsMappedOntoRelatedFields.ToList();
		}

	}
}
