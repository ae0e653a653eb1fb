// Stand-in for the DevExpress docking controls the designer uses (DockManager, DockPanel, ControlContainer,
// AutoHideContainer; DocumentManager with its TabbedView and documents; the document tab menu; FlyoutPanel), built on
// Windows Forms: dock panels are Panels docked at the form's edges with a caption and a Splitter, a tabbed panel
// container shows its panels on a TabControl, an auto-hide container slides its panel open on a click, and the tabbed
// view shows each document control on a TabPage of a TabControl filling the container.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Docking2010.Views;
using DevExpress.XtraBars.Docking2010.Views.Tabbed;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;

namespace DevExpress.XtraBars.Docking
{
	public enum DockingStyle { Float, Top, Bottom, Left, Right, Fill }
	public enum DockVisibility { Visible, Hidden, AutoHide }

	public class DockPanelOptions
	{
		internal event EventHandler Changed;
		private bool _showCloseButton = true;

		public bool ShowCloseButton { get { return _showCloseButton; } set { _showCloseButton = value; this.Changed?.Invoke(this, EventArgs.Empty); } }
		public bool AllowDockAsTabbedDocument { get; set; } = true;
	}

	/// <summary>The panel inside a dock panel that holds the panel's contents.</summary>
	public class ControlContainer : Panel
	{
		public ControlContainer()
		{
			this.Dock = DockStyle.Fill;
		}
	}

	/// <summary>A strip at an edge of the form holding auto-hidden dock panels: a button per panel opens (and closes) it.</summary>
	public class AutoHideContainer : Panel
	{
		private readonly FlowLayoutPanel _buttonStrip;
		private DockPanel _openPanel;
		private int _stripSize = 19;

		public AutoHideContainer()
		{
			_buttonStrip = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = _stripSize, WrapContents = false, Margin = Padding.Empty, Padding = Padding.Empty };
			this.Controls.Add(_buttonStrip);
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if(e.Control is DockPanel panel)
			{
				panel.Visible = false;
				panel.SetDockStyle(DockStyle.Fill);
				Button button = new Button() { Text = panel.Text, AutoSize = true, FlatStyle = FlatStyle.Flat, Height = _stripSize, Margin = Padding.Empty, Tag = panel };
				button.FlatAppearance.BorderSize = 0;
				button.Click += (s, ev) => this.TogglePanel(panel);
				panel.TextChanged += (s, ev) => button.Text = panel.Text;
				_buttonStrip.Controls.Add(button);
			}
		}

		protected override void OnDockChanged(EventArgs e)
		{
			base.OnDockChanged(e);
			_buttonStrip.Dock = this.Dock == DockStyle.Bottom ? DockStyle.Bottom : DockStyle.Top;
		}

