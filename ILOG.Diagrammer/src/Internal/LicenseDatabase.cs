using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Globalization;


namespace ILOG.Diagrammer.Internal
{
    /// <summary>
    /// A LicenseDatabase allows an application to access the registry database
    /// where the ILOG Product license keys are stored.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [RegistryPermission(SecurityAction.Assert, Unrestricted = true)]
    internal sealed class LicenseDatabase
    {
        /**
         * Constant to Access Registry
         */
        private static readonly string SoftwarePrefixRegistryKey = "SOFTWARE";
        private static readonly string SoftwarePrefix64RegistryKey = "SOFTWARE\\Wow6432Node";

        private static readonly string ILOGRootLicenseRegistryKey = "ILOG\\Licenses";
        private static readonly string ILOGLicenseRegistryKey = SoftwarePrefixRegistryKey + "\\" + ILOGRootLicenseRegistryKey;
        private static readonly string ILOGLicense64RegistryKey = SoftwarePrefix64RegistryKey + "\\" + ILOGRootLicenseRegistryKey;
        private RegistryKey _root;

        /// <summary>
        /// Initializes a new instance of the LicenseDatabase class allowing
        /// to access the registry database.
        /// </summary>
        public LicenseDatabase()
        {
            // HKLM is preferred. The constructor only falls back to HKCU when opening the key for
            // writing throws, for example from a lack of rights. A missing key keeps HKLM.
            _root = Registry.LocalMachine;
            try
            {
                RegistryKey rk = _root.OpenSubKey(ILOGLicenseRegistryKey, true);
                if (rk != null)
                    rk.Close();
            }
            catch
            {
                _root = Registry.CurrentUser;
            }
            // This currently has no effect. The Wow6432Node paths are defined but not read
            // anywhere.
            CheckWow6432Node();
        }

        public LicenseDatabase(Boolean local)
        {
            _root = local == true ? Registry.LocalMachine : Registry.CurrentUser;
            CheckWow6432Node();
        }

        void CheckWow6432Node()
        {
        }

        /// <summary>
        /// Returns the license key strings corresponding to the specified
        /// keys. The strings can be used to create Key objects.
        /// </summary>
        /// <param name="keys">Keys written in database.</param>
        /// 
        /// <returns>An array of strings describing license keys.</returns>
        public String[] GetLicenseKeys(Key[] keys)
        {
            List<String> v = new List<String>();
            StringBuilder buf = new StringBuilder();

            foreach (Key key in keys)
            {
                String s;
                // Only the product, version and type of each key are used for the lookup. Keys
                // that are not found are skipped.
                if ((s = GetLicenseKey(key.Product, (float)key.ProductVersion, key.Type)) != null)
                {
                    v.Add(s);
                }
            }
            return v.ToArray();
        }

        /// <summary>
        /// Returns the license key string corresponding to the specified
        /// product and version and type.
        /// The string can be used to create a Key object.
        /// </summary>
        /// <param name="product">Name of the product as specified in ilm.zip</param> 
        /// <param name="version">Version of the license as specified in the reg file.</param>
        /// <param name="type">Anything in key format util parser.</param>
        /// <returns>A string describing a license key.</returns>
        public String GetLicenseKey(String product, float version, String type)
        {
            RegistryKey subkey = null;
            RegistryKey productKey;

            // The lookup goes through root, then the Licenses key, then the product, then the
            // version, then the value named by the type. Each level is closed before the next one
            // is checked for null.
            subkey = _root.OpenSubKey(ILOGLicenseRegistryKey);
            if (subkey == null)
            {
                return null;
            }

            try
            {
                productKey = subkey.OpenSubKey(product);
            }
            finally
            {
                subkey.Close();
            }

            if (productKey == null)
            {
                return null;
            }

            try
            {
                // The version subkey name always has three decimals. For example, 2.1f becomes
                // "2.100", so the registry names must use that exact form.
                String _version = version.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                subkey = productKey.OpenSubKey(_version);
            }
            finally
            {
                productKey.Close();
            }


            if (subkey == null)
            {
                return null;
            }

            try
            {
                // The value must be a two-entry REG_MULTI_SZ holding the LICENSE line and the key
                // line. A value of another kind makes the cast throw.
                String[] values = (String[])subkey.GetValue(type);
                if (values == null || values.Length != 2)
                {
                    return null;
                }
                // The two entries are joined with '\n' because Key splits its first line on that
                // character.
                return values[0] + '\n' + values[1];
            }
            finally
            {
                subkey.Close();
            }
        }


