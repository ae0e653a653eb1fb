using System;

namespace BRINENOR.Tools.Algorithmia.UtilityClasses
{
	/// <summary>
	/// General utility methods.
	/// </summary>
	public static class GeneralUtils
	{
		/// <summary>
		/// Determines whether the two values are equal: both null, or equal according to Equals.
		/// </summary>
		/// <param name="value1">The first value.</param>
		/// <param name="value2">The second value.</param>
		public static bool ValuesAreEqual(object value1, object value2)
		{
			if(value1 == null)
			{
				return value2 == null;
			}
			return value1.Equals(value2);
		}


		/// <summary>
		/// Performs the func specified, inside a lock on the sync root if the object the sync root belongs to is synchronized.
		/// </summary>
		/// <typeparam name="T">The type of the func's result.</typeparam>
		/// <param name="toPerform">The func to perform.</param>
		/// <param name="syncRoot">The sync root.</param>
		/// <param name="isSynchronized">If true, the func is performed inside a lock on the sync root.</param>
		/// <returns>The result of the func</returns>
		public static T PerformSyncedAction<T>(Func<T> toPerform, object syncRoot, bool isSynchronized)
		{
			if(isSynchronized)
			{
				lock(syncRoot)
				{
					return toPerform();
				}
			}
			return toPerform();
		}
	}
}
