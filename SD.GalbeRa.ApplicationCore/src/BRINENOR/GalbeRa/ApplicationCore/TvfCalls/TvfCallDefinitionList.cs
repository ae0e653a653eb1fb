using System.Collections.Generic;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Extensibility;

namespace SD.GalbeRa.ApplicationCore.TvfCalls
{
	/// <summary>
	/// IList type collection to hold TvfCallDefinitions instances
	/// </summary>
	public class TvfCallDefinitionList : GroupableModelElementDefinitionList<TvfCallDefinition>
	{
		/// <summary>
		/// CTor for use during deserialization
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		public TvfCallDefinitionList(Project containingProject) : base(containingProject)
		{
		}


		/// <summary>
		/// Removes the TvfCallDefinition specified from this collection
		/// </summary>
		/// <param name="toRemove"></param>
		public void RemoveTvfCallDefinition(TvfCallDefinition toRemove)
		{
			// Returning false from the before-delete event cancels the removal, and then the
			// after-delete event is not raised either.
			if(!DesignerEventController.OnTvfCallBeforeDelete(toRemove))
			{
				return;
			}
			// Removing the element and its mappings runs as one command, so a single undo restores
			// both together.
			Command<TvfCallDefinition>.DoNow(() =>
			{
				base.Remove(toRemove);
				this.ContainingProject.MappingData.RemoveGroupableModelElementMappings(toRemove);
			}, null, string.Format("Remove TvfCall Definition '{0}'", toRemove.FullName));
			DesignerEventController.OnTvfCallAfterDelete(toRemove);
		}


		/// <summary>
		/// Gets the name of the element for XML serialization purposes. this list is listed under this element name
		/// </summary>
		/// <returns>
		/// Name of the element for xml serialization purposes
		/// </returns>
		protected override string GetElementNameForXml()
		{
			return "TvfCallDefinitions";
		}
	}
}
