namespace BRINENOR.Tools.Algorithmia.GeneralInterfaces
{
	/// <summary>
	/// Interface for objects which observe other objects through event handlers, which can be bound and unbound.
	/// </summary>
	public interface IEventBasedObserver
	{
		/// <summary>
		/// Binds the event handlers to the observed objects.
		/// </summary>
		void BindEvents();

		/// <summary>
		/// Unbinds the event handlers from the observed objects.
		/// </summary>
		void UnbindEvents();
	}
}
