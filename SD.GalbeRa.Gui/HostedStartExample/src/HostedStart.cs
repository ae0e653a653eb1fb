using System;
using System.Drawing;
using System.Windows.Forms;
using SD.GalbeRa.Gui;

namespace SD.GalbeRa.HostedStartExample
{
	/// <summary>
	/// Example of a host of the designer, as a hosting IDE is: it starts the designer through Program.StartFromVSNet with the program folder and
	/// puts the designer's main window into a form of its own. The designer does the rest, the licence check included.
	/// </summary>
	public static class HostedStart
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			var hostForm = new Form { Text = "GalbeRa (hosted)", ClientSize = new Size(1200, 800) };
			var designerMainWindow = Program.StartFromVSNet(AppDomain.CurrentDomain.BaseDirectory).DesignerMainWindow;
			// null if the designer didn't start, e.g. without a licence, which it has reported.
			if(designerMainWindow == null)
			{
				return;
			}
			designerMainWindow.EmbeddableWindowSurface.Dock = DockStyle.Fill;
			hostForm.Controls.Add(designerMainWindow.EmbeddableWindowSurface);
			// the main window loads when the form shows it (its load, the licence re-check included, runs once); no CallOnLoad here.
			Application.Run(hostForm);
		}
	}
}
