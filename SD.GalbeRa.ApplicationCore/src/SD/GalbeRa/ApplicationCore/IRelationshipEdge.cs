namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for relationshipedge instances
	/// </summary>
	public interface IRelationshipEdge : BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsChanged, BRINENOR.Tools.Algorithmia.GeneralInterfaces.INotifyAsRemoved {
		#region Class Property Definitions
		/// <summary>
		/// Gets the fullname of the startvertex. This can either be EntityName or namespace.EntityName
		/// </summary>
		string LeftVertexFullName { get;}
		/// <summary>
		/// Gets the fullname of the endvertex. This can either be EntityName or namespace.EntityName
		/// </summary>
		string RightVertexFullName { get;}

		/// <summary>
		/// Gets a value indicating whether [start entity navigator is hidden].
		/// </summary>
		bool StartNavigatorIsHidden { get; }

		/// <summary>
		/// Gets a value indicating whether [end entity navigator is hidden].
		/// </summary>
		bool EndNavigatorIsHidden { get; }
		
		/// <summary>
		/// Gets the left navigator.
		/// </summary>
		string LeftNavigator { get; }
		
		/// <summary>
		/// Gets the right navigator.
		/// </summary>
		string RightNavigator { get; }
		
		/// <summary>
		/// Gets the full description string
		/// </summary>
		string FullDescription { get; }
		
		/// <summary>
		/// Gets the string representation of the quantifier of object side of the relationship.
		/// </summary>
		string LeftQuantifierString { get; }
		
		/// <summary>
		/// Gets the string representation of the quantifier of foreign key side of the relationship.
		/// </summary>
		string RightQuantifierString { get; }
		
		/// <summary>
		/// Gets the type of the realtionship: 1:n, n:n, 1:1 
		/// </summary>
		EntityRelationshipType RelationshipType { get; }

		/// <summary>
		/// Gets a flag which indicates whether this relationship only exists on model level (to specific inheritance hierarchies) and has no existence on the rdbms level. If so, it can't produce any fields. It can also not have field relations in models.
		/// </summary>
		bool ModelOnly { get; }
		#endregion
	}
}
