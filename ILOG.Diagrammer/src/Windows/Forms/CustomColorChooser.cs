/*
 * Lets the user edit a color through a matrix control, two single-component controls, HSL and RGB
 * field groups and a preview, all sharing one ColorSelectionModel. The control keeps two colors:
 * NewColor lives in the model, and CurrentColor is a stored reference color shown in the preview.
 * Setting CurrentColor also resets NewColor, and model changes are relayed to callers through
 * ColorChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Windows.Forms {
    /// <summary>
    /// All child controls are bound to the one colorModel, so editing any of them updates the rest
    /// and raises ColorChanged.
    /// </summary>
    internal class CustomColorChooser : UserControl {
        private ToolTip toolTip1;
        private HelpProvider helpProvider1;
        private LabelledDivider labelledDivider4;
        private ColorPreviewControl previewControl;
        /// <summary>
        /// Holds the color being edited; NewColor reads and writes it directly, so no copy needs
        /// keeping in step.
        /// </summary>
        private ColorSelectionModel colorModel;
        private LabelledDivider labelledDivider3;
        private ColorFields rgbFields;
        private LabelledDivider labelledDivider2;
        private ColorFields hslFields;
        private LabelledDivider labelledDivider1;
        private SingleColorComponentControl luminanceControl;
        private MatrixColorControl matrixControl;
        private SingleColorComponentControl alphaControl;
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private IContainer components;
        /// <summary>
        /// The reference color; only the CurrentColor setter changes it, never an edit in a child
        /// control.
        /// </summary>
        private GenericColor currentColor;

        public CustomColorChooser() {
            InitializeComponent();
            // Needs colorModel, which InitializeComponent creates, and makes both colors start
            // equal.
            currentColor = colorModel.Color;
        }

        public event EventHandler ColorChanged;

        internal MatrixColorControl MatrixColorControl {
            get {
                return matrixControl;
            }
        }

        /// <summary>
        /// Forwards model changes with this as sender and null args, so handlers must read NewColor
        /// rather than the arguments.
        /// </summary>
        private void modelColorChanged(object sender, EventArgs args) {
            if (ColorChanged != null) {
                ColorChanged(this, null);
            }
        }

        public GenericColor NewColor {
            get {
                return colorModel.Color;
            }
            set {
                colorModel.Color = value;
            }
        }

        public GenericColor CurrentColor {
            get {
                return currentColor;
            }
            set {
                // Sets the preview's reference swatch first, then the model, so the new and
                // current colors start out equal.
                currentColor = value;
                // The preview takes a System.Drawing.Color, so the GenericColor is cast here.
                previewControl.CurrentColor = (Color)value;
                NewColor = value;
            }
        }

        protected override void Dispose(bool disposing) {
            // Only the ToolTip is registered with components; base.Dispose disposes the child
            // controls through Controls.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, binds every editing control to colorModel, subscribes
        /// modelColorChanged, and applies layout and help text from resources.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CustomColorChooser));
            helpProvider1 = new HelpProvider();
            panel1 = new Panel();
            matrixControl = new MatrixColorControl();
            colorModel = new ColorSelectionModel();
            panel2 = new Panel();
            luminanceControl = new SingleColorComponentControl();
            alphaControl = new SingleColorComponentControl();
            panel3 = new Panel();
            hslFields = new ColorFields();
            labelledDivider2 = new LabelledDivider();
            rgbFields = new ColorFields();
            labelledDivider3 = new LabelledDivider();
            previewControl = new ColorPreviewControl();
            labelledDivider4 = new LabelledDivider();
            labelledDivider1 = new LabelledDivider();
            toolTip1 = new ToolTip(components);
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            panel3.SuspendLayout();
            SuspendLayout();
            // panel1
            panel1.Controls.Add(matrixControl);
            panel1.Controls.Add(panel2);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            helpProvider1.SetShowHelp(panel1, (bool)resources.GetObject("panel1.ShowHelp"));
            // matrixControl
            matrixControl.ColorSelectionModel = colorModel;
            resources.ApplyResources(matrixControl, "matrixControl");
            matrixControl.FocusedMarkerColor = Color.Black;
            matrixControl.Name = "matrixControl";
            helpProvider1.SetShowHelp(matrixControl, (bool)resources.GetObject("matrixControl.ShowHelp"));
            matrixControl.TabStop = false;
            matrixControl.UpdateBaseColor = false;
            matrixControl.XValue = 0f;
            matrixControl.YValue = 0f;
            // colorModel
            colorModel.ColorChanged += new EventHandler(modelColorChanged);
            // panel2
            panel2.Controls.Add(luminanceControl);
            panel2.Controls.Add(alphaControl);
            resources.ApplyResources(panel2, "panel2");
            panel2.Name = "panel2";
            helpProvider1.SetShowHelp(panel2, (bool)resources.GetObject("panel2.ShowHelp"));
            // luminanceControl
            luminanceControl.ColorSelectionModel = colorModel;
            resources.ApplyResources(luminanceControl, "luminanceControl");
            luminanceControl.FocusedMarkerColor = Color.Silver;
            helpProvider1.SetHelpString(luminanceControl, resources.GetString("luminanceControl.HelpString"));
            luminanceControl.Name = "luminanceControl";
            helpProvider1.SetShowHelp(luminanceControl, (bool)resources.GetObject("luminanceControl.ShowHelp"));
            luminanceControl.TabStop = false;
            toolTip1.SetToolTip(luminanceControl, resources.GetString("luminanceControl.ToolTip"));
            luminanceControl.Value = 0f;
            // alphaControl
            alphaControl.ColorComponentType = ColorComponentType.Alpha;
            alphaControl.ColorSelectionModel = colorModel;
            resources.ApplyResources(alphaControl, "alphaControl");
            alphaControl.FocusedMarkerColor = Color.Silver;
            helpProvider1.SetHelpString(alphaControl, resources.GetString("alphaControl.HelpString"));
            alphaControl.Name = "alphaControl";
            helpProvider1.SetShowHelp(alphaControl, (bool)resources.GetObject("alphaControl.ShowHelp"));
            alphaControl.TabStop = false;
            toolTip1.SetToolTip(alphaControl, resources.GetString("alphaControl.ToolTip"));
            alphaControl.Value = 1f;
            // panel3
            panel3.Controls.Add(hslFields);
            panel3.Controls.Add(labelledDivider2);
            panel3.Controls.Add(rgbFields);
            panel3.Controls.Add(labelledDivider3);
            panel3.Controls.Add(previewControl);
            panel3.Controls.Add(labelledDivider4);
            resources.ApplyResources(panel3, "panel3");
            panel3.Name = "panel3";
            helpProvider1.SetShowHelp(panel3, (bool)resources.GetObject("panel3.ShowHelp"));
            // hslFields
            resources.ApplyResources(hslFields, "hslFields");
            hslFields.ColorSelectionModel = colorModel;
            hslFields.ColorSpaceType = ColorSpaceType.HSL;
            helpProvider1.SetHelpString(hslFields, resources.GetString("hslFields.HelpString"));
            hslFields.Name = "hslFields";
            helpProvider1.SetShowHelp(hslFields, (bool)resources.GetObject("hslFields.ShowHelp"));
            // labelledDivider2
            resources.ApplyResources(labelledDivider2, "labelledDivider2");
            labelledDivider2.Gap = 5;
            labelledDivider2.Name = "labelledDivider2";
            helpProvider1.SetShowHelp(labelledDivider2, (bool)resources.GetObject("labelledDivider2.ShowHelp"));
            // rgbFields
            resources.ApplyResources(rgbFields, "rgbFields");
            rgbFields.ColorSelectionModel = colorModel;
            helpProvider1.SetHelpString(rgbFields, resources.GetString("rgbFields.HelpString"));
            rgbFields.Name = "rgbFields";
            helpProvider1.SetShowHelp(rgbFields, (bool)resources.GetObject("rgbFields.ShowHelp"));
            // labelledDivider3
            resources.ApplyResources(labelledDivider3, "labelledDivider3");
            labelledDivider3.Gap = 5;
            labelledDivider3.Name = "labelledDivider3";
            helpProvider1.SetShowHelp(labelledDivider3, (bool)resources.GetObject("labelledDivider3.ShowHelp"));
            // previewControl
            resources.ApplyResources(previewControl, "previewControl");
            previewControl.ColorSelectionModel = colorModel;
            previewControl.CurrentColor = Color.Black;
            previewControl.Name = "previewControl";
            previewControl.ShowCurrentColor = true;
            helpProvider1.SetShowHelp(previewControl, (bool)resources.GetObject("previewControl.ShowHelp"));
            previewControl.TabStop = false;
            toolTip1.SetToolTip(previewControl, resources.GetString("previewControl.ToolTip"));
            // labelledDivider4
            resources.ApplyResources(labelledDivider4, "labelledDivider4");
            labelledDivider4.Gap = 5;
            labelledDivider4.Name = "labelledDivider4";
            helpProvider1.SetShowHelp(labelledDivider4, (bool)resources.GetObject("labelledDivider4.ShowHelp"));
            // labelledDivider1
            resources.ApplyResources(labelledDivider1, "labelledDivider1");
            labelledDivider1.Gap = 5;
            labelledDivider1.Name = "labelledDivider1";
            helpProvider1.SetShowHelp(labelledDivider1, (bool)resources.GetObject("labelledDivider1.ShowHelp"));
            // CustomColorChooser
            Controls.Add(panel1);
            Controls.Add(panel3);
            Controls.Add(labelledDivider1);
            Name = "CustomColorChooser";
            resources.ApplyResources(this, "$this");
            helpProvider1.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            panel1.ResumeLayout(false);
            panel2.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            ResumeLayout(false);
        }
    }
}