        /// <summary>
        /// Returns the license key corresponding to the base product license
        /// of the specified version.
        /// </summary>
        /// <param name="product">Name of the product as specified in ilm.zip</param>
        /// <param name="version">Version of the license as specified in the reg file.</param>
        /// <param name="type">Anything in key format util parser.</param>
        /// <returns>The license key corresponding to the base product license
        /// of the specified version.
        /// </returns>
        public Key GetLicense(String product, float version, String type)
        {
            String licenseKey = GetLicenseKey(product, version, type);
            if (licenseKey != null)
            {
                // An invalid stored key throws FormatException here rather than returning null.
                return new Key(licenseKey);
            }
            return null;
        }


        /// <summary>
        /// Returns all the license keys corresponding to
        /// the specified product and version.
        /// </summary>
        /// <param name="product">Name of the product as specified in ilm.zip</param>
        /// <param name="version">Version of the license as specified in the reg file.</param>
        /// <returns>An array of Key.</returns>
        public Key[] GetLicenses(String product, float version)
        {
            List<Key> v = new List<Key>();
            RegistryKey subkey;

            subkey = _root.OpenSubKey(ILOGLicenseRegistryKey);
            if (subkey != null)
            {
                RegistryKey productKey;
                try
                {
                    productKey = subkey.OpenSubKey(product);
                }
                finally
                {
                    subkey.Close();
                }

                if (productKey != null)
                {
                    try
                    {
                        String _version = version.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture);
                        subkey = productKey.OpenSubKey(_version);
                    }
                    finally
                    {
                        productKey.Close();
                    }

                    if (subkey != null)
                    {
                        try
                        {
                            // Each value name is treated as a key type, and the registry is
                            // reopened for each one. One malformed value aborts the whole
                            // enumeration.
                            foreach (String type in subkey.GetValueNames())
                            {
                                Key lic;
                                lic = GetLicense(product, version, type);
                                if (lic != null)
                                {
                                    v.Add(lic);
                                }
                            }
                        }
                        finally
                        {
                            subkey.Close();
                        }
                    }
                }
            }
            return v.ToArray();
        }

        /// <summary>
        /// Returns all the license keys corresponding to the specified product name.
        /// </summary>
        /// <param name="product">Name of the product as specified in ilm.zip</param>
        /// <returns>
        /// An array of Key.
        /// </returns>
        public Key[] GetLicenses(String product)
        {
            List<Key> v = new List<Key>();
            RegistryKey subkey = null;

            subkey = _root.OpenSubKey(ILOGLicenseRegistryKey);

            if (subkey != null)
            {
                RegistryKey productKey;
                try
                {
                    productKey = subkey.OpenSubKey(product);
                }
                finally
                {
                    subkey.Close();
                }

                if (productKey != null)
                {
                    try
                    {
                        foreach (String s in productKey.GetSubKeyNames())
                        {
                            // Version subkey names must parse as invariant-culture numbers,
                            // otherwise this throws. The float round-trips back to the "0.000"
                            // form.
                            float version = float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
                            Key[] lic = GetLicenses(product, version);
                            v.AddRange(lic);
                        }
                    }
                    finally
                    {
                        productKey.Close();
                    }
                }
            }

            return v.ToArray();
        }

        /// <summary>
        /// Returns all the license keys.
        /// </summary>
        /// <returns>
        /// An array of Key.
        /// </returns>
        public Key[] GetLicenses()
        {
            List<Key> v = new List<Key>();

            RegistryKey subkey = _root.OpenSubKey(ILOGLicenseRegistryKey);

            if (subkey != null)
            {
                try
                {
                    // Each subkey under Licenses is a product name.
                    foreach (String s in subkey.GetSubKeyNames())
                    {
                        // Extract the product name only!
                        Key[] lic = GetLicenses(s);
                        v.AddRange(lic);
                    }
                }
                finally
                {
                    subkey.Close();
                }
            }

            return v.ToArray();
        }
    }
}
