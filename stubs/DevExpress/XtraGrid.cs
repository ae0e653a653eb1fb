// Stand-in for the DevExpress grid the designer uses (GridControl, its views GridView and TileView, GridColumn, the
// view events, hit info and the level tree), built on Windows Forms: GridControl is a DataGridView; its main view
// turns its columns (with their repository items) into DataGridView columns bound to the data source, maps row
// handles onto the visible rows, and raises the view events from the DataGridView events. A master row's detail
// view is shown in a second DataGridView placed under the row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.Data
{
	public enum ColumnSortOrder { None, Ascending, Descending }
	public enum UnboundColumnType { Bound, Integer, String }
	public enum SelectionChangedAction { Add, Remove, Refresh }

	public class SelectionChangedEventArgs : EventArgs
	{
		public SelectionChangedEventArgs(SelectionChangedAction action)
		{
			this.Action = action;
		}

		public SelectionChangedAction Action { get; private set; }
	}

	public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
}

namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode { Default, Value, Custom }

	/// <summary>A level of the grid's level tree: the view (LevelTemplate) that shows a row's detail list (RelationName).</summary>
	public class GridLevelNode
	{
		public GridLevelNode()
		{
			this.Nodes = new GridLevelNodeCollection();
		}

		public string RelationName { get; set; }
		public BaseView LevelTemplate { get; set; }
		public GridLevelNodeCollection Nodes { get; private set; }
	}

	public class GridLevelNodeCollection : List<GridLevelNode>
	{
	}

	public class GridLevelTree
	{
		internal GridLevelTree()
		{
			this.Nodes = new GridLevelNodeCollection();
		}

		public GridLevelNodeCollection Nodes { get; private set; }
	}

	public class ViewRepositoryCollection : List<BaseView>
	{
	}

	/// <summary>
	/// Stands for a typed list that isn't a binding list as the DataGridView's data source: its rows' properties are those of the list's
	/// item type. Mono's DataGridView takes them from the first row's type, so reading a row of another subtype with a property the first
	/// row's type overrides threw (the error list with a warning before an error).
	/// </summary>
	internal class TypedListView : IList, ITypedList
	{
		private readonly IList _list;
		private readonly Type _itemType;

		private TypedListView(IList list, Type itemType)
		{
			_list = list;
			_itemType = itemType;
		}

		/// <summary>Gets the data source to hand to the DataGridView for the one specified.</summary>
		internal static object For(object dataSource)
		{
			Type itemType = (dataSource is IList) && !(dataSource is IBindingList) && !(dataSource is ITypedList) ? dataSource.GetType().GetProperty("Item", new[] { typeof(int) })?.PropertyType : null;
			return (itemType == null) || (itemType == typeof(object)) ? dataSource : new TypedListView((IList)dataSource, itemType);
		}

		public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors) { return TypeDescriptor.GetProperties(_itemType); }
		public string GetListName(PropertyDescriptor[] listAccessors) { return _itemType.Name; }
		public object this[int index] { get { return _list[index]; } set { _list[index] = value; } }
		public bool IsReadOnly { get { return _list.IsReadOnly; } }
		public bool IsFixedSize { get { return _list.IsFixedSize; } }
		public int Count { get { return _list.Count; } }
		public object SyncRoot { get { return _list.SyncRoot; } }
		public bool IsSynchronized { get { return _list.IsSynchronized; } }
		public int Add(object value) { return _list.Add(value); }
		public void Clear() { _list.Clear(); }
		public bool Contains(object value) { return _list.Contains(value); }
		public int IndexOf(object value) { return _list.IndexOf(value); }
		public void Insert(int index, object value) { _list.Insert(index, value); }
		public void Remove(object value) { _list.Remove(value); }
		public void RemoveAt(int index) { _list.RemoveAt(index); }
		public void CopyTo(Array array, int index) { _list.CopyTo(array, index); }
		public IEnumerator GetEnumerator() { return _list.GetEnumerator(); }
	}

	/// <summary>A grid of rows on a DataGridView; what it shows and how is set by its MainView.</summary>
	public class GridControl : DataGridView, ISupportInitialize
	{
		/// <summary>The row handle of the row for new items.</summary>
		public const int NewItemRowHandle = -2147483647;
		/// <summary>The row handle meaning "no row".</summary>
		internal const int InvalidRowHandle = -2147483648;

		private BaseView _mainView;
		private object _dataSource;
		private int _updateCounter;
		private ToolTipController _toolTipController;
		private readonly Label _newItemRow;
		private bool _allowUserToAddRows;
		private bool _rowPropertiesChanged;

		public event KeyEventHandler ProcessGridKey;

		public GridControl()
		{
			this.AutoGenerateColumns = false;
			base.AllowUserToAddRows = false;
			_newItemRow = new Label() { Text = "Click here to add a new row", Height = 20, TextAlign = ContentAlignment.MiddleLeft, 
										BackColor = SystemColors.Info, ForeColor = SystemColors.GrayText, Cursor = Cursors.Hand, Visible = false };
			_newItemRow.Click += (s, e) => this.AddNewItem();
			this.Controls.Add(_newItemRow);
			this.AllowUserToDeleteRows = false;
			this.AllowUserToResizeRows = false;
			this.RowHeadersVisible = false;
			this.BackgroundColor = SystemColors.Window;
			this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.MultiSelect = false;
			this.EditMode = DataGridViewEditMode.EditOnEnter;
			this.ViewCollection = new ViewRepositoryCollection();
			this.RepositoryItems = new RepositoryItemCollection();
			this.LevelTree = new GridLevelTree();
		}

		public ViewRepositoryCollection ViewCollection { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public GridLevelTree LevelTree { get; private set; }
		public DefaultBoolean UseDirectXPaint { get; set; }
		/// <summary>The tooltip controller asked (GetActiveObjectInfo) for the tooltip of the point under the mouse.</summary>
		public ToolTipController ToolTipController
		{
			get { return _toolTipController; }
			set
			{
				_toolTipController = value;
				_toolTipController?.AttachAskingControl(this);
				this.ShowCellToolTips = value == null;
			}
		}

		/// <summary>The view showing the rows.</summary>
		public BaseView MainView
		{
			get { return _mainView; }
			set
			{
				_mainView?.Detach();
				_mainView = value;
				_mainView?.Attach(this);
			}
		}

		/// <summary>The view that has the focus: the detail view of an expanded master row that holds the focus, else the main view.</summary>
		public BaseView FocusedView { get { return (_mainView as GridView)?.GetFocusedDetailView() ?? _mainView; } }

		/// <summary>The rows to show: a list, a BindingSource or a DataTable.</summary>
		public new object DataSource
		{
			get { return _dataSource; }
			set
			{
				_mainView?.OnDataSourceChanging();
				base.DataSource = null;
				if(_dataSource is IBindingList oldList)
				{
					oldList.ListChanged -= DataSource_ListChanged;
				}
				_dataSource = value;
				if(value is IBindingList newList)
				{
					newList.ListChanged += DataSource_ListChanged;
				}
				_mainView?.OnDataSourceChanging(value);
				base.DataSource = TypedListView.For(value);
				_mainView?.OnDataSourceChanged();
			}
		}

		/// <summary>
		/// Binds the columns again (a view without columns gets a column per property) when the rows got other properties (a BindingSource
		/// typed by an interface, given a list of a class): Mono's DataGridView goes on reading a cell by the position its property had among
		/// the properties it was bound to.
		/// </summary>
		private void DataSource_ListChanged(object sender, ListChangedEventArgs e)
		{
			if(e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
			{
				_rowPropertiesChanged = true;
				if(this.IsHandleCreated)
				{
					// once the data source has told all its listeners of the change
					this.BeginInvoke((MethodInvoker)this.BindColumnsToChangedRowProperties);
				}
			}
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if(_rowPropertiesChanged)
			{
				this.BeginInvoke((MethodInvoker)this.BindColumnsToChangedRowProperties);
			}
		}

		private void BindColumnsToChangedRowProperties()
		{
			if(_rowPropertiesChanged)
			{
				_rowPropertiesChanged = false;
				_mainView?.OnDataSourceChanging(_dataSource);
			}
		}

		/// <summary>Runs the action with the data source taken off the DataGridView, so its columns can be rebuilt without rows.</summary>
		internal void WithoutRows(Action action)
		{
			object dataSource = base.DataSource;
			if(dataSource != null)
			{
				base.DataSource = null;
			}
			try
			{
				action();
			}
			finally
			{
				if(dataSource != null)
				{
					base.DataSource = dataSource;
				}
			}
		}

		/// <summary>
		/// Whether the user can add rows: through the row for new items below the rows. The DataGridView's own row for new items stays off,
		/// as Mono's adds an item to a bound list whenever a cell of it is left and then removes the row under the current cell.
		/// </summary>
		public new bool AllowUserToAddRows
		{
			get { return _allowUserToAddRows; }
			set
			{
				_allowUserToAddRows = value;
				_newItemRow.Visible = value;
			}
		}

		/// <summary>The row added through the row for new items, until it's left; its row handle is the one of the row for new items.</summary>
		internal DataGridViewRow AddedRow { get; private set; }

		/// <summary>Gets the currency manager of the rows the DataGridView shows, or null for an unbound grid.</summary>
		internal CurrencyManager GetCurrencyManager()
		{
			return (base.DataSource == null) || (this.BindingContext == null) ? null : this.BindingContext[base.DataSource, this.DataMember] as CurrencyManager;
		}

		/// <summary>Adds a new item to the data source (or a row to an unbound grid) and starts editing its first cell.</summary>
		internal void AddNewItem()
		{
			if(!_allowUserToAddRows || this.ReadOnly || !this.EndEdit())
			{
				return;
			}
			CurrencyManager manager = this.GetCurrencyManager();
			if(manager != null)
			{
				if(!((manager.List as IBindingList)?.AllowNew ?? false))
				{
					return;
				}
				manager.AddNew();
			}
			else
			{
				this.Rows.Add();
			}
			int index = manager == null ? this.Rows.Count - 1 : manager.Position;
			DataGridViewColumn firstColumn = this.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).FirstOrDefault();
			if((index < 0) || (index >= this.Rows.Count) || (firstColumn == null))
			{
				return;
			}
			this.AddedRow = this.Rows[index];
			this.CurrentCell = this.AddedRow.Cells[firstColumn.Index];
			this.BeginEdit(true);
		}

		/// <summary>The row being edited or added is stored in the data source when the grid loses the focus (clicking a dialog's OK button).</summary>
		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
			(_mainView as ColumnView)?.UpdateCurrentRow();
		}

		/// <summary>Puts the row for new items at the bottom, above a horizontal scroll bar (the DataGridView lays out no docked controls).</summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			if(_newItemRow == null)
			{
				return;
			}
			int bottom = this.ClientSize.Height - (this.HorizontalScrollBar.Visible ? this.HorizontalScrollBar.Height : 0);
			_newItemRow.SetBounds(0, bottom - _newItemRow.Height, this.ClientSize.Width, _newItemRow.Height);
		}

		protected override void OnRowValidated(DataGridViewCellEventArgs e)
		{
			base.OnRowValidated(e);
			if((this.AddedRow != null) && (this.AddedRow.Index == e.RowIndex))
			{
				this.AddedRow = null;
			}
		}

		public BaseView GetViewAt(Point point)
		{
			return _mainView;
		}

		/// <summary>Reads the rows of the data source again.</summary>
		public void RefreshDataSource()
		{
			if((_dataSource != null) && (this.BindingContext != null))
			{
				(this.BindingContext[_dataSource, this.DataMember] as CurrencyManager)?.Refresh();
			}
			_mainView?.OnDataSourceChanged();
		}

		public void BeginUpdate()
		{
			if(_updateCounter++ == 0)
			{
				this.SuspendLayout();
			}
		}

		public void EndUpdate()
		{
			if(_updateCounter > 0 && --_updateCounter == 0)
			{
				this.ResumeLayout();
				this.Invalidate();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			this.ProcessGridKey?.Invoke(this, e);
			if(!e.Handled)
			{
				base.OnKeyDown(e);
			}
		}

		protected override void OnDataError(bool displayErrorDialogIfNoHandler, DataGridViewDataErrorEventArgs e)
		{
			// a value the cell can't show (e.g. one not in a lookup list) is shown empty instead of raising a dialog.
			e.ThrowException = false;
			base.OnDataError(false, e);
		}

		public void BeginInit() { }

		public void EndInit()
		{
			_mainView?.OnDataSourceChanged();
		}
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		internal event EventHandler Changed;
		private bool _allowEdit = true, _readOnly, _allowSize = true, _fixedWidth, _showCaption = true, _allowFocus = true;
		private DefaultBoolean _allowSort = DefaultBoolean.Default;

		public bool AllowEdit { get { return _allowEdit; } set { _allowEdit = value; OnChanged(); } }
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; OnChanged(); } }
		public bool AllowSize { get { return _allowSize; } set { _allowSize = value; OnChanged(); } }
		public bool FixedWidth { get { return _fixedWidth; } set { _fixedWidth = value; OnChanged(); } }
		public bool ShowCaption { get { return _showCaption; } set { _showCaption = value; OnChanged(); } }
		public bool AllowFocus { get { return _allowFocus; } set { _allowFocus = value; OnChanged(); } }
		public DefaultBoolean AllowSort { get { return _allowSort; } set { _allowSort = value; OnChanged(); } }
		public bool AllowMove { get; set; } = true;
		public bool TabStop { get; set; } = true;

		private void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>How a column formats its values.</summary>
	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; }
		public IFormatProvider Format { get; set; }
	}

	/// <summary>A column of a grid view: the field of the row it shows, its caption, editor, position and options.</summary>
	public class GridColumn
	{
		private string _caption = string.Empty, _fieldName = string.Empty;
		private bool _visible;
		private int _visibleIndex = -1, _width = 75;
		private RepositoryItem _columnEdit;

		public GridColumn()
		{
			this.OptionsColumn = new OptionsColumn();
			this.OptionsColumn.Changed += (s, e) => OnChanged();
			this.AppearanceCell = new AppearanceObject();
			this.AppearanceCell.Changed += (s, e) => OnChanged();
			this.DisplayFormat = new FormatInfo();
			this.GroupFormat = new FormatInfo();
		}

		public ColumnView View { get; internal set; }
		public string Name { get; set; }
		public OptionsColumn OptionsColumn { get; private set; }
		public AppearanceObject AppearanceCell { get; private set; }
		public FormatInfo DisplayFormat { get; private set; }
		public FormatInfo GroupFormat { get; private set; }
		public ColumnSortMode SortMode { get; set; }
		public UnboundColumnType UnboundType { get; set; }
		public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
		public ColumnSortOrder SortOrder { get; set; }
		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnChanged(); } }

		/// <summary>The caption shown in the column's header: the Caption, or if that's empty, the FieldName with its words split ("SourceFullName":
		/// "Source Full Name").</summary>
		public string GetCaption()
		{
			return string.IsNullOrEmpty(_caption) ? Regex.Replace(_fieldName, "(?<=[a-z0-9])(?=[A-Z])", " ") : _caption;
		}
		public string FieldName { get { return _fieldName; } set { _fieldName = value ?? string.Empty; this.View?.RebuildColumns(); } }
		public int Width { get { return _width; } set { _width = value; OnChanged(); } }
		public RepositoryItem ColumnEdit { get { return _columnEdit; } set { _columnEdit = value; this.View?.RebuildColumns(); } }

		public bool Visible
		{
			get { return _visible; }
			set
			{
				if(_visible == value)
				{
					return;
				}
				_visible = value;
				if(value && (_visibleIndex < 0))
				{
					_visibleIndex = this.View == null ? 0 : this.View.Columns.Count(c => c.Visible && c != this);
				}
				else if(!value)
				{
					_visibleIndex = -1;
				}
				this.View?.ApplyColumnOrder();
			}
		}

		public int VisibleIndex
		{
			get { return _visibleIndex; }
			set
			{
				_visibleIndex = value;
				_visible = value >= 0;
				this.View?.ApplyColumnOrder();
			}
		}

		internal DataGridViewColumn GridViewColumn { get; set; }

		private void OnChanged()
		{
			this.View?.ApplyColumnSettings(this);
		}
	}

	/// <summary>A sort (or group) setting of a view: a column and its order.</summary>
	public class GridColumnSortInfo
	{
		public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
		{
			this.Column = column;
			this.SortOrder = sortOrder;
		}

		public GridColumn Column { get; private set; }
		public ColumnSortOrder SortOrder { get; private set; }
	}

	public class GridColumnSortInfoCollection : List<GridColumnSortInfo>
	{
		private readonly ColumnView _owner;

		internal GridColumnSortInfoCollection(ColumnView owner)
		{
			_owner = owner;
		}

		public void AddRange(GridColumnSortInfo[] sortInfos)
		{
			base.AddRange(sortInfos);
			_owner.ApplySorting();
		}
	}

	public class GridColumnCollection : IEnumerable<GridColumn>
	{
		private readonly ColumnView _owner;
		private readonly List<GridColumn> _columns;

		internal GridColumnCollection(ColumnView owner)
		{
			_owner = owner;
			_columns = new List<GridColumn>();
		}

		public int Count { get { return _columns.Count; } }
		public GridColumn this[int index] { get { return _columns[index]; } }
		public GridColumn this[string fieldName] { get { return _columns.FirstOrDefault(c => c.FieldName == fieldName) ?? _columns.FirstOrDefault(c => c.Name == fieldName); } }
		public int IndexOf(GridColumn column) { return _columns.IndexOf(column); }

		public GridColumn Add()
		{
			GridColumn toReturn = new GridColumn();
			this.Add(toReturn);
			return toReturn;
		}

		public void Add(GridColumn column)
		{
			column.View = _owner;
			_columns.Add(column);
			_owner.RebuildColumns();
		}

		public void AddRange(GridColumn[] columns)
		{
			foreach(GridColumn column in columns)
			{
				column.View = _owner;
				_columns.Add(column);
			}
			_owner.RebuildColumns();
		}

		public void Clear()
		{
			foreach(GridColumn column in _columns)
			{
				column.View = null;
			}
			_columns.Clear();
			_owner.RebuildColumns();
		}

		public IEnumerator<GridColumn> GetEnumerator() { return _columns.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowButtonModeEnum { Default, ShowAlways, ShowOnlyInEditor }
	public enum ShowFilterPanelMode { Default, ShowAlways, Never }

	#region event arguments
	public class FocusedRowChangedEventArgs : EventArgs
	{
		public FocusedRowChangedEventArgs(int focusedRowHandle)
		{
			this.FocusedRowHandle = focusedRowHandle;
		}

		public int FocusedRowHandle { get; private set; }
	}

	public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

	public class CellValueChangedEventArgs : EventArgs
	{
		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
		{
			this.RowHandle = rowHandle;
			this.Column = column;
			this.Value = value;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class ValidateRowEventArgs : EventArgs
	{
		public ValidateRowEventArgs(int rowHandle, object row)
		{
			this.RowHandle = rowHandle;
			this.Row = row;
			this.Valid = true;
		}

		public int RowHandle { get; private set; }
		public object Row { get; private set; }
		public bool Valid { get; set; }
		public string ErrorText { get; set; }
	}

	public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);

	public class CustomColumnSortEventArgs : EventArgs
	{
		public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2, object value1, object value2)
		{
			this.Column = column;
			this.ListSourceRowIndex1 = listSourceRowIndex1;
			this.ListSourceRowIndex2 = listSourceRowIndex2;
			this.Value1 = value1;
			this.Value2 = value2;
		}

		public GridColumn Column { get; private set; }
		public int ListSourceRowIndex1 { get; private set; }
		public int ListSourceRowIndex2 { get; private set; }
		public object Value1 { get; private set; }
		public object Value2 { get; private set; }
		public int Result { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

	public class CustomColumnDataEventArgs : EventArgs
	{
		public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object row, bool isGetData)
		{
			this.Column = column;
			this.ListSourceRowIndex = listSourceRowIndex;
			this.Row = row;
			this.IsGetData = isGetData;
		}

		public GridColumn Column { get; private set; }
		internal int ListSourceRowIndex { get; private set; }
		public object Row { get; private set; }
		internal bool IsGetData { get; private set; }
		public object Value { get; set; }
	}

	public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

	/// <summary>A row being drawn; Info describes it (a GridGroupRowInfo for a group row).</summary>
	public class RowObjectCustomDrawEventArgs : EventArgs
	{
		public RowObjectCustomDrawEventArgs(int rowHandle, object info)
		{
			this.RowHandle = rowHandle;
			this.Info = info;
		}

		public int RowHandle { get; private set; }
		public object Info { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void RowObjectCustomDrawEventHandler(object sender, RowObjectCustomDrawEventArgs e);
	#endregion

	/// <summary>Base of the grid views: a component that shows the rows of a GridControl.</summary>
	public class BaseView : Component, ISupportInitialize
	{
		public event EventHandler DoubleClick;

		public GridControl GridControl { get; set; }
		public string Name { get; set; }
		public string ViewCaption { get; set; }
		public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
		public bool SynchronizeClones { get; set; }

		internal virtual void Attach(GridControl grid)
		{
			this.GridControl = grid;
			grid.DoubleClick += this.Grid_DoubleClick;
		}

		internal virtual void Detach()
		{
			if(this.GridControl != null)
			{
				this.GridControl.DoubleClick -= this.Grid_DoubleClick;
			}
		}

		private void Grid_DoubleClick(object sender, EventArgs e)
		{
			this.DoubleClick?.Invoke(this, e);
		}

		internal virtual void OnDataSourceChanging() { }
		internal virtual void OnDataSourceChanging(object newDataSource) { }
		internal virtual void OnDataSourceChanged() { }

		public void BeginUpdate() { this.GridControl?.BeginUpdate(); }
		public void EndUpdate() { this.GridControl?.EndUpdate(); }
		public virtual void BeginInit() { }
		public virtual void EndInit() { }
	}

	/// <summary>The filter of a view: a criteria text such as "[IsIgnored]=false" that rows must meet to be shown.</summary>
	public class ViewFilter
	{
		private readonly ColumnView _owner;
		private string _nonColumnFilter = string.Empty;

		internal ViewFilter(ColumnView owner)
		{
			_owner = owner;
		}

		public string NonColumnFilter
		{
			get { return _nonColumnFilter; }
			set { _nonColumnFilter = value ?? string.Empty; _owner.ApplyFilter(); }
		}
	}

	/// <summary>A view with columns over the rows of the grid's DataGridView. Row handles are positions among the shown rows.</summary>
	public class ColumnView : BaseView
	{
		private static readonly Regex _criteriaFinder = new Regex(@"^\s*\[(?<name>[^\]]+)\]\s*(?<op>=|<>|!=)\s*(?<value>.+?)\s*$", RegexOptions.Compiled);
		private int _lastFocusedRowHandle = GridControl.InvalidRowHandle;
		private bool _rebuildingColumns;

		public event FocusedRowChangedEventHandler FocusedRowChanged;
		public event SelectionChangedEventHandler SelectionChanged;
		public event CellValueChangedEventHandler CellValueChanged;
		public event ValidateRowEventHandler ValidateRow;
		public event CustomColumnSortEventHandler CustomColumnSort;
		public event CustomColumnDataEventHandler CustomUnboundColumnData;

		public ColumnView()
		{
			this.Columns = new GridColumnCollection(this);
			this.SortInfo = new GridColumnSortInfoCollection(this);
			this.ActiveFilter = new ViewFilter(this);
		}

		public GridColumnCollection Columns { get; private set; }
		public GridColumnSortInfoCollection SortInfo { get; private set; }
		public ViewFilter ActiveFilter { get; private set; }
		internal DataGridView Grid { get { return this.GridControl; } }
		/// <summary>The rows shown: the data source of the grid.</summary>
		public object DataSource { get { return this.GridControl?.DataSource; } }

		/// <summary>Gives the grid the input focus.</summary>
		public void Focus()
		{
			this.GridControl?.Focus();
		}
		internal virtual bool IsEditable { get { return true; } }
		internal virtual bool IsMultiSelect { get { return false; } }

		#region attaching to the grid
		internal override void Attach(GridControl grid)
		{
			base.Attach(grid);
			grid.CurrentCellChanged += Grid_CurrentCellChanged;
			grid.SelectionChanged += Grid_SelectionChanged;
			grid.CellValueChanged += Grid_CellValueChanged;
			grid.CurrentCellDirtyStateChanged += Grid_CurrentCellDirtyStateChanged;
			grid.CellContentClick += Grid_CellContentClick;
			grid.RowValidating += Grid_RowValidating;
			grid.CellFormatting += Grid_CellFormatting;
			grid.DataBindingComplete += Grid_DataBindingComplete;
			this.ApplyViewSettings();
			this.RebuildColumns();
		}

		internal override void Detach()
		{
			DataGridView grid = this.Grid;
			if(grid != null)
			{
				grid.CurrentCellChanged -= Grid_CurrentCellChanged;
				grid.SelectionChanged -= Grid_SelectionChanged;
				grid.CellValueChanged -= Grid_CellValueChanged;
				grid.CurrentCellDirtyStateChanged -= Grid_CurrentCellDirtyStateChanged;
				grid.CellContentClick -= Grid_CellContentClick;
				grid.RowValidating -= Grid_RowValidating;
				grid.CellFormatting -= Grid_CellFormatting;
				grid.DataBindingComplete -= Grid_DataBindingComplete;
			}
			base.Detach();
		}

		/// <summary>Applies the view-wide options (selection mode, editability, lines) to the DataGridView.</summary>
		internal virtual void ApplyViewSettings()
		{
		}

		/// <summary>Builds the columns for the new data source while the grid has no rows.</summary>
		internal override void OnDataSourceChanging(object newDataSource)
		{
			if(this.Columns.Count == 0)
			{
				this.PopulateColumns(newDataSource);
			}
			else
			{
				this.RebuildColumns();
			}
		}

		internal override void OnDataSourceChanged()
		{
			this.ApplySorting();
			this.ApplyFilter();
		}

		/// <summary>Creates a column for each field of the rows of the data source.</summary>
		public void PopulateColumns()
		{
			this.PopulateColumns(this.Grid?.DataSource);
		}

		private void PopulateColumns(object dataSource)
		{
			PropertyDescriptorCollection properties = dataSource == null ? null : ListBindingHelper.GetListItemProperties(dataSource);
			if(properties == null)
			{
				return;
			}
			_rebuildingColumns = true;
			try
			{
				int index = 0;
				foreach(PropertyDescriptor property in properties)
				{
					if(this.Columns[property.Name] != null)
					{
						continue;
					}
					this.Columns.Add(new GridColumn() { FieldName = property.Name, Caption = property.DisplayName, Name = "col" + property.Name, VisibleIndex = index++ });
				}
			}
			finally
			{
				_rebuildingColumns = false;
			}
			this.RebuildColumns();
		}

		private CurrencyManager GetCurrencyManager()
		{
			return this.GridControl?.GetCurrencyManager();
		}

		private PropertyDescriptorCollection GetItemProperties()
		{
			object dataSource = this.GridControl?.DataSource;
			return dataSource == null ? null : ListBindingHelper.GetListItemProperties(dataSource);
		}

		/// <summary>Recreates the DataGridView columns from the view's columns, in the order of their VisibleIndex.</summary>
		internal void RebuildColumns()
		{
			DataGridView grid = this.Grid;
			if((grid == null) || _rebuildingColumns)
			{
				return;
			}
			_rebuildingColumns = true;
			try
			{
				PropertyDescriptorCollection properties = this.GetItemProperties();
				this.GridControl.WithoutRows(() => this.CreateGridColumns(properties));
			}
			finally
			{
				_rebuildingColumns = false;
			}
		}

		private void CreateGridColumns(PropertyDescriptorCollection properties)
		{
			DataGridView grid = this.Grid;
			{
				grid.Columns.Clear();
				var ordered = this.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).Concat(this.Columns.Where(c => !c.Visible));
				foreach(GridColumn column in ordered)
				{
					DataGridViewColumn gridColumn = column.ColumnEdit?.CreateGridColumn();
					if(gridColumn == null)
					{
						PropertyDescriptor property = properties?.Find(column.FieldName, true);
						gridColumn = (property != null) && ((property.PropertyType == typeof(bool)) || (property.PropertyType == typeof(bool?)))
										? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
					}
					gridColumn.Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name;
					if(column.UnboundType == UnboundColumnType.Bound)
					{
						gridColumn.DataPropertyName = column.FieldName;
					}
					gridColumn.Tag = column;
					column.GridViewColumn = gridColumn;
					if(column.ColumnEdit != null)
					{
						column.ColumnEdit.PropertiesChanged -= this.ColumnEdit_PropertiesChanged;
						column.ColumnEdit.PropertiesChanged += this.ColumnEdit_PropertiesChanged;
					}
					grid.Columns.Add(gridColumn);
					this.ApplyColumnSettings(column);
				}
			}
		}

		/// <summary>Shows the visible columns in the order of their VisibleIndex.</summary>
		internal void ApplyColumnOrder()
		{
			if((this.Grid == null) || _rebuildingColumns)
			{
				return;
			}
			int position = 0;
			foreach(GridColumn column in this.Columns.Where(c => c.Visible && c.GridViewColumn != null).OrderBy(c => c.VisibleIndex))
			{
				column.GridViewColumn.DisplayIndex = position++;
				column.GridViewColumn.Visible = true;
			}
			foreach(GridColumn column in this.Columns.Where(c => !c.Visible && c.GridViewColumn != null))
			{
				column.GridViewColumn.Visible = false;
			}
		}

		/// <summary>Brings the DataGridView columns edited by the repository item in step with its changed settings.</summary>
		private void ColumnEdit_PropertiesChanged(object sender, EventArgs e)
		{
			foreach(GridColumn column in this.Columns.Where(c => (c.ColumnEdit == sender) && (c.GridViewColumn != null)))
			{
				column.ColumnEdit.ApplyToGridColumn(column.GridViewColumn);
				this.ApplyColumnSettings(column);
			}
		}

		/// <summary>Copies the caption, width, visibility, editability and look of the column to its DataGridView column.</summary>
		internal void ApplyColumnSettings(GridColumn column)
		{
			DataGridViewColumn gridColumn = column.GridViewColumn;
			if((gridColumn == null) || (gridColumn.DataGridView == null))
			{
				return;
			}
			gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.GetCaption() : string.Empty;
			gridColumn.Width = Math.Max(gridColumn.MinimumWidth, column.Width);
			gridColumn.Visible = column.Visible;
			gridColumn.ReadOnly = !this.IsEditable || !column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly || (column.ColumnEdit?.ReadOnly ?? false);
			gridColumn.Resizable = (column.OptionsColumn.AllowSize && !column.OptionsColumn.FixedWidth) ? DataGridViewTriState.True : DataGridViewTriState.False;
			// header clicks sort only a data source that sorts itself (e.g. a DataTable).
			bool canSort = (ListBindingHelper.GetList(this.GridControl.DataSource) as IBindingList)?.SupportsSorting ?? false;
			gridColumn.SortMode = (column.OptionsColumn.AllowSort == DefaultBoolean.False) || !canSort ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
			DataGridViewCellStyle style = gridColumn.DefaultCellStyle;
			AppearanceObject appearance = column.AppearanceCell;
			if(appearance.Font != null)
			{
				style.Font = appearance.Font;
			}
			if(!appearance.ForeColor.IsEmpty)
			{
				style.ForeColor = appearance.ForeColor;
			}
			if(appearance.TextOptions.WordWrap == WordWrap.Wrap)
			{
				style.WrapMode = DataGridViewTriState.True;
			}
			style.Alignment = ToCellAlignment(appearance.TextOptions);
			if(!string.IsNullOrEmpty(column.DisplayFormat.FormatString))
			{
				style.Format = column.DisplayFormat.FormatString;
			}
		}

		private static DataGridViewContentAlignment ToCellAlignment(TextOptions options)
		{
			int row = options.VAlignment == VertAlignment.Top ? 0 : (options.VAlignment == VertAlignment.Bottom ? 2 : 1);
			int column = options.HAlignment == HorzAlignment.Far ? 2 : (options.HAlignment == HorzAlignment.Center ? 1 : 0);
			return (DataGridViewContentAlignment)(1 << (row * 4 + column));
		}
		#endregion

		#region rows
		/// <summary>The shown data rows (not the row for new items).</summary>
		private List<DataGridViewRow> GetShownRows()
		{
			DataGridView grid = this.Grid;
			if(grid == null)
			{
				return new List<DataGridViewRow>();
			}
			return grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible && !r.IsNewRow).ToList();
		}

		internal DataGridViewRow GetGridRow(int rowHandle)
		{
			if(rowHandle == GridControl.NewItemRowHandle)
			{
				return this.Grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => r.IsNewRow);
			}
			List<DataGridViewRow> rows = this.GetShownRows();
			return (rowHandle >= 0) && (rowHandle < rows.Count) ? rows[rowHandle] : null;
		}

		internal int GetRowHandleOf(DataGridViewRow row)
		{
			if(row == null)
			{
				return GridControl.InvalidRowHandle;
			}
			if(row.IsNewRow)
			{
				return GridControl.NewItemRowHandle;
			}
			return this.GetShownRows().IndexOf(row);
		}

		public int DataRowCount { get { return this.GetShownRows().Count; } }
		public int SelectedRowsCount { get { return this.GetSelectedRows().Length; } }

		public object GetRow(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			return (row == null) || row.IsNewRow ? null : row.DataBoundItem;
		}

		public DataRow GetDataRow(int rowHandle)
		{
			return (this.GetRow(rowHandle) as DataRowView)?.Row;
		}

		public object GetFocusedRow()
		{
			return this.GetRow(this.FocusedRowHandle);
		}

		/// <summary>Gets the value of a field of the row at the index specified in the data source.</summary>
		public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
		{
			CurrencyManager manager = this.GetCurrencyManager();
			if((manager == null) || (listSourceRowIndex < 0) || (listSourceRowIndex >= manager.List.Count))
			{
				return null;
			}
			object row = manager.List[listSourceRowIndex];
			return manager.GetItemProperties().Find(fieldName, true)?.GetValue(row);
		}

		public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
		{
			return this.GetListSourceRowCellValue(listSourceRowIndex, column?.FieldName);
		}

		/// <summary>Gets the handle of the row shown for the row at the index specified in the data source.</summary>
		public int GetRowHandle(int listSourceRowIndex)
		{
			DataGridViewRow row = this.Grid?.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => !r.IsNewRow && r.Index == listSourceRowIndex);
			return row == null ? GridControl.InvalidRowHandle : this.GetRowHandleOf(row);
		}

		/// <summary>Gets the handle of the row showing the object specified.</summary>
		public int FindRow(object row)
		{
			List<DataGridViewRow> rows = this.GetShownRows();
			for(int i = 0; i < rows.Count; i++)
			{
				object item = rows[i].DataBoundItem;
				if(Equals(item, row) || ((item is DataRowView) && Equals(((DataRowView)item).Row, row)))
				{
					return i;
				}
			}
			return GridControl.InvalidRowHandle;
		}

		/// <summary>The handle of the current row of the DataGridView.</summary>
		public int FocusedRowHandle
		{
			get { return this.GetRowHandleOf(this.Grid?.CurrentRow); }
			set
			{
				DataGridViewRow row = this.GetGridRow(value);
				DataGridView grid = this.Grid;
				if((grid == null) || (row == null))
				{
					return;
				}
				DataGridViewCell cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
				if(cell != null)
				{
					try
					{
						grid.CurrentCell = cell;
					}
					catch(InvalidOperationException)
					{
						// the current cell can't be left (e.g. its value doesn't validate).
					}
				}
			}
		}

		public GridColumn FocusedColumn
		{
			get { return this.Grid?.CurrentCell?.OwningColumn?.Tag as GridColumn; }
			set
			{
				DataGridView grid = this.Grid;
				var column = (grid == null) ? null : grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == value);
				if((column == null) || (grid.CurrentRow == null))
				{
					return;
				}
				grid.CurrentCell = grid.CurrentRow.Cells[column.Index];
			}
		}

		public int[] GetSelectedRows()
		{
			DataGridView grid = this.Grid;
			if(grid == null)
			{
				return new int[0];
			}
			var rows = grid.SelectedRows.Cast<DataGridViewRow>().Concat(grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.OwningRow)).Distinct();
			return rows.Select(this.GetRowHandleOf).Where(h => h != GridControl.InvalidRowHandle).OrderBy(h => h).ToArray();
		}

		public bool IsRowSelected(int rowHandle)
		{
			return this.GetSelectedRows().Contains(rowHandle);
		}

		public void SelectRow(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			if(row != null)
			{
				if(!this.IsMultiSelect)
				{
					this.Grid.ClearSelection();
				}
				row.Selected = true;
			}
		}

		public void ClearSelection()
		{
			this.Grid?.ClearSelection();
		}

		public void SelectAll()
		{
			this.Grid?.SelectAll();
		}

		public void MakeRowVisible(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			DataGridView grid = this.Grid;
			if((row != null) && (grid.FirstDisplayedScrollingRowIndex >= 0) && !row.Displayed)
			{
				grid.FirstDisplayedScrollingRowIndex = row.Index;
			}
		}

		/// <summary>Removes the row's object from the data source.</summary>
		public void DeleteRow(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			if((row != null) && !row.IsNewRow)
			{
				this.Grid.Rows.Remove(row);
			}
		}

		public void DeleteSelectedRows()
		{
			foreach(int handle in this.GetSelectedRows().OrderByDescending(h => h).ToList())
			{
				this.DeleteRow(handle);
			}
		}

		/// <summary>Adds a row through the row for new items and focuses it.</summary>
		public void AddNewRow()
		{
			this.GridControl?.AddNewItem();
		}

		public bool IsNewItemRow(int rowHandle)
		{
			return rowHandle == GridControl.NewItemRowHandle;
		}

		/// <summary>Ends the editing of the current cell and stores the current row in the data source.</summary>
		public bool UpdateCurrentRow()
		{
			this.PostEditor();
			DataGridView grid = this.Grid;
			CurrencyManager manager = this.GetCurrencyManager();
			try
			{
				manager?.EndCurrentEdit();
			}
			catch(Exception)
			{
				return false;
			}
			return grid != null;
		}

		/// <summary>Stores the value of the cell editor in the row.</summary>
		public bool PostEditor()
		{
			DataGridView grid = this.Grid;
			if((grid == null) || !grid.IsCurrentCellInEditMode)
			{
				return true;
			}
			return grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		public bool IsEditing { get { return this.Grid?.IsCurrentCellInEditMode ?? false; } }
		public Control ActiveEditor { get { return this.Grid?.EditingControl; } }

		public void BestFitColumns()
		{
			DataGridView grid = this.Grid;
			if(grid != null)
			{
				DataGridViewCell edited = grid.IsCurrentCellInEditMode ? grid.CurrentCell : null;
				Rectangle before = (edited == null) ? Rectangle.Empty : grid.GetCellDisplayRectangle(edited.ColumnIndex, edited.RowIndex, false);
				foreach(DataGridViewColumn column in grid.Columns)
				{
					if(column.Visible && (column.Resizable != DataGridViewTriState.False))
					{
						grid.AutoResizeColumn(column.Index, DataGridViewAutoSizeColumnMode.AllCells);
					}
				}
				// the editor of the cell being edited moves and sizes with the cell (Mono's grid leaves it where the cell was).
				Control editor = grid.EditingControl;
				if((edited != null) && (editor != null))
				{
					Rectangle after = grid.GetCellDisplayRectangle(edited.ColumnIndex, edited.RowIndex, false);
					editor.SetBounds(editor.Left + after.X - before.X, editor.Top, editor.Width + after.Width - before.Width, editor.Height);
				}
			}
		}

		public void ClearColumnsFilter()
		{
			this.ActiveFilter.NonColumnFilter = string.Empty;
		}
		#endregion

		#region filtering and sorting
		/// <summary>Hides the rows that don't meet the filter criteria ("[Field]=value" or "[Field]&lt;&gt;value", joined with "AND").</summary>
		internal void ApplyFilter()
		{
			DataGridView grid = this.Grid;
			if(grid == null)
			{
				return;
			}
			string filter = this.ActiveFilter.NonColumnFilter;
			var criteria = Regex.Split(filter, @"\s+and\s+", RegexOptions.IgnoreCase).Select(c => _criteriaFinder.Match(c)).Where(m => m.Success).ToList();
			CurrencyManager manager = this.GetCurrencyManager();
			manager?.SuspendBinding();
			try
			{
				foreach(DataGridViewRow row in grid.Rows)
				{
					if(row.IsNewRow)
					{
						continue;
					}
					bool visible = criteria.All(m => this.MeetsCriterion(row.DataBoundItem, m));
					if(row.Visible != visible)
					{
						if(!visible && (grid.CurrentRow == row))
						{
							grid.CurrentCell = null;
						}
						row.Visible = visible;
					}
				}
			}
			finally
			{
				manager?.ResumeBinding();
			}
		}

		private bool MeetsCriterion(object item, Match criterion)
		{
			if(item == null)
			{
				return true;
			}
			PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(criterion.Groups["name"].Value, true);
			if(property == null)
			{
				return true;
			}
			object value = property.GetValue(item);
			string literal = criterion.Groups["value"].Value.Trim('\'');
			bool equal = string.Equals(Convert.ToString(value, CultureInfo.InvariantCulture), literal, StringComparison.OrdinalIgnoreCase);
			return criterion.Groups["op"].Value == "=" ? equal : !equal;
		}

		/// <summary>Sorts the rows on the first sort setting, when the data source can sort (e.g. a DataTable).</summary>
		internal void ApplySorting()
		{
			DataGridView grid = this.Grid;
			GridColumnSortInfo sortInfo = this.SortInfo.FirstOrDefault(s => s.SortOrder != ColumnSortOrder.None);
			if((grid == null) || (sortInfo?.Column?.GridViewColumn == null) || (grid.DataSource == null))
			{
				return;
			}
			IBindingList list = this.GetCurrencyManager()?.List as IBindingList;
			if((list == null) || !list.SupportsSorting || string.IsNullOrEmpty(sortInfo.Column.GridViewColumn.DataPropertyName))
			{
				return;
			}
			grid.Sort(sortInfo.Column.GridViewColumn, sortInfo.SortOrder == ColumnSortOrder.Descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
		}
		#endregion

		#region grid event handling
		private void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
		{
			if(!string.IsNullOrEmpty(this.ActiveFilter.NonColumnFilter))
			{
				this.ApplyFilter();
			}
		}

		private void Grid_CurrentCellChanged(object sender, EventArgs e)
		{
			int handle = this.FocusedRowHandle;
			if(handle == _lastFocusedRowHandle)
			{
				return;
			}
			_lastFocusedRowHandle = handle;
			this.FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(handle));
		}

		private void Grid_SelectionChanged(object sender, EventArgs e)
		{
			this.SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedAction.Refresh));
		}

		private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if((e.RowIndex < 0) || (e.ColumnIndex < 0))
			{
				return;
			}
			DataGridViewRow row = this.Grid.Rows[e.RowIndex];
			GridColumn column = this.Grid.Columns[e.ColumnIndex].Tag as GridColumn;
			object value = row.Cells[e.ColumnIndex].Value;
			if((column != null) && (column.UnboundType != UnboundColumnType.Bound))
			{
				this.CustomUnboundColumnData?.Invoke(this, new CustomColumnDataEventArgs(column, row.Index, row.DataBoundItem, false) { Value = value });
			}
			this.CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(this.GetRowHandleOf(row), column, value));
		}

		/// <summary>Check box and combo box cells store their value at once, as their editors in the original grid do.</summary>
		private void Grid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			DataGridView grid = this.Grid;
			if(grid.IsCurrentCellDirty && ((grid.CurrentCell is DataGridViewCheckBoxCell) || (grid.CurrentCell is DataGridViewComboBoxCell)))
			{
				this.CommitCurrentCell();
			}
		}

		/// <summary>A check box cell clicked stores its value at once too: Mono's cell doesn't report itself dirty.</summary>
		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if((this.Grid.CurrentCell is DataGridViewCheckBoxCell) && this.Grid.IsCurrentCellInEditMode)
			{
				this.CommitCurrentCell();
			}
		}

		private void CommitCurrentCell()
		{
			DataGridView grid = this.Grid;
			grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			GridColumn column = grid.CurrentCell.OwningColumn.Tag as GridColumn;
			(column?.ColumnEdit as RepositoryItemCheckEdit)?.RaiseCheckedChanged(grid.EditingControl ?? (object)grid);
			column?.ColumnEdit?.RaiseEditValueChanged(grid.EditingControl ?? (object)grid);
		}

		private void Grid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			var handler = this.ValidateRow;
			DataGridViewRow row = this.Grid.Rows[e.RowIndex];
			if((handler == null) || row.IsNewRow || !this.Grid.IsCurrentRowDirty)
			{
				return;
			}
			var args = new ValidateRowEventArgs(row == this.GridControl.AddedRow ? GridControl.NewItemRowHandle : this.GetRowHandleOf(row), row.DataBoundItem);
			handler(this, args);
			row.ErrorText = args.Valid ? string.Empty : (args.ErrorText ?? string.Empty);
			e.Cancel = !args.Valid;
		}

		/// <summary>Gives unbound columns their values (through CustomUnboundColumnData), image combo columns their images, columns with a custom
		/// format provider their formatted text and objects their text.</summary>
		private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if((e.RowIndex < 0) || (e.ColumnIndex < 0))
			{
				return;
			}
			GridColumn column = this.Grid.Columns[e.ColumnIndex].Tag as GridColumn;
			if(column == null)
			{
				return;
			}
			DataGridViewRow row = this.Grid.Rows[e.RowIndex];
			if((column.UnboundType != UnboundColumnType.Bound) && !row.IsNewRow)
			{
				var args = new CustomColumnDataEventArgs(column, row.Index, row.DataBoundItem, true);
				this.CustomUnboundColumnData?.Invoke(this, args);
				e.Value = args.Value;
				e.FormattingApplied = !(this.Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn);
			}
			if(column.ColumnEdit is RepositoryItemImageComboBox imageCombo)
			{
				object value = column.UnboundType == UnboundColumnType.Bound ? this.GetBoundValue(row, column) : e.Value;
				e.Value = imageCombo.GetImage(value) ?? new Bitmap(1, 1);
				e.FormattingApplied = true;
			}
			// a custom format provider (DisplayFormat.Format) formats the value as string.Format does (the cell would hand it to the value's
			// IFormattable.ToString only, which doesn't ask it for a custom formatter).
			if(!e.FormattingApplied && (column.DisplayFormat.FormatType == FormatType.Custom) && (column.DisplayFormat.Format != null))
			{
				e.Value = string.Format(column.DisplayFormat.Format, "{0:" + column.DisplayFormat.FormatString + "}", e.Value);
				e.FormattingApplied = true;
			}
			// an object shows its text (Mono's cell converts it with the converter of the property's type, which for an interface gives none).
			if(!e.FormattingApplied && (e.Value != null) && !(e.Value is IConvertible) && (this.Grid.Columns[e.ColumnIndex] is DataGridViewTextBoxColumn))
			{
				e.Value = e.Value.ToString();
				e.FormattingApplied = true;
			}
		}

		private object GetBoundValue(DataGridViewRow row, GridColumn column)
		{
			object item = row.DataBoundItem;
			return item == null ? null : TypeDescriptor.GetProperties(item).Find(column.FieldName, true)?.GetValue(item);
		}
		#endregion

		internal void RaiseCustomColumnSort(CustomColumnSortEventArgs e)
		{
			this.CustomColumnSort?.Invoke(this, e);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	/// <summary>What is at a point of a grid view.</summary>
	public class GridHitInfo
	{
		internal GridHitInfo(int rowHandle, GridColumn column, bool inRow, bool inRowCell)
		{
			this.RowHandle = rowHandle;
			this.Column = column;
			this.InRow = inRow;
			this.InRowCell = inRowCell;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public bool InRow { get; private set; }
		public bool InRowCell { get; private set; }
	}

	/// <summary>Sizes of the parts of a shown grid view.</summary>
	public class GridViewRects
	{
		internal GridViewRects(int columnTotalWidth, int indicatorWidth)
		{
			this.ColumnTotalWidth = columnTotalWidth;
			this.IndicatorWidth = indicatorWidth;
		}

		public int ColumnTotalWidth { get; private set; }
		public int IndicatorWidth { get; private set; }
	}

	public class GridViewInfo
	{
		internal GridViewInfo(GridViewRects viewRects)
		{
			this.ViewRects = viewRects;
		}

		public GridViewRects ViewRects { get; private set; }
	}

	/// <summary>A group row being drawn.</summary>
	public class GridGroupRowInfo
	{
		public GridColumn Column { get; set; }
		public string GroupText { get; set; }
	}

	/// <summary>A row indicator cell being drawn; ImageIndex -1 draws no indicator image.</summary>
	public class IndicatorObjectInfoArgs
	{
		public int ImageIndex { get; set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum NewItemRowPosition { None, Top, Bottom }
	public enum DrawFocusRectStyle { None, RowFocus }
	public enum DetailExpandButtonMode { Default, CheckAllDetails }

	#region options
	public class GridOptionsBehavior
	{
		internal event EventHandler Changed;
		private bool _editable = true, _readOnly;
		private DefaultBoolean _allowAddRows = DefaultBoolean.Default, _allowDeleteRows = DefaultBoolean.Default;

		public bool Editable { get { return _editable; } set { _editable = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public DefaultBoolean AllowAddRows { get { return _allowAddRows; } set { _allowAddRows = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public DefaultBoolean AllowDeleteRows { get { return _allowDeleteRows; } set { _allowDeleteRows = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public bool AutoExpandAllGroups { get; set; }
		public bool AutoSelectAllInEditor { get; set; } = true;
	}

	public class GridOptionsSelection
	{
		internal event EventHandler Changed;
		private bool _multiSelect;

		public bool MultiSelect { get { return _multiSelect; } set { _multiSelect = value; Changed?.Invoke(this, EventArgs.Empty); } }
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool EnableAppearanceFocusedRow { get; set; } = true;
		public bool EnableAppearanceHideSelection { get; set; } = true;
	}

	public class GridOptionsView
	{
		internal event EventHandler Changed;
		private bool _showIndicator = true, _rowAutoHeight, _columnAutoWidth = true;
		private NewItemRowPosition _newItemRowPosition;
		private DefaultBoolean _showHorizontalLines = DefaultBoolean.Default, _showVerticalLines = DefaultBoolean.Default;

		public bool ShowGroupPanel { get; set; } = true;
		public bool ShowIndicator { get { return _showIndicator; } set { _showIndicator = value; OnChanged(); } }
		public bool RowAutoHeight { get { return _rowAutoHeight; } set { _rowAutoHeight = value; OnChanged(); } }
		public bool ColumnAutoWidth { get { return _columnAutoWidth; } set { _columnAutoWidth = value; OnChanged(); } }
		public NewItemRowPosition NewItemRowPosition { get { return _newItemRowPosition; } set { _newItemRowPosition = value; OnChanged(); } }
		public DefaultBoolean ShowHorizontalLines { get { return _showHorizontalLines; } set { _showHorizontalLines = value; OnChanged(); } }
		public DefaultBoolean ShowVerticalLines { get { return _showVerticalLines; } set { _showVerticalLines = value; OnChanged(); } }
		public DefaultBoolean BestFitUseErrorInfo { get; set; }
		public DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum ShowButtonMode { get; set; }
		public DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode ShowFilterPanelMode { get; set; }

		private void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class GridOptionsCustomization
	{
		public bool AllowGroup { get; set; } = true;
		public bool AllowFilter { get; set; } = true;
		public bool AllowSort { get; set; } = true;
		public bool AllowColumnMoving { get; set; } = true;
	}

	public class GridOptionsDetail
	{
		public DetailExpandButtonMode SmartDetailExpandButtonMode { get; set; }
	}

	public class GridOptionsMenu
	{
		public bool EnableColumnMenu { get; set; } = true;
	}

	public class GridViewAppearances
	{
		public GridViewAppearances()
		{
			this.GroupPanel = new AppearanceObject();
			this.OddRow = new AppearanceObject();
		}

		public AppearanceObject GroupPanel { get; private set; }
		public AppearanceObject OddRow { get; private set; }
	}
	#endregion

	#region event arguments
	public class CustomRowCellEditEventArgs : EventArgs
	{
		public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
		{
			this.RowHandle = rowHandle;
			this.Column = column;
			this.RepositoryItem = repositoryItem;
		}

		public int RowHandle { get; private set; }
		public GridColumn Column { get; private set; }
		public RepositoryItem RepositoryItem { get; set; }
	}

	public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

	public class CustomMasterRowEventArgs : EventArgs
	{
		public CustomMasterRowEventArgs(int rowHandle)
		{
			this.RowHandle = rowHandle;
		}

		public int RowHandle { get; private set; }
	}

	public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);

	public class RowIndicatorCustomDrawEventArgs : EventArgs
	{
		internal RowIndicatorCustomDrawEventArgs(int rowHandle)
		{
			this.RowHandle = rowHandle;
			this.Info = new IndicatorObjectInfoArgs() { ImageIndex = -1 };
		}

		public int RowHandle { get; private set; }
		public IndicatorObjectInfoArgs Info { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

	#endregion

	/// <summary>A table view of the rows. Grouping is shown as sorting on the grouped column; a master row's detail rows (the
	/// LevelTemplate view of the grid's level tree) are shown in a DataGridView placed under the row.</summary>
	public class GridView : ColumnView
	{
		private readonly Dictionary<DataGridViewRow, DetailHost> _expandedDetails;
		private string _lookUpTypedText = string.Empty;

		public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
		public event CustomMasterRowEventHandler MasterRowExpanded;
		public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
		public event RowObjectCustomDrawEventHandler CustomDrawGroupRow;

		public GridView()
		{
			_expandedDetails = new Dictionary<DataGridViewRow, DetailHost>();
			this.OptionsBehavior = new GridOptionsBehavior();
			this.OptionsBehavior.Changed += (s, e) => this.ApplyViewSettings();
			this.OptionsSelection = new GridOptionsSelection();
			this.OptionsSelection.Changed += (s, e) => this.ApplyViewSettings();
			this.OptionsView = new GridOptionsView();
			this.OptionsView.Changed += (s, e) => this.ApplyViewSettings();
			this.OptionsCustomization = new GridOptionsCustomization();
			this.OptionsDetail = new GridOptionsDetail();
			this.OptionsMenu = new GridOptionsMenu();
			this.Appearance = new GridViewAppearances();
			this.Appearance.OddRow.Changed += (s, e) => this.ApplyViewSettings();
		}

		public GridView(IContainer container) : this()
		{
			container?.Add(this);
		}

		public GridOptionsBehavior OptionsBehavior { get; private set; }
		public GridOptionsSelection OptionsSelection { get; private set; }
		public GridOptionsView OptionsView { get; private set; }
		public GridOptionsCustomization OptionsCustomization { get; private set; }
		public GridOptionsDetail OptionsDetail { get; private set; }
		public GridOptionsMenu OptionsMenu { get; private set; }
		public GridViewAppearances Appearance { get; private set; }
		public DrawFocusRectStyle FocusRectStyle { get; set; }
		public string NewItemRowText { get; set; }
		internal override bool IsEditable { get { return this.OptionsBehavior.Editable && !this.OptionsBehavior.ReadOnly; } }
		internal override bool IsMultiSelect { get { return this.OptionsSelection.MultiSelect; } }

		/// <summary>The number of grouping columns; the rows are sorted on the grouped column.</summary>
		public int GroupCount { get; set; }

		/// <summary>Groups are not collapsed in the stand-in: all rows are always shown.</summary>
		public void ExpandAllGroups()
		{
		}

		internal override void Attach(GridControl grid)
		{
			base.Attach(grid);
			grid.CellEnter += Grid_CellEnter;
			grid.CellEndEdit += Grid_CellEndEdit;
			grid.CellContentClick += Grid_CellContentClick;
			grid.EditingControlShowing += Grid_EditingControlShowing;
			grid.RowPostPaint += Grid_RowPostPaint;
			grid.Scroll += Grid_LayoutChanged;
			grid.SizeChanged += Grid_LayoutChanged;
		}

		internal override void Detach()
		{
			GridControl grid = this.GridControl;
			if(grid != null)
			{
				grid.CellEnter -= Grid_CellEnter;
				grid.CellEndEdit -= Grid_CellEndEdit;
				grid.CellContentClick -= Grid_CellContentClick;
				grid.EditingControlShowing -= Grid_EditingControlShowing;
				grid.RowPostPaint -= Grid_RowPostPaint;
				grid.Scroll -= Grid_LayoutChanged;
				grid.SizeChanged -= Grid_LayoutChanged;
			}
			base.Detach();
		}

		internal override void ApplyViewSettings()
		{
			DataGridView grid = this.Grid;
			if(grid == null)
			{
				return;
			}
			grid.ReadOnly = !this.IsEditable;
			grid.MultiSelect = this.OptionsSelection.MultiSelect;
			grid.RowHeadersVisible = this.OptionsView.ShowIndicator;
			this.GridControl.AllowUserToAddRows = this.IsEditable && (this.OptionsBehavior.AllowAddRows == DefaultBoolean.True ||
										(this.OptionsBehavior.AllowAddRows == DefaultBoolean.Default && this.OptionsView.NewItemRowPosition != NewItemRowPosition.None));
			grid.AllowUserToDeleteRows = this.IsEditable && this.OptionsBehavior.AllowDeleteRows != DefaultBoolean.False;
			grid.AutoSizeColumnsMode = this.OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			grid.AutoSizeRowsMode = this.OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
			bool horizontal = this.OptionsView.ShowHorizontalLines != DefaultBoolean.False;
			bool vertical = this.OptionsView.ShowVerticalLines != DefaultBoolean.False;
			grid.CellBorderStyle = horizontal && vertical ? DataGridViewCellBorderStyle.Single :
									(horizontal ? DataGridViewCellBorderStyle.SingleHorizontal : (vertical ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None));
			if(!this.Appearance.OddRow.BackColor.IsEmpty)
			{
				grid.AlternatingRowsDefaultCellStyle.BackColor = this.Appearance.OddRow.BackColor;
			}
			foreach(GridColumn column in this.Columns)
			{
				this.ApplyColumnSettings(column);
			}
		}

		internal override void OnDataSourceChanging()
		{
			this.CollapseAllDetails();
		}

		public GridHitInfo CalcHitInfo(Point point)
		{
			DataGridView grid = this.Grid;
			if(grid == null)
			{
				return new GridHitInfo(GridControl.InvalidRowHandle, null, false, false);
			}
			DataGridView.HitTestInfo hit = grid.HitTest(point.X, point.Y);
			bool inRow = (hit.RowIndex >= 0) && ((hit.Type == DataGridViewHitTestType.Cell) || (hit.Type == DataGridViewHitTestType.RowHeader));
			int handle = inRow ? this.GetRowHandleOf(grid.Rows[hit.RowIndex]) : GridControl.InvalidRowHandle;
			GridColumn column = hit.ColumnIndex >= 0 ? grid.Columns[hit.ColumnIndex].Tag as GridColumn : null;
			return new GridHitInfo(handle, column, inRow, inRow && (hit.Type == DataGridViewHitTestType.Cell));
		}

		/// <summary>The widths of the shown columns and of the row indicator.</summary>
		public GridViewInfo GetViewInfo()
		{
			DataGridView grid = this.Grid;
			int columnsWidth = grid == null ? this.Columns.Where(c => c.Visible).Sum(c => c.Width) : grid.Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
			int indicatorWidth = (grid != null) && grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
			return new GridViewInfo(new GridViewRects(columnsWidth, indicatorWidth));
		}

		#region master / detail
		/// <summary>A detail DataGridView shown in the space added below the cells of a master row (Mono's DataGridView leaves out a row's DividerHeight).</summary>
		private class DetailHost
		{
			public GridControl Grid;
			public GridView View;
			public int RowHeight;
		}

		public bool GetMasterRowExpanded(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			return (row != null) && _expandedDetails.ContainsKey(row);
		}

		/// <summary>Shows (or hides) the detail rows of the master row: the list in the row's property named by the level's RelationName.</summary>
		public void SetMasterRowExpanded(int rowHandle, bool expand)
		{
			GridControl grid = this.GridControl;
			DataGridViewRow row = this.GetGridRow(rowHandle);
			if((grid == null) || (row == null) || (expand == _expandedDetails.ContainsKey(row)))
			{
				return;
			}
			if(!expand)
			{
				this.CollapseDetail(row);
				return;
			}
			GridLevelNode level = grid.LevelTree.Nodes.FirstOrDefault();
			GridView template = level?.LevelTemplate as GridView;
			object item = row.DataBoundItem;
			if((template == null) || (item == null))
			{
				return;
			}
			object details = TypeDescriptor.GetProperties(item).Find(level.RelationName ?? string.Empty, true)?.GetValue(item);
			if(details == null)
			{
				return;
			}
			GridView detailView = template.CreateClone();
			GridControl detailGrid = new GridControl() { Height = 120, ScrollBars = ScrollBars.Vertical };
			detailGrid.MainView = detailView;
			detailGrid.DataSource = details;
			grid.Controls.Add(detailGrid);
			_expandedDetails[row] = new DetailHost() { Grid = detailGrid, View = detailView, RowHeight = row.Height };
			row.DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			row.Height += detailGrid.Height + 4;
			this.PositionDetails();
			this.MasterRowExpanded?.Invoke(this, new CustomMasterRowEventArgs(rowHandle));
		}

		/// <summary>Gets the detail view shown for the master row, or null.</summary>
		public BaseView GetVisibleDetailView(int rowHandle)
		{
			DataGridViewRow row = this.GetGridRow(rowHandle);
			DetailHost host;
			return (row != null) && _expandedDetails.TryGetValue(row, out host) ? host.View : null;
		}

		/// <summary>Gets the detail view whose grid holds the focus, or null.</summary>
		internal BaseView GetFocusedDetailView()
		{
			return _expandedDetails.Values.FirstOrDefault(h => h.Grid.ContainsFocus)?.View;
		}

		private void CollapseDetail(DataGridViewRow row)
		{
			DetailHost host;
			if(!_expandedDetails.TryGetValue(row, out host))
			{
				return;
			}
			_expandedDetails.Remove(row);
			host.Grid.Parent?.Controls.Remove(host.Grid);
			host.Grid.Dispose();
			if(row.DataGridView != null)
			{
				row.Height = host.RowHeight;
				row.DefaultCellStyle.Alignment = DataGridViewContentAlignment.NotSet;
			}
		}

		private void CollapseAllDetails()
		{
			foreach(DataGridViewRow row in _expandedDetails.Keys.ToList())
			{
				this.CollapseDetail(row);
			}
		}

		private void PositionDetails()
		{
			GridControl grid = this.GridControl;
			foreach(var pair in _expandedDetails.ToList())
			{
				if(pair.Key.DataGridView != grid)
				{
					this.CollapseDetail(pair.Key);
					continue;
				}
				Rectangle rowBounds = grid.GetRowDisplayRectangle(pair.Key.Index, false);
				pair.Value.Grid.Visible = pair.Key.Displayed && !rowBounds.IsEmpty;
				if(pair.Value.Grid.Visible)
				{
					int left = grid.RowHeadersVisible ? grid.RowHeadersWidth : 0;
					pair.Value.Grid.SetBounds(left + 16, rowBounds.Top + pair.Value.RowHeight + 2, Math.Max(50, grid.DisplayRectangle.Width - left - 20), pair.Value.Grid.Height);
				}
			}
		}

		private void Grid_LayoutChanged(object sender, EventArgs e)
		{
			if(_expandedDetails.Count > 0)
			{
				this.PositionDetails();
			}
		}

		/// <summary>A new view with the columns and options of this one, for a detail grid.</summary>
		internal GridView CreateClone()
		{
			GridView toReturn = new GridView() { Name = this.Name, ViewCaption = this.ViewCaption };
			toReturn.OptionsBehavior.Editable = this.OptionsBehavior.Editable;
			toReturn.OptionsBehavior.ReadOnly = this.OptionsBehavior.ReadOnly;
			toReturn.OptionsView.ShowIndicator = this.OptionsView.ShowIndicator;
			toReturn.OptionsView.ColumnAutoWidth = this.OptionsView.ColumnAutoWidth;
			toReturn.OptionsView.RowAutoHeight = this.OptionsView.RowAutoHeight;
			foreach(GridColumn column in this.Columns)
			{
				GridColumn copy = new GridColumn() { Name = column.Name, FieldName = column.FieldName, Caption = column.Caption, Width = column.Width, ColumnEdit = column.ColumnEdit, UnboundType = column.UnboundType };
				copy.OptionsColumn.AllowEdit = column.OptionsColumn.AllowEdit;
				copy.OptionsColumn.ReadOnly = column.OptionsColumn.ReadOnly;
				copy.AppearanceCell.TextOptions.WordWrap = column.AppearanceCell.TextOptions.WordWrap;
				copy.VisibleIndex = column.VisibleIndex;
				toReturn.Columns.Add(copy);
			}
			toReturn.CustomDrawRowIndicator = this.CustomDrawRowIndicator;
			return toReturn;
		}
		#endregion

		#region grid event handling
		/// <summary>Lets CustomRowCellEditForEditing handlers pick the editor of the cell about to be edited: the cell is replaced by
		/// one of the picked repository item while it's edited, and gets the column's own cell back after.</summary>
		private void Grid_CellEnter(object sender, DataGridViewCellEventArgs e)
		{
			var handler = this.CustomRowCellEditForEditing;
			DataGridView grid = this.Grid;
			if((handler == null) || (e.RowIndex < 0) || (e.ColumnIndex < 0))
			{
				return;
			}
			GridColumn column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
			// a cell with the editor it got (its tag) is made current when it replaces the cell.
			if((column == null) || grid.Columns[e.ColumnIndex].ReadOnly || (grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag is RepositoryItem))
			{
				return;
			}
			var args = new CustomRowCellEditEventArgs(this.GetRowHandleOf(grid.Rows[e.RowIndex]), column, column.ColumnEdit);
			handler(this, args);
			if((args.RepositoryItem == null) || (args.RepositoryItem == column.ColumnEdit))
			{
				return;
			}
			DataGridViewColumn editorColumn = args.RepositoryItem.CreateGridColumn();
			var cell = (DataGridViewCell)editorColumn.CellTemplate.Clone();
			editorColumn.Dispose();
			cell.Tag = args.RepositoryItem;
			int rowIndex = e.RowIndex, columnIndex = e.ColumnIndex;
			grid.BeginInvoke(new MethodInvoker(() => this.ReplaceCell(rowIndex, columnIndex, cell, true)));
		}

		private void ReplaceCell(int rowIndex, int columnIndex, DataGridViewCell cell, bool beginEdit)
		{
			DataGridView grid = this.Grid;
			if((grid == null) || (rowIndex >= grid.Rows.Count) || (columnIndex >= grid.Columns.Count))
			{
				return;
			}
			try
			{
				// Mono's cell collection inserts a cell set at an index (the cell there stays), and the grid's current cell stays the cell taken out: the
				// current cell's edit (begun on enter) is cancelled, as a text cell can't parse its value back, and the new cell is made current.
				bool isCurrent = (grid.CurrentCellAddress == new Point(columnIndex, rowIndex)) && grid.CancelEdit();
				grid.Rows[rowIndex].Cells.RemoveAt(columnIndex);
				grid.Rows[rowIndex].Cells.Insert(columnIndex, cell);
				if(isCurrent)
				{
					grid.CurrentCell = cell;
				}
				if(beginEdit && isCurrent && !grid.IsCurrentCellInEditMode)
				{
					grid.BeginEdit(false);
				}
			}
			catch(InvalidOperationException)
			{
				// the cell is in use (e.g. being validated); it keeps its editor.
			}
		}

		/// <summary>A cell that got another editor for its edit gets the column's own cell back.</summary>
		private void Grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView grid = this.Grid;
			if((e.RowIndex < 0) || (e.ColumnIndex < 0) || !(grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Tag is RepositoryItem))
			{
				return;
			}
			var cell = (DataGridViewCell)grid.Columns[e.ColumnIndex].CellTemplate.Clone();
			int rowIndex = e.RowIndex, columnIndex = e.ColumnIndex;
			grid.BeginInvoke(new MethodInvoker(() => this.ReplaceCell(rowIndex, columnIndex, cell, false)));
		}

		/// <summary>Clicks on link and button cells raise OpenLink and ButtonClick of their repository items.</summary>
		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			DataGridView grid = this.Grid;
			if((e.RowIndex < 0) || (e.ColumnIndex < 0))
			{
				return;
			}
			GridColumn column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
			switch(column?.ColumnEdit)
			{
				case RepositoryItemHyperLinkEdit link:
					link.RaiseOpenLink(grid, grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
					break;
				case RepositoryItemButtonEdit button when grid.Columns[e.ColumnIndex] is DataGridViewButtonColumn:
					button.RaiseButtonClick(grid, button.Buttons.FirstOrDefault());
					break;
			}
		}

		/// <summary>Raises the repository item's EditValueChanged when the value in a cell editor changes.</summary>
		private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			RepositoryItem item = this.CurrentCellEditor;
			if(item == null)
			{
				return;
			}
			item.RaiseEnter(e.Control);
			if(e.Control is ComboBox combo)
			{
				combo.SelectionChangeCommitted -= EditorCombo_SelectionChangeCommitted;
				combo.SelectionChangeCommitted += EditorCombo_SelectionChangeCommitted;
				if(item is RepositoryItemGridLookUpEdit gridLookUp)
				{
					combo.DropDown -= EditorCombo_DropDown;
					combo.DropDown += EditorCombo_DropDown;
				}
				_lookUpTypedText = string.Empty;
				combo.KeyPress -= EditorCombo_KeyPress;
				combo.KeyPress += EditorCombo_KeyPress;
			}
		}

		/// <summary>Text typed in a cell's drop-down selects the first item whose text starts with it (Mono's list matches one letter at a time).</summary>
		private void EditorCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			var combo = (ComboBox)sender;
			int index = char.IsControl(e.KeyChar) ? -1 : combo.FindString(_lookUpTypedText + e.KeyChar);
			_lookUpTypedText = (index < 0) ? string.Empty : _lookUpTypedText + e.KeyChar;
			if(index >= 0)
			{
				combo.SelectedIndex = index;
				e.Handled = true;
			}
		}

		private void EditorCombo_SelectionChangeCommitted(object sender, EventArgs e)
		{
			DataGridView grid = this.Grid;
			if(grid?.CurrentCell == null)
			{
				return;
			}
			grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
			this.CurrentCellEditor?.RaiseEditValueChanged(sender);
		}

		private void EditorCombo_DropDown(object sender, EventArgs e)
		{
			(this.CurrentCellEditor as RepositoryItemGridLookUpEdit)?.RaisePopup(sender);
		}

		/// <summary>The editor of the current cell: the one it got for its edit (its tag), else its column's.</summary>
		private RepositoryItem CurrentCellEditor
		{
			get { return (this.Grid?.CurrentCell?.Tag as RepositoryItem) ?? (this.Grid?.CurrentCell?.OwningColumn?.Tag as GridColumn)?.ColumnEdit; }
		}

		/// <summary>Raises CustomDrawRowIndicator for each drawn row and keeps detail grids in place.</summary>
		private void Grid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			var handler = this.CustomDrawRowIndicator;
			if((handler != null) && this.OptionsView.ShowIndicator)
			{
				handler(this, new RowIndicatorCustomDrawEventArgs(this.GetRowHandleOf(this.Grid.Rows[e.RowIndex])));
			}
		}
		#endregion
	}
}

namespace DevExpress.XtraGrid.Views.Tile
{
	public enum TileViewLayoutMode { Default, List }

	public class TileViewOptionsTiles
	{
		public int ColumnCount { get; set; }
		public int RowCount { get; set; }
		public Size ItemSize { get; set; }
		public Padding ItemPadding { get; set; }
		public Padding Padding { get; set; }
		public int IndentBetweenItems { get; set; }
		public int IndentBetweenGroups { get; set; }
		public Padding GroupTextPadding { get; set; }
		public bool AllowItemHover { get; set; }
		public bool HighlightFocusedTileOnGridLoad { get; set; }
		public TileViewLayoutMode LayoutMode { get; set; }
		public Orientation Orientation { get; set; }
	}

	public class ColumnViewOptionsFind
	{
		public bool AlwaysVisible { get; set; }
		public DevExpress.XtraEditors.FindPanelBehavior Behavior { get; set; }
		public int FindDelay { get; set; }
	}

	/// <summary>A text or image element of a tile, showing a column's value.</summary>
	public class TileViewItemElement
	{
		public TileViewItemElement()
		{
			this.Appearance = new TileItemElementAppearances();
			this.ImageOptions = new TileItemElementImageOptions();
		}

		public GridColumn Column { get; set; }
		public string Text { get; set; }
		public int RowIndex { get; set; }
		public DevExpress.XtraEditors.TileItemContentAlignment TextAlignment { get; set; }
		public TileItemElementAppearances Appearance { get; private set; }
		public TileItemElementImageOptions ImageOptions { get; private set; }
	}

	public class TileItemElementAppearances
	{
		public TileItemElementAppearances()
		{
			this.Normal = new AppearanceObject();
		}

		public AppearanceObject Normal { get; private set; }
	}

	public class TileItemElementImageOptions
	{
		public DevExpress.XtraEditors.TileItemContentAlignment ImageAlignment { get; set; }
		public DevExpress.XtraEditors.TileItemImageScaleMode ImageScaleMode { get; set; }
	}

	public class TileViewItemElementCollection : List<TileViewItemElement>
	{
	}

	public class TileViewItem
	{
		internal TileViewItem(int rowHandle)
		{
			this.RowHandle = rowHandle;
		}

		public int RowHandle { get; private set; }
	}

	public class TileViewItemClickEventArgs : EventArgs
	{
		internal TileViewItemClickEventArgs(TileViewItem item)
		{
			this.Item = item;
		}

		public TileViewItem Item { get; private set; }
	}

	public delegate void TileViewItemClickEventHandler(object sender, TileViewItemClickEventArgs e);

	public class TileViewHitInfo
	{
		internal TileViewHitInfo(int rowHandle, bool inItem)
		{
			this.RowHandle = rowHandle;
			this.InItem = inItem;
		}

		public int RowHandle { get; private set; }
		internal bool InItem { get; private set; }
		public DevExpress.XtraEditors.TileControlHitTest HitTest { get { return this.InItem ? DevExpress.XtraEditors.TileControlHitTest.Item : DevExpress.XtraEditors.TileControlHitTest.None; } }
	}

	/// <summary>A view of the rows as tiles, shown as a list of rows with the visible columns.</summary>
	public class TileView : ColumnView
	{
		public event TileViewItemClickEventHandler ItemClick;

		public TileView()
		{
			this.OptionsTiles = new TileViewOptionsTiles();
			this.OptionsFind = new ColumnViewOptionsFind();
			this.TileTemplate = new TileViewItemElementCollection();
			this.TileColumns = new List<DevExpress.XtraEditors.TableLayout.TableColumnDefinition>();
			this.TileRows = new List<DevExpress.XtraEditors.TableLayout.TableRowDefinition>();
		}

		public TileViewOptionsTiles OptionsTiles { get; private set; }
		public ColumnViewOptionsFind OptionsFind { get; private set; }
		public TileViewItemElementCollection TileTemplate { get; private set; }
		public List<DevExpress.XtraEditors.TableLayout.TableColumnDefinition> TileColumns { get; private set; }
		public List<DevExpress.XtraEditors.TableLayout.TableRowDefinition> TileRows { get; private set; }
		internal override bool IsEditable { get { return false; } }

		internal override void Attach(GridControl grid)
		{
			base.Attach(grid);
			grid.CellClick += Grid_CellClick;
			grid.ColumnHeadersVisible = false;
			grid.CellBorderStyle = DataGridViewCellBorderStyle.None;
			grid.ReadOnly = true;
			grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
		}

		internal override void Detach()
		{
			if(this.GridControl != null)
			{
				this.GridControl.CellClick -= Grid_CellClick;
			}
			base.Detach();
		}

		private void Grid_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if(e.RowIndex < 0)
			{
				return;
			}
			int handle = this.GetRowHandleOf(this.Grid.Rows[e.RowIndex]);
			this.ItemClick?.Invoke(this, new TileViewItemClickEventArgs(new TileViewItem(handle)));
		}

		public TileViewHitInfo CalcHitInfo(Point point)
		{
			DataGridView grid = this.Grid;
			DataGridView.HitTestInfo hit = grid?.HitTest(point.X, point.Y);
			bool inItem = (hit != null) && (hit.RowIndex >= 0);
			return new TileViewHitInfo(inItem ? this.GetRowHandleOf(grid.Rows[hit.RowIndex]) : GridControl.InvalidRowHandle, inItem);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Layout
{
	/// <summary>The card template of a layout view.</summary>
	public class LayoutViewCard : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public GroupElementLocation HeaderButtonsLocation { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
}
