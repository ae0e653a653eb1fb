using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls.Conventions;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for the type shortcuts of the project: the custom type shortcuts are edited as clones, next to the system type shortcuts.
	/// </summary>
	internal class TypeShortcutsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private TypeShortcutBindingList _customTypeShortcutCopies;
		private TypeShortcutsEditor _editor;
		#endregion


		#region Constructor
		internal TypeShortcutsConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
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
				var systemShortcuts = CurrentProject.TypeShortcuts.Where(t => t.IsSystemTypeShortcut).ToList();
				_customTypeShortcutCopies = new TypeShortcutBindingList();
				_customTypeShortcutCopies.ShortcutValidator = new TypeShortcutStringValidator(_customTypeShortcutCopies, systemShortcuts);
				CommandQueueManagerSingleton.GetInstance().BeginNonUndoablePeriod();
				_customTypeShortcutCopies.AddRange(CurrentProject.GetCustomTypeShortcutClones());
				CommandQueueManagerSingleton.GetInstance().EndNonUndoablePeriod();
				_editor = new TypeShortcutsEditor(systemShortcuts, _customTypeShortcutCopies, CurrentProject.GetAllUsableDotNetTypesForProjectElements());
			}
			return _editor;
		}
		#endregion


		/// <summary>
		/// Sets the edited custom type shortcuts in the project, if the page was opened. Called while the project records the work the change
		/// requires.
		/// </summary>
		internal void ApplyEditedTypeShortcuts()
		{
			if(_editor != null)
			{
				CurrentProject.ManageTypeShortcuts(_customTypeShortcutCopies);
			}
		}
	}
}
