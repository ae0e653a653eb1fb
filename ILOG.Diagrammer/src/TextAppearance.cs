/*
 * Holds the settings used to lay out and draw a text label: the font, a foreground fill and an
 * optional background fill, string format flags, trimming, alignments, margins, rendering hint and
 * rotation direction. Every setter refuses changes once the appearance is frozen, and it brackets
 * each assignment with the Changing and Changed events. Changes that affect layout are tagged
 * Bounds, while changes to fills or rotation are tagged Appearance. Mutable fills are subscribed
 * so that their own change events are raised again by the appearance, while frozen fills are
 * shared without any subscription. GetStringFormat turns the settings into a GDI+ StringFormat for
 * drawing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using ILOG.Diagrammer.Design;
using System.Drawing.Design;
using System.Drawing.Text;
using ILOG.Diagrammer.Serialization;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer {

    /// <summary>
    /// The <see cref="TextAppearance"/> class specifies all parameters of the
    /// text style like font, alignment, trimming, formatting flags and
    /// Background and foreground <see cref="Fill">fills</see>.
    /// </summary>
    [TypeConverterAttribute(typeof(TextAppearanceTypeConverter))]
    [DesignerSerializer(typeof(StyleBaseSerializer), typeof(ObjectXmlSerializerBase))]
    public class TextAppearance : StyleBase {

        #region class members
        /// <summary>
        /// Shared instance built by the static constructor with every default value, then frozen so
        /// it cannot be altered.
        /// </summary>
        internal static readonly TextAppearance _defaultTextAppearance;
        internal static readonly Font _defaultFont;
        internal static readonly Fill _defaultForeground;
		internal static readonly StringFormatFlags _defaultFormat;

        /// <summary>
        /// Never null after construction, because both copy constructors and the Font setter reject
        /// null.
        /// </summary>
        private Font _font;
        /// <summary>
        /// The foreground can hold the shared frozen default fill. The background is null by
        /// default, which means nothing is painted behind the text.
        /// </summary>
        private Fill _foreground;
        private Fill _background;
        private StringFormatFlags _format;
        private StringTrimming _trimming;
        private HorizontalTextAlignment _xAlign;
        private VerticalTextAlignment _yAlign;
        private Margins _margins;
        private TextRenderingHint _hints;
        private bool _clockWiseRotation;
        
        /// <summary>
        /// The defaults must be assigned before the default appearance is built, because the
        /// instance constructor reads them; built earlier, it would get a null font and foreground.
        /// </summary>
        static TextAppearance() {
			_defaultFont = GraphicObject.DefaultFont;
			_defaultForeground = new SolidFill(System.Drawing.SystemColors.ControlText);
			// Frozen so that the instance every new appearance refers to cannot be changed through
			// one of them, and so that no appearance subscribes to it.
			_defaultForeground.Freeze();
			_defaultFormat = StringFormatFlags.FitBlackBox | StringFormatFlags.LineLimit;
            _defaultTextAppearance = new TextAppearance();
            _defaultTextAppearance.Freeze();
        }
        #endregion

        #region Constructors.

        /// <summary>
        /// Makes a new format.
        /// </summary>
        public TextAppearance() {
			// The foreground starts as the frozen shared default fill and is not subscribed, and
			// no background is set.
			_font=_defaultFont;
			_foreground=_defaultForeground;
			_format=_defaultFormat;
            _trimming=StringTrimming.EllipsisCharacter;
            _xAlign=HorizontalTextAlignment.Center;
            _yAlign=VerticalTextAlignment.Center;
            _margins=Margins.Empty;
			_hints = TextRenderingHint.SystemDefault;
            _clockWiseRotation = true;
        }

       /// <summary>
       /// Make a copy of an appearance with a new font, equivalent to a call to
       /// <code>
       /// Appearance copy = new Appearance(appearance);
       /// copy.Font = font;
       /// </code>
       /// </summary>
        /// <param name='appearance'>The appearance to copy.</param>
        /// <param name='font'>The new font</param>
        /// <exception cref="ArgumentException">font should not be null</exception>
        public TextAppearance(TextAppearance appearance, Font font){
            // Both arguments are checked before any field is copied, so a null argument leaves
            // nothing half built.
            if(appearance==null){
                throw new ArgumentException("appearance should not be null","appearance");
            }
            if(font==null){
                throw new ArgumentException("font should not be null","font");
            }
            _font = font;
            _foreground = appearance._foreground;
            // A mutable fill is cloned so that editing the copy's fill does not reach the source
            // appearance, and the clone is then wired so its changes are raised here. Frozen fills
            // are shared as they are, since they cannot change.
            if(_foreground!=null && _foreground.Mutable){
                _foreground = (Fill)_foreground.Clone();
                _foreground.Changed += new StyleChangeEventHandler(FillChanged);
                _foreground.Changing += new StyleChangeEventHandler(FillChanging);
            }
            _background = appearance._background;
            if(_background!=null && _background.Mutable){
                _background = (Fill)_background.Clone();
                _background.Changed += new StyleChangeEventHandler(FillChanged);
                _background.Changing +=new StyleChangeEventHandler(FillChanging);
            }
            _format = appearance.Format;
            _trimming = appearance.Trimming;
            _xAlign = appearance.HorizontalAlignment;
            _yAlign = appearance.VerticalAlignment;
            _margins = appearance.Margins;
            _hints = appearance.RenderingHint;
            _clockWiseRotation = appearance.ClockWiseRotation;
        }

       /// <summary>
        /// Make a copy of an appearance with a new foreground, equivalent to a call to
        /// <code>
        /// Appearance copy = new Appearance(appearance);
        /// copy.Foreground = foreground;
        /// </code>
        /// </summary>
        public TextAppearance(TextAppearance appearance, Font font, Fill foreground){
            if(appearance==null){
                throw new System.ArgumentException("appearance should not be null","appearance");
            }
            if(font==null){
                throw new System.ArgumentException("font should not be null","font");
            }
            _font = font;
            // The given foreground is used as it is, not cloned, and it is not checked for null
            // here. If it is mutable, it stays shared with the caller, and the caller's edits to
            // it raise events on this appearance.
            _foreground = foreground;
            if (_foreground != null && _foreground.Mutable) {
                _foreground.Changed += new StyleChangeEventHandler(FillChanged);
                _foreground.Changing += new StyleChangeEventHandler(FillChanging);
            }
            _background = appearance._background;
            if(_background!=null && _background.Mutable){
                _background = (Fill)_background.Clone();
                _background.Changed += new StyleChangeEventHandler(FillChanged);
                _background.Changing +=new StyleChangeEventHandler(FillChanging);
            }
            _format = appearance.Format;
            _trimming = appearance.Trimming;
            _xAlign = appearance.HorizontalAlignment;
            _yAlign = appearance.VerticalAlignment;
            _margins = appearance.Margins;
            _hints = appearance.RenderingHint;
            _clockWiseRotation = appearance.ClockWiseRotation;
        }
        #endregion
        #region Overrides.

        /// <inheritdoc />
        public override object Clone() {
            // base.Clone copies every field and drops the event handlers, so the clone starts out
            // holding the same fill objects, and the checks below read those same objects.
            TextAppearance clone = (TextAppearance)base.Clone();
            // Mutable fills get private copies wired to the clone's handlers. Freeze also freezes
            // the fills, so cloning a frozen appearance gives a mutable appearance that still
            // shares frozen fills. Changing such a fill's colour then means assigning a new fill.
            if(_foreground!=null && clone._foreground.Mutable){
                clone._foreground = (Fill)_foreground.Clone();
                clone._foreground.Changed += new StyleChangeEventHandler(clone.FillChanged);
                clone._foreground.Changing +=new StyleChangeEventHandler(clone.FillChanging);
            }
            if(_background!=null && clone._background.Mutable){
                clone._background = (Fill)_background.Clone();
                clone._background.Changed += new StyleChangeEventHandler(clone.FillChanged);
                clone._background.Changing +=new StyleChangeEventHandler(clone.FillChanging);
            }
            return clone;
        }

        /// <summary>
        /// base.Freeze first drops this object's listeners. Freezing each fill then drops that
        /// fill's listeners, including this appearance's FillChanged and FillChanging, and it also
        /// freezes the fill for anyone else who holds it.
        /// </summary>
        public override void Freeze() {
            base.Freeze();
            if (_foreground != null)
                _foreground.Freeze();
            if (_background != null)
                _background.Freeze();
        }
		/// <summary>
		/// Gets or sets whether the text is rotated clockwise.
		/// </summary>
		/// <value>True if the text is rotated clockwise, otherwise false.</value>
        [NotifyParentProperty(true), Localizable(true), DefaultValue(true),
         LocalizedCategory("Format"),
         LocalizedDescription("TextAppearance_ClockWiseRotationDescription")]
        public bool ClockWiseRotation{
            get{
                return _clockWiseRotation;
            }
            set{
                // The mutability check runs before the comparison, so even assigning the current
                // value to a frozen appearance throws; the other setters follow the same order.
                this.CheckMutable();
                if(_clockWiseRotation != value){
                    StyleChangeEventArgs args = new StyleChangeEventArgs(StyleChangeType.Appearance);
                    base.OnChanging(args);
                    _clockWiseRotation = value;
                    base.OnChanged(args);
                }
            }
        }

	    #endregion

		#region Font.

		/// <summary>
		/// The <see cref="Font"/> of the text.
		/// </summary>
		/// <exception cref="System.ArgumentException">The font was null.</exception>
        [LocalizedDescription("TextAppearance_FontDescription"),
       LocalizedCategory("Font"),
       Localizable(true), NotifyParentProperty (true)]
        public Font Font {
            get { return _font; }
            set {
                this.CheckMutable();
                if (value == null) {
                    throw new System.ArgumentException("Font cannot be null");
                }
				// Fonts are compared by value, so an equal font raises no events and the current
				// instance is kept.
				if (!_font.Equals(value)) {
                    // Font changes are tagged Bounds because they change the measured size of the
                    // text.
                    StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._font = value;
					OnChanged(args);
				}
            }
		}

        /// <summary>
        /// The component model calls this method by name to decide whether Font needs to be
        /// written; the default font is skipped.
        /// </summary>
        private bool ShouldSerializeFont() {
			return !this._font.Equals(_defaultFont);
        }

        /// <summary>
        /// Goes through the setter, so it throws on a frozen appearance and raises the change
        /// events.
        /// </summary>
        private void ResetFont() {
			this.Font = _defaultFont;
        }

        #endregion

		#region Foreground.

		/// <summary>
		/// The <see cref="Fill"/> used for drawing the label.
		/// </summary>
		/// <exception cref="System.ArgumentException">The fill was null.</exception>
        [LocalizedCategory("Colors"),
        LocalizedDescription("TextAppearance_ForegroundDescription"),
        Editor("ILOG.Diagrammer.Design.FillEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor)),
        Localizable(true), NotifyParentProperty (true)]
        public Fill Foreground {
			get { return _foreground; }
			set {
                this.CheckMutable();
                if (value == null) {
                    throw new System.ArgumentException("Foreground cannot be null");
                }
				// Fills are compared by reference, so assigning an equal but separate fill still
				// swaps it and raises events.
				if (_foreground != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Appearance);
					OnChanging(args);
					// Only a mutable old fill was subscribed, so only that one is unhooked.
					// Removing a new delegate works because delegates match the stored one by
					// target and method.
					if (_foreground != null && _foreground.Mutable) {
						_foreground.Changing -= new StyleChangeEventHandler(FillChanging);
						_foreground.Changed -= new StyleChangeEventHandler(FillChanged);
					}
					this._foreground = value;
					// The new fill is hooked only when it is mutable, which matches the unhook
					// rule above when it is later replaced.
					if (_foreground != null && _foreground.Mutable) {
						_foreground.Changing += new StyleChangeEventHandler(FillChanging);
						_foreground.Changed += new StyleChangeEventHandler(FillChanged);
					}
					OnChanged(args);
				}
			}
		}

        private bool ShouldSerializeForeground() {
			// A null foreground is not written: the setter refuses null when the value is read back.
			return this._foreground != null && !this._foreground.Equals(_defaultForeground);
        }

        /// <summary>
        /// Puts back the shared frozen default, which the setter does not subscribe to.
        /// </summary>
        private void ResetForeground() {
			this.Foreground = _defaultForeground;
        }

        #endregion

        #region Background.

		/// <summary>
		/// The background <see cref="Fill"/> of the text. Let it to null to
		/// get a non filled label.
		/// </summary>
        [LocalizedCategory("Colors"),
        LocalizedDescription("TextAppearance_BackgroundDescription"),
        DefaultValue(null),
        Editor("ILOG.Diagrammer.Design.FillEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor)),
        Localizable(true), NotifyParentProperty (true)]
        public Fill Background {
			get { return _background; }
			set {
                this.CheckMutable();
				// Null is accepted and clears the background; if the old background was mutable,
				// it is unhooked in either case.
				if (_background != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Appearance);
					OnChanging(args);
					if (_background != null && _background.Mutable) {
						_background.Changing -= new StyleChangeEventHandler(FillChanging);
						_background.Changed -= new StyleChangeEventHandler(FillChanged);
					}
					this._background = value;
					if (_background != null && _background.Mutable) {
						_background.Changing += new StyleChangeEventHandler(FillChanging);
						_background.Changed += new StyleChangeEventHandler(FillChanged);
					}
					OnChanged(args);
				}
            }
		}
		#endregion

		#region Format.

		/// <summary>
		/// The <see cref="T:System.Drawing.StringFormatFlags" /> used for formatting  the
		/// label.
		/// </summary>
        [LocalizedCategory("Format"),
        Editor("ILOG.Diagrammer.Design.FlagEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor)),
		LocalizedDescription("TextAppearance_FormatDescription"),
		Localizable(true), NotifyParentProperty (true)]
		public StringFormatFlags Format {
			get { return _format; }
			set {
				this.CheckMutable();
				if (_format != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._format = value;
					OnChanged(args);
				}
			}
		}

		/// <summary>
		/// Format has no DefaultValue attribute, so this method tells the designer when to write
		/// it; only the FitBlackBox and LineLimit combination counts as the default.
		/// </summary>
		private bool ShouldSerializeFormat() {
			return !(this._format == _defaultFormat);
		}

		private void ResetFormat() {
			this.Format=_defaultFormat;
		}
        #endregion

		#region RenderingHint.
        /// <summary>
        /// The <see cref="T:System.Drawing.Text.TextRenderingHint"/> used for formatting  the
        /// label.
        /// </summary>
		[LocalizedCategory("Format"),
		LocalizedDescription("TextAppearance_RenderingHintDescription"),
		Localizable(true), NotifyParentProperty (true)]
		public TextRenderingHint RenderingHint {
			get { return _hints; }
			set {
				this.CheckMutable();
				if (_hints != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._hints = value;
					OnChanged(args);
				}
			}
		}

		/// <summary>
		/// Only TextRenderingHint.SystemDefault is treated as the default and left unwritten.
		/// </summary>
		private bool ShouldSerializeRenderingHint() {
			return !(this._hints == TextRenderingHint.SystemDefault);
		}

		private void ResetRenderingHint() {
			this.RenderingHint=TextRenderingHint.SystemDefault;
		}
        #endregion

		#region Trimming.

		/// <summary>
		/// The <see cref="StringTrimming"/> used for formatting the
		/// label when it exceed the bounds.
		/// </summary>
        [LocalizedDescription("TextAppearance_TrimmingDescription"),
        LocalizedCategory("Format"), DefaultValue(StringTrimming.EllipsisCharacter),
        Localizable(true), NotifyParentProperty (true)]
		public StringTrimming Trimming {
			get { return _trimming; }
			set {
				this.CheckMutable();
				// Trimming, both alignments and margins are declared through DefaultValue
				// attributes instead of ShouldSerialize methods, and their changes are tagged
				// Bounds.
				if (_trimming != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._trimming = value;
					OnChanged(args);
				}
			}
		}
        #endregion
        #region HorizontalAlignment
		/// <summary>
		/// The <see cref="HorizontalTextAlignment"/> used for formatting
		/// the label horizontally within its bounds.
		/// </summary>
		[LocalizedCategory("Format"),
        DefaultValue(HorizontalTextAlignment.Center),
        Localizable(true), NotifyParentProperty (true)]
		public HorizontalTextAlignment HorizontalAlignment {
			get { return _xAlign; }
			set {
				this.CheckMutable();
				if (_xAlign != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._xAlign= value;
					OnChanged(args);
				}
			}
		}
        #endregion
        #region VerticalAlignment
		/// <summary>
		/// The <see cref="VerticalTextAlignment"/> used for formatting
		/// the label vertically within its bounds.
		/// </summary>
		[LocalizedCategory("Format"),
        DefaultValue(VerticalTextAlignment.Center),
        Localizable(true), NotifyParentProperty (true)]
		public VerticalTextAlignment VerticalAlignment {
			get { return _yAlign; }
			set {
				this.CheckMutable();
				if (_yAlign != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
					this._yAlign= value;
					OnChanged(args);
				}
			}
		}
        #endregion
        #region Margins
        /// <summary>
        /// The <see cref="Diagrammer.Margins"/> defines the space between the text
        /// and the different sides of its allocated rectangle.
        /// </summary>
        [LocalizedCategory("Format"),
        LocalizedDescription("TextAppearance_MarginsDescription"),
        DefaultValue(typeof(Margins), "0"),
        Localizable(true), NotifyParentProperty (true)]
        public Margins Margins {
            get { return _margins; }
			set {
				this.CheckMutable();
				// Margins are compared with their != operator, so equal margins raise no event.
				if (_margins != value) {
					StyleChangeEventArgs args = new StyleChangeEventArgs(
						StyleChangeType.Bounds);
					OnChanging(args);
                    this._margins = value;
					OnChanged(args);
				}
            }
		}
        #endregion

        #region Overloaded comparison operators
        /// <summary>Compute the hash code, for efficiency</summary>
        public override int GetHashCode(){
            // The hash uses only the foreground, font and format, all of which Equals also
            // compares. Equal appearances therefore hash alike, as long as each fill keeps its
            // Equals and GetHashCode consistent.
            return (_foreground != null ? _foreground.GetHashCode() : 0)
                ^          _font.GetHashCode()
                ^          _format.GetHashCode();
        }

        /// <summary>Returns true iff the two <code>TextAppearance</code> objects
        /// are identical, i.e. their font, fills, format flags, trimming,
        /// alignments, rendering hint, margins and rotation are the same.
        /// </summary>
        public override bool Equals(Object obj) {
            // The as-cast also accepts derived types, and a null or unrelated object is unequal.
            TextAppearance o=obj as TextAppearance;
            	
            if(o==null)
                return false;
        
            // Two fills match when they are the same reference, including both null, or compare
            // equal by value. Fill.Equals also requires the same type and the same mutability, so
            // a frozen fill and a mutable fill of one colour differ.
            if (o ==this)
                return true;
        
            // Do the comparison.
            if (o._font.Equals(_font) &&
                (o._foreground==_foreground ||
                (o._foreground!=null && o._foreground.Equals(_foreground)))
                && (o._background==_background || 
                (o._background!=null && o._background.Equals(_background)))
                && o._format.Equals(_format)
                && o._trimming.Equals(_trimming)
                && o._xAlign==_xAlign
                && o._yAlign==_yAlign
				&& o._hints==_hints
                && o._margins==_margins
                && o._clockWiseRotation == _clockWiseRotation){
                return true;
            }
            return false;
        }
                
        #endregion

		/// <summary>Get the textual form</summary>
		public override string ToString(){
			return "(TextAppearance)";
		}

		#region Fill notifications.

		/// <summary>
		/// Raises a subscribed fill's event again as this appearance's own, passing the fill's args
		/// unchanged, with this appearance as the sender.
		/// </summary>
		private void FillChanged(object source, StyleChangeEventArgs args){
            OnChanged(args);
        }

        private void FillChanging(object source, StyleChangeEventArgs args){
            OnChanging(args);
        }
        #endregion

		#region StringFormat.

		private static StringAlignment GetStringAlignment(HorizontalTextAlignment align){
			return GeometryUtil.GetStringAlignment(align);
		}

		private static StringAlignment GetStringAlignment(VerticalTextAlignment align){
			return GeometryUtil.GetStringAlignment(align);
		}

		/// <summary>
		/// Without a drawing context, IsPrinting cannot be read, so the default template is used.
		/// </summary>
		internal StringFormat GetStringFormat() {
            return GetStringFormat(null);
        }
        
		/// <summary>Gets the GDI+ <code>StringFormat</code> corresponding
		/// to this style.
		/// </summary>
		/// <returns>The string format.</returns>
		protected internal virtual StringFormat GetStringFormat(DrawingContext context) {
            // Printing uses the typographic template, and everything else uses the default one.
            StringFormat whiteBlack = (context!=null && 
                context.IsPrinting)?
                StringFormat.GenericTypographic:StringFormat.GenericDefault;
            // A new StringFormat is built from the template, configured and returned, and the
            // caller owns it and should dispose it.
            StringFormat result = new StringFormat(whiteBlack);
            
            result.LineAlignment = GetStringAlignment(this.VerticalAlignment); 
            result.Alignment = GetStringAlignment(this.HorizontalAlignment); 
            result.Trimming = this.Trimming;
            // OR keeps the template's own flags and adds this appearance's flags on top of them.
            result.FormatFlags |= this.Format;
            // For example, a Format of DirectionVertical gives DirectionVertical plus
            // DirectionRightToLeft on top of the template's flags.
            if ((this.Format & StringFormatFlags.DirectionVertical) != 0) {
                result.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            return result;
        }

		#endregion
    }
}
