/*
 * Turns a CSS2 property name and its raw value text into a CSSValue. The value "inherit" gets one
 * shared marker object. Any other value is routed by property name to a builder for colors,
 * font-family lists, font sizes, letter spacing, identifiers or plain strings, and unlisted
 * properties give null. Colors are read from #rrggbb, #rgb, rgb(...) with integer or percent
 * parts, or from a static table of named colors filled once in the static constructor. Float
 * parsing uses the invariant culture.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;

namespace ILOG.Diagrammer.SVG.Css
{
	/// <summary>
	/// Creates CSS values from CSS2 property declarations.
	/// </summary>
	internal class CSS2ValueFactory
	{
    private static String INHERIT_STR  = "inherit";
    /// <summary>
    /// One shared instance is returned for every "inherit" value, so callers receive the same
    /// object each time.
    /// </summary>
    private static CSSValue INHERIT   = new aCSSValue();

    /// <summary>
    /// Its CssText can be read but not set: setting it throws NotSupportedException, and its type
    /// reports CSS_INHERIT.
    /// </summary>
    class aCSSValue : CSSValue
    {
      public override string CssText {
        get {
          return INHERIT_STR;
        }
        set {
          throw new NotSupportedException();
        }
      }

      public override short CSSValueType {
        get {
          return CSSValue.CSS_INHERIT;
        }
      }
    }
    
		/// <summary>
		/// Holds named colors. Keys are lowercase and the Hashtable compares them case-sensitively,
		/// so a lookup matches only lowercase text.
		/// </summary>
		protected static Hashtable _colors = new Hashtable(50);                                   

		/// <summary>
		/// The invariant culture makes "12.5" parse with a '.' decimal separator whatever the
		/// thread culture is.
		/// </summary>
		private static readonly NumberFormatInfo _format = CultureInfo.InvariantCulture.NumberFormat;

		static CSS2ValueFactory()
		{                                
			_colors.Add("black", Color.Black);
			_colors.Add("silver", Color.FromArgb(192, 192, 192));

			_colors.Add("gray", Color.Gray);
			_colors.Add("white", Color.White);

			_colors.Add("maroon", Color.FromArgb(128, 0, 0));
			_colors.Add("red", Color.Red);
			_colors.Add("purple", Color.FromArgb(128, 0, 128));
			_colors.Add("fuchsia", Color.FromArgb(255, 0, 255));

			_colors.Add("green", Color.FromArgb(0, 128, 0));
			_colors.Add("lime", Color.FromArgb(0, 255, 0));
			_colors.Add("olive", Color.FromArgb(128, 128, 0));
			_colors.Add("yellow", Color.FromArgb(255, 255, 0));

			_colors.Add("navy", Color.FromArgb(0, 0, 128));
			_colors.Add("blue", Color.Blue);

			_colors.Add("teal", Color.FromArgb(0, 128, 128));

			_colors.Add("aqua", Color.FromArgb(0, 255, 255));
		}

		public CSSValue CreateCSSValue(Declaration pair)
		{                
			return CreateCSSValue(pair.PropertyName, pair.PropertyValue);
		}

		public virtual CSSValue CreateCSSValue(string propertyName, string propertyValue)
		{
			// The match is exact and case-sensitive: "INHERIT" or " inherit" is not caught here
			// and goes on to the per-property builders.
			if (propertyValue.Equals(INHERIT_STR))
			{
				return INHERIT;
			}
 
			return CreateCSSValueImp(propertyName, propertyValue);
		}

		protected virtual CSSValue CreateCSSValueImp(string propertyName, string propertyValue)
		{           
			// Property names are compared exactly, so "Color" is treated as an unknown property
			// and gives null.
			if (propertyName == "color")
			{
				// The value is lowercased before color parsing so that names like "Red" match the
				// lowercase keys in the named-color table.
				return CreateColor(string.Intern(propertyValue.ToLower(CultureInfo.InvariantCulture)));
			}                                     
			else if (propertyName == "font-family")
			{
				return CreateListOfIdendifiers(propertyValue);
			}
			else if (propertyName == "font-size")
			{
				return CreateFontSize(propertyValue);
			}
			else if (propertyName == "font-stretch")
			{
				return CreateIdentifier(propertyValue);
			}
			else if (propertyName == "font-style")
			{
				return CreateIdentifier(propertyValue);
			}
			else if (propertyName == "font-variant")
			{
				return CreateIdentifier(propertyValue);
			}
			else if (propertyName == "text-decoration")
			{
				return CreateIdentifier(propertyValue);
			}
			else if (propertyName == "font-weight")
			{
				return CreateIdentifier(propertyValue);
			}
			else if (propertyName == "letter-spacing")
			{
				return CreateLetterSpacing(propertyValue);
			}
			else if (propertyName == "cursor")
			{
				return CreateString(propertyValue);
			}
			else if (propertyName == "font")
			{
				return CreateString(propertyValue);
			}
			
			return null;
		}

		/// <summary>
		/// Maps a percentage to 0..255, clamping below 0 and above 100. For example, "50" gives
		/// floor(255 * 50 / 100) = floor(127.5) = 127, and "150" gives 255.
		/// </summary>
		private static int GetColorValue(string per)
		{      
			float fValue = float.Parse(per, _format);
			if (fValue < 0)
			{
				return 0;
			}
			else if (fValue > 100)
			{
				return 255;
			}
			return (int)Math.Floor(255 * fValue / 100);
		}

		protected virtual CSSValue CreateColor(string propertyValue)
		{    
			//"color", "#3B4092", rgb(56, 67, 115)
			object objColor   = null;
			PrimitiveValue primitiveValue = null;
			int length = propertyValue.Length;

			// An empty value throws here, because index 0 is read before any length check.
			if (propertyValue[0] == '#')
			{
				// A '#' value whose length is neither 7 nor 4 matches neither branch and reaches
				// the final null return.
				if (length == 7)
				{
					objColor = Color.FromArgb(int.Parse(propertyValue.Substring(1, 2), NumberStyles.HexNumber),
																		int.Parse(propertyValue.Substring(3, 2), NumberStyles.HexNumber),
																		int.Parse(propertyValue.Substring(5, 2), NumberStyles.HexNumber));
      
					primitiveValue = new PrimitiveValue();
					primitiveValue._color = (Color)objColor;
					primitiveValue._type = CSSPrimitiveValue.CSS_RGBCOLOR;
					primitiveValue._cssText = propertyValue;
					return primitiveValue;
				}
				else if (length == 4)
				{ //color in #rgb format
					string substr = null;
					substr = propertyValue.Substring(1, 1);
					// Each hex digit is doubled. For example, "#3a0" reads "33", "aa" and "00",
					// which gives 51, 170 and 0.
					int color1 = int.Parse(substr + substr, NumberStyles.HexNumber);
					substr = propertyValue.Substring(2, 1);
					int color2 = int.Parse(substr + substr, NumberStyles.HexNumber);
					substr = propertyValue.Substring(3, 1);
					int color3 = int.Parse(substr + substr, NumberStyles.HexNumber);

					primitiveValue = new PrimitiveValue();
					primitiveValue._color = Color.FromArgb(color1, color2, color3);
					primitiveValue._type = CSSPrimitiveValue.CSS_RGBCOLOR;
					primitiveValue._cssText = propertyValue;
					return primitiveValue;
				}
			}
			else if (propertyValue.StartsWith("rgb"))
			{
				int r;
				int g;
				int b;
				string[] parts = SVGReader.Split(propertyValue, new char[]{'(', ')', ' ', ','});
				int aIndex = 0;
				// The first split part is skipped, since it is expected to hold the "rgb" prefix.
				// The red, green and blue parts are then read from indexes 1 to 3.
				aIndex++;
				string propValue = parts[aIndex++];
				// A part without '%' is parsed as an integer and clamped to 0..255. A part with
				// '%' has its last character removed and is scaled by GetColorValue.
				if (propValue.IndexOf('%') == -1)
				{
					r = int.Parse(propValue);
					if (r > 255)
					{
						r = 255;
					}
					else if (r < 0)
					{
						r = 0;
					}
				}
				else
				{
					r = GetColorValue(propValue.Substring(0, (propValue.Length) - (1)));
				}

				propValue = parts[aIndex++];
				if (propValue.IndexOf('%') == -1)
				{
					g = int.Parse(propValue);
					if (g > 255)
					{
						g = 255;
					}
					else if (g < 0)
					{
						g = 0;
					}
				}
				else
				{
					g = GetColorValue(propValue.Substring(0, (propValue.Length) - (1)));
				}

				propValue = parts[aIndex++];
				if (propValue.IndexOf('%') == -1)
				{
					b = int.Parse(propValue);
					if (b > 255)
					{
						b = 255;
					}
					else if (b < 0)
					{
						b = 0;
					}
				}
				else
				{
					b = GetColorValue(propValue.Substring(0, (propValue.Length) - (1)));
				}

				primitiveValue = new PrimitiveValue();
				primitiveValue._color = Color.FromArgb(r, g, b);
				primitiveValue._type = CSSPrimitiveValue.CSS_RGBCOLOR;
				primitiveValue._cssText = propertyValue;
				return primitiveValue;
			}
			else
			{                                
				// Any value that is not a '#' or rgb form is looked up by name, and an unknown
				// name gives null.
				objColor = _colors[propertyValue];
				if (objColor != null)
				{
					primitiveValue = new PrimitiveValue();
					primitiveValue._color = (Color)objColor;
					primitiveValue._type = CSSPrimitiveValue.CSS_RGBCOLOR;
					primitiveValue._cssText = propertyValue;
					return primitiveValue;
				}
			}
 
			return null;
		}
                                  
		/// <summary>
		/// _str holds the lowercased, interned text, while _cssText keeps the value exactly as
		/// written.
		/// </summary>
		protected CSSValue CreateIdentifier(string propertyValue)
		{        
			return new PrimitiveValue()
			{
				_type = CSSPrimitiveValue.CSS_IDENT, 
				_str = string.Intern(propertyValue.ToLower(CultureInfo.InvariantCulture)),
					_cssText = propertyValue
			};
		}

		protected CSSValue CreateString(string propertyValue)
		{
			return new PrimitiveValue()
			{
				_type = CSSPrimitiveValue.CSS_STRING,
					_str = propertyValue,
					_cssText = propertyValue
			};
		}

		/// <summary>
		/// The value is always typed CSS_NUMBER. _value is set only when the whole text parses as a
		/// float. For text like "12px" the parse fails, _value is left unset, and the text remains
		/// only in _str and _cssText.
		/// </summary>
		protected CSSValue CreateLength(string propertyValue)
		{             
			//LENGTH
			PrimitiveValue primitiveValue = new PrimitiveValue();
			primitiveValue._type = CSSPrimitiveValue.CSS_NUMBER;
			primitiveValue._str = propertyValue;
			primitiveValue._cssText = propertyValue;
		 
			float value;
			if (float.TryParse(propertyValue,
					 NumberStyles.Float,
					 _format,
					 out value))
			{
				primitiveValue._value = value;
		  }
			
			return primitiveValue;
		}
                                                                  
		protected CSSValue CreateNumber(string propertyValue)
		{           
			return CreateLength(propertyValue);
		}

		/// <summary>
		/// A value starting with a digit, '-' or '.' (for example "-0.5") is treated as a length,
		/// and anything else (for example "normal") as an identifier.
		/// </summary>
		protected CSSValue CreateLetterSpacing(string propertyValue)
		{            
			//letter-spacing
			if (char.IsDigit(propertyValue[0]) 
				|| propertyValue[0] == '-'     
				|| propertyValue[0] == '.')
			{
				return CreateLength(propertyValue);
			}
			else
			{
				//<identifier>
				return CreateIdentifier(propertyValue);
			}
		}            

		/// <summary>
		/// Only a leading digit or '.' selects the length path, so "12pt" becomes a length and
		/// "larger" an identifier. A leading '-' also falls to the identifier path.
		/// </summary>
		protected CSSValue CreateFontSize(string propertyValue)
		{
			if (char.IsDigit(propertyValue[0])
				|| propertyValue[0] == '.')
			{
				//<length> | <percentage> 
				return CreateLength(propertyValue);
			}
			else
			{
				//<absolute-size> | 
				//<relative-size>
				return CreateIdentifier(propertyValue);
			}
		}

		protected CSSValue CreateListOfIdendifiers(string propertyValue)
		{              
			// Without a comma, the whole value becomes one identifier rather than a list of one
			// item.
			if (propertyValue.IndexOf(',') == -1)
			{
				return CreateIdentifier(propertyValue);
			}

			// Each comma-separated family name becomes its own lowercased identifier. The list
			// keeps the full original text as its _cssText.
			string[] familyValues = SVGReader.Split(propertyValue, new char[]{','});
			ValueList valueList = new ValueList();
			valueList._cssText = propertyValue;
			for(int i = 0; i < familyValues.Length; i++)
			{
				valueList.AddItem(CreateIdentifier(familyValues[i]));
			}
			return valueList;
		}
	}
}