		/// <summary>Opens the panel (growing the container by the panel's size) or closes the open one.</summary>
		internal void TogglePanel(DockPanel panel)
		{
			if(_openPanel != null)
			{
				_openPanel.Visible = false;
			}
			if(_openPanel == panel)
			{
				_openPanel = null;
				this.Height = _stripSize;
				return;
			}
			_openPanel = panel;
			int panelHeight = panel.OriginalSize.Height > 0 ? panel.OriginalSize.Height : 200;
			this.Height = _stripSize + panelHeight;
			panel.Visible = true;
			panel.BringToFront();
		}
	}

	/// <summary>A dock panel: a captioned Panel docked at an edge of its form with a Splitter to resize it. A panel with
	/// Tabbed set shows its child dock panels on a TabControl.</summary>
	public class DockPanel : Panel, ISupportInitialize
	{
		private readonly Panel _header;
		private readonly Label _caption;
		private readonly Button _closeButton;
		private DockingStyle _dock = DockingStyle.Left;
		private DockVisibility _visibility;
		private bool _tabbed;
		private TabControl _tabs;
		private Splitter _splitter;

		public DockPanel()
		{
			this.Options = new DockPanelOptions();
			this.Options.Changed += (s, e) => _closeButton.Visible = this.Options.ShowCloseButton;
			_header = new Panel() { Dock = DockStyle.Top, Height = 20, BackColor = SystemColors.InactiveCaption };
			_caption = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, ForeColor = SystemColors.InactiveCaptionText, AutoEllipsis = true };
			_closeButton = new Button() { Dock = DockStyle.Right, Width = 20, Text = "x", FlatStyle = FlatStyle.Flat, TabStop = false };
			_closeButton.FlatAppearance.BorderSize = 0;
			_closeButton.Click += (s, e) => this.Close();
			_header.Controls.Add(_caption);
			_header.Controls.Add(_closeButton);
			this.Controls.Add(_header);
			this.Padding = new Padding(1);
			this.ID = Guid.NewGuid();
		}

		public Guid ID { get; set; }
		public DockPanelOptions Options { get; private set; }
		public Size OriginalSize { get; set; }
		public bool FloatVertical { get; set; }
		public DockingStyle SavedDock { get; set; }
		public int SavedIndex { get; set; }
		public DockManager DockManager { get; internal set; }

		public override string Text
		{
			get { return base.Text; }
			set
			{
				base.Text = value;
				_caption.Text = value;
				if(this.Parent is TabPage page)
				{
					page.Text = value;
				}
			}
		}

		/// <summary>Where the panel is docked in its form.</summary>
		public new DockingStyle Dock
		{
			get { return _dock; }
			set
			{
				_dock = value;
				// Float maps to no dock style in this stub, so the panel stays in its parent
				// unanchored; DevExpress moves a floating panel into a separate floating window.
				this.SetDockStyle(value == DockingStyle.Left ? DockStyle.Left : (value == DockingStyle.Right ? DockStyle.Right : (value == DockingStyle.Top ? DockStyle.Top :
									(value == DockingStyle.Bottom ? DockStyle.Bottom : (value == DockingStyle.Fill ? DockStyle.Fill : DockStyle.None)))));
			}
		}

		internal void SetDockStyle(DockStyle style)
		{
			base.Dock = style;
			if(_splitter != null)
			{
				_splitter.Dock = style;
				_splitter.Visible = this.Visible && (style != DockStyle.Fill) && (style != DockStyle.None);
			}
		}

		public DockVisibility Visibility
		{
			get { return _visibility; }
			set
			{
				_visibility = value;
				// AutoHide only records the value in this stub and leaves the panel where it is;
				// DevExpress moves the panel into an auto-hide container at the form's edge.
				if(value == DockVisibility.AutoHide)
				{
					return;
				}
				this.Visible = value == DockVisibility.Visible;
			}
		}

		/// <summary>The child dock panel shown; for a tabbed panel the one on the selected tab.</summary>
		public DockPanel ActiveChild
		{
			get { return _tabs?.SelectedTab?.Controls.OfType<DockPanel>().FirstOrDefault(); }
			set
			{
				TabPage page = value?.Parent as TabPage;
				if((_tabs != null) && (page != null))
				{
					_tabs.SelectedTab = page;
				}
			}
		}

		/// <summary>Shows the child dock panels on tabs instead of above each other.</summary>
		public bool Tabbed
		{
			get { return _tabbed; }
			set
			{
				_tabbed = value;
				this.ArrangeChildPanels();
			}
		}

		/// <summary>Makes the panel visible, selecting its tab when it's in a tabbed container.</summary>
		public new void Show()
		{
			this.Visibility = DockVisibility.Visible;
			if(this.Parent is TabPage page && page.Parent is TabControl tabs)
			{
				tabs.SelectedTab = page;
				(tabs.Parent as DockPanel)?.Show();
			}
			else if(this.Parent is AutoHideContainer container)
			{
				container.TogglePanel(this);
			}
		}

		/// <summary>Hides the panel (its close button does this).</summary>
		public void Close()
		{
			this.Visibility = DockVisibility.Hidden;
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			if(e.Control is DockPanel)
			{
				this.ArrangeChildPanels();
			}
			else if(!(e.Control is ControlContainer) && (e.Control != _header) && (e.Control != _tabs))
			{
				// the panel's content goes into its control container, which would otherwise cover it.
				this.Controls.OfType<ControlContainer>().FirstOrDefault()?.Controls.Add(e.Control);
			}
			_header.SendToBack();
		}

		/// <summary>Puts child dock panels on tabs (tabbed) or stacks them; a panel holding child panels shows no caption of its own.</summary>
		private void ArrangeChildPanels()
		{
			List<DockPanel> children = this.Controls.OfType<DockPanel>().Concat(_tabs == null ? Enumerable.Empty<DockPanel>() :
										_tabs.TabPages.Cast<TabPage>().SelectMany(p => p.Controls.OfType<DockPanel>())).Distinct().ToList();
			if(children.Count == 0)
			{
				return;
			}
			_header.Visible = false;
			if(_tabbed)
			{
				if(_tabs == null)
				{
					_tabs = new TabControl() { Dock = DockStyle.Fill, Alignment = TabAlignment.Bottom };
					this.Controls.Add(_tabs);
					_tabs.BringToFront();
				}
				foreach(DockPanel child in children.Where(c => c.Parent == this))
				{
					TabPage page = new TabPage(child.Text);
					this.Controls.Remove(child);
					child.SetDockStyle(DockStyle.Fill);
					child._header.Visible = false;
					page.Controls.Add(child);
					_tabs.TabPages.Add(page);
				}
			}
			else
			{
				foreach(DockPanel child in children)
				{
					child.SetDockStyle(child == children.Last() ? DockStyle.Fill : DockStyle.Top);
				}
			}
		}

		/// <summary>A panel docked at an edge of its form gets a Splitter next to it.</summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if(_splitter != null)
			{
				_splitter.Parent?.Controls.Remove(_splitter);
				_splitter = null;
			}
			Control parent = this.Parent;
			if((parent == null) || (parent is DockPanel) || (parent is TabPage) || (parent is AutoHideContainer))
			{
				return;
			}
			_splitter = new Splitter() { Dock = base.Dock };
			parent.Controls.Add(_splitter);
			parent.Controls.SetChildIndex(_splitter, parent.Controls.GetChildIndex(this));
			_splitter.Visible = this.Visible && (base.Dock != DockStyle.Fill) && (base.Dock != DockStyle.None);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if(_splitter != null)
			{
				_splitter.Visible = this.Visible && (base.Dock != DockStyle.Fill) && (base.Dock != DockStyle.None);
			}
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	public class DockPanelCollection : List<DockPanel>
	{
	}

	public class AutoHideContainerCollection : List<AutoHideContainer>
	{
	}

	/// <summary>Manages the dock panels of a form; saves and restores their layout (dock style, size, visibility) as XML.</summary>
	public class DockManager : Component, ISupportInitialize
	{
		public DockManager() : this(null) { }

		public DockManager(IContainer container)
		{
			container?.Add(this);
			this.RootPanels = new DockPanelCollection();
			this.AutoHideContainers = new AutoHideContainerCollection();
			this.TopZIndexControls = new List<string>();
		}

		public Control Form { get; set; }
		public object MenuManager { get; set; }
		public DockPanelCollection RootPanels { get; private set; }
		public AutoHideContainerCollection AutoHideContainers { get; private set; }
		public List<string> TopZIndexControls { get; private set; }

		/// <summary>All dock panels on the form, nested ones included.</summary>
		public DockPanelCollection Panels
		{
			get
			{
				var toReturn = new DockPanelCollection();
				if(this.Form != null)
				{
					toReturn.AddRange(AllPanels(this.Form));
				}
				foreach(DockPanel panel in this.RootPanels.Concat(this.AutoHideContainers.SelectMany(a => a.Controls.OfType<DockPanel>())))
				{
					if(!toReturn.Contains(panel))
					{
						toReturn.Add(panel);
					}
				}
				return toReturn;
			}
		}

		private static IEnumerable<DockPanel> AllPanels(Control parent)
		{
			foreach(Control child in parent.Controls)
			{
				if(child is DockPanel panel)
				{
					yield return panel;
				}
				if((child is DockPanel) || (child is AutoHideContainer) || (child is TabControl) || (child is TabPage))
				{
					foreach(DockPanel nested in AllPanels(child))
					{
						yield return nested;
					}
				}
			}
		}

		/// <summary>Takes the panel and its splitter off the form.</summary>
		public void RemovePanel(DockPanel panel)
		{
			if(panel == null)
			{
				return;
			}
			this.RootPanels.Remove(panel);
			panel.Parent?.Controls.Remove(panel);
			panel.Dispose();
		}

		public void BeginUpdate() { this.Form?.SuspendLayout(); }
		public void EndUpdate() { this.Form?.ResumeLayout(); }

		/// <summary>Panels are created with the form; nothing is left to initialize.</summary>
		public void ForceInitialize()
		{
		}

		public void SaveLayoutToXml(string filename)
		{
			using(FileStream stream = File.Create(filename))
			{
				this.SaveLayoutToStream(stream);
			}
		}

		public void SaveLayoutToStream(Stream stream)
		{
			// Only ID, dock style, size and visibility of each panel are written in this stub;
			// DevExpress also saves nesting, tabs and floating or auto-hide state, in a different
			// XML format.
			using(XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings() { Indent = true, CloseOutput = false }))
			{
				writer.WriteStartElement("DockLayout");
				foreach(DockPanel panel in this.Panels)
				{
					writer.WriteStartElement("Panel");
					writer.WriteAttributeString("ID", panel.ID.ToString());
					writer.WriteAttributeString("Dock", panel.Dock.ToString());
					writer.WriteAttributeString("Width", panel.Width.ToString());
					writer.WriteAttributeString("Height", panel.Height.ToString());
					writer.WriteAttributeString("Visibility", panel.Visibility.ToString());
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}

		public void RestoreLayoutFromXml(string filename)
		{
			using(FileStream stream = File.OpenRead(filename))
			{
				this.RestoreLayoutFromStream(stream);
			}
		}

		/// <summary>Gives the panels the dock style, size and visibility saved for their ID.</summary>
		public void RestoreLayoutFromStream(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			Dictionary<Guid, DockPanel> panelPerId = this.Panels.GroupBy(p => p.ID).ToDictionary(g => g.Key, g => g.First());
			foreach(XmlElement element in document.SelectNodes("/DockLayout/Panel"))
			{
				Guid id;
				DockPanel panel;
				if(!Guid.TryParse(element.GetAttribute("ID"), out id) || !panelPerId.TryGetValue(id, out panel))
				{
					continue;
				}
				DockingStyle dock;
				// Dock style is restored only for panels placed directly on the form in this stub;
				// DevExpress also rebuilds nested and tabbed containers from the layout.
				if(Enum.TryParse(element.GetAttribute("Dock"), out dock) && (panel.Parent == this.Form))
				{
					panel.Dock = dock;
				}
				int width, height;
				if(int.TryParse(element.GetAttribute("Width"), out width) && int.TryParse(element.GetAttribute("Height"), out height))
				{
					panel.Size = new Size(width, height);
				}
				DockVisibility visibility;
				if(Enum.TryParse(element.GetAttribute("Visibility"), out visibility))
				{
					panel.Visibility = visibility;
				}
			}
		}

		public void BeginInit() { }

		public void EndInit()
		{
			foreach(DockPanel panel in this.Panels)
			{
				panel.DockManager = this;
			}
		}
	}
}

