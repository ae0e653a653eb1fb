using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.ApplicationCore.WorkBroker
{
    /// <summary>
    /// Work item which will take care of a change propagation for auto-adding many-to-many relationships to a project when
    /// a relationship's changed and auto-adding of m:n relationships is enabled.
    /// </summary>
    public class AutoAddManyToManyRelationshipsPropagator : WorkItemBase
    {
        /// <summary>
        /// CTor
        /// </summary>
        public AutoAddManyToManyRelationshipsPropagator()
        {
            this.Description = "Auto-add many to many relationships change propagation";
        }


        /// <summary>
        /// Does the work item.
        /// </summary>
        /// <param name="currentProject">The current project.</param>
        public override void Do(Project currentProject)
        {
            // Find all navigators which are at a navigator side of a 1:n/m:1 relationship. Those are the only purposes for which m:n relationships are auto-added.
            // For all these navigators, we will search for indirect relationships again, any recommendation found is added to the model.
            IEnumerable<NormalRelationshipEdge> normalRelationshipEdges =
                currentProject.GetAllNormalRelationships()
                            .Where(r => (r.RelationshipType == EntityRelationshipType.ManyToOne)
                                        || (r.RelationshipType == EntityRelationshipType.OneToMany));
            MultiValueDictionary<EntityDefinition, string> unknownNavigatorsPerEntity = new MultiValueDictionary<EntityDefinition, string>();
            foreach(var edge in normalRelationshipEdges)
            {
                // Both sides of each relationship are recorded under their entity, so indirect
                // relationships can be found starting from either end.
                unknownNavigatorsPerEntity.Add(edge.EntityFkSide, edge.NavigatorFkSide);
                unknownNavigatorsPerEntity.Add(edge.EntityPkSide, edge.NavigatorPkSide);
            }
            if(unknownNavigatorsPerEntity.Count <= 0)
            {
                // no usable navigators. Bailing out.
                return;
            }
            // find indirect ones
            var found = ReverseEngineeringService.ReverseEngineerIndirectRelationships(currentProject, normalRelationshipEdges, unknownNavigatorsPerEntity);
            if(found.Count <= 0)
            {
                // nothing found.
                return;
            }
            // ok, we have found recommendations. 
            // Need to check against indirect relationships already in the model though.
            var currentIndirectRelationships = currentProject.GetAllIndirectRelationships().ToList();
            var indirectRelationshipsToAdd = found;
            // When the model has no indirect relationships yet, every recommendation is added
            // without comparison.
            if(currentIndirectRelationships.Count > 0)
            {
                indirectRelationshipsToAdd = new List<IndirectRelationshipEdge>();
                foreach(var recommended in found)
                {
                    bool alreadyKnown = false;
                    foreach(var alreadyKnownIndirect in currentIndirectRelationships)
                    {
                        // SoftEquals decides duplicates, so a recommendation matching an existing
                        // m:n relationship this way is not added twice. The check costs found ×
                        // existing comparisons.
                        if(recommended.SoftEquals(alreadyKnownIndirect))
                        {
                            alreadyKnown = true;
                            break;
                        }
                    }
                    if(!alreadyKnown)
                    {
                        indirectRelationshipsToAdd.Add(recommended);
                    }
                }
            }
            // add the new ones
            foreach(var toAdd in indirectRelationshipsToAdd)
            {
                currentProject.AddRelationship(toAdd);
            }
        }
    }
}
