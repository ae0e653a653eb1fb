using System.ComponentModel;
using System.Windows.Forms;

namespace SD.GalbeRa.Importers.ProjectImporter
{
	/// <summary>
	/// Source locator of the project importer: the project file to import the elements from. The import wizard edits its properties.
	/// </summary>
	public class SourceLocator : UserControl
	{
		/// <summary>
		/// Gets or sets the full path of the project file to import the elements from.
		/// </summary>
		[Description("The project file (.galberaj) to import the elements from")]
		public string ProjectFilename { get; set; }
	}
}
