namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a relationship was made.
	/// </summary>
	public class RelationshipSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public RelationshipEdge Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public RelationshipSourceLocationData(RelationshipEdge source) 
			: base(SourceLocationDataType.Relationship)
		{
			// A null edge is rejected so navigation always has a relationship to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Keeps the reference; the setter is private, so it can't change after construction.
			this.Source = source;
		}
		#endregion
	}
}
