/*
 * Shows a typed list's graph of entity aliases and relationship edges as a diagram group, with one
 * glyph per alias and one link per edge, arranged by a vertical directed tree layout. The
 * constructor subscribes to the list's vertex and edge add and remove events, sets up the layout
 * and then builds the first diagram. Each later event changes the group's objects and the matching
 * lookup dictionary together, then re-runs the layout, all inside BeginUpdate and EndUpdate. The
 * dictionaries keep model elements and diagram objects in step and stop an element from being
 * drawn twice. Dispose unsubscribes from the events.
 */
using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.Gui.Controls.Diagramming;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout;
using SelectionMode = ILOG.Diagrammer.Windows.Forms.SelectionMode;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	internal class TypedListGroup : Group
	{
		#region Class Member Declarations

		private readonly TypedListDefinition _editedTypedList;
		/// <summary>
		/// Maps each alias to its glyph; links look up their end glyphs here, and removals find the
		/// glyph to take out.
		/// </summary>
		private readonly Dictionary<EntityAlias, EntityAliasGlyph> _glyphPerEntityAlias;
		/// <summary>
		/// Maps each edge to its link, used both for the duplicate guard and for removal.
		/// </summary>
		private readonly Dictionary<TypedListRelationshipEdge, TypedListRelationshipLink> _linkPerTypedListRelationshipEdge;

		#endregion

		#region Class Constructors

		internal TypedListGroup(TypedListDefinition editedTypedList)
		{
			_editedTypedList = editedTypedList;
			_glyphPerEntityAlias = new Dictionary<EntityAlias, EntityAliasGlyph>();
			_linkPerTypedListRelationshipEdge = new Dictionary<TypedListRelationshipEdge, TypedListRelationshipLink>();

			#region Register typed list events

			if(_editedTypedList != null)
			{
                _editedTypedList.VertexAdded += _editedTypedList_VertexAdded;
                _editedTypedList.VertexRemoved += _editedTypedList_VertexRemoved;
                _editedTypedList.EdgeAdded += _editedTypedList_EdgeAdded;
                _editedTypedList.EdgeRemoved += _editedTypedList_EdgeRemoved;
            }

			#endregion

			// The layout is assigned before the diagram is filled, so the first objects are
			// arranged by it.
			SetupLayout();
			DisplayHierarchy();
		}

		#endregion

		#region Class Private Methods

		private void SetupLayout()
		{
			var layout = new TreeLayout();
			layout.ConnectorStyle = TreeLayoutConnectorStyle.Elbow;
			layout.FlowDirection = LayoutFlowDirection.Vertical;
			layout.IncrementalMode = true;
			layout.LayoutMode = TreeLayoutMode.Directed;
			layout.LinkStyle = TreeLayoutLinkStyle.Crossing;
			layout.BranchOffset = 40;
			// Levels are 80 apart, twice the 40 used between branches.
			layout.ParentChildOffset = 80;

			// One tree layout places both nodes and links, so the elbow connectors follow the
			// tree.
			GraphLayout = layout;
			LinkLayout = layout;
		}

        private void DisplayHierarchy()
        {
            // Changes are batched and shown together at EndUpdate.
            BeginUpdate();

            LinkCrossings.Enabled = LinkCrossingsEnableMode.True;
            LinkCrossings.Style = LinkCrossingsStyle.Gap;
            // Vertices go in first because AddEdgeToDiagram looks up both end glyphs in
            // _glyphPerEntityAlias.
            foreach(EntityAlias vertex in _editedTypedList.Vertices)
            {
                AddEntityAliasToDiagram(vertex);
            }

            foreach(TypedListRelationshipEdge edge in _editedTypedList.Edges)
            {
                AddEdgeToDiagram(edge);
            }

            EndUpdate();
        }

        private void AddEdgeToDiagram(TypedListRelationshipEdge edge)
        {
			// Don't add the same navigator twice.
			if(_linkPerTypedListRelationshipEdge.ContainsKey(edge))
			{
				return;
			}
			// Both end glyphs come from the alias map, so the edge's aliases need to have been
			// added already.
			TypedListRelationshipLink link = new TypedListRelationshipLink(_glyphPerEntityAlias.GetValue(edge.StartVertex), _glyphPerEntityAlias.GetValue(edge.EndVertex), edge);
			// Registering the edge here makes a repeated add return at the guard above.
			this._linkPerTypedListRelationshipEdge.Add(edge, link);
			Objects.Add(link);
        }

		private void AddEntityAliasToDiagram(EntityAlias alias)
		{
			// Don't add the same navigator twice.
			if(_glyphPerEntityAlias.ContainsKey(alias))
			{
				return;
			}
			var glyph = new EntityAliasGlyph(alias);
			Objects.Add(glyph);
			_glyphPerEntityAlias.Add(alias, glyph);
		}

		private void HandleEdgeRemoved(TypedListRelationshipEdge removedEdge)
		{
			// An edge that never got a link leaves the diagram untouched.
			var link = this._linkPerTypedListRelationshipEdge.GetValue(removedEdge);
			if(link != null)
			{
				BeginUpdate();
				Objects.Remove(link);
				// Dropping the map entry lets the same edge be added again later as a new link.
				_linkPerTypedListRelationshipEdge.Remove(removedEdge);
				PerformGraphLayout();					// Required to eliminate the white spot.
				EndUpdate();
			}
		}

		private void HandleEdgeAdded(TypedListRelationshipEdge addedEdge)
		{
			BeginUpdate();
			AddEdgeToDiagram(addedEdge);
			PerformGraphLayout();
			EndUpdate();
		}

		private void HandleVertexRemoved(EntityAlias removedEntityAlias)
		{
			// Only the glyph is removed here; links ending at it go only through
			// HandleEdgeRemoved.
			var glyph = _glyphPerEntityAlias.GetValue(removedEntityAlias);
			if(glyph != null)
			{
				BeginUpdate();
				Objects.Remove(glyph);
				_glyphPerEntityAlias.Remove(removedEntityAlias);
				PerformGraphLayout();					// Required to eliminate the white spot.
				EndUpdate();
			}
		}
		
		private void HandledVertexAdded(EntityAlias addedEntityAlias)
		{
			BeginUpdate();
			AddEntityAliasToDiagram(addedEntityAlias);
			PerformGraphLayout();			 
			EndUpdate();
		}

		#endregion

		#region Class Event handlers

        /// <summary>
        /// Each handler passes the event's InvolvedElement to the matching Handle method.
        /// </summary>
        private void _editedTypedList_EdgeRemoved(object sender, GraphChangeEventArgs<TypedListRelationshipEdge> e)
        {
            HandleEdgeRemoved(e.InvolvedElement);
        }

        private void _editedTypedList_EdgeAdded(object sender, GraphChangeEventArgs<TypedListRelationshipEdge> e)
        {
            HandleEdgeAdded(e.InvolvedElement);
        }

        private void _editedTypedList_VertexRemoved(object sender, GraphChangeEventArgs<EntityAlias> e)
        {
            HandleVertexRemoved(e.InvolvedElement);
        }

        private void _editedTypedList_VertexAdded(object sender, GraphChangeEventArgs<EntityAlias> e)
        {
            HandledVertexAdded(e.InvolvedElement);
        }

        protected override void Dispose(bool disposing)
		{
			// After the base dispose, the handlers are detached so the typed list stops calling
			// into this disposed group.
			base.Dispose(disposing);

            #region Unregister typed list events

            if(_editedTypedList != null)
			{
                _editedTypedList.VertexAdded -= _editedTypedList_VertexAdded;
                _editedTypedList.VertexRemoved -= _editedTypedList_VertexRemoved;
                _editedTypedList.EdgeAdded -= _editedTypedList_EdgeAdded;
                _editedTypedList.EdgeRemoved -= _editedTypedList_EdgeRemoved;
            }

            #endregion
        }

		#endregion
	}
}
