using System.Xml;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Collection of general tools we just need to include somewhere
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Private constructor, this class only offers static members.
		/// </summary>
		private GeneralUtils()
		{
		}
		
		
		/// <summary>
		/// Prepares the xml namespace manager.
		/// </summary>
		/// <param name="definition">The definition to prepare the ns manager for</param>
		/// <returns>prepared instance</returns>
		public static System.Xml.XmlNamespaceManager GetNamespaceManager(System.Xml.XmlDocument definition)
		{
			System.Xml.XmlNamespaceManager manager = new System.Xml.XmlNamespaceManager(definition.NameTable);
			// Binds the prefix "sd" to the root element's namespace, so XPath queries such as
			// "sd:supportedPlatforms/sd:platform" match elements in that namespace.
			manager.AddNamespace("sd", definition.DocumentElement.NamespaceURI);
			return manager;
		}
	}
}
