using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace BRINENOR.Tools.Algorithmia.GeneralInterfaces
{
	/// <summary>
	/// Interface for elements which signal that they've been changed.
	/// </summary>
	public interface INotifyAsChanged
	{
		/// <summary>
		/// Raised when the element has been changed.
		/// </summary>
		event MemberValueElementChangedHandler HasBeenChanged;
	}
}
