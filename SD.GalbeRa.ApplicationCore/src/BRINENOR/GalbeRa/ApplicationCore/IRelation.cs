using BRINENOR.GalbeRa.ApplicationCore.Entities;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Interface for a relation description in the application.
	/// </summary>
	public interface IRelation
	{
		/// <summary>
		/// Gets the type of the relation.
		/// </summary>
		EntityRelationType RelationType		{ get;}
		/// <summary>
		/// Gets the start of the relation.
		/// </summary>
		EntityDefinition RelationStartPoint	{ get;}
		/// <summary>Gets the end of the relation.
		/// </summary>
		EntityDefinition RelationEndPoint	{ get;}
		/// <summary>
		/// Gets the relations to walk over.
		/// </summary>
		EntityRelationCollection RelationsToWalk	{ get;}
		/// <summary>
		/// Gets the field relation collection.
		/// </summary>
		FieldRelationCollection FieldRelations { get;}
		/// <summary>
		/// Gets the full description with field names, as string.
		/// </summary>
		string FullDescriptionWithFieldNames { get;}
		/// <summary>
		/// Gets the full description, as string.
		/// </summary>
		string FullDescription { get;}
		/// <summary>
		/// Gets whether the relation is hidden.
		/// </summary>
		bool RelationIsHidden	{ get;}
		/// <summary>
		/// Gets whether the relation is a custom relation.
		/// </summary>
		bool IsCustomRelation	{ get;}
		/// <summary>
		/// Gets the name of the relation start.
		/// </summary>
		string RelationStartName	{ get;}
		/// <summary>
		/// Gets the name of the relation end.
		/// </summary>
		string RelationEndName	{ get;}
	}
}
