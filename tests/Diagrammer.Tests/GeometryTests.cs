using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Windows.Forms;
using Xunit;

namespace Diagrammer.Tests
{
	public class GeometryTests
	{
		[Fact]
		public void TransformAndItsInverseCancelOut()
		{
			Transform t = new Transform(30, new Point2D(10, 20)).Translate(5, -3).Scale(2, 3);
			Point2D p = new Point2D(7, 11);
			Point2D back = t.Inverse().TransformPoint(t.TransformPoint(p));
			Assert.Equal(p.X, back.X, 3);
			Assert.Equal(p.Y, back.Y, 3);
			// a * b applies a first: a translation then a scale scales the translation too.
			Transform ts = new Transform(1, 0, 0, 1, 10, 0) * new Transform(2, 0, 0, 2, 0, 0);
			Assert.Equal(new Point2D(22, 2), ts.TransformPoint(new Point2D(1, 1)));
		}

		[Fact]
		public void ABasic2DShapeIsMeasuredByItsOutline()
		{
			Transform turn = new Transform(45, new Point2D(50, 50));
			Basic2DShape square = new Basic2DShape(new Rectangle2D(0, 0, 100, 100));
			Assert.Equal(Basic2DShapeType.Rectangle, square.ShapeType);
			Assert.Equal(141.42f, square.GetBounds(turn).Width, 1);
			Basic2DShape diamond = new Basic2DShape(Basic2DShapeType.Diamond, new Rectangle2D(0, 0, 100, 100));
			// The diamond's corners are the middles of the sides: turned by 45 degrees it is an
			// upright square whose diagonal is 100.
			Assert.Equal(70.71f, diamond.GetBounds(turn).Width, 1);
			diamond.ShapeType = Basic2DShapeType.Rectangle;
			Assert.Equal(141.42f, diamond.GetBounds(turn).Width, 1);
		}

		[Fact]
		public void AnArcBuiltWithoutArgumentsDrawsPartOfItsOval()
		{
			RectangleF outline = new Arc().Path.GetBounds();
			Assert.True(outline.Width > 0 && outline.Height > 0, "the arc draws nothing: " + outline);
		}

		[Fact]
		public void TheBoundsOfATurnedRectangleHoldItsCorners()
		{
			Rectangle2D r = new Rectangle2D(0, 0, 40, 10);
			Rectangle2D turned = new Transform(90, new Point2D(0, 0)).TransformRectangle(r);
			Assert.Equal(10, turned.Width, 3);
			Assert.Equal(40, turned.Height, 3);
		}

		[Fact]
		public void PathDataReadsSvgPathSyntax()
		{
			PathData data = new PathData();
			data.SetGeometry("M370 270L417.9591 317.9591l-27.6475 0L370 297.6474z");
			Assert.Equal(5, data.Segments.Count);
			Rectangle2D bounds = data.GetBounds(Transform.Identity);
			Assert.Equal(370, bounds.X, 3);
			Assert.Equal(47.9591, bounds.Width, 3);
			Assert.Equal(47.9591, bounds.Height, 3);
		}

		[Fact]
		public void ClearingTheMaximumWidthOfAStrokeKeepsItsMinimumWidth()
		{
			Stroke stroke = new Stroke(Color.Black, 1);
			stroke.MinimumWidth = 2;
			stroke.MaximumWidth = 8;
			stroke.MaximumWidth = -1;
			// Drawn at half size, the 1 wide stroke is held at 2 on screen: 4 in its own units.
			using (Pen pen = stroke.GetPenForBounds(new Transform(0.5f, 0, 0, 0.5f, 0, 0)))
				Assert.Equal(4, pen.Width, 3);
		}

		[Fact]
		public void AGridWithNegativeStepsPaintsWithoutHanging()
		{
			Grid grid = new Grid();
			grid.Visible = true;
			grid.GridStyle = GridStyle.Lines;
			grid.XSteps = -1;
			grid.YSteps = -1;
			using (Bitmap bitmap = new Bitmap(200, 200))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				// Painted on its own thread, so a painting that never ends fails the test instead of stalling the run.
				Thread painter = new Thread(delegate () { grid.Paint(new DrawingContext(g, null), new FixedView(200, 200)); });
				painter.IsBackground = true;
				painter.Start();
				bool done = painter.Join(TimeSpan.FromSeconds(5));
				if (!done)
				{
					painter.Abort();
					painter.Join(TimeSpan.FromSeconds(10));
				}
				Assert.True(done, "painting the grid did not end");
			}
		}

		/// <summary>An unscaled view of a fixed size, for painting without a (licensed) DiagramView.</summary>
		private sealed class FixedView : IDiagramView
		{
			private readonly Size2D _size;
			public FixedView(float width, float height) { _size = new Size2D(width, height); }
			public GraphicContainer Content { get { return null; } }
			public Transform Transform { get { return Transform.Identity; } set { } }
			public Size2D ViewSize { get { return _size; } }
			public bool AdjustingTransform { get { return false; } set { } }
			public void Invalidate(Rectangle2D rect) { }
			public event EventHandler ContentBoundsChanged { add { } remove { } }
			public event ContentChangeEventHandler ContentChanged { add { } remove { } }
			public event TransformChangeEventHandler TransformChanged { add { } remove { } }
			public event EventHandler ViewSizeChanged { add { } remove { } }
		}

		[Fact]
		public void CreatingADiagramViewWithoutALicenceKeyFails()
		{
			Assert.Throws<LicenseException>(delegate { new DiagramView(); });
		}
	}
}
