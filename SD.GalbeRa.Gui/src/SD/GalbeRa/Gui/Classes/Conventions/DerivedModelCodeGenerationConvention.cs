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
	internal class DerivedModelCodeGenerationConvention : ProjectSettingGroup
	{
		#region Members
		/// <summary>
		/// Built on first request and reused, so repeated calls return the same grid and its edits.
		/// </summary>
		private Control _editor;
		#endregion
	
	
		#region Constructors
		/// <summary>CTor</summary>
		/// <param name="groupName">name of the group</param>
		/// <param name="currentProject">project this group is for, can be null. Will be used to set/remove target overrule</param>
		/// <param name="settingsClone">The settings clone.</param>
		internal DerivedModelCodeGenerationConvention(string groupName, Project currentProject, DerivedModelSettings settingsClone)
			: base(groupName, currentProject, settingsClone)
		{ }


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="propertyBagProvider">The property bag provider.</param>
		internal DerivedModelCodeGenerationConvention(string groupName, PropertyBagProvider propertyBagProvider) 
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
				// Only this project property is shown; any other property of the settings clone
				// stays hidden.
				var propertiesToInclude = new HashSet<string>
				{
					"DerivedElementClassNameSuffix",
				};
				// The bag wraps the clone, so grid edits change the clone and not the live
				// settings.
				_editor = new BetterPropertyGrid() { SelectedObject = this.CreatePropertyBagOnCloneForProperties(propertiesToInclude) };
			}
			return _editor;
		}

		#endregion
	}
}
