namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Internal interface for suppression of events on certain operations such as deleting a subtree of elements from a project, for example because the underlying table of a typedlist is being removed.
	/// </summary>
	internal interface ISuppressableEventsSupporter {
		/// <summary>
		/// Gets/sets whether to suppress events of this instance and all child instances.
		/// </summary>
		bool SuppressEvents { get; set; }
	}
}
