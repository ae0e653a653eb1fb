using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EqualityComparers
{
	/// <summary>
	/// Equality comparer for element changed event arguments: equal if the type of change and the element involved are equal.
	/// </summary>
	/// <typeparam name="TChangeType">The type of the value which describes the change.</typeparam>
	/// <typeparam name="TElement">The type of the element.</typeparam>
	public class ElementChangedEventArgsComparer<TChangeType, TElement> : IEqualityComparer<ElementChangedEventArgs<TChangeType, TElement>>
	{
		/// <summary>
		/// Determines whether the two event arguments are equal.
		/// </summary>
		public bool Equals(ElementChangedEventArgs<TChangeType, TElement> x, ElementChangedEventArgs<TChangeType, TElement> y)
		{
			if((x == null) || (y == null))
			{
				return ReferenceEquals(x, y);
			}
			return EqualityComparer<TChangeType>.Default.Equals(x.TypeOfChange, y.TypeOfChange) &&
				   EqualityComparer<TElement>.Default.Equals(x.InvolvedElement, y.InvolvedElement);
		}


		/// <summary>
		/// Returns a hash code for the event arguments.
		/// </summary>
		public int GetHashCode(ElementChangedEventArgs<TChangeType, TElement> obj)
		{
			if(obj == null)
			{
				return 0;
			}
			return EqualityComparer<TChangeType>.Default.GetHashCode(obj.TypeOfChange) ^ EqualityComparer<TElement>.Default.GetHashCode(obj.InvolvedElement);
		}
	}
}
