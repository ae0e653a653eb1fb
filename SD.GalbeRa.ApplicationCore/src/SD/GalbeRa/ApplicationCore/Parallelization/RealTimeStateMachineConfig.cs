using System;
using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Parallelization
{
	/// <summary>
	/// Maps each work id to its function, dispatch queue, in-flight limit and follow-up work per
	/// outcome.
	/// </summary>
	public class RealTimeStateMachineConfig
	{
		#region Non Publics

		private Dictionary<string, int> _numberOfAllowedInFlightWorkPerWorkId;
		private Dictionary<string, MultiValueDictionary<ParallelWorkEventType, string>> _nextWorkIdPerWorkIdEventPair;
		private Dictionary<string, Action<RealTimeWorkController, string>> _workFuncPerWorkId;
		private Dictionary<string, DispatchQueueType> _dispatchQueuePerWorkId;

		#endregion

		public RealTimeStateMachineConfig()
		{
			this._nextWorkIdPerWorkIdEventPair=new Dictionary<string, MultiValueDictionary<ParallelWorkEventType, string>>();
			this._numberOfAllowedInFlightWorkPerWorkId=new Dictionary<string, int>();
			this._workFuncPerWorkId=new Dictionary<string, Action<RealTimeWorkController, string>>();
			this._dispatchQueuePerWorkId=new Dictionary<string, DispatchQueueType>();
		}


		/// <summary>
		/// Sets the work function for the workid specified. The dispatequeue type specifies which queue is used to dispatch the work to
		/// </summary>
		public void SetWorkFuncForWorkId(string workId, Action<RealTimeWorkController, string> workFunc, DispatchQueueType queueType)
		{
			ArgumentVerifier.CantBeNull(workFunc, "workFunc");
			// A null or empty work id is ignored silently, while a null work function always
			// throws; calling again for the same id replaces both the function and the queue.
			if(!string.IsNullOrEmpty(workId))
			{
				this._workFuncPerWorkId[workId]=workFunc;
				this._dispatchQueuePerWorkId[workId] = queueType;
			}
		}

		
		/// <summary>
		/// Sets the max allowed in flight work per work id.
		/// </summary>
		public void SetMaxAllowedInFlightWorkPerWorkId(string workId, int maxAmount)
		{
			if(!string.IsNullOrEmpty(workId))
			{
				// No range check is done here, so zero or negative limits are stored as given.
				this._numberOfAllowedInFlightWorkPerWorkId[workId]=maxAmount;
			}
		}


		/// <summary>
		/// Specifies the followup worked which will be dispatched after the sourceid is finished with the particular event type as specified in eventType.
		/// </summary>
		/// <param name="sourceId">The source id which has to finish</param>
		/// <param name="eventType">The event to wait for</param>
		/// <param name="followUpWorkId">The work which should be executed next after sourceid is finished with event type eventType</param>
		public void SpecifyFollowUpWorkIdForSourceEventTypePair(string sourceId, ParallelWorkEventType eventType, string followUpWorkId)
		{
			if(!string.IsNullOrEmpty(sourceId) && !string.IsNullOrEmpty(followUpWorkId))
			{
				// The first follow-up for a source creates its per-event map; later calls add to
				// it, so several follow-ups may start after one event and duplicates are kept.
				var workEventPair = this._nextWorkIdPerWorkIdEventPair.GetValue(sourceId);
				if(workEventPair==null)
				{
					workEventPair = new MultiValueDictionary<ParallelWorkEventType, string>();
					this._nextWorkIdPerWorkIdEventPair.Add(sourceId, workEventPair);
				}
				workEventPair.Add(eventType, followUpWorkId);
			}
		}


		/// <summary>
		/// Returns previously specified follow up work ids for the ID and event pair. Returns null if nothing is specified. 
		/// </summary>
		public IEnumerable<string> GetFollowUpWorkIds(string sourceID, ParallelWorkEventType eventType)
		{
			var eventFollowUps = this._nextWorkIdPerWorkIdEventPair.GetValue(sourceID);
			if(eventFollowUps==null)
			{
				return null;
			}
			// Returns only the follow-ups for this event; a source that has follow-ups for other
			// events only gets whatever GetValues gives for a missing key, not the null below.
			return eventFollowUps.GetValues(eventType, false);
		}

		
		/// <summary>
		/// Returns the defined number of allowed work for the work id specified
		/// </summary>
		public int GetNumberOfAllowedInFlightWorkForWorkId(string workId)
		{
			// GetValue on a missing work id returns the default int, so an id with no limit set
			// reads as 0 rather than throwing.
			return this._numberOfAllowedInFlightWorkPerWorkId.GetValue(workId);
		}


		/// <summary>
		/// Returns the work function for the work Id specified, or null if none is defined
		/// </summary>
		public Action<RealTimeWorkController, string> GetWorkFuncForWorkId(string workId)
		{
			return this._workFuncPerWorkId.GetValue(workId);
		}

		
		public DispatchQueueType GetDispatchQueueTypeForWorkId(string workId)
		{
			// Checked explicitly so an id without a queue yields Unknown instead of the enum's
			// default value.
			if(!this._dispatchQueuePerWorkId.ContainsKey(workId))
			{
				return DispatchQueueType.Unknown;
			}
			return this._dispatchQueuePerWorkId[workId];
		}
	}
}
