using System;

namespace ILOG.Diagrammer.GraphLayout
{
	/// <summary>
	/// Stores the parameters a layout keeps for each node or link in the graph model the layout
	/// is attached to, under the parameter name followed by the layout's instance id. A
	/// parameter equal to its default value is not stored.
	/// </summary>
	internal static class LayoutParametersUtil
	{
		private static string Key(GraphLayout layout, string name)
		{
			return name + layout.GetInstanceId();
		}

		private static IGraphModel GetModel(GraphLayout layout)
		{
			IGraphModel model = layout.GetGraphModel();
			if (model == null)
				throw new GraphLayoutException("The layout is not attached to a graph.");
			return model;
		}

		internal static void CheckInputNode(GraphLayout layout, object node, string description)
		{
			if (node == null)
				throw new ArgumentException(description + " cannot be null");
			if (!GetModel(layout).IsNode(node))
				throw new ArgumentException(description + " is not a node of the attached graph: " + node);
		}

		internal static void CheckInputLink(GraphLayout layout, object link, string description)
		{
			if (link == null)
				throw new ArgumentException(description + " cannot be null");
			if (!GetModel(layout).IsLink(link))
				throw new ArgumentException(description + " is not a link of the attached graph: " + link);
		}

		internal static void SetNodeParameter(GraphLayout layout, object node, string name, object value)
		{
			SetNodeProperty(layout, node, null, false, name, value);
		}

		internal static void SetNodeParameter(GraphLayout layout, object node, string name, int value, int defaultValue)
		{
			SetNodeProperty(layout, node, "node", true, name, value == defaultValue ? null : (object)value);
			layout.OnParameterChanged(node, name);
		}

		internal static object GetNodeParameter(GraphLayout layout, object node, string name)
		{
			return GetNodeProperty(layout, node, name);
		}

		internal static int GetNodeParameter(GraphLayout layout, object node, string name, int defaultValue)
		{
			object o = GetNodeProperty(layout, node, name);
			return o != null ? (int)o : defaultValue;
		}

		internal static void SetLinkParameter(GraphLayout layout, object link, string name, int value, int defaultValue)
		{
			SetNodeOrLinkProperty(layout, link, "link", true, false, name, value == defaultValue ? null : (object)value);
			layout.OnParameterChanged(link, name);
		}

		internal static void SetLinkParameter(GraphLayout layout, object link, string name, float value, float defaultValue)
		{
			SetNodeOrLinkProperty(layout, link, "link", true, false, name, value == defaultValue ? null : (object)value);
			layout.OnParameterChanged(link, name);
		}

		internal static int GetLinkParameter(GraphLayout layout, object link, string name, int defaultValue)
		{
			object o = GetNodeOrLinkProperty(layout, link, name);
			return o != null ? (int)o : defaultValue;
		}

		internal static float GetLinkParameter(GraphLayout layout, object link, string name, float defaultValue)
		{
			object o = GetNodeOrLinkProperty(layout, link, name);
			return o != null ? (float)o : defaultValue;
		}

		/// <summary>
		/// Stores a node property; with <paramref name="check"/>, the node must be a node of
		/// the graph (<paramref name="description"/> names it in the error).
		/// </summary>
		internal static void SetNodeProperty(GraphLayout layout, object node, string description, bool check, string name, object value)
		{
			if (check)
				CheckInputNode(layout, node, description);
			GetModel(layout).SetProperty(node, Key(layout, name), value);
		}

		internal static object GetNodeProperty(GraphLayout layout, object node, string name)
		{
			IGraphModel model = layout.GetGraphModel();
			return model != null ? model.GetProperty(node, Key(layout, name)) : null;
		}

		/// <summary>
		/// Stores a node or link property; with <paramref name="check"/>, the object must be a
		/// node (or, with <paramref name="linkAllowed"/>, a link) of the graph.
		/// </summary>
		internal static void SetNodeOrLinkProperty(GraphLayout layout, object nodeOrLink, string description, bool check, bool linkAllowed, string name, object value)
		{
			IGraphModel model = GetModel(layout);
			if (check)
			{
				if (nodeOrLink == null)
					throw new ArgumentException(description + " cannot be null");
				if (!model.IsNode(nodeOrLink) && !(linkAllowed && model.IsLink(nodeOrLink)))
					throw new ArgumentException(description + " is not part of the attached graph: " + nodeOrLink);
			}
			model.SetProperty(nodeOrLink, Key(layout, name), value);
		}

		internal static object GetNodeOrLinkProperty(GraphLayout layout, object nodeOrLink, string name)
		{
			IGraphModel model = layout.GetGraphModel();
			return model != null && nodeOrLink != null ? model.GetProperty(nodeOrLink, Key(layout, name)) : null;
		}
	}
}
