using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Core.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Classes
{
	/// <summary>
	/// Extension methods for the GalbeRa GUI.
	/// </summary>
	public static class ExtensionMethods
	{

		/// <summary>
		/// Gets the full node path for the specified node
		/// </summary>
		/// <remarks>Custom helper method for GalbeRa</remarks>
		public static string GetFullNodePath(this TreeListNode node)
		{
			if(node == null)
			{
				return string.Empty;
			}
			var tagEntry = node.Tag as TagEntry<ProjectExplorerNodeType>;
			// The path for the top-level node is simply a / followed by the name of the project.
			if((tagEntry != null) && (tagEntry.NodeTypeSpecification == ProjectExplorerNodeType.Project))
			{
				// Stops the recursion at the project node. Ancestors above it are never visited.
				return "/" + GuiStateSingleton.GetInstance().CurrentProject.ProjectName;
			}
			// In case of an entity, we add its name.
			if((tagEntry != null) && (tagEntry.NodeTypeSpecification==ProjectExplorerNodeType.EntityDefinition))
			{
				// Entity nodes use the entity name rather than the displayed text, so the path
				// stays stable whatever the node shows. Names are lowercased so comparisons ignore
				// case.
				return GetFullNodePath(node.ParentNode) + "/" + ((EntityDefinition)tagEntry.RepresentedObject).Name.ToLowerInvariant();
			}
			// Get the parent's path, and add the node's text.
			return GetFullNodePath(node.ParentNode) + "/" + (node.GetValue(0) as string ?? String.Empty).ToLowerInvariant();
		}


		/// <summary>
		/// Gets all nodes on path to root.
		/// </summary>
		/// <param name="node">The node.</param>
		public static List<TreeListNode> GetAllNodesOnPathToRoot(this TreeListNode node)
		{
			var toReturn = new List<TreeListNode>();
			for(TreeListNode current = node; current != null; current = current.ParentNode)
			{
				toReturn.Add(current);
			}
			// The toReturn list is built bottom up. It's more useful to have it in the other order, so reverse it.
			toReturn.Reverse();
			return toReturn;
		}

		/// <summary>
		/// Gets the current object of a BindingSource without raising an exception when the binding source has a -1 as position value.
		/// </summary>
		/// <param name="source">The source.</param>
		public static object GetCurrent(this BindingSource source)
		{
			if(source == null || source.Position < 0)
			{
				return null;
			}
			// Current can still throw for some underlying lists even when Position is 0 or more,
			// so any failure is treated as "no current item".
			try
			{
				return source.Current;
			}
			catch
			{
				return null;
			}
		}
	}
}
