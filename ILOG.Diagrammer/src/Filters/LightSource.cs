using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Drawing.Design;

namespace ILOG.Diagrammer.Filters {
    /// <summary>
    /// Represents the a source of light that can be used in a <see cref="LightingEffect"/>.
    /// </summary>
    [Serializable]
    [Editor("ILOG.Diagrammer.Design.LightSourceEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
    public abstract class LightSource : ICloneable, ISerializable {
        /// <summary>
        /// The color and the constant flag are serialized under the keys "color" and "constant".
        /// The constructor and GetObjectData must use the same names.
        /// </summary>
        private Color _lightColor;
        /// <summary>
        /// Only the DistantLight constructor sets this to true. Deserialization restores the saved
        /// value.
        /// </summary>
        internal bool _constant;


        protected LightSource() : this(Color.White) {
        }
        protected LightSource(Color lightColor) {
            _lightColor = lightColor;
        }

        /// <summary>
        /// Deserialization constructor. Its signature must stay (SerializationInfo,
        /// StreamingContext) for the formatter to find it.
        /// </summary>
        internal LightSource(SerializationInfo info, StreamingContext context)   {
            _lightColor = (Color)info.GetValue("color", typeof(Color));
            _constant = info.GetBoolean("constant");
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        internal virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            info.AddValue("color", _lightColor);
            info.AddValue("constant", this._constant);
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            // The explicit interface member forwards to the internal virtual method so that
            // subclasses can append their own values after the base ones.
            GetObjectData(info, context);
        }

        /// <summary>
        /// Gets or sets the color of the light.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public Color LightColor {
            get { return _lightColor; }
            set {
                // Changed fires only on an actual change of color.
                if (_lightColor != value) {
                    _lightColor = value;
                    OnChanged();
                }
            }
        }

        internal bool IsConstant {
            get {
                return _constant;
            }
        }

        internal abstract void GetLightVector(double x, double y, double z, ref double[] result);

        internal event EventHandler Changed;

        internal event EventHandler Changing;

        internal void OnChanged() {
            if (Changed != null) Changed(this, EventArgs.Empty);
        }

        internal void OnChanging() {
            if (Changing != null) Changing(this, EventArgs.Empty);
        }

        internal static double DegreesToRadians(double v) {
            // For example, 180 degrees gives Math.PI and 90 gives Math.PI / 2.
            return v * Math.PI / 180;
        }

        /// <summary>
        /// Clones the LightSource object.
        /// </summary>
        public virtual object Clone() {
            // MemberwiseClone is shallow. Changed is cleared so the clone does not notify the
            // original's listeners.
            LightSource source = (LightSource)this.MemberwiseClone();
            source.Changed = null;
            return source;
        }
    }

    /// <summary>
    /// Represents a distant source of light, used in a <see cref="LightingEffect"/>.
    /// </summary>
    [Serializable]
    public sealed class DistantLight : LightSource {
        private double _azimuth;
        private double _elevation;
        /// <summary>
        /// Cached unit vector derived from azimuth and elevation. It is not serialized, so every
        /// path that sets the angles has to call Update.
        /// </summary>
        private double[] _lightvector = new double[3];

        /// <summary>
        /// Initializes a new instance of the <see cref="DistantLight"/> class.
        /// </summary>
        public DistantLight()
            : this(0, 0, Color.White) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DistantLight"/> class with the specified light properties.
        /// </summary>
        public DistantLight(double azimuth, double elevation, Color lightColor)
            : base(lightColor) {
            this._azimuth = azimuth;
            this._elevation = elevation;
            // True because the vector is the same at every point: GetLightVector ignores its
            // coordinates.
            this._constant = true;

            Update();
        }

        internal DistantLight(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            _azimuth = info.GetDouble("azimuth");
            _elevation = info.GetDouble("elevation");

            // The vector is rebuilt here because only the two angles were saved.
            Update();
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        internal override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("azimuth", _azimuth);
            info.AddValue("elevation", _elevation);
        }

        /// <summary>
        /// Gets or sets the azimuth of the light.
        /// </summary>
        [DefaultValue(0.0)]
        public double Azimuth {
            get { return _azimuth; }
            set {
                if (_azimuth != value) {
                    _azimuth = value;
                    // Update must run before OnChanged so listeners read the new vector.
                    Update();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the elevation of the light.
        /// </summary>
        [DefaultValue(0.0)]
        public double Elevation {
            get { return _elevation; }
            set {
                if (_elevation != value) {
                    _elevation = value;
                    Update();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Azimuth 0 and elevation 0 give (1, 0, 0), azimuth 90 gives (0, 1, 0), and elevation 90
        /// gives about (0, 0, 1). The length is always 1.
        /// </summary>
        void Update() {
            double ele = DegreesToRadians(_elevation);
            double azi = DegreesToRadians(_azimuth);

            _lightvector[0] = (double)(Math.Cos(azi) * Math.Cos(ele));
            _lightvector[1] = (double)(Math.Sin(azi) * Math.Cos(ele));
            _lightvector[2] = (double)Math.Sin(ele);
        }

        /// <summary>
        /// The position arguments are ignored. The result array needs at least three elements.
        /// </summary>
        internal override void GetLightVector(double x, double y, double z, ref double[] result) {
            result[0] = _lightvector[0];
            result[1] = _lightvector[1];
            result[2] = _lightvector[2];
        }

        /// <summary>
        /// Clones the LightSource object.
        /// </summary>
        public override object Clone() {
            DistantLight dl = (DistantLight)base.Clone();
            // The clone gets its own vector array; otherwise Update on one light would change the
            // other.
            dl._lightvector = (double[])_lightvector.Clone();
            return dl;
        }

        /// <summary>
        /// Returns a string description of the DistantLight object.
        /// </summary>
        public override String ToString() {
            return "(Distant Light)";
        }
    }

    /// <summary>
    /// Represents a point source of light, used in a <see cref="LightingEffect"/>.
    /// </summary>
    [Serializable]
    public class PointLight : LightSource {
        internal double _x;
        internal double _y;
        internal double _z;

        /// <summary>
        /// Initializes a new instance of the <see cref="PointLight"/> class.
        /// </summary>
        public PointLight()
            : this(0, 0, 0, Color.White) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PointLight"/> class with the specified light properties.
        /// </summary>
        public PointLight(double x, double y, double z, Color lightColor)
            : base(lightColor) {
            this._x = x;
            this._y = y;
            this._z = z;
        }

        /// <summary>
        /// The constant flag comes from the base constructor; only the coordinates are read here.
        /// </summary>
        internal PointLight(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            _x = info.GetDouble("x");
            _y = info.GetDouble("y");
            _z = info.GetDouble("z");
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        internal override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("x", _x);
            info.AddValue("y", _y);
            info.AddValue("z", _z);
        }

        /// <summary>
        /// Gets or sets the x-coordinate of the light.
        /// </summary>
        [DefaultValue(0.0)]
        public double X {
            get { return _x; }
            set {
                if (value != _x) {
                    _x = value;
                    Update();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the y-coordinate of the light.
        /// </summary>
        [DefaultValue(0.0)]
        public double Y {
            get { return _y; }
            set {
                if (value != _y) {
                    _y = value;
                    Update();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the z-coordinate of the light.
        /// </summary>
        [DefaultValue(0.0)]
        public double Z {
            get { return _z; }
            set {
                if (value != _z) {
                    _z = value;
                    Update();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Empty hook, called by the coordinate setters before OnChanged.
        /// </summary>
        internal virtual void Update() {
        }

        internal override void GetLightVector(double x, double y, double z, ref double[] result) {
            // Vector from the lit point to the light. A light at (0,0,10) and a point at (0,0,0)
            // give (0, 0, 1).
            double dx = this._x - x;
            double dy = this._y - y;
            double dz = this._z - z;

            // This holds the squared length until it is replaced by its inverse square root.
            double distance = dx * dx + dy * dy + dz * dz;
            // When the light sits exactly on the point, result is left as it was passed in.
            if (distance != 0) {
                distance = 1.0 / Math.Sqrt(distance);

                result[0] = dx * distance;
                result[1] = dy * distance;
                result[2] = dz * distance;
            }
        }

        /// <summary>
        /// Returns a string description of the PointLight object.
        /// </summary>
        public override String ToString() {
            return "(Point Light)";
        }
    }
}
