using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.ApplicationCore.Extensibility;
using BRINENOR.Tools.Algorithmia.Commands;

namespace SD.GalbeRa.ApplicationCore.TypedViews
{
	/// <summary>
	/// Collection class for the typed views entry
	/// </summary>
	public class TypedViewDefinitionList : GroupableModelElementDefinitionList<TypedViewDefinition>
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		public TypedViewDefinitionList(Project containingProject)
			: base(containingProject)
		{
		}


		/// <summary>
		/// Removes a TypedViewDefinition from the collection
		/// </summary>
		/// <param name="toRemove">The definition to remove.</param>
		/// <remarks>Raises events for plugins</remarks>
		internal void RemoveTypedViewDefinition(TypedViewDefinition toRemove)
		{			
			// use the events in the static DesignerEventController class to raise events for plugins. If the event returns false, stop immediately.
			if(!DesignerEventController.OnTypedViewBeforeDelete(toRemove))
			{
				return;
			}
			// Runs as an undoable command, so removal and mapping cleanup are undone together.
			Command<EntityDefinition>.DoNow(() =>
						  {
							  // It's sufficient to only remove the GroupableModelElement mappings, as all needed mappings are fields for this type, not entities or
							  // something else.
							  this.Remove(toRemove);
							  // Mappings are removed after the list entry, inside the same
							  // command.
							  this.ContainingProject.MappingData.RemoveGroupableModelElementMappings(toRemove);
						  }, null, string.Format("Remove TypedView Definition '{0}'", toRemove.FullName));
			
			// Raised after the command has run.
			DesignerEventController.OnTypedViewAfterDelete(toRemove);
		}


		/// <summary>
		/// Returns the name of this collection type used in the serialization of this collection as xml. 
		/// </summary>
		/// <returns>
		/// The typed views part of the serialization: list of typed view definitions
		/// </returns>
		protected override string GetElementNameForXml()
		{
			// Element name used when this list is serialized to xml; changing it affects reading
			// existing project files.
			return "TypedViewDefinitions";
		}
	}
}
