// Stand-in for ActiproSoftware.Products (the vendor's licence provider and product version dialog), built on Windows
// Forms. The stand-in controls check no licence: the licence provider only keeps the names of the assemblies it is
// told to look in; no key or licence is made or read.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace ActiproSoftware.Products
{
	/// <summary>Keeps the names of the assemblies that hold the licences of the vendor's controls.</summary>
	public static class ActiproLicenseProvider
	{
		private static readonly List<string> _hintAssemblyNames = new List<string>();

		public static void AddHintAssemblyName(string assemblyName)
		{
			lock(_hintAssemblyNames)
			{
				if(!_hintAssemblyNames.Contains(assemblyName))
				{
					_hintAssemblyNames.Add(assemblyName);
				}
			}
		}
	}
}


namespace ActiproSoftware.Products.Shared.Controls.ProductVersionDialog
{
	/// <summary>Dialog showing the name and version of this stand-in assembly.</summary>
	public class ProductVersionDialog : Form
	{
		public ProductVersionDialog()
		{
			AssemblyName assemblyName = typeof(ProductVersionDialog).Assembly.GetName();
			this.Text = "Product version";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Controls.Add(new Label { Text = assemblyName.Name + " " + assemblyName.Version, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
		}
	}
}
