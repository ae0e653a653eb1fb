using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	/// <summary>
	/// Tab which views the loaded template bindings: per template bindings file its description and which template file is bound to which
	/// template ID per language. The file can be opened as XML in the text editor.
	/// </summary>
	public class TemplateBindingsViewer : XtraUserControl, IIconProvider
	{
		#region Class Member Declarations
		private ComboBoxEdit _templateBindingsComboBox;
		private MemoEdit _descriptionTextBox;
		private SimpleButton _editAsXmlButton;
		private BetterXtraGrid _bindingsGrid;
		private GridView _bindingsView;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public TemplateBindingsViewer()
		{
			InitializeComponent();
			this.Text = "Template Bindings Viewer";
			this.Icon = Resources.TemplateBindingsIcon_v5;
		}


		/// <summary>
		/// Shows the loaded template bindings and follows the refreshes of the code generation meta-data.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ContentRefreshed += CodeGenerationMetaDataStoreContentRefreshed;
			ShowLoadedTemplateBindings();
		}


		/// <summary>
		/// Fills the template bindings combo box with the loaded template bindings, keeping the selected one if it's still loaded.
		/// </summary>
		private void ShowLoadedTemplateBindings()
		{
			string selectedName = (_templateBindingsComboBox.SelectedItem as TemplateBindings)?.Name;
			var loadedBindings = CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.LoadedTemplateBindingsManager.KnownTemplateBindings.Values
													.OrderBy(b => b.Name).ToList();
			// the selection is shown once, also when it stays the same.
			_templateBindingsComboBox.SelectedIndexChanged -= _templateBindingsComboBox_SelectedIndexChanged;
			_templateBindingsComboBox.Properties.Items.Clear();
			_templateBindingsComboBox.Properties.Items.AddRange(loadedBindings);
			_templateBindingsComboBox.SelectedIndex = Math.Max(0, loadedBindings.FindIndex(b => b.Name == selectedName));
			_templateBindingsComboBox.SelectedIndexChanged += _templateBindingsComboBox_SelectedIndexChanged;
			ShowSelectedTemplateBindings();
		}


		/// <summary>
		/// Shows the description and the bindings of the selected template bindings.
		/// </summary>
		private void ShowSelectedTemplateBindings()
		{
			var selected = _templateBindingsComboBox.SelectedItem as TemplateBindings;
			_editAsXmlButton.Enabled = selected != null;
			_bindingsGrid.DataSource = selected?.GetReadOnlyTemplateIDFilenameList();
			_bindingsView.PopulateColumns();
			_descriptionTextBox.Text = selected == null ? string.Empty
								: string.Format("{0}{5}Precedence level: {1}{5}Frameworks: {2}{5}Platforms: {3}{5}File: {4}", selected.Description, selected.PrecedenceLevel,
												string.Join(", ", selected.SupportedFrameworks), string.Join(", ", selected.SupportedPlatforms), GetFilename(selected),
												Environment.NewLine);
		}


		/// <summary>
		/// Gets the full filename of the template bindings file of the template bindings specified.
		/// </summary>
		private static string GetFilename(TemplateBindings bindings)
		{
			return Path.Combine(bindings.RootFolder ?? string.Empty, bindings.FileName);
		}


		private void _templateBindingsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowSelectedTemplateBindings();
		}


		private void _editAsXmlButton_Click(object sender, EventArgs e)
		{
			if(_templateBindingsComboBox.SelectedItem is TemplateBindings selected)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformFileDropAction(new[] { GetFilename(selected) });
			}
		}


		private void CodeGenerationMetaDataStoreContentRefreshed(object sender, EventArgs e)
		{
			ShowLoadedTemplateBindings();
		}


		/// <summary>
		/// Detaches from the code generation meta-data.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				CoreStateSingleton.GetInstance().LoadedCodeGenerationMetaDataStore.ContentRefreshed -= CodeGenerationMetaDataStoreContentRefreshed;
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			var templateBindingsLabel = new LabelControl { Location = new Point(8, 11), Text = "Template bindings" };
			_templateBindingsComboBox = new ComboBoxEdit { Location = new Point(120, 8), Size = new Size(564, 20), Name = "_templateBindingsComboBox",
															Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			_templateBindingsComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			_templateBindingsComboBox.SelectedIndexChanged += _templateBindingsComboBox_SelectedIndexChanged;
			_editAsXmlButton = new SimpleButton { Location = new Point(692, 7), Size = new Size(100, 23), Text = "Edit as XML", Name = "_editAsXmlButton",
												  Anchor = AnchorStyles.Top | AnchorStyles.Right };
			_editAsXmlButton.Click += _editAsXmlButton_Click;
			_descriptionTextBox = new MemoEdit { Location = new Point(8, 36), Size = new Size(784, 90), Name = "_descriptionTextBox",
												 Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
			_descriptionTextBox.Properties.ReadOnly = true;
			_bindingsGrid = new BetterXtraGrid { Location = new Point(8, 134), Size = new Size(784, 358), Name = "_bindingsGrid",
												 Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right };
			_bindingsView = new GridView();
			_bindingsGrid.MainView = _bindingsView;
			_bindingsView.GridControl = _bindingsGrid;
			_bindingsView.OptionsBehavior.Editable = false;
			_bindingsView.OptionsView.ShowGroupPanel = false;
			this.Controls.AddRange(new Control[] { templateBindingsLabel, _templateBindingsComboBox, _editAsXmlButton, _descriptionTextBox, _bindingsGrid });
			this.Name = "TemplateBindingsViewer";
			this.Size = new Size(800, 500);
		}


		/// <summary>
		/// Gets the icon of this tab.
		/// </summary>
		public Image Icon { get; private set; }
	}
}
