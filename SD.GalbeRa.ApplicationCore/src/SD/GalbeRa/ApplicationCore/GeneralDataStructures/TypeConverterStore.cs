using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.GeneralDataStructures
{
	/// <summary>
	/// Store for the type converter definitions known to the designer. This class is derived from a dictionary keyed 
	/// on full type name of the type converter and contains type converter definitions as values in the dictionary.
	/// </summary>
	[Serializable]
	public class TypeConverterStore : Dictionary<string, TypeConverterDefinition>
	{
		#region Class Member Declarations
		private readonly HashSet<Type> _importedTypes;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public TypeConverterStore()
		{
			_importedTypes = new HashSet<Type>();
		}


		/// <summary>
		/// Probes the type converters found in the AdditionalTypeConverterFolder, if specified, and the type imports in that folder if the AdditionalTypeConverterFolder
		/// is different from the project folder. 
		/// </summary>
		/// <param name="propertiesOfProject"></param>
		public void ProbeTypeConvertersAndTypeImports(ProjectProperties propertiesOfProject)
		{
			// Stays empty when no extra folder is configured, so the comparison with the project
			// folder below then always differs and the project folder is probed.
			var folderWithTypeConverters = string.Empty;
			var projectFolder = Path.GetDirectoryName(propertiesOfProject.ProjectLocationPathFilename);
			if(!string.IsNullOrEmpty(propertiesOfProject.AdditionalTypeConverterFolder))
			{
				// it might be a relative path. If so, make it absolute.
				if(propertiesOfProject.AdditionalTypeConverterFolder.StartsWith(@".\") || propertiesOfProject.AdditionalTypeConverterFolder.StartsWith(@"..\"))
				{
					folderWithTypeConverters = Path.Combine(projectFolder, propertiesOfProject.AdditionalTypeConverterFolder);
					// GetFullPath collapses the .\ and ..\ segments, so the result can be compared
					// as a string with the stored root folder.
					folderWithTypeConverters = Path.GetFullPath(folderWithTypeConverters);
				}
				else
				{
					folderWithTypeConverters = propertiesOfProject.AdditionalTypeConverterFolder;
				}
				// if the folder with type converters is the same as the one currently loaded, we don't have to do anything.
				if(CoreStateSingleton.GetInstance().TypeConvertersRootFolder == folderWithTypeConverters)
				{
					return;
				}
				ProbeTypeConvertersAndTypeImports(folderWithTypeConverters, propertiesOfProject.ProjectLocationPathFilename);
			}
			// always probe the project folder if the 2 folders are different.
			if(folderWithTypeConverters != projectFolder)
			{
				ProbeTypeImports(projectFolder, propertiesOfProject.ProjectLocationPathFilename);
			}
		}


		/// <summary>
		/// Probes the path for typeconverters (assemblies) and .typeimports files
		/// </summary>
		/// <param name="typeConvertersRootFolder">Folder to probe, including sub folders</param>
		/// <param name="projectPathFilename">Filename with path to the currently loaded project. Used to probe for .typeimports file with a name equal to the current project</param>
		public void ProbeTypeConvertersAndTypeImports(string typeConvertersRootFolder, string projectPathFilename)
		{
			// An empty folder string means nothing to probe; a null string would throw here.
			if(typeConvertersRootFolder.Length <= 0)
			{
				return;
			}

			if(!Directory.Exists(typeConvertersRootFolder))
			{
				return;
			}

			// look for dll's, which might be assemblies containing type converters.
			foreach(var assemblyFile in ApplicationUtils.FilterOutLoadedAssemblyFileNames(Directory.GetFiles(typeConvertersRootFolder, "*.dll")))
			{
				// A failing assembly is reported and skipped, so one bad file does not stop the
				// remaining files or the type import probe.
				try
				{
					var loadedAssembly = Assembly.LoadFrom(assemblyFile);
					if(loadedAssembly == null)
					{
						continue;
					}
					ApplicationUtils.ProcessAssemblyForTypeConverters(loadedAssembly, this);
				}
				catch(BadImageFormatException)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error loading potential type converter assembly file '{0}' (BadImageFormatException): This might be caused by the fact it's been compiled with a newer version of the .NET framework. Type converters in this assembly will be unavailable", true, false, assemblyFile);
				}
				catch(ReflectionTypeLoadException)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error loading potential type converter assembly file '{0}' (ReflectionTypeLoadException): One or more dependencies couldn't be resolved. Type converters in this assembly will be unavailable.", true, false, assemblyFile);
				}
				catch(Exception ex)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error loading potential type converter assembly file '{0}': {1}. Type converters in this assembly will be unavailable.", true, false, assemblyFile, ex.Message);
				}
			}

			// Look for .typeimports files.
			ProbeTypeImports(typeConvertersRootFolder, projectPathFilename);
		}


		/// <summary>
		/// Probes the folder for .typeimports files. These files are imported in the designer and imported in .netcore code
		/// </summary>
		/// <param name="folderToProbe">The folder to probe for .typeImports files.</param>
		/// <param name="projectPathFilename">Filename with path to the currently loaded project. Used to probe for .typeimports file with a name equal to the current project</param>
		public void ProbeTypeImports(string folderToProbe, string projectPathFilename)
		{
			// A missing folder throws here; the overload above checks for it before calling, while
			// the project folder path is passed on unchecked.
			foreach(var typeImportFile in Directory.GetFiles(folderToProbe, @"*.typeimports"))
			{
				// Only use .typeimports files if they're not named .galberaj but are equal to the current project filename (where .galberaj was replaced with .typeimports). 
				// This is a workaround for finding .typeimports files by their project name correctly in .net core problem
				if(!string.IsNullOrEmpty(projectPathFilename) && typeImportFile.ToLower().Contains(@".galberaj") && 
					(string.Equals(Path.GetFileName(projectPathFilename), Path.GetFileNameWithoutExtension(typeImportFile), StringComparison.CurrentCultureIgnoreCase) == false))
				{
					continue;
				}
				try
				{
					ImportTypesFromTypeImportsFile(typeImportFile);
				}
				catch(Exception ex)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error importing types from .typeimports file '{0}' defined in type imports file: {1}. Types to import defined in this .typeimports will be unavailable.", true, false, typeImportFile, ex.Message);
				}
			}
		}


		/// <summary>
		/// Returns all core types of all imported types and type converters.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Type> GetAllCoreTypesOfAllTypeConvertersAndImportedTypes()
		{
			// Union already removes duplicate types, so a core type shared by several converters
			// and imported types appears once.
			return Values.Select(tcd => tcd.CoreType).Union(_importedTypes).Distinct();
		}



		/// <summary>
		/// Returns all type converters which have the core type specified or implement the From
		/// type specified. This assumes type converters are used which can convert from the To type
		/// to the core type or the other way around.<br/>
		/// The result is returned in a list which is just synthesized for the purpose and can be
		/// adapted by the caller in any possible way without bothering others
		/// </summary>
		/// <param name="coreType">the envisioned core type of the type converter or null if not filtered on this point</param>
		/// <param name="fromType">the envisioned from type. Null if not filtered on this point</param>
		/// <returns></returns>
		public List<TypeConverterDefinition> GetTypeConvertersUsingTypeFilter(Type coreType, Type fromType)
		{
			// A null coreType matches every definition, so passing null for both filters returns
			// all converters.
			var toReturn = Values.Where(tcd => (tcd.CoreType == coreType) || (coreType == null));
			if(fromType != null)
			{
				// This assumes every stored definition has a ConverterInstance; a null instance
				// would throw when the query is enumerated.
				toReturn = toReturn.Where(tcd => tcd.ConverterInstance.CanConvertFrom(fromType));
			}
			return toReturn.ToList();
		}


		/// <summary>
		/// Imports the types specified in the typeimports file.
		/// </summary>
		/// <param name="typeImportsFilename">Filename with path of the .typeimports file to parse</param>
		private void ImportTypesFromTypeImportsFile(string typeImportsFilename)
		{
			var doc = new XmlDocument();
			// With no resolver, external entities and DTDs referenced by the file are not fetched
			// while it loads.
			doc.XmlResolver = null;
			doc.Load(typeImportsFilename);
			var mgr = XmlUtils.GetNamespaceManager(doc);
			var nodes = doc.SelectNodes(@"/sd:typeImports/*", mgr);
			if(nodes == null || nodes.Count <= 0)
			{
				return;
			}
			foreach(XmlNode node in nodes)
			{
				var typeName = node.GetAttributeValue("typeName");
				var assemblyFile = node.GetAttributeValue(@"assemblyFile");
				// Nodes without a typeName are ignored silently; a failure on one node is caught
				// per node so the other nodes are still imported.
				if(string.IsNullOrEmpty(typeName))
				{
					continue;
				}
				try
				{
					if(string.IsNullOrEmpty(assemblyFile))
					{
						// No assembly file. Type has to be in mscorlib or System.
						var importedType = Type.GetType(typeName, false, true);
						// Only enum types are imported; a non-enum or unresolved name is dropped
						// without a message. The lookup ignores case.
						if((importedType != null) && (importedType.IsEnum) && (!_importedTypes.Contains(importedType)))
						{
							_importedTypes.Add(importedType);
							MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Successfully imported type '{0}' defined in .typeimports file '{1}'.", false, true, importedType.FullName, typeImportsFilename);
						}
					}
					else
					{
						// Assembly supplied. Load the assembly, look for the type and load the type from there.
						var assemblyLocation = assemblyFile;
						// A relative assemblyFile is resolved against the folder of the
						// .typeimports file, not the project folder.
						if(!Path.IsPathRooted(assemblyLocation))
						{
							// a relative path, make it absolute using the folder of the .typeimports file.
							assemblyLocation = Path.Combine(Path.GetDirectoryName(typeImportsFilename), assemblyLocation);
						}
						try
						{
							var loadedAssembly = Assembly.LoadFrom(assemblyLocation);
							if(loadedAssembly != null)
							{
								ImportEnumTypesFromAssembly(typeImportsFilename, loadedAssembly, typeName, assemblyLocation);
							}
						}
						catch(BadImageFormatException)
						{
							MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error importing types from assembly file '{0}': It's compiled with a newer version of the .NET framework. Please run the designer using the .NET 4.0 runner. Types to import in this assembly will be unavailable", true, false, assemblyLocation);
						}
						catch(ReflectionTypeLoadException)
						{
							MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error importing types from assembly file '{0}': One or more dependencies couldn't be resolved. Types to import in this assembly will be unavailable.", true, false, assemblyLocation);
						}
					}
				}
				catch(Exception ex)
				{
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Error importing type '{0}': {1}. This type will be unavailable.", true, false, typeName, ex.Message);
				}
			}
		}


		/// <summary>
		/// Imports the type(s) from the assembly and adds them to the list of imported types.
		/// If the typeName contains a wildcard (*) as a single character, the assembly is searched for
		/// all types matching the typename regex or wildcard. 
		/// </summary>
		/// <param name="typeImportsFilename">Filename with path of the .typeimports file (for reporting only)</param>
		/// <param name="loadedAssembly">Loaded assembly.</param>
		/// <param name="typeName">Name of the type.</param>
		/// <param name="assemblyPathFilename">Full path and filename of the assembly.</param>
		private void ImportEnumTypesFromAssembly(string typeImportsFilename, Assembly loadedAssembly, string typeName, string assemblyPathFilename)
		{
			var typesToImport = new List<Type>();
			if(typeName.Contains("*"))
			{
				// regex.
				var regex = @"^" + Regex.Escape(typeName).Replace(@"\*", @".*") + "$";
				// find the enum type matching this regex
				var selectedEnumTypes = from Type currentType in loadedAssembly.GetTypes()
										where currentType.IsEnum && (currentType.IsPublic || currentType.IsNestedPublic) && !string.IsNullOrEmpty(currentType.FullName)
										select currentType;
				foreach(var currentType in selectedEnumTypes)
				{
					if(Regex.IsMatch(currentType.FullName, regex))
					{
						typesToImport.Add(currentType);
					}
				}
			}
			else
			{
				// GetType returns null here when the name is not found; the null is filtered out
				// in the loop below.
				typesToImport.Add(loadedAssembly.GetType(typeName, false, true));
			}
			foreach(var currentType in typesToImport)
			{ 
				if((currentType != null) && (currentType.IsEnum) && (!_importedTypes.Contains(currentType)))
				{
					_importedTypes.Add(currentType);
					MessageManagerSingleton.GetInstance().DispatchNormalMessage(nameof(TypeConverterStore), @"Successfully imported type '{0}' from assembly '{1}' defined in .typeimports file '{2}'.", false, true, currentType.FullName, assemblyPathFilename, typeImportsFilename);
				}
			}
		}



		/// <summary>
		/// Gets the external type descriptors for loaded type converters and imported types only.
		/// </summary>
		/// <returns></returns>
		internal IEnumerable<ExternalTypeDescriptor> GetExternalTypeDescriptorsForLoadedTypeConverters()
		{
			// Definitions without a converter instance are left out. Union relies on
			// ExternalTypeDescriptor equality to drop duplicates.
			return (from tcdDistinct in Values.Distinct() where tcdDistinct.ConverterInstance != null select new ExternalTypeDescriptor("Type converter", tcdDistinct.ConverterInstance.GetType()))
					.Union(from i in _importedTypes select new ExternalTypeDescriptor("Imported type", i));
		}


		/// <summary>
		/// Returns the first occurence of a type converter name which ends with the typeConverterName .NET type name.
		/// </summary>
		/// <param name="typeConverterName">Name of the type converter.</param>
		/// <returns>first match or null if not found</returns>
		internal TypeConverterDefinition FindWithTypeName(string typeConverterName)
		{
			var toReturn = default(TypeConverterDefinition);
			// Only the last dotted segment is compared, so "A.B.Conv" and "X.Conv" match each
			// other; the first such key in dictionary order wins.
			var strippedName = typeConverterName.Split('.').Last();
			foreach(var pair in this)
			{
				var tpName = pair.Key.Split('.').Last();
				if(strippedName == tpName)
				{
					toReturn = pair.Value;
					break;
				}
			}
			return toReturn;
		}
	}
}
