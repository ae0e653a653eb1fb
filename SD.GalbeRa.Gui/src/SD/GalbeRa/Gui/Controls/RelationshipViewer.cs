/*
 * Shows one relationship edge as a tree in a DevExpress tree list: a root node for the edge, with
 * child nodes for its field pairings and its navigators, and for a many-to-many
 * IndirectRelationshipEdge, its two underlying relationships as subtrees under the root. Assigning
 * ToView unhooks the previous edge's events, hooks HasBeenChanged and HasBeenRemoved on the new
 * edge and rebuilds the tree. A change to the edge rebuilds the tree, and a removal clears the
 * view by assigning null. The tree is also rebuilt on load, and Dispose unhooks the events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SD.GalbeRa.Gui;


namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Viewer for one or more relationships
	/// </summary>
	internal class RelationshipViewer : DevExpress.XtraEditors.XtraUserControl
	{
		#region Fields
		/// <summary>
		/// The edge currently shown; null gives an empty tree. Its events stay hooked for as long
		/// as it is assigned here.
		/// </summary>
		SD.GalbeRa.ApplicationCore.IRelationshipEdge _toView;
		private System.ComponentModel.IContainer components;
		private BetterTreeList _mainTreeView;
		private DevExpress.Utils.ImageCollection _iconList;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public RelationshipViewer()
		{
			InitializeComponent();
		}


		#region Private methods
		/// <summary>
		/// Visualizes the relationships.
		/// </summary>
		private void VisualizeRelationship()
		{
			// needs to run in the Main UI Thread
			_mainTreeView.ClearNodes();
			// Node creation is bracketed by BeginUnboundLoad and EndUnboundLoad so the tree list
			// takes in the rebuilt nodes as one batch.
			_mainTreeView.BeginUnboundLoad();
			if (_toView != null)
			{
				DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = this.CreateRelationshipNode(null, _toView);
				// A many-to-many edge adds its FirstRelationship and SecondRelationship as full
				// child subtrees of the root node, so the root shows the edge and the two
				// relationships it is built from.
				if(_toView.RelationshipType == ApplicationCore.EntityRelationshipType.ManyToMany)
				{
					// add the two juncture relationships as well.
					var indirectEdge = _toView as ApplicationCore.EntityModel.IndirectRelationshipEdge;
					if(indirectEdge == null)
					{
						return;
					}
					this.CreateRelationshipNode(parentNode, indirectEdge.FirstRelationship);
					this.CreateRelationshipNode(parentNode, indirectEdge.SecondRelationship);
				}
				if (parentNode != null)
				{
					parentNode.ExpandAll();
				}
			}
			_mainTreeView.EndUnboundLoad();
		}


		/// <summary>
		/// Creates the visualization of the relationship edge.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="relationship">The relationship.</param>
		private DevExpress.XtraTreeList.Nodes.TreeListNode CreateRelationshipNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent, SD.GalbeRa.ApplicationCore.IRelationshipEdge relationship)
		{
			// create relationship node.
			int ImageIndex = relationship.ModelOnly ? 3 : 0;
			var newNode = _mainTreeView.CreateAndAddNewTreeListNode(parent, relationship.FullDescription, null, ImageIndex);

			var normalRelationship = relationship as ApplicationCore.EntityModel.NormalRelationshipEdge;
			if(normalRelationship != null)
			{
				foreach(var fieldRelationship in normalRelationship.FieldRelationships)
				{
					// When StartEntityIsPkSide is true, the reversed description of each field
					// pairing is shown. The field relationship object becomes the node's data,
					// with icon 2.
					string fieldRelationShipDescription = normalRelationship.StartEntityIsPkSide
														  ? fieldRelationship.FullDescriptionReverse
														  : fieldRelationship.FullDescription;
					_mainTreeView.CreateAndAddNewTreeListNode(newNode,fieldRelationShipDescription, fieldRelationship, 2);
				}
			}
			// add descriptor nodes
			if (relationship.LeftNavigator.Length > 0)
			{
				// A navigator node (icon 1) is added only for a side with a non-empty navigator,
				// shown as vertex name and navigator joined by a dot. For example, vertex
				// "Customer" with navigator "Orders" gives "Customer.Orders".
				_mainTreeView.CreateAndAddNewTreeListNode(newNode, string.Format("{0}.{1}", relationship.LeftVertexFullName, relationship.LeftNavigator), null, 1);
			}
			if (relationship.RightNavigator.Length > 0)
			{
				_mainTreeView.CreateAndAddNewTreeListNode(newNode, string.Format("{0}.{1}", relationship.RightVertexFullName, relationship.RightNavigator), null, 1);
			}
			return newNode;
		}
		#endregion

		#region Class Property Declarations

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Building the tree on load also covers an edge that was assigned before the control
			// was loaded.
			this.VisualizeRelationship();
		}


		/// <summary>
		/// Sets the new relationship to view.
		/// </summary>
		/// <param name="value">The value.</param>
		private void SetNewRelationshipToView(SD.GalbeRa.ApplicationCore.IRelationshipEdge value)
		{
			// The old edge's events are unhooked before it is replaced, so its later changes no
			// longer rebuild this view.
			if (_toView != null)
			{
				// unbind events
				this.UnbindEvents();
			}
			_toView = value;
			// BindEvents returns at once when the new value is null, so assigning null leaves
			// nothing hooked and shows an empty tree.
			this.BindEvents();
			this.VisualizeRelationship();
		}


		/// <summary>
		/// Binds events
		/// </summary>
		private void BindEvents()
		{
			if (_toView == null)
			{
				return;
			}
			_toView.HasBeenChanged += new BRINENOR.Tools.Algorithmia.GeneralDataStructures.MemberValueElementChangedHandler(_toView_HasBeenChanged);
			_toView.HasBeenRemoved += new BRINENOR.Tools.Algorithmia.GeneralDataStructures.MemberValueElementRemovedHandler(_toView_HasBeenRemoved);
		}


		/// <summary>
		/// Unbinds events
		/// </summary>
		private void UnbindEvents()
		{
			if (_toView == null)
			{
				return;
			}
			_toView.HasBeenChanged -= new BRINENOR.Tools.Algorithmia.GeneralDataStructures.MemberValueElementChangedHandler(_toView_HasBeenChanged);
			_toView.HasBeenRemoved -= new BRINENOR.Tools.Algorithmia.GeneralDataStructures.MemberValueElementRemovedHandler(_toView_HasBeenRemoved);
		}
		#endregion

		#region Event handlers
		void _toView_HasBeenRemoved(object sender, EventArgs e)
		{
			// A removed edge is dropped the same way as assigning null: its events are unhooked
			// and the tree is cleared.
			this.SetNewRelationshipToView(null);
		}

		void _toView_HasBeenChanged(object sender, EventArgs e)
		{
			this.VisualizeRelationship();
		}

		/// <summary>
		/// Gets or sets the metadata to view
		/// </summary>
		public SD.GalbeRa.ApplicationCore.IRelationshipEdge ToView
		{
			get { return _toView; }
			set	{ this.SetNewRelationshipToView(value); }
		}
		#endregion

		#region Class Overriden Methods
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				// Unhooking here stops the edge from keeping a reference to the disposed control
				// and calling its handlers.
				this.UnbindEvents();
			}
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RelationshipViewer));
			_mainTreeView = new BetterTreeList();
			_iconList = new DevExpress.Utils.ImageCollection(components);
			((System.ComponentModel.ISupportInitialize)(_mainTreeView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_iconList)).BeginInit();
			SuspendLayout();
			// 
			// mainTreeView
			// 
			_mainTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
			_mainTreeView.Location = new System.Drawing.Point(0, 0);
			_mainTreeView.Name = "_mainTreeView";
			_mainTreeView.OptionsBehavior.Editable = false;
			_mainTreeView.OptionsSelection.EnableAppearanceFocusedCell = false;
			_mainTreeView.OptionsSelection.MultiSelect = true;
			_mainTreeView.OptionsView.ShowColumns = false;
			_mainTreeView.OptionsView.ShowHorzLines = false;
			_mainTreeView.OptionsView.ShowIndicator = false;
			_mainTreeView.OptionsView.ShowVertLines = false;
			_mainTreeView.Size = new System.Drawing.Size(393, 211);
			_mainTreeView.StateImageList = _iconList;
			_mainTreeView.TabIndex = 5;
			// 
			// iconList
			// 
			_iconList.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_iconList.ImageStream")));
			_iconList.InsertImage(GalbeRa.Gui.Properties.Resources.RelationshipIcon_v5, "RelationshipIcon_v5", typeof(GalbeRa.Gui.Properties.Resources), 0);
			_iconList.Images.SetKeyName(0, "RelationshipIcon_v5");
			_iconList.InsertImage(GalbeRa.Gui.Properties.Resources.NavigatorIcon_v5, "NavigatorIcon_v5", typeof(GalbeRa.Gui.Properties.Resources), 1);
			_iconList.Images.SetKeyName(1, "NavigatorIcon_v5");
			_iconList.InsertImage(GalbeRa.Gui.Properties.Resources.FieldRelationshipIcon_v5, "FieldRelationshipIcon_v5", typeof(GalbeRa.Gui.Properties.Resources), 2);
			_iconList.Images.SetKeyName(2, "FieldRelationshipIcon_v5");
			_iconList.InsertImage(GalbeRa.Gui.Properties.Resources.RelationshipModelOnlyIcon_v5, "RelationshipModelOnlyIcon_v5", typeof(GalbeRa.Gui.Properties.Resources), 3);
			_iconList.Images.SetKeyName(3, "RelationshipModelOnlyIcon_v5");
			// 
			// RelationshipViewer
			// 
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			Controls.Add(_mainTreeView);
			Name = "RelationshipViewer";
			Size = new System.Drawing.Size(393, 211);
			((System.ComponentModel.ISupportInitialize)(_mainTreeView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_iconList)).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
