/*
 * A user control that edits a HatchFill: an owner-drawn multi-column list shows one swatch per
 * hatch style, a two-color chooser sets the foreground and background, and an alpha slider sets
 * opacity. Edits are written into the current fill's properties and raise PatternChanged; opacity
 * drags are bracketed by UserActionStart and UserActionEnd so listeners can group them. Assigning
 * Fill pushes the fill's values back into the child controls, and the _internal flag keeps those
 * programmatic updates from being taken as user edits.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace ILOG.Diagrammer.Windows.Forms.StyleWindow
{

	class CompactPatternChooser:UserControl
	{
		private static readonly object EventUserActionStart = new object();
		private static readonly object EventUserActionEnd = new object();
		private static readonly object EventPatternChanged = new object();
		/// <summary>
		/// The starting fill until a caller assigns Fill; the handlers change this object's
		/// properties directly rather than replacing it.
		/// </summary>
		private HatchFill _fill = new HatchFill (HatchStyle.BackwardDiagonal, Color.White, Color.Black);
		/// <summary>
		/// Reentrancy guard: true while code itself sets the list selection, the chooser colors or
		/// the fill colors, so change events fired meanwhile are ignored.
		/// </summary>
		private bool _internal;
		private CustomColorDialog _colordlg = new CustomColorDialog ();
		private IContainer components;
		private System.Windows.Forms.ListBox patternList;
		private SingleColorComponentControl opacity;
		private TwoColorsChooser twoColorsChooser1;
		private System.Windows.Forms.ToolTip toolTip1;

		public event EventHandler UserActionStart
		{
			add { Events.AddHandler (EventUserActionStart, value); }
			remove { Events.RemoveHandler (EventUserActionStart, value); }
		}

		public event EventHandler UserActionEnd
		{
			add { Events.AddHandler (EventUserActionEnd, value); }
			remove { Events.RemoveHandler (EventUserActionEnd, value); }
		}

		public event EventHandler PatternChanged
		{
			add { Events.AddHandler (EventPatternChanged, value); }
			remove { Events.RemoveHandler (EventPatternChanged, value); }
		}

		private void FireEvent (object eventKey, EventArgs e)
		{
			// Handlers are stored in the control's Events list under the static keys; with no
			// handler for a key nothing is raised.
			EventHandler ev = (Events [eventKey] as EventHandler);
			if (ev != null) ev (this, e);
		}

		private void FireOperationEvent (bool start)
		{
			if (start)
				FireEvent (EventUserActionStart, EventArgs.Empty);
			else
				FireEvent (EventUserActionEnd, EventArgs.Empty);
		}

		protected virtual void OnPatternChanged (EventArgs e)
		{
			FireEvent (EventPatternChanged, e);
		}

		public HatchFill Fill
		{
			get { return _fill; }
			set
			{
				// Reassigning the current value does not refresh the controls, and a null fill
				// leaves them as they were, because updateControl returns early.
				if (_fill != value)
				{
					_fill = value;
					updateControl ();
				}
			}
		}

		public CompactPatternChooser()
		{
			InitializeComponent ();
			_colordlg.StartPosition = FormStartPosition.CenterScreen;

			// Every change in the opacity control's color model goes to the fill at once, but
			// PatternChanged is raised only on mouse-up, after UserActionEnd.
			opacity.ColorSelectionModel.ColorChanged += new EventHandler (opacity_Scroll);
			opacity.MouseDown += new MouseEventHandler (OnOpacityMouseDown);
			opacity.MouseUp += new MouseEventHandler (OnOpacityMouseUp);

			// Runs after InitializeComponent because it reads the list's column width and item
			// height.
			FillLists ();
		}

		private void OnOpacityMouseUp (object sender, MouseEventArgs e)
		{
			FireOperationEvent (false);
			OnPatternChanged (EventArgs.Empty);
		}

		private void OnOpacityMouseDown (object sender, MouseEventArgs e)
		{
			FireOperationEvent (true);
		}

		private void OnListSelectionChanged (object sender, EventArgs e)
		{
			if (_internal) return;
			// Choosing a list item copies its HatchStyle into the fill; this is skipped while
			// selectPattern sets the selection.
			PatternItem patternItem = (PatternItem)patternList.SelectedItem;
			if (patternItem != null && _fill != null)
			{
				_fill.HatchStyle = patternItem.HatchStyle;
				OnPatternChanged (EventArgs.Empty);
			}
		}

		private void changeColors (object sender, EventArgs e)
		{
			if (_internal) return;
			if (_fill == null)
				return;
			// The guard is held only while the two colors are written; afterwards the swatches are
			// redrawn in the new colors so the list previews the actual fill.
			_internal = true;
			try
			{
				_fill.ForeColor = twoColorsChooser1.Color1;
				_fill.BackColor = twoColorsChooser1.Color2;
			}
			finally
			{
				_internal = false;
			}
			updatePatternItems ();
			patternList.Invalidate ();
			OnPatternChanged (EventArgs.Empty);
		}

		private void opacity_Scroll (object sender, EventArgs e)
		{
			// Applies opacity without raising PatternChanged; that happens on mouse-up.
			if (_fill != null)
				_fill.Opacity = opacity.Value;
		}

		private void updateControl ()
		{
			if (_fill == null)
				return;
			// Colors, opacity and swatches are refreshed before the matching style is selected and
			// the list repainted.
			updateColors ();
			updateOpacity ();
			updatePatternItems ();
			selectPattern ();
			patternList.Invalidate ();
		}

		private void selectPattern ()
		{
			// Linear search for the item whose style matches the fill; if none matches, the
			// selection stays as it was.
			for (int i = 0; i < patternList.Items.Count; i++)
			{
				if (((PatternItem)patternList.Items [i]).HatchStyle == _fill.HatchStyle)
				{
					_internal = true;
					try
					{
						patternList.SelectedIndex = i;
					}
					finally
					{
						_internal = false;
					}
					return;
				}
			}
		}

		protected void FillLists ()
		{
			patternList.Items.Clear ();
			// Swatches are 4 pixels smaller than a cell in each direction, matching the 2-pixel
			// inset used when drawing.
			int w = patternList.ColumnWidth-4;
			int h = patternList.ItemHeight-4;
			IList styles = new ArrayList ();
			foreach (HatchStyle s in Enum.GetValues (typeof(HatchStyle)))
			{
				// Several HatchStyle names share one value, so GetValues repeats values; this
				// keeps a single list item per distinct value.
				if (!styles.Contains (s))
				{
					patternList.Items.Add (new PatternItem (s,w,h));
					styles.Add (s);
				}
			}
		}

		private void updatePatternItems ()
		{
			foreach (PatternItem p in patternList.Items)
				p.updateBitmap (_fill.ForeColor, _fill.BackColor);
		}

		private void updateColors ()
		{
			if (_internal)
				return;
			_internal = true;
			try
			{
				twoColorsChooser1.Color1 = _fill.ForeColor;
				twoColorsChooser1.Color2 = _fill.BackColor;
			}
			finally
			{
				_internal = false;
			}
		}

		private void updateOpacity ()
		{
			opacity.Value = _fill.Opacity;
		}

		private void DrawListItems (object sender, DrawItemEventArgs e)
		{
			// An index outside the list, such as -1 on an empty list, draws nothing; a focus
			// rectangle is drawn only around the selected item.
			if (e.Index >= 0 && e.Index < patternList.Items.Count)
			{
				Rectangle r = e.Bounds;
				e.DrawBackground ();
				r.Inflate (-2,-2);
				PatternItem p = (PatternItem)patternList.Items [e.Index];
				e.Graphics.DrawImage (p.Bitmap,r);
				if ((e.State&DrawItemState.Selected) > 0)
					e.DrawFocusRectangle ();
			}
		}

		/// <summary>
		/// One list entry: a hatch style with its swatch bitmap, whose text is the enum name; the
		/// swatch is black on light gray until updatePatternItems recolors it with the fill's
		/// colors.
		/// </summary>
		class PatternItem
		{
			private Bitmap _bitmap;
			private HatchStyle _style;

			public PatternItem (HatchStyle style,int w,int h)
			{
				_bitmap = new Bitmap(w,h);
				_style = style;
				updateBitmap (Color.Black,Color.LightGray);
			}

			public HatchStyle HatchStyle
			{
				get { return _style; }
			}

			public Bitmap Bitmap
			{
				get { return _bitmap; }
			}

			public void updateBitmap (Color fg,Color bg)
			{
				// Repaints the whole bitmap with a hatch brush in the given colors, replacing the
				// previous swatch.
				Graphics g = Graphics.FromImage (_bitmap);
				using(Brush b = new HatchBrush (_style,fg,bg))
				{
					g.FillRectangle (b,0,0,_bitmap.Width,_bitmap.Height);
				}
				g.Dispose ();
			}

			public override string ToString ()
			{
				return Enum.GetName (typeof (HatchStyle),_style);
			}
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing)
			{
				// The components container owns the tooltip created in InitializeComponent.
				if (components != null)
					components.Dispose ();
			}
			base.Dispose (disposing);
		}

#region Designer Generated Code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			components = new System.ComponentModel.Container ();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (CompactPatternChooser));
			this.patternList = new System.Windows.Forms.ListBox ();
			this.opacity = new SingleColorComponentControl ();
			this.twoColorsChooser1 = new TwoColorsChooser ();
			this.toolTip1 = new System.Windows.Forms.ToolTip (this.components);
			this.SuspendLayout ();
			// 
			// patternList
			// 
			this.patternList.AccessibleDescription = null;
			this.patternList.AccessibleName = null;
			resources.ApplyResources (this.patternList, "patternList");
			this.patternList.BackgroundImage = null;
			// Owner drawing makes the list call DrawListItems for each item, and MultiColumn lays
			// the items out in columns whose width FillLists uses for the swatches.
			this.patternList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.patternList.Font = null;
			this.patternList.MultiColumn = true;
			this.patternList.Name = "patternList";
			this.toolTip1.SetToolTip (this.patternList, resources.GetString ("patternList.ToolTip"));
			this.patternList.DrawItem += new System.Windows.Forms.DrawItemEventHandler (this.DrawListItems);
			this.patternList.SelectedIndexChanged += new System.EventHandler (this.OnListSelectionChanged);
			// 
			// opacity
			// 
			this.opacity.AccessibleDescription = null;
			this.opacity.AccessibleName = null;
			resources.ApplyResources (this.opacity, "opacity");
			this.opacity.BackgroundImage = null;
			this.opacity.ColorComponentType = ColorComponentType.Alpha;
			this.opacity.Font = null;
			this.opacity.Name = "opacity";
			this.toolTip1.SetToolTip (this.opacity, resources.GetString ("opacity.ToolTip"));
			this.opacity.Value = 0f;
			// 
			// twoColorsChooser1
			// 
			this.twoColorsChooser1.AccessibleDescription = null;
			this.twoColorsChooser1.AccessibleName = null;
			resources.ApplyResources (this.twoColorsChooser1, "twoColorsChooser1");
			this.twoColorsChooser1.BackgroundImage = null;
			this.twoColorsChooser1.Color1 = System.Drawing.Color.Empty;
			this.twoColorsChooser1.Color2 = System.Drawing.Color.Empty;
			this.twoColorsChooser1.Font = null;
			this.twoColorsChooser1.Name = "twoColorsChooser1";
			this.toolTip1.SetToolTip (this.twoColorsChooser1, resources.GetString ("twoColorsChooser1.ToolTip"));
			this.twoColorsChooser1.ColorChanged += new System.EventHandler (this.changeColors);
			// 
			// CompactPatternChooser
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources (this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add (this.twoColorsChooser1);
			this.Controls.Add (this.opacity);
			this.Controls.Add (this.patternList);
			this.Font = null;
			this.Name = "CompactPatternChooser";
			this.toolTip1.SetToolTip (this, resources.GetString ("$this.ToolTip"));
			this.ResumeLayout (false);
		}
#endregion
	}
}
