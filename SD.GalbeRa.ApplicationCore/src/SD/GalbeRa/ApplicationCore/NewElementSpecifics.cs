using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// The specifics of a new element to add to a project: its name, its group and, for an entity, its supertype and the type of the hierarchy
	/// it forms with the supertype (TargetPerEntity unless set otherwise).
	/// </summary>
	public class NewElementSpecifics
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="NewElementSpecifics"/> class.
		/// </summary>
		public NewElementSpecifics()
		{
			this.HierarchyType = InheritanceHierarchyType.TargetPerEntity;
		}

		/// <summary>Gets or sets the name of the new element.</summary>
		public string Name { get; set; }
		/// <summary>Gets or sets the name of the group of the new element.</summary>
		public string GroupName { get; set; }
		/// <summary>Gets or sets the supertype of the new entity. Null if it has none.</summary>
		public EntityDefinition SuperType { get; set; }
		/// <summary>Gets or sets the type of the hierarchy the new entity forms with its supertype.</summary>
		public InheritanceHierarchyType HierarchyType { get; set; }
	}
}
