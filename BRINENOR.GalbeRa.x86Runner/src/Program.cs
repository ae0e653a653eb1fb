/*
 * Prints a banner, then loads GalbeRa.exe from this launcher's folder and calls its non-public
 * static Main through reflection, passing the command-line arguments through.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace BRINENOR.GalbeRa.x86Runner
{
	///<summary>
	/// Main program stub.
	///</summary>
	class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Console.WriteLine("GalbeRa x86 32bit enforcer for GalbeRa's designer exe.");
			Console.WriteLine("Use this .exe to force GalbeRa.exe to run under 32bit on a 64bit OS.");

			// Application.StartupPath is used rather than the current directory, so GalbeRa.exe
			// must sit beside this launcher.
			string galbeRaExe = Path.Combine(Application.StartupPath, "GalbeRa.exe");
			Console.WriteLine("Trying to load and execute: {0}", galbeRaExe);

			MethodInfo main = Assembly.LoadFile(galbeRaExe).GetType("SD.GalbeRa.Gui.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			// The instance is null because Main is static, and args is wrapped in an object array
			// so it is passed as Main's single string[] parameter.
			main.Invoke(null, new object[] { args });
		}
	}
}
