using System;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Member of a class whose value is set through a command, so setting the value can be undone and redone. Raises ValueChanged when the value
	/// changes. If bound, it also signals changes and removal of the element held as value.
	/// </summary>
	/// <typeparam name="TValue">The type of the value.</typeparam>
	/// <typeparam name="TChangeType">The type of the value which describes the change in the ValueChanged event.</typeparam>
	public class CommandifiedMember<TValue, TChangeType>
	{
		#region Class Member Declarations
		private TValue _memberValue;
		private bool _boundToElementChanged, _boundToElementRemoved;
		#endregion

		#region Events
		/// <summary>
		/// Raised when the value has changed, and, if bound with BindToElementChanged, when the element held as value signals it has changed.
		/// </summary>
		public event EventHandler<MemberChangedEventArgs<TChangeType, TValue>> ValueChanged;

		/// <summary>
		/// Raised, if bound with BindToElementRemoved, when the element held as value signals it has been removed.
		/// </summary>
		public event EventHandler ValueElementRemoved;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandifiedMember{TValue, TChangeType}"/> class, with the default value of TValue as value.
		/// </summary>
		/// <param name="memberName">The name of the member.</param>
		/// <param name="changeTypeValueToUse">The change type value to use in the ValueChanged event.</param>
		public CommandifiedMember(string memberName, TChangeType changeTypeValueToUse)
			: this(memberName, changeTypeValueToUse, null, default(TValue))
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="CommandifiedMember{TValue, TChangeType}"/> class.
		/// </summary>
		/// <param name="memberName">The name of the member.</param>
		/// <param name="changeTypeValueToUse">The change type value to use in the ValueChanged event.</param>
		/// <param name="initialValue">The initial value.</param>
		public CommandifiedMember(string memberName, TChangeType changeTypeValueToUse, TValue initialValue)
			: this(memberName, changeTypeValueToUse, null, initialValue)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="CommandifiedMember{TValue, TChangeType}"/> class.
		/// </summary>
		/// <param name="memberName">The name of the member.</param>
		/// <param name="changeTypeValueToUse">The change type value to use in the ValueChanged event.</param>
		/// <param name="errorContainer">The error container of the class owning this member. Can be null.</param>
		/// <param name="initialValue">The initial value.</param>
		public CommandifiedMember(string memberName, TChangeType changeTypeValueToUse, ErrorContainer errorContainer, TValue initialValue)
		{
			this.MemberName = memberName;
			this.ChangeTypeValueToUse = changeTypeValueToUse;
			this.ErrorContainer = errorContainer;
			_memberValue = initialValue;
		}


		/// <summary>
		/// Sets the value without a command and without raising ValueChanged. Used for initialization, e.g. during deserialization.
		/// </summary>
		/// <param name="value">The value.</param>
		public void SetInitialValue(TValue value)
		{
			this.OnBeforeMemberValueSet(value);
			this.UnbindFromValue();
			_memberValue = value;
			this.BindToValue();
			this.OnAfterMemberValueSet();
		}


		/// <summary>
		/// Binds to the HasBeenChanged event of the value, if it implements INotifyAsChanged. A change of the value is then signalled with ValueChanged.
		/// </summary>
		public void BindToElementChanged()
		{
			if(_boundToElementChanged)
			{
				return;
			}
			_boundToElementChanged = true;
			var valueAsChangeable = _memberValue as INotifyAsChanged;
			if(valueAsChangeable != null)
			{
				valueAsChangeable.HasBeenChanged += this.MemberValue_HasBeenChanged;
			}
		}


		/// <summary>
		/// Unbinds from the HasBeenChanged event of the value.
		/// </summary>
		public void UnbindFromElementChanged()
		{
			var valueAsChangeable = _memberValue as INotifyAsChanged;
			if(_boundToElementChanged && (valueAsChangeable != null))
			{
				valueAsChangeable.HasBeenChanged -= this.MemberValue_HasBeenChanged;
			}
			_boundToElementChanged = false;
		}


		/// <summary>
		/// Binds to the HasBeenRemoved event of the value, if it implements INotifyAsRemoved. A removal of the value is then signalled with ValueElementRemoved.
		/// </summary>
		public void BindToElementRemoved()
		{
			if(_boundToElementRemoved)
			{
				return;
			}
			_boundToElementRemoved = true;
			var valueAsRemovable = _memberValue as INotifyAsRemoved;
			if(valueAsRemovable != null)
			{
				valueAsRemovable.HasBeenRemoved += this.MemberValue_HasBeenRemoved;
			}
		}


		/// <summary>
		/// Unbinds from the HasBeenRemoved event of the value.
		/// </summary>
		public void UnbindFromElementRemoved()
		{
			var valueAsRemovable = _memberValue as INotifyAsRemoved;
			if(_boundToElementRemoved && (valueAsRemovable != null))
			{
				valueAsRemovable.HasBeenRemoved -= this.MemberValue_HasBeenRemoved;
			}
			_boundToElementRemoved = false;
		}


		/// <summary>
		/// Called before a new value is set.
		/// </summary>
		/// <param name="value">The new value.</param>
		protected virtual void OnBeforeMemberValueSet(TValue value)
		{
		}


		/// <summary>
		/// Called after a new value has been set.
		/// </summary>
		protected virtual void OnAfterMemberValueSet()
		{
		}


		/// <summary>
		/// Sets the value and raises ValueChanged. Called by the command which sets the value and by its undo.
		/// </summary>
		private void PerformSetValue(TValue value)
		{
			TValue originalValue = _memberValue;
			this.OnBeforeMemberValueSet(value);
			this.UnbindFromValue();
			_memberValue = value;
			this.BindToValue();
			this.OnAfterMemberValueSet();
			this.ValueChanged?.Invoke(this, new MemberChangedEventArgs<TChangeType, TValue>(this.ChangeTypeValueToUse, originalValue, value));
		}


		private void BindToValue()
		{
			if(_boundToElementChanged && (_memberValue is INotifyAsChanged))
			{
				((INotifyAsChanged)_memberValue).HasBeenChanged += this.MemberValue_HasBeenChanged;
			}
			if(_boundToElementRemoved && (_memberValue is INotifyAsRemoved))
			{
				((INotifyAsRemoved)_memberValue).HasBeenRemoved += this.MemberValue_HasBeenRemoved;
			}
		}


		private void UnbindFromValue()
		{
			if(_boundToElementChanged && (_memberValue is INotifyAsChanged))
			{
				((INotifyAsChanged)_memberValue).HasBeenChanged -= this.MemberValue_HasBeenChanged;
			}
			if(_boundToElementRemoved && (_memberValue is INotifyAsRemoved))
			{
				((INotifyAsRemoved)_memberValue).HasBeenRemoved -= this.MemberValue_HasBeenRemoved;
			}
		}


		private void MemberValue_HasBeenChanged(object sender, EventArgs e)
		{
			this.ValueChanged?.Invoke(this, new MemberChangedEventArgs<TChangeType, TValue>(this.ChangeTypeValueToUse, _memberValue, _memberValue));
		}


		private void MemberValue_HasBeenRemoved(object sender, EventArgs e)
		{
			this.ValueElementRemoved?.Invoke(this, EventArgs.Empty);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the value. Setting a value which differs from the current value is done through a command, so it can be undone.
		/// </summary>
		public virtual TValue MemberValue
		{
			get { return _memberValue; }
			set
			{
				if(GeneralUtils.ValuesAreEqual(_memberValue, value))
				{
					return;
				}
				TValue originalValue = _memberValue;
				CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(new Command<TValue>(() => this.PerformSetValue(value), () => this.PerformSetValue(originalValue),
																							string.Format("Set '{0}' to '{1}'", this.MemberName, value)));
			}
		}

		/// <summary>
		/// Gets the name of the member.
		/// </summary>
		protected string MemberName { get; private set; }

		/// <summary>
		/// Gets the change type value used in the ValueChanged event.
		/// </summary>
		protected TChangeType ChangeTypeValueToUse { get; private set; }

		/// <summary>
		/// Gets the error container of the class owning this member. Can be null.
		/// </summary>
		protected ErrorContainer ErrorContainer { get; private set; }
		#endregion
	}
}
