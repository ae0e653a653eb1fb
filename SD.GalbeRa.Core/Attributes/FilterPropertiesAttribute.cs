using System;

namespace SD.GalbeRa.Core.Attributes
{
	/// <summary>
	/// Marks a class whose properties marked with AllowInFilter can be used in element filters (element search queries, code completion).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class FilterPropertiesAttribute : Attribute
	{
	}
}
