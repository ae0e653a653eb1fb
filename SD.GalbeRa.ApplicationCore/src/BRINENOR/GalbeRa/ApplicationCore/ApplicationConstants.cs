using System;
using System.Diagnostics;
using System.IO;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Small class for holding application wide constants, like file filters and applications
	/// </summary>
	public static class ApplicationConstants	
	{
		#region Constants

		/// <summary>
		/// The version of this assembly
		/// </summary>
		public static readonly Version AssemblyVersion = typeof(ApplicationConstants).Assembly.GetName().Version;

		/// <summary>
		/// The build type of the current GalbeRa version
		/// </summary>
		/// <remarks>If the type is "Prerelease", this constant contains a number which should be incremented
		/// with every release of a prerelease</remarks>
		public static readonly string GalbeRaBuildType = "RTM";
		/// <summary>
		/// The GalbeRa version without any additional build type indicator and with 2 digits + semver-compatible patch level
		/// </summary>
		public static string GalbeRaSemVer => FileVersionInfo.GetVersionInfo(typeof(ApplicationConstants).Assembly.Location).FileVersion;
		/// <summary>
		/// The GalbeRa version without any additional build type indicator and with 2 digits
		/// </summary>
		public static string GalbeRaVersion => AssemblyVersion.ToString(2);
		/// <summary>
		/// The GalbeRa version without any additional build type indicator and with 2 digits, suitable to build filenames
		/// </summary>
		public static string GalbeRaVersionForFilenames => $"{AssemblyVersion.Major}{AssemblyVersion.Minor}";
		/// <summary>
		/// The previous GalbeRa version without any additional build type indicator and with 2 digits, suitable to build filenames
		/// </summary>
		public static string GalbeRaPreviousVersionForFilenames
		{
			get
			{
				// to find backups, we need to reference the file with asterisks. major * minor is enough. 
				if(AssemblyVersion.Minor == 0)
				{
					return string.Format("{0}*", AssemblyVersion.Major - 1);
				}
				return $"{AssemblyVersion.Major}{AssemblyVersion.Minor - 1}";
			}
		}

		/// <summary>
		/// The license file filter
		/// </summary>
		public static readonly string LicenseFilename = "GalbeRa_*.license";

		/// <summary>
		/// File name for the preferences file used in the version previous to this version
		/// </summary>
		public static readonly string PreferencesPreviousVersionFilePattern = string.Format("Preferences{0}.xml", GalbeRaPreviousVersionForFilenames);

		/// <summary>
		/// File name for the GUI State file used in the version previous to this version
		/// </summary>
		public static readonly string GuiStatePreviousVersionFilePattern = string.Format("Guistate{0}.xml", GalbeRaPreviousVersionForFilenames);

		/// <summary>
		/// File name for the preferences file used in conjuction with the current version configurator
		/// </summary>
		public static readonly string PreferencesFilename = string.Format("Preferences{0}.xml", GalbeRaVersionForFilenames);

		/// <summary>
		/// Name of the usage stats file
		/// </summary>
		public static readonly string UsageStatsFileName = string.Format("UsageStats{0}.xml", GalbeRaVersionForFilenames);

		/// <summary>
		/// File name for the GUI state settings file used in conjuction with the current version configurator
		/// </summary>
		public static readonly string GuiStateFilename = string.Format("guistate{0}.xml", GalbeRaVersionForFilenames);

		/// <summary>
		/// File name for the panel state settings file used in conjuction with the current version configurator
		/// </summary>
		public static readonly string PanelStateFilename = string.Format("panelstate{0}.xml", GalbeRaVersionForFilenames);

		/// <summary>
		/// Name of the default generic task group, used in configurators
		/// </summary>
		public static readonly string DefaultGenericTaskGroupName = "BRINENOR.Tasks.Base.GenericTaskGroup";
		/// <summary>
		/// The name to use for the entity model code generation task source name, defined in the driver.
		/// </summary>
		public static readonly string EntityModelCodeGenerationTaskSourceName = "Entity Model";
		/// <summary>
		/// The name to use for the DDL/SQL code generation task source name, defined in the driver.
		/// </summary>
		public static readonly string DDLSQLCodeGenerationTaskSourceName="Database Meta-data";

		/// <summary>
		/// Root folder for the user specific data folder
		/// </summary>
		public static readonly string GalbeRaUserRootFolder = Path.Combine("GalbeRa", string.Format("v{0}", GalbeRaVersion));

		/// <summary>
		/// Project folder for the current version, added to the end of Application.UserAppDataPath
		/// </summary>
		public static readonly string GalbeRaUserProjectFolder = Path.Combine(GalbeRaUserRootFolder, "Projects");

		/// <summary>
		/// Task folder for the current version, added to the end of Application.UserAppDataPath
		/// </summary>
		public static readonly string GalbeRaUserTasksFolder = Path.Combine(GalbeRaUserRootFolder, "Tasks");

		/// <summary>
		/// Template set folder for the current version, added to the end of Application.UserAppDataPath
		/// </summary>
		public static readonly string GalbeRaUserTemplatesFolder = Path.Combine(GalbeRaUserRootFolder, "Templates");

		/// <summary>
		/// default length for strings in typemapping, as per .NET 1.1 spec.
		/// </summary>
		public static readonly int DefaultStringTypeLength = 50;

		/// <summary>
		/// default length used for bytes in typemapping
		/// </summary>
		public static readonly int DefaultByteArrayTypeLength = 20;

		/// <summary>
		/// default decimal precision
		/// </summary>
		public static readonly int DefaultDecimalPrecision = 18;

		/// <summary>
		/// default decimal scale
		/// </summary>
		public static readonly int DefaultDecimalScale = 0;
		/// <summary>
		/// default public token value, used for checking assemblies' public token.
		/// </summary>
		public static readonly byte[] PublicTokenLF = new byte[] { 0x5E, 0xCF, 0x98, 0xE5, 0x4E, 0xBF, 0xA0, 0xF3 };

		/// <summary>
		/// File name of the cli generator process
		/// </summary>
		public static readonly string CliGeneratorFileName = "CliGenerator.exe";
		/// <summary>
		/// The timeout to use when a process is active and no response has been received. Value is 60 seconds
		/// </summary>
		public static readonly int CliGeneratorTimeOutInMS = 60000;
		/// <summary>
		/// Name of the default task, which is hard coded and can't be replaced.
		/// </summary>
		public static readonly string DefaultConsumeTDLTemplateTaskName = "BRINENOR.Tasks.Base.ConsumeTDLTemplate";
		/// <summary>
		/// Name of the default task for converting LPT to SCF
		/// </summary>
		public static readonly string DefaultConsumeLptTemplateTaskName = "BRINENOR.Tasks.Base.ConsumeLptTemplate";

		/// <summary>
		/// The name of the project framework.
		/// </summary>
		/// <value>The project source framework name.</value>
		public static readonly string ProjectSourceFrameworkName = "Project";
		#endregion

	}
}
