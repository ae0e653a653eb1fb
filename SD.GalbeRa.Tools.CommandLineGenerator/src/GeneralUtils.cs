using System;
using System.IO;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Exception output that switches format when the process was started from the designer, and the loading of the user's preferences.
	/// </summary>
	public static class GeneralUtils
	{
		/// <summary>
		/// Loads the active user's preferences from the preferences file the designer saves in the GalbeRa folder of the user's application data
		/// folder. Without that file the default preferences are returned.
		/// </summary>
		/// <returns>the preferences of the user</returns>
		public static UserConfiguration LoadPreferences()
		{
			var toReturn = new UserConfiguration();
			string preferencesFilename = Path.Combine(ApplicationUtils.GetProfileRootFolder(), ApplicationConstants.PreferencesFilename);
			if(File.Exists(preferencesFilename))
			{
				using(var reader = XmlUtils.CreateXmlReader(preferencesFilename))
				{
					toReturn.DeserializeFromReader(reader);
				}
			}
			return toReturn;
		}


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
