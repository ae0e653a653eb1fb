using System;
using System.IO;

namespace Tests.Shared
{
	/// <summary>
	/// Test scaffolding of the test projects of the command line tools.
	/// </summary>
	internal static class ConsoleOutput
	{
		/// <summary>
		/// Runs toRun with the console output captured in output.
		/// </summary>
		/// <returns>the value toRun returned</returns>
		internal static int RunCapturingOutput(Func<int> toRun, out string output)
		{
			var originalOut = Console.Out;
			var writer = new StringWriter();
			Console.SetOut(writer);
			try
			{
				return toRun();
			}
			finally
			{
				Console.SetOut(originalOut);
				output = writer.ToString();
			}
		}
	}
}
