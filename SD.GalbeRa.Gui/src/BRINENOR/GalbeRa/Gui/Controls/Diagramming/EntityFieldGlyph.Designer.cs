namespace SD.GalbeRa.Gui.Controls.Diagramming
{
    partial class EntityFieldGlyph
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;        

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {


            this._mainDockPanel = new ILOG.Diagrammer.Graphic.DockPanel();
            this._fieldTextRect = new ILOG.Diagrammer.Graphic.Rect();
            this._pkFieldImage = new ILOG.Diagrammer.Graphic.Image();
            this._valueTypeFieldImage = new ILOG.Diagrammer.Graphic.Image();
            this._normalHiddenFieldImage = new ILOG.Diagrammer.Graphic.Image();
            this._normalFieldImage = new ILOG.Diagrammer.Graphic.Image();
            ((System.ComponentModel.ISupportInitialize)(this._mainDockPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // _mainDockPanel
            this._mainDockPanel.AutoSize = true;
            this._mainDockPanel.Background = null;
            this._mainDockPanel.Border = null;
            this._mainDockPanel.MinimumSize = new ILOG.Diagrammer.Size2D(0F, 16F);
            this._mainDockPanel.Name = "_mainDockPanel";
            this._mainDockPanel.Objects.Add(this._fieldTextRect);
            this._mainDockPanel.Objects.Add(this._pkFieldImage);
            this._mainDockPanel.Objects.Add(this._valueTypeFieldImage);
            this._mainDockPanel.Objects.Add(this._normalHiddenFieldImage);
            this._mainDockPanel.Objects.Add(this._normalFieldImage);
            this._mainDockPanel.Rectangle = new ILOG.Diagrammer.Rectangle2D(71F, 151F, 112.9557F, 16F);			
            // _fieldTextRect
            this._fieldTextRect.AutoSize = true;
            this._mainDockPanel.SetDock(this._fieldTextRect, ILOG.Diagrammer.Graphic.DockStyle.Fill);
            this._mainDockPanel.SetHorizontalAlignment(this._fieldTextRect, ILOG.Diagrammer.Graphic.HorizontalAlignment.Left);
            this._fieldTextRect.Name = "_fieldTextRect";
            this._fieldTextRect.Rectangle = new ILOG.Diagrammer.Rectangle2D(64F, 0.6738296F, 48.95572F, 14.65234F);
            this._fieldTextRect.Stroke = null;
            this._fieldTextRect.Text = "FieldText";
            ILOG.Diagrammer.TextAppearance _fieldTextRectAppearance = new ILOG.Diagrammer.TextAppearance();
            _fieldTextRectAppearance.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            _fieldTextRectAppearance.HorizontalAlignment = ILOG.Diagrammer.HorizontalTextAlignment.Center;
            this._fieldTextRect.TextAppearance = _fieldTextRectAppearance;
            this._mainDockPanel.SetVerticalAlignment(this._fieldTextRect, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);			
            // _pkFieldImage
            this._pkFieldImage.AutoSize = true;
            this._mainDockPanel.SetDock(this._pkFieldImage, ILOG.Diagrammer.Graphic.DockStyle.Left);
            this._mainDockPanel.SetHorizontalAlignment(this._pkFieldImage, ILOG.Diagrammer.Graphic.HorizontalAlignment.Center);
            this._pkFieldImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this._pkFieldImage.Name = "_pkFieldImage";
            this._pkFieldImage.Rectangle = new ILOG.Diagrammer.Rectangle2D(0F, 0F, 16F, 16F);
            this._pkFieldImage.SystemImage = SD.GalbeRa.Gui.Properties.Resources.EntityFieldPKIcon_v5;
            this._mainDockPanel.SetVerticalAlignment(this._pkFieldImage, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);			
            // _valueTypeFieldImage
            this._valueTypeFieldImage.AutoSize = true;
            this._mainDockPanel.SetDock(this._valueTypeFieldImage, ILOG.Diagrammer.Graphic.DockStyle.Left);
            this._mainDockPanel.SetHorizontalAlignment(this._valueTypeFieldImage, ILOG.Diagrammer.Graphic.HorizontalAlignment.Center);
            this._valueTypeFieldImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this._valueTypeFieldImage.Name = "_valueTypeFieldImage";
            this._valueTypeFieldImage.Rectangle = new ILOG.Diagrammer.Rectangle2D(16F, 0F, 16F, 16F);
            this._valueTypeFieldImage.SystemImage = SD.GalbeRa.Gui.Properties.Resources.EntityFieldVTIcon_v5;
            this._mainDockPanel.SetVerticalAlignment(this._valueTypeFieldImage, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);			
            // _normalHiddenFieldImage
            this._normalHiddenFieldImage.AutoSize = true;
            this._mainDockPanel.SetDock(this._normalHiddenFieldImage, ILOG.Diagrammer.Graphic.DockStyle.Left);
            this._mainDockPanel.SetHorizontalAlignment(this._normalHiddenFieldImage, ILOG.Diagrammer.Graphic.HorizontalAlignment.Center);
            this._normalHiddenFieldImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this._normalHiddenFieldImage.Name = "_normalHiddenFieldImage";
            this._normalHiddenFieldImage.Rectangle = new ILOG.Diagrammer.Rectangle2D(32F, 0F, 16F, 16F);
            this._normalHiddenFieldImage.SystemImage = SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_Hidden_v5;
            this._mainDockPanel.SetVerticalAlignment(this._normalHiddenFieldImage, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);			
            // _normalFieldImage
            this._normalFieldImage.AutoSize = true;
            this._mainDockPanel.SetDock(this._normalFieldImage, ILOG.Diagrammer.Graphic.DockStyle.Left);
            this._mainDockPanel.SetHorizontalAlignment(this._normalFieldImage, ILOG.Diagrammer.Graphic.HorizontalAlignment.Center);
            this._normalFieldImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            this._normalFieldImage.Name = "_normalFieldImage";
            this._normalFieldImage.Rectangle = new ILOG.Diagrammer.Rectangle2D(48F, 0F, 16F, 16F);
            this._normalFieldImage.SystemImage = SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_v5;
            this._mainDockPanel.SetVerticalAlignment(this._normalFieldImage, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);			
            // Entity Field Glpyh
            this.ChildResizeMode = ILOG.Diagrammer.ResizeMode.None;
            this.DefaultSize = new ILOG.Diagrammer.Size2D(112.9557F, 16F);
            this.KeepAspectRatio = false;
            this.MinimumSize = new ILOG.Diagrammer.Size2D(0F, 16F);
            this.Objects.Add(this._mainDockPanel);
            ((System.ComponentModel.ISupportInitialize)(this._mainDockPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

        private ILOG.Diagrammer.Graphic.DockPanel _mainDockPanel;
        private ILOG.Diagrammer.Graphic.Rect _fieldTextRect;
        private ILOG.Diagrammer.Graphic.Image _pkFieldImage;
        private ILOG.Diagrammer.Graphic.Image _valueTypeFieldImage;
        private ILOG.Diagrammer.Graphic.Image _normalHiddenFieldImage;
        private ILOG.Diagrammer.Graphic.Image _normalFieldImage;
    }
}
