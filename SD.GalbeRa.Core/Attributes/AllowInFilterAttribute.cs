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
	}
}
