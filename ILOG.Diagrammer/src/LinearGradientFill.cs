using System;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using ILOG.Diagrammer;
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
   /// Represents a linear gradient drawing method.
   /// </summary>
   /// <see cref="LinearGradientFill"/>
   [Serializable]
   [SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
   public sealed class LinearGradientFill: GradientFill
   {
      /// <summary>
      /// If true, the linear gradient points are relative to the bounding box of the object, otherwise they are absolute coordinates in current units.
      /// Default value is true.
      /// </summary>
      public static bool SVGCompliantDefaultValue = true;
      
       /// <summary>
      /// Constructs a LinearGradientFill with <see cref="SVGCompliant"/> set to <see cref="SVGCompliantDefaultValue"/>.
      /// </summary>
      public LinearGradientFill()
      {
         // The default is read from the static field at construction time, so changing
         // SVGCompliantDefaultValue later affects only fills created afterwards.
         _svgCompliant = SVGCompliantDefaultValue;
      }
      
      /// <summary>
      /// Constructs a LinearGradientFill with <see cref="SVGCompliant"/> set to <see cref="SVGCompliantDefaultValue"/>.
      /// </summary>
      /// <param name="p1">The start point of the gradient in the default local coordinates.</param>
      /// <param name="p2">The end point of the gradient in the defaultlocal coordinates.</param>
      /// <param name="startColor">The start color for the gradient</param>
      /// <param name="endColor">The end color for the gradient</param>
      /// <seealso cref="P1"/>
      /// <seealso cref="P2"/>
      public LinearGradientFill(Point2D p1, Point2D p2, Color startColor, Color endColor):
            base(startColor, endColor)
      {
         _p1 = p1;
         _p2 = p2;
         _svgCompliant = SVGCompliantDefaultValue;
      }
      
      private LinearGradientFill(SerializationInfo info, StreamingContext context): 
            base(info, context)
      {
         // Keys must match those written in GetObjectData; a missing key makes deserialization
         // throw.
         _p1 = (Point2D) info.GetValue("p1", typeof(Point2D));
         _p2 = (Point2D) info.GetValue("p2", typeof(Point2D));
         _gammaCorrection = info.GetBoolean("gammaCorrection");
         _svgCompliant = info.GetBoolean("svgCompliant");
      }
      
      // properties

      private static readonly Point2D _defaultP1 = Point2D.Empty;
      /// <summary>
      /// Default gradient runs horizontally across the unit box, from (0,0) to (1,0).
      /// </summary>
      private static readonly Point2D _defaultP2 = new Point2D(1, 0);
      
      bool _gammaCorrection;
      bool _svgCompliant;
      private Point2D _p1 = _defaultP1;
      private Point2D _p2 = _defaultP2;
      
      /// <summary> 
      /// A property representing whether <see cref="P1"/> and <see cref="P2"/> are absolute or relative to the bounding box coordinates, in SVG equivalent.
      /// </summary>
      /// <seealso cref="CoordinateSpace"/>
      /// <seealso cref="P1"/>
      /// <seealso cref="P2"/>
      [LocalizedDescription("LinearGradientFill_SVGCompliantDescription"),
      LocalizedCategory("Shape"),
      Localizable(true)]
      public bool SVGCompliant
      {
         get 
         {
            return _svgCompliant; 
         }
         set 
         {
            CheckMutable();
            // Assigning the current value raises no Changing or Changed event.
            if (_svgCompliant != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _svgCompliant = value;
               OnChanged(args);
            }
         }
      }
      
      private bool ShouldSerializeSVGCompliant()
      {
         // Compared against the static default as it is now, so changing SVGCompliantDefaultValue
         // alters which fills are written out.
         return !(_svgCompliant == SVGCompliantDefaultValue);
      }
      
      private void ResetSVGCompliant()
      {
         SVGCompliant = SVGCompliantDefaultValue;
      }
      
      /// <summary> 
      /// A property representing whether gamma correction should be used when rendering this brush.
      /// </summary>
      /// <remarks>
      /// <para>A gradient will generally have more realistic shading if rendered with gamma correction.</para>
      /// <para>This property corresponds to <see cref="LinearGradientBrush.GammaCorrection"/> property.</para></remarks>
      /// <seealso cref="LinearGradientBrush.GammaCorrection"/>
      [LocalizedDescription("LinearGradientFill_GammaCorrectionDescription"),
      LocalizedCategory("Appearance"),
      DefaultValue(false),
      Localizable(true)]
      public bool GammaCorrection
      {
         get 
         {
            return _gammaCorrection; 
         }
         set 
         {
            CheckMutable();
            if (_gammaCorrection != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _gammaCorrection = value;
               OnChanged(args);
            }
         }
      }

      /// <summary> 
      /// A property representing the start point of the gradient.
      /// </summary>
      /// <exception cref="NotMutableException">If the fill is not mutable.</exception>
      /// <seealso cref="P2"/>
      [LocalizedDescription("LinearGradientFill_P1Description"),
      LocalizedCategory("Shape"),
      Localizable(true)]
      public Point2D P1
      {
         get
         {
            return _p1;
         }
         set
         {
            CheckMutable();
            if (_p1 != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _p1 = value;
               OnChanged(args);
            }
         }
      }
	
      private bool ShouldSerializeP1()
      {
         return !_p1.Equals(_defaultP1);
      }
      
      private void ResetP1()
      {
         P1 = _defaultP1;
      }
      
      /// <summary>
      /// A property representing the end point of the gradient.
      /// </summary>
      /// <seealso cref="P1"/>
      [LocalizedDescription("LinearGradientFill_P2Description"),
      LocalizedCategory("Shape"),
      Localizable(true)]
      public Point2D P2
      {
         get
         {
            return _p2;
         }
         set
         {
            CheckMutable();
            if (_p2 != value)
            {
               StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
               OnChanging(args);
               _p2 = value;
               OnChanged(args);
            }
         }
      }

      private bool ShouldSerializeP2()
      {
         return !_p2.Equals(_defaultP2);
      }
      
      private void ResetP2()
      {
         P2 = _defaultP2;
      }
	
      [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
      internal override void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         base.GetObjectData(info, context);
         info.AddValue("p1", _p1);
         info.AddValue("p2", _p2);
         info.AddValue("gammaCorrection", _gammaCorrection);
         info.AddValue("svgCompliant", _svgCompliant);
      }

      /// <summary> 
      /// Returns a GDI+ linear gradient brush corresponding to this object, in the specified bounding box.
      /// </summary>
      /// <returns>A <see cref="LinearGradientBrush"/> that is configured with the customized properties.</returns>
      public override Brush GetBrush(Rectangle2D bbox, GraphicsPath path)
      {
         // A zero width or height would make GDI+ fail when building the gradient, so a
         // transparent brush is returned instead.
         if (bbox.Width == 0 || bbox.Height == 0)
         {
            // Avoid error in GDI+ because of empty rectangle.
            return new SolidBrush(Color.Transparent);
         }
         Point2D p1 = _p1;
         Point2D p2 = _p2;
         
         if (this.CoordinateSpace == CoordinateSpace.ObjectBBox)
         {
            // In SVG mode the gradient is built in unit space with P1 moved to the origin, and
            // later scaled and translated onto the box. For example, P1 (0.2,0) and P2 (1,0)
            // become (0,0) and (0.8,0).
            if (_svgCompliant)
            {
               p2.X -= p1.X;
               p2.Y -= p1.Y;
               p1 = Point2D.Empty;
            }
            else
            {
               // Otherwise both points are mapped directly into bbox coordinates.
               Transform t = GetRelativeBBoxTransform(bbox);
               p1 = t.TransformPoint(p1);
               p2 = t.TransformPoint(p2);
            }
         }
         
         // Tiny coordinates are snapped to zero so that nearly equal points compare equal below.
         p1.X = GeometryUtil.RemoveEpsilon(p1.X, 0.01f);
         p1.Y = GeometryUtil.RemoveEpsilon(p1.Y, 0.01f);
         p2.X = GeometryUtil.RemoveEpsilon(p2.X, 0.01f);
         p2.Y = GeometryUtil.RemoveEpsilon(p2.Y, 0.01f);
         
         // Equal points give GDI+ no direction for the gradient, so the start color is used as a
         // solid fill.
         if (p1 == p2)
         {
            return new SolidBrush(StartColor);
         }
         
         Color startColor = GetTransparentColor(_startColor);
         Color endColor = GetTransparentColor(_endColor);
            
         LinearGradientBrush brush = new LinearGradientBrush((PointF) p1, (PointF) p2, startColor, endColor);
         if (_svgCompliant && this.CoordinateSpace == CoordinateSpace.ObjectBBox)
         {
            // Append order means the unit-space gradient is scaled first and translated
            // afterwards. This must use the original _p1, because the local p1 was reset to the
            // origin.
            brush.ScaleTransform(bbox.Width, bbox.Height, MatrixOrder.Append);
            float x = bbox.X + _p1.X * bbox.Width;
            float y = bbox.Y + _p1.Y * bbox.Height;
            brush.TranslateTransform(x, y, MatrixOrder.Append);
         }
         
         // Explicit gradient stops take precedence, and the sigma bell blend applies only when
         // there are none.
         if (_stops.Count > 0)
         {
            brush.InterpolationColors = ComputeColorBlend();
         }
         else
         if (this.BlendType == BlendType.SigmaBell)
         {
            brush.SetSigmaBellShape(1f);
         }
         // Clamp is replaced with TileFlipXY when set on the brush.
         if (WrapMode != WrapMode.Clamp)
         {
            brush.WrapMode = WrapMode;
         }
         else
         {
            brush.WrapMode = WrapMode.TileFlipXY;
         }
         brush.GammaCorrection = _gammaCorrection;
         return brush;
      }

      ///<summary>
      /// Returns the hash code for this instance.
      ///</summary>
      ///<returns>A hash code for the current <see cref="LinearGradientFill"/>.</returns>
      public override int GetHashCode()
      {
         // The hash uses only the points, which keeps it consistent with Equals because equal
         // fills have equal points.
         return base.GetHashCode() ^ _p1.GetHashCode() ^ _p2.GetHashCode();
      }
      
      ///<summary>
      /// Determines whether the specified object is equal to the current object.
      ///</summary>
      ///<returns>True if the specified object is equal to the current object; otherwise, false.</returns>
      ///<param name="obj">Object to compare with.</param>
      public override bool Equals(Object obj)
      {
         bool result = base.Equals(obj);
         if (result && obj is LinearGradientFill)
         {
            LinearGradientFill other = (LinearGradientFill)obj;
            // SVGCompliant and GammaCorrection also take part in equality, though not in the hash.
            return other._p1 == this._p1 &&
               other._p2 == this._p2 &&
               other.GammaCorrection == this.GammaCorrection &&
               other._svgCompliant == this.SVGCompliant;
         }
         return false;
      }
      
      ///<summary>
      /// Converts the value of this instance to its equivalent string representation.
      ///</summary>
      ///<returns>A string representation of this instance.</returns>
      public override string ToString()
      {
         return "(LinearGradientFill)";
      }
   }
}
