using System;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Text;
using System.Net;

using ILOG.Diagrammer;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic
{
    /// <summary>
    /// The Image class is a graphic object that displays an image. 
    /// </summary>
    /// <remarks>
    /// The Image class is a graphic object that displays an image.
    /// The Image can be defined directly (via the SystemImage property),
    /// by a uri (via the ImageUri property), or in a vector image format (by
    /// serializing a graphic object to a string with <see cref="GraphicObject.SaveAsXml(Stream)"/>).
    /// 
    /// <para>
    /// As a result of the AspectRatioAlignment and Slice properties, a transform may be applied when an Image is painted
    /// in order for the image to fit the GeometryBounds and appear properly.
    /// <see cref="GraphicObject.Transformation"/> properties
    /// of the underlying image will always be transformed as well when the transform is applied.</para>
    /// </remarks>
    [DesignerSerializer(typeof(ImageObjectXmlSerializer), typeof(ILOG.Diagrammer.Serialization.ObjectXmlSerializerBase))]
    [Designer("ILOG.Diagrammer.Design.ImageDesigner, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(IDesigner))]
    [LocalizedDescriptionAttribute("ImageObjectDescription")]
    public class Image : GraphicObject, IRectangularShape, IQueryOutlinePath
    {
        /// <summary>
        /// Clipping is off by default, so an image that overflows the Rectangle after alignment is
        /// drawn in full unless Slice is set.
        /// </summary>
        private bool _slice = false;
        private bool _animating = false;
        /// <summary>
        /// At most one of _image and _graphicObject is non-null: InternalSetImage clears the
        /// graphic object, and InternalSetGraphicObject clears the image.
        /// </summary>
        private System.Drawing.Image _image;
        private InterpolationMode _interpolationMode;
        private GraphicObject _graphicObject;
        private Uri _uri;
        /// <summary>
        /// This caches the XML text of _graphicObject for VectorImage. It is reset to null whenever
        /// the graphic object is replaced or raises Changed, so the next read serializes it again.
        /// </summary>
        private string _definitionString;
        private AspectRatioAlignment _aspectRatio = AspectRatioAlignment.XMidYMid;
        /// <summary>
        /// This is the target area the picture is mapped into. It is also the geometry bounds,
        /// because GetGeometryBounds returns it. An empty rectangle makes PaintCore draw nothing.
        /// </summary>
        private Rectangle2D _rectangle = Rectangle2D.Empty;

        /// <summary>
        /// Initializes a new instance of the <c>Image</c> class.
        /// </summary>
        public Image()
            : this((System.Drawing.Image)null, BoundedShape._defaultBoundedShapeBounds)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>Image</c> class using
        /// the specified <see cref="System.Drawing.Image"/> and location.
        /// </summary>
        /// <param name="image">The initial image of the new instance.</param>
        /// <param name="location"> The location to give the new rectanlge.</param>
        public Image(System.Drawing.Image image, Point2D location)
            : this(image, new Rectangle2D(location.X, location.Y, image.Width, image.Height))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>Image</c> class using
        /// the specified <see cref="System.Drawing.Image"/> and rectangle.
        /// </summary>
        /// <remarks>
        /// The bounds will be initialized to the bounds of <c>image</c>.
        /// </remarks>
        /// <param name="image">The initial image of the new instance.</param>
        /// <param name="bounds">The initial bounds of the new instance.</param>
        public Image(System.Drawing.Image image, Rectangle2D bounds)
        {
            // The image is set before the bounds. InternalSetImage only starts animation once the
            // object has a parent, and a new instance has none, so no animation starts here.
            InternalSetImage(image);
            this._rectangle = bounds;
        }

        /// <summary>
        /// Initializes a new instance of the <c>Image</c> class using
        /// the specified <see cref="GraphicObject"/> and location.
        /// </summary>
        /// <param name="obj">The initial <see cref="GraphicObject"/> of the new instance.</param>
        /// <param name="location"> The location to give the new rectanlge.</param>
        public Image(GraphicObject obj, Point2D location)
            : this(obj, new Rectangle2D(location.X, location.Y, obj.Width, obj.Height))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <c>Image</c> class using
        /// the specified <see cref="GraphicObject"/> and rectangle.
        /// </summary>
        /// <param name="obj">The initial <see cref="GraphicObject"/> of the new instance.</param>
        /// <param name="bounds">The initial bounds of the new instance.</param>
        public Image(GraphicObject obj, Rectangle2D bounds)
        {
            InternalSetGraphicObject(obj);
            this._rectangle = bounds;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Image">Image</see> 
        /// object with the specified <see cref="Uri">Uri</see> and bounds.
        /// </summary>
        /// <param name="uri"> absolute <see cref="Uri">Uri</see> where the vector image or bitmap can be found. It should be an existing resource.</param>
        /// <param name="bounds"> initial <see cref="Rectangle2D">bounds</see> of the image.</param>
        /// <remarks>
        /// <para>
        /// The image can be defined either as a bitmap (gif, png,
        /// bmp, tif, jpg,...), or as a vector image. 
        /// See <see cref="GraphicObject.SaveAsXml(Stream)"/>.
        /// </para>
        /// </remarks>
        public Image(Uri uri, Rectangle2D bounds)
        {
            // A null uri is rejected because LoadUri would otherwise just clear both sources and
            // leave nothing to display.
            if (uri == null)
                throw new ArgumentException("uri should not be null");
            this._rectangle = bounds;
            // LoadUri runs before _uri is stored. If the load throws, the field stays null and no
            // half-loaded uri is serialized.
            LoadUri(uri);
            this._uri = uri;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="Image">Image</see> 
        /// object with the specified <see cref="Uri">Uri</see> and location.
        /// </summary>
        /// <param name="uri"> absolute <see cref="Uri">Uri</see> where the vector image or bitmap can be found. It should be an existing resource.</param>
        /// <param name="location"> the location where the new image should be drawn.</param>
        /// <remarks>
        /// <para>
        /// The image can be defined either as a bitmap (gif, png,
        /// bmp, tif, jpg,...), or as a vector image. 
        /// See <see cref="GraphicObject.SaveAsXml(Stream)"/>.
        /// </para>
        /// </remarks>
        public Image(Uri uri, Point2D location)
            : this(uri, new Rectangle2D(location, Size2D.Empty))
        {
            // The chained constructor used an empty size. Here the size is replaced by the natural
            // size of whatever loaded. For example, a 64x48 bitmap gives a 64x48 Rectangle at the
            // location. If neither source loaded, the size stays empty and nothing paints.
            if (this._image != null)
                _rectangle.Size = new Size2D(this._image.Width, this._image.Height);
            else if (this._graphicObject != null)
                _rectangle.Size = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity).Size;
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            // Animation is stopped only on an explicit dispose. This removes the OnFrameChange
            // handler registered with ImageAnimator before the base class releases its resources.
            try
            {
                if (disposing)
                    StopAnimate();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        #region Image Uri

        private static readonly object EventImageUriChanged = new object();

        /// <summary>
        /// Gets or sets the uri where to find a bitmap or vector image to be displayed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The image can be defined either as a bitmap (gif, png,
        /// bmp, tif, jpg,...), or as a vector image. 
        /// See <see cref="GraphicObject.SaveAsXml(Stream)"/>.
        /// </para>
        /// </remarks>
        /// <example>
        /// <para>To add an image to a diagram in code, you can use any <see cref="System.Drawing.Image"/>:</para>
        /// <code>
        /// Image img = new Image(...);
        /// img.SystemImage = CultureInfo.CurrentCulture.Name == "fr" ? 
        ///         Diagrammer.Graphic.Properties.Resources.fr :
        ///         Diagrammer.Graphic.Properties.Resources.us;
        /// </code>
        /// <para>Or you can use a Uri:</para>
        /// <code>
        /// Image img = new Image(...);
        /// img.ImageUri = new Uri(Application.StartupPath + "\\images\\world.gif");
        /// </code>
        /// </example>
        [LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescriptionAttribute("ImageObject_ImageUriDescription")]
        [Editor("ILOG.Diagrammer.Design.ImageUriEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [Localizable(true)]
        public Uri ImageUri
        {
            // The stored uri is returned even when loading it failed and both sources are null.
            get { return _uri; }
            set
            {
                if (_uri != value)
                {
                    Uri oldvalue = _uri;
                    // A uri change can swap the picture and its natural size, so it is reported as
                    // a geometry-bounds change and not as an appearance change.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "ImageUri");
                    OnGraphicChanging(args);
                    // The content is loaded first and _uri is set after, because LoadUri calls
                    // InternalSetImage and InternalSetGraphicObject, which do not touch _uri.
                    // Setting SystemImage or GraphicObject directly clears _uri instead.
                    LoadUri(value);
                    _uri = value;
                    OnImageUriChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeImageUri()
        {
            // An empty original string counts as no uri, so a blank value is not written out.
            return (_uri != null && _uri.OriginalString.Length != 0);
        }

        private void ResetImageUri()
        {
            // Going through the property fires the change events. Through LoadUri(null) it also
            // drops both the image and the graphic object.
            ImageUri = null;
        }

        /// <summary>
        /// <see cref="ImageUri"/> property change notification method.
        /// </summary>
        /// <seealso cref="ImageUriChanged"/>
        protected virtual void OnImageUriChanged(Uri newvalue, Uri oldvalue)
        {
            FireEvent(EventImageUriChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="ImageUri"/> property changes. 
        /// </summary>
        /// <see cref="OnImageUriChanged"/>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescriptionAttribute("Image_ImageUriChangedDescription")]
        public event EventHandler ImageUriChanged
        {
            add
            {
                Events.AddHandler(EventImageUriChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventImageUriChanged, value);
            }
        }
        #endregion

        #region Image

        private static readonly object EventSystemImageChanged = new object();

        /// <summary>
        /// Gets or sets the <see cref="System.Drawing.Image"/> of the <c>Image</c> object.
        /// </summary>
        /// <remarks>
        /// <para>The <see cref="System.Drawing.Image">Image</see> object can be any 
        /// GDI+ image (gif, png, bmp, tif, jpg,...).
        /// </para>
        /// <para>
        /// The <see cref="System.Drawing.Image">Image</see> can also be a metafile 
        /// created with a <see cref="Graphics"/> object obtained
        /// from a <see cref="DrawingContext"/> via the <see cref="DrawingContext.CreateRecordingContext(Graphics,bool)"/>
        /// method.
        /// </para>
        /// <para>
        /// Alternatively the GraphicObject can be a native vector image or make use of a vector image. 
        /// See <see cref="GraphicObject.SaveAsXml(Stream)"/> and <see cref="VectorImage"/>.
        /// </para>
        /// </remarks>
        /// <example>
        /// <para>To add an image to a diagram in code, you can use any <see cref="System.Drawing.Image"/>:</para>
        /// <code>
        /// Image img = new Image(...);
        /// img.SystemImage = CultureInfo.CurrentCulture.Name == "fr" ? 
        ///         Diagrammer.Graphic.Properties.Resources.fr :
        ///         Diagrammer.Graphic.Properties.Resources.us;
        /// </code>
        /// </example>
        [LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescriptionAttribute("ImageObject_ImageDescription")]
        [Localizable(true)]
        public System.Drawing.Image SystemImage
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    System.Drawing.Image oldvalue = _image;
                    // Replacing the bitmap changes the natural size used by the aspect-ratio
                    // transform, so this is reported as a geometry-bounds change.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "SystemImage");
                    OnGraphicChanging(args);
                    // _uri is cleared before the new image is stored, so
                    // ShouldSerializeSystemImage then serializes the bitmap itself instead of the
                    // old address.
                    _uri = null;
                    InternalSetImage(value);
                    OnSystemImageChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// <see cref="SystemImage"/> property change notification method.
        /// </summary>
        /// <seealso cref="SystemImageChanged"/>
        protected virtual void OnSystemImageChanged(System.Drawing.Image newvalue, System.Drawing.Image oldvalue)
        {
            FireEvent(EventSystemImageChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="SystemImage"/> property changes. 
        /// </summary>
        /// <remarks>
        /// Subscribing to the SystemImageChanged event enables you to change properties
        /// of the Image to reflect any changes to the underlying SystemImage.
        /// Subscribing to this event also enables you to make a copy of the bitmap image
        /// when the SystemImage has changed, so that you can modify it independently.
        /// </remarks>
        /// <seealso cref="OnSystemImageChanged"/>
        [LocalizedDescriptionAttribute("Image_ImageChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler SystemImageChanged
        {
            add
            {
                Events.AddHandler(EventSystemImageChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventSystemImageChanged, value);
            }
        }

        private bool ShouldSerializeSystemImage()
        {
            // The bitmap is written out only when it was not loaded from a uri. Otherwise the uri
            // alone is serialized and the image is reloaded from it.
            return _image != null && _uri == null;
        }
        #endregion

        #region GraphicObject

        /// <summary>
        /// Gets or sets the value of <see cref="GraphicObject"/> of the <c>Image</c> object.
        /// </summary>
        /// <remarks>
        /// The <see cref="GraphicObject"/> contains the definition of a vector image 
        /// serialized in XML. It can be loaded by using <see cref="GraphicObject.FromXmlReader"/>, 
        /// <see cref="ILOG.Diagrammer.GraphicObject.ExtractFromResourcesForAssembly(Assembly)"/>
        /// or by serializing an existing <see cref="GraphicObject"/>, with for example
        /// <see cref="GraphicObject.SaveAsXml(Stream)"/>.
        /// </remarks>
        [Browsable(false)]
        public GraphicObject GraphicObject
        {
            get { return _graphicObject; }
            set
            {
                if (_graphicObject != value)
                {
                    GraphicObject oldvalue = _graphicObject;
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "GraphicObject");
                    OnGraphicChanging(args);
                    // As with SystemImage, assigning the object directly clears the uri so it is
                    // no longer the source of truth for serialization.
                    _uri = null;
                    InternalSetGraphicObject(value);
                    OnGraphicObjectChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        private bool ShouldSerializeGraphicObject()
        {
            // The object itself is never serialized by this property. VectorImage carries it as
            // XML text instead.
            return false;
        }

        /// <summary>
        /// <see cref="GraphicObject"/> property change notification method.
        /// </summary>
        /// <seealso cref="GraphicObjectChanged"/>
        protected virtual void OnGraphicObjectChanged(GraphicObject newvalue, GraphicObject oldvalue)
        {
            FireEvent(EventGraphicObjectChanged, EventArgs.Empty);
        }

        private static readonly object EventGraphicObjectChanged = new object();

        /// <summary>
        /// Occurs when the <see cref="GraphicObject"/> property changes. 
        /// </summary>
        /// <remarks>Subscribing to this event enables you to change properties of the <c>Image</c> to reflect
        /// any changes to the underlying <c>GraphicObject</c>.</remarks>
        /// <seealso cref="OnGraphicObjectChanged"/>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescriptionAttribute("Image_GraphicObjectChangedDescription")]
        public event EventHandler GraphicObjectChanged
        {
            add
            {
                Events.AddHandler(EventGraphicObjectChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventGraphicObjectChanged, value);
            }
        }

        #endregion

        #region Vector Image

        /// <summary>
        /// Gets or sets the value of <see cref="GraphicObject">GraphicObject</see> 
        /// for the current <see cref="Image">Image</see> object.
        /// </summary>
        /// <remarks>
        /// The <see cref="GraphicObject">GraphicObject</see> contains the definition 
        /// of a vector image serialized in XML. It can be loaded by using 
        /// <see cref="GraphicObject.FromXmlReader">GraphicObject.FromXmlReader</see>, 
        /// <see cref="GraphicObject.ExtractFromResourcesForAssembly(Assembly)">GraphicObject.ExtractFromResourcesForAssembly</see>
        /// or by serializing an existing 
        /// <see cref="GraphicObject">GraphicObject</see> (for example with 
        /// <see cref="GraphicObject.SaveAsXml(Stream)">GraphicObject.SaveToXml</see>).
        /// </remarks>
        [LocalizedCategory("Appearance")]
        [TypeConverter(typeof(VectorImageConverter))]
        [Editor("ILOG.Diagrammer.Design.VectorImageEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [LocalizedDescriptionAttribute("Image_VectorImageDescription")]
        [Localizable(true)]
        public string VectorImage
        {
            get
            {
                // The XML is built lazily and cached. It stays null when there is no graphic
                // object, so each get then re-checks cheaply.
                if (_definitionString == null)
                {
                    if (_graphicObject == null)
                        _definitionString = null;
                    else
                    {
                        using (MemoryStream ms = new MemoryStream())
                        {
                            _graphicObject.SaveAsXml(ms);
                            // ms.Length bounds the decode, because GetBuffer returns the whole
                            // internal buffer, which may be longer than the bytes actually
                            // written.
                            _definitionString = System.Text.UTF8Encoding.UTF8.GetString(ms.GetBuffer(), 0, (int)ms.Length);
                        }
                    }
                }
                return _definitionString;

            }
            set
            {
                // The comparison runs against the getter, which may serialize the current object.
                // Assigning the same XML text therefore does nothing and does not replace the
                // object with a freshly parsed copy.
                if (value != VectorImage)
                {
                    if (value == null)
                        this.GraphicObject = null;
                    else
                    {
                        byte[] data = System.Text.UTF8Encoding.UTF8.GetBytes(value);
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            // Parsing failures from FromXmlStream are not caught here, so an
                            // invalid string propagates to the caller and the current object is
                            // kept.
                            GraphicObject gobj = ILOG.Diagrammer.GraphicObject.FromXmlStream(ms);
                            this.GraphicObject = gobj;
                        }
                    }
                }
            }
        }

        private bool ShouldSerializeVectorImage()
        {
            // This mirrors ShouldSerializeSystemImage: the vector text is saved only when the
            // object did not come from a uri.
            return _graphicObject != null && _uri == null;
        }
        #endregion

        #region InterpolationMode

        /// <summary>
        /// Gets or sets the <see cref="InterpolationMode">InterpolationMode</see> of the <see cref="Image">Image</see>.
        /// </summary>
        ///<remarks>The InterpolationMode is used by the underlying GDI+ drawing engine to calculate
        ///sample pixels as the <see cref="Image">Image</see> gets stretched.</remarks>
        [DefaultValue(InterpolationMode.Default)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescriptionAttribute("Image_InterpolationModeDescription")]
        public InterpolationMode InterpolationMode
        {
            get { return _interpolationMode; }
            set
            {
                if (_interpolationMode != value)
                {
                    InterpolationMode _oldvalue = _interpolationMode;
                    // Interpolation affects only how pixels are sampled, not the bounds, so only
                    // appearance change is signalled.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.AppearanceMask, "InterpolationMode");
                    OnGraphicChanging(args);
                    _interpolationMode = value;
                    OnInterpolationModeChanged(value, _oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// <see cref="InterpolationMode"/> property change notification method.
        /// </summary>
        /// <seealso cref="InterpolationModeChanged"/>
        protected virtual void OnInterpolationModeChanged(InterpolationMode newvalue, InterpolationMode oldvalue)
        {
            FireEvent(EventInterpolationModeChanged, EventArgs.Empty);
        }

        private static readonly object EventInterpolationModeChanged = new object();

        /// <summary>
        /// Occurs when the <see cref="InterpolationMode"/> property changes. 
        /// </summary>
        /// <seealso cref="OnInterpolationModeChanged"/>
        [LocalizedDescriptionAttribute("Image_InterpolationModeChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler InterpolationModeChanged
        {
            add
            {
                Events.AddHandler(EventInterpolationModeChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventInterpolationModeChanged, value);
            }
        }
        #endregion

        #region Rectangle

        /// <summary>
        /// Gets or sets the rectangle area into which the <c>Image</c> or its
        /// intrinsic <c>GraphicObject</c> is mapped. 
        /// </summary>
        /// <seealso cref="KeepAspectRatio"/>
        /// <seealso cref="Slice"/>
        [Localizable(true)]
        [LocalizedDescriptionAttribute("ImageObject_RectangleDescription")]
        [LocalizedCategory("Geometry")]
        public Rectangle2D Rectangle
        {
            get { return _rectangle; }
            set
            {
                if (_rectangle != value)
                {
                    Rectangle2D oldvalue = _rectangle;
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Rectangle");
                    OnGraphicChanging(args);
                    _rectangle = value;
                    OnRectangleChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// <see cref="Rectangle"/> property change notification method.
        /// </summary>
        /// <seealso cref="RectangleChanged"/>
        protected virtual void OnRectangleChanged(Rectangle2D newvalue, Rectangle2D oldvalue)
        {
            FireEvent(EventRectangleChanged, EventArgs.Empty);
        }

        private static readonly object EventRectangleChanged = new object();

        /// <summary>
        /// Occurs when the <see cref="Rectangle"/> property changes. 
        /// </summary>
        /// <seealso cref="OnRectangleChanged"/>
        [LocalizedDescriptionAttribute("Image_RectangleChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler RectangleChanged
        {
            add
            {
                Events.AddHandler(EventRectangleChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventRectangleChanged, value);
            }
        }
        #endregion

        #region AspectRatioAlignment

        private static readonly object EventKeepAspectRatioChanged = new object();

        /// <summary>
        /// Controls how the underlying image is stretched and aligned when the aspect ratios
        /// of the image and of the Rectangle differ.
        /// </summary>
        /// <remarks>
        /// Note that the uniform scaling performed is done in world coordinates by using GDI+ Transformation properties.
        /// </remarks>
        /// <seealso cref="Slice"/>
        /// <seealso cref="AspectRatioAlignment"/>
        [DefaultValue(AspectRatioAlignment.XMidYMid)]
        [Localizable(true)]
        [LocalizedDescriptionAttribute("ImageObject_KeepAspectRatioDescription")]
        [LocalizedCategory("Stretch")]
        public AspectRatioAlignment KeepAspectRatio
        {
            get { return _aspectRatio; }
            set
            {
                if (_aspectRatio != value)
                {
                    AspectRatioAlignment oldvalue = _aspectRatio;
                    // Alignment changes where the picture lands inside Rectangle, and so changes
                    // the styled bounds. That is why geometry bounds are reported here.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "KeepAspectRatio");
                    OnGraphicChanging(args);
                    _aspectRatio = value;
                    OnKeepAspectRatioChanged(value, oldvalue);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// <see cref="KeepAspectRatio"/> property change notification method.
        /// </summary>
        /// <seealso cref="KeepAspectRatioChanged"/>
        protected virtual void OnKeepAspectRatioChanged(AspectRatioAlignment newvalue, AspectRatioAlignment oldvalue)
        {
            FireEvent(EventKeepAspectRatioChanged, EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the <see cref="KeepAspectRatio"/> property changes. 
        /// </summary>
        /// <seealso cref="OnKeepAspectRatioChanged"/>
        [LocalizedDescriptionAttribute("Image_KeepAspectRatioChangedDescription")]
        [LocalizedCategory("PropertyChanged")]
        public event EventHandler KeepAspectRatioChanged
        {
            add
            {
                Events.AddHandler(EventKeepAspectRatioChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventKeepAspectRatioChanged, value);
            }
        }

        #endregion

        #region Slice

        /// <summary>
        ///  Enables or disables clipping when the image or GraphicObject is bigger than the Rectangle object.
        /// </summary>
        /// <seealso cref="KeepAspectRatio"/>
        [DefaultValue(false)]
        [Localizable(true)]
        [LocalizedDescriptionAttribute("ImageObject_SliceDescription")]
        [LocalizedCategory("Stretch")]
        public bool Slice
        {
            get { return _slice; }
            set
            {
                if (_slice != value)
                {
                    // Slicing can shrink the display bounds to the Rectangle, so it is reported as
                    // a geometry change.
                    GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, GraphicChange.GeometryBounds, "Slice");
                    OnGraphicChanging(args);
                    _slice = value;
                    // The old value is always the negation of the new one, because the setter runs
                    // only when the value actually flips.
                    OnSliceChanged(value, !value);
                    OnGraphicChanged(args);
                }
            }
        }

        /// <summary>
        /// <see cref="Slice"/> property change notification method.
        /// </summary>
        /// <seealso cref="SliceChanged"/>
        protected virtual void OnSliceChanged(bool newvalue, bool oldvalue)
        {
            FireEvent(EventSliceChanged, EventArgs.Empty);
        }

        private static readonly object EventSliceChanged = new object();

        /// <summary>
        /// Occurs when the <see cref="Slice"/> property changes. 
        /// </summary>
        /// <seealso cref="OnSliceChanged"/>
        [LocalizedCategory("PropertyChanged")]
        [LocalizedDescriptionAttribute("Image_SliceChangedDescription")]
        public event EventHandler SliceChanged
        {
            add
            {
                Events.AddHandler(EventSliceChanged, value);
            }
            remove
            {
                Events.RemoveHandler(EventSliceChanged, value);
            }
        }
        #endregion

        #region Private Methods
        private static System.Drawing.Image GetImageFromUri(Uri uri)
        {
            if (uri == null)
                return null;
            System.Drawing.Image img;
            // Any scheme that WebRequest supports can be used, for example file or http. Network
            // and decoding errors are thrown to LoadUri, which swallows them.
            WebRequest wr = WebRequest.Create(uri);
            WebResponse response = wr.GetResponse();

            Stream strm = response.GetResponseStream();
            // Passing true enables embedded colour management while decoding the stream.
            img = System.Drawing.Image.FromStream(strm, true);
            // The decoded image is copied into a new Bitmap so it no longer depends on the
            // response stream, which is closed just after. GDI+ images created from a stream need
            // that stream to stay open.
            img = img != null ? new System.Drawing.Bitmap(img) : null;
            strm.Close();
            return img;
        }

        private static GraphicObject GetObjectFromUri(Uri uri)
        {
            if (uri == null)
                return null;
            return ILOG.Diagrammer.GraphicObject.FromUri(uri);
        }

        // Load uri
        private void LoadUri(Uri uri)
        {
            if (uri != null)
            {
                try
                {
                    // The uri is tried as a vector image first. Any exception falls back to
                    // loading it as a bitmap, so a bitmap address normally reaches the catch
                    // branch.
                    InternalSetGraphicObject(GetObjectFromUri(uri));
                }
                catch (Exception)
                {
                    System.Drawing.Image img = null;
                    try
                    {
                        // A failure here is swallowed, so an unreachable or unreadable uri leaves
                        // the element with no picture instead of throwing.
                        img = GetImageFromUri(uri);
                    }
                    catch (Exception)
                    {
                    }
                    // A null img still goes through InternalSetImage, which also clears any
                    // graphic object. A failed load therefore never leaves the previous picture on
                    // display.
                    InternalSetImage(img);
                }
            }
            else
            {
                // The fields are cleared directly, without StopAnimate or unhooking the old
                // graphic object's event handlers.
                _image = null;
                _graphicObject = null;
            }
        }

        // Gif animation callback
        private void OnFrameChange(Object source, EventArgs e)
        {
            // Force a repaint of the image.
            Invalidate();
        }

        // Start or Stop animating of an image.
        private void Animate(bool animate)
        {
            // The _animating flag makes repeated calls idempotent. Animate() runs on every paint,
            // so without this check handlers would pile up in ImageAnimator.
            if (animate != _animating)
            {
                if (animate)
                {
                    if (_image != null)
                        System.Drawing.ImageAnimator.Animate(_image, new EventHandler(this.OnFrameChange));
                    // The flag is set even when there is no image. It records that animation was
                    // requested, so a later stop is balanced.
                    _animating = true;
                }
                else
                {
                    if (_image != null)
                        System.Drawing.ImageAnimator.StopAnimate(_image, new EventHandler(this.OnFrameChange));
                    _animating = false;
                }
            }
        }

        private void InternalSetImage(System.Drawing.Image image)
        {
            // Animation must stop while _image still refers to the old image, because StopAnimate
            // unregisters by image. Reversing these two lines would leave the old image animating.
            StopAnimate();
            _image = image;
            _graphicObject = null;
            _definitionString = null;
            // The new image starts animating only if the element is visible, has a parent and is
            // not in design mode.
            Animate();
        }

        private void InternalSetGraphicObject(GraphicObject obj)
        {
            // The bitmap is dropped without StopAnimate, so any animation registration for the old
            // bitmap is left in place.
            _image = null;
            // Event handlers are rewired only when the object really changes. Setting the same
            // instance again does not double-subscribe.
            if (_graphicObject != obj)
            {
                if (_graphicObject != null)
                {
                    _graphicObject.Changing -= new GraphicChangeEventHandler(_graphicObject_Changing);
                    _graphicObject.Changed -= new GraphicChangeEventHandler(_graphicObject_Changed);
                    GraphicContainer container = _graphicObject as GraphicContainer;
                    if (container != null)
                        container.ChildInvalidated -= new GraphicObjectInvalidatedEventHandler(container_ChildInvalidated);
                }
                _graphicObject = obj;
                _definitionString = null;
                if (_graphicObject != null)
                {
                    _graphicObject.Changing += new GraphicChangeEventHandler(_graphicObject_Changing);
                    _graphicObject.Changed += new GraphicChangeEventHandler(_graphicObject_Changed);
                    GraphicContainer container = _graphicObject as GraphicContainer;
                    if (container != null)
                        container.ChildInvalidated += new GraphicObjectInvalidatedEventHandler(container_ChildInvalidated);
                }
            }

        }

        private void container_ChildInvalidated(object sender, GraphicObjectInvalidatedEventArgs e)
        {
            Invalidate();
        }

        private void _graphicObject_Changing(object sender, GraphicChangeEventArgs e)
        {
            // With AutoSize, a change in the inner object's bounds changes this element's size, so
            // it is reported as a geometry change. Otherwise only a repaint is needed.
            if (AutoSize && e.IsStyledBoundsChangeEvent)
                OnGraphicChanging(GraphicChange.GeometryBounds);
        }

        // Relay GraphicObject changed as Image changed
        private void _graphicObject_Changed(object sender, GraphicChangeEventArgs e)
        {
            // Any change to the inner object makes the cached XML text stale.
            _definitionString = null;
            if (AutoSize && e.IsStyledBoundsChangeEvent)
                OnGraphicChanged(GraphicChange.GeometryBounds);
            else
                Invalidate();
        }

        private void Animate()
        {
            // Animation runs only at run time and only for a visible element that is in a parent.
            // Removing the element or hiding it stops the frame timer.
            Animate(!this.DesignMode && IsVisible && this.Parent != null);
        }

        private void StopAnimate()
        {
            Animate(false);
        }
        #endregion

        #region Protected Methods

        /// <inheritdoc/>
        protected override void OnVisibilityChanged(Visibility newvalue, Visibility oldvalue)
        {
            base.OnVisibilityChanged(newvalue, oldvalue);
            // The base handler runs first, so IsVisible already reflects the new value when the
            // animation state is decided.
            Animate();
        }

        /// <inheritdoc/>
        protected internal override void OnParentChanged(GraphicChangeEventArgs args)
        {
            // Animation is updated before the base handler runs, using the Parent value as it
            // stands here.
            Animate();
            base.OnParentChanged(args);
        }

        /// <inheritdoc/>
        protected internal override bool SupportsCoreTransparency
        {
            get
            {
                // Opacity can be applied by the element itself only to a still bitmap. Animated
                // frames and vector content report false, so transparency is handled elsewhere.
                return (_image == null || !System.Drawing.ImageAnimator.CanAnimate(_image)) && _graphicObject == null;
            }
        }

        internal Transform GetImageTransform()
        {
            // Invalid marks the case with no picture. The caller then gets Identity and draws
            // nothing through a transform.
            Rectangle2D igeomBounds = Rectangle2D.Invalid;
            if (_image != null)
                igeomBounds = new Rectangle2D(0, 0, (float)_image.Width, (float)_image.Height);
            else if (_graphicObject != null)
                igeomBounds = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
            if (!igeomBounds.IsInvalid)
            {
                // This maps the natural bounds onto Rectangle. For example, a 100x50 bitmap in a
                // 200x200 Rectangle with XMidYMid and no slice is scaled by 2 to 200x100 and
                // centred vertically at y+50.
                return new Transform(igeomBounds, Rectangle, KeepAspectRatio, Slice);
            }
            return ILOG.Diagrammer.Transform.Identity;
        }

        /// <inheritdoc/>

        protected override void PaintCore(DrawingContext context)
        {
            // Animation is re-checked on each paint, so it starts as soon as the element is drawn
            // in a suitable state, even if a state-change hook was missed.
            Animate();

            // animate
            ImageAnimator.UpdateFrames();
            // Nothing is drawn into an empty rectangle. Returning here also avoids building a
            // transform onto a zero-sized target.
            if (_rectangle.IsEmpty)
                return;

            if (_image != null || _graphicObject != null)
            {
                System.Drawing.Graphics g = context.Graphics;
                // The caller's interpolation mode is saved so the finally block can restore it.
                // The Graphics object is shared with other elements.
                InterpolationMode interpolationMode = g.InterpolationMode;
                Transform t = GetImageTransform();
                try
                {
                    // The clip is pushed before the transform, so it is expressed in the element's
                    // own coordinates, not in image pixels.
                    if (this.Slice)
                        context.PushClip(Rectangle);
                    context.PushTransform(t);
                    g.InterpolationMode = _interpolationMode;

                    if (_image != null)
                    {
                        // The colour-matrix path is used only for a still bitmap that is not fully
                        // opaque. Matrix33 scales alpha, so an Opacity of 0.5 halves each pixel's
                        // alpha.
                        if (this.Opacity != 1 && this.SupportsCoreTransparency)
                        {
                            System.Drawing.Imaging.ImageAttributes iattributes = new System.Drawing.Imaging.ImageAttributes();
                            System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix();
                            matrix.Matrix33 = this.Opacity;
                            iattributes.SetColorMatrix(matrix);
                            // The image is drawn at its own pixel size at the origin. The pushed
                            // transform does all the scaling and placement.
                            g.DrawImage(_image, new System.Drawing.Rectangle(0, 0, _image.Width, _image.Height), 0, 0, _image.Width,
                                    _image.Height, System.Drawing.GraphicsUnit.Pixel, iattributes);
                        }
                        else
                            g.DrawImage(_image, new System.Drawing.Rectangle(0, 0, _image.Width, _image.Height), 0, 0, _image.Width,
                                    _image.Height, System.Drawing.GraphicsUnit.Pixel);
                    }
                    else // GraphicObject
                        _graphicObject.Paint(context);
                }
                finally
                {
                    // The pops mirror the pushes in reverse order: transform first, then clip, and
                    // the clip only if Slice pushed one.
                    context.PopTransform();
                    if (this.Slice)
                        context.PopClip();
                    g.InterpolationMode = interpolationMode;
                }
            }
        }

        /// <inheritdoc/>
        protected override GraphicObject HitTestCore(Point2D point, DrawingContext context)
        {
            if (_image != null)
            {
                // A bitmap is hit-tested against its display rectangle, so transparent pixels
                // still count as a hit.
                return (this.GetDisplayBounds().Contains(point)) ? this : null;
            }
            else if (_graphicObject != null)
            {
                Rectangle2D igeomBounds = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
                Transform t = new Transform(igeomBounds, _rectangle, KeepAspectRatio, Slice);
                // A non-invertible transform, for example from a zero-width rectangle, cannot map
                // the point back into object space, so it counts as a miss.
                if (!t.IsInvertible)
                    return null;
                if (Slice)
                    context.PushClip(Rectangle);
                context.PushTransform(t);
                GraphicObject result;
                try
                {
                    // The point is mapped into the inner object's own coordinates, and the inner
                    // object is asked about it.
                    point = t.Inverse().TransformPoint(point);
                    result = _graphicObject.HitTest(point, context) != null ? this : null;
                }
                finally
                {
                    context.PopTransform();
                    if (Slice)
                        context.PopClip();
                }
                return result;
            }

            return null;
        }

        /// <summary>
        /// Tests if the Image intersects a region.
        /// </summary>
        /// <inheritdoc/>
        protected override bool IntersectsCore(System.Drawing.Region region, DrawingContext context)
        {
            // The region is cloned because it is intersected or transformed in place below. The
            // caller's region must stay unchanged, and the clone is disposed in finally.
            region = region.Clone();
            try
            {
                if (_image != null)
                {
                    region.Intersect((RectangleF)GetDisplayBounds());
                    return !GeometryUtil.IsRegionEmpty(region, context.Graphics);
                }
                else if (_graphicObject != null)
                {
                    Rectangle2D igeomBounds = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
                    Transform t = new Transform(igeomBounds, _rectangle, KeepAspectRatio, Slice);
                    if (!t.IsInvertible)
                        return false;
                    if (Slice)
                        context.PushClip(Rectangle);
                    context.PushTransform(t);
                    try
                    {
                        // The region is moved into the inner object's coordinates, the same way
                        // HitTestCore maps the point.
                        t.Inverse().TransformRegion(region);
                        return _graphicObject.Intersects(region, context);
                    }
                    finally
                    {
                        context.PopTransform();
                        if (Slice)
                            context.PopClip();
                    }
                }

                return false;
            }
            finally
            {
                if (region != null)
                    region.Dispose();
            }
        }
        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public override Rectangle2D GetDisplayBounds()
        {
            return GetStyledBounds(ILOG.Diagrammer.Transform.Identity);
        }

        /// <inheritdoc/>
        protected override void SetGeometryBounds(Rectangle2D rect)
        {
            Rectangle = rect;
        }

        /// <inheritdoc/>
        protected override Diagrammer.Rectangle2D GetGeometryBounds()
        {
            return this.Rectangle;
        }

        /// <inheritdoc/>
        public override Rectangle2D GetStyledBounds(ILOG.Diagrammer.Transform t)
        {
            if (_image == null && _graphicObject == null)
            {
                // With no picture, the styled bounds are just the plain bounds.
                return GetBounds(t);
            }

            if (_image != null)
            {
                Rectangle2D rect = new Rectangle2D(0, 0, (float)_image.Width, (float)_image.Height);
                Transform tr = new Transform(rect, _rectangle, KeepAspectRatio, Slice);
                // This is the area actually covered after alignment, which can be smaller than
                // Rectangle when aspect ratios differ. For example, a 100x50 image in a 200x200
                // rectangle covers 200x100.
                rect = tr.TransformRectangle(rect);
                if (Slice)
                    rect.Intersect(_rectangle);
                return t.TransformRectangle(rect);
            }
            else // GraphicObject
            {
                GetBounds(t);
                Rectangle2D renderRect = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
                Transform tr = new Transform(renderRect, _rectangle, KeepAspectRatio, Slice);
                // Render bounds are taken under the combined transform, so strokes and other
                // styling are measured after scaling, not scaled afterwards.
                renderRect = _graphicObject.GetRenderBounds(tr * t);
                if (Slice)
                    renderRect.Intersect(GetBounds(t));
                return renderRect;
            }
        }

        /// <inheritdoc/>
        protected override Size2D GetPreferredSizeCore(Size2D proposedSize)
        {
            Size2D result;
            if (_image != null)
                result = new Size2D(_image.Width, _image.Height);
            else if (_graphicObject != null)
                result = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity).Size;
            else
                return Size2D.Empty;

            // A width of zero means only the height is constrained. When both are zero, the
            // natural size is returned unchanged.
            if (proposedSize.Width == 0)
            {
                if (proposedSize.Height == 0)
                    return result;

                Rectangle2D renderRect = new Rectangle2D(Point2D.Empty, result);
                Rectangle2D rect = new Rectangle2D(0, 0, result.Width, proposedSize.Height);
                // Slice is chosen so the picture fills the proposed height along the fixed width.
                // The resulting width keeps the aspect ratio.
                bool slice = proposedSize.Height >= result.Height;

                // For example, a 100x50 natural size with proposed height 100 gives slice true.
                // That scales by 2, so the result is 200x100.
                Transform tr = new Transform(renderRect, rect, KeepAspectRatio, slice);
                renderRect = tr.TransformRectangle(renderRect);
                result.Width = renderRect.Width;
                result.Height = proposedSize.Height;
            }
            else
            {
                Rectangle2D renderRect = new Rectangle2D(Point2D.Empty, result);
                Rectangle2D rect = new Rectangle2D(0, 0, proposedSize.Width, result.Height);
                // When a width is proposed, the height is derived in the same way. For example,
                // 100x50 with proposed width 50 gives slice false, so the result is 50x25.
                bool slice = proposedSize.Width >= result.Width;
                Transform tr = new Transform(renderRect, rect, KeepAspectRatio, slice);
                renderRect = tr.TransformRectangle(renderRect);
                result.Height = renderRect.Height;
                result.Width = proposedSize.Width;
            }
            return result;
        }

        /// <inheritdoc/>
        public override bool HasPreferredWidth
        {
            get
            {
                // A preferred size is offered only when auto-sizing, not slicing, and there is
                // something to measure.
                return this.AutoSize && !this.Slice && (this._image != null || this._graphicObject != null);
            }
        }

        /// <inheritdoc/>
        public override bool HasPreferredHeight
        {
            get
            {
                return this.AutoSize && !this.Slice && (this._image != null || this._graphicObject != null);
            }
        }

        /// <inheritdoc/>
        public override ICollection<Anchor> GetDefaultAnchors()
        {
            ICollection<Anchor> result = base.GetDefaultAnchors();
            // ShapeAnchor is added so links can attach to the image's outline, which comes from
            // IQueryOutlinePath.
            result.Add(new ShapeAnchor());
            return result;
        }

        /// <inheritdoc/>
        System.Drawing.Drawing2D.GraphicsPath IQueryOutlinePath.GetOutlinePath(Transform t)
        {
            if (_image != null)
            {
                Rectangle2D rect = new Rectangle2D(0, 0, (float)_image.Width, (float)_image.Height);
                Transform tr = new Transform(rect, _rectangle, KeepAspectRatio, Slice);
                rect = tr.TransformRectangle(rect);
                if (Slice)
                    rect.Intersect(_rectangle);
                GraphicsPath result = new GraphicsPath();
                result.AddRectangle((RectangleF)rect);
                t.TransformGraphicsPath(result);
                return result;
            }
            else if (_graphicObject is IQueryOutlinePath && !this.Slice)
            {
                Rectangle2D igeomBounds = _graphicObject.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
                Transform tr = new Transform(igeomBounds, _rectangle, KeepAspectRatio, Slice);
                t = tr * t;
                return ((IQueryOutlinePath)_graphicObject).GetOutlinePath(t);
            }
            else
                return new GraphicsPath();
        }

        #endregion

        #region Toolbox icon
        // Create a toolbox icon from the current image or graphic object.
        private System.Drawing.Bitmap GetToolboxItemBitmap()
        {
            if (this._image != null || this._graphicObject != null)
                return DiagramUtil.CreateToolboxBitmapFromGraphicObject(this);
            else
                return null;
        }
        #endregion
    }
}
