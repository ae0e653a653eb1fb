/*
 * Holds the list of CSS properties handled for SVG styling and their default values, shared
 * through the single Instance. The constructor calls its virtual hooks in a set order. It creates
 * the value factory first, because InitDefaults builds each default through GetCSSValue and so
 * through that factory. It then collects the property names and the unrecognized names into
 * arrays, and finally fills the defaults table. Subclass overrides of these hooks run before the
 * subclass's own constructor body.
 */
using System;
using System.Collections;
namespace ILOG.Diagrammer.SVG.Css
{
	internal class CSS2Processor : CSSConstants
	{
		public static readonly CSS2Processor Instance = new CSS2Processor();
		private CSS2ValueFactory _factory;
		private Hashtable _defaults;
		public string[] _attributes;
		private string[] _unknownattr;
		protected CSS2Processor()
		{
			this._factory = this.CreateValueFactory();
			ArrayList arrayList = new ArrayList(40);
			this.InitAttributesList(arrayList);
			this._attributes = new string[arrayList.Count];
			// The same list is cleared and reused to build the second array.
			arrayList.CopyTo(this._attributes);
			arrayList.Clear();
			this.InitUnknownAttributesList(arrayList);
			this._unknownattr = new string[arrayList.Count];
			arrayList.CopyTo(this._unknownattr);
			this._defaults = new Hashtable(40);
			this.InitDefaults(this._defaults);
		}
		protected virtual void InitAttributesList(IList list)
		{
			list.Add(CSS2Processor.CSS_FONT_FAMILY_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_STYLE_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_VARIANT_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_WEIGHT_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_STRETCH_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_SIZE_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_SIZE_ADJUST_PROPERTY);
			list.Add(CSS2Processor.CSS_COLOR_PROPERTY);
			list.Add(CSS2Processor.CSS_CURSOR_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_PROPERTY);
			list.Add(CSS2Processor.CSS_TEXT_DECORATION_PROPERTY);
			list.Add(CSS2Processor.CSS_LETTER_SPACING_PROPERTY);
		}
		protected virtual void InitUnknownAttributesList(IList list)
		{
			list.Add(CSS2Processor.CSS_CURSOR_PROPERTY);
			list.Add(CSS2Processor.CSS_FONT_PROPERTY);
		}
		/// <summary>
		/// Each default is made by passing a token through the factory. Hashtable.Add throws on a
		/// repeated key, so an override must not add a property the base already added. Letter
		/// spacing gets no entry here, so DefaultCSSValue returns null for it.
		/// </summary>
		protected virtual void InitDefaults(Hashtable defaults)
		{
			defaults.Add(CSS2Processor.CSS_FONT_FAMILY_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_FAMILY_PROPERTY, CSSConstants.CSS_SANS_SERIF_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_STYLE_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_STYLE_PROPERTY, CSSConstants.CSS_NORMAL_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_VARIANT_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_VARIANT_PROPERTY, CSSConstants.CSS_NORMAL_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_WEIGHT_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_WEIGHT_PROPERTY, CSSConstants.CSS_NORMAL_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_STRETCH_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_STRETCH_PROPERTY, CSSConstants.CSS_NORMAL_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_SIZE_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_SIZE_PROPERTY, CSSConstants.CSS_MEDIUM_VALUE));
			defaults.Add(CSS2Processor.CSS_FONT_SIZE_ADJUST_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_SIZE_ADJUST_PROPERTY, CSSConstants.CSS_NONE_VALUE));
			defaults.Add(CSS2Processor.CSS_COLOR_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_COLOR_PROPERTY, "black"));
			defaults.Add(CSS2Processor.CSS_CURSOR_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_CURSOR_PROPERTY, CSSConstants.CSS_AUTO_VALUE));
			// The font default passes the four-letter string token to the factory, not a null
			// reference.
			defaults.Add(CSS2Processor.CSS_FONT_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_FONT_PROPERTY, "null"));
			defaults.Add(CSS2Processor.CSS_TEXT_DECORATION_PROPERTY, this.GetCSSValue(CSS2Processor.CSS_TEXT_DECORATION_PROPERTY, CSSConstants.CSS_NONE_VALUE));
		}
		protected virtual CSS2ValueFactory CreateValueFactory()
		{
			return new CSS2ValueFactory();
		}
		public string[] GetUnrecognizedProperties()
		{
			return this._unknownattr;
		}
		/// <summary>
		/// Every property counts as inherited unless a subclass overrides this.
		/// </summary>
		public virtual bool IsInherited(string propertyName)
		{
			return true;
		}
		/// <summary>
		/// Returns null for any name with no default, since a Hashtable lookup of a missing key
		/// gives null.
		/// </summary>
		public CSSValue DefaultCSSValue(string propertyName)
		{
			return (CSSValue)this._defaults[propertyName];
		}
		public CSSValue GetCSSValue(string propertyName, string token)
		{
			return this._factory.CreateCSSValue(propertyName, token);
		}
	}
}
