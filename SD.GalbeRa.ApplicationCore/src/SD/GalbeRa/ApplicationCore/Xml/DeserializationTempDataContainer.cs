using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Xml
{
	/// <summary>
	/// Helper class for deserialization scenarios, which requires temp data to be kept available for inter-element linking.
	/// </summary>
	internal class DeserializationTempDataContainer
	{
		/// <summary>
		/// CTor
		/// </summary>
		internal DeserializationTempDataContainer()
			: this(null)
		{

		}
		
		
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingProject">The project which will be used to serialize other data into.</param>
		internal DeserializationTempDataContainer(Project containingProject)
		{
			this.ForfReadXmlBuckets = new List<ForfReadXmlBucket>();
			this.UniqueConstraintReadXmlBuckets = new List<UniqueConstraintReadXmlBucket>();
			this.FieldFieldRelationshipsPerRelationship = new Dictionary<NormalRelationshipEdge, List<Pair<string, string>>>();

			// create dictionaries for the elements we need with their unique xml name as the key as these are easy to lookup.
			if(containingProject==null)
			{
				this.NormalRelationshipPerName = new Dictionary<string, NormalRelationshipEdge>();
				this.EntityPerFullName = new Dictionary<string, EntityDefinition>();
				this.ValueTypePerFullName = new Dictionary<string, ValueTypeDefinition>();
				this.TypedViewPerFullName = new Dictionary<string, TypedViewDefinition>();
			}
			else
			{
				// Keys must be unique: ToDictionary throws on a duplicate FullNameForXml, so a
				// project with two elements of the same xml name fails here.
				this.EntityPerFullName = containingProject.EntityModel.Vertices.ToDictionary(e => e.FullNameForXml);
				this.ValueTypePerFullName = containingProject.ValueTypes.ToDictionary(v => v.FullNameForXml);
				this.TypedViewPerFullName = containingProject.TypedViews.ToDictionary(t => t.FullNameForXml);
				// Only normal relationships are indexed. Lookups by relationship name ignore other
				// edge kinds.
				this.NormalRelationshipPerName = containingProject.EntityModel.Edges.OfType<NormalRelationshipEdge>().ToDictionary(e => e.FullNameForXml);
			}
			this.XmlSourcePerRelationshipEdge = new Dictionary<RelationshipEdge, XmlSourceInfo>();
		}
		

		/// <summary>
		/// Deserializes the additional data which has to be deserialized after the project is otherwise deserialized
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		internal void DeserializeAdditionalData(Project containingProject)
		{
			// first we construct all the fields which are mapped onto related fields. 
			Dictionary<string, EntityDefinition> entityDefinitionPerFullName = containingProject.EntityModel.Vertices.ToDictionary(e => e.FullName);
			// The order matters: fields mapped onto related fields are linked before field-field
			// relationships and unique constraints, and each step needs the entities and
			// relationships already loaded.
			DeserializeFieldsMappedOntoRelatedFields(entityDefinitionPerFullName);
			// then the field-field relationships
			DeserializeFieldFieldRelationships(containingProject);
			// then the unique constraints
			DeserializeUniqueConstraints();
		}


		/// <summary>
		/// Gets the XML source info for a relationship. If not found in the <seealso cref="XmlSourcePerRelationshipEdge"/> dictionary, a default is returned. 
		/// </summary>
		/// <param name="relationship">The relationship.</param>
		/// <returns>XML source info gathered, if any.</returns>
		internal XmlSourceInfo GetXmlSourceInfo(NormalRelationshipEdge relationship)
		{
			// Never returns null. A relationship with no recorded source gets an empty
			// XmlSourceInfo, so error reporting still has a value.
			return this.XmlSourcePerRelationshipEdge.GetValue(relationship) ?? new XmlSourceInfo();
		}

		/// <summary>
		/// Deserializes the field field relationships.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		private void DeserializeFieldFieldRelationships(Project containingProject)
		{
			foreach(var pair in this.FieldFieldRelationshipsPerRelationship)
			{
				pair.Key.DeserializeFieldRelationships(pair.Value, containingProject);
			}
		}
		

		/// <summary>
		/// Deserializes the unique constraints.
		/// </summary>
		private void DeserializeUniqueConstraints()
		{
			foreach(UniqueConstraintReadXmlBucket bucket in this.UniqueConstraintReadXmlBuckets)
			{
				bucket.ContainingElement.DeserializeUniqueConstraintFromBucket(bucket);
			}
		}


		/// <summary>
		/// Deserializes the fields mapped onto related fields.
		/// </summary>
		/// <param name="entityDefinitionPerFullName">Entity definition per full name.</param>
		private void DeserializeFieldsMappedOntoRelatedFields(Dictionary<string, EntityDefinition> entityDefinitionPerFullName)
		{
			// Returns early on an empty list, so nothing is touched when no such fields were read.
			if(this.ForfReadXmlBuckets.Count <= 0)
			{
				return;
			}
			foreach(ForfReadXmlBucket bucket in this.ForfReadXmlBuckets)
			{
				// temporarily switch the containing element into deserializing mode
				bool oldDeserializationSetting = bucket.ContainingElement.Deserializing;
				bucket.ContainingElement.Deserializing = true;
				string entityName;
				string fieldName;
				EntityDefinition entity;
				// first find the field (and the relationship) this thing is mapped on to.
				ApplicationUtils.DetermineEntityNameAndFieldNameFromXmlName(bucket.MappedField, out entityName, out fieldName);
				// find the entity
				if(!entityDefinitionPerFullName.TryGetValue(entityName, out entity))
				{
					throw new XmlReadException(new System.Xml.XmlException(string.Format("The entity '{0}' referred by Field mapped onto related field '{1}' wasn't found", entityName, string.Format("{0}.{1}", bucket.ContainingElement.FullName, bucket.Name))), bucket.XmlInfo);
				}
				var foundField = entity.Fields.FirstOrDefault(f => f.Name == fieldName);
				if(foundField==null)
				{
					throw new XmlReadException(new System.Xml.XmlException(string.Format("The field '{0}' in entity '{1}' referred by Field mapped onto related field '{2}' wasn't found", fieldName, entityName, string.Format("{0}.{1}", bucket.ContainingElement.FullName, bucket.Name))), bucket.XmlInfo);
				}
				// find the relationship
				NormalRelationshipEdge normalRelationship;
				if(!this.NormalRelationshipPerName.TryGetValue(bucket.RelationshipName, out normalRelationship))
				{
					throw new XmlReadException(new System.Xml.XmlException(string.Format("The relationship '{0}' referred by Field mapped onto related field '{1}' wasn't found", bucket.RelationshipName, string.Format("{0}.{1}", bucket.ContainingElement.FullName, bucket.Name))), bucket.XmlInfo);
				}
				// Rejects the navigator on the PK side of a 1:n/m:1 relationship. Through the
				// start navigator, a 1:n with the start at the PK side is invalid; through the end
				// navigator, an m:1 with the start not at the PK side is invalid.
				if((bucket.ViaStartNavigator && normalRelationship.StartEntityIsPkSide && normalRelationship.RelationshipType == EntityRelationshipType.OneToMany) ||
					(!bucket.ViaStartNavigator && !normalRelationship.StartEntityIsPkSide && normalRelationship.RelationshipType == EntityRelationshipType.ManyToOne))
				{
					throw new XmlReadException(new System.Xml.XmlException(string.Format("The relationship '{0}' referred by Field mapped onto related field '{1}' isn't of the right type: the field isn't at the FK side of the relationship, while the relationship is of type m:1/1:n.", bucket.RelationshipName, string.Format("{0}.{1}", bucket.ContainingElement.FullName, bucket.Name))), bucket.XmlInfo);
				}
				// The chosen side must have a navigator name, because the related field is reached
				// through it.
				if((bucket.ViaStartNavigator && string.IsNullOrEmpty(normalRelationship.StartEntityNavigator))
					|| (!bucket.ViaStartNavigator && string.IsNullOrEmpty(normalRelationship.EndEntityNavigator)))
				{
					throw new XmlReadException(new System.Xml.XmlException(string.Format("The FK side navigator of relationship '{0}' referred by Field mapped onto related field '{1}' is empty.", bucket.RelationshipName, string.Format("{0}.{1}", bucket.ContainingElement.FullName, bucket.Name))), bucket.XmlInfo);
				}
				// both ends have been identified previously, so we can now create the RelatedFieldElement object and the ForfieldMappedOntoRelatedField object.
				var relatedField = new RelatedFieldElement(foundField, normalRelationship, bucket.ViaStartNavigator, true, false);
				// Events are bound before the wrapper is created and added to the entity, so later
				// changes to the related field are observed.
				relatedField.BindEvents();
				var forf = new FieldMappedOntoRelatedField(bucket.ContainingElement, bucket.Name, relatedField, bucket.IsReadOnly, bucket.OutputSettingValues);
				bucket.ContainingElement.FieldsMappedOntoRelatedFields.Add(forf);
				bucket.ContainingElement.Deserializing = oldDeserializationSetting;
			}
		}
		
		
		#region Class Property Definition

		/// <summary>
		/// Gets the dictionary with RelationshipEdge objects as the key and its source xml infoa as the value
		/// </summary>
		internal Dictionary<RelationshipEdge, XmlSourceInfo> XmlSourcePerRelationshipEdge { get; private set; }

		/// <summary>
		/// Gets the dictionary with NormalRelationshipEdge objects as the value and their XML unique name as the key
		/// </summary>
		internal Dictionary<string, NormalRelationshipEdge> NormalRelationshipPerName { get; private set; }
		/// <summary>
		/// Gets the list with all the FormfReadXmlBucket objects created during deserialization, to be used later on.
		/// </summary>
		internal List<ForfReadXmlBucket> ForfReadXmlBuckets { get; private set; }
		/// <summary>
		/// Gets the list with all the UniqueConstraintReadXmlBucket objects created during deserialization, to be used later on.
		/// </summary>
		internal List<UniqueConstraintReadXmlBucket> UniqueConstraintReadXmlBuckets { get; private set; }
		
		/// <summary>
		/// Gets the dictionary with EntityDefinition objects as the value and their full name as the key, which is unique
		/// </summary>
		internal Dictionary<string, EntityDefinition> EntityPerFullName { get; private set; }

		/// <summary>
		/// Gets the dictionary with ValueTypeEntity objects as the value and their full name as the key, which is unique
		/// </summary>
		internal Dictionary<string, ValueTypeDefinition> ValueTypePerFullName { get; private set; }

		/// <summary>
		/// Gets the dictionary with TypedViewEntity objects as the value and their full name as the key, which is unique
		/// </summary>
		internal Dictionary<string, TypedViewDefinition> TypedViewPerFullName { get; private set; }

		/// <summary>
		/// Gets the FieldFieldRelationship dictionary, which is keyed on the normal relationship the field-field relationships belong to.
		/// </summary>
		internal Dictionary<NormalRelationshipEdge, List<Pair<string, string>>> FieldFieldRelationshipsPerRelationship { get; private set; }
		
		#endregion

	}
}
