namespace SD.GalbeRa.Gui.Controls
{
    using System;
    using System.ComponentModel;
    using BRINENOR.Tools.BCLExtensions.SystemRelated;

    /// <summary>
    /// List view control which follows the colors of the active skin.
    /// </summary>
    public class BetterListView :DevExpress.XtraEditors.XtraUserControl
    {
        #region Class Event Definitions
        /// <summary>
        /// Occurs when a part of the listview must be repainted because a coloring related issue changed, e.g. the default color setting has changed.
        /// </summary>
        public event EventHandler RequiresRepaint;

        /// <summary>
        /// Occurs when the selected index has changed
        /// </summary>
        public event EventHandler SelectedIndexChanged;

        /// <summary>
        /// Occurs when a column header has been clicked
        /// </summary>
        public event System.Windows.Forms.ColumnClickEventHandler ColumnClick;
        #endregion

        #region Class Member Declarations
        private System.Drawing.Color _dimmedColor;
        private DevExpress.Skins.Skin _activeSkin;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private System.Windows.Forms.ListView _mainListView;
        #endregion

        #region Constructors
        /// <summary>
        /// CTor
        /// </summary>
        public BetterListView()
        {
            InitializeComponent();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged +=new EventHandler(Default_StyleChanged);
            _mainListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this._mainListView_ColumnClick);
            _mainListView.DrawColumnHeader += (s, e) => e.DrawDefault = true;
            _mainListView.DrawItem += (s, e) => e.DrawDefault = true;
            _mainListView.DrawSubItem += (s, e) => e.DrawDefault = true;
        }
        #endregion


        #region Class Property Declarations
        /// <summary>
        /// Gets or sets the ListViewItemSorter, which is used to sort the listview.
        /// </summary>
        public System.Collections.IComparer ListViewItemSorter
        {
            get
            {
                return _mainListView.ListViewItemSorter;
            }
            set
            {
                _mainListView.ListViewItemSorter = value;
            }
        }


        /// <summary>
        /// Sorts the items of the listview.
        /// </summary>
        public void Sort()
        {
            _mainListView.Sort();
        }


        /// <summary>
        /// Prevents the control from drawing until the <see cref="EndUpdate"/> method is called
        /// </summary>
        public void BeginUpdate()
        {
            _mainListView.BeginUpdate();
        }


        /// <summary>
        /// Clears the list
        /// </summary>
        public void Clear()
        {
            _mainListView.Clear();
        }


        /// <summary>
        /// Resumes painting after a call to BeginUpdate
        /// </summary>
        public void EndUpdate()
        {
            _mainListView.EndUpdate();
        }


        /// <summary>
        /// Gets the items.
        /// </summary>
        public System.Windows.Forms.ListView.ListViewItemCollection Items
        {
            get
            {
                return _mainListView.Items;
            }
        }


        /// <summary>
        /// Gets the selected items.
        /// </summary>
        public System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems
        {
            get
            {
                return _mainListView.SelectedItems;
            }
        }


        /// <summary>
        /// Gets the selected indices
        /// </summary>
        public System.Windows.Forms.ListView.SelectedIndexCollection SelectedIndices
        {
            get
            {
                return _mainListView.SelectedIndices;
            }
        }


        /// <summary>
        ///Gets or sets if icons in the listview will be automatically lined up 
        /// </summary>
        public bool AutoArrange
        {
            get
            {
                return _mainListView.AutoArrange;
            }
            set
            {
                _mainListView.AutoArrange = value;
            }
        }


        /// <summary>
        /// Gets or sets if all subitems of the selected item should be highlighted
        /// </summary>
        public bool FullRowSelect
        {
            get
            {
                return _mainListView.FullRowSelect;
            }
            set
            {
                _mainListView.FullRowSelect = value;
            }
        }


