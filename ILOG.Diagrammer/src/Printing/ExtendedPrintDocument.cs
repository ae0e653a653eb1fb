namespace ILOG.Diagrammer.Printing
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Printing;

	/// <summary>
	/// A print document of several pages: it prints on each page, inside the margins, the part
	/// of the document a subclass draws (<see cref="OnPrintPageContent"/>), and, when
	/// <see cref="MustPrintFrame"/> is set, a frame with the document name and file above it and
	/// the page number below it.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public abstract class ExtendedPrintDocument : PrintDocument
	{
		private int _pages = 1;
		private int _pageIndex;
		private int _lastPageIndex;
		private bool _mustPrintFrame;
		private bool _overThenDown;
		private string _file;
		private RectangleF _clientPrintingArea = RectangleF.Empty;

		protected ExtendedPrintDocument()
		{
		}

		/// <summary>
		/// The file of the printed document, shown in the frame.
		/// </summary>
		[DefaultValue(null)]
		public string File
		{
			get { return _file; }
			set { _file = value; }
		}

		/// <summary>
		/// Whether a frame with the document name, file and page number is printed around the
		/// content of each page.
		/// </summary>
		[DefaultValue(false)]
		public bool MustPrintFrame
		{
			get { return _mustPrintFrame; }
			set
			{
				if (_mustPrintFrame != value)
				{
					_mustPrintFrame = value;
					_clientPrintingArea = RectangleF.Empty;
					OnClientPrintAreaChanged();
				}
			}
		}

		/// <summary>
		/// Whether the pages are numbered along the rows first (over, then down) rather than
		/// along the columns first.
		/// </summary>
		[DefaultValue(false)]
		public bool IsOverThenDownOrder
		{
			get { return _overThenDown; }
			set { _overThenDown = value; }
		}

		/// <summary>
		/// The number of pages of the document.
		/// </summary>
		[Browsable(false)]
		public int Pages
		{
			get { return _pages; }
		}

		/// <summary>
		/// Sets the number of pages (done by the subclass when it paginates).
		/// </summary>
		protected void SetPages(int pages)
		{
			_pages = Math.Max(1, pages);
		}

		/// <summary>
		/// The index (from 0) of the page being printed.
		/// </summary>
		[Browsable(false)]
		public int PageIndex
		{
			get { return _pageIndex; }
		}

		/// <summary>
		/// The area of a page the content is printed in (in hundredths of an inch): the area
		/// inside the margins, less the header and footer of the frame.
		/// </summary>
		[Browsable(false)]
		public RectangleF ClientPrintingArea
		{
			get
			{
				if (_clientPrintingArea.IsEmpty)
					_clientPrintingArea = ComputeClientPrintingArea(GetDefaultMarginBounds());
				return _clientPrintingArea;
			}
		}

		/// <summary>
		/// Called when <see cref="ClientPrintingArea"/> has changed.
		/// </summary>
		internal virtual void OnClientPrintAreaChanged()
		{
		}

		/// <summary>
		/// Recomputes <see cref="ClientPrintingArea"/> from the default page settings (after they
		/// were edited).
		/// </summary>
		internal void ResetClientPrintingArea()
		{
			_clientPrintingArea = RectangleF.Empty;
			OnClientPrintAreaChanged();
		}

		/// <summary>
		/// The margin bounds of the default page settings, or those of a letter page with
		/// one-inch margins when no printer is installed.
		/// </summary>
		private Rectangle GetDefaultMarginBounds()
		{
			try
			{
				PageSettings settings = DefaultPageSettings;
				Rectangle bounds = settings.Bounds;
				System.Drawing.Printing.Margins margins = settings.Margins;
				return new Rectangle(bounds.Left + margins.Left, bounds.Top + margins.Top,
					bounds.Width - margins.Left - margins.Right, bounds.Height - margins.Top - margins.Bottom);
			}
			catch (InvalidPrinterException)
			{
				return new Rectangle(100, 100, 650, 900);
			}
		}

		private float FrameTextHeight
		{
			get { return _mustPrintFrame ? SystemFonts.DefaultFont.GetHeight(100f) + 10f : 0f; }
		}

		private RectangleF ComputeClientPrintingArea(Rectangle marginBounds)
		{
			float frameTextHeight = FrameTextHeight;
			return new RectangleF(marginBounds.X, marginBounds.Y + frameTextHeight,
				marginBounds.Width, Math.Max(1f, marginBounds.Height - 2 * frameTextHeight));
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			_pageIndex = 0;
			_lastPageIndex = int.MaxValue;
			if (PrinterSettings.PrintRange == PrintRange.SomePages)
			{
				_pageIndex = Math.Max(0, PrinterSettings.FromPage - 1);
				_lastPageIndex = Math.Max(_pageIndex, PrinterSettings.ToPage - 1);
			}
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			RectangleF area = ComputeClientPrintingArea(e.MarginBounds);
			if (area != _clientPrintingArea)
			{
				_clientPrintingArea = area;
				OnClientPrintAreaChanged();
			}
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.GraphicsState state = g.Save();
			try
			{
				g.SetClip(_clientPrintingArea);
				OnPrintPageContent(e);
			}
			finally
			{
				g.Restore(state);
			}
			if (_mustPrintFrame)
				PrintFrame(e);
			_pageIndex++;
			e.HasMorePages = _pageIndex < _pages && _pageIndex <= _lastPageIndex;
		}

		/// <summary>
		/// Prints the content of the page <see cref="PageIndex"/> in
		/// <see cref="ClientPrintingArea"/>.
		/// </summary>
		protected virtual void OnPrintPageContent(PrintPageEventArgs e)
		{
		}

		/// <summary>
		/// The page number printed in the frame.
		/// </summary>
		protected internal virtual string FormatPageIndex()
		{
			return (_pageIndex + 1).ToString();
		}

		private void PrintFrame(PrintPageEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle bounds = e.MarginBounds;
			Font font = SystemFonts.DefaultFont;
			using (Pen pen = new Pen(Color.Black, 0f))
			using (StringFormat left = new StringFormat())
			using (StringFormat right = new StringFormat())
			{
				right.Alignment = StringAlignment.Far;
				g.DrawRectangle(pen, bounds);
				float frameTextHeight = FrameTextHeight;
				g.DrawLine(pen, bounds.Left, bounds.Top + frameTextHeight, bounds.Right, bounds.Top + frameTextHeight);
				g.DrawLine(pen, bounds.Left, bounds.Bottom - frameTextHeight, bounds.Right, bounds.Bottom - frameTextHeight);
				RectangleF header = new RectangleF(bounds.Left + 5, bounds.Top + 5, bounds.Width - 10, frameTextHeight - 5);
				RectangleF footer = new RectangleF(bounds.Left + 5, bounds.Bottom - frameTextHeight + 5, bounds.Width - 10, frameTextHeight - 5);
				g.DrawString(DocumentName ?? "", font, Brushes.Black, header, left);
				if (!string.IsNullOrEmpty(_file))
					g.DrawString(_file, font, Brushes.Black, header, right);
				g.DrawString(DateTime.Now.ToString(), font, Brushes.Black, footer, left);
				g.DrawString(FormatPageIndex() + " / " + _pages, font, Brushes.Black, footer, right);
			}
		}
	}

	/// <summary>
	/// The page setup dialog of a <see cref="DiagramPrintDocument"/>: the paper, orientation and
	/// margins of its pages.
	/// </summary>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class DiagramPageSetupDialog : Component
	{
		private DiagramPrintDocument _document;

		/// <summary>
		/// The document whose page settings are edited.
		/// </summary>
		[DefaultValue(null)]
		public DiagramPrintDocument Document
		{
			get { return _document; }
			set { _document = value; }
		}

		public System.Windows.Forms.DialogResult ShowDialog()
		{
			return ShowDialog(null);
		}

		public System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window owner)
		{
			using (System.Windows.Forms.PageSetupDialog dialog = new System.Windows.Forms.PageSetupDialog())
			{
				dialog.Document = _document;
				System.Windows.Forms.DialogResult result = owner != null ? dialog.ShowDialog(owner) : dialog.ShowDialog();
				if (result == System.Windows.Forms.DialogResult.OK && _document != null)
					_document.ResetClientPrintingArea();
				return result;
			}
		}
	}
}
