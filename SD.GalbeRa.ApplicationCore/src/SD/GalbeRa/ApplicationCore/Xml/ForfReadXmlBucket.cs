using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.Xml
{
	/// <summary>
	/// xml reading help class for FieldMappedOntoRelatedField objects. Used during deserialization
	/// </summary>
	internal class ForfReadXmlBucket
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">The containing element for this object, cannot be null</param>
		/// <param name="xmlInfo">xml info</param>
		internal ForfReadXmlBucket(EntityDefinition containingElement, XmlSourceInfo xmlInfo)
		{
			this.ContainingElement = containingElement;
			this.OutputSettingValues = new OutputSettingValuesContainer(FrameworkSettingTargetElementType.FieldMappedOntoRelatedField);
			this.XmlInfo = xmlInfo;
		}


		/// <summary>
		/// Deserializes itself from the xml reader specified
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		internal void DeserializeFromReader(XmlReader reader)
		{
			this.Name = reader.GetMandatoryAttribute("Name");
			this.MappedField = reader.GetMandatoryAttribute("MappedField");
			this.RelationshipName = reader.GetMandatoryAttribute("RelationshipName");
			// Both flags are optional, and a missing attribute is read as false.
			this.IsReadOnly = reader.GetOptionalAttribute("IsReadOnly", s => XmlConvert.ToBoolean(s));
			this.ViaStartNavigator = reader.GetOptionalAttribute("ViaStartNavigator", s => XmlConvert.ToBoolean(s));
			// An empty element has no subtree, so the child scan is skipped. Only
			// OutputSettingValues children are read, and any other child is ignored.
			if(!reader.IsEmptyElement)
			{
				using(var subTreeReader = reader.GetSubtreeReader())
				{
					while(subTreeReader.ReadNext())
					{
						if(subTreeReader.LocalName == "OutputSettingValues")
						{
							this.OutputSettingValues.DeserializeFromReader(subTreeReader);
						}
					}
				}
			}
		}


		#region Helper properties
		/// <summary>
		/// Gets or sets the entity containing the Forf
		/// </summary>
		internal EntityDefinition ContainingElement { get; set; }
		internal string Name { get; set; }
		internal string MappedField { get; set; }
		internal string RelationshipName { get; set; }
		internal bool IsReadOnly { get; set;}
		internal bool ViaStartNavigator { get; set;}
		internal OutputSettingValuesContainer OutputSettingValues { get; set; }
		internal XmlSourceInfo XmlInfo { get; set;}
		#endregion
	}
}
