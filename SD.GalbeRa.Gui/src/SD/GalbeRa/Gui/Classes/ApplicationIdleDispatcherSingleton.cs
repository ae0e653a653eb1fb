using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Singleton type which manages access to the instance of the current ApplicationIdleDispatcher. Not global.
    /// </summary>
    internal static class ApplicationIdleDispatcherSingleton
    {
        private static readonly Dictionary<Guid, ApplicationIdleDispatcher> _instancesPerId;
        private static readonly object _semaphore;
        private static ApplicationIdleDispatcher _current;
        private static int _numberOfEventRegistrations;

        /// <summary>
        /// Initializes the <see cref="ApplicationIdleDispatcherSingleton"/> class.
        /// </summary>
        static ApplicationIdleDispatcherSingleton()
        {
            _instancesPerId = new Dictionary<Guid, ApplicationIdleDispatcher>();
            _semaphore = new object();
            // This default dispatcher is never stored in _instancesPerId, so once SetCurrentState
            // has been called, no later call can make it current again.
            _current = new ApplicationIdleDispatcher();
            _numberOfEventRegistrations = 0;
        }


        /// <summary>
        /// Inits the event handler.
        /// </summary>
        internal static void InitEventHandler()
        {
            lock(_semaphore)
            {
                // Registrations are counted so the static handler is attached to Application.Idle
                // only once, however many callers initialize; each InitEventHandler must be paired
                // with a DeinitEventHandler.
                if(_numberOfEventRegistrations==0)
                {
                    System.Windows.Forms.Application.Idle += Application_Idle;
                }
                _numberOfEventRegistrations++;
            }
        }


        /// <summary>
        /// Deinitializes the event handler 
        /// </summary>
        /// <remarks>Has to be called in combination with every InitEventHandler() call to remove the 
        /// event handler from the .Net framework.</remarks>
        internal static void DeinitEventHandler()
        {
            lock(_semaphore)
            {
                // Extra DeinitEventHandler calls are ignored, so the count never goes below zero
                // and the handler is detached only when the last registration is released.
                if(_numberOfEventRegistrations>0)
                {
                    _numberOfEventRegistrations--;
                    if(_numberOfEventRegistrations==0)
                    {
                        System.Windows.Forms.Application.Idle -= Application_Idle;
                    }
                }
            }
        }


        /// <summary>
        /// Sets the current to specified perspective type, so it will be returned by subsequent GetInstance() calls.
        /// </summary>
        /// <param name="id">Id of the manager to set.</param>
        internal static void SetCurrentState(Guid id)
        {
            lock(_semaphore)
            {
                ApplicationIdleDispatcher dispatcher = null;
                // The first use of an id creates its dispatcher; later calls with that id reuse
                // it, so work queued for a perspective is kept while another one is current.
                if(!_instancesPerId.TryGetValue(id, out dispatcher))
                {
                    dispatcher = new ApplicationIdleDispatcher();
                    _instancesPerId.Add(id, dispatcher);
                }
                _current = dispatcher;
            }
        }
        

        /// <summary>
        /// Gets the current instance, which is a singleton per perspective type.
        /// </summary>
        /// <returns>ApplicationIdleDispatcher instance configured for the specified perspective type, or a default instance</returns>
        [System.Diagnostics.DebuggerHidden]
        internal static ApplicationIdleDispatcher GetInstance()
        {
            return _current;
        }


        /// <summary>
        /// Handles the Idle event of the Application control, which ticks the faster information gathering process. 
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private static void Application_Idle(object sender, EventArgs e)
        {
            // Only the current dispatcher's queue is drained; work queued on other dispatchers
            // waits until their id is made current again.
            if(_current!=null)
            {
                _current.PerformWork();
            }
        }
    }

    /// <summary>
    /// Dispatcher which dispatches idle calls to the main application thread Idle handler
    /// </summary>
    internal sealed class ApplicationIdleDispatcher
    {
        #region Class Member Declarations

        private ConcurrentQueue<Action> _workQueue;

        #endregion
        

        /// <summary>
        /// Default constructor
        /// </summary>
        internal ApplicationIdleDispatcher()
        {
            _workQueue = new ConcurrentQueue<Action>();
        }


        /// <summary>
        /// Perform the idle work in the queue of idle actions on the idle thread.
        /// </summary>
        internal void PerformWork()
        {
            // The queue is drained completely in one idle tick, including work that the actions
            // enqueue while it is being drained.
            while(!_workQueue.IsEmpty)
            {
                Action idleWork;
                // TryDequeue can still fail if another thread took the item after the IsEmpty
                // check; the loop then simply checks again.
                if(_workQueue.TryDequeue(out idleWork))
                {
                    // do it
                    idleWork();
                }
            }
        }
        

        /// <summary>
        /// Appends the action to the current list of actions. The actions will be performed on the Application.Idle event on the 
        /// thread the actions were appended.
        /// </summary>
        /// <param name="work">Action to append. If null, the method returns without appending the work.</param>
        internal void AppendIdleWork(Action work)
        {
            // A null action is dropped silently rather than throwing.
            if(work==null)
            {
                return;
            }

            _workQueue.Enqueue(work);
        }
    }
}
