using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Editor for properties which contain a folder name: shows the folder browser dialog, which starts in the folder currently set. 
	/// </summary>
	public class FolderNameEditor2 : UITypeEditor
	{
		/// <summary>
		/// Gets the editor style: a modal dialog.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}


		/// <summary>
		/// Lets the user pick a folder. Returns the folder picked, or the value passed in if the user cancelled.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using(var dialog = new FolderBrowserDialog())
			{
				dialog.ShowNewFolderButton = true;
				var currentFolder = value as string;
				if(!string.IsNullOrEmpty(currentFolder))
				{
					dialog.SelectedPath = currentFolder;
				}
				return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : value;
			}
		}
	}
}
