using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer {

	/// <summary>
	/// Defines the <c>Style</c> of a diagram selection.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A <c>SelectionStyle</c> is a color scheme and other behavior options that show a <see cref="Diagram" />
	/// or a <see cref="Graph" /> when it is selected.  With a <c>SelectionStyle</c>
	/// you can indicate whether the diagram can be moved, resized, copied, serialized, reparented, edited, etc.  Because the
	/// <c>SelectionStyle</c> also specifies which modifier keys are pressed during interaction,
	/// you can perform sophisticated panning, zooming and wide variety of other graphic operations.
	/// </para>
	/// </remarks>
	/// <example>
	/// Here is an example of a custom selection style.  This example sets a diagram selectable with visual indicator handles:
	/// <code>
	/// using (Diagram d = new Diagram()) {
	///		// Selection colors
	///		d.SelectionStyle.ForeColor = Color.FromArgb(64, Color.Blue);
	///		d.SelectionStyle.HandleForeColor = Color.Blue;
	///		d.SelectionStyle.HandleBackColor = Color.White;
	/// 
	///		// Selection behavior
	///		d.SelectionStyle.AutoScroll = true;
	///		d.SelectionStyle.SnapToGrid = true;
	///		d.SelectionStyle.InstantEditing = true;
	///		d.SelectionStyle.CanMove = true;
	///		d.SelectionStyle.CanResize = true;
	///		d.SelectionStyle.CanRotate = true;
	///		d.SelectionStyle.CanReparent = true;
	///		d.SelectionStyle.CanCopy = true;
	///		d.SelectionStyle.CanEditText = true;
	///		d.SelectionStyle.CanEditShape = true;
	///		d.SelectionStyle.CanConnect = true;
	///		d.SelectionStyle.CanDispatchEvents = true;
	///
	///		// Enter edit by single click.
	///		d.SelectionStyle.InstantEditing = true;
	///	}
	/// </code>
	/// </example>
	public sealed class SelectionStyle : StyleBase
	{
		// Fields.
		DashStyle _selectionDashStyle = DashStyle.Solid;

		/// <summary>Default selection style.</summary>
		internal static readonly SelectionStyle DefaultSelectionStyle	= new SelectionStyle();

		bool _instantEditing = true;
		float _handleSize = 8;
		Color _selectionForeColor = Color.FromArgb(64, 0x0, 0x0, 0xff);
		Color _handleForeColor = Color.Black;
		Color _handleBackColor = Color.White;
		Color _primaryHandleBackColor = Color.Gray;
		Color _primaryHandleForeColor = Color.Black;
		Color _highlightColor = Color.White;
		float _highlightSize = 4;
		Keys _snapModifier = Keys.Alt;
		Keys _copyModifier = Keys.Control;
		Keys _reparentModifier = Keys.Shift;
		Keys _childSelectionModifier = Keys.Alt;
		Keys _newLineModifier = Keys.Control;
		bool _canMove = true;
		bool _canRotate = true;
		bool _canResize = true;
		bool _canEditShape = true;
		bool _canCopy = true;
		bool _canReparent = true;
		bool _snapToGrid = true;
		bool _autoScroll = true;
		bool _canEditText = true;
		bool _canDispatchEvents = true;
		bool _multipleSelection = true;
		bool _rectangleSelection = true;
		bool _canConnect = true;
		PrimarySelectionPolicy _primarySelectionPolicy = PrimarySelectionPolicy.LastSelected;

		// Properties.
		/// <summary>
		/// The primary selection policy when a new element is selected from a diagram.
		/// </summary>
		/// <remarks>The primary selection is the element that receives or pass the focus to the 
		/// actual diagram (mostly for MS Windows SDI/MDI application support). It is also the one 
		/// that made the selection anchor when re-selection shape or node inside a container.
		/// This property allows to select the primary selection policy.
		/// </remarks>
		[DefaultValue(PrimarySelectionPolicy.LastSelected)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_PrimarySelectionPolicyDescription")]
		public PrimarySelectionPolicy PrimarySelectionPolicy
		{
			get
			{
				return _primarySelectionPolicy;
			}
			set
			{
				// CheckMutable runs first in every setter so a read-only style rejects writes
				// before any comparison or state change. This setter raises no notification; the
				// policy is read when the selection changes.
				this.CheckMutable();
				if (_primarySelectionPolicy != value)
				{
					_primarySelectionPolicy = value;
				}
			}
		}

		/// <summary>
		/// A newline modifier.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If you hold down the newline modifier key while pushing the return key in a label node, the node is treated like
		/// a multiline text box.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the newline modifier to the alt key.
		/// <code>
		/// d.SelectionStyle.NewLineModifier = Keys.Alt;
		/// </code>
		/// </example>
		[LocalizedCategory("Behavior")]
		[Browsable(false)]
		[LocalizedDescription("SelectionStyle_NewLineModifierDescription")]
		[DefaultValue(Keys.Control)]
		public System.Windows.Forms.Keys NewLineModifier
		{
			get
			{
				return _newLineModifier;
			}
			set
			{
				// No change notification is raised; the key is checked only while editing a label.
				this.CheckMutable();
				if (_newLineModifier != value)
				{
					_newLineModifier = value;
				}
			}
		}

		/// <summary>A child selection modifier.</summary>
		/// <remarks>
		/// <para>
		/// If you hold down a child selection modifier while clicking in a node or group, the node or sub-node
		/// is highlighted for selection.<br></br>
		/// In effect, the child selection modifier lets you go to a child node without highlighting the parent node.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the child selection modifier to the control key.
		/// <code>
		/// diagram.SelectionStyle.ChildSelectionModifier = Keys.Control;
		/// </code>
		/// </example>
		[LocalizedCategory("Behavior")]
		[Browsable(false)]
		[DefaultValue(Keys.Alt)]
		[LocalizedDescription("SelectionStyle_ChildSelectionModifierDescription")]
		public System.Windows.Forms.Keys ChildSelectionModifier
		{
			get
			{
				return _childSelectionModifier;
			}
			set
			{
				// No change notification is raised; the modifier is read at click time.
				this.CheckMutable();
				if (_childSelectionModifier != value)
				{
					_childSelectionModifier = value;
				}
			}
		}
	 
		/// <summary>A reparenting modifier.</summary>
		/// <remarks>
		/// <para>
		/// When you drag a node into another node and you don't want the node to be reparented, hold down the
		/// reparent modifier while moving the node.  Reparenting is normally accomplished by simply dragging
		/// a node into another parent node.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the reparenting modifier to the shift key.
		/// <code>
		/// diagram.SelectionStyle.NoReparentModifier = Keys.Shift;
		/// </code>
		/// </example>
		[LocalizedCategory("Behavior")]
		[Browsable(false)]
		[LocalizedDescription("SelectionStyle_NoReparentModifierDescription")]
		[DefaultValue(Keys.Shift)]
		public System.Windows.Forms.Keys NoReparentModifier
		{
			get
			{
				return _reparentModifier;
			}
			set
			{
				// Backs NoReparentModifier. No notification is raised because the key is read only
				// while dragging.
				this.CheckMutable();
				if (_reparentModifier != value)
				{
					_reparentModifier = value;
				}
			}
		}

		/// <summary>A copy modifier.</summary>
		/// <remarks>
		/// <para>
		/// If you hold down the copy modifier key while dragging a node, the node is duplicated.  If you also
		/// hold down the reparent modifier while copying, the node is not reparented while you move it.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the copy modifier to the alt key.
		/// <code>
		/// d.SelectionStyle.CopyModifier = Keys.Alt;
		/// </code>
		/// </example>
		[LocalizedCategory("Behavior")]
		[Browsable(false)]
		[LocalizedDescription("SelectionStyle_CopyModifierDescription")]
		[DefaultValue(Keys.Control)]
		public System.Windows.Forms.Keys CopyModifier
		{
			get
			{
				return _copyModifier;
			}
			set
			{
				// No notification is raised; the key is read at drag time.
				this.CheckMutable();
				if (_copyModifier != value)
				{
					_copyModifier = value;
				}
			}
		}

		/// <summary>A "no snap" modifier.</summary>
		/// <remarks>
		/// <para>
		/// If SnapToGrid is enabled, you can perform a move operation without snapping to the grid by
		/// holding down the modifier while you operate the diagram.
		/// </para>
		/// <para>
		/// This modifier specifies which key has to be pressed to selectively turn off the
		/// <see cref="SelectionStyle.SnapToGrid"/>.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the snap modifier to the control key.
		/// <code>
		/// d.SelectionStyle.NoSnapModifier = Keys.Control;
		/// </code>
		/// </example>
		[LocalizedCategory("Behavior")]
		[Browsable(false)]
		[LocalizedDescription("SelectionStyle_NoSnapModifierDescription")]
		[DefaultValue(Keys.Alt)]
		public System.Windows.Forms.Keys NoSnapModifier
		{
			get
			{
				return _snapModifier;
			}
			set
			{
				// Backs NoSnapModifier. By default it is Alt, the same key as
				// ChildSelectionModifier; the two are checked in different gestures.
				this.CheckMutable();
				if (_snapModifier != value)
				{
					_snapModifier = value;
				}
			}
		}

		/// <summary>A value indicating whether <c>Diagram</c>s can be multi-selected.</summary>
		/// <remarks>
		/// <para>
		/// By holding down the proper modifier (currently the Shift key) while selecting a node in the
		/// diagram view, you can select another node in addition to the one you already selected.
		/// </para>
		/// <para>Only those nodes within the same group can be multi-selected.</para>
		/// </remarks>
		/// <example>
		/// This example makes a diagram's nodes multi-selectable:
		/// <code>
		/// diagram.SelectionStyle.MultipleSelection = true;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_MultipleSelectionDescription")]
		public bool MultipleSelection
		{
			get
			{
				return _multipleSelection;
			}
			set
			{
				// No notification is raised; the flag is read when a selection is made.
				this.CheckMutable();
				if (_multipleSelection != value)
				{
					_multipleSelection = value;
				}
			}
		}

		/// <summary>A value indicating whether rectangular selection is enabled.</summary>
		/// <remarks>
		/// <para>
		/// When you drag a rectange that surrounds objects in the diagram view, those objects are selected.
		/// Set this property to false to disable that feature.
		/// </para>
		/// <para>
		/// You might want to disable rectangular selection for runtime diagrams as input by the user
		/// could cause accidental moves.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example turns on rectangular selection.
		/// <code>
		/// diagram.SelectionStyle.RectangleSelection = true;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_RectangleSelectionDescription")]
		public bool RectangleSelection
		{
			get
			{
				return _rectangleSelection;
			}
			set
			{
				// No notification is raised; the flag is read when a drag starts on empty space.
				this.CheckMutable();
				if (_rectangleSelection != value)
				{
					_rectangleSelection = value;
				}
			}
		}

		/// <summary>A value indicating whether instant editing is enabled.</summary>
		/// <remarks>
		/// <para>
		/// If InstantEditing tells whether a node label can go into edit mode just by submitting a click and a
		/// spare moment while the node is already selected.  You can always use the normal procedure of double-clicking
		/// a node label to go into editing.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example turns on instant editing.
		/// <code>
		/// diagram.SelectionStyle.InstantEditing = true;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_InstantEditingDescription")]
		public bool InstantEditing
		{
			get
			{
				return _instantEditing;
			}
			set
			{
				// No notification is raised; the flag is read on a click on an already selected
				// node.
				this.CheckMutable();
				if (_instantEditing != value)
				{
					_instantEditing = value;
				}
			}
		}

		/// <summary>A value indicating whether node labels can be directly edited.</summary>
		/// <remarks>
		/// <para>
		/// If you disallow text editing, you can still change node labels programmatically, but you
		/// cannot edit the text in place by double-clicking or pressing the return key in a selected
		/// node with a label.
		/// </para>
		/// <para>
		/// Note that user action might cause corruption in a read-only shape as
		/// resizing or rotation might be still allowed.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example prevents users from editing node labels directly.
		/// <code>
		/// diagram.SelectionStyle.CanEditText = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanEditTextDescription")]
		public bool CanEditText
		{
			get
			{
				return _canEditText;
			}
			set
			{
				// No notification is raised; the flag is read when an edit is about to start.
				this.CheckMutable();
				if (_canEditText != value)
				{
					_canEditText = value;
				}
			}
		}

		/// <summary>
		/// A value indicating whether the selection allows to dispatch events to the selected objects.
		/// </summary>
		/// <remarks>
		/// <para>
		/// If the style is not read-only and the behavior property is enabled, the selection automatically
		/// dispatches events to the <see cref="GraphicObject"/> of the selected shapes
		/// or to the <see cref="Interaction"/> of the selected nodes.  The selected objects can then
		/// make some actions according to how these events are recognized.
		/// </para>
		/// <para>
		/// The default value for this property is True for compatibility reason.
		/// The best practice would consist in setting this property to False
		/// when dispatching some events for some selected objects and if the end-user
		/// does not need to interact with the selection.
		/// </para>
		/// </remarks>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanDispatchEventsDescription")]
		public bool CanDispatchEvents
		{
			get
			{
				return _canDispatchEvents;
			}
			set
			{
				// No notification is raised; the flag is read when an event is dispatched.
				this.CheckMutable();
				if (_canDispatchEvents != value)
				{
					_canDispatchEvents = value;
				}
			}
		}

		/// <summary>A value indicating whether selected objects can be connected.</summary>
		/// <example>
		/// This example disallows connections.
		/// <code>
		/// diagram.SelectionStyle.CanConnect = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanConnectDescription")]
		public bool CanConnect
		{
			get
			{
				return _canConnect;
			}
			set
			{
				this.CheckMutable();
				if (_canConnect != value) 
				{
					// Connect permission raises a Bounds change: toggling it can add or remove
					// handles, which alters the selection's extent. OnChanging runs before the
					// field is written so listeners still see the old value, and OnChanged after
					// so they see the new one.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canConnect = value;
					this.OnChanged(e);
				}
			}
		}
		
		/// <summary>A value indicating whether you can move diagrams.</summary>
		/// <remarks>
		/// <p>
		/// You can programatically move a node by changing the node coordinates.
		/// </p>
		/// </remarks>
		/// <example>
		///	In this example, moves are disallowed for this diagram.
		/// <code>
		/// diagram.SelectionStyle.CanMove = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanMoveDescription")]
		public bool CanMove
		{
			get
			{
				return _canMove;
			}
			set
			{
				this.CheckMutable();
				if (_canMove != value) 
				{
					// Move permission affects which handles are drawn, hence a Bounds change. The
					// same StyleChangeEventArgs instance is passed to both OnChanging and
					// OnChanged so the pair describes one change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canMove = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>A value indicating whether nodes can be rotated.</summary>
		/// <remarks>
		/// <para>
		/// You can programatically rotate a node by changing the node rotation angle.
		/// </para>
		/// <para>
		/// When <c>CanRotate</c> is true, users can rotate selected nodes by pressing and holding the Alt key
		/// and dragging one of the node's resize handles.
		/// </para>
		/// <para>
		/// Note that user action might cause corruption in a read-only shape as
		/// resizing or rotation might be still allowed.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example allows users to interactively rotate a diagram's nodes by holding the Alt key down.
		/// <code>
		/// diagram.SelectionStyle.CanRotate = true;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanRotateDescription")]
		public bool CanRotate
		{
			get
			{
				return _canRotate;
			}
			set
			{
				this.CheckMutable();
				if (_canRotate != value) 
				{
					// Rotate permission affects handle layout, so it is signalled as a Bounds
					// change; the Changing/Changed pair brackets the write.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canRotate = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>A value indicating whether nodes can be resized.</summary>
		/// <remarks>
		/// <para>
		/// If <c>CanResize</c> is true, you can programatically resize any node in the diagram.
		/// </para>
		/// <para>
		/// Some node shapes (such as <see cref="CircleGraphic"/> objects for example) resize proportionally
		/// instead of allowing you to change the node dimensions.<br></br>
		/// Also, when you programatically double the size of a node that contains rows, the rows also resize
		/// to preserve the node proportions.
		/// </para>
		/// <para>
		/// Note that user action might cause corruption in a read-only shape as
		/// resizing or rotation might be still allowed.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example disallows resizing nodes.
		/// <code>
		/// diagram.SelectionStyle.CanResize = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanResizeDescription")]
		public bool CanResize
		{
			get
			{
				return _canResize;
			}
			set
			{
				this.CheckMutable();
				if (_canResize != value) 
				{
					// Resize permission determines whether resize handles exist, so the change is
					// signalled as Bounds, with notifications on both sides of the write.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canResize = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>A value indicating whether the node shape can be changed.</summary>
		/// <remarks>
		/// <para>
		/// You can programatically change the graphic of a node by setting the node <see cref="GraphicObject"/> variable.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example disallows node shape changes.
		/// <code>
		/// diagram.SelectionStyle.CanEditShape = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanEditShapeDescription")]
		public bool CanEditShape
		{
			get
			{
				return _canEditShape;
			}
			set
			{
				this.CheckMutable();
				if (_canEditShape != value) 
				{
					// Shape-edit permission is signalled as a Bounds change, bracketed by Changing
					// and Changed around the field write.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canEditShape = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>A value indicating whether nodes can be copied.</summary>
		/// <remarks>
		/// <para>
		/// You can programatically copy a node by creating a node object and calling <c>CopyTool.Copy</c>.
		/// </para>
		/// <para>
		/// When <c>CanCopy</c> is true, users can interactively copy nodes by using copy and paste editing
		/// commands;  see <see cref="Diagram.CutCommand"/>, <see cref="Diagram.CopyCommand"/>,
		/// and <see cref="Diagram.PasteCommand"/> for example.<br></br>
		/// Users can also select a node and copy by holding down the Control key while dragging a node.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example disallows node copy operations.
		/// <code>
		/// diagram.SelectionStyle.CanCopy = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanCopyDescription")]
		public bool CanCopy
		{
			get
			{
				return _canCopy;
			}
			set
			{
				this.CheckMutable();
				// This setter raises no change notification, so listeners are not told when copy
				// permission flips; it takes effect only where the value is read later.
				if (_canCopy != value) 
				{
					_canCopy = value;
				}
			}
		}

		/// <summary>A value indicating whether nodes can be reparented.</summary>
		/// <remarks>
		/// CanReparent is equal to true if nodes can change their parent <c>Group</c> at runtime.  This
		/// change of a node's parent happens, for example, when you drag a node into another group.
		/// </remarks>
		/// <example>
		/// This example does not allow nodes to change their parent group at run time.
		/// <code>
		/// diagram.SelectionStyle.CanReparent = false;
		/// </code>
		/// </example>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_CanReparentDescription")]
		public bool CanReparent
		{
			get
			{
				return _canReparent;
			}
			set
			{
				this.CheckMutable();
				if (_canReparent != value) 
				{
					// Reparent permission is signalled as a Bounds change, bracketed by Changing
					// and Changed around the field write.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_canReparent = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>A value indicating whether shapes are snapped to grid interval lines when they are moved.</summary>
		/// <remarks>
		/// <para>
		/// If SnapToGrid is true, incremental mouse moves produce shape movements that always appear on the
		/// grid (that is, at intervals aligned with the Style.HorizontalGridInterval and
		/// Style.VerticalGridInterval).
		/// </para>
		/// <para>
		/// You can selectively turn SnapToGrid off by holding down the NoSnapModifier key while moving mouse.
		/// </para>
		/// </remarks>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_SnapToGridDescription")]
		public bool SnapToGrid
		{
			get
			{
				return _snapToGrid;
			}
			set
			{
				this.CheckMutable();
				if (_snapToGrid != value)
				{
					// No notification is raised here either; snapping is read during a move, so
					// nothing needs redrawing when it changes.
					_snapToGrid = value;
				}
			}
		}

		/// <summary>A value that indicates whether AutoScrolling is enabled.</summary>
		/// <remarks>
		/// <para>
		/// When AutoScroll is true, and the mouse moves against the edge of the visible diagram during
		/// a mouse move operation such as drawing lines or dragging nodes, the diagram scrolls to accommodate
		/// the completion of the interactive operation.
		/// </para>
		/// <para>
		/// See the AutoScroll option in <see cref="InputTool.AutoScroll" />.
		/// </para>
		/// </remarks>
		[DefaultValue(true)]
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("SelectionStyle_AutoScrollDescription")]
		public bool AutoScroll
		{
			get
			{
				return (_autoScroll);
			}
			set
			{
				this.CheckMutable();
				if (_autoScroll != value) 
				{
					// Auto-scroll is consulted only during a drag, so the write raises no change
					// notification.
					_autoScroll = value;
				}
			}
		}
	
		/// <summary>
		/// The dash style of selection outline.
		/// </summary>
		/// <remarks>
		/// <para>
		/// A <c>DiagramPath</c> can be selected, which means that it is highlighted in preparation 
		/// for a move or resize operation. When the path is selected, its outline is shown
		/// with a dashed line, which is determined by <c>DashStyle</c>. Possible values for
		/// this property are specified by the <see cref="System.Drawing.Drawing2D.DashStyle" />.
		/// </para>
		/// </remarks>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_DashStyleDescription")]
		[DefaultValue(DashStyle.Solid)]
		public DashStyle DashStyle
		{
			get
			{
				return (_selectionDashStyle);
			}
			set
			{
				CheckMutable();
				if (_selectionDashStyle != value) 
				{
					// Dash style only alters how the outline is painted, so it is an Appearance
					// change rather than Bounds.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_selectionDashStyle = value;
					this.OnChanged(e);
				}
			}	 	
		}
		
		/// <summary>
		/// The foreground color for diagram selections.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This is the foreground color for diagrams, the shape which is selected for move, copy, resize,
		/// scale or copy operations.
		/// </para>
		/// <para>
		/// The default color of this property is a semi-transparent blue color with 25% opacity.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets the selection color to red.
		/// <code>
		/// diagram.SelectionStyle.ForeColor = Color.Red;
		/// </code>
		/// </example>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_ForeColorDescription")]
		[DefaultValue(typeof(Color), "64, 0, 0, 255")]
		public Color ForeColor
		{
			get
			{
				return (_selectionForeColor);
			}
			set
			{
				CheckMutable();
				if (_selectionForeColor != value) 
				{
					// Changing the selection color is an Appearance change; the default has alpha
					// 64 of 255, about 25% opacity, which lets the selected shape show through.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_selectionForeColor = value;
					this.OnChanged(e);
				}
			}
		}
		
		/// <summary>
		/// The foreground color for resize handles.
		/// </summary>
		/// <remarks>
		/// <para>
		/// When you select a node for moving or resizing, the node UI includes resize handles that let you
		/// change the node size or shape.  The <c>HandleForeColor</c> specifies the color of the resize handle outline.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets resize handle colors to blue.
		/// <code>
		/// diagram.SelectionStyle.HandleForeColor = Color.Blue;
		/// </code>
		/// </example>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_HandleForeColorDescription")]
		[DefaultValue(typeof(Color), "Black")]
		public Color HandleForeColor
		{
			get
			{
				return (_handleForeColor);
			}
			set
			{
				CheckMutable();
				if (_handleForeColor != value) 
				{
					// Handle outline color affects painting only, so it is an Appearance change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_handleForeColor = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>
		/// The background color for resize handles.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The <c>HandleBackColor</c> specifies the color used to fill the resize handles.  For node resize or
		/// rotation, the selected node has visible resize handles that you can click and drag with the mouse.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets resize handle colors to light yellow.
		/// <code>
		/// diagram.SelectionStyle.HandleBackColor = Color.Yellow;
		/// </code>
		/// </example>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_HandleBackColorDescription")]
		[DefaultValue(typeof(Color), "White")]
		public Color HandleBackColor
		{
			get
			{
				return (_handleBackColor);
			}
			set
			{
				CheckMutable();
				if (_handleBackColor != value) 
				{
					// Handle fill color affects painting only, so it is an Appearance change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_handleBackColor = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>
		/// The background color for resize handles of the primary selection.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The primary selection is the last object sets as selected. The component
		/// may use this object for resizing or it may eventually follow the first
		/// object of a list of selection.
		/// </para>
		/// <para>
		/// When you select a node for moving or resizing, the node UI includes resize handles that let you
		/// change the node size or shape of the primary selection.  The <c>PrimarySelectionHandleBackColor</c> 
		/// specifies the color of the resize handle outline.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets resize handle colors to gray.
		/// <code>
		/// diagram.SelectionStyle.PrimarySelectionHandleBackColor = Color.Gray;
		/// </code>
		/// </example>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_PrimarySelectionHandleBackColorDescription")]
		[DefaultValue(typeof(Color), "Gray")]
		public Color PrimarySelectionHandleBackColor
		{
			get
			{
				return (_primaryHandleBackColor);
			}
			set
			{
				CheckMutable();
				if (_primaryHandleBackColor != value) 
				{
					// Primary-selection handle fill is a paint-only Appearance change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_primaryHandleBackColor = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>
		/// The foreground color for resize handles of the primary selection.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The primary selection is the last object sets as selected. The component
		/// may use this object for resizing or it may eventually follow the first
		/// object of a list of selection.
		/// </para>
		/// <para>
		/// When you select a node for moving or resizing, the node UI includes resize handles that let you
		/// change the node size or shape of the primary selection.  The 
		/// <c>PrimarySelectionHandleForeColor</c> specifies the color of the resize handle borders.
		/// </para>
		/// </remarks>
		/// <example>
		/// This example sets resize handle colors to black.
		/// <code>
		/// diagram.SelectionStyle.PrimarySelectionHandleForeColor = Color.Black;
		/// </code>
		/// </example>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_PrimarySelectionHandleForeColorDescription")]
		[DefaultValue(typeof(Color), "Black")]
		public Color PrimarySelectionHandleForeColor
		{
			get
			{
				return (_primaryHandleForeColor);
			}
			set
			{
				CheckMutable();
				if (_primaryHandleForeColor != value) 
				{
					// Primary-selection handle outline is a paint-only Appearance change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_primaryHandleForeColor = value;
					this.OnChanged(e);
				}
			}
		}
		
		/// <summary>
		/// The size in pixels of the selection handles.
		/// </summary>
		/// <remarks>
		/// <para>
		/// When you select a node that allows resizing, move and rotating, small squares (resize handles)
		/// appear at these points:  middle of each edge, corner of each edge, and node origin.
		/// These handles let you to more easily recognize the current node.
		/// </para>
		/// <para>
		/// <c>HandleSize</c> specifies the length in pixels of the sides of these selection handles.
		/// </para>
		/// </remarks>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_HandleSizeDescription")]
		[DefaultValue(8f)]
		public float HandleSize
		{
			get
			{
				return (_handleSize);
			}
			set
			{
				CheckMutable();
				// Zero is accepted despite the message; only a negative size throws, and it throws
				// before any change notification is raised, so a rejected value leaves the style
				// untouched and listeners unaware.
				if (value < 0) throw new ArgumentException("value must be greater than zero");
				if (_handleSize != value) 
				{
					// Handle size changes the area the selection covers on screen, so it is
					// reported as a Bounds change rather than Appearance, letting listeners
					// recompute the region as well as repaint.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_handleSize = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>
		/// A color to highlight the selection.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This color is used to frame and to highligh edit-mode
		/// diagram's selection.
		/// </para>
		/// </remarks>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_HighlightColorDescription")]
		[DefaultValue(typeof(Color), "White")]
		public Color HighlightColor
		{
			get
			{
				return (_highlightColor);
			}
			set
			{
				CheckMutable();
				if (_highlightColor != value) 
				{
					// Highlight color is a paint-only Appearance change; the highlight's size is
					// handled separately as a Bounds change.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Appearance);
					this.OnChanging(e);
					_highlightColor = value;
					this.OnChanged(e);
				}
			}
		}

		/// <summary>
		/// The size in pixels of the selection handles
		/// used to highlight the selection.
		/// </summary>
		/// <remarks>
		/// <para>
		/// The highlight is a frame built from handles around
		/// each selected shape and nodes.
		/// </para>
		/// </remarks>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("SelectionStyle_HighlightSizeDescription")]
		[DefaultValue(4f)]
		public float HighlightSize
		{
			get
			{
				return (_highlightSize);
			}
			set
			{
				// Unlike HandleSize, the range check runs before CheckMutable, so a negative value
				// on a read-only style throws ArgumentException rather than whatever CheckMutable
				// raises. Zero is accepted; only negative values are rejected.
				if (value < 0) throw new ArgumentException("value must be greater than zero");
				CheckMutable();
				if (_highlightSize != value) 
				{
					// Highlight size widens the frame drawn around the selection, so it is
					// reported as a Bounds change for the same reason as HandleSize.
					StyleChangeEventArgs e = new StyleChangeEventArgs(StyleChangeType.Bounds);
					this.OnChanging(e);
					_highlightSize = value;
					this.OnChanged(e);
				}
			}
		}
	
		/// <summary>Returns a string representation the style.</summary>
		/// <returns>
		/// A string with the value "(SelectionStyle)"
		/// </returns>
		/// <remarks>
		/// <para>
		/// To get a a serialized "snapshot" of all the SelectionStyle properties,
		/// call <see cref="StyleBase.Save" />.
		/// </para>
		/// </remarks>
		public override string ToString()
		{
			// Returns a fixed label rather than property values, so two styles with different
			// settings print the same way.
			return "(SelectionStyle)";
		}

	}
}
