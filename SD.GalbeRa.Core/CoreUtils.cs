using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.Core.Exceptions;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// General utility methods of the core: name construction (CLS compliant names, stripping of prefixes / suffixes, unique names), 
	/// validation and conversion helpers.
	/// </summary>
	public static class CoreUtils
	{
		#region Name construction
		/// <summary>
		/// Makes the name specified a CLS compliant name, with the first character capitalized. See the 4 argument overload.
		/// </summary>
		/// <param name="nameToConvert">The name to convert.</param>
		/// <param name="makeElementNamePascalCasing">if set to true, the name is pascal cased at word breaks (spaces, underscores).</param>
		/// <param name="removeUnderscoresFromElementName">if set to true, underscores are removed from the name.</param>
		/// <returns>a CLS compliant name based on the name passed in</returns>
		public static string MakeCLSCompliantName(this string nameToConvert, bool makeElementNamePascalCasing, bool removeUnderscoresFromElementName)
		{
			return MakeCLSCompliantName(nameToConvert, true, makeElementNamePascalCasing, removeUnderscoresFromElementName);
		}


		/// <summary>
		/// Makes the name specified a CLS compliant name, after the abbreviations specified have been expanded in it. An abbreviation is 
		/// replaced when it forms a word of the name: the name is fragmentized (see FragmentizeString) and every fragment which is a key in
		/// abbreviations (case insensitive) is replaced with the value for that key.
		/// </summary>
		/// <param name="nameToConvert">The name to convert.</param>
		/// <param name="abbreviations">The abbreviations (abbreviation, expansion). Can be null.</param>
		/// <param name="capitalizeFirstCharacter">if set to true, the first character of the name produced is a capital.</param>
		/// <param name="makeElementNamePascalCasing">if set to true, the name is pascal cased at word breaks (spaces, underscores).</param>
		/// <param name="removeUnderscoresFromElementName">if set to true, underscores are removed from the name.</param>
		/// <returns>a CLS compliant name based on the name passed in</returns>
		public static string MakeCLSCompliantName(this string nameToConvert, Dictionary<string, string> abbreviations, bool capitalizeFirstCharacter, 
												  bool makeElementNamePascalCasing, bool removeUnderscoresFromElementName)
		{
			var nameToUse = nameToConvert;
			if((abbreviations != null) && (abbreviations.Count > 0) && !string.IsNullOrEmpty(nameToConvert))
			{
				var abbreviationsToUse = new Dictionary<string, string>(abbreviations, StringComparer.OrdinalIgnoreCase);
				var fragments = FragmentizeString(nameToConvert, true, true);
				bool anyExpanded = false;
				for(int i = 0; i < fragments.Count; i++)
				{
					string expansion;
					if(abbreviationsToUse.TryGetValue(fragments[i], out expansion) && !string.IsNullOrEmpty(expansion))
					{
						fragments[i] = expansion;
						anyExpanded = true;
					}
				}
				if(anyExpanded)
				{
					// the words are separated with spaces, so they're pascal cased if required. Underscores stay attached.
					var expanded = new StringBuilder();
					for(int i = 0; i < fragments.Count; i++)
					{
						if((i > 0) && (fragments[i] != "_") && (fragments[i - 1] != "_"))
						{
							expanded.Append(' ');
						}
						expanded.Append(fragments[i]);
					}
					nameToUse = expanded.ToString();
				}
			}
			return MakeCLSCompliantName(nameToUse, capitalizeFirstCharacter, makeElementNamePascalCasing, removeUnderscoresFromElementName);
		}


		/// <summary>
		/// Makes the name specified a CLS compliant name, by removing characters which aren't allowed in an identifier. A name starting
		/// with a digit gets an underscore in front of it. Spaces are removed; when pascal casing is requested, the character after a space
		/// or an underscore is made upper case and upper case characters following an upper case character are made lower case. 
		/// </summary>
		/// <param name="nameToConvert">The name to convert.</param>
		/// <param name="capitalizeFirstCharacter">if set to true, the first character of the name produced is a capital.</param>
		/// <param name="makeElementNamePascalCasing">if set to true, the name is pascal cased at word breaks (spaces, underscores).</param>
		/// <param name="removeUnderscoresFromElementName">if set to true, underscores are removed from the name (a single underscore 
		/// between two words is removed, longer sequences are kept).</param>
		/// <returns>a CLS compliant name based on the name passed in. If no usable character is left, 'IllegalFieldName' is returned</returns>
		/// <exception cref="ArgumentException">if nameToConvert is empty or contains just whitespace</exception>
		public static string MakeCLSCompliantName(this string nameToConvert, bool capitalizeFirstCharacter, bool makeElementNamePascalCasing, bool removeUnderscoresFromElementName)
		{
			if((nameToConvert == null) || (nameToConvert.Trim().Length <= 0))
			{
				throw new ArgumentException("nameToConvert is empty or contains just whitespace and is not transformable into a CLS compliant name.", "nameToConvert");
			}
			var fixCasing = makeElementNamePascalCasing || removeUnderscoresFromElementName;
			var toReturn = new StringBuilder(nameToConvert.Length + 1);
			var pendingUnderscores = new StringBuilder();
			bool firstCharacterSeen = false;
			bool uppercaseFollows = true;
			bool previousCharacterUppercase = false;
			bool currentCharacterUppercase = false;
			foreach(char current in nameToConvert)
			{
				previousCharacterUppercase = currentCharacterUppercase;
				currentCharacterUppercase = false;
				var category = Char.GetUnicodeCategory(current);
				if(firstCharacterSeen)
				{
					switch(category)
					{
						case UnicodeCategory.UppercaseLetter:
							currentCharacterUppercase = true;
							break;
						case UnicodeCategory.LowercaseLetter:
						case UnicodeCategory.TitlecaseLetter:
						case UnicodeCategory.ModifierLetter:
						case UnicodeCategory.OtherLetter:
						case UnicodeCategory.NonSpacingMark:
						case UnicodeCategory.DecimalDigitNumber:
						case UnicodeCategory.LetterNumber:
						case UnicodeCategory.Format:
							break;
						case UnicodeCategory.SpaceSeparator:
							if(makeElementNamePascalCasing)
							{
								uppercaseFollows = true;
							}
							continue;
						case UnicodeCategory.ConnectorPunctuation:
							if(fixCasing && (current == '_'))
							{
								// placed in front of the next character, or removed.
								uppercaseFollows = true;
								pendingUnderscores.Append(current);
								continue;
							}
							// kept as a normal character
							break;
						default:
							// not allowed in an identifier
							continue;
					}
				}
				else
				{
					switch(category)
					{
						case UnicodeCategory.UppercaseLetter:
							currentCharacterUppercase = true;
							firstCharacterSeen = true;
							break;
						case UnicodeCategory.LowercaseLetter:
						case UnicodeCategory.TitlecaseLetter:
						case UnicodeCategory.ModifierLetter:
						case UnicodeCategory.OtherLetter:
						case UnicodeCategory.LetterNumber:
							firstCharacterSeen = true;
							break;
						case UnicodeCategory.DecimalDigitNumber:
							// an identifier can't start with a digit
							toReturn.Append('_');
							firstCharacterSeen = true;
							break;
						default:
							continue;
					}
				}

				if(fixCasing)
				{
					if(uppercaseFollows)
					{
						// a single pending underscore is removed if underscores have to be removed, longer sequences are kept.
						if(pendingUnderscores.Length > (removeUnderscoresFromElementName ? 1 : 0))
						{
							toReturn.Append(pendingUnderscores.ToString());
						}
						pendingUnderscores.Length = 0;
						toReturn.Append(makeElementNamePascalCasing ? Char.ToUpper(current, CultureInfo.InvariantCulture) : current);
					}
					else
					{
						toReturn.Append((previousCharacterUppercase && makeElementNamePascalCasing) ? Char.ToLower(current, CultureInfo.InvariantCulture) : current);
					}
					uppercaseFollows = false;
				}
				else
				{
					toReturn.Append(current);
				}
			}
			// trailing underscores are kept.
			toReturn.Append(pendingUnderscores.ToString());
			var nameToReturn = toReturn.ToString();
			if(nameToReturn.Length <= 0)
			{
				nameToReturn = "IllegalFieldName";
			}
			if(capitalizeFirstCharacter)
			{
				nameToReturn = nameToReturn.Substring(0, 1).ToUpper(CultureInfo.InvariantCulture) + nameToReturn.Substring(1);
			}
			return nameToReturn;
		}


		/// <summary>
		/// Removes prefixes and suffixes from the name specified. The prefixes and suffixes are read from the strip pattern, which has the
		/// format {prefix1, prefix2}{suffix1, suffix2}. Leave a group empty to strip only prefixes or only suffixes. Matching is case 
		/// insensitive; at most one prefix and one suffix are removed.
		/// </summary>
		/// <param name="nameToStrip">The name to strip.</param>
		/// <param name="stripPattern">The strip pattern.</param>
		/// <returns>the stripped name. If nothing is left after stripping, the name passed in is returned</returns>
		public static string StripName(this string nameToStrip, string stripPattern)
		{
			if(string.IsNullOrEmpty(nameToStrip) || string.IsNullOrEmpty(stripPattern))
			{
				return nameToStrip;
			}
			var patternMatch = Regex.Match(stripPattern, @"^\{(?<prefixes>[\w, $#@]*)\}\{(?<suffixes>[\w, $#@]*)\}", RegexOptions.CultureInvariant);
			var toReturn = nameToStrip;
			var prefixes = patternMatch.Groups["prefixes"].Value.Split(',').Select(p => p.Trim()).Where(p => p.Length > 0).ToList();
			if(prefixes.Count > 0)
			{
				var prefixRegex = string.Join("|", prefixes.Select(p => "^(" + Regex.Escape(p) + ")").ToArray());
				toReturn = Regex.Replace(toReturn, prefixRegex, string.Empty, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}
			var suffixes = patternMatch.Groups["suffixes"].Value.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
			if(suffixes.Count > 0)
			{
				var suffixRegex = string.Join("|", suffixes.Select(s => "(" + Regex.Escape(s) + ")$").ToArray());
				toReturn = Regex.Replace(toReturn, suffixRegex, string.Empty, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
			}
			return toReturn.Length <= 0 ? nameToStrip : toReturn;
		}


		/// <summary>
		/// Splits the string specified into fragments: words (a word starts at an upper case character following a lower case character, 
		/// or at the start of the string), sequences of digits and underscores, which become a fragment "_" each. Spaces separate words and
		/// are left out. Uses acronyms as a single fragment and digit sequences as separate fragments.
		/// </summary>
		/// <param name="toFragmentize">The string to fragmentize.</param>
		/// <returns>the fragments in the order in which they appear in the string</returns>
		public static List<string> FragmentizeString(string toFragmentize)
		{
			return FragmentizeString(toFragmentize, true, true);
		}


		/// <summary>
		/// Splits the string specified into fragments: words (a word starts at an upper case character following a lower case character, 
		/// or at the start of the string) and underscores, which become a fragment "_" each. Spaces separate words and are left out.
		/// </summary>
		/// <param name="toFragmentize">The string to fragmentize.</param>
		/// <param name="keepAcronymsTogether">if set to true, a sequence of upper case characters is one fragment ("CustomerID" gives 
		/// "Customer", "ID"; "IDCard" gives "ID", "Card"), otherwise every upper case character starts a new fragment.</param>
		/// <param name="digitSequencesAsSeparateFragments">if set to true, a sequence of digits is a fragment of its own, otherwise it's part
		/// of the word it's in.</param>
		/// <returns>the fragments in the order in which they appear in the string</returns>
		public static List<string> FragmentizeString(string toFragmentize, bool keepAcronymsTogether, bool digitSequencesAsSeparateFragments)
		{
			var toReturn = new List<string>();
			if(string.IsNullOrEmpty(toFragmentize))
			{
				return toReturn;
			}
			var current = new StringBuilder();
			Action flush = () =>
				{
					if(current.Length > 0)
					{
						toReturn.Add(current.ToString());
						current.Length = 0;
					}
				};
			for(int i = 0; i < toFragmentize.Length; i++)
			{
				char c = toFragmentize[i];
				if(c == '_')
				{
					flush();
					toReturn.Add("_");
					continue;
				}
				if(Char.IsWhiteSpace(c))
				{
					flush();
					continue;
				}
				if(current.Length > 0)
				{
					char previous = current[current.Length - 1];
					bool startNewFragment = false;
					if(Char.IsDigit(c) != Char.IsDigit(previous))
					{
						startNewFragment = digitSequencesAsSeparateFragments;
					}
					else if(Char.IsUpper(c))
					{
						// an upper case char after an upper case char continues an acronym
						startNewFragment = !(keepAcronymsTogether && Char.IsUpper(previous));
					}
					else if(Char.IsLower(c) && Char.IsUpper(previous) && keepAcronymsTogether && (current.Length > 1) && Char.IsUpper(current[current.Length - 2]))
					{
						// end of an acronym: the last upper case char starts the next word ("IDCard" -> "ID", "Card")
						current.Length--;
						flush();
						current.Append(previous);
					}
					if(startNewFragment)
					{
						flush();
					}
				}
				current.Append(c);
			}
			flush();
			return toReturn;
		}


		/// <summary>
		/// Makes the name specified unique within the names in use specified, by appending a counter (1, 2, ...) to it if it's in use.
		/// </summary>
		/// <param name="namesInUse">The names in use.</param>
		/// <param name="name">The name to make unique.</param>
		/// <param name="caseSensitive">if set to true, names are compared case sensitive, otherwise case insensitive.</param>
		/// <returns>name if it's not in use, otherwise name with the lowest counter which gives a name not in use</returns>
		public static string MakeUniqueName(IEnumerable<string> namesInUse, string name, bool caseSensitive)
		{
			var names = new HashSet<string>(namesInUse ?? Enumerable.Empty<string>(), caseSensitive ? StringComparer.Ordinal : StringComparer.OrdinalIgnoreCase);
			var toReturn = name;
			int counter = 0;
			while(names.Contains(toReturn))
			{
				counter++;
				toReturn = name + ExtensionMethods.PaddingCounterToString(counter);
			}
			return toReturn;
		}


		/// <summary>
		/// Makes the name specified unique using the validator specified: a counter (1, 2, ...) is appended to the name until the validator
		/// accepts the name, with duplicate checking.
		/// </summary>
		/// <param name="validator">The validator which checks, among other things, whether a name is already in use.</param>
		/// <param name="name">The name to make unique.</param>
		/// <returns>name if it's accepted by the validator, otherwise name with the lowest counter which is accepted. If validator is null,
		/// name is returned</returns>
		public static string MakeUniqueName(IValidator<string> validator, string name)
		{
			if(validator == null)
			{
				return name;
			}
			var toReturn = name;
			string correctedName;
			// the counter is limited, so a validator which rejects every name doesn't make this loop forever.
			for(int counter = 1; !validator.Validate(toReturn, true, out correctedName) && (counter < 10000); counter++)
			{
				toReturn = name + ExtensionMethods.PaddingCounterToString(counter);
			}
			return toReturn;
		}
		#endregion


		#region Validation
		/// <summary>
		/// Validates the value specified with the validator specified and records the result in the error container specified, for the
		/// property specified: the validation error of the validator if the value isn't valid, no error otherwise.
		/// </summary>
		/// <typeparam name="T">The type of the value</typeparam>
		/// <param name="newValue">The value to validate.</param>
		/// <param name="currentValue">The current value of the property. A value equal to it isn't checked for duplicates, as it's the 
		/// property's own value.</param>
		/// <param name="validator">The validator. If null, the value is valid.</param>
		/// <param name="checkForDuplicates">if set to true, the validator checks whether the value is a duplicate.</param>
		/// <param name="throwOnError">if set to true, a ValidationException is thrown if the value isn't valid.</param>
		/// <param name="propertyName">Name of the property the value is for.</param>
		/// <param name="errorContainer">The error container to record the result in. Can be null.</param>
		/// <param name="appendError">if set to true, the validation error is appended to the errors already recorded for the property, 
		/// otherwise it replaces them.</param>
		/// <returns>true if the value is valid, false otherwise</returns>
		public static bool Validate<T>(this T newValue, T currentValue, IValidator<T> validator, bool checkForDuplicates, bool throwOnError, string propertyName, 
									   ErrorContainer errorContainer, bool appendError)
		{
			if(validator == null)
			{
				return true;
			}
			T correctedValue;
			bool checkDuplicates = checkForDuplicates && !EqualityComparer<T>.Default.Equals(newValue, currentValue);
			bool toReturn = validator.Validate(newValue, checkDuplicates, out correctedValue);
			if(errorContainer != null)
			{
				var error = toReturn ? string.Empty : validator.ValidationError;
				if(appendError)
				{
					if(!toReturn)
					{
						errorContainer.AppendPropertyError(propertyName, error);
					}
				}
				else
				{
					errorContainer.SetPropertyError(propertyName, error);
				}
			}
			if(!toReturn && throwOnError)
			{
				throw new ValidationException(validator.ValidationError, propertyName);
			}
			return toReturn;
		}
		#endregion


		#region Type and value helpers
		/// <summary>
		/// Checks if the type specified is a numeric type (an integer type, float, double or decimal). For a nullable type, the underlying
		/// type is checked.
		/// </summary>
		/// <param name="toCheck">The type to check.</param>
		/// <returns>true if the type is numeric, false otherwise (also if toCheck is null)</returns>
		public static bool CheckIfTypeIsNumericType(this Type toCheck)
		{
			if(toCheck == null)
			{
				return false;
			}
			var typeToCheck = Nullable.GetUnderlyingType(toCheck) ?? toCheck;
			if(typeToCheck.IsEnum)
			{
				return false;
			}
			switch(Type.GetTypeCode(typeToCheck))
			{
				case TypeCode.Byte:
				case TypeCode.SByte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return true;
				default:
					return false;
			}
		}


		/// <summary>
		/// Converts the discriminator value specified as text to a value of the type specified.
		/// </summary>
		/// <param name="targetType">The type of the discriminator field.</param>
		/// <param name="value">The value as text.</param>
		/// <returns>the value as instance of targetType, or null if the text can't be converted to that type</returns>
		public static object ConvertDiscriminatorValueToRealType(Type targetType, string value)
		{
			if((targetType == null) || (value == null))
			{
				return null;
			}
			var typeToConvertTo = Nullable.GetUnderlyingType(targetType) ?? targetType;
			if(typeToConvertTo == typeof(string))
			{
				return value;
			}
			try
			{
				var converter = TypeDescriptor.GetConverter(typeToConvertTo);
				if((converter == null) || !converter.CanConvertFrom(typeof(string)))
				{
					return null;
				}
				return converter.ConvertFromInvariantString(value);
			}
			catch(Exception)
			{
				// not convertable
				return null;
			}
		}


		/// <summary>
		/// Creates pairs of the values in the two dictionaries specified which are stored under the same key. Keys of the first dictionary 
		/// which aren't in the second dictionary, and keys with a null value in either dictionary, are skipped.
		/// </summary>
		/// <typeparam name="TKey">The type of the key.</typeparam>
		/// <typeparam name="TValue">The type of the value.</typeparam>
		/// <param name="first">The first dictionary, the values of which become Value1 of the pairs.</param>
		/// <param name="second">The second dictionary, the values of which become Value2 of the pairs.</param>
		/// <returns>list with the pairs, in the order of the keys of the first dictionary</returns>
		public static List<Pair<TValue, TValue>> CreatePairsFromSubSetDictionaries<TKey, TValue>(Dictionary<TKey, TValue> first, Dictionary<TKey, TValue> second)
			where TValue : class
		{
			var toReturn = new List<Pair<TValue, TValue>>();
			foreach(var pair in first)
			{
				TValue secondValue;
				if((pair.Value != null) && second.TryGetValue(pair.Key, out secondValue) && (secondValue != null))
				{
					toReturn.Add(new Pair<TValue, TValue>(pair.Value, secondValue));
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Converts the encoding type specified to the text encoding to use for it.
		/// </summary>
		/// <param name="typeOfEncoding">The type of encoding.</param>
		/// <returns>the text encoding for the encoding type</returns>
		public static Encoding EncodingTypeToTextEncoding(this EncodingType typeOfEncoding)
		{
			switch(typeOfEncoding)
			{
				case EncodingType.Utf16:
					return Encoding.Unicode;
				case EncodingType.Ascii:
					return Encoding.ASCII;
				case EncodingType.UsAscii:
					return Encoding.GetEncoding("us-ascii");
				case EncodingType.UTF7:
					return Encoding.UTF7;
				case EncodingType.BigEndianUnicode:
					return Encoding.BigEndianUnicode;
				default:
					return Encoding.UTF8;
			}
		}


		/// <summary>
		/// Determines the sync source value implied by the values of the elements specified: if all elements have the same value, that's the
		/// implied value, if they have different values, the implied value is Mixed, or null if nullIfValuesDiffer is set.
		/// </summary>
		/// <typeparam name="T">The type of the elements</typeparam>
		/// <param name="elements">The elements.</param>
		/// <param name="valueRetriever">The func which retrieves the sync source value of an element.</param>
		/// <param name="nullIfValuesDiffer">if set to true, null is returned if the elements have different values.</param>
		/// <returns>the implied value, or null if there are no elements</returns>
		public static SyncSourceType? DetermineImpliedSyncSourceValue<T>(this IEnumerable<T> elements, Func<T, SyncSourceType?> valueRetriever, bool nullIfValuesDiffer = false)
		{
			var values = elements.Select(valueRetriever).Distinct().ToList();
			switch(values.Count)
			{
				case 0:
					return null;
				case 1:
					return values[0];
				default:
					return nullIfValuesDiffer ? (SyncSourceType?)null : SyncSourceType.Mixed;
			}
		}
		#endregion


		#region Connection string and path helpers
		/// <summary>
		/// Strips the password from the connection string specified.
		/// </summary>
		/// <param name="connectionString">The connection string.</param>
		/// <param name="maskPassword">if set to true, the password value is replaced with asterisks, otherwise the password element is 
		/// removed.</param>
		/// <returns>the connection string without the password</returns>
		public static string StripPasswordFromConnectionString(string connectionString, bool maskPassword)
		{
			if(string.IsNullOrEmpty(connectionString))
			{
				return connectionString;
			}
			var builder = new DbConnectionStringBuilder();
			try
			{
				builder.ConnectionString = connectionString;
			}
			catch(ArgumentException)
			{
				// not a parsable connection string, nothing to strip reliably.
				return connectionString;
			}
			foreach(var key in builder.Keys.Cast<string>().ToList())
			{
				if(key.Equals("password", StringComparison.OrdinalIgnoreCase) || key.Equals("pwd", StringComparison.OrdinalIgnoreCase))
				{
					if(maskPassword)
					{
						builder[key] = "*****";
					}
					else
					{
						builder.Remove(key);
					}
				}
			}
			return builder.ConnectionString;
		}


		/// <summary>
		/// Copies the files specified: Value1 of each pair is the source file, Value2 the destination file, which is overwritten if it 
		/// exists. A source file which doesn't exist is skipped. The folder of a destination file is created if it doesn't exist.
		/// </summary>
		/// <param name="fromToPairs">The pairs (source file, destination file).</param>
		public static void CopyFilesUsingFromToPairs(List<Pair<string, string>> fromToPairs)
		{
			foreach(var pair in fromToPairs)
			{
				if(string.IsNullOrEmpty(pair.Value1) || string.IsNullOrEmpty(pair.Value2) || !File.Exists(pair.Value1))
				{
					continue;
				}
				var destinationFolder = Path.GetDirectoryName(Path.GetFullPath(pair.Value2));
				if(!string.IsNullOrEmpty(destinationFolder) && !Directory.Exists(destinationFolder))
				{
					Directory.CreateDirectory(destinationFolder);
				}
				File.Copy(pair.Value1, pair.Value2, true);
			}
		}


		/// <summary>
		/// Strips the path of the application folder from the full path filename specified, so the filename relative to the application 
		/// folder remains. A file outside the application folder keeps its full path.
		/// </summary>
		/// <param name="fullPathFilename">The full path filename.</param>
		/// <returns>the filename relative to the application folder</returns>
		public static string StripRelativePathPartFromFullPathFilename(this string fullPathFilename)
		{
			if(string.IsNullOrEmpty(fullPathFilename))
			{
				return fullPathFilename;
			}
			var applicationFolder = AppDomain.CurrentDomain.BaseDirectory;
			if(!applicationFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				applicationFolder += Path.DirectorySeparatorChar;
			}
			var fullPath = Path.GetFullPath(fullPathFilename);
			if(fullPath.StartsWith(applicationFolder, StringComparison.OrdinalIgnoreCase))
			{
				return fullPath.Substring(applicationFolder.Length);
			}
			return fullPathFilename;
		}
		#endregion


		/// <summary>
		/// Gets the date/time (UTC) the assembly specified was linked, as stored in the header of its file.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <returns>the link date/time, in UTC</returns>
		public static DateTime GetLinkerTimeUTC(this System.Reflection.Assembly assembly)
		{
			const int peHeaderOffsetPosition = 60;
			const int linkerTimestampOffset = 8;
			var buffer = new byte[2048];
			using(var stream = new FileStream(assembly.Location, FileMode.Open, FileAccess.Read))
			{
				stream.Read(buffer, 0, buffer.Length);
			}
			int peHeaderOffset = BitConverter.ToInt32(buffer, peHeaderOffsetPosition);
			int secondsSince1970 = BitConverter.ToInt32(buffer, peHeaderOffset + linkerTimestampOffset);
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970);
		}
	}
}
