/*
 * Shows a DiagramPrintDocument in a print preview window, either one page at a time or as a grid
 * of all printed pages, with zoom, page setup, print and hide commands on a toolstrip. The
 * Document property hands the document to the embedded PrintPreviewControl and moves the
 * Initialized subscription from the old document to the new one. When a document raises
 * Initialized, the preview grid is rebuilt from PrintedRows and PrintedColumns and the toolbar is
 * refreshed. The navigation buttons move StartPage and then call UpdateButtonStates, which enables
 * the arrows and fills the status labels from format templates captured at construction. The
 * _multiplePage flag drives both the grid layout and the button states.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Security;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Printing;

namespace ILOG.Diagrammer.Windows.Forms
{
    #region DiagramPrintPreviewDialog

    /// <summary>
    /// Represents a print preview dialog for a diagram print document.
    /// </summary>
    [ToolboxItem(true)]
    [DesignTimeVisible(true)]
    [Designer("ILOG.Diagrammer.Design.DialogDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340")]
    [LocalizedDescription( "DiagramPrintPreviewDialog_Description" )]
    [UIPermission(SecurityAction.Assert, Unrestricted = true)]
    [ReflectionPermission(SecurityAction.Assert, Unrestricted = true)]
    [SecurityPermission(SecurityAction.Assert, Unrestricted = true)]
    public class DiagramPrintPreviewDialog : Form
    {
        /// <summary>
        /// Shared by every instance and added to each zoom combo box. An entry of 0.0 stands for
        /// automatic fitting: it displays as "Auto", and the selection handler turns AutoZoom on
        /// for it. The other entries are zoom factors; for example, 0.25 is shown through the
        /// {0:p0} format as a whole percentage.
        /// </summary>
        private static object[] ZoomItems = new object[] {
            new ZoomItem(0.0F),
            new ZoomItem(0.1F),
            new ZoomItem(0.25F),
            new ZoomItem(0.5F),
            new ZoomItem(0.75F),
            new ZoomItem(1.0F),
            new ZoomItem(2.0F),
            new ZoomItem(3.0F),
            new ZoomItem(4.0F),
            new ZoomItem(5.0F),
        };

        #region Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramPrintPreviewDialog"/> class.
        /// </summary>
        public DiagramPrintPreviewDialog()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramPrintPreviewDialog"/> class with the specified diagram print document.
        /// </summary>
        /// <param name="document">The diagram print document.</param>
        public DiagramPrintPreviewDialog(DiagramPrintDocument document)
        {
            // Must come first, because every control field is null until the designer code creates
            // it.
            this.InitializeComponent();

            // Document is still null here, so this call only sets and clears the updating flag and
            // leaves the status labels untouched.
            UpdateButtonStates();

            // The designer text of both labels is kept as a format template before any refresh
            // overwrites it. The multiple-page template takes rows and columns; the one-page
            // template takes the 1-based current page, the page count, rows and columns.
            _multiplePagesLabelTemplate = multiplePagesStatusLabel.Text;
            _onePageLabelTemplate = onePageStatusLabel.Text;

            zoomComboBox.Items.AddRange(ZoomItems);
            // Index 0 is the automatic entry, so the SelectedIndexChanged handler starts the
            // preview with AutoZoom on.
            zoomComboBox.SelectedIndex = 0;

            // Assigned last, after the controls and templates are ready, so that the Initialized
            // handler can use them.
            Document = document;
        }
        
        /// <summary>
        /// Releases the unmanaged resources used by the print preview dialog and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; <see langword="false"/> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Document must be reset to have an opportunity to unregister.

            Document = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows form designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PrintPreviewControl printPreview;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton pageLeftButton;
        private System.Windows.Forms.ToolStripButton pageRightButton;
        private System.Windows.Forms.ToolStripButton pageUpButton;
        private System.Windows.Forms.ToolStripButton pageDownButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripComboBox zoomComboBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton onePageCheckBox;
        private System.Windows.Forms.ToolStripButton multiplePagesCheckBox;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton toolStripButton16;
        private System.Windows.Forms.ToolStripButton toolStripButton17;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton toolStripButton18;
        private System.Windows.Forms.ToolStripStatusLabel onePageStatusLabel;
        private System.Windows.Forms.ToolStripStatusLabel multiplePagesStatusLabel;

        /// <summary>
        /// Creates the controls, applies localized text and layout from the form's resources, and
        /// wires each toolstrip item to its handler: setup, print, one/multiple page mode, the four
        /// arrows, zoom, and the text button that hides the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiagramPrintPreviewDialog));
            this.printPreview = new System.Windows.Forms.PrintPreviewControl();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.onePageStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.multiplePagesStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.pageLeftButton = new System.Windows.Forms.ToolStripButton();
            this.pageRightButton = new System.Windows.Forms.ToolStripButton();
            this.pageUpButton = new System.Windows.Forms.ToolStripButton();
            this.pageDownButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.onePageCheckBox = new System.Windows.Forms.ToolStripButton();
            this.multiplePagesCheckBox = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton16 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton17 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton18 = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // printPreview
            // 
            resources.ApplyResources(this.printPreview, "printPreview");
            this.printPreview.Name = "printPreview";
            this.printPreview.TabStop = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onePageStatusLabel,
            this.multiplePagesStatusLabel});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // onePageStatusLabel
            // 
            this.onePageStatusLabel.Name = "onePageStatusLabel";
            resources.ApplyResources(this.onePageStatusLabel, "onePageStatusLabel");
            // 
            // multiplePagesStatusLabel
            // 
            this.multiplePagesStatusLabel.Name = "multiplePagesStatusLabel";
            resources.ApplyResources(this.multiplePagesStatusLabel, "multiplePagesStatusLabel");
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            resources.ApplyResources(this.statusLabel, "statusLabel");
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStrip2
            // 
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pageLeftButton,
            this.pageRightButton,
            this.pageUpButton,
            this.pageDownButton,
            this.toolStripSeparator5,
            this.zoomComboBox,
            this.toolStripSeparator6,
            this.onePageCheckBox,
            this.multiplePagesCheckBox,
            this.toolStripSeparator7,
            this.toolStripButton16,
            this.toolStripButton17,
            this.toolStripSeparator8,
            this.toolStripButton18});
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.TabStop = true;
            // 
            // pageLeftButton
            // 
            this.pageLeftButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageLeftButton.Image = global::ILOG.Diagrammer.Properties.Resources.PageLeftHS ;
            resources.ApplyResources(this.pageLeftButton, "pageLeftButton");
            this.pageLeftButton.Name = "pageLeftButton";
            this.pageLeftButton.Click += new System.EventHandler(this.leftButton_Click);
            // 
            // pageRightButton
            // 
            this.pageRightButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageRightButton.Image = global::ILOG.Diagrammer.Properties.Resources.PageRightHS;
            resources.ApplyResources(this.pageRightButton, "pageRightButton");
            this.pageRightButton.Name = "pageRightButton";
            this.pageRightButton.Click += new System.EventHandler(this.rightButton_Click);
            // 
            // pageUpButton
            // 
            this.pageUpButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageUpButton.Image = global::ILOG.Diagrammer.Properties.Resources.PageUpHS;
            resources.ApplyResources(this.pageUpButton, "pageUpButton");
            this.pageUpButton.Name = "pageUpButton";
            this.pageUpButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // pageDownButton
            // 
            this.pageDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.pageDownButton.Image = global::ILOG.Diagrammer.Properties.Resources.PageDownHS;
            resources.ApplyResources(this.pageDownButton, "pageDownButton");
            this.pageDownButton.Name = "pageDownButton";
            this.pageDownButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // zoomComboBox
            // 
            this.zoomComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomComboBox.Name = "zoomComboBox";
            resources.ApplyResources(this.zoomComboBox, "zoomComboBox");

            this.zoomComboBox.SelectedIndexChanged += new System.EventHandler(this.zoomCombo_SelectedIndexChanged);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // onePageCheckBox
            // 
            this.onePageCheckBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.onePageCheckBox.Image = global::ILOG.Diagrammer.Properties.Resources.OnePageHS;
            resources.ApplyResources(this.onePageCheckBox, "onePageCheckBox");
            this.onePageCheckBox.Name = "onePageCheckBox";
            this.onePageCheckBox.Click += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // multiplePagesCheckBox
            // 
            this.multiplePagesCheckBox.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.multiplePagesCheckBox.Image = global::ILOG.Diagrammer.Properties.Resources.MultiplePagesHS;
            resources.ApplyResources(this.multiplePagesCheckBox, "multiplePagesCheckBox");
            this.multiplePagesCheckBox.Name = "multiplePagesCheckBox";
            this.multiplePagesCheckBox.Click += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // toolStripButton16
            // 
            this.toolStripButton16.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton16.Image = global::ILOG.Diagrammer.Properties.Resources.PrintSetupHS;
            resources.ApplyResources(this.toolStripButton16, "toolStripButton16");
            this.toolStripButton16.Name = "toolStripButton16";
            this.toolStripButton16.Click += new System.EventHandler(this.button1_Click);
            // 
            // toolStripButton17
            // 
            this.toolStripButton17.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton17.Image = global::ILOG.Diagrammer.Properties.Resources.PrintHS;
            resources.ApplyResources(this.toolStripButton17, "toolStripButton17");
            this.toolStripButton17.Name = "toolStripButton17";
            this.toolStripButton17.Click += new System.EventHandler(this.printClick);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // toolStripButton18
            // 
            this.toolStripButton18.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.toolStripButton18, "toolStripButton18");
            this.toolStripButton18.Name = "toolStripButton18";
            this.toolStripButton18.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStripButton7_Paint);
            this.toolStripButton18.Click += new System.EventHandler(this.toolStripButton18_Click);
            // 
            // DiagramPrintPreviewDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printPreview);
            this.Controls.Add(this.toolStrip2);
            this.Controls.Add(this.statusStrip1);
            this.Name = "DiagramPrintPreviewDialog";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    
        #endregion

        #endregion

        #region Internal & protected & private methods

        #region Overrides

        /// <summary>
        /// Refuses to create the window when the document's printer settings are not valid,
        /// throwing InvalidPrinterException instead. Without a document, no check is made.
        /// </summary>
        protected override void CreateHandle()
        {
            if (Document != null)
            {
                if (!Document.PrinterSettings.IsValid)
                    throw new System.Drawing.Printing.InvalidPrinterException(Document.PrinterSettings);
            }
            base.CreateHandle();
        }

        #endregion

        /// <summary>
        /// The grid is rebuilt using the current mode before the multiple-page mode is dropped for
        /// a document with one page or fewer; the toolbar refresh then reflects the final mode.
        /// </summary>
        private void Document_Initialized( 
            object sender, 
            EventArgs e )
        {
            UpdatePreviewRowsAndColumns();
            if ( _multiplePage && Document.Pages <= 1 )
                _multiplePage = false;
            UpdateButtonStates();
        }

        /// <summary>
        /// Multiple-page mode shows the whole PrintedRows × PrintedColumns grid at once;
        /// single-page mode shows one page. Either way the view restarts at the first page.
        /// </summary>
        private void UpdatePreviewRowsAndColumns()
        {
            if ( _multiplePage )
            {
                printPreview.Rows = Document.PrintedRows;
                printPreview.Columns = Document.PrintedColumns;
            }
            else
            {
                printPreview.Rows = 1;
                printPreview.Columns = 1;
            }
            printPreview.StartPage = 0;
        }
    

        #region Event handlers

        /// <summary>
        /// Creates a setup dialog only when none was supplied through SetupDialog, and points it at
        /// the current document on every use. OK re-renders the preview with the new settings.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (_setupDialog == null)
                _setupDialog = new DiagramPageSetupDialog();
            _setupDialog.Document = Document;
            if (_setupDialog.ShowDialog(this) == DialogResult.OK)
            {
                	printPreview.InvalidatePreview();
            }
        }

        /// <summary>
        /// A default dialog is made only if PrintDialog was not set. The range is reset on every
        /// click to cover all pages; for example, a 6-page document gets From 1 To 6 with
        /// PrintRange AllPages. After OK, the preview is refreshed and the document is printed.
        /// </summary>
        private void printClick(object sender, EventArgs e)
        {
            if (_printDialog == null)
            {
                _printDialog = new PrintDialog();
                _printDialog.AllowSomePages = true;
                _printDialog.UseEXDialog = true;
            }
            Document.PrinterSettings.MaximumPage = Document.Pages;
            Document.PrinterSettings.MinimumPage = 1;
            Document.PrinterSettings.FromPage = 1;
            Document.PrinterSettings.ToPage = Document.Pages;
            Document.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            _printDialog.Document = Document;
            if (_printDialog.ShowDialog(this) == DialogResult.OK)
            {
                printPreview.InvalidatePreview();
                Document.Print();
            }
        }

        /// <summary>
        /// Pages are laid out row by row with PrintedColumns per row, so StartPage % PrintedColumns
        /// gives the column and StartPage / PrintedColumns gives the row. Example with 2 rows and 3
        /// columns at StartPage 4: column 1 and row 1, so left and right are enabled, up is
        /// enabled, and down is disabled because 1 &lt; 1 fails. The status shows page 5.
        /// </summary>
        private void UpdateButtonStates()
        {
            _updatingStates = true;
            try
            {
                // Returning here still runs the finally block, so the flag is always cleared.
                if (Document == null)
                    return;
                if ( _multiplePage )
                {
                    pageLeftButton.Enabled = false;
                    pageRightButton.Enabled = false;
                    pageUpButton.Enabled = false;
                    pageDownButton.Enabled = false;
                    multiplePagesStatusLabel.Text = String.Format( _multiplePagesLabelTemplate, Document.PrintedRows, Document.PrintedColumns);
                }
                else
                {
                    pageLeftButton.Enabled = !( 0 == ( printPreview.StartPage % Document.PrintedColumns ));
                    pageRightButton.Enabled = !( Document.PrintedColumns-1 == ( printPreview.StartPage % Document.PrintedColumns ));
                    pageUpButton.Enabled = ( printPreview.StartPage / Document.PrintedColumns ) > 0;
                    pageDownButton.Enabled = ( printPreview.StartPage / Document.PrintedColumns ) < Document.PrintedRows-1;
                    onePageStatusLabel.Text = String.Format( _onePageLabelTemplate, printPreview.StartPage+1, Document.Pages, Document.PrintedRows, Document.PrintedColumns );
                }
                onePageCheckBox.Checked = !_multiplePage;
                multiplePagesCheckBox.Checked = _multiplePage;
                // Grid mode is only offered for documents with more than one page.
                multiplePagesCheckBox.Enabled = Document != null && Document.Pages > 1;
                onePageStatusLabel.Visible = !_multiplePage;
                multiplePagesStatusLabel.Visible = _multiplePage;
            }
            finally
            {
                _updatingStates = false;
            }
        }

        /// <summary>
        /// Switches to single-page mode; the handler returns early while UpdateButtonStates is
        /// changing the Checked states.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if ( _updatingStates )
                return;
            _multiplePage = false;
            UpdateButtonStates();
            UpdatePreviewRowsAndColumns();
        }

        /// <summary>
        /// Switches to grid mode, under the same early return as the single-page handler.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if ( _updatingStates )
                return;
            _multiplePage = true;
            UpdateButtonStates();
            UpdatePreviewRowsAndColumns();
        }


        /// <summary>
        /// A null selection or the 0.0 entry gives automatic fitting; any other entry sets a fixed
        /// zoom.
        /// </summary>
        private void zoomCombo_SelectedIndexChanged( 
            object sender, 
            EventArgs e )
        {
            Object selection = zoomComboBox.SelectedItem;
            if ( (selection != null) && ( 0.0F != ((ZoomItem)selection).Zoom ))
            {
                printPreview.AutoZoom = false;
                printPreview.Zoom = ((ZoomItem)selection).Zoom;
            }
            else
                printPreview.AutoZoom = true;            
        }


        /// <summary>
        /// Moves one page within the current row. The button is disabled at the row's first column,
        /// so StartPage does not leave the row.
        /// </summary>
        private void leftButton_Click(object sender, EventArgs e)
        {
            printPreview.StartPage--;
            UpdateButtonStates();
        }

        private void rightButton_Click(object sender, EventArgs e)
        {
            printPreview.StartPage++;
            UpdateButtonStates();

        }

        /// <summary>
        /// Adding PrintedColumns moves down one row in the same column; for example, with 3
        /// columns, page index 1 becomes 4.
        /// </summary>
        private void downButton_Click(object sender, EventArgs e)
        {
            printPreview.StartPage += Document.PrintedColumns;
            UpdateButtonStates();

        }

        /// <summary>
        /// Subtracting PrintedColumns moves up one row in the same column. The button is disabled
        /// on the first row.
        /// </summary>
        private void upButton_Click(object sender, EventArgs e)
        {
            printPreview.StartPage -= Document.PrintedColumns;
            UpdateButtonStates();
        }


        /// <summary>
        /// Draws a border around the text-only button while it is not highlighted, so it still
        /// reads as a button. The width and height are reduced by 1 so that the right and bottom
        /// edges fall inside the item.
        /// </summary>
        private void toolStripButton7_Paint(object sender, PaintEventArgs e)
        {
            ToolStripItem item = sender as ToolStripItem;
            if (item != null && !item.Selected)
            {
                Rectangle r = new Rectangle(0, 0, item.Bounds.Width - 1, item.Bounds.Height - 1);
                e.Graphics.DrawRectangle(new Pen(SystemColors.ControlDark), r);
            }
        }

        /// <summary>
        /// Only hides the form; the instance and its document subscription remain until Dispose
        /// resets Document.
        /// </summary>
        private void toolStripButton18_Click(object sender, EventArgs e)
        {
            Hide();
        }

        #endregion

        #endregion

        #region Public properties


        /// <summary>
        /// Gets or sets the print document that represents a diagram document to be printed.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DiagramPrintDocument Document
        {
            // Yields null when the preview holds a print document that is not a
            // DiagramPrintDocument.
            get { return printPreview.Document as DiagramPrintDocument; }
            set 
            {
                // The old document is unhooked before the swap. A new delegate for the same target
                // and method compares equal, so the removal works, and Dispose relies on it by
                // setting null.
                if ( Document != null )
                    Document.Initialized -= new EventHandler( Document_Initialized );
                printPreview.Document = value;
                if ( Document != null )
                    Document.Initialized += new EventHandler( Document_Initialized );
            }
        }

        /// <summary>
        /// Gets or sets the print dialog to be used for printing.
        /// </summary>
        public PrintDialog PrintDialog
        {
            // A supplied dialog is used as it is; only when this is null does the print handler
            // build one with AllowSomePages and UseEXDialog.
            get { return _printDialog; }
            set { _printDialog = value; }

        }

        /// <summary>
        /// Gets or sets the page setup dialog to be used for setting up printer settings.
        /// </summary>
        public DiagramPageSetupDialog SetupDialog
        {
            get { return _setupDialog; }
            set { _setupDialog = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Invalidates (forces a repaint of) the preview control.
        /// </summary>
        public void InvalidatePreview()
        {
            printPreview.InvalidatePreview();
        }

        #endregion

        #region Data members

        /// <summary>
        /// True only while UpdateButtonStates runs.
        /// </summary>
        private bool _updatingStates;
        /// <summary>
        /// False shows one page at a time, true shows the whole grid. It is cleared when a document
        /// initializes with one page or fewer.
        /// </summary>
        private bool _multiplePage;
        private DiagramPageSetupDialog _setupDialog;
        private PrintDialog _printDialog;
        private string _multiplePagesLabelTemplate;
        private string _onePageLabelTemplate;

        #endregion

        /// <summary>
        /// Holds one zoom factor. ToString supplies the text the combo box displays for the entry.
        /// </summary>
        private struct ZoomItem
        {
            public ZoomItem(float zoom )
            {
                _zoom = zoom;
            }

            public float Zoom 
            {
                get 
                { 
                    return _zoom; 
                }
            }

            public override string ToString()
            {
                // The exact comparison matches the 0.0F literal used for the automatic entry.
                if ( _zoom == 0.0f )
                    return "Auto";
                else
                    return String.Format("{0:p0}",_zoom );
            }
            private float _zoom;

        };
    }

    #endregion
}
