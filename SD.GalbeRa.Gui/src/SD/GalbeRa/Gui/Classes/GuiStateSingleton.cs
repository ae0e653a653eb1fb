using System;
using System.Collections.Generic;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Singleton for the gui state. There's one gui state per context (see GuiController.SwitchSingletonStatesToContext), the intellisense
	/// support is shared among all contexts.
	/// </summary>
	internal static class GuiStateSingleton
	{
		#region Class Member Declarations
		private static readonly Dictionary<Guid, GuiState> _instancesPerId;
		private static readonly object _semaphore = new object();
		private static GuiState _current;
		private static readonly IntellisenseSupport _intellisenseSupport;
		#endregion


		static GuiStateSingleton()
		{
			_instancesPerId = new Dictionary<Guid, GuiState>();
			// default state, used until SetCurrentState is called, like CoreStateSingleton does.
			_current = new GuiState();
			_intellisenseSupport = new IntellisenseSupport();
		}


		/// <summary>
		/// Gets the current gui state
		/// </summary>
		[System.Diagnostics.DebuggerHidden]
		internal static GuiState GetInstance()
		{
			return _current;
		}


		/// <summary>
		/// Gets the intellisense support object, which is shared among all contexts.
		/// </summary>
		internal static IntellisenseSupport GetIntellisenseSupport()
		{
			return _intellisenseSupport;
		}


		/// <summary>
		/// Sets the gui state for the context with the id specified as the current state. A context gets its own gui state the first time 
		/// it's activated, which is re-used when it's activated again.
		/// </summary>
		/// <param name="id">The id of the context.</param>
		internal static void SetCurrentState(Guid id)
		{
			lock(_semaphore)
			{
				GuiState toSetAsCurrent;
				if(!_instancesPerId.TryGetValue(id, out toSetAsCurrent))
				{
					toSetAsCurrent = new GuiState();
					_instancesPerId.Add(id, toSetAsCurrent);
				}
				_current = toSetAsCurrent;
			}
		}
	}
}