namespace DevExpress.Utils.Menu
{
	/// <summary>A command of a menu.</summary>
	public class DXMenuItem
	{
		public event EventHandler Click;

		public DXMenuItem() : this(string.Empty) { }

		public DXMenuItem(string caption)
		{
			this.Caption = caption;
			this.Enabled = true;
		}

		public DXMenuItem(string caption, EventHandler click) : this(caption)
		{
			if(click != null)
			{
				this.Click += click;
			}
		}

		public string Caption { get; set; }
		public bool Enabled { get; set; }
		public bool BeginGroup { get; set; }
		public object Tag { get; set; }

		internal void OnClick()
		{
			this.Click?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Creates the ToolStripItem showing this item.</summary>
		internal virtual ToolStripItem CreateToolStripItem()
		{
			ToolStripMenuItem toReturn = new ToolStripMenuItem(this.Caption) { Enabled = this.Enabled };
			toReturn.Click += (s, e) => this.OnClick();
			return toReturn;
		}
	}

	public class DXMenuItemCollection : List<DXMenuItem>
	{
	}

	/// <summary>A menu item with sub items.</summary>
	public class DXSubMenuItem : DXMenuItem
	{
		public DXSubMenuItem() : this(string.Empty) { }

		public DXSubMenuItem(string caption) : base(caption)
		{
			this.Items = new DXMenuItemCollection();
		}

