using System;
using System.Linq;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.EntityModel;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
	/// <summary>
	/// Class which is used to propagate the type shortcut changes throughout the project
	/// </summary>
	public class TypeShortcutChangePropagator : WorkItemBase
	{
		#region Class Member Declarations
		/// <summary>
		/// Fields are matched by reference to this instance.
		/// </summary>
		private TypeShortcut _changedTypeShortcut;
		#endregion


		/// <summary>
		/// Ctor
		/// </summary>
		/// <param name="changedTypeShortcut">The changed type shortcut.</param>
		public TypeShortcutChangePropagator(TypeShortcut changedTypeShortcut)
		{
			// Checked here because Description and Do both dereference it.
			ArgumentVerifier.CantBeNull(changedTypeShortcut, "changedTypeShortcut");

			_changedTypeShortcut = changedTypeShortcut;
			this.Description = String.Format("TypeShortcut change propagation for TypeShortcut '{0}'", changedTypeShortcut.Shortcut);
		}


		/// <summary>
		/// Performs the work on the elements in the current project given
		/// </summary>
		/// <param name="currentProject">The current project containing the elements to process.</param>
		public override void Do(Project currentProject)
		{
			foreach(var groupableElement in currentProject.GetAllGroupableModelElements())
			{
				// Only fields using this very shortcut instance get the shortcut's default sizes.
				foreach(var field in groupableElement.Fields.Where(x => x.FieldType == _changedTypeShortcut))
				{
					// All three values are overwritten, so any size set by hand on these fields is
					// lost.
					field.MaxLength = _changedTypeShortcut.DefaultLength;
					field.Precision = _changedTypeShortcut.DefaultPrecision;
					field.Scale = _changedTypeShortcut.DefaultScale;
				}
			}
		}
	}
}
