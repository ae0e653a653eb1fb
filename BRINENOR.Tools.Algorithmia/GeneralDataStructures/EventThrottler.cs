using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Collects events enqueued within an interval and raises them, without duplicates, after the interval has passed, on the thread of the
	/// synchronizing object (e.g. a control) specified. Used to avoid handling bursts of events one by one and to avoid cross-thread calls.
	/// </summary>
	/// <typeparam name="TSender">The type of the sender of the events.</typeparam>
	/// <typeparam name="TEventArgs">The type of the event arguments.</typeparam>
	public class EventThrottler<TSender, TEventArgs>
	{
		#region Class Member Declarations
		private readonly ISynchronizeInvoke _synchronizingObject;
		private readonly int _intervalInMilliseconds;
		private readonly IEqualityComparer<TEventArgs> _eventArgsComparer;
		private readonly List<KeyValuePair<TSender, TEventArgs>> _queue;
		private readonly object _semaphore;
		private Timer _timer;
		#endregion

		#region Events
		/// <summary>
		/// Raised for each distinct event in the queue when the queue is processed.
		/// </summary>
		public event EventHandler<TEventArgs> EventThrottled;

		/// <summary>
		/// Raised when the processing of the queue starts.
		/// </summary>
		public event EventHandler QueueProcessingStarted;

		/// <summary>
		/// Raised when the processing of the queue has finished.
		/// </summary>
		public event EventHandler QueueProcessingFinished;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="EventThrottler{TSender, TEventArgs}"/> class. Two events are duplicates if their senders and
		/// their event arguments are equal.
		/// </summary>
		/// <param name="synchronizingObject">The object on whose thread the events are raised, e.g. a control.</param>
		/// <param name="intervalInMilliseconds">The interval in milliseconds.</param>
		public EventThrottler(ISynchronizeInvoke synchronizingObject, int intervalInMilliseconds)
			: this(synchronizingObject, intervalInMilliseconds, EqualityComparer<TEventArgs>.Default)
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="EventThrottler{TSender, TEventArgs}"/> class.
		/// </summary>
		/// <param name="synchronizingObject">The object on whose thread the events are raised, e.g. a control.</param>
		/// <param name="intervalInMilliseconds">The interval in milliseconds.</param>
		/// <param name="eventArgsComparer">The comparer which determines whether the event arguments of two events with the same sender are equal.</param>
		public EventThrottler(ISynchronizeInvoke synchronizingObject, int intervalInMilliseconds, IEqualityComparer<TEventArgs> eventArgsComparer)
		{
			_synchronizingObject = synchronizingObject;
			_intervalInMilliseconds = intervalInMilliseconds;
			_eventArgsComparer = eventArgsComparer ?? EqualityComparer<TEventArgs>.Default;
			_queue = new List<KeyValuePair<TSender, TEventArgs>>();
			_semaphore = new object();
		}


		/// <summary>
		/// Enqueues the event specified. If it's the first event in the queue, the queue is processed when the interval has passed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="eventArgs">The event arguments.</param>
		public void EnqueueEvent(TSender sender, TEventArgs eventArgs)
		{
			lock(_semaphore)
			{
				foreach(KeyValuePair<TSender, TEventArgs> pair in _queue)
				{
					if(EqualityComparer<TSender>.Default.Equals(pair.Key, sender) && _eventArgsComparer.Equals(pair.Value, eventArgs))
					{
						return;
					}
				}
				_queue.Add(new KeyValuePair<TSender, TEventArgs>(sender, eventArgs));
				if(_timer == null)
				{
					_timer = new Timer(this.Timer_Elapsed, null, _intervalInMilliseconds, Timeout.Infinite);
				}
			}
		}


		/// <summary>
		/// Removes all events from the queue.
		/// </summary>
		public void Clear()
		{
			lock(_semaphore)
			{
				_queue.Clear();
			}
		}


		/// <summary>
		/// Called when the interval has passed. Processes the queue on the thread of the synchronizing object.
		/// </summary>
		private void Timer_Elapsed(object state)
		{
			lock(_semaphore)
			{
				if(_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}
			}
			Action processQueue = this.ProcessQueue;
			if((_synchronizingObject != null) && _synchronizingObject.InvokeRequired)
			{
				try
				{
					_synchronizingObject.BeginInvoke(processQueue, null);
				}
				catch(InvalidOperationException)
				{
					// the synchronizing object is gone (e.g. a disposed control): nothing to raise the events on.
				}
				return;
			}
			processQueue();
		}


		/// <summary>
		/// Raises the events in the queue.
		/// </summary>
		private void ProcessQueue()
		{
			List<KeyValuePair<TSender, TEventArgs>> toRaise;
			lock(_semaphore)
			{
				toRaise = new List<KeyValuePair<TSender, TEventArgs>>(_queue);
				_queue.Clear();
			}
			if(toRaise.Count <= 0)
			{
				return;
			}
			this.QueueProcessingStarted?.Invoke(this, EventArgs.Empty);
			try
			{
				foreach(KeyValuePair<TSender, TEventArgs> pair in toRaise)
				{
					this.EventThrottled?.Invoke(pair.Key, pair.Value);
				}
			}
			finally
			{
				this.QueueProcessingFinished?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
