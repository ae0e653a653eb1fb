/*
 * Shows the command queues of the active command queue stack as a tree: a stack node, one node per
 * queue, and each queue's commands with their sub-commands nested beneath them. The control
 * subscribes to the manager singleton's action event when constructed and unsubscribes in Dispose.
 * Each action rebuilds the whole tree, but only while the real-time checkbox is checked.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using BRINENOR.Tools.Algorithmia.Commands;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace SD.GalbeRa.Gui.Controls
{
    /// <summary>
    /// User control which displays the command queues of the active command queue stack as a tree.
    /// </summary>
	[ComVisible(true)]
	public class CommandQueueContentsViewer : XtraUserControl
	{
		private IContainer components;
		private CheckEdit _realTimeTreeUpdatesCheckBox;
		private BetterTreeList _mainTreeList;
		private ImageCollection _treeIcons;

		public CommandQueueContentsViewer()
		{
			InitializeComponent();
			// Subscribing to a singleton keeps this control alive until Dispose removes the
			// handler.
			CommandQueueManagerSingleton.GetInstance().CommandQueueActionPerformed += CommandQueueContentsViewer_CommandQueueActionPerformed;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
				CommandQueueManagerSingleton.GetInstance().CommandQueueActionPerformed -= CommandQueueContentsViewer_CommandQueueActionPerformed;
			}
			base.Dispose(disposing);
		}

		private void RedrawTree()
		{
			try
			{
				// Every exit, including the early return when there is no active stack, reaches
				// EndUnboundLoad in the finally block. With no stack, the tree is left empty.
				_mainTreeList.BeginUnboundLoad();
				_mainTreeList.ClearNodes();
				TreeListNode activeCommandNode = null;
				CommandQueueStack activeStack = CommandQueueManagerSingleton.GetInstance().GetActiveCommandQueueStack();
				if(activeStack == null)
				{
					return;
				}
				TreeListNode stackNode = _mainTreeList.CreateAndAddNewTreeListNode(null, string.Format("Command Queues of stack '{0}'", activeStack.StackId), null, 1);
				foreach(CommandQueue queue in activeStack)
				{
					TreeListNode queueNode = _mainTreeList.CreateAndAddNewTreeListNode(stackNode, "Queue", null, 1);
					foreach(CommandBase command in queue)
					{
						// Indexes into _treeIcons: 0 marks the queue's active command, 1 is used
						// for the stack and queue nodes, and 2 for every other command.
						int imageIndex = 2;
						bool isActiveCommand = false;
						if(queue.ActiveCommand == command)
						{
							imageIndex = 0;
							isActiveCommand = true;
						}
						TreeListNode commandNode = _mainTreeList.CreateAndAddNewTreeListNode(queueNode, command.Description, null, imageIndex);
						if(isActiveCommand)
						{
							activeCommandNode = commandNode;
						}
						if(command.OwnCommandQueue.Count > 0)
						{
							DisplaySubCommands(commandNode, command);
						}
					}
					queueNode.Expanded = true;
				}
				stackNode.Expanded = true;
				if(activeCommandNode != null)
				{
					_mainTreeList.MakeNodeVisible(activeCommandNode);
				}
			}
			finally
			{
				_mainTreeList.EndUnboundLoad();
			}
		}

		/// <summary>
		/// Recurses once per nesting level of each command's own queue, so the depth of the tree
		/// follows the depth of the command nesting.
		/// </summary>
		private void DisplaySubCommands(TreeListNode commandNode, CommandBase command)
		{
			foreach(CommandBase subCommand in command.OwnCommandQueue)
			{
				TreeListNode subCommandNode = _mainTreeList.CreateAndAddNewTreeListNode(commandNode, subCommand.Description, null, 2);
				if(subCommand.OwnCommandQueue.Count > 0)
				{
					DisplaySubCommands(subCommandNode, subCommand);
				}
			}
		}

		private void CommandQueueContentsViewer_CommandQueueActionPerformed(object sender, CommandQueueActionPerformedEventArgs e)
		{
			if(_realTimeTreeUpdatesCheckBox.Checked)
			{
				// The context is the one current on the thread that raised the event. Without one,
				// the redraw runs synchronously on that thread; otherwise it is posted to run
				// later through that context.
				SynchronizationContext context = SynchronizationContext.Current;
				if(context == null)
				{
					RedrawTree();
					return;
				}
				context.Post(x => RedrawTree(), null);
			}
		}

		private void _realTimeTreeUpdatesCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Unchecking only disables the tree and keeps its last content; checking it again
			// redraws at once, so actions missed in the meantime are not lost.
			_mainTreeList.Enabled = _realTimeTreeUpdatesCheckBox.Checked;
			if(_realTimeTreeUpdatesCheckBox.Checked)
			{
				RedrawTree();
			}
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CommandQueueContentsViewer));
			this._realTimeTreeUpdatesCheckBox = new CheckEdit();
			this._mainTreeList = new BetterTreeList();
			this._treeIcons = new ImageCollection(this.components);
			((ISupportInitialize)(this._realTimeTreeUpdatesCheckBox.Properties)).BeginInit();
			((ISupportInitialize)(this._mainTreeList)).BeginInit();
			((ISupportInitialize)(this._treeIcons)).BeginInit();
			this.SuspendLayout();
			// 
			// _realTimeTreeUpdatesCheckBox
			// 
			this._realTimeTreeUpdatesCheckBox.Location = new Point(3, 3);
			this._realTimeTreeUpdatesCheckBox.Name = "_realTimeTreeUpdatesCheckBox";
			this._realTimeTreeUpdatesCheckBox.Properties.Caption = "Real-time tree updates";
			this._realTimeTreeUpdatesCheckBox.Size = new Size(148, 19);
			this._realTimeTreeUpdatesCheckBox.TabIndex = 1;
			this._realTimeTreeUpdatesCheckBox.CheckedChanged += new EventHandler(this._realTimeTreeUpdatesCheckBox_CheckedChanged);
			// 
			// _mainTreeList
			// 
			this._mainTreeList.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
			this._mainTreeList.Location = new Point(3, 28);
			this._mainTreeList.Name = "_mainTreeList";
			this._mainTreeList.OptionsBehavior.Editable = false;
			this._mainTreeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this._mainTreeList.OptionsSelection.EnableAppearanceFocusedRow = false;
			this._mainTreeList.OptionsView.ShowColumns = false;
			this._mainTreeList.OptionsView.ShowHorzLines = false;
			this._mainTreeList.OptionsView.ShowIndicator = false;
			this._mainTreeList.OptionsView.ShowVertLines = false;
			this._mainTreeList.Size = new Size(507, 362);
			this._mainTreeList.StateImageList = this._treeIcons;
			this._mainTreeList.TabIndex = 5;
			// 
			// _treeIcons
			// 
			this._treeIcons.ImageStream = ((ImageCollectionStreamer)(resources.GetObject("_treeIcons.ImageStream")));
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.arrow_Next_16xLG_color, "arrow_Next_16xLG_color", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 0);
			this._treeIcons.Images.SetKeyName(0, "arrow_Next_16xLG_color");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.DocumentsLibrary_9001, "DocumentsLibrary_9001", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 1);
			this._treeIcons.Images.SetKeyName(1, "DocumentsLibrary_9001");
			this._treeIcons.InsertImage(global::SD.GalbeRa.Gui.Properties.Resources.document_16xLG, "document_16xLG", typeof(global::SD.GalbeRa.Gui.Properties.Resources), 2);
			this._treeIcons.Images.SetKeyName(2, "document_16xLG");
			// 
			// CommandQueueContentsViewer
			// 
			this.AutoScaleMode = AutoScaleMode.Inherit;
			this.Controls.Add(this._mainTreeList);
			this.Controls.Add(this._realTimeTreeUpdatesCheckBox);
			this.DoubleBuffered = true;
			this.Name = "CommandQueueContentsViewer";
			this.Size = new Size(513, 393);
			((ISupportInitialize)(this._realTimeTreeUpdatesCheckBox.Properties)).EndInit();
			((ISupportInitialize)(this._mainTreeList)).EndInit();
			((ISupportInitialize)(this._treeIcons)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
