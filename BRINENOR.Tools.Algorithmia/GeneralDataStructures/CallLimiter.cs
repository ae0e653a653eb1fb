using System;
using System.Threading;
using System.Threading.Tasks;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Limits the calls of an action: a call made while an earlier call is still pending is dropped, as the pending call will do the work.
	/// The action is run on a thread pool thread shortly after the first call.
	/// </summary>
	public class CallLimiter
	{
		#region Class Member Declarations
		private const int CallDelayInMilliseconds = 50;
		private int _callPending;
		#endregion

		/// <summary>
		/// Calls the action specified, unless a call is already pending.
		/// </summary>
		/// <param name="toCall">The action to call.</param>
		public void Call(Action toCall)
		{
			if(toCall == null)
			{
				throw new ArgumentNullException("toCall");
			}
			if(Interlocked.CompareExchange(ref _callPending, 1, 0) != 0)
			{
				// already pending
				return;
			}
			Task.Delay(CallDelayInMilliseconds).ContinueWith(t =>
			{
				// calls made from now on are after the state the action sees, so they have to lead to a new call.
				Interlocked.Exchange(ref _callPending, 0);
				toCall();
			});
		}
	}
}
