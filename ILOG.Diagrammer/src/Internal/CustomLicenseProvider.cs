namespace ILOG.Diagrammer.Internal
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
    using System.Security;
    using System.Security.Permissions;
	using System.Reflection;
	using System.Reflection.Emit;
    using System.Collections;

	/// <summary>
	/// Root customization for licensing products.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal abstract class CustomLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// -1 means the registry has not been read yet. The result is cached for the life of the
		/// process.
		/// </summary>
		static int _DebugLicense = -1;

		/// <summary>
		/// Tell if the debug of license is activated or not.
		/// </summary>
		internal static bool DebugLicense 
		{
			get 
			{
				if (_DebugLicense == -1) 
				{
					try {
						string keyName = @"SOFTWARE\ILOG\Licenses";
						// The machine hive is checked first, and the user hive is checked only
						// when the machine value is absent.
						object val = RegistryUtil.GetRegistryValue(Microsoft.Win32.Registry.LocalMachine,
							keyName, "Debug");

						if (val == null) 
						{
							val = RegistryUtil.GetRegistryValue(Microsoft.Win32.Registry.CurrentUser,
								keyName, "Debug");
						}
						if (val != null) 
						{
							// Any positive value turns on license tracing. A value that cannot be
							// converted falls to the catch and turns tracing off.
							_DebugLicense = Convert.ToInt32(val);
						}
						else 
						{
							_DebugLicense = 0;
						}
					}
					catch (Exception)
					{
						_DebugLicense = 0;
					}
				}
				if (_DebugLicense <= 0) 
				{
					return false;
				}
				else 
				{
					return true;
				}
			}
		}

        /// <summary>
        /// Retrieves a previously saved license key from any calling assembly,
        /// if such an assembly has been properly strong named. Note that the
        /// strongly named requirement is for using the context's resource manager
        /// facility. If the calling assembly is not strongly named, no exception
        /// is thrown. We simply return null. This is true even if permissions
        /// are insufficient.
        /// </summary>
        [ReflectionPermission(SecurityAction.Assert, Unrestricted=true)]
        private string GetSavedLicenseKeyInCallingAssemblies(LicenseContext context, Type type)
        {
            // Tracks the assemblies already queried so each one is asked only once while walking
            // the stack.
            Hashtable checkedAssemblies = new Hashtable();

            //Find the current executing assembly
            StackTrace st = new StackTrace();
            for (int i = 0; i < st.FrameCount; i++)
            {
                StackFrame sf = st.GetFrame(i);
                if (sf != null && sf.GetMethod() != null && sf.GetMethod().DeclaringType != null)
                {

                    Assembly assembly = sf.GetMethod().DeclaringType.Assembly;

                    // Dynamic assemblies being built are skipped.
                    if (!(assembly is AssemblyBuilder) && !checkedAssemblies.Contains(assembly))
                    {
                        checkedAssemblies.Add(assembly, true);
                        // The first saved key found, going outward from the innermost frame, wins.
                        string key = context.GetSavedLicenseKey(type, assembly);
                        if (key != null)
                        {
                            return key;
                        }

                    }
                }
            }
            return null;
        }

		[FileIOPermission(SecurityAction.Assert, Unrestricted=true)]
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (DebugLicense)
			{
				Trace.WriteLine("Entering CustomLicenseProvider.GetLicense", "Licensing");
			}

			try {
				bool runtime = (context.UsageMode == LicenseUsageMode.Runtime);

				if (DebugLicense)
				{
					Trace.WriteLine("Type : " + type.Name, "Licensing");
					Trace.WriteLine((runtime ? "Runtime" : "Design") + " mode", "Licensing");
				}
		
				string licenseKey = null;
				// At runtime, search for a saved copy of the license first. A saved copy is always created for a
				// runtime license at design time. An implicit saved copy is always created for a full
				// license at runtime.
				if (runtime) 
				{
					if (DebugLicense)
					{
						Trace.WriteLine("Searching runtime license in executing assembly.", "Licensing");
					}
					// A null assembly lets the context use its own default assembly for the saved
					// key.
					licenseKey = context.GetSavedLicenseKey(type, null);
                    if (licenseKey == null)
                    {
                        if (DebugLicense)
                        {
                            Trace.WriteLine("License not found in executing assembly.", "Licensing");
                            Trace.WriteLine("Searching runtime license in calling assemblies.", "Licensing");
                        }
                        licenseKey = GetSavedLicenseKeyInCallingAssemblies(context, type);
                    }
                    else if (DebugLicense)
                    {
                        Trace.WriteLine("License found in executing assembly.", "Licensing");
                    }
				}

				if (licenseKey == null) 
				{
					if (DebugLicense)
					{
						Trace.WriteLineIf(runtime, "Runtime license not found.", "Licensing");
						Trace.WriteLine("Searching design-time license.", "Licensing");
					}
					try
					{
						// An error while reading the design-time key becomes a LicenseException or
						// a null result, depending on allowExceptions.
						licenseKey = GetDesignTimeLicenseKey(context, type);
					}
					catch(Exception e) 
					{
						if (DebugLicense)
						{
							Trace.WriteLine("Exception occurred when looking for design-time license.", "Licensing");
							Trace.WriteLine(e.Message, "Licensing");
						}
						if (allowExceptions)
						{
							throw new LicenseException(type, instance, "A corrupted license key was located.", e);
						}
						else 
						{
							return null;
						}
					}
					if (DebugLicense)
					{
						Trace.WriteLineIf(licenseKey == null, "Design-time license not found.", "Licensing");
					}
					// At design time !, we will expand the full license into a runtime license.
					if (!runtime && licenseKey == null) 
					{
						if (DebugLicense)
						{
							Trace.WriteLine("Searching design-time license in calling assemblies.", "Licensing");
						}
						// Search the license key in all calling assemblies
						licenseKey = GetSavedLicenseKeyInCallingAssemblies(context, type);

						// mark license as a runtime license if appropriate
						if (licenseKey != null) 
						{
							runtime = true;
						}
					}

					// Saving the key lets later runtime lookups find it in the context.
					if (licenseKey != null) 
					{
						// save the license in the licensing context.
						context.SetSavedLicenseKey(type, licenseKey);
					}
				}

				if (licenseKey == null) 
				{
					if (DebugLicense)
					{
						Trace.WriteLine("No license was found.", "Licensing");
					}
					if (allowExceptions) 
					{
						throw new LicenseException(type, instance, "No appropriate license key was located.");
					}
					else 
					{
						return null;	
					}
				} 
				else 
				{
					if (DebugLicense)
					{
						Trace.WriteLine("License found.", "Licensing");
					}
					try {
						// Validation happens inside CreateLicense, so an invalid key is reported
						// as "Cannot create the license".
						return CreateLicense(type, licenseKey, runtime);
					}
					catch (Exception e) 
					{
						if (DebugLicense)
						{
							Trace.WriteLine("Exception occurred when create the license.", "Licensing");
							Trace.WriteLine(e.Message, "Licensing");
						}
						if (!allowExceptions) 
						{
							return null;	
						}
						else 
						{
							throw new LicenseException(type, instance, "Cannot create the license.", e);
						}						
					}
				}
			}
			finally
			{
				// The flush is in finally so the trace is written even when an exception leaves
				// the method.
				if (DebugLicense)
				{
					Trace.WriteLine("Leaving CustomLicenseProvider.GetLicense", "Licensing");
					Trace.Flush();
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
	    protected abstract string GetDesignTimeLicenseKey(LicenseContext context, Type type);

		/// <summary>
		/// Creates the license.
		/// </summary>
		/// <param name="type">The license type.</param>
		/// <param name="licenseKey">The license key.</param>
		/// <param name="runtime">Indicates if it's in runtime mode</param>
		/// <returns>The license created.</returns>
        protected abstract License CreateLicense(Type type, string licenseKey, bool runtime);
	}
}
