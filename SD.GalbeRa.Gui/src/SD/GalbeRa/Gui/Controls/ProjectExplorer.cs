/*
 * Highlights, in the project explorer, the project elements related to the currently selected
 * nodes, with one method per kind of selected node. Each method casts every tag's
 * RepresentedObject to its node kind, so a call must get tags of that single kind only. The
 * related elements are collected into a HashSet so duplicates collapse, then passed once to
 * HighlightNodesOfElements. For stored procedure calls and typed views,
 * HighlightMappedTargetsOfSelectedElements then also highlights the selected elements' own mapped
 * targets. All lookups go through the current project held by GuiStateSingleton.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.Gui.Controls
{
	[ComVisible(true)]
	public partial class ProjectExplorer : XtraUserControl
	{
		#region Private RelatedObjectsHighlighting methods
		/// <summary>
		/// Goes from the selected calls to their mapped stored procedures' resultsets, then to the
		/// typed views mapped onto those resultsets.
		/// </summary>
		private void HighlightRelatedElementsOfSPCalls(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			HashSet<DBStoredProcedureResultset> mappedResultsets = new HashSet<DBStoredProcedureResultset>();

			List<SPCallDefinition> selectedSPCalls = selectedElements.Select(t=>(SPCallDefinition)t.RepresentedObject).ToList();
			foreach(var spCall in selectedSPCalls)
			{
				List<GroupableModelElementMapping> mappings = currentProject.GetAllMappingsForGroupableModelElement(spCall, false);
				// Calls without mappings contribute nothing.
				if(mappings != null && mappings.Count > 0)
				{
					// Only stored procedure targets with at least one resultset are kept; the Cast
					// relies on the ElementType filter before it.
					foreach(var storedProc in mappings.Where(m => m.MappedTarget != null && m.MappedTarget.ElementType == ProjectElementMapTargetElementType.StoredProcedure).Select(m => m.MappedTarget).Cast<DBStoredProcedure>().Where(p => p.Resultsets.Count > 0))
					{
						mappedResultsets.AddRange(storedProc.Resultsets);
					}
				}
			}
			HashSet<object> elementsRelatingToMappedTargets = new HashSet<object>();
			// Resultsets are grouped by their catalog's driver ID because the typed view lookup is
			// built per driver, so it runs once per driver rather than once per resultset; for
			// example, five resultsets from two catalogs using the same driver need one lookup.
			foreach(var byDriverResultsets in mappedResultsets.GroupBy(p => p.ContainingSchema.ParentCatalog.UsedDriverID).Select(g => g))
			{
				var mappedTVsPerResultsetForDriver = currentProject.GetAllMappedTypedViewsPerTarget(byDriverResultsets.Key);
				foreach(var resultset in byDriverResultsets)
				{
					elementsRelatingToMappedTargets.AddRange(mappedTVsPerResultsetForDriver.GetValues(resultset, true));
				}
			}
			HighlightNodesOfElements(elementsRelatingToMappedTargets);

			HighlightMappedTargetsOfSelectedElements(selectedSPCalls);
		}


		/// <summary>
		/// Goes from the selected typed views to the stored procedure calls mapped onto the same
		/// procedures, plus the TVF calls returning those typed views.
		/// </summary>
		private void HighlightRelatedElementsOfTypedViews(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			HashSet<object> elementsRelatingToMappedTargets = new HashSet<object>();
			HashSet<DBStoredProcedure> mappedStoredProcedures = new HashSet<DBStoredProcedure>();
			List<TypedViewDefinition> selectedTypedViews = selectedElements.Select(t=>(TypedViewDefinition)t.RepresentedObject).ToList();
			foreach(var selectedTypedView in selectedTypedViews)
			{
				// Mappings for both flag values are combined, and Union drops any mapping returned
				// by both; only resultset targets are kept.
				var tvfMappings = currentProject.GetAllMappingsForGroupableModelElement(selectedTypedView, true).Union(currentProject.GetAllMappingsForGroupableModelElement(selectedTypedView, false)).Where(m => m.MappedTarget != null && m.MappedTarget.ElementType == ProjectElementMapTargetElementType.StoredProcedureResultset);
				// A procedure whose resultsets are mapped by several typed views is stored once,
				// because the set removes duplicates.
				mappedStoredProcedures.AddRange(tvfMappings.Select(m => m.MappedTarget).Cast<DBStoredProcedureResultset>().Select(rs => rs.OwningStoredProcedure));
				elementsRelatingToMappedTargets.AddRange(currentProject.TvfCalls.Where(tvf => tvf.ReturnElement == selectedTypedView));
			}

			// Grouped by driver ID for the same reason as for stored procedure calls: the SP call
			// lookup is built per driver.
			foreach(var byDriverSPs in mappedStoredProcedures.GroupBy(p => p.ContainingSchema.ParentCatalog.UsedDriverID).Select(g => g))
			{
				var mappedSPCallsPerSPForDriver = currentProject.GetAllMappedSPCallsPerTarget(byDriverSPs.Key);
				foreach(var storedProc in byDriverSPs)
				{
					elementsRelatingToMappedTargets.AddRange(mappedSPCallsPerSPForDriver.GetValues(storedProc, true));
				}
			}

			HighlightNodesOfElements(elementsRelatingToMappedTargets);

			HighlightMappedTargetsOfSelectedElements(selectedTypedViews);

		}


		private void HighlightRelatedElementsOfModelViews(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			HashSet<object> elementsToHighlight = new HashSet<object>();
			// A model view's related elements are its vertices.
			elementsToHighlight.AddRange(selectedElements.Select(te => (ModelView)te.RepresentedObject).SelectMany(mv => mv.Vertices));
			HighlightNodesOfElements(elementsToHighlight);
		}


		private void HighlightRelatedElementsOfRootDocuments(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			HashSet<object> elementsToHighlight = new HashSet<object>();
			// Each root document adds only the entity its root element references.
			elementsToHighlight.AddRange(selectedElements.Select(te => (RootDocumentDefinition)te.RepresentedObject).Select(rd => rd.RootElement.ReferencedEntity.Entity));
			HighlightNodesOfElements(elementsToHighlight);
		}


		private void HighlightRelatedElementsOfTypedLists(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			HashSet<object> elementsToHighlight = new HashSet<object>();
			foreach(var selectedTypedList in selectedElements.Select(te => (TypedListDefinition)te.RepresentedObject))
			{
				// Supertypes are added too, so entities that fields can be inherited from are
				// highlighted as well.
				List<EntityDefinition> mappedEntities = selectedTypedList.Vertices.Select(v => v.AliassedEntity).ToList();
				elementsToHighlight.AddRange(currentProject.GetAllSuperTypesForEntities(mappedEntities));
				elementsToHighlight.AddRange(mappedEntities);
			}
			HighlightNodesOfElements(elementsToHighlight);
		}


		private void HighlightRelatedElementsOfValueTypes(List<TagEntry<ProjectExplorerNodeType>> selectedElements)
		{
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			HashSet<object> elementsToHighlight = new HashSet<object>();

			foreach(var valueTypeTag in selectedElements)
			{
				ValueTypeDefinition valueType = (ValueTypeDefinition)valueTypeTag.RepresentedObject;
				// Entities and value types that have a field typed as the selected value type.
				List<EntityDefinition> relatingEntities = currentProject.EntityModel.Vertices.Where(e => e.Fields.Any(f => f.FieldType == valueType)).ToList();
				List<ValueTypeDefinition> usingValueTypes = currentProject.ValueTypes.Where(e => e.Fields.Any(f => f.FieldType == valueType)).ToList();

				foreach(EntityDefinition e in relatingEntities)
				{
					// Subtypes are added only for entities in an inheritance hierarchy, and a null
					// result is skipped.
					if(e.InheritanceType != InheritanceHierarchyType.None)
					{
						var subtypes = currentProject.GetAllSubtypesForEntity(e);
						if(subtypes != null)
						{
							elementsToHighlight.AddRange(subtypes);
						}
					}
					elementsToHighlight.Add(e);
				}
				// Also the value types used by the selected value type's own fields.
				elementsToHighlight.AddRange(valueType.GetAllFieldsInElement(true, true).Where(f => f.FieldType.KindOfType==FieldTypeKind.ValueTypeDefinition).Select(f => f.FieldType));
				elementsToHighlight.AddRange(usingValueTypes);
			}
			// Selected value types are removed last, so if B uses A and both are selected, neither
			// is highlighted as related to the other.
			elementsToHighlight.ExceptWith(selectedElements.Select(te => te.RepresentedObject));
			HighlightNodesOfElements(elementsToHighlight);
		}
		#endregion
	}
}
