using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ActiproSoftware.SyntaxEditor.Addons.Dynamic;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Class which holds the language definitions for the text editors and the data for intellisense on .NET code: the assemblies to
	/// reference and the namespaces usable from them. The language definitions are read from the 'Languages' folder in the application
	/// folder: every .xml file in it defines the output language named as the file, every .xml file in its 'Logic' subfolder the logic
	/// language named as the file. Obtain the instance through GuiStateSingleton.GetIntellisenseSupport().
	/// </summary>
	internal class IntellisenseSupport
	{
		#region Class Member Declarations
		private readonly Dictionary<string, string> _logicLanguagesFilenames;
		private readonly object _semaphore = new object();
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal IntellisenseSupport()
		{
			_logicLanguagesFilenames = new Dictionary<string, string>();
			this.OutputLanguagesFilenames = new Dictionary<string, string>();
			this.LoadedLogicLanguages = new Dictionary<string, DynamicSyntaxLanguage>();
			this.DiscoveredUsableNamespaces = new HashSet<string>();
			this.AssembliesToReference = new List<string>();
		}


		/// <summary>
		/// Finds the language definition files in the 'Languages' folder beside the configuration file specified.
		/// </summary>
		/// <param name="configuration">The configuration of the application.</param>
		internal void LoadLanguageFilenames(System.Configuration.Configuration configuration)
		{
			string languagesFolder = Path.Combine(Path.GetDirectoryName(configuration.FilePath) ?? string.Empty, "Languages");
			AddLanguageFilenames(languagesFolder, this.OutputLanguagesFilenames);
			AddLanguageFilenames(Path.Combine(languagesFolder, "Logic"), _logicLanguagesFilenames);
		}


		/// <summary>
		/// Loads the logic language definitions found by LoadLanguageFilenames.
		/// </summary>
		internal void LoadLogicLanguages()
		{
			lock(_semaphore)
			{
				foreach(var languageFilename in _logicLanguagesFilenames)
				{
					this.LoadedLogicLanguages[languageFilename.Key] = DynamicSyntaxLanguage.LoadFromXml(languageFilename.Value);
				}
			}
		}


		/// <summary>
		/// Loads the definition of the output language with the name specified.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <returns>the loaded language definition, or null if there's no definition file for the language</returns>
		internal DynamicSyntaxLanguage LoadOutputLanguageDefinition(string languageName)
		{
			string filename;
			if(string.IsNullOrEmpty(languageName) || !this.OutputLanguagesFilenames.TryGetValue(languageName, out filename))
			{
				return null;
			}
			return DynamicSyntaxLanguage.LoadFromXml(filename);
		}


		/// <summary>
		/// Initializes the resolver data for .NET code: the assemblies to reference (the assemblies loaded in the application which have a
		/// location, but for those repeating public types of the core library) and the namespaces of the public types in them.
		/// </summary>
		internal void InitializeProjectResolver()
		{
			var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location)).ToList();
			var namespaces = new HashSet<string>();
			var coreLibrary = typeof(object).Assembly;
			var toReference = new List<Assembly>(assemblies);
			foreach(var assembly in assemblies)
			{
				Type[] types;
				try
				{
					types = assembly.GetExportedTypes();
				}
				catch(Exception)
				{
					// assembly which can't be reflected, skip its types
					continue;
				}
				// an assembly repeating a type of the core library (System.Memory's Span where the core library has it) isn't referenced:
				// the compiler warns of the repeat and a query compiled with a warning isn't run.
				if((assembly != coreLibrary) && types.Any(t => coreLibrary.GetType(t.FullName, false)?.IsVisible == true))
				{
					toReference.Remove(assembly);
				}
				foreach(var type in types.Where(t => !string.IsNullOrEmpty(t.Namespace)))
				{
					namespaces.Add(type.Namespace);
				}
			}
			lock(_semaphore)
			{
				this.AssembliesToReference = toReference.Select(a => a.Location).ToList();
				this.DiscoveredUsableNamespaces = namespaces;
				this.DotNetProjectResolver = assemblies;
			}
		}


		/// <summary>
		/// Releases the resolver data for .NET code.
		/// </summary>
		internal void TearDownProjectResolver()
		{
			lock(_semaphore)
			{
				this.DotNetProjectResolver = null;
			}
		}


		/// <summary>
		/// Adds the .xml files in the folder specified, if it exists, to the dictionary specified, with the filename without extension as key.
		/// </summary>
		private static void AddLanguageFilenames(string folder, Dictionary<string, string> toFill)
		{
			if(!Directory.Exists(folder))
			{
				return;
			}
			foreach(var filename in Directory.GetFiles(folder, "*.xml"))
			{
				toFill[Path.GetFileNameWithoutExtension(filename)] = filename;
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the filenames of the output language definitions per language name.
		/// </summary>
		internal Dictionary<string, string> OutputLanguagesFilenames { get; }

		/// <summary>
		/// Gets the loaded logic languages per language name.
		/// </summary>
		internal Dictionary<string, DynamicSyntaxLanguage> LoadedLogicLanguages { get; }

		/// <summary>
		/// Gets the language data for .NET code: the assemblies types are resolved from. Null if the resolver hasn't been initialized.
		/// </summary>
		internal object DotNetProjectResolver { get; private set; }

		/// <summary>
		/// Gets the namespaces usable in .NET code.
		/// </summary>
		internal HashSet<string> DiscoveredUsableNamespaces { get; private set; }

		/// <summary>
		/// Gets the filenames of the assemblies to reference when compiling .NET code.
		/// </summary>
		internal List<string> AssembliesToReference { get; private set; }
		#endregion
	}
}
