using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SD.GalbeRa.Importers.EdmxImporter
{
	/// <summary>
	/// Source locator of the EDMX importer: the .edmx file to import from. The import wizard edits its public properties (EDMXFilename) in its
	/// source grid; shown itself, it offers a text box with a browse button.
	/// </summary>
	public partial class SourceLocator : UserControl
	{
		/// <summary>
		/// CTor
		/// </summary>
		public SourceLocator()
		{
			InitializeComponent();
		}


		private void _browseButton_Click(object sender, EventArgs e)
		{
			using(var dialog = new OpenFileDialog() { Filter = "EDMX files (*.edmx)|*.edmx|All files (*.*)|*.*", FileName = this.EDMXFilename })
			{
				if(dialog.ShowDialog(this) == DialogResult.OK)
				{
					this.EDMXFilename = dialog.FileName;
				}
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets / sets the full path of the .edmx file to import from.
		/// </summary>
		[Description("The full path of the .edmx file to import from")]
		public string EDMXFilename
		{
			get { return _filenameTextBox.Text; }
			set { _filenameTextBox.Text = value ?? string.Empty; }
		}
		#endregion
	}
}