		public DXMenuItemCollection Items { get; private set; }

		internal override ToolStripItem CreateToolStripItem()
		{
			ToolStripMenuItem toReturn = (ToolStripMenuItem)base.CreateToolStripItem();
			foreach(DXMenuItem item in this.Items)
			{
				toReturn.DropDownItems.Add(item.CreateToolStripItem());
			}
			return toReturn;
		}
	}

	/// <summary>A popup menu, shown as a ContextMenuStrip.</summary>
	public class DXPopupMenu : DXSubMenuItem
	{
		/// <summary>Shows the menu at the point specified of the control.</summary>
		internal void Show(Control control, Point location)
		{
			ContextMenuStrip strip = new ContextMenuStrip();
			foreach(DXMenuItem item in this.Items)
			{
				if(item.BeginGroup && (strip.Items.Count > 0))
				{
					strip.Items.Add(new ToolStripSeparator());
				}
				strip.Items.Add(item.CreateToolStripItem());
			}
			strip.Closed += (s, e) => control.BeginInvoke(new MethodInvoker(strip.Dispose));
			strip.Show(control, location);
		}
	}
}

namespace DevExpress.XtraBars.Docking2010
{
	public enum ButtonStyle { PushButton }

	/// <summary>Shows controls as documents in a view (a TabbedView) filling its container control.</summary>
	public class DocumentManager : Component, ISupportInitialize
	{
		private static readonly List<WeakReference> _managers = new List<WeakReference>();
		private BaseView _view;
		private Control _containerControl;

		public DocumentManager() : this(null) { }

		public DocumentManager(IContainer container)
		{
			container?.Add(this);
			this.ViewCollection = new List<BaseView>();
			lock(_managers)
			{
				_managers.RemoveAll(w => !w.IsAlive);
				_managers.Add(new WeakReference(this));
			}
		}

		public object MenuManager { get; set; }
		public RibbonAndBarsMergeStyle RibbonAndBarsMergeStyle { get; set; }
		public DefaultBoolean ShowToolTips { get; set; }
		public ToolTipController ToolTipController { get; set; }
		public List<BaseView> ViewCollection { get; private set; }

		public Control ContainerControl
		{
			get { return _containerControl; }
			set { _containerControl = value; _view?.Attach(this); }
		}

		public BaseView View
		{
			get { return _view; }
			set { _view = value; _view?.Attach(this); }
		}

		/// <summary>Gets the document showing the control specified, or null.</summary>
		public BaseDocument GetDocument(Control control)
		{
			BaseDocument toReturn = null;
			_view?.Documents.TryGetValue(control, out toReturn);
			return toReturn;
		}

		/// <summary>Gets the document manager of the container control specified, or null.</summary>
		internal static DocumentManager FindFor(Control container)
		{
			if(container == null)
			{
				return null;
			}
			lock(_managers)
			{
				return _managers.Select(w => w.Target as DocumentManager).FirstOrDefault(m => (m != null) && (m.ContainerControl == container));
			}
		}

		public void BeginInit() { }
		public void EndInit() { _view?.Attach(this); }
	}
}

namespace DevExpress.XtraBars.Docking2010.Views
{
	public enum RibbonAndBarsMergeStyle { Default, Always, Never }
	public enum BaseViewControllerCommand { Close, CloseAll, CloseAllButThis }

