using System;
using System.Reflection;

namespace SD.GalbeRa.Core.Exceptions
{
	/// <summary>
	/// Exception raised when an internal error occured: a situation which can't occur when the code works as intended.
	/// </summary>
	public class InternalErrorException : Exception
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="method">The method in which the error occured. Can be null.</param>
		/// <param name="errorMessage">The error message.</param>
		public InternalErrorException(MethodBase method, string errorMessage) 
			: base(string.Format("Internal Error Exception occured in: {0}.{1}: {2}", 
								 (method == null || method.DeclaringType == null) ? string.Empty : method.DeclaringType.FullName, 
								 method == null ? string.Empty : method.Name, errorMessage))
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="methodName">Name of the method in which the error occured.</param>
		/// <param name="className">Name of the class of that method.</param>
		/// <param name="errorMessage">The error message.</param>
		public InternalErrorException(string methodName, string className, string errorMessage)
			: base(string.Format("Internal Error Exception occured in: {0}.{1}: {2}", className, methodName, errorMessage))
		{
		}
	}
}
