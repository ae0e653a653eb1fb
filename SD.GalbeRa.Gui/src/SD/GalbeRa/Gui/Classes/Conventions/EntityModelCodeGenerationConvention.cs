using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;
using SD.GalbeRa.Gui.Controls;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Setting group for the generic entity model code generation settings. Not to be used for target settings, but for a global setting group,
	/// which is stored in File > Settings
	/// </summary>
	internal class EntityModelCodeGenerationConvention : ProjectSettingGroup
	{
		#region Members
		/// <summary>
		/// Cached editor; created on the first GetEditControl call and reused after that.
		/// </summary>
		private Control _editor;
		#endregion


		#region Constructors
		/// <summary>CTor</summary>
		/// <param name="groupName">name of the group</param>
		/// <param name="currentProject">project this group is for, can be null. Will be used to set/remove target overrule</param>
		/// <param name="propertiesClone">The properties clone.</param>
		internal EntityModelCodeGenerationConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
		{ }


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="propertyBagProvider">The property bag provider.</param>
		internal EntityModelCodeGenerationConvention(string groupName, PropertyBagProvider propertyBagProvider) 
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
				// Limits the grid to the connection string key name pattern; other properties of
				// the clone are left out.
				var propertiesToInclude = new HashSet<string>
				{ 
					"ConnectionStringKeyNamePattern",
				};
				// The bag is built over the clone, so edits do not reach the project until the
				// clone is applied elsewhere.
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
