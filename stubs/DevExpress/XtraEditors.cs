// Stand-in for the DevExpress XtraEditors container and static controls the designer uses (XtraUserControl, XtraForm,
// XtraMessageBox, SimpleButton, DropDownButton, LabelControl, HyperlinkLabelControl, GroupControl, PanelControl,
// XtraScrollableControl, SplitContainerControl, SplitterControl), built on Windows Forms: UserControl, Form, MessageBox,
// Button, LinkLabel, GroupBox, Panel, SplitContainer and Splitter.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
	public enum SplitFixedPanel { None, Panel1, Panel2 }
	public enum SplitCollapsePanel { None, Panel1, Panel2 }
	public enum SplitPanelVisibility { Both, Panel1, Panel2 }
	public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
	public enum ImageAlignToText { None, LeftCenter }
	public enum DropDownArrowStyle { Default, Show, Hide, ShowFocusRectangle }
	public enum ImageLocation { Default, MiddleCenter }

	/// <summary>The user control all designer tabs and panes derive from.</summary>
	public class XtraUserControl : UserControl
	{
		public XtraUserControl()
		{
			this.LookAndFeel = new UserLookAndFeel(this);
			this.Appearance = new AppearanceObject();
			this.Appearance.Changed += (s, e) =>
				{
					if(this.Appearance.Options.UseForeColor)
					{
						this.ForeColor = this.Appearance.ForeColor;
					}
					if(this.Appearance.Options.UseBackColor)
					{
						this.BackColor = this.Appearance.BackColor;
					}
				};
		}

		[Browsable(false)]
		public UserLookAndFeel LookAndFeel { get; private set; }

		/// <summary>The colors of the control: a fore/back color set here is applied to the control.</summary>
		public AppearanceObject Appearance { get; private set; }
	}

	/// <summary>The form all designer windows and dialogs derive from.</summary>
	public class XtraForm : Form
	{
		public XtraForm()
		{
			this.LookAndFeel = new UserLookAndFeel(this);
		}

		[Browsable(false)]
		public UserLookAndFeel LookAndFeel { get; private set; }
	}

	/// <summary>Message boxes, shown with System.Windows.Forms.MessageBox.</summary>
	public static class XtraMessageBox
	{
		/// <summary>
		/// In this stub these show a plain Windows Forms message box, not the skinned dialog
		/// DevExpress draws, so look-and-feel settings never reach it.
		/// </summary>
		public static DialogResult Show(string text) { return MessageBox.Show(text); }
		public static DialogResult Show(string text, string caption) { return MessageBox.Show(text, caption); }
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(text, caption, buttons); }
		public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(text, caption, buttons, icon); }
		public static DialogResult Show(IWin32Window owner, string text) { return MessageBox.Show(owner, text); }
		public static DialogResult Show(IWin32Window owner, string text, string caption) { return MessageBox.Show(owner, text, caption); }
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons) { return MessageBox.Show(owner, text, caption, buttons); }
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return MessageBox.Show(owner, text, caption, buttons, icon); }
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
		{
			return MessageBox.Show(owner, text, caption, buttons, icon, defaultButton);
		}
	}

	/// <summary>A panel that scrolls its contents.</summary>
	public class XtraScrollableControl : Panel
	{
		public XtraScrollableControl()
		{
			this.AutoScroll = true;
		}
	}

	/// <summary>Image settings of buttons and bar items.</summary>
	public class ImageOptions
	{
		private Image _image;
		private int _imageIndex = -1;

		internal event EventHandler Changed;

		public Image Image { get { return _image; } set { _image = value; this.Changed?.Invoke(this, EventArgs.Empty); } }
		public int ImageIndex { get { return _imageIndex; } set { _imageIndex = value; this.Changed?.Invoke(this, EventArgs.Empty); } }
		public object Images { get; set; }
		public ImageLocation Location { get; set; }

		/// <summary>The image to show: the Image, or the ImageIndex-th image of Images.</summary>
		internal Image GetImage()
		{
			if(_image != null)
			{
				return _image;
			}
			ImageList list = ImageCollection.ToImageList(this.Images);
			if((list != null) && (_imageIndex >= 0) && (_imageIndex < list.Images.Count))
			{
				return list.Images[_imageIndex];
			}
			return null;
		}
	}

	/// <summary>A push button.</summary>
	public class SimpleButton : Button
	{
		public SimpleButton()
		{
			this.ImageOptions = new ImageOptions();
			this.ImageOptions.Changed += (s, e) => base.Image = this.ImageOptions.GetImage();
			this.Appearance = new AppearanceObject();
			this.Appearance.Changed += (s, e) => ApplyAppearance();
			this.UseVisualStyleBackColor = true;
			this.TextImageRelation = TextImageRelation.ImageBeforeText;
		}

		private void ApplyAppearance()
		{
			this.Appearance.ApplyTo(this);
			this.TextAlign = this.Appearance.TextOptions.ToContentAlignment(ContentAlignment.MiddleCenter);
		}

		public ImageOptions ImageOptions { get; private set; }
		public AppearanceObject Appearance { get; private set; }
		public DefaultBoolean ShowFocusRectangle { get; set; }

		/// <summary>The border style; NoBorder gives a flat button without a border.</summary>
		public BorderStyles ButtonStyle
		{
			get { return this.FlatStyle == FlatStyle.Flat ? BorderStyles.NoBorder : BorderStyles.Default; }
			set
			{
				if(value == BorderStyles.NoBorder)
				{
					this.FlatStyle = FlatStyle.Flat;
					this.FlatAppearance.BorderSize = 0;
				}
				else
				{
					this.FlatStyle = FlatStyle.Standard;
				}
			}
		}

		protected override bool ShowFocusCues
		{
			get { return this.ShowFocusRectangle != DefaultBoolean.False && base.ShowFocusCues; }
		}
	}

	/// <summary>A button that shows a popup menu (its DropDownControl) when clicked.</summary>
	public class DropDownButton : SimpleButton
	{
		private DropDownArrowStyle _arrowStyle;

		public DropDownArrowStyle DropDownArrowStyle
		{
			get { return _arrowStyle; }
			set { _arrowStyle = value; this.Invalidate(); }
		}

		public DevExpress.XtraBars.PopupMenu DropDownControl { get; set; }

		/// <summary>
		/// Any click opens the menu in this stub; DevExpress opens it only from the arrow part and
		/// raises Click for the rest, unless ActAsDropDown is set.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if(this.DropDownControl != null)
			{
				this.DropDownControl.ShowPopup(this.PointToScreen(new Point(0, this.Height)));
			}
		}

		protected override void OnPaint(PaintEventArgs pevent)
		{
			base.OnPaint(pevent);
			if((_arrowStyle == DropDownArrowStyle.Hide) || (this.DropDownControl == null))
			{
				return;
			}
			// a small down arrow at the right side.
			int x = this.Width - 12;
			int y = this.Height / 2 - 1;
			using(Brush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
			{
				pevent.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 6, y), new Point(x + 3, y + 3) });
			}
		}
	}

	/// <summary>A label. Its text may hold simple markup (&lt;b&gt;, &lt;br&gt;, &lt;href=url&gt;text&lt;/href&gt;): tags are taken out
	/// of the shown text and each href becomes a link that raises HyperlinkClick.</summary>
	public class LabelControl : LinkLabel
	{
		private static readonly Regex _tagFinder = new Regex(@"<(/?)([a-zA-Z]+)(=([^>]*))?>", RegexOptions.Compiled);
		private LabelAutoSizeMode _autoSizeMode;
		private SuperToolTip _superTip;
		private ToolTipController _toolTipController;

		public event HyperlinkClickEventHandler HyperlinkClick;

		public LabelControl()
		{
			this.Appearance = new AppearanceObject();
			this.Appearance.Changed += (s, e) => ApplyAppearance();
			this.AutoSize = true;
			this.LinkBehavior = LinkBehavior.HoverUnderline;
			this.Links.Clear();
		}

		private void ApplyAppearance()
		{
			this.Appearance.ApplyTo(this);
			if(this.Appearance.Image != null)
			{
				this.Image = this.Appearance.Image;
				this.ImageAlign = ContentAlignment.MiddleLeft;
				this.Padding = new Padding(this.Appearance.Image.Width + 4, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
			}
			this.TextAlign = this.Appearance.TextOptions.ToContentAlignment(ContentAlignment.TopLeft);
			if(this.Appearance.TextOptions.WordWrap == WordWrap.Wrap)
			{
				this.AutoSize = false;
			}
		}

		/// <summary>The text, set with its markup; the text read is the one shown, with the markup taken out, as Mono's label paints and
		/// measures the text it reads.</summary>
		public override string Text
		{
			get { return base.Text; }
			set
			{
				SetShownText(value ?? string.Empty);
			}
		}

		private void SetShownText(string rawText)
		{
			StringBuilder shown = new StringBuilder();
			List<Tuple<int, int, string>> links = new List<Tuple<int, int, string>>();
			int position = 0;
			int linkStart = -1;
			string linkTarget = null;
			foreach(Match m in _tagFinder.Matches(rawText))
			{
				shown.Append(rawText, position, m.Index - position);
				position = m.Index + m.Length;
				string tag = m.Groups[2].Value.ToLowerInvariant();
				bool closing = m.Groups[1].Value == "/";
				if(tag == "br")
				{
					shown.Append(Environment.NewLine);
				}
				else if(tag == "href")
				{
					if(closing)
					{
						if(linkStart >= 0)
						{
							links.Add(Tuple.Create(linkStart, shown.Length - linkStart, linkTarget));
						}
						linkStart = -1;
					}
					else
					{
						linkStart = shown.Length;
						linkTarget = m.Groups[4].Value.Trim('"', '\'');
					}
				}
			}
			shown.Append(rawText, position, rawText.Length - position);
			base.Text = shown.ToString();
			this.Links.Clear();
			foreach(var link in links)
			{
				this.Links.Add(link.Item1, link.Item2, link.Item3);
			}
			if((links.Count == 0) && (this is HyperlinkLabelControl) && (shown.Length > 0))
			{
				// a hyperlink label without markup is one link as a whole.
				this.Links.Add(0, shown.Length, null);
			}
		}

		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked(e);
			this.HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs() { Link = e.Link.LinkData as string, Text = base.Text });
		}

		public AppearanceObject Appearance { get; private set; }
		/// <summary>
		/// In this stub this is stored but never read, and markup is always taken out of Text;
		/// DevExpress parses the markup only when this is true and otherwise shows the tags as
		/// typed.
		/// </summary>
		public bool AllowHtmlString { get; set; }
		public ImageAlignToText ImageAlignToText { get; set; }

		public LabelAutoSizeMode AutoSizeMode
		{
			get { return _autoSizeMode; }
			set
			{
				_autoSizeMode = value;
				this.AutoSize = (value == LabelAutoSizeMode.Default) || (value == LabelAutoSizeMode.Horizontal);
			}
		}

		public SuperToolTip SuperTip
		{
			get { return _superTip; }
			set { _superTip = value; _toolTipController?.SetToolTip(this, value?.ToString()); }
		}

		public ToolTipController ToolTipController
		{
			get { return _toolTipController; }
			set { _toolTipController = value; _toolTipController?.SetToolTip(this, _superTip?.ToString()); }
		}
	}

	/// <summary>A label shown as a hyperlink.</summary>
	public class HyperlinkLabelControl : LabelControl
	{
	}

	/// <summary>A group box with a caption.</summary>
	public class GroupControl : GroupBox, ISupportInitialize
	{
		public GroupControl()
		{
			this.Appearance = new AppearanceObject();
			this.Appearance.Changed += (s, e) => this.Appearance.ApplyTo(this);
		}

		public AppearanceObject Appearance { get; private set; }
		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>A panel with a border.</summary>
	public class PanelControl : Panel, ISupportInitialize
	{
		public PanelControl()
		{
			base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		}

		public new BorderStyles BorderStyle
		{
			get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Default; }
			set { base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
		}

		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>One of the two panels of a <see cref="SplitContainerControl"/>.</summary>
	public class SplitGroupPanel : Panel, ISupportInitialize
	{
		public void BeginInit() { }
		public void EndInit() { }
	}

	/// <summary>Two panels with a movable splitter between them, on a SplitContainer.</summary>
	public class SplitContainerControl : Control, ISupportInitialize
	{
		private readonly SplitContainer _splitContainer;
		private SplitFixedPanel _fixedPanel = SplitFixedPanel.Panel1;
		private SplitPanelVisibility _panelVisibility;
		private int _splitterPosition = -1;

		public SplitContainerControl()
		{
			_splitContainer = new SplitContainer() { Dock = DockStyle.Fill, FixedPanel = System.Windows.Forms.FixedPanel.Panel1 };
			this.Panel1 = new SplitGroupPanel() { Dock = DockStyle.Fill };
			this.Panel2 = new SplitGroupPanel() { Dock = DockStyle.Fill };
			_splitContainer.Panel1.Controls.Add(this.Panel1);
			_splitContainer.Panel2.Controls.Add(this.Panel2);
			_splitContainer.SplitterMoved += (s, e) => { if(_splitterPosition >= 0) { _splitterPosition = GetCurrentPosition(); } };
			this.Controls.Add(_splitContainer);
		}

		public SplitGroupPanel Panel1 { get; private set; }
		public SplitGroupPanel Panel2 { get; private set; }
		/// <summary>
		/// In this stub this is stored only and no collapse button appears, unlike DevExpress,
		/// which shows one on the splitter for the named panel.
		/// </summary>
		public SplitCollapsePanel CollapsePanel { get; set; }

		/// <summary>True for panels side by side (the default), false for panels above each other.</summary>
		public bool Horizontal
		{
			get { return _splitContainer.Orientation == Orientation.Vertical; }
			set { _splitContainer.Orientation = value ? Orientation.Vertical : Orientation.Horizontal; ApplySplitterPosition(); }
		}

		public SplitFixedPanel FixedPanel
		{
			get { return _fixedPanel; }
			set
			{
				_fixedPanel = value;
				_splitContainer.FixedPanel = value == SplitFixedPanel.Panel1 ? System.Windows.Forms.FixedPanel.Panel1 :
						(value == SplitFixedPanel.Panel2 ? System.Windows.Forms.FixedPanel.Panel2 : System.Windows.Forms.FixedPanel.None);
				ApplySplitterPosition();
			}
		}

		public SplitPanelVisibility PanelVisibility
		{
			get { return _panelVisibility; }
			set
			{
				_panelVisibility = value;
				_splitContainer.Panel1Collapsed = value == SplitPanelVisibility.Panel2;
				_splitContainer.Panel2Collapsed = value == SplitPanelVisibility.Panel1;
			}
		}

		/// <summary>The size of the fixed panel (Panel2 when that one is fixed, else Panel1).</summary>
		public int SplitterPosition
		{
			get { return _splitterPosition >= 0 ? _splitterPosition : GetCurrentPosition(); }
			set { _splitterPosition = value; ApplySplitterPosition(); }
		}

		private int GetCurrentPosition()
		{
			int total = _splitContainer.Orientation == Orientation.Vertical ? _splitContainer.Width : _splitContainer.Height;
			return _fixedPanel == SplitFixedPanel.Panel2 ? total - _splitContainer.SplitterDistance - _splitContainer.SplitterWidth : _splitContainer.SplitterDistance;
		}

		private void ApplySplitterPosition()
		{
			if(_splitterPosition < 0)
			{
				return;
			}
			int total = _splitContainer.Orientation == Orientation.Vertical ? _splitContainer.Width : _splitContainer.Height;
			int distance = _fixedPanel == SplitFixedPanel.Panel2 ? total - _splitterPosition - _splitContainer.SplitterWidth : _splitterPosition;
			if((total > 0) && (distance > _splitContainer.Panel1MinSize) && (distance < total - _splitContainer.Panel2MinSize))
			{
				try
				{
					_splitContainer.SplitterDistance = distance;
				}
				catch(InvalidOperationException)
				{
					// the size isn't known yet; applied again on resize.
				}
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ApplySplitterPosition();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			ApplySplitterPosition();
		}

		public void BeginInit() { }
		public void EndInit() { ApplySplitterPosition(); }
	}

	/// <summary>A splitter that resizes the docked control before it.</summary>
	public class SplitterControl : Splitter
	{
	}
}
