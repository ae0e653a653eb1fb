using System;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;

namespace BRINENOR.GalbeRa.LicensingLibrary
{
	/// <summary>
	/// Class which is able to create XML signed license keys 
	/// </summary>
	public class LicenseCreator
	{
		#region Class Member Declarations
		/// <summary>
		/// Private key to sign the XML with. 
		/// </summary>
		private string _keyPair;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <remarks>KeyPair has to have a private key otherwise signing fails</remarks>
		/// <param name="keyPair">Signing key</param>
		public LicenseCreator(string keyPair)
		{
			_keyPair=keyPair;
		}


		/// <summary>
		/// signs the passed in xml document with the key pair passed in to the CTor
		/// </summary>
		/// <param name="toSign">Xml Document to sign. Doesn't have to have a root element, e.g. it can be an XmlDocumentFragment
		/// should be pretty simple: no xmlns/default namespace should be used</param>
		public XmlElement SignDocument(XmlDocument toSign)
		{
			// An empty key string is rejected before any key container is touched.
			if(_keyPair.Length <= 0)throw new System.ApplicationException("_keyPair is empty");
			SignedXml signer = new SignedXml();

			// create private key material in the machine key store
			CspParameters csp = new CspParameters();
			csp.Flags = CspProviderFlags.UseMachineKeyStore;
			// Every call opens the same named container in the machine key store; FromXmlString
			// then loads the passed key pair into it.
			csp.KeyContainerName = "GalbeRaContainer";
			RSACryptoServiceProvider privKeyMaterial = new RSACryptoServiceProvider(csp);
			privKeyMaterial.FromXmlString(_keyPair);

			// use the key pair passed in to the CTor
			signer.SigningKey = privKeyMaterial;

			// create a data object to hold the file to sign.
			System.Security.Cryptography.Xml.DataObject dataObject = new System.Security.Cryptography.Xml.DataObject();
			// Only the child nodes are embedded, which is why the document needs no root element.
			dataObject.Data = toSign.ChildNodes;
			dataObject.Id = "GalbeRaLicense";

			// Add the data object to the signature.
			signer.AddObject(dataObject); 

			// Create a reference to be able to package everything into the
			// message.  
			Reference dataObjectRef = new Reference();
			// Must equal the object Id prefixed with '#', so the signature envelops and covers the
			// license data.
			dataObjectRef.Uri = "#GalbeRaLicense";

			signer.AddReference(dataObjectRef);

			// Compute the signature.
			signer.ComputeSignature();

			// get the signature as xml
			return signer.GetXml();
		}
	}
}
