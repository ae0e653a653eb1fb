using System;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Base class of all commands which are run through the command queue manager. A command can be done (and redone) and undone. Commands which are
	/// enqueued while a command is being done are recorded in the command's own command queue, so undoing the command also undoes them (first).
	/// </summary>
	public abstract class CommandBase
	{
		#region Class Member Declarations
		private readonly CommandQueue _ownCommandQueue;
		private bool _hasBeenDone;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandBase"/> class.
		/// </summary>
		/// <param name="description">The description of the command.</param>
		protected CommandBase(string description)
		{
			this.Description = description ?? string.Empty;
			_ownCommandQueue = new CommandQueue();
		}


		/// <summary>
		/// Performs the command's action. The first time, the commands run by the action are recorded in the own command queue. A redo replays
		/// the recorded commands: the action runs again, but the commands it (or code it triggers, e.g. event handlers) runs are ignored and
		/// the recorded ones are redone, so a redo makes exactly the changes the first run made.
		/// </summary>
		internal void Do()
		{
			CommandQueueManager manager = CommandQueueManagerSingleton.GetInstance();
			if(!_hasBeenDone)
			{
				this.BeforeDoAction?.Invoke();
				manager.PushCommandQueue(_ownCommandQueue);
				try
				{
					this.PerformDo();
					_hasBeenDone = true;
				}
				finally
				{
					manager.PopCommandQueue(_ownCommandQueue);
					// the after action ends what the before action began (e.g. a batch update of the ui), also when the action fails.
					this.AfterDoAction?.Invoke();
				}
				return;
			}
			manager.BeginReplay();
			try
			{
				this.BeforeDoAction?.Invoke();
				this.PerformDo();
				_ownCommandQueue.RedoAll();
				this.AfterDoAction?.Invoke();
			}
			finally
			{
				manager.EndReplay();
			}
		}


		/// <summary>
		/// Marks this command as done, so a next Do is a redo. Used for commands whose first run isn't done through Do, like undoable periods.
		/// </summary>
		internal void MarkAsDone()
		{
			_hasBeenDone = true;
		}


		/// <summary>
		/// Undoes the commands recorded in the own command queue, last one first, and then the command's own action: what was done last is
		/// undone first.
		/// </summary>
		internal void Undo()
		{
			this.BeforeUndoAction?.Invoke();
			_ownCommandQueue.UndoAll();
			this.PerformUndo();
			this.AfterUndoAction?.Invoke();
		}


		/// <summary>
		/// Performs the action of this command. The first time, commands enqueued during this call end up in the own command queue of this
		/// command; at a redo they're ignored.
		/// </summary>
		protected abstract void PerformDo();


		/// <summary>
		/// Performs the undo action of this command, if any. The commands in the own command queue have been undone when this method is called.
		/// </summary>
		protected abstract void PerformUndo();


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the description of the command.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets the command queue with the commands which were enqueued while this command was done.
		/// </summary>
		public CommandQueue OwnCommandQueue
		{
			get { return _ownCommandQueue; }
		}

		/// <summary>
		/// Gets or sets the action to run before the command is done or redone.
		/// </summary>
		public Action BeforeDoAction { get; set; }

		/// <summary>
		/// Gets or sets the action to run after the command is done or redone.
		/// </summary>
		public Action AfterDoAction { get; set; }

		/// <summary>
		/// Gets or sets the action to run before the command is undone.
		/// </summary>
		public Action BeforeUndoAction { get; set; }

		/// <summary>
		/// Gets or sets the action to run after the command is undone.
		/// </summary>
		public Action AfterUndoAction { get; set; }
		#endregion
	}
}
