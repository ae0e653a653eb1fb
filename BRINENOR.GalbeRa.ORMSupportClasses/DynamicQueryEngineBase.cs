using System;
using System.Diagnostics;

namespace BRINENOR.GalbeRa.ORMSupportClasses
{
	/// <summary>
	/// Base class of the database specific DynamicQueryEngines, which build the queries of their database with their database specific creator.
	/// </summary>
	public abstract class DynamicQueryEngineBase
	{
		/// <summary>
		/// The trace switch of the query engines, named "DynamicQueryEngine" in an application's configuration file. At level Info the engines
		/// trace the enter and exit of their methods.
		/// </summary>
		public static readonly TraceSwitch Switch = new TraceSwitch("DynamicQueryEngine", "Tracer of the dynamic query engines");


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="creator">The database specific creator the engine builds its queries with.</param>
		protected DynamicQueryEngineBase(DbSpecificCreatorBase creator)
		{
			this.Creator = creator;
		}


		/// <summary>
		/// Gets or sets the marker with which unique names of aliases and parameters are made. A query built by the engine continues counting
		/// from it and leaves it past the last one used, so that a query and its sub-queries don't share a name.
		/// </summary>
		public int UniqueMarker { get; set; }

		/// <summary>
		/// Gets the database specific creator the engine builds its queries with. A creator which builds a sub-query with a nested engine sets
		/// itself in it, so that the sub-query shares the creator's alias scopes.
		/// </summary>
		public DbSpecificCreatorBase Creator { get; internal set; }
	}
}
