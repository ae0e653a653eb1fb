/*
 * Shows a groupable model element on a diagram as a rounded, gradient-filled panel with a drop
 * shadow and the element's full name centred inside. The constructor builds the shapes, writes the
 * element's FullName into _elementNameRect and subscribes to the element's change event. Name and
 * group-name changes reach HandleGroupableModelElementChanged through
 * _element_GroupableModelElementChanged and rewrite the text, and other change types are ignored.
 * Dispose removes the subscription. The panel sizes itself around the name with a 150 by 30
 * minimum and carries four anchors, three of them at the centres of its right, bottom and top
 * edges; users cannot resize or rotate the glyph.
 */
namespace SD.GalbeRa.Gui.Controls.Diagramming
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Text;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;
	using SD.GalbeRa.ApplicationCore;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using ILOG.Diagrammer.Graphic;
	using ILOG.Diagrammer;
	using ILOG.Diagrammer.Filters;

	/// <summary>
	/// Class which represents a glyph of a groupable model element on a designer. 
	/// </summary>
	internal class GroupableModelElementGlyph : UserSymbol
	{
		private readonly GroupableModelElement _element;
		private IContainer components;
		private DockPanel dockPanel5;
		private Rect _elementNameRect;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="element">Element to represent in this glyph</param>
		internal GroupableModelElementGlyph(GroupableModelElement element)
		{
			ArgumentVerifier.CantBeNull(element, "element");
			InitializeComponent();
            _element = element;
            // Overwrites the placeholder name that InitializeComponent sets, before any change
            // notification can arrive.
            SetElementNameText();
			_element.GroupableModelElementChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_element_GroupableModelElementChanged);
        }


		private void SetElementNameText()
		{
            // The rect and its panel both auto-size, so a longer name widens the glyph past its
            // default width of 156.321.
            _elementNameRect.Text = _element.FullName;
		}


		private void HandleGroupableModelElementChanged(GroupableModelElementChangeType typeOfChange)
		{
			switch(typeOfChange)
			{
				case GroupableModelElementChangeType.Name:
				// Both cases fall through to the same refresh, because the shown text is always
				// the element's FullName.
				case GroupableModelElementChangeType.GroupName:
					SetElementNameText();
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if disposing.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(_element != null)
				{
					// A delegate built from the same method and the same instance compares equal
					// to the one subscribed in the constructor, so this removes it.
					_element.GroupableModelElementChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement>>(_element_GroupableModelElementChanged);
				}
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Handles the notification of change to the wrapped element
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;GroupableModelElementChangeType, GroupableModelElement&gt;"/> instance containing the event data.</param>
		private void _element_GroupableModelElementChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// Only the change type is used; the sender and any other event data are ignored.
			this.HandleGroupableModelElementChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Builds the visual elements of the glyph.
		/// </summary>
		private void InitializeComponent()
		{
			LinearGradientFill backgroundFill = new LinearGradientFill();
			Filter shadowFilter = new Filter();
			FeGaussianBlur shadowBlur = new FeGaussianBlur();
			FeSourceAlpha shadowSourceAlpha = new FeSourceAlpha();
			FeComponentTransfer shadowTransfer = new FeComponentTransfer();
			FeOffset shadowOffset = new FeOffset();
			FeMerge shadowMerge = new FeMerge();
			FeSourceGraphic shadowSourceGraphic = new FeSourceGraphic();
			TextAppearance panelTextAppearance = new TextAppearance();
			BoundsAnchor boundsAnchor20;
			ShapeAnchor shapeAnchor1;
			BoundsAnchor boundsAnchor23, boundsAnchor24;
			TextAppearance nameTextAppearance = new TextAppearance();
			this.dockPanel5 = new DockPanel();
			this._elementNameRect = new Rect();
			boundsAnchor20 = new BoundsAnchor();
			shapeAnchor1 = new ShapeAnchor();
			boundsAnchor23 = new BoundsAnchor();
			boundsAnchor24 = new BoundsAnchor();
			((ISupportInitialize)(this.dockPanel5)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			// 
			// dockPanel5
			// 
			this.dockPanel5.Anchors.Add(boundsAnchor20);
			this.dockPanel5.Anchors.Add(shapeAnchor1);
			this.dockPanel5.Anchors.Add(boundsAnchor23);
			this.dockPanel5.Anchors.Add(boundsAnchor24);
			this.dockPanel5.AutoSize = true;
			backgroundFill.EndColor = Color.FromArgb(144, 140, 144);
			backgroundFill.GradientStops.AddRange(new GradientStop[] {
				new GradientStop(Color.FromArgb(82, 80, 82), 0.06081081F),
				new GradientStop(Color.FromArgb(63, 63, 63), 0.2837838F),
				new GradientStop(Color.FromArgb(31, 30, 31), 0.6891892F),
				new GradientStop(Color.FromArgb(71, 70, 71), 0.6959459F),
				new GradientStop(Color.FromArgb(60, 58, 60), 0.7364865F),
				new GradientStop(Color.FromArgb(102, 100, 102), 0.8581081F)});
			backgroundFill.P1 = new Point2D(0F, 1F);
			backgroundFill.P2 = new Point2D(0F, 0F);
			backgroundFill.StartColor = Color.FromArgb(60, 58, 60);
			this.dockPanel5.Background = backgroundFill;
			this.dockPanel5.Border = new Stroke(Color.FromArgb(100, 100, 100));
			this.dockPanel5.CornerRadius = new CornerRadius(5F, 5F, 5F, 5F);
			shadowBlur.DeviationX = 2F;
			shadowBlur.DeviationY = 2F;
			shadowBlur.In = shadowSourceAlpha;
			shadowTransfer.FeFuncA.Slope = 0.5F;
			shadowTransfer.FeFuncA.Type = FeComponentTransferFuncType.Linear;
			shadowTransfer.In = shadowBlur;
			shadowOffset.Dx = 2F;
			shadowOffset.Dy = 2F;
			shadowOffset.In = shadowTransfer;
			shadowMerge.Inputs.AddRange(new FilterEffect[] {
				shadowOffset,
				shadowSourceGraphic});
			shadowFilter.Effects.AddRange(new FilterEffect[] {
				shadowBlur,
				shadowTransfer,
				shadowOffset,
				shadowMerge});
			shadowFilter.FilterRegion = new Rectangle2D(-0.1F, -0.1F, 1.25F, 1.25F);
			this.dockPanel5.Filter = shadowFilter;
			this.dockPanel5.MinimumSize = new Size2D(150F, 30F);
			this.dockPanel5.Name = "dockPanel5";
			this.dockPanel5.Objects.Add(this._elementNameRect);
			this.dockPanel5.Rectangle = new Rectangle2D(158.3395F, 111F, 156.321F, 30F);
			panelTextAppearance.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			panelTextAppearance.Foreground = new SolidFill(Color.White);
			panelTextAppearance.Format = StringFormatFlags.FitBlackBox;
			panelTextAppearance.Margins = new Margins(0F, 0F, 10F, 0F);
			panelTextAppearance.RenderingHint = TextRenderingHint.ClearTypeGridFit;
			this.dockPanel5.TextAppearance = panelTextAppearance;
			// 
			// boundsAnchor20
			// 
			boundsAnchor20.Name = "boundsAnchor20";
			boundsAnchor20.Position = AnchorPosition.MiddleRight;
			// 
			// shapeAnchor1
			// 
			shapeAnchor1.Name = "shapeAnchor1";
			// 
			// boundsAnchor23
			// 
			boundsAnchor23.Name = "boundsAnchor23";
			boundsAnchor23.Position = AnchorPosition.BottomCenter;
			// 
			// boundsAnchor24
			// 
			boundsAnchor24.Name = "boundsAnchor24";
			boundsAnchor24.Position = AnchorPosition.TopCenter;
			// 
			// _elementNameRect
			// 
			this._elementNameRect.AutoSize = true;
			this.dockPanel5.SetDock(this._elementNameRect, ILOG.Diagrammer.Graphic.DockStyle.Fill);
			this.dockPanel5.SetHorizontalAlignment(this._elementNameRect, ILOG.Diagrammer.Graphic.HorizontalAlignment.Center);
			this.dockPanel5.SetMargins(this._elementNameRect, new Margins(15F, 15F, 5F, 5F));
			this._elementNameRect.Name = "_elementNameRect";
			this._elementNameRect.Rectangle = new Rectangle2D(15F, 7.628176F, 126.321F, 14.74365F);
			this._elementNameRect.Stroke = null;
			this._elementNameRect.Text = "MyStuff.GetCustomer";
			nameTextAppearance.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			nameTextAppearance.Foreground = new SolidFill(Color.White);
			nameTextAppearance.RenderingHint = TextRenderingHint.ClearTypeGridFit;
			nameTextAppearance.Trimming = StringTrimming.None;
			this._elementNameRect.TextAppearance = nameTextAppearance;
			this.dockPanel5.SetVerticalAlignment(this._elementNameRect, ILOG.Diagrammer.Graphic.VerticalAlignment.Center);
			// 
			// GroupableModelElementGlyph
			// 
			this.CanResize = false;
			this.CanRotate = false;
			this.ChildResizeMode = ResizeMode.None;
			this.DefaultSize = new Size2D(156.321F, 30F);
			this.KeepAspectRatio = false;
			this.Objects.Add(this.dockPanel5);
			((ISupportInitialize)(this.dockPanel5)).EndInit();
			((ISupportInitialize)(this)).EndInit();
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets the element the glyph represents.
		/// </summary>
		internal GroupableModelElement Element
		{
			// Read-only, because _element is readonly and set once in the constructor.
			get { return _element; }
		}
		#endregion
	}
}
