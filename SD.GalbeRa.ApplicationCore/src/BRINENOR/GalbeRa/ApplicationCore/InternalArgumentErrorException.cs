using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// exception raised when an internal error occured regarding arguments passed in to methods.
	/// </summary>
	public class InternalArgumentErrorException : System.ArgumentException
	{
		#region Class Member Declarations
		private string _methodName;
		private string _className;
		#endregion

		/// <summary>CTor</summary>
		public InternalArgumentErrorException(string methodName, string className, string errorMessage, string argument) : base(errorMessage, argument)
		{
			// The argument name passed to the constructor becomes ParamName on the base
			// ArgumentException.
			_methodName = methodName;
			_className = className;
		}

		
		/// <summary>Gets / sets the method name where the exception was raised</summary>
		public string MethodName
		{
			get {return _methodName;}
			set {_methodName = value;}
		}
		
		
		/// <summary>
		/// Gets / sets the class name where the exception was raised
		/// </summary>
		public string ClassName
		{
			get {return _className;}
			set {_className = value;}
		}

		
		/// <summary>
		/// Overridden
		/// </summary>
		public override string Message 
		{ 
			get 
			{
				// ArgumentException.Message already appends the parameter name when one is set, so
				// the argument can show up twice in this text.
				return string.Format("Internal Argument Error Exception occured in: {0}.{1} for argument {2}: {3}",
					_className, _methodName, base.ParamName, base.Message);
			}
		}

	}
}
