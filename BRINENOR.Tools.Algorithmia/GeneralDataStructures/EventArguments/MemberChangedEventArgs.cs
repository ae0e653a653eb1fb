using System;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments
{
	/// <summary>
	/// Event arguments for an event which signals that the value of a member has changed.
	/// </summary>
	/// <typeparam name="TChangeType">The type of the value which describes the change.</typeparam>
	/// <typeparam name="TMemberValue">The type of the member's value.</typeparam>
	public class MemberChangedEventArgs<TChangeType, TMemberValue> : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MemberChangedEventArgs{TChangeType, TMemberValue}"/> class.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="originalValue">The value the member had before the change.</param>
		/// <param name="newValue">The value the member has after the change.</param>
		public MemberChangedEventArgs(TChangeType typeOfChange, TMemberValue originalValue, TMemberValue newValue)
		{
			this.TypeOfChange = typeOfChange;
			this.OriginalValue = originalValue;
			this.NewValue = newValue;
		}

		/// <summary>
		/// Gets the type of change.
		/// </summary>
		public TChangeType TypeOfChange { get; private set; }

		/// <summary>
		/// Gets the value the member had before the change.
		/// </summary>
		public TMemberValue OriginalValue { get; private set; }

		/// <summary>
		/// Gets the value the member has after the change.
		/// </summary>
		public TMemberValue NewValue { get; private set; }
	}
}