	/// <summary>A document: a control shown in a view.</summary>
	public class BaseDocument
	{
		private string _caption;
		private Image _image;

		internal BaseDocument(Control control)
		{
			this.Control = control;
		}

		public Control Control { get; private set; }
		internal TabPage Page { get; set; }

		public string Caption
		{
			get { return _caption ?? this.Control.Text; }
			set { _caption = value; if(this.Page != null) { this.Page.Text = this.Caption; } }
		}

		/// <summary>The image shown on the document's tab.</summary>
		public Image Image
		{
			get { return _image; }
			set { _image = value; (this.Page?.Parent as TabControl)?.Invalidate(); }
		}
	}

	/// <summary>The documents of a view, found by their control.</summary>
	public class DocumentCollection : IEnumerable<BaseDocument>
	{
		private readonly List<BaseDocument> _documents = new List<BaseDocument>();

		public int Count { get { return _documents.Count; } }

		public bool TryGetValue(Control control, out BaseDocument document)
		{
			document = _documents.FirstOrDefault(d => d.Control == control);
			return document != null;
		}

		internal IEnumerable<BaseDocument> Values { get { return _documents; } }
		internal void Add(BaseDocument document) { _documents.Add(document); }
		internal void Remove(BaseDocument document) { _documents.Remove(document); }

