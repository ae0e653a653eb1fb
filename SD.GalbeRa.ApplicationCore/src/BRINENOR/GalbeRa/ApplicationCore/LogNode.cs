using System;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Simple object build to carry a tree of Log nodes, sortable on using the LogNodeCreationTimeComparer, which is a IComparer
	/// instance. 
	/// </summary>
	public class LogNode
	{
		#region Class Member Declarations
		/// <summary>
		/// A log tree node. Children are stored in a HybridDictionary, which doesn't keep insertion
		/// order, so display order is recovered through the creation ticks with
		/// LogNodeCreationTimeComparer.
		/// </summary>
		private string _description;
		private HybridDictionary _nodes;
		private LogNodeType _nodeType;
		private long _creationTime;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="LogNode"/> class.
		/// </summary>
		/// <param name="description">The description.</param>
		/// <param name="nodeType">Type of the node.</param>
		public LogNode(string description, LogNodeType nodeType)
		{
			_description = description;
			_nodes = new HybridDictionary();
			_nodeType = nodeType;
			// Ticks are 100 ns units, but DateTime.Now updates more coarsely. Nodes created in
			// quick succession can get equal values, and the comparer then treats them as equal.
			_creationTime = DateTime.Now.Ticks;
		}


		/// <summary>
		/// Adds the nodes specified as child nodes of this node, each under a new key.
		/// </summary>
		/// <param name="toAdd">The nodes to add. Can be null, in which case nothing is added.</param>
		public void AddChildNodes(IEnumerable<LogNode> toAdd)
		{
			if(toAdd == null)
			{
				return;
			}
			foreach(LogNode node in toAdd)
			{
				_nodes.Add(Guid.NewGuid(), node);
			}
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the creation time ticks.
		/// </summary>
		/// <value>The creation time ticks.</value>
		public long CreationTimeTicks
		{
			get { return _creationTime;}
		}


		/// <summary>
		/// Gets or sets the type of the node.
		/// </summary>
		/// <value>The type of the node.</value>
		public LogNodeType NodeType
		{
			get { return _nodeType;}
			set { _nodeType = value;}
		}


		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get { return _description;}
			set { _description = value;}
		}


		/// <summary>
		/// Gets the nodes.
		/// </summary>
		/// <value>The nodes.</value>
		public HybridDictionary Nodes
		{
			// There is no setter; children are added through Nodes.Add. A duplicate key throws
			// ArgumentException.
			get { return _nodes;}
		}
		#endregion
	}
	
	/// <summary>
	/// IComparer implementation to compare two LogNode instances. They're compared on their Creation time ticks, to make sure the
	/// LogNode instances are sorted on creation order
	/// </summary>
	public class LogNodeCreationTimeComparer : IComparer
	{
		/// <summary>
		/// Compares the specified values.
		/// </summary>
		/// <param name="x">The first value.</param>
		/// <param name="y">The second value.</param>
		/// <returns>
		/// The requested comparison value.
		/// </returns>
		public int Compare(object x, object y)
		{
			// Non-LogNode arguments throw InvalidCastException. The result is -1, 0 or 1 rather
			// than a difference, because subtracting two longs can overflow an int. For example,
			// ticks 100 and 250 give -1.
			long creationTimeX = ((LogNode)x).CreationTimeTicks;
			long creationTimeY = ((LogNode)y).CreationTimeTicks;
			if(creationTimeX > creationTimeY)
			{
				return 1;
			}
			else if(creationTimeX < creationTimeY)
			{
				return -1;
			}
			else
			{
				return 0;
			}
		}
	}
}
