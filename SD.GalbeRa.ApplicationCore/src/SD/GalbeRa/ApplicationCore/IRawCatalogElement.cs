using System.ComponentModel;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface definition for raw catalog element definitions
	/// </summary>
	public interface IRawCatalogElement : IDataErrorInfo, INotifyPropertyChanged {
		#region Class Property Declarations

		/// <summary>
		/// Gets/sets the name of the return element.
		/// </summary>
		string ReturnElementName { get; set; }
		
		/// <summary>
		/// Gets/sets if the element is to be added to the project.
		/// </summary>
		bool AddToProject { get; set; }
		
		/// <summary>
		/// Gets/sets the group name the element as part of
		/// </summary>
		string GroupName { get; set; }
		
		/// <summary>
		/// Gets/sets the name of the element. Should be set to the element as it exists in the project already, not the to be model name.
		/// </summary>
		string ElementName { get; set; }

		/// <summary>
		/// Gets the name of the name of the element which was mapped onto this element (which is in project) from this source. Only valid if TargetHasAlreadyElementMapped is true.
		/// </summary>
		string MappedCatalogElementName { get; }
		
		/// <summary>
		/// Gets a flag indicating whether the target of this element already has the element named in MappedCatalogElementName mapped.
		/// </summary>
		bool TargetHasAlreadyElementMapped { get; }
		
		/// <summary>
		/// Gets a flag indicating whether this instance contains valid information or not
		/// </summary>
		bool IsValid { get; }
		#endregion
	}
}
