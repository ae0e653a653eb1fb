namespace ILOG.Diagrammer.Printing {
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Drawing.Printing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Xml.Serialization;

	using ILOG.Diagrammer.Util;
	using ILOG.Diagrammer.Design;

	/// <summary>
	/// Represents an <see cref="ExtendedPrintDocument"/> to print
	/// a <see cref="GraphicContainer"/> (diagram)
	/// </summary>
	/// <example>
	/// The following code shows how to print a diagram
	/// <code>
	/// // Access the diagram data model.
	/// GraphicContainer model = _diagram.Content;
	/// // Creates a print document.
	/// DiagramPrintDocument document = new DiagramPrintDocument(model);
	/// // Creates a dialog for selecting printer.
	/// PrintDialog dialog = new PrintDialog();
	/// dialog.Document = document;
	/// // Print the whole model.
	/// document.PrintAll = true;
	/// if (dialog.ShowDialog() == DialogResult.OK) {
	///    // Prints.
	///  document.Print();
	/// }	
	/// </code>
	/// </example>
	[DesignTimeVisible(false), ToolboxItem(false)]
	public class DiagramPrintDocument : ExtendedPrintDocument
	{
		/// <summary>
		/// This field holds the content to print
		/// </summary>
		GraphicContainer _content = null;
        /// <summary>
        /// This field holds the area to print in the content
        /// </summary>
        Rectangle2D _contentsPrintArea = Rectangle2D.Empty;
        /// <summary>
        /// This field is true when we print the whole model
        /// </summary>
        bool _printAll = true;
        /// <summary>
        /// This field indicates the alignment of the printed content
        /// during computation of the pagination
        /// </summary>
        ContentAlignment _contentAlignment = ContentAlignment.MiddleCenter;
        /// <summary>
        /// This field holds the number of columns as entered by the
        /// user. This value is used when AutoZoom is set to true.
        /// </summary>
        int _columns = 1;
        /// <summary>
        /// This field holds the number of rows as entered by the
        /// user. This value is used when AutoZoom is set to true.
        /// </summary>
        int _rows = 1;
        /// <summary>
        /// This field defines whether the pagination should be computed
        /// or not.
        /// </summary>
		bool _autoZoom = false;
        /// <summary>
        /// This field holds the zoom factor, when AutoZoom = false
        /// </summary>
        float _zoom = 1F;
		/// <summary>
		/// This field is true when the document has been initialized
		/// and is ready for printing.
		/// </summary>
		bool _initialized;
		/// <summary>
		/// This field is true when we print to preview mode.
		/// </summary>
		bool _printToPreview;
        /// <summary>
        /// This field holds the real area to print in the content
        /// This is the result after AutoZoom has been taken into account if needed
        /// </summary>
		Rectangle2D _realContentPrintArea = Rectangle2D.Empty;
        /// <summary>
        /// This field holds the number of columns result of the
        /// computation : This is the real number of columns
        /// </summary>
        int _realColumns = 1;
        /// <summary>
        /// This field holds the number of rows result of the
        /// computation : This is the real number of rows
        /// </summary>
        int _realRows = 1;
        /// <summary>
        /// Alignment offset is used when computing the translation for
        /// each individual pages
        /// </summary>
        Point2D _alignmentOffset;
        /// <summary>
        /// Holds the page scaling factor
        /// </summary>
        float _pageScale;

		/// <summary>
		/// Constructs a print document.
		/// </summary>
		public DiagramPrintDocument() : this(null)
		{
		}
	
		/// <summary>
		/// Constructs a print document from the specified content.
		/// </summary>
		/// <param name="contents">The diagram to print.</param>
		public DiagramPrintDocument(GraphicContainer contents)
			: this(contents, Rectangle2D.Empty)
		{
            // The chained constructor already leaves _printAll at its default of true, so this
            // document prints the whole content's render bounds unless PrintAll is later cleared.
            _printAll = true;
		}

        /// <summary>
        /// Constructs a print document from the specified content and area.
        /// </summary>
        /// <param name="contents">The diagram to print.</param>
        /// <param name="area">The area to print.</param>
        public DiagramPrintDocument(GraphicContainer contents, Rectangle2D area)
        {
            // A null content is accepted here, but pagination reads _content, so Content must be
            // set before printing or calling GetPageBounds.
            this._content = contents;
            this._contentsPrintArea = area;
            // Diagram pages print with a frame by default.
            MustPrintFrame = true;
        }

        /// <summary>
        /// Gets whether the document has been initialized
        /// and is ready for printing.
        /// </summary>
        public bool IsInitialized   
        {
            get
            {
                return _initialized;
            }
        }

		/// <summary>
		/// This property get or set the number of columns in
		/// the pagination.
		/// The number of columns is used only when the
		/// property <see cref="AutoZoom"/> is set to true.
		/// </summary>
		/// <seealso cref="AutoZoom"/>
		[LocalizedDescription("DiagramPrintDocument_ColumnsDescription")]
        [LocalizedCategory("Appearance")]
        public int Columns {
            get
            {
                return _columns;
            }
            set
            {
                if (value <= 0) 
                {
                    throw new ArgumentOutOfRangeException("value", "value must be greater than 0");
                }
                _columns = value;
                // Every pagination input clears _initialized so that the next page or bounds
                // request recomputes the columns, rows, scale and alignment.
                _initialized = false;
            }
        }
	
		/// <summary>
		/// This property get or set the number of rows in
		/// the pagination.
		/// The number of rows is used only when the
		/// property <see cref="AutoZoom"/> is set to true.
		/// </summary>
		/// <seealso cref="AutoZoom"/>
		[LocalizedDescription("DiagramPrintDocument_RowsDescription")]
        [LocalizedCategory("Appearance")]
        public int Rows {
            get
            {
                return _rows;
            }
            set
            {
                if (value <= 0) 
                {
                    throw new ArgumentOutOfRangeException("value", "value must be greater than 0");
                }
                _rows = value;
                // Clears _initialized for the same reason as Columns.
                _initialized = false;
            }
        }

        /// <summary>
        /// Get or set the print all property. This property
        /// defines if the full container has to be printed
        /// or the area defined by the property
        /// <see cref="ContentPrintArea"/>
        /// </summary>
        /// <seealso cref="ContentPrintArea"/>
        [LocalizedDescription("DiagramPrintDocument_PrintAllDescription")]
        [DefaultValue(true)]
        [LocalizedCategory("Appearance")]
        public bool PrintAll {
            get
            {
                return _printAll;
            }
            set
            {
                _printAll = value;
                // Switching between the full content and ContentPrintArea changes the area to
                // paginate, so pagination must be recomputed.
                _initialized = false;
            }
        }

		/// <summary>
		/// Set/Get the document's content.
		/// </summary>
		[LocalizedCategory("Data")]
        [DefaultValue(null)]
		[LocalizedDescription("DiagramPrintDocument_ContentDescription")]
		public GraphicContainer Content
		{
			get
			{
				return _content;
			}
			set
			{
				_content = value;
				_initialized = false;
			}
		}

		/// <summary>
		/// Set/Get the content's print area.
		/// </summary>
		[LocalizedDescription("DiagramPrintDocument_ContentPrintAreaDescription")]
		[LocalizedCategory("Data")]
		public Rectangle2D ContentPrintArea
		{
			get
			{
                return _contentsPrintArea;
			}
			set
			{
                // Only used when PrintAll is false.
                _contentsPrintArea = value;
				_initialized = false;
			}

		}

        /// <summary>
        /// Set/Get the AutoZoom for the print operation.
        /// When set to true, the zoom factor is computed so that
        /// the contents fit in the pages defined by the properties
        /// Columns and Rows. If set to false, the pagination is
        /// computed from the property Zoom.
        /// </summary>
        /// <seealso cref="Columns"/>
        /// <seealso cref="Rows"/>
        /// <seealso cref="Zoom"/>
        [LocalizedDescription("DiagramPrintDocument_AutoZoomDescription")]
        [LocalizedCategory("Appearance")]
        [DefaultValue(false)]
		public bool AutoZoom {
			get
			{
			    return _autoZoom;
			}
			set
			{
                _autoZoom = value;
                _initialized = false;
            }
        }

        /// <summary>
        /// Get or set the zoom factor.
        /// </summary>
        [LocalizedDescription("DiagramPrintDocument_ZoomDescription")]
        [DefaultValue(1F)]
        [LocalizedCategory("Appearance")]
        public float Zoom {
            get {
                return _zoom;
            }
            set {
                // No range check is made; the value is used directly as the scale factor when
                // AutoZoom is false.
                _zoom = value;
				_initialized = false;
			}
		}

        /// <summary>
        /// Get or set the content alignment in case of multiple
        /// columns and rows pagination.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("DiagramPrintDocument_ContentAlignmentDescription")]
        [DefaultValue(ContentAlignment.MiddleCenter)]
        public ContentAlignment ContentAlignment
        {
            get
            {
                return _contentAlignment;
            }
            set
            {
                _contentAlignment = value;
                _initialized = false;
            }
        }

		/// <summary>
		/// Get the number of rows to print, this property
		/// is valid only once the document has been
		/// initialized.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int PrintedRows
		{
			get
			{
				// Before pagination has run, the real rows are undefined, so reading this throws
				// rather than returning a stale value.
				if (_initialized == false) 
				{
					throw new NotImplementedException();
				}
				return _realRows;
			}
		
		}

		/// <summary>
		/// Get the number of columns to print, this property
		/// is valid only once the document has been
		/// initialized.
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int PrintedColumns
		{
			get
			{
				// Same rule as PrintedRows: this is only readable after pagination.
				if (_initialized == false) 
				{
					throw new NotImplementedException();
				}
				return _realColumns;
			}
		}
        /// <summary>
        /// <see cref="PrintDocument.OnBeginPrint(PrintEventArgs)"/> for
        /// more information.
        /// </summary>
		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			
			// Force initialization
			_initialized = false;

			// Preview always lays pages out row by row. The page index, the page bounds and the
			// page label all depend on this flag.
			_printToPreview = (e.PrintAction == PrintAction.PrintToPreview);
        }

        internal override void OnClientPrintAreaChanged()
        {
            // When the printable page area changes, page sizes change, so pagination is redone.
            _initialized = false;
        }

		private void InitializeAreas()
		{
			if (_initialized == false) 
			{
				// The flag is set first, so any further call made while this method runs does not
				// re-enter the computation.
				_initialized = true;

                // With PrintAll, the area is the content's render bounds, taken in content
                // coordinates by applying the inverse of its transform. Without PrintAll, the area
                // is the user's ContentPrintArea.
                _realContentPrintArea = _printAll ? _content.GetRenderBounds(_content.Transform.Inverse()) : _contentsPrintArea; 
				
                if (AutoZoom) 
                {
                    // In AutoZoom mode, the page grid is fixed by the user and the scale is
                    // derived from it.
                    _realColumns = Columns;
                    _realRows = Rows;
                }
                else 
                {
                    // With a fixed zoom, the grid is derived from the scaled area. For example, an
                    // area 2500 wide at zoom 1 on pages 1000 wide needs Ceiling(2.5) = 3 columns.
                    Transform t = new Transform(Zoom , Zoom, new Point2D());
                    SizeF areaSize = (SizeF) t.TransformRectangle(_realContentPrintArea).Size;

                    SizeF pageSize = ClientPrintingArea.Size;

                    // Math.Max keeps at least one page when the area is empty or zero-sized.
                    _realColumns = Math.Max(1, (int)Math.Ceiling(areaSize.Width / pageSize.Width));
                    _realRows = Math.Max(1, (int)Math.Ceiling(areaSize.Height / pageSize.Height));

                }

				// The page count is always columns × rows, even when some pages end up blank.
				SetPages(_realColumns * _realRows);

				// This rectangle is the union of all pages laid side by side. It starts at the
				// first page's origin, and its size is one page multiplied by the grid.
				Rectangle2D rClientPrintingOffset = (Rectangle2D) ClientPrintingArea;
				rClientPrintingOffset.Width *= _realColumns;
				rClientPrintingOffset.Height *= _realRows;

                if (AutoZoom)
                {
                    // This is the transform that fits the area into the combined pages. Only
                    // ScaleX is kept, and it is applied to both axes.
                    Transform adjustedTransform = new Transform(_realContentPrintArea, rClientPrintingOffset, true);
                    _pageScale = adjustedTransform.ScaleX;
                }
                else
                {
                    _pageScale = Zoom;
                }

                // First, scale the content print area 
                Rectangle2D scaledArea = _realContentPrintArea;
                // The area is scaled by the chosen page scale before it is aligned.
                scaledArea.Width *= _pageScale;
                scaledArea.Height *= _pageScale;

                // Align the content in the borders we have
                Point2D pr = GeometryUtil.GetPointFromAlignment(rClientPrintingOffset, _contentAlignment);

                // The scaled area is moved to the combined area's corner. The offset is then the
                // gap between the two alignment points. For example, with a combined width of
                // 2000, a scaled width of 1500 and MiddleCenter, the X offset is 1000 − 750 = 250.
                scaledArea.Offset(rClientPrintingOffset.X - scaledArea.X, rClientPrintingOffset.Y - scaledArea.Y);
                Point2D r = GeometryUtil.GetPointFromAlignment(scaledArea, _contentAlignment);

                _alignmentOffset = new Point2D(pr.X - r.X, pr.Y - r.Y);

                // Initialized is raised only after all real values are set, so handlers can read
                // PrintedRows and PrintedColumns.
                OnInitialized(EventArgs.Empty);
			}
		}


		/// <summary>
		/// <see cref="PrintDocument.OnPrintPage(PrintPageEventArgs)"/> for
		/// more informations
		/// </summary>
        protected override void OnPrintPageContent(PrintPageEventArgs ppea)
		{
            base.OnPrintPageContent(ppea);
			
			// Pagination must be done before PageIndex can be mapped to a column and row.
			InitializeAreas();

			using (DrawingContext dc = new DrawingContext(ppea.Graphics, Content)) 
			{
                dc.IsPrinting = true;

				// Create the printing transform
                bool firstDirectionIsRows = (IsOverThenDownOrder || _printToPreview);

                // Row-major order is column = index % columns and row = index / columns.
                // Column-major order divides by rows instead. For example, with 3 columns, 2 rows
                // and page 4, row-major gives (1,1) and column-major gives (2,0).
                int column = firstDirectionIsRows ? PageIndex % _realColumns : PageIndex / _realRows;
                int row = firstDirectionIsRows ? PageIndex / _realColumns : PageIndex % _realRows;

				Transform t = GetPageTransform(column, row);
				
				// The transform is pushed before the clip, so the clip rectangle is given in
				// content coordinates.
				dc.PushTransform(t);
				// Clip to print area
				dc.PushClip(_realContentPrintArea);
				
				// Paint the document contents.
                _content.PaintContent(dc);
			}
		}

        internal Transform GetPageTransform(int column, int row)
        {
            // Each page shows the slice of the combined area that is shifted by whole page sizes.
            float pageOffsetX = ClientPrintingArea.Width * column;
            float pageOffsetY = ClientPrintingArea.Height * row;

            // Creates a matrix :
            //   - to first scale and center the content in the printing area
            //   - to offset the content to corresponding page.
			Rectangle2D r = _realContentPrintArea;
            // The order matters: move the area origin to 0,0, then scale, then place it in the
            // printable area minus the page shift, then add the alignment offset. Scaling after
            // the page shift would scale the shift too.
            Transform t = new Transform(new Point2D(-r.X, -r.Y));
            t = t.Scale(_pageScale, _pageScale);

            t = t.Translate(ClientPrintingArea.X - pageOffsetX, ClientPrintingArea.Y - pageOffsetY);
            t = t.Translate(_alignmentOffset.X, _alignmentOffset.Y);
            return t;
        }

        /// <summary>
        /// Gets the packaging area for a specific page. The page index
        /// cannot be negative or greater than the number of rows multiplied by
        /// the number of columns (we call PageCount this number).
        /// </summary>
        /// <param name="column">The column index, this index takes a value from 0 to
        /// Columns - 1</param>
        /// <param name="row">The row index, this index takes a value from 0 to 
        /// Rows - 1</param>
        public Rectangle2D GetPageBounds(int column, int row)
        {
            // Ensures the real area, the scale and the offset are current before the transform is
            // built.
            InitializeAreas();

            Transform t = GetPageTransform(column, row);
            // Inverting the page transform maps the printable area back to content coordinates,
            // which gives the part of the diagram that this page shows.
            return t.Inverse().TransformRectangle((Rectangle2D)ClientPrintingArea);
        }

        /// <summary>
        /// <see cref="GetPageBounds(int,int)"/>
        /// </summary>
        /// <seealso cref="GetPageBounds(int,int)"/>
        public Rectangle2D GetPageBounds(int page)
        {
            // This must use the same index mapping as OnPrintPageContent, so that bounds match
            // printed pages. Pagination is run first so that the real counts are current.
            InitializeAreas();
            bool firstDirectionIsRows = (IsOverThenDownOrder || _printToPreview);

            int column = firstDirectionIsRows ? page % _realColumns : page / _realRows;
            int row = firstDirectionIsRows ? page / _realColumns : page % _realRows;

            return GetPageBounds(column, row);
        }

        /// <summary>
        /// Event that gets fired when the document has
        /// completed pagination.
        /// </summary>
		[LocalizedDescription("DiagramPrintDocument_InitializedDescription")]
		[Browsable(false)]
		public event System.EventHandler Initialized;
		/// <summary>
		/// This methods is called when the document has
		/// completed pagination.
		/// </summary>
		/// <param name="args">The event argument</param>
        protected virtual void OnInitialized(EventArgs args)
        {
            if (Initialized != null)
            {
                Initialized(this, args);
            }
        }

        /// <summary>
        /// <see cref="ExtendedPrintDocument.FormatPageIndex()"/> to find out
        /// more information...
        /// </summary>
        protected internal override string FormatPageIndex()
        {
            // Preview draws pages row-major. Unless the document's order is already
            // over-then-down, the label shows the number the page would have in column-major
            // order. For example, with 3 columns and 2 rows, preview index 1 is (1,0) and is
            // labelled 1×2+0+1 = 3.
            if (_printToPreview == false || IsOverThenDownOrder == true)
            {
                return base.FormatPageIndex();
            }
            else
            {
                int column = PageIndex % _realColumns;
                int row = PageIndex / _realColumns;
                return ((column * _realRows) + row + 1).ToString();
            }
        }
    }
}
