using System;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;

using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer
{
   /// <summary>
   /// Represents a path gradient drawing method.
   /// </summary>
   /// <seealso cref="PathGradientFill"/>
   [Serializable]
   public sealed class PathGradientFill: GradientFill
   {
      /// <summary>
      /// Constructs an instance of this class. By default, the gradient shape is <see cref="PathGradientShape.Ellipse"/>.
      /// </summary>
      public PathGradientFill()
      {
      }
      
      /// <summary>
      /// Constructs an instance of this class with the specified colors and the default gradient shape <see cref="PathGradientShape.Ellipse"/>.
      /// </summary>
      /// <param name="color1">The start color for the gradient</param>
      /// <param name="color2">The end color for the gradient</param>
      public PathGradientFill(Color color1, Color color2):
            base(color1, color2)
      {
      }
      
      private PathGradientFill(SerializationInfo info, StreamingContext context): 
            base(info, context)
      {
         // Keys must match those written in GetObjectData.
         _centerPoint = (Point2D) info.GetValue("center", typeof(Point2D));
         _rect = (Rectangle2D) info.GetValue("bounds", typeof(Rectangle2D));
         _type = (PathGradientShape) info.GetValue("type", typeof(PathGradientShape));
         _transform = (Transform) info.GetValue("transform", typeof(Transform));
      }

      // defaults

      private static readonly Point2D defaultCenterPoint = new Point2D(0.5f, 0.5f);

      private Point2D _centerPoint = defaultCenterPoint;
      /// <summary>
      /// Defaults to the relative unit box, so the gradient covers the whole shape's bounding box.
      /// </summary>
      private Rectangle2D _rect = Fill._defaultBounds;
      
      private PathGradientShape _type = PathGradientShape.Ellipse;
      private Transform _transform = Transform.Identity;

      /// <summary> 
      /// The transformation applied (after gradient is mapped) to the gradient in the bounding box and path. If the gradient is relative to the bounding box, it is relative to the [0, 1] bounding box.
      /// </summary>
      /// <seealso cref="RadialGradientFill.CoordinateSpace"/>
      [LocalizedCategory("Shape"),
      LocalizedDescription("PathGradientFill_TransformDescription"),
      Localizable(true)]
      public Transform Transform
      {
         get
         {
            return _transform;
         }
         set
         {
            CheckMutable();
            if (_transform != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _transform = value;
               OnChanged(args);
            }
         }
      }
      
      private bool ShouldSerializeTransform()
      {
         // Only a non-identity transform is written out.
         return !this.Transform.IsIdentity;
      }

      private void ResetTransform()
      {
         this.Transform = Transform.Identity;
      }
	
      
      /// <summary> 
      /// A property representing the bounding rectangle of the path over which the gradient is defined. By default, the rectangle is (0,0,1,1), relative to the bounding box of the shape.
      /// </summary>
      /// <exception cref="NotMutableException">If the fill is not mutable.</exception>
      /// <seealso cref="CoordinateSpace"/>
      [LocalizedCategory("Shape"),
      LocalizedDescription("PathGradientFill_BoundsDescription"),
      Localizable(true)]
      public Rectangle2D Bounds
      {
         get
         {
            return _rect;
         }
         set
         {
            CheckMutable();
            if (_rect != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _rect = value;
               OnChanged(args);
            }
         }
      }

      private bool ShouldSerializeBounds()
      {
         return !_rect.Equals(_defaultBounds);
      }
      
      private void ResetBounds()
      {
         Bounds = _defaultBounds;
      }
	
      
      /// <summary> 
      /// A property representing the center point of the path for the gradient. By default, x and y are 0.5, so the center point is the center of the path.
      /// </summary>
      /// <exception cref="NotMutableException">If the fill is not mutable.</exception>
      /// <seealso cref="CenterPoint"/>
      [LocalizedCategory("Shape"),
      LocalizedDescription("PathGradientFill_CenterPointDescription"),
      Localizable(true)]
      public Point2D CenterPoint
      {
         get
         {
            return _centerPoint;
         }
         set
         {
            CheckMutable();
            if (_centerPoint != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _centerPoint = value;
               OnChanged(args);
            }
         }
      }
      
      private bool ShouldSerializeCenterPoint()
      {
         return _centerPoint != defaultCenterPoint;
      }
      
      private void ResetCenterPoint()
      {
         CenterPoint = defaultCenterPoint;
      }

      
      /// <summary>
      /// A property representing the shape of the gradient. By default, the shape is the ellipse inscribed in the rectangle defined in the <see cref="Bounds"/> property.
      /// </summary>
      /// <exception cref="NotMutableException">If the fill is not mutable.</exception>
      /// <seealso cref="Bounds"/>
      [LocalizedCategory("Shape"),
      DefaultValue(PathGradientShape.Ellipse),
      LocalizedDescription("PathGradientFill_GradientShapeDescription"),
      Localizable(true)]
      public PathGradientShape GradientShape
      {
         get
         {
            return _type;
         }
         set
         {
            CheckMutable();
            if (_type != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _type = value;
               OnChanged(args);
            }
         }
      }
	
      internal GraphicsPath GetFillPath(GraphicsPath p, Transform t)
      {
         return GetFillPath(p, t, false);
      }
      
      /// <summary>
      /// When correct is true the path is enlarged so that the stop positions computed in
      /// ComputeBlendPath reach the gradient bounds. Otherwise it is the bare shape.
      /// </summary>
      internal GraphicsPath GetFillPath(GraphicsPath p, Transform t, bool correct)
      {
         Rectangle2D r = _rect;
         GraphicsPath fillPath = new GraphicsPath();

         switch (_type)
         {
         case PathGradientShape.Ellipse:
            if (correct)
            {
               Rectangle2D r2 = r;
               // The ellipse is grown by sqrt2 in each axis, so it passes through the corners of
               // r. For example, a 10x4 rectangle gives about a 14.14x5.66 ellipse with the same
               // center.
               const double sqrt2 = 1.4142135623730950488016887242097;
               float dx = (float) (sqrt2 * r.Width);
               float dy = (float) (sqrt2 * r.Height);
               r2.Inflate((dx - r2.Width) / 2, (dy - r2.Height) / 2);
               fillPath.AddEllipse((RectangleF) r2);
            }
            else
            {
               fillPath.AddEllipse((RectangleF) r);
            }
            break;
         case PathGradientShape.Circle:
            // The circle is built from transformed points, so it stays round under a non-uniform
            // transform.
            if (correct)
            {
               // The radius is the distance from the center to the top-left corner.
               Point2D tl = t.TransformPoint(r.TopLeft);

               Point2D c = r.Center;
               c = t.TransformPoint(c);

               // Corrected radius is the distance to the corner, so the circle circumscribes the
               // bounds.
               float d = GeometryUtil.GetDistance(c, tl);

               float dl = d;
               fillPath.AddEllipse(c.X - dl, c.Y - dl, 2 * dl, 2 * dl);
            }
            else
            {
               // The center of the circle is the center of the gradient bounds.
               Point2D c = r.Center;
               c = t.TransformPoint(c);

               // The radius is the minimum between the distance from center to right and to top.
               Point2D top = new Point2D(r.Center.X, r.Top);
               top = t.TransformPoint(top);

               Point2D right = new Point2D(r.Right, r.Center.Y);
               right = t.TransformPoint(right);

               float d1 = GeometryUtil.GetDistance(c, top);
               float d2 = GeometryUtil.GetDistance(c, right);


               // Uncorrected radius is the smaller half-extent, so the circle fits inside the
               // bounds.
               float d = (float) System.Math.Min(d1, d2);

               fillPath.AddEllipse(c.X - d, c.Y - d, 2 * d, 2 * d);
            }
            // Transform has already been applied to the points, so it is cleared to avoid
            // transforming the path twice.
            t = Transform.Identity;
            break;
         case PathGradientShape.Rectangle:
            fillPath.AddRectangle((RectangleF) r);
            break;
         case PathGradientShape.CurrentShape:
            if (p != null)
            {
               // Find the bounds of the shape which is going to be gradient filled and create the transformation.
               Rectangle2D shapeBounds = (Rectangle2D) p.GetBounds();
               // Maps the shape's own bounds onto the gradient bounds before t is applied.
               Transform bt = new Transform(shapeBounds, r);
               
               // Add the path as child path.
               fillPath.AddPath(p, false);
               
               // Multiply transformation with result.
               t = bt * t;
            }
            else
            {
               // Without a shape path, the gradient falls back to the gradient bounds.
               fillPath.AddRectangle((RectangleF) r);
            }
            break;
         }
         if (!t.IsIdentity)
         {
            using (System.Drawing.Drawing2D.Matrix m = t.ToMatrix())
            {
               fillPath.Transform(m);
            }
         }
         return fillPath;
      }

      private Transform GetScaleTransform(Rectangle2D bbox)
      {
         if (this.CoordinateSpace != CoordinateSpace.ObjectBBox)
         {
            return Transform.Identity;
         }
         else
         {
            return new Transform(Fill._defaultBounds, bbox);
         }
      }
      
      internal Transform GetFillTransform(Rectangle2D bbox)
      {
         // The fill's own Transform is applied first, in unit space, and then the bbox scaling.
         return this.Transform * GetScaleTransform(bbox);
      }

      /// <summary> 
      /// Returns a GDI+ path gradient brush corresponding to this object, in the specified bounding box.
      /// </summary>
      /// <returns>A <see cref="System.Drawing.Drawing2D.PathGradientBrush"/> correctly updated with this <see cref="PathGradientFill" />'s properties.</returns>
      public override Brush GetBrush(Rectangle2D bbox, GraphicsPath p)
      {
         // Avoid error if width or height is 0.
         if (bbox.Width == 0 || bbox.Height == 0)
         {
            // Avoid error in GDI+ because of empty rectangle.
            return new SolidBrush(Color.Transparent);
         }

         Transform t = GetFillTransform(bbox);

         // GDI+ copies the path into the brush, so the temporary path can be disposed after the
         // brush is built.
         using (GraphicsPath path = GetFillPath(p, t, true))
         {
            PathGradientBrush brush = new PathGradientBrush(path);
            // CenterPoint is given in the same space as Bounds, so it is mapped through the same
            // transform.
            brush.CenterPoint = (PointF) t.TransformPoint(CenterPoint);
            // Ellipse and circle always need the custom blend, even without stops, so that color 0
            // begins at the true shape boundary inside the enlarged path.
            if (_stops.Count > 0 || 
               _type == PathGradientShape.Ellipse ||
               _type == PathGradientShape.Circle)
            {
               Rectangle2D rect = _rect;
               if (this.CoordinateSpace == CoordinateSpace.ObjectBBox)
               {
                  rect = GetRelativeBBoxTransform(bbox).TransformRectangle(rect);
               }
            
               brush.InterpolationColors = ComputeBlendPath(rect);
            }
            else
            {
               Color startColor = GetTransparentColor(StartColor);
               Color endColor = GetTransparentColor(EndColor);

               // In GDI+ path gradients, position 0 is the boundary and the center is the end, so
               // EndColor goes to the center.
               brush.CenterColor = endColor;
               brush.SurroundColors = new Color[] {startColor};
               if (this.BlendType == BlendType.SigmaBell)
               {
                  brush.SetSigmaBellShape(1f);
               }
            }
            brush.WrapMode = WrapMode;
            return brush;
         }
      }

      internal ColorBlend ComputeBlendPath(Rectangle2D rect)
      {
         if (_type == PathGradientShape.Ellipse || _type == PathGradientShape.Circle)
         {
            const double sqrt2 = 1.41421356237309504880;

            // Compute p1 as the portion of distance between equivalent circle center and intersection with bounding rect.
            double p1 = 1;
            switch (_type)
            {
            case PathGradientShape.Ellipse:

               // Compute p1 as the portion of distance between equivalent ellipse center and intersection with bounding rect. 
               // The value of p1 is 1 / sqrt2, which corresponds to an ellipse inscribed in a square exactly.
               p1 = sqrt2 / 2;
               break;
            case PathGradientShape.Circle:

               // Compute p1 as the portion of distance between equivalent circle center and intersection with bounding rect.

               // Compute distance between corner (which defines bounding rect) and the center of circle.
               // I.e., the radius of the circle that circumscribes the rectangle.
               double aa = System.Math.Sqrt(rect.Width / 2 * rect.Width / 2 + rect.Height / 2 * rect.Height / 2);
               // Compute r as the equivalent radius, i.e., min between half width and half height. 
               double r = System.Math.Min(rect.Width / 2, rect.Height / 2);               
               
               // Compute the ratio.
               p1 = r / aa;
               break;
            }
            
            // Create the blend.
            ColorBlend blend = new ColorBlend(GradientStops.Count + 3);
            
            // Colors are taken in the order of the gradient stops.
            Color[] colors = new Color[_stops.Count + 3];
            // Three extra entries: the start color at 0 and at 1 - p1, and the end color at 1.
            float[] positions = new float[_stops.Count + 3];
            
            // The first portion of the gradient uses the start color.
            colors[0] = GetTransparentColor(StartColor);
            positions[0] = 0;
            colors[1] = colors[0];
            // The margin between the enlarged path and the real shape is filled with a solid
            // StartColor.
            positions[1] = (float) (1 - p1);
            
            // Append last color.
            colors[colors.Length - 1] = GetTransparentColor(EndColor);
            positions[colors.Length - 1] = 1;

            // The other ones are mapped to remaining p1 portion.            
            int i = 2;
            foreach (GradientStop stop in _stops)
            {
               colors[i] = GetTransparentColor(stop.Color);
               // Stop offsets in [0,1] are compressed into [1 - p1, 1]. With p1 = 0.707, offset
               // 0.5 maps to about 0.646.
               positions[i++] = (float) (1 - (1 - stop.Offset) * p1);
            }
            blend.Colors = colors;
            blend.Positions = positions;
            
            return blend;
            
         }
         else
         {
            return ComputeColorBlend();
         }
      }

      [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
      internal override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("center", _centerPoint);
         info.AddValue("bounds", _rect);
         info.AddValue("type", _type);
         info.AddValue("transform", _transform);
      }

      ///<summary>
      /// Returns the hash code for this instance.
      ///</summary>
      ///<returns>A hash code for the current <see cref="PathGradientFill"/>.</returns>
      public override int GetHashCode()
      {
         // Bounds is not hashed, but equal fills still hash equally because it only narrows
         // Equals.
         return base.GetHashCode() ^ _centerPoint.GetHashCode() ^ _type.GetHashCode() ^ _transform.GetHashCode();
      }

      ///<summary>
      /// Determines whether the specified object is equal to the current object.
      ///</summary>
      ///<returns>True if the specified object is equal to the current object; otherwise, false.</returns>
      ///<param name="obj">Object to compare with.</param>
      public override bool Equals(Object obj)
      {
         bool result = base.Equals(obj);
         if (result && obj is PathGradientFill)
         {
            PathGradientFill other = (PathGradientFill)obj;
            return other._centerPoint == this._centerPoint &&
                other._rect.Equals(this._rect) &&
                other._type == this._type &&
                other._transform == this._transform; 
         }
         return false;
      }
      
      ///<summary>
      /// Converts the value of this instance to its equivalent string representation.
      ///</summary>
      ///<returns>A string representation of this instance.</returns>
      public override string ToString()
      {
         return "(PathGradientFill)";
      }
   }

}
