using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.Commands;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.EqualityComparers
{
	/// <summary>
	/// Equality comparer for command queue action performed event arguments: equal if they're about the same command queue stack.
	/// </summary>
	public class CommandQueueActionPerformedEventArgsEqualityComparer : IEqualityComparer<CommandQueueActionPerformedEventArgs>
	{
		/// <summary>
		/// Determines whether the two event arguments are about the same command queue stack.
		/// </summary>
		public bool Equals(CommandQueueActionPerformedEventArgs x, CommandQueueActionPerformedEventArgs y)
		{
			if((x == null) || (y == null))
			{
				return ReferenceEquals(x, y);
			}
			return x.ActiveCommandStackId == y.ActiveCommandStackId;
		}


		/// <summary>
		/// Returns a hash code for the event arguments.
		/// </summary>
		public int GetHashCode(CommandQueueActionPerformedEventArgs obj)
		{
			return obj == null ? 0 : obj.ActiveCommandStackId.GetHashCode();
		}
	}
}
