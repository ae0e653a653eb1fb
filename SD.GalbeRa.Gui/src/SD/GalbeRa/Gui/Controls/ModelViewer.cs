/*
 * Shows one ModelView as an interactive diagram, with a toolbar, an auto-hide details panel
 * holding a navigator and a relationship viewer, and right-click menus. BindData wraps the view in
 * a new ModelViewGroup, lays it out, and subscribes to events from the view and the group; Dispose
 * removes those subscriptions. On a right mouse press, HandleRMBDown picks the popup menu and
 * which of its items are enabled from the object under the cursor and the current selection. Every
 * bar item click goes through one handler that looks the item up in a dictionary of actions. Most
 * of those actions collect the selected entities or relationships and pass them to the GUI
 * controller obtained from GuiStateSingleton. The static ScaleFactor is set from screen DPI in
 * each constructor, and every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using ILOG.Diagrammer;
using ILOG.Diagrammer.GraphLayout;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Classes.Diagramming;
using SD.GalbeRa.Gui.Controls.Diagramming;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using DiagramView = ILOG.Diagrammer.Windows.Forms.DiagramView;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Controls
{
	public class ModelViewer : XtraUserControl
	{
		#region Members
		/// <summary>
		/// Created in the constructor after InitializeComponent. Members that can run before that
		/// point, such as OnResize when InitializeComponent sets Size, therefore check it for null
		/// before use.
		/// </summary>
		private DiagramBarManagerDevExpress _toolbarManager;
		/// <summary>
		/// Null until BindData runs. The handlers that use it either check it first or are reached
		/// only after binding.
		/// </summary>
		private ModelView _view;
		/// <summary>
		/// Backing value for IncrementalLayoutEnabled. It is written only by
		/// EnableDisableIncrementalLayout, which keeps it in step with the check item and the
		/// ModelViewGroup.
		/// </summary>
		private bool _incrementalLayoutEnabled;
		/// <summary>
		/// Maps each context-menu item to the code it runs. Items with no entry, such as the zoom
		/// buttons, run nothing from _mainBarManager_ItemClick.
		/// </summary>
		private Dictionary<BarItem, Action> _actionPerBarItem;
		/// <summary>
		/// Grid and background colors as set by the designer, captured before any skin colors are
		/// applied. SetDiagramElementColors receives them on every style change as its reference
		/// values.
		/// </summary>
		private Color _originalGridColor, _originalBackgroundColor;
	    /// <summary>
	    /// Ratio of the horizontal screen DPI to 96, so 120 DPI gives 1.25 and 144 DPI gives 1.5.
	    /// Because it is static, the most recently constructed instance sets it for all instances.
	    /// </summary>
	    internal static float ScaleFactor = 1f;
		#endregion

		public ModelViewer()
		{
			// Must run first: the next call uses the menu item fields as dictionary keys, and they
			// are null until InitializeComponent creates them, which would make Dictionary.Add
			// throw.
			InitializeComponent();
			InitializeActionPerBarItem();
			// Read before SetDiagramElementColors below changes the viewer's colors, so these hold
			// the designer values.
			_originalBackgroundColor = this._modelViewer.BackColor;
			_originalGridColor = this._modelViewer.Grid.HorizontalLineColor;
			// Connects the toolbar to the diagram view; the toolbar manager then handles the
			// toolbar's modes, zoom, centering and layout resets.
			_toolbarManager = new DiagramBarManagerDevExpress(this._mainToolBar, this._modelViewer, true);
			_toolbarManager.PerformSelectCommand();
			_toolbarManager.DisplayGraphInCenterOfViewport();
			// The toolbar manager calls this when its incremental layout toggle changes. Going
			// through the property setter updates the field, the check item and the group
			// together.
			_toolbarManager.SetIncrementalLayoutValueFunc = (b) => this.IncrementalLayoutEnabled = b;
			// set the menu to use on the viewer. 
			this._mainBarManager.SetPopupContextMenu(this._modelViewer, this._emptyPopupMenu);
            // The look-and-feel object holds this handler, and so this control, until Dispose
            // unsubscribes it.
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;
		    // Applies the current skin colors now, because StyleChanged fires only on later
		    // changes.
		    GeneralGuiUtils.SetDiagramElementColors(this._modelViewer, this._originalBackgroundColor, this._originalGridColor, this.BackColor, this.ForeColor);
		    ScaleFactor = CreateGraphics().DpiX/96;
		    // Scales the grid only above 96 DPI. At 96 DPI or below the designer's grid values are
		    // kept.
		    if (ScaleFactor > 1)
		    {
                // Spacing and line width are multiplied by the same factor, so at 1.5 both grid
                // lines and gaps become one and a half times as large.
                _modelViewer.Grid.HorizontalSpacing *= ScaleFactor;
                _modelViewer.Grid.HorizontalLineWidth *= ScaleFactor;
                _modelViewer.Grid.VerticalSpacing *= ScaleFactor;
                _modelViewer.Grid.VerticalLineWidth *= ScaleFactor;
		    }
		}

		/// <summary>
		/// Resizes the control, resets any edge links and centers the content.
		/// </summary>
		/// <param name="e">The <see cref="T:System.EventArgs"></see> instance containing the event data.</param>
		protected override void OnResize( EventArgs e )
		{
			// Base handling runs first so the control has its new size before the graph is
			// centered in it.
			base.OnResize(e);
			// Null during InitializeComponent, when setting Size raises a resize before the
			// constructor assigns the toolbar manager.
			if(this._toolbarManager != null)
			{
				this._toolbarManager.DisplayGraphInCenterOfViewport();
			}
		}

		#region Public methods
		/// <summary>
		/// Stores the coordinates in model view.
		/// </summary>
		internal void StoreCoordinatesInModelView()
		{
			// Content is not a ModelViewGroup before BindData, so the as-cast and null check make
			// this a no-op in that case.
			ModelViewGroup mg = this._modelViewer.Content as ModelViewGroup;
			if (mg != null)
			{
				mg.StoreCoordinatesInModelView();
			}
		}

		/// <summary>
		/// Binds the data.
		/// </summary>
		/// <param name="view">The view.</param>
		internal void BindData(ModelView view)
		{
			// Defaults: no layout reset on glyph resize, no forced full layout on graph changes,
			// and incremental layout on.
			this.BindData(view, false, false, true);
		}


		/// <summary>
		/// Binds the specified view.
		/// </summary>
		/// <param name="view">The view.</param>
		/// <param name="autoResetLayoutOnGlyphResize">if set to <c>true</c> [auto reset layout on glyph resize].</param>
		/// <param name="alwaysDoFullGraphLayoutOnGraphModification">if set to <c>true</c> [always do full graph layout on graph modification].</param>
		/// <param name="enableIncrementalLayout">if set to <c>true</c> [enable incremental layout].</param>

		internal void BindData(ModelView view, bool autoResetLayoutOnGlyphResize, bool alwaysDoFullGraphLayoutOnGraphModification, bool enableIncrementalLayout)
		{
			// Rejects null before any field or content is touched, so a failed call leaves the
			// previous binding in place.
			ArgumentVerifier.CantBeNull(view, "view");
			_view = view;
			// Each call builds a fresh group, which replaces whatever content the diagram view
			// showed before.
			var content = new ModelViewGroup(_view)
			{
				AutoResetLayoutOnGlyphResize = autoResetLayoutOnGlyphResize,
                AlwaysDoFullGraphLayoutOnGraphModification = alwaysDoFullGraphLayoutOnGraphModification
			};
			this._modelViewer.Content = content;
			// Needs _view to be assigned first, because PerformGraphLayout reads the view's
			// PerformFullInitialLayoutIfDisplayed flag.
			PerformGraphLayout(enableIncrementalLayout);
            // Runs only when ScaleFactor is above 1, for example at 120 DPI; at 96 DPI one layout
            // pass is made.
            if (ScaleFactor > 1)
            {
                PerformGraphLayout(enableIncrementalLayout); // force extra layout, otherwise links are broken.
		    }
            
			// Rename and entity-set changes on the view come back through OnViewModelViewChanged.
			_view.ModelViewChanged += new EventHandler<ElementChangedEventArgs<ModelViewChangeType, ModelView>>(OnViewModelViewChanged);
			// The group raises these for repositioning and for double clicks on entities and
			// relationships. Dispose removes the same three handlers.
			content.RepositionRequired += new EventHandler(OnContentRepositionRequired);
			content.EntityDoubleClicked += new EventHandler<ContainerEventArgs<EntityDefinition>>(OnContentEntityDoubleClicked);
			content.RelationshipDoubleClicked += new EventHandler<ContainerEventArgs<RelationshipEdge>>(OnContentRelationshipDoubleClicked);

			if(this._toolbarManager!=null)
			{
				this._toolbarManager.DisplayGraphInCenterOfViewport();
				// The toolbar shows the view's name; OnViewModelViewChanged updates it when the
				// view is renamed.
				this._toolbarManager.DocumentName = view.Name;
				// Shows the initial incremental layout choice on the toolbar.
				this._toolbarManager.ShowUseIncrementLayoutValue(enableIncrementalLayout);
			}
		}


		/// <summary>
		/// Displays the entity selection form if the underlying model view is blank, but the current project isn't.
		/// </summary>
		internal void DisplayEntitySelectorIfNecessary()
		{
			// With no project loaded there is nothing to pick from, so nothing is shown.
			Project currentProject = GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			// Opens the selector only when a view is bound, the view has no entities and the
			// project has at least one. That call then sees a starting count of 0 and lays out
			// without incremental layout.
			if((this._view != null) && (this._view.Vertices.Count() <= 0) && currentProject.EntityModel.Vertices.Count() > 0)
			{
				this.HandleAddEntitiesFromProjectCommand();
			}
		}
		
		/// <summary>
		/// Resets the graph layout.
		/// </summary>
		internal void ResetGraphLayout()
		{
			if(this._toolbarManager != null)
			{
				this._toolbarManager.ResetLayout();
			}
		}

		/// <summary>
		/// Resets the graph link layout.
		/// </summary>
		internal void ResetGraphLinkLayout()
		{
			if (this._toolbarManager != null)
			{
				this._toolbarManager.ResetLinkLayout();
			}
		}


		/// <summary>
		/// Centers the graph view.
		/// </summary>
		internal void CenterGraphView()
		{
			if(this._toolbarManager != null)
			{
				this._toolbarManager.DisplayGraphInCenterOfViewport();
			}
		}


		#endregion
		#region Class Property Declarations
		/// <summary>
		/// Gets the viewer control.
		/// </summary>
		/// <value>The viewer control.</value>
		internal DiagramView ViewerControl
		{
			// Gives callers direct access to the inner diagram view, including its content and
			// selection.
			get { return this._modelViewer; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether incremental layout is enabled.
		/// </summary>
		/// <value><c>true</c> if incremental layout is enabled; otherwise, <c>false</c>.</value>
		internal bool IncrementalLayoutEnabled
		{
			get { return this._incrementalLayoutEnabled; }
			// The setter goes through EnableDisableIncrementalLayout, so the field, the check item
			// and the bound group change together.
			set { this.EnableDisableIncrementalLayout(value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [incremental layout button enabled].
		/// </summary>
		/// <value><c>true</c> if [incremental layout button enabled]; otherwise, <c>false</c>.</value>
		internal bool IncrementalLayoutButtonEnabled
		{
			// Controls whether the user can use the check item at all, separately from its checked
			// state.
			get { return this._useIncrementalLayoutMenuItem.Enabled; }
			set { this._useIncrementalLayoutMenuItem.Enabled = value; }
		}

		#endregion

		#region DiagramViewer methods

		/// <summary>
		/// Called when the contained diagram requires repositioning. Centers the graph in the viewport.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void OnContentRepositionRequired(object sender, EventArgs e)
		{
			// Raised by the ModelViewGroup; re-centers the graph in the viewport.
			if(this._toolbarManager!=null)
			{
				this._toolbarManager.DisplayGraphInCenterOfViewport();
			}
		}


		/// <summary>
		/// Called when [content entity double clicked]. Opens the editor to edit the entity.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs{EntityDefinition}"/> instance containing the event data.</param>
		private void OnContentEntityDoubleClicked(object sender, ContainerEventArgs<EntityDefinition> e)
		{
			// A double click that carries no entity is ignored.
			if(e.Value == null)
			{
				return;
			}
			// Opens the entity with an Unknown source-location hint and null as the last argument.
			GuiStateSingleton.GetInstance().GuiController.OpenEntityInEditor(e.Value, SourceLocationEditorHintType.Unknown, null);
		}


		/// <summary>
		/// Called when [content relationship double clicked]. Opens the editor to edit the entity.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs{RelationshipEdge}"/> instance containing the event data.</param>
		private void OnContentRelationshipDoubleClicked(object sender, ContainerEventArgs<RelationshipEdge> e)
		{
			if(e.Value == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.OpenRelationshipInEditor(e.Value);
		}

		#endregion

		#region Local methods

		/// <summary>
		/// Handles the RMBDown event
		/// </summary>
		/// <param name="location">The location where the right mousebutton was Down.</param>
		private void HandleRMBDown(System.Drawing.Point location)
		{
			// Counts the selected entity glyphs before the hit test. The count is reset to 1 below
			// if the click replaces the selection.
			int selectedEntityCount = this.GetSelectedEntitiesInDiagram().Count;

			// Returns null when the click lands on empty diagram space.
			GraphicObject clickedObject = this._modelViewer.HitTestSelectable(location);
			if(clickedObject == null)
			{
				// empty area
				this._mainBarManager.SetPopupContextMenu( this._modelViewer, this._diagramPopupMenu);
				// The empty-area menu keeps the current selection, so its items that act on
				// selected entities are enabled when at least one is selected.
				this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem.Enabled = selectedEntityCount > 0;
				this._addSelectedToNewOrExistingModelViewMenuItem.Enabled = selectedEntityCount > 0;
				return;
			}

			// Checks below compare exact types, so a subclass of EntityGlyph or RelationshipLink
			// does not match either branch.
			Type typeOfClickedObject = clickedObject.GetType();
			// Blocks the menu only when the selection holds more than one type and the link was
			// the object clicked. With a selection of one glyph and one link, right-clicking the
			// glyph still opens the entity menu.
			if(this._modelViewer.Selection.Select(go=>go.GetType()).Distinct().Count()>1 && typeOfClickedObject==typeof(RelationshipLink))
			{
				// mixed selection of relationships and entities, disabled rmb menu
				this._mainBarManager.SetPopupContextMenu( this._modelViewer, this._emptyPopupMenu);
				return;
			}

			// Right-clicking an unselected object replaces the selection with that object, as most
			// context menus do, so the menu acts on what was clicked.
			if(!this._modelViewer.Selection.IsSelected(clickedObject))
			{
				this._modelViewer.Selection.ClearSelection();
				this._modelViewer.Selection.AddSelectedObject(clickedObject);
				// Set to 1 even when the clicked object is a link; the count is used only in the
				// entity branch.
				selectedEntityCount = 1;
			}
			if( typeOfClickedObject == typeof(EntityGlyph))
			{
				// Item states are set before the menu is assigned, so the menu shows the updated
				// enabled states when it opens.
				this.EnableDisableEntityContextMenuElements( selectedEntityCount, clickedObject as EntityGlyph);
				this._mainBarManager.SetPopupContextMenu( this._modelViewer, this._entityPopupMenu);
			}
			else
			{
				// Read after any selection change above, so it reflects what the menu will act on.
				List<RelationshipEdge> relationships = this.GetSelectedRelationshipsInDiagram();
				// Enabled for any number of selected relationships, but
				// HandleEditRelationshipCommand opens an editor only when exactly one is selected.
				this._editRelationshipMenuItem.Enabled = relationships.Any();
				if(typeOfClickedObject == typeof(RelationshipLink))
				{
					NormalRelationshipEdge firstNormalRelationship = relationships.FirstOrDefault() as NormalRelationshipEdge;
					this._mainBarManager.SetPopupContextMenu(this._modelViewer, this._relationshipPopupMenu);
					// Checked only for exactly one selected normal relationship that is
					// model-only. With two normal relationships selected, the item is unchecked
					// but enabled.
					this._isModelOnlyMenuItem.Checked = relationships.Count == 1 && firstNormalRelationship != null && firstNormalRelationship.ModelOnly;
					// Enabled when any selected relationship is a NormalRelationshipEdge.
					this._isModelOnlyMenuItem.Enabled = relationships.Any(r=>r is NormalRelationshipEdge);
				}
				else
				{
					// Any other selectable object type gets the item-less menu, so no context menu
					// appears.
					this._mainBarManager.SetPopupContextMenu( this._modelViewer, this._emptyPopupMenu);
				}
			}
		}

		/// <summary>
		/// Performs the graph layout, with currently set incremental layout setting.
		/// </summary>
		private void PerformGraphLayout(bool enableIncrementalLayout)
		{
			// Requires _view to be set and the content to be present. When the view asks for a
			// full initial layout, the full layout runs before the incremental setting is applied.
			if(_view.PerformFullInitialLayoutIfDisplayed)
			{
				this._modelViewer.Content.PerformGraphLayout();
				this.EnableDisableIncrementalLayout(enableIncrementalLayout);
			}
			else
			{
				// In the other branch the incremental setting is applied first, so the layout
				// below runs under it.
				this.EnableDisableIncrementalLayout(enableIncrementalLayout);
				// Without a link layout a full graph layout runs. Otherwise only the link layout
				// runs, without a full graph layout.
				if(this._modelViewer.Content.LinkLayout==null)
				{
					this._modelViewer.Content.PerformGraphLayout();
				}
				else
				{
					this._modelViewer.Content.LinkLayout.PerformLayout();
				}
			}
		}
		
		/// <summary>
		/// Enables/disables the entity context menu elements.
		/// </summary>
		/// <param name="selectedEntitiesCount">The selected entities count.</param>
		/// <param name="clickedEntity">The clicked entity.</param>
		private void EnableDisableEntityContextMenuElements(int selectedEntitiesCount, EntityGlyph clickedEntity)
		{
			// With an empty selection the items keep the states they had the last time the menu
			// was prepared.
			if(this._modelViewer.Selection.Count() <= 0)
			{
				return;
			}
			// Items that act on one entity need exactly one selected entity; those below that
			// accept a set need at least one.
			this._newNormalRelationshipMenuItem.Enabled = selectedEntitiesCount == 1;
			this._newManyToManyRelationshipMenuItem.Enabled = selectedEntitiesCount == 1;
			this._renameMenuItem.Enabled = selectedEntitiesCount == 1;
			this._setFieldOrderMenuItem.Enabled = selectedEntitiesCount == 1;
			this._lookupInProjectExplorerMenuItem.Enabled = selectedEntitiesCount == 1;
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem.Enabled = selectedEntitiesCount > 0;
			this._makeSubtypeOfMenuItem.Enabled = selectedEntitiesCount > 0;
			this._addSelectedToNewOrExistingModelViewMenuItem.Enabled = selectedEntitiesCount > 0;
			// Always off in the entity menu; relationship editing belongs to the relationship
			// menu.
			this._editRelationshipMenuItem.Enabled = false;
			this._createSubTypeMenuItem.Enabled = selectedEntitiesCount == 1;
			// Discriminator editing applies only to a single entity, so it is turned off for
			// several.
			if(selectedEntitiesCount > 1)
			{
				this._editDiscriminatorInfoMenuItem.Enabled = false;
				return;
			}
			if(clickedEntity == null)
			{
				this._editDiscriminatorInfoMenuItem.Enabled = false;
				return;
			}
			
			EntityDefinition entity = clickedEntity.RepresentedEntity;
			// An entity outside any sub-hierarchy yields null, which leaves the discriminator item
			// disabled.
			SubHierarchyView subHierarchy = GuiStateSingleton.GetInstance().CurrentProject.GetSubHierarchyForEntity(entity);
			bool canHaveSetting = false;
			if(subHierarchy!=null)
			{
				canHaveSetting = subHierarchy.CheckIfEntityCanHaveDiscriminatorValueSet(entity);
			}
			this._editDiscriminatorInfoMenuItem.Enabled = canHaveSetting;
		}


		/// <summary>
		/// Initializes the action per bar item.
		/// </summary>
		private void InitializeActionPerBarItem()
		{
			// Built once in the constructor. Add throws on a duplicate key, so each item may
			// appear only once. The lambdas run at click time, so each one sees the selection as
			// it is then.
			this._actionPerBarItem = new Dictionary<BarItem, Action>();
			this._actionPerBarItem.Add(this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem, ()=>{this.HandleAddEntitiesDirectlyRelatedToSelectedToModelViewCommand();});
			this._actionPerBarItem.Add(this._addEntitiesFromProjectMenuItem, ()=>{this.HandleAddEntitiesFromProjectCommand();});
			this._actionPerBarItem.Add(this._addSelectedToNewOrExistingModelViewMenuItem, ()=>{this.HandleAddSelectedToNewOrExistingModelViewCommand();});
			this._actionPerBarItem.Add(this._addSelectedToNewOrExistingDerivedModelMenuItem, ()=>{this.HandleAddSelectedToNewOrExistingDerivedModelCommand();});
			this._actionPerBarItem.Add(this._collapseExpandAllMenuItem, ()=>{this.HandleCollapseExpandAllCommand();});
			this._actionPerBarItem.Add(this._copyMenuItem, ()=>{this.HandleCopyCommand();});
			this._actionPerBarItem.Add(this._deleteEntityFromProjectMenuItem, ()=>{this.HandleDeleteEntityFromProjectCommand();});
			this._actionPerBarItem.Add(this._deleteRelationshipFromProjectMenuItem, ()=>{this.HandleDeleteRelationshipFromProjectCommand();});
			this._actionPerBarItem.Add(this._editMenuItem, ()=>{this.HandleEditEntityCommand();});
			this._actionPerBarItem.Add(this._editRelationshipMenuItem, ()=>{this.HandleEditRelationshipCommand();});
			this._actionPerBarItem.Add(this._editDiscriminatorInfoMenuItem, ()=>{this.HandleEditDiscriminatorInfoCommand();});

			// The three inheritance items share one handler and differ only in the enum value they
			// pass.
			this._actionPerBarItem.Add(this._inheritanceTypeNoneMenuItem, ()=>{this.SetTargetedEntitiesInheritanceType(InheritanceHierarchyType.None);});
			this._actionPerBarItem.Add(this._inheritanceTypeTPEHMenuItem, ()=>{this.SetTargetedEntitiesInheritanceType(InheritanceHierarchyType.TargetPerEntityHierarchy);});
			this._actionPerBarItem.Add(this._inheritanceTypeTPEMenuItem, ()=>{this.SetTargetedEntitiesInheritanceType(InheritanceHierarchyType.TargetPerEntity);});
			this._actionPerBarItem.Add(this._lookupInProjectExplorerMenuItem, ()=>{this.HandleLookupInProjectExplorerCommand();});
			this._actionPerBarItem.Add(this._isModelOnlyMenuItem, ()=>{this.HandleMakeRelationshipModelOnlyCommand();});
			this._actionPerBarItem.Add(this._makeSubtypeOfMenuItem, ()=>{this.HandleMakeSubtypeOfCmd();});
			this._actionPerBarItem.Add(this._moveToGroupMenuItem, ()=>{this.HandleMoveToGroupCommand();});
			// true selects a normal relationship and false a many-to-many relationship in
			// HandleNewRelationshipCommand.
			this._actionPerBarItem.Add(this._newNormalRelationshipMenuItem, () => { this.HandleNewRelationshipCommand(true); });
			this._actionPerBarItem.Add(this._newManyToManyRelationshipMenuItem, () => { this.HandleNewRelationshipCommand(false); });
			this._actionPerBarItem.Add(this._newTypedListMenuItem, () => { this.HandleNewTypedListCommand(); });
			this._actionPerBarItem.Add(this._setFieldOrderMenuItem, ()=>{this.HandleSetFieldOrderCommand();});
			this._actionPerBarItem.Add(this._removeFromModelViewMenuItem, () => {this.HandleRemoveFromModelViewCommand();});
			this._actionPerBarItem.Add(this._renameMenuItem, ()=>{this.HandleRenameCommand();});
			this._actionPerBarItem.Add(this._createSubTypeMenuItem, ()=>{this.HandleCreateSubTypeCommand();});
		}


		/// <summary>
		/// Handles the selection changed event of the model viewer, so the table relationship viewer
		/// is displayed with the currently selected relationship(s)
		/// </summary>
		private void HandleModelViewerSelectionChanged()
		{
			List<GraphicObject> selected = new List<GraphicObject>();
			// Guards against a null selection collection; an empty list then takes the clear path
			// below.
			if(this._modelViewer.Selection != null)
			{
				selected = this._modelViewer.Selection.ToList();
			}
			// An empty selection or one that mixes object types clears the relationship viewer and
			// disables its group box.
			if(selected.Count<=0 || selected.Select(go=>go.GetType()).Distinct().Count() > 1 )
			{
				// empty selection or mixed selection of relationships and entities, no selected table relationship
				this._selectedRelationshipViewer.ToView = null;
				this._selectedRelationshipGroupBox.Enabled =false;
				return;
			}
			// Only relationship links are handled. A selection made only of entity glyphs leaves
			// the viewer and group box as they were.
			if(selected[0] is RelationshipLink)
			{
				// The cast holds because every selected object has the same runtime type as the
				// first, which is a link.
				List<RelationshipEdge> selectedRelationships = selected.Cast<RelationshipLink>().Select(l=>l.RepresentedRelationshipEdge).ToList();
				// Only a single relationship is shown; two or more selected links clear the
				// viewer.
				if(selectedRelationships.Count()==1)
				{
					this._selectedRelationshipViewer.ToView = selectedRelationships[0];
					this._selectedRelationshipGroupBox.Enabled = true;
				}
				else
				{
					this._selectedRelationshipViewer.ToView = null;
					this._selectedRelationshipGroupBox.Enabled = false;
				}
			}
		}


		/// <summary>
		/// Gets the selected entities in diagram.
		/// </summary>
		/// <returns></returns>
		private List<EntityDefinition> GetSelectedEntitiesInDiagram()
		{
			// Returns an empty list, never null, when no entity glyph is selected. Links and other
			// objects are skipped, and order follows the selection's enumeration.
			List<EntityDefinition> toReturn = new List<EntityDefinition>();
			foreach(var item in this._modelViewer.Selection)
			{
				EntityGlyph glyph = item as EntityGlyph;
				if(glyph != null)
				{
					toReturn.Add(glyph.RepresentedEntity);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Gets the selected relationships in diagram.
		/// </summary>
		/// <returns></returns>
		private List<RelationshipEdge> GetSelectedRelationshipsInDiagram()
		{
			// Same as GetSelectedEntitiesInDiagram but keeps only relationship links, returning
			// the edge each one represents.
			List<RelationshipEdge> toReturn = new List<RelationshipEdge>();
			foreach(var item in this._modelViewer.Selection)
			{
				RelationshipLink link =item as RelationshipLink;
				if(link != null)
				{
					toReturn.Add(link.RepresentedRelationshipEdge);
				}
			}
			return toReturn;
		}

		/// <summary>
		/// Enables or disables the incremental layout.
		/// </summary>
		/// <param name="value">if set to <c>true</c> [value].</param>
		private void EnableDisableIncrementalLayout(bool value)
		{
			// Field and check item are always updated. The group is updated only once BindData has
			// set a ModelViewGroup as content.
			this._incrementalLayoutEnabled = value;
			this._useIncrementalLayoutMenuItem.Checked = value;
			ModelViewGroup mg = this._modelViewer.Content as ModelViewGroup;
			if(mg != null)
			{
				mg.EnableDisableIncrementalLayout(value);
			}
		}


		/// <summary>
		/// Opens an editor for the single selected element on the diagram.
		/// </summary>
		private void HandleEditEntityCommand()
		{
			// Opens an editor for every selected entity glyph, in selection order; with no entity
			// selected nothing opens.
			foreach(EntityDefinition entity in this.GetSelectedEntitiesInDiagram())
			{
				GuiStateSingleton.GetInstance().GuiController.OpenEntityInEditor(entity, SourceLocationEditorHintType.Unknown, null);				
			}
		}


		/// <summary>
		/// Handles the create sub type command. Needs there to be a single entity selected. 
		/// </summary>
		private void HandleCreateSubTypeCommand()
		{
			// Uses the first selected entity; the menu item is enabled only when exactly one
			// entity is selected.
			EntityDefinition selectedEntity = this.GetSelectedEntitiesInDiagram().FirstOrDefault();
			if(selectedEntity==null)
			{
				return;
			}
			// The description includes the entity's full name and is passed with the work below to
			// the command queue manager's undoable-period call.
			UndoablePeriodCommand period = new UndoablePeriodCommand("Create sub type of entity '{0}'".AsFormatted(selectedEntity.FullName));
			CommandQueueManagerSingleton.GetInstance().PerformUndoablePeriod(period, 
				()=>
				{
					// Creates the new entity in the selected entity's group, passing the selected
					// entity as the second argument.
					EntityDefinition createdEntity = GuiStateSingleton.GetInstance().GuiController.PerformCreateNewEntityAction(selectedEntity.GroupName, selectedEntity, false);
					// A null result adds nothing to the view.
					if(createdEntity!=null)
					{
						// add the entity to view.
						GuiStateSingleton.GetInstance().CurrentProject.AddEntitiesToModelView(_view.Name, new List<EntityDefinition>(){createdEntity});
					}
				});
		}


		/// <summary>
		/// Handles the set field order command.
		/// </summary>
		private void HandleSetFieldOrderCommand()
		{
			EntityDefinition selectedEntity = this.GetSelectedEntitiesInDiagram().FirstOrDefault();
			if(selectedEntity == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformSetFieldOrdering(selectedEntity);
		}


		/// <summary>
		/// Handles the make relationship model only command. 
		/// </summary>
		private void HandleMakeRelationshipModelOnlyCommand()
		{
			List<RelationshipEdge> selectedRelationships = this.GetSelectedRelationshipsInDiagram();
			// Passes every selected relationship, including an empty list, straight to the
			// controller.
			GuiStateSingleton.GetInstance().GuiController.PerformMakeRelationshipsModelOnlyAction(selectedRelationships);
		}

		/// <summary>
		/// Handles the edit relationship command. 
		/// </summary>
		private void HandleEditRelationshipCommand()
		{
			List<RelationshipEdge> selectedRelationships = this.GetSelectedRelationshipsInDiagram();
			// Editing needs exactly one selected relationship; zero or several do nothing.
			if(selectedRelationships.Count!=1)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.OpenRelationshipInEditor(selectedRelationships[0]);
		}

		/// <summary>
		/// Handles the delete relationship from project command.
		/// </summary>
		private void HandleDeleteRelationshipFromProjectCommand()
		{
			List<RelationshipEdge> selectedRelationships = this.GetSelectedRelationshipsInDiagram();
			if(selectedRelationships.Count <=0)
			{
				return;
			}
			// Each relationship is wrapped in a TagEntry typed as a Relationship node, the same
			// form the controller takes for explorer items. The second argument is null.
			GuiStateSingleton.GetInstance().GuiController.PerformRemoveElementsFromProject(
				selectedRelationships.Select(r=>new TagEntry<ProjectExplorerNodeType>()
				{
					NodeTypeSpecification = ProjectExplorerNodeType.Relationship,
					RepresentedObject = r
				}).ToList(), null);
		}


		/// <summary>
		/// Handles the delete entity from project command.
		/// </summary>
		private void HandleDeleteEntityFromProjectCommand()
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			// Same as the relationship delete, with each entity tagged as an EntityDefinition
			// node.
			GuiStateSingleton.GetInstance().GuiController.PerformRemoveElementsFromProject(
				selectedEntities.Select(e=>new TagEntry<ProjectExplorerNodeType>()
				{
					NodeTypeSpecification = ProjectExplorerNodeType.EntityDefinition,
					RepresentedObject = e
				}).ToList(), null);
		}


		/// <summary>
		/// Handles the lookup in project explorer. 
		/// </summary>
		private void HandleLookupInProjectExplorerCommand()
		{
			// Looks up only the first selected entity.
			EntityDefinition selectedEntity = this.GetSelectedEntitiesInDiagram().FirstOrDefault();
			if(selectedEntity == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(selectedEntity);
		}


		/// <summary>
		/// Handles the remove from model view command.
		/// </summary>
		private void HandleRemoveFromModelViewCommand()
		{
			// Needs at least one selected entity and a bound view, because the removal targets
			// this view.
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformRemoveEntitiesFromModelViewAction(this._view, selectedEntities);
		}


		/// <summary>
		/// Handles the add entities directly related to selected to model view command. 
		/// </summary>
		private void HandleAddEntitiesDirectlyRelatedToSelectedToModelViewCommand()
		{
			// Needs selected entities and a bound view; the related entities are added to this
			// view.
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformAddEntitiesDirectlyRelatedToModelViewAction(this._view, selectedEntities);
		}


		/// <summary>
		/// Handles the make subtype of command (move entities as subtypes of another)
		/// </summary>
		private void HandleMakeSubtypeOfCmd()
		{
			// Checks for a bound view even though only the entities are passed on.
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformMakeEntitiesSubtypeOfAction(selectedEntities);
		}


		/// <summary>
		/// Handles the add selected to new or existing model view command.
		/// </summary>
		private void HandleAddSelectedToNewOrExistingModelViewCommand()
		{
			// Passes this view along with the selection to the controller.
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformAddSelectedEntitiesToModelViewAction(selectedEntities, this._view);
		}


		/// <summary>
		/// Handles the add selected to new or existing derived model command.
		/// </summary>
		private void HandleAddSelectedToNewOrExistingDerivedModelCommand()
		{
			// Checks for a bound view even though only the entities are passed on.
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			GuiStateSingleton.GetInstance().GuiController.PerformAddSelectedEntitiesToDerivedModelAction(selectedEntities);
		}



		/// <summary>
		/// Handles the collapse expand all command.
		/// </summary>
		private void HandleCollapseExpandAllCommand()
		{
			// Does nothing before BindData sets a ModelViewGroup as content.
			ModelViewGroup mg = this._modelViewer.Content as ModelViewGroup;
			if(mg != null)
			{
				mg.PerformCollapseExpandAll();
			}
		}


		/// <summary>
		/// Handles the add entities from project command.
		/// </summary>
		private void HandleAddEntitiesFromProjectCommand()
		{
			// Compares the vertex count before and after, so the layout is reset only when
			// entities were actually added.
			int countBefore = this._view.Vertices.Count();
			GuiStateSingleton.GetInstance().GuiController.PerformAddEntitiesToModelViewAction(this._view, null);
			if(countBefore != this._view.Vertices.Count())
			{
				// add to view, reset layout. 
				bool incrementalLayoutEnabled = this.IncrementalLayoutEnabled;
				this.IncrementalLayoutEnabled = countBefore > 0;		// if it was zero, there was no diagram, so the incremental layout isn't appropriate,
				this._toolbarManager.ResetLayout();					// if it was > 0, there was a diagram, so the incremental layout is appropriate. 
				// Re-centers after the reset, because the new layout can shift the graph.
				this._toolbarManager.DisplayGraphInCenterOfViewport();
				// Restores the saved setting. Example: an empty view that gains five entities is
				// laid out fully, then incremental layout returns to its earlier value.
				this.IncrementalLayoutEnabled = incrementalLayoutEnabled;
			}
		}


		/// <summary>
		/// Handles the edit discriminator info command, when right clicking a graph leader in a mapping
		/// </summary>
		private void HandleEditDiscriminatorInfoCommand()
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			// Requires exactly one selected entity, matching how the menu item is enabled.
			if(selectedEntities.Count != 1)
			{
				return;
			}
			EntityDefinition entity = selectedEntities[0];
			GuiStateSingleton.GetInstance().GuiController.PerformEditDiscriminatorInfoAction(entity);
		}


		/// <summary>
		/// Sets the targeted entity's inheritance type to the type specified 
		/// </summary>
		/// <param name="inheritanceTypeToSet">Type to set.</param>
		private void SetTargetedEntitiesInheritanceType(InheritanceHierarchyType inheritanceTypeToSet)
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			// The lambda captures this local copy of the parameter.
			InheritanceHierarchyType localInheritanceType = inheritanceTypeToSet;
			// Runs the loop at once through the command library, with the formatted description
			// and null as the second argument. With no entities selected, the loop changes
			// nothing.
			Command<EntityDefinition>.DoNow(() =>
				{
					foreach(EntityDefinition entity in selectedEntities)
					{
						entity.InheritanceType = localInheritanceType;
					}
				}, null, "Setting one or more entities' inheritance type to '{0}'".AsFormatted(localInheritanceType));
		}


		#endregion

		#region Class Event handling
		/// <summary>
		/// Handles the MouseDown event of the DiagramViewer control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
		private void ModelViewer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only the right button is handled here; other buttons are left to the diagram view.
			if(e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				this.HandleRMBDown(e.Location);
			}
		}


		/// <summary>
		/// Handles the SelectionChanged event of the _modelViewer control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ILOG.Diagrammer.SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void _modelViewer_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Keeps the relationship viewer in the details panel in step with the diagram
			// selection.
			this.HandleModelViewerSelectionChanged();
		}


		/// <summary>
		/// Called when [view model view changed].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;ModelViewChangeType, ModelView&gt;"/> instance containing the event data.</param>
		private void OnViewModelViewChanged(object sender, ElementChangedEventArgs<ModelViewChangeType, ModelView> e)
		{
			// Change types other than name and entities are ignored.
			switch(e.TypeOfChange)
			{
				// A rename of the view updates the document name the toolbar shows.
				case ModelViewChangeType.Name:
					if(this._toolbarManager!=null)
					{
						this._toolbarManager.DocumentName = this._view.Name;
					}
					break;
				case ModelViewChangeType.Entities:
					// Centers only when the count is exactly one; later additions leave the
					// viewport where it is.
					if(_view.Vertices.Count() == 1)
					{
						// after one vertex was added, make sure the graph is in the center of the viewport.
						this._toolbarManager.DisplayGraphInCenterOfViewport();
					}
					break;
			}
		}



		/// <summary>
		/// Handles ItemClick on all bar items on the _mainBarManager. Used to execute the actions
		/// after the context menu on the diagram has been used and a menu item has been clicked.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
		private void _mainBarManager_ItemClick( object sender, ItemClickEventArgs e )
		{
			// One handler serves every bar item, toolbar buttons included. Items without a
			// dictionary entry give no action and are skipped.
			Action action = this._actionPerBarItem.GetValue(e.Item);
			if(action != null)
			{
				action();
			}
		}


		/// <summary>
		/// Handles the new relationship command.
		/// </summary>
		/// <param name="normalRelationship">if set to <c>true</c> [normal relationship].</param>
		private void HandleNewRelationshipCommand( bool normalRelationship )
		{
			// Starts the new relationship from the first selected entity; the menu enables these
			// items only for exactly one entity.
			EntityDefinition selectedEntity = this.GetSelectedEntitiesInDiagram().FirstOrDefault();
			if(selectedEntity == null)
			{
				return;
			}
			if(normalRelationship)
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCreateNewNormalRelationshipAction(selectedEntity);
			}
			else
			{
				GuiStateSingleton.GetInstance().GuiController.PerformCreateNewManyToManyRelationshipAction(selectedEntity);
			}
		}


		/// <summary>
		/// Handles the new typed list command.
		/// </summary>
		private void HandleNewTypedListCommand()
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			// Uses the group of the first selected entity even when the selected entities come
			// from different groups.
			GuiStateSingleton.GetInstance().GuiController.PerformCreateNewTypedListBasedOnEntitiesAction(selectedEntities.First().GroupName, selectedEntities);
		}


		/// <summary>
		/// Handles the move to group command.
		/// </summary>
		private void HandleMoveToGroupCommand()
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			// Passes only the entities to the controller, though a bound view is required.
			GuiStateSingleton.GetInstance().GuiController.PerformMoveElementsToGroupAction(selectedEntities);
		}


		/// <summary>
		/// Handles the rename command.
		/// </summary>
		private void HandleRenameCommand()
		{
			EntityDefinition selectedEntity = this.GetSelectedEntitiesInDiagram().FirstOrDefault();
			if(selectedEntity == null)
			{
				return;
			}
			// Renames the first selected entity, tagged as an EntityDefinition node.
			GuiStateSingleton.GetInstance().GuiController.PerformRenameProjectElementAction(selectedEntity, ProjectExplorerNodeType.EntityDefinition);
		}


		/// <summary>
		/// Handles the copy command.
		/// </summary>
		private void HandleCopyCommand()
		{
			List<EntityDefinition> selectedEntities = this.GetSelectedEntitiesInDiagram();
			if(selectedEntities.Count <=0)
			{
				return;
			}
			if(this._view == null)
			{
				return;
			}
			// The copy/paste controller comes from the loaded importer store. Without it copying
			// cannot proceed, so an exception is thrown rather than doing nothing.
			SD.GalbeRa.ApplicationCore.ICopyPasteProducerController copyPasteController = SD.GalbeRa.ApplicationCore.Configuration.CoreStateSingleton.GetInstance().LoadedImporterStore.GetCopyPasteProducerController();
			if(copyPasteController == null)
			{
				throw new InvalidOperationException("No copy/paste controller plugin found. Did you remove the GalbeRa project importer?");
			}
			// Builds one raw element per entity, marked as directly included and carrying its name
			// and group. A second map links each element's ObjectID back to the entity.
			List<SD.GalbeRa.ApplicationCore.Extensibility.DataImport.RawImportableElementDefinition> rawElements = new List<SD.GalbeRa.ApplicationCore.Extensibility.DataImport.RawImportableElementDefinition>();
			Dictionary<SD.GalbeRa.ApplicationCore.ImportableElementType, Dictionary<Guid, object>> representedObjects = new Dictionary<ApplicationCore.ImportableElementType, Dictionary<Guid, object>>();
			Dictionary<Guid, object> entityObjectsForKey = new Dictionary<Guid, object>();
			foreach(EntityDefinition entity in selectedEntities)
			{
				var element = 
					new SD.GalbeRa.ApplicationCore.Extensibility.DataImport.RawImportableEntityModelElementDefinition(SD.GalbeRa.ApplicationCore.ImportableElementType.Entity, entity.Name, entity.GroupName)
					{
						IsIncludedDirectly = true,
					};
				rawElements.Add(element);
				entityObjectsForKey.Add(element.ObjectID, entity);
			}
			// All entities go under the single Entity key. The controller gets both the raw
			// elements and this lookup to resolve them.
			representedObjects.Add(SD.GalbeRa.ApplicationCore.ImportableElementType.Entity, entityObjectsForKey);
			GuiStateSingleton.GetInstance().GuiController.PerformCopyToClipboardAction(copyPasteController, rawElements, representedObjects);
		}

		/// <summary>
		/// Handles Default.StyleChanged event. Change theme in all panels 
		/// </summary>
		private void Default_StyleChanged( object sender, EventArgs e )
		{
		    // Reapplies the diagram colors from the saved designer colors and the control's
		    // current colors after the skin changes.
		    GeneralGuiUtils.SetDiagramElementColors(this._modelViewer, this._originalBackgroundColor, this._originalGridColor, this.BackColor, this.ForeColor);

		}
		#endregion

		#region IDisposable Members
		protected override void Dispose(bool disposing)
		{
			// Only explicit disposal releases handlers and child objects; finalizer calls go
			// straight to the base.
			if(disposing)
			{
				// remove event handlers
				DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= Default_StyleChanged;
				if(this._view != null)
				{
					// A new delegate instance still removes the earlier one, because delegates
					// compare equal when target and method match.
					this._view.ModelViewChanged -= new EventHandler<ElementChangedEventArgs<ModelViewChangeType, ModelView>>(OnViewModelViewChanged);
				}
				// A direct cast: null content passes and is skipped, while content of another type
				// would throw InvalidCastException.
				ModelViewGroup mg = (ModelViewGroup)this._modelViewer.Content;
				if(mg != null)
				{
					mg.RepositionRequired -= new EventHandler(OnContentRepositionRequired);
					mg.EntityDoubleClicked -= new EventHandler<ContainerEventArgs<EntityDefinition>>(OnContentEntityDoubleClicked);
					mg.RelationshipDoubleClicked -= new EventHandler<ContainerEventArgs<RelationshipEdge>>(OnContentRelationshipDoubleClicked);
					// The group is created in BindData and owned by this control, so it is
					// disposed here.
					mg.Dispose();
				}
				// Disposes the container, which holds the bar manager, dock manager and the four
				// popup menus.
				if(this.components != null)
				{
					this.components.Dispose();
				}
			}
			// Runs last so child controls are released after this control's own clean-up.
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Components created with this container are disposed with it in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DiagramView _modelViewer;
		private RelationshipViewer _selectedRelationshipViewer;
		private DevExpress.XtraEditors.GroupControl _selectedRelationshipGroupBox;
		/// <summary>
		/// Navigator in the details panel; it shows a scaled view of _modelViewer through its
		/// ControlView link.
		/// </summary>
		private ILOG.Diagrammer.Windows.Forms.Overview _modelOverview;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarManager _mainBarManager;
		private DevExpress.XtraBars.Bar _mainToolBar;
		private DevExpress.XtraBars.BarCheckItem _selectModeMenuItem;
		private DevExpress.XtraBars.BarCheckItem _panModeMenuItem;
		private DevExpress.XtraBars.BarCheckItem _zoomAreaModeMenuItem;
		private DevExpress.XtraBars.BarButtonItem _zoomInMenuItem;
		private DevExpress.XtraBars.BarButtonItem _zoomOutMenuItem;
		private DevExpress.XtraBars.BarButtonItem _resetZoomMenuItem;
		private DevExpress.XtraBars.BarButtonItem _zoomToFitMenuItem;
		private DevExpress.XtraBars.BarButtonItem _centerContentMenuItem;
		private DevExpress.XtraBars.BarButtonItem _resetLayoutMenuItem;
		private DevExpress.XtraBars.BarButtonItem _exportToImageFileMenuItem;
		private DevExpress.XtraBars.BarButtonItem _printPreviewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _printMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editDiscriminatorInfoMenuItem;
		private DevExpress.XtraBars.BarSubItem _inheritanceTypeMenu;
		private DevExpress.XtraBars.BarButtonItem _inheritanceTypeNoneMenuItem;
		private DevExpress.XtraBars.BarButtonItem _inheritanceTypeTPEHMenuItem;
		private DevExpress.XtraBars.BarButtonItem _inheritanceTypeTPEMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addSelectedToNewOrExistingModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _lookupInProjectExplorerMenuItem;
		/// <summary>
		/// Has no items. Assigning it as the popup menu means no context menu appears.
		/// </summary>
		private DevExpress.XtraBars.PopupMenu _emptyPopupMenu;
		private DevExpress.XtraBars.PopupMenu _diagramPopupMenu;
		private DevExpress.XtraBars.PopupMenu _entityPopupMenu;
		private DevExpress.XtraBars.PopupMenu _relationshipPopupMenu;
		/// <summary>
		/// Its checked state mirrors IncrementalLayoutEnabled and is set from
		/// EnableDisableIncrementalLayout.
		/// </summary>
		private DevExpress.XtraBars.BarCheckItem _useIncrementalLayoutMenuItem;
		private DevExpress.XtraBars.BarButtonItem _collapseExpandAllMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addEntitiesFromProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _copyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _renameMenuItem;
		private DevExpress.XtraBars.BarButtonItem _moveToGroupMenuItem;
		private DevExpress.XtraBars.BarButtonItem _setFieldOrderMenuItem;
		private DevExpress.XtraBars.BarButtonItem _removeFromModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem;
		private DevExpress.XtraBars.BarButtonItem _makeSubtypeOfMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newNormalRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newManyToManyRelationshipMenuItem;
		private DevExpress.XtraBars.BarButtonItem _newTypedListMenuItem;
		private DevExpress.XtraBars.BarButtonItem _deleteEntityFromProjectMenuItem;
		private DevExpress.XtraBars.BarButtonItem _editRelationshipMenuItem;
		private DevExpress.XtraBars.BarCheckItem _isModelOnlyMenuItem;
		private DevExpress.XtraBars.BarButtonItem _deleteRelationshipFromProjectMenuItem;
		private DevExpress.XtraBars.Docking.DockManager _mainDockManager;
		private DevExpress.XtraBars.Docking.DockPanel _detailsPanel;
		private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
		private DevExpress.XtraEditors.GroupControl groupControl1;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraBars.Docking.AutoHideContainer hideContainerBottom;
		private DevExpress.XtraBars.BarButtonItem _addSelectedToNewOrExistingDerivedModelMenuItem;
		private DevExpress.XtraBars.BarButtonItem _createSubTypeMenuItem;

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			ILOG.Diagrammer.Grid grid1 = new ILOG.Diagrammer.Grid();
			this._modelViewer = new ILOG.Diagrammer.Windows.Forms.DiagramView();
			this._modelOverview = new ILOG.Diagrammer.Windows.Forms.Overview();
			this._selectedRelationshipGroupBox = new DevExpress.XtraEditors.GroupControl();
			this._selectedRelationshipViewer = new RelationshipViewer();
			this._mainBarManager = new DevExpress.XtraBars.BarManager(this.components);
			this._mainToolBar = new DevExpress.XtraBars.Bar();
			this._selectModeMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._panModeMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._zoomAreaModeMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._zoomInMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._zoomOutMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._resetZoomMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._zoomToFitMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._centerContentMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._useIncrementalLayoutMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._resetLayoutMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._exportToImageFileMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._printPreviewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._printMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this._mainDockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
			this.hideContainerBottom = new DevExpress.XtraBars.Docking.AutoHideContainer();
			this._detailsPanel = new DevExpress.XtraBars.Docking.DockPanel();
			this.dockPanel1_Container = new DevExpress.XtraBars.Docking.ControlContainer();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
			this._editMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editDiscriminatorInfoMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._inheritanceTypeMenu = new DevExpress.XtraBars.BarSubItem();
			this._inheritanceTypeNoneMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._inheritanceTypeTPEHMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._inheritanceTypeTPEMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addSelectedToNewOrExistingModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._lookupInProjectExplorerMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._collapseExpandAllMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addEntitiesFromProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._copyMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._renameMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._moveToGroupMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._setFieldOrderMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._removeFromModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._makeSubtypeOfMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newNormalRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newManyToManyRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._newTypedListMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._deleteEntityFromProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._editRelationshipMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._isModelOnlyMenuItem = new DevExpress.XtraBars.BarCheckItem();
			this._deleteRelationshipFromProjectMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._addSelectedToNewOrExistingDerivedModelMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._createSubTypeMenuItem = new DevExpress.XtraBars.BarButtonItem();
			this._emptyPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._diagramPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._entityPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			this._relationshipPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
			((System.ComponentModel.ISupportInitialize)(this._modelViewer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._modelOverview)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedRelationshipGroupBox)).BeginInit();
			this._selectedRelationshipGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainDockManager)).BeginInit();
			this.hideContainerBottom.SuspendLayout();
			this._detailsPanel.SuspendLayout();
			this.dockPanel1_Container.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
			this.groupControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._emptyPopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._diagramPopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._entityPopupMenu)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._relationshipPopupMenu)).BeginInit();
			this.SuspendLayout();
			// 
			// _modelViewer
			// 
			this._modelViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			grid1.GridStyle = ILOG.Diagrammer.GridStyle.Lines;
			grid1.HorizontalLineColor = System.Drawing.Color.WhiteSmoke;
			grid1.VerticalLineColor = System.Drawing.Color.WhiteSmoke;
			grid1.Visible = true;
			this._modelViewer.Grid = grid1;
			this._modelViewer.Location = new System.Drawing.Point(0, 31);
			this._modelViewer.Name = "_modelViewer";
			this._modelViewer.SelectionStyle.CanConnect = false;
			this._modelViewer.SelectionStyle.CanCopy = false;
			this._modelViewer.SelectionStyle.CanEditText = false;
			this._modelViewer.SelectionStyle.CanReparent = false;
			this._modelViewer.SelectionStyle.CanRotate = false;
			this._modelViewer.SelectionStyle.ForeColor = System.Drawing.SystemColors.Highlight;
			this._modelViewer.SelectionStyle.HandleSize = 4F;
			this._modelViewer.Size = new System.Drawing.Size(658, 595);
			this._modelViewer.TabIndex = 3;
			this._modelViewer.SelectionChanged += new ILOG.Diagrammer.SelectionChangedEventHandler(this._modelViewer_SelectionChanged);
			this._modelViewer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ModelViewer_MouseDown);
			// 
			// _modelOverview
			// 
			this._modelOverview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._modelOverview.Antialiasing = false;
			this._modelOverview.ControlView = this._modelViewer;
			this._modelOverview.Location = new System.Drawing.Point(5, 24);
			this._modelOverview.Name = "_modelOverview";
			this._modelOverview.Size = new System.Drawing.Size(296, 144);
			this._modelOverview.TabIndex = 6;
			// 
			// _selectedRelationshipGroupBox
			// 
			this._selectedRelationshipGroupBox.Controls.Add(this._selectedRelationshipViewer);
			this._selectedRelationshipGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._selectedRelationshipGroupBox.Enabled = false;
			this._selectedRelationshipGroupBox.Location = new System.Drawing.Point(311, 0);
			this._selectedRelationshipGroupBox.Name = "_selectedRelationshipGroupBox";
			this._selectedRelationshipGroupBox.Size = new System.Drawing.Size(339, 173);
			this._selectedRelationshipGroupBox.TabIndex = 5;
			this._selectedRelationshipGroupBox.Text = "Selected relationship";
			// 
			// _selectedRelationshipViewer
			// 
			this._selectedRelationshipViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._selectedRelationshipViewer.Location = new System.Drawing.Point(5, 24);
			this._selectedRelationshipViewer.Name = "_selectedRelationshipViewer";
			this._selectedRelationshipViewer.Size = new System.Drawing.Size(329, 144);
			this._selectedRelationshipViewer.TabIndex = 4;
			this._selectedRelationshipViewer.ToView = null;
			// 
			// _mainBarManager
			// 
			this._mainBarManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this._mainToolBar});
			this._mainBarManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
			new DevExpress.XtraBars.BarManagerCategory("ButtonClickGroup", new System.Guid("7004d0f3-bc95-440a-a7a6-a27c4bc1657f"))});
			this._mainBarManager.DockControls.Add(this.barDockControlTop);
			this._mainBarManager.DockControls.Add(this.barDockControlBottom);
			this._mainBarManager.DockControls.Add(this.barDockControlLeft);
			this._mainBarManager.DockControls.Add(this.barDockControlRight);
			this._mainBarManager.DockManager = this._mainDockManager;
			this._mainBarManager.Form = this;
			this._mainBarManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this._zoomOutMenuItem,
			this._zoomToFitMenuItem,
			this._resetZoomMenuItem,
			this._resetLayoutMenuItem,
			this._editMenuItem,
			this._editDiscriminatorInfoMenuItem,
			this._inheritanceTypeMenu,
			this._inheritanceTypeNoneMenuItem,
			this._inheritanceTypeTPEHMenuItem,
			this._inheritanceTypeTPEMenuItem,
			this._printPreviewMenuItem,
			this._printMenuItem,
			this._exportToImageFileMenuItem,
			this._addSelectedToNewOrExistingModelViewMenuItem,
			this._lookupInProjectExplorerMenuItem,
			this._centerContentMenuItem,
			this._selectModeMenuItem,
			this._zoomAreaModeMenuItem,
			this._panModeMenuItem,
			this._zoomInMenuItem,
			this._useIncrementalLayoutMenuItem,
			this._collapseExpandAllMenuItem,
			this._addEntitiesFromProjectMenuItem,
			this._copyMenuItem,
			this._renameMenuItem,
			this._moveToGroupMenuItem,
			this._setFieldOrderMenuItem,
			this._removeFromModelViewMenuItem,
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem,
			this._makeSubtypeOfMenuItem,
			this._newNormalRelationshipMenuItem,
			this._newManyToManyRelationshipMenuItem,
			this._newTypedListMenuItem,
			this._deleteEntityFromProjectMenuItem,
			this._editRelationshipMenuItem,
			this._isModelOnlyMenuItem,
			this._deleteRelationshipFromProjectMenuItem,
			this._addSelectedToNewOrExistingDerivedModelMenuItem,
			this._createSubTypeMenuItem});
			this._mainBarManager.MaxItemId = 49;
			this._mainBarManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._mainBarManager_ItemClick);
			// 
			// _mainToolBar
			// 
			this._mainToolBar.BarName = "Tools";
			this._mainToolBar.DockCol = 0;
			this._mainToolBar.DockRow = 0;
			this._mainToolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this._mainToolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._selectModeMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._panModeMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomAreaModeMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomInMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomOutMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._resetZoomMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomToFitMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._centerContentMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._useIncrementalLayoutMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._resetLayoutMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._exportToImageFileMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._printPreviewMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._printMenuItem)});
			this._mainToolBar.OptionsBar.AllowQuickCustomization = false;
			this._mainToolBar.OptionsBar.DisableCustomization = true;
			this._mainToolBar.OptionsBar.DrawDragBorder = false;
			this._mainToolBar.Text = "Tools";
			// 
			// _selectModeMenuItem
			// 
			this._selectModeMenuItem.BindableChecked = true;
			this._selectModeMenuItem.Caption = "Select Mode";
			this._selectModeMenuItem.CategoryGuid = new System.Guid("7004d0f3-bc95-440a-a7a6-a27c4bc1657f");
			this._selectModeMenuItem.Checked = true;
			this._selectModeMenuItem.GroupIndex = 1;
			this._selectModeMenuItem.Id = 25;
			this._selectModeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.cursor_16xLG;
			this._selectModeMenuItem.Name = "_selectModeMenuItem";
			// 
			// _panModeMenuItem
			// 
			this._panModeMenuItem.Caption = "Pan Mode";
			this._panModeMenuItem.CategoryGuid = new System.Guid("7004d0f3-bc95-440a-a7a6-a27c4bc1657f");
			this._panModeMenuItem.GroupIndex = 1;
			this._panModeMenuItem.Id = 27;
			this._panModeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ZoomPan_v5;
			this._panModeMenuItem.Name = "_panModeMenuItem";
			// 
			// _zoomAreaModeMenuItem
			// 
			this._zoomAreaModeMenuItem.Caption = "Zoom Area Mode";
			this._zoomAreaModeMenuItem.CategoryGuid = new System.Guid("7004d0f3-bc95-440a-a7a6-a27c4bc1657f");
			this._zoomAreaModeMenuItem.GroupIndex = 1;
			this._zoomAreaModeMenuItem.Id = 26;
			this._zoomAreaModeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ZoomAreaIcon_v5;
			this._zoomAreaModeMenuItem.Name = "_zoomAreaModeMenuItem";
			// 
			// _zoomInMenuItem
			// 
			this._zoomInMenuItem.Caption = "Zoom In";
			this._zoomInMenuItem.Id = 28;
			this._zoomInMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Zoom_5442;
			this._zoomInMenuItem.Name = "_zoomInMenuItem";
			// 
			// _zoomOutMenuItem
			// 
			this._zoomOutMenuItem.Caption = "Zoom Out";
			this._zoomOutMenuItem.Id = 3;
			this._zoomOutMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ZoomOut_12927;
			this._zoomOutMenuItem.Name = "_zoomOutMenuItem";
			// 
			// _resetZoomMenuItem
			// 
			this._resetZoomMenuItem.Caption = "Reset Zoom";
			this._resetZoomMenuItem.Id = 6;
			this._resetZoomMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ResetZoomIcon_v5;
			this._resetZoomMenuItem.Name = "_resetZoomMenuItem";
			// 
			// _zoomToFitMenuItem
			// 
			this._zoomToFitMenuItem.Caption = "Zoom to Fit";
			this._zoomToFitMenuItem.Id = 4;
			this._zoomToFitMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ZoomToFit;
			this._zoomToFitMenuItem.Name = "_zoomToFitMenuItem";
			// 
			// _centerContentMenuItem
			// 
			this._centerContentMenuItem.Caption = "Center Content";
			this._centerContentMenuItem.Id = 21;
			this._centerContentMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.CenterView_v5;
			this._centerContentMenuItem.Name = "_centerContentMenuItem";
			// 
			// _useIncrementalLayoutMenuItem
			// 
			this._useIncrementalLayoutMenuItem.Caption = "Use Incremental Layout";
			this._useIncrementalLayoutMenuItem.Id = 29;
			this._useIncrementalLayoutMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.IncrementalLayoutIcon_v5;
			this._useIncrementalLayoutMenuItem.Name = "_useIncrementalLayoutMenuItem";
			// 
			// _resetLayoutMenuItem
			// 
			this._resetLayoutMenuItem.Caption = "Reset Layout";
			this._resetLayoutMenuItem.Id = 7;
			this._resetLayoutMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ResetLayout_v5;
			this._resetLayoutMenuItem.Name = "_resetLayoutMenuItem";
			// 
			// _exportToImageFileMenuItem
			// 
			this._exportToImageFileMenuItem.Caption = "Export to Image File...";
			this._exportToImageFileMenuItem.Hint = "Export the diagram as an image to a file";
			this._exportToImageFileMenuItem.Id = 17;
			this._exportToImageFileMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.ExportToImageIcon_v5;
			this._exportToImageFileMenuItem.Name = "_exportToImageFileMenuItem";
			// 
			// _printPreviewMenuItem
			// 
			this._printPreviewMenuItem.Caption = "Print Preview";
			this._printPreviewMenuItem.Id = 15;
			this._printPreviewMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.PrintPreviewControl_698;
			this._printPreviewMenuItem.Name = "_printPreviewMenuItem";
			// 
			// _printMenuItem
			// 
			this._printMenuItem.Caption = "Print";
			this._printMenuItem.Id = 16;
			this._printMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Print_11009;
			this._printMenuItem.Name = "_printMenuItem";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
			this.barDockControlTop.Manager = this._mainBarManager;
			this.barDockControlTop.Size = new System.Drawing.Size(658, 31);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barDockControlBottom.Location = new System.Drawing.Point(0, 645);
			this.barDockControlBottom.Manager = this._mainBarManager;
			this.barDockControlBottom.Size = new System.Drawing.Size(658, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
			this.barDockControlLeft.Location = new System.Drawing.Point(0, 31);
			this.barDockControlLeft.Manager = this._mainBarManager;
			this.barDockControlLeft.Size = new System.Drawing.Size(0, 614);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
			this.barDockControlRight.Location = new System.Drawing.Point(658, 31);
			this.barDockControlRight.Manager = this._mainBarManager;
			this.barDockControlRight.Size = new System.Drawing.Size(0, 614);
			// 
			// _mainDockManager
			// 
			this._mainDockManager.AutoHideContainers.AddRange(new DevExpress.XtraBars.Docking.AutoHideContainer[] {
			this.hideContainerBottom});
			this._mainDockManager.Form = this;
			this._mainDockManager.MenuManager = this._mainBarManager;
			this._mainDockManager.TopZIndexControls.AddRange(new string[] {
			"DevExpress.XtraBars.BarDockControl",
			"DevExpress.XtraBars.StandaloneBarDockControl",
			"System.Windows.Forms.StatusBar",
			"System.Windows.Forms.MenuStrip",
			"System.Windows.Forms.StatusStrip",
			"DevExpress.XtraBars.Ribbon.RibbonStatusBar",
			"DevExpress.XtraBars.Ribbon.RibbonControl",
			"DevExpress.XtraBars.Navigation.OfficeNavigationBar",
			"DevExpress.XtraBars.Navigation.TileNavPane"});
			// 
			// hideContainerBottom
			// 
			this.hideContainerBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(236)))), ((int)(((byte)(239)))));
			this.hideContainerBottom.Controls.Add(this._detailsPanel);
			this.hideContainerBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hideContainerBottom.Location = new System.Drawing.Point(0, 626);
			this.hideContainerBottom.Name = "hideContainerBottom";
			this.hideContainerBottom.Size = new System.Drawing.Size(658, 19);
			// 
			// _detailsPanel
			// 
			this._detailsPanel.Controls.Add(this.dockPanel1_Container);
			this._detailsPanel.Dock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
			this._detailsPanel.ID = new System.Guid("a85062ef-aa8d-400c-a04b-a69c666504a4");
			this._detailsPanel.Location = new System.Drawing.Point(0, 0);
			this._detailsPanel.Name = "_detailsPanel";
			this._detailsPanel.Options.ShowCloseButton = false;
			this._detailsPanel.OriginalSize = new System.Drawing.Size(200, 200);
			this._detailsPanel.SavedDock = DevExpress.XtraBars.Docking.DockingStyle.Bottom;
			this._detailsPanel.SavedIndex = 0;
			this._detailsPanel.Size = new System.Drawing.Size(658, 200);
			this._detailsPanel.Text = "Viewer details";
			this._detailsPanel.Visibility = DevExpress.XtraBars.Docking.DockVisibility.AutoHide;
			// 
			// dockPanel1_Container
			// 
			this.dockPanel1_Container.Controls.Add(this._selectedRelationshipGroupBox);
			this.dockPanel1_Container.Controls.Add(this.splitterControl1);
			this.dockPanel1_Container.Controls.Add(this.groupControl1);
			this.dockPanel1_Container.Location = new System.Drawing.Point(4, 23);
			this.dockPanel1_Container.Name = "dockPanel1_Container";
			this.dockPanel1_Container.Size = new System.Drawing.Size(650, 173);
			this.dockPanel1_Container.TabIndex = 0;
			// 
			// splitterControl1
			// 
			this.splitterControl1.Location = new System.Drawing.Point(306, 0);
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.Size = new System.Drawing.Size(5, 173);
			this.splitterControl1.TabIndex = 8;
			this.splitterControl1.TabStop = false;
			// 
			// groupControl1
			// 
			this.groupControl1.Controls.Add(this._modelOverview);
			this.groupControl1.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupControl1.Location = new System.Drawing.Point(0, 0);
			this.groupControl1.Name = "groupControl1";
			this.groupControl1.Size = new System.Drawing.Size(306, 173);
			this.groupControl1.TabIndex = 7;
			this.groupControl1.Text = "Navigator";
			// 
			// _editMenuItem
			// 
			this._editMenuItem.Caption = "Edit...";
			this._editMenuItem.Id = 8;
			this._editMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Edit_v5;
			this._editMenuItem.Name = "_editMenuItem";
			// 
			// _editDiscriminatorInfoMenuItem
			// 
			this._editDiscriminatorInfoMenuItem.Caption = "Edit Discriminator Information...";
			this._editDiscriminatorInfoMenuItem.Id = 9;
			this._editDiscriminatorInfoMenuItem.Name = "_editDiscriminatorInfoMenuItem";
			// 
			// _inheritanceTypeMenu
			// 
			this._inheritanceTypeMenu.Caption = "Inheritance Type";
			this._inheritanceTypeMenu.Id = 11;
			this._inheritanceTypeMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._inheritanceTypeNoneMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._inheritanceTypeTPEHMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._inheritanceTypeTPEMenuItem)});
			this._inheritanceTypeMenu.Name = "_inheritanceTypeMenu";
			// 
			// _inheritanceTypeNoneMenuItem
			// 
			this._inheritanceTypeNoneMenuItem.Caption = "None";
			this._inheritanceTypeNoneMenuItem.Id = 12;
			this._inheritanceTypeNoneMenuItem.Name = "_inheritanceTypeNoneMenuItem";
			// 
			// _inheritanceTypeTPEHMenuItem
			// 
			this._inheritanceTypeTPEHMenuItem.Caption = "Target per Entity Hierarchy";
			this._inheritanceTypeTPEHMenuItem.Id = 13;
			this._inheritanceTypeTPEHMenuItem.Name = "_inheritanceTypeTPEHMenuItem";
			// 
			// _inheritanceTypeTPEMenuItem
			// 
			this._inheritanceTypeTPEMenuItem.Caption = "Target Per Entity";
			this._inheritanceTypeTPEMenuItem.Id = 14;
			this._inheritanceTypeTPEMenuItem.Name = "_inheritanceTypeTPEMenuItem";
			// 
			// _addSelectedToNewOrExistingModelViewMenuItem
			// 
			this._addSelectedToNewOrExistingModelViewMenuItem.Caption = "Add Selected Entities to New or Existing Model View...";
			this._addSelectedToNewOrExistingModelViewMenuItem.Id = 18;
			this._addSelectedToNewOrExistingModelViewMenuItem.Name = "_addSelectedToNewOrExistingModelViewMenuItem";
			// 
			// _lookupInProjectExplorerMenuItem
			// 
			this._lookupInProjectExplorerMenuItem.Caption = "Lookup in Project Explorer";
			this._lookupInProjectExplorerMenuItem.Id = 19;
			this._lookupInProjectExplorerMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Find_5650;
			this._lookupInProjectExplorerMenuItem.Name = "_lookupInProjectExplorerMenuItem";
			// 
			// _collapseExpandAllMenuItem
			// 
			this._collapseExpandAllMenuItem.Caption = "Collapse / Expand All";
			this._collapseExpandAllMenuItem.Id = 30;
			this._collapseExpandAllMenuItem.Name = "_collapseExpandAllMenuItem";
			// 
			// _addEntitiesFromProjectMenuItem
			// 
			this._addEntitiesFromProjectMenuItem.Caption = "Add Entities From Project...";
			this._addEntitiesFromProjectMenuItem.Id = 31;
			this._addEntitiesFromProjectMenuItem.Name = "_addEntitiesFromProjectMenuItem";
			// 
			// _copyMenuItem
			// 
			this._copyMenuItem.Caption = "Copy";
			this._copyMenuItem.Id = 33;
			this._copyMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Copy_6524;
			this._copyMenuItem.Name = "_copyMenuItem";
			// 
			// _renameMenuItem
			// 
			this._renameMenuItem.Caption = "Rename...";
			this._renameMenuItem.Id = 34;
			this._renameMenuItem.Name = "_renameMenuItem";
			// 
			// _moveToGroupMenuItem
			// 
			this._moveToGroupMenuItem.Caption = "Move to Group...";
			this._moveToGroupMenuItem.Id = 35;
			this._moveToGroupMenuItem.Name = "_moveToGroupMenuItem";
			// 
			// _setFieldOrderMenuItem
			// 
			this._setFieldOrderMenuItem.Caption = "Set Field Order...";
			this._setFieldOrderMenuItem.Id = 36;
			this._setFieldOrderMenuItem.Name = "_setFieldOrderMenuItem";
			// 
			// _removeFromModelViewMenuItem
			// 
			this._removeFromModelViewMenuItem.Caption = "Remove From Model View";
			this._removeFromModelViewMenuItem.Id = 37;
			this._removeFromModelViewMenuItem.Name = "_removeFromModelViewMenuItem";
			// 
			// _addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem
			// 
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem.Caption = "Add Entities Directly Related to Selected to This Model View...";
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem.Id = 38;
			this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem.Name = "_addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem";
			// 
			// _makeSubtypeOfMenuItem
			// 
			this._makeSubtypeOfMenuItem.Caption = "Make Sub-type of...";
			this._makeSubtypeOfMenuItem.Id = 39;
			this._makeSubtypeOfMenuItem.Name = "_makeSubtypeOfMenuItem";
			// 
			// _newNormalRelationshipMenuItem
			// 
			this._newNormalRelationshipMenuItem.Caption = "New Normal Relationship...";
			this._newNormalRelationshipMenuItem.Id = 40;
			this._newNormalRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewRelationshipIcon_v5;
			this._newNormalRelationshipMenuItem.Name = "_newNormalRelationshipMenuItem";
			// 
			// _newManyToManyRelationshipMenuItem
			// 
			this._newManyToManyRelationshipMenuItem.Caption = "New Many-to-Many Relationship...";
			this._newManyToManyRelationshipMenuItem.Id = 41;
			this._newManyToManyRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewMNRelationshipIcon_v5;
			this._newManyToManyRelationshipMenuItem.Name = "_newManyToManyRelationshipMenuItem";
			// 
			// _newTypedListMenuItem
			// 
			this._newTypedListMenuItem.Caption = "New Typed List Based on Selected...";
			this._newTypedListMenuItem.Id = 42;
			this._newTypedListMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewTypedListIcon_v5;
			this._newTypedListMenuItem.Name = "_newTypedListMenuItem";
			// 
			// _deleteEntityFromProjectMenuItem
			// 
			this._deleteEntityFromProjectMenuItem.Caption = "Delete From Project";
			this._deleteEntityFromProjectMenuItem.Id = 43;
			this._deleteEntityFromProjectMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Delete_v5;
			this._deleteEntityFromProjectMenuItem.Name = "_deleteEntityFromProjectMenuItem";
			// 
			// _editRelationshipMenuItem
			// 
			this._editRelationshipMenuItem.Caption = "Edit...";
			this._editRelationshipMenuItem.Id = 44;
			this._editRelationshipMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Edit_v5;
			this._editRelationshipMenuItem.Name = "_editRelationshipMenuItem";
			// 
			// _isModelOnlyMenuItem
			// 
			this._isModelOnlyMenuItem.Caption = "Is Model-Only";
			this._isModelOnlyMenuItem.Id = 45;
			this._isModelOnlyMenuItem.Name = "_isModelOnlyMenuItem";
			// 
			// _deleteRelationshipFromProjectMenuItem
			// 
			this._deleteRelationshipFromProjectMenuItem.Caption = "Delete From Project";
			this._deleteRelationshipFromProjectMenuItem.Id = 46;
			this._deleteRelationshipFromProjectMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.Delete_v5;
			this._deleteRelationshipFromProjectMenuItem.Name = "_deleteRelationshipFromProjectMenuItem";
			// 
			// _addSelectedToNewOrExistingDerivedModelMenuItem
			// 
			this._addSelectedToNewOrExistingDerivedModelMenuItem.Caption = "Add Selected Entities to New or Existing Derived Model...";
			this._addSelectedToNewOrExistingDerivedModelMenuItem.Id = 47;
			this._addSelectedToNewOrExistingDerivedModelMenuItem.Name = "_addSelectedToNewOrExistingDerivedModelMenuItem";
			// 
			// _createSubTypeMenuItem
			// 
			this._createSubTypeMenuItem.Caption = "Create Sub-type...";
			this._createSubTypeMenuItem.Id = 48;
			this._createSubTypeMenuItem.ImageOptions.Image = global::SD.GalbeRa.Gui.Properties.Resources.NewEntityIcon_v5;
			this._createSubTypeMenuItem.Name = "_createSubTypeMenuItem";
			// 
			// _emptyPopupMenu
			// 
			this._emptyPopupMenu.Manager = this._mainBarManager;
			this._emptyPopupMenu.Name = "_emptyPopupMenu";
			// 
			// _diagramPopupMenu
			// 
			this._diagramPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._addEntitiesFromProjectMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._addSelectedToNewOrExistingModelViewMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomInMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomOutMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._resetZoomMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._zoomToFitMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._centerContentMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._resetLayoutMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._collapseExpandAllMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._exportToImageFileMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._printPreviewMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._printMenuItem)});
			this._diagramPopupMenu.Manager = this._mainBarManager;
			this._diagramPopupMenu.Name = "_diagramPopupMenu";
			// 
			// _entityPopupMenu
			// 
			this._entityPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._editMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._copyMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._renameMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._moveToGroupMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._setFieldOrderMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._lookupInProjectExplorerMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._removeFromModelViewMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._createSubTypeMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._makeSubtypeOfMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._inheritanceTypeMenu),
			new DevExpress.XtraBars.LinkPersistInfo(this._editDiscriminatorInfoMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._addEntitiesDirectlyRelatedToSelectedToModelViewMenuItem, true),
			new DevExpress.XtraBars.LinkPersistInfo(this._newNormalRelationshipMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._newManyToManyRelationshipMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._newTypedListMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._addSelectedToNewOrExistingModelViewMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._addSelectedToNewOrExistingDerivedModelMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._deleteEntityFromProjectMenuItem, true)});
			this._entityPopupMenu.Manager = this._mainBarManager;
			this._entityPopupMenu.Name = "_entityPopupMenu";
			// 
			// _relationshipPopupMenu
			// 
			this._relationshipPopupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this._editRelationshipMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._isModelOnlyMenuItem),
			new DevExpress.XtraBars.LinkPersistInfo(this._deleteRelationshipFromProjectMenuItem, true)});
			this._relationshipPopupMenu.Manager = this._mainBarManager;
			this._relationshipPopupMenu.Name = "_relationshipPopupMenu";
			// 
			// ModelViewer
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this._modelViewer);
			this.Controls.Add(this.hideContainerBottom);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Name = "ModelViewer";
			this.Size = new System.Drawing.Size(658, 645);
			((System.ComponentModel.ISupportInitialize)(this._modelViewer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._modelOverview)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._selectedRelationshipGroupBox)).EndInit();
			this._selectedRelationshipGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._mainBarManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainDockManager)).EndInit();
			this.hideContainerBottom.ResumeLayout(false);
			this._detailsPanel.ResumeLayout(false);
			this.dockPanel1_Container.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
			this.groupControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._emptyPopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._diagramPopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._entityPopupMenu)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._relationshipPopupMenu)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
