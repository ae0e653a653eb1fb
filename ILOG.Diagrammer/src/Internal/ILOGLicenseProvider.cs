namespace ILOG.Diagrammer.Internal
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Text;
	using Microsoft.Win32;
	using System.Diagnostics;
	using System.Security;
	using System.Security.Permissions;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal abstract class ILOGLicenseProvider : CustomLicenseProvider
    {
		public abstract ProductInfo GetProductInfo(Type type);

	    public struct ProductInfo
	    {
    		public string Title;
    		public string Name;
    		public float Version;

    		public ProductInfo(string title, string name, float version)
    		{
    			Title = title;
    			Name = name;
    			Version = version;
    		}
	    }

		protected ILOGLicenseProvider() : base()
		{
		}

		private int GetKeySortValue(Key key, bool runtime)
		{
			// A lower value sorts first. 1000 marks a key type unsuited to the mode, but such keys
			// are still tried last. Type matching ignores case.
			switch (key.Type.ToUpper())
			{
				// SortValue = 0 is the most targeted key
				case "RTNODE":
					return runtime ? 0 : 1000;
				case "RUNTIME":
					return runtime ? 1 : 1000;
				case "EVAL":
					return runtime ? 2: 2;
				case "NODE":
					return runtime ? 3 : 1;
				case "SITE":
					return runtime ? 1000 : 0;
				default:
					return 1000; // unknown type
			}
		}

	    /// <summary>
	    /// Sorts the keys so that the most suitable key for the
	    /// current mode comes first.
	    /// </summary>
	    /// <param name="keys">The list of keys to be sorted.</param>
	    private void SortKeys(Key[] keys, bool runtime)
	    {
		    // Array.Sort is not stable, so the order among keys with equal values is unspecified.
		    Comparison<Key> sortByValue = delegate(Key x, Key y)
		    {
			    int xSortValue = GetKeySortValue(x, runtime);
			    int ySortValue = GetKeySortValue(y, runtime);
			    return xSortValue.CompareTo(ySortValue);
		    };
		    Array.Sort(keys, sortByValue);
	    }

		public Key ValidateILMKeys(Type type, Key[] keys, bool runtime)
		{
			StringBuilder sb = new StringBuilder();
			// The caller's array is sorted in place, and the first key that validates is returned.
			SortKeys(keys, runtime); // This sort favorites the most usefull key

			foreach (Key key in keys)
			{
				try
				{
					ValidateILMKey(type, key, runtime);
					return key;
				}
				catch (Exception e)
				{
					if (sb.Length != 0) {
						sb.Append("\n");
					}
					sb.Append(e.Message);
				}
			}

			// The message lists each key's failure on its own line. An empty array gives an empty
			// list.
			throw new LicenseException( type, null, "No valid key found : \n" + sb.ToString());
		}

        /// <summary>
        /// Virtual property to determine if we're in a web application
        /// This is Reflexion based and cannot be assumed at compile
        /// time
        /// </summary>
        public virtual bool IsAWebApplication
        {
            get
            {
                return false;
            }
        }

		/// <summary>
		/// Check that the specified ILM key is valid for the specified type.
		/// </summary>
		/// <param name="type">The type of the element needing a license.</param>
		/// <param name="key">The ILM key found in the licence.</param>
		/// <param name="runtime">Indicates wether the validation is done in a runtime context.</param>
		public void ValidateILMKey(Type type, Key key, bool runtime)
		{
			if (DebugLicense)
			{
				Trace.WriteLine("Entering ILOGLicenseProvider.ValidateILMKey", "Licensing");
			}

			try
			{
				ProductInfo product = GetProductInfo(type);

				// The product name comparison is case-sensitive.
				if (!key.Product.Equals(product.Name))
				{
					throw new LicenseException(type, null,
						product.Title + " : Key not valid for this product.");
				}

				// A key for a later version is accepted. Only a lower version is rejected.
				if ((float)key.ProductVersion < product.Version)
				{
					throw new LicenseException(type, null,
						product.Title + " : Key not valid for this version.");
				}

				if (key.IsEvaluation)
				{
					int foo;
					// An evaluation key carrying a "duration" option is rejected outright.
					if (key.HasOption("duration", out foo)) 
					{
						throw new LicenseException(type, null,
							product.Title + " : Not a valid key.");
					}
					if (key.Expired)
					{
						throw new LicenseException(type, null,
							product.Title + " : Key has expired.");
					}
				}
				else if (!runtime)
				{
					// This is a development license.
					if (key.Expired)
					{
						throw new LicenseException(type, null,
							product.Title + " : Key has expired.");
					}
					if (!key.ValidHostID)
					{
						throw new LicenseException(type, null,
							product.Title + " : Hostname is not valid.");
					}
				}
				else if (key.IsRuntime || key.IsRuntimeNode)
				{               
                    // If we're accessing this executable from a web appliaction
                    // we need to the check the license for specific constraints to
                    // accessing it from web application
                    if (this.IsAWebApplication)
                    {
                        int foo;
                        // Web use additionally requires the "webApplication" option on runtime
                        // keys.
                        if(!key.HasOption("webApplication",out foo))
                        {
                            throw new LicenseException(type, null, 
                                               product.Title + " : Key not valid for web applications.");
                        }
                    }

					if (!key.ValidHostID)
					{
						throw new LicenseException(type, null,
							product.Title + " : Hostname is not valid.");
					}
				}
				else
				{
					// This is a deployment license
					int foo;
					// Keys with "deploymentEnabled" skip both the expiry check and the host check.
					// Other deployment keys still get both.
					if(!key.HasOption("deploymentEnabled",out foo))
					{
						// This is deprecated in the new licensing concepts.
						if (key.Expired)
						{
							throw new LicenseException(type, null,
								product.Title + " : Key has expired.");
						}
						if (!key.ValidHostID)
						{
							throw new LicenseException(type, null,
								product.Title + " : Hostname is not valid.");
						}
					}
				}
			}
			finally
			{
				if (DebugLicense)
				{
					Trace.WriteLine("Leaving ILOGLicenseProvider.ValidateILMKey", "Licensing");
				}
			}
		}

 		/// <summary>
		/// Gets the design time license. Every relevant information are filled by
		/// the derived class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="type">The type.</param>
		/// <returns>The license key.</returns>
		[RegistryPermission(SecurityAction.Assert, Unrestricted=true)]
		protected override string GetDesignTimeLicenseKey(LicenseContext context, Type type)
        {
			if (DebugLicense)
			{
				Trace.WriteLine("Entering ILOGLicenseProvider.GetDesignTimeLicenseKey", "Licensing");
			}

			try
			{
				ProductInfo product = GetProductInfo(type);

				if (DebugLicense)
				{
					Trace.WriteLine("Product : " + product.Name, "Licensing");
					Trace.WriteLine("Version : " + product.Version.ToString(), "Licensing");
				}

				// Search a key into HKEY_CURRENT_USER or HKEY_LOCAL_MACHINE
				if (DebugLicense)
				{
					Trace.WriteLine("Searching into user registry.");
				}
				LicenseDatabase userDatabase = new LicenseDatabase(false);
				string result = null;

				// The user registry is searched first, and the machine registry only when the user
				// has no keys for this product and version.
				Key[] keys = userDatabase.GetLicenses(product.Name, product.Version);
				if (DebugLicense)
				{
					Trace.WriteLineIf(keys.Length != 0, "License found into user registry.", "Licensing");
				}
				if (keys.Length == 0)
				{
					if (DebugLicense)
					{
						Trace.WriteLine("Searching into machine registry.");
					}
					LicenseDatabase machineDatabase = new LicenseDatabase(true);
					keys = machineDatabase.GetLicenses(product.Name, product.Version);
					if (DebugLicense)
					{
						Trace.WriteLineIf(keys.Length != 0, "License found into machine registry.", "Licensing");
					}
					if (keys.Length > 0)
					{
						result = KeysToString(keys, machineDatabase);
					}
				}
				else
				{
					result = KeysToString(keys, userDatabase);
				}

				if (DebugLicense)
				{
					Trace.WriteLineIf(result == null, "No license found in registry.", "Licensing");
				}
				// The newline-joined keys are encrypted as one string. Null means no registry key
				// was found.
				return result == null ? null : CryptUtil.EncryptKey(result);
			}
			finally
			{
				if (DebugLicense)
				{
					Trace.WriteLine("Leaving ILOGLicenseProvider.GetDesignTimeLicenseKey", "Licensing");
				}
			}
		}

		/// <summary>
		/// Clears the throughtput chain to prepare a license key
		/// to be crypted.
		/// </summary>
		public static string KeysToString(Key[] keys, LicenseDatabase database)
		{
			// Keys are joined with a single newline. StringToKeys reads each key back as two
			// consecutive lines.
			string[] tmpKeys = database.GetLicenseKeys(keys);
			StringBuilder sb = new StringBuilder();
			foreach (string key in tmpKeys) 
			{
				if (sb.Length != 0) 
				{
					sb.Append("\n");
				}
				sb.Append(key);
			}
			return sb.ToString();
		}

		/// <summary>
		/// Decode a license key that has been crypted by KeysToString
		/// This methods also clears the throughtput (converting 2 lines string
		/// into one).
		/// </summary>
		public static Key[] StringToKeys(string str)
		{
			List<Key> result = new List<Key>();
			string[] lines = str.Split('\n');
			// Lines are consumed in pairs. An odd line count makes lines[i + 1] go out of range,
			// and that exception is turned into "Not a valid key" by the caller.
			for (int i = 0; i < lines.Length; i += 2) 
			{
				Key key = new Key(lines[i] + "\n" + lines[i + 1]);
				result.Add(key);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Validate a license key.
		/// </summary>
		/// <param name="type">The type of the element needing a license.</param>
		/// <param name="licenseKey">The license key.</param>
		/// <param name="runtime">Indicates wether the validation is done in a runtime context.</param>
		protected Key ValidateLicenseKey(Type type, string licenseKey, bool runtime)
		{
			string decryptedKey = null;
			
			try 
			{
				decryptedKey = CryptUtil.DecryptKey(licenseKey);
			}
			catch(Exception){}
			
			// A decryption failure and an empty result are rejected in the same way.
			if(String.IsNullOrEmpty(decryptedKey) == true)
			{
                throw new LicenseException(type, null,
					GetProductInfo(type).Title + " : Not a valid key.");
			}
			
			Key [] keys;
			
			try
			{
				keys = StringToKeys(decryptedKey);
			}
			catch(Exception)
			{
				throw new LicenseException(type, null,
					GetProductInfo(type).Title + " : Not a valid key.");
			}

			return ValidateILMKeys(type, keys, runtime);
		}

        /// <summary>
        /// Creates a license for the specified ILOG product
        /// </summary>
        /// <param name="type">Type of the control which is
        /// required a licensing validation; can be used to
        /// extract additionnal information on the element
        /// we validate the licence for.</param>
        /// <param name="licenseKey">The encrypted license
        /// key on which rely the runtime license created.</param>
        /// <param name="runtime">A flag indicating if the
        /// runtime license is for runtime mode or not.</param>
        protected override License CreateLicense(Type type,
            string licenseKey, bool runtime)
        {
            // Throws a LicenseException when no contained key validates.
            Key key = ValidateLicenseKey(type, licenseKey, runtime);
            return new ILOGLicense(this, licenseKey, key);
        }
   }
}
