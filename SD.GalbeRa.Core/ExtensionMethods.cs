using System;
using System.Globalization;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Extension methods of the core.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Converts the counter specified to the string to append to a name to make it unique: nothing for 0 (the name without counter), 
		/// the number otherwise.
		/// </summary>
		/// <param name="counter">The counter.</param>
		/// <returns>the empty string if counter is 0 or less, otherwise the counter as string</returns>
		public static string PaddingCounterToString(this int counter)
		{
			return counter <= 0 ? string.Empty : counter.ToString(CultureInfo.InvariantCulture);
		}
	}
}
