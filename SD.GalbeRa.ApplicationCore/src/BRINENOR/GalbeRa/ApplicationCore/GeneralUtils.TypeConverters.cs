using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Processes the given assembly for type converters, which are tested and returned.
		/// </summary>
		/// <param name="toProcess">To process.</param>
		/// <param name="toFill">To fill.</param>
		internal static void ProcessAssemblyForTypeConverters(System.Reflection.Assembly toProcess, Hashtable toFill)
		{
			// GetTypes throws ReflectionTypeLoadException if any type in the assembly cannot be
			// loaded. That exception is not caught here.
			Type[] assemblyTypes = toProcess.GetTypes();
			foreach(Type typeFound in assemblyTypes)
			{
				if(typeFound.IsSubclassOf(typeof(TypeConverter)))
				{
					// Abstract converters cannot be created. CreateInstance needs a public
					// parameterless constructor.
					if(!typeFound.IsAbstract)
					{
						// found an usable type converter
						TypeConverter converter = (TypeConverter)toProcess.CreateInstance(typeFound.FullName);
						if(converter!=null)
						{
							// remember it
							TypeConverterDefinition definitionToAdd = new TypeConverterDefinition();
							definitionToAdd.AssemblyName = toProcess.FullName;
							definitionToAdd.ConverterInstance = converter;
							definitionToAdd.TypeFullName = typeFound.FullName;
							
							// get the name from the attribute, if any.
							object[] foundAttributes = typeFound.GetCustomAttributes(typeof(DescriptionAttribute), true);
							if(foundAttributes.Length>0)
							{
								definitionToAdd.Description = ((DescriptionAttribute)foundAttributes[0]).Description;
							}
							// Keyed on the type's full name. Hashtable.Add throws if that name is
							// already present, for example when another assembly added it.
							toFill.Add(typeFound.FullName, definitionToAdd);
						}
					}
				}
			}		
		}
	}
}
