using System.Collections;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the fields of a typed list: the fields of the entities it is built on are shown in a grid, each with a check box which adds it
	/// to the typed list or removes it.
	/// </summary>
	internal class TypedListFieldsEditor : ListGridEditorBase<TypedListDefinition>
	{
		/// <summary>
		/// Gets the fields the typed list specified can hold, bindable.
		/// </summary>
		protected override IList GetListToShow(TypedListDefinition boundElement)
		{
			foreach(BindableTypedListField shown in this.MainBindingSource.List.OfType<BindableTypedListField>())
			{
				shown.UnbindEvents();
			}
			return boundElement.GetAllPotentialTypedListFields().Select(f => new BindableTypedListField(f, boundElement)).ToList();
		}


		/// <summary>
		/// Makes the field specified the current row.
		/// </summary>
		/// <param name="fieldToSelect">The field to select.</param>
		internal void SelectField(object fieldToSelect)
		{
			var field = fieldToSelect as TypedListFieldDefinition;
			int index = this.MainBindingSource.List.OfType<BindableTypedListField>().ToList().FindIndex(f => f.RepresentedField.Equals(field));
			if(index >= 0)
			{
				this.MainBindingSource.Position = index;
			}
		}
	}
}