        /// <summary>
        /// Gets or sets if multiple items can be selected in the control
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                return _mainListView.MultiSelect;
            }
            set
            {
                _mainListView.MultiSelect = value;
            }
        }


        /// <summary>
        /// Gets or sets the small image list.
        /// </summary>
        public System.Windows.Forms.ImageList SmallImageList
        {
            get
            {
                return _mainListView.SmallImageList;
            }
            set
            {
                _mainListView.SmallImageList = value;
            }
        }


        /// <summary>
        /// Gets or sets how the items of the listview are sorted.
        /// </summary>
        public System.Windows.Forms.SortOrder Sorting
        {
            get
            {
                return _mainListView.Sorting;
            }
            set
            {
                _mainListView.Sorting = value;
            }
        }


        /// <summary>
        /// Gets or sets if the listview uses a Compatible StateImageList for older controls which use both state icons and images.
        /// </summary>
        public bool UseCompatibleStateImageBehavior
        {
            get
            {
                return _mainListView.UseCompatibleStateImageBehavior;
            }
            set
            {
                _mainListView.UseCompatibleStateImageBehavior=value;
            }
        }

        
        /// <summary>
        /// Gets or sets how items are displayed in the control.
        /// </summary>
        public System.Windows.Forms.View View
        {
            get
            {
                return _mainListView.View;
            }
            set
            {
                _mainListView.View = value;
                // set ownerdraw to true if we're in details view
                _mainListView.OwnerDraw = (value == System.Windows.Forms.View.Details);
            }
        }


        /// <summary>
        /// Gets or sets if selected items are not visible, e.g. in case of focus lost
        /// </summary>
        public bool HideSelection
        {
            get
            {
                return _mainListView.HideSelection;
            }
            set
            {
                _mainListView.HideSelection = value;
            }
        }


        /// <summary>
        /// Gets the columns.
        /// </summary>
        public System.Windows.Forms.ListView.ColumnHeaderCollection Columns
        {
            get
            {
                return _mainListView.Columns;
            }
        }
        #endregion

        #region Class Private Methods
        /// <summary>
        /// Sets the colors of the list so it falls within the color scheme used by the application. When dimmed = normal.
        /// </summary>
        private void SetListColors()
        {
            _activeSkin = DevExpress.Skins.CommonSkins.GetSkin(DevExpress.LookAndFeel.UserLookAndFeel.Default.ActiveLookAndFeel);
            _mainListView.BackColor = _activeSkin.TranslateColor(System.Drawing.SystemColors.Window);
            _mainListView.ForeColor = _activeSkin.TranslateColor(System.Drawing.SystemColors.WindowText);
            _dimmedColor = _activeSkin.TranslateColor(System.Drawing.SystemColors.GrayText);

            // Must repaint
            RequiresRepaint.RaiseEvent(this);
        }
        #endregion

        #region Class Event Handlers

        /// <summary>
        /// Handles the OnLoad event of the control.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected override void OnLoad (EventArgs e)
        {
            if(ApplicationCore.Configuration.CoreStateSingleton.GetInstance().StartedFromVSNet)
            {
                // when started from VS, set the colors directly.
                SetListColors();
            }
            else
            {
                // invoke setting the colors
                this.BeginInvoke(new System.Windows.Forms.MethodInvoker(this.SetListColors));
            }
            base.OnLoad(e);
        }


        /// <summary>
        /// Handles the StyleChanged event of the Default DevExpress LookAndFeel manager.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void Default_StyleChanged(object sender, EventArgs e)
        {
            // call setting colors.
            SetListColors();
        }


        /// <summary>
        /// Handles the DoubleClick event of the _mainListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void _mainListView_DoubleClick(object sender, EventArgs e)
        {
            // bubble event
            this.OnDoubleClick(e);
        }


        /// <summary>
        /// Handles the SelectedIndexChanged event of the _mainListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void _mainListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // bubble event
            SelectedIndexChanged.RaiseEvent(this);
        }


        /// <summary>
        /// Handles the ColumnClick event of the _mainListView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void _mainListView_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // bubble event
            if(this.ColumnClick!=null)
            {
                this.ColumnClick(sender, e);
            }
        }
        #endregion


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><c>true</c> if managed resources should be disposed; otherwise, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= new EventHandler(Default_StyleChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Class Public Properties
        /// <summary>
        /// Gets the fore color to use for items which aren't dimmed.
        /// </summary>
        public System.Drawing.Color ForeColorToUse
        {
            get { return _mainListView.ForeColor; }
        }


        /// <summary>
        /// Gets the back color to use in this control.
        /// </summary>
        public System.Drawing.Color BackColorToUse
        {
            get { return _mainListView.BackColor; }
        }


        /// <summary>
        /// Gets the color to use for dimmed items in this control.
        /// </summary>
        public System.Drawing.Color DimmedColorToUse
        {
            get { return _dimmedColor; }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this._mainListView = new System.Windows.Forms.ListView();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this._mainListView);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(542, 494);
            this.panelControl1.TabIndex = 9;
            // 
            // _mainListView
            // 
            this._mainListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._mainListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainListView.ForeColor = System.Drawing.SystemColors.WindowText;
            this._mainListView.FullRowSelect = true;
            this._mainListView.HideSelection = false;
            this._mainListView.Location = new System.Drawing.Point(2, 2);
            this._mainListView.MultiSelect = false;
            this._mainListView.Name = "_mainListView";
            this._mainListView.Size = new System.Drawing.Size(538, 490);
            this._mainListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._mainListView.TabIndex = 6;
            this._mainListView.UseCompatibleStateImageBehavior = false;
            this._mainListView.View = System.Windows.Forms.View.List;
            this._mainListView.SelectedIndexChanged += new System.EventHandler(this._mainListView_SelectedIndexChanged);
            this._mainListView.DoubleClick += new System.EventHandler(this._mainListView_DoubleClick);
            // 
            // BetterListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Name = "BetterListView";
            this.Size = new System.Drawing.Size(542, 494);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
