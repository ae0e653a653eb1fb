using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MetaData;
using SD.GalbeRa.ApplicationCore.Parallelization;
using SD.GalbeRa.ApplicationCore.Search;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.DBDriverCore;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using Framework = SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Frameworks.Framework;

namespace SD.GalbeRa.ApplicationCore.ProjectClasses
{
	/// <summary>
	/// Represents a complete GalbeRa project
	/// </summary>
	public partial class Project : ISerializableToXml, ITargetFrameworkHolder, IOutputSettingValuesTarget
	{
		#region Class Member Declarations
		private bool _isChanged, _deserializing;
		private OutputSettingValuesContainer _outputSettingValues;
		private readonly DefaultsPerTargetElementTypeContainer _entityModelDefaultsPerTargetElementType;
		private WorkCollector _workCollectorToUse;
		private Guid _projectID;
		#endregion

		#region Events

		/// <summary>
		/// Event which is raised when this project is changed
		/// </summary>
		public event EventHandler ProjectChanged;

		/// <summary>
		/// Event which is raised when this class calls InvalidateTypeShortcuts() (called from ResetSortOrders()). This is a cheap method to just mark
		/// the TypeShortcutsCache as invalid and rebuild on next call to TypeShortcutsCache. See the comments for this method to see why it's important this
		/// event is fired when this method is called.
		/// </summary>
		public event EventHandler TypeShortcutsInvalidated;
		
		/// <summary>
		/// Event which is raised when the target framework of the project changes.
		/// </summary>
		public event EventHandler TargetFrameworkChanged;
		
		/// <summary>
		/// Event which is raised when the <see cref="EntityModelDefaultsPerTargetElementType"/> are changed.
		/// </summary>
		public event EventHandler DefaultsPerTargetElementTypeChanged;

		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		 public Project()
		{
			_projectID = Guid.NewGuid();
			// Set the current running GalbeRa version as the active file version. When save, this value will be stored as the version active for this file
			this.ActiveFileVersion = ApplicationConstants.GalbeRaVersion;

			// create the enum type container
			this.ValueTypes = new ValueTypeDefinitionList(this);

			// create the project model (entity model)
			this.EntityModel = new EntityModelGraph(this);

			// create the typeshortcuts container
			this.TypeShortcuts = new TypeShortcutList();
			// create the project properties container
			this.Properties = new ProjectProperties(this);
			// create the meta data container
			this.MetaData = new MetaDataStore(this);
			// create the mapping data container
			this.MappingData = new MappingDataStore(this);
			// create the additional type converter store
			this.AdditionalTypeConverters = new TypeConverterStore();
			// container for Typed List definitions
			this.TypedLists = new TypedListDefinitionList();
			// container for typed view definitions
			this.TypedViews = new TypedViewDefinitionList(this);
			// create the stored procedure calls container
			this.SPCalls = new SPCallDefinitionList(this);
			// create the tvf calls container
			this.TvfCalls = new TvfCallDefinitionList(this);
			// container for saved searches
			SavedElementSearchQueries = new SavedElementSearchQueryList();
			// create the dictionary which contains the code generation preferences per output type.
			this.CodeGenerationCyclePreferencesPerOutputType = new Dictionary<CodeGenerationCycleOutputType, CodeGenerationCyclePreferences>();
			// create the container for the ModelViews
			ModelViews = new ModelViewList();
			// create the container for the derived model definitions
			this.DerivedModels = new DerivedModelDefinitionList(this);
			// create the container for plugin cycle preferences
			this.AdditionalEntityModelCycleTaskPreferences = new List<CodeGenerationCyclePreferences>();
			this.AdditionalProjectCycleTaskPreferences = new List<CodeGenerationCyclePreferences>();
			// created the container for output setting values
			this._outputSettingValues = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.Project) {ContainingElement = this};
			// When defaults change per element type, the container calls back into the project to
			// push them into the contained elements' setting containers.
			this._entityModelDefaultsPerTargetElementType = new DefaultsPerTargetElementTypeContainer() {UpdateContainedElementFunc = (k, v) => this.UpdateContainedElementsOutputSettingValuesContainerWithDefaults(k, v)};
			// Only these target element types receive entity-model defaults; lookups for other
			// types go to the container's GetValue.
			this._entityModelDefaultsPerTargetElementType.Init( new HashSet<FrameworkSettingTargetElementType>
										{
											FrameworkSettingTargetElementType.Entity,
											FrameworkSettingTargetElementType.FieldMappedOntoRelatedField,
											FrameworkSettingTargetElementType.NavigatorCollection,
											FrameworkSettingTargetElementType.NavigatorSingleValue,
											FrameworkSettingTargetElementType.NormalField,
											FrameworkSettingTargetElementType.SPCall,
											FrameworkSettingTargetElementType.SPCallParameter,
											FrameworkSettingTargetElementType.TvfCall,
											FrameworkSettingTargetElementType.TvfCallParameter,
											FrameworkSettingTargetElementType.TypedList,
											FrameworkSettingTargetElementType.TypedListField,
											FrameworkSettingTargetElementType.TypedView,
											FrameworkSettingTargetElementType.TypedViewField,
											FrameworkSettingTargetElementType.ValueType,
										});
			
			this.TypeShortcuts.FillDefaultTypeShortcuts();
			this.EntityModel.SetModelValidator();

			// Changes to saved searches are routed to the project's handler.
			this.SavedElementSearchQueries.QueriesChanged += this.SavedElementSearchQueries_QueriesChanged;

