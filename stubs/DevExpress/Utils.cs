// Stand-in for the DevExpress.Utils types the designer uses (appearances, image collections, super tooltips, tooltip
// controller, flyout panel), built on Windows Forms: appearances are value holders that the owning control applies,
// ImageCollection wraps an ImageList, ToolTipController a System.Windows.Forms.ToolTip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum DefaultBoolean { True, False, Default }
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum VertAlignment { Default, Top, Center, Bottom }
	public enum WordWrap { Default, Wrap, NoWrap }
	public enum Trimming { Default, None, Character, Word, EllipsisPath }
	public enum FormatType { None, Numeric, DateTime, Custom }
	public enum ToolTipType { Default, Standard, SuperTip }
	public enum GroupElementLocation { Default, AfterText }

	/// <summary>Which values of an <see cref="AppearanceObject"/> are to be used.</summary>
	public class AppearanceOptions
	{
		public bool UseBackColor { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseFont { get; set; }
		public bool UseImage { get; set; }
		public bool UseTextOptions { get; set; }
	}

	/// <summary>Text layout values of an <see cref="AppearanceObject"/>.</summary>
	public class TextOptions
	{
		private readonly AppearanceObject _owner;
		private HorzAlignment _hAlignment;
		private VertAlignment _vAlignment;
		private WordWrap _wordWrap;
		private Trimming _trimming;

		public TextOptions(AppearanceObject owner) { _owner = owner; }
		public HorzAlignment HAlignment { get { return _hAlignment; } set { _hAlignment = value; _owner?.RaiseChanged(); } }
		public VertAlignment VAlignment { get { return _vAlignment; } set { _vAlignment = value; _owner?.RaiseChanged(); } }
		public WordWrap WordWrap { get { return _wordWrap; } set { _wordWrap = value; _owner?.RaiseChanged(); } }
		public Trimming Trimming { get { return _trimming; } set { _trimming = value; _owner?.RaiseChanged(); } }

		/// <summary>The text alignment of these options as a ContentAlignment (used for labels and buttons).</summary>
		internal ContentAlignment ToContentAlignment(ContentAlignment defaultAlignment)
		{
			if(_hAlignment == HorzAlignment.Default && _vAlignment == VertAlignment.Default)
			{
				return defaultAlignment;
			}
			int row = _vAlignment == VertAlignment.Top ? 0 : (_vAlignment == VertAlignment.Bottom ? 2 : 1);
			int column = _hAlignment == HorzAlignment.Near ? 0 : (_hAlignment == HorzAlignment.Far ? 2 : (_hAlignment == HorzAlignment.Center ? 1 : 0));
			return (ContentAlignment)(1 << (row * 4 + column));
		}
	}

	/// <summary>Colors, font, image and text options of a visual element. Raises Changed so the owner can apply them.</summary>
	public class AppearanceObject
	{
		private Color _backColor = Color.Empty, _backColor2 = Color.Empty, _foreColor = Color.Empty;
		private Font _font;
		private Image _image;

		public event EventHandler Changed;

		public AppearanceObject()
		{
			this.Options = new AppearanceOptions();
			this.TextOptions = new TextOptions(this);
		}

		public Color BackColor { get { return _backColor; } set { _backColor = value; this.Options.UseBackColor = true; RaiseChanged(); } }
		public Color BackColor2 { get { return _backColor2; } set { _backColor2 = value; RaiseChanged(); } }
		public Color ForeColor { get { return _foreColor; } set { _foreColor = value; this.Options.UseForeColor = true; RaiseChanged(); } }
		public Font Font { get { return _font; } set { _font = value; this.Options.UseFont = value != null; RaiseChanged(); } }
		public Image Image { get { return _image; } set { _image = value; this.Options.UseImage = value != null; RaiseChanged(); } }
		public AppearanceOptions Options { get; private set; }
		public TextOptions TextOptions { get; private set; }

		internal void RaiseChanged()
		{
			this.Changed?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>Applies the set colors and font to the control specified.</summary>
		internal void ApplyTo(Control control)
		{
			if(control == null)
			{
				return;
			}
			if(!_backColor.IsEmpty)
			{
				control.BackColor = _backColor;
			}
			if(!_foreColor.IsEmpty)
			{
				control.ForeColor = _foreColor;
			}
			if(_font != null)
			{
				control.Font = _font;
			}
		}
	}

	/// <summary>An appearance that designer code creates for editor buttons.</summary>
	public class SerializableAppearanceObject : AppearanceObject
	{
	}

	/// <summary>A key combination, shown and handled as Keys.</summary>
	public class KeyShortcut
	{
		public KeyShortcut(Keys key) { this.Key = key; }
		public Keys Key { get; private set; }
	}

	/// <summary>The serialized image stream of an image collection; designer code reads it from resources.</summary>
	[Serializable]
	public class ImageCollectionStreamer
	{
	}

	/// <summary>The images of an <see cref="ImageCollection"/>, with a key name per image.</summary>
	public class ImageCollectionImages : IEnumerable<Image>
	{
		private readonly ImageList _imageList;

		internal ImageCollectionImages(ImageList imageList) { _imageList = imageList; }
		public int Count { get { return _imageList.Images.Count; } }
		public Image this[int index] { get { return _imageList.Images[index]; } }
		public void SetKeyName(int index, string name) { _imageList.Images.SetKeyName(index, name); }
		public void Add(Image image) { _imageList.Images.Add(image); }
		public IEnumerator<Image> GetEnumerator() { return _imageList.Images.Cast<Image>().GetEnumerator(); }
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>A collection of images (icons of trees, grids and combo boxes), kept in an ImageList.</summary>
	public class ImageCollection : Component, ISupportInitialize
	{
		private readonly ImageList _imageList;

		public ImageCollection() : this(null) { }

		public void BeginInit() { }
		public void EndInit() { }

		public ImageCollection(IContainer container)
		{
			container?.Add(this);
			_imageList = new ImageList() { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
			this.Images = new ImageCollectionImages(_imageList);
		}

		/// <summary>Inserts the image under the name specified at the index specified; missing positions before it are filled with empty images.</summary>
		public void InsertImage(Image image, string name, Type resourceType, int index)
		{
			while(_imageList.Images.Count < index)
			{
				_imageList.Images.Add(new Bitmap(_imageList.ImageSize.Width, _imageList.ImageSize.Height));
			}
			Image toAdd = image ?? new Bitmap(_imageList.ImageSize.Width, _imageList.ImageSize.Height);
			if(index >= _imageList.Images.Count)
			{
				_imageList.Images.Add(name, toAdd);
			}
			else
			{
				// ImageList has no insert: rebuild it with the image at its place.
				List<KeyValuePair<string, Image>> current = new List<KeyValuePair<string, Image>>();
				for(int i = 0; i < _imageList.Images.Count; i++)
				{
					current.Add(new KeyValuePair<string, Image>(_imageList.Images.Keys[i], _imageList.Images[i]));
				}
				current.Insert(index, new KeyValuePair<string, Image>(name, toAdd));
				_imageList.Images.Clear();
				foreach(var pair in current)
				{
					_imageList.Images.Add(pair.Key ?? string.Empty, pair.Value);
				}
			}
		}

		public ImageCollectionImages Images { get; private set; }
		public ImageCollectionStreamer ImageStream { get; set; }
		/// <summary>The ImageList holding the images, for the WinForms controls showing them.</summary>
		internal ImageList ImageList { get { return _imageList; } }

		/// <summary>Gets the ImageList to use for an image source that is either an ImageCollection or an ImageList.</summary>
		internal static ImageList ToImageList(object images)
		{
			if(images is ImageCollection collection)
			{
				return collection.ImageList;
			}
			return images as ImageList;
		}
	}

	#region super tooltips
	/// <summary>Base of the items of a <see cref="SuperToolTip"/>.</summary>
	public abstract class BaseToolTipItem
	{
		public int LeftIndent { get; set; }
		internal abstract string GetText();
	}

	public class ToolTipItem : BaseToolTipItem
	{
		public string Text { get; set; }
		internal override string GetText() { return this.Text; }
	}

	public class ToolTipTitleItem : ToolTipItem
	{
	}

	public class ToolTipSeparatorItem : BaseToolTipItem
	{
		internal override string GetText() { return string.Empty; }
	}

	public class ToolTipItemCollection : List<BaseToolTipItem>
	{
		public ToolTipItem Add(string text)
		{
			ToolTipItem toReturn = new ToolTipItem() { Text = text };
			base.Add(toReturn);
			return toReturn;
		}
	}

	/// <summary>A multi-part tooltip, shown as the plain text of its items, one per line.</summary>
	public class SuperToolTip
	{
		public SuperToolTip() { this.Items = new ToolTipItemCollection(); }
		public ToolTipItemCollection Items { get; private set; }
		public DefaultBoolean AllowHtmlText { get; set; }

		/// <summary>The tooltip as plain text.</summary>
		public override string ToString()
		{
			return string.Join(Environment.NewLine, this.Items.Select(i => i.GetText()));
		}
	}
	#endregion

	#region tooltip controller
	/// <summary>Tooltip information for an object under the mouse, handed back in GetActiveObjectInfo.</summary>
	public class ToolTipControlInfo
	{
		public ToolTipControlInfo(object obj, string text)
		{
			this.Object = obj;
			this.Text = text;
		}

		public object Object { get; private set; }
		public string Text { get; set; }
		public SuperToolTip SuperTip { get; set; }
	}

	public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
	{
		public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
		{
			this.SelectedControl = selectedControl;
			this.ControlMousePosition = controlMousePosition;
		}

		public Control SelectedControl { get; private set; }
		public Point ControlMousePosition { get; private set; }
		public ToolTipControlInfo Info { get; set; }
	}

	public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

	/// <summary>Shows tooltips for the controls that use it, through a System.Windows.Forms.ToolTip. Controls with a super tip
	/// register themselves; for other controls GetActiveObjectInfo is asked on mouse move.</summary>
	public class ToolTipController : Component
	{
		private readonly ToolTip _toolTip;
		private readonly HashSet<Control> _askingControls;
		private string _lastShownText;

		public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;
		/// <summary>Raised for a click on a link in a tooltip; the plain-text WinForms tooltip shows no clickable links, so it isn't raised.</summary>
		public event HyperlinkClickEventHandler HyperlinkClick;

		public ToolTipController() : this(null) { }

		public ToolTipController(IContainer container)
		{
			container?.Add(this);
			_toolTip = new ToolTip();
			_askingControls = new HashSet<Control>();
		}

		public ToolTipType ToolTipType { get; set; }
		public int AutoPopDelay { get { return _toolTip.AutoPopDelay; } set { _toolTip.AutoPopDelay = value; } }
		public int InitialDelay { get { return _toolTip.InitialDelay; } set { _toolTip.InitialDelay = value; } }
		public int ReshowDelay { get { return _toolTip.ReshowDelay; } set { _toolTip.ReshowDelay = value; } }
		/// <summary>Kept as a value: a WinForms tooltip closes when the mouse leaves the control.</summary>
		public bool KeepWhileHovered { get; set; }

		/// <summary>Sets the fixed tooltip text of the control specified.</summary>
		internal void SetToolTip(Control control, string text)
		{
			if(control != null)
			{
				_toolTip.SetToolTip(control, text);
			}
		}

		/// <summary>Makes the controller ask GetActiveObjectInfo for the tooltip of the control specified.</summary>
		internal void AttachAskingControl(Control control)
		{
			if((control == null) || !_askingControls.Add(control))
			{
				return;
			}
			control.MouseMove += (s, e) => AskAndShow(control, e.Location);
			control.MouseLeave += (s, e) => { _toolTip.Hide(control); _lastShownText = null; };
		}

		private void AskAndShow(Control control, Point location)
		{
			var handler = this.GetActiveObjectInfo;
			if(handler == null)
			{
				return;
			}
			var args = new ToolTipControllerGetActiveObjectInfoEventArgs(control, location);
			handler(this, args);
			string text = args.Info == null ? null : (args.Info.SuperTip != null ? args.Info.SuperTip.ToString() : args.Info.Text);
			if(text == _lastShownText)
			{
				return;
			}
			_lastShownText = text;
			if(string.IsNullOrEmpty(text))
			{
				_toolTip.Hide(control);
			}
			else
			{
				_toolTip.Show(text, control, location.X + 12, location.Y + 18);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_toolTip.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	#endregion

	#region hyperlinks
	public class HyperlinkClickEventArgs : EventArgs
	{
		public string Link { get; set; }
		public string Text { get; set; }
	}

	public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
	#endregion
}
