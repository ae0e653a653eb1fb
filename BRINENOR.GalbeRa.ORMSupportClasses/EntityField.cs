namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// A field of an entity, for use in select lists, predicates and sort clauses.
	/// </summary>
	public class EntityField : IEntityFieldCore
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name of the field, which is also its alias until another one is set.</param>
		/// <param name="containingObjectName">The name of the object (entity) which contains the field.</param>
		public EntityField(string name, string containingObjectName)
		{
			this.Name = name;
			this.Alias = name;
			this.ContainingObjectName = containingObjectName;
			this.AggregateFunctionToApply = AggregateFunction.None;
		}

		/// <summary>
		/// Gets the name of the field.
		/// </summary>
		public string Name { get; private set; }
		/// <summary>
		/// Gets or sets the alias of the field: the name of the field in a result set and of a parameter for its value.
		/// </summary>
		public string Alias { get; set; }
		/// <summary>
		/// Gets or sets the alias of the object (entity) the field belongs to.
		/// </summary>
		public string ObjectAlias { get; set; }
		/// <summary>
		/// Gets the name of the object (entity) which contains the field.
		/// </summary>
		public string ContainingObjectName { get; private set; }
		/// <summary>
		/// Gets or sets the aggregate function to apply to the field in a select list.
		/// </summary>
		public AggregateFunction AggregateFunctionToApply { get; set; }
	}
}
