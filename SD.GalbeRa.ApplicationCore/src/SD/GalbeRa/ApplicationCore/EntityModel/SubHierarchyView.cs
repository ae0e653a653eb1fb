using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Graphs;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which represents a view onto the main graph with a TPH subcore.
	/// </summary>
	public class SubHierarchyView : InheritanceHierarchyView
	{
		#region Constructors
		/// <summary>
		/// Creates a new inheritance hierarchy.
		/// </summary>
		/// <param name="mainGraph">The main graph.</param>
		public SubHierarchyView(GraphBase<EntityDefinition, InheritanceEdge> mainGraph) : base(mainGraph) { }
		#endregion
		

		/// <summary>
		/// Checks if the entity given can have a discriminator value for this subcore. This check is done by checking if the vertex given is in this
		/// subcore, the hierarchy type is TPH and the discriminator is set for the root (or the entity is the root)
		/// </summary>
		/// <returns>true if the entity can get a discriminator value set, false otherwise</returns>
		public bool CheckIfEntityCanHaveDiscriminatorValueSet(EntityDefinition entity)
		{
			// Only TPH entities in this view can hold a discriminator value.
			if((entity.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy) || !this.Vertices.Contains(entity))
			{
				return false;
			}
			// True when the entity is the root, or when the root has a discriminator field with a
			// field type set. A view with no root set always returns false.
			return (HierarchyRoot != null) && ((HierarchyRoot.DiscriminatorField != null) && (HierarchyRoot.DiscriminatorField.FieldType != null) || (HierarchyRoot == entity));
		}

		/// <summary>
		/// Gets all discriminator values set for the currently associated entities in this hierarchy.
		/// </summary>
		public List<object> GetAllDiscriminatorValuesKnownInSubHierarchy()
		{
			if((HierarchyRoot == null) || (HierarchyRoot.InheritanceType != InheritanceHierarchyType.TargetPerEntityHierarchy))
			{
				return new List<object>();
			}
			// Entities without a discriminator value are skipped. Duplicate values are kept, so
			// callers can spot clashes.
			return this.Vertices.Where(v => v.DiscriminatorValue != null).Select(v => v.DiscriminatorValue).ToList();
		}
	}
}
