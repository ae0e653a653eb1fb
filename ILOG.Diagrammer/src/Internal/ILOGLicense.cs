/*
 * Holds the license that ILOGLicenseProvider.CreateLicense returns. It keeps the encrypted key
 * string it was built from and the Key that the provider validated, and its evaluation and
 * expiration properties read that Key.
 */
namespace ILOG.Diagrammer.Internal
{
    using System;
    using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class ILOGLicense : License
    {
        private ILOGLicenseProvider _owner;
        private string _cryptedKey;
        private Key _key;

        internal ILOGLicense(ILOGLicenseProvider owner, string licenseKey, Key key)
        {
            _owner = owner;
            _cryptedKey = licenseKey;
            _key = key;

            // The decrypted text is discarded. This call only tests that the string decrypts, and
            // any exception clears the stored Key.
            try
            {
                CryptUtil.DecryptKey(licenseKey);
            }catch(Exception)
            {
              _key = null;
            }
        }

        public Key Key
        {
            get
            {
                return _key;
            }
        }
        public bool IsEval
        {
            get
            {
		      return _key.IsEvaluation;
            }
         }
         public DateTime ExpirationDate
         {
            get
            {
              return _key.ExpirationDate;
            }
        }

        /// <summary>
        /// Returns the same encrypted string that ValidateLicenseKey decrypts, not the decoded key
        /// text.
        /// </summary>
        public override string LicenseKey
        {
            get
            {
                return _cryptedKey;
            }
        }

        public override void Dispose()
        {
        }

    }
}
