using System;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Handler of the event which signals that an element has been changed.
	/// </summary>
	public delegate void MemberValueElementChangedHandler(object sender, EventArgs e);

	/// <summary>
	/// Handler of the event which signals that an element has been removed.
	/// </summary>
	public delegate void MemberValueElementRemovedHandler(object sender, EventArgs e);


	/// <summary>
	/// Extension methods to raise the events with the member value element handlers.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Raises the event with the handler specified, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		public static void RaiseEvent(this MemberValueElementChangedHandler handler, object sender)
		{
			handler?.Invoke(sender, EventArgs.Empty);
		}


		/// <summary>
		/// Raises the event with the handler specified, if the handler isn't null.
		/// </summary>
		/// <param name="handler">The handler.</param>
		/// <param name="sender">The sender.</param>
		public static void RaiseEvent(this MemberValueElementRemovedHandler handler, object sender)
		{
			handler?.Invoke(sender, EventArgs.Empty);
		}
	}
}
