/*
 * Keeps a diagram group in sync with an inheritance hierarchy view. The constructor subscribes to
 * the hierarchy's four change events, sets up a top-to-bottom tree layout, then draws one glyph
 * per entity vertex and one link per edge. Two dictionaries map model elements to their drawn
 * objects, so removals and highlighting can find them. Each change handler wraps its edit in
 * BeginUpdate/EndUpdate, reruns the graph layout and then raises RepositionRequired. Dispose
 * detaches the handlers again.
 */
using System;
using System.Collections.Generic;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Gui.Controls.Diagramming;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Group which contains the diagram of a single entity inheritance hierarchy
	/// </summary>
	internal class InheritanceHierarchyGroup : Group
	{
		private readonly InheritanceHierarchyView _inheritanceHierarchy;
		/// <summary>
		/// Maps each entity to its glyph. Links find their end glyphs here, so an entity must be
		/// added before any edge that touches it.
		/// </summary>
		private readonly Dictionary<EntityDefinition, EntityGlyph> _glyphPerEntityDefinition;
		/// <summary>
		/// Maps each edge to its link, so a duplicate add is ignored and a removed edge can find
		/// its link.
		/// </summary>
		private readonly Dictionary<InheritanceEdge, InheritanceLink> _linkPerInheritanceEdge;


		/// <summary>
		/// Fired when the positioning of the relevant node glyphs needs a refresh.
		/// </summary>
		public event EventHandler RepositionRequired;


		/// <summary>
		/// Initializes a new instance of the <see cref="InheritanceHierarchyGroup"/> class.
		/// </summary>
		/// <param name="inheritanceHierarchy">The inheritance hierarchy.</param>
		internal InheritanceHierarchyGroup(InheritanceHierarchyView inheritanceHierarchy)
		{
			_inheritanceHierarchy = inheritanceHierarchy;
			_inheritanceHierarchy.EdgeAdded += InheritanceHierarchy_EdgeAdded;
			_inheritanceHierarchy.VertexAdded += InheritanceHierarchy_VertexAdded;
			_inheritanceHierarchy.EdgeRemoved += InheritanceHierarchy_EdgeRemoved;
			_inheritanceHierarchy.VertexRemoved += InheritanceHierarchy_VertexRemoved;
			_glyphPerEntityDefinition = new Dictionary<EntityDefinition, EntityGlyph>();
			_linkPerInheritanceEdge = new Dictionary<InheritanceEdge, InheritanceLink>();
			// The layout is configured before any content is added.
			SetupLayout();
			DisplayHierarchy();
		}


		/// <summary>
		/// Highlights the entity.
		/// </summary>
		/// <param name="toHighlight">To highlight.</param>
		internal void HighlightEntity(EntityDefinition toHighlight)
		{
			EntityGlyph toSelect = _glyphPerEntityDefinition.GetValue(toHighlight);
			// No glyph is found for an entity outside this hierarchy, so nothing is highlighted.
			if(toSelect!=null)
			{
				toSelect.Highlight();
			}
		}
	
	
		/// <summary>
		/// Adds the edge to the diagram.
		/// </summary>
		/// <param name="edge">The edge.</param>
		private void AddEdgeToDiagram(InheritanceEdge edge)
		{
			// The initial display and a later EdgeAdded event can both offer the same edge; this
			// check keeps it to one link.
			if(_linkPerInheritanceEdge.ContainsKey(edge))
			{
				// already added.
				return;
			}
			// Both end glyphs are looked up by vertex, which is why vertices are always added
			// before edges.
			var link = new InheritanceLink(_glyphPerEntityDefinition.GetValue(edge.StartVertex),
				_glyphPerEntityDefinition.GetValue(edge.EndVertex), 2f, edge);
			_linkPerInheritanceEdge.Add(edge, link);
			Objects.Add(link);
		}


		/// <summary>
		/// Adds the entity to the diagram.
		/// </summary>
		/// <param name="entity">The entity.</param>
		private void AddEntityToDiagram(EntityDefinition entity)
		{
			if(_glyphPerEntityDefinition.ContainsKey(entity))
			{
				// already added.
				return;
			}
			var entityGlyph = new EntityGlyph(entity);
			Objects.Add(entityGlyph);
			_glyphPerEntityDefinition.Add(entity, entityGlyph);
			// Any change in a glyph's size reruns the whole layout; VertexRemoved detaches this
			// handler.
			entityGlyph.Resized += OnEntityGlyphBoundsChanged;
		}


		/// <summary>
		/// Setups the layout.
		/// </summary>
		private void SetupLayout()
		{
			// A single TreeLayout instance serves as both the node layout and the link layout.
			TreeLayout treeLayout = new TreeLayout();
			treeLayout.ConnectorStyle = TreeLayoutConnectorStyle.BothMidpoint;
			treeLayout.FlowDirection = LayoutFlowDirection.TopToBottom;
			treeLayout.IncrementalMode = true;
			treeLayout.LayoutMode = TreeLayoutMode.EqualHeight;
			treeLayout.LinkStyle = TreeLayoutLinkStyle.TwoSegment;
			GraphLayout = treeLayout;
			LinkLayout = treeLayout;
		}


		/// <summary>
		/// displays the specified hierarchy.
		/// </summary>
		private void DisplayHierarchy()
		{
			// All additions are batched into one update instead of one redraw per element.
			BeginUpdate();
			LinkCrossings.Enabled = LinkCrossingsEnableMode.Enabled;
			LinkCrossings.Style = LinkCrossingsStyle.SolidWhite;
			foreach(EntityDefinition entity in _inheritanceHierarchy.Vertices)
			{
				AddEntityToDiagram(entity);
			}
			// Edges come after all vertices so both end glyphs of each link already exist.
			foreach(InheritanceEdge edge in _inheritanceHierarchy.Edges)
			{
				AddEdgeToDiagram(edge);
			}
			EndUpdate();
		}


		protected override void  Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if(disposing)
			{
				// Unsubscribing stops the hierarchy from keeping this group alive and from calling
				// handlers on a disposed group.
				_inheritanceHierarchy.EdgeAdded -= InheritanceHierarchy_EdgeAdded;
				_inheritanceHierarchy.VertexAdded -= InheritanceHierarchy_VertexAdded;
				_inheritanceHierarchy.EdgeRemoved -= InheritanceHierarchy_EdgeRemoved;
				_inheritanceHierarchy.VertexRemoved -= InheritanceHierarchy_VertexRemoved;
			}
		}


		/// <summary>
		/// Called when the bounds of an entity glyph is changed.
		/// </summary>
		private void OnEntityGlyphBoundsChanged(object sender, EventArgs e)
		{
			BeginUpdate();
			PerformGraphLayout();
			EndUpdate();
		}


		private void InheritanceHierarchy_VertexRemoved(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			var glyphToRemove = _glyphPerEntityDefinition.GetValue(e.InvolvedElement);
			// Only a glyph that is still inside a group is removed. The dictionary entry and the
			// Resized subscription go with it, so later lookups miss it.
			if((glyphToRemove != null) && (glyphToRemove.Parent != null))
			{
				BeginUpdate();
				Objects.Remove(glyphToRemove);
				_glyphPerEntityDefinition.Remove(e.InvolvedElement);
				glyphToRemove.Resized -= OnEntityGlyphBoundsChanged;
				PerformGraphLayout();
				EndUpdate();
				// The event is raised after EndUpdate, so listeners see the finished layout.
				RepositionRequired.RaiseEvent(this);
			}
		}


		private void InheritanceHierarchy_EdgeRemoved(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			var linkToRemove = _linkPerInheritanceEdge.GetValue(e.InvolvedElement);
			// Same pattern as vertex removal: the link is removed from the drawing and from the
			// map before the layout is redone.
			if((linkToRemove != null) && (linkToRemove.Parent != null))
			{
				BeginUpdate();
				Objects.Remove(linkToRemove);
				_linkPerInheritanceEdge.Remove(e.InvolvedElement);
				PerformGraphLayout();
				EndUpdate();
				RepositionRequired.RaiseEvent(this);
			}
		}


		private void InheritanceHierarchy_VertexAdded(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			BeginUpdate();
			// A duplicate vertex is skipped by AddEntityToDiagram, but the layout still reruns and
			// the event is still raised.
			AddEntityToDiagram(e.InvolvedElement);
			PerformGraphLayout();
			EndUpdate();
			RepositionRequired.RaiseEvent(this);
		}


		private void InheritanceHierarchy_EdgeAdded(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			BeginUpdate();
			AddEdgeToDiagram(e.InvolvedElement);
			PerformGraphLayout();
			EndUpdate();
			RepositionRequired.RaiseEvent(this);
		}


		protected override bool SupportsLinkReparenting
		{
			get { return false; }
		}


		/// <summary>
		/// Gets the contained hierarchy.
		/// </summary>
		internal InheritanceHierarchyView ContainedHierarchy
		{
			get { return _inheritanceHierarchy; }
		}
	}
}
