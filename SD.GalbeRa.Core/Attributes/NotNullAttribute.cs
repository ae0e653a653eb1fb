using System;

namespace SD.GalbeRa.Core.Attributes
{
	/// <summary>
	/// Marks a parameter, field, property or return value which is never null: callers have to pass a value. It's an annotation only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.ReturnValue)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
