using System;

namespace BRINENOR.Tools.Algorithmia.UtilityClasses
{
	/// <summary>
	/// Methods which verify arguments and throw the matching exception if an argument isn't valid.
	/// </summary>
	public static class ArgumentVerifier
	{
		/// <summary>
		/// Throws an ArgumentNullException if the value specified is null.
		/// </summary>
		/// <param name="value">The value of the argument.</param>
		/// <param name="argumentName">Name of the argument.</param>
		public static void CantBeNull(object value, string argumentName)
		{
			if(value == null)
			{
				throw new ArgumentNullException(argumentName);
			}
		}


		/// <summary>
		/// Throws an ArgumentException with the error specified if the func specified returns false for the value specified.
		/// </summary>
		/// <typeparam name="T">The type of the value.</typeparam>
		/// <param name="checkFunc">The func which checks the value.</param>
		/// <param name="value">The value of the argument.</param>
		/// <param name="error">The error to report.</param>
		public static void ShouldBeTrue<T>(Func<T, bool> checkFunc, T value, string error)
		{
			if(!checkFunc(value))
			{
				throw new ArgumentException(error);
			}
		}
	}
}
