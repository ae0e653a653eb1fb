using System;

namespace BRINENOR.GalbeRa.ApplicationCore.Exceptions
{
	/// <summary>
	/// An exception which is thrown to signal the caller to abort the execution of the current template.
	/// </summary>
	public class TemplateAbortException : Exception
	{
		/// <summary>
		/// CTor
		/// </summary>
		public TemplateAbortException() : base()
		{
		}
	}
}
