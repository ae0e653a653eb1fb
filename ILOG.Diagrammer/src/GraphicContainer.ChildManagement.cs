namespace ILOG.Diagrammer
{
using System;

	public abstract partial class GraphicContainer
	{
		/// <summary>
		/// Adds children at the end of the children of this container; only containers that
		/// manage their children (<see cref="SupportsChildManagement"/>) accept it.
		/// </summary>
		protected internal virtual void AddChildren(GraphicObject[] children)
		{
			throw new NotSupportedException(GetType().Name + " does not manage its children.");
		}

		/// <summary>
		/// Inserts children at <paramref name="index"/> in the children of this container.
		/// </summary>
		protected internal virtual void InsertChildren(int index, GraphicObject[] children)
		{
			throw new NotSupportedException(GetType().Name + " does not manage its children.");
		}

		/// <summary>
		/// Removes children from this container.
		/// </summary>
		protected internal virtual void RemoveChildren(GraphicObject[] children)
		{
			throw new NotSupportedException(GetType().Name + " does not manage its children.");
		}

		/// <summary>
		/// Moves a child to position <paramref name="zorder"/> in the painting order (0 is
		/// painted first).
		/// </summary>
		protected internal virtual void SetChildZOrder(GraphicObject child, int zorder)
		{
			throw new NotSupportedException(GetType().Name + " does not manage its children.");
		}
	}
}
