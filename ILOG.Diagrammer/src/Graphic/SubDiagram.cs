using System;
using System.IO;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DiagramUtil = ILOG.Diagrammer.Util.DiagramUtil;
using Flags = ILOG.Diagrammer.Util.Flags;
using ILOG.Diagrammer.Graphic;
using Color = System.Drawing.Color;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Design;


namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// A subdiagram.
	/// </summary>
	[LocalizedDescription("SubDiagramDescription")]
	[Designer("ILOG.Diagrammer.Design.SubDiagramDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
	[SelectionGraphicAttribute(typeof(SubDiagramSelectionGraphic))]
	public class SubDiagram : UserSymbol, INestedGraph
	{
		//
		// Flags
		//

		private const int autoSizeAfterGraphLayout = 0x00000001;
		private const int autoBounds = 0x00000002;
		private const int updating = 0x00000004;
		private const int expanded = 0x00000008;
		/// <summary>
		/// Bit flags, one bit each. AutoSizeAfterGraphLayout and Expanded start on, matching their
		/// DefaultValue(true) attributes; AutoBounds and updating start cleared.
		/// </summary>
		private Flags flags = new Flags(autoSizeAfterGraphLayout | expanded);

		//
		// Tools (for editing)
		//

		private const float EPSILON = .01f;

		//
		// Components
		//

		private System.ComponentModel.IContainer components;
		private DockPanel expandedPanel;
		private Rect title;
		private Rect collapsedRect;
		private DockPanel collapsedPanel;
		private Circle circle2;
		private Path path2;
		private Path path4;
		private Group minus;
		private Circle circle1;
		private Path path1;
		private Path path3;
		private Group plus;
		private Path path5;
		private Group contentGroup;
		internal ScrollViewer scrollViewer;
		internal DockPanel titlePanel;
		private SubDiagramIcon collapseButton;
		private SubDiagramIcon expandButton;
		private SubDiagramIcon collapsedIcon;
		private SubDiagramIcon expandedIcon;

		//
		// Constructors
		//

		static SubDiagram()
		{
			// Template icons shared by all instances. Each instance installs a Copy, never these
			// objects, and the ShouldSerialize methods compare against them.
			defaultCollapseButton = new SubDiagramIcon();
			defaultCollapseButton.Dock = DockStyle.Right;
			defaultExpandButton = new SubDiagramIcon();
			defaultExpandButton.HorizontalAlignment = HorizontalAlignment.Right;
			defaultExpandButton.VerticalAlignment = VerticalAlignment.Top;
			defaultExpandedIcon = new SubDiagramIcon();
			defaultExpandedIcon.Dock = DockStyle.Left;
			defaultCollapsedIcon = new SubDiagramIcon();
			defaultCollapsedIcon.VerticalAlignment = VerticalAlignment.Top;
		}

		/// <summary>
		/// Constructs a <see cref="SubDiagram"/> object.
		/// </summary>
		public SubDiagram()
		{
			// The components must exist before the Reset calls. Those calls install the icons into
			// titlePanel and collapsedPanel and use the minus and plus groups.
			InitializeComponent();
			ResetExpandButton();
			ResetCollapseButton();
			ResetCollapsedIcon();
			ResetExpandedIcon();
			// The first instance captures the values set by InitializeComponent as shared defaults
			// for the ShouldSerialize and Reset methods. Cloning keeps later edits on that
			// instance from altering the defaults. Only the title background is tested, and
			// InitializeComponent always sets it.
			if (defaultTitleBackground == null)
			{
				defaultTitleBackground = CloneFill(TitleBackground);
				defaultTitleBorder = CloneStroke(TitleBorder);
				defaultTitleTextAppearance = (TextAppearance)TitleTextAppearance.Clone();
				defaultCollapsedBackground = CloneFill(CollapsedBackground);
				defaultCollapsedBorder = CloneStroke(CollapsedBorder);
				defaultCollapsedTextAppearance = (TextAppearance)CollapsedTextAppearance.Clone();
				defaultExpandedBackground = CloneFill(ExpandedBackground);
				defaultExpandedBorder = CloneStroke(ExpandedBorder);
			}
			// Hooks content and scroll-bar handlers; ContentGroupBoundsChanged keeps ContentOrigin
			// in step from here on.
			SetupScrolling();
			// InitializeComponent places the panels away from the origin, at 320,150 and 385,210;
			// the symbol is moved so it starts at 0,0.
			Move(Point2D.Empty);
		}

		/// <summary>
		/// Null passes through, so a null default resets to null instead of failing.
		/// </summary>
		private static Fill CloneFill(Fill fill)
		{
			if (fill == null)
				return null;
			return (Fill)fill.Clone();
		}

		private static Stroke CloneStroke(Stroke stroke)
		{
			if (stroke == null)
				return null;
			return (Stroke)stroke.Clone();
		}

		//
		// Resources
		//

		/// <summary>
		/// Disposes the resources the component is using.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the two views. expandedPanel holds a title bar docked on top and a scroll viewer
		/// filling the rest around contentGroup. collapsedPanel holds a rounded rectangle and the
		/// plus graphic, and starts Collapsed to match the Expanded flag set by default. Mouse-down
		/// on the title bar and on the collapsed rectangle both go to titlePanel_MouseDown.
		/// </summary>
		private void InitializeComponent()
		{
			LinearGradientFill linearGradientFill1 = new LinearGradientFill();
			TextAppearance label1TextAppearance = new TextAppearance();
			Stroke circle1Stroke = new Stroke();
			LinearGradientFill path4Fill = new LinearGradientFill();
			LinearGradientFill linearGradientFill2 = new LinearGradientFill();
			Stroke circle2Stroke = new Stroke();
			LinearGradientFill path3Fill = new LinearGradientFill();
			this.expandedPanel = new DockPanel();
			this.scrollViewer = new ScrollViewer();
			this.contentGroup = new Group();
			this.titlePanel = new DockPanel();
			this.title = new Rect();
			this.minus = new Group();
			this.circle2 = new Circle();
			this.path2 = new Path();
			this.path4 = new Path();
			this.collapsedRect = new Rect();
			this.collapsedPanel = new DockPanel();
			this.plus = new Group();
			this.circle1 = new Circle();
			this.path1 = new Path();
			this.path3 = new Path();
			this.path5 = new Path();
			((System.ComponentModel.ISupportInitialize)(this.expandedPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scrollViewer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contentGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.titlePanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.collapsedPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.plus)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// expandedPanel
			// 
			this.expandedPanel.Background = new SolidFill(Color.White);
			this.expandedPanel.Border = new Stroke(Color.Gray);
			this.expandedPanel.CornerRadius = new CornerRadius(5, 5, 5, 5);
			this.expandedPanel.Name = "expandedPanel";
			this.expandedPanel.Objects.Add(this.scrollViewer);
			this.expandedPanel.Objects.Add(this.titlePanel);
			this.expandedPanel.Rectangle = new Rectangle2D(320f, 150f, 240f, 170f);
			// 
			// scrollViewer
			// 
			this.scrollViewer.Background = null;
			this.scrollViewer.Content = this.contentGroup;
			this.expandedPanel.SetDock(this.scrollViewer, DockStyle.Fill);
			this.scrollViewer.Name = "scrollViewer";
			this.scrollViewer.Rectangle = new Rectangle2D(0f, 22f, 240f, 148f);
			// 
			// contentGroup
			// 
			this.contentGroup.Name = "contentGroup";
			this.contentGroup.Transform = new Transform(1f, 0f, 0f, 1f, 1f, 1f);
			// 
			// titlePanel
			// 
			this.titlePanel.AutoSize = true;
			linearGradientFill1.EndColor = Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(249)));
			linearGradientFill1.P2 = new Point2D(1f, 1f);
			linearGradientFill1.StartColor = Color.LightSteelBlue;
			this.titlePanel.Background = linearGradientFill1;
			this.titlePanel.Border = null;
			this.expandedPanel.SetDock(this.titlePanel, DockStyle.Top);
			this.titlePanel.Name = "titlePanel";
			this.titlePanel.Objects.Add(this.title);
			this.titlePanel.Objects.Add(this.minus);
			this.titlePanel.Rectangle = new Rectangle2D(0f, 0f, 240f, 22f);
			this.expandedPanel.SetVerticalAlignment(this.titlePanel, VerticalAlignment.Center);
			this.titlePanel.MouseDown += new ObjectMouseEventHandler(this.titlePanel_MouseDown);
			// 
			// title
			// 
			this.title.AutoSize = true;
			this.titlePanel.SetDock(this.title, DockStyle.Fill);
			this.title.Name = "title";
			this.title.Rectangle = new Rectangle2D(0f, 1.087402f, 218f, 19.8252f);
			this.title.Stroke = null;
			label1TextAppearance.HorizontalAlignment = HorizontalTextAlignment.Left;
			label1TextAppearance.Margins = new Margins(3f, 3f, 3f, 3f);
			this.title.TextAppearance = label1TextAppearance;
			this.titlePanel.SetVerticalAlignment(this.title, VerticalAlignment.Center);
			// 
			// minus
			// 
			this.titlePanel.SetDock(this.minus, DockStyle.Right);
			this.titlePanel.SetHorizontalAlignment(this.minus, HorizontalAlignment.Center);
			this.titlePanel.SetMargins(this.minus, new Margins(3f, 3f, 3f, 3f));
			this.minus.Name = "minus";
			this.minus.Objects.Add(this.circle2);
			this.minus.Objects.Add(this.path2);
			this.minus.Objects.Add(this.path4);
			this.minus.ResizeMode = ILOG.Diagrammer.ResizeMode.Zoom;
			this.minus.Transform = new Transform(0.1089915f, 0f, 0f, 0.1089916f, 185.1521f, -60.61029f);
			this.titlePanel.SetVerticalAlignment(this.minus, VerticalAlignment.Center);
			// 
			// circle2
			// 
			this.circle2.Center = new Point2D(100.287f, 199.84f);
			this.circle2.Fill = new SolidFill(Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255))));
			this.circle2.Name = "circle2";
			this.circle2.Radius = 34.144f;
			circle1Stroke.Fill = new SolidFill(Color.Gray);
			circle1Stroke.LineJoin = System.Drawing.Drawing2D.LineJoin.MiterClipped;
			circle1Stroke.MiterLimit = 4f;
			circle1Stroke.Width = 2.8222f;
			this.circle2.Stroke = circle1Stroke;
			this.circle2.Transform = new Transform(2.149724f, 0f, 0f, 2.149724f, 186.7165f, 227.425f);
			// 
			// path2
			// 
			this.path2.Data.SetGeometry("M121.4246 167.8712C123.1285 167.8712 123.0434 168.23 123.0434 169.4902C123.0434 170.75" +
				"04 123.0434 174.6029 123.0434 175.8631C123.0434 177.1234 123.1289 177.4821 121."+
				"4246 177.4822C117.2103 177.4819 107.2975 177.4822 103.0823 177.4822C101.378 177"+
				".4822 101.4634 177.1234 101.4634 175.8631C101.4634 174.6028 101.4634 170.7505 1"+
				"01.4634 169.4902C101.4634 168.2299 101.3782 167.8713 103.0823 167.8712C107.3003"+
				" 167.8712 117.2064 167.8712 121.4246 167.8712z");
			this.path2.Data.Transform = new Transform(1f, 0f, 0f, 1f, 0f, 0f);
			this.path2.Fill = new SolidFill(Color.WhiteSmoke);
			this.path2.Name = "path2";
			this.path2.Stroke = null;
			this.path2.Transform = new Transform(3.779527f, 0f, 0f, 3.779527f, -21.40698f, 4.653709f);
			// 
			// path4
			// 
			this.path4.Data.SetGeometry("M112.1074 155.2886C120.7262 155.2886 127.8754 161.5883 129.2033 169.8332C117.33" +
				"31 159.842 98.40715 169.9925 100.9634 185.8609C97.18893 182.6838 94.78913 177.925" +
				"4 94.78913 172.6069C94.78913 163.0439 102.5444 155.2886 112.1074 155.2886z");
			this.path4.Data.Transform = new Transform(1f, 0f, 0f, 1f, 0f, 0f);
			path4Fill.CoordinateSpace = CoordinateSpace.UserSpaceOnUse;
			path4Fill.EndColor = Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			path4Fill.GradientStops.AddRange(new GradientStop[] {
															   new GradientStop(Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))), 0.04195291f),
															   new GradientStop(Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))), 0.6592028f)});
			path4Fill.P1 = new Point2D(96.75551f, 153.7921f);
			path4Fill.P2 = new Point2D(124.6668f, 189.4614f);
			path4Fill.StartColor = Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			path4Fill.WrapMode = System.Drawing.Drawing2D.WrapMode.Clamp;
			this.path4.Fill = path4Fill;
			this.path4.Name = "path4";
			this.path4.Stroke = null;
			this.path4.Transform = new Transform(3.779527f, 0f, 0f, 3.779527f, -21.40698f, 4.653709f);
			// 
			// collapsedRect
			// 
			this.collapsedPanel.SetDock(this.collapsedRect, DockStyle.Fill);
			linearGradientFill2.EndColor = Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(249)));
			linearGradientFill2.P2 = new Point2D(1f, 1f);
			linearGradientFill2.StartColor = Color.LightSteelBlue;
			this.collapsedRect.Fill = linearGradientFill2;
			this.collapsedPanel.SetMargins(this.collapsedRect, new Margins(1f, 1f, 1f, 1f));
			this.collapsedRect.Name = "collapsedRect";
			this.collapsedRect.Radius = new Size2D(5f, 5f);
			this.collapsedRect.Rectangle = new Rectangle2D(1f, 1f, 108f, 48f);
			this.collapsedRect.Stroke = new Stroke(Color.Gray);
			this.collapsedRect.MouseDown += new ObjectMouseEventHandler(this.titlePanel_MouseDown);
			// 
			// collapsedPanel
			// 
			this.collapsedPanel.Background = null;
			this.collapsedPanel.Border = null;
			this.collapsedPanel.Name = "collapsedPanel";
			this.collapsedPanel.Objects.Add(this.collapsedRect);
			this.collapsedPanel.Objects.Add(this.plus);
			this.collapsedPanel.Rectangle = new Rectangle2D(385f, 210f, 110f, 50f);
			this.collapsedPanel.Visibility = ILOG.Diagrammer.Visibility.Collapsed;
			// 
			// plus
			// 
			this.collapsedPanel.SetDock(this.plus, DockStyle.Fill);
			this.collapsedPanel.SetHorizontalAlignment(this.plus, HorizontalAlignment.Right);
			this.collapsedPanel.SetMargins(this.plus, new Margins(3f, 3f, 3f, 3f));
			this.plus.Name = "plus";
			this.plus.Objects.Add(this.circle1);
			this.plus.Objects.Add(this.path1);
			this.plus.Objects.Add(this.path3);
			this.plus.Objects.Add(this.path5);
			this.plus.ResizeMode = ILOG.Diagrammer.ResizeMode.Zoom;
			this.plus.Transform = new Transform(1f, 0f, 0f, 1f, -549.0001f, -177f);
			this.collapsedPanel.SetVerticalAlignment(this.plus, VerticalAlignment.Top);
			// 
			// circle1
			// 
			this.circle1.Center = new Point2D(100.287f, 199.84f);
			this.circle1.Fill = new SolidFill(Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(255))));
			this.circle1.Name = "circle1";
			this.circle1.Radius = 34.144f;
			circle2Stroke.Fill = new SolidFill(Color.Gray);
			circle2Stroke.LineJoin = System.Drawing.Drawing2D.LineJoin.MiterClipped;
			circle2Stroke.MiterLimit = 4f;
			circle2Stroke.Width = 2.8222f;
			this.circle1.Stroke = circle2Stroke;
			this.circle1.Transform = new Transform(0.2343018f, 0f, 0f, 0.234302f, 624.5026f, 141.1771f);
			// 
			// path1
			// 
			this.path1.Data.SetGeometry("M121.4246 167.8712C123.1285 167.8712 123.0434 168.23 123.0434 169.4902C123.0434 170.75" +
				"04 123.0434 174.6029 123.0434 175.8631C123.0434 177.1234 123.1289 177.4821 121."+
				"4246 177.4822C117.2103 177.4819 107.2975 177.4822 103.0823 177.4822C101.378 177"+
				".4822 101.4634 177.1234 101.4634 175.8631C101.4634 174.6028 101.4634 170.7505 1"+
				"01.4634 169.4902C101.4634 168.2299 101.3782 167.8713 103.0823 167.8712C107.3003"+
				" 167.8712 117.2064 167.8712 121.4246 167.8712z");
			this.path1.Data.Transform = new Transform(1f, 0f, 0f, 1f, 0f, 0f);
			this.path1.Fill = new SolidFill(Color.WhiteSmoke);
			this.path1.Name = "path1";
			this.path1.Stroke = null;
			this.path1.Transform = new Transform(0.4119368f, 0f, 0f, 0.411937f, 601.8188f, 116.8969f);
			// 
			// path3
			// 
			this.path3.Data.SetGeometry("M112.1074 155.2886C120.7262 155.2886 127.8754 161.5883 129.2033 169.8332C117.33" +
				"31 159.842 98.40715 169.9925 100.9634 185.8609C97.18893 182.6838 94.78913 177.925" +
				"4 94.78913 172.6069C94.78913 163.0439 102.5444 155.2886 112.1074 155.2886z");
			this.path3.Data.Transform = new Transform(1f, 0f, 0f, 1f, 0f, 0f);
			path3Fill.CoordinateSpace = CoordinateSpace.UserSpaceOnUse;
			path3Fill.EndColor = Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			path3Fill.GradientStops.AddRange(new GradientStop[] {
															   new GradientStop(Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))), 0.04195291f),
															   new GradientStop(Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255))), 0.6592028f)});
			path3Fill.P1 = new Point2D(96.75551f, 153.7921f);
			path3Fill.P2 = new Point2D(124.6668f, 189.4614f);
			path3Fill.StartColor = Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			path3Fill.WrapMode = System.Drawing.Drawing2D.WrapMode.Clamp;
			this.path3.Fill = path3Fill;
			this.path3.Name = "path3";
			this.path3.Stroke = null;
			this.path3.Transform = new Transform(0.4119368f, 0f, 0f, 0.411937f, 601.8188f, 116.8969f);
			// 
			// path5
			// 
			this.path5.Data.SetGeometry("M121.4246 167.8712C123.1285 167.8712 123.0434 168.23 123.0434 169.4902C123.0434 170.75" +
				"04 123.0434 174.6029 123.0434 175.8631C123.0434 177.1234 123.1289 177.4821 121."+
				"4246 177.4822C117.2103 177.4819 107.2975 177.4822 103.0823 177.4822C101.378 177"+
				".4822 101.4634 177.1234 101.4634 175.8631C101.4634 174.6028 101.4634 170.7505 1"+
				"01.4634 169.4902C101.4634 168.2299 101.3782 167.8713 103.0823 167.8712C107.3003"+
				" 167.8712 117.2064 167.8712 121.4246 167.8712z");
			this.path5.Data.Transform = new Transform(1f, 4.162659e-20f, 4.162902e-20f, 1.00068f, 25.18601f, -6.026545f);
			this.path5.Fill = new SolidFill(Color.WhiteSmoke);
			this.path5.Name = "path5";
			this.path5.Stroke = null;
			this.path5.Transform = new Transform(2.522302e-17f, 0.411937f, -0.4119368f, 2.522303e-17f, 579.3657f, 244.65f);
			// 
			// SubDiagram
			// 
			this.ChildResizeMode = ILOG.Diagrammer.ResizeMode.Resize;
			this.DefaultSize = new Size2D(240f, 170f);
			this.KeepAspectRatio = false;
			this.Objects.Add(this.expandedPanel);
			this.Objects.Add(this.collapsedPanel);
			((System.ComponentModel.ISupportInitialize)(this.expandedPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scrollViewer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contentGroup)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.titlePanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.collapsedPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.plus)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}

		/// <summary>
		/// Returns the container that holds the logical children of this <see cref="SubDiagram"/>.
		/// </summary>
		protected override GraphicContainer GetContainerForLogicalChildren()
		{
			// Logical children go into contentGroup inside the scroll viewer, not beside the two
			// panels.
			return contentGroup;
		}

		/// <summary>
		/// Indicates whether children can be reparented into this <see cref="SubDiagram"/>.
		/// </summary>
		protected internal override bool SupportsChildReparenting
		{
			get
			{
				return true;
			}
		}

		//
		// Behaviors
		//

		/// <summary>
		/// Specifies whether this <see cref="SubDiagram"/> is expanded.
		/// </summary>
		[LocalizedDescription("SubDiagram_Expanded_Description")]
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		public bool Expanded
		{
			get
			{
				return flags.GetFlag(expanded);
			}
			set
			{
				bool oldvalue = Expanded;
				if (value != oldvalue)
				{
					// SetChildBounds and ContentGroupBoundsChanged read Expanded to decide which
					// panel is shown. The point at which the flag flips relative to the two
					// visibility changes is therefore part of the behaviour of each branch.
					if (value)
					{
                        expandedPanel.Visibility = Visibility.Visible;
                        collapsedPanel.Visibility = Visibility.Collapsed;
								flags.SetFlag(expanded, value);
					}
					else
					{
						flags.SetFlag(expanded, value);
                        expandedPanel.Visibility = Visibility.Collapsed;
                        collapsedPanel.Visibility = Visibility.Visible;
					}
					OnExpandedChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="Expanded"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedChanged(bool oldvalue, bool newvalue)
		{
			FireEvent(EventExpandedChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="Expanded"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedChanged
		{
			add { Events.AddHandler(EventExpandedChanged, value); }
			remove { Events.RemoveHandler(EventExpandedChanged, value); }
		}

		// Expanded View Properties
		//

		/// <summary>
		/// Controls whether this <see cref="SubDiagram"/> shows a title bar.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[DefaultValue(true)]
		[LocalizedDescription("SubDiagram_TitleVisible_Description")]
		public bool TitleVisible
		{
			get
			{
				return titlePanel.Visibility == Visibility.Visible;
			}
			set
			{
				bool oldvalue = TitleVisible;
				if (value != oldvalue)
				{
					// Hidden is used rather than Collapsed; the getter counts anything but Visible
					// as not shown.
					titlePanel.Visibility = value ? Visibility.Visible : Visibility.Hidden;
					OnTitleVisibleChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="TitleVisible"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitleVisibleChanged(bool oldvalue, bool newvalue)
		{
			FireEvent(EventTitleVisibleChanged, EventArgs.Empty);
		}
		private static readonly object EventTitleVisibleChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitleVisible"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitleVisibleChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitleVisibleChanged
		{
			add { Events.AddHandler(EventTitleVisibleChanged, value); }
			remove { Events.RemoveHandler(EventTitleVisibleChanged, value); }
		}

		/// <summary>
		/// Specifies the position of the title bar when content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[DefaultValue(DockStyle.Top)]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_TitlePosition_Description")]
		public DockStyle TitlePosition
		{
			get
			{
				return expandedPanel.GetDock(titlePanel);
			}
			set
			{
				DockStyle oldvalue = TitlePosition;
				if (value != oldvalue)
				{
					expandedPanel.SetDock(titlePanel, value);
					float angle;
					// Top and bottom keep the title bar unrotated and vertically centred. Left
					// rotates it by -90 degrees and anything else by 90, both around its origin
					// and stretched vertically. Fill and None therefore take the 90 degree branch.
					if (value == DockStyle.Top || value == DockStyle.Bottom)
					{
						expandedPanel.SetVerticalAlignment(titlePanel, VerticalAlignment.Center);
						angle = 0f;
					}
					else
					{
						expandedPanel.SetVerticalAlignment(titlePanel, VerticalAlignment.Stretch);
						angle = value == DockStyle.Left ? -90f : 90f;
					}
					titlePanel.Transform = angle != 0 ? new Transform(angle, Point2D.Empty) : ILOG.Diagrammer.Transform.Identity;

					// Adjust the transform of the expand/collapse buttons and the expanded icon
					// so that they are rotated when the panel is rotated.
					if (collapseButton != null)
					{
						collapseButton.SetTransform();
					}
					if (expandedIcon != null)
					{
						expandedIcon.SetTransform();
					}

					OnTitlePositionChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="TitlePosition"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitlePositionChanged(DockStyle oldvalue, DockStyle newvalue)
		{
			FireEvent(EventTitlePositionChanged, EventArgs.Empty);
		}
		private static readonly object EventTitlePositionChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitlePosition"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitlePositionChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitlePositionChanged
		{
			add { Events.AddHandler(EventTitlePositionChanged, value); }
			remove { Events.RemoveHandler(EventTitlePositionChanged, value); }
		}

		/// <summary>
		/// Specifies the background of the title bar when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_TitleBackground_Description")]
		public Fill TitleBackground
		{
			get
			{
				return titlePanel.Background;
			}
			set
			{
				Fill oldvalue = TitleBackground;
				if (value != oldvalue)
				{
					titlePanel.Background = value;
					OnTitleBackgroundChanged(oldvalue, value);
				}
			}
		}
		private static Fill defaultTitleBackground;
		private bool ShouldSerializeTitleBackground()
		{
			return !Object.Equals(TitleBackground, defaultTitleBackground);
		}
		private void ResetTitleBackground()
		{
			TitleBackground = CloneFill(defaultTitleBackground);
		}

		/// <summary>
		/// Raised whenever an <see cref="TitleBackground"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitleBackgroundChanged(Fill oldvalue, Fill newvalue)
		{
			FireEvent(EventTitleBackgroundChanged, EventArgs.Empty);
		}
		private static readonly object EventTitleBackgroundChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitleBackground"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitleBackgroundChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitleBackgroundChanged
		{
			add { Events.AddHandler(EventTitleBackgroundChanged, value); }
			remove { Events.RemoveHandler(EventTitleBackgroundChanged, value); }
		}

		/// <summary>
		/// Specifies the border of the title bar when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_TitleBorder_Description")]
		public Stroke TitleBorder
		{
			get
			{
				return titlePanel.Border;
			}
			set
			{
				Stroke oldvalue = TitleBorder;
				if (value != oldvalue)
				{
					titlePanel.Border = value;
					OnTitleBorderChanged(oldvalue, value);
				}
			}
		}
		private static Stroke defaultTitleBorder;
		private bool ShouldSerializeTitleBorder()
		{
			return !Object.Equals(TitleBorder, defaultTitleBorder);
		}
		private void ResetTitleBorder()
		{
			TitleBorder = CloneStroke(defaultTitleBorder);
		}

		/// <summary>
		/// Raised whenever an <see cref="TitleBorder"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitleBorderChanged(Stroke oldvalue, Stroke newvalue)
		{
			FireEvent(EventTitleBorderChanged, EventArgs.Empty);
		}
		private static readonly object EventTitleBorderChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitleBorder"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitleBorderChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitleBorderChanged
		{
			add { Events.AddHandler(EventTitleBorderChanged, value); }
			remove { Events.RemoveHandler(EventTitleBorderChanged, value); }
		}

		/// <summary>
		/// Specifies the text, in the title bar, when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_TitleText_Description")]
		[DefaultValue("")]
		[Localizable(true)]
		[Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public string TitleText
		{
			get
			{
				return title.Text;
			}
			set
			{
				string oldvalue = TitleText;
				if (value != oldvalue)
				{
					title.Text = value;
					OnTitleTextChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="TitleText"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitleTextChanged(string oldvalue, string newvalue)
		{
			FireEvent(EventTitleTextChanged, EventArgs.Empty);
		}
		private static readonly object EventTitleTextChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitleText"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitleTextChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitleTextChanged
		{
			add { Events.AddHandler(EventTitleTextChanged, value); }
			remove { Events.RemoveHandler(EventTitleTextChanged, value); }
		}

		/// <summary>
		/// Specifies the text appearance of the title bar text when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_TitleTextAppearance_Description")]
		[Localizable(true)]
		public TextAppearance TitleTextAppearance
		{
			get
			{
				return title.TextAppearance;
			}
			set
			{
				TextAppearance oldvalue = TitleTextAppearance;
				if (value != oldvalue)
				{
					title.TextAppearance = value;
					OnTitleTextAppearanceChanged(oldvalue, value);
				}
			}
		}
		private static TextAppearance defaultTitleTextAppearance;
		private bool ShouldSerializeTitleTextAppearance()
		{
			return !Object.Equals(TitleTextAppearance, defaultTitleTextAppearance);
		}
		private void ResetTitleTextAppearance()
		{
			TitleTextAppearance = (TextAppearance)defaultTitleTextAppearance.Clone();
		}
		/// <summary>
		/// Raised whenever an <see cref="TitleTextAppearance"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnTitleTextAppearanceChanged(TextAppearance oldvalue, TextAppearance newvalue)
		{
			FireEvent(EventTitleTextAppearanceChanged, EventArgs.Empty);
		}
		private static readonly object EventTitleTextAppearanceChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="TitleTextAppearance"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_TitleTextAppearanceChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler TitleTextAppearanceChanged
		{
			add { Events.AddHandler(EventTitleTextAppearanceChanged, value); }
			remove { Events.RemoveHandler(EventTitleTextAppearanceChanged, value); }
		}

		// Collapsed View Properties
		//

		/// <summary>
		/// Specifies the background of this <see cref="SubDiagram"/> when the content is Collapsed.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedBackground_Description")]
		[Localizable(true)]
		public Fill CollapsedBackground
		{
			get
			{
				return collapsedRect.Fill;
			}
			set
			{
				Fill oldvalue = CollapsedBackground;
				if (value != oldvalue)
				{
					collapsedRect.Fill = value;
					OnCollapsedBackgroundChanged(oldvalue, value);
				}
			}
		}
		private static Fill defaultCollapsedBackground;
		private bool ShouldSerializeCollapsedBackground()
		{
			return !Object.Equals(CollapsedBackground, defaultCollapsedBackground);
		}
		private void ResetCollapsedBackground()
		{
			CollapsedBackground = CloneFill(defaultCollapsedBackground);
		}

		/// <summary>
		/// Raised whenever an <see cref="CollapsedBackground"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedBackgroundChanged(Fill oldvalue, Fill newvalue)
		{
			FireEvent(EventCollapsedBackgroundChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedBackgroundChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedBackground"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedBackgroundChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedBackgroundChanged
		{
			add { Events.AddHandler(EventCollapsedBackgroundChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedBackgroundChanged, value); }
		}

		/// <summary>
		/// Specifies the border of this <see cref="SubDiagram"/> when the content is Collapsed.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedBorder_Description")]
		[Localizable(true)]
		public Stroke CollapsedBorder
		{
			get
			{
				return collapsedRect.Stroke;
			}
			set
			{
				Stroke oldvalue = CollapsedBorder;
				if (value != oldvalue)
				{
					collapsedRect.Stroke = value;
					OnCollapsedBorderChanged(oldvalue, value);
				}
			}
		}
		private static Stroke defaultCollapsedBorder;
		private bool ShouldSerializeCollapsedBorder()
		{
			return !Object.Equals(CollapsedBorder, defaultCollapsedBorder);
		}
		private void ResetCollapsedBorder()
		{
			CollapsedBorder = CloneStroke(defaultCollapsedBorder);
		}

		/// <summary>
		/// Raised whenever an <see cref="CollapsedBorder"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedBorderChanged(Stroke oldvalue, Stroke newvalue)
		{
			FireEvent(EventCollapsedBorderChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedBorderChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedBorder"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedBorderChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedBorderChanged
		{
			add { Events.AddHandler(EventCollapsedBorderChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedBorderChanged, value); }
		}

		/// <summary>
		/// Specifies the corner radius of this <see cref="SubDiagram"/> when the content is Collapsed.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedRadius_Description")]
		[DefaultValue(typeof(Size2D), "5,5")]
		[Localizable(true)]
		public Size2D CollapsedRadius
		{
			get
			{
				return collapsedRect.Radius;
			}
			set
			{
				Size2D oldvalue = CollapsedRadius;
				if(value != oldvalue)
				{
					collapsedRect.Radius = value;
					OnCollapsedRadiusChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="CollapsedRadius"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedRadiusChanged(Size2D oldvalue, Size2D newvalue)
		{
			FireEvent(EventCollapsedRadiusChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedRadiusChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedRadius"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedRadiusChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedRadiusChanged
		{
			add { Events.AddHandler(EventCollapsedRadiusChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedRadiusChanged, value); }
		}

		/// <summary>
		/// Gets or sets the text displayed on this <see cref="SubDiagram"/> when the content is Collapsed.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedText_Description")]
		[Localizable(true)]
		[DefaultValue("")]
		public string CollapsedText
		{
			get
			{
				return collapsedRect.Text;
			}
			set
			{
				string oldvalue = CollapsedText;
				if (value != oldvalue)
				{
					collapsedRect.Text = value;
					OnCollapsedTextChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="CollapsedText"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedTextChanged(string oldvalue, string newvalue)
		{
			FireEvent(EventCollapsedTextChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedTextChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedText"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedTextChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedTextChanged
		{
			add { Events.AddHandler(EventCollapsedTextChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedTextChanged, value); }
		}

		/// <summary>
		/// Gets or sets the text appearance of this <see cref="SubDiagram"/> when the content is Collapsed.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedTextAppearance_Description")]
		[Localizable(true)]
		public TextAppearance CollapsedTextAppearance
		{
			get
			{
				return collapsedRect.TextAppearance;
			}
			set
			{
				TextAppearance oldvalue = CollapsedTextAppearance;
				if (value != oldvalue)
				{
					collapsedRect.TextAppearance = value;
					OnCollapsedTextAppearanceChanged(oldvalue, value);
				}
			}
		}
		private static TextAppearance defaultCollapsedTextAppearance;
		private bool ShouldSerializeCollapsedTextAppearance()
		{
			return !Object.Equals(CollapsedTextAppearance, defaultCollapsedTextAppearance);
		}
		private void ResetCollapsedTextAppearance()
		{
			CollapsedTextAppearance = (TextAppearance)defaultCollapsedTextAppearance.Clone();
		}

		/// <summary>
		/// Raised whenever an <see cref="CollapsedTextAppearance"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedTextAppearanceChanged(TextAppearance oldvalue, TextAppearance newvalue)
		{
			FireEvent(EventCollapsedTextAppearanceChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedTextAppearanceChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedTextAppearance"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedTextAppearanceChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedTextAppearanceChanged
		{
			add { Events.AddHandler(EventCollapsedTextAppearanceChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedTextAppearanceChanged, value); }
		}

		// Expanded View Properties
		//

		/// <summary>
		/// Gets or sets the background of this <see cref="SubDiagram"/> containing the subdiagram.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_ExpandedBackground_Description")]
		public Fill ExpandedBackground
		{
			get
			{
				return expandedPanel.Background;
			}
			set
			{
				Fill oldvalue = ExpandedBackground;
				if (value != oldvalue)
				{
					expandedPanel.Background = value;
					OnExpandedBackgroundChanged(oldvalue, value);
				}
			}
		}
		private static Fill defaultExpandedBackground;
		private bool ShouldSerializeExpandedBackground()
		{
			return !Object.Equals(ExpandedBackground, defaultExpandedBackground);
		}
		private void ResetExpandedBackground()
		{
			ExpandedBackground = CloneFill(defaultExpandedBackground);
		}

		/// <summary>
		/// Raised whenever an <see cref="ExpandedBackground"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedBackgroundChanged(Fill oldvalue, Fill newvalue)
		{
			FireEvent(EventExpandedBackgroundChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedBackgroundChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandedBackground"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedBackgroundChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedBackgroundChanged
		{
			add { Events.AddHandler(EventExpandedBackgroundChanged, value); }
			remove { Events.RemoveHandler(EventExpandedBackgroundChanged, value); }
		}

		/// <summary>
		/// Specifies the border of this <see cref="SubDiagram"/> when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_ExpandedBorder_Description")]
		public Stroke ExpandedBorder
		{
			get
			{
				return expandedPanel.Border;
			}
			set
			{
				Stroke oldvalue = ExpandedBorder;
				if (value != oldvalue)
				{
					expandedPanel.Border = value;
					OnExpandedBorderChanged(oldvalue, value);
				}
			}
		}
		private static Stroke defaultExpandedBorder;
		private bool ShouldSerializeExpandedBorder()
		{
			return !Object.Equals(ExpandedBorder, defaultExpandedBorder);
		}
		private void ResetExpandedBorder()
		{
			ExpandedBorder = CloneStroke(defaultExpandedBorder);
		}

		/// <summary>
		/// Raised whenever an <see cref="ExpandedBorder"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedBorderChanged(Stroke oldvalue, Stroke newvalue)
		{
			FireEvent(EventExpandedBorderChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedBorderChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandedBorder"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedBorderChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedBorderChanged
		{
			add { Events.AddHandler(EventExpandedBorderChanged, value); }
			remove { Events.RemoveHandler(EventExpandedBorderChanged, value); }
		}

		/// <summary>
		/// Gets or sets the corner radius of this <see cref="SubDiagram"/> when the content is expanded.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[DefaultValue(typeof(CornerRadius), "5,5,5,5")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_ExpandedRadius_Description")]
		public CornerRadius ExpandedRadius
		{
			get
			{
				return expandedPanel.CornerRadius;
			}
			set
			{
				CornerRadius oldvalue = ExpandedRadius;
				if(value != oldvalue)
				{
					expandedPanel.CornerRadius = value;
					OnExpandedRadiusChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="ExpandedRadius"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedRadiusChanged(CornerRadius oldvalue, CornerRadius newvalue)
		{
			FireEvent(EventExpandedRadiusChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedRadiusChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandedRadius"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedRadiusChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedRadiusChanged
		{
			add { Events.AddHandler(EventExpandedRadiusChanged, value); }
			remove { Events.RemoveHandler(EventExpandedRadiusChanged, value); }
		}

		/// <summary>
		/// Specifies the expanded rectangle where the content is displayed.
		/// </summary>
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_ExpandedRectangle_Description")]
		public Rectangle2D ExpandedRectangle
		{
			get
			{
				// While initializing, the value lives in the property bag, and Empty is returned
				// if none was set. Afterwards it is the expanded panel's rectangle mapped through
				// ChildTransform into this symbol's coordinates.
				if (IsInitializing)
				{
					object value = Properties[expandedRectangleProperty];
					if (value != null)
						return (Rectangle2D)value;
					else
						return Rectangle2D.Empty;
				}
				else
					return ChildTransform.TransformRectangle(expandedPanel.Rectangle);
			}
			set
			{
				Rectangle2D oldvalue = ExpandedRectangle;
				if (value != oldvalue)
				{
					if (IsInitializing)
						Properties[expandedRectangleProperty] = value;
					else
					{
						// The inverse transform maps the value back into child coordinates, so the
						// getter returns the rectangle that was set.
						expandedPanel.Rectangle = ChildTransform.Inverse().TransformRectangle(value);
						InvalidateLayout();
						OnExpandedRectangleChanged(oldvalue, value);
					}
				}
			}
		}
		private static readonly object expandedRectangleProperty = new object();

		/// <summary>
		/// Raised whenever an <see cref="ExpandedRectangle"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedRectangleChanged(Rectangle2D oldvalue, Rectangle2D newvalue)
		{
			FireEvent(EventExpandedRectangleChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedRectangleChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandedRectangle"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedRectangleChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedRectangleChanged
		{
			add { Events.AddHandler(EventExpandedRectangleChanged, value); }
			remove { Events.RemoveHandler(EventExpandedRectangleChanged, value); }
		}

		/// <summary>
		/// Specifies the collapsed rectangle where the content is displayed.
		/// </summary>
		[LocalizedCategory("Geometry")]
		[Localizable(true)]
		[LocalizedDescription("SubDiagram_CollapsedRectangle_Description")]
		public Rectangle2D CollapsedRectangle
		{
			get
			{
				// Same scheme as ExpandedRectangle: the property bag while initializing, the
				// collapsed panel's rectangle mapped through ChildTransform afterwards.
				if (IsInitializing)
				{
					object value = Properties[collapsedRectangleProperty];
					if (value != null)
						return (Rectangle2D)value;
					else
						return Rectangle2D.Empty;
				}
				else
					return ChildTransform.TransformRectangle(collapsedPanel.Rectangle);
			}
			set
			{
				Rectangle2D oldvalue = CollapsedRectangle;
				if (value != oldvalue)
				{
					if (IsInitializing)
						Properties[collapsedRectangleProperty] = value;
					else
					{
						// Mapped back with the inverse transform, so the getter returns the
						// rectangle that was set.
						collapsedPanel.Rectangle = ChildTransform.Inverse().TransformRectangle(value);
						InvalidateLayout();
						OnCollapsedRectangleChanged(oldvalue, value);
					}
				}
			}
		}
		private static readonly object collapsedRectangleProperty = new object();

		/// <summary>
		/// Raised whenever an <see cref="CollapsedRectangle"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedRectangleChanged(Rectangle2D oldvalue, Rectangle2D newvalue)
		{
			FireEvent(EventCollapsedRectangleChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedRectangleChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedRectangle"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedRectangleChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedRectangleChanged
		{
			add { Events.AddHandler(EventCollapsedRectangleChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedRectangleChanged, value); }
		}

		/// <summary>
		/// Gets or sets the collapse button.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_CollapseButton_Description")]
		public SubDiagramIcon CollapseButton
		{
			get
			{
				return collapseButton;
			}
			set
			{
				// Null is rejected, so after construction the button is always set, and other
				// members use it without a check.
				if (value == null)
				{
					throw new ArgumentException("Value cannot be null.");
				}
				SubDiagramIcon oldvalue = collapseButton;
				if (value != oldvalue)
				{
					// The old button is removed from the title panel before the new one is
					// installed.
					if (collapseButton != null)
					{
						collapseButton.Uninstall(titlePanel);
					}

					collapseButton = value;

					if (collapseButton != null)
					{
						// A button with neither a graphic nor an image falls back to the built-in
						// minus graphic.
						if (collapseButton.GraphicObject == null && collapseButton.Image == null)
						{
							collapseButton.GraphicObject = minus;
						}
						collapseButton.Install(this, titlePanel, true);
					}

					OnCollapseButtonChanged(oldvalue, value);
				}
			}
		}
		private bool ShouldSerializeCollapseButton()
		{
			// Saved when it differs from the template or uses a graphic other than minus, which is
			// what Reset installs.
			return !Object.Equals(collapseButton, defaultCollapseButton) || collapseButton.GraphicObject != minus;
		}
		private void ResetCollapseButton()
		{
			SubDiagramIcon button = defaultCollapseButton.Copy();
			button.GraphicObject = minus;
			CollapseButton = button;
		}
		private static SubDiagramIcon defaultCollapseButton;

		/// <summary>
		/// Raised whenever an <see cref="CollapseButton"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapseButtonChanged(SubDiagramIcon oldvalue, SubDiagramIcon newvalue)
		{
			FireEvent(EventCollapseButtonChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapseButtonChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapseButton"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapseButtonChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapseButtonChanged
		{
			add { Events.AddHandler(EventCollapseButtonChanged, value); }
			remove { Events.RemoveHandler(EventCollapseButtonChanged, value); }
		}

		/// <summary>
		/// Gets or sets the expand button.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_ExpandButton_Description")]
		public SubDiagramIcon ExpandButton
		{
			get
			{
				return expandButton;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Value cannot be null.");
				}
				SubDiagramIcon oldvalue = expandButton;
				if (value != oldvalue)
				{
					if (expandButton != null)
					{
						// The old button is removed from the collapsed panel before the new one is
						// installed.
						expandButton.Uninstall(collapsedPanel);
					}
					expandButton = value;
					if (expandButton != null)
					{
						// A button with neither a graphic nor an image falls back to the built-in
						// plus graphic.
						if (expandButton.GraphicObject == null && expandButton.Image == null)
						{
							expandButton.GraphicObject = plus;
						}
						expandButton.Install(this, collapsedPanel, true);
					}
					OnExpandButtonChanged(oldvalue, value);
				}
			}
		}
		private bool ShouldSerializeExpandButton()
		{
			// Saved when it differs from the template or uses a graphic other than plus, which is
			// what Reset installs.
			return !Object.Equals(expandButton, defaultExpandButton) || expandButton.GraphicObject != plus;
		}
		private void ResetExpandButton()
		{
			SubDiagramIcon button = defaultExpandButton.Copy();
			button.GraphicObject = plus;
			ExpandButton = button;
		}
		private static SubDiagramIcon defaultExpandButton;

		/// <summary>
		/// Raised whenever an <see cref="ExpandButton"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandButtonChanged(SubDiagramIcon oldvalue, SubDiagramIcon newvalue)
		{
			FireEvent(EventExpandButtonChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandButtonChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandButton"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandButtonChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandButtonChanged
		{
			add { Events.AddHandler(EventExpandButtonChanged, value); }
			remove { Events.RemoveHandler(EventExpandButtonChanged, value); }
		}

		/// <summary>
		/// Gets or sets the collapsed icon.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Collapsed")]
		[LocalizedDescription("SubDiagram_CollapsedIcon_Description")]
		public SubDiagramIcon CollapsedIcon
		{
			get
			{
				return collapsedIcon;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Value cannot be null.");
				}
				SubDiagramIcon oldvalue = collapsedIcon;
				if (value != oldvalue)
				{
					if (collapsedIcon != null)
					{
						collapsedIcon.Uninstall(collapsedPanel);
					}

					collapsedIcon = value;
					if (collapsedIcon != null)
					{
						collapsedIcon.Install(this, collapsedPanel, false);
					}
					OnCollapsedIconChanged(oldvalue, value);
				}
			}
		}
		private bool ShouldSerializeCollapsedIcon()
		{
			// The template icons carry no graphic, so any assigned graphic makes the icon worth
			// saving.
			return !Object.Equals(collapsedIcon, defaultCollapsedIcon) || collapsedIcon.GraphicObject != null;
		}
		private void ResetCollapsedIcon()
		{
			CollapsedIcon = defaultCollapsedIcon.Copy();
		}
		private static SubDiagramIcon defaultCollapsedIcon;

		/// <summary>
		/// Raised whenever an <see cref="CollapsedIcon"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnCollapsedIconChanged(SubDiagramIcon oldvalue, SubDiagramIcon newvalue)
		{
			FireEvent(EventCollapsedIconChanged, EventArgs.Empty);
		}
		private static readonly object EventCollapsedIconChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="CollapsedIcon"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_CollapsedIconChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler CollapsedIconChanged
		{
			add { Events.AddHandler(EventCollapsedIconChanged, value); }
			remove { Events.RemoveHandler(EventCollapsedIconChanged, value); }
		}

		/// <summary>
		/// Gets or sets the expanded icon.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_ExpandedIcon_Description")]
		public SubDiagramIcon ExpandedIcon
		{
			get
			{
				return expandedIcon;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Value cannot be null.");
				}
				SubDiagramIcon oldvalue = expandedIcon;
				if (value != oldvalue)
				{
					if (expandedIcon != null)
					{
						expandedIcon.Uninstall(titlePanel);
					}

					expandedIcon = value;
					if (expandedIcon != null)
					{
						expandedIcon.Install(this, titlePanel, false);
					}
					OnExpandedIconChanged(oldvalue, value);
				}
			}
		}
		private bool ShouldSerializeExpandedIcon()
		{
			// As with the collapsed icon, any assigned graphic makes the icon worth saving.
			return !Object.Equals(expandedIcon, defaultExpandedIcon) || expandedIcon.GraphicObject != null;
		}
		private void ResetExpandedIcon()
		{
			ExpandedIcon = defaultExpandedIcon.Copy();
		}
		private static SubDiagramIcon defaultExpandedIcon;

		/// <summary>
		/// Raised whenever an <see cref="ExpandedIcon"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnExpandedIconChanged(SubDiagramIcon oldvalue, SubDiagramIcon newvalue)
		{
			FireEvent(EventExpandedIconChanged, EventArgs.Empty);
		}
		private static readonly object EventExpandedIconChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ExpandedIcon"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ExpandedIconChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ExpandedIconChanged
		{
			add { Events.AddHandler(EventExpandedIconChanged, value); }
			remove { Events.RemoveHandler(EventExpandedIconChanged, value); }
		}

		/// <summary>
		/// Hides <see cref="GraphicObject.Rectangle"/> to adjust serialization.
		/// </summary>
		[Browsable(false)]
		public new Rectangle2D Rectangle
		{
			get
			{
				return base.Rectangle;
			}
			set
			{
				base.Rectangle = value;
			}
		}

		/// <summary>
		/// The symbol's own rectangle is never written out; ExpandedRectangle and
		/// CollapsedRectangle carry the geometry of the two views.
		/// </summary>
		private bool ShouldSerializeRectangle()
		{
			return false;
		}

		/// <summary>
		/// Outside initialization, the panel that is not currently shown is only re-centred on the
		/// new child bounds and keeps its own size. Resizing the symbol in one view therefore
		/// leaves the rectangle of the other view as it was. The shown panel, and both panels
		/// during initialization, go through the base handling.
		/// </summary>
		protected override void SetChildBounds(GraphicObject obj, Rectangle2D rect)
		{
			if (!IsInitializing && ((!Expanded && obj == expandedPanel) || (Expanded && obj == collapsedPanel)))
			{
				obj.Move(rect.Center, System.Drawing.ContentAlignment.MiddleCenter);
			}
			else
			{
				base.SetChildBounds(obj, rect);
			}
		}

		/// <summary>
		/// Gets a collection of objects contained by this group node.
		/// </summary>
		/// <value>A collection of objects.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ILOG.Diagrammer.Util.Collection<GraphicObject> SubDiagramObjects
		{
			get
			{
				return contentGroup.Objects;
			}
		}

		private bool ShouldSerializeSubDiagramObjects()
		{
			// Nested objects are written only when there are some.
			return contentGroup.Objects.Count > 0;
		}

		// Advanced Properties
		//

		/// <summary>
		/// Gets or sets the margins applied when fitting the subdiagram into the expanded rectangle.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[Localizable(true)]
		[DefaultValue(typeof(Margins), "0")]
		[LocalizedDescription("SubDiagram_ContentMargins_Description")]
		public Margins ContentMargins
		{
			get
			{
				return contentMargins;
			}
			set
			{
				Margins oldvalue = contentMargins;
				if (value != oldvalue)
				{
					contentMargins = value;
					// UpdateScrollbars and CorrectSubgraph both read the margins, so a new layout
					// is requested.
					InvalidateLayout();
					OnContentMarginsChanged(oldvalue, value);
				}
			}
		}
		private Margins contentMargins;

		/// <summary>
		/// Raised whenever an <see cref="ContentMargins"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnContentMarginsChanged(Margins oldvalue, Margins newvalue)
		{
			FireEvent(EventContentMarginsChanged, EventArgs.Empty);
		}
		private static readonly object EventContentMarginsChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ContentMargins"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ContentMarginsChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ContentMarginsChanged
		{
			add { Events.AddHandler(EventContentMarginsChanged, value); }
			remove { Events.RemoveHandler(EventContentMarginsChanged, value); }
		}

		//
		// Methods
		//

		/// <summary>
		/// Overrides <see cref="GraphicObject.SupportsGraphLayout"/>.
		/// </summary>
		public override bool SupportsGraphLayout()
		{
			return true;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to autosize the subgraph after graph layout.
		/// </summary>
		/// <value>`true` to autosize the diagram after layout; otherwise, `false`.</value>
		[LocalizedCategory("GraphicContainer_GraphLayoutCategory")]
		[LocalizedDescription("SubDiagram_AutoSizeAfterGraphLayout_Description")]
		[DefaultValue(true)]
		public bool AutoSizeAfterGraphLayout
		{
			get
			{
				return flags.GetFlag(autoSizeAfterGraphLayout);
			}
			set
			{
				bool oldvalue = AutoSizeAfterGraphLayout;
				if (value != oldvalue)
				{
					flags.SetFlag(autoSizeAfterGraphLayout, value);
					OnAutoSizeAfterGraphLayoutChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raises whenever an <see cref="AutoSizeAfterGraphLayout"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnAutoSizeAfterGraphLayoutChanged(bool oldvalue, bool newvalue)
		{
			FireEvent(EventAutoSizeAfterGraphLayoutChanged, EventArgs.Empty);
		}
		private static readonly object EventAutoSizeAfterGraphLayoutChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="AutoSizeAfterGraphLayout"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_AutoSizeAfterGraphLayoutChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler AutoSizeAfterGraphLayoutChanged
		{
			add { Events.AddHandler(EventAutoSizeAfterGraphLayoutChanged, value); }
			remove { Events.RemoveHandler(EventAutoSizeAfterGraphLayoutChanged, value); }
		}

		//
		// INestedGraph
		//

		NestedGraphMode INestedGraph.NestedGraphMode
		{
			get
			{
				// Expanded, the layout treats this symbol as a subgraph and lays out its content;
				// collapsed, it is handled as a single node.
				return Expanded ? NestedGraphMode.Subgraph : NestedGraphMode.Node;
			}
		}

		/// <summary>
		/// Called by graph layout for the nested graph. The content group is first moved to the
		/// top-left content margin. With AutoSizeAfterGraphLayout, the scroll viewer is then fitted
		/// to the laid-out content and the symbol resized so the viewer gets that size, while the
		/// title bar and border space stay unchanged.
		/// </summary>
		void INestedGraph.CorrectSubgraph(ILOG.Diagrammer.GraphLayout.GraphLayout layout)
		{
			// Translate the subgraph content to the margins
			contentGroup.Move(new Point2D(contentMargins.Left, contentMargins.Top));

			// Autosize if preferred
			if (flags.GetFlag(autoSizeAfterGraphLayout))
			{
				Rectangle2D rect = Bounds;
				Rectangle2D oldrect = scrollViewer.Bounds;
				scrollViewer.ContentMargins = contentMargins;
				scrollViewer.FitToSize();
				Rectangle2D newrect = scrollViewer.Bounds;
				// Example: a 240x170 symbol whose 240x148 viewer fits to 400x300 is resized to
				// 400.01 by 322.01. The 22 units outside the viewer carry over, and EPSILON adds
				// 0.01 to each side.
				Resize(newrect.Width + rect.Width - oldrect.Width + EPSILON, newrect.Height + rect.Height - oldrect.Height + EPSILON);
			}
		}
		
		/// <summary>
		/// <see cref="GraphicObject.ShouldDispatchSelectionEvents"/> override method.
		/// Prevent the user from selecting the scrolling symbols resulting from the node expansion.
		/// </summary>
		/// <param name="child">The child to test.</param>
		protected internal override bool ShouldDispatchSelectionEvents(GraphicObject child)
		{
			// Only the collapse and expand button graphics, anything nested in them when they are
			// containers, and the two scroll bars receive selection events; every other child gets
			// false. The buttons are never null here, because their setters reject null and the
			// constructor installs both. Their GraphicObject may be null when an Image is used,
			// and the comparisons handle that.
			if (child != collapseButton.GraphicObject
				&& (!(collapseButton.GraphicObject is GraphicContainer) || !child.IsDescendantOf((GraphicContainer)collapseButton.GraphicObject))
				&& child != expandButton.GraphicObject
				&& (!(expandButton.GraphicObject is GraphicContainer) || !child.IsDescendantOf((GraphicContainer)expandButton.GraphicObject))
				&& child != scrollViewer.HorizontalScrollBar
				&& child != scrollViewer.VerticalScrollBar)
				return false;
			else
				return true;
		}

       /// <summary>
        /// Indicates whether this <see cref="SubDiagram"/> can do multiple child selection.
        /// </summary>
        /// <value>`true` if this container can do multiple child selection; otherwise, `false`.</value>
        /// 
        /// <remarks>In multiple child selection, clicking on a child with the control key pressed does not unselect other children.</remarks>
		protected internal override bool SupportsMultipleChildSelection
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Indicates whether child will start multiple children selection.
		/// </summary>
		/// <param name="child">The child to test.</param>
		/// <returns>True if child will start multiple children selection; otherwise, false.</returns>
		internal override bool ShouldStartMultipleChildrenSelection(GraphicObject child)
		{
			// if the expanded graphic object is the inner diagram
			// selecting the diagram's symbols doesn't start multiple
			// children selection
			return (Expanded && child == scrollViewer);
		}

		//
		// Editing
		//

		/// <summary>
		/// Event Handled that is fired whenever the bounds of this <see cref="SubDiagram"/> changes.
		/// Transforms buttons so they get resized accordingly, 
		/// </summary>
		protected override void OnBoundsChanged(EventArgs args)
		{
			// After a bounds change, the button and icon in the title bar recompute their
			// transforms, as they do when the title is rotated.
			base.OnBoundsChanged(args);
			if (collapseButton != null)
			{
				collapseButton.SetTransform();
			}
			if (expandedIcon != null)
			{
				expandedIcon.SetTransform();
			}
		}

		#region User Interaction
		private void titlePanel_MouseDown(object sender, ObjectMouseEventArgs e)
		{
			// Only a double-click toggles; single clicks do nothing here.
			if (e.Clicks == 2)
			{
				ToggleExpanded();
			}
		}

		/// <summary>
		/// Toggles this sub-diagram between expanded and collapsed view.
		/// </summary>
		internal void ToggleExpanded()
		{
			// When sited in a designer, the toggle is wrapped in changing and changed
			// notifications for Expanded so the designer records the change. The notifications
			// must stay before and after the assignment.
			if (Site != null)
				DiagramUtil.RaiseComponentChanging(this, "Expanded");
			Expanded = !Expanded;
			if (Site != null)
				DiagramUtil.RaiseComponentChanged(this, "Expanded");
		}
		#endregion

		/// <summary>
		/// Specifies the visibility of the horizontal scroll bar.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_HScrollBar_Description")]
		[DefaultValue(ScrollBarVisibility.AsNeeded)]
		public ScrollBarVisibility HScrollBar
		{
			get
			{
				return scrollViewer.HScrollBar;
			}
			set
			{
				ScrollBarVisibility oldvalue = this.HScrollBar;
				if (value != oldvalue)
				{
					scrollViewer.HScrollBar = value;
					OnHScrollBarChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="HScrollBar"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnHScrollBarChanged(ScrollBarVisibility oldvalue, ScrollBarVisibility newvalue)
		{
			FireEvent(EventHScrollBarChanged, EventArgs.Empty);
		}
		private static readonly object EventHScrollBarChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="HScrollBar"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_HScrollBarChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler HScrollBarChanged
		{
			add { Events.AddHandler(EventHScrollBarChanged, value); }
			remove { Events.RemoveHandler(EventHScrollBarChanged, value); }
		}

		/// <summary>
		/// Specifies the visibility of the vertical scroll bar.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_VScrollBar_Description")]
		[DefaultValue(ScrollBarVisibility.AsNeeded)]
		public ScrollBarVisibility VScrollBar
		{
			get
			{
				return scrollViewer.VScrollBar;
			}
			set
			{
				ScrollBarVisibility oldvalue = this.VScrollBar;
				if (value != oldvalue)
				{
					scrollViewer.VScrollBar = value;
					OnVScrollBarChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="VScrollBar"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnVScrollBarChanged(ScrollBarVisibility oldvalue, ScrollBarVisibility newvalue)
		{
			FireEvent(EventVScrollBarChanged, EventArgs.Empty);
		}
		private static readonly object EventVScrollBarChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="VScrollBar"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_VScrollBarChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler VScrollBarChanged
		{
			add { Events.AddHandler(EventVScrollBarChanged, value); }
			remove { Events.RemoveHandler(EventVScrollBarChanged, value); }
		}

		/// <summary>
		/// Specifies the origin of the subdiagram inside the expanded view.
		/// </summary>
		[LocalizedCategory("SubDiagram_Appearance_Expanded")]
		[LocalizedDescription("SubDiagram_ContentOrigin_Description")]
		[Localizable(true)]
		[DefaultValue(typeof(Point2D), "0,0")]
		public Point2D ContentOrigin
		{
			get
			{
				// While initializing, the origin is held in the property bag until EndInit applies
				// it.
				if (IsInitializing)
				{
					object value = Properties[contentOriginProperty];
					if (value != null)
						return (Point2D)value;
					else
						return Point2D.Empty;
				}
				else
					return contentOrigin;
			}
			set
			{
				Point2D oldvalue = contentOrigin;
				if (value != oldvalue)
				{
					if (IsInitializing)
						Properties[contentOriginProperty] = value;
					else
					{
						contentOrigin = value;
						// The next layout moves the content group to the new origin.
						InvalidateLayout();
						OnContentOriginChanged(oldvalue, value);
					}
				}
			}
		}
		private Point2D contentOrigin;
		private static readonly object contentOriginProperty = new object();

		/// <summary>
		/// Raised whenever an <see cref="ContentOrigin"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnContentOriginChanged(Point2D oldvalue, Point2D newvalue)
		{
			FireEvent(EventContentOriginChanged, EventArgs.Empty);
		}
		private static readonly object EventContentOriginChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="ContentOrigin"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_ContentOriginChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler ContentOriginChanged
		{
			add { Events.AddHandler(EventContentOriginChanged, value); }
			remove { Events.RemoveHandler(EventContentOriginChanged, value); }
		}

		private void SetupScrolling()
		{
			contentGroup.BoundsChanged += new EventHandler(ContentGroupBoundsChanged);
			scrollViewer.HorizontalScrollBar.MouseDown += new ObjectMouseEventHandler(ScrollBar_MouseDown);
			scrollViewer.HorizontalScrollBar.MouseUp += new ObjectMouseEventHandler(ScrollBar_MouseUp);
			scrollViewer.VerticalScrollBar.MouseDown += new ObjectMouseEventHandler(ScrollBar_MouseDown);
			scrollViewer.VerticalScrollBar.MouseUp += new ObjectMouseEventHandler(ScrollBar_MouseUp);
		}

		/// <summary>
		/// Keeps ContentOrigin in step when the content group is moved from outside, for example by
		/// dragging inside the expanded view. Moves made while any ancestor is doing layout or is
		/// initializing are ignored. Those include the move UpdateScrollbars itself makes, and they
		/// must not overwrite the stored origin.
		/// </summary>
		private void ContentGroupBoundsChanged(object sender, EventArgs e)
		{
			// Only the expanded view tracks the origin; while collapsed, moves of the hidden
			// content are ignored.
			if (Expanded)
			{
				// don't do anything if the container is doing layout
				for (GraphicContainer c = expandedPanel; c != null; c = c.Parent)
				{
					if ((c is UserSymbol && ((UserSymbol)c).IsInLayout)
					|| (c is Control && ((Control)c).IsInLayout)
					|| c.IsInitializing)
					{
						return;
					}
				}

				// The field is written directly, not through ContentOrigin, so no
				// ContentOriginChanged event is raised for these moves.
				contentOrigin = contentGroup.Location;
				InvalidateLayout();
			}
		}

		protected override void DoLayout()
		{
			// Scroll state is recalculated only in the expanded view; while collapsed the content
			// is not shown.
			base.DoLayout();
			if (Expanded)
				UpdateScrollbars();
		}

		private void ScrollBar_MouseDown(object sender, ObjectMouseEventArgs e)
		{
			// Mouse-down and mouse-up on a scroll bar bracket one drag as a single ContentOrigin
			// change for the designer.
			if (Site != null)
				DiagramUtil.RaiseComponentChanging(this, "ContentOrigin");
		}

		private void ScrollBar_MouseUp(object sender, ObjectMouseEventArgs e)
		{
			if (Site != null)
				DiagramUtil.RaiseComponentChanged(this, "ContentOrigin");
		}

		/// <summary>
		/// Guards against re-entry. Moving the content group, refitting the scroll viewer or
		/// assigning Bounds below can lead back into layout. The updating flag makes such nested
		/// calls return at once, and the finally block clears it even when a step throws, so later
		/// layouts are not skipped for good.
		/// </summary>
		private void UpdateScrollbars()
		{
			if (flags.GetFlag(updating))
				return;

			try
			{
				flags.SetFlag(updating, true);

				// The content is first put back at the stored origin and then measured. rect is
				// its bounds grown by ContentMargins, so both branches below work on the padded
				// content box.
				contentGroup.Move(contentOrigin);
				Rectangle2D rect = contentGroup.Bounds;
				rect = contentMargins.Inflate(rect);

				// With AutoBounds the whole symbol is resized around the content instead of
				// scrolling. The expanded panel is laid out to read the viewer's current size, the
				// viewer is fitted to the content, and the symbol grows or shrinks by the
				// difference.
				if (flags.GetFlag(autoBounds))
				{
					Rectangle2D rect0 = Bounds;
					Rectangle2D rect1 = rect0;
					expandedPanel.PerformLayout();
					Size2D sz0 = scrollViewer.Size;

					scrollViewer.ContentMargins = contentMargins;
					scrollViewer.FitToSize();
					Size2D sz1 = scrollViewer.Size;

					// Worked numbers with zero ContentMargins: Bounds 0,0,240,170 and a viewer
					// going from 240x148 to 300x200 give new Bounds 0,0,300.01,222.01. Content
					// placed at -10,-5 also shifts the symbol's location by -10,-5.
					rect1.X += rect.X;
					rect1.Y += rect.Y;
					rect1.Width += sz1.Width - sz0.Width + EPSILON;
					rect1.Height += sz1.Height - sz0.Height + EPSILON;
					// Bounds is assigned only when it really differs, so a layout pass that
					// changes nothing raises no further bounds change.
					if (rect1 != rect0)
						Bounds = rect1;
				}
				else
				{
					// Without AutoBounds, content that reaches left of or above the origin is
					// shown by scrolling. The offset equals the overhang, and is zero when the
					// content starts at or after the origin.
					float offset = Math.Max(-rect.X, 0);
					if (offset != scrollViewer.HorizontalOffset)
					{
						// The range is opened to the full float span and LargeChange set to zero
						// before the offset is written. That way the new offset is not limited by
						// a range left over from the previous content size.
						scrollViewer.HorizontalScrollBar.LargeChange = 0;
						scrollViewer.HorizontalScrollBar.Minimum = float.MinValue;
						scrollViewer.HorizontalScrollBar.Maximum = float.MaxValue;
						scrollViewer.HorizontalOffset = offset;
					}
					offset = Math.Max(-rect.Y, 0);
					if (offset != scrollViewer.VerticalOffset)
					{
						scrollViewer.VerticalScrollBar.LargeChange = 0;
						scrollViewer.VerticalScrollBar.Minimum = float.MinValue;
						scrollViewer.VerticalScrollBar.Maximum = float.MaxValue;
						scrollViewer.VerticalOffset = offset;
					}

					// These margins make the scroll extent match the content. Space before the
					// content becomes a leading margin. When the content overhangs, the gap
					// between its far edge and the view's far edge becomes a trailing margin.
					// Content at x=20 gives left 20 and right 0. Content at x=-30 ending at 150,
					// in a view whose right edge is 200, gives offset 30, left 0 and right 50.
					// Each side then adds ContentMargins.
					Rectangle2D viewrect = scrollViewer.ViewRectangle;
					Margins margins = new Margins(Math.Max(rect.X, 0), rect.X < 0 ? Math.Max(viewrect.Right - rect.Right, 0) : 0,
						Math.Max(rect.Y, 0), rect.Y < 0 ? Math.Max(viewrect.Bottom - rect.Bottom, 0) : 0);
					margins.Left += contentMargins.Left;
					margins.Right += contentMargins.Right;
					margins.Top += contentMargins.Top;
					margins.Bottom += contentMargins.Bottom;
					// Assigned only when different, so an unchanged layout leaves the scroll
					// viewer's margins untouched.
					if (margins != scrollViewer.ContentMargins)
						scrollViewer.ContentMargins = margins;
				}
			}
			finally
			{
				flags.SetFlag(updating, false);
			}
		}

		public override void EndInit()
		{
			base.EndInit();
			// Values held in the property bag during initialization are applied here, once
			// initialization is over. The setters then map them through ChildTransform and raise
			// their events. Each entry is removed before its setter runs, so the bag keeps nothing
			// behind.
			object value = Properties[expandedRectangleProperty];
			if (value != null)
			{
				Properties.Remove(expandedRectangleProperty);
				ExpandedRectangle = (Rectangle2D)value;
			}
			value = Properties[collapsedRectangleProperty];
			if (value != null)
			{
				Properties.Remove(collapsedRectangleProperty);
				CollapsedRectangle = (Rectangle2D)value;
			}
			value = Properties[contentOriginProperty];
			if (value != null)
			{
				Properties.Remove(contentOriginProperty);
				ContentOrigin = (Point2D)value;
			}
			else
			{
				// Without a stored origin the origin is set to 0,0; the setter does nothing when
				// the field already holds that value.
				ContentOrigin = new Point2D(0, 0);
			}
		}

		public override bool HasPreferredWidth
		{
			get
			{
				return false;
			}
		}

		public override bool HasPreferredHeight
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Specifies whether the <see cref="SubDiagram"/> object should automatically resize to match the contents of the expanded view.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SubDiagram_AutoBounds_Description")]
		[DefaultValue(false)]
		public bool AutoBounds
		{
			get
			{
				return flags.GetFlag(autoBounds);
			}
			set
			{
				bool oldvalue = AutoBounds;
				if (value != oldvalue)
				{
					// The flag change is wrapped in graphic changing and changed notifications
					// with a GeometryBounds change, since turning AutoBounds on lets the next
					// layout resize the symbol.
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "AutoBounds");
					OnGraphicChanging(args);
					flags.SetFlag(autoBounds, value);
					InvalidateLayout();
					OnGraphicChanged(args);
					OnAutoBoundsChanged(oldvalue, value);
				}
			}
		}

		/// <summary>
		/// Raised whenever an <see cref="AutoBounds"/> event is generated.
		/// </summary>
		/// <param name="oldvalue">The previous value.</param>
		/// <param name="newvalue">The new value.</param>
		protected virtual void OnAutoBoundsChanged(bool oldvalue, bool newvalue)
		{
			FireEvent(EventAutoBoundsChanged, EventArgs.Empty);
		}
		private static readonly object EventAutoBoundsChanged = new object();

		/// <summary>
		/// Occurs whenever the <see cref="AutoBounds"/> property changes.
		/// </summary>
		[LocalizedDescription("SubDiagram_AutoBoundsChanged_Description")]
		[LocalizedCategory("PropertyChanged")]
		public event EventHandler AutoBoundsChanged
		{
			add { Events.AddHandler(EventAutoBoundsChanged, value); }
			remove { Events.RemoveHandler(EventAutoBoundsChanged, value); }
		}
	}
}
