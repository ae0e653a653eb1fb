namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a typed list definition element was made.
	/// </summary>
	public class TypedListDefinitionSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public TypedListDefinition Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="TypedListDefinitionSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public TypedListDefinitionSourceLocationData(TypedListDefinition source) 
			: base(SourceLocationDataType.TypedListDefinition)
		{
			// A null source is rejected so navigation always has a typed list to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Keeps the reference; the setter is private, so it can't change after construction.
			this.Source = source;
		}
		#endregion
	}
}
