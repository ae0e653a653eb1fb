using System;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// A field of an entity as the query engine sees it: its names and the aggregate function to apply to it.
	/// </summary>
	public interface IEntityFieldCore
	{
		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		string Name { get; }
		/// <summary>
		/// Gets the alias of the field: the name of the field in a result set and of a parameter for its value.
		/// </summary>
		string Alias { get; }
		/// <summary>
		/// Gets the alias of the object (entity) the field belongs to, or null / empty if the object isn't aliased.
		/// </summary>
		string ObjectAlias { get; }
		/// <summary>
		/// Gets the name of the object (entity) which contains the field.
		/// </summary>
		string ContainingObjectName { get; }
		/// <summary>
		/// Gets the aggregate function to apply to the field in a select list.
		/// </summary>
		AggregateFunction AggregateFunctionToApply { get; }
	}
}
