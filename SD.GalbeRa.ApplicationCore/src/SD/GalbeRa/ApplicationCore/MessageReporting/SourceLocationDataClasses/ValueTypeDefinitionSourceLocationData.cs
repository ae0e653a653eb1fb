namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using SD.GalbeRa.ApplicationCore.DerivedModel;
	using SD.GalbeRa.ApplicationCore.EntityModel;
	using BRINENOR.Tools.Algorithmia.UtilityClasses;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a value type definition element was made.
	/// </summary>
	public class ValueTypeDefinitionSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the source.
		/// </summary>
		/// <value>The source.</value>
		public ValueTypeDefinition Source { get; private set; }
		#endregion
		
		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ValueTypeDefinitionSourceLocationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public ValueTypeDefinitionSourceLocationData(ValueTypeDefinition source) 
			: base(SourceLocationDataType.ValueTypeDefinition)
		{
			// A null source is rejected so navigation always has a value type to go to.
			ArgumentVerifier.CantBeNull(source, "source");
			// Keeps the reference; the setter is private, so it can't change after construction.
			this.Source = source;
		}
		#endregion
	}
}
