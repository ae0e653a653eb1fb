using System;
using BRINENOR.GalbeRa.ApplicationCore.Tasks;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Exception thrown when a taskgroup / element group doesn't comply with the filter rules of another taskgroup/elementgroup
	/// </summary>
	public class TaskGroupFilterException : System.ApplicationException
	{
        #region Class Member Declarations
		private TaskGroupElement _violatingElement;
		#endregion

		/// <summary>CTor</summary>
		public TaskGroupFilterException(string message, TaskGroupElement violatingElement) : base(message)
		{
			// The violating element may be null and can be replaced later through the setter.
			_violatingElement = violatingElement;
		}
				

		/// <summary>
		/// Gets / sets the violating element field value. 
		/// </summary>
		public TaskGroupElement ViolatingElement
		{
			get {return _violatingElement;}
			set {_violatingElement = value;}
		}
	}
}
