using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.ContextSensitiveActions
{
	/// <summary>
	/// Class which manages the featurehints, so that user's can be given context dependable hints which could assist them in the action they're currently doing.
	/// </summary>
	public class FeatureHintManager
	{
		#region Class Member declarations
		private MultiValueDictionary<ContextSensitiveState, FeatureHint> _featureHintsPerContextSensitiveState;
		private List<ContextSensitiveState> _activeContextSensitiveStates;
		private HashSet<ContextSensitiveState> _appendedContextSensitiveStates;
		#endregion
		
		#region Events
		/// <summary>
		/// Event which is raised to signal changes in the feature hints
		/// </summary>
		public event EventHandler FeatureHintsChanged;
		#endregion
		
		
		/// <summary>
		/// CTor
		/// </summary>
		public FeatureHintManager()
		{
			_activeContextSensitiveStates = new List<ContextSensitiveState>();
			_featureHintsPerContextSensitiveState = new MultiValueDictionary<ContextSensitiveState, FeatureHint>();
			_appendedContextSensitiveStates = new HashSet<ContextSensitiveState>();
		}
		

		/// <summary>
		/// Adds the feature hint specified, related to the states specified.
		/// </summary>
		/// <param name="toAdd"></param>
		/// <param name="relatedStates"></param>
		public void AddFeatureHint(FeatureHint toAdd, List<ContextSensitiveState> relatedStates)
		{
			foreach (ContextSensitiveState relatedState in relatedStates)
			{
				_featureHintsPerContextSensitiveState.Add(relatedState, toAdd);
			}
		}
		
		
		/// <summary>
		/// Resets the active states and raises the featurehints changed event.
		/// </summary>
		public void Reset()
		{
			_activeContextSensitiveStates.Clear();
			_appendedContextSensitiveStates.Clear();
			this.FeatureHintsChanged.RaiseEvent(this);
		}
		
		
		/// <summary>
		/// Sets and activates the state specified. This method will remove all active states, except for the states which were appended using 'true' for append itself.
		/// </summary>
		/// <param name="toEnable">The context sensitive state to set</param>
		public void SetCurrentContextSensitiveState(ContextSensitiveState toEnable)
		{
			SetCurrentContextSensitiveState(toEnable, false);
		}
		

		/// <summary>
		/// Sets and activates the state specified. If 'append' is true, the action should merely be appended to the current list of sates. 
		/// If not, the action should replace the current list of states with 'toEnable' only.
		/// </summary>
		/// <param name="toEnable">state to enable</param>
		/// <param name="append">if true, the action should merely be appended to the current list of sates, otherwise the action should replace the current list of states</param>
		public void SetCurrentContextSensitiveState(ContextSensitiveState toEnable, bool append)
		{
			// Only a state that is not yet active changes anything; enabling an active state again
			// neither reorders the list nor raises FeatureHintsChanged.
			if(!_activeContextSensitiveStates.Contains(toEnable))
			{
				// clear the current ones, unless they are a member of the appended created list.
				if(append)
				{
					// add toEnable to appended list now.
					_appendedContextSensitiveStates.Add(toEnable);
				}
				else
				{
					// first remove currently active states ('old') which are not in the appended list (e.g. 'sticky', appended states)
					foreach(var toRemove in _activeContextSensitiveStates.Except(_appendedContextSensitiveStates).ToList())
					{
						_activeContextSensitiveStates.Remove(toRemove);
					}
					// next, remove the appended states which should be removed because someone selected a new state which will overrule them.
					foreach(var toRemove in DetermineAppendedStatesToRemove(toEnable))
					{
						_activeContextSensitiveStates.Remove(toRemove);
						_appendedContextSensitiveStates.Remove(toRemove);
					}
				}
				
				// add new one
				_activeContextSensitiveStates.Insert(0, toEnable);
				
				// raise event
				this.FeatureHintsChanged.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Determines the appended states to remove, based on the new state specified.
		/// </summary>
		/// <param name="newState">The new state.</param>
		/// <returns>list of contextsensitive states to remove from the appended list</returns>
		private List<ContextSensitiveState> DetermineAppendedStatesToRemove(ContextSensitiveState newState)
		{
			List<ContextSensitiveState> toReturn = new List<ContextSensitiveState>();
			// Only ProjectSuccessfullyValidated clears sticky states: the four model-change states
			// below are dropped from both lists. Any other state returns an empty list and leaves
			// all appended states active.
			if(newState == ContextSensitiveState.ProjectSuccessfullyValidated)
			{
				// remove model adjustments
				toReturn.Add(ContextSensitiveState.ProjectElementsReverseEngineered);
				toReturn.Add(ContextSensitiveState.EntityCreated);
				toReturn.Add(ContextSensitiveState.DerivedElementCreated);
				toReturn.Add(ContextSensitiveState.DerivedModelCreated);
			}
			return toReturn;
		}
		
		
		/// <summary>
		/// Leaves the state specified if that state is an active state.
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		public void LeaveCurrentContextSensitiveState(ContextSensitiveState toRemove)
		{
			if(_activeContextSensitiveStates.Contains(toRemove))
			{
				_activeContextSensitiveStates.Remove(toRemove);
				// The state is taken out of the appended set too, so a later non-append call
				// cannot keep it as sticky.
				_appendedContextSensitiveStates.Remove(toRemove);

				// raise event
				this.FeatureHintsChanged.RaiseEvent(this);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Retrieves the active feature hints based on the current states
		/// </summary>
		public List<FeatureHint> ActiveFeatureHints
		{
			get 
			{ 
				// build the list of currently active feature hints
				return _featureHintsPerContextSensitiveState.Where(kvp=>_activeContextSensitiveStates.Contains(kvp.Key)).SelectMany(kvp=>kvp.Value, (kvp, a)=>a).Distinct().ToList();
			}
		}


		/// <summary>
		/// Gets the active context sensitive states.
		/// </summary>
		public List<ContextSensitiveState> ActiveContextSensitiveStates
		{
			// A copy is returned, so callers cannot change the internal list and skip the event.
			get { return _activeContextSensitiveStates.ToList(); }
		}
		#endregion
	}
}
