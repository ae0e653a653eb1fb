using System.Collections;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the relationships of a typed list, between the entities it is built on: they are shown in a grid.
	/// </summary>
	internal class TypedListRelationshipsEditor : ListGridEditorBase<TypedListDefinition>
	{
		/// <summary>
		/// Shows the relationships of the bound typed list again.
		/// </summary>
		internal void VisualizeTypedList()
		{
			VisualizeData();
		}


		/// <summary>
		/// Gets the relationships of the typed list specified.
		/// </summary>
		protected override IList GetListToShow(TypedListDefinition boundElement)
		{
			return boundElement.Edges.ToList();
		}
	}
}
