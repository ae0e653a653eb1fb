using System;
using System.Xml;
using System.IO;
using BRINENOR.GalbeRa.LicensingLibrary;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Loads the and verifies license based on the license filename pattern.
		/// </summary>
		/// <param name="appPath">The executable's path</param>
		/// <param name="licenseFilenamePattern">License filename pattern.</param>
		/// <returns>a LicenseInfo instance of the .lic file found. If the license file isn't found or when the license data is corrupted, null is returned.</returns>
		public static BRINENOR.GalbeRa.ApplicationCore.LicenseInfo LoadAndVerifyLicense(string appPath, string licenseFilenamePattern)
		{
			// get the first file which matches the license pattern
			string[] licenseFiles = Directory.GetFiles(appPath, licenseFilenamePattern);
			// Only the first match is used later, and the order Directory.GetFiles returns is not
			// defined. Every failure path shows a message and returns null.
			if(licenseFiles.Length <= 0)
			{
				System.Windows.Forms.MessageBox.Show(null, "No license files found. Please install your GalbeRa license file in the application's folder and restart GalbeRa.exe", "Fatal error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}
		
			// found the license, load it and verify it.
			System.Xml.XmlDocument licenseDoc = new System.Xml.XmlDocument();
			try
			{
				// The verifier receives OuterXml, so whitespace is kept to make the checked text
				// match the file as written.
				licenseDoc.PreserveWhitespace = true;
				// With no resolver, external DTDs and entities referenced by the file are not
				// fetched while it loads.
				licenseDoc.XmlResolver = null;
				licenseDoc.Load(licenseFiles[0]);
			}
			catch(System.Xml.XmlException x)
			{
				// XML parse errors get their own message. Any other load failure, such as an IO or
				// access error, falls to the general handler below.
				System.Windows.Forms.MessageBox.Show(null, "The license file '" + licenseFiles[0] + "' could not be loaded due to an XML error: " + 
					Environment.NewLine + Environment.NewLine + x.Message + Environment.NewLine + Environment.NewLine + "Application could not start.", "Fatal error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}
			catch(Exception x)
			{
				System.Windows.Forms.MessageBox.Show(null, "The license file '" + licenseFiles[0] + "' could not be loaded due to the following error: " +
					Environment.NewLine + Environment.NewLine + x.Message + Environment.NewLine + Environment.NewLine + "Application could not start.", "Fatal error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}

			// contents loaded, verify it.
			if(!LicenseVerifier.Verify(licenseDoc.OuterXml))
			{
				// A failed check stops startup the same way as a missing file.
				System.Windows.Forms.MessageBox.Show(null, "The license is modified and therefore void. Application could not start.", "Fatal error.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				return null;
			}

			// ok, license is fine. Load it in our object.
			LicenseInfo licenseInfo = BRINENOR.GalbeRa.ApplicationCore.LicenseInfo.CreateLicenseInfo(licenseDoc.SelectSingleNode(".//GalbeRaLicense"));

			// The info is read from the first license element found at any depth. The verification
			// above covered the whole document.
			return licenseInfo;
		}
	}
}
