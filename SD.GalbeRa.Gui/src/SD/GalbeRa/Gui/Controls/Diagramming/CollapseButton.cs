/*
 * Draws a small dark button holding two arrow faces and switches which face shows as the button
 * toggles between collapsed and expanded. DoClick raises ButtonClick first, then flips _collapsed,
 * then calls ReflectCollapsedState, so handlers run while the flag still holds the state from
 * before the click. The constructor has to build the shapes in InitializeComponent before it calls
 * ReflectCollapsedState, because that method reads _closeFace and _openFace.
 */
namespace SD.GalbeRa.Gui.Controls.Diagramming
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using BRINENOR.Tools.BCLExtensions.SystemRelated;
	using ILOG.Diagrammer.Graphic;
	using ILOG.Diagrammer;

	/// <summary>
	/// Class which represents a button on a designer to collapse / expand a glyph.
	/// </summary>
	public class CollapseButton : UserSymbol
	{
		/// <summary>
		/// False means expanded, which shows _closeFace and hides _openFace.
		/// </summary>
		private bool _collapsed;
		private IContainer components;
		private Basic2DShape _buttonShape;
		private GraphicSymbol _closeFace;
		private Path path2;
		private Path path4;
		private GraphicSymbol _openFace;
		private GraphicSymbol graphicSymbol1;

		/// <summary>
		/// Raised when the button is clicked.
		/// </summary>
		public event EventHandler ButtonClick;

		/// <summary>
		/// CTor
		/// </summary>
		public CollapseButton()
		{
			InitializeComponent();
			ReflectCollapsedState();
		}


		/// <summary>
		/// Performs a click on the button: raises ButtonClick and toggles the collapsed state.
		/// </summary>
		internal void DoClick()
		{
			// Raised before the toggle, so a handler reading Collapsed gets the state from before
			// this click.
			this.ButtonClick.RaiseEvent(this);
			_collapsed = !_collapsed;
			ReflectCollapsedState();
		}


		/// <summary>
		/// Exactly one face is visible afterwards: collapsed shows _openFace, and expanded shows
		/// _closeFace.
		/// </summary>
		private void ReflectCollapsedState()
		{
			if(_collapsed)
			{
				_closeFace.Visibility = Visibility.Hidden;
				_openFace.Visibility = Visibility.Visible;
				return;
			}
			_closeFace.Visibility = Visibility.Visible;
			_openFace.Visibility = Visibility.Hidden;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if disposing.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Builds the visual elements of the button.
		/// </summary>
		private void InitializeComponent()
		{
			this._buttonShape = new Basic2DShape();
			this._closeFace = new GraphicSymbol();
			this.path2 = new Path();
			this.path4 = new Path();
			this._openFace = new GraphicSymbol();
			this.graphicSymbol1 = new GraphicSymbol();
			((ISupportInitialize)(this._closeFace)).BeginInit();
			((ISupportInitialize)(this._openFace)).BeginInit();
			((ISupportInitialize)(this.graphicSymbol1)).BeginInit();
			((ISupportInitialize)(this)).BeginInit();
			// 
			// _buttonShape
			// 
			this._buttonShape.Fill = new SolidFill(Color.FromArgb(61, 61, 61));
			this._buttonShape.Name = "_buttonShape";
			this._buttonShape.Rectangle = new Rectangle2D(81.62946F, 146.2494F, 27.26768F, 30.13458F);
			this._buttonShape.Stroke = null;
			this._buttonShape.Transform = new Transform(1F, 0F, 0F, 1F, 13.98535F, -130.2083F);
			// 
			// _closeFace
			// 
			this._closeFace.Name = "_closeFace";
			this._closeFace.Objects.Add(this.path2);
			this._closeFace.Transform = new Transform(1F, 0F, 0F, 1F, 12.70949F, -83.8669F);
			// 
			// path2
			// 
			this.path2.Data.SetGeometry("M370 270L417.9591 317.9591L390.3116 317.9591L370 297.6474L349.6883 317.9591L322.0409 317.9591L370 270z");
			this.path2.Data.Transform = new Transform(0.202736F, 0F, 0F, 0.2383212F, 84.38869F, 86.49443F);
			this.path2.Fill = new SolidFill(Color.Gray);
			this.path2.Name = "path2";
			this.path2.Stroke = new Stroke(Color.Silver);
			this.path2.Transform = new Transform(1F, 0F, 0F, 1F, -62.6929F, -41.95604F);
			// 
			// path4
			// 
			this.path4.Data.SetGeometry("M370 270L417.9591 317.9591L390.3116 317.9591L370 297.6474L349.6883 317.9591L322.0409 317.9591L370 270z");
			this.path4.Data.Transform = new Transform(0.202736F, 0F, 0F, 0.2383228F, 66.38881F, 129.981F);
			this.path4.Fill = new SolidFill(Color.Gray);
			this.path4.Name = "path4";
			this.path4.Stroke = new Stroke(Color.Silver);
			this.path4.Transform = new Transform(1F, 0F, 0F, -1F, 185.0028F, 533.105F);
			// 
			// _openFace
			// 
			this._openFace.Name = "_openFace";
			this._openFace.Objects.Add(this.path4);
			this._openFace.Transform = new Transform(1F, 0F, 0F, 1F, -216.9863F, -302.04F);
			this._openFace.Visibility = Visibility.Hidden;
			// 
			// graphicSymbol1
			// 
			this.graphicSymbol1.Name = "graphicSymbol1";
			this.graphicSymbol1.Objects.Add(this._buttonShape);
			this.graphicSymbol1.Objects.Add(this._openFace);
			this.graphicSymbol1.Objects.Add(this._closeFace);
			// 
			// CollapseButton
			// 
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.DefaultSize = new Size2D(27.26768F, 30.13458F);
			this.Objects.Add(this.graphicSymbol1);
			((ISupportInitialize)(this._closeFace)).EndInit();
			((ISupportInitialize)(this._openFace)).EndInit();
			((ISupportInitialize)(this.graphicSymbol1)).EndInit();
			((ISupportInitialize)(this)).EndInit();
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="CollapseButton"/> is collapsed.
		/// </summary>
		public bool Collapsed
		{
			get { return _collapsed; }
			set { _collapsed = value; }
		}
		#endregion
	}
}
