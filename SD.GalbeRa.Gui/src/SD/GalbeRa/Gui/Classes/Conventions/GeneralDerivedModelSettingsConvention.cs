using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for General Derived Model Settings. Uses a set list of properties to show in a PropertyGrid.
	/// </summary>
	internal class GeneralDerivedModelSettingsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private Control _editor;
		/// <summary>
		/// True only when built from a property bag provider, meaning this page edits user
		/// preferences rather than a project's settings.
		/// </summary>
		private bool _forPreferences;
		#endregion


		#region Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="currentProject"></param>
		/// <param name="settingsClone"></param>
		internal GeneralDerivedModelSettingsConvention(string groupName, Project currentProject, DerivedModelSettings settingsClone)
			: base(groupName, currentProject, settingsClone)
		{
		    _forPreferences = false;
        }


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="propertyBagProvider"></param>
		internal GeneralDerivedModelSettingsConvention(string groupName, PropertyBagProvider propertyBagProvider)
			: base(groupName, propertyBagProvider)
		{
		    _forPreferences = true;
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
			    var propertiesToInclude = new HashSet<string>
			    {
			        "PrefixDenormalizedFieldsWithNavigatorName",
			        "SyncDerivedElementNamesWithSourceElementNames"
			    };
			    // The class name suffix is shown only when editing preferences; the project
			    // settings page shows just the two shared settings.
			    if(_forPreferences)
			    {
			        propertiesToInclude.Add("DerivedElementClassNameSuffix");
			    }
				// The grid is cached, so the property set chosen here stays fixed for the lifetime
				// of this instance.
				_editor = new BetterPropertyGrid { SelectedObject = base.CreatePropertyBagOnCloneForProperties(propertiesToInclude) };
            }
			return _editor;
		}
		#endregion
	}
}
