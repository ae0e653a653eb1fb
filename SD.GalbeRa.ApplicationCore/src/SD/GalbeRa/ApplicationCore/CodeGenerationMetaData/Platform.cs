using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData
{
	/// <summary>
	/// Class which holds the information about a platform. Platforms are in fact capabilities used for generator configuration
	/// so generators can be more generic.
	/// </summary>
	public class Platform
	{
		#region Class Member Declarations
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		private readonly Dictionary<string, string> _aspects;
		#endregion


		/// <summary>
		/// CTor, inits owned members.
		/// </summary>
		public Platform()
		{
			_aspects = new Dictionary<string, string>();
			this.Name = string.Empty;
			this.IsDefault = false;
			this.SupportingDriverIDs = new List<Guid>();
		}


		/// <summary>
		/// Parses the platform definition node.
		/// </summary>
		/// <param name="rootNode">The root node.</param>
		/// <returns></returns>
		public static Platform ParsePlatformDefinitionNode(XmlNode rootNode)
		{
			// The XPath queries below use the "sd" prefix, so they need the namespace manager from
			// the owning document.
			var nsMgr = rootNode.OwnerDocument.GetNamespaceManager();
			var toReturn = new Platform() { Name = rootNode.GetAttributeValue("name") };
			string valueInXml = rootNode.GetAttributeValue("isDefault");
			// A missing isDefault attribute keeps the default of false; any value present must be
			// a valid XML boolean or XmlConvert throws.
			if(valueInXml.Length>0)
			{
				toReturn.IsDefault = XmlConvert.ToBoolean(valueInXml);
			}
			// The absolute path is evaluated from the document root, so rootNode has to be the
			// platform element of its own document.
			var aspectNodes = rootNode.SelectNodes("/sd:platform/sd:aspects/*", nsMgr);
			if(aspectNodes != null)
			{
				foreach(XmlNode currentNode in aspectNodes)
				{
					string aspectName = currentNode.GetAttributeValue("name");
					string aspectValue = currentNode.GetAttributeValue("value");
					// Aspects without a name are skipped; a repeated name overwrites the earlier
					// value, so the last one wins.
					if(aspectName.Length > 0)
					{
						toReturn.Aspects[aspectName] = aspectValue;
					}
				}
			}
			var supportedDrivers = rootNode.SelectNodes("/sd:platform/sd:supportingDrivers/*", nsMgr);
			if(supportedDrivers != null)
			{
				foreach(XmlNode currentDriverID in supportedDrivers)
				{
					string driverID = currentDriverID.GetAttributeValue("id");
					if(driverID.Length > 0)
					{
						// Each non-empty id must parse as a Guid, otherwise the Guid constructor
						// throws and parsing stops.
						toReturn.SupportingDriverIDs.Add(new Guid(driverID));
					}
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Gets the value of the aspect specified in <paramref name="name"/>. If it isn't present in the aspect collection, the method returns
		/// string.Empty
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public string GetAspectValue(string name)
		{
			// A missing aspect returns an empty string, never null.
			return _aspects.GetValue(name) ?? string.Empty;
		}




		#region Class property Declarations
		/// <summary>
		/// Gets the aspects.
		/// </summary>
		public Dictionary<string, string> Aspects
		{
			get { return _aspects; }
		}


		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		public string Name { get; set; }


		/// <summary>
		/// Gets or sets a value indicating whether this instance is default.
		/// </summary>
		public bool IsDefault { get; set; }

		/// <summary>
		/// Gets or sets the supporting driver IDs.
		/// </summary>
		/// <value>The supporting driver IDs.</value>
		public List<Guid> SupportingDriverIDs { get; set; }
		#endregion
	}
}
