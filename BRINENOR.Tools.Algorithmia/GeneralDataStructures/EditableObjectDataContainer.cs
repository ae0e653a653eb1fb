using System.Collections;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Helper for IEditableObject implementations of objects which are added to a bound list with AddNew: if the edit of such a new object is
	/// cancelled, the object is removed from the list again.
	/// </summary>
	public class EditableObjectDataContainer
	{
		#region Class Member Declarations
		private readonly object _containingObject;
		private bool _editInProgress;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="EditableObjectDataContainer"/> class.
		/// </summary>
		/// <param name="containingObject">The object this container is the helper of.</param>
		public EditableObjectDataContainer(object containingObject)
		{
			_containingObject = containingObject;
		}


		/// <summary>
		/// Begins an edit.
		/// </summary>
		public void BeginEdit()
		{
			_editInProgress = true;
		}


		/// <summary>
		/// Cancels the edit. If the object is new in the list set as DatabindingContainer, it's removed from that list.
		/// </summary>
		public void CancelEdit()
		{
			if(!_editInProgress)
			{
				return;
			}
			_editInProgress = false;
			IList container = this.DatabindingContainer;
			if(container != null)
			{
				this.DatabindingContainer = null;
				container.Remove(_containingObject);
			}
		}


		/// <summary>
		/// Ends the edit. The object is then no longer new in the list set as DatabindingContainer.
		/// </summary>
		public void EndEdit()
		{
			_editInProgress = false;
			this.DatabindingContainer = null;
		}


		/// <summary>
		/// Gets or sets the list the object has been added to as a new object, e.g. by AddNew.
		/// </summary>
		public IList DatabindingContainer { private get; set; }
	}
}
