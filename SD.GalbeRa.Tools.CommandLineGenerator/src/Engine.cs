using System;
using System.Text;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.GeneratorCore;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Class for generating away model code from a project
	/// </summary>
	public class Engine
	{
		#region Class Member Declarations
		/// <summary>
		/// Holds every line from the generator in memory. The caller reads it afterwards through
		/// GeneratorLog.
		/// </summary>
		private StringBuilder _log;
		private Generator _generatorProcess;
		#endregion

		#region Class Construction
		/// <summary>
		/// CTor which inits the engine object
		/// </summary>
		/// <param name="generatorProcess"></param>
		public Engine(Generator generatorProcess)
		{
			_log = new StringBuilder(4096);
			_generatorProcess = generatorProcess;
		}
		#endregion

		#region Methods
		/// <summary>Starts the generation process based on the given projectToGenerate and the given cycleTask. It will take the
		/// cycleTask and using that, it will combine the preset and templategroup it references and it will take the environment
		/// from the task as well. If not given or if the task is null, will use the defaults from the path. It will start
		/// the generation process.</summary>
		/// <param name="projectToGenerate">The project to generate the model for.</param>
		/// <param name="cycleTask">The cycle Task to perform</param>
		/// <remarks>This method doesn't attempt to load a project.</remarks>
		public void Start(Project projectToGenerate, CodeGenerationTaskBase cycleTask)
		{
			// Hooked up before the progress handlers and before Start, so that log lines from the
			// whole run are captured.
			_generatorProcess.LogLineHandler = LogLine;

			// The designer reads this output. "#NT: n" announces the task count and "*" marks each
			// finished task. Subtask progress is left silent so it does not mix into that stream.
			if(Startup.StartedFromDesigner)
			{
				_generatorProcess.TaskProgressInitHandler = delegate(int amount)
				{
					System.Console.WriteLine("\n#NT: {0}", amount);
				};
				_generatorProcess.TaskProgressTaskStartHandler = delegate(string taskName)
				{
					System.Console.WriteLine("\nExecuting task: {0}", taskName);
				};
				_generatorProcess.TaskProgressTaskCompletedHandler = delegate
				{
					System.Console.WriteLine("*");
				};
				// Empty handlers are assigned instead of null, so every handler the generator
				// might call is always set.
				_generatorProcess.SubTaskProgressInitHandler = delegate (int amount)
				{};
				_generatorProcess.SubTaskProgressTaskStartHandler = delegate(string taskName)
				{
				};
				_generatorProcess.SubTaskProgressTaskCompletedHandler = delegate
				{
				};
			}
			else
			{
				// Console mode prints "|" for each finished task and "." for each finished
				// subtask, which gives a progress trail on a single line.
				_generatorProcess.TaskProgressInitHandler = delegate(int amount)
				{
					System.Console.WriteLine("\nNumber of tasks to process: {0}", amount);
				};
				_generatorProcess.TaskProgressTaskStartHandler = delegate(string taskName)
				{
					System.Console.WriteLine("\nExecuting task: {0}", taskName);
				};
				_generatorProcess.TaskProgressTaskCompletedHandler = delegate
				{
					System.Console.Write("|");
				};
				_generatorProcess.SubTaskProgressInitHandler = delegate(int amount)
				{};
				_generatorProcess.SubTaskProgressTaskStartHandler = delegate(string taskName)
				{};
				_generatorProcess.SubTaskProgressTaskCompletedHandler = delegate
				{
					System.Console.Write(".");
				};
			}
			System.Console.WriteLine("Starting generation process of project: {0}, on {1}, {2}", projectToGenerate.ProjectName, DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
			// cycleTask must not be null here, because its CyclePreferences is read before
			// generation starts.
			System.Console.WriteLine("Target language: {0}. Target platform: {1}. Templategroup: {2}.", cycleTask.CyclePreferences.LanguageName, cycleTask.CyclePreferences.PlatformName, cycleTask.CyclePreferences.TemplateGroup);
			System.Console.WriteLine("Using preset: {0}", cycleTask.CyclePreferences.PresetName);
			// The third argument is true only when the task's output type is Tests.
			_generatorProcess.Start(cycleTask, CoreStateSingleton.GetInstance().ConfigurationSettings, (cycleTask.CyclePreferences.OutputType == CodeGenerationCycleOutputType.Tests));
			System.Console.WriteLine("\nGeneration process finished on {0}, {1}.", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
		}
		
		
		/// <summary>
		/// Logs the passed in line to the internal log store
		/// </summary>
		/// <param name="lineToLog">The line to log.</param>
		/// <param name="source">The source.</param>
		/// <param name="isVerboseMessage">if set to <c>true</c> [is verbose message].</param>
		/// <param name="appendNewLine">if set to <c>true</c> [append new line].</param>
		public void LogLine(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine)
		{
			string lineToOutput;
			if(appendNewLine)
			{
				lineToOutput = source + "::" + lineToLog + Environment.NewLine;
			}
			else
			{
				lineToOutput = source + "::" + lineToLog;
			}
			_log.Append(lineToOutput);
		}
		#endregion
		
		#region Class Property Definitions
		public string GeneratorLog { get { return _log.ToString(); } }
		#endregion
	}
}
