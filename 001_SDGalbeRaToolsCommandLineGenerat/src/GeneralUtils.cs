using System;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Exception output that switches format when the process was started from the designer.
	/// </summary>
	public static class GeneralUtils
	{
		/// <summary>
		/// Displays the given exception to the command line.
		/// </summary>
		/// <param name="ex">Exception to display</param>
		public static void DisplayException(Exception ex)
		{
			// In designer mode, the exception block marked with #ES and #EE is written first. The
			// colored console report below is then written as well.
			if(Startup.StartedFromDesigner)
			{
				// format it differently
				FormatExceptionForDesigner(ex);
			}
			ConsoleColor oldColor = Console.ForegroundColor;
			Console.ForegroundColor = ConsoleColor.Red;
			Console.WriteLine("\n=====================");
			Console.WriteLine("Exception caught.");
			Console.WriteLine("=====================");
			Console.ForegroundColor = oldColor;
			Console.WriteLine("Message: {0}", ex.Message);
			Console.WriteLine("Source: {0}", ex.Source);
			Console.WriteLine("Stack trace:\n{0}\n", ex.StackTrace);
			// Inner exceptions are printed recursively, each one enclosed in dashed lines, so
			// nesting depth shows as repeated headers.
			if(ex.InnerException != null)
			{
				Console.Write("Inner exception:-----------------------");
				DisplayException(ex.InnerException);
				Console.WriteLine("---------------------------------------");
			}
		}
		
		
		private static void FormatExceptionForDesigner(Exception ex)
		{
			if(ex==null)
			{
				return;
			}
			// #ES and #EE enclose the whole exception chain so it can be pulled out of the rest of
			// the console output. Inner exceptions are walked in a loop inside these markers.
			Console.WriteLine("#ES");
			Console.WriteLine("Exception: {0}\n{1}\nStack trace:\n{2}\n", ex.GetType().FullName, ex.Message, ex.StackTrace);
			Exception innerEx = ex.InnerException;
			while(innerEx!=null)
			{
				Console.WriteLine("Inner exception:--------------------");
				Console.WriteLine("Exception: {0}\n{1}\nStack trace:\n{2}\n", innerEx.GetType().FullName, innerEx.Message, innerEx.StackTrace);
				innerEx = innerEx.InnerException;
			}
			Console.WriteLine("#EE");
		}
	}
}
