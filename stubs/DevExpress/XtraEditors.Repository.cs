// Stand-in for the DevExpress editor settings objects the designer uses: the repository items (the .Properties of an
// editor and the cell editors of grid and tree columns) and the small types of XtraEditors.Controls and .Mask, built on
// Windows Forms: a repository item holds its values, an editor applies them to its WinForms control, and a grid turns
// a column's repository item into the matching DataGridView column (check box, combo box, link, text).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { Glyph, Ellipsis, Combo, DropDown, Search, Clear }
	public enum BorderStyles { Default, NoBorder, Simple }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
	public enum BestFitMode { None, BestFitResizePopup }
	public enum CheckStyles { Standard, UserDefined }
	public enum ProgressViewStyle { Solid, Light }
	public enum SearchMode { AutoComplete }

	/// <summary>A button of a button editor.</summary>
	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis) { }

		public EditorButton(ButtonPredefines kind)
		{
			this.Kind = kind;
			this.Enabled = true;
			this.Visible = true;
			this.Width = -1;
		}

		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
							Image image, KeyShortcut shortcut, AppearanceObject appearance, string toolTip, object tag, SuperToolTip superTip, bool enableImageTransparency)
			: this(kind)
		{
			this.Caption = caption;
			this.Width = width;
			this.Enabled = enabled;
			this.Visible = visible;
			this.Image = image;
			this.Shortcut = shortcut;
			this.ToolTip = toolTip;
			this.Tag = tag;
		}

		public ButtonPredefines Kind { get; set; }
		public string Caption { get; set; }
		public int Width { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public Image Image { get; set; }
		public KeyShortcut Shortcut { get; set; }
		public string ToolTip { get; set; }
		public object Tag { get; set; }
	}

	public class EditorButtonCollection : List<EditorButton>
	{
	}

	/// <summary>A column shown in the drop-down list of a lookup editor.</summary>
	public class LookUpColumnInfo
	{
		public LookUpColumnInfo() { }
		public LookUpColumnInfo(string fieldName) : this(fieldName, fieldName) { }
		public LookUpColumnInfo(string fieldName, string caption) : this(fieldName, caption, 20) { }
		public LookUpColumnInfo(string fieldName, int width, string caption) : this(fieldName, caption, width) { }

		public LookUpColumnInfo(string fieldName, string caption, int width)
		{
			this.FieldName = fieldName;
			this.Caption = caption;
			this.Width = width;
			this.Visible = true;
		}

		public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
			: this(fieldName, caption, width)
		{
			this.FormatType = formatType;
			this.FormatString = formatString;
			this.Visible = visible;
			this.Alignment = alignment;
		}

		public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment,
								ColumnSortOrder sortOrder)
			: this(fieldName, caption, width, formatType, formatString, visible, alignment)
		{
			this.SortOrder = sortOrder;
		}

		public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment,
								ColumnSortOrder sortOrder, DefaultBoolean allowSort)
			: this(fieldName, caption, width, formatType, formatString, visible, alignment, sortOrder)
		{
		}

		public string FieldName { get; set; }
		public string Caption { get; set; }
		public int Width { get; set; }
		public FormatType FormatType { get; set; }
		public string FormatString { get; set; }
		public bool Visible { get; set; }
		public HorzAlignment Alignment { get; set; }
		public ColumnSortOrder SortOrder { get; set; }
	}

	public class LookUpColumnInfoCollection : List<LookUpColumnInfo>
	{
	}

	/// <summary>The items of a combo box editor. Raises Changed so the editor can refill its list.</summary>
	public class ComboBoxItemCollection : CollectionBase
	{
		internal event EventHandler Changed;

		public int Add(object item)
		{
			int toReturn = this.List.Add(item);
			OnChanged();
			return toReturn;
		}

		public void AddRange(object[] items)
		{
			foreach(object item in items)
			{
				this.List.Add(item);
			}
			OnChanged();
		}

		public void AddRange(ICollection items)
		{
			foreach(object item in items)
			{
				this.List.Add(item);
			}
			OnChanged();
		}

		public object this[int index] { get { return this.List[index]; } set { this.List[index] = value; OnChanged(); } }
		public bool Contains(object item) { return this.List.Contains(item); }
		public int IndexOf(object item) { return this.List.IndexOf(item); }
		public void Remove(object item) { this.List.Remove(item); OnChanged(); }
		public void Insert(int index, object item) { this.List.Insert(index, item); OnChanged(); }

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			OnChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
		}

		private void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}
	}

	/// <summary>An item of an image combo box: a value, its description and the index of its image.</summary>
	public class ImageComboBoxItem
	{
		public ImageComboBoxItem() : this(string.Empty, null, -1) { }
		public ImageComboBoxItem(object value) : this(value?.ToString(), value, -1) { }
		public ImageComboBoxItem(object value, int imageIndex) : this(value?.ToString(), value, imageIndex) { }
		public ImageComboBoxItem(string description, object value) : this(description, value, -1) { }

		public ImageComboBoxItem(string description, object value, int imageIndex)
		{
			this.Description = description;
			this.Value = value;
			this.ImageIndex = imageIndex;
		}

		public string Description { get; set; }
		public object Value { get; set; }
		public int ImageIndex { get; set; }

		public override string ToString()
		{
			return this.Description ?? string.Empty;
		}
	}

	public class ImageComboBoxItemCollection : ComboBoxItemCollection
	{
		public void AddRange(ImageComboBoxItem[] items)
		{
			base.AddRange(items.Cast<object>().ToArray());
		}

		public new ImageComboBoxItem this[int index] { get { return (ImageComboBoxItem)base[index]; } }

		/// <summary>Gets the item with the value specified, or null.</summary>
		internal ImageComboBoxItem GetItem(object value)
		{
			return this.List.Cast<ImageComboBoxItem>().FirstOrDefault(i => Equals(i.Value, value));
		}
	}

	#region event arguments
	public class ChangingEventArgs : CancelEventArgs
	{
		public ChangingEventArgs(object oldValue, object newValue)
		{
			this.OldValue = oldValue;
			this.NewValue = newValue;
		}

		public object OldValue { get; private set; }
		public object NewValue { get; set; }
	}

	public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

	public class OpenLinkEventArgs : EventArgs
	{
		public OpenLinkEventArgs(object editValue)
		{
			this.EditValue = editValue;
		}

		public object EditValue { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void OpenLinkEventHandler(object sender, OpenLinkEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button)
		{
			this.Button = button;
		}

		public EditorButton Button { get; private set; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ConvertEditValueEventArgs : EventArgs
	{
		public ConvertEditValueEventArgs(object value)
		{
			this.Value = value;
		}

		public object Value { get; set; }
		public bool Handled { get; set; }
	}

	public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
	#endregion
}

namespace DevExpress.XtraEditors.Mask
{
	public enum MaskType { None, Numeric }

	/// <summary>The input mask of a text editor; a Numeric mask lets only numbers be typed.</summary>
	public class MaskProperties
	{
		public MaskType MaskType { get; set; }
		public string EditMask { get; set; }
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>The settings of an editor, shared by an editor control (its Properties) and by grid and tree columns
	/// (their ColumnEdit). Raises PropertiesChanged when a value that changes the editor's look is set.</summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		private bool _readOnly;
		private string _nullText = string.Empty;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;
		public event EventHandler Enter;
		internal event EventHandler PropertiesChanged;

		public RepositoryItem()
		{
			this.AutoHeight = true;
		}

		public string Name { get; set; }
		public bool AutoHeight { get; set; }
		public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; OnPropertiesChanged(); } }
		public string NullText { get { return _nullText; } set { _nullText = value ?? string.Empty; OnPropertiesChanged(); } }

		public void BeginInit() { }
		public void EndInit() { OnPropertiesChanged(); }

		protected void OnPropertiesChanged()
		{
			this.PropertiesChanged?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseEditValueChanged(object sender)
		{
			this.EditValueChanged?.Invoke(sender, EventArgs.Empty);
		}

		internal bool RaiseEditValueChanging(object sender, ChangingEventArgs e)
		{
			this.EditValueChanging?.Invoke(sender, e);
			return !e.Cancel;
		}

		internal void RaiseEnter(object sender)
		{
			this.Enter?.Invoke(sender, EventArgs.Empty);
		}

		/// <summary>Creates the DataGridView column that edits values the way this item does.</summary>
		internal virtual DataGridViewColumn CreateGridColumn()
		{
			return new DataGridViewTextBoxColumn();
		}

		/// <summary>Copies the item's current settings (e.g. a lookup's list) to a column it created.</summary>
		internal virtual void ApplyToGridColumn(DataGridViewColumn column)
		{
		}
	}

	public class RepositoryItemTextEdit : RepositoryItem
	{
		public RepositoryItemTextEdit()
		{
			this.Mask = new MaskProperties();
		}

		public MaskProperties Mask { get; private set; }
		public int MaxLength { get; set; }
	}

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		private TextEditStyles _textEditStyle;

		public event ButtonPressedEventHandler ButtonClick;

		public RepositoryItemButtonEdit()
		{
			this.Buttons = new EditorButtonCollection();
		}

		public EditorButtonCollection Buttons { get; private set; }
		public TextEditStyles TextEditStyle { get { return _textEditStyle; } set { _textEditStyle = value; OnPropertiesChanged(); } }

		internal void RaiseButtonClick(object sender, EditorButton button)
		{
			this.ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
		}

		/// <summary>A button column: clicking the cell raises ButtonClick.</summary>
		internal override DataGridViewColumn CreateGridColumn()
		{
			if(this.GetType() != typeof(RepositoryItemButtonEdit))
			{
				return base.CreateGridColumn();
			}
			return new DataGridViewButtonColumn() { UseColumnTextForButtonValue = false };
		}
	}

	public class RepositoryItemMemoEdit : RepositoryItemTextEdit
	{
		private ScrollBars _scrollBars = ScrollBars.Vertical;

		public ScrollBars ScrollBars { get { return _scrollBars; } set { _scrollBars = value; OnPropertiesChanged(); } }

		internal override DataGridViewColumn CreateGridColumn()
		{
			var toReturn = new DataGridViewTextBoxColumn();
			toReturn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
			return toReturn;
		}
	}

	public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
	{
		public bool AcceptsTab { get; set; }
		public DefaultBoolean AllowDropDownWhenReadOnly { get; set; }
		public KeyShortcut CloseUpKey { get; set; }
	}

	public class RepositoryItemColorEdit : RepositoryItemButtonEdit
	{
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		private bool _sorted;
		private int _dropDownRows = 7;

		public RepositoryItemComboBox()
		{
			this.Items = CreateItemCollection();
			this.Items.Changed += (s, e) => OnPropertiesChanged();
		}

		protected virtual ComboBoxItemCollection CreateItemCollection()
		{
			return new ComboBoxItemCollection();
		}

		public ComboBoxItemCollection Items { get; private set; }
		public bool Sorted { get { return _sorted; } set { _sorted = value; OnPropertiesChanged(); } }
		public int DropDownRows { get { return _dropDownRows; } set { _dropDownRows = value; OnPropertiesChanged(); } }

		internal override DataGridViewColumn CreateGridColumn()
		{
			var toReturn = new DataGridViewComboBoxColumn() { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton };
			this.ApplyToGridColumn(toReturn);
			return toReturn;
		}

		internal override void ApplyToGridColumn(DataGridViewColumn column)
		{
			if(column is DataGridViewComboBoxColumn comboColumn)
			{
				comboColumn.MaxDropDownItems = Math.Max(1, _dropDownRows);
				comboColumn.Items.Clear();
				foreach(object item in this.Items)
				{
					comboColumn.Items.Add(item);
				}
			}
		}
	}

	public class RepositoryItemImageComboBox : RepositoryItemComboBox
	{
		private object _smallImages;

		protected override ComboBoxItemCollection CreateItemCollection()
		{
			return new ImageComboBoxItemCollection();
		}

		public new ImageComboBoxItemCollection Items { get { return (ImageComboBoxItemCollection)base.Items; } }
		public object SmallImages { get { return _smallImages; } set { _smallImages = value; OnPropertiesChanged(); } }

		/// <summary>An image column: the cell shows the image of the item with the cell's value.</summary>
		internal override DataGridViewColumn CreateGridColumn()
		{
			return new DataGridViewImageColumn() { ImageLayout = DataGridViewImageCellLayout.Normal, ValuesAreIcons = false };
		}

		/// <summary>The image of the item with the value specified, or null.</summary>
		internal Image GetImage(object value)
		{
			ImageComboBoxItem item = this.Items.GetItem(value);
			ImageList images = ImageCollection.ToImageList(_smallImages);
			if((item == null) || (images == null) || (item.ImageIndex < 0) || (item.ImageIndex >= images.Images.Count))
			{
				return null;
			}
			return images.Images[item.ImageIndex];
		}
	}

	/// <summary>Settings shared by the lookup editors: the list to pick from and which of its members to show and to use as value.</summary>
	public class RepositoryItemLookUpEditBase : RepositoryItemButtonEdit
	{
		private object _dataSource;
		private string _displayMember = string.Empty;
		private string _valueMember = string.Empty;
		private int _dropDownRows = 7;

		public event ConvertEditValueEventHandler ParseEditValue;

		public object DataSource { get { return _dataSource; } set { _dataSource = value; OnPropertiesChanged(); } }
		public string DisplayMember { get { return _displayMember; } set { _displayMember = value ?? string.Empty; OnPropertiesChanged(); } }
		public string ValueMember { get { return _valueMember; } set { _valueMember = value ?? string.Empty; OnPropertiesChanged(); } }
		public int DropDownRows { get { return _dropDownRows; } set { _dropDownRows = value; OnPropertiesChanged(); } }
		public int PopupWidth { get; set; }
		public BestFitMode BestFitMode { get; set; }
		public SearchMode SearchMode { get; set; }

		/// <summary>The text shown for the item specified: its DisplayMember, read from the item itself (items can be of more than one class).</summary>
		internal string GetDisplayText(object item)
		{
			return Convert.ToString(GetMemberValue(item, _displayMember));
		}

		private static object GetMemberValue(object item, string member)
		{
			return (item == null) || (member.Length == 0) ? item : TypeDescriptor.GetProperties(item).Find(member, true)?.GetValue(item);
		}

		/// <summary>Lets ParseEditValue handlers convert a value picked in the editor; returns the (converted) value.</summary>
		internal object DoParseEditValue(object sender, object value)
		{
			var handler = this.ParseEditValue;
			if(handler == null)
			{
				return value;
			}
			var args = new ConvertEditValueEventArgs(value);
			handler(sender, args);
			return args.Value;
		}

		internal override DataGridViewColumn CreateGridColumn()
		{
			var toReturn = new DataGridViewComboBoxColumn() { DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton, CellTemplate = new LookUpCell() };
			this.ApplyToGridColumn(toReturn);
			return toReturn;
		}

		/// <summary>
		/// A cell of a lookup column: the value of the text picked is the item shown with it (or its ValueMember), converted by the ParseEditValue 
		/// handlers. Mono's combo box cell gives the text itself.
		/// </summary>
		private class LookUpCell : DataGridViewComboBoxCell
		{
			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, 
													   TypeConverter valueTypeConverter)
			{
				var lookUp = this.LookUp;
				var items = GetItems(lookUp);
				if(items == null)
				{
					return lookUp.DoParseEditValue(this.DataGridView, base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter));
				}
				object picked = items.FirstOrDefault(i => Equals(GetMemberValue(i, lookUp.DisplayMember)?.ToString(), formattedValue));
				return lookUp.DoParseEditValue(this.DataGridView, GetMemberValue(picked, lookUp.ValueMember));
			}

			/// <summary>The text shown for a value: the DisplayMember of the item with that value (Mono's cell shows nothing for a value that isn't a string).</summary>
			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, 
														TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				var lookUp = this.LookUp;
				object item = GetItemOf(lookUp, value);
				return (item == null ? value : GetMemberValue(item, lookUp.DisplayMember))?.ToString() ?? string.Empty;
			}

			/// <summary>The editing list shows each item's DisplayMember read from the item itself, as the lookup edit does, a null item as an empty
			/// line, with the item of the cell's value selected. The cell fills it with the lookup's items itself (its column has no list to bind it
			/// to): Mono's combo box takes no null item (a lookup's "none"), and a bound list filled anew while edited (a lookup refreshed when a
			/// pick changed the element) loses its selection.</summary>
			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				var comboBox = (ComboBox)this.DataGridView.EditingControl;
				comboBox.DisplayMember = null;
				comboBox.FormattingEnabled = true;
				comboBox.Format -= FormatEditingItem;
				comboBox.Format += FormatEditingItem;
				comboBox.Items.AddRange(GetItems(this.LookUp)?.Select(i => i ?? DBNull.Value).ToArray() ?? new object[0]);
				comboBox.SelectedItem = GetItemOf(this.LookUp, this.GetValue(rowIndex));
			}

			/// <summary>The text of an item in the editing list of a lookup cell (the editing list is shared with the grid's other combo box cells).</summary>
			private static void FormatEditingItem(object sender, ListControlConvertEventArgs e)
			{
				if(((DataGridViewComboBoxEditingControl)sender).EditingControlDataGridView?.CurrentCell is LookUpCell cell)
				{
					e.Value = cell.LookUp.GetDisplayText(e.ListItem);
				}
			}

			/// <summary>The lookup editor the cell got for its edit (its tag), else the one of the cell's column.</summary>
			private RepositoryItemLookUpEditBase LookUp
			{
				get { return (this.Tag as RepositoryItemLookUpEditBase) ?? (RepositoryItemLookUpEditBase)((DevExpress.XtraGrid.Columns.GridColumn)this.OwningColumn.Tag).ColumnEdit; }
			}

			/// <summary>The item of the lookup editor specified whose ValueMember is the value specified, or null if there's none.</summary>
			private static object GetItemOf(RepositoryItemLookUpEditBase lookUp, object value)
			{
				return GetItems(lookUp)?.FirstOrDefault(i => Equals(GetMemberValue(i, lookUp.ValueMember), value));
			}

			/// <summary>The items of the lookup editor specified, or null if its data source is no list.</summary>
			private static IEnumerable<object> GetItems(RepositoryItemLookUpEditBase lookUp)
			{
				return (ListBindingHelper.GetList(lookUp.DataSource) as IEnumerable)?.Cast<object>();
			}
		}

		internal override void ApplyToGridColumn(DataGridViewColumn column)
		{
			if(column is DataGridViewComboBoxColumn comboColumn)
			{
				comboColumn.MaxDropDownItems = Math.Max(1, _dropDownRows);
				// the cells read the list and members from the lookup itself: they show their values anew.
				comboColumn.DataGridView?.InvalidateColumn(comboColumn.Index);
			}
		}
	}

	public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
	{
		public RepositoryItemLookUpEdit()
		{
			this.Columns = new LookUpColumnInfoCollection();
			this.ShowHeader = true;
		}

		public LookUpColumnInfoCollection Columns { get; private set; }
		public bool ShowHeader { get; set; }
	}

	public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEditBase
	{
		private DevExpress.XtraGrid.Views.Grid.GridView _view;

		public event EventHandler Popup;

		/// <summary>The grid view shown in the drop-down.</summary>
		public DevExpress.XtraGrid.Views.Grid.GridView View
		{
			get
			{
				if(_view == null)
				{
					_view = new DevExpress.XtraGrid.Views.Grid.GridView();
				}
				return _view;
			}
			set { _view = value; }
		}

		public DevExpress.XtraGrid.Views.Grid.GridView PopupView
		{
			get { return this.View; }
			set { _view = value; }
		}

		internal void RaisePopup(object sender)
		{
			this.Popup?.Invoke(sender, EventArgs.Empty);
		}
	}

	/// <summary>The check box images of a check editor: the images of Images at ImageIndexChecked / ImageIndexUnchecked.</summary>
	public class CheckEditImageOptions
	{
		public object Images { get; set; }
		public int ImageIndexChecked { get; set; } = -1;
		public int ImageIndexUnchecked { get; set; } = -1;
	}

	public class RepositoryItemCheckEdit : RepositoryItem
	{
		private string _caption = string.Empty;
		private HorzAlignment _glyphAlignment;

		public event EventHandler CheckedChanged;

		public RepositoryItemCheckEdit()
		{
			this.ImageOptions = new CheckEditImageOptions();
		}

		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; OnPropertiesChanged(); } }
		public HorzAlignment GlyphAlignment { get { return _glyphAlignment; } set { _glyphAlignment = value; OnPropertiesChanged(); } }
		public VertAlignment GlyphVAlignment { get; set; }
		public VertAlignment GlyphVerticalAlignment { get { return this.GlyphVAlignment; } set { this.GlyphVAlignment = value; } }
		public CheckStyles CheckStyle { get; set; }
		public bool AutoWidth { get; set; }
		public CheckEditImageOptions ImageOptions { get; private set; }

		internal void RaiseCheckedChanged(object sender)
		{
			this.CheckedChanged?.Invoke(sender, EventArgs.Empty);
		}

		internal override DataGridViewColumn CreateGridColumn()
		{
			return new DataGridViewCheckBoxColumn();
		}
	}

	public class RepositoryItemHyperLinkEdit : RepositoryItemTextEdit
	{
		public event OpenLinkEventHandler OpenLink;

		public bool SingleClick { get; set; }
		public bool AllowFocused { get; set; }

		internal void RaiseOpenLink(object sender, object editValue)
		{
			this.OpenLink?.Invoke(sender, new OpenLinkEventArgs(editValue));
		}

		internal override DataGridViewColumn CreateGridColumn()
		{
			// set on the cell template: Mono's column setter needs the column to be in a grid already.
			var column = new DataGridViewLinkColumn();
			((DataGridViewLinkCell)column.CellTemplate).TrackVisitedState = false;
			return column;
		}
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public ProgressViewStyle ProgressViewStyle { get; set; }
		public int Step { get; set; }
		public int Minimum { get; set; }
		public int Maximum { get; set; } = 100;
	}

	/// <summary>The buttons of a search box: clear the text, search, show the recently used texts.</summary>
	public class ClearButton : EditorButton
	{
		public ClearButton() : base(ButtonPredefines.Clear) { }
	}

	public class SearchButton : EditorButton
	{
		public SearchButton() : base(ButtonPredefines.Search) { }
	}

	public class MRUButton : EditorButton
	{
		public MRUButton() : base(ButtonPredefines.DropDown) { }
	}

	/// <summary>The repository items of a grid, tree or bar manager.</summary>
	public class RepositoryItemCollection : List<RepositoryItem>
	{
		/// <summary>Creates, adds and returns a repository item for the editor name specified (e.g. "TextEdit", "CheckEdit").</summary>
		public RepositoryItem Add(string editorName)
		{
			RepositoryItem toAdd;
			switch(editorName)
			{
				case "CheckEdit":
					toAdd = new RepositoryItemCheckEdit();
					break;
				case "MemoEdit":
					toAdd = new RepositoryItemMemoEdit();
					break;
				case "ComboBoxEdit":
					toAdd = new RepositoryItemComboBox();
					break;
				case "LookUpEdit":
					toAdd = new RepositoryItemLookUpEdit();
					break;
				case "ButtonEdit":
					toAdd = new RepositoryItemButtonEdit();
					break;
				case "HyperLinkEdit":
					toAdd = new RepositoryItemHyperLinkEdit();
					break;
				default:
					toAdd = new RepositoryItemTextEdit();
					break;
			}
			base.Add(toAdd);
			return toAdd;
		}
	}
}
