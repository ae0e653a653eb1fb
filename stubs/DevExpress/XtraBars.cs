// Stand-in for the DevExpress bar (menu and toolbar) controls the designer uses (BarManager, Bar, the bar items,
// PopupMenu, BarDockControl, LinkPersistInfo), built on Windows Forms: the main menu bar becomes a MenuStrip, the status
// bar a StatusStrip and other bars ToolStrips, joined into the BarDockControls (ToolStripPanels) of the manager's form;
// sub items become drop-down menus and popup menus ContextMenuStrips. Item captions, images, enabled/checked states and
// visibility are kept in step on every ToolStripItem that shows an item; clicks raise ItemClick, and the manager handles
// the items' shortcut keys while its form has the focus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
	public enum BarItemVisibility { Always, Never }
	public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
	[Flags]
	public enum BarCanDockStyle { None = 0, Left = 2, Top = 4, Right = 8, Bottom = 16, All = 30 }
	public enum BarMenuMerge { Add, Replace, MergeItems, Remove, MatchOrder }
	public enum BarLinkUserDefines { None = 0, Caption = 1, PaintStyle = 2, Width = 4 }
	public enum BarItemPaintStyle { Standard, Caption, CaptionGlyph }
	public enum BarItemLinkAlignment { Default, Left, Right }
	public enum BarStaticItemSize { None, Content, Spring }
	public enum BarMdiMenuMergeStyle { Default, Always, Never }

	#region event arguments
	public class ItemClickEventArgs : EventArgs
	{
		public ItemClickEventArgs(BarItem item, BarItemLink link)
		{
			this.Item = item;
			this.Link = link;
		}

		public BarItem Item { get; private set; }
		public BarItemLink Link { get; private set; }
	}

	public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

	public class ShortcutItemClickEventArgs : CancelEventArgs
	{
		public ShortcutItemClickEventArgs(BarItem item, BarShortcut shortcut)
		{
			this.Item = item;
			this.Shortcut = shortcut;
		}

		public BarItem Item { get; private set; }
		public BarShortcut Shortcut { get; private set; }
	}

	public delegate void ShortcutItemClickEventHandler(object sender, ShortcutItemClickEventArgs e);

	public class BarManagerMergeEventArgs : EventArgs
	{
		public BarManagerMergeEventArgs(BarManager childManager)
		{
			this.ChildManager = childManager;
		}

		public BarManager ChildManager { get; private set; }
	}

	public delegate void BarManagerMergeEventHandler(object sender, BarManagerMergeEventArgs e);
	#endregion

	/// <summary>A key combination that runs a bar item.</summary>
	public class BarShortcut
	{
		public BarShortcut(Keys key)
		{
			this.Key = key;
		}

		public Keys Key { get; private set; }

		public override string ToString()
		{
			return this.Key == Keys.None ? string.Empty : new KeysConverter().ConvertToString(this.Key);
		}
	}

	public class BarManagerCategory
	{
		public BarManagerCategory(string name, Guid guid)
		{
			this.Name = name;
			this.Guid = guid;
		}

		public string Name { get; private set; }
		public Guid Guid { get; private set; }
	}

	/// <summary>The shared look controller of bar managers; the stand-in has one plain look.</summary>
	public class BarAndDockingController : Component
	{
		private static readonly BarAndDockingController _default = new BarAndDockingController();

		public static BarAndDockingController Default { get { return _default; } }
	}

	#region links
	/// <summary>Designer data for a link: which item, whether a group starts before it, and a caption of its own.</summary>
	public class LinkPersistInfo
	{
		public LinkPersistInfo(BarItem item) : this(item, false) { }

		public LinkPersistInfo(BarItem item, bool beginGroup)
		{
			this.Item = item;
			this.BeginGroup = beginGroup;
			this.Visible = true;
		}

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string userCaption) : this(item, false)
		{
			this.UserDefine = userDefines;
			this.UserCaption = userCaption;
		}

		public LinkPersistInfo(BarLinkUserDefines userDefines, BarItem item, string userCaption, bool beginGroup, bool visible, bool mostRecentlyUsed, int userWidth)
			: this(userDefines, item, userCaption)
		{
			this.BeginGroup = beginGroup;
			this.Visible = visible;
			this.UserWidth = userWidth;
		}

		public BarItem Item { get; private set; }
		public bool BeginGroup { get; private set; }
		public bool Visible { get; private set; }
		internal BarLinkUserDefines UserDefine { get; private set; }
		internal string UserCaption { get; private set; }
		internal int UserWidth { get; private set; }
	}

	/// <summary>The links of a bar, sub item or popup menu, given as designer data; they are added to the owner's ItemLinks.</summary>
	public class LinksInfo : List<LinkPersistInfo>
	{
		private readonly BarItemLinkCollection _links;

		internal LinksInfo(BarItemLinkCollection links)
		{
			_links = links;
		}

		public new void AddRange(IEnumerable<LinkPersistInfo> infos)
		{
			foreach(LinkPersistInfo info in infos)
			{
				base.Add(info);
				_links.Add(BarItemLink.Create(info));
			}
		}
	}

	/// <summary>An occurrence of a bar item in a bar or menu.</summary>
	public class BarItemLink
	{
		private bool _beginGroup;

		internal BarItemLink(BarItem item)
		{
			this.Item = item;
			this.Visible = true;
		}

		internal static BarItemLink Create(BarItem item)
		{
			return item is BarCheckItem ? new BarCheckItemLink((BarCheckItem)item) : new BarItemLink(item);
		}

		internal static BarItemLink Create(LinkPersistInfo info)
		{
			BarItemLink toReturn = Create(info.Item);
			toReturn._beginGroup = info.BeginGroup;
			toReturn.Visible = info.Visible;
			if((info.UserDefine & BarLinkUserDefines.Caption) != 0 || (info.UserDefine & BarLinkUserDefines.PaintStyle) != 0)
			{
				toReturn.UserCaption = string.IsNullOrEmpty(info.UserCaption) ? null : info.UserCaption;
			}
			toReturn.UserWidth = info.UserWidth;
			return toReturn;
		}

		public BarItem Item { get; private set; }
		public bool Visible { get; set; }
		internal string UserCaption { get; set; }
		internal int UserWidth { get; set; }
		internal BarItemLinkCollection Owner { get; set; }

		public bool BeginGroup
		{
			get { return _beginGroup; }
			set
			{
				_beginGroup = value;
				this.Owner?.OnChanged();
			}
		}

		internal string Caption { get { return this.UserCaption ?? this.Item.Caption; } }
	}

	public class BarCheckItemLink : BarItemLink
	{
		internal BarCheckItemLink(BarCheckItem item) : base(item) { }

		public new BarCheckItem Item { get { return (BarCheckItem)base.Item; } }
	}

	public class BarItemLinkCollection : IEnumerable<BarItemLink>
	{
		private readonly List<BarItemLink> _links;

		internal event EventHandler Changed;

		internal BarItemLinkCollection()
		{
			_links = new List<BarItemLink>();
		}

		public int Count { get { return _links.Count; } }
		public BarItemLink this[int index] { get { return _links[index]; } }

		/// <summary>Adds a link to the item specified; returns the link.</summary>
		public BarItemLink Add(BarItem item)
		{
			BarItemLink toReturn = BarItemLink.Create(item);
			this.Add(toReturn);
			return toReturn;
		}

		internal void Add(BarItemLink link)
		{
			link.Owner = this;
			_links.Add(link);
			OnChanged();
		}

		internal bool Remove(BarItemLink link)
		{
			bool toReturn = _links.Remove(link);
			if(toReturn)
			{
				link.Owner = null;
				OnChanged();
			}
			return toReturn;
		}

		public void Clear()
		{
			_links.Clear();
			OnChanged();
		}

		internal void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}

		public IEnumerator<BarItemLink> GetEnumerator() { return _links.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>Fills ToolStrip item collections from links.</summary>
	internal static class LinkBuilder
	{
		/// <summary>Replaces the items with ToolStripItems for the links: separators before links that begin a group.</summary>
		internal static void Fill(ToolStripItemCollection target, IEnumerable<BarItemLink> links, bool inMenu)
		{
			foreach(ToolStripItem old in target.Cast<ToolStripItem>().ToList())
			{
				(old.Tag as BarItemLink)?.Item.ForgetToolStripItem(old);
				target.Remove(old);
				old.Dispose();
			}
			foreach(BarItemLink link in links.Where(l => l.Visible))
			{
				if(link.BeginGroup && (target.Count > 0))
				{
					target.Add(new ToolStripSeparator());
				}
				target.Add(link.Item.CreateToolStripItem(link, inMenu));
			}
		}
	}
	#endregion

	#region items
	public class BarItemImageOptions : DevExpress.XtraEditors.ImageOptions
	{
	}

	/// <summary>Base of the bar items: a command with a caption, image and shortcut, shown by one ToolStripItem per link.</summary>
	public class BarItem : Component
	{
		private string _caption = string.Empty;
		private bool _enabled = true;
		private BarItemVisibility _visibility;
		private BarShortcut _itemShortcut;
		private string _hint;
		protected readonly List<ToolStripItem> _toolStripItems;

		public event ItemClickEventHandler ItemClick;

		protected BarItem(BarManager manager, string caption) : this()
		{
			this.Caption = caption;
			manager?.Items.Add(this);
		}

		public BarItem()
		{
			_toolStripItems = new List<ToolStripItem>();
			this.ImageOptions = new BarItemImageOptions();
			this.ImageOptions.Changed += (s, e) => this.UpdateToolStripItems();
		}

		public BarManager Manager { get; set; }
		public string Name { get; set; }
		public int Id { get; set; }
		public object Tag { get; set; }
		public Guid CategoryGuid { get; set; }
		public int MergeOrder { get; set; }
		public BarMenuMerge MergeType { get; set; }
		public BarItemPaintStyle PaintStyle { get; set; }
		public BarItemImageOptions ImageOptions { get; private set; }
		public SuperToolTip SuperTip { get; set; }
		public string Caption { get { return _caption; } set { _caption = value ?? string.Empty; this.UpdateToolStripItems(); } }
		public bool Enabled { get { return _enabled; } set { _enabled = value; this.UpdateToolStripItems(); } }
		public BarItemVisibility Visibility { get { return _visibility; } set { _visibility = value; this.UpdateToolStripItems(); } }
		public BarShortcut ItemShortcut { get { return _itemShortcut; } set { _itemShortcut = value; this.UpdateToolStripItems(); } }
		public string Hint { get { return _hint; } set { _hint = value; this.UpdateToolStripItems(); } }

		/// <summary>Runs the item: raises ItemClick on the item and on its manager.</summary>
		internal void PerformClick()
		{
			this.OnClick(null);
		}

		internal virtual void OnClick(BarItemLink link)
		{
			if(!_enabled)
			{
				return;
			}
			var args = new ItemClickEventArgs(this, link);
			this.ItemClick?.Invoke(this, args);
			this.Manager?.RaiseItemClick(args);
		}

		/// <summary>Creates the ToolStripItem that shows this item for the link specified, in a menu or on a toolbar.</summary>
		internal virtual ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			ToolStripItem toReturn;
			if(inMenu)
			{
				toReturn = new ToolStripMenuItem();
			}
			else
			{
				toReturn = new ToolStripButton();
			}
			toReturn.Click += (s, e) => this.OnClick(link);
			return this.Register(toReturn, link);
		}

		protected ToolStripItem Register(ToolStripItem item, BarItemLink link)
		{
			item.Tag = link;
			_toolStripItems.Add(item);
			this.UpdateToolStripItem(item);
			return item;
		}

		internal void ForgetToolStripItem(ToolStripItem item)
		{
			_toolStripItems.Remove(item);
		}

		protected void UpdateToolStripItems()
		{
			foreach(ToolStripItem item in _toolStripItems)
			{
				this.UpdateToolStripItem(item);
			}
		}

		/// <summary>Copies the caption, image, enabled state, visibility, hint and shortcut to the ToolStripItem.</summary>
		protected virtual void UpdateToolStripItem(ToolStripItem item)
		{
			BarItemLink link = item.Tag as BarItemLink;
			item.Text = link == null ? _caption : link.Caption;
			item.Image = this.ImageOptions.GetImage();
			item.Enabled = _enabled;
			item.Available = _visibility == BarItemVisibility.Always;
			item.ToolTipText = this.SuperTip?.ToString() ?? _hint ?? item.Text.Replace("&", string.Empty);
			if(item is ToolStripMenuItem menuItem)
			{
				menuItem.ShortcutKeyDisplayString = _itemShortcut?.ToString();
			}
			else if((item is ToolStripButton) || (item is ToolStripDropDownButton))
			{
				bool onlyImage = (item.Image != null) && (this.PaintStyle != BarItemPaintStyle.CaptionGlyph) && (this.PaintStyle != BarItemPaintStyle.Caption);
				item.DisplayStyle = onlyImage ? ToolStripItemDisplayStyle.Image :
									(item.Image == null || this.PaintStyle == BarItemPaintStyle.Caption ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_toolStripItems.Clear();
			}
			base.Dispose(disposing);
		}
	}

	public class BarButtonItem : BarItem
	{
		public BarButtonItem() { }
		public BarButtonItem(BarManager manager, string caption) : base(manager, caption) { }
	}

	/// <summary>An item with a checked state; items with the same GroupIndex (above 0) check one at a time.</summary>
	public class BarCheckItem : BarItem
	{
		private bool _checked;

		public event ItemClickEventHandler CheckedChanged;

		public int GroupIndex { get; set; }

		public bool Checked
		{
			get { return _checked; }
			set
			{
				if(_checked == value)
				{
					return;
				}
				_checked = value;
				if(value && (this.GroupIndex > 0) && (this.Manager != null))
				{
					foreach(BarCheckItem other in this.Manager.Items.OfType<BarCheckItem>().Where(i => i != this && i.GroupIndex == this.GroupIndex))
					{
						other.Checked = false;
					}
				}
				this.UpdateToolStripItems();
				this.CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
			}
		}

		/// <summary>Whether the item is shown pressed: its checked state.</summary>
		public bool Down
		{
			get { return this.Checked; }
			set { this.Checked = value; }
		}

		[Bindable(true)]
		public bool BindableChecked
		{
			get { return this.Checked; }
			set { this.Checked = value; }
		}

		internal override void OnClick(BarItemLink link)
		{
			if(!this.Enabled)
			{
				return;
			}
			this.Checked = (this.GroupIndex > 0) || !_checked;
			base.OnClick(link);
		}

		protected override void UpdateToolStripItem(ToolStripItem item)
		{
			base.UpdateToolStripItem(item);
			if(item is ToolStripMenuItem menuItem)
			{
				menuItem.Checked = _checked;
			}
			else if(item is ToolStripButton button)
			{
				button.Checked = _checked;
			}
		}
	}

	/// <summary>An item that opens a sub menu of links.</summary>
	public class BarSubItem : BarItem
	{
		public BarSubItem()
		{
			this.ItemLinks = new BarItemLinkCollection();
			this.ItemLinks.Changed += (s, e) => this.RebuildDropDowns();
			this.LinksPersistInfo = new LinksInfo(this.ItemLinks);
		}

		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }

		public BarItemLink AddItem(BarItem item)
		{
			BarItemLink toReturn = BarItemLink.Create(item);
			this.ItemLinks.Add(toReturn);
			return toReturn;
		}

		internal override void OnClick(BarItemLink link)
		{
			// opening a sub menu is no click of a command.
		}

		internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			ToolStripDropDownItem toReturn = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
			toReturn.DropDownOpening += (s, e) => this.OnDropDownOpening(toReturn);
			this.Register(toReturn, link);
			LinkBuilder.Fill(toReturn.DropDownItems, this.GetLinks(), true);
			return toReturn;
		}

		internal virtual IEnumerable<BarItemLink> GetLinks()
		{
			return this.ItemLinks;
		}

		internal virtual void OnDropDownOpening(ToolStripDropDownItem item)
		{
		}

		private void RebuildDropDowns()
		{
			foreach(ToolStripDropDownItem item in _toolStripItems.OfType<ToolStripDropDownItem>().ToList())
			{
				LinkBuilder.Fill(item.DropDownItems, this.GetLinks(), true);
			}
		}
	}

	/// <summary>A sub menu listing the documents open in the document manager of the manager's form; clicking one activates it.</summary>
	public class BarMdiChildrenListItem : BarSubItem
	{
		internal override void OnDropDownOpening(ToolStripDropDownItem item)
		{
			item.DropDownItems.Clear();
			var view = DevExpress.XtraBars.Docking2010.DocumentManager.FindFor(this.Manager?.Form)?.View as DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView;
			if(view == null)
			{
				return;
			}
			foreach(var document in view.Documents.Values)
			{
				var documentToActivate = document;
				var menuItem = new ToolStripMenuItem(document.Caption) { Checked = document == view.ActiveDocument };
				menuItem.Click += (s, e) => view.ActivateDocument(documentToActivate.Control);
				item.DropDownItems.Add(menuItem);
			}
		}

		internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			ToolStripItem toReturn = base.CreateToolStripItem(link, inMenu);
			// a placeholder so the drop-down opens and gets filled.
			((ToolStripDropDownItem)toReturn).DropDownItems.Add(new ToolStripMenuItem());
			return toReturn;
		}
	}

	/// <summary>Skin choosers: the stand-in has only the plain Windows look, so they offer no skins.</summary>
	public class SkinBarSubItem : BarSubItem
	{
		internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			ToolStripItem toReturn = base.CreateToolStripItem(link, inMenu);
			toReturn.Enabled = false;
			return toReturn;
		}
	}

	public class SkinDropDownButtonItem : SkinBarSubItem
	{
	}

	public class SkinPaletteDropDownButtonItem : SkinBarSubItem
	{
	}

	/// <summary>A text in a bar (e.g. the status bar); Spring makes it take the free space.</summary>
	public class BarStaticItem : BarItem
	{
		public BarItemLinkAlignment Alignment { get; set; }
		public BarStaticItemSize AutoSize { get; set; }
		public BorderStyles Border { get; set; }
		public Size Size { get; set; }
		public int Width { get; set; }

		internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			if(inMenu)
			{
				return base.CreateToolStripItem(link, true);
			}
			ToolStripStatusLabel toReturn = new ToolStripStatusLabel()
			{
				Spring = this.AutoSize == BarStaticItemSize.Spring,
				TextAlign = ContentAlignment.MiddleLeft,
				Alignment = this.Alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left
			};
			if((this.AutoSize == BarStaticItemSize.None) && (this.Width > 0))
			{
				toReturn.AutoSize = false;
				toReturn.Width = this.Width;
			}
			toReturn.Click += (s, e) => this.OnClick(link);
			return this.Register(toReturn, link);
		}
	}

	/// <summary>An editor in a bar; a progress bar repository item gives a progress bar showing EditValue.</summary>
	public class BarEditItem : BarItem
	{
		private object _editValue;

		public RepositoryItem Edit { get; set; }

		public object EditValue
		{
			get { return _editValue; }
			set { _editValue = value; this.UpdateToolStripItems(); }
		}

		internal override ToolStripItem CreateToolStripItem(BarItemLink link, bool inMenu)
		{
			if(this.Edit is RepositoryItemProgressBar)
			{
				var progressBar = new ToolStripProgressBar() { Style = ProgressBarStyle.Continuous };
				if(link.UserWidth > 0)
				{
					progressBar.Width = link.UserWidth;
				}
				return this.Register(progressBar, link);
			}
			var textBox = new ToolStripTextBox() { ReadOnly = true };
			return this.Register(textBox, link);
		}

		protected override void UpdateToolStripItem(ToolStripItem item)
		{
			base.UpdateToolStripItem(item);
			if(item is ToolStripProgressBar progressBar)
			{
				int value = 0;
				try
				{
					value = Convert.ToInt32(_editValue ?? 0);
				}
				catch(FormatException)
				{
				}
				progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
			}
			else if(item is ToolStripTextBox textBox)
			{
				textBox.Text = Convert.ToString(_editValue);
			}
		}
	}

	public class BarItems : List<BarItem>
	{
		private readonly BarManager _owner;

		internal BarItems(BarManager owner)
		{
			_owner = owner;
		}

		public new void Add(BarItem item)
		{
			item.Manager = _owner;
			base.Add(item);
		}

		public new void AddRange(IEnumerable<BarItem> items)
		{
			foreach(BarItem item in items)
			{
				this.Add(item);
			}
		}
	}
	#endregion

	#region bars
	public class BarOptions
	{
		public bool AllowQuickCustomization { get; set; } = true;
		public bool DisableCustomization { get; set; }
		public bool DrawDragBorder { get; set; } = true;
		public bool DrawSizeGrip { get; set; }
		public bool MultiLine { get; set; }
		public bool UseWholeRow { get; set; }
	}

	/// <summary>A menu bar, toolbar or status bar of a bar manager, shown by a ToolStrip in the dock control of its DockStyle.</summary>
	public class Bar
	{
		private bool _visible = true;
		private ToolStrip _toolStrip;
		private Bar _mergedBar;

		public Bar()
		{
			this.ItemLinks = new BarItemLinkCollection();
			this.ItemLinks.Changed += (s, e) => this.FillToolStrip();
			this.LinksPersistInfo = new LinksInfo(this.ItemLinks);
			this.OptionsBar = new BarOptions();
			this.DockStyle = BarDockStyle.Top;
		}

		public BarManager Manager { get; internal set; }
		public string BarName { get; set; }
		public string Text { get; set; }
		public int DockCol { get; set; }
		public int DockRow { get; set; }
		public BarDockStyle DockStyle { get; set; }
		public BarCanDockStyle CanDockStyle { get; set; }
		public Point FloatLocation { get; set; }
		public int Offset { get; set; }
		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }
		public BarOptions OptionsBar { get; private set; }

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				this.ApplyStripVisibility();
			}
		}

		public BarItemLink AddItem(BarItem item)
		{
			BarItemLink toReturn = BarItemLink.Create(item);
			this.ItemLinks.Add(toReturn);
			return toReturn;
		}

		public void RemoveLink(BarItemLink link)
		{
			this.ItemLinks.Remove(link);
		}

		/// <summary>Shows the links of the bar specified at the end of this bar (and hides that bar) until UnMerge.</summary>
		public void Merge(Bar bar)
		{
			this.UnMerge();
			if((bar == null) || (bar == this))
			{
				return;
			}
			_mergedBar = bar;
			_mergedBar.SetMergedAway(true);
			this.FillToolStrip();
		}

		public void UnMerge()
		{
			if(_mergedBar == null)
			{
				return;
			}
			_mergedBar.SetMergedAway(false);
			_mergedBar = null;
			this.FillToolStrip();
		}

		private void SetMergedAway(bool mergedAway)
		{
			if(_toolStrip != null)
			{
				_toolStrip.Tag = mergedAway ? this : null;
			}
			this.ApplyStripVisibility();
		}

		/// <summary>Shows the bar's strip if the bar is visible and not merged away (its strip's Tag is set then), and its dock area if it shows a bar.</summary>
		private void ApplyStripVisibility()
		{
			if(_toolStrip != null)
			{
				_toolStrip.Visible = _visible && (_toolStrip.Tag == null);
				(_toolStrip.Parent as BarDockControl)?.ShowIfBarsShown();
			}
		}

		internal bool IsShownIn(BarDockControl dockControl)
		{
			return _visible && (_toolStrip != null) && (_toolStrip.Tag == null) && (_toolStrip.Parent == dockControl);
		}

		internal bool IsMainMenu { get { return (this.Manager != null) && (this.Manager.MainMenu == this); } }
		internal bool IsStatusBar { get { return (this.Manager != null) && (this.Manager.StatusBar == this); } }

		/// <summary>Creates the ToolStrip of this bar: a MenuStrip for the main menu, a StatusStrip for the status bar.</summary>
		internal ToolStrip GetToolStrip()
		{
			if(_toolStrip == null)
			{
				if(this.IsMainMenu)
				{
					_toolStrip = new MenuStrip();
				}
				else if(this.IsStatusBar)
				{
					_toolStrip = new StatusStrip() { SizingGrip = this.OptionsBar.DrawSizeGrip };
				}
				else
				{
					_toolStrip = new ToolStrip() { GripStyle = this.OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden };
				}
				_toolStrip.Text = this.Text;
				_toolStrip.Stretch = this.OptionsBar.UseWholeRow || this.IsMainMenu || this.IsStatusBar;
				_toolStrip.Visible = _visible;
				this.FillToolStrip();
			}
			return _toolStrip;
		}

		private void FillToolStrip()
		{
			if(_toolStrip == null)
			{
				return;
			}
			var links = _mergedBar == null ? (IEnumerable<BarItemLink>)this.ItemLinks : this.ItemLinks.Concat(_mergedBar.ItemLinks);
			_toolStrip.SuspendLayout();
			LinkBuilder.Fill(_toolStrip.Items, links, false);
			if(this.IsMainMenu)
			{
				foreach(ToolStripItem item in _toolStrip.Items)
				{
					item.DisplayStyle = ToolStripItemDisplayStyle.Text;
				}
			}
			_toolStrip.ResumeLayout();
		}
	}

	public class Bars : List<Bar>
	{
		private readonly BarManager _owner;

		internal Bars(BarManager owner)
		{
			_owner = owner;
		}

		public new void AddRange(IEnumerable<Bar> bars)
		{
			foreach(Bar bar in bars)
			{
				bar.Manager = _owner;
				base.Add(bar);
			}
		}

		public new void Add(Bar bar)
		{
			bar.Manager = _owner;
			base.Add(bar);
		}

		public Bar this[string barName] { get { return this.FirstOrDefault(b => b.BarName == barName); } }
	}

	/// <summary>The area at an edge of the manager's form where its bars are docked: a ToolStripPanel. It's shown only while one of its bars
	/// is, so an empty one takes no room (empty ones, sized to their hidden bars, laid each other out round the document area without end).</summary>
	public class BarDockControl : ToolStripPanel
	{
		public BarManager Manager { get; set; }

		internal void ShowIfBarsShown()
		{
			this.Visible = (this.Manager == null) || this.Manager.Bars.Any(b => b.IsShownIn(this));
		}
	}

	public class BarDockControls : List<BarDockControl>
	{
	}

	public class BarManagerCategoryCollection : List<BarManagerCategory>
	{
	}
	#endregion

	/// <summary>Manages the bars, items and popup menus of a form (or user control).</summary>
	public class BarManager : Component, ISupportInitialize
	{
		private static readonly List<WeakReference> _managers = new List<WeakReference>();
		private Control _form;
		private bool _barsShown;
		private ShortcutFilter _shortcutFilter;

		public event ItemClickEventHandler ItemClick;
		public event ShortcutItemClickEventHandler ShortcutItemClick;
		public event BarManagerMergeEventHandler Merge;
		public event BarManagerMergeEventHandler UnMerge;

		public BarManager() : this(null) { }

		public BarManager(IContainer container)
		{
			container?.Add(this);
			this.Bars = new Bars(this);
			this.Items = new BarItems(this);
			this.Categories = new BarManagerCategoryCollection();
			this.DockControls = new BarDockControls();
			this.RepositoryItems = new RepositoryItemCollection();
			lock(_managers)
			{
				_managers.RemoveAll(w => !w.IsAlive);
				_managers.Add(new WeakReference(this));
			}
		}

		public Bars Bars { get; private set; }
		public BarItems Items { get; private set; }
		public BarManagerCategoryCollection Categories { get; private set; }
		public BarDockControls DockControls { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public Bar MainMenu { get; set; }
		public Bar StatusBar { get; set; }
		public object DockManager { get; set; }
		public int MaxItemId { get; set; }
		public bool ShowFullMenus { get; set; }
		public bool ShowScreenTipsInMenus { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public BarAndDockingController Controller { get; set; }
		public BarMdiMenuMergeStyle MdiMenuMergeStyle { get; set; }

		/// <summary>The form or user control the bars are shown on and whose keys run the items' shortcuts.</summary>
		public Control Form
		{
			get { return _form; }
			set
			{
				if(_form != null)
				{
					_form.HandleCreated -= Form_HandleCreated;
					_form.HandleDestroyed -= Form_HandleDestroyed;
				}
				_form = value;
				if(_form != null)
				{
					_form.HandleCreated += Form_HandleCreated;
					_form.HandleDestroyed += Form_HandleDestroyed;
					if(_form.IsHandleCreated)
					{
						this.Form_HandleCreated(_form, EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>Gets the bar manager whose form is the control specified, or null.</summary>
		internal static BarManager FindFor(Control form)
		{
			if(form == null)
			{
				return null;
			}
			lock(_managers)
			{
				return _managers.Select(w => w.Target as BarManager).FirstOrDefault(m => (m != null) && (m.Form == form));
			}
		}

		internal void RaiseMerge(BarManager childManager)
		{
			this.Merge?.Invoke(this, new BarManagerMergeEventArgs(childManager));
		}

		internal void RaiseUnMerge(BarManager childManager)
		{
			this.UnMerge?.Invoke(this, new BarManagerMergeEventArgs(childManager));
		}

		/// <summary>Shows the popup menu when the control is right-clicked.</summary>
		public void SetPopupContextMenu(Control control, PopupMenu menu)
		{
			if(control == null)
			{
				return;
			}
			if(menu != null && menu.Manager == null)
			{
				menu.Manager = this;
			}
			control.ContextMenuStrip = menu?.GetContextMenuStrip();
		}

		internal void RaiseItemClick(ItemClickEventArgs e)
		{
			this.ItemClick?.Invoke(this, e);
		}

		/// <summary>Puts the ToolStrips of the bars into the dock controls of their dock style.</summary>
		private void ShowBars()
		{
			if(_barsShown || (this.Bars.Count == 0))
			{
				return;
			}
			_barsShown = true;
			foreach(Bar bar in this.Bars.OrderBy(b => b.DockRow).ThenBy(b => b.DockCol))
			{
				DockStyle wanted = bar.DockStyle == BarDockStyle.Bottom ? DockStyle.Bottom : (bar.DockStyle == BarDockStyle.Left ? DockStyle.Left :
								   (bar.DockStyle == BarDockStyle.Right ? DockStyle.Right : DockStyle.Top));
				BarDockControl dockControl = this.DockControls.FirstOrDefault(d => d.Dock == wanted) ?? this.DockControls.FirstOrDefault();
				ToolStrip strip = bar.GetToolStrip();
				if(dockControl != null)
				{
					dockControl.Join(strip, Math.Max(0, bar.DockRow));
				}
				else if(_form != null)
				{
					strip.Dock = wanted;
					_form.Controls.Add(strip);
				}
			}
			foreach(BarDockControl dockControl in this.DockControls)
			{
				dockControl.ShowIfBarsShown();
			}
		}

		private void Form_HandleCreated(object sender, EventArgs e)
		{
			this.ShowBars();
			if(_shortcutFilter == null)
			{
				_shortcutFilter = new ShortcutFilter(this);
				Application.AddMessageFilter(_shortcutFilter);
			}
		}

		private void Form_HandleDestroyed(object sender, EventArgs e)
		{
			if((_shortcutFilter != null) && ((_form == null) || _form.RecreatingHandle == false))
			{
				Application.RemoveMessageFilter(_shortcutFilter);
				_shortcutFilter = null;
			}
		}

		/// <summary>Runs the enabled, visible item with the shortcut specified, if any; returns true if one was run.</summary>
		internal bool ProcessShortcut(Keys keys)
		{
			BarItem item = this.FindShortcutItem(keys);
			if(item == null)
			{
				return false;
			}
			var args = new ShortcutItemClickEventArgs(item, item.ItemShortcut);
			this.ShortcutItemClick?.Invoke(this, args);
			if(args.Cancel)
			{
				return false;
			}
			item.PerformClick();
			return true;
		}

		private BarItem FindShortcutItem(Keys keys)
		{
			return this.Items.FirstOrDefault(i => (i.ItemShortcut != null) && (i.ItemShortcut.Key == keys) && i.Enabled && (i.Visibility == BarItemVisibility.Always));
		}

		/// <summary>Sends key presses made while the manager's form has the focus to the manager's item shortcuts.</summary>
		private class ShortcutFilter : IMessageFilter
		{
			private const int WM_KEYDOWN = 0x100, WM_SYSKEYDOWN = 0x104;
			private readonly BarManager _owner;

			public ShortcutFilter(BarManager owner)
			{
				_owner = owner;
			}

			public bool PreFilterMessage(ref Message m)
			{
				if((m.Msg != WM_KEYDOWN) && (m.Msg != WM_SYSKEYDOWN))
				{
					return false;
				}
				Control form = _owner.Form;
				Control target = Control.FromChildHandle(m.HWnd);
				if((form == null) || (target == null) || !form.Visible || !(form == target || form.Contains(target)))
				{
					return false;
				}
				Keys keys = (Keys)(int)m.WParam & Keys.KeyCode | Control.ModifierKeys;
				// the innermost bar manager containing the focus gets the keys first, if it has an item for them.
				for(Control current = target; current != null && current != form; current = current.Parent)
				{
					BarManager inner = FindFor(current);
					if((inner != null) && (inner != _owner) && (inner._shortcutFilter != null) && (inner.FindShortcutItem(keys) != null))
					{
						return false;
					}
				}
				return _owner.ProcessShortcut(keys);
			}
		}

		public void BeginInit() { }

		public void EndInit()
		{
			if((_form != null) && _form.IsHandleCreated)
			{
				this.ShowBars();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(_shortcutFilter != null)
				{
					Application.RemoveMessageFilter(_shortcutFilter);
					_shortcutFilter = null;
				}
				this.Form = null;
			}
			base.Dispose(disposing);
		}
	}

	/// <summary>A context menu of bar items, shown by a ContextMenuStrip filled with its links when it opens.</summary>
	public class PopupMenu : Component, ISupportInitialize
	{
		private ContextMenuStrip _strip;

		public PopupMenu() : this(null) { }

		public PopupMenu(IContainer container)
		{
			container?.Add(this);
			this.ItemLinks = new BarItemLinkCollection();
			this.LinksPersistInfo = new LinksInfo(this.ItemLinks);
		}

		public BarManager Manager { get; set; }
		public string Name { get; set; }
		public BarItemLinkCollection ItemLinks { get; private set; }
		public LinksInfo LinksPersistInfo { get; private set; }

		public BarItemLink AddItem(BarItem item)
		{
			BarItemLink toReturn = BarItemLink.Create(item);
			this.ItemLinks.Add(toReturn);
			return toReturn;
		}

		internal ContextMenuStrip GetContextMenuStrip()
		{
			if(_strip == null)
			{
				_strip = new ContextMenuStrip();
				_strip.Opening += (s, e) =>
				{
					LinkBuilder.Fill(_strip.Items, this.ItemLinks, true);
					e.Cancel = _strip.Items.Count == 0;
				};
				// its size is known once it is open: kept on the screen, as a menu opened near the screen's right or lower edge.
				_strip.Opened += (s, e) =>
				{
					Rectangle area = Screen.FromPoint(_strip.Location).WorkingArea;
					_strip.Location = new Point(Math.Max(area.Left, Math.Min(_strip.Left, area.Right - _strip.Width)), Math.Max(area.Top, Math.Min(_strip.Top, area.Bottom - _strip.Height)));
				};
				// keep an item so Opening is raised.
				_strip.Items.Add(new ToolStripSeparator());
			}
			return _strip;
		}

		/// <summary>Shows the menu at the screen point specified.</summary>
		public void ShowPopup(Point screenPoint)
		{
			this.GetContextMenuStrip().Show(screenPoint);
		}

		public void BeginInit() { }
		public void EndInit() { }

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_strip?.Dispose();
				_strip = null;
			}
			base.Dispose(disposing);
		}
	}
}
