using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// exception raised when an internal error occured.
	/// </summary>
	public class InternalErrorException : System.Exception
	{
		#region Class Member Declarations
		private string _methodName;
		private string _className;
		#endregion

		/// <summary>CTor</summary>
		public InternalErrorException(string methodName, string className, string errorMessage) : base(errorMessage)
		{
			// Both names may be null; Message then shows empty parts, e.g. ".: text".
			_methodName = methodName;
			_className = className;
		}


		/// <summary>Gets / sets the method name where the exception was raised.</summary>
		public string MethodName
		{
			get {return _methodName;}
			set {_methodName = value;}
		}
		

		/// <summary>Gets / sets the class name where the exception was raised.</summary>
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
			// Message is rebuilt on every read, so later changes to ClassName or MethodName show
			// up in it; base.Message is the original errorMessage.
			get {return string.Format("Internal Error Exception occured in: {0}.{1}: {2}", _className, _methodName, base.Message);}
		}
	}
}
