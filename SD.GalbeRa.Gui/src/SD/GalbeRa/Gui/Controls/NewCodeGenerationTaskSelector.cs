using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Button which offers the sources a new code generation cycle task can be added for: the project, the entity model and each derived
	/// model of the current project. Picking one sets SelectedItem and raises ItemClicked.
	/// </summary>
	internal class NewCodeGenerationTaskSelector : SimpleButton
	{
		#region Events
		/// <summary>
		/// Raised when the user has picked a source.
		/// </summary>
		public event EventHandler ItemClicked;
		#endregion

		#region Class Member Declarations
		private readonly ContextMenuStrip _sourcesMenu;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public NewCodeGenerationTaskSelector()
		{
			_sourcesMenu = new ContextMenuStrip();
			this.Text = "Add new task for...";
		}


		/// <summary>
		/// Shows the menu with the sources of the current project.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			_sourcesMenu.Items.Clear();
			AddSourceItem("Project", project);
			AddSourceItem("Entity model", project.EntityModel);
			foreach(var derivedModel in project.DerivedModels)
			{
				AddSourceItem(string.Format("Derived model '{0}'", derivedModel.Name), derivedModel);
			}
			_sourcesMenu.Show(this, 0, this.Height);
		}


		private void AddSourceItem(string text, object source)
		{
			var item = new ToolStripMenuItem(text) { Tag = source };
			item.Click += (s, e) =>
							{
								this.SelectedItem = ((ToolStripMenuItem)s).Tag;
								this.ItemClicked.RaiseEvent(this);
							};
			_sourcesMenu.Items.Add(item);
		}


		/// <summary>
		/// Releases the menu.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_sourcesMenu.Dispose();
			}
			base.Dispose(disposing);
		}


		/// <summary>
		/// Gets or sets the source picked: a Project, EntityModelGraph or DerivedModelDefinition instance, or null.
		/// </summary>
		public object SelectedItem { get; set; }
	}
}
