// Stand-in for the DevExpress value editors the designer uses (TextEdit, MemoEdit, CheckEdit, ComboBoxEdit,
// ImageComboBoxEdit, LookUpEdit, GridLookUpEdit, SearchControl, ListBoxControl, CheckedListBoxControl), built on
// Windows Forms: TextBox, CheckBox, ComboBox, ListBox and CheckedListBox. Each editor applies its Properties
// (a repository item) to its WinForms control and raises EditValueChanging / EditValueChanged around value changes.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	/// <summary>Makes an editor's binding to a member of the current item's member ("MappedTarget.FieldName") follow the current item of its
	/// binding source and the item's changes, as the framework's related binding source does. Mono's (made by GetRelatedCurrencyManager) doesn't
	/// listen to its parent: it keeps the member's value of the item current when it was made, and once it's empty the editor keeps its value.</summary>
	internal static class RelatedBinding
	{
		/// <summary>Follows the editor's bindings as they are added (on CollectionChanging: Mono raises CollectionChanged twice per binding).</summary>
		internal static void Follow(Control editor)
		{
			editor.DataBindings.CollectionChanging += (s, e) =>
				{
					var binding = e.Element as Binding;
					var parent = binding?.DataSource as BindingSource;
					if((e.Action != CollectionChangeAction.Add) || (parent == null) || (binding.BindingMemberInfo.BindingPath.Length == 0))
					{
						return;
					}
					// the current item's property changes are followed too: the framework's binding source raises ItemChanged for them.
					INotifyPropertyChanged currentItem = null;
					PropertyChangedEventHandler currentItemChanged = (sender, args) => Refresh(binding, parent);
					parent.CurrentItemChanged += (sender, args) =>
						{
							if(currentItem != null)
							{
								currentItem.PropertyChanged -= currentItemChanged;
							}
							currentItem = Refresh(binding, parent) as INotifyPropertyChanged;
							if(currentItem != null)
							{
								currentItem.PropertyChanged += currentItemChanged;
							}
						};
					parent.CurrencyManager.ListChanged += (sender, args) => Refresh(binding, parent);
				};
		}

		/// <summary>Points the related binding source at the member's value of the current item and shows it; without one the editor shows no
		/// value. Returns the current item.</summary>
		private static object Refresh(Binding binding, BindingSource parent)
		{
			string member = binding.BindingMemberInfo.BindingPath;
			object current = (parent.Position >= 0) && (parent.Position < parent.Count) ? parent[parent.Position] : null;
			object value = (current == null) ? null : TypeDescriptor.GetProperties(current)[member]?.GetValue(current);
			((BindingSource)parent.GetRelatedCurrencyManager(member).List).DataSource = value;
			if(value == null)
			{
				TypeDescriptor.GetProperties(binding.Control)[binding.PropertyName].SetValue(binding.Control, null);
			}
			else
			{
				binding.ReadValue();
			}
			return current;
		}
	}

	/// <summary>A one-line text editor.</summary>
	public class TextEdit : TextBox
	{
		private RepositoryItemTextEdit _properties;
		private string _lastText = string.Empty;
		private bool _revertingText;
		private ErrorProvider _errorProvider;
		private string _errorText;
		private ToolTip _toolTip;
		private string _toolTipText;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		public TextEdit()
		{
			_properties = this.CreateProperties();
			_properties.PropertiesChanged += (s, e) => this.ApplyProperties();
			RelatedBinding.Follow(this);
		}

		internal virtual RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemTextEdit();
		}

		protected virtual void ApplyProperties()
		{
			this.ReadOnly = _properties.ReadOnly;
			if(_properties.MaxLength > 0)
			{
				this.MaxLength = _properties.MaxLength;
			}
		}

		public RepositoryItemTextEdit Properties { get { return _properties; } }

		/// <summary>The text box that takes the input: this editor itself.</summary>
		public TextBox MaskBox { get { return this; } }

		/// <summary>The edited value: the text, which data binding converts to and from the bound type.</summary>
		[Bindable(true)]
		public object EditValue
		{
			get { return string.IsNullOrEmpty(this.Text) ? null : this.Text; }
			set { this.Text = value == null ? string.Empty : Convert.ToString(value); }
		}

		/// <summary>The error shown next to the editor; null or empty removes it.</summary>
		public string ErrorText
		{
			get { return _errorText; }
			set
			{
				_errorText = value;
				if(_errorProvider == null)
				{
					if(string.IsNullOrEmpty(value))
					{
						return;
					}
					_errorProvider = new ErrorProvider() { BlinkStyle = ErrorBlinkStyle.NeverBlink };
				}
				_errorProvider.SetError(this, value ?? string.Empty);
			}
		}

		public string ToolTip
		{
			get { return _toolTipText; }
			set
			{
				_toolTipText = value;
				if(_toolTip == null)
				{
					_toolTip = new ToolTip();
				}
				_toolTip.SetToolTip(this, value);
			}
		}

		protected virtual void OnEditValueChanging(ChangingEventArgs e)
		{
			this.EditValueChanging?.Invoke(this, e);
			if(!e.Cancel)
			{
				_properties.RaiseEditValueChanging(this, e);
			}
		}

		protected virtual void OnEditValueChanged()
		{
			this.EditValueChanged?.Invoke(this, EventArgs.Empty);
			_properties.RaiseEditValueChanged(this);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if((_properties.Mask.MaskType == MaskType.Numeric) && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && (e.KeyChar != '-') &&
			   (e.KeyChar.ToString() != System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
			{
				e.Handled = true;
				return;
			}
			base.OnKeyPress(e);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			if(_revertingText)
			{
				return;
			}
			string newText = this.Text;
			var changing = new ChangingEventArgs(string.IsNullOrEmpty(_lastText) ? null : _lastText, string.IsNullOrEmpty(newText) ? null : newText);
			this.OnEditValueChanging(changing);
			if(changing.Cancel)
			{
				_revertingText = true;
				this.Text = _lastText;
				_revertingText = false;
				return;
			}
			_lastText = newText;
			base.OnTextChanged(e);
			this.OnEditValueChanged();
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			_properties.RaiseEnter(this);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_errorProvider?.Dispose();
				_toolTip?.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A multi-line text editor.</summary>
	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			this.Multiline = true;
			this.AcceptsReturn = true;
			this.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		}

		internal override RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemMemoEdit();
		}

		public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

		protected override void ApplyProperties()
		{
			base.ApplyProperties();
			this.ScrollBars = this.Properties.ScrollBars;
		}
	}

	/// <summary>Converts a bool to a CheckState and back; the other conversions are those of the enum.</summary>
	internal class CheckStateConverter : EnumConverter
	{
		public CheckStateConverter() : base(typeof(CheckState)) { }

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return (sourceType == typeof(bool)) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return (destinationType == typeof(bool)) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			return value is bool ? ((bool)value ? CheckState.Checked : CheckState.Unchecked) : base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			return (destinationType == typeof(bool)) && (value is CheckState) ? (CheckState)value != CheckState.Unchecked : base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>A check box editor; its caption is Properties.Caption.</summary>
	public class CheckEdit : CheckBox
	{
		private readonly RepositoryItemCheckEdit _properties;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		static CheckEdit()
		{
			// a CheckState bound to a bool member is converted as the framework's binding formatter does (Mono's binding doesn't).
			TypeDescriptor.AddAttributes(typeof(CheckState), new TypeConverterAttribute(typeof(CheckStateConverter)));
		}

		public CheckEdit()
		{
			_properties = new RepositoryItemCheckEdit();
			_properties.PropertiesChanged += (s, e) => this.ApplyProperties();
			this.AutoCheck = false;
			RelatedBinding.Follow(this);
		}

		private void ApplyProperties()
		{
			this.Text = _properties.Caption;
			this.CheckAlign = _properties.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
			this.TextAlign = ContentAlignment.MiddleLeft;
			this.AutoSize = _properties.AutoWidth;
		}

		public RepositoryItemCheckEdit Properties { get { return _properties; } }

		[Bindable(true)]
		public object EditValue
		{
			get { return this.Checked; }
			set { this.Checked = (value is bool) && (bool)value; }
		}

		protected virtual void OnEditValueChanging(ChangingEventArgs e)
		{
			this.EditValueChanging?.Invoke(this, e);
			if(!e.Cancel)
			{
				_properties.RaiseEditValueChanging(this, e);
			}
		}

		/// <summary>Toggles the check state, unless read-only or a EditValueChanging handler cancels.</summary>
		protected override void OnClick(EventArgs e)
		{
			if(!_properties.ReadOnly)
			{
				var changing = new ChangingEventArgs(this.Checked, !this.Checked);
				this.OnEditValueChanging(changing);
				if(!changing.Cancel)
				{
					this.Checked = !this.Checked;
				}
			}
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			_properties.RaiseCheckedChanged(this);
			this.EditValueChanged?.Invoke(this, EventArgs.Empty);
			_properties.RaiseEditValueChanged(this);
		}
	}

	/// <summary>A combo box editor with the items of Properties.Items.</summary>
	public class ComboBoxEdit : ComboBox
	{
		private readonly RepositoryItemComboBox _properties;
		private object _lastValue;
		private bool _reverting;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		public ComboBoxEdit()
		{
			_properties = this.CreateProperties();
			_properties.PropertiesChanged += (s, e) => this.ApplyProperties();
		}

		internal virtual RepositoryItemComboBox CreateProperties()
		{
			return new RepositoryItemComboBox();
		}

		/// <summary>Copies the settings and items of Properties to the combo box, keeping the selected value.</summary>
		protected virtual void ApplyProperties()
		{
			object current = this.EditValue;
			this.DropDownStyle = _properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
			this.Sorted = _properties.Sorted;
			this.MaxDropDownItems = Math.Max(1, _properties.DropDownRows);
			bool itemsDiffer = (this.Items.Count != _properties.Items.Count) || _properties.Items.Cast<object>().Where((item, i) => !Equals(item, this.Items[i])).Any();
			if(itemsDiffer)
			{
				_reverting = true;
				this.BeginUpdate();
				this.Items.Clear();
				foreach(object item in _properties.Items)
				{
					this.Items.Add(item);
				}
				this.EndUpdate();
				_reverting = false;
				this.SetValue(current);
			}
		}

		public RepositoryItemComboBox Properties { get { return _properties; } }

		[Bindable(true)]
		public virtual object EditValue
		{
			get { return this.SelectedIndex >= 0 ? this.SelectedItem : (this.DropDownStyle == ComboBoxStyle.DropDown && !string.IsNullOrEmpty(this.Text) ? this.Text : null); }
			set { this.SetValue(value); }
		}

		internal virtual void SetValue(object value)
		{
			int index = value == null ? -1 : this.Items.IndexOf(value);
			if(index >= 0 || value == null || this.DropDownStyle == ComboBoxStyle.DropDownList)
			{
				this.SelectedIndex = index;
			}
			else
			{
				this.Text = Convert.ToString(value);
			}
		}

		protected virtual void OnEditValueChanging(ChangingEventArgs e)
		{
			this.EditValueChanging?.Invoke(this, e);
			if(!e.Cancel)
			{
				_properties.RaiseEditValueChanging(this, e);
			}
		}

		/// <summary>Raises EditValueChanging (going back to the previous value when cancelled) and EditValueChanged.</summary>
		private void HandleValueChange()
		{
			if(_reverting)
			{
				return;
			}
			object newValue = this.EditValue;
			if(Equals(newValue, _lastValue))
			{
				return;
			}
			var changing = new ChangingEventArgs(_lastValue, newValue);
			this.OnEditValueChanging(changing);
			if(changing.Cancel)
			{
				_reverting = true;
				this.SetValue(_lastValue);
				_reverting = false;
				return;
			}
			_lastValue = newValue;
			this.EditValueChanged?.Invoke(this, EventArgs.Empty);
			_properties.RaiseEditValueChanged(this);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if(!_reverting)
			{
				base.OnSelectedIndexChanged(e);
			}
			this.HandleValueChange();
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			if(this.DropDownStyle == ComboBoxStyle.DropDown)
			{
				this.HandleValueChange();
			}
		}
	}

	/// <summary>A combo box whose items (ImageComboBoxItem) have a value, a description and an image of Properties.SmallImages.
	/// EditValue is the value of the selected item.</summary>
	public class ImageComboBoxEdit : ComboBoxEdit
	{
		public ImageComboBoxEdit()
		{
			this.DrawMode = DrawMode.OwnerDrawFixed;
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		internal override RepositoryItemComboBox CreateProperties()
		{
			return new RepositoryItemImageComboBox();
		}

		public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }

		protected override void ApplyProperties()
		{
			base.ApplyProperties();
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public override object EditValue
		{
			get { return (this.SelectedItem as ImageComboBoxItem)?.Value; }
			set { this.SetValue(value); }
		}

		internal override void SetValue(object value)
		{
			ImageComboBoxItem item = value == null ? null : this.Properties.Items.GetItem(value);
			this.SelectedIndex = item == null ? -1 : this.Items.IndexOf(item);
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if(e.Index >= 0)
			{
				var item = this.Items[e.Index] as ImageComboBoxItem;
				int textLeft = e.Bounds.Left + 2;
				Image image = item == null ? null : this.Properties.GetImage(item.Value);
				if(image != null)
				{
					e.Graphics.DrawImage(image, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - image.Height) / 2, image.Width, image.Height);
					textLeft += image.Width + 3;
				}
				TextRenderer.DrawText(e.Graphics, Convert.ToString(this.Items[e.Index]), e.Font, new Rectangle(textLeft, e.Bounds.Top, e.Bounds.Right - textLeft, e.Bounds.Height),
									  e.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}

	/// <summary>A drop-down list bound to Properties.DataSource, showing DisplayMember; EditValue is the ValueMember value
	/// (or the item itself without ValueMember). EditValue changes through the user's pick, EditValue and ItemIndex only, not when the
	/// list selects a row of a (re)filled data source. The DisplayMember text is read from each item itself (OnFormat): Mono's list reads
	/// every item through the property of the first item's class, which fails for items of other classes.</summary>
	public class LookUpEditBase : ComboBox
	{
		private readonly RepositoryItemLookUpEditBase _properties;
		private object _lastValue;

		public event EventHandler EditValueChanged;
		public event ChangingEventHandler EditValueChanging;

		internal LookUpEditBase(RepositoryItemLookUpEditBase properties)
		{
			_properties = properties;
			_properties.PropertiesChanged += (s, e) => this.ApplyProperties();
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.FormattingEnabled = true;
		}

		internal RepositoryItemLookUpEditBase BaseProperties { get { return _properties; } }

		private void ApplyProperties()
		{
			this.MaxDropDownItems = Math.Max(1, _properties.DropDownRows);
			if(!ReferenceEquals(this.DataSource, _properties.DataSource) || (this.ValueMember != _properties.ValueMember))
			{
				this.DataSource = null;
				if(_properties.DataSource != null)
				{
					this.ValueMember = _properties.ValueMember;
					this.DataSource = _properties.DataSource;
				}
			}
			this.SetValue(_lastValue);
		}

		[Bindable(true)]
		public object EditValue
		{
			get { return _lastValue; }
			set
			{
				this.SetValue(value);
				this.HandleValueChange(value);
			}
		}

		/// <summary>The index of the selected row of the data source, -1 if none.</summary>
		public int ItemIndex
		{
			get { return this.SelectedIndex; }
			set
			{
				this.SelectedIndex = value;
				this.HandleValueChange(this.GetSelectedValue());
			}
		}

		private void SetValue(object value)
		{
			try
			{
				if(value == null)
				{
					this.SelectedIndex = -1;
				}
				else if(!string.IsNullOrEmpty(this.ValueMember) && (this.DataSource != null))
				{
					this.SelectedValue = value;
				}
				else
				{
					this.SelectedIndex = this.Items.IndexOf(value);
				}
			}
			catch(Exception)
			{
				this.SelectedIndex = -1;
			}
		}

		private object GetSelectedValue()
		{
			if(this.SelectedIndex < 0)
			{
				return null;
			}
			return (!string.IsNullOrEmpty(this.ValueMember) && (this.DataSource != null)) ? this.SelectedValue : this.SelectedItem;
		}

		protected virtual void OnEditValueChanging(ChangingEventArgs e)
		{
			this.EditValueChanging?.Invoke(this, e);
			if(!e.Cancel)
			{
				_properties.RaiseEditValueChanging(this, e);
			}
		}

		private void HandleValueChange(object newValue)
		{
			if(Equals(newValue, _lastValue))
			{
				return;
			}
			var changing = new ChangingEventArgs(_lastValue, newValue);
			this.OnEditValueChanging(changing);
			if(changing.Cancel)
			{
				this.SetValue(_lastValue);
				return;
			}
			_lastValue = newValue;
			this.EditValueChanged?.Invoke(this, EventArgs.Empty);
			_properties.RaiseEditValueChanged(this);
		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			this.HandleValueChange(_properties.DoParseEditValue(this, this.GetSelectedValue()));
		}

		/// <summary>The text shown for an item: its DisplayMember, read from the item itself.</summary>
		protected override void OnFormat(ListControlConvertEventArgs e)
		{
			e.Value = _properties.GetDisplayText(e.ListItem);
			base.OnFormat(e);
		}

		/// <summary>A bound list selects the current row of its data source once it gets a binding context; the edit value is shown again.</summary>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			this.SetValue(_lastValue);
		}
	}

	public class LookUpEdit : LookUpEditBase
	{
		public LookUpEdit() : base(new RepositoryItemLookUpEdit()) { }
		public RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)this.BaseProperties; } }
	}

	/// <summary>A lookup editor whose drop-down list is a grid view; raises Properties.Popup when dropped down.</summary>
	public class GridLookUpEdit : LookUpEditBase
	{
		public GridLookUpEdit() : base(new RepositoryItemGridLookUpEdit()) { }
		public RepositoryItemGridLookUpEdit Properties { get { return (RepositoryItemGridLookUpEdit)this.BaseProperties; } }

		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			this.Properties.RaisePopup(this);
		}
	}

	public class RepositoryItemSearchControl : RepositoryItemButtonEdit
	{
		public int FindDelay { get; set; } = 1000;
		public bool ShowMRUButton { get; set; }
		public object Client { get; set; }
	}

	/// <summary>A search box: after typing (FindDelay ms) it runs ActionSearch, which applies the text as find filter to its
	/// Client (a tree list); ActionClear empties the text and the filter.</summary>
	public class SearchControl : TextEdit
	{
		private readonly Timer _findTimer;

		public SearchControl()
		{
			_findTimer = new Timer();
			_findTimer.Tick += (s, e) => { _findTimer.Stop(); this.ActionSearch(); };
		}

		internal override RepositoryItemTextEdit CreateProperties()
		{
			return new RepositoryItemSearchControl();
		}

		public new RepositoryItemSearchControl Properties { get { return (RepositoryItemSearchControl)base.Properties; } }
		public object Client { get { return this.Properties.Client; } set { this.Properties.Client = value; } }
		public object MenuManager { get; set; }

		protected virtual void ActionSearch()
		{
			(this.Client as DevExpress.XtraTreeList.TreeList)?.ApplyFindFilter(this.Text);
		}

		protected virtual void ActionClear()
		{
			_findTimer.Stop();
			if(this.Text.Length > 0)
			{
				this.Text = string.Empty;
			}
			(this.Client as DevExpress.XtraTreeList.TreeList)?.ApplyFindFilter(string.Empty);
		}

		protected override void OnEditValueChanged()
		{
			base.OnEditValueChanged();
			_findTimer.Stop();
			if(this.Text.Length > 0)
			{
				_findTimer.Interval = Math.Max(1, this.Properties.FindDelay);
				_findTimer.Start();
			}
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(e.KeyCode == Keys.Enter)
			{
				_findTimer.Stop();
				this.ActionSearch();
				e.Handled = true;
			}
			else if(e.KeyCode == Keys.Escape)
			{
				this.ActionClear();
				e.Handled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_findTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>Base of the list box controls.</summary>
	public class BaseListBoxControl : ListBox
	{
		/// <summary>Scrolls the list so the item at the index specified is visible.</summary>
		public void MakeItemVisible(int index)
		{
			if((index >= 0) && (index < this.Items.Count))
			{
				this.TopIndex = Math.Max(0, Math.Min(index, this.TopIndex));
				int visibleItems = Math.Max(1, this.ClientSize.Height / Math.Max(1, this.ItemHeight));
				if(index >= this.TopIndex + visibleItems)
				{
					this.TopIndex = index - visibleItems + 1;
				}
			}
		}

		public void UnSelectAll()
		{
			this.ClearSelected();
		}
	}

	public class ListBoxControl : BaseListBoxControl, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>A list of items with check boxes. The WinForms CheckedListBox selects one item at a time, so a multiple
	/// SelectionMode is kept as a value only, and SelectAll selects nothing more.</summary>
	public class CheckedListBoxControl : CheckedListBox, ISupportInitialize
	{
		private SelectionMode _selectionMode = SelectionMode.One;

		public void BeginInit() { }
		public void EndInit() { }

		public new SelectionMode SelectionMode
		{
			get { return _selectionMode; }
			set
			{
				_selectionMode = value;
				base.SelectionMode = (value == SelectionMode.None) ? SelectionMode.None : SelectionMode.One;
			}
		}

		/// <summary>Keeps the selection: the WinForms list selects one item at a time.</summary>
		public void SelectAll() { }

		/// <summary>Checks all items.</summary>
		public void CheckAll()
		{
			for(int i = 0; i < this.Items.Count; i++)
			{
				this.SetItemChecked(i, true);
			}
		}
	}
}
