using System;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core.Exceptions;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Commandified member which validates a new value with its validator before it's set. An invalid value isn't set: the validation 
	/// error is recorded in the error container for the member and a ValidationException is thrown.
	/// </summary>
	/// <typeparam name="TValue">The type of the value.</typeparam>
	/// <typeparam name="TChangeType">The type of the change type value used in the ValueChanged event.</typeparam>
	public class ValidatableMember<TValue, TChangeType> : CommandifiedMember<TValue, TChangeType>
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="memberName">The name of the member.</param>
		/// <param name="changeTypeValueToUse">The change type value to use in the ValueChanged event.</param>
		/// <param name="errorContainer">The error container of the class owning this member. Can be null.</param>
		/// <param name="initialValue">The initial value.</param>
		public ValidatableMember(string memberName, TChangeType changeTypeValueToUse, ErrorContainer errorContainer, TValue initialValue)
			: base(memberName, changeTypeValueToUse, errorContainer, initialValue)
		{
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the value. A new value is validated with ValidatorToUse first, including a check for duplicates.
		/// </summary>
		/// <exception cref="ValidationException">if the new value isn't valid</exception>
		public override TValue MemberValue
		{
			get { return base.MemberValue; }
			set
			{
				if(!BRINENOR.Tools.Algorithmia.UtilityClasses.GeneralUtils.ValuesAreEqual(base.MemberValue, value))
				{
					CoreUtils.Validate(value, base.MemberValue, this.ValidatorToUse, true, true, this.MemberName, this.ErrorContainer, false);
				}
				base.MemberValue = value;
			}
		}

		/// <summary>
		/// Gets or sets the validator to validate new values with. If null, every value is valid.
		/// </summary>
		public IValidator<TValue> ValidatorToUse { get; set; }
		#endregion
	}
}
