using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Viewer of the inheritance hierarchy an entity is in: its supertypes down to the entity, and the subtypes below it.
	/// </summary>
	internal class InheritanceHierarchyInfoViewer : XtraUserControl
	{
		#region Class Member Declarations
		private readonly TreeView _hierarchyTreeView;
		private EntityDefinition _boundEntity;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public InheritanceHierarchyInfoViewer()
		{
			_hierarchyTreeView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
			this.Controls.Add(_hierarchyTreeView);
			this.Name = "InheritanceHierarchyInfoViewer";
		}


		/// <summary>
		/// Binds the entity which hierarchy to show.
		/// </summary>
		/// <param name="toBind">The entity. Can be null.</param>
		internal void BindData(EntityDefinition toBind)
		{
			_boundEntity = toBind;
			if(this.AlwaysCreateNewGroup)
			{
				_hierarchyTreeView.Nodes.Clear();
			}
		}


		/// <summary>
		/// Shows the hierarchy of the bound entity: the root supertype at the top, each subtype below its supertype. The bound entity is 
		/// selected.
		/// </summary>
		internal void VisualizeInheritanceGraph()
		{
			_hierarchyTreeView.BeginUpdate();
			try
			{
				_hierarchyTreeView.Nodes.Clear();
				var project = GuiStateSingleton.GetInstance().CurrentProject;
				if(_boundEntity == null || project == null)
				{
					return;
				}
				var superTypes = project.GetAllSuperTypesForEntities(new List<EntityDefinition> { _boundEntity }).ToList();
				var root = superTypes.LastOrDefault() ?? _boundEntity;
				_hierarchyTreeView.Nodes.Add(CreateNode(project, root, new HashSet<EntityDefinition>()));
				_hierarchyTreeView.ExpandAll();
			}
			finally
			{
				_hierarchyTreeView.EndUpdate();
			}
		}


		/// <summary>
		/// Creates the node of the entity with the nodes of its direct subtypes below it.
		/// </summary>
		private TreeNode CreateNode(ApplicationCore.ProjectClasses.Project project, EntityDefinition entity, HashSet<EntityDefinition> visited)
		{
			var node = new TreeNode(entity.FullName) { Tag = entity };
			if(entity == _boundEntity)
			{
				_hierarchyTreeView.SelectedNode = node;
				node.NodeFont = new System.Drawing.Font(_hierarchyTreeView.Font, System.Drawing.FontStyle.Bold);
			}
			if(!visited.Add(entity))
			{
				return node;
			}
			var allSubtypes = project.GetAllSubtypesForEntity(entity) ?? Enumerable.Empty<EntityDefinition>();
			var directSubtypes = allSubtypes.Where(s => project.GetAllSuperTypesForEntities(new List<EntityDefinition> { s }).FirstOrDefault() == entity);
			foreach(var subtype in directSubtypes.OrderBy(s => s.FullName))
			{
				node.Nodes.Add(CreateNode(project, subtype, visited));
			}
			return node;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets whether the shown hierarchy is cleared when another entity is bound, so it's only shown again when visualized.
		/// </summary>
		internal bool AlwaysCreateNewGroup { get; set; }
		#endregion
	}
}
