using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SD.GalbeRa.ApplicationCore.Parallelization
{
	/// <summary>
	/// Singleton factory class for the parallel work broker. To retrieve the instance, use GetInstance. To change the current state of the singleinstance, 
	/// use SetCurrentState
	/// </summary>
	public static class ParallelWorkBrokerSingleton
	{
		private static readonly Dictionary<Guid, ParallelWorkBroker> _instancesPerId = new Dictionary<Guid, ParallelWorkBroker>();
		private static readonly object _semaphore = new object();
		private static ParallelWorkBroker _current = new ParallelWorkBroker();


		/// <summary>
		/// Gets the current instance of the singleton instance.
		/// </summary>
		public static ParallelWorkBroker GetInstance()
		{
			return _current;
		}


		/// <summary>
		/// Sets the current singleton instance per project (designer) instance id
		/// </summary>
		/// <param name="id">The id of the project (designer) instance.</param>
		internal static void SetCurrentState(Guid id)
		{
			lock(_semaphore)
			{
				ParallelWorkBroker broker;
				if(!_instancesPerId.TryGetValue(id, out broker))
				{
					broker = new ParallelWorkBroker();
					_instancesPerId.Add(id, broker);
				}
				_current = broker;
			}
		}


		/// <summary>
		/// Queues the work specified on the burst queue of the current broker, where work runs in parallel with all other work.
		/// </summary>
		/// <param name="work">The work to run.</param>
		/// <returns>the task running the work</returns>
		public static Task QueueWorkOnBurstQueue(Action work)
		{
			return GetInstance().QueueWork(work, DispatchQueueType.BurstWorkQueue);
		}


		/// <summary>
		/// Queues the work specified on the burst queue of the current broker, where work runs in parallel with all other work.
		/// </summary>
		/// <param name="work">The work to run.</param>
		/// <returns>the task running the work, which has the result of the work</returns>
		public static Task<TResult> QueueWorkOnBurstQueue<TResult>(Func<TResult> work)
		{
			return Task.Factory.StartNew(work);
		}
	}


	/// <summary>
	/// Broker which runs work on dispatch queues. Work queued on the same queue runs one after the other, in the order it was queued; work on
	/// different queues runs in parallel. Work on the burst queue always runs in parallel with all other work.
	/// </summary>
	public class ParallelWorkBroker
	{
		private readonly Dictionary<DispatchQueueType, Task> _lastTaskPerQueue = new Dictionary<DispatchQueueType, Task>();
		private readonly object _semaphore = new object();


		/// <summary>
		/// Queues the work specified on the queue specified.
		/// </summary>
		/// <param name="work">The work to run.</param>
		/// <param name="queueType">The queue to run the work on.</param>
		/// <returns>the task running the work</returns>
		public Task QueueWork(Action work, DispatchQueueType queueType)
		{
			return QueueWork(work, queueType, null);
		}


		/// <summary>
		/// Queues the work specified on the queue specified, and calls endWorkFunc with the task which ran the work when the work has ended, 
		/// also when it failed.
		/// </summary>
		/// <param name="work">The work to run.</param>
		/// <param name="queueType">The queue to run the work on.</param>
		/// <param name="endWorkFunc">The function to call when the work has ended. Can be null.</param>
		/// <returns>the task running the work</returns>
		public Task QueueWork(Action work, DispatchQueueType queueType, Action<Task> endWorkFunc)
		{
			Task workTask;
			if(queueType == DispatchQueueType.BurstWorkQueue)
			{
				workTask = Task.Factory.StartNew(work);
			}
			else
			{
				lock(_semaphore)
				{
					Task previous;
					// a failure of earlier work on the queue doesn't stop the work queued after it.
					workTask = _lastTaskPerQueue.TryGetValue(queueType, out previous) ? previous.ContinueWith(t => work()) : Task.Factory.StartNew(work);
					_lastTaskPerQueue[queueType] = workTask;
				}
			}
			if(endWorkFunc != null)
			{
				workTask.ContinueWith(endWorkFunc);
			}
			return workTask;
		}
	}
}
