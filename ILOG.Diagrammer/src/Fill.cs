using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Serialization;

namespace ILOG.Diagrammer {
    /// <summary>
    /// The <see cref="Fill"/> class is the base class for representing graphic
    /// fills.
    /// <para>
    /// Each fill must return <see cref="T:System.Drawing.Brush"/> object
    /// that will be used by the <see cref="DrawingContext"/> to render filled
    /// primitives.
    /// </para>
    /// <para>
    /// Each implementation may rely on a caching mechanism to avoid building
    /// each time the brush.
    /// </para>
    /// <para>
    /// One may implement this class to define its own filling strategy
    /// (e.g., gradients, images,...).
    /// </para>
    /// </summary>
    [Serializable]
	[DesignerSerializer(typeof(FillSerializer), typeof(ObjectXmlSerializerBase))]
	[TypeConverter(typeof(FillConverter)),
	Editor("ILOG.Diagrammer.Design.FillEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    public abstract class Fill : StyleBase, ISerializable {

        /// <summary>
        /// This method computes the brush used by the painter to draw
        /// the primitive with such a fill.  Such a brush may be cached 
        /// for efficiency purpose.
        /// </summary>
        /// <param name="path">If not null, the path that will be drawn.</param>
        public abstract Brush GetBrush(Rectangle2D rect, GraphicsPath path);

        /// <summary>
        /// Builds a new <code>Fill</code>.
        /// </summary>
        protected Fill():this(1f){}

        /// <summary>
        /// Kept in the 0 to 1 range by the Opacity setter. The constructors store the given value
        /// without clamping it.
        /// </summary>
        private float _opacity = 1.0F;

        /// <summary>
        /// Builds a new <code>Fill</code> with the
        /// specified opacity.
        /// </summary>
        /// <param name='opacity'>The new opacity</param>
        protected Fill(float opacity) {
            _opacity = opacity;
        }

        /// <summary>
        /// Get or set the opacity for this fill.
        /// </summary>
        /// <remarks>Opacity is a value between 0 and 1 where 0
        /// corresponds to a fully transparent fill and 1 to
        /// a fully opaque fill.</remarks>
        [Localizable(true), LocalizedCategory("Appearance"),
        LocalizedDescription("Fill_OpacityDescription"),
        TypeConverter(typeof(OpacityConverter)),
        DefaultValue(1.0f), NotifyParentProperty(true)]
        public float Opacity {
            get {
                return _opacity;
            }
            set {
                CheckMutable();
                // The comparison uses the unclamped value, so setting 5 when the opacity is
                // already 1 still raises Changing and Changed even though nothing changes.
                if (_opacity != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
                    this.OnChanging(args);
                    // Clamped, e.g. 1.5 becomes 1 and -0.2 becomes 0.
                    _opacity = Math.Max(0, Math.Min(1, value));
                    this.OnChanged(args);
                }
            }
        }

		internal bool HitTest(Point2D point, GraphicsPath path, DrawingContext context) {
			return HitTest(point, path, context, 0.0f);
		}

        internal bool HitTestPolygon(Point2D point, GraphicsPath path, DrawingContext context){
            return HitTestPolygon(point, path, context, 0.0f);
        }

        internal bool HitTestPolygon(Point2D point, GraphicsPath path, DrawingContext context, float inflate){
            // The matrix is disposed after the test because it wraps a GDI+ object.
            using(System.Drawing.Drawing2D.Matrix transform=context.Transform.ToMatrix()){
                return ILOG.Diagrammer.Util.GeometryUtil.HitTestPolygon(point, path, null, 
                        transform, context.Graphics.VisibleClipBounds, inflate);
            }
        }

		internal bool HitTest(Point2D point, GraphicsPath path, DrawingContext context, float inflate) {
            using(System.Drawing.Drawing2D.Matrix transform=context.Transform.ToMatrix()){
			    return ILOG.Diagrammer.Util.GeometryUtil.HitTest(point, path, 
                    transform, context.Graphics.VisibleClipBounds, inflate);
            }
		}


        /// <summary>
        /// This method computes the brush used by the painter to draw
        /// the primitive with such a fill.  Such a brush may be cached 
        /// for efficiency purpose.
        /// </summary>
        /// <remarks>
        /// This method calls <see cref="Fill.GetBrush(Rectangle2D,GraphicsPath)" /> with 
        /// null as the path argument.
        /// </remarks>
        public Brush GetBrush(Rectangle2D rect) {
            return GetBrush(rect, null);
        }
        
        internal Color GetTransparentColor(Color c) {
            // Full opacity returns the color as it is; otherwise only the alpha is scaled.
            if (_opacity == 1.0f) {
                return c;
            }
            // The alpha is truncated, e.g. alpha 255 at opacity 0.5 gives 127.
            return Color.FromArgb((int)(c.A*_opacity), c);
        }
                     
        /// <summary>
        /// The unit square; the transform below maps 0 to 1 coordinates onto the bounding box.
        /// </summary>
        internal static readonly Rectangle2D _defaultBounds=new Rectangle2D(0f,0f,1f,1f);

		internal static Transform GetRelativeBBoxTransform(Rectangle2D bbox) {
			return new Transform(_defaultBounds, bbox);
		}

        /// <summary>Gets the hash code.</summary>
        public override int GetHashCode() {
            return _opacity.GetHashCode();
        }

		/// <summary>
		/// Compares two fill.
		/// </summary>
		public override bool Equals(object obj) {
			if (obj==null)
                return false;
			// An exact type match, so fills of different subclasses are never equal, even with the
			// same opacity.
			if (obj.GetType()!=GetType())
				return false;
			// A frozen fill and a mutable fill with the same values are not equal.
			return Mutable == ((Fill)obj).Mutable && _opacity == ((Fill)obj)._opacity;
		}
        internal Fill(SerializationInfo info, StreamingContext context):base(info,context){
            // Opacity is read back without clamping, as it was written.
            this._opacity=info.GetSingle("opacity");
        }
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        internal override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Base data first; the matching constructor reads the "mutable" entry through the base
            // constructor.
            base.GetObjectData (info, context);
            info.AddValue("opacity",_opacity);
        }
    }
}