			// Set this flag to true so projects created in this way, by plugins, get the new defaukts. Deserialized projects will get the current legacy state
			// in the file in the deserializer.
			this.UseLegacyDefaults = true;
		}
		/// <summary>
		/// Loads and returns a new GalbeRa Project using the filename specified.
		/// Undo stores are turned off during the load. 
		/// </summary>
		/// <param name="filename">The filename to use for the project.</param>
		/// <returns>null if the project couldn't be loaded, a valid project, fill with data deserialized from the file passed in.</returns>
		public static Project Load(string filename)
		{
			return Load(filename, string.Empty);
		}


		/// <summary>
		/// Loads and returns a new GalbeRa Project using the filename specified.
		/// Undo stores are turned off during the load. 
		/// </summary>
		/// <param name="filename">The filename to use for the project.</param>
		/// <param name="additionalTypeConverterFolder">The additional type converter folder args.</param>
		/// <returns>null if the project couldn't be loaded, a valid project, fill with data deserialized from the file passed in.</returns>
		public static Project Load(string filename, string additionalTypeConverterFolder)
		{
			Project toReturn = null;
			// Don't do any undo work, disable events as well
			CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
			CommandQueueManagerSingleton.GetInstance().RaiseEvents = false;
			try
			{

			// Only an existing file with exactly the lowercase ".galberaj" extension is loaded;
			// otherwise null is returned and still passed to the after-load event.
			if(File.Exists(filename) && Path.GetExtension(filename) == ".galberaj")
			{
				toReturn = new Project();
				toReturn.Properties.ProjectLocationPathFilename = filename;
				toReturn.DeserializeFromFile(filename, additionalTypeConverterFolder);
				// This load time is later compared against the file's write time in Save to detect
				// a save by another instance.
				toReturn.DateTimeOnLoad = DateTime.Now;
				// we have to do that here, as we have just loaded the 'current' versions of drivers from the EldeRiaCodeGenerationMetaData file
				// and injected the properties. After that we can run this logic. This is necessary because we don't know
				// in the deserializer if some specialized driver / uA is loaded which would have other or more entries in the file. 
				// without this logic, for these entries the widened datatypes etc will map do generic VarChar and then nothing works 
				// as the idea is : ALL datatypes are loaded in the file, and loaded into the GalbeRa explorer
				toReturn.ResetSortOrderPerDBTypeListsForLoadedDrivers();
				toReturn.AutoAddEnumTypesAsShortcuts();
				// message that the project has been loaded
				MessageManagerSingleton.GetInstance().DispatchNormalMessage(MessageSourceConstants.ProjectIO, "Project '{0}' loaded successfully", toReturn.ProjectName);
			}
			if(toReturn != null)
			{
				toReturn.ModelViews.LoadProjectLayoutFile(filename, toReturn);

				// check if plls have been loaded, enable the indicator through project properties, which will set the flag to false if not all settings could have been loaded.
				bool loadStatus = toReturn.MetaData.LoadLocalSyncSourceOverridesFile(filename);
				// The sync source overrides are enabled only when their file loaded fully.
				toReturn.Properties.EnableLocalSyncSourceOverrides = loadStatus;
			}
			}
			finally
			{
				// for any new operations, which should be undoable, re-enable undo.
				CommandQueueManagerSingleton.GetInstance().RaiseEvents = true;
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
			}

			// all done, return it to caller
			DesignerEventController.OnProjectAfterLoad(toReturn);
			return toReturn;
		}
		

		/// <summary>
		/// Gets all defined TypeConverters in the code generation metadata optionally combined with the target framework specific system typeconverters and custom
		/// additional typeconverters.
		/// </summary>
		/// <returns>Dictionary with TypeConverterDefinitions as key and the target folder of the project as the value</returns>
		public Dictionary<TypeConverterDefinition, string> GetSystemTypeConverters()
		{
			return CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.GetSystemTypeConvertersForFramework(this.TargetFrameworkName, this.AdditionalTypeConverters);
		}
		

		/// <summary>
		/// This is a re-init of the sort orders of the DataTypesOnField and DefaultDataTypes dictionaries which are contained in the DBTypeInfo containers held by loaded drivers.
		/// Call this when loading project. This is necessary because when the driver populates its info objects, it doesn't know if there's more datatypes found
		/// in the project which are not statically defined in the driver. We found this out too late, so we fixed it this way.  
		/// </summary>
		/// <remarks>The order is separate for each container (DataTypesOnField and DefaultDataTypes) and for each possibly supported db type.</remarks>
		public void ResetSortOrderPerDBTypeListsForLoadedDrivers()
		{
			CoreStateSingleton.GetInstance().LoadedDriverStore.ResetSortOrderPerDBTypeListsForLoadedDrivers(this.Properties);
		}

		/// <summary>
		/// Renames the group with the name given in the current project model. This method fires an undoable command which can be undone through
		/// the Designer's UI.
		/// </summary>
		/// <param name="oldName">The old name of the group</param>
		/// <param name="newName">The new name of the group</param>
		/// <exception cref="ArgumentNullException">When one or more of the values passed in are null</exception>
		/// <exception cref="GroupNameValidationException">When the name isn't unique, or otherwise not valid</exception>
		public void RenameGroup(string oldName, string newName)
		{
			// validate the new name
			if(newName.Length > 0)
			{
				new EntityModelNameValidator(this).ValidateReportOnly(newName, false, "GroupName");
			}

			// All validation done, now execute the rename operation with undo support.
            Command<string>.DoNow(() =>
			{
				// The rename runs as an undoable command, so it can be reverted from the designer.
				this.PerformRenameGroup(oldName, newName);
            }, null, string.Format("Renaming group '{0}' to '{1}'", oldName, newName));
		}
		

