using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using SD.GalbeRa.Gui.Controls;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Setting group for the generic entity model naming settings. Not to be used for target settings, but for a global setting group,
	/// which is stored in File > Settings
	/// </summary>
	internal class EntityModelElementNameConstructionConvention : ProjectSettingGroup
	{
		#region Members
		/// <summary>
		/// Created once on first request; later calls hand back the same grid.
		/// </summary>
		private Control _editor;
		#endregion
	
	
		#region	Constructors
		/// <summary>CTor</summary>
		/// <param name="groupName">name of the group</param>
		/// <param name="currentProject">project this group is for, can be null. Will be used to set/remove target overrule</param>
		/// <param name="propertiesClone">The properties clone.</param>
		internal EntityModelElementNameConstructionConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
		{ }


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="propertyBagProvider">The property bag provider.</param>
		internal EntityModelElementNameConstructionConvention(string groupName, PropertyBagProvider propertyBagProvider) 
			: base(groupName, propertyBagProvider)
		{ }
		#endregion


		#region Class Property Definitions
		/// <summary>
		/// Gets the edit control to use for editing/viewing the setting group.
		/// </summary>
		/// <returns></returns>
		public override Control GetEditControl()
		{
			if(_editor == null)
			{
				// The grid shows only these names; a name that does not match a property of the
				// clone is not shown, so renaming a property means updating this list.
				var propertiesToInclude = new HashSet<string>
				{ 
					"TypedViewMappedOnResultsetPattern",
					"FieldMappedOntoRelatedFieldPattern",
					"ForeignKeyFieldPattern",
					"NavigatorMappedOntoManyToManyPattern",
					"NavigatorMappedOntoOneManyToOnePattern",
					"NavigatorMappedOntoOneToManyPattern",
					"EntityFieldNameStripPattern",
					"EntityNameStripPattern",
					"StoredProcNameStripPattern",
					"TableValuedFunctionNameStripPattern",
					"TypedViewFieldNameStripPattern",
					"TypedViewNameStripPattern",

				};
				// Edits in the grid go to the properties clone, not to the project's live
				// properties.
				var bag = this.CreatePropertyBagOnCloneForProperties(propertiesToInclude);
				var betterGrid = new BetterPropertyGrid();
				betterGrid.SelectedObject = bag;
				_editor = betterGrid;
			}

			return _editor;
		}
		#endregion
	}
}
