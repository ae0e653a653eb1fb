using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.Util;
using ILOG.Diagrammer.Serialization;
using System.Security.Permissions;

namespace ILOG.Diagrammer {

    /// <summary>
    /// StyleBase is the base class for any style or appearance in Diagrammer.
    /// For example, <see cref="TextAppearance"/> describes how textual objects are displayed.
    /// <para>
    /// All these classes derive from this one which defines shared methods like cloning,
    /// locking (through <see cref="Freeze"/>), or notification (see <see cref="Changing"/> and
    /// <see cref="Changed"/>).
    /// </para>
    /// </summary>
    [Serializable]
    [DesignerSerializer(typeof(StyleBaseSerializer), typeof(ObjectXmlSerializerBase)),
    DesignerSerializer(typeof(StyleBaseCodeDomSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    public abstract class StyleBase : ICloneable, ISerializable {

        #region Constructor.

        /// <summary>Make a default <c>Style</c>.</summary>
        protected StyleBase() {}

        #endregion

        #region Events.

        /// <summary>
        /// Set by Freeze or by Mutable = false. Once set, property setters throw and new event
        /// subscriptions are silently ignored.
        /// </summary>
        private bool _freezed;
                
        /// <summary>This event is called when the style changed.</summary>
        /// <seealso cref="Changing"/>
        [LocalizedCategory("Behavior"),
        LocalizedDescription("StyleBase_ChangedDescription")]
        public event StyleChangeEventHandler Changed {
            add {
                // A frozen style never raises events, so subscriptions to it are dropped rather
                // than stored.
                if (!_freezed) {
                    // Counts Changed subscribers only; IsShared reads this count to tell whether
                    // more than one owner listens.
                    ++_eventHandlersCount;
                    _styleChangedEventHandler += value;
                }
            }
            remove {
                // Decrements even if the handler was never added, for example when it was ignored
                // because the style was frozen.
                --_eventHandlersCount;
                _styleChangedEventHandler -= value;
            }
        }

        /// <summary>This event is called when the style is going to change.</summary>
        [LocalizedDescription("StyleBase_ChangingDescription"),
        LocalizedCategory("Behavior")]
        public event StyleChangeEventHandler Changing {
            add {
                if (!_freezed) {
                    // Changing subscribers are not counted; only Changed takes part in sharing
                    // detection.
                    _styleChangingEventHandler += value;
                }
            }
            remove {
                _styleChangingEventHandler -= value;
            }
        }

        /// <summary>
        /// Handlers are not serialized, so a deserialized style starts with no listeners and a
        /// count of zero.
        /// </summary>
        [NonSerialized]
        private StyleChangeEventHandler _styleChangedEventHandler;

        [NonSerialized]
        private StyleChangeEventHandler _styleChangingEventHandler;

        /// <summary>
        /// This count is incremented each time a new event handler is registered for 
        /// <see cref="Changed"/> and decrement each time an event handler is removed 
        /// from <see cref="Changed"/>. 
        /// </summary>
        /// <remarks>
        /// A value greater than one means that several listeners share this style object,
        /// so changing the style may impact more than one graphic object.
        /// </remarks>
        [NonSerialized]
        private Int32 _eventHandlersCount;

        #endregion

        #region Public members.

        /// <summary>This method fires the <see cref="Changed"/> event.</summary>
        /// <seealso cref="Changed"/>
        internal void OnChanged(StyleChangeType type) {
            this.OnChanged(new StyleChangeEventArgs(type));
        }

        /// <summary>This method fires the <see cref="Changing"/> event.</summary>
        /// <seealso cref="Changing"/>
        internal void OnChanging(StyleChangeType type) {
            this.OnChanging(new StyleChangeEventArgs(type));
        }

        /// <summary>This method raises the <see cref="Changed"/> event and can be
        /// overriden.</summary>
        protected virtual void OnChanged(StyleChangeEventArgs args) {
            // Copies nothing before the null check; handlers are expected to be attached and
            // detached on the same thread.
            if (_styleChangedEventHandler != null) {
                _styleChangedEventHandler(this, args);
            }
        }

        /// <summary>This method raises the <see cref="Changing"/> event and can be
        /// overriden.</summary>
        protected virtual void OnChanging(StyleChangeEventArgs args) {
            if (_styleChangingEventHandler != null) {
                _styleChangingEventHandler(this, args);
            }
        }

        /// <summary>Returns a cloned copy of this object.</summary>
        public virtual Object Clone() {
            // MemberwiseClone copies the delegate fields too, so they are cleared below. Otherwise
            // the copy would notify the original's listeners.
            StyleBase s = (StyleBase)MemberwiseClone();
            // A clone is always mutable, even when cloned from a frozen style, so Clone is the way
            // to get an editable copy of a frozen default.
            s._freezed=false;
            s._styleChangingEventHandler = null;
            s._styleChangedEventHandler = null;
            // The clone starts unshared because its handler list is empty.
            s._eventHandlersCount = 0;
            return s;
        }

        /// <summary>
        /// Gets or sets a value determining
        /// if this object can be modified.
        /// </summary>
        /// <remarks>We use a negative form because we want the default constructor
        /// for the value type to return a mutable Style (most of the times we want to
        /// instantiate a Style object to change it's value and then set it to a Node
        /// instance).</remarks>
        /// <seealso cref="Freeze()" />
        [Browsable(false)]
        public bool Mutable {
            get {
                return !_freezed;
            }
            internal set {
                this._freezed = !value;
            }
        }

        /// <summary>Throw an error if this object is not mutable.</summary>
        /// <exception cref="System.InvalidOperationException">This object is not
        /// mutable.</exception>
        protected internal void CheckMutable() {
            if(!Mutable) {
                // Every property setter calls this first, so a frozen style throws before any
                // Changing event fires.
                throw new System.InvalidOperationException(
                    "You cannot change the properties because the object is not mutable.");
            }
        }

        /// <summary>Freeze this object to prevent any modification.</summary>
        public virtual void Freeze() {
            // Freezing is one-way from the public API; only the internal Mutable setter can clear
            // it. Listeners are dropped because a frozen style can no longer change.
            if (!this._freezed) {
                _styleChangingEventHandler = null;
                _styleChangedEventHandler = null;
                _eventHandlersCount = 0;	
                this._freezed=true;			    
            }
        }

        /// <summary>
        /// Determines if the current instance has more than one
        /// <see cref="Changed"/> listener, that is if it is shared.
        /// </summary>
        [Browsable(false)]
        public bool IsShared {
            get {
                // True only with two or more Changed listeners; one owner alone is not considered
                // shared.
                return _eventHandlersCount > 1;
            }
        }

        /// <summary>
        /// Restores only the frozen state; handlers and the count stay at their defaults.
        /// </summary>
        internal StyleBase(SerializationInfo info, StreamingContext context) {
            this._freezed=!info.GetBoolean("mutable");
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        internal virtual void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Stored in the positive form "mutable", so the constructor above negates it back.
            info.AddValue("mutable",!this._freezed);
        }

        [SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) {
            // Routes the interface call to the virtual internal method so subclasses add their
            // fields after the base ones.
            this.GetObjectData(info,context);
        }

        #endregion

    }
}
