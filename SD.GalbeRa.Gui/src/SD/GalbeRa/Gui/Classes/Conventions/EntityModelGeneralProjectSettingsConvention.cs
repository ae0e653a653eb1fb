using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for General Model Settings. Uses a set list of project properties to show in a PropertyGrid.
	/// </summary>
	internal class EntityModelGeneralProjectSettingsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private Control _editor;
		#endregion


		#region Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="currentProject"></param>
		/// <param name="propertiesClone"></param>
		internal EntityModelGeneralProjectSettingsConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="propertyBagProvider"></param>
		internal EntityModelGeneralProjectSettingsConvention(string groupName, PropertyBagProvider propertyBagProvider)
			: base(groupName, propertyBagProvider)
		{
		}
		#endregion


		#region Class Property And Method Overrides
		/// <summary>
		/// Returns the control to be hosted in the convention panel. 
		/// </summary>
		/// <returns></returns>
		public override Control GetEditControl()
		{
			if (_editor == null)
			{
				// Names must match members of the project properties clone exactly; a name with no
				// match just leaves that setting out of the grid.
				var propertiesToInclude = new HashSet<string>
											{
											    "AutoAssignSequencesToIntegerPks",
											    "AutoAssignTypeConverterToFieldMapping",
											    "TargetPerEntityEdgesRequireBackingFkConstraint",
											    "UseCustomFieldOrderingOnNewElements",
											    "EntityActionCombinationDefaultForTable",
                                                "EntityActionCombinationDefaultForView",
											    "StoreTimeLastSyncIntoProject"
											};
				// Without a current project, as when this page edits preferences through a
				// property bag provider, the type converter folder is left out.
				if(!ReferenceEquals(this.CurrentProject, null))
				{
					// AddRange on a HashSet ignores duplicates, so adding a name already in the
					// set has no effect.
					propertiesToInclude.AddRange(new[]{"AdditionalTypeConverterFolder"});
				}
				PropertyBag selectedObject = base.CreatePropertyBagOnCloneForProperties(propertiesToInclude);
				// Built once and cached, so the project check above is evaluated only on the first
				// call.
				_editor = new BetterPropertyGrid { SelectedObject = selectedObject };
			}
			return _editor;
		}
		#endregion
	}
}
