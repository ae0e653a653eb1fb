using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.Commands;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.StoredProcedureCalls
{
	/// <summary>
	/// SPCallDefinitionList. Collection class for SPCall definitions
	/// </summary>
	public class SPCallDefinitionList : GroupableModelElementDefinitionList<SPCallDefinition>
	{
		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingProject"></param>
		public SPCallDefinitionList(Project containingProject)
			: base(containingProject)
		{
		}
		#endregion


		/// <summary>
		/// Removes the SP Call definition from the collection
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		public void RemoveSPCallDefinition(SPCallDefinition toRemove)
		{
			// fire event into the extensibility system
			if(DesignerEventController.OnSPCallBeforeDelete(toRemove))
			{
				// The list removal and the mapping removal run inside a single command, so they
				// are handled together. They run only if the before-delete event allows it; the
				// after-delete event fires only in that case.
				Command<SPCallDefinition>.DoNow(() =>
				{
					this.Remove(toRemove);
					ContainingProject.MappingData.RemoveGroupableModelElementMappings(toRemove);
				}, null, string.Format("Remove SPCall Definition '{0}'", toRemove.FullName));

				// fire event into the extensibility system
				DesignerEventController.OnSPCallAfterDelete(toRemove);
			}
		}


		/// <summary>
		/// returns the element name for use in xml element rooting for this list. E.g. 'Entities'
		/// </summary>
		/// <returns></returns>
		protected override string GetElementNameForXml()
		{
			return "SPCallDefinitions";
		}
	}
}
