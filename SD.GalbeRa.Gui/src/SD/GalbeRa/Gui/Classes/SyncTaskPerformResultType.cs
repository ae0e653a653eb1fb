namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Type of result of perform operation on a sync task.
	/// </summary>
	public enum SyncTaskPerformResultType
	{
		/// <summary>
		/// Not performed yet
		/// </summary>
		NotPerformedYet,
		/// <summary>
		/// succeeded
		/// </summary>
		Succeeded,
		/// <summary>
		/// Task was skipped because a dependant parent task failed.
		/// </summary>
		Skipped,
		/// <summary>
		/// failed
		/// </summary>
		Failed
	}
}
