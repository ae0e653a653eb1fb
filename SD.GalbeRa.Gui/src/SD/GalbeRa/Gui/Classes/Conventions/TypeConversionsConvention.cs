/*
 * Shows a TypeConversionEditor for the project's type conversions and, on finalization, hands its
 * edits to the current project. GetEditControl creates the editor lazily. FinalizeSettingChanges
 * runs the base finalization first, then applies edits only if the editor exists.
 */
using System;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls.Conventions;
using SD.GalbeRa.ApplicationCore.Configuration;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for the Type Conversions Settings
	/// </summary>
	internal class TypeConversionsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private TypeConversionEditor _editor;
		#endregion


		#region Constructor
		internal TypeConversionsConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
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
			if (this._editor == null)
			{
				_editor = new TypeConversionEditor();
			}
			return this._editor;
		}


		public override void FinalizeSettingChanges()
		{
		    base.FinalizeSettingChanges();
			// With no editor ever created there are no edits, so the project is left unchanged.
			if (_editor == null)
			{
				return;
			}
			// Passes the editor's edited conversions to the project to replace its definitions.
			CurrentProject.UpdateEditedTypeConversionDefinitions(_editor.EditedTypeConversions);
		}
		#endregion
	}
}
