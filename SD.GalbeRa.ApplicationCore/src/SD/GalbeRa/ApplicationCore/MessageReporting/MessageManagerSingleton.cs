using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.MessageReporting
{
	/// <summary>
	/// Singleton factory class for a singleinstance. To retrieve the instance, use GetInstance. To change the current state of the singleinstance, use SetCurrentState
	/// </summary>
	public static class MessageManagerSingleton
	{
		private static readonly Dictionary<Guid, MessageManager> _instancesPerId = new Dictionary<Guid, MessageManager>();
		private static readonly object _semaphore = new object();
		/// <summary>
		/// Starts as a manager not registered under any id, used until SetCurrentState is first
		/// called.
		/// </summary>
		private static MessageManager _current = new MessageManager();
		

		/// <summary>
		/// Gets the current instance of the singleton instance.
		/// </summary>
		/// <returns></returns>
		public static MessageManager GetInstance()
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
				// One manager per project id, created on first use and reused when switching back
				// to that project.
				MessageManager manager = null;
				if(!_instancesPerId.TryGetValue(id, out manager))
				{
					manager = new MessageManager();
					_instancesPerId.Add(id, manager);
				}
				// GetInstance reads this without the lock, so it sees either the old or the new
				// manager.
				_current = manager;
			}
		}
	}
}
