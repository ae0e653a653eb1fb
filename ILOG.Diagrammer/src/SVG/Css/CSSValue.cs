namespace ILOG.Diagrammer.SVG.Css
{
	/// <summary>
	/// 
	/// The <code>CSSValue</code> represents the computed value of a property. 
	/// The value may represent a single simple value or a list of values.
	/// 
	/// See the CSS2 specification for more details: 
	/// http://www.w3.org/TR/REC-CSS2/
	/// 
	/// Mozilla extensions found at:
	/// 
	/// http://www.mozilla.org/docs/dom/domref/dom_cssvalue_ref.html
	/// 
	/// @see PrimitiveValue
	/// @see ValueList
	/// 
	/// </summary>
	internal abstract class CSSValue
	{
    /// <summary>
    /// A simple value.
    /// </summary>
    public const short CSS_PRIMITIVE_VALUE = 0;

    /// <summary>
    /// A value list (List of PrimitiveValue).
    /// </summary>
    public const short CSS_VALUE_LIST = 1;

    /// <summary>
    /// A value that explicitly inherit the computed value of the parent element.
    /// </summary>
    public const short CSS_INHERIT = 2;

		/// <summary>
		/// Returns the object as a css text string
		/// @exception DOMException
		///   SYNTAX_ERR: On setting, raised if the value is not valid. 
		/// </summary>
		public abstract string CssText{get;set;}

    /// <summary>
    /// A code defining the type of the value as defined above.
    /// </summary>
    public abstract short CSSValueType { get; }
	}
}
