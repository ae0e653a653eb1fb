using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{

	/// <summary>
	/// ScaleBase is the common base class for HorizontalScale and VerticalScale.
	/// </summary>
	[LocalizedDescription("Scale_Description")]
	public abstract class ScaleBase : Shape 
	{
		#region Public properties

		/// <summary>Gets or sets whether a base line is drawn.</summary>
		/// <remarks>
		/// When <c>DrawBaseLine</c> is false, the base line is not drawn.
		/// </remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(true)]
		[LocalizedDescription("Scale_DrawBaseLineDescription")]
		[Localizable(true)]
		public bool DrawBaseLine 
		{
			get { return _flags.GetFlag(DRAW_BASELINE); }
			set {
				bool oldvalue = DrawBaseLine;
				if (value != oldvalue) {
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "DrawBaseLine");
					OnGraphicChanging(e);
					_flags.SetFlag(DRAW_BASELINE, value);
					OnDrawBaseLineChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="DrawBaseLine"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a DrawBaseLineChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnDrawBaseLineChanged(bool oldvalue, bool newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventDrawBaseLineChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="DrawBaseLine"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnDrawBaseLineChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("ScaleBase_DrawBaseLineChangedDescription")]
		public event EventHandler DrawBaseLineChanged {
			add { Events.AddHandler(EventDrawBaseLineChanged, value); }
			remove { Events.RemoveHandler(EventDrawBaseLineChanged, value); }
		} 

		/// <summary>Gets or sets the minimum value of the scale.</summary>
		/// <remarks>The default is 0.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(0.0f)]
		[TypeConverter(typeof(ScaleValueConverter))]
		[LocalizedDescription("Scale_MinimumDescription")]
		[Localizable(true)]
		public float Minimum 
		{
			get { return _minimum; }
			set {
				if (value != _minimum) {
					float oldvalue = _minimum;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "Minimum");
					OnGraphicChanging(e);
					_minimum = value;
					OnMinimumChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="Minimum"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MinimumChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMinimumChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMinimumChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="Minimum"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMinimumChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MinimumChangedDescription")]
		public event EventHandler MinimumChanged {
			add { Events.AddHandler(EventMinimumChanged, value); }
			remove { Events.RemoveHandler(EventMinimumChanged, value); }
		} 

		/// <summary>Gets or sets the maximum value of the scale.</summary>
		/// <remarks>The default is 100.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(100.0f)]
		[TypeConverter(typeof(ScaleValueConverter))]
		[LocalizedDescription("Scale_MaximumDescription")]
		[Localizable(true)]
		public float Maximum 
		{
			get { return _maximum; }
			set {
				if (value != _maximum) {
					float oldvalue = _maximum;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "Maximum");
					OnGraphicChanging(e);
					_maximum = value;
					OnMaximumChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="Maximum"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MaximumChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMaximumChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMaximumChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="Maximum"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMaximumChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MaximumChangedDescription")]
		public event EventHandler MaximumChanged {
			add { Events.AddHandler(EventMaximumChanged, value); }
			remove { Events.RemoveHandler(EventMaximumChanged, value); }
		} 

		/// <summary>Gets or sets the value indicating whether the scale must
		/// choose the major ticks by itself automatically.</summary>
		/// <remarks>When false, the major ticks are not
		/// automatic and match the <see cref="MajorTickInterval"/> property. When
		/// true (the default value), the major ticks are chosen automatically starting from the
		/// minimum and maximum.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(true)]
		[LocalizedDescription("Scale_AutoMajorTicksDescription")]
		[Localizable(true)]
		public bool AutoMajorTicks 
		{
			get { return _flags.GetFlag(AUTO_MAJOR_TICKS); }
			set {
				bool oldvalue = AutoMajorTicks;
				if (value != oldvalue) {
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "AutoMajorTicks");
					OnGraphicChanging(e);
					_flags.SetFlag(AUTO_MAJOR_TICKS, value);
					OnAutoMajorTicksChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="AutoMajorTicks"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a AutoMajorTicksChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnAutoMajorTicksChanged(bool oldvalue, bool newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventAutoMajorTicksChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="AutoMajorTicks"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnAutoMajorTicksChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_AutoMajorTicksChangedDescription")]
		public event EventHandler AutoMajorTicksChanged {
			add { Events.AddHandler(EventAutoMajorTicksChanged, value); }
			remove { Events.RemoveHandler(EventAutoMajorTicksChanged, value); }
		} 

		/// <summary>Gets or sets the value indicating whether the scale must
		/// choose the minor ticks by itself automatically.</summary>
		/// <remarks>When false, the minor ticks are not
		/// automatic and match the <see cref="MinorTickInterval"/> property. When
		/// true (the default value), the minor ticks are chosen automatically
		/// starting from the major ticks and the minimum and maximum.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(true)]
		[LocalizedDescription("Scale_AutoMinorTicksDescription")]
		[Localizable(true)]
		public bool AutoMinorTicks 
		{
			get { return _flags.GetFlag(AUTO_MINOR_TICKS); }
			set {
				bool oldvalue = AutoMinorTicks;
				if (value != oldvalue) {
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "AutoMinorTicks");
					OnGraphicChanging(e);
					_flags.SetFlag(AUTO_MINOR_TICKS, value);
					OnAutoMinorTicksChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="AutoMinorTicks"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a AutoMinorTicksChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnAutoMinorTicksChanged(bool oldvalue, bool newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventAutoMinorTicksChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="AutoMinorTicks"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnAutoMinorTicksChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_AutoMinorTicksChangedDescription")]
		public event EventHandler AutoMinorTicksChanged {
			add { Events.AddHandler(EventAutoMinorTicksChanged, value); }
			remove { Events.RemoveHandler(EventAutoMinorTicksChanged, value); }
		} 
		
		/// <summary>Gets or sets the value of the interval between major ticks.</summary>
		/// <remarks>The default value is 10.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(10.0f)]
		[TypeConverter(typeof(ScaleValueConverter))]
		[LocalizedDescription("Scale_MajorTickIntervalDescription")]
		[Localizable(true)]
		public float MajorTickInterval 
		{
			get { return _majorTickInterval; }
			set {
				if (value != _majorTickInterval) {
					float oldvalue = _majorTickInterval;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "MajorTickInterval");
					OnGraphicChanging(e);
					_majorTickInterval = value;
					OnMajorTickIntervalChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="MajorTickInterval"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MajorTickIntervalChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMajorTickIntervalChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMajorTickIntervalChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="MajorTickInterval"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMajorTickIntervalChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MajorTickIntervalChangedDescription")]
		public event EventHandler MajorTickIntervalChanged {
			add { Events.AddHandler(EventMajorTickIntervalChanged, value); }
			remove { Events.RemoveHandler(EventMajorTickIntervalChanged, value); }
		} 
		
		/// <summary>Gets or sets the value of the interval between minor ticks.</summary>
		/// <remarks>The default value is 5.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(5.0f)]
		[TypeConverter(typeof(ScaleValueConverter))]
		[LocalizedDescription("Scale_MinorTickIntervalDescription")]
		[Localizable(true)]
		public float MinorTickInterval 
		{
			get { return _minorTickInterval; }
			set {
				if (value != _minorTickInterval) {
					float oldvalue = _minorTickInterval;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "MinorTickInterval");
					OnGraphicChanging(e);
					_minorTickInterval = value;
					OnMinorTickIntervalChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="MinorTickInterval"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MinorTickIntervalChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMinorTickIntervalChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMinorTickIntervalChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="MinorTickInterval"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMinorTickIntervalChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MinorTickIntervalChangedDescription")]
		public event EventHandler MinorTickIntervalChanged {
			add { Events.AddHandler(EventMinorTickIntervalChanged, value); }
			remove { Events.RemoveHandler(EventMinorTickIntervalChanged, value); }
		} 

		/// <summary>Gets or sets the length of a major tick.</summary>
		/// <remarks>The default value is 10.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(10.0f)]
		[LocalizedDescription("Scale_MajorTickSizeDescription")]
		[Localizable(true)]
		public float MajorTickSize 
		{
			get { return _majorTickSize; }
			set {
				if (value != _majorTickSize) {
					float oldvalue = _majorTickSize;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "MajorTickSize");
					OnGraphicChanging(e);
					_majorTickSize = value;
					OnMajorTickSizeChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="MajorTickSize"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MajorTickSizeChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMajorTickSizeChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMajorTickSizeChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="MajorTickSize"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMajorTickSizeChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MajorTickSizeChangedDescription")]
		public event EventHandler MajorTickSizeChanged {
			add { Events.AddHandler(EventMajorTickSizeChanged, value); }
			remove { Events.RemoveHandler(EventMajorTickSizeChanged, value); }
		} 


		/// <summary>Gets or sets the length of a minor tick.</summary>
		/// <remarks>The default value is 5.</remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(5.0f)]
		[LocalizedDescription("Scale_MinorTickSizeDescription")]
		[Localizable(true)]
		public float MinorTickSize 
		{
			get { return _minorTickSize; }
			set {
				if (value != _minorTickSize) {
					float oldvalue = _minorTickSize;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "MinorTickSize");
					OnGraphicChanging(e);
					_minorTickSize = value;
					OnMinorTickSizeChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="MinorTickSize"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a MinorTickSizeChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnMinorTickSizeChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventMinorTickSizeChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="MinorTickSize"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnMinorTickSizeChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_MinorTickSizeChangedDescription")]
		public event EventHandler MinorTickSizeChanged {
			add { Events.AddHandler(EventMinorTickSizeChanged, value); }
			remove { Events.RemoveHandler(EventMinorTickSizeChanged, value); }
		} 

		/// <summary>Gets or sets the format of the numeric labels displayed
		/// on the scale, according to the syntax of
		/// <see cref="System.String.Format"/> or <see cref="System.IFormattable.ToString"/>.</summary>
		/// <remarks>The default value is "G", in which case the label value
		/// is converted to text using the .Net global formatting,
		/// which allows for decent scientific notation when the value is
		/// very small or very large.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[LocalizedDescription("Scale_LabelFormatDescription")]
		[Localizable(true)]
		public string LabelFormat 
		{
			get { return _labelFormat; }
			set {
				if (value != _labelFormat) {
					string oldvalue = _labelFormat;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelFormat");
					OnGraphicChanging(e);
					_labelFormat = value;
					OnLabelFormatChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		}
		private bool ShouldSerializeLabelFormat()
		{
			return (_labelFormat != _defaultLabelFormat);
		}
		private void ResetLabelFormat()
		{
			LabelFormat = _defaultLabelFormat;
		}

		/// <summary>Called when the value of the <see cref="LabelFormat"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LabelFormatChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelFormatChanged(string oldvalue, string newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLabelFormatChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="LabelFormat"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelFormatChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelFormatChangedDescription")]
		public event EventHandler LabelFormatChanged {
			add { Events.AddHandler(EventLabelFormatChanged, value); }
			remove { Events.RemoveHandler(EventLabelFormatChanged, value); }
		} 

		/// <summary>Gets or sets the distance between the ticks
		/// and the labels on the scale.</summary>
		/// <remarks>The default value is 10.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[DefaultValue(10.0f)]
		[LocalizedDescription("Scale_LabelDistanceDescription")]
		[Localizable(true)]
		public float LabelDistance 
		{
			get { return _labelDistance; }
			set {
				if (value != _labelDistance) {
					float oldvalue = _labelDistance;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelDistance");
					OnGraphicChanging(e);
					_labelDistance = value;
					OnLabelDistanceChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="LabelDistance"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LabelDistanceChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelDistanceChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLabelDistanceChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="LabelDistance"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelDistanceChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelDistanceChangedDescription")]
		public event EventHandler LabelDistanceChanged {
			add { Events.AddHandler(EventLabelDistanceChanged, value); }
			remove { Events.RemoveHandler(EventLabelDistanceChanged, value); }
		} 
		

		/// <summary>Gets or sets the appearance of the labels.</summary>
		/// <remarks>
		/// <p>Changing the text appearance triggers a repaint of the scale and has
		/// an impact on the layout of the scale.</p>
		/// </remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[LocalizedDescription("Scale_LabelAppearanceDescription")]
		[Localizable(true)]
		public TextAppearance LabelAppearance 
		{
			get { return _labelAppearance; }
			set {
				if (value != _labelAppearance) {
					TextAppearance oldvalue = _labelAppearance;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelAppearance");
					OnGraphicChanging(e);
					// Only a mutable appearance raises change events. Handlers are moved from the
					// old appearance to the new one, so edits to a shared appearance rebuild this
					// scale.
					if (_labelAppearance != null && _labelAppearance.Mutable) {
						_labelAppearance.Changing -= new StyleChangeEventHandler(LabelAppearanceIsChanging);
						_labelAppearance.Changed -= new StyleChangeEventHandler(LabelAppearanceHasChanged);
					}
					_labelAppearance = value;
					// Clearing the shared clone forces new labels to pick up the new appearance.
					_sharedLabelAppearance = null;
					if (_labelAppearance != null && _labelAppearance.Mutable) {
						_labelAppearance.Changing += new StyleChangeEventHandler(LabelAppearanceIsChanging);
						_labelAppearance.Changed += new StyleChangeEventHandler(LabelAppearanceHasChanged);
					}
					OnLabelAppearanceChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		}

		/// <summary>
		/// In-place edits of the appearance are relayed as StyledBounds changes, since label sizes
		/// affect the bounds.
		/// </summary>
		private void LabelAppearanceIsChanging(object sender, StyleChangeEventArgs e)
		{
			_sharedLabelAppearance = null;
			OnGraphicChanging(new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelAppearance"));
		}

		private void LabelAppearanceHasChanged(object sender, StyleChangeEventArgs e)
		{
			_sharedLabelAppearance = null;
			OnLabelAppearanceChanged();
			OnGraphicChanged(new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelAppearance"));
		}

		private bool ShouldSerializeLabelAppearance()
		{
			// Only an appearance different from the default is written out by the designer.
			return !TextAppearance._defaultTextAppearance.Equals(_labelAppearance);
		}

		private void ResetLabelAppearance()
		{
			LabelAppearance = new TextAppearance();
		}

		/// <summary>Called when the value of the <see cref="LabelAppearance"/> property
		/// has been modified or changed.</summary>
		/// <remarks>This method also fires a LabelAppearanceChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelAppearanceChanged(TextAppearance oldvalue, TextAppearance newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLabelAppearanceChanged, EventArgs.Empty);
		}
		protected virtual void OnLabelAppearanceChanged()
		{
			InvalidatePathAndCache();
			FireEvent(EventLabelAppearanceChanged, EventArgs.Empty);
		}

		/// <summary>Occurs when the value of the <see cref="LabelAppearance"/> property
		/// has been modified or changed.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelAppearanceChanged()"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelAppearanceChangedDescription")]
		public event EventHandler LabelAppearanceChanged {
			add { Events.AddHandler(EventLabelAppearanceChanged, value); }
			remove { Events.RemoveHandler(EventLabelAppearanceChanged, value); }
		} 

		/// <summary>Gets the collection of labels, which are used
		/// only when <see cref="LabelType"/> is set to 
		/// <see cref="ILOG.Diagrammer.Graphic.ScaleLabelType.Discrete"/>.</summary>
		[LocalizedCategory("Scale_LabelsCategory")]
		[LocalizedDescription("Scale_LabelsDescription")]
		[Editor("ILOG.Diagrammer.Design.ScaleLabelCollectionEditor, ILOG.Diagrammer.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=7906592bc7cc7340", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IList Labels { 
			get { 
				if (_labels == null) {
					_labels = new ScaleLabelCollection(this);
				}
				return _labels; 
			}
		}
		private bool ShouldSerializeLabels() {
			return (_labels != null && _labels.Count > 0);
		}
		private void ResetLabels()
		{
			if (_labels != null) _labels.Clear();
		}

		internal void LabelsHasChanged() 
		{
			OnGraphicChanging(GraphicChange.StyledBounds);
			OnLabelsChanged();
			OnGraphicChanged(GraphicChange.StyledBounds);
		}
		/// <summary>Called when the value of the <see cref="Labels"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LabelsChanged event.</remarks>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelsChanged() 
		{
			InvalidatePathAndCache();
			FireEvent(EventLabelsChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="Labels"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelsChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelsChangedDescription")]
		public event EventHandler LabelsChanged {
			add { Events.AddHandler(EventLabelsChanged, value); }
			remove { Events.RemoveHandler(EventLabelsChanged, value); }
		} 

		/// <summary>Gets or sets the type of the labels of the scale.</summary>
		/// <remarks>The default value is <c>ScaleLabelType.Numeric</c>,
		/// which means that the labels are displayed
		/// as values converted according to <see cref="LabelFormat"/>.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[DefaultValue(ScaleLabelType.Numeric)]
		[LocalizedDescription("Scale_LabelTypeDescription")]
		[Localizable(true)]
		public ScaleLabelType LabelType 
		{
			get { return _labelType; }
			set {
				if (value != _labelType) {
					ScaleLabelType oldvalue = _labelType;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelType");
					OnGraphicChanging(e);
					_labelType = value;
					OnLabelTypeChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="LabelType"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LabelTypeChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelTypeChanged(ScaleLabelType oldvalue, ScaleLabelType newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLabelTypeChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="LabelType"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelTypeChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelTypeChangedDescription")]
		public event EventHandler LabelTypeChanged {
			add { Events.AddHandler(EventLabelTypeChanged, value); }
			remove { Events.RemoveHandler(EventLabelTypeChanged, value); }
		} 
		
		/// <summary>Gets or sets the base of the logarithm used for the scale.</summary>
		/// <remarks>
		/// The default value is 0, which means the scale is linear, not
		/// logarithmic. Otherwise, this number must be greater than 1, and
		/// the scale is logarithmic, with major ticks at values equal to <c>LogBase</c>
		/// raised to powers of integers. In that case, the <see cref="Minimum"/>
		/// and <see cref="Maximum"/> values must be strictly positive.
		/// </remarks>
		[LocalizedCategory("Scale_ScaleCategory")]
		[DefaultValue(0.0f)]
		[LocalizedDescription("Scale_LogBaseDescription")]
		[Localizable(true)]
		public float LogBase {
			get { return _logBase; }
			set {
				if (value != _logBase) {
					float oldvalue = _logBase;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LogBase");
					OnGraphicChanging(e);
					_logBase = value;
					OnLogBaseChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="LogBase"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LogBaseChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLogBaseChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLogBaseChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="LogBase"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLogBaseChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LogBaseChangedDescription")]
		public event EventHandler LogBaseChanged {
			add { Events.AddHandler(EventLogBaseChanged, value); }
			remove { Events.RemoveHandler(EventLogBaseChanged, value); }
		} 

		/// <summary>Gets or sets the rotation angle of the labels, in degrees. This
		/// angle is added to the tick direction when <see cref="AutoRotateLabels"/> is true.</summary>
		/// <remarks>The default value is 0.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[DefaultValue(0.0f)]
		[LocalizedDescription("Scale_LabelRotationDescription")]
		[Localizable(true)]
		public float LabelRotation 
		{
			get { return _labelRotation; }
			set {
				if (value != _labelRotation) {
					float oldvalue = _labelRotation;
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "LabelRotation");
					OnGraphicChanging(e);
					_labelRotation = value;
					OnLabelRotationChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="LabelRotation"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a LabelRotationChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnLabelRotationChanged(float oldvalue, float newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventLabelRotationChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="LabelRotation"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnLabelRotationChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_LabelRotationChangedDescription")]
		public event EventHandler LabelRotationChanged {
			add { Events.AddHandler(EventLabelRotationChanged, value); }
			remove { Events.RemoveHandler(EventLabelRotationChanged, value); }
		} 


		/// <summary>Gets or sets whether the labels must
		/// rotate with the major ticks.</summary>
		/// <remarks>When true, the <see cref="LabelRotation"/> value is added
		/// to the rotation that follows the ticks.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[LocalizedDescription("Scale_AutoRotateLabelsDescription")]
		[DefaultValue(false)]
		[Localizable(true)]
		public bool AutoRotateLabels 
		{
			get { return _flags.GetFlag(AUTO_ROTATE_LABELS); }
			set {
				bool oldvalue = AutoRotateLabels;
				if (value != oldvalue) {
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "AutoRotateLabels");
					OnGraphicChanging(e);
					_flags.SetFlag(AUTO_ROTATE_LABELS, value);
					OnAutoRotateLabelsChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="AutoRotateLabels"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a AutoRotateLabelsChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnAutoRotateLabelsChanged(bool oldvalue, bool newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventAutoRotateLabelsChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="AutoRotateLabels"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnAutoRotateLabelsChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_AutoRotateLabelsChangedDescription")]
		public event EventHandler AutoRotateLabelsChanged {
			add { Events.AddHandler(EventAutoRotateLabelsChanged, value); }
			remove { Events.RemoveHandler(EventAutoRotateLabelsChanged, value); }
		} 

		/// <summary>Gets or sets whether the labels must 
		/// be skipped automatically when they overlap.</summary>
		/// <remarks>when true, the labels are skipped by increasing steps
		/// until no overlapping labels are displayed. The default value is
		/// true.</remarks>
		[LocalizedCategory("Scale_LabelsCategory")]
		[LocalizedDescription("Scale_SkipOverlappingLabelsDescription")]
		[Localizable(true)]
		[DefaultValue(true)]
		public bool SkipOverlappingLabels 
		{
			get { return _flags.GetFlag(SKIP_OVERLAPPING_LABELS); }
			set {
				bool oldvalue = SkipOverlappingLabels;
				if (value != oldvalue) {
					GraphicChangeEventArgs e = new GraphicChangeEventArgs((GraphicObject)this, GraphicChange.StyledBounds, "SkipOverlappingLabels");
					OnGraphicChanging(e);
					_flags.SetFlag(SKIP_OVERLAPPING_LABELS, value);
					OnSkipOverlappingLabelsChanged(oldvalue, value);
					OnGraphicChanged(e);
				}
			}
		} 
		/// <summary>Called when the value of the <see cref="SkipOverlappingLabels"/> property
		/// has been modified.</summary>
		/// <remarks>This method also fires a SkipOverlappingLabelsChanged event.</remarks>
		/// <param name="oldvalue">The old value of the modified property</param>
		/// <param name="newvalue">The new value of the modified property</param>
		/// <seealso cref="GraphicObject.OnGraphicChanged"/>
		protected virtual void OnSkipOverlappingLabelsChanged(bool oldvalue, bool newvalue) {
			InvalidatePathAndCache();
			FireEvent(EventSkipOverlappingLabelsChanged, EventArgs.Empty);
		} 
		/// <summary>Occurs when the value of the <see cref="SkipOverlappingLabels"/> property
		/// has been modified.</summary>
		/// <remarks><p>All handlers are called (if any) when the
		/// <see cref="OnSkipOverlappingLabelsChanged"/> method is called.</p></remarks>
		[LocalizedCategory("PropertyChanged"), LocalizedDescription("Scale_SkipOverlappingLabelsChangedDescription")]
		public event EventHandler SkipOverlappingLabelsChanged {
			add { Events.AddHandler(EventSkipOverlappingLabelsChanged, value); }
			remove { Events.RemoveHandler(EventSkipOverlappingLabelsChanged, value); }
		} 

		/// <summary>Gets or sets the Fill.</summary>
		/// <remarks>This property is hidden from the property browser.</remarks>
		[Browsable(false)]
		public override Fill Fill { get { return base.Fill; } set { base.Fill = value; } }

		#endregion Public properties

		/// <summary>Converts a value on the scale into a point.</summary>
		/// <param name="value">The value</param>
		/// <returns>The corresponding point</returns>
		public Point2D GetPointFromValue(float value)
		{
			return GetPointFromPosition(GetPositionFromValue(value));
		}

		/// <summary>Converts a point on the scale into a value.</summary>
		/// <param name="point">The point</param>
		/// <returns>The corresponding value on the scale</returns>
		public float GetValueFromPoint(Point2D point)
		{
			return GetValueFromPosition(GetPositionFromPoint(point));
		}

		#region Private methods

		/// <summary>
		/// Maps a value to a fraction, where 0 is the start and 1 is the end of the scale. The
		/// linear case uses the same auto-widened bounds as the drawing, so points line up with the
		/// ticks.
		/// </summary>
		private double GetPositionFromValue(float value)
		{
			if (_logBase <= 1.0f) {
				float min, max, interval;
				if (AutoMajorTicks) {
					ComputeAutoTicks(out min, out max, out interval);
				}
				else {
					min = _minimum;
					max = _maximum;
				}

				return (value - min) / (max - min);
			}
			else {
				// On a logarithmic scale the bounds are sorted, and values below 1 are clamped to
				// 1. For base 10 with 1..1000, the value 10 maps to 1/3.
				float v1 = Math.Min(_minimum, _maximum);
				float v2 = Math.Max(_minimum, _maximum);
				if (v1 < 1.0f) v1 = 1.0f;
				double min = Math.Log(v1, _logBase);
				double delta = Math.Log(v2, _logBase) - min;
				return (Math.Log(value, _logBase) - min) / delta;
			}	
		}

		/// <summary>
		/// This is the inverse of GetPositionFromValue, and it must use the same bounds so that the
		/// two round-trip.
		/// </summary>
		private float GetValueFromPosition(double position)
		{
			if (_logBase <= 1.0f) {
				float min, max, interval;
				if (AutoMajorTicks) {
					ComputeAutoTicks(out min, out max, out interval);
				}
				else {
					min = _minimum;
					max = _maximum;
				}
				return (float)(min + position * (max - min));
			}
			else {
				float v1 = Math.Min(_minimum, _maximum);
				float v2 = Math.Max(_minimum, _maximum);
				if (v1 < 1.0f) v1 = 1.0f;
				double min = Math.Log(v1, _logBase);
				double delta = Math.Log(v2, _logBase) - min;
				return (float)Math.Pow(_logBase, position * delta + min);
			}	
		}

		private const string _defaultLabelFormat = "G";
		private const int DRAW_BASELINE = 0x1;
		private const int AUTO_MAJOR_TICKS = 0x2;
		private const int AUTO_MINOR_TICKS = 0x4;
		private const int SKIP_OVERLAPPING_LABELS = 0x8;
		private const int AUTO_ROTATE_LABELS = 0x10;
		/// <summary>
		/// Internal: this is not used in this file.
		/// </summary>
		internal const float _autoRotatePointDistance = 100.0f;
		private static readonly object EventDrawBaseLineChanged = new object();
		private static readonly object EventMinimumChanged = new object();
		private static readonly object EventMaximumChanged = new object();
		private static readonly object EventAutoMajorTicksChanged = new object();
		private static readonly object EventAutoMinorTicksChanged = new object();
		private static readonly object EventMajorTickIntervalChanged = new object();
		private static readonly object EventMinorTickIntervalChanged = new object(); 
		private static readonly object EventMajorTickSizeChanged = new object(); 
		private static readonly object EventMinorTickSizeChanged = new object();
		private static readonly object EventLabelFormatChanged = new object();
		private static readonly object EventLabelDistanceChanged = new object(); 
		private static readonly object EventLabelAppearanceChanged = new object(); 
		private static readonly object EventLabelsChanged = new object();
		private static readonly object EventLabelTypeChanged = new object();
		private static readonly object EventLogBaseChanged = new object();
		private static readonly object EventLabelRotationChanged = new object(); 
		private static readonly object EventAutoRotateLabelsChanged = new object(); 
		private static readonly object EventSkipOverlappingLabelsChanged = new object(); 

		/// <summary>
		/// By default the base line, automatic major and minor ticks, and overlap skipping are on,
		/// and auto rotation is off.
		/// </summary>
		private Flags _flags = new Flags(DRAW_BASELINE | AUTO_MAJOR_TICKS | AUTO_MINOR_TICKS |
			SKIP_OVERLAPPING_LABELS);
		private float _minimum = 0.0f;
		private float _maximum = 100.0f;
		private float _majorTickInterval = 10.0f;
		private float _minorTickInterval = 5.0f;
		private float _majorTickSize = 10.0f;
		private float _minorTickSize = 5.0f;
		private string _labelFormat = _defaultLabelFormat;
		private float _labelDistance = 10.0f;
		private TextAppearance _labelAppearance;
		private TextAppearance _sharedLabelAppearance;
		private ScaleLabelCollection _labels;
		private float _labelRotation;
		private ScaleLabelType _labelType = ScaleLabelType.Numeric;
		private float _logBase;
		private GraphicObject[] _textObjects;
		#endregion Private methods

		#region Protected methods

		/// <summary>
		/// Starts with a default label appearance, so the labels have an appearance to draw with.
		/// </summary>
		protected ScaleBase() 
		{
			ResetLabelAppearance();
		}

		protected abstract Point2D GetPointFromPosition(double position);
		protected abstract double GetPositionFromPoint(Point2D point);
		protected abstract void AddBaseLine(GraphicsPath path);

		/// <summary>Updates the scale's path, and puts the labels in local coordinates.</summary>
		/// <param name="path">The path</param>
		protected sealed override void UpdateGraphicsPath(GraphicsPath path)
		{
			if (DrawBaseLine) AddBaseLine(path);

			// The previous labels are disposed and dropped before rebuilding, so stale text never
			// outlives a path update.
			if (_textObjects != null) {
				foreach (GraphicObject o in _textObjects) {
					o.Dispose();
				}
				_textObjects = null;
			}

			List<GraphicObject> labels = new List<GraphicObject>();

			// This loop runs at most once and serves as a block that can be left early with break.
			// An empty range draws no ticks and no labels.
			for (;;) {
				if (_maximum == _minimum) break;

				float min, max, majorInterval;
				// Automatic major ticks apply only to linear scales; a logarithmic scale always
				// uses the raw Minimum and Maximum.
				if (AutoMajorTicks && _logBase <= 1.0f) {
					ComputeAutoTicks(out min, out max, out majorInterval);
				}
				else {
					min = _minimum;
					max = _maximum;
					majorInterval = _majorTickInterval;
				}
				float minorInterval;
				if (AutoMinorTicks && _logBase <= 1.0f) {
					// Automatic minor ticks halve the major interval, so 10 gives minor ticks
					// every 5.
					minorInterval = majorInterval / 2;
				}
				else {
					minorInterval = _minorTickInterval;
				}
				if (_logBase <= 1.0f) {
					CreateLinearTicks(path, min, max, majorInterval, minorInterval, labels);
				}
				else {
					CreateLogarithmicTicks(path, min, max, majorInterval, minorInterval, labels);
				}
				break;
			}
			// Labels are thinned before they are stored, so bounds, painting and hit testing see
			// only the labels that are kept.
			if (labels.Count > 0) {
				if (SkipOverlappingLabels) {
					RemoveOverlappingLabels(labels);
				}
				_textObjects = labels.ToArray();
			}
		}

		/// <summary>
		/// Rounds the range to a power of ten and widens Minimum and Maximum outward to multiples
		/// of it; that power becomes the major interval. For example, 3..47 gives a range of 44,
		/// log10 of 1.64 rounds to 2, so the power is 10 and the result is 0..50 with interval 10.
		/// For 0..100, log10 is 2, so the power is again 10 and the result is 0..100. A range of
		/// 0.05 gives magnitude -1 and power 0.1.
		/// </summary>
		private void ComputeAutoTicks(out float minimum, out float maximum, out float majorTickInterval)
		{
			maximum = _maximum;
			minimum = _minimum;
			majorTickInterval = _majorTickInterval;
			// The +0.000001 nudges a log10 sitting exactly on .5 to round upward.
			double magnitude = Math.Round(Math.Log10(Math.Abs(maximum - minimum)) + 0.000001);
			// Magnitude 0 means a range of about 1 to 3, which uses a step of 1. A positive
			// magnitude uses one power of ten less, so 100 gets steps of 10. A negative magnitude
			// uses its own power.
			double power = (magnitude == 0) ? 1 : Math.Pow(10.0, (magnitude > 0) ? magnitude - 1 : magnitude);
			// When Minimum equals Maximum, log10(0) is negative infinity and the power is 0. The
			// raw values are then returned unchanged, so no division by zero follows.
			if (power == 0) return;
			// The small epsilons keep a bound that is already on a multiple of the power from
			// being pushed out one extra step by float error.
			minimum = (float)(Math.Floor(minimum / power + 0.0001) * power);
			maximum = (float)(Math.Ceiling(maximum / power - 0.0001) * power);
			majorTickInterval = (float)power;
		}


		private void CreateLinearTicks(GraphicsPath path, float minimum, float maximum,
			float majorTickInterval, float minorTickInterval, List<GraphicObject> labels)
		{
			// Direction is -1 when Maximum is below Minimum. Ticks then step downward, and the
			// comparison in the loop is mirrored.
			float direction = (maximum > minimum) ? 1 : -1;
			// Caps the work at fewer than 1000 major ticks. A zero, negative or tiny interval
			// draws no major ticks.
			if (majorTickInterval > 0 && Math.Abs((maximum - minimum) / majorTickInterval) < 1000) {
				for (int count = 0;; count++) {
					float tickValue = minimum + count * direction * majorTickInterval;
					if (direction * tickValue > direction * maximum) break;

					const bool isMajorTick = true;
					// This is the fraction along the scale, from 0 at minimum to 1 at maximum.
					double tickValue2 = (tickValue - minimum) / (maximum - minimum);

					// The count of the major tick is the label index, which the Discrete label
					// type uses to pick from Labels.
					AddTick(path, tickValue, tickValue2, isMajorTick, count, labels);
				}
			}

			// The minor ticks get a looser cap of 2000.
			if (minorTickInterval > 0 && Math.Abs((maximum - minimum) / minorTickInterval) < 2000) {
				for (int count = 0;; count++) {
					float tickValue = minimum + count * direction * minorTickInterval;
					if (direction * tickValue > direction * maximum) break;

					// A minor tick that falls exactly on a major tick is skipped, since the major
					// tick is already drawn there. Minor ticks pass a null list, so they never get
					// labels.
					if ((tickValue - minimum) % majorTickInterval != 0) {
						const bool isMajorTick = false;
						double tickValue2 = (tickValue - minimum) / (maximum - minimum);
						// Minor ticks pass label index -1 and a null list, so no label is created
						// for them.
						AddTick(path, tickValue, tickValue2, isMajorTick, -1, null);
					}
				}
			}
		}

		/// <summary>
		/// Major ticks sit on whole powers of LogBase between the bounds. Values below 1 are
		/// clamped to 1, and the interval arguments act only as on/off switches: a value of 0 or
		/// less turns that kind of tick off.
		/// </summary>
		private void CreateLogarithmicTicks(GraphicsPath path, float minimum, float maximum, float majorTickInterval,
			float minorTickInterval, List<GraphicObject> labels)
		{
			float min = Math.Min(minimum, maximum);
			float max = Math.Max(minimum, maximum);
			if (min < 1)
				min = 1;

			if (max <= min) return;
			
			// The first power is at or above min and the last is at or below max. With base 10 and
			// the range 50..5000, that gives powers 2 and 3, which are 100 and 1000.
			int nmin = NearestPower(min, _logBase, true);
			int nmax = NearestPower(max, _logBase, false);

			// No whole power lies inside the range, so no ticks are drawn.
			if (nmax < nmin) return;

			double logMin = Math.Log(min, _logBase);
			double logDelta = Math.Log(max, _logBase) - logMin;

			float v0 = (float)Math.Pow(_logBase, nmin);
			if (minorTickInterval > 0) {
				// When the first major tick lies above min, the minor ticks of the decade below it
				// are added. With 50..5000, that adds 60, 70, 80 and 90 under 100.
				if (v0 > min && nmin > 0) {
					CreateMinorLogarithmicTicks(path, minimum, maximum, (float)Math.Pow(_logBase, nmin - 1), min, max, logMin, logDelta);
				}
			}

			for (int n = nmin; n <= nmax; n++) {
				if (majorTickInterval > 0) {
					double tickValue2 = (Math.Log(v0, _logBase) - logMin) / logDelta;
					// On a reversed scale the fraction is flipped so that positions still run from
					// Minimum to Maximum.
					if (maximum < minimum)
						tickValue2 = 1 - tickValue2;
					// n - nmin numbers the major ticks from 0, so it can be used as a Discrete
					// label index.
					AddTick(path, v0, tickValue2, true, n - nmin, labels);
				}

				if (minorTickInterval > 0) {
					CreateMinorLogarithmicTicks(path, minimum, maximum, v0, min, max, logMin, logDelta);
				}

				// v0 is advanced by multiplying rather than by calling Pow each time.
				v0 *= _logBase;
			}
		}

		/// <summary>
		/// Adds the intermediate multiples 2v up to (b-1)v of one decade, clipped to min..max. With
		/// base 10 and v = 100, that is 200, 300 and so on up to 900. A base of 2 or less adds
		/// none.
		/// </summary>
		private void CreateMinorLogarithmicTicks(GraphicsPath path, float minimum, float maximum,
			float v, float min, float max, double logMin, double logDelta)
		{
			float v1 = v;
			for (int i = 1; i <  _logBase - 1; i++) {
				v1 += v;
				if (v1 < min) continue;
				if (v1 > max) break;

				double tickValue2 = (Math.Log(v1, _logBase) - logMin) / logDelta;
				if (maximum < minimum)
					tickValue2 = 1 - tickValue2;
				AddTick(path, v1, tickValue2, false, -1, null);
			}
		}

		/// <summary>
		/// Returns the exponent of the first power of b that is at or above v when greater is true,
		/// or of the last power that is at or below v otherwise. For v = 50 and b = 10, that is 2
		/// or 1. For v up to 1, the result is 0. b must be above 1 or the loop does not end.
		/// </summary>
		private static int NearestPower(double v, float b, bool greater)
		{
			if (v <= 1) return 0;
			int n = 0;
			double v2 = 1;
			for (;;) {
				if (!greater && v2 > v) {
					return n - 1;
				}
				else if (greater && v2 >= v) {
					return n;
				}
				n++;
				v2 *= b;
			}
		}

		private void AddTick(GraphicsPath path, float tickValue, double tickPosition, bool isMajorTick, int labelIndex,
			List<GraphicObject> labels)
		{
			Point2D tick1, tick2;
			Point2D pos1, pos2;
			ComputeTickPoints(tickPosition, out tick1, isMajorTick ? _majorTickSize : _minorTickSize, 
				out tick2, _labelDistance, out pos1, out pos2);
			if (tick1 != tick2) {
				path.StartFigure();
				AddTickLine(path, tick1, tick2);
			}
			
			// Labels need both a list to fill and a label appearance. Minor ticks pass null and
			// get none.
			if (labels != null && _labelAppearance != null) {
				string text = GetLabelText(tickValue, labelIndex);
				if (text != null && text.Length > 0) {
					// One frozen clone of the appearance is shared by every label. The appearance
					// handlers and setter clear it, so the next rebuild takes a fresh copy.
					if (_sharedLabelAppearance == null) {
						_sharedLabelAppearance = (TextAppearance)_labelAppearance.Clone();
						_sharedLabelAppearance.Freeze();
					}
					Rect textObject = new Rect();
					textObject.Text = text;
					textObject.Fill = null;
					textObject.Stroke = null;
					textObject.AutoSize = true;
					textObject.TextAppearance = _sharedLabelAppearance;
					Size2D size = textObject.Size;
					// pos2 is the anchor point of the label. These switches convert it to the
					// top-left corner that Move expects, according to the alignment.
					switch (_sharedLabelAppearance.HorizontalAlignment) {
					case HorizontalTextAlignment.Center:
						pos2.X -= size.Width / 2;
						break;
					case HorizontalTextAlignment.Right:
						pos2.X -= size.Width;
						break;
					}
					switch (_sharedLabelAppearance.VerticalAlignment) {
					case VerticalTextAlignment.Bottom:
						pos2.Y -= size.Height;
						break;
					case VerticalTextAlignment.Center:
						pos2.Y -= size.Height / 2;
						break;
					case VerticalTextAlignment.Baseline:
						Font font = _sharedLabelAppearance.Font;
						FontStyle fontStyle = font.Style;
						FontFamily fontFamily = font.FontFamily;
						int emHeight = fontFamily.GetEmHeight(fontStyle);
						// The baseline offset is the font's cell ascent scaled from design units
						// to the font size: ascent × size / em height.
						float baseline = fontFamily.GetCellAscent(fontStyle) * font.Size / emHeight;
						pos2.Y -= baseline;
						break;
					}

					textObject.Move(pos2, ContentAlignment.TopLeft);
					float rotation = LabelRotation;
					if (AutoRotateLabels) {
						// Auto rotation follows the direction from the tick start to the label
						// point. The +90 degrees makes a label on a tick pointing straight down
						// stay upright, and LabelRotation is added on top.
						rotation += (float)(Math.Atan2(pos1.Y - tick1.Y, pos1.X - tick1.X) * 180 / Math.PI) + 90;
					}
					if (rotation != 0) {
						// The rotation is around the label's own center, so the anchor placement
						// above still holds approximately.
						textObject.Transform = textObject.Transform.RotateAt(rotation, 
							GeometryUtil.GetCenter(textObject.Bounds));
					}
					labels.Add(textObject);
				}
			}
		}

		/// <summary>
		/// Two removal strategies are tried. The default, with keepMax true, keeps the last label.
		/// The other is used only when the first removes nearly all labels and the other saves at
		/// least 3 more.
		/// </summary>
		private static void RemoveOverlappingLabels(List<GraphicObject> labels)
		{
			List<Rectangle2D> labelBounds = new List<Rectangle2D>();
			foreach (GraphicObject o in labels) {
				Rectangle2D bounds = o.GetRenderBounds(ILOG.Diagrammer.Transform.Identity);
				labelBounds.Add(bounds);
			}
			List<GraphicObject> toRemove1 = ComputeLabelsToRemove(labels, labelBounds, true);
			// The -3 and -2 margins demand a clear gain before the last label is given up.
			if (toRemove1.Count >= labels.Count - 3) {
				List<GraphicObject> toRemove2 = ComputeLabelsToRemove(labels, labelBounds, false);
				if (toRemove2.Count < toRemove1.Count - 2)
					toRemove1 = toRemove2;
			}

			foreach (GraphicObject o in toRemove1) {
				labels.Remove(o);
			}
		}

		/// <summary>
		/// First a greedy pass finds the longest run of consecutive overlapping labels. That run
		/// length becomes a period, and then one label is kept and the next period labels are
		/// dropped, repeating until no kept labels overlap.
		/// </summary>
		private static List<GraphicObject> ComputeLabelsToRemove(List<GraphicObject> labels,
			List<Rectangle2D> labelBounds, bool keepMax)
		{
			List<GraphicObject> removedLabels = new List<GraphicObject>();
			int period = 0;
			bool done = false;
			while (!done) {
				done = true;
				List<Rectangle2D> remainingLabels = new List<Rectangle2D>();

				int count = 0;

				for (int i = 0; i < labels.Count; i++) {
					GraphicObject label = labels[i];
					// Inside a skip run the label is dropped without being tested. count resets to
					// 0 after period drops, so the next label is kept.
					if (period > 0 && count > 0) {
						removedLabels.Add(label);
						if (count == period) {
							count = 0;
						}
						else {
							count++;
						}
					}
					else {
						Rectangle2D bounds = labelBounds[i];
					
						bool intersect = false;
						foreach (Rectangle2D r in remainingLabels) {
							if (r.IntersectsWith(bounds)) {
								intersect = true;
								break;
							}
						}
						if (intersect) {
							removedLabels.Add(label);
						
							// In the greedy pass, count tracks the length of the current run of
							// overlaps.
							if (period == 0) {
								count++;
							}
							else {
								// In the periodic pass, any overlap forces count above period. The
								// pass then stops, and the period is grown.
								count = period + 1;
								break;
							}
						}
						else {
							remainingLabels.Add(bounds);

							// A run longer than the period stops the pass so that the period can
							// grow.
							if (count > period) break;

							if (period == 0) {
								count = 0;
							}
							else {
								count++;
							}
						}
					}
				}

				if (count > period) {
					period = count;
					// When the period is almost as long as the list, only the first label is kept.
					if (period >= labels.Count - 2) {
						removedLabels.Clear();
						for (int i = 1; i < labels.Count; i++) {
							removedLabels.Add(labels[i]);
						}
						break;
					}
					// The period is grown until the last label lands on a kept slot. With 11
					// labels and a period of 1, 10 % 2 == 0, so labels 0, 2, ... 10 are kept.
					if (keepMax) {
						while ((labels.Count - 1) % (period + 1) != 0) {
							period++;
						}
					}
					// The list is cleared because each new period recomputes the drops from
					// scratch.
					removedLabels.Clear();
					done = false;
				}
			}

			return removedLabels;
		}

		/// <summary>
		/// Returns the object that LabelFormat is applied to. A null return means no label is drawn
		/// for that tick.
		/// </summary>
		protected virtual object GetLabelObject(float tickValue, int labelIndex)
		{
			switch (_labelType) {
			case ScaleLabelType.Numeric:
				break;
			case ScaleLabelType.DateTime:
				// The tick value is read as seconds and converted to 100-nanosecond DateTime
				// ticks, so 1 becomes 10,000,000 ticks.
				return new DateTime((long)(tickValue * 10000000));
			case ScaleLabelType.Discrete:
				object o = null;
				// A Discrete label needs a matching entry. Indices past the end give no label, and
				// -1 is only passed for minor ticks, which create no labels.
				if (_labels != null && _labels.Count > labelIndex) {
					o = _labels[labelIndex];
				}
				return o;
			}
			return tickValue;
		}

		private string GetLabelText(float tickValue, int labelIndex)
		{
			object o = GetLabelObject(tickValue, labelIndex);
			string text = null;
			if (o != null) {
				try {
					// A format containing {0 is a full composite format. Otherwise it is a format
					// specifier alone, such as "G" or "0.00".
					if (_labelFormat.Contains("{0")) {
						text = string.Format(_labelFormat, o); // e.g "my label: {0} (end of label)"
					}
					else if (o is IFormattable) {
						text = ((IFormattable)o).ToString(_labelFormat, null);
					}
					else {
						text = string.Format("{0:" + _labelFormat + "}", o);
					}
				}
				catch (Exception e) {
					if (e.Message != null && e.Message.Length > 0) {
						text = e.Message;
					}
					else {
						text = e.ToString();
					}
				}
			}
			return text;
		}

 		#endregion Protected methods

		#region Overriden methods

		/// <summary>
		/// Label bounds are added to the styled bounds. The labels are separate objects, not part
		/// of the path.
		/// </summary>
		protected override Rectangle2D ComputeStyledBounds(Transform t) 
		{
			Rectangle2D bounds = base.ComputeStyledBounds(t);
			if (_textObjects != null) {
				foreach (GraphicObject o in _textObjects) {
 					Rectangle2D labelBounds = o.GetRenderBounds(t);
					if (bounds.IsEmpty) {
						bounds = labelBounds;
					}
					else {
						bounds = Rectangle2D.Union(bounds, labelBounds);
					}
				}
			}
			return bounds;
		} 

		/// <summary>Gets the boundaries of this scale.</summary>
		/// <remarks><p>Unlike <see cref="GraphicObject.GetBounds()"/>, <c>GetBounds(Transform)</c>
		/// does not take the transformation matrix of the scale into account.</p></remarks>
		public override Rectangle2D GetBounds(Transform t) 
		{
			// Uses only the geometry, so labels are left out of these bounds.
			return t.TransformRectangle(GeometryBounds);
		}

		protected override void PaintCore(DrawingContext context)
		{
			base.PaintCore(context);

			if (_textObjects != null) {
				for (int i = 0; i < _textObjects.Length; i++) {
					GraphicObject label = _textObjects[i];
					label.Paint(context);
				}
			}
		}

		protected override GraphicObject HitTestCore(Point2D point, DrawingContext context) 
		{
			GraphicObject hit = base.HitTestCore(point, context);
			if (hit != null) return hit;

			if (_textObjects != null) {
				foreach (GraphicObject o in _textObjects) {
					GraphicObject hit2 = o.HitTest(point, context);
					// A hit on a label reports the scale itself, not the internal text object.
					if (hit2 != null) return this;
				}
			}
			return null;
		}

		protected override bool IntersectsCore(Region region, DrawingContext context)
		{
			if (base.IntersectsCore(region, context)) return true;
			if (_textObjects != null) {
				foreach (GraphicObject label in _textObjects) {
					if (label.Intersects(region, context)) return true;
				}
			}
			return false;
		}
		#endregion Overriden methods

		protected virtual void AddTickLine(GraphicsPath path, Point2D p1, Point2D p2)
		{
			Shape.AddLineShape(path, p1, p2);
		}

		/// <summary>
		/// Computes, for a position from 0 to 1, the two ends of a tick of length spacing1, and the
		/// points at the label distance spacing2 used for rotation and placement.
		/// </summary>
		protected internal abstract void ComputeTickPoints(double tickPosition, 
			out Point2D p1, float spacing1, out Point2D p2, float spacing2, out Point2D p3, out Point2D p4);

	}

}
