using System;
using System.Collections.Generic;
using System.Threading;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Manages the command queue stacks: it runs commands and records them in the active stack so they can be undone and redone, groups
	/// commands in undoable periods and runs commands without recording them during non-undoable periods. Non-undoable periods and undos
	/// are kept per thread: a non-undoable period begun on one thread (e.g. a load on a background thread) doesn't affect other threads.
	/// </summary>
	public class CommandQueueManager
	{
		#region Class Member Declarations
		private readonly Dictionary<Guid, CommandQueueStack> _stackPerId;
		private readonly object _semaphore;
		private CommandQueueStack _activeStack;
		private readonly ThreadLocal<int> _nonUndoablePeriodCounter;
		private readonly ThreadLocal<bool> _undoInProgress;
		private readonly ThreadLocal<int> _replayDepth;
		#endregion

		#region Events
		/// <summary>
		/// Raised when a command has been run, undone or redone on the main queue of a stack, or when a stack has been reset.
		/// </summary>
		public event EventHandler<CommandQueueActionPerformedEventArgs> CommandQueueActionPerformed;
		#endregion

		/// <summary>
		/// Initializes the <see cref="CommandQueueManager"/> class.
		/// </summary>
		static CommandQueueManager()
		{
			ThrowExceptionOnDoDuringUndo = true;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="CommandQueueManager"/> class. A stack with the empty guid as id is active.
		/// </summary>
		public CommandQueueManager()
		{
			_stackPerId = new Dictionary<Guid, CommandQueueStack>();
			_semaphore = new object();
			_nonUndoablePeriodCounter = new ThreadLocal<int>();
			_undoInProgress = new ThreadLocal<bool>();
			_replayDepth = new ThreadLocal<int>();
			this.RaiseEvents = true;
			this.ActivateCommandQueueStack(Guid.Empty);
		}


		/// <summary>
		/// Makes the stack with the id specified the active stack. The stack is created if it doesn't exist.
		/// </summary>
		/// <param name="stackId">The stack id.</param>
		public void ActivateCommandQueueStack(Guid stackId)
		{
			lock(_semaphore)
			{
				CommandQueueStack stack;
				if(!_stackPerId.TryGetValue(stackId, out stack))
				{
					stack = new CommandQueueStack(stackId);
					_stackPerId.Add(stackId, stack);
				}
				_activeStack = stack;
			}
		}


		/// <summary>
		/// Gets the active command queue stack.
		/// </summary>
		public CommandQueueStack GetActiveCommandQueueStack()
		{
			return _activeStack;
		}


		/// <summary>
		/// Runs the command specified. Outside a non-undoable period the command is first enqueued in the active queue of the active stack,
		/// so it can be undone.
		/// </summary>
		/// <param name="toRun">The command to run.</param>
		/// <exception cref="InvalidOperationException">When a command is run while an undo is in progress and ThrowExceptionOnDoDuringUndo is true.
		/// If it's false, the command is ignored.</exception>
		public void EnqueueAndRunCommand(CommandBase toRun)
		{
			if(toRun == null)
			{
				throw new ArgumentNullException("toRun");
			}
			if(_undoInProgress.Value)
			{
				// an undo restores the state with the recorded commands only; changes which code run by the undo (e.g. event handlers)
				// tries to make through commands are already undone by those or are not to be made.
				if(ThrowExceptionOnDoDuringUndo)
				{
					throw new InvalidOperationException(string.Format("The command '{0}' is run while an undo is in progress.", toRun.Description));
				}
				return;
			}
			if(_replayDepth.Value > 0)
			{
				// a redo replays the recorded commands; commands run by the code it triggers are ignored.
				return;
			}
			if(this.IsInNonUndoablePeriod)
			{
				// not recorded.
				toRun.Do();
				return;
			}
			CommandQueueStack stack = _activeStack;
			CommandQueue queue = stack.ActiveQueue;
			queue.Enqueue(toRun);
			try
			{
				toRun.Do();
			}
			catch
			{
				queue.RemoveLast(toRun);
				throw;
			}
			if(queue == stack.MainQueue)
			{
				this.OnCommandQueueActionPerformed(stack);
			}
		}


		/// <summary>
		/// Undoes the last command done in the main queue of the active stack.
		/// </summary>
		public void UndoLastCommand()
		{
			CommandQueueStack stack = _activeStack;
			bool undone;
			_undoInProgress.Value = true;
			try
			{
				undone = stack.MainQueue.UndoLast();
			}
			finally
			{
				_undoInProgress.Value = false;
			}
			if(undone)
			{
				this.OnCommandQueueActionPerformed(stack);
			}
		}


		/// <summary>
		/// Redoes the command after the last command done in the main queue of the active stack.
		/// </summary>
		public void RedoLastCommand()
		{
			CommandQueueStack stack = _activeStack;
			if(stack.MainQueue.RedoNext())
			{
				this.OnCommandQueueActionPerformed(stack);
			}
		}


		/// <summary>
		/// Determines whether the stack with the id specified has a command to undo.
		/// </summary>
		public bool CanUndo(Guid stackId)
		{
			CommandQueueStack stack;
			lock(_semaphore)
			{
				_stackPerId.TryGetValue(stackId, out stack);
			}
			return (stack != null) && stack.MainQueue.CanUndo;
		}


		/// <summary>
		/// Determines whether the stack with the id specified has a command to redo.
		/// </summary>
		public bool CanDo(Guid stackId)
		{
			CommandQueueStack stack;
			lock(_semaphore)
			{
				_stackPerId.TryGetValue(stackId, out stack);
			}
			return (stack != null) && stack.MainQueue.CanDo;
		}


		/// <summary>
		/// Begins an undoable period: the period command is enqueued and all commands run until EndUndoablePeriod is called are recorded
		/// in it, so they're undone and redone as one.
		/// </summary>
		/// <param name="period">The period command.</param>
		public void BeginUndoablePeriod(UndoablePeriodCommand period)
		{
			if(period == null)
			{
				throw new ArgumentNullException("period");
			}
			if(_undoInProgress.Value || (_replayDepth.Value > 0) || this.IsInNonUndoablePeriod)
			{
				return;
			}
			period.MarkAsDone();
			_activeStack.ActiveQueue.Enqueue(period);
			this.PushCommandQueue(period.OwnCommandQueue);
		}


		/// <summary>
		/// Ends the undoable period begun with the period command specified.
		/// </summary>
		/// <param name="period">The period command.</param>
		public void EndUndoablePeriod(UndoablePeriodCommand period)
		{
			if(period == null)
			{
				throw new ArgumentNullException("period");
			}
			CommandQueueStack stack = _activeStack;
			if(stack.Pop(period.OwnCommandQueue) && (stack.ActiveQueue == stack.MainQueue))
			{
				this.OnCommandQueueActionPerformed(stack);
			}
		}


		/// <summary>
		/// Runs the action specified inside an undoable period with the period command specified.
		/// </summary>
		/// <param name="period">The period command.</param>
		/// <param name="toPerform">The action to perform.</param>
		public void PerformUndoablePeriod(UndoablePeriodCommand period, Action toPerform)
		{
			this.BeginUndoablePeriod(period);
			try
			{
				toPerform();
			}
			finally
			{
				this.EndUndoablePeriod(period);
			}
		}


		/// <summary>
		/// Begins a non-undoable period on the calling thread: until the matching EndNonUndoablePeriod call, commands run on this thread are
		/// run without being recorded. Periods can be nested.
		/// </summary>
		public void BeginNonUndoablePeriod()
		{
			_nonUndoablePeriodCounter.Value++;
		}


		/// <summary>
		/// Ends a non-undoable period on the calling thread.
		/// </summary>
		public void EndNonUndoablePeriod()
		{
			if(_nonUndoablePeriodCounter.Value > 0)
			{
				_nonUndoablePeriodCounter.Value--;
			}
		}


		/// <summary>
		/// Removes all commands from the active stack.
		/// </summary>
		public void ResetActiveCommandQueue()
		{
			CommandQueueStack stack = _activeStack;
			stack.Reset();
			this.OnCommandQueueActionPerformed(stack);
		}


		/// <summary>
		/// Begins a replay (redo) of recorded commands on the calling thread: commands run meanwhile are ignored.
		/// </summary>
		internal void BeginReplay()
		{
			_replayDepth.Value++;
		}


		/// <summary>
		/// Ends a replay of recorded commands on the calling thread.
		/// </summary>
		internal void EndReplay()
		{
			_replayDepth.Value--;
		}


		/// <summary>
		/// Pushes the queue specified onto the active stack, so commands enqueued end up in that queue.
		/// </summary>
		internal void PushCommandQueue(CommandQueue toPush)
		{
			_activeStack.Push(toPush);
		}


		/// <summary>
		/// Pops the queue specified from the active stack, if it's on top.
		/// </summary>
		internal void PopCommandQueue(CommandQueue toPop)
		{
			_activeStack.Pop(toPop);
		}


		/// <summary>
		/// Raises the CommandQueueActionPerformed event, if events are to be raised.
		/// </summary>
		private void OnCommandQueueActionPerformed(CommandQueueStack stack)
		{
			if(!this.RaiseEvents)
			{
				return;
			}
			this.CommandQueueActionPerformed?.Invoke(this, new CommandQueueActionPerformedEventArgs(stack.StackId));
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether running a command during an undo throws an exception. If false, such a command is
		/// ignored. Default: true
		/// </summary>
		public static bool ThrowExceptionOnDoDuringUndo { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the CommandQueueActionPerformed event is raised. Default: true
		/// </summary>
		public bool RaiseEvents { get; set; }

		/// <summary>
		/// Gets a value indicating whether a non-undoable period is in progress on the calling thread.
		/// </summary>
		private bool IsInNonUndoablePeriod
		{
			get { return _nonUndoablePeriodCounter.Value > 0; }
		}
		#endregion
	}
}
