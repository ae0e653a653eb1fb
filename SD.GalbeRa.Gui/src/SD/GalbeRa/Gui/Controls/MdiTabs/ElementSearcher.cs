/*
 * Hosts a query editor and a results viewer on two tabs of one panel. The constructor builds the
 * controls and then subscribes to the editor's ResultsRetrieved event. When that event fires, the
 * handler passes the result object and the editor's current element type to the results viewer. It
 * then switches to the results tab. Dispose removes the subscription before the components are
 * released.
 */
using DevExpress.Utils;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using ToolTipType=DevExpress.Utils.ToolTipType;

namespace SD.GalbeRa.Gui.Controls.MdiTabs
{
	public class ElementSearcher : DevExpress.XtraEditors.XtraUserControl, IIconProvider
	{
		#region Class Member Declarations
		private System.ComponentModel.IContainer components;
		private ElementSearchResultViewer _resultsViewer;
		private ElementSearchQueryEditor _queryEditor;
		private DevExpress.XtraTab.XtraTabControl _editorTabs;
		private DevExpress.XtraTab.XtraTabPage _specificsPage;
		private DevExpress.XtraTab.XtraTabPage _resultsPage;
		private BetterToolTipController _superTipViewer;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.LabelControl _informationLabel;
		#endregion
		
		/// <summary>
		/// CTor
		/// </summary>
		public ElementSearcher()
		{
			InitializeComponent();
			this.Text = "Element Search";
			this.Icon = Resources.Find_5650;
			// This must come after InitializeComponent, because _queryEditor is created there.
			_queryEditor.ResultsRetrieved += new System.EventHandler<ContainerEventArgs<object>>(_queryEditor_ResultsRetrieved);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// A new delegate removes the handler because delegate equality compares the target
				// and the method, not the instance.
				_queryEditor.ResultsRetrieved -= new System.EventHandler<ContainerEventArgs<object>>(_queryEditor_ResultsRetrieved);
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		
		#region Private methods
		/// <summary>
		/// We're getting called because QueryEditor got results back from the query. We'll switch to the Results tab and supply the data to the resultviewer.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void _queryEditor_ResultsRetrieved(object sender, ContainerEventArgs<object> e)
		{
			// QueryElementType is read when the event fires, so the viewer gets whatever type the
			// editor holds at that moment.
			_resultsViewer.BindData(e.Value, _queryEditor.QueryElementType);
			// Binding comes before the tab switch, so the results page shows the new data when it
			// appears.
			_editorTabs.SelectedTabPage = _resultsPage;
		}


		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			SuperToolTip superToolTip1 = new SuperToolTip();
			ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
			ToolTipItem toolTipItem1 = new ToolTipItem();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElementSearcher));
			ToolTipSeparatorItem toolTipSeparatorItem1 = new ToolTipSeparatorItem();
			ToolTipTitleItem toolTipTitleItem2 = new ToolTipTitleItem();
			this._queryEditor = new ElementSearchQueryEditor();
			this._resultsViewer = new ElementSearchResultViewer();
			this._editorTabs = new DevExpress.XtraTab.XtraTabControl();
			this._specificsPage = new DevExpress.XtraTab.XtraTabPage();
			this._resultsPage = new DevExpress.XtraTab.XtraTabPage();
			this._superTipViewer = new BetterToolTipController();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._informationLabel = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).BeginInit();
			this._editorTabs.SuspendLayout();
			this._specificsPage.SuspendLayout();
			this._resultsPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// _queryEditor
			// 
			this._queryEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._queryEditor.Location = new System.Drawing.Point(3, 3);
			this._queryEditor.Name = "_queryEditor";
			this._queryEditor.Size = new System.Drawing.Size(926, 691);
			this._queryEditor.TabIndex = 0;
			// 
			// _resultsViewer
			// 
			this._resultsViewer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._resultsViewer.Location = new System.Drawing.Point(3, 3);
			this._resultsViewer.Name = "_resultsViewer";
			this._resultsViewer.Size = new System.Drawing.Size(926, 691);
			this._resultsViewer.TabIndex = 0;
			// 
			// _editorTabs
			// 
			this._editorTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this._editorTabs.Location = new System.Drawing.Point(4, 58);
			this._editorTabs.Name = "_editorTabs";
			this._editorTabs.SelectedTabPage = this._specificsPage;
			this._editorTabs.Size = new System.Drawing.Size(938, 725);
			this._editorTabs.TabIndex = 3;
			this._editorTabs.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
				this._specificsPage,
				this._resultsPage});
			// 
			// _specificsPage
			// 
			this._specificsPage.Controls.Add(this._queryEditor);
			this._specificsPage.Name = "_specificsPage";
			this._specificsPage.Size = new System.Drawing.Size(932, 697);
			this._specificsPage.Text = "Query &Specifics";
			// 
			// _resultsPage
			// 
			this._resultsPage.Controls.Add(this._resultsViewer);
			this._resultsPage.Name = "_resultsPage";
			this._resultsPage.Size = new System.Drawing.Size(932, 697);
			this._resultsPage.Text = "&Results";
			// 
			// _superTipViewer
			// 
			this._superTipViewer.AutoPopDelay = 150000;
			this._superTipViewer.InitialDelay = 50;
			this._superTipViewer.KeepWhileHovered = true;
			this._superTipViewer.ReshowDelay = 40;
			this._superTipViewer.ToolTipType = ToolTipType.SuperTip;
			// 
			// labelControl1
			// 
			this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Light", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelControl1.Appearance.Options.UseFont = true;
			this.labelControl1.Location = new System.Drawing.Point(12, 12);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(190, 40);
			this.labelControl1.TabIndex = 14;
			this.labelControl1.Text = "Element Search";
			// 
			// _informationLabel
			// 
			this._informationLabel.Appearance.Image = Resources.InformationIcon_v5;
			this._informationLabel.Appearance.Options.UseImage = true;
			this._informationLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._informationLabel.Location = new System.Drawing.Point(208, 26);
			this._informationLabel.Name = "_informationLabel";
			this._informationLabel.Size = new System.Drawing.Size(21, 20);
			superToolTip1.AllowHtmlText = DefaultBoolean.True;
			toolTipTitleItem1.Text = "Element Search";
			toolTipItem1.LeftIndent = 6;
			toolTipItem1.Text = resources.GetString("toolTipItem1.Text");
			toolTipTitleItem2.LeftIndent = 6;
			toolTipTitleItem2.Text = "<href=HelpURL_ElementSearch>More information</href>";
			superToolTip1.Items.Add(toolTipTitleItem1);
			superToolTip1.Items.Add(toolTipItem1);
			superToolTip1.Items.Add(toolTipSeparatorItem1);
			superToolTip1.Items.Add(toolTipTitleItem2);
			this._informationLabel.SuperTip = superToolTip1;
			this._informationLabel.TabIndex = 13;
			this._informationLabel.ToolTipController = this._superTipViewer;
			// 
			// ElementSearcher
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this._informationLabel);
			this.Controls.Add(this._editorTabs);
			this.Name = "ElementSearcher";
			this.Size = new System.Drawing.Size(946, 787);
			((System.ComponentModel.ISupportInitialize)(this._editorTabs)).EndInit();
			this._editorTabs.ResumeLayout(false);
			this._specificsPage.ResumeLayout(false);
			this._resultsPage.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		#region Class Property Declarations
		/// <summary>
		/// Icon to use for this panel
		/// </summary>
		public System.Drawing.Image Icon
		{
			// This is set in the constructor; the private setter keeps outside code from replacing
			// it.
			get;
			private set;
		}
		#endregion
	}
}
