using System;
using System.ComponentModel;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic
{
	public abstract partial class Panel
	{
		/// <summary>
		/// The key under which <see cref="SetChildBounds"/> records the child it is placing.
		/// </summary>
		private static readonly object _settingObjectBoundsProperty = new object();

		private static readonly object EventMinimumSizeChanged = new object();
		private static readonly object EventMaximumSizeChanged = new object();

		private Size2D _minimumSize;
		private Size2D _maximumSize;

		/// <summary>
		/// The smallest size of the area of the children; the panel does not get smaller when it
		/// sizes itself to them.
		/// </summary>
		[Localizable(true), LocalizedCategory("Layout")]
		[DefaultValue(typeof(Size2D), "0,0")]
		public Size2D MinimumSize
		{
			get { return _minimumSize; }
			set
			{
				if (value.Width < 0 || value.Height < 0)
					throw new ArgumentException("MinimumSize cannot be negative");
				if (value != _minimumSize)
				{
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, AutoSize ? GraphicChange.StyledBounds : GraphicChange.Property, "MinimumSize");
					OnGraphicChanging(args);
					_minimumSize = value;
					FireEvent(EventMinimumSizeChanged, EventArgs.Empty);
					OnGraphicChanged(args);
				}
			}
		}

		[LocalizedCategory("PropertyChanged")]
		public event EventHandler MinimumSizeChanged
		{
			add { Events.AddHandler(EventMinimumSizeChanged, value); }
			remove { Events.RemoveHandler(EventMinimumSizeChanged, value); }
		}

		/// <summary>
		/// The largest size of the area of the children (0 on an axis: no limit).
		/// </summary>
		[Localizable(true), LocalizedCategory("Layout")]
		[DefaultValue(typeof(Size2D), "0,0")]
		public Size2D MaximumSize
		{
			get { return _maximumSize; }
			set
			{
				if (value.Width < 0 || value.Height < 0)
					throw new ArgumentException("MaximumSize cannot be negative");
				if (value != _maximumSize)
				{
					GraphicChangeEventArgs args = new GraphicChangeEventArgs(this, AutoSize ? GraphicChange.StyledBounds : GraphicChange.Property, "MaximumSize");
					OnGraphicChanging(args);
					_maximumSize = value;
					FireEvent(EventMaximumSizeChanged, EventArgs.Empty);
					OnGraphicChanged(args);
				}
			}
		}

		[LocalizedCategory("PropertyChanged")]
		public event EventHandler MaximumSizeChanged
		{
			add { Events.AddHandler(EventMaximumSizeChanged, value); }
			remove { Events.RemoveHandler(EventMaximumSizeChanged, value); }
		}

		/// <summary>
		/// A panel sizes itself to its children when <see cref="GraphicObject.AutoSize"/> is set.
		/// </summary>
		public override bool HasPreferredWidth
		{
			get { return AutoSize; }
		}

		public override bool HasPreferredHeight
		{
			get { return AutoSize; }
		}
	}
}
