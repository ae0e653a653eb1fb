using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// BindingList class for TypeShortcut items.
	/// </summary>
	public class TypeShortcutBindingList : CommandifiedList<TypeShortcut>
	{
		#region Class Property Definitions
		/// <summary>
		/// Sets the shortcut validator. Defaults to no validation
		/// </summary>
		public IValidator<string> ShortcutValidator
		{
			set
			{
				// Null is rejected, so a validator can be replaced but not cleared through this
				// property.
				ArgumentVerifier.CantBeNull(value, "value");
				_shortcutValidator = value;
			}
		}
		/// <summary>
		/// It stays null until the setter is called. New items then receive null, which the summary
		/// above calls no validation.
		/// </summary>
		private IValidator<string> _shortcutValidator { get; set; }
		#endregion


		#region Class Constructor
		/// <summary>
		/// class constructor
		/// </summary>
		public TypeShortcutBindingList() { }
		#endregion
	
		
		#region Class Methods
		/// <summary>
		/// Adds a new TypeShortcut item to the Bindinglist
		/// </summary>
		public override object AddNew()
		{
			var toReturn = new TypeShortcut();
			// The container is set before Add, so the item already points to this list when
			// OnAddingItemComplete runs.
			toReturn.DatabindingContainer = this;
			Add(toReturn);
			return toReturn;
		}
		#endregion


		#region Class Overrides
		/// <summary>
		/// Called after an item is added to the binding list. Initializes the new item further.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItemComplete(TypeShortcut item)
		{
			base.OnAddingItemComplete(item);
			// Each added item gets the validator held now. Setting ShortcutValidator later does
			// not update items already in the list.
			item.ShortcutValidator = _shortcutValidator;
		}
		

		/// <summary>
		/// Called after an item is removed from the binding list. Cleans the item from this binding list.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItemComplete(TypeShortcut item)
		{
			base.OnRemovingItemComplete(item);
			// Removed items are cut loose from this list and its validator, so they no longer
			// refer back to it.
			item.DatabindingContainer = null;
			item.ShortcutValidator = null;
		}
		#endregion


		#region Class Properties
		/// <summary>
		/// Gets a value indicating whether you can edit items in the list
		/// </summary>
		public override bool AllowEdit { get { return true; } }
	
		/// <summary>
		/// Gets a value indicating whether you can add items to the list using AddNew().
		/// </summary>
		public override bool AllowNew { get { return true; } }

		/// <summary>
		/// Gets a value indicating whether you can remove items from the list, using Remove() or RemoveAt().
		/// </summary>
		public override bool AllowRemove { get { return true; } }
		#endregion
	}
}
