using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// DatabaseDriverConfig class which is created after a driver.config file has been read and parsed. 
	/// </summary>
	[Serializable()]
	public class DatabaseDriverConfig
	{
		/// <summary>Name of this driver.config, which equals the directory the file is located in.</summary>
		public string Name;
		/// <summary>The name of the plugin assembly to load.</summary>
		public string AssemblyFilename;
		/// <summary>The namespace in which the DatabaseDriver class lives.</summary>
		public string Namespace;
		/// <summary>The classname of the DatabaseDriver class.</summary>
		public string ClassName;
		/// <summary>Optional driver id, if set. Empty otherwise</summary>
		public string DriverID;
		/// <summary>The fullpath+filename of the driver.config file read.</summary>
		public string FullPathFilename;
		/// <summary>The path this plugin resides in. This path is the folder of the driver.config file.</summary>
		public string FullDriverPath;
		/// <summary>Namespace to the dynamic query engine. empty if the engine isn't available.</summary>
		public string DynamicQueryEngineNamespace;
		/// <summary>(optional) Root folder to the .netmf templates related to this plugin. This folder is relative to the driver folder.</summary>
		[Obsolete("Template folder specification in the driver.config file is no longer used.", true)]
		public string TemplatesRootFolder;

		/// <summary>
		/// Returns the string representation of this object. Name is returned.
		/// </summary>
		/// <returns>Name</returns>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
