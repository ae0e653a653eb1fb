using System;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Subclass of a CommandifiedMember which forwards a FieldElementChanged event of share tracking to the binder / controller of the object.
	/// </summary>
	internal class CommandifiedFieldElementMember<TChangeType> : CommandifiedMember<FieldElement, TChangeType>
	{
		#region Events
		/// <summary>
		/// Re-raised from whichever FieldElement the member holds at that moment, so subscribers
		/// don't have to rehook when the value changes.
		/// </summary>
		internal event EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>> FieldElementChanged;
		#endregion

		#region Constructors
		internal CommandifiedFieldElementMember(string memberName, TChangeType changeTypeValueToUse) : this(memberName, changeTypeValueToUse, null, null)
		{
		}


		internal CommandifiedFieldElementMember(string memberName, TChangeType changeTypeValueToUse, ErrorContainer loggedErrors, FieldElement initialValue):
			base(memberName, changeTypeValueToUse, loggedErrors, initialValue)
		{
		}
		#endregion


		/// <summary>
		/// Called before the member value is set. Removes event hooks. 
		/// </summary>
		/// <param name="value">The value.</param>
		protected override void OnBeforeMemberValueSet(FieldElement value)
		{
			base.OnBeforeMemberValueSet(value);
			// The unhook is also done when the same instance is set again, as the after-set step
			// subscribes it again.
			if(this.MemberValue == null)
			{
				return;
			}
			// The handler is detached from the old value before it is replaced, so a field that is
			// no longer held cannot raise events through this member.
			this.MemberValue.FieldElementChanged -= this.MemberValue_FieldElementChanged;
		}


		/// <summary>
		/// Called after the member value is set. Adds events hooks. 
		/// </summary>
		protected override void OnAfterMemberValueSet()
		{
			base.OnAfterMemberValueSet();
			if(this.MemberValue != null)
			{
				// Paired with the unhook in OnBeforeMemberValueSet, so at most one field has this
				// handler attached at a time.
				this.MemberValue.FieldElementChanged += this.MemberValue_FieldElementChanged;
			}
		}

		#region Event handlers
		private void MemberValue_FieldElementChanged(object sender, ElementChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			this.FieldElementChanged.RaiseEvent(sender, e);
		}
		#endregion
	}
}
