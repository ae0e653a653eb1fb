using System;
using System.Resources;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Design;

namespace ILOG.Diagrammer.Graphic 
{
	/// <summary>
	/// Represents a definition of a <see cref="GridPanel"/>'s column or row.
	/// </summary>
	/// <preliminary/>
	public sealed class GridElement {

		private float _size;
		private float _position;
		private float _realSize;
		private GridUnitType _type;
		private GridElementCollection _owner;
		private HashSet _objects;

		/// <summary>
		/// Initializes a new instance of the <see cref="GridElement"/> class
        /// with <see cref="Size"/> 100 and <see cref="UnitType"/>
        /// <see cref="GridUnitType.Elastic"/>.
		/// </summary>
		public GridElement() : this(GridUnitType.Elastic, 100) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="GridElement"/> class
        /// with the specified size and unit type.
		/// </summary>
		/// <param name="type">The length unit of this element.</param>
		/// <param name="size">The size of this element in <paramref name="type"/> units.</param>
		public GridElement(GridUnitType type, float size) {
			_size = size;
			_type = type;
		}

		/// <summary>
		/// Copies only the unit and size. The clone has no owner, location or objects.
		/// </summary>
		internal GridElement Clone() {
			return new GridElement(_type, _size);
		}

		/// <summary>
		/// Changing owner drops the object set.
		/// </summary>
		internal void SetGrid(GridElementCollection owner) {
			_owner = owner;
			_objects = null;
		}

		/// <summary>
		/// Returns the values stored by the last ComputeSizes; both are zero before any layout.
		/// </summary>
		internal void GetLocation(out float position, out float size) {
			position = _position;
			size = _realSize;
		}

		internal void SetLocation(float position, float size) {
			_position = position;
			_realSize = size;
		}

		/// <summary>
		/// Gets or sets the desired size of the grid element.
		/// Units are defined by <see cref="UnitType"/>.
		/// </summary>
		/// <remarks>
		/// If <see cref="UnitType"/> is <see cref="GridUnitType.AutoSize"/>,
        /// the <see cref="Size"/> value is meaningless and the real computed
        /// size after a call to <see cref="GridPanel.ComputeSizes"/> or
        /// equivalent is available through <see cref="InternalSize"/>.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
        /// Value is less than zero. </exception>
		[DefaultValue(100f)]
		[LocalizedDescription("GridElement_SizeDescription")]
		[Localizable(true)]
		public float Size {
			get { return _size; }
			set {
			    if (value < 0) {
			        throw new ArgumentOutOfRangeException("value",
					    "Grid Column size cannot be negative.");
			    }
           	    // The owner is told before and after the change, and nothing is raised when the
           	    // value is unchanged.
           	    if (_size != value) {
           			OnGridElementChanging();
           			_size = value;
           			OnGridElementChanged();
           		}
			}
		}

		/// <summary>
		/// Gets or sets the actual size of the grid element.
		/// </summary>
		/// <remarks>
		/// This value is not browsable and should only be used by
		/// internal methods. It is set without raising change notifications.
		/// </remarks>
		[Browsable(false)]
		internal float InternalSize {
			// Shares its field with Size, so writing here changes Size with no range check and no
			// notifications. AutoSize layout stores its computed size here.
			get { return _size; }
			set { _size = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="GridUnitType">GridUnitType</see> of the
        /// <see cref="Size"/>.
		/// </summary>
		/// <remarks>
		/// This property defines the unit of lengths that are used to determine
        /// the position of this grid element. Various subclass of GridPanel
		/// may also implicitly use UnitType to compute values for the
        /// <see cref="InternalSize"/> that are then used internally.
		/// </remarks>
		[Localizable(true)]
		[LocalizedDescription("GridElement_UnitTypeDescription")]
		[DefaultValue(GridUnitType.Elastic)]
		public GridUnitType UnitType {
			get { return _type; }
			set {
				if (_type != value) {
					OnGridElementChanging();
					_type = value;
					OnGridElementChanged();
				}
			}
		}

		private void OnGridElementChanging() {
			if (_owner != null) {
				_owner.OnGridElementChanging();
			}
		}

		private void OnGridElementChanged() {
			if (_owner != null) {
				_owner.OnGridElementChanged();
			}
		}

		internal GridElementCollection Owner {
			get {
				return _owner;
			}
		}

		internal ICollection Objects {
			get { return _objects; }
		}

		/// <summary>
		/// The set is created on first use and is null while the element has no objects.
		/// </summary>
		internal void AddObject(GraphicObject obj) {
			if (_objects == null) {
				_objects = new HashSet();
			}
			_objects.Add(obj);
		}

		internal void RemoveObject(GraphicObject obj) {
			// Must follow an AddObject on this element. An emptied set is reset to null, matching
			// the state before any AddObject.
			_objects.Remove(obj);
			if (_objects.Count == 0) {
				_objects = null;
			}
		}

		internal void InvalidateObjects() {
			_objects = null;
		}

	}

}
