using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using System.Reflection;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
    /// <summary>
    /// Simple class which stores driver instances. Is of course a trivial dictionary but to remove any option to use it otherwise it's not just available as is.
    /// </summary>
    public class DatabaseDriverStore : Dictionary<string, DBDriverBase>
    {
        #region Class Member Declarations
        /// <summary>
        /// Keyed by DriverID; this map holds every definition read from disk, including drivers
        /// whose assembly later fails to load.
        /// </summary>
        private readonly Dictionary<string, DatabaseDriverConfiguration> _databaseDriverDefinitions;
        #endregion


        /// <summary>
        /// CTor
        /// </summary>
        public DatabaseDriverStore()
        {
            // Definitions and driver instances are kept apart so a definition stays available even
            // when its driver cannot be instantiated.
            _databaseDriverDefinitions = new Dictionary<string, DatabaseDriverConfiguration>();
        }


        /// <summary>
        /// Loads the drivers in the dictionary of loaded DatabaseDriverConfiguration instances into their driver instance and stores this driver instance 
        /// in this dictionary.
        /// </summary>
        public void LoadDriverInstances()
        {
            // Must run after LoadDatabaseDriverDefinitions; with no definitions loaded this loop
            // adds nothing and raises no error.
            foreach(DatabaseDriverConfiguration driverDefinition in _databaseDriverDefinitions.Values)
            {
                // Each driver is loaded in its own try, so one bad driver never stops the others
                // from loading.
                try
                {
                    // try to load the driver
                    DBDriverBase driverInstance = DBDriverBase.CreateDBDriverInstance(Assembly.LoadFrom(driverDefinition.FullPathFilename), driverDefinition.Namespace, driverDefinition.ClassName);
                    // A null result is skipped silently, with no error message, so that driver
                    // ends up missing from the store without any log entry.
                    if(driverInstance != null)
                    {
                        // driver loaded, keep it.
                        this.Add(driverDefinition.DriverID, driverInstance);
                        // Adding a DriverID already in the store throws ArgumentException, which
                        // the generic catch below then logs as a load error.
                        MessageManagerSingleton.GetInstance().DispatchNormalMessage("DatabaseDriverStore", "Successfully loaded driver '{0}' from '{1}'", false, true, driverDefinition.Name, driverDefinition.FullPathFilename);
                    }
                }
                catch(BadImageFormatException)
                {
                    // assembly was compiled with a newer runtime and cannot be loaded, log and ignore
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("DatabaseDriverStore", "Error loading driver '{0}': the driver dll '{1}' is compiled with a newer version of the .NET framework. Please run the designer using the .NET 4.0 runner to use the driver in this assembly. The driver will be unavailable", true, false, driverDefinition.Name, driverDefinition.FullPathFilename);
                }
                catch(ReflectionTypeLoadException)
                {
                    // assembly dependencies couldn't be resolved (checked), log and ignore.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("DatabaseDriverStore", "Error loading driver assembly file '{0}': One or more dependencies couldn't be resolved. The driver will be unavailable.", true, false, driverDefinition.FullPathFilename);
                }
                catch(Exception ex)
                {
                    // driver config is invalid, log error and ignore this driver.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("DatabaseDriverStore", "Error loading driver '{0}' from file '{1}': {2}. The driver will be unavailable.", true, false, driverDefinition.Name, driverDefinition.FullPathFilename, ex.Message);
                }
            }
        }


        /// <summary>
        /// Loads the database driver definitions from the driver.config files found in every folder present in the given driver root path
        /// and stores them in this store's driver definitions, keyed by driver id.
        /// </summary>
        /// <param name="driverRootPath">The root path which contains all drivers.</param>
        public void LoadDatabaseDriverDefinitions(string driverRootPath)
        {
            // Only the direct subfolders of the root are scanned; a missing root throws
            // DirectoryNotFoundException, which this method does not catch.
            foreach(string subDir in Directory.GetDirectories(driverRootPath))
            {
                // build filename, see if it's there
                string filename = Path.Combine(subDir, "driver.config");
                // Subfolders without a driver.config are skipped silently.
                if(File.Exists(filename))
                {
                    // load XML and descramble configuration.
                    XmlDocument driverDefinitionXmlFile = new XmlDocument();
                    // Setting XmlResolver to null stops the reader from resolving external DTDs or
                    // entities in the config file.
                    driverDefinitionXmlFile.Load(new XmlTextReader(filename) { XmlResolver = null });
                    DatabaseDriverConfiguration temp = new DatabaseDriverConfiguration();
                    // An XML or deserialization failure is not caught here and stops the scan of
                    // any remaining subfolders.
                    temp.DeserializeFromXml(driverDefinitionXmlFile);
                    temp.FullDriverPath = subDir;					// set full driver dir
                    // Assembly path is resolved relative to the driver's own subfolder, which
                    // LoadDriverInstances then hands to Assembly.LoadFrom.
                    temp.FullPathFilename = Path.Combine(subDir, temp.AssemblyFilename);
                    // Two config files with the same DriverID throw ArgumentException here and
                    // stop the scan.
                    _databaseDriverDefinitions.Add(temp.DriverID, temp);
                }
            }
        }


        /// <summary>
        /// Configures the DBDriverBase instances in this store for the target framework, if possible. The dynamic list and connection API will
        /// change based on the selected target framework. It's required that the Framework Version tracker has been called with the 
        /// targetFrameworkName-argument value to ensure the correct .NET framework versions are used.
        /// </summary>
        /// <param name="targetFrameworkName">Name of the target framework.</param>
        internal void ConfigureDriversForTargetFramework(string targetFrameworkName)
        {
            foreach(KeyValuePair<string, DBDriverBase> driver in this)
            {
                // Only drivers that loaded successfully are configured; an exception from one
                // driver stops the rest from being configured.
                driver.Value.InitializeForSpecificTargetFramework(targetFrameworkName);
            }
        }


        /// <summary>
        /// Resets the sort order per DBType lists for loaded drivers.
        /// </summary>
        /// <param name="properties">Projects properties, carrying sort order preferences.</param>
        internal void ResetSortOrderPerDBTypeListsForLoadedDrivers(ProjectProperties properties)
        {
            foreach(KeyValuePair<string, DBDriverBase> pair in this)
            {
                pair.Value.UpdateSortOrderPerDBType(properties.PreferVariableLengthTypes, properties.PreferNaturalCharacterTypes, properties.PreferDecimalOverCurrencyTypes);
            }
        }


        /// <summary>
        /// Resets all loaded driver instances.
        /// </summary>
        internal void ResetAllLoadedDriverInstances()
        {
            foreach(DBDriverBase driver in base.Values)
            {
                driver.Reset();
            }
        }


        /// <summary>
        /// Gets a readonly collection of ExternalTypeDescriptor instances which describe every driver loaded into this instance.
        /// </summary>
        internal IEnumerable<ExternalTypeDescriptor> GetExternalTypeDescriptorsForLoadedDrivers()
        {
            // Distinct compares by reference, so one instance stored under several keys is
            // described only once.
            return this.Values.Distinct().Select(d => new ExternalTypeDescriptor("Driver", d.GetType()));
        }

        /// <summary>
        /// Gets the database driver definitions.
        /// </summary>
        public Dictionary<string, DatabaseDriverConfiguration> DatabaseDriverDefinitions
        {
            get { return _databaseDriverDefinitions; }
        }
    }
}
