using System;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.Licensing
{
	/// <summary>
	/// Verifies a signed license document and reads the license information from it.
	/// </summary>
	public static class LicenseVerifier
	{
		/// <summary>
		/// Verifies the signed license document specified: the signature is checked with the licensing library's verifier, after which the license
		/// information is read from the GalbeRaLicense element of the document. An expiring license is refused when it has expired or when the clock
		/// is earlier than nullDate, the last moment the application saw.
		/// </summary>
		/// <param name="signedLicenseXml">The signed license document.</param>
		/// <param name="messageReporterFunc">The message reporter func (message, caption).</param>
		/// <param name="errorReporterFunc">The error reporter func (message, caption), called when the license is void.</param>
		/// <param name="noLicenseFoundReporterFunc">The no license found reporter func (message, caption), called when the license has expired.</param>
		/// <param name="nullDate">The last moment (UTC) the application saw, DateTime.MinValue if not known.</param>
		/// <returns>the license information if the license is valid, otherwise null</returns>
		public static LicenseInfo Verify(string signedLicenseXml, Action<string, string> messageReporterFunc, Action<string, string> errorReporterFunc,
										 Action<string, string> noLicenseFoundReporterFunc, DateTime nullDate)
		{
			LicenseInfo toReturn;
			try
			{
				if(string.IsNullOrWhiteSpace(signedLicenseXml) || !BRINENOR.GalbeRa.LicensingLibrary.LicenseVerifier.Verify(signedLicenseXml))
				{
					errorReporterFunc?.Invoke("The license is modified and therefore void. Application could not start.", "Fatal error.");
					return null;
				}
				var licenseDocument = new XmlDocument() { XmlResolver = null, PreserveWhitespace = true };
				licenseDocument.LoadXml(signedLicenseXml);
				// the license information is read from the data object the checked signature covers (LicenseCreator signs it under the Id GalbeRaLicense)
				XmlNode signature = licenseDocument.GetElementsByTagName("Signature")[0];
				toReturn = LicenseInfo.CreateLicenseInfo(signature.SelectSingleNode("*[local-name()='Object' and @Id='GalbeRaLicense']/descendant-or-self::GalbeRaLicense"));
			}
			catch(Exception ex)
			{
				// e.g. a document without a signature or with unreadable license values.
				errorReporterFunc?.Invoke(string.Format("The license could not be verified due to the following error: {0}{0}{1}{0}{0}Application could not start.", Environment.NewLine, ex.Message), "Fatal error.");
				return null;
			}
			if(toReturn == null)
			{
				errorReporterFunc?.Invoke("The license doesn't contain license information. Application could not start.", "Fatal error.");
				return null;
			}
			if(toReturn.Expires && ((toReturn.ExpirationDateUTC < DateTime.UtcNow) || (nullDate > DateTime.UtcNow)))
			{
				noLicenseFoundReporterFunc?.Invoke(string.Format("The {0} license has expired on {1:dd-MMM-yyyy}. Please install a valid license file in the application's folder or in 'My Documents\\GalbeRa' and restart GalbeRa.exe.", 
														 toReturn.TypeOfLicense.ToString().ToLowerInvariant(), toReturn.ExpirationDateUTC), "License expired");
				return null;
			}
			return toReturn;
		}
	}
}
