/*
 * Builds an editor for a fixed set of user preference settings, drawn from the property-bag
 * provider given to the constructor. GetEditControl creates a property grid on its first call and
 * caches it in _editor. Every later call returns that same control, so edits made in the grid stay
 * attached to one bag for the life of this group. The bag is made by the base group from the
 * listed property names only.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for General Preferences. Uses a set list of user configuration properties to show in a PropertyGrid.
	/// </summary>
	internal class GeneralPreferencesConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		/// <summary>
		/// Stays null until the first GetEditControl call, then holds the one grid returned on
		/// every call.
		/// </summary>
		private Control _editor;
		#endregion


		#region Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName"></param>
		/// <param name="propertyBagProvider"></param>
		internal GeneralPreferencesConvention(string groupName, PropertyBagProvider propertyBagProvider)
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
				UserConfiguration defaultInstance = new UserConfiguration();
				// Only properties named here are put into the bag, so a setting missing from this
				// set does not show in the grid. A HashSet means a name listed twice is still
				// shown once.
				var propertiesToInclude = new HashSet<string>
											{
												"AdditionalPluginsFolder",
												"AdditionalTasksFolder",
												"AdditionalTemplatesFolder",
												"AlwaysLoadLptSourceCode",
												"AskForDdlSqlExportAfterModelSync",
												"ConfirmDesignerClose",
												"CreateBackupBeforeImport",
                                                "CreateBackupBeforeRelationalModelDataSync",
												"CreateBackupBeforeRunningPlugin",
												"DefaultBackupFolder",
												"DriverCommandTimeout",
												"EnableRelatedElementHighlighting",
												"ExpandGroupNodesOnProjectLoad",
												"HideForeignKeyFieldsInEditor",
												"KeepHomeTabOpenAfterProjectLoad",
												"OpenNewlyCreatedProjectElementInEditor",
												"PreferredProjectFolder",
												"ProjectExplorerOpenElementOnDoubleClick",
												"SearchQueryDefaultLanguage",
												"ShowHomeTabOnStartup",
												"ShowPostDdlSqlExportSelectorAfterDdlSqlExport",
												"ShowReportAfterCodeGeneration",
                                                "ShowReportAfterRelationalModelDataSync",
												"TextEditorFont",
												"UseCurrentCultureForNameSorting",
												"VerboseApplicationOutput",
												"VsNetXsdFolder",
												"WordWrap",
											};
				// The base group builds the bag limited to exactly the names in
				// propertiesToInclude.
				PropertyBag selectedObject = CreatePropertyBagOnCloneForProperties(propertiesToInclude);
				BetterPropertyGrid grid = new BetterPropertyGrid();
				grid.SelectedObject = selectedObject;
				// Caching here is what makes the null check above skip rebuilding on later calls.
				_editor = grid;
			}
			// Returns the cached grid, the same instance after the first call.
			return _editor;
		}
		#endregion
	}
}
