using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace BRINENOR.Tools.Algorithmia.Commands
{
	/// <summary>
	/// Stack of command queues. The bottom queue is the main queue with the commands to undo and redo; while a command is done, its own
	/// command queue is on top, so commands it runs are recorded in it. The queues above the main queue are kept per thread, so commands
	/// done at the same time on different threads don't end up in each other's queues.
	/// </summary>
	public class CommandQueueStack : IEnumerable<CommandQueue>
	{
		#region Class Member Declarations
		private readonly CommandQueue _mainQueue;
		private readonly ThreadLocal<List<CommandQueue>> _queuesAboveMainQueue;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandQueueStack"/> class.
		/// </summary>
		/// <param name="stackId">The stack id.</param>
		internal CommandQueueStack(Guid stackId)
		{
			this.StackId = stackId;
			_mainQueue = new CommandQueue();
			_queuesAboveMainQueue = new ThreadLocal<List<CommandQueue>>(() => new List<CommandQueue>());
		}


		/// <summary>
		/// Pushes the queue specified on top of this stack.
		/// </summary>
		internal void Push(CommandQueue toPush)
		{
			_queuesAboveMainQueue.Value.Add(toPush);
		}


		/// <summary>
		/// Pops the queue specified from this stack, if it's the top queue and not the main queue.
		/// </summary>
		/// <returns>true if the queue was popped</returns>
		internal bool Pop(CommandQueue toPop)
		{
			List<CommandQueue> queues = _queuesAboveMainQueue.Value;
			if((queues.Count <= 0) || (queues[queues.Count - 1] != toPop))
			{
				return false;
			}
			queues.RemoveAt(queues.Count - 1);
			return true;
		}


		/// <summary>
		/// Clears the main queue and removes the queues of the calling thread above it.
		/// </summary>
		internal void Reset()
		{
			_queuesAboveMainQueue.Value.Clear();
			_mainQueue.Clear();
		}


		/// <summary>
		/// Returns an enumerator that iterates through the queues, starting with the main queue, followed by the queues of the calling thread.
		/// </summary>
		public IEnumerator<CommandQueue> GetEnumerator()
		{
			var queues = new List<CommandQueue>() { _mainQueue };
			queues.AddRange(_queuesAboveMainQueue.Value);
			return queues.GetEnumerator();
		}


		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the id of this stack.
		/// </summary>
		public Guid StackId { get; private set; }

		/// <summary>
		/// Gets the main queue, the bottom of the stack.
		/// </summary>
		internal CommandQueue MainQueue
		{
			get { return _mainQueue; }
		}

		/// <summary>
		/// Gets the queue on top of the stack for the calling thread, which receives the commands enqueued.
		/// </summary>
		internal CommandQueue ActiveQueue
		{
			get
			{
				List<CommandQueue> queues = _queuesAboveMainQueue.Value;
				return queues.Count > 0 ? queues[queues.Count - 1] : _mainQueue;
			}
		}
		#endregion
	}
}
