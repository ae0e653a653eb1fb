using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using ILOG.Diagrammer.Util;


namespace ILOG.Diagrammer.Internal
{
    /// <summary>
    /// A Key contains the licensing information about one
    /// specific license.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class Key
    {
        /// Primitive methods

        /// <summary>
        /// Builds a Key object from a string that describes the Key. Throws a
        /// FormatException if some invalid information has been specified or
        /// if the given string does not respect the license syntax.
        /// </summary>
        /// <param name="str">Back up string</param>
        public Key(String str)
        {
            // The raw text is stored before validation, so ToString returns the input exactly as
            // given.
            _licenseText = str;

            if (str == null)
            {
                throw new FormatException();
            }

            // Replace tabs by 1 whitespace character.
            str = str.Replace("\t", " ");

            if (!str.StartsWith("LICENSE"))
            {
                throw new FormatException();
            }

            // The first line is "LICENSE" followed by the site name. Everything else comes after
            // the first newline.
            int index = str.IndexOf("\n", 0);

            if (index == -1)
            {
                throw new FormatException();
            }

            // Handles the site name
            _siteName = str.Substring(7, (index - 7)).Trim();

            // The remaining fields are separated by spaces in the order type, feature, version,
            // expiration and code. Each of the first four must be followed by a space, otherwise
            // FormatException is thrown.
            str = str.Substring(index + 1).TrimStart();

            // Handles the type
            index = str.IndexOf(" ");

            if (index == -1)
            {
                throw new FormatException();
            }

            String keyType = str.Substring(0, (index));
            _keyType = KeyTypeFromString(keyType);
            str = str.Substring(index).TrimStart();

            // Handles the feature
            index = str.IndexOf(" ");

            if (index == -1)
            {
                throw new FormatException();
            }

            _feature = str.Substring(0, (index));
            str = str.Substring(index).TrimStart();

            // Handles the version
            index = str.IndexOf(" ");

            if (index == -1)
            {
                throw new FormatException();
            }

            String version = str.Substring(0, (index));
            // The version is parsed with the invariant culture so that "1.5" reads the same in
            // every locale.
            _version = Double.Parse(version, System.Globalization.CultureInfo.InvariantCulture);
            str = str.Substring(index).TrimStart();

            // Handles expirency date
            index = str.IndexOf(" ");

            if (index == -1)
            {
                throw new FormatException();
            }

            String expdate = str.Substring(0, (index));

            // "NEVER" marks a key with no expiration date. The date field is then left at
            // MinValue, which is not a real expiry.
            if (expdate.Equals("NEVER"))
            {
                _expires = false;
                _expirationDate = DateTime.MinValue;
            }
            else
            {
                _expires = true;
                _expirationDate = StringToDate(expdate);
            }
            str = str.Substring(index).TrimStart();

            // Handles complement
            index = str.IndexOf(" ");

            // When the code is the last token there is no optional key or argument, and both stay
            // empty.
            if (index == -1)
            {
                _code = str;
                _code = _code.Trim();
            }
            else
            {
                _code = str.Substring(0, (index)).Trim();
                str = str.Substring(index).Trim();

                // Handles the optional key
                StringBuilder sb = new StringBuilder();
                // The optional key is the leading run of ASCII letters and digits. The first other
                // character starts the optional argument. For "abc12 options" the key is "abc12"
                // and the argument is "options".
                for (index = 0; index < str.Length; index++)
                {
                    char c = str[index];
                    if ((c < 'a' || c > 'z') &&
                        (c < 'A' || c > 'Z') &&
                        (c < '0' || c > '9'))
                    {
                        break;
                    }

                    sb.Append(c);
                }

                _optionalKey = sb.ToString();

                if (index < str.Length)
                {
                    // Handles the optional argument
                    str = str.Substring(index);
                    _optionalArg = str.Trim();
                }
            }

            // The parsed fields must reproduce the stored code through the embedded helper. Any
            // change to how a field is parsed changes the value compared here.
            if (!_code.Equals(this.Crypt()))
            {
                throw new FormatException();
            }

            // An evaluation key must have an expiration date.
            if (_keyType == KeyType.ILM_EVALKEY && !_expires)
            {
                throw new FormatException();
            }

            // A node key must carry its host identifier in the optional key.
            if (_keyType == KeyType.ILM_NODEKEY && _optionalKey.Length == 0)
            {
                throw new FormatException();
            }

            // Options are parsed last, after all validation checks have passed.
            _options = ParseOptionsString(GetOptionString());
        }

        /// <summary>
        /// Parses the option string for existence of options.
        /// </summary>
        /// <returns>
        /// returns options or null if there are no options in the string.
        /// Throws a FormatException if a syntax error occurs.
        /// </returns>
        /// <param name="optionString">The string containing all licensings options.</param>
        private static Option ParseOptionsString(String optionString)
        {
            // Options are built as a linked list with the newest at the head, so the last
            // occurrence of a name wins in HasOption. An option without "=" gets the value 1.
            // Parsing stops at a comma or at the end of the string.
            Option rOptions = null;
            if (optionString == null || optionString.Length == 0)
            {
                return null;
            }

            int len = optionString.Length;
            int i = 0;
            while (true)
            {
                StringBuilder buf = new StringBuilder();
                Option ofirst = rOptions;

                // white spaces and tabs skipping
                while (i < len && (optionString[i] == ' ' ||
                                   optionString[i] == '\t'))
                {
                    i++;
                }
                if (i >= len)
                {
                    break;
                }
                rOptions = new Option();
                rOptions.next = ofirst;
                // The default of 1 also remains when "=" is followed by no digits, because the
                // failed Int32.Parse is ignored.
                rOptions.value = 1;

                // option name reading
                while (i < len && ((optionString[i] >= 'A' && optionString[i] <= 'Z') ||
                        (optionString[i] >= 'a' && optionString[i] <= 'z') ||
                        (optionString[i] >= '0' && optionString[i] <= '9') ||
                        optionString[i] == '_' ||
                        optionString[i] == '.' ||
                        optionString[i] == '-' ||
                        optionString[i] == '/'))
                {
                    buf.Append(optionString[i]);
                    i++;
                }

                rOptions.name = buf.ToString();

                // spaces and tabs skipping
                while (i < len && (optionString[i] == ' ' ||
                                   optionString[i] == '\t'))
                {
                    i++;
                }

                // process an option value
                if (i < len && optionString[i] == '=')
                {
                    buf = new StringBuilder();
                    i++;
                    // spaces and tabs skipping
                    while (i < len && (optionString[i] == ' ' ||
                                       optionString[i] == '\t'))
                    {
                        i++;
                    }

                    // Only an optional sign followed by digits is read. For example, "=+12x" gives
                    // 12 and leaves "x" for the next option.
                    if (i < len && (optionString[i] == '+' ||
                                    optionString[i] == '-'))
                    {
                        buf.Append(optionString[i]);
                        i++;
                    }
                    while (i < len && (optionString[i] >= '0' &&
                                       optionString[i] <= '9'))
                    {
                        buf.Append(optionString[i]);
                        i++;
                    }

                    try
                    {
                        rOptions.value = Int32.Parse(buf.ToString(),
                                                     System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                    }
                }

                // A comma ends the whole option list, not just the current option.
                if (i >= len ||
                    optionString[i] == ',')
                {
                    break;
                }
                // A name character, space or tab starts the next option. Any other character is a
                // syntax error.
                if ((optionString[i] >= 'A' && optionString[i] <= 'Z') ||
                    (optionString[i] >= 'a' && optionString[i] <= 'z') ||
                    (optionString[i] >= '0' && optionString[i] <= '9') ||
                    optionString[i] == '_' ||
                    optionString[i] == '.' ||
                    optionString[i] == '-' ||
                    optionString[i] == '/' ||
                    optionString[i] == '+' ||
                    optionString[i] == ' ' ||
                    optionString[i] == '\t')
                {
                    // A stray "+" or "-" here yields an option with an empty name.
                    continue;
                }
                // syntax error
                throw new FormatException();
            }
            return rOptions;
        }

        private String GetOptionString()
        {
            String options;
            // For evaluation keys the optional key is parsed as ordinary text, so it is joined to
            // the argument.
            if (_keyType == KeyType.ILM_EVALKEY)
            {
                options = _optionalKey + " " + _optionalArg;
            }
            else
            {
                options = _optionalArg;
            }

            int last = 0;
            int index;
            // Only an "options" preceded by a comma, ignoring whitespace, counts. The value runs
            // from after the colon up to the next comma. For example, "x,options: A=2 B,y" gives
            // "A=2 B".
            while ((index = options.IndexOf("options", last)) != -1)
            {
                int i = index;
                i--;
                while (i >= 0 && (options[i] == ' ' || options[i] == '\t'))
                {
                    i--;
                }

                if (i >= 0 && options[i] == ',')
                {
                    i = index + 7;
                    // The index is not bounds-checked here. If the text ends right after
                    // "options", this loop throws IndexOutOfRangeException.
                    while (options[i] == ' ' || options[i] == '\t')
                    {
                        i++;
                    }

                    if (options[i] == ':')
                    {
                        int len;

                        StringBuilder sb = new StringBuilder();
                        i++;
                        while (options[i] == ' ' || options[i] == '\t')
                        {
                            i++;
                        }

                        len = 0;
                        while (i < options.Length && options[i] != ',')
                        {
                            sb.Append(options[i]);
                            i++;
                            len++;
                        }

                        return (sb.ToString());
                    }
                }
                last = index + 1;
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns the License Key as a string.
        /// </summary>
        /// <returns>a string</returns>
        public override string ToString()
        {
            return _licenseText;
        }

        /// <summary>
        /// Returns an array of strings that describe the Key.
        /// </summary>
        /// <returns>an array of strings</returns>
        public String[] ToStrings()
        {
            // The text is split only on '\n'. A trailing '\r' stays on each line.
            return _licenseText.Split('\n');
        }

        /// Access property

        /// <summary>
        /// Returns the type of this Key.
        /// </summary>
        public string Type
        {
            get
            {
                switch (_keyType)
                {
                    case KeyType.ILM_EVALKEY:
                        return "EVAL";
                    case KeyType.ILM_NODEKEY:
                        return "NODE";
                    case KeyType.ILM_SITEKEY:
                        return "SITE";
                    case KeyType.ILM_RUNTIMEKEY:
                        return "RUNTIME";
                    case KeyType.ILM_RUNTIMENODEKEY:
                        return "RTNODE";
                }

                // This is only reachable if _keyType holds a value outside the enum.
                return "XXX";
            }
        }

        /// <summary>
        /// Check if the option name is present in option.
        /// </summary>
        /// <param name="name">Option name.</param>
        /// <param name="value">Return 1 if there is no option for name.</param>
        /// <returns>
        /// True if option is present in option else false.
        /// </returns>
        public bool HasOption(String name, out int value)
        {
            // Names are compared with ordinal, case-sensitive equality.
            for (Option option = _options; option != null; option = option.next)
            {
                if (option.name.Equals(name))
                {
                    value = option.value;
                    return (true);
                }
            }
            value = 1;
            return (false);
        }

        /// <summary>
        /// Returns a boolean value that indicates whether this Key's
        /// has an expiration date.
        /// </summary>
        public bool Expires
        {
            get
            {
                return _expires;
            }
        }

        /// <summary>
        /// Returns the expiration date of this Key.
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                return _expirationDate;
            }
        }

        /// <summary>
        /// Return the coded text
        /// </summary>
        /// <returns>Code as string</returns>
        public String KeyCode
        {
            get
            {
                return _code;
            }
        }

        /// <summary>
        /// Returns the name of the site to which this Key is attributed.
        /// </summary>
        public string SiteName
        {
            get
            {
                return _siteName;
            }
        }

        /// <summary>
        /// Returns the product for which this Key was created.
        /// </summary>
        public string Product
        {
            get
            {
                return _feature;
            }
        }

        /// <summary>
        /// Returns the product version for which this Key was created.
        /// </summary>
        public double ProductVersion
        {
            get
            {
                return _version;
            }
        }

        /// <summary>
        /// Returns the optional argument.
        /// </summary>
        public string OptionalArg
        {
            get
            {
                return _optionalArg;
            }
        }

        /// <summary>
        /// Returns the optional key of this Key.
        /// </summary>
        public string OptionalKey
        {
            get
            {
                return _optionalKey;
            }
        }

        /// <summary>
        /// Returns a boolean value that indicates whether this Key is an
        /// evaluation Key.
        /// </summary>
        public bool IsEvaluation
        {
            get
            {
                return (_keyType == KeyType.ILM_EVALKEY);
            }
        }

        /// <summary>
        /// Returns a boolean value that indicates whether this Key is
        /// a runtime Key.
        /// </summary>
        public bool IsRuntime
        {
            get
            {
                return (_keyType == KeyType.ILM_RUNTIMEKEY);
            }
        }

        /// <summary>
        /// Returns a boolean value that indicates whether this Key is
        /// a runtime node Key.
        /// </summary>
        public bool IsRuntimeNode
        {
            get
            {
                return (_keyType == KeyType.ILM_RUNTIMENODEKEY);
            }
        }

        /// <summary>
        /// Returns a boolean value that indicates whether this Key
        /// license has expired.
        /// </summary>
        public bool Expired
        {
            get
            {
                // A key counts as expired on its expiration day itself. It is never expired when
                // it has no expiration date.
                return _expires && DateTime.Today >= _expirationDate;
            }
        }

        /// <summary>
        /// Return is host id valid for this key.
        /// </summary>
        public bool ValidHostID
        {
            get
            {
                // Only node and runtime-node keys are bound to a machine, and the comparison
                // ignores case. All other key types pass.
                if (_keyType == KeyType.ILM_NODEKEY ||
                    _keyType == KeyType.ILM_RUNTIMENODEKEY)
                {
                    String hostID = UnsafeNativeMethods.GetHostID().ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                    String potentialID = _optionalKey.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
                    return (hostID == potentialID);
                }
                return true;
            }
        }

        /// <summary>
        /// Converts an expiration date of the form day-Mon-year into a DateTime.
        /// Check for wrong expiration date format.
        /// </summary>
        private static DateTime StringToDate(String str)
        {
            // The expected format is "day-Mon-year", for example "15-Mar-2012". A missing "-"
            // makes the index reach max, and str[i] then throws IndexOutOfRangeException rather
            // than FormatException.
            int i = 0;

            int len;
            int day, month, year;

            int date = 0;
            string buf = string.Empty;
            int max;

            max = str.Length;
            for (i = 0; i < max; i++)
            {
                if (str[i] == '-')
                {
                    break;
                }
                if (!Char.IsDigit(str[i]))
                {
                    throw new FormatException();
                }
                date = date * 10 + (str[i] - '0');
            }

            day = date;
            if (str[i] != '-')
            {
                throw new FormatException();
            }
            i++;

            len = 0;
            for (; i < max; i++)
            {
                if (str[i] == '-')
                {
                    break;
                }
                buf += (str[i]);
                len++;
            }
            month = MonthToInt(buf);
            if (str[i] != '-')
            {
                throw new FormatException();
            }

            date = 0;
            i++;

            // Year parsing stops at the first non-digit, so anything after the year is ignored. A
            // day or year that is out of range makes the DateTime constructor throw.
            for (; i < max; i++)
            {
                if (!Char.IsDigit(str[i]))
                {
                    break;
                }
                date = (date * 10) + (str[i] - '0');
            }

            year = date;

            // MonthToInt is zero-based, hence the +1.
            return new DateTime(year, month + 1, day);
        }

        /// <summary>
        /// Returns the month number (Jan = 0... Dec = 11) corresponding to
        /// the given month name.
        /// </summary>
        /// <param name="str">the month name</param>
        /// <returns>the month as an int</returns>
        private static int MonthToInt(String str)
        {
            for (int i = 0; i < _months.Length; i++)
            {
                // Month names are matched exactly and are case-sensitive.
                if (_months[i].Equals(str))
                {
                    return i;
                }
            }

            throw new FormatException();
        }

        /// <summary>
        /// Returns a so called number of day for the expiration date.
        /// </summary>
        private int DateQuantieme
        {
            get
            {
                if (!_expires)
                {
                    return 0;
                }
                else
                {
                    // Every month is treated as 31 days and every year as 372 days, which gives a
                    // monotonic ordinal. For example, 15-Mar-2012 becomes 2012*372 + 2*31 + 15 =
                    // 748541.
                    return _expirationDate.Year * 372 +
                           (_expirationDate.Month - 1) * 31 +
                           (_expirationDate.Day);
                }
            }
        }

        private static KeyType KeyTypeFromString(String type)
        {
            if (type.Equals("EVAL"))
                return KeyType.ILM_EVALKEY;
            if (type.Equals("NODE"))
                return KeyType.ILM_NODEKEY;
            if (type.Equals("SITE"))
                return KeyType.ILM_SITEKEY;
            if (type.Equals("RUNTIME"))
                return KeyType.ILM_RUNTIMEKEY;
            if (type.Equals("RTNODE"))
                return KeyType.ILM_RUNTIMENODEKEY;
            throw new FormatException();
        }


        private string Crypt()
        {
            try
            {
                // The helper type is found by name in the embedded assembly. It receives the
                // parsed fields in this order, and its Cr method returns the expected code.
                Type t = _SecAsm.GetType("A.A");
                Object mw_lKey = Activator.CreateInstance(t, new object[] { _siteName, _feature, _version, (int)_keyType,
			_expirationDate, _expires, _optionalKey, _optionalArg });

                MethodInfo mi = t.GetMethod("Cr");
                String result = (String)mi.Invoke(mw_lKey, null);
                return result;
            }
            catch (Exception)
            {
                // Throw an exception if the decoding fails
                throw new Exception("Error occured while decoding the key");
            }
        }

        private static Assembly GetSecAsm()
        {
            Assembly a = typeof(Key).Assembly;
            Assembly dotnet_Sec_Assembly = null;

            using (Stream s = a.GetManifestResourceStream(typeof(Key), "ILOG.ILMUTIL.dll"))
            {
                byte[] b = new byte[s.Length];
                s.Read(b, 0, (int)s.Length);
                dotnet_Sec_Assembly = Assembly.Load(b);
            }
            return dotnet_Sec_Assembly;
        }

        /// Instances fields
        private String _feature = string.Empty;
        /// <summary>
        /// The numeric values are passed to the helper as ints, so they must not be renumbered.
        /// </summary>
        private enum KeyType { ILM_SITEKEY = 0, ILM_EVALKEY = 1, ILM_RUNTIMEKEY = 2, ILM_RUNTIMENODEKEY = 4, ILM_NODEKEY = 3 };

        private KeyType _keyType;
        private String _siteName = string.Empty;
        private DateTime _expirationDate;
        private bool _expires = true;
        private double _version;
        private String _optionalKey = string.Empty;
        private String _optionalArg = string.Empty;
        private Option _options;
        private String _code = string.Empty;
        private String _licenseText;
        private static String[] _months = new String[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        /// <summary>
        /// The assembly is loaded when the type is first used. A failure here makes every Key
        /// construction throw TypeInitializationException.
        /// </summary>
        private static readonly Assembly _SecAsm = GetSecAsm();

        private class Option
        {
            public String name;
            public int value;
            public Option next;
        }
    }
}
