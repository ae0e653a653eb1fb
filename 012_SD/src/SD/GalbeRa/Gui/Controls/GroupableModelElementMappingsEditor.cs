using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the mappings of a groupable model element onto the relational model data, per database: the mappings are listed with the 
	/// fields mapped in each.
	/// </summary>
	internal class GroupableModelElementMappingsEditor : XtraUserControl
	{
		#region Class Member Declarations
		private GroupControl _mappingsGroupControl;
		private GridControl _mappingsGrid;
		private GridView _mappingsView;
		private GridControl _fieldMappingsGrid;
		private GridView _fieldMappingsView;
		private BindingSource _mappingsBindingSource;
		private BindingSource _fieldMappingsBindingSource;
		private SplitContainer _splitter;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public GroupableModelElementMappingsEditor()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Binds the mappings of the element specified to the editor.
		/// </summary>
		/// <param name="element">The element which mappings to show. Can be null.</param>
		internal void BindData(GroupableModelElement element)
		{
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			_mappingsBindingSource.DataSource = (element == null || project == null) ? new List<GroupableModelElementMapping>() : project.GetAllMappingsForGroupableModelElement(element, false);
			ShowFieldMappingsOfCurrentMapping();
		}


		/// <summary>
		/// Shows the field mappings of the current mapping. They're set, not chained onto the mappings' binding source: Mono's binding source
		/// chained onto another doesn't follow its current row, and read a row of a new list at the position in the old list (none) and threw.
		/// </summary>
		private void ShowFieldMappingsOfCurrentMapping()
		{
			var currentMapping = _mappingsBindingSource.Current as GroupableModelElementMapping;
			_fieldMappingsBindingSource.DataSource = currentMapping == null ? new List<FieldMapping>() : currentMapping.FieldMappings.ToList();
		}


		/// <summary>
		/// Makes the field mapping of the field specified the current field mapping.
		/// </summary>
		/// <param name="fieldToSelect">The field which mapping to select.</param>
		internal void SelectFieldMapping(object fieldToSelect)
		{
			var fieldMappings = _fieldMappingsBindingSource.List.Cast<FieldMapping>().ToList();
			int index = fieldMappings.FindIndex(m => Equals(m.MappedFieldInstance, fieldToSelect));
			if(index >= 0)
			{
				_fieldMappingsBindingSource.Position = index;
			}
		}


		private void InitializeComponent()
		{
			_mappingsGroupControl = new GroupControl();
			_splitter = new SplitContainer();
			_mappingsGrid = new GridControl();
			_mappingsView = new GridView();
			_fieldMappingsGrid = new GridControl();
			_fieldMappingsView = new GridView();
			// typed lists, so the grids' columns are made from the properties of the mappings also when there are none yet.
			_mappingsBindingSource = new BindingSource { DataSource = new List<GroupableModelElementMapping>() };
			_fieldMappingsBindingSource = new BindingSource { DataSource = new List<FieldMapping>() };
			_mappingsBindingSource.CurrentChanged += (s, e) => ShowFieldMappingsOfCurrentMapping();
			this.SuspendLayout();
			_mappingsGrid.Dock = DockStyle.Fill;
			_mappingsGrid.MainView = _mappingsView;
			_mappingsGrid.DataSource = _mappingsBindingSource;
			_mappingsGrid.ReadOnly = true;
			_mappingsView.GridControl = _mappingsGrid;
			_fieldMappingsGrid.Dock = DockStyle.Fill;
			_fieldMappingsGrid.MainView = _fieldMappingsView;
			_fieldMappingsGrid.DataSource = _fieldMappingsBindingSource;
			_fieldMappingsGrid.ReadOnly = true;
			_fieldMappingsView.GridControl = _fieldMappingsGrid;
			_splitter.Dock = DockStyle.Fill;
			_splitter.Orientation = Orientation.Horizontal;
			_splitter.Panel1.Controls.Add(_mappingsGrid);
			_splitter.Panel2.Controls.Add(_fieldMappingsGrid);
			_mappingsGroupControl.Controls.Add(_splitter);
			_mappingsGroupControl.Dock = DockStyle.Fill;
			_mappingsGroupControl.Text = "Mappings per database";
			this.Controls.Add(_mappingsGroupControl);
			this.Name = "GroupableModelElementMappingsEditor";
			this.Size = new System.Drawing.Size(500, 300);
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the caption of the group box around the mappings.
		/// </summary>
		internal string GroupBoxCaption
		{
			get { return _mappingsGroupControl.Text; }
			set { _mappingsGroupControl.Text = value; }
		}
		#endregion
	}
}
