/*
 * Shows an entity alias on a diagram as a fixed-size dark panel with a drop shadow. The aliased
 * entity's full name is the panel's text, and the alias name sits in a strip docked to the top.
 * The constructor builds the shapes, copies both texts from the alias and then subscribes to the
 * alias's change event. Later changes arrive through _representedAlias_EntityAliasChanged, which
 * passes the change type to HandleEntityAliasChanged so that only the affected text is rewritten.
 * Dispose removes the subscription, so the alias stops calling into the glyph.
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
	using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
	using ILOG.Diagrammer.Graphic;
	using ILOG.Diagrammer;
	using ILOG.Diagrammer.Filters;

	/// <summary>
	/// Class which represents a glyph for a entity alias on a designer.
	/// </summary>
	internal class EntityAliasGlyph : UserSymbol
	{
		private readonly EntityAlias _representedAlias;
		private IContainer components;
		private DockPanel _mainDockPanel;
		private Rect _aliasRect;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="representedAlias">Alias to represent with this glyph.</param>
		internal EntityAliasGlyph(EntityAlias representedAlias)
		{
			ArgumentVerifier.CantBeNull(representedAlias, "representedAlias");
			InitializeComponent();
            // The field has to be set before FillElements, which reads it.
            _representedAlias = representedAlias;
            // Replaces the placeholder texts that InitializeComponent puts into the panel and the
            // alias strip.
            FillElements();
            // Subscribed only after both texts are filled, so every later change is applied on top
            // of the initial state.
            _representedAlias.EntityAliasChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<EntityAliasChangeType, EntityAlias>>(_representedAlias_EntityAliasChanged);
		}


		private void FillElements()
		{
			SetEntityNameText();
			SetAliasText();
        }
        
		private void SetEntityNameText()
		{
			// Changes only when the alias points to another entity; a rename of the alias alone
			// leaves this text as it is.
			_mainDockPanel.Text = _representedAlias.AliassedEntity.FullName;
		}


		private void SetAliasText()
		{
			_aliasRect.Text = _representedAlias.Alias;
		}


		/// <summary>
		/// Handles the notification of change to the wrapped alias
        /// </summary>
        /// <param name="typeOfChange">The type of change.</param>
		private void HandleEntityAliasChanged(EntityAliasChangeType typeOfChange)
		{
			// Each change type refreshes only its own text; any other change type leaves both
			// texts untouched.
			switch(typeOfChange)
			{
				case EntityAliasChangeType.Alias:
					this.SetAliasText();
					break;
				case EntityAliasChangeType.AliassedEntity:
					SetEntityNameText();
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
				if(_representedAlias != null)
				{
					// A new delegate for the same method and the same instance compares equal to
					// the one added in the constructor, so this removes that handler.
					_representedAlias.EntityAliasChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<EntityAliasChangeType, EntityAlias>>(_representedAlias_EntityAliasChanged);
				}
			}
			base.Dispose(disposing);
		}


		private void _representedAlias_EntityAliasChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<EntityAliasChangeType, EntityAlias> e)
		{
			// The sender is ignored; only the kind of change decides what is redrawn.
			this.HandleEntityAliasChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Builds the visual elements of the glyph.
		/// </summary>
		private void InitializeComponent()
		{
			Filter shadowFilter = new Filter();
			FeGaussianBlur shadowBlur = new FeGaussianBlur();
			FeSourceAlpha shadowSourceAlpha = new FeSourceAlpha();
			FeComponentTransfer shadowTransfer = new FeComponentTransfer();
			FeOffset shadowOffset = new FeOffset();
			FeMerge shadowMerge = new FeMerge();
			FeSourceGraphic shadowSourceGraphic = new FeSourceGraphic();
			TextAppearance panelTextAppearance = new TextAppearance();
			TextAppearance aliasTextAppearance = new TextAppearance();
			this._mainDockPanel = new DockPanel();
			this._aliasRect = new Rect();
			((ISupportInitialize)(this._mainDockPanel)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			// 
			// _mainDockPanel
			// 
			this._mainDockPanel.Background = new SolidFill(Color.FromArgb(64, 64, 64));
			this._mainDockPanel.Border = new Stroke(Color.Gray);
			shadowBlur.DeviationX = 2F;
			shadowBlur.DeviationY = 2F;
			shadowBlur.In = shadowSourceAlpha;
			shadowTransfer.FeFuncA.Slope = 0.5F;
			shadowTransfer.FeFuncA.Type = FeComponentTransferFuncType.Linear;
			shadowTransfer.In = shadowBlur;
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
			this._mainDockPanel.Filter = shadowFilter;
			this._mainDockPanel.Name = "_mainDockPanel";
			this._mainDockPanel.Objects.Add(this._aliasRect);
			this._mainDockPanel.Rectangle = new Rectangle2D(113F, 132F, 174F, 48F);
			this._mainDockPanel.Text = "CustomerEntity";
			panelTextAppearance.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			panelTextAppearance.Foreground = new SolidFill(Color.White);
			panelTextAppearance.Format = StringFormatFlags.FitBlackBox;
			panelTextAppearance.Margins = new Margins(0F, 0F, 25F, 0F);
			panelTextAppearance.RenderingHint = TextRenderingHint.ClearTypeGridFit;
			this._mainDockPanel.TextAppearance = panelTextAppearance;
			// 
			// _aliasRect
			// 
			this._mainDockPanel.SetDock(this._aliasRect, ILOG.Diagrammer.Graphic.DockStyle.Top);
			this._aliasRect.Name = "_aliasRect";
			this._aliasRect.Rectangle = new Rectangle2D(0F, 0F, 174F, 26F);
			this._aliasRect.Stroke = null;
			this._aliasRect.Text = "Customer1";
			aliasTextAppearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			aliasTextAppearance.Foreground = new SolidFill(Color.FromArgb(255, 255, 192));
			aliasTextAppearance.Format = StringFormatFlags.FitBlackBox;
			aliasTextAppearance.HorizontalAlignment = HorizontalTextAlignment.Left;
			aliasTextAppearance.Margins = new Margins(5F, 0F, 0F, 0F);
			this._aliasRect.TextAppearance = aliasTextAppearance;
			// 
			// EntityAliasGlyph
			// 
			this.CanResize = false;
			this.CanRotate = false;
			this.ChildResizeMode = ResizeMode.None;
			this.DefaultSize = new Size2D(174F, 48F);
			this.KeepAspectRatio = false;
			this.Objects.Add(this._mainDockPanel);
			((ISupportInitialize)(this._mainDockPanel)).EndInit();
			((ISupportInitialize)(this)).EndInit();
		}


		#region Class Property Definitions
		/// <summary>
		/// Read-only, because the field is readonly and the glyph represents one alias for its
		/// whole lifetime.
		/// </summary>
		internal EntityAlias RepresentedAlias
		{
			get { return _representedAlias; }
		}
		#endregion
	}
}
