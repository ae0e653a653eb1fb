using System;
using System.Linq;
using System.Xml.Linq;
using System.IO;

namespace BRINENOR.Tools.Edmx
{
	/// <summary>
	/// Static class for loading an edmx as a source for a collection of .csdl, .ssdl, and .msl files that are used to create an ObjectContext.  These are stored in
	/// the same directory as the edmx.
	/// </summary>
	public static class EdmxLoader
	{
		private static NamespaceManager _namespaceManager = new NamespaceManager();

		/// <summary>
		/// The principal entry point for class which loads the .csdl, .ssdl, and .msl metadata as strings, then feeds them to the ObjectContext.
		/// </summary>
		/// <param name="connectionString">The ADO.NET connection</param>
		/// <returns>The constructed ObjectContext</returns>
		public static ObjectContextExtended ProduceObjectContextFromConnectionString(string connectionString)
		{
			//Extract the array of resource strings from the connection
			string provider = connectionString.Split('|')[1];
			// The second '|'-separated segment is taken; for strings built by ProducePartsFromEdmx
			// that is the .ssdl path. A string without '|' throws IndexOutOfRangeException.
			return new ObjectContextExtended(connectionString, provider);
		}
		
		/// <summary>
		/// Produces an object context from the given .edmx file
		/// </summary>
		/// <param name="edmxFileName">Fully qualifed path to the .edmx</param>
		/// <returns>The constructed ObjectContext</returns>
        public static ObjectContextExtended ProduceObjectContextFromEdmx(string edmxFileName)
		{
			// The three part files must be on disk before the context is built, because the
			// connection string only points to them.
			var connectionString = ProducePartsFromEdmx(edmxFileName);
			return ProduceObjectContextFromConnectionString(connectionString);
		}

		/// <summary>
		/// Writes out files for .csdl, .ssdl, and .msl in the same directory from the given .edmx, and returns a connection string.
		/// </summary>
		/// <param name="edmxFileName">Fully qualified path name for .edmx.</param>
		static string ProducePartsFromEdmx(string edmxFileName)
		{
			FileInfo f = new FileInfo(edmxFileName);
			XDocument xdoc = XDocument.Load(f.FullName);
			XElement csdl = GetCsdlFromEdmx(xdoc);
			string csdlFileName = ChangeFileExtension(f, ".csdl");
			// Any existing file with this name is overwritten.
			File.WriteAllText(csdlFileName, csdl.ToString());
			XElement ssdl = GetSsdlFromEdmx(xdoc);
			// A storage schema without a Provider attribute makes this throw
			// NullReferenceException.
			string provider = ssdl.Attribute("Provider").Value;
			string ssdlFileName = ChangeFileExtension(f, ".ssdl");
			File.WriteAllText(ssdlFileName, ssdl.ToString());
			XElement msl = GetMslFromEdmx(xdoc);
			string mslFileName = ChangeFileExtension(f, ".msl");
			File.WriteAllText(mslFileName, msl.ToString());
			// For C:\m\Model.edmx this gives
			// metadata=C:\m\Model.csdl|C:\m\Model.ssdl|C:\m\Model.msl;provider= followed by the
			// Provider value.
			string connectionString = String.Format("metadata={0}|{1}|{2};provider={3}", csdlFileName, ssdlFileName, mslFileName, provider);
			return connectionString;
		}

		/// <summary>
		/// Uses a FileInfo object to change the extension on a fully qualified path name.  In the case of an edmx file, this would be .edmx, and the new extension would be .csdl, .ssdl, or .msl.
		/// </summary>
		/// <param name="file">FileInfo for path.</param>
		/// <param name="newExtension">The desired new to extension.</param>
		/// <returns>The new path name with the supplied extension.</returns>
		static string ChangeFileExtension(FileInfo file, string newExtension)
		{
			// Only the last extension is removed, so Model.v2.edmx becomes Model.v2. A name
			// without an extension is kept whole.
			string newName = file.Name.Substring(0, file.Name.Length - file.Extension.Length);
			string newPathName = Path.Combine(file.DirectoryName, newName + newExtension);
			return newPathName;
		}
		
		/// <summary>
		/// Returns the CSDL metadata of an edmx file.
		/// </summary>
		/// <param name="xdoc">The edmx file, in XDocument format.</param>
		/// <returns>The extracted CSDL as an xelement.</returns>
		public static XElement GetCsdlFromEdmx(XDocument xdoc)
		{
			// The version is read from the document on each call, so each part is matched against
			// the namespace of that document's own version.
			string version = _namespaceManager.GetVersionFromEDMXDocument(xdoc);	

			string edmSchemaNamespace = _namespaceManager.GetCSDLNamespaceForVersion(version).NamespaceName;
					
			// CSDL and SSDL both use the element name Schema, so only the version-specific
			// namespace tells them apart. First throws if nothing matches.
			var csdl = from item in xdoc.Descendants(XName.Get("Schema", edmSchemaNamespace)) select item;
			return csdl.First();
		}

		/// <summary>
		/// Returns the SSDL metadata of an edmx file.
		/// </summary>
		/// <param name="xdoc">The edmx file, in XDocument format.</param>
		/// <returns>The extracted SSDL as an xelement.</returns>
		public static XElement GetSsdlFromEdmx(XDocument xdoc)
		{
			string version = _namespaceManager.GetVersionFromEDMXDocument(xdoc);
			string edmSchemaNamespace = _namespaceManager.GetSSDLNamespaceForVersion(version).NamespaceName;
					
			var ssdl = from item in xdoc.Descendants(XName.Get("Schema", edmSchemaNamespace)) select item;
			return ssdl.First();
		}
		/// <summary>
		/// Returns the MSL metadata of an edmx file.
		/// </summary>
		/// <param name="xdoc">The edmx file, in XDocument format.</param>
		/// <returns>The extracted MSL as an xelement.</returns>
		public static XElement GetMslFromEdmx(XDocument xdoc)
		{
			string version = _namespaceManager.GetVersionFromEDMXDocument(xdoc);
			string edmSchemaNamespace = _namespaceManager.GetMSLNamespaceForVersion(version).NamespaceName;
		
			var msl = from item in xdoc.Descendants(XName.Get("Mapping", edmSchemaNamespace)) select item;
			return msl.First();
		}
	}
}
