using System;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Base class of all commands which are run through the command queue manager. A command can be done (and redone) and undone. Commands which are
	/// enqueued while a command is being done are recorded in the command's own command queue, so undoing the command also undoes them.
	/// </summary>
	public abstract class CommandBase
	{
		#region Class Member Declarations
		private readonly CommandQueue _ownCommandQueue;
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
		/// Performs the command's action. Called by the command queue when the command is run for the first time and when it's redone.
		/// </summary>
		internal void Do()
		{
			this.BeforeDoAction?.Invoke();
			CommandQueueManagerSingleton.GetInstance().PushCommandQueue(_ownCommandQueue);
			try
			{
				this.PerformDo();
			}
			finally
			{
				CommandQueueManagerSingleton.GetInstance().PopCommandQueue(_ownCommandQueue);
			}
			this.AfterDoAction?.Invoke();
		}


		/// <summary>
		/// Undoes the command's action and all commands recorded in its own command queue, in reverse order.
		/// </summary>
		internal void Undo()
		{
			this.BeforeUndoAction?.Invoke();
			this.PerformUndo();
			_ownCommandQueue.UndoAll();
			this.AfterUndoAction?.Invoke();
		}


		/// <summary>
		/// Performs the action of this command. Commands enqueued during this call end up in the own command queue of this command.
		/// </summary>
		protected abstract void PerformDo();


		/// <summary>
		/// Performs the undo action of this command, if any. The commands in the own command queue are undone after this method returns.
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
