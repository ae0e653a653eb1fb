using System;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Event arguments for the event which signals that the command queue manager has performed an action on a command queue stack.
	/// </summary>
	public class CommandQueueActionPerformedEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandQueueActionPerformedEventArgs"/> class.
		/// </summary>
		/// <param name="activeCommandStackId">The id of the command queue stack on which the action was performed.</param>
		public CommandQueueActionPerformedEventArgs(Guid activeCommandStackId)
		{
			this.ActiveCommandStackId = activeCommandStackId;
		}

		/// <summary>
		/// Gets the id of the command queue stack on which the action was performed.
		/// </summary>
		public Guid ActiveCommandStackId { get; private set; }
	}
}
