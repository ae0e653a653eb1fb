using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BRINENOR.Tools.Edmx
{
	/// <summary>
	/// Knows the XML namespaces of the parts of an .edmx file (the conceptual model (CSDL), the storage model (SSDL) and the mapping (MSL))
	/// per version of the EDMX format: 1.0, 2.0 and 3.0.
	/// </summary>
	public class NamespaceManager
	{
		#region Class Member Declarations
		private readonly Dictionary<string, XNamespace> _edmxNamespacePerVersion;
		private readonly Dictionary<string, XNamespace> _csdlNamespacePerVersion;
		private readonly Dictionary<string, XNamespace> _ssdlNamespacePerVersion;
		private readonly Dictionary<string, XNamespace> _mslNamespacePerVersion;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="NamespaceManager"/> class.
		/// </summary>
		public NamespaceManager()
		{
			_edmxNamespacePerVersion = new Dictionary<string, XNamespace>()
			{
				{ "1.0", "http://schemas.microsoft.com/ado/2007/06/edmx" },
				{ "2.0", "http://schemas.microsoft.com/ado/2008/10/edmx" },
				{ "3.0", "http://schemas.microsoft.com/ado/2009/11/edmx" }
			};
			_csdlNamespacePerVersion = new Dictionary<string, XNamespace>()
			{
				{ "1.0", "http://schemas.microsoft.com/ado/2006/04/edm" },
				{ "2.0", "http://schemas.microsoft.com/ado/2008/09/edm" },
				{ "3.0", "http://schemas.microsoft.com/ado/2009/11/edm" }
			};
			_ssdlNamespacePerVersion = new Dictionary<string, XNamespace>()
			{
				{ "1.0", "http://schemas.microsoft.com/ado/2006/04/edm/ssdl" },
				{ "2.0", "http://schemas.microsoft.com/ado/2009/02/edm/ssdl" },
				{ "3.0", "http://schemas.microsoft.com/ado/2009/11/edm/ssdl" }
			};
			_mslNamespacePerVersion = new Dictionary<string, XNamespace>()
			{
				{ "1.0", "urn:schemas-microsoft-com:windows:storage:mapping:CS" },
				{ "2.0", "http://schemas.microsoft.com/ado/2008/09/mapping/cs" },
				{ "3.0", "http://schemas.microsoft.com/ado/2009/11/mapping/cs" }
			};
		}


		/// <summary>
		/// Gets the version of the EDMX format the document specified is in: the Version attribute of its Edmx root element, or, without one,
		/// the version the namespace of the root element belongs to.
		/// </summary>
		/// <param name="edmxDocument">The edmx document.</param>
		/// <returns>the version, e.g. "3.0"</returns>
		/// <exception cref="NotSupportedException">Thrown when the document isn't in a known version of the EDMX format</exception>
		public string GetVersionFromEDMXDocument(XDocument edmxDocument)
		{
			XElement root = edmxDocument.Root;
			if(root != null)
			{
				XAttribute versionAttribute = root.Attribute("Version");
				if((versionAttribute != null) && _edmxNamespacePerVersion.ContainsKey(versionAttribute.Value))
				{
					return versionAttribute.Value;
				}
				foreach(KeyValuePair<string, XNamespace> pair in _edmxNamespacePerVersion)
				{
					if(pair.Value == root.Name.Namespace)
					{
						return pair.Key;
					}
				}
			}
			throw new NotSupportedException("The document isn't an EDMX document of version 1.0, 2.0 or 3.0.");
		}


		/// <summary>
		/// Gets the namespace of the conceptual model (CSDL) for the EDMX version specified.
		/// </summary>
		/// <param name="version">The EDMX version.</param>
		public XNamespace GetCSDLNamespaceForVersion(string version)
		{
			return GetNamespaceForVersion(_csdlNamespacePerVersion, version);
		}


		/// <summary>
		/// Gets the namespace of the storage model (SSDL) for the EDMX version specified.
		/// </summary>
		/// <param name="version">The EDMX version.</param>
		public XNamespace GetSSDLNamespaceForVersion(string version)
		{
			return GetNamespaceForVersion(_ssdlNamespacePerVersion, version);
		}


		/// <summary>
		/// Gets the namespace of the mapping (MSL) for the EDMX version specified.
		/// </summary>
		/// <param name="version">The EDMX version.</param>
		public XNamespace GetMSLNamespaceForVersion(string version)
		{
			return GetNamespaceForVersion(_mslNamespacePerVersion, version);
		}


		private static XNamespace GetNamespaceForVersion(Dictionary<string, XNamespace> namespacePerVersion, string version)
		{
			XNamespace toReturn;
			if(!namespacePerVersion.TryGetValue(version ?? string.Empty, out toReturn))
			{
				throw new NotSupportedException(string.Format("EDMX version '{0}' isn't supported.", version));
			}
			return toReturn;
		}
	}
}
