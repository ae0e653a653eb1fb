/*
 * Holds one task's settings, filled by CommandLineParser from a positional argument list or a
 * -m/-a name=value string; every string starts empty, so a key that is never given reads as empty
 * rather than null.
 */
using System.Collections.Generic;

namespace SD.GalbeRa.Tools.CommandLineGenerator
{
	/// <summary>
	/// Class which holds the arguments for a specific preset, template group and language command line argument.
	/// </summary>
	public class CycleTaskCommandArgs
	{
		#region Members
		private List<string> _adHocTemplateSets;
		#endregion
		#region Class Construction
		public CycleTaskCommandArgs()
		{
			this.ModelName = string.Empty;
			this.RootNamespace = string.Empty;
			this.LanguageName = string.Empty;
			this.PlatformName = string.Empty;
			this.TemplateGroupName = string.Empty;
			this.PresetName = string.Empty;
			this.DestinationFolder = string.Empty;
			this.IsAdditionalTask = false;
		}
		#endregion

		#region Properties
		public string ModelName { get; set; }
		public string RootNamespace { get; set; }
		public string LanguageName { get; set; }
		public string PlatformName { get; set; }
		public string TemplateGroupName { get; set; }
		public string PresetName { get; set; }
		public string DestinationFolder { get; set; }
		/// <summary>
		/// When false, the parser replaces any earlier non-additional entry with the same
		/// ModelName; additional tasks are always appended.
		/// </summary>
		public bool IsAdditionalTask { get; set; }
		public List<string> AdHocTemplateSets
		{
			// The field can be null (a blank ad hoc value parses to null), so the getter hands
			// back a fresh empty list, and anything added to that list is not kept.
			get { return _adHocTemplateSets ?? new List<string>(); }
			set { _adHocTemplateSets = value; }
		}
		#endregion
	}
}