		/// <summary>
		/// Renames the catalog passed in
		/// </summary>
		/// <param name="catalogToRename">catalog to rename</param>
		/// <param name="newName">new name of the catalog</param>
		public void RenameCatalog(DBCatalog catalogToRename, string newName)
		{
			this.MetaData.RenameCatalog(catalogToRename, newName);
		}

		
		/// <summary>
		/// Renames the schema passed in
		/// </summary>
		/// <param name="schemaToRename">schema to rename</param>
		/// <param name="newName">new name of the schema</param>
		public void RenameSchema(DBSchema schemaToRename, string newName)
		{
			this.MetaData.RenameSchema(schemaToRename, newName);
		}
		

		/// <summary>
		/// Renames the sequence passed in
		/// </summary>
		/// <param name="sequenceToRename">sequence to rename</param>
		/// <param name="newName">new name of the sequence</param>
		public void RenameSequence(DBSequence sequenceToRename, string newName)
		{
			this.MetaData.RenameSequence(sequenceToRename, newName);
		}


		/// <summary>
		/// Renames the table passed in
		/// </summary>
		/// <param name="tableToRename">Table to rename</param>
		/// <param name="newName">new name of the table</param>
		public void RenameTable(DBTable tableToRename, string newName)
		{
			this.MetaData.RenameTable(tableToRename, newName);
		}


		/// <summary>
		/// Renames a table field passed in
		/// </summary>
		/// <param name="fieldToRename">The field to rename.</param>
		/// <param name="newName">The new name.</param>
		public void RenameTableField(DBTableField fieldToRename, string newName)
		{
			this.MetaData.RenameTableField(fieldToRename, newName);
		}


