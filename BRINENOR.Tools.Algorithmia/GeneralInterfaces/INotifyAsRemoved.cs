using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace BRINENOR.Tools.Algorithmia.GeneralInterfaces
{
	/// <summary>
	/// Interface for elements which signal that they've been removed.
	/// </summary>
	public interface INotifyAsRemoved
	{
		/// <summary>
		/// Raised when the element has been removed.
		/// </summary>
		event MemberValueElementRemovedHandler HasBeenRemoved;
	}
}
