using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using ILOG.Diagrammer.Util;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Security.Permissions;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer {
    /// <summary>The fill for solid colors.
    /// </summary>
    /// <seealso cref="Fill"/>
    [Serializable]
	[TypeConverter(typeof(SolidFillConverter)),
	Editor("ILOG.Diagrammer.Design.FillEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    public sealed class SolidFill : Fill {
        /// <summary>
        /// Builds a black <see cref="SolidFill"/>.
        /// </summary>
        public SolidFill(): this (Color.Black, 1.0F) { }

        /// <summary>
        /// Builds a <see cref="SolidFill"/>with the specified 
        /// solid color.
        /// </summary>
        /// <param name='color'>the solid color.</param>
        public SolidFill(Color color): this (color, 1.0F) { }

        /// <summary>
        /// Builds a <see cref="SolidFill"/>with the specified 
        /// solid color.
        /// </summary>
        /// <param name='red'>the red component of the color.</param>
        /// <param name='green'>the green component of the color.</param>
        /// <param name='blue'>the blue component of the color.</param>
        public SolidFill(int red, int green, int blue): 
            this (Color.FromArgb(red, green, blue), 1.0F) { }

        /// <summary>
        /// Builds a <see cref="SolidFill"/>with the given solid color
        /// and opacity (0.0F to 1.0F).
        /// </summary>
        /// <param name='color'>the solid color.</param>
        /// <param name='opacity'>the opacity.</param>
        /// <remarks>
        /// <para>Opacity of 1f means that the color is fully opaque.</para>
        /// </remarks>
        public SolidFill(Color color, float opacity): base(opacity) {
            // The opacity is stored separately; the color's own alpha is kept and combined with it
            // in GetBrush.
            _color = color;
        }

        private Color _color;

        private SolidFill(SerializationInfo info, StreamingContext context):base(info,context){
            this._color=(Color)info.GetValue("color",typeof(Color));
        }

        /// <summary>
        /// Gets or sets the solid color for this SolidFill.
        /// </summary>
		[LocalizedCategory("Colors"),
		LocalizedDescription("SolidFill_ColorDescription"), Localizable(true)]
        public Color Color {
            get {
                return _color;
            }
            set {
                CheckMutable();
                // Color equality also compares the name, so a named color and an ARGB color with
                // the same value count as different and raise events.
                if (_color != value) {
                    StyleChangeEventArgs args = new StyleChangeEventArgs(
                        StyleChangeType.Appearance);
                    OnChanging(args);
                    _color = value;
                    OnChanged(args);
                }
            }
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        internal override void GetObjectData(SerializationInfo info,StreamingContext context){
            base.GetObjectData(info,context);
            // The key must match the one read in the private deserialization constructor.
            info .AddValue("color",_color);
        }

        /// <summary>Returns a new brush to paint with this fill.</summary>
        /// <param name="path">The path that will be drawn; not used by this fill.
        /// </param>
        public override Brush GetBrush(Rectangle2D rect, GraphicsPath path)
		{
            // A new brush is built on every call and nothing is cached here, so the caller owns it
            // and must dispose it.
            Color color=GetTransparentColor(_color);
            return new SolidBrush(color);
        }
        
        /// <summary>Gets the hash code.</summary>
        public override int GetHashCode(){
            // Includes the opacity hash from the base, matching Equals, which checks both.
            return _color.GetHashCode() ^ base.GetHashCode();
        }

        /// <summary>Compares for equality.</summary>
        public override bool Equals(Object obj) {
            // The base check already requires the same type, so the is test holds whenever res is
            // true.
            bool res = base.Equals(obj);
            if(res && obj is SolidFill)
                return _color.Equals(((SolidFill)obj)._color);
            return res;
        }

        /// <summary>Get the textual form</summary>
        public override String ToString() {
            return "(SolidFill)";
        }
    }
}
