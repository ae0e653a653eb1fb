using System.Collections;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the fields of a typed list: they are shown in a grid.
	/// </summary>
	internal class TypedListFieldsEditor : ListGridEditorBase<TypedListDefinition>
	{
		/// <summary>
		/// Gets the fields of the typed list specified.
		/// </summary>
		protected override IList GetListToShow(TypedListDefinition boundElement)
		{
			return boundElement.Fields.ToList();
		}


		/// <summary>
		/// Makes the field specified the current row.
		/// </summary>
		/// <param name="fieldToSelect">The field to select.</param>
		internal void SelectField(object fieldToSelect)
		{
			int index = this.MainBindingSource.IndexOf(fieldToSelect);
			if(index >= 0)
			{
				this.MainBindingSource.Position = index;
			}
		}
	}
}
