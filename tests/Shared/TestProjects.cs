using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BRINENOR.Tasks.Base;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;

namespace Tests.Shared
{
	/// <summary>
	/// Test scaffolding of the tests which generate code from projects: the .lpt task performer and the code generation test driver put in an
	/// application folder, and projects' entities and their relational model data.
	/// </summary>
	internal static class TestProjects
	{
		/// <summary>
		/// Puts the .lpt task performer in the TaskPerformers folder of the application folder specified and the test driver (which the test 
		/// assembly holds) in its Drivers folder, with its driver.config.
		/// </summary>
		internal static void InstallTaskPerformerAndTestDriver(string applicationFolder)
		{
			CopyAssemblyToFolder(typeof(LptTemplateConsumer).Assembly, Path.Combine(applicationFolder, "TaskPerformers"));
			var driverAssembly = typeof(CodeGenerationTestDriver).Assembly;
			string driverFolder = CopyAssemblyToFolder(driverAssembly, Path.Combine(applicationFolder, "Drivers", "CodeGenerationTest"));
			string driverConfig = "<databaseDriver><shortName>CodeGenerationTest</shortName><name>Code generation test driver</name><databaseName>Test database</databaseName>" +
								  "<databaseShortName>Test</databaseShortName><assemblyFilename>" + Path.GetFileName(new Uri(driverAssembly.CodeBase).LocalPath) + "</assemblyFilename>" +
								  "<namespace>Tests.Shared</namespace><className>CodeGenerationTestDriver</className><driverID>" + CodeGenerationTestDriver.TestDriverID + "</driverID>" +
								  "<dynamicQueryEngineNamespace>Tests.Shared</dynamicQueryEngineNamespace><caseSensitiveElementNames>false</caseSensitiveElementNames></databaseDriver>";
			string driverConfigFile = Path.Combine(driverFolder, "driver.config");
			// the file read by an earlier test may still be open.
			if(!File.Exists(driverConfigFile) || (File.ReadAllText(driverConfigFile) != driverConfig))
			{
				File.WriteAllText(driverConfigFile, driverConfig);
			}
		}


		/// <summary>
		/// Adds an entity with the fields specified as name, type shortcut pairs; the first field is the identifying field.
		/// </summary>
		internal static void AddEntity(Project project, string entityName, params string[] fieldNamesAndTypes)
		{
			var entity = project.AddNewEntity(string.Empty, entityName);
			for(int i = 0; i < fieldNamesAndTypes.Length; i += 2)
			{
				var field = new FieldElement(entity, FrameworkSettingTargetElementType.NormalField)
							{
								Name = fieldNamesAndTypes[i],
								FieldType = project.TypeShortcuts.First(t => t.Shortcut == fieldNamesAndTypes[i + 1])
							};
				entity.Fields.Add(field);
				field.IsPartOfIdentifyingFields = (i == 0);
			}
		}


		/// <summary>
		/// Adds relational model data for the test driver's database, made from the entity model (model first), with the entities mapped onto it,
		/// as the designer does with a new relational model data store and a sync.
		/// </summary>
		internal static void AddRelationalModelDataMadeFromTheEntityModel(Project project)
		{
			project.AddEmptyMetaAndMappingDataStore(CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(CodeGenerationTestDriver.TestDriverID, false));
			project.MetaData.GetMetaDataForDriverID(CodeGenerationTestDriver.TestDriverID).SyncSource = SyncSourceType.Model;
			foreach(var syncTask in project.GetAllSyncTasksForSyncProcess())
			{
				syncTask.Preferences = CoreStateSingleton.GetInstance().CurrentPreferences;
				syncTask.PerformSync();
			}
		}


		private static string CopyAssemblyToFolder(Assembly toCopy, string destinationFolder)
		{
			Directory.CreateDirectory(destinationFolder);
			string assemblyFile = new Uri(toCopy.CodeBase).LocalPath;
			string destinationFile = Path.Combine(destinationFolder, Path.GetFileName(assemblyFile));
			// a copy put there by an earlier build is replaced; one put there by an earlier test of this run may be loaded already.
			if(!File.Exists(destinationFile) || (File.GetLastWriteTimeUtc(destinationFile) < File.GetLastWriteTimeUtc(assemblyFile)))
			{
				File.Copy(assemblyFile, destinationFile, true);
			}
			return destinationFolder;
		}
	}
}
