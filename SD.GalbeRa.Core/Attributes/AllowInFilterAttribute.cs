using System;

namespace SD.GalbeRa.Core.Attributes
{
	/// <summary>
	/// Where a property marked with AllowInFilter can be used.
	/// </summary>
	public enum AllowObjectInFilterType
	{
		/// <summary>
		/// In automatic code completion only
		/// </summary>
		AutoCodeCompletion,
		/// <summary>
		/// In selections (filters) only
		/// </summary>
		Select,
		/// <summary>
		/// In automatic code completion and in selections (filters)
		/// </summary>
		AutoCodeCompletionAndSelect
	}


	/// <summary>
	/// Whether a property marked with AllowInFilter is shown in the filter.
	/// </summary>
	public enum FilterOptions
	{
		/// <summary>
		/// The property is shown
		/// </summary>
		Visible,
		/// <summary>
		/// The property can be used but isn't shown
		/// </summary>
		Hidden
	}


	/// <summary>
	/// The kind of value a property marked with AllowInFilter holds.
	/// </summary>
	public enum FilterPropertyType
	{
		/// <summary>
		/// A value to display
		/// </summary>
		DisplayTemplate,
		/// <summary>
		/// The name of a field
		/// </summary>
		FieldName,
		/// <summary>
		/// The name of a typed list
		/// </summary>
		TypedListName,
		/// <summary>
		/// A caption
		/// </summary>
		Caption,
		/// <summary>
		/// The name of a type
		/// </summary>
		TypeName
	}


	/// <summary>
	/// Flags for the use of a property marked with AllowInFilter.
	/// </summary>
	[Flags]
	public enum AttributeFlags
	{
		/// <summary>
		/// No flags
		/// </summary>
		None = 0,
		/// <summary>
		/// The property can be used in conditional expressions over the project
		/// </summary>
		CanBeUsedInProjectConditionalExpressions = 1
	}


	/// <summary>
	/// Marks a property of a class marked with FilterProperties as usable in element filters (element search queries, code completion).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class AllowInFilterAttribute : Attribute
	{
		/// <summary>
		/// CTor, for a visible property usable everywhere, sort order 0.
		/// </summary>
		public AllowInFilterAttribute()
		{
		}


		/// <summary>
		/// CTor, for a visible property usable everywhere.
		/// </summary>
		/// <param name="sortOrder">The order of the property among the filterable properties of its class.</param>
		public AllowInFilterAttribute(int sortOrder)
		{
		}


		/// <summary>
		/// CTor, for a visible property usable where specified, sort order 0.
		/// </summary>
		/// <param name="allowedIn">Where the property can be used.</param>
		public AllowInFilterAttribute(AllowObjectInFilterType allowedIn)
		{
		}


		/// <summary>
		/// CTor, for a property usable everywhere, sort order 0.
		/// </summary>
		/// <param name="visibility">Whether the property is shown.</param>
		public AllowInFilterAttribute(FilterOptions visibility)
		{
		}


		/// <summary>
		/// CTor, for a visible property usable everywhere, sort order 0.
		/// </summary>
		/// <param name="propertyType">The kind of value the property holds.</param>
		public AllowInFilterAttribute(FilterPropertyType propertyType)
		{
		}


		/// <summary>
		/// CTor, for a visible property usable everywhere, sort order 0.
		/// </summary>
		/// <param name="flags">The flags for the use of the property.</param>
		public AllowInFilterAttribute(AttributeFlags flags)
		{
		}
	}
}
