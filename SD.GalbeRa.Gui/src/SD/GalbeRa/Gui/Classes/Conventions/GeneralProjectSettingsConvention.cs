using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls.Conventions;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for the general project settings: every categorized project property, with the project's filename.
	/// </summary>
	internal class GeneralProjectSettingsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private GeneralProjectSettingsEditor _editor;
		#endregion


		#region Constructor
		internal GeneralProjectSettingsConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
		{
		}
		#endregion


		#region Class Property And Method Overrides
		/// <summary>
		/// Returns the control to be hosted in the convention panel. 
		/// </summary>
		public override Control GetEditControl()
		{
			if(_editor == null)
			{
				var propertiesToInclude = new HashSet<string>(typeof(ProjectProperties).GetProperties().Where(p => p.IsDefined(typeof(CategoryAttribute), true)).Select(p => p.Name));
				_editor = new GeneralProjectSettingsEditor(CreatePropertyBagOnCloneForProperties(propertiesToInclude), CurrentProject.Properties.ProjectLocationPathFilename);
			}
			return _editor;
		}
		#endregion
	}
}
