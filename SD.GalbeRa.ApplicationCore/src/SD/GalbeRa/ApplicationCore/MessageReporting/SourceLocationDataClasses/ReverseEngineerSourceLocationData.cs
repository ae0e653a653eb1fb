namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using BRINENOR.Tools.Algorithmia.UtilityClasses;
	using SD.GalbeRa.DBDriverCore;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a reverse engineering thingy was made.
	/// </summary>
	public class ReverseEngineerSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets or sets the type of the source element.
		/// </summary>
		/// <value>The type of the source element.</value>
		public ProjectElementMapTargetElementType SourceElementType { get; set; }
		/// <summary>
		/// Gets or sets the type of the target element.
		/// </summary>
		/// <value>The type of the target element.</value>
		public ReverseEngineerTargetType TargetElementType { get; set; }
		/// <summary>
		/// Gets or sets the driver ID.
		/// </summary>
		/// <value>The driver ID.</value>
		public string DriverID { get; set; }
		#endregion
	
		#region Class Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ReverseEngineerSourceLocationData"/> class.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="sourceElementType">Type of the source element.</param>
		/// <param name="targetElementType">Type of the target element.</param>
		public ReverseEngineerSourceLocationData(string driverID, ProjectElementMapTargetElementType sourceElementType, ReverseEngineerTargetType targetElementType)
			: base(SourceLocationDataType.ReverseEngineeringRequest)
		{
			// Whitespace-only driver IDs are rejected as well as null and empty ones.
			ArgumentVerifier.ShouldBeTrue(s => !string.IsNullOrWhiteSpace(s), driverID, "driverID can't be empty/null");
			this.SourceElementType = sourceElementType;
			this.TargetElementType = targetElementType;
			// The driver ID is required; the element types are plain enum values with no check.
			this.DriverID = driverID;
		}
		#endregion
	}
}
