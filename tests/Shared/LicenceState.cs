using System.Reflection;
using System.Xml;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Licensing;
using Xunit;

namespace Tests.Shared
{
	/// <summary>
	/// Test scaffolding of the test projects which begin behind the licence check.
	/// </summary>
	internal static class LicenceState
	{
		/// <summary>
		/// Sets the state a passed licence check leaves in the core state: the application folder, the signed licence and the licence info 
		/// loaded from it, of the license type specified. Done by reflection, as no product code path sets it without a signed licence.
		/// </summary>
		/// <param name="coreState">The core state to set the state in.</param>
		/// <param name="applicationFolder">The application folder.</param>
		/// <param name="licensee">The licensee of the licence.</param>
		/// <param name="typeOfLicense">The type of the licence.</param>
		internal static void SetAsAfterPassedCheck(CoreState coreState, string applicationFolder, string licensee, LicenseType typeOfLicense)
		{
			var licenceDocument = new XmlDocument();
			licenceDocument.LoadXml(string.Format("<GalbeRaLicense><Licensee>{0}</Licensee><TypeOfLicense>{1}</TypeOfLicense></GalbeRaLicense>", licensee, typeOfLicense));
			var flags = BindingFlags.Instance | BindingFlags.NonPublic;
			typeof(CoreState).GetField("_applicationStartupPath", flags).SetValue(coreState, applicationFolder);
			typeof(CoreState).GetField("_signedLicenseXml", flags).SetValue(coreState, licenceDocument.OuterXml);
			typeof(CoreState).GetField("_loadedLicenseInfo", flags).SetValue(coreState, LicenseInfo.CreateLicenseInfo(licenceDocument.DocumentElement));
			Assert.True(coreState.IsInitialized);
		}
	}
}
