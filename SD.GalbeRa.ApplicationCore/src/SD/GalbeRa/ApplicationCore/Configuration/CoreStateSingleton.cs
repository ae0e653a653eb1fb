/*
 * Keeps one process-wide current CoreState, a default one at first, and lets internal callers
 * switch it to the state cached per Guid, creating and caching that state on first use.
 */
using System;
using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.Configuration
{
    /// <summary>
    /// Singleton for the core state. 
    /// </summary>
    public static class CoreStateSingleton
    {
	    private static readonly Dictionary<Guid, CoreState> _instancesPerId;
	    private static readonly object _semaphore = new object();
	    private static CoreState _current;

	    static CoreStateSingleton()
	    {
		    _instancesPerId = new Dictionary<Guid, CoreState>();
			// This default state is not stored in _instancesPerId, so no id leads back to it.
			_current = new CoreState();
	    }
	    
        /// <summary>
        /// Gets the current core state
        /// </summary>
        /// <returns></returns>
        [System.Diagnostics.DebuggerHidden]
        public static CoreState GetInstance()
        {
	        return _current;
        }


	    internal static void SetCurrentState(Guid id)
	    {
		    lock(_semaphore)
		    {
				CoreState toSetAsCurrent;
				// A Guid seen before gets its cached state back, so repeated switches to one id
				// reuse one instance.
				if(!_instancesPerId.TryGetValue(id, out toSetAsCurrent))
				{
					toSetAsCurrent = new CoreState(id);
					_instancesPerId.Add(id, toSetAsCurrent);
				}
				
				_current = toSetAsCurrent;
		    }
	    }
    }
}
