using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.Sorting;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// TreeList with extra functionality: typed tagged nodes, dimmed and highlighted nodes, node sorting, caching of expanded states and
	/// restoring the focused node after a work period.
	/// </summary>
	public class BetterTreeList : TreeList
	{
		#region Class Member Declarations
		/// <summary>
		/// Nodes drawn in the gray text color by OnCustomDrawNodeCell; entries are removed on node
		/// removal, Init and clear-nodes completion.
		/// </summary>
		private HashSet<TreeListNode> _dimmedNodes;
		/// <summary>
		/// Nodes that get a highlight rectangle; the whole set is emptied on every selection
		/// change, so highlights never survive a selection change.
		/// </summary>
		private HashSet<TreeListNode> _highlightedNodes;
		/// <summary>
		/// Only valid once _dimmedColorInitialized is true or after a style change has recomputed
		/// it.
		/// </summary>
		private Color _dimmedColorToUse;
		private bool _dimmedColorInitialized;
		/// <summary>
		/// Reentrancy guard: ApplyCachedExpandedStates is skipped while a previous call is still
		/// applying states.
		/// </summary>
		private bool _applyinCachedStateInProgress;
		/// <summary>
		/// Expanded state per node, captured by CacheExpandedStates and consumed (cleared) by
		/// ApplyCachedExpandedStates; nodes not in here keep their current state.
		/// </summary>
		private Dictionary<TreeListNode, bool> _cachedExpandedStates;
		/// <summary>
		/// Nesting depth of BeginWorkPeriod calls; the focused node is captured at depth 0 and
		/// restored when it drops back to 0.
		/// </summary>
		private int _unboundLoadCounter;
		/// <summary>
		/// Focused node captured when the outermost work period starts; cleared if the node is
		/// removed or its nodes are cleared.
		/// </summary>
		private TreeListNode _lastFocusedNode;
		/// <summary>
		/// Parent of _lastFocusedNode, used as fallback focus target when the node itself is no
		/// longer in the tree.
		/// </summary>
		private TreeListNode _lastFocusedNodeParent;
		/// <summary>
		/// Nesting depth of BeginBatchUpdate calls; the tree is redrawn again when it drops back to 0.
		/// </summary>
		private int _batchUpdateCount;
		#endregion
		
		/// <summary> CTor</summary>
		public BetterTreeList() : base()
		{
			// A single column holds the node text; SetFirstColumnCaption relies on this column
			// being at index 0.
			TreeListColumn nodeColumn = this.Columns.Add();
			nodeColumn.Visible = true;
			nodeColumn.Caption = "NodeColumn";
			_dimmedNodes = new HashSet<TreeListNode>();
			_highlightedNodes = new HashSet<TreeListNode>();
			base.LookAndFeel.StyleChanged += new EventHandler(LookAndFeel_StyleChanged);
			
			// keep the selection intact when clicking an already selected node.
			OptionsSelection.KeepSelectedOnClick=true;
			// Keyed on node references, so the cache only matches nodes that still exist after the
			// change; recreated nodes are not matched.
			_cachedExpandedStates = new Dictionary<TreeListNode, bool>();
			_unboundLoadCounter = 0;
		}


		#region Methods
		/// <summary>
		/// Caches the nodes' expanded states
		/// </summary>
		public void CacheExpandedStates()
		{
			// Any states from an earlier, unapplied cache are discarded so only the current tree
			// is recorded.
			_cachedExpandedStates.Clear();
			this.CacheExpandedStates(base.Nodes);
		}


		/// <summary>
		/// Applies the cached expanded states. 
		/// </summary>
		public void ApplyCachedExpandedStates()
		{
			// Nothing to apply when the cache is empty, which is also the case after a previous
			// apply since the cache is cleared afterwards.
			if(!_cachedExpandedStates.Any() || _applyinCachedStateInProgress)
			{
				return;
			}

			try
			{
				_applyinCachedStateInProgress=true;
				// Wraps the expansion changes in a work period so the focused node is restored if
				// expanding or collapsing loses it.
				this.BeginWorkPeriod();
				this.ApplyCachedExpandedStates(base.Nodes);
			}
			finally
			{
				_applyinCachedStateInProgress=false;
				this.EndWorkPeriod();
				// The cache is one-shot: it is emptied even when applying threw, so a second call
				// without re-caching does nothing.
				_cachedExpandedStates.Clear();
			}
		}


		/// <summary>
		/// Inits the treelist: clears the nodes, cleans up
		/// </summary>
		public void Init()
		{
			this.BeginUnboundLoad();
			base.ClearNodes();
			_dimmedNodes.Clear();
			_highlightedNodes.Clear();
			this.EndUnboundLoad();
		}


		/// <summary>
		/// Sorts the nodes based on the comparisonToUse specified. Does not sort the treelist itself.
		/// </summary>
		/// <param name="toSort">To sort.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="comparisonToUse">The comparison to use.</param>
		public void SortNodes(TreeListNodes toSort, SortDirection direction, Comparison<TreeListNode> comparisonToUse)
		{
			// The first node's TreeList is used to bracket the update, so an empty list or
			// detached nodes are left unsorted.
			if((toSort.Count <= 0) || (toSort[0].TreeList == null))
			{
				return;
			}

			// The sort runs on a copy; the nodes themselves are only reordered via SetNodeIndex
			// below.
			List<TreeListNode> sortedNodes = CreateSortedNodeList(toSort, direction, comparisonToUse);
			try
			{
				toSort[0].TreeList.BeginUnboundLoad();
				// Assigning indexes 0..n-1 in sorted order moves each node to its final slot; e.g.
				// sorted [C,A,B] puts C at 0, A at 1, B at 2.
				for(int i=0;i<sortedNodes.Count;i++)
				{
					this.SetNodeIndex(sortedNodes[i], i);
				}
			}
			finally
			{
				toSort[0].TreeList.EndUnboundLoad();
			}
		}
		
		
		/// <summary>
		/// Calculates the best fit columns, if not disabled with <see cref="DisableBestFitColumns"/>.
		/// </summary>
		public void CalculateBestFitColumns()
		{
			if(this.DisableBestFitColumns)
			{
				return;
			}
			
			this.BestFitColumns();
		}
	

		/// <summary>
		/// Finds the first subnode of the specified node of the specified type. Linq based method.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="typeOfNodeToFind">The type of node to find.</param>
		/// <param name="parent">The parent to search in</param>
		/// <returns></returns>
		public TreeListNode FindSubNodeOfSpecificType<T>(T typeOfNodeToFind, TreeListNode parent)
		{
			if(parent == null)
			{
				return null;
			}

			// Every child's Tag must be a TagEntry<T>; a child with another tag type makes the
			// cast throw, and a null tag throws when NodeTypeSpecification is read.
			return parent.Nodes.Cast<TreeListNode>().Where(n => ((TagEntry<T>)n.Tag).NodeTypeSpecification.Equals(typeOfNodeToFind)).FirstOrDefault();
		}


		/// <summary>
		/// Creates a new TreeListNode (using <see cref="CreateNewTreeListNode(DevExpress.XtraTreeList.Nodes.TreeListNode,object[],object,int)"/>) and adds it to the parent node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon for this node.</param>
		/// <returns></returns>
		public TreeListNode CreateAndAddNewTreeListNode(TreeListNode parent, object[] nodeValues, object representedObject, int iconIndex)
		{
			return this.CreateAndAddNewTreeListNode<object>(parent, nodeValues, null, representedObject, iconIndex);
		}
		

		/// <summary>
		/// Creates a new TreeListNode (using <see cref="CreateNewTreeListNode(DevExpress.XtraTreeList.Nodes.TreeListNode,object[],object,int)"/>) and adds it to the parent node.
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon for this node.</param>
		/// <returns></returns>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, object[] nodeValues, TNodeType typeOfNode, object representedObject, int iconIndex)
		{
			return this.CreateAndAddNewTreeListNode<TNodeType>(parent, nodeValues, typeOfNode, representedObject, iconIndex, -1, false);
		}


		/// <summary>
		/// Creates a new <see cref="TreeListNode"/> with dimmed font setting specified and adds it to the parent node.
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <param name="dimmedFont">if set to <c>true</c> [dimmed font].</param>
		/// <returns></returns>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, object[] nodeValues, TNodeType typeOfNode, object representedObject, int iconIndex, bool dimmedFont)
		{
			return this.CreateAndAddNewTreeListNode<TNodeType>(parent, nodeValues, typeOfNode, representedObject, iconIndex, -1, dimmedFont);
		}
		

		/// <summary>
		/// Creates a new TreeListNode (using <see cref="CreateNewTreeListNode(DevExpress.XtraTreeList.Nodes.TreeListNode,object[],object,int)"/>) and adds it to the parent node.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeText">The node text.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon for this node.</param>
		/// <returns></returns>
		public TreeListNode CreateAndAddNewTreeListNode(TreeListNode parent, string nodeText, object representedObject, int iconIndex)
		{
			return this.CreateAndAddNewTreeListNode<object>(parent, nodeText, null, representedObject, iconIndex);
		}
		

		/// <summary>
		/// Creates a new <see cref="TreeListNode"/> and adds it to the parent node
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent node, the node where this node will be added to.</param>
		/// <param name="nodeText">The node text to use in the node</param>
		/// <param name="typeOfNode">The type of node to create a Tag for for this new node.</param>
		/// <param name="representedObject">The represented object to set in the tag of the new node.</param>
		/// <param name="iconIndex">Index of the icon to set to the new node.</param>
		/// <returns>The new node if added successfully, null otherwise.</returns>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, string nodeText, TNodeType typeOfNode, object representedObject, int iconIndex)
		{
			return this.CreateAndAddNewTreeListNode<TNodeType>(parent, new object[] {nodeText}, typeOfNode, representedObject, iconIndex, -1, false);
		}
		

		/// <summary>
		/// Creates a new <see cref="TreeListNode"/> and adds it to the parent node
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent node, the node where this node will be added to.</param>
		/// <param name="nodeText">The node text to use in the node</param>
		/// <param name="typeOfNode">The type of node to create a Tag for for this new node.</param>
		/// <param name="representedObject">The represented object to set in the tag of the new node.</param>
		/// <param name="iconIndex">Index of the icon to set to the new node.</param>
		/// <param name="dimmedFont">if set to <c>true</c> [dimmed font].</param>
		/// <returns>
		/// The new node if added successfully, null otherwise.
		/// </returns>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, string nodeText, TNodeType typeOfNode, object representedObject, int iconIndex, bool dimmedFont)
		{
			return this.CreateAndAddNewTreeListNode<TNodeType>(parent, new object[] {nodeText}, typeOfNode, representedObject, iconIndex, -1, dimmedFont);
		}
		

		/// <summary>
		/// Creates a new <see cref="TreeListNode"/> and adds it to the parent node
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent node, the node where this node will be added to.</param>
		/// <param name="nodeText">The node text to use in the node</param>
		/// <param name="typeOfNode">The type of node to create a Tag for for this new node.</param>
		/// <param name="representedObject">The represented object to set in the tag of the new node.</param>
		/// <param name="iconIndex">Index of the icon to set to the new node.</param>
		/// <param name="nodeIndex">Index of the node to add. If -1 it'll be added at the end of the node list</param>
		/// <param name="dimmedFont">if set to <c>true</c> [dimmed font].</param>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, string nodeText, TNodeType typeOfNode, object representedObject, int iconIndex, int nodeIndex, bool dimmedFont)
		{
			return this.CreateAndAddNewTreeListNode<TNodeType>(parent, new object[] {nodeText}, typeOfNode, representedObject, iconIndex, nodeIndex, dimmedFont);
		}


		/// <summary>
		/// Creates a new <see cref="TreeListNode"/> and adds it to the parent node
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent node, the node where this node will be added to.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="typeOfNode">The type of node to create a Tag for for this new node.</param>
		/// <param name="representedObject">The represented object to set in the tag of the new node.</param>
		/// <param name="iconIndex">Index of the icon to set to the new node.</param>
		/// <param name="nodeIndex">Index of the node to add. If -1 it'll be added at the end of the node list</param>
		/// <param name="dimmedFont">if set to <c>true</c> [dimmed font].</param>
		/// <returns>The new node if added successfully, null otherwise.</returns>
		public TreeListNode CreateAndAddNewTreeListNode<TNodeType>(TreeListNode parent, object[] nodeValues, TNodeType typeOfNode, object representedObject, int iconIndex, int nodeIndex, bool dimmedFont)
		{
			TreeListNode toReturn = this.CreateNewTreeListNode<TNodeType>(parent, nodeValues, typeOfNode, representedObject, iconIndex, dimmedFont);
			// A negative nodeIndex (the -1 used by the other overloads) leaves the node where
			// AppendNode put it, at the end.
			if((toReturn != null) && (parent != null) && (nodeIndex >= 0))
			{
				this.SetNodeIndex(toReturn, nodeIndex);
			}
			
			return toReturn;
		}
		
		
		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode(TreeListNode parent, object[] nodeValues, object representedObject, int iconIndex)
		{
			return this.CreateNewTreeListNode<object>(parent, nodeValues, null, representedObject, iconIndex);
		}
		

		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode<TNodeType>(TreeListNode parent, object[] nodeValues, TNodeType typeOfNode, object representedObject, int iconIndex)
		{
			return this.CreateNewTreeListNode<TNodeType>(parent, nodeValues, typeOfNode, representedObject, iconIndex, false);
		}
		

		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeText">The node text.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode(TreeListNode parent, string nodeText, object representedObject, int iconIndex)
		{
			return this.CreateNewTreeListNode<object>(parent, nodeText, null, representedObject, iconIndex);
		}


		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeText">The node text.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode<TNodeType>(TreeListNode parent, string nodeText, TNodeType typeOfNode, object representedObject, int iconIndex)
		{
			return this.CreateNewTreeListNode<TNodeType>(parent, new object[] {nodeText}, typeOfNode, representedObject, iconIndex, false);
		}
		

		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeText">The node text.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the icon.</param>
		/// <param name="dimmedFont">if set to <c>true</c> [dimmed font].</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode<TNodeType>(TreeListNode parent, string nodeText, TNodeType typeOfNode, object representedObject, int iconIndex, bool dimmedFont)
		{
			return this.CreateNewTreeListNode<TNodeType>(parent, new object[] {nodeText}, typeOfNode, representedObject, iconIndex, dimmedFont);
		}
	

		/// <summary>
		/// Creates a new TreeListNode and doesn't add it (doesn't set the parentnode reference of the node!)
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="nodeValues">The node values.</param>
		/// <param name="typeOfNode">The type of node.</param>
		/// <param name="representedObject">The represented object.</param>
		/// <param name="iconIndex">Index of the normal icon.</param>
		/// <param name="dimmedFont">if set to <c>true</c> the node will be dimmed.</param>
		/// <returns></returns>
		public TreeListNode CreateNewTreeListNode<TNodeType>(TreeListNode parent, object[] nodeValues, TNodeType typeOfNode, object representedObject, int iconIndex, bool dimmedFont)
		{
			// HasBeenPopulated starts false so lazily-filled nodes can be populated on first
			// expansion.
			TagEntry<TNodeType> tag = new TagEntry<TNodeType>() {HasBeenPopulated = false, NodeTypeSpecification=typeOfNode, RepresentedObject=representedObject};
			// AppendNode attaches the node to parent (or the root when parent is null); the tag is
			// stored as the node's Tag.
			TreeListNode toReturn = this.AppendNode(nodeValues, parent, tag);
			if (toReturn == null)
			{
				return null;
			}
			
			if(dimmedFont)
			{
				_dimmedNodes.Add(toReturn);
			}
			// StateImageIndex carries the icon; ToggleStateIconIndex later swaps it between the
			// open and closed icon of a pair.
			toReturn.StateImageIndex = iconIndex;
			return toReturn;
		}


		/// <summary>
		/// Creates the and add dummy tree list node.
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="parentNode">The parent node.</param>
		/// <param name="typeOfNode">The type of node.</param>
		public void CreateAndAddDummyTreeListNode<TNodeType>(TreeListNode parentNode, TNodeType typeOfNode)
		{
			if(parentNode == null)
			{
				return;
			}
					
			// A placeholder child with text "D", no represented object and no icon;
			// RemoveDummyTreeListNodeIfPresent recognises it by its node type, not its text.
			this.CreateAndAddNewTreeListNode<TNodeType>(parentNode, "D", typeOfNode, null, -1);
		}
		

		/// <summary>
		/// Determines whether the node specified is set to dimmed font
		/// </summary>
		/// <param name="toCheck">To check.</param>
		/// <returns>
		///   <c>true</c> if [is dimmed node] [the specified to check]; otherwise, <c>false</c>.
		/// </returns>
		public bool IsDimmedNode(TreeListNode toCheck)
		{
			return _dimmedNodes.Contains(toCheck);
		}


		/// <summary>
		/// Removes the dummy tree list node if node is present
		/// </summary>
		/// <typeparam name="TNodeType">The type of the node type.</typeparam>
		/// <param name="elementNode">The element node.</param>
		/// <param name="dummyNodeType">Type of the dummy node.</param>
		public void RemoveDummyTreeListNodeIfPresent<TNodeType>(TreeListNode elementNode, TNodeType dummyNodeType)
		{
			// Only the first child is inspected, so the dummy node is expected to be the first
			// child.
			if(elementNode.Nodes.Count <= 0)
			{
				return;
			}
					
			TreeListNode firstNode = elementNode.Nodes.FirstNode;
			// The cast throws if the tag is of another type; a null tag is allowed and means no
			// dummy is present.
			var tag = (TagEntry<TNodeType>)firstNode.Tag;
			if(tag == null)
			{
				return;
			}

			if(tag.NodeTypeSpecification.Equals(dummyNodeType))
			{
				elementNode.Nodes.Remove(firstNode);
			}
		}
		
		
		/// <summary>
		/// Selects the toSelect node if it's not null and not already the only selected node.
		/// </summary>
		/// <param name="toSelect">The TreeListNode to select.</param>
		/// <param name="makeSingleSelected">True if a clear should take place before the node is selected.</param>
		public void SelectIfNecessary(TreeListNode toSelect, bool makeSingleSelected)
		{
			if(toSelect == null)
			{
				return;
			}
			// Already the sole selected node: nothing changes, so no selection-changed work is
			// triggered.
			if(this.Selection.Contains(toSelect) && (this.Selection.Count == 1))
			{
				return;
			}
			if(makeSingleSelected)
			{
				this.Selection.Clear();
			}

			this.Selection.Add(toSelect);
		}
		

		/// <summary>
		/// Inserts the and keep sorted. 
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="toInsert">To insert.</param>
		/// <param name="compareFunc">The compare func.</param>
		public void InsertAndKeepSorted(TreeListNode parent, TreeListNode toInsert, Comparison<TreeListNode> compareFunc)
		{
			IComparer<TreeListNode> comparer = new ComparisonBasedComparer<TreeListNode>(compareFunc);
			// Binary search assumes the parent's children are already sorted by compareFunc;
			// otherwise the resulting position is arbitrary.
			int index = parent.Nodes.ToList().BinarySearch(toInsert, comparer);
			if(index < 0)
			{
				// A negative result is the bitwise complement of the insertion point; e.g. -3
				// gives index 2.
				index = ~index;
			}

			// A node not yet under any parent is first moved into the parent so SetNodeIndex acts
			// on the parent's list.
			if(toInsert.ParentNode == null)
			{
				this.MoveNode(toInsert, parent);
			}
			this.SetNodeIndex(toInsert, index);
		}
		

		/// <summary>
		/// Removes the node from tree view.
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		public void RemoveNodeFromTreeView(TreeListNode toRemove)
		{
			if((toRemove == null) || (toRemove.TreeList != this))
			{
				return;
			}

			// Root-level nodes have no ParentNode and are never removed by this method.
			if(toRemove.ParentNode == null)
			{
				return;
			}

			// The node is dropped from the selection and the dim/highlight sets before removal so
			// no state refers to a detached node.
			this.Selection.Remove(toRemove);
			_dimmedNodes.Remove(toRemove);
			_highlightedNodes.Remove(toRemove);
			toRemove.ParentNode.Nodes.Remove(toRemove);

			// if it's the cached focused node, clear it
			if(_lastFocusedNode == toRemove)
			{
				_lastFocusedNode = null;
			}
			
			// if it's the cached parent, clear both
			if(_lastFocusedNodeParent == toRemove)
			{
				_lastFocusedNodeParent = null;
				_lastFocusedNode = null;
			}
		}
		
		
		/// <summary>
		/// Begins a work period: remembers the focused node when the outermost period starts, and starts the unbound load mode and the 
		/// 'delete mode' of this control until <see cref="EndWorkPeriod"/> is called.
		/// </summary>
		internal void BeginWorkPeriod()
		{
			// Only the outermost work period records the focus; nested periods must not overwrite
			// it with a node focused mid-update.
			if((_unboundLoadCounter <= 0) && (this.FocusedNode != null))
			{
				_lastFocusedNode = this.FocusedNode;
				_lastFocusedNodeParent = _lastFocusedNode.ParentNode;
			}
			
			this.BeginUnboundLoad();
			this.BeginDelete();
			// Each BeginWorkPeriod must be matched by exactly one EndWorkPeriod or the focus is
			// never restored.
			_unboundLoadCounter++;
		}

		
		/// <summary>
		/// Ends the work period started with <see cref="BeginWorkPeriod"/>.
		/// </summary>
		internal void EndWorkPeriod()
		{
			// Decremented first so the depth check below sees the state after this period ends.
			_unboundLoadCounter--;
			this.EndDelete();
			this.EndUnboundLoad();

			// when the counter is 0, try to set the focusednode again.
			if(_unboundLoadCounter <= 0)
			{
				// Focus is only restored when the work left no focused node; an existing focus is
				// never overridden.
				if(this.FocusedNode == null)
				{
					// no focusednode after the work period.. focus the last focused node or its parent if still in the tree.
					if((_lastFocusedNode != null) && (_lastFocusedNode.ParentNode != null))
					{
						// set the focused node to this node
						this.SetFocusedNode(_lastFocusedNode);
					}
					else if((_lastFocusedNodeParent != null) && (_lastFocusedNodeParent.ParentNode != null))
					{
						this.SetFocusedNode(_lastFocusedNodeParent);
					}
				}
				// Cleared after the outermost period so stale references aren't reused by the next
				// work period.
				_lastFocusedNode = null;
				_lastFocusedNodeParent = null;
			}
		}


		/// <summary>
		/// Begins a batch update of the tree: the tree isn't redrawn until the matching <see cref="EndBatchUpdate"/>.
		/// </summary>
		internal void BeginBatchUpdate()
		{
			if(_batchUpdateCount == 0)
			{
				this.BeginUpdate();
			}
			_batchUpdateCount++;
		}


		/// <summary>
		/// Ends a batch update of the tree started with <see cref="BeginBatchUpdate"/>.
		/// </summary>
		internal void EndBatchUpdate()
		{
			if(_batchUpdateCount <= 0)
			{
				return;
			}
			_batchUpdateCount--;
			if(_batchUpdateCount == 0)
			{
				this.EndUpdate();
			}
		}
		

		/// <summary>
		/// Collapses all the selected nodes' children. Doesn't alter the selection state.
		/// </summary>
		internal void CollapseChildrenOfSelectedNodes()
		{
			this.BeginUnboundLoad();
			// The selection is copied first because collapsing nodes can alter the live selection
			// collection while it's enumerated.
			foreach(TreeListNode selectedNode in this.Selection.Cast<TreeListNode>().ToList())
			{
				this.CollapseNodeAndChildren(selectedNode);
			}
			this.EndUnboundLoad();
		}
		

		/// <summary>
		/// Sets the caption of the first column. 
		/// </summary>
		/// <param name="caption">The caption.</param>
		internal void SetFirstColumnCaption(string caption)
		{
			this.Columns[0].Caption = caption;
		}

		
		/// <summary>
		/// Determines whether some node is selected. If not, the first node in the tree will be selected
		/// </summary>
		internal void SelectFirstNodeIfApplicable()
		{
			if((this.Selection.Count <= 0) && (this.Nodes.Count > 0))
			{
				this.Selection.Add(this.Nodes.FirstNode);
			}
		}
		

		/// <summary>
		/// Moves the node within its parent's list of nodes to the proper sorted position. Uses the comparison to use to determine this position.
		/// </summary>
		/// <param name="elementNode">The element node.</param>
		/// <param name="direction">The direction to sort on.</param>
		/// <param name="comparisonToUse">The comparison to use during sorting.</param>
		internal void MoveNodeToSortedPosition(TreeListNode elementNode, SortDirection direction, Comparison<TreeListNode> comparisonToUse)
		{
			// Nothing to do for detached or root nodes or a node without siblings.
			if((elementNode == null) || (elementNode.TreeList == null) || (elementNode.ParentNode == null) || (elementNode.ParentNode.Nodes.Count <= 1))
			{
				return;
			}

			// determine the sorted index
			int index = CreateSortedNodeList(elementNode.ParentNode.Nodes, direction, comparisonToUse).IndexOf(elementNode);

			try
			{
				elementNode.TreeList.BeginUpdate();
				this.SetNodeIndex(elementNode, index);
			}
			finally
			{
				elementNode.TreeList.EndUpdate();
			}
		}
		

		/// <summary>
		/// Adds the node range to the parent node
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="toAdd">To add.</param>
		internal void AddNodeRange(TreeListNode parent, List<TreeListNode> toAdd)
		{
			if(parent == null)
			{
				return;
			}

			// An empty parent takes the whole list in one MoveNodes call; otherwise nodes are
			// appended one by one after the existing children.
			if(parent.Nodes.Count <= 0)
			{
				this.MoveNodes(toAdd, parent, true, 0);
			}
			else
			{
				foreach(TreeListNode node in toAdd)
				{
					this.MoveNode(node, parent);
				}
			}
		}


		/// <summary>
		/// Toggles the font dimming for node. Marks the node to be dimmed in rendering.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="shouldBeDimmed">if set to <c>true</c> [should be dimmed].</param>
		internal void ToggleFontDimmingForNode(TreeListNode node, bool shouldBeDimmed)
		{
			if(shouldBeDimmed)
			{
				_dimmedNodes.Add(node);
			}
			else
			{
				_dimmedNodes.Remove(node);
			}
		}


		/// <summary>
		/// Toggles the highlight for a specific node. Marked nodes will be rendered to have it's background highlighted
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="shouldBeHighlighted">if set to <c>true</c> [should be highlighted].</param>
		internal void ToggleHighlightForNode(TreeListNode node, bool shouldBeHighlighted)
		{
			if(node == null)
			{
				return;
			}

			if(shouldBeHighlighted)
			{
				_highlightedNodes.Add(node);
			}
			else
			{
				_highlightedNodes.Remove(node);
			}
		}


		/// <summary>
		/// Clears the highlighted nodes.
		/// </summary>
		/// <returns></returns>
		internal int ClearHighlightedNodes()
		{
			int toReturn = _highlightedNodes.Count;
			_highlightedNodes.Clear();
			return toReturn;
		}
		
		
		/// <summary>
		/// Handler for the custom draw node cell event.
		/// </summary>
		/// <param name="e"> Event arguments. </param>
		internal void OnCustomDrawNodeCell(CustomDrawNodeCellEventArgs e)
		{
			if(_dimmedNodes.Contains(e.Node))
			{
				// The gray color is derived from the skin lazily on first dimmed draw; style
				// changes recompute it afterwards.
				if(!_dimmedColorInitialized)
				{
					// do this only the first time
					this.DetermineSkinMatchingGrayTextColor();
					_dimmedColorInitialized = true;
				}
				e.Appearance.ForeColor = _dimmedColorToUse;
			}			
			
			if(_highlightedNodes.Contains(e.Node))
			{
				// Draws a 1-pixel frame in the skin's highlight color around the cell.
				e.Cache.DrawRectangle(e.Bounds, CommonSkins.GetSkin(base.LookAndFeel).GetSystemColor(SystemColors.Highlight), 1);
			}
		}


		/// <summary>
		/// Toggles the state icon index for the node and the expanded (true) or collapsed state (false) specified on the iconIndexpairs. 
		/// </summary>
		/// <param name="iconIndexPairs">The icon index pairs.</param>
		/// <param name="node">The node.</param>
		/// <param name="expanded">if set to <c>true</c> [expanded].</param>
		internal void ToggleStateIconIndex(List<IconStatePair> iconIndexPairs, TreeListNode node, bool expanded)
		{
			if(node == null)
			{
				return;
			}

			// When expanding, the pair whose closed icon the node shows is looked up, and vice
			// versa; a node showing neither icon of any pair keeps its icon.
			IconStatePair toSet = iconIndexPairs.FirstOrDefault(p => expanded ? p.ClosedStateIndex == node.StateImageIndex : p.OpenStateIndex == node.StateImageIndex);
			if(toSet == null)
			{
				return;
			}

			node.StateImageIndex = expanded ? toSet.OpenStateIndex : toSet.ClosedStateIndex;
		}


		/// <summary>
		/// Forgets the cached focused node and/or its parent if they're among the nodes being cleared, then lets the base class clear the nodes.
		/// </summary>
		/// <param name="nodes"></param>
		protected override void OnClearNodes(TreeListNodes nodes)
		{
			// Cached focus references into cleared nodes are dropped so EndWorkPeriod won't try to
			// focus a removed node.
			if((_lastFocusedNode != null) && nodes.Contains(_lastFocusedNode))
			{
				_lastFocusedNode = null;
			}
			else if((_lastFocusedNodeParent != null) && nodes.Contains(_lastFocusedNodeParent))
			{
				_lastFocusedNode = null;
				_lastFocusedNodeParent = null;
			}
			base.OnClearNodes(nodes);
		}


		/// <summary>
		/// Clears all cached node data after the nodes have been cleared.
		/// </summary>
		/// <param name="nodes"></param>
		protected override void OnClearNodesComplete(TreeListNodes nodes)
		{
			base.OnClearNodesComplete(nodes);
			// Node references in these sets become stale once nodes are cleared, so they are
			// emptied after the base class finishes.
			_cachedExpandedStates.Clear();
			_dimmedNodes.Clear();
			_highlightedNodes.Clear();
		}


		/// <summary>
		/// Handler for the selection changed event
		/// </summary>
		protected override void OnSelectionChanged()
		{
			// erase the highlights
			_highlightedNodes.Clear();

			// check the selected nodes: we don't want to have selection between multiple parents; only within one parent's children.
			List<TreeListNode> toUnselect = new List<TreeListNode>();
			// Selection[0]'s parent is the reference; any later selected node with another parent
			// is deselected, keeping a multi-selection within one parent's children.
			for(int i=1;i<this.Selection.Count;i++)
			{
				if(this.Selection[0].ParentNode != this.Selection[i].ParentNode)
				{
					toUnselect.Add(this.Selection[i]);
				}
			}

			// Removal happens after the scan so the Selection indexes aren't shifted while
			// iterating.
			foreach(var node in toUnselect)
			{
				this.Selection.Remove(node);
			}
			
			base.OnSelectionChanged();
		}


		/// <summary>
		/// Determines the skin matching gray text color. 
		/// </summary>
		private void DetermineSkinMatchingGrayTextColor()
		{
			DevExpress.Skins.Skin skin = DevExpress.Skins.CommonSkins.GetSkin(base.LookAndFeel);
			_dimmedColorToUse = skin.TranslateColor(SystemColors.GrayText);
		}
		
		
		/// <summary>
		/// Creates a new node list which is sorted based on the nodetoSort's list of nodes (which can be child nodes or root nodes) specified, with the comparison method specified
		/// to perform the comparison.
		/// </summary>
		/// <param name="toSort">To sort.</param>
		/// <param name="direction">The direction.</param>
		/// <param name="comparisonToUse">The comparison to use.</param>
		/// <returns></returns>
		private static List<TreeListNode> CreateSortedNodeList(TreeListNodes toSort, SortDirection direction, Comparison<TreeListNode> comparisonToUse)
		{
			List<TreeListNode> toReturn = new List<TreeListNode>(toSort.Cast<TreeListNode>());
			// Sort comes from SD.Tools.Algorithmia and takes the algorithm and direction
			// explicitly.
			toReturn.Sort(SortAlgorithm.ShellSort, direction, comparisonToUse);
			return toReturn;
		}
		
		
		/// <summary>
		/// Applies the cached expanded states for the nodes specified.
		/// </summary>
		/// <param name="nodes"></param>
		private void ApplyCachedExpandedStates(TreeListNodes nodes)
		{
			if((nodes == null) || !nodes.Any())
			{
				return;
			}

			for(int i=0;i<nodes.Count; i++)
			{
				TreeListNode node = nodes[i];
				if(node != null)
				{
					// if it's not in the cachedexpandstates, don't fold it.
					bool expanded=false;
					// Nodes without a cached entry (e.g. added after caching) keep their current
					// expanded state.
					if(_cachedExpandedStates.TryGetValue(node, out expanded))
					{
						node.Expanded = expanded;
					}
					// Children are visited even when the parent is collapsed, so their states are
					// restored for later expansion.
					this.ApplyCachedExpandedStates(node.Nodes);
				}
			}
		}


		/// <summary>
		/// Caches the expanded states for the nodes specified. Only caches the expanded state of a node.
		/// </summary>
		/// <param name="nodes">The nodes.</param>
		private void CacheExpandedStates(TreeListNodes nodes)
		{
			if((nodes == null) || !nodes.Any())
			{
				return;
			}

			// we need to do this recursively as subnodes might not be visible and therefor not folded, but if their parents are folded, they still are not visible. However if expanded,
			// we need to traverse those nodes too.
			foreach(TreeListNode node in nodes)
			{
				_cachedExpandedStates[node] = node.Expanded;
				this.CacheExpandedStates(node.Nodes);
			}
		}


		/// <summary>
		/// Handles the StyleChanged event of the <see cref="EditorContainer.LookAndFeel"/> for this control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private void LookAndFeel_StyleChanged(object sender, EventArgs e)
		{
			this.DetermineSkinMatchingGrayTextColor();
		}

		#region Designer generated code

		/// <summary>
		/// This method contains the custom code settings for this control
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// BetterTreeList
			// 
			this.OptionsBehavior.Editable = false;
			this.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.OptionsSelection.MultiSelect = true;
			this.OptionsView.ShowColumns = false;
			this.OptionsView.ShowHorzLines = false;
			this.OptionsView.ShowIndicator = false;
			this.OptionsView.ShowVertLines = false;
			this.UseDirectXPaint = DefaultBoolean.True;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		/// <summary>
		/// Expands all nodes and recalculates the best fit columns within a work period.
		/// </summary>
		internal void PerformAfterSearch()
		{
			this.BeginWorkPeriod();
			// Best fit is suppressed during ExpandAll so it is calculated once afterwards instead
			// of during expansion.
			this.DisableBestFitColumns = true;
			this.ExpandAll();
			this.DisableBestFitColumns = false;
			this.CalculateBestFitColumns();
			this.EndWorkPeriod();
		}
		
		/// <summary>
		/// Re-applies the cached expanded states and recalculates the best fit columns within a work period.
		/// </summary>
		internal void PerformAfterFilterClear()
		{
			this.BeginWorkPeriod();
			this.DisableBestFitColumns = true;
			this.ApplyCachedExpandedStates();
			this.DisableBestFitColumns = false;
			
			this.CalculateBestFitColumns();
			this.EndWorkPeriod();
		}


		/// <summary>
		/// Expands all nodes for the node specified and makes sure the selection is unchanged afterwards
		/// </summary>
		/// <param name="nodeToExpand">The node to expand.</param>
		internal void ExpandAllAndKeepSelection(TreeListNode nodeToExpand)
		{
			// Only acts on a node that is already expanded; collapsed nodes are left as they are.
			if((nodeToExpand == null) || (!nodeToExpand.Expanded)) 
			{
				return;
			}

			this.BeginUnboundLoad();
			// The selection is copied before ExpandAll, which can change it, and set back
			// afterwards.
			List<TreeListNode> selection = this.Selection.Cast<TreeListNode>().ToList();
			
			// expand all nodes, set the selection back.
			nodeToExpand.ExpandAll();
			this.Selection.Set(selection);

			this.EndUnboundLoad();
		}


		/// <summary>
		/// Collapses the node and all children in the node recursively.
		/// </summary>
		/// <param name="node">The node.</param>
		private void CollapseNodeAndChildren(TreeListNode node)
		{
			node.Expanded = false;
			foreach(TreeListNode childNode in node.Nodes)
			{
				this.CollapseNodeAndChildren(childNode);
			}
		}
		
		
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether best fit columns calculations should be disabled.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [disable best fit columns]; otherwise, <c>false</c>.
		/// </value>
		internal bool DisableBestFitColumns
		{
			get; set;
		}
		#endregion

	}
}
