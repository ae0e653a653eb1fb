/*
 * Shows a tree of log nodes as formatted rich text and builds an XML copy of the same tree that
 * can be saved. The constructor stores the node and texts, hides the changes checkbox for some
 * contexts and sets the checkboxes from a static per-context state dictionary. When the form
 * loads, DisplayLog runs, either at once or queued with BeginInvoke. DisplayLog writes the title,
 * starts a new XmlDocument and calls ViewNode, which recurses through the tree, filters and
 * formats each node and adds it to the XML. Each checkbox change redraws the whole log, and the
 * close button writes the checkbox state back under the dialog's context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog to view a log.
	/// </summary>
	internal class LogNodeViewer : DevExpress.XtraEditors.XtraForm
	{
		#region Class Member Declarations
		/// <summary>
		/// Root of the tree that ViewNode walks, starting at recursion level 0.
		/// </summary>
		private readonly LogNode _nodeToView;
		/// <summary>
		/// Rebuilt on every DisplayLog call. ViewNode adds every node to it, whatever the
		/// checkboxes hide, so the saved XML always holds the full tree.
		/// </summary>
		private XmlDocument _xmlDoc;
		private readonly string _title;
		private readonly string _description;
		private readonly LogViewerContext _context;
		private DevExpress.XtraEditors.SimpleButton _closeButton;
		private System.Windows.Forms.RichTextBox _logTextBox;
		private DevExpress.XtraEditors.GroupControl _logGroupBox;
		private DevExpress.XtraEditors.SimpleButton _saveAsRtfButton;
		private DevExpress.XtraEditors.SimpleButton _saveAsXmlButton;
		private System.Windows.Forms.SaveFileDialog _saveAsRtfDialog;
		private System.Windows.Forms.SaveFileDialog _saveAsXmlDialog;
		private DevExpress.XtraEditors.CheckEdit _showNormalMessagesCheckBox;
		private DevExpress.XtraEditors.CheckEdit _showErrorsCheckBox;
		private DevExpress.XtraEditors.CheckEdit _showChangesCheckBox;
		private System.ComponentModel.Container components = null;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		// the following dictionary stores for each LogViewerContext the checkbox states


		internal static Dictionary<LogViewerContext, LogViewerCheckboxState> LogViewerCheckboxStates
			= new Dictionary<LogViewerContext, LogViewerCheckboxState>();

		/// <summary>
		/// Default checkbox states per context: only ApplicationLog and TransactionLog include
		/// Changes. Dictionary.Add throws on a duplicate key, so each context may appear only once
		/// here.
		/// </summary>
		static LogNodeViewer()
		{
			// set to defaults. 
			LogViewerCheckboxStates.Add(LogViewerContext.AdapterToSaveDetails, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.SelfServicingAdapterToSaveDetails, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.SelfServicingAdapterUsageDetails, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.ApplicationLog, LogViewerCheckboxState.Changes | LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.ModelSnapshot, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.TransactionDetails, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.TransactionLog, LogViewerCheckboxState.Changes | LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
			LogViewerCheckboxStates.Add(LogViewerContext.ModelCanvasContentSnapshot, LogViewerCheckboxState.Errors | LogViewerCheckboxState.NormalMessages);
		}
		#endregion


		#region Class Constructor
		/// <summary>
		/// CTor. Initializes the object
		/// </summary>
		/// <param name="nodeToView">LogNode to view</param>
		/// <param name="title">Log title. Will be displayed as title</param>
		/// <param name="context">The Log Viewer Context. Used to decide window checkbox settings.</param>
		public LogNodeViewer(LogNode nodeToView, string title, LogViewerContext context)
			: this(nodeToView, title, title, title, context)
		{
		}


		/// <summary>
		/// CTor. Initializes the object
		/// </summary>
		/// <param name="nodeToView">LogNode to view</param>
		/// <param name="description">description of the log. Will be used in the log shown</param>
		/// <param name="caption">caption of the log. Will be appended to the caption of the window</param>
		/// <param name="title">Log title. Will be displayed as label and within the window</param>
		/// <param name="context">The Log Viewer Context. Used to decide window checkbox settings.</param>
		public LogNodeViewer(LogNode nodeToView, string description, string caption, string title, LogViewerContext context)
		{
			//
				// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Store the local declarations:
			_nodeToView = nodeToView;
			// Appended to the designer text, giving "Complete log of " plus the description; the
			// caption is appended to "Log viewer: " the same way.
			_logGroupBox.Text += description;
			this.Text = this.Text + caption;
			// Title and description are reused by DisplayLog for the heading line and the
			// description and title XML elements.
			_title = title;
			_description = description;
			_context = context;

			// disable 'show changes'-box if it's a store-only log.
			switch(_context)
			{
				// These contexts hide the changes checkbox; ApplicationLog and TransactionLog keep
				// it visible, matching the defaults that include Changes only for those two.
				case LogViewerContext.AdapterToSaveDetails:
				case LogViewerContext.SelfServicingAdapterToSaveDetails:
				case LogViewerContext.SelfServicingAdapterUsageDetails:
				case LogViewerContext.TransactionDetails:
				case LogViewerContext.ModelSnapshot:
				case LogViewerContext.ModelCanvasContentSnapshot:
					_showChangesCheckBox.Visible = false;
					break;
			}

			// Restores the size stored for this dialog type; OnClosed saves it again under the
			// same type.
			GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, SizePersistableUIDialogType.LogNodeViewer);

			// reflect the context in the checkboxes and state object
			ReflectContextInCheckBoxes();
			Icon = Resources.AppIcon_v5;
		}
		#endregion


		#region Forms Event Handlers
		/// <summary>
		/// When the form is loaded, call the display log routine
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// In the BeginInvoke branch, DisplayLog is queued on the UI thread's message loop, so
			// OnLoad returns before the log is filled.
			if(CoreStateSingleton.GetInstance().StartedFromVSNet)
			{
				// we can't use BeginInvoke or we deadlock into the designer. 
				DisplayLog();
			}
			else
			{
				// display log on the main thread
				BeginInvoke(new System.Windows.Forms.MethodInvoker(this.DisplayLog));
			}
		}


		/// <summary>
		/// Saves the current Size so the next viewer opens with it via SetDialogSizeToSavedSize.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// store our size
			GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(SizePersistableUIDialogType.LogNodeViewer, this.Size);
		}
		#endregion


		#region Class Private methods
		/// <summary>
		/// Initializes the checkboxes in the form, using the LogViewerContext passed in and the states
		/// stored within the static LogViewerCheckboxStates object.
		/// </summary>
		private void ReflectContextInCheckBoxes()
		{
			LogViewerCheckboxState checkBoxState;
			// If the context has no entry, checkBoxState keeps its default of zero and all three
			// boxes end up unchecked. For ApplicationLog the default Changes, Errors and
			// NormalMessages value checks all three. Setting Checked may raise the CheckedChanged
			// handlers wired in InitializeComponent.
			LogViewerCheckboxStates.TryGetValue(_context, out checkBoxState);
			_showNormalMessagesCheckBox.Checked = ((checkBoxState & LogViewerCheckboxState.NormalMessages) == LogViewerCheckboxState.NormalMessages);
			_showErrorsCheckBox.Checked = ((checkBoxState & LogViewerCheckboxState.Errors) == LogViewerCheckboxState.Errors);
			_showChangesCheckBox.Checked = ((checkBoxState & LogViewerCheckboxState.Changes) == LogViewerCheckboxState.Changes);
		}


		/// <summary>
		/// Displays the log in the dialog.
		/// </summary>
		private void DisplayLog()
		{
			// A new document on each call keeps redraws triggered by the checkboxes from adding a
			// second copy of the tree to the XML.
			_xmlDoc = new XmlDocument();
			_logTextBox.Clear();
			// On the cleared box this font applies to the next inserted text, so the title appears
			// in 14pt bold underline.
			_logTextBox.SelectionFont = new System.Drawing.Font(this.Font.FontFamily, 14.0f, FontStyle.Bold | FontStyle.Underline);
			_logTextBox.SelectedText = _title + Environment.NewLine;
			// Lets the form repaint while the tree is being written, since everything runs on the
			// UI thread.
			Application.DoEvents();
			// Resulting shape: a log element holding description, title and a logNodes element
			// into which ViewNode nests logNode elements.
			XmlNode root = _xmlDoc.CreateElement("log");
			_xmlDoc.AppendChild(root);
			XmlUtils.XmlAddNode(root, "description", _description);
			XmlUtils.XmlAddNode(root, "title", _title);
			XmlNode logNodesNode = XmlUtils.XmlAddNode(root, "logNodes");

			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			// The root starts at level 0; ViewNode computes every indent from this level.
			ViewNode(_nodeToView, 0, logNodesNode);
			this.Cursor = System.Windows.Forms.Cursors.Arrow;
		}


		/// <summary>
		/// Displays the node passed in
		/// </summary>
		/// <param name="nodeToView">Node to view.</param>
		/// <param name="recursionLevel">The recursion level.</param>
		/// <param name="parentNode">The parent node.</param>
		private void ViewNode(LogNode nodeToView, int recursionLevel, XmlNode parentNode)
		{
			// viewing depends on the type of node
			bool isInformation = ((nodeToView.NodeType & LogNodeType.Information) == LogNodeType.Information);
			// A node can carry several flags. The else-if chain below picks one branch, with
			// Message first, then Error or Warning, then Modification. Bold depends only on
			// Information or Modification.
			bool isMessage = ((nodeToView.NodeType & LogNodeType.Message) == LogNodeType.Message);
			bool isError = ((nodeToView.NodeType & LogNodeType.Error) == LogNodeType.Error);
			bool isWarning = ((nodeToView.NodeType & LogNodeType.Warning) == LogNodeType.Warning);
			bool isModification = ((nodeToView.NodeType & LogNodeType.Modification) == LogNodeType.Modification);
			int newLevel = recursionLevel;
			if(isInformation || isModification)
			{
				// bold
				_logTextBox.SelectionFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.SizeInPoints, FontStyle.Bold);
			}
			else
			{
				_logTextBox.SelectionFont = new System.Drawing.Font(this.Font.FontFamily, this.Font.SizeInPoints, FontStyle.Regular);
			}
			// A node with none of the Message, Error, Warning or Modification flags takes the last
			// branch: it is always written, in WindowText colour, with no bullet, and its level is
			// not raised.
			bool showMessage = true;		// default, so top node is always shown
			bool hasType = true;
			if(isMessage)
			{
				showMessage = _showNormalMessagesCheckBox.Checked;
				if(showMessage)
				{
					// green
					_logTextBox.SelectionColor = System.Drawing.Color.DarkGreen;
					// The level goes up only for a shown typed node, which shifts its children one
					// step further right.
					newLevel++;
				}
			}
			else if(isError || isWarning)
			{
				showMessage = _showErrorsCheckBox.Checked;
				if(showMessage)
				{
                    // red for error, orange for warning
                    _logTextBox.SelectionColor = isError ? System.Drawing.Color.Red : System.Drawing.Color.FromArgb(238, 124, 0);
					newLevel++;
				}
			}
			else if(isModification)
			{
				showMessage = _showChangesCheckBox.Checked;
				if(showMessage)
				{
					// green
					_logTextBox.SelectionColor = System.Drawing.Color.DarkGreen;
					newLevel++;
				}
			}
			else
			{
				_logTextBox.SelectionColor = System.Drawing.SystemColors.WindowText;
				hasType = false;
			}

			// A hidden node is only left out of the text; its children are still walked below and
			// each is shown or hidden by its own flags.
			if(showMessage)
			{
				// add a bullet to the topleft if we have a type
				_logTextBox.SelectionBullet = hasType;
				// SelectedText inserts at the caret with the current selection formatting. The
				// bullet is turned off straight after so that it covers only this line.
				_logTextBox.SelectedText = nodeToView.Description + Environment.NewLine;
				_logTextBox.SelectionBullet = false;
				Application.DoEvents();
			}

			// make the node and subnodes as well as add flags.
			XmlNode currentXmlNode = XmlUtils.XmlAddNode(parentNode, "logNode", nodeToView.Description);
			// creation as an attribute
			XmlUtils.XmlAddAttribute(currentXmlNode, "createdOn",
				XmlConvert.ToString(new DateTime(nodeToView.CreationTimeTicks), XmlDateTimeSerializationMode.Local));
			AddTypeFlagsAsXmlAttributes(currentXmlNode, nodeToView);

			// now all subnodes
			ArrayList subNodes = new ArrayList(nodeToView.Nodes.Values);
			if(subNodes.Count > 0)
			{
				// do this with indenting to get clear view
				_logTextBox.SelectionIndent = 13 * (newLevel + 1);
				// Example: an untyped root at level 0 gives children an indent of 13 and calls
				// them with level 1. A shown message child there raises newLevel to 2, so its
				// children are indented 39 and called with level 3.
				_logTextBox.SelectionHangingIndent = 13 * (newLevel + 1);

				// Children are written in creation-time order, as LogNodeCreationTimeComparer
				// sorts them.
				subNodes.Sort(new LogNodeCreationTimeComparer());
				foreach(LogNode subNode in subNodes)
				{
					// Checks only whether a child is the node itself.
					if(subNode == nodeToView)
					{
						// recursion problem.
						throw new InternalErrorException("ViewNode", "LogNodeViewer",
							string.Format("Recursive call with same object: {0} and {1}", nodeToView.Description, subNode.Description));
					}
					ViewNode(subNode, (newLevel + 1), currentXmlNode);
				}
				// now undo indenting
				_logTextBox.SelectionIndent = 13 * newLevel;
				_logTextBox.SelectionHangingIndent = 13 * newLevel;
			}
		}


		/// <summary>
		/// Adds the type flags as Xml attributes.
		/// </summary>
		/// <param name="nodeAsXml">The node as XML.</param>
		/// <param name="nodeToView">The node to view.</param>
		private static void AddTypeFlagsAsXmlAttributes(XmlNode nodeAsXml, LogNode nodeToView)
		{
			// we can't use the LogNodeType enum for loops etc. because of the possibility to add new
			// values
			// User defined flags will be taken, if any.
			int typeFlags = (int)nodeToView.NodeType;
			// we do have 32 options
			for(int flagNo = 0; flagNo < 32; flagNo++)
			{
				// Tests each of the 32 bits on its own. For example, typeFlags 5 gives masks 1 and
				// 4; each is cast to LogNodeType and its ToString becomes an attribute name with
				// value "true".
				int flagMask = typeFlags & (1 << flagNo);
				if(flagMask > 0)
				{
					// flag state switched on
					XmlUtils.XmlAddAttribute(nodeAsXml, ((LogNodeType)flagMask).ToString(), "true");
				}
			}
		}
		#endregion
		

		#region Dialog event handlers
		/// <summary>
		/// close it
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">event args.</param>
		private void _closeButton_Click(object sender, System.EventArgs e)
		{
			// save the latest state of the checkboxes.
			LogViewerCheckboxState newCheckBoxState = LogViewerCheckboxState.None;
			// Rebuilds the state from the three boxes and stores it for this context in the static
			// dictionary, so later viewers in the same process start with these settings. Escape
			// also runs this handler, since this button is the form's CancelButton.
			if(_showErrorsCheckBox.Checked)
			{
				newCheckBoxState |= LogViewerCheckboxState.Errors;
			}
			if(_showChangesCheckBox.Checked)
			{
				newCheckBoxState |= LogViewerCheckboxState.Changes;
			}
			if(_showNormalMessagesCheckBox.Checked)
			{
				newCheckBoxState |= LogViewerCheckboxState.NormalMessages;
			}
			// The indexer replaces the default entry, or adds one for a context that had none.
			LogViewerCheckboxStates[_context] = newCheckBoxState;

			Close();
		}


		/// <summary>
		/// save the current log as rtf document
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">event args.</param>
		private void _saveAsRtfButton_Click(object sender, System.EventArgs e)
		{
			// On cancel nothing is written; otherwise the chosen file is overwritten, because the
			// writer is opened with append false.
			if(_saveAsRtfDialog.ShowDialog(this)==DialogResult.Cancel)
			{
				return;
			}
			// Writes the box's current Rtf, so only the lines the checkboxes let through are
			// saved, in the system default encoding.
			using(StreamWriter writer = new StreamWriter(_saveAsRtfDialog.FileName, false, Encoding.Default))
			{
				writer.Write(_logTextBox.Rtf);
				writer.Close();
			}
		}


		/// <summary>
		/// save the current log as xml document
		/// </summary>
		/// <param name="sender">The sender</param>
		/// <param name="e">event args.</param>
		private void _saveAsXmlButton_Click(object sender, System.EventArgs e)
		{
			if(_saveAsXmlDialog.ShowDialog(this)==DialogResult.Cancel)
			{
				return;
			}
			// Writes the whole XML tree, hidden nodes included, as UTF-16 through
			// Encoding.Unicode.
			using(StreamWriter writer = new StreamWriter(_saveAsXmlDialog.FileName, false, Encoding.Unicode))
			{
				writer.Write(_xmlDoc.OuterXml);
				writer.Close();
			}
		}


		/// <summary>
		/// Each checkbox handler redraws the whole text and rebuilds the XML from the root.
		/// </summary>
		private void _showErrorsCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayLog();
		}


		private void _showNormalMessagesCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayLog();
		}


		private void _showChangesCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			DisplayLog();
		}
		#endregion


		#region Class Member Declarations
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed here; the controls are released through
			// base.Dispose.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this._closeButton = new DevExpress.XtraEditors.SimpleButton();
            this._logGroupBox = new DevExpress.XtraEditors.GroupControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this._logTextBox = new System.Windows.Forms.RichTextBox();
            this._showChangesCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._showNormalMessagesCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._showErrorsCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._saveAsRtfButton = new DevExpress.XtraEditors.SimpleButton();
            this._saveAsXmlButton = new DevExpress.XtraEditors.SimpleButton();
            this._saveAsRtfDialog = new System.Windows.Forms.SaveFileDialog();
            this._saveAsXmlDialog = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this._logGroupBox)).BeginInit();
            this._logGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._showChangesCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._showNormalMessagesCheckBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._showErrorsCheckBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._closeButton.Location = new System.Drawing.Point(179, 469);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(93, 23);
            this._closeButton.TabIndex = 0;
            this._closeButton.Text = "Close";
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _logGroupBox
            // 
            this._logGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._logGroupBox.Controls.Add(this.panelControl1);
            this._logGroupBox.Controls.Add(this._showChangesCheckBox);
            this._logGroupBox.Controls.Add(this._showNormalMessagesCheckBox);
            this._logGroupBox.Controls.Add(this._showErrorsCheckBox);
            this._logGroupBox.Location = new System.Drawing.Point(3, 6);
            this._logGroupBox.Name = "_logGroupBox";
            this._logGroupBox.Size = new System.Drawing.Size(657, 457);
            this._logGroupBox.TabIndex = 1;
            this._logGroupBox.Text = "Complete log of ";
            // 
            // panelControl1
            // 
            this.panelControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelControl1.Controls.Add(this._logTextBox);
            this.panelControl1.Location = new System.Drawing.Point(7, 49);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(645, 403);
            this.panelControl1.TabIndex = 2;
            // 
            // _logTextBox
            // 
            this._logTextBox.BackColor = System.Drawing.SystemColors.Window;
            this._logTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._logTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._logTextBox.Location = new System.Drawing.Point(2, 2);
            this._logTextBox.Name = "_logTextBox";
            this._logTextBox.ReadOnly = true;
            this._logTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedVertical;
            this._logTextBox.Size = new System.Drawing.Size(641, 399);
            this._logTextBox.TabIndex = 0;
            this._logTextBox.Text = "";
            // 
            // _showChangesCheckBox
            // 
            this._showChangesCheckBox.EditValue = true;
            this._showChangesCheckBox.Location = new System.Drawing.Point(257, 24);
            this._showChangesCheckBox.Name = "_showChangesCheckBox";
            this._showChangesCheckBox.Properties.Caption = "Show changes";
            this._showChangesCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._showChangesCheckBox.Size = new System.Drawing.Size(97, 19);
            this._showChangesCheckBox.TabIndex = 1;
            this._showChangesCheckBox.CheckedChanged += new System.EventHandler(this._showChangesCheckBox_CheckedChanged);
            // 
            // _showNormalMessagesCheckBox
            // 
            this._showNormalMessagesCheckBox.EditValue = true;
            this._showNormalMessagesCheckBox.Location = new System.Drawing.Point(105, 24);
            this._showNormalMessagesCheckBox.Name = "_showNormalMessagesCheckBox";
            this._showNormalMessagesCheckBox.Properties.Caption = "Show normal messages";
            this._showNormalMessagesCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._showNormalMessagesCheckBox.Size = new System.Drawing.Size(137, 19);
            this._showNormalMessagesCheckBox.TabIndex = 1;
            this._showNormalMessagesCheckBox.CheckedChanged += new System.EventHandler(this._showNormalMessagesCheckBox_CheckedChanged);
            // 
            // _showErrorsCheckBox
            // 
            this._showErrorsCheckBox.EditValue = true;
            this._showErrorsCheckBox.Location = new System.Drawing.Point(9, 24);
            this._showErrorsCheckBox.Name = "_showErrorsCheckBox";
            this._showErrorsCheckBox.Properties.Caption = "Show errors";
            this._showErrorsCheckBox.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this._showErrorsCheckBox.Size = new System.Drawing.Size(82, 19);
            this._showErrorsCheckBox.TabIndex = 1;
            this._showErrorsCheckBox.CheckedChanged += new System.EventHandler(this._showErrorsCheckBox_CheckedChanged);
            // 
            // _saveAsRtfButton
            // 
            this._saveAsRtfButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._saveAsRtfButton.Location = new System.Drawing.Point(287, 469);
            this._saveAsRtfButton.Name = "_saveAsRtfButton";
            this._saveAsRtfButton.Size = new System.Drawing.Size(93, 23);
            this._saveAsRtfButton.TabIndex = 0;
            this._saveAsRtfButton.Text = "Save as Rtf...";
            this._saveAsRtfButton.Click += new System.EventHandler(this._saveAsRtfButton_Click);
            // 
            // _saveAsXmlButton
            // 
            this._saveAsXmlButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._saveAsXmlButton.Location = new System.Drawing.Point(389, 469);
            this._saveAsXmlButton.Name = "_saveAsXmlButton";
            this._saveAsXmlButton.Size = new System.Drawing.Size(93, 23);
            this._saveAsXmlButton.TabIndex = 0;
            this._saveAsXmlButton.Text = "Save as Xml...";
            this._saveAsXmlButton.Click += new System.EventHandler(this._saveAsXmlButton_Click);
            // 
            // _saveAsRtfDialog
            // 
            this._saveAsRtfDialog.DefaultExt = "doc";
            this._saveAsRtfDialog.Filter = "Doc files|*.doc|Rtf files|*.rtf|All files|*.*";
            this._saveAsRtfDialog.Title = "Save log as rtf";
            // 
            // _saveAsXmlDialog
            // 
            this._saveAsXmlDialog.DefaultExt = "xml";
            this._saveAsXmlDialog.Filter = "Xml files|*.xml|All files|*.*";
            this._saveAsXmlDialog.Title = "Save log as xml";
            // 
            // LogNodeViewer
            // 
            this.AcceptButton = this._closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._closeButton;
            this.ClientSize = new System.Drawing.Size(661, 497);
            this.Controls.Add(this._logGroupBox);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._saveAsRtfButton);
            this.Controls.Add(this._saveAsXmlButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "LogNodeViewer";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Log viewer: ";
            ((System.ComponentModel.ISupportInitialize)(this._logGroupBox)).EndInit();
            this._logGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._showChangesCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._showNormalMessagesCheckBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._showErrorsCheckBox.Properties)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
