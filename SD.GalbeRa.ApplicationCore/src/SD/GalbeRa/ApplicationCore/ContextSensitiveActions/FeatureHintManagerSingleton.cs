using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.ContextSensitiveActions
{
	/// <summary>
	/// Singleton class for FeatureHintManager class
	/// </summary>
	public static class FeatureHintManagerSingleton
	{
		/// <summary>
		/// instances, search by id
		/// </summary>
		private static readonly Dictionary<Guid, FeatureHintManager> _instancesPerId = new Dictionary<Guid, FeatureHintManager>();

		/// <summary>
		/// Semaphore for synchronization of creating new instances
		/// </summary>
		private static readonly object _semaphore = new object();

		/// <summary>
		/// The current instance of the FeatureHintManager class.
		/// </summary>
		private static FeatureHintManager _current = new FeatureHintManager();

		/// <summary>
		/// Gets the current instance of FeatureHintManager
		/// </summary>
		/// <returns>Instance of FeatureHintManager</returns>
		public static FeatureHintManager GetInstance()
		{
			// Before any SetCurrentState call this is a shared default manager that belongs to no
			// project id.
			return _current;
		}

		/// <summary>
		/// Sets the current state, so we can use an instance of the FeatureHintManager on a per project basis
		/// </summary>
		/// <param name="id">The project id.</param>
		internal static void SetCurrentState(Guid id)
		{
			// The lock guards only the dictionary and the switch; GetInstance reads _current
			// without taking it.
			lock(_semaphore)
			{
				FeatureHintManager toUse = null;
				// Managers are created once per project id and kept, so switching back to a
				// project reuses its earlier hint state.
				if(!_instancesPerId.TryGetValue(id, out toUse))
				{
					toUse = new FeatureHintManager();
					_instancesPerId.Add(id, toUse);
				}
				_current = toUse;
			}
		}
	}
}
