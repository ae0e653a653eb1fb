using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.GeneratorCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Entry point of the command line code generator. Generates the source code of a project, either with the code generation tasks stored in the
	/// project or with the tasks given on the command line. When started from the designer (-d) the output is in the form the designer reads:
	/// "#NT:" and "*" for the progress, #LS/#LE around the log, #VPS/#VPE around the VS.NET project files to reload and #ES/#EE around exceptions;
	/// the exit code is 0 when the code was generated, 1 on an error and 2 when the project isn't valid.
	/// </summary>
	public static class Startup
	{
		#region Constants
		private const int ExitCodeSuccess = 0;
		private const int ExitCodeError = 1;
		private const int ExitCodeProjectNotValid = 2;
		#endregion

		[STAThread]
		static int Main(string[] args)
		{
			Console.WriteLine("GalbeRa Command line code generator.");
			Console.WriteLine("Generates the source code of a GalbeRa project on the command line.");
			CommandLineArgs commandLineArgs = new CommandLineParser().Parse(args);
			if((commandLineArgs == null) || string.IsNullOrEmpty(commandLineArgs.ProjectFile))
			{
				DisplayUsage();
				return ExitCodeError;
			}
			try
			{
				Console.WriteLine("Initializing...");
				Action<string, string> messenger = (message, caption) => Console.WriteLine("{0}:: {1}", caption, message);
				// initialize the core state singleton. Without a valid license it isn't initialized, and we stop.
				CoreStateSingleton.GetInstance().Initialize(Application.StartupPath, messenger, messenger, messenger);
				if(!CoreStateSingleton.GetInstance().IsInitialized)
				{
					return ExitCodeError;
				}
			}
			catch(Exception ex)
			{
				GeneralUtils.DisplayException(ex);
				return ExitCodeError;
			}
			return GenerateCode(commandLineArgs, Application.StartupPath);
		}


		/// <summary>
		/// Generates the code for the project and tasks in the command line arguments specified. Runs after the core state has been initialized.
		/// </summary>
		/// <param name="commandLineArgs">The command line arguments.</param>
		/// <param name="startupPath">The folder the application runs from, which holds its configuration file and the folders it names.</param>
		/// <returns>the exit code: 0 if the code was generated, 1 if an error occurred or a task's settings aren't valid, 2 if the project isn't valid</returns>
		public static int GenerateCode(CommandLineArgs commandLineArgs, string startupPath)
		{
			StartedFromDesigner = commandLineArgs.StartedFromDesigner;
			try
			{
				// validation errors are reported as correctable messages; print them.
				MessageManagerSingleton.GetInstance().CorrectableMessageDispatched += Startup_CorrectableMessageDispatched;
				// load the application settings from this executable's own .config file
				Configuration configFile = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
				CoreStateSingleton.GetInstance().ConfigurationSettings = new ApplicationConfiguration(configFile, startupPath);
				CoreStateSingleton.GetInstance().LoadObjectsAndConfigData();
				UserConfiguration userConfig = GeneralUtils.LoadPreferences();
				CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => userConfig;
				Console.WriteLine("Initialization complete.\nLoading project '{0}'", commandLineArgs.ProjectFile);

				Project currentProject = Project.Load(commandLineArgs.ProjectFile);
				if(currentProject == null)
				{
					throw new ApplicationException(string.Format("Project '{0}' could not be loaded, file not found?", commandLineArgs.ProjectFile));
				}
				if(commandLineArgs.StartedFromDesigner && (commandLineArgs.OriginalProjectFile.Length > 0))
				{
					// the designer passes a copy of the project; folders relative to the project are relative to the original.
					currentProject.Properties.ProjectLocationPathFilename = commandLineArgs.OriginalProjectFile;
				}
				CoreStateSingleton.GetInstance().CurrentProjectRetrievalFunc = () => currentProject;
				Console.WriteLine("Project '{0}' loaded successfully from file '{1}'.", currentProject.ProjectName, commandLineArgs.ProjectFile);

				// refresh the templates, tasks and presets in memory, with the additional folders of the preferences and the project.
				CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(userConfig, currentProject);

				Console.WriteLine("Validating project...");
				if(!currentProject.ValidateAndOptionallyAdjustMetaData(false))
				{
					Console.WriteLine("Project '{0}' isn't valid. Please validate the project in the designer and correct the errors.", currentProject.ProjectName);
					return ExitCodeProjectNotValid;
				}
				Console.WriteLine("Project validation successful.");

				var log = new StringBuilder();
				var vsNetProjectFilesCreated = new List<string>();
				bool allTasksValid = true;
				foreach(var task in BuildTasks(currentProject, commandLineArgs))
				{
					if(!task.IsValid)
					{
						Console.WriteLine("Skipped the code generation task for '{0}': its language, platform, template group or preset isn't valid.", task.SourceName);
						allTasksValid = false;
						continue;
					}
					if(!task.IsEnabled)
					{
						continue;
					}
					if(commandLineArgs.ClearDestinationFolders)
					{
						// the folder as the generator resolves it: relative to the project file, '\' read as the platform's separator.
						ClearFolder(currentProject.MakeFolderAbsolute(task.CyclePreferences.DestinationRootFolder).Replace('\\', Path.DirectorySeparatorChar));
					}
					var generator = new Generator();
					var engine = new Engine(generator);
					engine.Start(currentProject, task);
					log.Append(engine.GeneratorLog);
					vsNetProjectFilesCreated.AddRange(generator.VSNetProjectFilesCreated);
				}
				WriteLogAndProjectFiles(log.ToString(), vsNetProjectFilesCreated, commandLineArgs.LogFile);
				return allTasksValid ? ExitCodeSuccess : ExitCodeError;
			}
			catch(Exception ex)
			{
				GeneralUtils.DisplayException(ex);
				return ExitCodeError;
			}
			finally
			{
				MessageManagerSingleton.GetInstance().CorrectableMessageDispatched -= Startup_CorrectableMessageDispatched;
			}
		}


		/// <summary>
		/// Builds the code generation tasks to run. Without tasks on the command line these are the project's own source code tasks. Otherwise it's
		/// per task on the command line the task of the model named (the entity model if the name is empty), or for -a a new additional task for that
		/// model, with the settings given on the command line applied to its cycle preferences.
		/// </summary>
		/// <param name="currentProject">The project to generate the code of.</param>
		/// <param name="commandLineArgs">The command line arguments.</param>
		/// <returns>the tasks to run, in the order to run them</returns>
		private static List<CodeGenerationTaskBase> BuildTasks(Project currentProject, CommandLineArgs commandLineArgs)
		{
			var projectTasks = currentProject.GetAllCodeGenerationTasksForOutputType(CodeGenerationCycleOutputType.SourceCode);
			if(commandLineArgs.UseProjectTasksWithoutAdjustments)
			{
				return projectTasks;
			}
			var toReturn = new List<CodeGenerationTaskBase>();
			foreach(var cycleTaskArgs in commandLineArgs.CycleTaskArgs)
			{
				string modelName = cycleTaskArgs.ModelName;
				// the main task of the model: a derived model's task has the model's name as source name.
				var modelTask = projectTasks.FirstOrDefault(t => !t.IsAdditionalCycleTask &&
																 ((modelName.Length == 0) ? (t is EntityModelCodeGenerationTask) 
																						  : ((t is DerivedModelCodeGenerationTask) && (t.SourceName == modelName))));
				if(modelTask == null)
				{
					throw new ApplicationException(string.Format("The project has no model named '{0}'.", modelName));
				}
				CodeGenerationTaskBase task = modelTask;
				if(cycleTaskArgs.IsAdditionalTask)
				{
					if(modelName.Length == 0)
					{
						task = new EntityModelCodeGenerationTask(modelTask.CyclePreferences.Clone(), currentProject, true);
					}
					else
					{
						task = new DerivedModelCodeGenerationTask(currentProject.DerivedModels.First(dm => dm.Name == modelName), modelTask.CyclePreferences.Clone(), currentProject)
							   {
								   IsAdditionalCycleTask = true
							   };
					}
				}
				ApplyCycleTaskArguments(task.CyclePreferences, cycleTaskArgs);
				task.SignalCyclePreferenceChange();
				toReturn.Add(task);
			}
			return toReturn;
		}


		/// <summary>
		/// Applies the settings given on the command line for a task to the task's cycle preferences. Settings not given are left as they are.
		/// </summary>
		private static void ApplyCycleTaskArguments(CodeGenerationCyclePreferences toUpdate, CycleTaskCommandArgs cycleTaskArgs)
		{
			if(cycleTaskArgs.RootNamespace.Length > 0)
			{
				toUpdate.RootNamespace = cycleTaskArgs.RootNamespace;
			}
			if(cycleTaskArgs.LanguageName.Length > 0)
			{
				toUpdate.LanguageName = cycleTaskArgs.LanguageName;
			}
			if(cycleTaskArgs.PlatformName.Length > 0)
			{
				toUpdate.PlatformName = cycleTaskArgs.PlatformName;
			}
			if(cycleTaskArgs.TemplateGroupName.Length > 0)
			{
				toUpdate.TemplateGroup = cycleTaskArgs.TemplateGroupName;
			}
			if(cycleTaskArgs.PresetName.Length > 0)
			{
				toUpdate.PresetName = cycleTaskArgs.PresetName;
			}
			if(cycleTaskArgs.DestinationFolder.Length > 0)
			{
				toUpdate.DestinationRootFolder = cycleTaskArgs.DestinationFolder;
			}
			if(cycleTaskArgs.AdHocTemplateSets.Count > 0)
			{
				toUpdate.AdHocTemplateSetFilenames = cycleTaskArgs.AdHocTemplateSets;
			}
		}


		/// <summary>
		/// Deletes the files and folders in the folder specified, if it exists.
		/// </summary>
		private static void ClearFolder(string folderToClear)
		{
			if(string.IsNullOrEmpty(folderToClear) || !Directory.Exists(folderToClear))
			{
				return;
			}
			Console.WriteLine("Clearing destination folder '{0}'.", folderToClear);
			foreach(var file in Directory.GetFiles(folderToClear))
			{
				File.Delete(file);
			}
			foreach(var folder in Directory.GetDirectories(folderToClear))
			{
				Directory.Delete(folder, true);
			}
		}


		/// <summary>
		/// Writes the generator log and the VS.NET project files created to the console, enclosed in the markers the designer reads when started from
		/// the designer, and the log to the log file, if one was given.
		/// </summary>
		private static void WriteLogAndProjectFiles(string log, List<string> vsNetProjectFilesCreated, string logFile)
		{
			Console.WriteLine(StartedFromDesigner ? "#LS" : "\nGenerator log:");
			Console.Write(log);
			if(StartedFromDesigner)
			{
				Console.WriteLine("#LE");
				Console.WriteLine("#VPS");
			}
			else if(vsNetProjectFilesCreated.Count > 0)
			{
				Console.WriteLine("VS.NET project files created:");
			}
			foreach(var vsNetProjectFile in vsNetProjectFilesCreated)
			{
				Console.WriteLine(vsNetProjectFile);
			}
			if(StartedFromDesigner)
			{
				Console.WriteLine("#VPE");
			}
			if(!string.IsNullOrEmpty(logFile))
			{
				File.WriteAllText(logFile, log);
			}
		}


		/// <summary>
		/// Displays the usage of the command line generator.
		/// </summary>
		private static void DisplayUsage()
		{
			Console.WriteLine("\nUsage:");
			Console.WriteLine("(1): CliGenerator -p ProjectFile -m \"ModelArguments\" [-m \"ModelArguments\"]... [-a \"ModelArguments\"]... [-c] [-l LogFile]");
			Console.WriteLine("(2): CliGenerator ProjectFile ClearDestinationFolders [LogFile]");
			Console.WriteLine("(3): CliGenerator ProjectFile RootNamespace Language Platform TemplateGroup Preset DestinationFolder ClearDestinationFolders [LogFile]");
			Console.WriteLine("\nUsage 1: -m generates the code of a model with its settings in the project, -a runs an additional task for a model.");
			Console.WriteLine("         ModelArguments is a ; separated list of name=value pairs, names in long or short form:");
			Console.WriteLine("         modelname|m (empty for the entity model, otherwise a derived model's name), rootnamespace|r,");
			Console.WriteLine("         language|l, platform|pf, templategroup|t, preset|pr, destinationfolder|d,");
			Console.WriteLine("         adhoctemplates|a (a , separated list of ad-hoc template set files).");
			Console.WriteLine("         Settings which aren't given are taken from the project. -c clears the destination folders first,");
			Console.WriteLine("         -l writes the generator log to LogFile.");
			Console.WriteLine("Usage 2: the code generation tasks stored in the project are run as they are.");
			Console.WriteLine("Usage 3: the entity model's code is generated with the settings given.");
			Console.WriteLine("ClearDestinationFolders is 1 to clear the destination folders first, 0 otherwise.");
			Console.WriteLine("\nPreferences will be read from the active user's GalbeRa preferences file.");
			Console.WriteLine("The project will be validated before the code is generated. If validation errors occur,");
			Console.WriteLine("the process will be aborted and you have to correct the errors in the designer.");
			Console.WriteLine("Running this generator requires a valid license present in the folder this");
			Console.WriteLine("executable is started from.");
			Console.WriteLine("\nUsage example:\n");
			Console.WriteLine("CliGenerator -p c:\\myprojects\\myproject.galberaj -m \"modelname=;rootnamespace=MyCompany.Model;destinationfolder=c:\\myprojects\\code\"");
		}


		private static void Startup_CorrectableMessageDispatched(object sender, ContainerEventArgs<CorrectableMessage> e)
		{
			// warnings are left to the designer; errors are printed with their source so the user can find the element.
			if(e.Value.TypeOfMessage == MessageType.ErrorMessage)
			{
				ConsoleColor currentColor = Console.ForegroundColor;
				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine("Validation error detected:");
				Console.ForegroundColor = currentColor;
				Console.WriteLine("{0}: {1}", e.Value.Source, e.Value.MessageText);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets a value indicating whether the generator was started from the designer (-d), in which case the output is in the form the designer reads.
		/// </summary>
		public static bool StartedFromDesigner { get; private set; }
		#endregion
	}
}
