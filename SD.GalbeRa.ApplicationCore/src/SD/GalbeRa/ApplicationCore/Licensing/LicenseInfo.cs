using System;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.Licensing
{
	/// <summary>
	/// Class which holds the information of a license, as read from the license element of a verified license document.
	/// </summary>
	public class LicenseInfo
	{
		/// <summary>
		/// Creates a new LicenseInfo instance from the license element specified. Its child elements carry the values, each under the name of the
		/// property it's read into. Dates are read as UTC.
		/// </summary>
		/// <param name="licenseNode">The license element.</param>
		/// <returns>the LicenseInfo with the values read, or null if licenseNode is null</returns>
		public static LicenseInfo CreateLicenseInfo(XmlNode licenseNode)
		{
			if(licenseNode == null)
			{
				return null;
			}
			var toReturn = new LicenseInfo();
			toReturn.LicenseNr = GetValue(licenseNode, "LicenseNr");
			toReturn.Licensee = GetValue(licenseNode, "Licensee");
			toReturn.Company = GetValue(licenseNode, "Company");
			toReturn.Country = GetValue(licenseNode, "Country");
			toReturn.TypeOfLicense = (LicenseType)Enum.Parse(typeof(LicenseType), GetValue(licenseNode, "TypeOfLicense"), true);
			string value = GetValue(licenseNode, "Expires");
			toReturn.Expires = !string.IsNullOrEmpty(value) && XmlConvert.ToBoolean(value);
			value = GetValue(licenseNode, "ExpirationDateUTC");
			toReturn.ExpirationDateUTC = string.IsNullOrEmpty(value) ? DateTime.MaxValue : XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);
			value = GetValue(licenseNode, "SubscriptionEndDateUTC");
			toReturn.SubscriptionEndDateUTC = string.IsNullOrEmpty(value) ? DateTime.MaxValue : XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc);
			return toReturn;
		}


		/// <summary>
		/// Gets the description of the state of the subscription of this license.
		/// </summary>
		public string GetSubscriptionStateDescription()
		{
			return string.Format(this.SubscriptionHasExpired ? "expired on {0:dd-MMM-yyyy}" : "valid until {0:dd-MMM-yyyy}", this.SubscriptionEndDateUTC);
		}


		/// <summary>
		/// Gets the inner text of the child element with the name specified, or an empty string if there's no such element.
		/// </summary>
		private static string GetValue(XmlNode licenseNode, string elementName)
		{
			foreach(XmlNode child in licenseNode.ChildNodes)
			{
				if(child.LocalName == elementName)
				{
					return child.InnerText.Trim();
				}
			}
			return string.Empty;
		}


		#region Class Property Declarations
		/// <summary>Gets the license number.</summary>
		public string LicenseNr { get; private set; }
		/// <summary>Gets the name of the licensee.</summary>
		public string Licensee { get; private set; }
		/// <summary>Gets the company of the licensee.</summary>
		public string Company { get; private set; }
		/// <summary>Gets the country of the licensee.</summary>
		public string Country { get; private set; }
		/// <summary>Gets the type of the license.</summary>
		public LicenseType TypeOfLicense { get; private set; }
		/// <summary>Gets a value indicating whether this license expires, at ExpirationDateUTC.</summary>
		public bool Expires { get; private set; }
		/// <summary>Gets the date (UTC) this license expires on, if it expires.</summary>
		public DateTime ExpirationDateUTC { get; private set; }
		/// <summary>Gets the date (UTC) the subscription of this license ends on.</summary>
		public DateTime SubscriptionEndDateUTC { get; private set; }
		/// <summary>Gets a value indicating whether the subscription of this license has ended.</summary>
		public bool SubscriptionHasExpired
		{
			get { return this.SubscriptionEndDateUTC < DateTime.UtcNow; }
		}
		#endregion
	}
}
