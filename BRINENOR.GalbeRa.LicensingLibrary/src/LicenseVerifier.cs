using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace BRINENOR.GalbeRa.LicensingLibrary
{
	/// <summary>
	/// Class which verifies if a string which can contain a license is indeed a signed license by us.
	/// </summary>
	public class LicenseVerifier
	{
		private LicenseVerifier()
		{
		}


		/// <summary>
		/// Verifies the passed in string
		/// </summary>
		/// <param name="signedXml">Signed xml containing the license</param>
		/// <returns>true if string contains a license which can be trusted, false otherwise</returns>
		public static bool Verify(string signedXml)
		{
			// first: create public key
			string publicKey = "<RSAKeyValue><Modulus>3Zr91kXQreDcpo5aAimkTRyb7J9xNDxKpD/5Z0VDIpZeq17VCcLdguYC/XkRLUnq+excMyfiNksNq7cBnsI617E7ZFe8xjlKFx4mhW5v8k/T83HABDPWWzArkmnZumiMF/THFSDuoAbts/8pAb/85GumcvrryBlipMfloBLC/50=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
			SignedXml verifier = new SignedXml();
			RSACryptoServiceProvider publicKeyMaterial = new RSACryptoServiceProvider();
			// With only a public key loaded, verification succeeds just for signatures from the
			// matching private key.
			publicKeyMaterial.FromXmlString(publicKey);

			// the passed in string should be an xml document. The signingprocess thus has to be done on
			// an xml element.
			XmlDocument doc = new XmlDocument();
			// No resolver, so loading never fetches external entities or DTDs.
			doc.XmlResolver = null;
			// Whitespace has to survive loading exactly as signed, otherwise the digest differs.
			doc.PreserveWhitespace = true;
			doc.LoadXml(signedXml);

			// find the signature element, which should be the only signature element. Since the root element
			// is not signed, there should be only one.
			XmlNodeList nodelist = doc.GetElementsByTagName("Signature");

			// Only the first Signature element in document order is checked.
			verifier.LoadXml((XmlElement)nodelist[0]);
			return verifier.CheckSignature(publicKeyMaterial);
		}

		
	}
}
