using System;
using System.IO;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.Tools.CommandLineRefresher
{
	/// <summary>
	/// Exception output and the loading of the user's preferences.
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
	}
}
