using System;
using System.Text;
using BRINENOR.GalbeRa.ApplicationCore.Entities;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Creates the name of the utilizing property for a relation definition.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="properties">The project properties, used to instantiate the right mapping.</param>
		/// <returns>string to use as name for the utilizing prop</returns>
		public static string CreateUtilizingPropertyName(EntityRelation relation, ProjectProperties properties)
		{
			// create the property name. Default is the endpoint entity name pruned with the field names making it unique.
			StringBuilder propertyName = new StringBuilder(256);
			string startPointFields = string.Empty;
			string endPointFields = string.Empty;
		
			// we need to build the name of the field mapped on the relation, using the pattern set in the project.
			switch(relation.RelationType)
			{
				case EntityRelationType.ManyToMany:
					// use the field walk over intermediate entity pattern.
					propertyName.Append(properties.FieldMappedOnManyToManyPattern);
					// A many-to-many relation walks two relations. Index 0 leads to the
					// intermediate entity and index 1 leads from it to the end entity, so both
					// must exist.
					propertyName.Replace("{$IntermediateEntityName}", relation.RelationsToWalk[0].RelationEndPoint.Name);
					for(int i=0;i<relation.RelationsToWalk[0].FieldRelations.Count;i++)
					{
						// fields to the intermediate entity
						startPointFields+=relation.RelationsToWalk[0].FieldRelations[i].RelationStartField.FieldName;
					}
					for(int i=0;i<relation.RelationsToWalk[1].FieldRelations.Count;i++)
					{
						// fields from intermediate to the end entity
						endPointFields += relation.RelationsToWalk[1].FieldRelations[i].RelationEndField.FieldName;
					}
					break;
				case EntityRelationType.OneToMany:
					propertyName.Append(properties.FieldMappedOnOneToManyPattern);
					// Field names are joined with no separator: fields CustomerId and OrderId give
					// "CustomerIdOrderId".
					for(int i=0;i<relation.FieldRelations.Count;i++)
					{
						startPointFields+=relation.FieldRelations[i].RelationStartField.FieldName;
						endPointFields += relation.FieldRelations[i].RelationEndField.FieldName;
					}
					break;
				case EntityRelationType.OneToOne:
				case EntityRelationType.ManyToOne:
					// many-to-one and one-to-one use the one-many-to-one pattern for naming. The end and start are switched
					// depending on the relation direction, but the fields are in that case the exact same pairs, so we
					// can still use them sequentially
					propertyName.Append(properties.FieldMappedOnOneManyToOnePattern);
					for(int i=0;i<relation.FieldRelations.Count;i++)
					{
						startPointFields+=relation.FieldRelations[i].RelationStartField.FieldName;
						endPointFields += relation.FieldRelations[i].RelationEndField.FieldName;
					}
					break;
			}
		
			// now replace all parameters from the pattern
			propertyName.Replace("{$StartEntityName}", relation.RelationStartPoint.Name);
			// Only these placeholders are replaced. Any other "{$...}" text in the pattern stays
			// in the result as typed.
			propertyName.Replace("{$EndEntityName}", relation.RelationEndPoint.Name);
			propertyName.Replace("{$StartEntityFieldNames}", startPointFields);
			propertyName.Replace("{$EndEntityFieldNames}", endPointFields);
		
			// last, if at this moment the name is an empty string, use the relation endpoint entity name.
			if(propertyName.Length <= 0)
			{
				// Reached when the pattern is empty or holds only placeholders that expanded to
				// nothing. Relation types the switch does not handle also end here, because no
				// pattern is appended for them.
				propertyName.Append(relation.RelationEndPoint.Name);
			}

			return propertyName.ToString();
		}
	}
}
