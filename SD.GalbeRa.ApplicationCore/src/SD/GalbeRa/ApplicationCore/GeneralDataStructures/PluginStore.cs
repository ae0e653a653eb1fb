using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
    /// <summary>
    /// Simple class which stores a set of PluginBase implementing instances. It is the container of loaded plugins.
    /// </summary>
    public class PluginStore : Dictionary<PluginDescription, PluginBase>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PluginStore()
        {
        }


        /// <summary>
        /// Retrieves the plugin with the id specified from this store.
        /// </summary>
        /// <param name="pluginID">The plugin ID.</param>
        /// <returns>the instance of the plugin corresponding with the id specified, or null if not found</returns>
        public PluginBase GetPluginByPluginID(Guid pluginID)
        {
            // Returns null when no plugin has this ID; if several share it, whichever the
            // dictionary enumerates first wins.
            return this.Where(kvp => kvp.Key.Id == pluginID).Select(kvp => kvp.Value).FirstOrDefault();
        }


        /// <summary>
        /// Probes the given folder for assemblies containing implementations of the PluginBase class. These plugins will be instantiated and offered to the user.
        /// </summary>
        /// <param name="folderToProbe">The folder to probe.</param>
        public void ProbePlugins(string folderToProbe)
        {
            // do a precheck on the string, length has to be > 0
            if (folderToProbe.Length <= 0)
            {
                // A null folderToProbe throws NullReferenceException here; only an empty string
                // returns early.
                return;
            }

            // if a folder exists named the same as the preferences entry
            if(!Directory.Exists(folderToProbe))
            {
                // A missing folder means no plugins are loaded, and nothing is logged.
                return;
            }
            
            // get all dll files in this folder and check if they implement a plugin-base implementing class. Filter out already loaded assemblies.
            foreach(string assemblyFileName in ApplicationUtils.FilterOutLoadedAssemblyFileNames(Directory.GetFiles(folderToProbe, "*.dll")))
            {
                // Each assembly gets its own try so one failing file only loses its own plug-ins.
                try
                {
                    // load the assembly in memory
                    Assembly assemblyInMemory = Assembly.LoadFrom(assemblyFileName);
                    if(assemblyInMemory == null)
                    {
                        // LoadFrom throws rather than returning null, so failures are handled by
                        // the catch blocks below.
                        continue;
                    }
                    // step through the types of the assembly
                    foreach(Type typeInAssembly in assemblyInMemory.GetTypes())
                    {
                        // create an instance for each of these
                        if(typeInAssembly.IsSubclassOf(typeof(PluginBase)) && !typeInAssembly.IsAbstract)
                        {
                            // create an instance
                            PluginBase potentialPlugin = (PluginBase)assemblyInMemory.CreateInstance(typeInAssembly.FullName);
                            // Abstract subclasses are skipped by the check above, so only
                            // concrete types reach CreateInstance.
                            if(potentialPlugin != null)
                            {
                                // The description is the dictionary key, so two plug-ins with
                                // equal descriptions make Add throw, and the catch then abandons
                                // the remaining types in that assembly.
                                PluginDescription pd = potentialPlugin.Describe();
                                // Add the instance in the store together with its assembly location info.
                                this.Add(pd, potentialPlugin);
                                MessageManagerSingleton.GetInstance().DispatchNormalMessage("PluginStore", 
                                    "Successfully loaded plug-in '{0}' from assembly file '{1}'.", false, true, 
                                    pd.Name, assemblyFileName);
                                // if this plug-in is of the type 'DirectRun' or 'System', subscribe to the events it wants automatically
                                if((pd.TypeOfPlugin == PluginType.System) || (pd.TypeOfPlugin == PluginType.DirectRun))
                                {
                                    // subscribe this plugin to the events it has in the AutoSubscribedEvents list.
                                    foreach(DesignerEvent autoSubscribedEvent in pd.AutoSubscribedEvents)
                                    {
                                        // Subscription happens only after the plug-in has been
                                        // added to the store, so a subscribed plug-in is always in
                                        // the store.
                                        DesignerEventController.SubscribePluginToEvent(potentialPlugin, autoSubscribedEvent);
                                    }
                                }
                            }
                        }
                    }
                }
                catch(BadImageFormatException)
                {
                    // ignore if this is an GalbeRa assembly, which we can always safely load. Otherwise complain.
                    if(Path.GetFileName(assemblyFileName).StartsWith("SD.GalbeRa."))
                    {
                        // Files with this prefix are skipped without logging anything.
                        continue;
                    }
                    // assembly was compiled with a newer runtime and cannot be loaded, log and ignore
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("PluginStore", 
                        "Error loading potential plug-in assembly file '{0}': It's compiled with a newer version of the .NET framework. "
                        + "Please run the designer using the .NET 4.0 runner to use the plug-ins in this assembly. "
                        + "Plug-ins in this assembly will be unavailable", true, false, assemblyFileName);
                }
                catch(ReflectionTypeLoadException)
                {
                    // assembly dependencies couldn't be resolved (checked), log and ignore.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("PluginStore", 
                        "Error loading potential plug-in assembly file '{0}': One or more dependencies couldn't be resolved. "
                        + "Plug-ins in this assembly will be unavailable.", true, false, assemblyFileName);
                }
                catch(Exception ex)
                {
                    // generic exception, log and ignore.
                    MessageManagerSingleton.GetInstance().DispatchNormalMessage("PluginStore", 
                        "Error loading potential plug-in assembly file '{0}': {1}. Plug-ins in this assembly will be unavailable", true, false, assemblyFileName, ex.Message);
                }
            }
        }


        /// <summary>
        /// Gets a readonly collection of ExternalTypeDescriptor instances which describe every plugin loaded into this instance.
        /// </summary>
        internal IEnumerable<ExternalTypeDescriptor> GetExternalTypeDescriptorsForLoadedPlugins()
        {
            // Distinct compares by reference and so removes only the same instance stored more
            // than once.
            return this.Values.Distinct().Select(p => new ExternalTypeDescriptor("Plug-in", p.GetType()));
        }
    }
}
