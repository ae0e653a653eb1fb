namespace SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses
{
	using System.Collections.Generic;
	using SD.GalbeRa.ApplicationCore.EntityModel;

	/// <summary>
	/// Structure holding information about what to perform when a request to navigate to a refactoring thingy was made.
	/// </summary>
	public class ValueTypeRefactoringSourceLocationData : SourceLocationData
	{
		#region Class Property Declarations
		/// <summary>
		/// Gets the value type to refactor to.
		/// </summary>
		/// <value>The value type to refactor to.</value>
		public ValueTypeDefinition ValueTypeToRefactorTo { get; private set; }
		/// <summary>
		/// Gets the destination.
		/// </summary>
		/// <value>The destination.</value>
		public EntityDefinition Destination { get; private set; }
		/// <summary>
		/// Gets the fields to refactor.
		/// </summary>
		/// <value>The fields to refactor.</value>
		public List<FieldElement> FieldsToRefactor { get; private set; }
		#endregion

		#region Class Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="ValueTypeRefactoringSourceLocationData"/> class.
		/// </summary>
		/// <param name="valueTypeToRefactorTo">The value type to refactor to.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="fieldsToRefactor">The fields to refactor.</param>
		public ValueTypeRefactoringSourceLocationData(ValueTypeDefinition valueTypeToRefactorTo, EntityDefinition destination, List<FieldElement> fieldsToRefactor) 
			: base(SourceLocationDataType.RefactorFieldsToValueTypeRequest)
		{
			// None of these are checked, so any of them may be null; consumers have to deal with
			// that.
			this.ValueTypeToRefactorTo = valueTypeToRefactorTo;
			this.Destination = destination;
			// The caller's list is kept as is, not copied, so later changes to it show up here.
			this.FieldsToRefactor = fieldsToRefactor;
		}
		#endregion
	}
}