		public IEnumerator<BaseDocument> GetEnumerator() { return _documents.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class DocumentEventArgs : EventArgs
	{
		public DocumentEventArgs(BaseDocument document)
		{
			this.Document = document;
		}

		public BaseDocument Document { get; private set; }
	}

	public delegate void DocumentEventHandler(object sender, DocumentEventArgs e);

	public class DocumentCancelEventArgs : CancelEventArgs
	{
		public DocumentCancelEventArgs(BaseDocument document)
		{
			this.Document = document;
		}

		public BaseDocument Document { get; private set; }
	}

	public delegate void DocumentCancelEventHandler(object sender, DocumentCancelEventArgs e);

	/// <summary>What was right-clicked in a view.</summary>
	public class BaseViewHitInfo
	{
		internal BaseViewHitInfo(BaseDocument document)
		{
			this.Document = document;
		}

		public BaseDocument Document { get; private set; }
	}

	/// <summary>The context menu of a view's document; items run the view's controller commands.</summary>
	public class BaseViewControllerMenu : DXPopupMenu
	{
		private readonly BaseDocument _document;

		internal BaseViewControllerMenu(BaseDocument document)
		{
			_document = document;
		}

		public void Add(BaseViewControllerCommand command, BaseView view)
		{
			this.Insert(this.Items.Count, command, view);
		}

		public void Insert(int index, BaseViewControllerCommand command, BaseView view)
		{
			string caption = command == BaseViewControllerCommand.CloseAll ? "Close All" : (command == BaseViewControllerCommand.CloseAllButThis ? "Close All But This" : command.ToString());
			this.Items.Insert(Math.Max(0, Math.Min(index, this.Items.Count)), new DXMenuItem(caption, (s, e) => view.Controller.Execute(command, _document)));
		}
	}

	public class PopupMenuShowingEventArgs : EventArgs
	{
		internal PopupMenuShowingEventArgs(BaseViewHitInfo hitInfo, BaseViewControllerMenu menu)
		{
			this.HitInfo = hitInfo;
			this.Menu = menu;
		}

		public BaseViewHitInfo HitInfo { get; private set; }
		public BaseViewControllerMenu Menu { get; private set; }
	}

	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

	/// <summary>Runs the commands of a view on its documents.</summary>
	public class BaseViewController
	{
		private readonly BaseView _view;

		internal BaseViewController(BaseView view)
		{
			_view = view;
		}

		/// <summary>Closes the document: raises DocumentClosing (which may cancel), removes it and raises DocumentClosed.</summary>
		public bool Close(BaseDocument document)
		{
			return _view.CloseDocument(document);
		}

		internal void Execute(BaseViewControllerCommand command, BaseDocument document)
		{
			switch(command)
			{
				case BaseViewControllerCommand.Close:
					this.Close(document);
					break;
				case BaseViewControllerCommand.CloseAll:
					foreach(BaseDocument toClose in _view.Documents.ToList())
					{
						this.Close(toClose);
					}
					break;
				case BaseViewControllerCommand.CloseAllButThis:
					foreach(BaseDocument toClose in _view.Documents.Where(d => d != document).ToList())
					{
						this.Close(toClose);
					}
					break;
			}
		}
	}

	public class DocumentProperties
	{
		public bool AllowPin { get; set; }
		public bool AllowFloat { get; set; } = true;
		public bool AllowFloatOnDoubleClick { get; set; } = true;
		public bool UseFormIconAsDocumentImage { get; set; }
	}

	/// <summary>Base of the document views.</summary>
	public abstract class BaseView : Component, ISupportInitialize
	{
		public event DocumentEventHandler DocumentActivated;
		public event DocumentEventHandler DocumentDeactivated;
		public event DocumentCancelEventHandler DocumentClosing;
		public event DocumentEventHandler DocumentClosed;
		public event PopupMenuShowingEventHandler PopupMenuShowing;
		/// <summary>
		/// These two events are never raised in this stub, which does not float documents;
		/// DevExpress raises them when a document is dragged out of the view or docked back into
		/// it.
		/// </summary>
		public event DocumentEventHandler EndFloating;
		public event DocumentEventHandler EndDocking;

		protected BaseView(IContainer container)
		{
			container?.Add(this);
			this.Documents = new DocumentCollection();
			this.FloatDocuments = new DocumentCollection();
			this.Controller = new BaseViewController(this);
			this.DocumentProperties = new DocumentProperties();
		}

		public DocumentCollection Documents { get; private set; }
		/// <summary>Floating documents: the stand-in keeps all documents on tabs, so this stays empty.</summary>
		public DocumentCollection FloatDocuments { get; private set; }
		public BaseViewController Controller { get; private set; }
		public DocumentProperties DocumentProperties { get; private set; }
		public BaseDocument ActiveDocument { get; protected set; }
		internal DocumentManager Manager { get; private set; }

		internal virtual void Attach(DocumentManager manager)
		{
			this.Manager = manager;
		}

		public abstract BaseDocument AddDocument(Control control);
		public abstract void ActivateDocument(Control control);
		internal abstract bool CloseDocument(BaseDocument document);

		protected void RaiseDocumentActivated(BaseDocument document) { this.DocumentActivated?.Invoke(this, new DocumentEventArgs(document)); }
		protected void RaiseDocumentDeactivated(BaseDocument document) { this.DocumentDeactivated?.Invoke(this, new DocumentEventArgs(document)); }
		protected void RaiseDocumentClosed(BaseDocument document) { this.DocumentClosed?.Invoke(this, new DocumentEventArgs(document)); }

		protected bool RaiseDocumentClosing(BaseDocument document)
		{
			var args = new DocumentCancelEventArgs(document);
			this.DocumentClosing?.Invoke(this, args);
			return !args.Cancel;
		}

		protected void RaisePopupMenuShowing(PopupMenuShowingEventArgs e)
		{
			this.PopupMenuShowing?.Invoke(this, e);
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
	/// <summary>A document on a tab; its tooltip shows on the tab.</summary>
	public class Document : BaseDocument
	{
		private string _tooltip;

		internal Document(Control control) : base(control) { }

		public string Tooltip
		{
			get { return _tooltip; }
			set { _tooltip = value; if(this.Page != null) { this.Page.ToolTipText = value; } }
		}
	}

	/// <summary>Shows the documents on the TabPages of a TabControl filling the manager's container control. A middle click or
	/// the tab's context menu closes a document; activating a document whose control has a bar manager merges its bars.</summary>
	public class TabbedView : BaseView
	{
		private TabControl _tabs;
		private BaseDocument _lastActive;
		private BarManager _mergedChildManager;

		public TabbedView() : this(null) { }

		public TabbedView(IContainer container) : base(container)
		{
		}

		internal override void Attach(DocumentManager manager)
		{
			base.Attach(manager);
			Control container = manager.ContainerControl;
			if((container == null) || (_tabs != null && _tabs.Parent == container))
			{
				return;
			}
			if(_tabs == null)
			{
				_tabs = new TabControl() { Dock = DockStyle.Fill, ShowToolTips = true, Visible = false, DrawMode = TabDrawMode.OwnerDrawFixed, Padding = new Point(20, 3) };
				_tabs.SelectedIndexChanged += (s, e) => this.OnSelectedTabChanged();
				_tabs.MouseUp += Tabs_MouseUp;
				_tabs.DrawItem += Tabs_DrawItem;
			}
			container.Controls.Add(_tabs);
			_tabs.BringToFront();
		}

		public override BaseDocument AddDocument(Control control)
		{
			BaseDocument existing;
			if(this.Documents.TryGetValue(control, out existing))
			{
				return existing;
			}
			Document document = new Document(control);
			TabPage page = new TabPage(document.Caption) { Tag = document };
			document.Page = page;
			if(control is Form form)
			{
				form.TopLevel = false;
				form.FormBorderStyle = FormBorderStyle.None;
				form.Visible = true;
			}
			control.Dock = DockStyle.Fill;
			control.TextChanged += (s, e) => page.Text = document.Caption;
			page.Controls.Add(control);
			this.Documents.Add(document);
			if(_tabs != null)
			{
				_tabs.TabPages.Add(page);
				_tabs.Visible = true;
			}
			return document;
		}

		public override void ActivateDocument(Control control)
		{
			BaseDocument document;
			if((_tabs == null) || !this.Documents.TryGetValue(control, out document))
			{
				return;
			}
			if(_tabs.SelectedTab != document.Page)
			{
				_tabs.SelectedTab = document.Page;
			}
			else if(_lastActive != document)
			{
				this.OnSelectedTabChanged();
			}
			control.Focus();
		}

		internal override bool CloseDocument(BaseDocument document)
		{
			if((document == null) || !this.Documents.Contains(document) || !this.RaiseDocumentClosing(document))
			{
				return false;
			}
			this.Documents.Remove(document);
			if(_lastActive == document)
			{
				this.UnmergeBars();
				this.RaiseDocumentDeactivated(document);
				_lastActive = null;
				this.ActiveDocument = null;
			}
			if(_tabs != null)
			{
				// the tab to show next is selected (or the tabs hidden) before the page goes, so the focus never rests on a removed page.
				int index = _tabs.TabPages.IndexOf(document.Page);
				if(_tabs.TabPages.Count <= 1)
				{
					_tabs.Visible = false;
				}
				else if(_tabs.SelectedTab == document.Page)
				{
					_tabs.SelectedIndex = index > 0 ? index - 1 : 1;
				}
				_tabs.TabPages.Remove(document.Page);
			}
			document.Page.Controls.Remove(document.Control);
			document.Page.Dispose();
			this.RaiseDocumentClosed(document);
			document.Control.Dispose();
			this.OnSelectedTabChanged();
			return true;
		}

		/// <summary>Raises DocumentDeactivated for the document left and DocumentActivated for the new one, and merges its bars.</summary>
		private void OnSelectedTabChanged()
		{
			BaseDocument current = _tabs?.SelectedTab?.Tag as BaseDocument;
			if(current == _lastActive)
			{
				return;
			}
			BaseDocument previous = _lastActive;
			_lastActive = current;
			this.ActiveDocument = current;
			if(previous != null)
			{
				this.UnmergeBars();
				this.RaiseDocumentDeactivated(previous);
			}
			if(current != null)
			{
				this.MergeBars(current);
				this.RaiseDocumentActivated(current);
			}
		}

		private void MergeBars(BaseDocument document)
		{
			BarManager parent = this.Manager?.MenuManager as BarManager;
			BarManager child = FindBarManager(document.Control);
			if((parent == null) || (child == null) || (child == parent))
			{
				return;
			}
			_mergedChildManager = child;
			parent.RaiseMerge(child);
		}

		private void UnmergeBars()
		{
			BarManager parent = this.Manager?.MenuManager as BarManager;
			if((parent == null) || (_mergedChildManager == null))
			{
				return;
			}
			BarManager child = _mergedChildManager;
			_mergedChildManager = null;
			parent.RaiseUnMerge(child);
		}

		private static BarManager FindBarManager(Control control)
		{
			if(control == null)
			{
				return null;
			}
			return BarManager.FindFor(control) ?? control.Controls.Cast<Control>().Select(FindBarManager).FirstOrDefault(m => m != null);
		}

		private BaseDocument GetDocumentAt(Point location)
		{
			for(int i = 0; i < _tabs.TabCount; i++)
			{
				if(_tabs.GetTabRect(i).Contains(location))
				{
					return _tabs.TabPages[i].Tag as BaseDocument;
				}
			}
			return null;
		}

		private void Tabs_MouseUp(object sender, MouseEventArgs e)
		{
			BaseDocument document = this.GetDocumentAt(e.Location);
			if(document == null)
			{
				return;
			}
			if(e.Button == MouseButtons.Middle)
			{
				this.Controller.Close(document);
			}
			else if(e.Button == MouseButtons.Right)
			{
				var menu = new BaseViewControllerMenu(document);
				menu.Add(BaseViewControllerCommand.Close, this);
				menu.Add(BaseViewControllerCommand.CloseAllButThis, this);
				this.RaisePopupMenuShowing(new PopupMenuShowingEventArgs(new BaseViewHitInfo(document), menu));
				menu.Show(_tabs, e.Location);
			}
		}

		/// <summary>Draws a tab: its document's image, then its caption.</summary>
		private void Tabs_DrawItem(object sender, DrawItemEventArgs e)
		{
			TabPage page = _tabs.TabPages[e.Index];
			BaseDocument document = page.Tag as BaseDocument;
			Rectangle bounds = e.Bounds;
			int textLeft = bounds.Left + 4;
			if(document?.Image != null)
			{
				e.Graphics.DrawImage(document.Image, new Rectangle(bounds.Left + 3, bounds.Top + (bounds.Height - 16) / 2, 16, 16));
				textLeft += 18;
			}
			TextRenderer.DrawText(e.Graphics, page.Text, e.Font, new Rectangle(textLeft, bounds.Top, bounds.Right - textLeft, bounds.Height), SystemColors.ControlText,
								  TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
		}
	}
}

namespace DevExpress.XtraEditors.ButtonPanel
{
	/// <summary>A button of a button panel.</summary>
	public interface IBaseButton
	{
		string Caption { get; }
		object Tag { get; }
	}
}

namespace DevExpress.Utils
{
	/// <summary>A button of a flyout panel's button panel.</summary>
	public class PeekFormButton : IBaseButton
	{
		public PeekFormButton(string caption, Image image, int imageIndex, ImageLocation imageLocation, DevExpress.XtraBars.Docking2010.ButtonStyle style, string toolTip,
							  bool useCaption, int width, bool visible, SuperToolTip superTip, bool enabled, bool isChecked, bool useImage, object tag, string name,
							  int groupIndex, bool isLeft)
		{
			// Only caption, image, tooltip, caption use, visibility, enabled state and tag are
			// kept. Image index and location, style, width, super tip, checked state, group and
			// side are ignored here, though DevExpress applies them.
			this.Caption = caption;
			this.Image = image;
			this.ToolTip = toolTip;
			this.UseCaption = useCaption;
			this.Visible = visible;
			this.Enabled = enabled;
			this.Tag = tag ?? name;
		}

		public string Caption { get; private set; }
		public Image Image { get; private set; }
		public string ToolTip { get; private set; }
		internal bool UseCaption { get; private set; }
		public bool Visible { get; private set; }
		public bool Enabled { get; private set; }
		public object Tag { get; private set; }
	}

	public class FlyoutPanelButtonClickEventArgs : EventArgs
	{
		public FlyoutPanelButtonClickEventArgs(IBaseButton button)
		{
			this.Button = button;
		}

		public IBaseButton Button { get; private set; }
	}

	public delegate void FlyoutPanelButtonClickEventHandler(object sender, FlyoutPanelButtonClickEventArgs e);

	public class FlyoutPanelBeakPanelOptions
	{
		public bool CloseOnOuterClick { get; set; } = true;
		public double Opacity { get; set; } = 1.0;
	}

	public class FlyoutPanelButtonOptions
	{
		internal event EventHandler Changed;
		private bool _showButtonPanel;

		public FlyoutPanelButtonOptions()
		{
			this.Buttons = new ButtonCollection(this);
		}

		public ButtonCollection Buttons { get; private set; }
		public bool ShowButtonPanel { get { return _showButtonPanel; } set { _showButtonPanel = value; OnChanged(); } }

		internal void OnChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}

		public class ButtonCollection : List<IBaseButton>
		{
			private readonly FlyoutPanelButtonOptions _owner;

			internal ButtonCollection(FlyoutPanelButtonOptions owner)
			{
				_owner = owner;
			}

			public new void AddRange(IEnumerable<IBaseButton> buttons)
			{
				base.AddRange(buttons);
				_owner.OnChanged();
			}
		}
	}

	public class FlyoutPanelState
	{
		private readonly FlyoutPanel _owner;

		internal FlyoutPanelState(FlyoutPanel owner)
		{
			_owner = owner;
		}

		public bool IsActive { get { return _owner.Visible; } }
	}

	/// <summary>A panel shown next to its owner control on demand (ShowBeakForm / HideBeakForm), with a row of buttons at its top.</summary>
	public class FlyoutPanel : Panel, ISupportInitialize
	{
		private readonly FlowLayoutPanel _buttonPanel;

		public event FlyoutPanelButtonClickEventHandler ButtonClick;

		public FlyoutPanel()
		{
			this.Visible = false;
			this.BorderStyle = BorderStyle.FixedSingle;
			this.OptionsBeakPanel = new FlyoutPanelBeakPanelOptions();
			this.OptionsButtonPanel = new FlyoutPanelButtonOptions();
			this.OptionsButtonPanel.Changed += (s, e) => this.FillButtonPanel();
			this.FlyoutPanelState = new FlyoutPanelState(this);
			_buttonPanel = new FlowLayoutPanel() { Dock = DockStyle.Top, Height = 26, FlowDirection = FlowDirection.RightToLeft, Visible = false };
			this.Controls.Add(_buttonPanel);
		}

		public FlyoutPanelBeakPanelOptions OptionsBeakPanel { get; private set; }
		public FlyoutPanelButtonOptions OptionsButtonPanel { get; private set; }
		public FlyoutPanelState FlyoutPanelState { get; private set; }
		public Control OwnerControl { get; set; }

		private void FillButtonPanel()
		{
			_buttonPanel.Controls.Clear();
			_buttonPanel.Visible = this.OptionsButtonPanel.ShowButtonPanel;
			foreach(IBaseButton button in this.OptionsButtonPanel.Buttons)
			{
				var peekButton = button as PeekFormButton;
				Button shown = new Button() { Text = button.Caption, Image = peekButton?.Image, AutoSize = true, FlatStyle = FlatStyle.Flat, Height = 22 };
				if((shown.Image != null) && (peekButton != null) && !peekButton.UseCaption)
				{
					shown.Text = string.Empty;
				}
				IBaseButton clicked = button;
				shown.Click += (s, e) => this.ButtonClick?.Invoke(this, new FlyoutPanelButtonClickEventArgs(clicked));
				_buttonPanel.Controls.Add(shown);
			}
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			_buttonPanel?.SendToBack();
		}

		/// <summary>Shows the panel on top of its siblings.</summary>
		public void ShowBeakForm()
		{
			// In this stub the panel is just shown in place, on top of its siblings, and
			// OwnerControl and OptionsBeakPanel are not used; DevExpress shows the content in a
			// beak form pointing at the owner control.
			this.Visible = true;
			this.BringToFront();
		}

		public void HideBeakForm()
		{
			this.Visible = false;
		}

		public void BeginInit() { }
		public void EndInit() { }
	}
}
