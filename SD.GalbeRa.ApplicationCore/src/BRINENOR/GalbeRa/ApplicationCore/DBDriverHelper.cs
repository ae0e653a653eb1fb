using System.Data.SqlClient;
using System.Data.OleDb;
using BRINENOR.GalbeRa.DBDriverCore;
using System.Reflection;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Implements helper methods for DB driver administration.
	/// </summary>
	public class DBDriverHelper
	{
		/// <summary>
		/// Creates an instance of the IDBDriver class implementation in the namespace.
		/// </summary>
		/// <param name="assemblyFilename">The assembly filename.</param>
		/// <param name="namespaceToUse">The namespace to use.</param>
		/// <param name="className">Name of the class.</param>
		/// <returns>a new instance of the IDBDriver interface implementation, runtime known</returns>
		public static BRINENOR.GalbeRa.DBDriverCore.IDBDriver CreateDBDriverInstance(string assemblyFilename, string namespaceToUse, string className)
		{
			// LoadFrom loads from the given path. Loading the same path again returns the assembly
			// already loaded.
			Assembly driverAssembly = Assembly.LoadFrom(assemblyFilename);
			
			// determine the fully qualified name
			string fullyQualifiedName = className;
			// An empty namespace means className is used as the full name.
			if(namespaceToUse.Length > 0)
			{
				fullyQualifiedName = namespaceToUse + "." + className;
			}
			
			// create the type
			DBDriverCore.IDBDriver toReturn = (BRINENOR.GalbeRa.DBDriverCore.IDBDriver)driverAssembly.CreateInstance(fullyQualifiedName);
			
			// CreateInstance returns null when no type has that name, so callers get null rather
			// than an exception. The cast throws if the type does not implement IDBDriver.
			return toReturn;
		}
	}
}
