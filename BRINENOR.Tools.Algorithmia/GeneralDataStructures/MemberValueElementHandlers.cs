using System;
using System.Collections;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Handler of the event which signals that an element has been changed.
	/// </summary>
	public delegate void MemberValueElementChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// Handler of the event which signals that an element has been removed.
	/// </summary>
	public delegate void MemberValueElementRemovedHandler(object sender, EventArgs e);


	/// <summary>
	/// Extension methods to raise the events with the member value element handlers, and to split pairs.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Raises the event with the handler specified, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		public static void RaiseEvent(this MemberValueElementChangedHandler handler, object sender)
		{
			handler?.Invoke(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Raises the event with the handler specified, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		public static void RaiseEvent(this MemberValueElementRemovedHandler handler, object sender)
		{
			handler?.Invoke(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Splits the pairs specified: the first value of each pair is added to values1, the second value to values2, in the order of the pairs.
		/// </summary>
		/// <param name="pairs">The pairs to split. Can be null, in which case nothing is added.</param>
		/// <param name="values1">The list to add the first values to. Its element type has to accept the first values.</param>
		/// <param name="values2">The list to add the second values to. Its element type has to accept the second values.</param>
		public static void SplitPairs<TValue1, TValue2>(this IEnumerable<Pair<TValue1, TValue2>> pairs, IList values1, IList values2)
		{
			if(pairs == null)
			{
				return;
			}
			foreach(Pair<TValue1, TValue2> pair in pairs)
			{
				values1.Add(pair.Value1);
				values2.Add(pair.Value2);
			}
		}
	}
}
