using System;
using System.Collections.Generic;
using System.Linq;
using ILOG.Diagrammer;
using ILOG.Diagrammer.Graphic;
using ILOG.Diagrammer.GraphLayout;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.Gui.Controls.Diagramming;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes.Diagramming
{
	/// <summary>
	/// Group which contains the diagram of a model view: a glyph per entity, a link per relationship and per inheritance relation, kept in 
	/// sync with the model view through its graph change events. The positions and collapsed states of the glyphs are stored in the model
	/// view and restored from it.
	/// </summary>
	internal class ModelViewGroup : Group
	{
		#region Events
		/// <summary>
		/// Fired when the positioning of the glyphs needs a refresh.
		/// </summary>
		public event EventHandler RepositionRequired;
		/// <summary>
		/// Fired when an entity glyph was double clicked.
		/// </summary>
		public event EventHandler<ContainerEventArgs<EntityDefinition>> EntityDoubleClicked;
		/// <summary>
		/// Fired when a relationship link was double clicked.
		/// </summary>
		public event EventHandler<ContainerEventArgs<RelationshipEdge>> RelationshipDoubleClicked;
		#endregion

		#region Class Member Declarations
		private readonly ModelView _view;
		private readonly Dictionary<EntityDefinition, EntityGlyph> _glyphPerEntityDefinition;
		private readonly Dictionary<RelationshipEdge, RelationshipLink> _linkPerRelationshipEdge;
		private readonly Dictionary<InheritanceEdge, InheritanceLink> _linkPerInheritanceEdge;
		private readonly HierarchicalLayout _graphLayout;
		#endregion


		/// <summary>
		/// Initializes a new instance of the <see cref="ModelViewGroup"/> class.
		/// </summary>
		/// <param name="view">The model view to show.</param>
		internal ModelViewGroup(ModelView view)
		{
			ArgumentVerifier.CantBeNull(view, "view");
			_view = view;
			_glyphPerEntityDefinition = new Dictionary<EntityDefinition, EntityGlyph>();
			_linkPerRelationshipEdge = new Dictionary<RelationshipEdge, RelationshipLink>();
			_linkPerInheritanceEdge = new Dictionary<InheritanceEdge, InheritanceLink>();
			_graphLayout = new HierarchicalLayout();
			this.GraphLayout = _graphLayout;
			DisplayView();
			_view.VertexAdded += View_VertexAdded;
			_view.VertexRemoved += View_VertexRemoved;
			_view.EdgeAdded += View_EdgeAdded;
			_view.EdgeRemoved += View_EdgeRemoved;
			_view.InheritanceEdgeAdded += View_InheritanceEdgeAdded;
			_view.InheritanceEdgeRemoved += View_InheritanceEdgeRemoved;
		}


		/// <summary>
		/// Stores the position and the collapsed state of each entity glyph in the model view.
		/// </summary>
		internal void StoreCoordinatesInModelView()
		{
			foreach(var pair in _glyphPerEntityDefinition)
			{
				Rectangle2D bounds = pair.Value.Bounds;
				_view.UpdateStoredEntityGlyphState(pair.Key, bounds.X, bounds.Y, pair.Value.Collapsed);
			}
		}


		/// <summary>
		/// Enables or disables the incremental layout: with incremental layout a new layout keeps the glyphs near their current positions,
		/// otherwise the whole graph is laid out anew.
		/// </summary>
		/// <param name="enable">if set to true, the incremental layout is enabled.</param>
		internal void EnableDisableIncrementalLayout(bool enable)
		{
			_graphLayout.IncrementalMode = enable;
		}


		/// <summary>
		/// Collapses all entity glyphs, or expands them all if they're all collapsed already.
		/// </summary>
		internal void PerformCollapseExpandAll()
		{
			bool collapse = _glyphPerEntityDefinition.Values.Any(g => !g.Collapsed);
			BeginUpdate();
			foreach(var glyph in _glyphPerEntityDefinition.Values)
			{
				glyph.Collapsed = collapse;
			}
			LayoutAfterChange();
			EndUpdate();
			this.RepositionRequired.RaiseEvent(this);
		}


		/// <summary>
		/// Shows the entities, relationships and inheritance relations of the view.
		/// </summary>
		private void DisplayView()
		{
			BeginUpdate();
			// Vertices before edges: the links need the glyphs of both ends.
			foreach(EntityDefinition entity in _view.Vertices)
			{
				AddEntityToDiagram(entity);
			}
			foreach(RelationshipEdge edge in _view.Edges)
			{
				AddRelationshipToDiagram(edge);
			}
			foreach(InheritanceEdge edge in _view.InheritanceEdges)
			{
				AddInheritanceEdgeToDiagram(edge);
			}
			EndUpdate();
		}


		private void AddEntityToDiagram(EntityDefinition entity)
		{
			if(_glyphPerEntityDefinition.ContainsKey(entity))
			{
				return;
			}
			var glyph = new EntityGlyph(entity);
			var storedCoordinates = _view.GetStoredCoordinates(entity);
			if(storedCoordinates != null)
			{
				glyph.Move(new Point2D(storedCoordinates.Value1, storedCoordinates.Value2));
			}
			glyph.Collapsed = _view.GetCollapsedState(entity);
			Objects.Add(glyph);
			_glyphPerEntityDefinition.Add(entity, glyph);
			glyph.Resized += EntityGlyph_Resized;
			glyph.DoubleClicked += EntityGlyph_DoubleClicked;
		}


		private void AddRelationshipToDiagram(RelationshipEdge edge)
		{
			var startGlyph = _glyphPerEntityDefinition.GetValue(edge.StartVertex);
			var endGlyph = _glyphPerEntityDefinition.GetValue(edge.EndVertex);
			if(_linkPerRelationshipEdge.ContainsKey(edge) || (startGlyph == null) || (endGlyph == null))
			{
				return;
			}
			var link = new RelationshipLink(startGlyph, endGlyph, edge);
			link.DoubleClicked += RelationshipLink_DoubleClicked;
			_linkPerRelationshipEdge.Add(edge, link);
			Objects.Add(link);
		}


		private void AddInheritanceEdgeToDiagram(InheritanceEdge edge)
		{
			var startGlyph = _glyphPerEntityDefinition.GetValue(edge.StartVertex);
			var endGlyph = _glyphPerEntityDefinition.GetValue(edge.EndVertex);
			if(_linkPerInheritanceEdge.ContainsKey(edge) || (startGlyph == null) || (endGlyph == null))
			{
				return;
			}
			var link = new InheritanceLink(startGlyph, endGlyph, 2f, edge);
			_linkPerInheritanceEdge.Add(edge, link);
			Objects.Add(link);
		}


		private void RemoveObject(GraphicObject toRemove)
		{
			if((toRemove != null) && (toRemove.Parent != null))
			{
				Objects.Remove(toRemove);
			}
		}


		/// <summary>
		/// Lays out the graph after a change: the full graph if that's required, otherwise the links or, without link layout, the graph.
		/// </summary>
		private void LayoutAfterChange()
		{
			if(this.AlwaysDoFullGraphLayoutOnGraphModification || (this.LinkLayout == null))
			{
				PerformGraphLayout();
			}
			else
			{
				this.LinkLayout.PerformLayout();
			}
		}


		private void HandleGraphChange(Action toPerform)
		{
			BeginUpdate();
			toPerform();
			LayoutAfterChange();
			EndUpdate();
			this.RepositionRequired.RaiseEvent(this);
		}


		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_view.VertexAdded -= View_VertexAdded;
				_view.VertexRemoved -= View_VertexRemoved;
				_view.EdgeAdded -= View_EdgeAdded;
				_view.EdgeRemoved -= View_EdgeRemoved;
				_view.InheritanceEdgeAdded -= View_InheritanceEdgeAdded;
				_view.InheritanceEdgeRemoved -= View_InheritanceEdgeRemoved;
				foreach(var glyph in _glyphPerEntityDefinition.Values)
				{
					glyph.Resized -= EntityGlyph_Resized;
					glyph.DoubleClicked -= EntityGlyph_DoubleClicked;
				}
				foreach(var link in _linkPerRelationshipEdge.Values)
				{
					link.DoubleClicked -= RelationshipLink_DoubleClicked;
				}
			}
			base.Dispose(disposing);
		}


		#region Event handlers
		private void View_VertexAdded(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			HandleGraphChange(() => AddEntityToDiagram(e.InvolvedElement));
		}


		private void View_VertexRemoved(object sender, GraphChangeEventArgs<EntityDefinition> e)
		{
			var glyph = _glyphPerEntityDefinition.GetValue(e.InvolvedElement);
			if(glyph == null)
			{
				return;
			}
			HandleGraphChange(() =>
								{
									glyph.Resized -= EntityGlyph_Resized;
									glyph.DoubleClicked -= EntityGlyph_DoubleClicked;
									_glyphPerEntityDefinition.Remove(e.InvolvedElement);
									RemoveObject(glyph);
								});
		}


		private void View_EdgeAdded(object sender, GraphChangeEventArgs<RelationshipEdge> e)
		{
			HandleGraphChange(() => AddRelationshipToDiagram(e.InvolvedElement));
		}


		private void View_EdgeRemoved(object sender, GraphChangeEventArgs<RelationshipEdge> e)
		{
			var link = _linkPerRelationshipEdge.GetValue(e.InvolvedElement);
			if(link == null)
			{
				return;
			}
			HandleGraphChange(() =>
								{
									link.DoubleClicked -= RelationshipLink_DoubleClicked;
									_linkPerRelationshipEdge.Remove(e.InvolvedElement);
									RemoveObject(link);
								});
		}


		private void View_InheritanceEdgeAdded(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			HandleGraphChange(() => AddInheritanceEdgeToDiagram(e.InvolvedElement));
		}


		private void View_InheritanceEdgeRemoved(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			var link = _linkPerInheritanceEdge.GetValue(e.InvolvedElement);
			if(link == null)
			{
				return;
			}
			HandleGraphChange(() =>
								{
									_linkPerInheritanceEdge.Remove(e.InvolvedElement);
									RemoveObject(link);
								});
		}


		private void EntityGlyph_Resized(object sender, EventArgs e)
		{
			BeginUpdate();
			if(this.AutoResetLayoutOnGlyphResize)
			{
				PerformGraphLayout();
			}
			else if(this.LinkLayout != null)
			{
				this.LinkLayout.PerformLayout();
			}
			EndUpdate();
		}


		private void EntityGlyph_DoubleClicked(object sender, EventArgs e)
		{
			this.EntityDoubleClicked.RaiseEvent(this, new ContainerEventArgs<EntityDefinition>(((EntityGlyph)sender).RepresentedEntity));
		}


		private void RelationshipLink_DoubleClicked(object sender, EventArgs e)
		{
			this.RelationshipDoubleClicked.RaiseEvent(this, new ContainerEventArgs<RelationshipEdge>(((RelationshipLink)sender).RepresentedRelationshipEdge));
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether the whole graph is laid out again when a glyph is resized.
		/// </summary>
		internal bool AutoResetLayoutOnGlyphResize { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the whole graph is laid out again when the model view changes.
		/// </summary>
		internal bool AlwaysDoFullGraphLayoutOnGraphModification { get; set; }
		#endregion
	}
}
