/*
 * Shows every project clone known to the shared ProjectCloner as a tree and lets the user
 * activate, clone, edit or delete clones. BindData rebuilds the whole tree from the cloner and
 * then sets which buttons are enabled for the focused node. Each action reads the focused node's
 * clone through GetSelectedClone, asks for confirmation or input, and stops on anything other than
 * Yes or OK. If it goes ahead, it calls the cloner and then BindData, so the tree always shows the
 * cloner's current state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;

namespace SD.GalbeRa.Gui.Forms
{
	public partial class ProjectCloneManager : XtraForm
	{
		public ProjectCloneManager()
		{
			InitializeComponent();
			// The rows built in BindData put the clone name first, ahead of the four designer
			// columns at visible indexes 1 to 4, so this caption labels that leading column.
			this._mainTreeView.SetFirstColumnCaption("Name");
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.ProjectCloneManager);
			this.Icon = Gui.Properties.Resources.AppIcon_v5;
		}
		

		/// <summary>
		/// The tree is filled on load rather than in the constructor.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			this.BindData();
		}


		/// <summary>
		/// Binds the data.
		/// </summary>
		private void BindData()
		{
			// Discards every node and rebuilds from the cloner. Focus is set only after
			// EndWorkPeriod, once the rebuilt tree is complete.
			this._mainTreeView.BeginWorkPeriod();
			this._mainTreeView.ClearNodes();
			var cloner = GuiStateSingleton.GetInstance().ProjectCloner;

			var allClones = cloner.GetAllClones().ToList();
			var activeClone = cloner.ActiveClone;
			
			TreeListNode selectedNode = null;
			if(allClones.Count <= 0)
			{
				// The placeholder row carries no represented object, so GetSelectedClone returns
				// null for it. The delete and make-active buttons then stay disabled.
				selectedNode = this._mainTreeView.CreateAndAddNewTreeListNode(null, new object[] { "Original project", string.Empty, string.Empty, string.Empty, string.Empty }, null, -1);
			}
			else
			{
				// build a dictionary with clone id -> clone treenode
				var clonesLookup = new Dictionary<int, TreeListNode>();
				// Ordering by Id puts a parent's node in the lookup before any child with a higher
				// Id looks it up.
				foreach(var clone in allClones.OrderBy(c => c.Id))
				{
					// Index 0 of the state image list marks the active clone; -1 shows no icon.
					int iconIndex = activeClone == clone ? 0 : -1;
					// A negative ParentId is read as key 0. For example, ParentId -1 looks up key
					// 0, while ParentId 3 looks up clone 3's node.
					var parentNode = clonesLookup.GetValue(clone.ParentId < 0 ? 0 : clone.ParentId);
					var node = this._mainTreeView.CreateAndAddNewTreeListNode(parentNode, new object[] { clone.Name, clone.Id, clone.CreationDate, clone.LastUpdatedDate, clone.Description }, clone, iconIndex);
					if(node != null)
					{
						clonesLookup[clone.Id] = node;
						// The first node added, which belongs to the lowest Id, receives focus
						// after the rebuild.
						if(selectedNode == null)
						{
							selectedNode = node;
						}
					}
				}
			}
			this._mainTreeView.ExpandAll();
			this._mainTreeView.BestFitColumns();
			this._mainTreeView.EndWorkPeriod();
			if(selectedNode != null)
			{
				this._mainTreeView.SetFocusedNode(selectedNode);
				// Button states are refreshed directly for the node just focused in the rebuilt
				// tree.
				this.HandleFocusedNodeChanged();
			}
		}


		/// <summary>
		/// Handles the focused node changed.
		/// </summary>
		private void HandleFocusedNodeChanged()
		{
			// disable all buttons
			this._deleteSelectedButton.Enabled = false;
			// Everything starts disabled, so when no clone is selected every button this method
			// manages stays off.
			this._deleteAllButton.Enabled = false;
			this._makeActiveButton.Enabled = false;
			
			var clone = this.GetSelectedClone();
			if(clone == null)
			{
				return;
			}
			var activeClone = GuiStateSingleton.GetInstance().ProjectCloner.ActiveClone;
			// A clone that is already active cannot be made active again.
			this._makeActiveButton.Enabled = activeClone != clone;
			// Only clones with Id above 1 can be deleted individually. For example, Id 1 gives
			// false and Id 2 gives true.
			this._deleteSelectedButton.Enabled = clone.Id > 1;
			this._deleteAllButton.Enabled = true;
		}


		/// <summary>
		/// Gets the selected clone.
		/// </summary>
		/// <returns></returns>
		private ProjectClone GetSelectedClone()
		{
			var node = this._mainTreeView.FocusedNode;
			if(node == null)
			{
				return null;
			}
			// A direct cast, so a Tag of another type throws. A null Tag yields null through the
			// ?. operator.
			var tag = (TagEntry<object>)node.Tag;
			return tag?.RepresentedObject as ProjectClone;
		}
		

		/// <summary>
		/// Handles the delete all.
		/// </summary>
		/// <param name="keepActive">if set to <c>true</c> [keep active].</param>
		private void HandleDeleteAll(bool keepActive)
		{
			var cloner = GuiStateSingleton.GetInstance().ProjectCloner;
			var activeClone = cloner.ActiveClone;
			// Without an active clone there is nothing to delete against, so the method does
			// nothing.
			if(activeClone == null)
			{
				// already back to the default. Shouldn't happen in this form.
				return;
			}
			string keepString = keepActive ? " and keep the active clone '" + activeClone.Name + "'" : " and go back to the original project file";
			string message = "Do you wish to delete all clones " + keepString + "?" + Environment.NewLine +
							 Environment.NewLine + "This action can't be undone.";
			// The second button (No) is the default, so pressing Enter does not delete. Any answer
			// other than Yes aborts.
			if(XtraMessageBox.Show(this, message, "Delete all clones", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			
			cloner.DeleteAllClones(keepActive);
			this.BindData();
		}


		/// <summary>
		/// Handles the delete clone.
		/// </summary>
		/// <param name="deleteChildren">if set to <c>true</c> [delete children].</param>
		private void HandleDeleteClone(bool deleteChildren)
		{
			var cloneToDelete = this.GetSelectedClone();
			if(cloneToDelete == null)
			{
				return;
			}
			string moreChildren = deleteChildren ? ", and all of its child nodes (if any)" : string.Empty;
			// {1:F} prints the creation date with the full date/time pattern. {2} appends the
			// child-clone wording only when deleteChildren is true.
			string message = string.Format("Do you wish to delete clone '{0}', created on {1:F}{2}?{3}{4}This action can't be undone.", cloneToDelete.Name, cloneToDelete.CreationDate, moreChildren, Environment.NewLine, Environment.NewLine);
			if(XtraMessageBox.Show(this, message, "Delete clone", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2) != System.Windows.Forms.DialogResult.Yes)
			{
				return;
			}
			var cloner = GuiStateSingleton.GetInstance().ProjectCloner;
			cloner.DeleteClone(cloneToDelete, deleteChildren);
			this.BindData();
		}
		

		/// <summary>
		/// Handles the clone selected.
		/// </summary>
		/// <param name="makeActive">if set to <c>true</c> [make active].</param>
		private void HandleCloneSelected(bool makeActive)
		{
			// The selected clone is the source of the new clone. The editor is shown without
			// BindData, so its name and description start empty.
			var clone = this.GetSelectedClone();
			// ask for name & description
			string name = string.Empty;
			string description = string.Empty;
			using(var editor = new ProjectCloneEditor())
			{
				if(editor.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				{
					// Cancelling the editor creates nothing.
					return;
				}
				name = editor.CloneName;
				description = editor.CloneDescription;
			}

			// create
			var cloner = GuiStateSingleton.GetInstance().ProjectCloner;
			cloner.CreateClone(clone, name, description, makeActive);
			this.BindData();
		}


		/// <summary>
		/// Handles the edit selected.
		/// </summary>
		private void HandleEditSelected()
		{
			var clone = this.GetSelectedClone();
			if(clone == null)
			{
				return;
			}

			using(var editor = new ProjectCloneEditor())
			{
				editor.BindData(clone);
				if(editor.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
				{
					return;
				}
				// Name and description are changed on the clone object itself and then saved
				// through PersistCloneState. This happens only when the editor returns OK.
				clone.Name = editor.CloneName;
				clone.Description = editor.CloneDescription;
				GuiStateSingleton.GetInstance().ProjectCloner.PersistCloneState();
			}
			// Reached only on OK, because cancelling returns from inside the using block.
			this.BindData();
		}


		#region Control related methods and event handlers

		/// <summary>
		/// The designer gives this button DialogResult Cancel, and the handler also closes the form
		/// explicitly.
		/// </summary>
		private void _okButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		private void _mainTreeView_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			this.HandleFocusedNodeChanged();
		}


		private void _deleteAllKeepActiveMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleDeleteAll(true);
		}


		private void _deleteAllKeepOriginalMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleDeleteAll(false);
		}


		private void _deleteCloneMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleDeleteClone(false);
		}
		

		private void _deleteCloneAndChildClonesMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleDeleteClone(true);
		}


		private void _makeActiveButton_Click(object sender, EventArgs e)
		{
			var selectedClone = this.GetSelectedClone();
			if(selectedClone == null)
			{
				return;
			}
			var cloner = GuiStateSingleton.GetInstance().ProjectCloner;
			cloner.ActivateClone(selectedClone);
			// Rebinding moves the active icon to the newly activated clone and recomputes the
			// button states.
			this.BindData();
		}


		private void _cloneSelectedMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleCloneSelected(false);
		}


		private void _cloneSelectedAndMakeActiveMenuItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.HandleCloneSelected(true);
		}


		private void _editCloneButton_Click(object sender, EventArgs e)
		{
			this.HandleEditSelected();
		}
		#endregion
	}
}