		/// <summary>
		/// Saves a project to the filename to which it was already set. Overwrites, won't perform
		/// a file exists check.
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			return this.Save(false);
		}


		/// <summary>
		/// Saves a project to the filename to which it was already set. Overwrites, won't perform
		/// a file exists check. 
		/// </summary>
		/// <param name="keepMarkedAsChanged">flag for keeping the ChangedState of the project to 'project contains changes'</param>
		/// <returns></returns>
		public bool Save(bool keepMarkedAsChanged)
		{
			return this.Save(keepMarkedAsChanged, Properties.EncodingToUse);
		}
        
		
		/// <summary>
		/// Saves a project to the filename to which it was already set. Overwrites, won't perform
		/// a file exists check. 
		/// </summary>
		/// <param name="encodingToUse">The encoding to use for saving the project.</param>
		/// <returns></returns>
		public bool Save(EncodingType encodingToUse)
		{
			return this.Save(false, encodingToUse);
		}


		/// <summary>
		/// Saves a project to the filename to which it was already set. Overwrites, won't perform
		/// a file exists check. 
		/// </summary>
		/// <param name="keepMarkedAsChanged">flag for keeping the ChangedState of the project to 'project contains changes'</param>
		/// <param name="encodingToUse">The encoding to use for saving the project.</param>
		/// <returns></returns>
		public bool Save(bool keepMarkedAsChanged, EncodingType encodingToUse)
		{
			return this.Save(keepMarkedAsChanged, delegate(string message, string caption) { return MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2); },
											 delegate(string message, string caption) { MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error); }, encodingToUse);
		}


		/// <summary>
		/// Save task without any user interaction. If the file is readonly, the save won't take place. If the file was saved by another
		/// instance of GalbeRa after this instance loaded the file, this method will automatically overwrite the file.
		/// </summary>
		/// <param name="warningDisplayFunc">The warning display func.</param>
		/// <param name="errorDisplayFunc">The error display func.</param>
		/// <param name="encodingToUse">The encoding to use for saving the project.</param>
		/// <returns></returns>
		public bool Save(Func<string, string, DialogResult> warningDisplayFunc, Action<string, string> errorDisplayFunc, EncodingType encodingToUse)
		{
			return this.Save(false, warningDisplayFunc, errorDisplayFunc, encodingToUse);
		}


		/// <summary>
		/// Save task without any user interaction. If the file is readonly, the save won't take place. If the file was saved by another
		/// instance of GalbeRa after this instance loaded the file, this method will automatically overwrite the file.
		/// </summary>
		/// <param name="keepMarkedAsChanged">if set to <c>true</c> [keep marked as changed].</param>
		/// <param name="warningDisplayFunc">The warning display func.</param>
		/// <param name="errorDisplayFunc">The error display func.</param>
		/// <param name="encodingToUse">The encoding to use for saving the project.</param>
		/// <returns></returns>
		public bool Save(bool keepMarkedAsChanged, Func<string, string, DialogResult> warningDisplayFunc, Action<string, string> errorDisplayFunc, EncodingType encodingToUse)
		{
			return this.Save(keepMarkedAsChanged, warningDisplayFunc, errorDisplayFunc, encodingToUse, this.Properties.ProjectLocationPathFilename);
		}


		/// <summary>
		/// Save task without any user interaction. If the file is readonly, the save won't take place. If the file was saved by another
		/// instance of GalbeRa after this instance loaded the file, this method will automatically overwrite the file.
		/// </summary>
		/// <param name="keepMarkedAsChanged">if set to <c>true</c> [keep marked as changed].</param>
		/// <param name="warningDisplayFunc">The warning display func.</param>
		/// <param name="errorDisplayFunc">The error display func.</param>
		/// <param name="encodingToUse">The encoding to use for saving the project.</param>
		/// <param name="destinationFileName">Destination filename (overrides the filename set in the project)</param>
		/// <returns></returns>
		public bool Save(bool keepMarkedAsChanged, Func<string, string, DialogResult> warningDisplayFunc, Action<string, string> errorDisplayFunc, EncodingType encodingToUse, string destinationFileName)
		{
			ArgumentVerifier.CantBeNull(warningDisplayFunc, "warningDisplayFunc");
			ArgumentVerifier.CantBeNull(errorDisplayFunc, "errorDisplayFunc");

			// Query the event controller if save is cancelled
			if(!DesignerEventController.OnProjectBeforeSave(this))
			{
				return false;
			}

			// check if the file already exists and if so, if it's accessible.
			if(File.Exists(destinationFileName))
			{
				// file is marked readonly
				if((File.GetAttributes(destinationFileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					errorDisplayFunc("The file is marked readonly. Save can't continue.", "Save error.");
					return false;
				}

				if(this.DateTimeOnLoad != null)
				{
					// Compare the DateTime on Load vs the DateTime of the file currently. If the file is newer, it means another instance
					// of the designer has altered & saved the file.
					DateTime lastModified = File.GetLastWriteTime(destinationFileName);
					// A negative difference means the file on disk was written after this instance
					// loaded or last saved it. Example: loaded at 10:00:05, file written at
					// 10:02:00, giving about -115 seconds, so the user is warned.
					TimeSpan spanDiff = this.DateTimeOnLoad.Value.Subtract(lastModified);
					// The warning is only shown when the difference is negative; answering
					// anything other than No continues the save.
					if((spanDiff.TotalSeconds < 0) && warningDisplayFunc(string.Format("The file to save to has been saved by another instance of GalbeRa after it was loaded in this instance of the designer. Overwriting{0}this file will have " +
																				  "the effect that the changes made by the other user will be lost.{0}{0}Do you want to proceed with the save? {0}{0}" +
																				  "Selecting Yes will overwrite the file: '{1}'{0}Selecting No will abort the save process.", Environment.NewLine, destinationFileName),
																				  "Destination file was modified by another instance after it was loaded into this instance.") == DialogResult.No)
					{
						return false;
					}
				}

                // Check if the file to save to has been saved by another, newer version of the designer. If so, ask the user.
				string savedWithVersion;
				// A file written by a different designer version triggers a confirmation, since
				// overwriting makes it openable only in this version or higher.
				if(!ApplicationUtils.CheckIfProjectFileIsSavedWithCurrentVersion(destinationFileName, out savedWithVersion))
				{
					if(warningDisplayFunc(string.Format("The file to save to has been saved with a different version of GalbeRa, namely v{1}. Overwriting{0}this file will have " +
																		  "the effect that you can only open the file again in GalbeRa v{2} or higher.{0}{0}Do you want to proceed with the save? {0}{0}" +
																		  "Selecting Yes will overwrite the file: '{3}'{0}Selecting No will abort the save process.", Environment.NewLine,
																		  savedWithVersion, ApplicationConstants.GalbeRaVersion, destinationFileName),
																		  "Destination file is saved with a different GalbeRa version.") == DialogResult.No)
					{
						return false;
					}
				}
			}
			// make sure the path of the destination file exists
			string path = System.IO.Path.GetDirectoryName(destinationFileName);
			// A bare filename gives an empty directory, in which case no folder is created.
			if((path.Length > 0) && !System.IO.Directory.Exists(path))
			{
				System.IO.Directory.CreateDirectory(path);
			}
			ProjectSerializer serializer = new ProjectSerializer(XmlUtils.CreateXmlWriter(destinationFileName, CoreUtils.EncodingTypeToTextEncoding(encodingToUse)));
			try
			{
				this.SerializeToWriter(serializer);
				MessageManagerSingleton.GetInstance().DispatchMessage(new NormalMessage(MessageSourceConstants.ProjectIO, "Project '{0}' saved successfully to '{1}'", this.ProjectName, destinationFileName));
			}
			catch(DirectoryNotFoundException)
			{
				// the path given to the serializer is wrong
				errorDisplayFunc("The path specified for this project is not found. Save can't continue.", "Save error.");
				return false;
			}
			finally
			{
				// The writer is closed even if serialization fails, so the file handle is
				// released.
				serializer.Close();
			}

			// All done, save view layout file
			this.ModelViews.SaveProjectLayoutFile(destinationFileName, encodingToUse);

			// Check if any local Synctargets / SyncSources are available and if so, save that to a file as well.
			this.MetaData.SaveLocalSyncSourceOverridesFile(destinationFileName, encodingToUse);
			
			// Set the flag to false so the caller knows the project has been saved
			if(!keepMarkedAsChanged)
			{
				this.Properties.IsChanged = false;
				this.IsChanged = false;
				// The reference time is taken from the file just written rather than DateTime.Now,
				// so the next save's comparison isn't tripped by this instance's own write. With
				// keepMarkedAsChanged the old reference time is kept.
				this.DateTimeOnLoad = File.GetLastWriteTime(destinationFileName);
			}

			// all done, return true
			DesignerEventController.OnProjectAfterSave(this);
			return true;
		}


		/// <summary>
		/// Saves the project and creates a backup with a timestamp backup filename in the backupfolder. If the project file is entitled Project1.galberaj, 
		/// the backup filename will become Project120060224134544.galberaj, where the datetime string reflects the format &lt;yyyy&gt;&lt;mm&gt;&lt;dd&gt;&lt;hh&gt;&lt;mm&gt;&lt;ss&gt; so the backup is 
		/// found easily with a backup file browser.
		/// </summary>
		/// <param name="backupFilename">The backup filename.</param>
		/// <returns>true if the save of the project and the project backup succeeded, false otherwise</returns>
		public bool SaveAndCreateBackup(out string backupFilename)
		{
			return this.SaveAndCreateBackup(string.Empty, out backupFilename);
		}


		/// <summary>
		/// Saves the project and creates a backup with a timestamp backup filename in the backupfolder. If the project file is entitled Project1.galberaj, 
		/// the backup filename will become Project120060224134544.galberaj, where the datetime string reflects the format &lt;yyyy&gt;&lt;mm&gt;&lt;dd&gt;&lt;hh&gt;&lt;mm&gt;&lt;ss&gt; so the backup is 
		/// found easily with a backup file browser.
		/// </summary>
		/// <param name="defaultBackupFolder">The default backup folder, given by the caller, for override the specified folder in the project. Used to decipher the folder to put the backup in. Empty
		/// string by default.</param>
		/// <param name="backupFilename">The backup filename.</param>
		/// <returns>
		/// true if the save of the project and the project backup succeeded, false otherwise
		/// </returns>
		public bool SaveAndCreateBackup(string defaultBackupFolder, out string backupFilename)
		{
			// determine the backupfolder to use for storing the backup: either taken from the @param defaultBackupFolder or the project folder.
			string backupFolder = ".\\";
			if(!string.IsNullOrEmpty(defaultBackupFolder))
			{
				backupFolder = defaultBackupFolder;
			}
			// if it starts with ".", assume to use the project location with that prefix
			if(backupFolder.StartsWith(@".\") || backupFolder.StartsWith(@"..\"))
			{
				// Relative backup folders starting with ".\" or "..\" are resolved against the
				// project file's folder, not the process working directory. Other values,
				// including absolute paths, are used as given.
				backupFolder = Path.Combine(Path.GetDirectoryName(this.Properties.ProjectLocationPathFilename), backupFolder);
			}

			// make sure the folder structure exists by creating the backupfolder.
			if(!Directory.Exists(backupFolder))
			{
				Directory.CreateDirectory(backupFolder);
			}

			// determine the filename for the backup file
			backupFilename = Path.Combine(backupFolder, Path.GetFileNameWithoutExtension(this.Properties.ProjectLocationPathFilename));
			// The timestamp has one-second resolution. A second backup within the same second gets
			// "1" appended, e.g. Project120240101120000 becomes Project1202401011200001; a third
			// in that second would hit an existing file and File.Copy would throw.
			backupFilename += DateTime.Now.ToString("yyyyMMddHHmmss");
			if(File.Exists(backupFilename + ".galberaj"))
			{
				backupFilename += "1";
			}
			// append the project file extension
			backupFilename += ".galberaj";
			// expand
			backupFilename = Path.GetFullPath(backupFilename);
			bool toReturn = false;
			// Under Visual Studio the backup is written by a full save to the backup name with
			// keepMarkedAsChanged true, so the project stays marked changed and its own file is
			// not written.
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// When started from Visual Studio, do not copy the existing project file to the backup folder, but rather save a new project with the backup name. Otherwise
				// the original filename state would be lost, which would result in a badly saved file when a user continues using an old file state. 
				toReturn = this.Save(true, delegate(string message, string caption) { return MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2); },
												 delegate(string message, string caption) { MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error); },
												 this.Properties.EncodingToUse, backupFilename);
			}
			else
			{
				// Otherwise, copy the project file itself. The backup will contain the current filename of the project as-is.
				toReturn = this.Save();
				if(toReturn)
				{
					File.Copy(this.Properties.ProjectLocationPathFilename, backupFilename);
					// The result is true only when both the save succeeded and the backup file
					// exists afterwards.
					toReturn &= File.Exists(backupFilename);
				}
			}
			return toReturn;
		}

		#region LL5 Serialization code

		/// <summary>
		/// Serializes to writer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// Version is written as the running version, and ActiveFileVersion updated to match
			// after writing, so the next save's version check reads this version.
			serializer.Writer.WriteComment(string.Format("GalbeRa v{0} project file. Do not manually edit this file. Incorrect references could lead to an unloadable project file.", ApplicationConstants.GalbeRaVersion));
			serializer.Writer.WriteStartElement("Project");
			// Write the current version attribute as the version to write. This tells the next deserializer which GalbeRa version was active when saving 
			// the file.
			serializer.Writer.WriteAttributeString("Version", ApplicationConstants.GalbeRaVersion);
			serializer.Writer.WriteAttributeString("TargetFrameworkName", this.TargetFrameworkName);
			// UseLegacyDefaults is written only when true, because a missing attribute is read
			// back as true.
			serializer.Writer.WriteOptionalAttributeString("UseLegacyDefaults", this.UseLegacyDefaults, XmlConvert.ToString(this.UseLegacyDefaults), true);

			this.Properties.SerializeToWriter(serializer);
			this.TypeShortcuts.SerializeToWriter(serializer);
			// save ignored warnings
			MessageManagerSingleton.GetInstance().SerializeIgnoredWarningIDs(serializer);
			this.SavedElementSearchQueries.SerializeToWriter(serializer);

			this.SerializeCodeGenerationCyclePreferences(serializer);
			this.OutputSettingValues.SerializeToWriter(serializer);
			// serialize the defaults per target element type container.
			this._entityModelDefaultsPerTargetElementType.SerializeToWriter(serializer);

			this.SerializeEntityModel(serializer);
			this.TypedLists.SerializeToWriter(serializer);
			this.TypedViews.SerializeToWriter(serializer);
			this.SPCalls.SerializeToWriter(serializer);
			this.TvfCalls.SerializeToWriter(serializer);
			this.MetaData.SerializeToWriter(serializer);
			this.MappingData.SerializeToWriter(serializer);
			this.ModelViews.SerializeToWriter(serializer);
			this.DerivedModels.SerializeToWriter(serializer);

			// finish
			serializer.Writer.WriteEndElement();

			this.ActiveFileVersion = ApplicationConstants.GalbeRaVersion;
		}
		
		
		/// <summary>
		/// Deserializes from the specified file
		/// </summary>
		/// <param name="filename">The filename.</param>
		/// <param name="additionalTypeConverterFolder">If folder is set, the additional type converters are loaded from this folder, instead of from a possible set folder in the project itself</param>
		/// <exception cref="ORMSerializationException">If during the deserialize an error occurs</exception>
		public void DeserializeFromFile(string filename, string additionalTypeConverterFolder)
		{
			// Open an Xmlreader
			XmlReader reader = null;
			StreamReader fileReader = null;
			try
			{
				this._deserializing = true;
				bool isOldVersion = false;
				this.DeserializationTempData = new DeserializationTempDataContainer();
				
				fileReader = new StreamReader(filename, CoreUtils.EncodingTypeToTextEncoding(CoreStateSingleton.GetInstance().CurrentPreferences.EncodingToUse));
				reader = XmlUtils.CreateXmlReader(fileReader);
				reader.PrepareReaderForFirstRead();
				Task codeGenMetaDataLoader = null;
				using(XmlReader projectElementReader = reader.GetSubtreeReader())
				{
					// first read the attributes of the project element, so we can act on that, like the version attribute
					this.TargetFrameworkName = projectElementReader.GetOptionalAttribute("TargetFrameworkName", s => s, string.Empty);
					// make sure the correct target framework version for the drivers is set before we continue: otherwise they might not be loaded correctly.
					CoreStateSingleton.GetInstance().LoadedDriverStore.ConfigureDriversForTargetFramework(this.TargetFrameworkName);
					float currentRuntimeVersion = XmlConvert.ToSingle(ApplicationConstants.GalbeRaVersion);
					string readVersionInfo =		projectElementReader.GetOptionalAttribute("Version", s => s, string.Empty);
					// A missing Version attribute counts as the running version, so the file is
					// treated as current, not old. Versions compare as floats, so e.g. a file at
					// 5.1 read by 5.2 sets isOldVersion; a newer file never does.
					isOldVersion = (string.IsNullOrEmpty(readVersionInfo) ? currentRuntimeVersion : XmlConvert.ToSingle(readVersionInfo)) < currentRuntimeVersion;
					this.ActiveFileVersion = readVersionInfo;
					// read if the legacy defaults are to be used for this project. If missing default to true.
					this.UseLegacyDefaults = projectElementReader.GetOptionalAttribute("UseLegacyDefaults", s => XmlConvert.ToBoolean(s), true);
					// read elements from the project element, assuming we're at the start element state
					while(projectElementReader.ReadNext())
					{
						switch(projectElementReader.LocalName)
						{
							case "CodeGenerationCyclePreferences":
								this.DeserializeCodeGenerationCyclePreferences(projectElementReader);
								break;
							case "AdditionalCodeGenerationCyclePreferences":
								this.DeserializeAdditionalCodeGenerationCyclePreferences(projectElementReader);
								break;
							case "CodeGenerationMetaDataDefaults":
								// the container is always there, no matter the legacy condition. If read, the defaults are read into the container.
								this._entityModelDefaultsPerTargetElementType.DeserializeFromReader(projectElementReader);
								break;
							case "EntityModel":
								this.DeserializeEntityModel(projectElementReader);
								break;
							case "IgnoredWarnings":
								MessageManagerSingleton.GetInstance().DeserializeIgnoredWarnings(projectElementReader);
								break;
							case "MappingStores":
								this.MappingData.DeserializeFromReader(projectElementReader);
								break;
							case "OutputSettingValues":
								this.OutputSettingValues.DeserializeFromReader(projectElementReader);
								break;
							case "Properties":
								this.Properties.DeserializeFromReader(projectElementReader);
								// An explicit folder passed by the caller overrides the one just
								// read from the file, and must be set before the type converters
								// are probed below.
								if(!string.IsNullOrEmpty(additionalTypeConverterFolder))
								{
									this.Properties.AdditionalTypeConverterFolder = additionalTypeConverterFolder;
								}

								// after the properties have been worked with, we reload the codegenerationmetadata
								codeGenMetaDataLoader = ParallelWorkBrokerSingleton.QueueWorkOnBurstQueue(() => CoreStateSingleton.GetInstance().RefreshCodeGenerationMetaData(
																																		CoreStateSingleton.GetInstance().CurrentPreferences, this));

								// Load the additional type converters, if any, which trigger because they are set or if the folder is set, at the same time
								this.AdditionalTypeConverters.ProbeTypeConvertersAndTypeImports(this.Properties);
								break;
							case "SPCallDefinitions":
								this.SPCalls.DeserializeFromReader(projectElementReader, this);
								break;
							case "TvfCallDefinitions":
								this.TvfCalls.DeserializeFromReader(projectElementReader, this);
								break;
							case "TargetDatabases":
								this.MetaData.DeserializeFromReader(projectElementReader);
								break;
							case "TypedListDefinitions":
								this.TypedLists.DeserializeFromReader(projectElementReader, this);
								break;
							case "TypedViewDefinitions":
								this.TypedViews.DeserializeFromReader(projectElementReader, this);
								break;
							case "TypeShortcuts":
								// Type shortcuts are resolved against the types known from type
								// converters and imported types, which are probed in the
								// Properties case; a file whose TypeShortcuts element precedes
								// Properties would resolve against an unprobed set.
								this.TypeShortcuts.DeserializeTypeShortcuts(projectElementReader, this.GetAllCoreTypesOfAllTypeConvertersAndImportedTypes().ToDictionary(t => t.GetFullTypeName()));
								break;
							case "SavedSearchQueries":
								this.SavedElementSearchQueries.DeserializeFromReader(projectElementReader);
								break;
							case "ModelViews":
								this.ModelViews.DeserializeFromReader(projectElementReader, this);
								break;
							case "DerivedModels":
								// In the entity model deserialization, all entities, fields, relations and textlabels are defined using their own XID as the ID. 
								// This means that for e.g. adding CustomProperties using fieldxids and entityxids we need to cache these containers for lookup, which 
								// is done by the following code. We can't do this with the mapper, as it would confuse undo as it would cause to store these items during
								// deleting of a saved save point. Then upon deletion of the mapper, these items would be deleted twice, once via the DetachChildrenRecursively()
								// of the savepoint container and once through the main mapper container.
								// Therefore we have to create this tactical copy of part of the project graph.
								this.EntityModel.CacheFieldsForLoad();
								this.ValueTypes.CacheFieldsForLoad();
								this.DerivedModels.DeserializeFromReader(projectElementReader, this);
								this.ValueTypes.CleanFieldCachesForLoad();
								this.EntityModel.CleanFieldCachesForLoad();
								break;
						}
					}
				}
				// If we set the following flag, this means that we have to initialize some new settings to reasonable defaults as this project file was saved using 
				// an older version of GalbeRa. 
				if(isOldVersion)
				{
					// Runs after all elements are read, so defaults for settings absent in older
					// files are filled in over the deserialized properties.
					this.Properties.InitDefaultsInOldVersion();
				}

				this.EntityModel.SetModelValidator();
				// init the mapping data for all drivers with target database structures, if not yet done
				foreach(string driverID in this.GetAllDriverIDsOfDatabasesWithMetaDataInProject())
				{
					this.MappingData.GetOrCreateMappingData(driverID);
				}

				// wait for the task to complete, with 6 seconds timeout. If task is faulted, corrupt files could be the cause. We ignore any status returned, as this method
				// will throw an exception if it failed. (+ it registers the exceptions as well via the parallel message manager).
				if(codeGenMetaDataLoader != null)
				{
					// The wait is bounded at 6000 ms and must precede the framework lookup below,
					// which reads from the metadata store the task refreshes.
					ApplicationUtils.WaitTasksAndReportExceptions(6000, codeGenMetaDataLoader);
				}

				// add framework settings, so the output setting value container has all framework settings.
				var targetFramework = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.Frameworks.FindFirstByKey(this.TargetFrameworkName);
				// With no matching framework loaded, the project's output settings are left
				// without the framework's setting definitions.
				if(targetFramework != null)
				{
					this.OutputSettingValues.UpdateContainedSettingsListWithFrameworkSettings(targetFramework.GetSettingDefinitionsFiltered(FrameworkSettingTargetElementType.Project, this.UseLegacyDefaults));
				}
			}
			catch(XmlReadException XmlExcept)
			{
				// The exception is enriched with source information from the file reader before
				// being rethrown, so the reader must still be open here.
				XmlUtils.FixUpXmlExceptionFromSource(XmlExcept, fileReader);
				throw;
			}
			catch(XmlException exc)
			{
				XmlUtils.FixUpXmlExceptionFromSource(exc, fileReader);
				throw;
			}
			finally
			{
				if(fileReader != null)
				{
					fileReader.Close();
					fileReader.Dispose();
				}

				// close actually calls dispose in this case
				if(reader != null)
				{
					reader.Close();
					reader.Dispose();
				}
				// Temp data and the deserializing flag are reset in all cases, including when an
				// XML exception is rethrown.
				this.DeserializationTempData = null;
				this._deserializing = false;
			}
		}


		private void ConfigureDriversForTargetFramework()
		{
			CoreStateSingleton.GetInstance().LoadedDriverStore.ConfigureDriversForTargetFramework(this.TargetFrameworkName);
		}
		#endregion


		/// <summary>
		/// Will get the actual setting values for the set of elements which are targetted by the TargetElementType target. This method will retrieve the values from the
		/// global defaults settings for the TargetElementType, by using TargetElementType rootTargetType. it will filter out the settings passed in through param
		/// ignoredValues. The values retrieved are going to be appended with the Values contained in arrayValues and the final list will be made distinct.
		/// This method is used, for example by the AdvancedGeneratorBase class to set correct pre-filter global defaults in its SetupOutputSettingValues() member.
		/// </summary>
		/// <param name="defaultsRetrieverFunc">Function which will retrieve the correct settings, given a settings container</param>
		/// <param name="targetElementType">The type of targetelement to use to retrieve defaults</param>
		/// <param name="ignoredValues">The values the have to be kept out of the settings list</param>
		/// <param name="elementSpecificValues">The values which have to be added to the final list</param>
		/// <returns></returns>
		public IEnumerable<string> GetOutputSettingValuesFilteredForTargetElementType(Func<OutputSettingValuesContainer, List<string>> defaultsRetrieverFunc, FrameworkSettingTargetElementType targetElementType, IEnumerable<string> ignoredValues, IEnumerable<string> elementSpecificValues)
		{
			OutputSettingValuesContainer defaultsForType = this.GetDefaultsForTargetElementType(targetElementType);
			if(defaultsForType != null)
			{
				// The element-specific values are unioned after removing the ignored ones, so a
				// value that is both ignored and element-specific stays in the result.
				return defaultsRetrieverFunc(defaultsForType).Except(ignoredValues).Union(elementSpecificValues).Distinct();
			}

			// A type with no defaults container yields an empty list, not null.
			return new List<string>();
		}
		

		/// <summary>
		/// Gets the global output setting values container for the given target element type and returns it. 
		/// </summary>
		/// <param name="targetElementType">The target element type to get the defaults for.</param>
		/// <returns></returns>
		public OutputSettingValuesContainer GetDefaultsForTargetElementType(FrameworkSettingTargetElementType targetElementType)
		{
			return this._entityModelDefaultsPerTargetElementType.GetValue(targetElementType);
		}

		
		/// <summary>
		/// Gets the setting value given by name from the flat setting values list contained in this project, taking into account the
		/// project's current compiledLocalOverridenDefaults list and the per level overrides from the framework settings. If the value is not set, it will return false.
		/// </summary>
		/// <param name="settingName">Name of the setting</param>
		/// <returns>the value of the setting if set, or false otherwise</returns>
		public bool GetRealBoolSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealBoolSettingValue(settingName, this);
		}
		

		/// <summary>
		/// Gets the setting value given by name from the flat setting values list contained in this project, taking into account the
		/// project's current compiledLocalOverridenDefaults list and the per level overrides from the framework settings. If the value is not set, it will return string.Empty
		/// </summary>
		/// <param name="settingName">Name of the setting</param>
		/// <returns>the value of the setting if set, or string.Empty otherwise</returns>
		public string GetRealStringSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealStringSettingValue(settingName, this);
		}
                
                
		/// <summary>
		/// Gets the setting value given by name from the flat setting values list contained in this project, taking into account the
		/// project's current compiledLocalOverridenDefaults list and the per level overrides from the framework settings. If the value is not set, it will return 0
		/// </summary>
		/// <param name="settingName">Name of the setting</param>
		/// <returns>the value of the setting if set, or 0 otherwise</returns>
		public int GetRealIntSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealIntSettingValue(settingName, this);
		}


		/// <summary>
		/// Gets the setting value given by name from the flat setting values list contained in this project, taking into account the
		/// project's current compiledLocalOverridenDefaults list and the per level overrides from the framework settings. If the value is not set, the settings framework's default value
		/// will be returned. If it isn't found there either, null will be returned.
		/// </summary>
		/// <param name="settingName">Name of the setting</param>
		/// <returns>the value of the setting if set, or the default value otherwise or null if not found.</returns>
		public object GetRealSettingValue(string settingName)
		{
			return this.OutputSettingValues.GetRealSettingValue(settingName, this);
		}


		/// <summary>
		/// Returns a cloned set of the entity model defaults per target element type container.
		/// </summary>
		/// <param name="switchOffNotifications">if set to <c>true</c>, notifications of the cloned values are switched off after cloning (default).</param>
		/// <returns></returns>
		public Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> GetEntityModelDefaultsPerTargetElementTypeClone(bool switchOffNotifications)
		{
			return this._entityModelDefaultsPerTargetElementType.GetDefaultsPerTargetElementTypeClone(switchOffNotifications);
		}


		/// <summary>
		/// Sets the entity model defaults per target element type container to the specified container.
		/// </summary>
		/// <param name="newValues">The new values.</param>
		public void SetDefaultsPerTargetElementType(Dictionary<FrameworkSettingTargetElementType, OutputSettingValuesContainer> newValues)
		{
			// The change flag and event are raised only when the container reports that the values
			// actually changed.
			if(this._entityModelDefaultsPerTargetElementType.SetDefaultsPerTargetElementType(newValues))
			{
				this.IsChanged = true;
                this.DefaultsPerTargetElementTypeChanged.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Creates a new table and view with the name passed in, using catalogname and schemaname, adds this to the project's target database metadata and sets this as the target
		/// for the given mapping, which has to be a mapping to a table or a view. NOTE: a new target is NOT created if an existing one is 
		/// available: it will be used. This is useful if a target could have been deleted but is recreated manually. Sometimes new entities
		/// are created, even though the underlying type was deleted (i.e. a new field is added and a relation is added which renders a new entity).
		/// This could have been fixed by a logon resync but when connected to the database while working on the project, such changes aren't detected.
		/// This is a major problem when using a model with a recreated database schema of a different one than the database the project uses through
		/// it's metadata. This problem is worked around by this method.
		/// </summary>
		/// <param name="mapping">The mapping.</param>
		/// <param name="catalogName">Name of the catalog.</param>
		/// <param name="schemaName">Name of the schema.</param>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="parentLogNode">The parent log node.</param>
		/// <exception cref="ArgumentException">When the arguments are resulting in a not-supported action. It is thrown by <see cref="MapperCore.CreateAndSetNewGroupableModelElementMappingTarget" />.</exception>
		public void CreateAndSetNewGroupableModelElementMappingTarget(GroupableModelElementMapping mapping, string catalogName, string schemaName, string tableName, LogNode parentLogNode)
		{
            // Target creation runs as an undoable command.
            Command<DBTable>.DoNow(() =>
			{
			    MapperCore.CreateAndSetNewGroupableModelElementMappingTarget(mapping, catalogName, schemaName, tableName, parentLogNode, this);
            }, null, string.Format("Create new target '{0}.{1}.{2}' and set it as the target of the mapping", catalogName, schemaName, tableName));
		}
	}
}
