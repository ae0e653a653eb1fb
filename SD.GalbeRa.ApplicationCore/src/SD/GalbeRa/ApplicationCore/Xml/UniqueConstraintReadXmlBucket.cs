using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.Xml
{
	/// <summary>
	/// xml reading help class for bucket for unique constraints defined for an entity. Used during deserialization
	/// </summary>
	internal class UniqueConstraintReadXmlBucket
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">The containing element for this object, cannot be null</param>
		/// <param name="xmlInfo">xml info</param>
		internal UniqueConstraintReadXmlBucket(EntityBaseElement containingElement, XmlSourceInfo xmlInfo)
		{
			this.ContainingElement = containingElement;
			this.FieldNames = new List<string>();
			this.XmlInfo = xmlInfo;
		}


		/// <summary>
		/// Deserializes itself from the xml reader specified
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		internal void DeserializeFromReader(XmlReader reader)
		{
			// Positions the reader on the constraint element itself, so the Name attribute is read
			// from it and the subtree holds only its field children.
			reader.PrepareReaderForFirstRead();
			var elememntXmlInfo = reader.GetXmlSourceInfoForCurrentElement();
			using (var subTreeReader = reader.GetSubtreeReader())
			{
				try
				{
					// Read from the outer reader, not the subtree reader, because the subtree
					// reader has not yet moved onto the element.
					this.Name = reader.GetMandatoryAttribute("Name");
					while (subTreeReader.ReadNext())
					{
						// Every child element must carry a Name attribute, and names are kept in
						// document order with duplicates preserved.
						string fieldName = subTreeReader.GetMandatoryAttribute("Name");
						this.FieldNames.Add(fieldName);
					}
				}
				catch (XmlReadException)
				{
					throw;
				}
				catch (Exception ex)
				{
					throw new XmlReadException(ex, elememntXmlInfo);
				}
			}
		}

		#region Helper properties
		/// <summary>
		/// Gets or sets the name of the unique constraint
		/// </summary>
		internal string Name { get; set; }
		internal EntityBaseElement ContainingElement { get; set; }
		internal List<string> FieldNames { get; private set; }
		internal XmlSourceInfo XmlInfo  { get; set;}
		#endregion
	}
}
