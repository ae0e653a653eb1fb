using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using BRINENOR.GalbeRa.LicensingLibrary;
using Xunit;

namespace LicensingLibrary.Tests
{
	public class LicensingTests
	{
		[Fact]
		public void SignedDocumentChecksAgainstItsOwnKeyButNotAgainstTheProductKey()
		{
			// A fresh 1024-bit key pair is used, never the product's key.
			using(var rsa = new RSACryptoServiceProvider(1024))
			{
				var toSign = new XmlDocument();
				toSign.LoadXml("<GalbeRaLicense><LicenseeName>Test</LicenseeName></GalbeRaLicense>");
				XmlElement signature = new LicenseCreator(rsa.ToXmlString(true)).SignDocument(toSign);

				// Whitespace is preserved so the signed content stays byte for byte as signed. Any
				// change would break the digest.
				var signedDoc = new XmlDocument { PreserveWhitespace = true };
				signedDoc.AppendChild(signedDoc.ImportNode(signature, true));
				var checker = new SignedXml();
				checker.LoadXml(signedDoc.DocumentElement);
				var publicKey = new RSACryptoServiceProvider();
				publicKey.FromXmlString(rsa.ToXmlString(false));
				Assert.True(checker.CheckSignature(publicKey));
				Assert.Contains("LicenseeName", signedDoc.OuterXml);

				// The verifier checks against the product key, which didn't make this signature,
				// so it must refuse.
				Assert.False(LicenseVerifier.Verify(signedDoc.OuterXml));
			}
		}
	}
}
