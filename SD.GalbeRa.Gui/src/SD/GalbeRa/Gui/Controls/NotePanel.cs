using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Panel which shows a note for the user: an explanatory text on a light background.
	/// </summary>
	internal class NotePanel : PanelControl
	{
		#region Class Member Declarations
		private readonly Label _textLabel;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public NotePanel()
		{
			_textLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(4), BackColor = Color.FromArgb(255, 255, 225) };
			this.Controls.Add(_textLabel);
		}


		/// <summary>
		/// Gets or sets the text of the note.
		/// </summary>
		public string PanelText
		{
			get { return _textLabel.Text; }
			set { _textLabel.Text = value; }
		}


		/// <summary>
		/// Gets or sets the text of the note, like PanelText.
		/// </summary>
		public override string Text
		{
			get { return this.PanelText; }
			set { this.PanelText = value; }
		}
	}
}
