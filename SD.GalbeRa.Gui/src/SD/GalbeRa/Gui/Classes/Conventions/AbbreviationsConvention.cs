using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Gui.Controls.Conventions;

namespace SD.GalbeRa.Gui.Classes.Conventions
{
	/// <summary>
	/// Convention for the abbreviations of the project, used in the construction of element names.
	/// </summary>
	internal class AbbreviationsConvention : ProjectSettingGroup
	{
		#region Class Member Declarations
		private DataTable _abbreviations;
		private AbbreviationsEditor _editor;
		#endregion


		#region Constructor
		internal AbbreviationsConvention(string groupName, Project currentProject, ProjectProperties propertiesClone)
			: base(groupName, currentProject, propertiesClone)
		{
		}
		#endregion


		#region Class Property And Method Overrides
		/// <summary>
		/// Returns the control to be hosted in the convention panel: the abbreviations of the properties clone in a table.
		/// </summary>
		public override Control GetEditControl()
		{
			if(_editor == null)
			{
				_abbreviations = new DataTable();
				_abbreviations.Columns.Add("Abbreviation");
				_abbreviations.Columns.Add("FullWord");
				foreach(var pair in ((ProjectProperties)PropertiesClone).Abbreviations)
				{
					_abbreviations.Rows.Add(pair.Key, pair.Value);
				}
				_editor = new AbbreviationsEditor(_abbreviations);
			}
			return _editor;
		}


		/// <summary>
		/// Sets the edited abbreviations on the properties clone, if the page was opened and they differ from the clone's.
		/// </summary>
		public override void FinalizeSettingChanges()
		{
			base.FinalizeSettingChanges();
			if(_editor == null)
			{
				return;
			}
			var abbreviations = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
			foreach(DataRow row in _abbreviations.Select("Abbreviation IS NOT NULL AND Abbreviation <> ''"))
			{
				abbreviations[(string)row["Abbreviation"]] = row["FullWord"] as string ?? string.Empty;
			}
			// set only when edited: another dictionary is another value of the setting, which changes the project.
			var current = ((ProjectProperties)PropertiesClone).Abbreviations;
			if((current == null) || (current.Count != abbreviations.Count) || abbreviations.Any(p => !current.TryGetValue(p.Key, out string fullWord) || (fullWord != p.Value)))
			{
				((ProjectProperties)PropertiesClone).Abbreviations = abbreviations;
			}
		}
		#endregion
	}
}
