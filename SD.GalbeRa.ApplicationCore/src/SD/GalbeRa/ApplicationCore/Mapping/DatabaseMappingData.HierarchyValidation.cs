using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Class which represents the root object of how actual database structures are mapped onto elements in the model.
	/// </summary>
	public partial class DatabaseMappingData : ISerializableToXml
	{
		/// <summary>
		/// Gets all split-off entities: entities not in an inheritance hierarchy which are mapped onto the same table as another such entity. Per
		/// table, the entity whose mapping maps the most target fields is the source entity (the key), the others are its split-off entities.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <returns>per source entity the entities split off of it</returns>
		internal MultiValueDictionary<EntityDefinition, EntityDefinition> GetAllSplitOffEntities(Project containingProject)
		{
			var toReturn = new MultiValueDictionary<EntityDefinition, EntityDefinition>();
			foreach(var mappingsOnTarget in _entityMappings.Cast<EntityMapping>()
														.Where(em => (em.MappedTarget != null) && (em.MappedEntity.InheritanceType == InheritanceHierarchyType.None))
														.ToMultiValueDictionary(em => em.MappedTarget)
														.Where(kvp => (kvp.Value.Count > 1) && (kvp.Key.ElementType == ProjectElementMapTargetElementType.Table)))
			{
				var sourceMapping = mappingsOnTarget.Value.OrderByDescending(m => m.GetAllMappedFieldTargets().Count()).First();
				toReturn.AddRange(sourceMapping.MappedEntity, mappingsOnTarget.Value.Where(m => m != sourceMapping).Select(m => m.MappedEntity));
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the mappings of the entities in a hierarchy of type TargetPerEntityHierarchy: a subtype has to be mapped onto the same target
		/// as its supertype.
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		private bool ValidateTargetPerEntityHierarchyMappings(List<EntityDefinition> entities, string dbDescription, Project containingProject)
		{
			bool toReturn = true;
			foreach(var subType in entities.Where(e => e.InheritanceType == InheritanceHierarchyType.TargetPerEntityHierarchy))
			{
				var superType = subType.GetSuperType();
				var subTypeMapping = _entityMappings.FindByKey(subType).FirstOrDefault();
				var superTypeMapping = (superType == null) ? null : _entityMappings.FindByKey(superType).FirstOrDefault();
				if((subTypeMapping?.MappedTarget == null) || (superTypeMapping?.MappedTarget == null) || (subTypeMapping.MappedTarget == superTypeMapping.MappedTarget))
				{
					// not a subtype, or not mapped (reported elsewhere), or mapped correctly
					continue;
				}
				var sourceLocator = subType.CreateSourceLocationDataObject();
				sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(string.Concat(subType.FullName, " mapping"), true, 
						"For the database with driver '{0}', the entity '{1}' is in an inheritance hierarchy of type TargetPerEntityHierarchy and mapped onto target '{2}', while its supertype '{3}' is mapped onto target '{4}'. In a hierarchy of type TargetPerEntityHierarchy all entities have to be mapped onto the same target.",
						dbDescription, subType.FullName, subTypeMapping.MappedTarget.FullNameWithCatalog, superType.FullName, superTypeMapping.MappedTarget.FullNameWithCatalog)
									.AddCorrection($"Open entity '{subType.FullName}' in its editor and manually map it onto the target of its supertype.", 1, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator); }, CorrectionActionType.None));
				toReturn = false;
			}
			return toReturn;
		}


		/// <summary>
		/// Validates the action combinations of the mappings of entities in an inheritance hierarchy: a subtype has to have the same action combination
		/// as its supertype.
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		private bool ValidateActionCombinationsInHierarchyMappings(List<EntityDefinition> entities, string dbDescription)
		{
			bool toReturn = true;
			foreach(var subType in entities.Where(e => e.InheritanceType != InheritanceHierarchyType.None))
			{
				var superType = subType.GetSuperType();
				var subTypeMapping = _entityMappings.FindByKey(subType).FirstOrDefault();
				var superTypeMapping = (superType == null) ? null : _entityMappings.FindByKey(superType).FirstOrDefault();
				if((subTypeMapping == null) || (superTypeMapping == null) || (subTypeMapping.ActionCombination == superTypeMapping.ActionCombination))
				{
					continue;
				}
				var sourceLocator = subType.CreateSourceLocationDataObject();
				sourceLocator.EditorHint = SourceLocationEditorHintType.Mappings;
				MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(string.Concat(subType.FullName, " mapping"), true,
						"For the database with driver '{0}', the mapping of entity '{1}' has the action combination '{2}' while the mapping of its supertype '{3}' has the action combination '{4}'. Entities in an inheritance hierarchy have to have the same action combination.",
						dbDescription, subType.FullName, subTypeMapping.ActionCombination.ToString(), superType.FullName, superTypeMapping.ActionCombination.ToString())
									.AddCorrection($"Open entity '{subType.FullName}' in its editor and manually set the action combination of its mapping to the one of its supertype.", 1, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(sourceLocator); }, CorrectionActionType.None));
				toReturn = false;
			}
			return toReturn;
		}
	}
}
