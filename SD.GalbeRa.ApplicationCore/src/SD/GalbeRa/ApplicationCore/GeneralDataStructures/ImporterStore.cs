using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
    /// <summary>
    /// Simple class which stores a set of ImporterBase implementing instances. It is the container of loaded importers.
    /// </summary>
    public class ImporterStore : List<IImporter>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ImporterStore()
        {
        }


        /// <summary>
        /// Probes the given folder for assemblies containing implementations of the ImporterBase class. These importers will be instantiated and offered to the user.
        /// </summary>
        /// <param name="folderToProbe">The folder to probe.</param>
        public void ProbeImporters(string folderToProbe)
        {
            // do a precheck on the string, length has to be > 0
            if (folderToProbe.Length <= 0)
            {
                // A null folderToProbe throws NullReferenceException here rather than returning;
                // only an empty string takes this early return.
                return;
            }

            // if a folder exists named the same as the preferences entry
            if(!Directory.Exists(folderToProbe))
            {
                // A missing folder is not an error: nothing is probed and nothing is logged.
                return;
            }

            // get all dll files in this folder and check if they implement an ImporterBase implementing class. Filter out already loaded assemblies.
            foreach(string assemblyFileName in ApplicationUtils.FilterOutLoadedAssemblyFileNames(Directory.GetFiles(folderToProbe, "*.dll")))
            {
                // Each assembly gets its own try so one failing file only loses its own importers;
                // the loop moves on to the next file.
                try
                {
                    // load the assembly in memory
                    Assembly assemblyInMemory = Assembly.LoadFrom(assemblyFileName);
                    // Assembly.LoadFrom throws rather than returning null on failure, so the real
                    // failures land in the catch blocks below.
                    if(assemblyInMemory == null)
                    {
                        continue;
                    }
                    // step through the types of the assembly
                    foreach(Type typeInAssembly in assemblyInMemory.GetTypes())
                    {
                        // create an instance for each of these if it's an implementation of ImporterBase
                        if(typeof(IImporter).IsAssignableFrom(typeInAssembly) && !typeInAssembly.IsAbstract && !typeInAssembly.IsInterface)
                        {
                            // create an instance
                            IImporter potentialImporter = (IImporter)assemblyInMemory.CreateInstance(typeInAssembly.FullName);
                            // CreateInstance calls the public parameterless constructor; abstract
                            // types and interfaces are skipped above. If a constructor throws here, the
                            // catch then drops every importer left in this assembly, including
                            // ones not yet reached.
                            if(potentialImporter != null)
                            {
                                // Add the instance in the store together with its assembly location info.
                                Add(potentialImporter);
                                // Logged only after Add succeeded, so each success message matches
                                // an importer that is in the store.
                                MessageManagerSingleton.GetInstance().DispatchNormalMessage("ImporterStore",
                                    "Successfully loaded importer plug-in '{0}' from assembly file '{1}'.", false, true, 
                                    potentialImporter.Description, assemblyFileName);
                            }
                        }
                    }
                }
                catch(BadImageFormatException)
                {
                    // ignore if this is an GalbeRa assembly, which we can always safely load. Otherwise complain.
                    if(Path.GetFileName(assemblyFileName).StartsWith("SD.GalbeRa."))
                    {
                        // Files with this prefix are skipped without a message, so a
                        // BadImageFormatException on them never shows in the log.
                        continue;
                    }
                    // assembly was compiled with a newer runtime and cannot be loaded, log and ignore
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("ImporterStore", 
                        "Error loading potential importer plug-in assembly file '{0}': It's compiled with a newer version of "
                        + "the .NET framework. Please run the designer using the .NET 4.0 runner to use the importer plug-ins in this assembly. "
                        + "Importer plug-ins in this assembly will be unavailable", true, false, assemblyFileName);
                }
                catch(ReflectionTypeLoadException)
                {
                    // assembly dependencies couldn't be resolved (checked), log and ignore.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("PluginStore", "Error loading potential importer plug-in assembly file '{0}': One or more dependencies couldn't be resolved. " 
                        + "Importer plug-ins in this assembly will be unavailable.", true, false, assemblyFileName);
                }
                catch(Exception ex)
                {
                    // generic exception, log and ignore.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("ImporterStore", "Error loading potential importer plug-in assembly file '{0}': {1}. Importer plug-ins in this assembly will be unavailable.", true, false, assemblyFileName, ex.Message);
                }
            }
        }


        /// <summary>
        /// Returns a new list instance which contains all importers contained in this store. Every importer is reset before it's added to the
        /// returned list.
        /// </summary>
        /// <returns>List with reset importers</returns>
        public List<IImporter> GetAsListWithImportersReset()
        {
            // A new list is returned, but it holds the same importer instances as the store, so
            // the Reset below also affects the cached importers.
            List<IImporter> toReturn = new List<IImporter>();
            foreach(IImporter cachedImporter in this)
            {
                // Reset runs on every cached importer on each call, not only on the ones the
                // caller ends up using.
                cachedImporter.Reset();
                toReturn.Add(cachedImporter);
            }
            return toReturn;
        }


        /// <summary>
        /// Returns the copy/paste producer controller for this store, if it's able to retrieve it. If the discovery process failed to retrieve the instance to the
        /// CopyPasteController, the value null is returned.
        /// </summary>
        internal ICopyPasteProducerController GetCopyPasteProducerController()
        {
            // The importer is matched on its exact Description text; changing that description
            // makes this return null. Every importer is reset as a side effect.
            return this.GetAsListWithImportersReset().Where(i => i.Description == "GalbeRa project importer").OfType<ICopyPasteProducerController>().FirstOrDefault();
        }


        /// <summary>
        /// Gets a readonly collection of ExternalTypeDescriptor instances which describe every importer loaded into this instance.
        /// </summary>
        internal IEnumerable<ExternalTypeDescriptor> GetExternalTypeDescriptorsForLoadedImporters()
        {
            // The sequence is built lazily, so the descriptors reflect the store's contents when
            // it is enumerated, not when this method is called.
            return this.Select(i => new ExternalTypeDescriptor("Importer", i.GetType()));
        }
    }
}
