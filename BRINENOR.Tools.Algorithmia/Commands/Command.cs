using System;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Command which performs a do action and which is undone either by an undo action or by restoring the state it obtained right before
	/// the do action ran. Commands enqueued by the do action are recorded in the command's own queue and undone with it, before the undo
	/// action runs. Redo runs the do action again and redoes the recorded commands.
	/// </summary>
	/// <typeparam name="T">The type of the state the command saves before its do action runs.</typeparam>
	public class Command<T> : CommandBase
	{
		#region Class Member Declarations
		private readonly Action _doAction;
		private readonly Action _undoAction;
		private readonly Func<T> _getStateFunc;
		private readonly Action<T> _setStateAction;
		private T _savedState;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="Command{T}"/> class. Undo undoes the commands the do action enqueued.
		/// </summary>
		/// <param name="doAction">The do action.</param>
		public Command(Action doAction)
			: this(doAction, null, string.Empty)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Command{T}"/> class.
		/// </summary>
		/// <param name="doAction">The do action.</param>
		/// <param name="undoAction">The undo action. Can be null, in which case undo only undoes the commands the do action enqueued.</param>
		/// <param name="description">The description.</param>
		public Command(Action doAction, Action undoAction, string description)
			: base(description)
		{
			if(doAction == null)
			{
				throw new ArgumentNullException("doAction");
			}
			_doAction = doAction;
			_undoAction = undoAction;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Command{T}"/> class. Before the do action runs, the state is obtained with
		/// <paramref name="getStateFunc"/>, and undo passes that state to <paramref name="setStateAction"/>.
		/// </summary>
		/// <param name="doAction">The do action.</param>
		/// <param name="getStateFunc">The func which obtains the state to restore at undo.</param>
		/// <param name="setStateAction">The action which restores the state at undo.</param>
		/// <param name="description">The description.</param>
		public Command(Action doAction, Func<T> getStateFunc, Action<T> setStateAction, string description)
			: this(doAction, null, description)
		{
			_getStateFunc = getStateFunc;
			_setStateAction = setStateAction;
		}


		/// <summary>
		/// Creates a new command with the do action specified and runs it through the command queue manager. Undo undoes the commands the do action ran.
		/// </summary>
		/// <param name="doAction">The do action.</param>
		public static void DoNow(Action doAction)
		{
			DoNow(doAction, null, string.Empty);
		}


		/// <summary>
		/// Creates a new command with the actions specified and runs it through the command queue manager.
		/// </summary>
		/// <param name="doAction">The do action.</param>
		/// <param name="undoAction">The undo action. Can be null.</param>
		/// <param name="description">The description.</param>
		public static void DoNow(Action doAction, Action undoAction, string description)
		{
			CommandQueueManagerSingleton.GetInstance().EnqueueAndRunCommand(new Command<T>(doAction, undoAction, description));
		}


		/// <summary>
		/// Performs the do action, after saving the state if a state func was given.
		/// </summary>
		protected override void PerformDo()
		{
			if(_getStateFunc != null)
			{
				_savedState = _getStateFunc();
			}
			_doAction();
		}


		/// <summary>
		/// Performs the undo action or restores the saved state.
		/// </summary>
		protected override void PerformUndo()
		{
			if(_setStateAction != null)
			{
				_setStateAction(_savedState);
			}
			_undoAction?.Invoke();
		}
	}
}
