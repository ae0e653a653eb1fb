/*
 * Holds one CSS primitive value as a unit-type code plus a number, a string or a color, with its
 * CSS text kept in a separate field. The CSS_* codes follow the DOM CSS primitive value numbering.
 * The typed accessors check the code first and throw InvalidOperationException when the requested
 * form does not match. Equals and GetHashCode compare the code and all three payload fields, but
 * not the CSS text.
 */
using System;
using System.Drawing;

namespace ILOG.Diagrammer.SVG.Css {
  internal sealed class PrimitiveValue : CSSValue
  {
    public const short CSS_UNKNOWN            = 0;
    public const short CSS_NUMBER             = 1;
    public const short CSS_PERCENTAGE         = 2;
    public const short CSS_EMS                = 3;
    public const short CSS_EXS                = 4;
    public const short CSS_PX                 = 5;
    public const short CSS_CM                 = 6;
    public const short CSS_MM                 = 7;
    public const short CSS_IN                 = 8;
    public const short CSS_PT                 = 9;
    public const short CSS_PC                 = 10;
    public const short CSS_DEG                = 11;
    public const short CSS_RAD                = 12;
    public const short CSS_GRAD               = 13;
    public const short CSS_MS                 = 14;
    public const short CSS_S                  = 15;
    public const short CSS_HZ                 = 16;
    public const short CSS_KHZ                = 17;
    public const short CSS_DIMENSION          = 18;
    public const short CSS_STRING             = 19;
    public const short CSS_URI                = 20;
    public const short CSS_IDENT              = 21;
    public const short CSS_ATTR               = 22;
    public const short CSS_COUNTER            = 23;
    public const short CSS_RECT               = 24;
    public const short CSS_RGBCOLOR           = 25;

    public string     _str = null;
    /// <summary>
    /// -1 and CSS_UNKNOWN are the starting state until the fields are assigned.
    /// </summary>
    public float      _value = -1;
    public short      _type = CSS_UNKNOWN;
    public Color      _color;
    public string _cssText = null;

    public CSSValue CloneCSSValue() {
      CSSValue result = null;
      // MemberwiseClone copies each field, so later assignments to the clone's fields do not
      // change the original.
      result = (CSSValue) MemberwiseClone();
      return result;
    }

    #region Methods added for diagram creation

    public override bool Equals(Object obj) {
      if (obj == null) return false;
      // Check if the reference is the same
      if (base.Equals(obj)) return true;
      if (!(obj is PrimitiveValue)) return false;
      PrimitiveValue pv = (PrimitiveValue)obj;
      // _cssText is left out, so two values with the same payload but different source text
      // compare equal.
      if (string.Equals(pv._str, this._str) && pv._value == this._value &&
          pv._type == this._type && this._color.Equals(pv._color))
        return true;
      return false;
    }

    /// <summary>
    /// Built from the same fields that Equals compares, so equal instances hash alike.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hash = _type;
        hash = hash * 31 + (_str == null ? 0 : _str.GetHashCode());
        // Maps both 0 and -0, which compare equal with ==, to the same hash.
        hash = hash * 31 + (_value == 0 ? 0 : _value.GetHashCode());
        hash = hash * 31 + _color.GetHashCode();
        return hash;
      }
    }

    #endregion Methods added for diagram creation

    #region CSSValue interface

    public override string CssText {
      get
    {
      return this._cssText;
    }
      set
    {
      _cssText = value;
    }
    }

    public override short CSSValueType
    {
      get
      {
        return 0;
      }
    }

    #endregion

    #region PrimitiveValue interface

    public short PrimitiveType
    {
      get
      {
        return this._type;
      }
    }

    public float GetFloatValue(short unitType)
    {
      // No unit conversion is done: the requested code must equal the stored one, and it must be
      // below CSS_STRING. A CSS_PX value read as CSS_PT therefore throws.
      if (unitType == _type && _type < CSS_STRING)
        return _value;
      throw new InvalidOperationException
        ("Invalid Operation on " + this);
    }

    public string StringValue
    {
      get
      {
        // Codes 19 to 22, string, URI, identifier and attribute, store their text in _str.
        if (CSS_STRING <= _type && _type < CSS_COUNTER)
          return _str;
        throw new InvalidOperationException
          ("Invalid Operation on " + this);
      }
    }

    public Color ColorValue
    {
      get
      {
        if (_type == CSS_RGBCOLOR)
          return _color;
        throw new InvalidOperationException
          ("Invalid Operation on " + this);
      }
    }

    #endregion
  }
}
