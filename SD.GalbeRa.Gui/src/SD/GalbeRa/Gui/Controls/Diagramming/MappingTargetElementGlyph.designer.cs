namespace SD.GalbeRa.Gui.Controls.Diagramming
{
	using Diagrammer = ILOG.Diagrammer;

	partial class MappingTargetElementGlyph
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            Diagrammer.LinearGradientFill linearGradientFill1 = new Diagrammer.LinearGradientFill();
            Diagrammer.Filter filter1 = new Diagrammer.Filter();
            Diagrammer.TextAppearance textAppearance1 = new Diagrammer.TextAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappingTargetElementGlyph));
            Diagrammer.TextAppearance textAppearance2 = new Diagrammer.TextAppearance();
            Diagrammer.TextAppearance textAppearance3 = new Diagrammer.TextAppearance();
            this.dockPanel11 = new Diagrammer.Graphic.DockPanel();
            this.dockPanel12 = new Diagrammer.Graphic.DockPanel();
            this._tableImage = new Diagrammer.Graphic.Image();
            this._elementTypeRect = new Diagrammer.Graphic.Rect();
            this._elementNameRect = new Diagrammer.Graphic.Rect();
            this.stackPanel1 = new Diagrammer.Graphic.StackPanel();
            this._viewImage = new Diagrammer.Graphic.Image();
            this._procImage = new Diagrammer.Graphic.Image();
            this._tvfImage = new Diagrammer.Graphic.Image();
            this.boundsAnchor27 = new Diagrammer.BoundsAnchor();
            ((System.ComponentModel.ISupportInitialize)(this.dockPanel11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockPanel12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stackPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // boundsAnchor27
            // 
            this.boundsAnchor27.Name = "boundsAnchor27";
            this.boundsAnchor27.Position = Diagrammer.AnchorPosition.Left;
            // 
            // dockPanel11
            // 
            this.dockPanel11.Anchors.Add(this.boundsAnchor27);
            this.dockPanel11.AutoSize = true;
            linearGradientFill1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            linearGradientFill1.P1 = new Diagrammer.Point2D(0F, 1F);
            linearGradientFill1.P2 = new Diagrammer.Point2D(0F, 0F);
            linearGradientFill1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(117)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.dockPanel11.Background = linearGradientFill1;
            this.dockPanel11.Border = new Diagrammer.Stroke(System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(100)))), ((int)(((byte)(100))))));
            this.dockPanel11.CornerRadius = new Diagrammer.CornerRadius(5F, 5F, 5F, 5F);
            Diagrammer.Filters.FeGaussianBlur feGaussianBlur1 = new Diagrammer.Filters.FeGaussianBlur();
            feGaussianBlur1.DeviationX = 2F;
            feGaussianBlur1.DeviationY = 2F;
            feGaussianBlur1.In = new Diagrammer.Filters.FeSourceAlpha();
            Diagrammer.Filters.FeComponentTransfer feComponentTransfer1 = new Diagrammer.Filters.FeComponentTransfer();
            feComponentTransfer1.FeFuncA.Slope = 0.5F;
            feComponentTransfer1.FeFuncA.Type = Diagrammer.Filters.FeComponentTransferFuncType.Linear;
            feComponentTransfer1.In = feGaussianBlur1;
            Diagrammer.Filters.FeOffset feOffset1 = new Diagrammer.Filters.FeOffset();
            feOffset1.Dx = 2F;
            feOffset1.Dy = 2F;
            feOffset1.In = feComponentTransfer1;
            Diagrammer.Filters.FeMerge feMerge1 = new Diagrammer.Filters.FeMerge();
            feMerge1.Inputs.AddRange(new Diagrammer.FilterEffect[] {
            feOffset1,
            new Diagrammer.Filters.FeSourceGraphic()});
            filter1.Effects.AddRange(new Diagrammer.FilterEffect[] {
            feGaussianBlur1,
            feComponentTransfer1,
            feOffset1,
            feMerge1});
            filter1.FilterRegion = new Diagrammer.Rectangle2D(-0.1F, -0.1F, 1.25F, 1.25F);
            this.dockPanel11.Filter = filter1;
            this.dockPanel11.MinimumSize = new Diagrammer.Size2D(150F, 0F);
            this.dockPanel11.Name = "dockPanel11";
            this.dockPanel11.Objects.Add(this.dockPanel12);
            this.dockPanel11.Objects.Add(this._elementNameRect);
            this.dockPanel11.Rectangle = new Diagrammer.Rectangle2D(181.5038F, 105.7691F, 201.9923F, 42.46185F);
            textAppearance1.Font = new System.Drawing.Font("Verdana", 8.25F);
            textAppearance1.Foreground = new Diagrammer.SolidFill(System.Drawing.Color.White);
            textAppearance1.Format = System.Drawing.StringFormatFlags.FitBlackBox;
            textAppearance1.Margins = new Diagrammer.Margins(0F, 0F, 25F, 0F);
            textAppearance1.RenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            textAppearance1.Trimming = System.Drawing.StringTrimming.None;
            this.dockPanel11.TextAppearance = textAppearance1;
            // 
            // dockPanel12
            // 
            this.dockPanel12.Background = null;
            this.dockPanel12.Border = null;
            this.dockPanel11.SetDock(this.dockPanel12, Diagrammer.Graphic.DockStyle.Top);
            this.dockPanel12.Name = "dockPanel12";
            this.dockPanel12.Objects.Add(this.stackPanel1);
            this.dockPanel12.Objects.Add(this._elementTypeRect);
            this.dockPanel12.Rectangle = new Diagrammer.Rectangle2D(0F, 0F, 201.9923F, 22.7182F);
            // 
            // _tableImage
            // 
            this.stackPanel1.SetHorizontalAlignment(this._tableImage, Diagrammer.Graphic.HorizontalAlignment.Left);
            this._tableImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.stackPanel1.SetMargins(this._tableImage, new Diagrammer.Margins(3F, 0F, 0F, 0F));
            this._tableImage.Name = "_tableImage";
            this._tableImage.Rectangle = new Diagrammer.Rectangle2D(3.81689F, 0F, 16F, 16F);
            this._tableImage.SystemImage = ((System.Drawing.Image)(resources.GetObject("_tableImage.SystemImage")));
            this.stackPanel1.SetVerticalAlignment(this._tableImage, Diagrammer.Graphic.VerticalAlignment.Top);
            // 
            // _elementTypeRect
            // 
            this.dockPanel12.SetDock(this._elementTypeRect, Diagrammer.Graphic.DockStyle.Top);
            this._elementTypeRect.Name = "_elementTypeRect";
            this._elementTypeRect.Rectangle = new Diagrammer.Rectangle2D(20.63378F, 0F, 181.3585F, 20F);
            this._elementTypeRect.Stroke = null;
            this._elementTypeRect.Text = "Table";
            textAppearance2.Font = new System.Drawing.Font("Tahoma", 8.25F);
            textAppearance2.Foreground = new Diagrammer.SolidFill(System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64))))));
            textAppearance2.Format = System.Drawing.StringFormatFlags.FitBlackBox;
            textAppearance2.HorizontalAlignment = Diagrammer.HorizontalTextAlignment.Center;
            textAppearance2.Margins = new Diagrammer.Margins(2F, 0F, 0F, 0F);
            this._elementTypeRect.TextAppearance = textAppearance2;
            // 
            // _elementNameRect
            // 
            this._elementNameRect.AutoSize = true;
            this.dockPanel11.SetDock(this._elementNameRect, Diagrammer.Graphic.DockStyle.Top);
            this.dockPanel11.SetHorizontalAlignment(this._elementNameRect, Diagrammer.Graphic.HorizontalAlignment.Left);
            this._elementNameRect.Name = "_elementNameRect";
            this._elementNameRect.Rectangle = new Diagrammer.Rectangle2D(0F, 22.7182F, 201.9923F, 19.74365F);
            this._elementNameRect.Stroke = null;
            this._elementNameRect.Text = "AdventureWorks.dbo.Customer";
            textAppearance3.Font = new System.Drawing.Font("Verdana", 8.25F);
            textAppearance3.Foreground = new Diagrammer.SolidFill(System.Drawing.Color.White);
            textAppearance3.Margins = new Diagrammer.Margins(10F, 10F, 0F, 5F);
            textAppearance3.RenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            textAppearance3.Trimming = System.Drawing.StringTrimming.None;
            this._elementNameRect.TextAppearance = textAppearance3;
            // 
            // stackPanel1
            // 
            this.stackPanel1.Background = null;
            this.stackPanel1.Border = null;
            this.dockPanel12.SetDock(this.stackPanel1, Diagrammer.Graphic.DockStyle.Left);
            this.dockPanel12.SetMargins(this.stackPanel1, new Diagrammer.Margins(0F, 0F, 3F, 0F));
            this.stackPanel1.Name = "stackPanel1";
            this.stackPanel1.Objects.Add(this._tableImage);
            this.stackPanel1.Objects.Add(this._viewImage);
            this.stackPanel1.Objects.Add(this._procImage);
            this.stackPanel1.Objects.Add(this._tvfImage);
            this.stackPanel1.Rectangle = new Diagrammer.Rectangle2D(0F, 3F, 20.63378F, 19.7182F);
            // 
            // _viewImage
            // 
            this.stackPanel1.SetHorizontalAlignment(this._viewImage, Diagrammer.Graphic.HorizontalAlignment.Left);
            this._viewImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.stackPanel1.SetMargins(this._viewImage, new Diagrammer.Margins(3F, 0F, 0F, 0F));
            this._viewImage.Name = "_viewImage";
            this._viewImage.Rectangle = new Diagrammer.Rectangle2D(3.81689F, 16F, 16F, 16F);
            this._viewImage.SystemImage = ((System.Drawing.Image)(resources.GetObject("_viewImage.SystemImage")));
            this.stackPanel1.SetVerticalAlignment(this._viewImage, Diagrammer.Graphic.VerticalAlignment.Top);
            this._viewImage.Visibility = Diagrammer.Visibility.Hidden;
            // 
            // _procImage
            // 
            this.stackPanel1.SetHorizontalAlignment(this._procImage, Diagrammer.Graphic.HorizontalAlignment.Left);
            this._procImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.stackPanel1.SetMargins(this._procImage, new Diagrammer.Margins(3F, 0F, 0F, 0F));
            this._procImage.Name = "_procImage";
            this._procImage.Rectangle = new Diagrammer.Rectangle2D(3.81689F, 32F, 16F, 16F);
            this._procImage.SystemImage = ((System.Drawing.Image)(resources.GetObject("_procImage.SystemImage")));
            this.stackPanel1.SetVerticalAlignment(this._procImage, Diagrammer.Graphic.VerticalAlignment.Top);
            this._procImage.Visibility = Diagrammer.Visibility.Hidden;
            // 
            // _tvfImage
            // 
            this.stackPanel1.SetHorizontalAlignment(this._tvfImage, Diagrammer.Graphic.HorizontalAlignment.Left);
            this._tvfImage.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            this.stackPanel1.SetMargins(this._tvfImage, new Diagrammer.Margins(3F, 0F, 0F, 0F));
            this._tvfImage.Name = "_tvfImage";
            this._tvfImage.Rectangle = new Diagrammer.Rectangle2D(3.81689F, 48F, 16F, 16F);
            this._tvfImage.SystemImage = ((System.Drawing.Image)(resources.GetObject("_tvfImage.SystemImage")));
            this.stackPanel1.SetVerticalAlignment(this._tvfImage, Diagrammer.Graphic.VerticalAlignment.Top);
            this._tvfImage.Visibility = Diagrammer.Visibility.Hidden;
            // 
            // MappingTargetElementGlyph
            // 
            this.CanResize = false;
            this.CanRotate = false;
            this.ChildResizeMode = Diagrammer.ResizeMode.NoResize;
            this.DefaultSize = new Diagrammer.Size2D(201.9923F, 42.46185F);
            this.KeepAspectRatio = false;
            this.Objects.Add(this.dockPanel11);
            ((System.ComponentModel.ISupportInitialize)(this.dockPanel11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockPanel12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stackPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}

		#endregion

        private Diagrammer.BoundsAnchor boundsAnchor27;
        private Diagrammer.Graphic.DockPanel dockPanel11;
        private Diagrammer.Graphic.DockPanel dockPanel12;
        private Diagrammer.Graphic.Rect _elementTypeRect;
        private Diagrammer.Graphic.Rect _elementNameRect;
        private Diagrammer.Graphic.Image _tableImage;
        private Diagrammer.Graphic.StackPanel stackPanel1;
        private Diagrammer.Graphic.Image _viewImage;
        private Diagrammer.Graphic.Image _procImage;
        private Diagrammer.Graphic.Image _tvfImage;
	}
}
