using System;
using System.Linq;
using BRINENOR.Tools.Algorithmia.Graphs;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// Graph of the relationships between the tables of one or more catalogs: the tables are the vertices, the foreign key constraints 
	/// the edges (from the foreign key side to the primary key side).
	/// </summary>
	public class CatalogModelGraph : DirectedGraph<DBTable, NormalDBRelationshipEdge>
	{
		/// <summary>
		/// CTor
		/// </summary>
		public CatalogModelGraph() : base(false)
		{
		}


		/// <summary>
		/// Adds the tables and relationships of the graph specified to this graph.
		/// </summary>
		/// <param name="toMerge">The graph to merge into this graph.</param>
		public void Add(CatalogModelGraph toMerge)
		{
			if(toMerge == null)
			{
				return;
			}
			foreach(var table in toMerge.Vertices.ToList())
			{
				this.Add(table);
			}
			foreach(var edge in toMerge.Edges.ToList())
			{
				this.Add(edge);
			}
		}
	}


	/// <summary>
	/// Edge in a CatalogModelGraph for a foreign key constraint: from the foreign key side (StartVertex) to the primary key side 
	/// (EndVertex).
	/// </summary>
	public class NormalDBRelationshipEdge : DirectedEdge<DBTable>
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="fkConstraint">The foreign key constraint the edge is for.</param>
		public NormalDBRelationshipEdge(DBForeignKeyConstraint fkConstraint)
			: base(fkConstraint.AppliesToTable, fkConstraint.PKSide)
		{
			this.FkConstraint = fkConstraint;
			this.RelationshipType = fkConstraint.DetermineRelationshipType();
		}


		/// <summary>
		/// Returns the name of the foreign key constraint with its tables.
		/// </summary>
		public override string ToString()
		{
			return this.FkConstraint.ToString();
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the foreign key constraint this edge is for.
		/// </summary>
		public DBForeignKeyConstraint FkConstraint { get; private set; }

		/// <summary>
		/// Gets the type of the relationship, seen from the foreign key side: 1:1 or m:1.
		/// </summary>
		public DBRelationshipType RelationshipType { get; private set; }
		#endregion
	}
}
