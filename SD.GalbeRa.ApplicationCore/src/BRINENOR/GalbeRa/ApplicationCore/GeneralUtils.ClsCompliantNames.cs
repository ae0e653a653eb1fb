using System;
using System.Globalization;
using System.Collections;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Collection of general tools we just need to include somewhere
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Makes the passed in name to a CLS compliant name, by removing unsuited characters. Also made it possible to
		/// make the name suited for C# element naming.
		/// </summary>
		/// <param name="nameToConvert">The name to convert.</param>
		/// <param name="makeElementNamePascalCasing">if set to <c>true</c> [make element name pascal casing].</param>
		/// <param name="removeUnderscoresFromElementName">if set to <c>true</c> [remove underscores from element name].</param>
		/// <returns>a name which is CLS compliant based on the one passed in</returns>
		internal static string MakeCLSCompliantName(string nameToConvert, bool makeElementNamePascalCasing, bool removeUnderscoresFromElementName)
		{
			// Capitalizes the first character by default.
			return MakeCLSCompliantName(nameToConvert, true, makeElementNamePascalCasing,  removeUnderscoresFromElementName);
		}


		/// <summary>
		/// Makes the passed in name to a CLS compliant name, by removing unsuited characters. Also made it possible to
		/// make the name suited for C# element naming.
		/// </summary>
		/// <param name="nameToConvert">The name to convert.</param>
		/// <param name="capitalizeFirstCharacter">if set to <c>true</c> the first character of the name produced will be a captial.</param>
		/// <param name="makeElementNamePascalCasing">if set to <c>true</c> [make element name pascal casing].</param>
		/// <param name="removeUnderscoresFromElementName">Remove underscores from element name</param>
		/// <returns>a name which is CLS compliant based on the one passed in</returns>
		internal static string MakeCLSCompliantName(string nameToConvert, bool capitalizeFirstCharacter, bool makeElementNamePascalCasing, bool removeUnderscoresFromElementName)
		{
			// Whitespace-only input is rejected. Input whose characters are all dropped below
			// still produces a name through the fallback.
			if(nameToConvert.Trim().Length <= 0)
			{
				throw new ArgumentException("nameToConvert is empty or contains just whitespace and is not transformable into a CLS compliant name.", "nameToConvert");
			}

			// work with a char array.
			char[] namechars = new char[nameToConvert.Length+1];
			// namechars has one slot more than the input, for the underscore placed in front of a
			// leading digit.
			int length = 0;
			bool notFirst = false;
			bool uppercaseFollows = true;	// set so the first char is uppercase.
			bool prevCharUppercase = false;
			bool currentCharUppercase = false;
			// prevChars holds underscores that are held back since the last kept character. The
			// next kept character writes them out or drops them, and the loop after the main loop
			// appends any that remain.
			ArrayList prevChars = new ArrayList();
			int i=0;
			int j=0;
			for(i=0; i<nameToConvert.Length;i++)
			{
				prevCharUppercase = currentCharUppercase;
				currentCharUppercase = false;
				UnicodeCategory charCategory = Char.GetUnicodeCategory(nameToConvert[i]);
				// Characters before the first letter or digit are skipped, so "  9x" starts at the
				// digit.
				if(notFirst)
				{
					switch(charCategory)
					{
						case UnicodeCategory.UppercaseLetter:
							currentCharUppercase = true;
							goto case UnicodeCategory.OtherLetter;

						case UnicodeCategory.LowercaseLetter:
						case UnicodeCategory.TitlecaseLetter:
						case UnicodeCategory.ModifierLetter:
						case UnicodeCategory.OtherLetter:
						case UnicodeCategory.NonSpacingMark:
						case UnicodeCategory.DecimalDigitNumber:
						case UnicodeCategory.LetterNumber:
						case UnicodeCategory.Format:
							break;
							
						// Spaces are dropped. With pascal casing the next kept character is
						// upper-cased, so "order line" becomes "OrderLine".
						case UnicodeCategory.SpaceSeparator:
							if(makeElementNamePascalCasing==true)
							{
								uppercaseFollows = true;
							}
							continue;	// skip this one
	
						case UnicodeCategory.ConnectorPunctuation:
							// will be added afterwards
							if((makeElementNamePascalCasing || removeUnderscoresFromElementName) && nameToConvert[i]=='_')
							{
								uppercaseFollows = true;
								prevChars.Add(nameToConvert[i]);
								continue;
							}
							goto case UnicodeCategory.OtherLetter;	// otherwise the underscore is kept as a normal character.

						// Punctuation, symbols and other categories are dropped, so "Price$"
						// becomes "Price".
						default:	// all characters we don't need
							continue;
					}						
				}
				else
				{
					switch(charCategory)
					{
						case UnicodeCategory.UppercaseLetter:
							currentCharUppercase = true;
							goto case UnicodeCategory.LowercaseLetter;

						case UnicodeCategory.LowercaseLetter:
						case UnicodeCategory.TitlecaseLetter:
						case UnicodeCategory.ModifierLetter:
						case UnicodeCategory.OtherLetter:
						case UnicodeCategory.LetterNumber:
							notFirst=true;
							break;

						// Identifiers may not start with a digit, so an underscore goes in front
						// of it: "2ndName" becomes "_2ndName".
						case UnicodeCategory.DecimalDigitNumber:
							namechars[j] = '_';
							j++;
							notFirst=true;
							length++;
							break;

						default:	// all characters we don't need
							continue;
					}
				}
				
				// if we have to fix the name for .NET we have to do some adjusting here.
				if(makeElementNamePascalCasing || removeUnderscoresFromElementName)
				{
					if(uppercaseFollows)
					{
						// anything but an underscore is allowed or underscores may be removed
						int indexToStart = 0;
						if(removeUnderscoresFromElementName)
						{
							indexToStart = 1;
						}
						// A single pending underscore is dropped when removal is on. With both
						// flags "ORDER_ID" becomes "OrderId"; with pascal casing only it becomes
						// "Order_Id".
						if(prevChars.Count > indexToStart)
						{
							for(int index=0;index<prevChars.Count;index++)
							{
								namechars[j] = (char)prevChars[index];
								j++; length++;
							}
						}
						prevChars.Clear();
						if(makeElementNamePascalCasing)
						{
							namechars[j] = Char.ToUpper(nameToConvert[i], CultureInfo.InvariantCulture);
						}
						else
						{
							namechars[j] = nameToConvert[i];
						}
					}
					else if(prevCharUppercase && makeElementNamePascalCasing==true)
					{
						namechars[j] = Char.ToLower(nameToConvert[i], CultureInfo.InvariantCulture);
					}
					else
					{
						namechars[j] = nameToConvert[i];
					}
					uppercaseFollows = false;
				}
				else
				{
					namechars[j] = nameToConvert[i];
				}
				j++; length++;
			}
			
			// Underscores still pending at the end are appended unchanged, so a trailing "_" is
			// kept.
			if(removeUnderscoresFromElementName || makeElementNamePascalCasing)
			{
				for(int index=0;index<prevChars.Count;index++)
				{
					namechars[j] = (char)prevChars[index];
					j++; length++;
				}
			}

			// if the name is empty, set a default name.
			string nameToReturn = new string(namechars, 0, length);
			// This is reached when every character was dropped, for example with "$%".
			if(nameToReturn.Length <= 0)
			{
				nameToReturn = "IllegalFieldName";
			}
			
			// handle capitalization of the name.
			if(capitalizeFirstCharacter)
			{
				// use the substring function instead of the Char.ToUpper stuff, so surrogate pairs are used as well as correct ones.
				return nameToReturn.Substring(0,1).ToUpper(CultureInfo.InvariantCulture) + nameToReturn.Substring(1, nameToReturn.Length-1);
			}

			return nameToReturn;
		}
	}
}
