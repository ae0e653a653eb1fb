using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Base of the editors which show a list of the bound element in a grid. The derived editor gives the list.
	/// </summary>
	/// <typeparam name="TBoundElement">The type of the bound element.</typeparam>
	internal abstract class ListGridEditorBase<TBoundElement> : XtraUserControl
		where TBoundElement : class
	{
		#region Class Member Declarations
		private GridControl _mainGrid;
		private GridView _mainView;
		private BindingSource _mainBindingSource;
		private TBoundElement _boundElement;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		protected ListGridEditorBase()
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
			this.Name = this.GetType().Name;
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Binds the list of the element specified to the grid.
		/// </summary>
		/// <param name="toBind">The element. Can be null.</param>
		internal void BindData(TBoundElement toBind)
		{
			_boundElement = toBind;
			VisualizeData();
		}


		/// <summary>
		/// Shows the list of the bound element again.
		/// </summary>
		internal void VisualizeData()
		{
			_mainBindingSource.DataSource = _boundElement == null ? new ArrayList() : GetListToShow(_boundElement);
		}


		/// <summary>
		/// Gets the list of the element specified to show in the grid.
		/// </summary>
		/// <param name="boundElement">The bound element.</param>
		protected abstract IList GetListToShow(TBoundElement boundElement);


		#region Class Property Declarations
		/// <summary>
		/// Gets the binding source the grid is bound to.
		/// </summary>
		protected BindingSource MainBindingSource
		{
			get { return _mainBindingSource; }
		}
		#endregion
	}
}
