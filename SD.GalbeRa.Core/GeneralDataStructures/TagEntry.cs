using System;
using System.Collections.Generic;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Tag object of a node in a tree or a row in a grid which represents an object: the type of the node and the object it represents.
	/// Two tag entries are equal if they have the same node type and represent the same object.
	/// </summary>
	/// <typeparam name="TNodeType">The type of the node type specification, e.g. an enum with the node types of the tree.</typeparam>
	public class TagEntry<TNodeType>
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the type of the node.
		/// </summary>
		public TNodeType NodeTypeSpecification { get; set; }

		/// <summary>
		/// Gets or sets the object represented by the node.
		/// </summary>
		public object RepresentedObject { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the child nodes of the node have been created.
		/// </summary>
		public bool HasBeenPopulated { get; set; }
		#endregion


		/// <summary>
		/// Determines whether the specified object is a tag entry with the same node type which represents the same object.
		/// </summary>
		/// <param name="obj">The object to compare with.</param>
		/// <returns>true if equal, false otherwise</returns>
		public override bool Equals(object obj)
		{
			var toCompareWith = obj as TagEntry<TNodeType>;
			if(toCompareWith == null)
			{
				return false;
			}
			return EqualityComparer<TNodeType>.Default.Equals(this.NodeTypeSpecification, toCompareWith.NodeTypeSpecification) &&
				   object.Equals(this.RepresentedObject, toCompareWith.RepresentedObject);
		}


		/// <summary>
		/// Returns a hash code for this instance, based on the node type and the represented object.
		/// </summary>
		/// <returns>the hash code</returns>
		public override int GetHashCode()
		{
			return EqualityComparer<TNodeType>.Default.GetHashCode(this.NodeTypeSpecification) ^ (this.RepresentedObject == null ? 0 : this.RepresentedObject.GetHashCode());
		}
	}
}
