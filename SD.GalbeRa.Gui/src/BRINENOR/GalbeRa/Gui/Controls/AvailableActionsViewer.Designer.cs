namespace BRINENOR.GalbeRa.Gui.Controls
{
	partial class AvailableActionsViewer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Janus.Windows.GridEX.GridEXLayout _mainGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvailableActionsViewer));
			this._mainGrid = new Janus.Windows.GridEX.GridEX();
			this._mainBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._mainGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// _mainGrid
			// 
			this._mainGrid.AllowEdit = Janus.Windows.GridEX.InheritableBoolean.False;
			this._mainGrid.ColumnAutoResize = true;
			this._mainGrid.DataSource = this._mainBindingSource;
			_mainGrid_DesignTimeLayout.LayoutString = resources.GetString("_mainGrid_DesignTimeLayout.LayoutString");
			this._mainGrid.DesignTimeLayout = _mainGrid_DesignTimeLayout;
			this._mainGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainGrid.FocusStyle = Janus.Windows.GridEX.FocusStyle.Solid;
			this._mainGrid.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this._mainGrid.GroupByBoxFormatStyle.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this._mainGrid.GroupByBoxFormatStyle.BackgroundGradientMode = Janus.Windows.GridEX.BackgroundGradientMode.Vertical;
			this._mainGrid.GroupByBoxVisible = false;
			this._mainGrid.Location = new System.Drawing.Point(0, 22);
			this._mainGrid.Name = "_mainGrid";
			this._mainGrid.RowHeaders = Janus.Windows.GridEX.InheritableBoolean.True;
			this._mainGrid.Size = new System.Drawing.Size(728, 442);
			this._mainGrid.TabIndex = 1;
			this._mainGrid.ThemedAreas = ((Janus.Windows.GridEX.ThemedArea)(641));
			this._mainGrid.VisualStyle = Janus.Windows.GridEX.VisualStyle.Office2003;
			this._mainGrid.LinkClicked += new Janus.Windows.GridEX.ColumnActionEventHandler(this._mainGrid_LinkClicked);
			// 
			// _mainBindingSource
			// 
			this._mainBindingSource.DataSource = typeof(BRINENOR.GalbeRa.ApplicationCore.ContextSensitiveActions.AvailableAction);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(728, 22);
			this.label1.TabIndex = 2;
			this.label1.Text = "Please click the desired action below to perform it";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// AvailableActionsViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._mainGrid);
			this.Controls.Add(this.label1);
			this.Name = "AvailableActionsViewer";
			this.Size = new System.Drawing.Size(728, 464);
			((System.ComponentModel.ISupportInitialize)(this._mainGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainBindingSource)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private Janus.Windows.GridEX.GridEX _mainGrid;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.BindingSource _mainBindingSource;
	}
}
