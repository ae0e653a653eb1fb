using System.Collections;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the fields mapped onto related fields of an entity: they are shown in a grid.
	/// </summary>
	internal class ForfEditor : ListGridEditorBase<EntityDefinition>
	{
		/// <summary>
		/// Gets the fields mapped onto related fields of the entity specified.
		/// </summary>
		protected override IList GetListToShow(EntityDefinition boundElement)
		{
			return boundElement.FieldsMappedOntoRelatedFields.ToList();
		}
	}
}
