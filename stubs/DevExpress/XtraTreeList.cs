// Stand-in for the DevExpress TreeList control the designer uses (TreeList, TreeListNode(s), TreeListColumn, the node
// events, hit info and node operations), built on Windows Forms: TreeList is a TreeView. Nodes are kept as a model of
// TreeListNode objects, each shown by a TreeNode; a node's text is the value of its first visible column. Multi
// selection, the find filter, check boxes, lazy expansion (BeforeExpand), label editing of the first column and
// custom drawing of the node text are done on the TreeView. A tree bound to a data source (KeyFieldName /
// ParentFieldName) builds its nodes from the rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
	public enum FilterMode { Default, Matches, ParentBranch }
	public enum TreeListState { Regular, Editing }
	public enum HitInfoType { None, Empty, Cell, ExpandButton, StateImage, Row }
	public enum DrawFocusRectStyle { None, RowFocus }
	public enum ShowButtonModeEnum { Default, ShowAlways }
	public enum TreeListBestFitNodes { Visible, Display, All }
	public enum DefaultNodeCheckBoxStyle { Default, Check }

	#region options
	public class TreeListOptionsBehavior
	{
		public bool Editable { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool PopulateServiceColumns { get; set; }
		public bool AllowRecursiveNodeChecking { get; set; }
		public bool EnableFiltering { get; set; }
		public bool ExpandNodesOnIncrementalSearch { get; set; }
	}

	public class TreeListOptionsSelection
	{
		public bool MultiSelect { get; set; }
		public bool EnableAppearanceFocusedCell { get; set; } = true;
		public bool SelectNodesOnRightClick { get; set; }
		public bool KeepSelectedOnClick { get; set; }
		public bool EnableAppearanceFocusedRow { get; set; } = true;
	}

	public class TreeListOptionsView
	{
		internal event EventHandler Changed;
		private bool _showCheckBoxes;
		private DefaultNodeCheckBoxStyle _checkBoxStyle;

		public bool ShowColumns { get; set; } = true;
		public bool ShowHorzLines { get; set; } = true;
		public bool ShowVertLines { get; set; } = true;
		public bool ShowIndicator { get; set; } = true;
		public bool AutoWidth { get; set; } = true;
		public TreeListBestFitNodes BestFitNodes { get; set; }
		/// <summary>Check: every node shows a check box, as with ShowCheckBoxes.</summary>
		public DefaultNodeCheckBoxStyle CheckBoxStyle { get { return _checkBoxStyle; } set { _checkBoxStyle = value; this.Changed?.Invoke(this, EventArgs.Empty); } }
		public DrawFocusRectStyle FocusRectStyle { get; set; }
		public bool ShowCheckBoxes { get { return _showCheckBoxes; } set { _showCheckBoxes = value; this.Changed?.Invoke(this, EventArgs.Empty); } }
	}

	public class TreeListOptionsFilter
	{
		public FilterMode FilterMode { get; set; }
	}

	public class TreeListOptionsFind
	{
		public bool ExpandNodesOnIncrementalSearch { get; set; }
	}

	public class TreeListOptionsNavigation
	{
		public bool AutoMoveRowFocus { get; set; }
	}
	#endregion

	#region event arguments
	public class NodeEventArgs : EventArgs
	{
		public NodeEventArgs(TreeListNode node)
		{
			this.Node = node;
		}

		public TreeListNode Node { get; private set; }
	}

	public delegate void NodeEventHandler(object sender, NodeEventArgs e);

	public class BeforeExpandEventArgs : NodeEventArgs
	{
		public BeforeExpandEventArgs(TreeListNode node) : base(node)
		{
			this.CanExpand = true;
		}

		public bool CanExpand { get; set; }
	}

	public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);

	public class FocusedNodeChangedEventArgs : NodeEventArgs
	{
		public FocusedNodeChangedEventArgs(TreeListNode node) : base(node)
		{
		}
	}

	public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

	public class CheckNodeEventArgs : NodeEventArgs
	{
		public CheckNodeEventArgs(TreeListNode node) : base(node)
		{
		}
	}

	public delegate void CheckNodeEventHandler(object sender, CheckNodeEventArgs e);

	public class CellValueChangedEventArgs : NodeEventArgs
	{
		public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node)
		{
			this.Column = column;
			this.Value = value;
		}

		public TreeListColumn Column { get; private set; }
		public object Value { get; private set; }
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class CompareNodeValuesEventArgs : EventArgs
	{
	}

	public delegate void CompareNodeValuesEventHandler(object sender, CompareNodeValuesEventArgs e);

	/// <summary>Draws on the graphics of a custom draw event.</summary>
	public class GraphicsCache
	{
		internal GraphicsCache(Graphics graphics)
		{
			this.Graphics = graphics;
		}

		public Graphics Graphics { get; private set; }

		public void DrawRectangle(Rectangle bounds, Color color, int thickness)
		{
			using(Pen pen = new Pen(color, thickness))
			{
				this.Graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width - thickness, bounds.Height - thickness);
			}
		}
	}

	public class CustomDrawNodeCellEventArgs : EventArgs
	{
		internal CustomDrawNodeCellEventArgs(TreeListNode node, TreeListColumn column, Rectangle bounds, Graphics graphics)
		{
			this.Node = node;
			this.Column = column;
			this.Bounds = bounds;
			this.Cache = new GraphicsCache(graphics);
			this.Appearance = new AppearanceObject();
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public Rectangle Bounds { get; private set; }
		public GraphicsCache Cache { get; private set; }
		public AppearanceObject Appearance { get; private set; }
		public bool Handled { get; set; }
	}

	public delegate void CustomDrawNodeCellEventHandler(object sender, CustomDrawNodeCellEventArgs e);
	#endregion

	/// <summary>What is at a point of a tree list.</summary>
	public class TreeListHitInfo
	{
		internal TreeListHitInfo(TreeListNode node, TreeListColumn column, HitInfoType hitInfoType)
		{
			this.Node = node;
			this.Column = column;
			this.HitInfoType = hitInfoType;
		}

		public TreeListNode Node { get; private set; }
		public TreeListColumn Column { get; private set; }
		public HitInfoType HitInfoType { get; private set; }
	}

	/// <summary>The selected nodes of a tree list. Changes raise the tree's SelectionChanged.</summary>
	public class TreeListMultiSelection : IEnumerable<TreeListNode>
	{
		private readonly TreeList _owner;
		private readonly List<TreeListNode> _nodes;

		internal TreeListMultiSelection(TreeList owner)
		{
			_owner = owner;
			_nodes = new List<TreeListNode>();
		}

		public int Count { get { return _nodes.Count; } }
		public TreeListNode this[int index] { get { return _nodes[index]; } }
		public bool Contains(TreeListNode node) { return _nodes.Contains(node); }

		/// <summary>Selects the node. In single selection mode it replaces the selected node. A node added to an empty selection is focused too.</summary>
		public void Add(TreeListNode node)
		{
			if((node == null) || _nodes.Contains(node) || (node.TreeList != _owner))
			{
				return;
			}
			bool wasEmpty = _nodes.Count == 0;
			if(!_owner.OptionsSelection.MultiSelect)
			{
				SetWithoutNotify(new[] { node });
			}
			else
			{
				_nodes.Add(node);
				_owner.UpdateNodeLook(node);
			}
			if(wasEmpty || !_owner.OptionsSelection.MultiSelect)
			{
				_owner.SetFocusedNodeKeepSelection(node);
			}
			_owner.RaiseSelectionChanged();
		}

		public void Remove(TreeListNode node)
		{
			if(_nodes.Remove(node))
			{
				_owner.UpdateNodeLook(node);
				_owner.RaiseSelectionChanged();
			}
		}

		public void Clear()
		{
			if(_nodes.Count == 0)
			{
				return;
			}
			SetWithoutNotify(new TreeListNode[0]);
			_owner.RaiseSelectionChanged();
		}

		/// <summary>Makes the nodes specified the selection.</summary>
		public void Set(IEnumerable<TreeListNode> nodes)
		{
			SetWithoutNotify(nodes);
			_owner.RaiseSelectionChanged();
		}

		internal void SetWithoutNotify(IEnumerable<TreeListNode> nodes)
		{
			List<TreeListNode> old = new List<TreeListNode>(_nodes);
			_nodes.Clear();
			_nodes.AddRange(nodes.Where(n => (n != null) && (n.TreeList == _owner)).Distinct());
			foreach(var node in old.Union(_nodes))
			{
				_owner.UpdateNodeLook(node);
			}
		}

		/// <summary>Drops the nodes that are no longer in the tree; returns true if any was dropped.</summary>
		internal bool RemoveDetached()
		{
			return _nodes.RemoveAll(n => n.TreeList != _owner) > 0;
		}

		public IEnumerator<TreeListNode> GetEnumerator() { return _nodes.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	/// <summary>Visits the nodes of a tree list.</summary>
	public class TreeListNodesIterator
	{
		private readonly TreeList _owner;

		internal TreeListNodesIterator(TreeList owner)
		{
			_owner = owner;
		}

		/// <summary>Executes the operation on every node, depth first.</summary>
		public void DoOperation(TreeListOperation operation)
		{
			foreach(TreeListNode node in TreeList.AllNodes(_owner.Nodes))
			{
				operation.Execute(node);
			}
		}
	}

	/// <summary>A tree of nodes with columns of values, shown on a TreeView.</summary>
	public class TreeList : TreeView, ISupportInitialize
	{
		#region Class Member Declarations
		private readonly TreeListNodes _nodes;
		private TreeListNode _focusedNode;
		private object _stateImageList, _selectImageList;
		private int _unboundLoadCounter;
		private bool _suppressViewEvents;
		private string _findFilterText = string.Empty;
		private object _dataSource;
		private CurrencyManager _boundList;
		private int _nextNodeId;
		private BorderStyles _borderStyle;
		#endregion

		#region Events
		public new event BeforeExpandEventHandler BeforeExpand;
		public new event NodeEventHandler AfterExpand;
		public new event NodeEventHandler AfterCollapse;
		public event CheckNodeEventHandler BeforeCheckNode;
		public event NodeEventHandler AfterCheckNode;
		public event FocusedNodeChangedEventHandler FocusedNodeChanged;
		public event NodeEventHandler AfterFocusNode;
		public event EventHandler SelectionChanged;
		public event CellValueChangedEventHandler CellValueChanged;
		public event CustomDrawNodeCellEventHandler CustomDrawNodeCell;
		/// <summary>
		/// This stub never raises CompareNodeValues because it does no sorting. DevExpress raises
		/// it while it sorts nodes by a column.
		/// </summary>
		public event CompareNodeValuesEventHandler CompareNodeValues;
		public event EventHandler Load;
		#endregion

		public TreeList()
		{
			_nodes = new TreeListNodes(this, null);
			this.Columns = new TreeListColumnCollection(this);
			this.Selection = new TreeListMultiSelection(this);
			this.NodesIterator = new TreeListNodesIterator(this);
			this.RepositoryItems = new RepositoryItemCollection();
			this.LookAndFeel = new UserLookAndFeel(this);
			this.OptionsBehavior = new TreeListOptionsBehavior();
			this.OptionsSelection = new TreeListOptionsSelection();
			this.OptionsView = new TreeListOptionsView();
			this.OptionsView.Changed += (s, e) => base.CheckBoxes = this.OptionsView.ShowCheckBoxes || (this.OptionsView.CheckBoxStyle == DefaultNodeCheckBoxStyle.Check);
			this.OptionsFilter = new TreeListOptionsFilter();
			this.OptionsFind = new TreeListOptionsFind();
			this.OptionsNavigation = new TreeListOptionsNavigation();
			this.HideSelection = false;
			this.FullRowSelect = false;
			this.DrawMode = TreeViewDrawMode.OwnerDrawText;
			this.State = TreeListState.Regular;
		}

		#region Properties
		public new TreeListNodes Nodes { get { return _nodes; } }
		public TreeListColumnCollection Columns { get; private set; }
		public TreeListMultiSelection Selection { get; private set; }
		public TreeListNodesIterator NodesIterator { get; private set; }
		public RepositoryItemCollection RepositoryItems { get; private set; }
		public UserLookAndFeel LookAndFeel { get; private set; }
		public TreeListOptionsBehavior OptionsBehavior { get; private set; }
		public TreeListOptionsSelection OptionsSelection { get; private set; }
		public TreeListOptionsView OptionsView { get; private set; }
		public TreeListOptionsFilter OptionsFilter { get; private set; }
		public TreeListOptionsFind OptionsFind { get; private set; }
		public TreeListOptionsNavigation OptionsNavigation { get; private set; }
		public TreeListState State { get; private set; }
		public ShowButtonModeEnum ShowButtonMode { get; set; }
		public DefaultBoolean UseDirectXPaint { get; set; }
		public bool BestFitVisibleOnly { get; set; }
		public object MenuManager { get; set; }
		public string KeyFieldName { get; set; } = "ID";
		public string ParentFieldName { get; set; } = "ParentID";
		public string ImageIndexFieldName { get; set; } = "ImageIndex";

		public new BorderStyles BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				_borderStyle = value;
				base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
			}
		}

		/// <summary>The images of the nodes' StateImageIndex (an ImageCollection or an ImageList).</summary>
		public new object StateImageList
		{
			get { return _stateImageList; }
			set { _stateImageList = value; this.ApplyImageList(); }
		}

		/// <summary>The images of the nodes' ImageIndex (an ImageCollection or an ImageList).</summary>
		public object SelectImageList
		{
			get { return _selectImageList; }
			set { _selectImageList = value; this.ApplyImageList(); }
		}

		/// <summary>The focused node: the TreeView's selected node.</summary>
		public TreeListNode FocusedNode
		{
			get { return _focusedNode; }
			set { this.SetFocusedNode(value); }
		}

		/// <summary>The rows the nodes are built from (with KeyFieldName and ParentFieldName), or null for an unbound tree.</summary>
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				_dataSource = value;
				this.BindDataSource();
			}
		}
		#endregion


		/// <summary>Binds the data source through the tree's binding context, which a tree gets once it's placed in a form: till then it has no nodes.</summary>
		private void BindDataSource()
		{
			if(_boundList != null)
			{
				_boundList.ListChanged -= BoundList_ListChanged;
			}
			_boundList = (_dataSource == null) || (this.BindingContext == null) ? null : (CurrencyManager)this.BindingContext[_dataSource];
			if(_boundList != null)
			{
				_boundList.ListChanged += BoundList_ListChanged;
			}
			this.BuildBoundNodes();
		}


		protected override void OnBindingContextChanged(EventArgs e)
		{
			base.OnBindingContextChanged(e);
			if(_dataSource != null)
			{
				this.BindDataSource();
			}
		}

		#region Node management
		/// <summary>Creates a node with the values specified (an object[] of column values, or one value) under the parent (null: a root node).</summary>
		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
		{
			TreeListNode toReturn = new TreeListNode(_nextNodeId++, nodeData as object[] ?? new[] { nodeData }) { Tag = tag };
			(parentNode == null ? _nodes : parentNode.Nodes).Add(toReturn);
			return toReturn;
		}

		public TreeListNode AppendNode(object nodeData, TreeListNode parentNode)
		{
			return this.AppendNode(nodeData, parentNode, null);
		}

		/// <summary>Moves the node to the index specified within its parent's nodes.</summary>
		public void SetNodeIndex(TreeListNode node, int index)
		{
			TreeListNodes owner = node?.Owner;
			if(owner == null)
			{
				return;
			}
			owner.MoveTo(node, index);
		}

		/// <summary>Moves the node (with its children) to the end of the destination's nodes (null: the root nodes).</summary>
		public void MoveNode(TreeListNode sourceNode, TreeListNode destinationNode)
		{
			if((sourceNode == null) || (sourceNode == destinationNode))
			{
				return;
			}
			TreeListNodes target = destinationNode == null ? _nodes : destinationNode.Nodes;
			sourceNode.Owner?.Remove(sourceNode);
			target.Add(sourceNode);
		}

		/// <summary>Moves the nodes to the destination's nodes, starting at the index specified.</summary>
		public void MoveNodes(List<TreeListNode> nodes, TreeListNode destinationNode, bool modifySource, int index)
		{
			TreeListNodes target = destinationNode == null ? _nodes : destinationNode.Nodes;
			int position = Math.Max(0, Math.Min(index, target.Count));
			foreach(TreeListNode node in nodes)
			{
				node.Owner?.Remove(node);
				target.Insert(Math.Min(position, target.Count), node);
				position++;
			}
		}

		/// <summary>Removes all nodes.</summary>
		public void ClearNodes()
		{
			this.OnClearNodes(_nodes);
			this.BeginUpdate();
			_nodes.ClearItems();
			this.EndUpdate();
			this.OnClearNodesComplete(_nodes);
		}

		protected virtual void OnClearNodes(TreeListNodes nodes)
		{
		}

		protected virtual void OnClearNodesComplete(TreeListNodes nodes)
		{
		}

		public TreeListNode FindNode(Predicate<TreeListNode> match)
		{
			return AllNodes(_nodes).FirstOrDefault(n => match(n));
		}

		public void SetNodeCheckState(TreeListNode node, CheckState state, bool setChildren)
		{
			if(node == null)
			{
				return;
			}
			node.CheckState = state;
			if(setChildren)
			{
				foreach(TreeListNode child in node.Nodes)
				{
					this.SetNodeCheckState(child, state, true);
				}
			}
		}

		/// <summary>Expands the parents of the node and scrolls it into view.</summary>
		public void MakeNodeVisible(TreeListNode node)
		{
			if((node == null) || (node.TreeList != this))
			{
				return;
			}
			for(TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
			{
				parent.Expanded = true;
			}
			node.ViewNode?.EnsureVisible();
		}

		public new void ExpandAll()
		{
			this.BeginUpdate();
			foreach(TreeListNode node in _nodes.ToList())
			{
				node.ExpandAll();
			}
			this.EndUpdate();
		}

		public void BeginUnboundLoad()
		{
			if(_unboundLoadCounter++ == 0)
			{
				this.BeginUpdate();
			}
		}

		public void EndUnboundLoad()
		{
			if(_unboundLoadCounter > 0 && --_unboundLoadCounter == 0)
			{
				this.EndUpdate();
			}
		}

		public void BeginDelete() { this.BeginUnboundLoad(); }
		public void EndDelete() { this.EndUnboundLoad(); }

		/// <summary>Columns of a tree view need no sizing: the node text takes the width it needs.</summary>
		public void BestFitColumns()
		{
		}

		/// <summary>Ends the editing of a cell (the node label), keeping the new value.</summary>
		public void PostEditor()
		{
			if(this.State == TreeListState.Editing)
			{
				this.SelectedNode?.EndEdit(false);
			}
		}

		public TreeListHitInfo CalcHitInfo(Point point)
		{
			TreeViewHitTestInfo info = this.HitTest(point);
			TreeListNode node = info.Node?.Tag as TreeListNode;
			HitInfoType type = HitInfoType.None;
			switch(info.Location)
			{
				case TreeViewHitTestLocations.Label:
				case TreeViewHitTestLocations.Image:
					type = HitInfoType.Cell;
					break;
				case TreeViewHitTestLocations.PlusMinus:
					type = HitInfoType.ExpandButton;
					break;
				case TreeViewHitTestLocations.StateImage:
					type = HitInfoType.StateImage;
					break;
				case TreeViewHitTestLocations.Indent:
				case TreeViewHitTestLocations.RightOfLabel:
					type = node == null ? HitInfoType.Empty : HitInfoType.Row;
					break;
				default:
					type = node == null ? HitInfoType.Empty : HitInfoType.None;
					break;
			}
			// Here the hit info's Column is always the first visible column, wherever the point
			// lies. DevExpress gives the column under the point.
			return new TreeListHitInfo(node, this.GetFirstVisibleColumn(), type);
		}

		/// <summary>Focuses the node: makes it the TreeView's selected node and, when not multi-selecting, the selection.</summary>
		public void SetFocusedNode(TreeListNode node)
		{
			if((node != null) && (node.TreeList != this))
			{
				return;
			}
			if(node != null)
			{
				this.Selection.SetWithoutNotify(new[] { node });
			}
			this.SetFocusedNodeKeepSelection(node);
			this.RaiseSelectionChanged();
		}
		#endregion

		#region Find filter
		/// <summary>Shows only the nodes whose text holds the text specified (with their parents); an empty text shows all nodes.</summary>
		internal void ApplyFindFilter(string text)
		{
			text = text ?? string.Empty;
			if(text == _findFilterText)
			{
				return;
			}
			_findFilterText = text;
			this.RebuildView();
		}

		private bool IsFilterActive { get { return _findFilterText.Length > 0; } }

		private bool PassesFilter(TreeListNode node)
		{
			if(!this.IsFilterActive)
			{
				return true;
			}
			if(node.GetDisplayText().IndexOf(_findFilterText, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
			return node.Nodes.Any(PassesFilter);
		}
		#endregion

		#region View (TreeView) synchronisation
		internal static IEnumerable<TreeListNode> AllNodes(TreeListNodes nodes)
		{
			foreach(TreeListNode node in nodes.ToList())
			{
				yield return node;
				foreach(TreeListNode child in AllNodes(node.Nodes))
				{
					yield return child;
				}
			}
		}

		/// <summary>Shows the node (and its children) that was just added to a node collection of this tree.</summary>
		internal void OnNodeAdded(TreeListNodes owner, TreeListNode node, int index)
		{
			if(this.IsFilterActive)
			{
				this.RebuildView();
				return;
			}
			TreeNodeCollection viewCollection = owner.ParentNode == null ? base.Nodes : owner.ParentNode.ViewNode?.Nodes;
			if(viewCollection == null)
			{
				return;
			}
			TreeNode viewNode = this.CreateViewNode(node);
			viewCollection.Insert(Math.Min(index, viewCollection.Count), viewNode);
			this.ApplyExpandedState(owner.ParentNode);
			foreach(TreeListNode added in new[] { node }.Concat(AllNodes(node.Nodes)))
			{
				this.ApplyExpandedState(added);
				if(added == _focusedNode)
				{
					bool old = _suppressViewEvents;
					_suppressViewEvents = true;
					base.SelectedNode = added.ViewNode;
					_suppressViewEvents = old;
				}
			}
		}

		internal TreeNodeCollection GetViewRootNodes()
		{
			return base.Nodes;
		}

		/// <summary>Removes the view of a node that left this tree; drops it from the selection and the focus.</summary>
		internal void OnNodeRemoved(TreeListNode node)
		{
			this.RemoveViewNodes(node);
			bool selectionChanged = this.Selection.RemoveDetached();
			if((_focusedNode != null) && (_focusedNode.TreeList != this))
			{
				TreeListNode old = _focusedNode;
				_focusedNode = null;
				this.FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(null));
			}
			if(selectionChanged)
			{
				this.RaiseSelectionChanged();
			}
		}

		internal void RemoveViewNodes(TreeListNode node)
		{
			if(node.ViewNode != null)
			{
				bool old = _suppressViewEvents;
				_suppressViewEvents = true;
				node.ViewNode.Remove();
				_suppressViewEvents = old;
			}
			foreach(TreeListNode current in new[] { node }.Concat(AllNodes(node.Nodes)))
			{
				current.ViewNode = null;
			}
		}

		private TreeNode CreateViewNode(TreeListNode node)
		{
			TreeNode toReturn = new TreeNode(node.GetDisplayText()) { Tag = node };
			node.ViewNode = toReturn;
			this.ApplyNodeLook(node);
			foreach(TreeListNode child in node.Nodes)
			{
				if(this.PassesFilter(child))
				{
					toReturn.Nodes.Add(this.CreateViewNode(child));
				}
			}
			return toReturn;
		}

		/// <summary>Rebuilds all TreeNodes from the node model (after a filter change).</summary>
		private void RebuildView()
		{
			bool old = _suppressViewEvents;
			_suppressViewEvents = true;
			this.BeginUpdate();
			try
			{
				foreach(TreeListNode node in AllNodes(_nodes))
				{
					node.ViewNode = null;
				}
				base.Nodes.Clear();
				foreach(TreeListNode node in _nodes)
				{
					if(this.PassesFilter(node))
					{
						base.Nodes.Add(this.CreateViewNode(node));
					}
				}
				foreach(TreeListNode node in AllNodes(_nodes))
				{
					if(this.IsFilterActive && (node.ViewNode != null) && (node.ViewNode.Nodes.Count > 0))
					{
						node.ViewNode.Expand();
					}
					else
					{
						this.ApplyExpandedState(node);
					}
				}
				if(_focusedNode?.ViewNode != null)
				{
					base.SelectedNode = _focusedNode.ViewNode;
				}
			}
			finally
			{
				this.EndUpdate();
				_suppressViewEvents = old;
			}
		}

		internal void ApplyExpandedState(TreeListNode node)
		{
			if((node?.ViewNode == null) || (node.ViewNode.IsExpanded == node.ExpandedState))
			{
				return;
			}
			bool old = _suppressViewEvents;
			_suppressViewEvents = true;
			if(node.ExpandedState)
			{
				node.ViewNode.Expand();
			}
			else
			{
				node.ViewNode.Collapse(true);
			}
			_suppressViewEvents = old;
		}

		/// <summary>Expands or collapses the node, raising BeforeExpand / AfterExpand / AfterCollapse.</summary>
		internal void SetNodeExpanded(TreeListNode node, bool expanded)
		{
			if(node.ExpandedState == expanded)
			{
				return;
			}
			if(expanded)
			{
				var args = new BeforeExpandEventArgs(node);
				this.BeforeExpand?.Invoke(this, args);
				if(!args.CanExpand)
				{
					return;
				}
			}
			node.ExpandedState = expanded;
			this.ApplyExpandedState(node);
			if(expanded)
			{
				this.AfterExpand?.Invoke(this, new NodeEventArgs(node));
			}
			else
			{
				this.AfterCollapse?.Invoke(this, new NodeEventArgs(node));
			}
		}

		/// <summary>Updates the text, image, check state and selection colors of the node's TreeNode.</summary>
		internal void ApplyNodeLook(TreeListNode node)
		{
			TreeNode viewNode = node?.ViewNode;
			if(viewNode == null)
			{
				return;
			}
			string text = node.GetDisplayText();
			if(viewNode.Text != text)
			{
				viewNode.Text = text;
			}
			// This stub shows one image per node: StateImageIndex once a state image list is set,
			// otherwise ImageIndex. DevExpress shows the select image and the state image side by
			// side.
			int imageIndex = _stateImageList != null ? node.StateImageIndex : node.ImageIndex;
			if(viewNode.ImageIndex != imageIndex)
			{
				viewNode.ImageIndex = imageIndex;
				viewNode.SelectedImageIndex = imageIndex;
			}
			bool isChecked = node.CheckState != CheckState.Unchecked;
			if(viewNode.Checked != isChecked)
			{
				bool old = _suppressViewEvents;
				_suppressViewEvents = true;
				viewNode.Checked = isChecked;
				_suppressViewEvents = old;
			}
			this.UpdateNodeLook(node);
		}

		/// <summary>Gives a selected node (other than the focused one, which the TreeView draws itself) the selection colors.</summary>
		internal void UpdateNodeLook(TreeListNode node)
		{
			TreeNode viewNode = node?.ViewNode;
			if(viewNode == null)
			{
				return;
			}
			bool showSelected = this.Selection.Contains(node) && (node != _focusedNode);
			viewNode.BackColor = showSelected ? SystemColors.Highlight : Color.Empty;
			viewNode.ForeColor = showSelected ? SystemColors.HighlightText : Color.Empty;
		}

		private void ApplyImageList()
		{
			this.ImageList = ImageCollection.ToImageList(_stateImageList ?? _selectImageList);
			foreach(TreeListNode node in AllNodes(_nodes))
			{
				this.ApplyNodeLook(node);
			}
		}

		internal void SetFocusedNodeKeepSelection(TreeListNode node)
		{
			TreeListNode old = _focusedNode;
			if(old == node)
			{
				return;
			}
			_focusedNode = node;
			bool oldSuppress = _suppressViewEvents;
			_suppressViewEvents = true;
			base.SelectedNode = node?.ViewNode;
			_suppressViewEvents = oldSuppress;
			this.UpdateNodeLook(old);
			this.UpdateNodeLook(node);
			this.FocusedNodeChanged?.Invoke(this, new FocusedNodeChangedEventArgs(node));
			if(node != null)
			{
				this.AfterFocusNode?.Invoke(this, new NodeEventArgs(node));
			}
		}

		internal void RaiseSelectionChanged()
		{
			this.OnSelectionChanged();
		}

		protected virtual void OnSelectionChanged()
		{
			this.SelectionChanged?.Invoke(this, EventArgs.Empty);
		}

		internal void RaiseCellValueChanged(TreeListNode node, TreeListColumn column, object value)
		{
			this.CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(node, column, value));
		}

		internal TreeListColumn GetFirstVisibleColumn()
		{
			return this.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).FirstOrDefault() ?? (this.Columns.Count > 0 ? this.Columns[0] : null);
		}
		#endregion

		#region Data binding
		private void BoundList_ListChanged(object sender, ListChangedEventArgs e)
		{
			if(e.ListChangedType == ListChangedType.ItemChanged)
			{
				this.RefreshBoundValues();
				return;
			}
			this.BuildBoundNodes();
		}

		/// <summary>Builds the nodes from the rows of the data source: a row is a child of the row whose KeyFieldName value equals its ParentFieldName value.</summary>
		private void BuildBoundNodes()
		{
			this.BeginUnboundLoad();
			try
			{
				_nodes.ClearItems();
				if(_boundList == null)
				{
					return;
				}
				PropertyDescriptorCollection properties = _boundList.GetItemProperties();
				PropertyDescriptor keyProperty = properties.Find(this.KeyFieldName, true);
				PropertyDescriptor parentProperty = properties.Find(this.ParentFieldName, true);
				PropertyDescriptor imageProperty = properties.Find(this.ImageIndexFieldName, true);
				var nodePerKey = new Dictionary<object, TreeListNode>();
				var parentKeyPerNode = new List<Tuple<TreeListNode, object>>();
				foreach(object row in _boundList.List)
				{
					TreeListNode node = new TreeListNode(_nextNodeId++, this.GetRowValues(row, properties)) { Tag = row, BoundRow = row };
					if(imageProperty != null)
					{
						node.ImageIndex = Convert.ToInt32(imageProperty.GetValue(row) ?? -1);
					}
					object key = keyProperty?.GetValue(row);
					if(key != null)
					{
						nodePerKey[key] = node;
					}
					parentKeyPerNode.Add(Tuple.Create(node, parentProperty?.GetValue(row)));
				}
				foreach(var pair in parentKeyPerNode)
				{
					TreeListNode parent;
					if((pair.Item2 != null) && nodePerKey.TryGetValue(pair.Item2, out parent) && (parent != pair.Item1))
					{
						parent.Nodes.Add(pair.Item1);
					}
					else
					{
						_nodes.Add(pair.Item1);
					}
				}
			}
			finally
			{
				this.EndUnboundLoad();
			}
		}

		private object[] GetRowValues(object row, PropertyDescriptorCollection properties)
		{
			return this.Columns.Select(c => properties.Find(c.FieldName ?? string.Empty, true)?.GetValue(row)).ToArray();
		}

		private void RefreshBoundValues()
		{
			PropertyDescriptorCollection properties = _boundList.GetItemProperties();
			foreach(TreeListNode node in AllNodes(_nodes).Where(n => n.BoundRow != null))
			{
				node.SetValues(this.GetRowValues(node.BoundRow, properties));
			}
		}

		/// <summary>Writes a cell value back to the bound row of the node.</summary>
		internal void WriteBoundValue(TreeListNode node, TreeListColumn column, object value)
		{
			if((node.BoundRow == null) || (_boundList == null) || (column == null))
			{
				return;
			}
			PropertyDescriptor property = _boundList.GetItemProperties().Find(column.FieldName ?? string.Empty, true);
			if((property != null) && !property.IsReadOnly)
			{
				property.SetValue(node.BoundRow, value);
			}
		}
		#endregion

		#region TreeView event handling
		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(_suppressViewEvents || (node == null) || node.ExpandedState)
			{
				return;
			}
			var args = new BeforeExpandEventArgs(node);
			this.BeforeExpand?.Invoke(this, args);
			e.Cancel = !args.CanExpand;
		}

		protected override void OnAfterExpand(TreeViewEventArgs e)
		{
			base.OnAfterExpand(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(_suppressViewEvents || (node == null) || node.ExpandedState)
			{
				return;
			}
			node.ExpandedState = true;
			this.AfterExpand?.Invoke(this, new NodeEventArgs(node));
		}

		protected override void OnAfterCollapse(TreeViewEventArgs e)
		{
			base.OnAfterCollapse(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(_suppressViewEvents || (node == null) || !node.ExpandedState)
			{
				return;
			}
			node.ExpandedState = false;
			this.AfterCollapse?.Invoke(this, new NodeEventArgs(node));
		}

		protected override void OnBeforeCheck(TreeViewCancelEventArgs e)
		{
			base.OnBeforeCheck(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(_suppressViewEvents || (node == null))
			{
				return;
			}
			this.BeforeCheckNode?.Invoke(this, new CheckNodeEventArgs(node));
		}

		protected override void OnAfterCheck(TreeViewEventArgs e)
		{
			base.OnAfterCheck(e);
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(_suppressViewEvents || (node == null))
			{
				return;
			}
			CheckState newState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked;
			if(this.OptionsBehavior.AllowRecursiveNodeChecking)
			{
				this.SetNodeCheckState(node, newState, true);
			}
			else
			{
				node.CheckState = newState;
			}
			this.AfterCheckNode?.Invoke(this, new NodeEventArgs(node));
		}

		/// <summary>A node selected in the TreeView (by keyboard or mouse) becomes the focused node and the selection.</summary>
		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			base.OnAfterSelect(e);
			if(_suppressViewEvents)
			{
				return;
			}
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if(node == _focusedNode)
			{
				return;
			}
			bool extend = this.OptionsSelection.MultiSelect && ((Control.ModifierKeys & (Keys.Control | Keys.Shift)) != Keys.None);
			if(!extend && node != null)
			{
				this.Selection.SetWithoutNotify(new[] { node });
			}
			this.SetFocusedNodeKeepSelection(node);
			if(!extend)
			{
				this.RaiseSelectionChanged();
			}
		}

		/// <summary>Handles the multi selection: Ctrl+click toggles a node, Shift+click selects the range of siblings from the focused node.
		/// A right click selects the node when SelectNodesOnRightClick is set.</summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			TreeNode viewNode = this.GetNodeAt(e.Location);
			TreeListNode node = viewNode?.Tag as TreeListNode;
			TreeViewHitTestInfo hit = this.HitTest(e.Location);
			if((node != null) && (hit.Location != TreeViewHitTestLocations.PlusMinus) && (hit.Location != TreeViewHitTestLocations.StateImage))
			{
				if(e.Button == MouseButtons.Left && this.OptionsSelection.MultiSelect && (Control.ModifierKeys & Keys.Control) == Keys.Control)
				{
					if(this.Selection.Contains(node))
					{
						this.Selection.Remove(node);
					}
					else
					{
						this.Selection.Add(node);
					}
					this.SetFocusedNodeKeepSelection(node);
				}
				else if(e.Button == MouseButtons.Left && this.OptionsSelection.MultiSelect && (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
						(_focusedNode != null) && (_focusedNode.Owner == node.Owner))
				{
					int from = _focusedNode.Owner.IndexOf(_focusedNode);
					int to = node.Owner.IndexOf(node);
					this.Selection.Set(node.Owner.ToList().GetRange(Math.Min(from, to), Math.Abs(to - from) + 1));
					this.SetFocusedNodeKeepSelection(node);
				}
				else if(e.Button == MouseButtons.Right)
				{
					if(this.OptionsSelection.SelectNodesOnRightClick && !this.Selection.Contains(node))
					{
						this.SetFocusedNode(node);
					}
				}
				else if(!(this.OptionsSelection.KeepSelectedOnClick && this.Selection.Contains(node) && this.Selection.Count > 1))
				{
					if((this.Selection.Count != 1) || !this.Selection.Contains(node))
					{
						this.SetFocusedNode(node);
					}
				}
			}
			base.OnMouseDown(e);
		}

		/// <summary>Whether the column's values can be edited.</summary>
		private bool CanEdit(TreeListColumn column)
		{
			return this.OptionsBehavior.Editable && !this.OptionsBehavior.ReadOnly && (column != null) && column.Visible && column.OptionsColumn.AllowEdit &&
				   !column.OptionsColumn.ReadOnly && ((column.ColumnEdit == null) || !column.ColumnEdit.ReadOnly);
		}

		/// <summary>The column edited as the node label (F2): the first visible editable column with a text editor.</summary>
		private TreeListColumn GetLabelEditColumn()
		{
			return this.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex)
					   .FirstOrDefault(c => this.CanEdit(c) && ((c.ColumnEdit == null) || (c.ColumnEdit.GetType() == typeof(RepositoryItemTextEdit))));
		}

		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnBeforeLabelEdit(e);
			if(!e.CancelEdit)
			{
				this.State = TreeListState.Editing;
			}
		}

		/// <summary>A changed node label is the new value of the edited column; raises CellValueChanged.</summary>
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			base.OnAfterLabelEdit(e);
			this.State = TreeListState.Regular;
			this.LabelEdit = false;
			TreeListNode node = e.Node?.Tag as TreeListNode;
			TreeListColumn column = this.GetLabelEditColumn();
			// the label shown is set from the node's values, not by the TreeView.
			e.CancelEdit = true;
			if((e.Label != null) && (node != null) && (column != null))
			{
				node.SetValue(column, e.Label);
			}
			this.BeginInvoke(new MethodInvoker(() => this.ApplyNodeLook(node)));
		}

		/// <summary>F2 edits the node's value of the first editable text column as the node label.</summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			TreeListNode node = this.SelectedNode?.Tag as TreeListNode;
			TreeListColumn column = this.GetLabelEditColumn();
			if(!e.Handled && (e.KeyCode == Keys.F2) && (node != null) && (column != null))
			{
				this.LabelEdit = true;
				this.SelectedNode.Text = Convert.ToString(node.GetValue(column));
				this.SelectedNode.BeginEdit();
				e.Handled = true;
			}
		}

		/// <summary>A right click on a node of a tree without a context menu offers the values of its editable columns with a
		/// combo box, lookup or check editor; picking one sets the node's value.</summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			// Here values are edited only through this menu and the F2 node label. DevExpress
			// edits cells in place with the column's repository item editor.
			base.OnMouseUp(e);
			TreeListNode node = this.GetNodeAt(e.Location)?.Tag as TreeListNode;
			if((e.Button != MouseButtons.Right) || (node == null) || (this.ContextMenuStrip != null))
			{
				return;
			}
			ContextMenuStrip menu = new ContextMenuStrip();
			foreach(TreeListColumn column in this.Columns.Where(c => this.CanEdit(c) && (c.ColumnEdit != null)).OrderBy(c => c.VisibleIndex))
			{
				TreeListColumn editedColumn = column;
				object current = node.GetValue(column);
				if(column.ColumnEdit is RepositoryItemCheckEdit)
				{
					bool isChecked = (current is bool) && (bool)current;
					var item = new ToolStripMenuItem(column.Caption) { Checked = isChecked };
					item.Click += (s, ev) => this.SetValueFromEditor(node, editedColumn, !isChecked);
					menu.Items.Add(item);
					continue;
				}
				var values = GetEditorValues(column.ColumnEdit);
				if(values == null)
				{
					continue;
				}
				var columnItem = new ToolStripMenuItem(column.Caption);
				foreach(var value in values)
				{
					object valueToSet = value.Item2;
					var valueItem = new ToolStripMenuItem(value.Item1) { Checked = Equals(valueToSet, current) };
					valueItem.Click += (s, ev) => this.SetValueFromEditor(node, editedColumn, valueToSet);
					columnItem.DropDownItems.Add(valueItem);
				}
				menu.Items.Add(columnItem);
			}
			if(menu.Items.Count == 0)
			{
				menu.Dispose();
				return;
			}
			menu.Closed += (s, ev) => this.BeginInvoke(new MethodInvoker(menu.Dispose));
			menu.Show(this, e.Location);
		}

		/// <summary>The (text, value) pairs an editor offers: a combo box's items, or a lookup's rows.</summary>
		private static List<Tuple<string, object>> GetEditorValues(RepositoryItem editor)
		{
			switch(editor)
			{
				case RepositoryItemComboBox combo:
					return combo.Items.Cast<object>().Select(i => Tuple.Create(Convert.ToString(i), (i is ImageComboBoxItem imageItem) ? imageItem.Value : i)).ToList();
				case RepositoryItemLookUpEditBase lookUp when lookUp.DataSource != null:
					var rows = ListBindingHelper.GetList(lookUp.DataSource) as IEnumerable;
					if(rows == null)
					{
						return null;
					}
					var valueProperty = ListBindingHelper.GetListItemProperties(lookUp.DataSource).Find(lookUp.ValueMember, true);
					return rows.Cast<object>().Select(r => Tuple.Create(lookUp.GetDisplayText(r), valueProperty == null ? r : valueProperty.GetValue(r))).ToList();
			}
			return null;
		}

		private void SetValueFromEditor(TreeListNode node, TreeListColumn column, object value)
		{
			if(node.TreeList != this)
			{
				return;
			}
			node.SetValue(column, value);
			column.ColumnEdit?.RaiseEditValueChanged(this);
		}

		/// <summary>Draws the node text, after letting CustomDrawNodeCell handlers change its appearance or draw themselves.</summary>
		protected override void OnDrawNode(DrawTreeNodeEventArgs e)
		{
			TreeListNode node = e.Node?.Tag as TreeListNode;
			if((node == null) || e.Bounds.IsEmpty)
			{
				e.DrawDefault = true;
				base.OnDrawNode(e);
				return;
			}
			bool selected = ((e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected) || (this.Selection.Contains(node) && this.OptionsSelection.MultiSelect);
			Font font = e.Node.NodeFont ?? this.Font;
			Rectangle bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, TextRenderer.MeasureText(e.Node.Text, font).Width + 4, e.Bounds.Height);
			using(Brush back = new SolidBrush(selected ? SystemColors.Highlight : this.BackColor))
			{
				e.Graphics.FillRectangle(back, bounds);
			}
			// This stub raises CustomDrawNodeCell once per node, for the first visible column
			// only. DevExpress raises it for each visible cell of a node.
			var args = new CustomDrawNodeCellEventArgs(node, this.GetFirstVisibleColumn(), bounds, e.Graphics);
			this.CustomDrawNodeCell?.Invoke(this, args);
			if(!args.Handled)
			{
				Color foreColor = selected ? SystemColors.HighlightText : (args.Appearance.ForeColor.IsEmpty ? this.ForeColor : args.Appearance.ForeColor);
				TextRenderer.DrawText(e.Graphics, e.Node.Text, args.Appearance.Font ?? font, bounds, foreColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.NoPrefix);
				if(((e.State & TreeNodeStates.Focused) == TreeNodeStates.Focused) && this.Focused)
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, bounds, foreColor, SystemColors.Highlight);
				}
			}
			base.OnDrawNode(e);
		}
		#endregion

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			this.Load?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// BeginInit and EndInit are empty in this stub, while DevExpress holds back its updates
		/// between them.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraTreeList.Columns
{
	public class TreeListOptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool AllowMove { get; set; } = true;
		public bool AllowSort { get; set; } = true;
	}

	/// <summary>A column of a tree list: which value of a node (or which field of a bound row) it shows.</summary>
	public class TreeListColumn
	{
		private bool _visible;
		private int _visibleIndex = -1;
		private string _caption = string.Empty;

		public TreeListColumn()
		{
			this.OptionsColumn = new TreeListOptionsColumn();
		}

		public TreeList TreeList { get; internal set; }
		public string Name { get; set; }
		public string FieldName { get; set; }
		/// <summary>
		/// This stub stores Width and MinWidth but never uses them for layout. DevExpress sizes the
		/// column cells by them.
		/// </summary>
		public int Width { get; set; } = 75;
		public int MinWidth { get; set; }
		public RepositoryItem ColumnEdit { get; set; }
		public TreeListOptionsColumn OptionsColumn { get; private set; }
		/// <summary>The position of the column in the tree's Columns.</summary>
		public int AbsoluteIndex { get { return this.TreeList == null ? -1 : this.TreeList.Columns.IndexOf(this); } }

		public string Caption
		{
			get { return _caption; }
			set { _caption = value ?? string.Empty; }
		}

		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				if(value && (_visibleIndex < 0))
				{
					_visibleIndex = this.TreeList == null ? 0 : this.TreeList.Columns.Count(c => c.Visible && c != this);
				}
				else if(!value)
				{
					_visibleIndex = -1;
				}
				this.TreeList?.Columns.OnColumnsChanged();
			}
		}

		public int VisibleIndex
		{
			get { return _visibleIndex; }
			set
			{
				_visibleIndex = value;
				_visible = value >= 0;
				this.TreeList?.Columns.OnColumnsChanged();
			}
		}
	}

	public class TreeListColumnCollection : IEnumerable<TreeListColumn>
	{
		private readonly TreeList _owner;
		private readonly List<TreeListColumn> _columns;

		internal TreeListColumnCollection(TreeList owner)
		{
			_owner = owner;
			_columns = new List<TreeListColumn>();
		}

		public int Count { get { return _columns.Count; } }
		public TreeListColumn this[int index] { get { return _columns[index]; } }
		public TreeListColumn this[string fieldName] { get { return _columns.FirstOrDefault(c => c.FieldName == fieldName); } }
		public int IndexOf(TreeListColumn column) { return _columns.IndexOf(column); }

		public TreeListColumn Add()
		{
			TreeListColumn toReturn = new TreeListColumn();
			this.Add(toReturn);
			return toReturn;
		}

		public void Add(TreeListColumn column)
		{
			column.TreeList = _owner;
			_columns.Add(column);
			OnColumnsChanged();
		}

		public void AddRange(TreeListColumn[] columns)
		{
			foreach(TreeListColumn column in columns)
			{
				column.TreeList = _owner;
				_columns.Add(column);
			}
			OnColumnsChanged();
		}

		internal void OnColumnsChanged()
		{
			foreach(TreeListNode node in TreeList.AllNodes(_owner.Nodes))
			{
				_owner.ApplyNodeLook(node);
			}
		}

		public IEnumerator<TreeListColumn> GetEnumerator() { return _columns.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	/// <summary>A node of a tree list: its column values, tag, image, check state and child nodes.</summary>
	public class TreeListNode
	{
		private object[] _values;
		private int _stateImageIndex = -1;
		private int _imageIndex = -1;
		private CheckState _checkState;

		internal TreeListNode(int id, object[] values)
		{
			this.Id = id;
			_values = values ?? new object[0];
			this.Nodes = new TreeListNodes(null, this);
		}

		public int Id { get; private set; }
		public object Tag { get; set; }
		public TreeListNodes Nodes { get; private set; }
		/// <summary>The node collection holding this node.</summary>
		internal TreeListNodes Owner { get; set; }
		internal TreeNode ViewNode { get; set; }
		internal object BoundRow { get; set; }
		internal bool ExpandedState { get; set; }
		public TreeListNode ParentNode { get { return this.Owner?.ParentNode; } }
		public TreeList TreeList { get { return this.Owner?.TreeList; } }
		public TreeListNode FirstNode { get { return this.Nodes.FirstNode; } }

		public int StateImageIndex
		{
			get { return _stateImageIndex; }
			set { _stateImageIndex = value; this.TreeList?.ApplyNodeLook(this); }
		}

		public int ImageIndex
		{
			get { return _imageIndex; }
			set { _imageIndex = value; this.TreeList?.ApplyNodeLook(this); }
		}

		public CheckState CheckState
		{
			get { return _checkState; }
			set { _checkState = value; this.TreeList?.ApplyNodeLook(this); }
		}

		public bool Checked
		{
			get { return _checkState == CheckState.Checked; }
			set { this.CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
		}

		public bool Expanded
		{
			get { return this.ExpandedState; }
			set
			{
				if(this.TreeList == null)
				{
					this.ExpandedState = value;
					return;
				}
				this.TreeList.SetNodeExpanded(this, value);
			}
		}

		public void ExpandAll()
		{
			this.Expanded = true;
			foreach(TreeListNode child in this.Nodes.ToList())
			{
				child.ExpandAll();
			}
		}

		/// <summary>Unchecks the child nodes, recursively.</summary>
		public void UncheckAll()
		{
			foreach(TreeListNode child in this.Nodes)
			{
				child.CheckState = CheckState.Unchecked;
				child.UncheckAll();
			}
		}

		/// <summary>Gets the value of the column specified: a TreeListColumn, its absolute index, or its field name.</summary>
		public object GetValue(object column)
		{
			int index = this.GetColumnIndex(column);
			return (index >= 0) && (index < _values.Length) ? _values[index] : null;
		}

		public void SetValue(object column, object value)
		{
			int index = this.GetColumnIndex(column);
			if(index < 0)
			{
				return;
			}
			if(index >= _values.Length)
			{
				Array.Resize(ref _values, index + 1);
			}
			_values[index] = value;
			TreeList tree = this.TreeList;
			if(tree != null)
			{
				TreeListColumn columnObject = index < tree.Columns.Count ? tree.Columns[index] : null;
				tree.WriteBoundValue(this, columnObject, value);
				tree.ApplyNodeLook(this);
				tree.RaiseCellValueChanged(this, columnObject, value);
			}
		}

		public object this[object column]
		{
			get { return this.GetValue(column); }
			set { this.SetValue(column, value); }
		}

		internal void SetValues(object[] values)
		{
			_values = values;
			this.TreeList?.ApplyNodeLook(this);
		}

		private int GetColumnIndex(object column)
		{
			if(column is int)
			{
				return (int)column;
			}
			TreeList tree = this.TreeList;
			if(column is TreeListColumn)
			{
				int index = ((TreeListColumn)column).AbsoluteIndex;
				return index >= 0 ? index : 0;
			}
			if((column is string) && (tree != null))
			{
				TreeListColumn found = tree.Columns[(string)column];
				return found == null ? -1 : found.AbsoluteIndex;
			}
			return -1;
		}

		/// <summary>The text shown for the node: the value of the first visible column, followed by the other visible columns'
		/// captions and values when the tree shows its columns.</summary>
		internal string GetDisplayText()
		{
			TreeList tree = this.TreeList;
			TreeListColumn column = tree?.GetFirstVisibleColumn();
			string toReturn = Convert.ToString(column == null ? this.GetValue(0) : this.GetValue(column)) ?? string.Empty;
			if((tree == null) || !tree.OptionsView.ShowColumns)
			{
				return toReturn;
			}
			// With ShowColumns set, this stub appends the other visible columns to the node text.
			// DevExpress shows a header row instead and gives each column its own cell.
			foreach(TreeListColumn other in tree.Columns.Where(c => c.Visible && (c != column)).OrderBy(c => c.VisibleIndex))
			{
				object value = this.GetValue(other);
				string text = value is bool ? ((bool)value ? "yes" : "no") : Convert.ToString(value);
				toReturn += "    [" + other.Caption + ": " + text + "]";
			}
			return toReturn;
		}
	}

	/// <summary>The child nodes of a node, or the root nodes of a tree list.</summary>
	public class TreeListNodes : IEnumerable<TreeListNode>
	{
		private readonly TreeList _treeList;
		private readonly List<TreeListNode> _nodes;

		internal TreeListNodes(TreeList treeList, TreeListNode parentNode)
		{
			_treeList = treeList;
			this.ParentNode = parentNode;
			_nodes = new List<TreeListNode>();
		}

		public TreeListNode ParentNode { get; private set; }
		public TreeList TreeList { get { return _treeList ?? this.ParentNode?.TreeList; } }
		public int Count { get { return _nodes.Count; } }
		public TreeListNode this[int index] { get { return _nodes[index]; } }
		public TreeListNode FirstNode { get { return _nodes.Count > 0 ? _nodes[0] : null; } }
		public bool Contains(TreeListNode node) { return _nodes.Contains(node); }
		public int IndexOf(TreeListNode node) { return _nodes.IndexOf(node); }

		internal void Add(TreeListNode node)
		{
			this.Insert(_nodes.Count, node);
		}

		internal void Insert(int index, TreeListNode node)
		{
			TreeListNodes oldOwner = node.Owner;
			TreeList tree = this.TreeList;
			if((oldOwner != null) && (tree != null) && (oldOwner.TreeList == tree))
			{
				// a move within the tree: the node keeps its selection and focus.
				oldOwner._nodes.Remove(node);
				tree.RemoveViewNodes(node);
			}
			else
			{
				oldOwner?.Remove(node);
			}
			_nodes.Insert(Math.Min(index, _nodes.Count), node);
			node.Owner = this;
			this.TreeList?.OnNodeAdded(this, node, index);
		}

		public void Remove(TreeListNode node)
		{
			if(!_nodes.Remove(node))
			{
				return;
			}
			TreeList tree = this.TreeList;
			node.Owner = null;
			tree?.OnNodeRemoved(node);
			if((node.ViewNode != null) && (tree == null))
			{
				node.ViewNode.Remove();
				node.ViewNode = null;
			}
		}

		public void Clear()
		{
			TreeList tree = this.TreeList;
			tree?.BeginUnboundLoad();
			this.ClearItems();
			tree?.EndUnboundLoad();
		}

		internal void ClearItems()
		{
			foreach(TreeListNode node in _nodes.ToList())
			{
				this.Remove(node);
			}
		}

		/// <summary>Moves a node of this collection to the index specified.</summary>
		internal void MoveTo(TreeListNode node, int index)
		{
			int current = _nodes.IndexOf(node);
			if(current < 0)
			{
				return;
			}
			index = Math.Max(0, Math.Min(index, _nodes.Count - 1));
			if(current == index)
			{
				return;
			}
			TreeList tree = this.TreeList;
			bool wasFocused = (tree != null) && (tree.FocusedNode == node);
			TreeNode viewNode = node.ViewNode;
			_nodes.RemoveAt(current);
			_nodes.Insert(index, node);
			if((viewNode != null) && (tree != null))
			{
				TreeNodeCollection viewCollection = viewNode.Parent == null ? tree.GetViewRootNodes() : viewNode.Parent.Nodes;
				viewNode.Remove();
				viewCollection.Insert(Math.Min(index, viewCollection.Count), viewNode);
				if(wasFocused)
				{
					tree.SelectedNode = viewNode;
				}
			}
		}

		public IEnumerator<TreeListNode> GetEnumerator() { return _nodes.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}
}

namespace DevExpress.XtraTreeList.Nodes
{
	/// <summary>An operation executed on each node by TreeList.NodesIterator.</summary>
	public abstract class TreeListOperation
	{
		public abstract void Execute(TreeListNode node);
	}

	/// <summary>Collects the checked nodes of a tree list.</summary>
	public class TreeListGetCheckedNodesOperation : TreeListOperation
	{
		public TreeListGetCheckedNodesOperation()
		{
			this.CheckedNodes = new List<TreeListNode>();
		}

		public List<TreeListNode> CheckedNodes { get; private set; }

		public override void Execute(TreeListNode node)
		{
			if(node.CheckState == CheckState.Checked)
			{
				this.CheckedNodes.Add(node);
			}
		}
	}
}
