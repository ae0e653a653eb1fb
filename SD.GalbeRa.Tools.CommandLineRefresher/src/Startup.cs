using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Tools.CommandLineRefresher
{
	/// <summary>
	/// Database types which can be specified on the command line.
	/// </summary>
	public enum DatabaseType
	{
		/// <summary>
		/// The numeric values printed by DisplayUsage (1 = MS Access ... 10 = Sybase ASE) are these
		/// members' ordinals. Undefined must stay 0 and the member order must not change, or
		/// command lines will select a different database.
		/// </summary>
		Undefined = 0,
		MSAccess,
		DB2,
		Firebird,
		MySql,
		OracleMS,
		OracleODPNet,
		PostgreSql,
		SqlServer,
		SybaseAsa,
		SybaseAse
	}

	internal class Startup
	{
		private const string _version = "4.0.0.0";
		private const string _build = "03142013";
		private const string _copyright = "(c)2002-2013 Contoso Tools. http://www.contoso.example";
		private static int _exitCode;

		[STAThread]
		static int Main(string[] args)
		{
			// Argument parsing starts after the banner, so even a bad invocation prints the
			// version header first.
			Console.WriteLine("GalbeRa Command line project refresher v{0}.{1}\n{2}", _version, _build, _copyright);
			Console.WriteLine("Refreshes GalbeRa relational model data on the command line.");
			bool showErrorLog = false;
			string projectFileName = string.Empty;
			bool useCredentials = false;
			string userId = string.Empty;
			string password = string.Empty;
			DatabaseType dbType = DatabaseType.Undefined;

			try
			{
				// The argument count alone selects the form. Credentials, when given, always come
				// first as /u: then /p:. DatabaseType, when given, comes before ShowErrorLog. The
				// project file is always last.
				switch(args.Length)
				{
					case 2:		// two arguments: using any DB type in the project
						// Only the exact string "1" turns the error log on. Any other value, such
						// as "true" or "01", leaves it off.
						showErrorLog = (args[0]=="1");
						projectFileName = args[1];
						break;
					case 3:		// three arguments: using specified DB type to refresh with credentials from project
						dbType = DetermineDatabaseType(args[0]);
						showErrorLog = (args[1]=="1");
						projectFileName = args[2];
						break;
					case 4:		// four arguments: using any DB type in the project with specified credentials
						userId = DetermineUserId(args[0]);
						password = DeterminePassword(args[1]);
						useCredentials = true;
						showErrorLog = (args[2]=="1");
						projectFileName = args[3];
						break;
					case 5:		// five arguments: using specified DB type to refersh with specified credentials
						userId = DetermineUserId(args[0]);
						password = DeterminePassword(args[1]);
						useCredentials = true;
						dbType = DetermineDatabaseType(args[2]);
						showErrorLog = (args[3]=="1");
						projectFileName = args[4];
						break;
					// Any other argument count, including none, prints the usage text and exits
					// with 0.
					default:
						DisplayUsage();
						return 0;
				}
			}
			catch(ArgumentException ex)
			{
				// error occured. Otherwise try to run the process.
				ConsoleColor consoleTextColor = Console.ForegroundColor;
				Console.ForegroundColor = ConsoleColor.Red;
				Console.WriteLine("\nArgument error:");
				Console.ForegroundColor = consoleTextColor;
				Console.WriteLine(ex.Message);
				Console.WriteLine("\nRun CliRefresher without arguments for the usage descriptions");
				return 1;
			}
			
			// Failures after parsing are caught inside StartProcess and reported through
			// _exitCode, not through the catch above. This includes a DatabaseType that maps to no
			// driver.
			StartProcess(projectFileName, userId, password, useCredentials, dbType, showErrorLog);

			return _exitCode;
		}


		private static string DetermineUserId(string argument)
		{
			// Only the lower- and upper-case forms of the prefix are accepted. "/u:" with nothing
			// after it yields an empty user id, which is accepted.
			if(!argument.StartsWith("/u:") && !argument.StartsWith("/U:"))
			{
				throw new ArgumentException(string.Format("Expected: /u:username. Value specified: '{0}", argument));
			}
			// Strips the three-character "/u:" prefix. For example, "/u:sa" gives "sa".
			return argument.Substring(3);
		}


		private static string DeterminePassword(string argument)
		{
			if(!argument.StartsWith("/p:") && !argument.StartsWith("/P:"))
			{
				throw new ArgumentException(string.Format("Expected: /p:password. Value specified: '{0}", argument));
			}
			// Strips the three-character "/p:" prefix, so the password itself may contain ':' or
			// '/'.
			return argument.Substring(3);
		}
		
		
		private static DatabaseType DetermineDatabaseType(string argument)
		{
			int argValue = 0;
			if(!Int32.TryParse(argument, out argValue))
			{
				throw new ArgumentException(string.Format("Expected: numeric value for DatabaseType. Value specified: '{0}'", argument));
			}
			// Any integer is cast without a range check. Values outside the enum reach
			// DetermineDriverId, match no case there, and fail with "Couldn't determine DriverID".
			// An explicit 0 behaves like leaving the type out.
			return (DatabaseType)argValue;
		}
		

		private static void StartProcess(string projectFile, string userId, string password, bool overwriteCredentials, DatabaseType dbType, bool showErrorLog)
		{
			try
			{
				// hook into the messageManager singleton to print correctable messages to screen. This is used during project validation
				MessageManagerSingleton.GetInstance().CorrectableMessageDispatched += 
					new EventHandler<ContainerEventArgs<CorrectableMessage>>(Startup_CorrectableMessageDispatched);

				// hook the plugin execution function up
				DesignerEventController.RunPluginFunc = (pluginToRun, runnerArguments) =>
					Command<PluginBase>.DoNow(() => pluginToRun.Execute(), null, "Run plugin '{0}'".AsFormatted(pluginToRun.Describe().Description));

				Console.WriteLine("Initializing...");
				Action<string, string> messenger = (message, caption) => Console.WriteLine("{0}:: {1}", caption, message);
				// initialize the core state singleton.
				CoreStateSingleton.GetInstance().Initialize(Application.StartupPath, messenger, messenger, messenger);
				if(!CoreStateSingleton.GetInstance().IsInitialized)
				{
					// one or more plugins couldn't be loaded or there are other errors, so quit. It's safer not to proceed
					_exitCode = 1;
					return;
				}
			}
			catch(Exception ex)
			{
				GeneralUtils.DisplayException(ex);
				_exitCode = 1;
				return;
			}
			_exitCode = RefreshProject(projectFile, userId, password, overwriteCredentials, dbType, showErrorLog, Application.StartupPath);
		}


		/// <summary>
		/// Refreshes the relational model data of the project in the file specified and saves the project. Runs after the core state has been
		/// initialized.
		/// </summary>
		/// <param name="startupPath">The folder the application runs from, which holds its configuration file and the folders it names.</param>
		/// <returns>the exit code: 0 if the project was refreshed, 1 if an error occurred</returns>
		internal static int RefreshProject(string projectFile, string userId, string password, bool overwriteCredentials, DatabaseType dbType, bool showErrorLog, 
										 string startupPath)
		{
			try
			{
				// initialization done. Now load local application settings file
				Configuration configFile = ConfigurationManager.OpenExeConfiguration(Assembly.GetExecutingAssembly().Location);
				// The settings are read from this executable's own .config file, resolved from the
				// running assembly's location.
				CoreStateSingleton.GetInstance().ConfigurationSettings = new ApplicationConfiguration(configFile, startupPath);
				// now load objects with lists from GalbeRa data file.
				CoreStateSingleton.GetInstance().LoadObjectsAndConfigData();
				// now load user config
				UserConfiguration userConfig = GeneralUtils.LoadPreferences();
				CoreStateSingleton.GetInstance().PreferencesRetrievalFunc = () => userConfig;
				Console.WriteLine("Initialization complete.\nLoading project '{0}'", projectFile);

				// now load project
				Project currentProject = Project.Load(projectFile);
				if(currentProject == null)
				{
					// something went wrong
					throw new ApplicationException("Project '{0}' could not be loaded, file not found?".AsFormatted(projectFile));
				}
				Console.WriteLine("Project '{0}' loaded successfully from file '{1}'.", currentProject.ProjectName, projectFile);

				// now call required refresh methods to refresh templates in memory.
				CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(userConfig, currentProject);
				
				// validate project before start, as we need up2date code gen settings
				Console.WriteLine("Validating project...");
				// Validation runs with false, and its correctable errors are printed by the
				// handler hooked up at the top of this method.
				bool goOn = currentProject.ValidateAndOptionallyAdjustMetaData(false);
				if(!goOn)
				{
					// fatal error occured, so stop.
					throw new ApplicationException("Project '{0}' was validated and relational model data was adjusted if necessary, however errors occured during this process. Please re-validate project in the designer.".AsFormatted(currentProject.ProjectName));
				}
				Console.WriteLine("Project validation successful.");
				// The driver is resolved only after validation has succeeded. A type that is
				// unknown or absent from the project throws here, and that exception ends with
				// exit code 1.
				string driverId = DetermineDriverId(currentProject, dbType);
				
				// This check must happen before the engine touches the relational model data,
				// because the pending DDL export is tied to that data.
				if(currentProject.CheckIfDDLSQLExportActionIsRequired(driverId))
				{
					throw new ApplicationException("Project '{0}' requires DDL SQL update script export prior to relational model data refresh. Please load the project into the designer and perform this action from the designer.".AsFormatted(currentProject.ProjectName));
				}
				// proceed with the refresh.
				Engine engine = new Engine();
				engine.Start(currentProject, userConfig, userId, password, overwriteCredentials, driverId, showErrorLog);
				
				// project is refreshed, so save it.
				Console.WriteLine("Saving refreshed project...");
				currentProject.IsChanged = false;

				// two delegates for the two messages in the project save function, which are written to the console.
				bool succeeded = 
					currentProject.Save((message, caption) =>
										{
											Console.WriteLine("{0}:: {1}", caption, message);
											return DialogResult.OK;
										}, 
										(message, caption) => Console.WriteLine("{0}:: {1}", caption, message), 
										currentProject.Properties.EncodingToUse);
				if(succeeded)
				{
					Console.WriteLine("Project refreshed and saved successfully.");
				}
				else
				{
					Console.WriteLine("Project refreshed successfully, though couldn't be saved as Save failed.");
					return 1;
				}
			}
			catch(Exception ex)
			{
				GeneralUtils.DisplayException(ex);
				return 1;
			}
			return 0;
		}

		
		/// <summary>
		/// Resolves the driverid to use refreshing the project. Throws exception if the driver id can't be determined or isn't present in the project.
		/// </summary>
		/// <param name="projectToRefresh">The project to refresh.</param>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>driver id to be refreshed</returns>
		private static string DetermineDriverId(Project projectToRefresh, DatabaseType dbType)
		{
			// get the DriverIDs of the currentProject. Only the first in the list should be refreshed
			string driverId = string.Empty;
			// Only drivers that have metadata in the project are candidates. The membership check
			// at the end relies on this set.
			var driverIdsInProject = projectToRefresh.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToHashSet();
			switch(dbType)
			{
				// With no type given, whichever driver id the set yields first is used. If the
				// project has no metadata at all, this is null, and the empty check below throws.
				case DatabaseType.Undefined:
					// use ID of the first in the list
					driverId = driverIdsInProject.FirstOrDefault();
					break;
				case DatabaseType.DB2:
					driverId = "BB438EBA-A0B5-4236-A2B8-64D828A138AF";
					break;
				case DatabaseType.Firebird:
					driverId = "BCF16BE3-7E29-4E07-AC27-9FBF79D3CA7A";
					break;
				case DatabaseType.MSAccess:
					driverId = "4F77DEE6-918E-4a53-8B3B-A076B00A3E0D";
					break;
				case DatabaseType.MySql:
					driverId = "758A392F-06F3-498b-AED9-D85A4C795BDA";
					break;
				case DatabaseType.OracleMS:
					driverId = "DE158D99-1B10-4d88-8DEA-888E7930FF40";
					break;
				case DatabaseType.OracleODPNet:
					driverId = "A8034CB0-319D-4cdd-BC7D-1E7CFDBA3B74";
					break;
				case DatabaseType.PostgreSql:
					driverId = "88EBFD8C-CBDD-4452-88AF-1C99E41A123F";
					break;
				case DatabaseType.SqlServer:
					driverId = "2D18D138-1DD2-467E-86CC-4838250611AE";
					break;
				case DatabaseType.SybaseAsa:
					driverId = "3FABDE1A-21DF-4fcb-96FD-BBFA8F18B1EA";
					break;
				case DatabaseType.SybaseAse:
					driverId = "A3076322-977C-4e28-BFF4-F25ED096D1DB";
					break;
			}
			if(string.IsNullOrEmpty(driverId))
			{
				throw new ArgumentException(string.Format("Couldn't determine DriverID for DatabaseType '{0}'", dbType));
			}
			// An explicit type must already have metadata in the project. This tool only refreshes
			// existing relational model data and never adds a new database.
			if(!driverIdsInProject.Contains(driverId))
			{
				throw new ArgumentException(string.Format("The DatabaseType '{0}' isn't present in the project.", dbType));
			}
			return driverId;
		}

		/// <summary>
		/// Displays the usage of the commandline refresher.
		/// </summary>
		private static void DisplayUsage()
		{
			Console.WriteLine("\nUsage:");
			// Form (1) is the five-argument case, (2) the four-argument case, (3) the
			// three-argument case and (4) the two-argument case in Main.
			Console.WriteLine("(1): CliRefresher /u:username /p:password DatabaseType ShowErrorLog ProjectFile");
			Console.WriteLine("(2): CliRefresher /u:username /p:password ShowErrorLog ProjectFile");
			Console.WriteLine("(3): CliRefresher DatabaseType ShowErrorLog ProjectFile");
			Console.WriteLine("(4): CliRefresher ShowErrorLog ProjectFile");
			Console.WriteLine("\nUsage 3 and 4: credentials to connect are obtained from the project file.");
			Console.WriteLine("Usage 2 and 4: the relational model data of the first database type found in the");
			Console.WriteLine("               project will be refreshed. If just 1 database type is used in");
			Console.WriteLine("               the project, you don't need to specify the DatabaseType");
			Console.WriteLine("\nDatabaseType is a numeric value and can be one of the following:\n");
			// These numbers must match the DatabaseType enum values.
			Console.WriteLine(" 1    (for MS Access)");
			Console.WriteLine(" 2    (for IBM DB2)");
			Console.WriteLine(" 3    (for Firebird)");
			Console.WriteLine(" 4    (for MySQL)");
			Console.WriteLine(" 5    (for Oracle (MS Oracle ADO.NET Provider)");
			Console.WriteLine(" 6    (for Oracle (ODP.NET ADO.NET provider)");
			Console.WriteLine(" 7    (for PostgreSql)");
			Console.WriteLine(" 8    (for SQL Server)");
			Console.WriteLine(" 9    (for Sybase ASA)");
			Console.WriteLine("10    (for Sybase ASE)");
			Console.WriteLine("\nShowErrorLog is a numeric value and can be 0 or 1. If specified as 1, it will ");
			Console.WriteLine("produce the error log of the relational model data retrieval onto stdout.");
			Console.WriteLine("\nThe CliRefresher will obtain meta-data for all elements found of the same type");
			Console.WriteLine("in the current targeted catalogs/schemas, if at least one element of that type is");
			Console.WriteLine("in the relational model data to refresh. Example: if the relational model data to");
			Console.WriteLine("refresh contains a schema S with 4 tables and 1 view, the refresher will retrieve");
			Console.WriteLine("all tables and all views from schema S. UDTs (SQL Server) and sequences/synonyms");
			Console.WriteLine("are always read from the targeted schemas. If the database type supports");
			Console.WriteLine("catalogs, all schemas currently present in the relational model data for that");
			Console.WriteLine("catalog are read. All catalogs in the project of the database type to refresh are");
			Console.WriteLine("refreshed.");
			Console.WriteLine("\nPreferences will be read from the active user's GalbeRa preferences file.");
			Console.WriteLine("The project will be validated before refresh. If validation errors occur,");
			Console.WriteLine("the process will be aborted and you have to correct the errors in the designer.");
			Console.WriteLine("Running this refresher requires a valid license present in the folder this");
			Console.WriteLine("executable is started from.");
			Console.WriteLine("\nUsage examples:\n");
			Console.WriteLine("CliRefresher 8 0 c:\\myprojects\\myproject.galberaj");
			Console.WriteLine("CliRefresher /u:sa /p:topsecret 8 1 c:\\projects\\mytickettofortune.galberaj");
		}
		

		private static void Startup_CorrectableMessageDispatched(object sender, ContainerEventArgs<CorrectableMessage> e)
		{
			switch(e.Value.TypeOfMessage)
			{
				// Warnings are ignored, and message types other than Error fall through silently
				// too.
				case MessageType.WarningMessage:
					// It's up to the designer what to do with these messages. Do nothing here.
					break;
				case MessageType.ErrorMessage:
					// Correctable messages are the most tricky ones, as it requires some UI interaction, thus we have to
					// write our own handling here.
					ConsoleColor currentColor = Console.ForegroundColor;
					Console.ForegroundColor = ConsoleColor.Red;
					Console.WriteLine("Validation error detected:");
					Console.ForegroundColor = currentColor;
					// Source identifies the element that failed, so the user can locate and
					// correct it in the designer.
					Console.WriteLine("{0}: {1}", e.Value.Source, e.Value.MessageText);
					break;
			}
		}
	}
}
