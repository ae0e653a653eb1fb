/*
 * Highlights the elements related to the current project explorer selection, both in the
 * explorer's own tree and, for mapped targets, in the catalog explorer. Most methods take tag
 * entries of one node type, cast each RepresentedObject to that type's model object, and resolve
 * the selection's parent entity. From that entity they fetch maps from model objects to tree
 * nodes. They highlight the matching relationship, navigator, field and forf nodes directly
 * through _mainTreeView. Related model elements are collected in a HashSet and handed once to
 * HighlightNodesOfElements. Project and controller access go through the shared GuiStateSingleton
 * instance.
 */
using System.Linq;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Controls {
	public partial class ProjectExplorer: DevExpress.XtraEditors.XtraUserControl {
		/// <summary>
		/// For every selected element, collects the catalog objects it maps to in each database
		/// that has metadata in the current project. The whole list is handed to the GUI controller
		/// in one call. The GroupableModelElement constraint lets any groupable element use this
		/// path, such as the TVF calls further down.
		/// </summary>
		private void HighlightMappedTargetsOfSelectedElements<T>(System.Collections.Generic.IEnumerable<T> selectedElements) where T: SD.GalbeRa.ApplicationCore.EntityModel.GroupableModelElement {
			System.Collections.Generic.List<SD.GalbeRa.DBDriverCore.IProjectElementMapTargetElement> catalogObjectsToHighlight = new System.Collections.Generic.List<SD.GalbeRa.DBDriverCore.IProjectElementMapTargetElement>();
			SD.GalbeRa.ApplicationCore.ProjectClasses.Project proj = SD.GalbeRa.Gui.Classes.GuiStateSingleton.GetInstance().CurrentProject;
			// Materialized because it is enumerated twice for every selected element.
			System.Collections.Generic.List<string> driverIDsInDatabases = proj.GetAllDriverIDsOfDatabasesWithMetaDataInProject().ToList();
			foreach(T element in selectedElements) {
				// Each driver ID is looked up twice, once with the extra true argument, and
				// mappings that are null or lack a MappedTarget are dropped. Union removes
				// duplicates only within one element's mappings, so a target shared by two
				// selected elements is added twice.
				catalogObjectsToHighlight.AddRange(driverIDsInDatabases
						.Select(driverID => proj.GetGroupableModelElementMapping(element, driverID))
						.Where((mapping) => mapping?.MappedTarget != null)
						.Union(driverIDsInDatabases
						.Select((driverID) => proj.GetGroupableModelElementMapping(element, driverID, true))
						.Where(mapping => mapping?.MappedTarget != null))
					.Select(mapping => mapping.MappedTarget));
			}
			// Called once after the loop, so the controller receives the targets of all selected
			// elements together.
			SD.GalbeRa.Gui.Classes.GuiStateSingleton.GetInstance().GuiController.PerformHighlightCatalogExplorerElementsMappedByProjectElements(catalogObjectsToHighlight);
		}
		/// <summary>
		/// Every selected entry must hold a FieldElement; any other RepresentedObject makes the
		/// cast throw.
		/// </summary>
		private void HighlightRelatedElementsOfEntityFields(System.Collections.Generic.List<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType>> selectedElements) {
			// Only foreign key fields lead to relationships, so other selected fields highlight
			// nothing.
			System.Collections.Generic.List<SD.GalbeRa.ApplicationCore.EntityModel.FieldElement> fieldsWhichMakesHighlightFkRelations = selectedElements
				.Select(te => (SD.GalbeRa.ApplicationCore.EntityModel.FieldElement)te.RepresentedObject)
				.Where(f => f.IsForeignKeyField)
				.ToList();
			// The as cast yields null when the selection's parent node represents something other
			// than an EntityDefinition.
			SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition parentElement = GetParentElementParentOfSelectedItems().RepresentedObject as SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition;
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, DevExpress.XtraTreeList.Nodes.TreeListNode> relationshipPerNodePairs = GetRelationshipPerNodePairsForEntity(parentElement);
			System.Collections.Generic.Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> navigatorPerNodePairs = GetNavigatorPerNodePairsForEntity(parentElement);
			// Without an entity parent nothing is highlighted, although the two lookups above have
			// already been built.
			if(parentElement == null) {
				return;
			}
			foreach(SD.GalbeRa.ApplicationCore.EntityModel.FieldElement f in fieldsWhichMakesHighlightFkRelations) {
				// For each relationship whose FK side contains f, both the relationship node and
				// the FK-side navigator node are highlighted. The navigator map is keyed by
				// string, so the navigator is found through NavigatorFkSide.
				foreach(SD.GalbeRa.ApplicationCore.EntityModel.NormalRelationshipEdge relation in parentElement.GetAllRelationshipsContainingFkField(f, true)) {
					// The node maps may be null, so each kind of highlight is skipped on its own.
					if(relationshipPerNodePairs != null) {
						this._mainTreeView.ToggleHighlightForNode(relationshipPerNodePairs.GetValue(relation), true);
					}
					if(navigatorPerNodePairs != null) {
						this._mainTreeView.ToggleHighlightForNode(navigatorPerNodePairs.GetValue(relation.NavigatorFkSide), true);
					}
				}
			}
		}
		/// <summary>
		/// Every selected entry must hold a FieldMappedOntoRelatedField, a field reached across a
		/// relationship.
		/// </summary>
		private void HighlightRelatedElementsOfForfs(System.Collections.Generic.List<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType>> selectedElements) {
			System.Collections.Generic.List<SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField> forfsToHighlight = selectedElements
				.Select(te => (SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField)te.RepresentedObject)
				.ToList();
			SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition parentElement = GetParentElementParentOfSelectedItems().RepresentedObject as SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition;
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, DevExpress.XtraTreeList.Nodes.TreeListNode> relationshipPerNodePairs = GetRelationshipPerNodePairsForEntity(parentElement);
			System.Collections.Generic.Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> navigatorPerNodePairs = GetNavigatorPerNodePairsForEntity(parentElement);
			System.Collections.Generic.HashSet<object> related = new System.Collections.Generic.HashSet<object>();
			foreach(SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField field in forfsToHighlight) {
				// Adds the entity at the far end of the relationship the field traverses. Reached
				// via the start navigator, that is EndVertex; otherwise it is StartVertex.
				related.Add(field.MappedField.ViaStartNavigator ? field.MappedField.RelationshipUsed.EndVertex : field.MappedField.RelationshipUsed.StartVertex);
				if(relationshipPerNodePairs != null) {
					this._mainTreeView.ToggleHighlightForNode(relationshipPerNodePairs.GetValue(field.MappedField.RelationshipUsed), true);
				}
				if(navigatorPerNodePairs != null) {
					// Picks the navigator on the side the field traverses: StartEntityNavigator
					// when ViaStartNavigator is true, otherwise EndEntityNavigator.
					this._mainTreeView.ToggleHighlightForNode(navigatorPerNodePairs.GetValue(field.MappedField.ViaStartNavigator ? field.MappedField.RelationshipUsed.StartEntityNavigator : field.MappedField.RelationshipUsed.EndEntityNavigator), true);
				}
			}
			// Because related is a set, an entity reached by several selected fields is passed
			// only once.
			HighlightNodesOfElements(related);
		}
		/// <summary>
		/// Each selected entry holds a Pair of the relationship behind the navigator and a flag for
		/// the direction it is followed in.
		/// </summary>
		private void HighlightRelatedElementsOfNavigators(System.Collections.Generic.List<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType>> selectedElements) {
			System.Collections.Generic.List<BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, bool>> selectedRelationships = selectedElements
				.Select(te => (BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, bool>)te.RepresentedObject)
				.ToList();
			SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition parentElement = GetParentElementParentOfSelectedItems().RepresentedObject as SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition;
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, DevExpress.XtraTreeList.Nodes.TreeListNode> relationshipPerNodePairs = GetRelationshipPerNodePairsForEntity(parentElement);
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField, DevExpress.XtraTreeList.Nodes.TreeListNode> forfPerNodePairs = GetForfPerNodePairsForEntity(parentElement);
			System.Collections.Generic.HashSet<object> related = new System.Collections.Generic.HashSet<object>();
			foreach(BRINENOR.Tools.Algorithmia.GeneralDataStructures.Pair<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge, bool> pair in selectedRelationships) {
				// Value2 picks the end the navigator leads to. True adds EndVertex and false adds
				// StartVertex, matching how ViaStartNavigator is read for forfs above.
				related.Add(pair.Value2 ? pair.Value1.EndVertex : pair.Value1.StartVertex);
				if(relationshipPerNodePairs != null) {
					this._mainTreeView.ToggleHighlightForNode(relationshipPerNodePairs.GetValue(pair.Value1), true);
				}
				// Scans all forf nodes of the entity for those mapped across this relationship, so
				// the work grows with selected navigators times forfs.
				if(forfPerNodePairs != null && forfPerNodePairs.Count > 0) {
					foreach(System.Collections.Generic.KeyValuePair<SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField, DevExpress.XtraTreeList.Nodes.TreeListNode> kvp in forfPerNodePairs.Where(kvp => kvp.Key.MappedField.RelationshipUsed == pair.Value1)) {
						this._mainTreeView.ToggleHighlightForNode(kvp.Value, true);
					}
				}
			}
			HighlightNodesOfElements(related);
		}
		/// <summary>
		/// Every selected entry must hold a RelationshipEdge; both ends, both navigators, dependent
		/// forfs and, where applicable, the FK fields are highlighted.
		/// </summary>
		private void HighlightRelatedElementsOfRelationships(System.Collections.Generic.List<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType>> selectedElements) {
			System.Collections.Generic.List<SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge> relationshipsToHighlight = selectedElements
				.Select(te => (SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge)te.RepresentedObject)
				.ToList();
			SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition parentElement = GetParentElementParentOfSelectedItems().RepresentedObject as SD.GalbeRa.ApplicationCore.EntityModel.EntityDefinition;
			System.Collections.Generic.Dictionary<string, DevExpress.XtraTreeList.Nodes.TreeListNode> navigatorPerNodePairs = GetNavigatorPerNodePairsForEntity(parentElement);
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.FieldElement, DevExpress.XtraTreeList.Nodes.TreeListNode> fieldPerNodePairs = GetFieldPerNodePairsForEntity(parentElement);
			System.Collections.Generic.Dictionary<SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField, DevExpress.XtraTreeList.Nodes.TreeListNode> forfPerNodePairs = GetForfPerNodePairsForEntity(parentElement);
			System.Collections.Generic.HashSet<object> related = new System.Collections.Generic.HashSet<object>();
			foreach(SD.GalbeRa.ApplicationCore.EntityModel.RelationshipEdge relationship in relationshipsToHighlight) {
				// Adding both vertices to a set means a relationship whose start and end are the
				// same entity contributes that entity only once.
				related.Add(relationship.EndVertex);
				related.Add(relationship.StartVertex);
				// A ManyToMany relationship must be an IndirectRelationshipEdge for this cast to
				// succeed. Its intermediate entity is highlighted along with both ends.
				if(relationship.RelationshipType == SD.GalbeRa.ApplicationCore.EntityRelationshipType.ManyToMany) {
					related.Add(((SD.GalbeRa.ApplicationCore.EntityModel.IndirectRelationshipEdge)relationship).DetermineIntermediateEntity());
				}
				if(navigatorPerNodePairs != null) {
					this._mainTreeView.ToggleHighlightForNode(navigatorPerNodePairs.GetValue(relationship.StartEntityNavigator), true);
					this._mainTreeView.ToggleHighlightForNode(navigatorPerNodePairs.GetValue(relationship.EndEntityNavigator), true);
				}
				if(forfPerNodePairs != null && forfPerNodePairs.Count > 0) {
					foreach(System.Collections.Generic.KeyValuePair<SD.GalbeRa.ApplicationCore.EntityModel.FieldMappedOntoRelatedField, DevExpress.XtraTreeList.Nodes.TreeListNode> kvp in forfPerNodePairs.Where(kvp => kvp.Key.MappedField.RelationshipUsed == relationship)) {
						this._mainTreeView.ToggleHighlightForNode(kvp.Value, true);
					}
				}
				// FK fields are highlighted only for normal relationships, and only when the field
				// map is available.
				if(relationship is SD.GalbeRa.ApplicationCore.EntityModel.NormalRelationshipEdge normalRelationship && fieldPerNodePairs != null) {
					// Selects the FK side: when the start entity is the PK side, the FK side is
					// EndVertex. For example, with StartEntityIsPkSide true and the parent as
					// EndVertex, the parent's FK fields get highlighted; if the parent is the PK
					// side, no fields are.
					if((normalRelationship.StartEntityIsPkSide ? normalRelationship.EndVertex : normalRelationship.StartVertex) == parentElement) {
						foreach(SD.GalbeRa.ApplicationCore.EntityModel.FieldElement t in normalRelationship.GetFkFieldsFromFkSide()) {
							this._mainTreeView.ToggleHighlightForNode(fieldPerNodePairs.GetValue(t), true);
						}
					}
				}
			}
			HighlightNodesOfElements(related);
		}
		/// <summary>
		/// Each selected entry must hold a TvfCallDefinition. This variant has no parent entity
		/// lookup; it highlights return elements in the tree and mapped targets in the catalog
		/// explorer.
		/// </summary>
		private void HighlightRelatedElementsOfTvFCalls(System.Collections.Generic.List<SD.GalbeRa.Core.GeneralDataStructures.TagEntry<SD.GalbeRa.Gui.Classes.ProjectExplorerNodeType>> selectedElements) {
			System.Collections.Generic.HashSet<object> related = new System.Collections.Generic.HashSet<object>();
			System.Collections.Generic.List<SD.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition> tvfCallsToHighlightElementsFor = selectedElements.Select(t => (SD.GalbeRa.ApplicationCore.TvfCalls.TvfCallDefinition)t.RepresentedObject).ToList();
			// Gathers each call's ReturnElement so that HighlightNodesOfElements highlights it in
			// the tree.
			related.AddRange(tvfCallsToHighlightElementsFor.Select(tvf => tvf.ReturnElement));
			HighlightNodesOfElements(related);
			// TvfCallDefinition must satisfy the GroupableModelElement constraint, which lets the
			// shared mapping lookup handle TVF calls.
			HighlightMappedTargetsOfSelectedElements(tvfCallsToHighlightElementsFor);
		}
	}
}
