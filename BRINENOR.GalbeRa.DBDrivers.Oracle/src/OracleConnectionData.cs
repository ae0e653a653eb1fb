using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;

namespace BRINENOR.GalbeRa.DBDrivers.Oracle
{
	/// <summary>
	/// Implements the DBDriver's specific connection data panel
	/// </summary>
	public class OracleConnectionData : UserControl, BRINENOR.GalbeRa.DBDriverCore.IConnectionDataControl
	{
	    #region Event definitions
		/// <summary>
		/// Event raised when the user successfully connects to a database
        /// </summary>
        public event EventHandler Connected;

        /// <summary>
        /// Event raised when the user successfully disconnects from a database
        /// </summary>
        public event EventHandler Disconnected;
		#endregion

        #region Class Member Declarations
        private BRINENOR.GalbeRa.DBDriverCore.IDBDriver	        _driverToUse;
        private bool                                            _isForRefresh;
        private ArrayList                                       _schemaNamesToRefresh;
        private ArrayList                                       _schemaNamesInProject;
        private Hashtable                                       _schemaNameToListItem;
        #endregion

        #region WinForms Designer code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.ToolTip _mainToolTip;
		private System.Windows.Forms.TextBox _serverTextBox;
		private System.Windows.Forms.Label _serverLabel;
		private System.Windows.Forms.GroupBox _connectionInformationGroupBox;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.TextBox _loginIDTextBox;
        private System.Windows.Forms.Label _passwordLabel;
        private System.Windows.Forms.Label _loginIDLabel;
        private System.Windows.Forms.RadioButton _databaseSpecificAuthenticationRadioButton;
        private System.Windows.Forms.RadioButton _windowsAuthenticationRadioButton;
        private System.Windows.Forms.Button _disconnectButton;
		private System.Windows.Forms.Label _schemaToUseLabel;
        private System.Windows.Forms.Button _connectButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label _versionLabel;
        private System.Windows.Forms.ListView _schemasListView;
        private System.Windows.Forms.ColumnHeader _schemasFoundColumn;
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverToUse">The driver to use to retrieve catalogs</param>
		public OracleConnectionData(BRINENOR.GalbeRa.DBDriverCore.IDBDriver driverToUse)
		{
			InitializeComponent();

            // This must be set before the version label reads DBDriverVersion below.
            _driverToUse = driverToUse;

            _schemaNamesToRefresh = new ArrayList();
            _schemaNamesInProject = new ArrayList();
            _schemaNameToListItem = new Hashtable();

            _versionLabel.Text += _driverToUse.DBDriverVersion;
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="driverToUse">The driver to use to retrieve catalogs</param>
        /// <param name="isForRefresh">true if for refreshing an existing database</param>
        public OracleConnectionData(BRINENOR.GalbeRa.DBDriverCore.IDBDriver driverToUse, bool isForRefresh)
		{
			InitializeComponent();

            _schemaNamesToRefresh = new ArrayList();
            _schemaNamesInProject = new ArrayList();
            _schemaNameToListItem = new Hashtable();

            _driverToUse = driverToUse;
            _isForRefresh = isForRefresh;

            _versionLabel.Text += _driverToUse.DBDriverVersion;
        }
		#endregion


        #region Public method definitions
        /// <summary>
        /// Fills the controls (panel).
        /// </summary>
        /// <param name="connectionElements">Hashtable containing the connection elements to use to fill the controls in this panel</param>
        public void FillControls(Hashtable connectionElements)
        {
            // Passing null leaves both schema lists as they already are.
            FillControls(connectionElements, null, null);
        }


        /// <summary>
        /// Fills the controls (panel).
        /// </summary>
        /// <param name="connectionElements">Hashtable containing the connection elements to use to fill the controls in this panel</param>
        public void FillControls(Hashtable connectionElements, Hashtable catalogsToRefresh, Hashtable catalogsInProject)
        {
            // fill the controls
            _serverTextBox.Text = (string)connectionElements[BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.DatabaseName];

            // if we got the catalogstoRefresh and catalogsInProject properties, fill the element arraylists
            if(catalogsToRefresh!=null)
            {
                // we just take one catalog, the database always has one catalog. There are only schemas in it. The driver
                // handles this accordingly. 
                ArrayList dbCatalogs = new ArrayList(catalogsToRefresh.Values);
                // Only the first catalog is read, and its schema names are the keys of DBSchemas.
                // The table must hold at least one catalog, or indexing element 0 throws.
                _schemaNamesToRefresh = new ArrayList(((BRINENOR.GalbeRa.DBDriverCore.DBCatalog)dbCatalogs[0]).DBSchemas.Keys);
            }

            if(catalogsInProject!=null)
            {
                // we just take one catalog, the database always has one catalog. There are only schemas in it. The driver
                // handles this accordingly. 
                ArrayList dbCatalogs = new ArrayList(catalogsInProject.Values);
                _schemaNamesInProject = new ArrayList(((BRINENOR.GalbeRa.DBDriverCore.DBCatalog)dbCatalogs[0]).DBSchemas.Keys);
            }

            // OS authentication is taken from whether the key is present, not from its value. This
            // matches ConstructConnectionElementsList, which adds the key only when the OS radio
            // button is checked.
            _windowsAuthenticationRadioButton.Checked = connectionElements.ContainsKey(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.OsAuthenticationInUse);
            // This is set explicitly so that exactly one mode is always selected.
            _databaseSpecificAuthenticationRadioButton.Checked = !_windowsAuthenticationRadioButton.Checked;
            if(_databaseSpecificAuthenticationRadioButton.Checked)
            {
                // fill login id
                _loginIDTextBox.Text = (string)connectionElements[BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.LogOnUserName];
                // The radio handlers are wired to Click, not CheckedChanged, so setting Checked in
                // code does not toggle the credential boxes. This call does it by hand. With OS
                // authentication the boxes keep their designer state, which is disabled.
                ToggleDatabaseSpecificCredentialBoxes(true);
            }
        }

        
        /// <summary>
        /// Validates the information in the panel so it can be put into the project
        /// </summary>
        /// <returns>True if all the information is correct (and thus can be used), false otherwise</returns>
        public bool ValidateInformation()
        {
            // drivers check if at least one schema is selected.
            bool result = _schemasListView.CheckedItems.Count > 0;
            // Validation only requires that at least one schema is checked. Locked project schemas
            // count toward this.
            if(!result)
            {
                MessageBox.Show(this, "Please check at least one schema.", 
                    "No schema selected", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }
        #endregion


        #region Class Private method definitions

        /// <summary>
        /// Disconnect from the database, Clear the schemas
        /// </summary>
        private void DisconnectFromDatabase()
        {
            _schemasListView.Items.Clear();
            _schemasListView.Enabled = false;
            // The map must be emptied together with the list, or the next retrieval would add
            // duplicate keys.
            _schemaNameToListItem.Clear();
            _disconnectButton.Enabled = false;
            _serverLabel.Enabled=true;
            _serverTextBox.Enabled=true;

            // Connect is re-enabled only if a non-blank service name is still present.
            ValidateServerName();

            if(Disconnected!=null)
            {
                Disconnected(this, new EventArgs());
            }
        }


        /// <summary>
        /// Connect to the database and retrieve the schemas
        /// </summary>
        private void ConnectAndRetrieveSchemas()
        {
            // retrieve the schemas
            bool succeeded = RetrieveSchemas();

            // if succeeded, disable the widgets and check the specified
            // catalogs from the ElementArrayLists
            if(succeeded)
            {
                // The service name is locked while connected, so the listed schemas always belong
                // to the name shown.
                _disconnectButton.Enabled = true;
                _connectButton.Enabled = false;
                _serverLabel.Enabled=false;
                _serverTextBox.Enabled=false;

                _schemasListView.Enabled = true;
                _schemasListView.Focus();

                // In refresh mode nothing is pre-checked or locked, and the ItemCheck handler is
                // never subscribed.
                if(!_isForRefresh)
                {
                    FindAndSelectSpecifiedSchemas();
                }
            }
        }


        /// <summary>
        /// Find the specified schemas in the schemas list and check them
        /// </summary>
        private void FindAndSelectSpecifiedSchemas()
        {
            // temporary remove the check event handler to avoid problems during doing it.
            // the handler prevents the schemas used in the project from being unchecked.
            _schemasListView.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this._schemasListView_ItemCheck);

            bool showMessageBox = false;

            // first check all schemas to refresh
            foreach(string schemaName in _schemaNamesToRefresh)
            {
                // if they're there, check it (internally it's lowered, so use lower as well)
                if(_schemaNameToListItem.ContainsKey(schemaName.ToLower(CultureInfo.InvariantCulture)))
                {
                    // The lookup is case-insensitive because the keys were lowered when they were
                    // added. A schema that is not on the server is left unchecked and sets the
                    // warning flag.
                    ListViewItem item = (ListViewItem)_schemaNameToListItem[schemaName.ToLower(CultureInfo.InvariantCulture)];
                    item.Checked = true;
                }
                else
                {
                    // shown an error
                    showMessageBox = true;
                }
            }

            // mark all schemas already in the project, gray them out
            // and prevent the user from changing their check state.
            foreach(string schemaName in _schemaNamesInProject)
            {
                // if they're there, mark it (internally it's lowered, so use lower as well)
                if(_schemaNameToListItem.ContainsKey(schemaName.ToLower(CultureInfo.InvariantCulture)))
                {
                    // Project schemas that are missing from the server are skipped without a
                    // warning.
                    ListViewItem item = (ListViewItem)_schemaNameToListItem[schemaName.ToLower(CultureInfo.InvariantCulture)];
                    // Tag true is what the ItemCheck handler tests. The gray text is only visual.
                    item.Tag = true;    // mark it, so we can check it when a user attempts to uncheck it
                    item.ForeColor = System.Drawing.SystemColors.GrayText;
                }
            }

            if(showMessageBox)
            {
                // show message of error.
                MessageBox.Show(@"This server doesn't contain one or more schemas you want to target. They might have another name on this server." + Environment.NewLine +
                    "Rename the schemas in the project (do that in the catalog explorer) to make them match the schemas on this server",
                    "Connect error.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // The handler is only subscribed here, never by the designer. Because it is removed
            // first, it stays subscribed at most once however often the user reconnects. When this
            // method is never reached, locked items are not enforced.
            _schemasListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this._schemasListView_ItemCheck);
        }



        /// <summary>
        /// Retrieve the schemas from the database
        /// </summary>
        /// <returns>True if the schemas were retrieved successfully</returns>
        private bool RetrieveSchemas()
        {
            // This lets pending UI messages run before the retrieval blocks the thread.
            Application.DoEvents();
            // Parent is used here, so the panel must be hosted in a container before Connect is
            // clicked.
            this.Parent.Cursor=System.Windows.Forms.Cursors.WaitCursor;
            bool succeeded = false;
            try
            {
                switch(_windowsAuthenticationRadioButton.Checked)
                {
                    case true: 
                        _driverToUse.RetrieveCatalogs(_serverTextBox.Text);
                        break;
                    default:
                        _driverToUse.RetrieveCatalogs(_serverTextBox.Text, _loginIDTextBox.Text, _passwordTextBox.Text);
                        break;
                }

                // If the server returns no schemas, the list is left as it was, no message is
                // shown, Connected is not raised and the result stays false.
                if(_driverToUse.DBCatalogs.Count > 0)
                {
                    _schemasListView.Items.Clear();
                    foreach(string schemaName in _driverToUse.DBCatalogs.Keys)
                    {
                        // ok, show it to the user
                        ListViewItem item = _schemasListView.Items.Add(schemaName);
                        item.Tag = false;   // by default, false.
                        // Keys are stored lower-cased with the invariant culture so that project
                        // schema names match regardless of case. This map is only cleared on
                        // disconnect. Connecting again is only possible after disconnecting,
                        // because Connect is disabled on success.
                        _schemaNameToListItem.Add(schemaName.ToLower(CultureInfo.InvariantCulture), item);
                    }
                    // A width of -1 sizes the column to its longest item.
                    _schemasFoundColumn.Width=-1;

                    if(Connected!=null)
                    {
                        Connected(this, new EventArgs());
                    }
                    succeeded = true;
                }
            }
            catch(ApplicationException exc)
            {
                // There was some error. Show the message, but still return false.
                this.Parent.Cursor=System.Windows.Forms.Cursors.Default;
                // The cursor is reset before the modal box appears, so the wait cursor does not
                // stay up while the dialog is open. Only ApplicationException is caught here.
                // Other exceptions propagate, and finally still restores the cursor.
                MessageBox.Show(this, "An error occured during the retrieval of the schemas: " + Environment.NewLine + Environment.NewLine + 
                    exc.Message, "Error occured.", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Parent.Cursor=System.Windows.Forms.Cursors.Default;
            }
            return succeeded;
        }

        /// <summary>
        /// Validates the server name, sets the state of the connect button.
        /// </summary>
        private void ValidateServerName()
        {
            // A name made only of whitespace counts as empty.
            bool enabled = (_serverTextBox.Text.Trim().Length>0);
            _connectButton.Enabled=enabled;
        }
		#endregion


        #region WinForms Event handlers 

        private void _schemasListView_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // Tag is always a bool here because every item gets false when it is added. Setting
            // NewValue back to CurrentValue cancels the click on a schema that is already in the
            // project.
            if((bool)this._schemasListView.Items[e.Index].Tag)
            {
                // schema is already in the project. Disallow the user from changing its check state.
                e.NewValue = e.CurrentValue;
            }
        }

        private void _connectButton_Click(object sender, System.EventArgs e)
        {
            ConnectAndRetrieveSchemas();
        }

        private void _disconnectButton_Click(object sender, System.EventArgs e)
        {
            DisconnectFromDatabase();
        }

        private void _serverTextBox_TextChanged(object sender, System.EventArgs e)
        {
            ValidateServerName();
        }

        /// <summary>
        /// This is wired to Click, so it runs only on user clicks, not when Checked is set in code.
        /// </summary>
        private void _windowsAuthenticationRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if(_windowsAuthenticationRadioButton.Checked)
            {
                ToggleDatabaseSpecificCredentialBoxes(false);
            }
        }

        private void _databaseSpecificAuthenticationRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if(_databaseSpecificAuthenticationRadioButton.Checked)
            {
                ToggleDatabaseSpecificCredentialBoxes(true);
            }
        }
        #endregion


        /// <summary>
        /// Toggles the state of the database specific credential textboxes/labels
        /// </summary>
        /// <param name="bEnabled">if set to true, it will enable the boxes and labels</param>
        private void ToggleDatabaseSpecificCredentialBoxes(bool bEnabled)
        {
            _loginIDLabel.Enabled=bEnabled;
            _passwordLabel.Enabled=bEnabled;
            _loginIDTextBox.Enabled=bEnabled;
            _passwordTextBox.Enabled=bEnabled;
        }



        /// <summary>
        /// Constructs the connection element hashtable from the state of the controls in this panel.
        /// </summary>
        /// <returns>A filled hashtable containing all element - value pairs specified in this panel.</returns>
        private Hashtable ConstructConnectionElementsList()
        {
            // put the elements in the list
            Hashtable connectionElements = new Hashtable();

            // The service name is stored under both DatabaseName and InstanceName.
            connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.DatabaseName, this._serverTextBox.Text);
            connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.InstanceName, this._serverTextBox.Text);
            ArrayList schemas = new ArrayList();
            
            for(int i=0;i<this._schemasListView.Items.Count;i++)
            {
                if(this._schemasListView.Items[i].Checked)
                {
                    // The displayed name is stored with its original case, not the lowered key.
                    schemas.Add(this._schemasListView.Items[i].Text);
                }
            }
            // schemas is the same as catalogs
            connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.CatalogsToUse, schemas);

            // get authentication connection elements
            if(_windowsAuthenticationRadioButton.Checked)
            {
                // use OS authentication
                connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.OsAuthenticationInUse, true);
            }   // otherwise, no element is provided, so the driver will use DB authentication
            
            // User name and password are always added, even with OS authentication. The driver
            // tells the modes apart only by the OsAuthenticationInUse key.
            connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.LogOnUserName,this._loginIDTextBox.Text);
            connectionElements.Add(BRINENOR.GalbeRa.DBDriverCore.ConnectionElement.Password,this._passwordTextBox.Text);

            return connectionElements;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if(disposing)
            {
                if(components!=null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region WinForms designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._mainToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._serverTextBox = new System.Windows.Forms.TextBox();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._loginIDTextBox = new System.Windows.Forms.TextBox();
            this._databaseSpecificAuthenticationRadioButton = new System.Windows.Forms.RadioButton();
            this._windowsAuthenticationRadioButton = new System.Windows.Forms.RadioButton();
            this._disconnectButton = new System.Windows.Forms.Button();
            this._connectButton = new System.Windows.Forms.Button();
            this._schemasListView = new System.Windows.Forms.ListView();
            this._schemasFoundColumn = new System.Windows.Forms.ColumnHeader();
            this._serverLabel = new System.Windows.Forms.Label();
            this._connectionInformationGroupBox = new System.Windows.Forms.GroupBox();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._loginIDLabel = new System.Windows.Forms.Label();
            this._schemaToUseLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this._versionLabel = new System.Windows.Forms.Label();
            this._connectionInformationGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _serverTextBox
            // 
            this._serverTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._serverTextBox.Location = new System.Drawing.Point(153, 3);
            this._serverTextBox.Name = "_serverTextBox";
            this._serverTextBox.Size = new System.Drawing.Size(318, 20);
            this._serverTextBox.TabIndex = 32;
            this._mainToolTip.SetToolTip(this._serverTextBox, "Specify the Oracle Net Service Name (TNS name) for the server to connect to.");
            this._serverTextBox.TextChanged += new System.EventHandler(this._serverTextBox_TextChanged);
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Enabled = false;
            this._passwordTextBox.Location = new System.Drawing.Point(270, 39);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.PasswordChar = '*';
            this._passwordTextBox.Size = new System.Drawing.Size(99, 20);
            this._passwordTextBox.TabIndex = 3;
            this._mainToolTip.SetToolTip(this._passwordTextBox, "Specify the password for the database specific authentication");
            // 
            // _loginIDTextBox
            // 
            this._loginIDTextBox.Enabled = false;
            this._loginIDTextBox.Location = new System.Drawing.Point(270, 18);
            this._loginIDTextBox.Name = "_loginIDTextBox";
            this._loginIDTextBox.Size = new System.Drawing.Size(99, 20);
            this._loginIDTextBox.TabIndex = 2;
            this._mainToolTip.SetToolTip(this._loginIDTextBox, "Specify the User Id (schema owner) for the database specific authentication");
            // 
            // _databaseSpecificAuthenticationRadioButton
            // 
            this._databaseSpecificAuthenticationRadioButton.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._databaseSpecificAuthenticationRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._databaseSpecificAuthenticationRadioButton.Location = new System.Drawing.Point(9, 39);
            this._databaseSpecificAuthenticationRadioButton.Name = "_databaseSpecificAuthenticationRadioButton";
            this._databaseSpecificAuthenticationRadioButton.Size = new System.Drawing.Size(183, 21);
            this._databaseSpecificAuthenticationRadioButton.TabIndex = 1;
            this._databaseSpecificAuthenticationRadioButton.Text = "Database Specific Authentication";
            this._mainToolTip.SetToolTip(this._databaseSpecificAuthenticationRadioButton, "Select the authentication method");
            this._databaseSpecificAuthenticationRadioButton.Click += new System.EventHandler(this._databaseSpecificAuthenticationRadioButton_CheckedChanged);
            // 
            // _windowsAuthenticationRadioButton
            // 
            this._windowsAuthenticationRadioButton.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._windowsAuthenticationRadioButton.Checked = true;
            this._windowsAuthenticationRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._windowsAuthenticationRadioButton.Location = new System.Drawing.Point(9, 21);
            this._windowsAuthenticationRadioButton.Name = "_windowsAuthenticationRadioButton";
            this._windowsAuthenticationRadioButton.Size = new System.Drawing.Size(183, 18);
            this._windowsAuthenticationRadioButton.TabIndex = 0;
            this._windowsAuthenticationRadioButton.TabStop = true;
            this._windowsAuthenticationRadioButton.Text = "OS (Windows) Authentication";
            this._mainToolTip.SetToolTip(this._windowsAuthenticationRadioButton, "Select the authentication method");
            this._windowsAuthenticationRadioButton.Click += new System.EventHandler(this._windowsAuthenticationRadioButton_CheckedChanged);
            // 
            // _disconnectButton
            // 
            this._disconnectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._disconnectButton.Enabled = false;
            this._disconnectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._disconnectButton.Location = new System.Drawing.Point(390, 33);
            this._disconnectButton.Name = "_disconnectButton";
            this._disconnectButton.Size = new System.Drawing.Size(81, 24);
            this._disconnectButton.TabIndex = 35;
            this._disconnectButton.Text = "Disconnect";
            this._mainToolTip.SetToolTip(this._disconnectButton, "Disconnects from the Oracle Net Service Name specified");
            this._disconnectButton.Click += new System.EventHandler(this._disconnectButton_Click);
            // 
            // _connectButton
            // 
            this._connectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._connectButton.Enabled = false;
            this._connectButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._connectButton.Location = new System.Drawing.Point(390, 60);
            this._connectButton.Name = "_connectButton";
            this._connectButton.Size = new System.Drawing.Size(81, 24);
            this._connectButton.TabIndex = 36;
            this._connectButton.Text = "Connect";
            this._mainToolTip.SetToolTip(this._connectButton, "Connects to the Oracle Net Service Name specified and retrieves the names of all " +
                    "schemas available to the connected user");
            this._connectButton.Click += new System.EventHandler(this._connectButton_Click);
            // 
            // _schemasListView
            // 
            this._schemasListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._schemasListView.CheckBoxes = true;
            this._schemasListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                this._schemasFoundColumn});
            this._schemasListView.Location = new System.Drawing.Point(96, 99);
            this._schemasListView.Name = "_schemasListView";
            this._schemasListView.Size = new System.Drawing.Size(288, 108);
            this._schemasListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._schemasListView.TabIndex = 42;
            this._mainToolTip.SetToolTip(this._schemasListView, "Check the schemas to include in this project. Checking a lot of schemas will slow" +
                    " down the schema retrieval process");
            this._schemasListView.UseCompatibleStateImageBehavior = false;
            this._schemasListView.View = System.Windows.Forms.View.Details;
            // 
            // _schemasFoundColumn
            // 
            this._schemasFoundColumn.Text = "Schemas Found";
            this._schemasFoundColumn.Width = 284;
            // 
            // _serverLabel
            // 
            this._serverLabel.Location = new System.Drawing.Point(6, 6);
            this._serverLabel.Name = "_serverLabel";
            this._serverLabel.Size = new System.Drawing.Size(141, 18);
            this._serverLabel.TabIndex = 33;
            this._serverLabel.Text = "Oracle Net Service Name";
            // 
            // _connectionInformationGroupBox
            // 
            this._connectionInformationGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._connectionInformationGroupBox.Controls.Add(this._passwordTextBox);
            this._connectionInformationGroupBox.Controls.Add(this._loginIDTextBox);
            this._connectionInformationGroupBox.Controls.Add(this._passwordLabel);
            this._connectionInformationGroupBox.Controls.Add(this._loginIDLabel);
            this._connectionInformationGroupBox.Controls.Add(this._databaseSpecificAuthenticationRadioButton);
            this._connectionInformationGroupBox.Controls.Add(this._windowsAuthenticationRadioButton);
            this._connectionInformationGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._connectionInformationGroupBox.Location = new System.Drawing.Point(6, 27);
            this._connectionInformationGroupBox.Name = "_connectionInformationGroupBox";
            this._connectionInformationGroupBox.Size = new System.Drawing.Size(378, 66);
            this._connectionInformationGroupBox.TabIndex = 34;
            this._connectionInformationGroupBox.TabStop = false;
            this._connectionInformationGroupBox.Text = "Authentication information";
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Enabled = false;
            this._passwordLabel.Location = new System.Drawing.Point(207, 42);
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.Size = new System.Drawing.Size(63, 18);
            this._passwordLabel.TabIndex = 11;
            this._passwordLabel.Text = "Password";
            // 
            // _loginIDLabel
            // 
            this._loginIDLabel.Enabled = false;
            this._loginIDLabel.Location = new System.Drawing.Point(207, 21);
            this._loginIDLabel.Name = "_loginIDLabel";
            this._loginIDLabel.Size = new System.Drawing.Size(63, 18);
            this._loginIDLabel.TabIndex = 8;
            this._loginIDLabel.Text = "User Id";
            // 
            // _schemaToUseLabel
            // 
            this._schemaToUseLabel.Location = new System.Drawing.Point(6, 102);
            this._schemaToUseLabel.Name = "_schemaToUseLabel";
            this._schemaToUseLabel.Size = new System.Drawing.Size(87, 18);
            this._schemaToUseLabel.TabIndex = 39;
            this._schemaToUseLabel.Text = "Schemas to use";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(303, 216);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(75, 18);
            this.label1.TabIndex = 41;
            this.label1.Text = "Driver version";
            // 
            // _versionLabel
            // 
            this._versionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._versionLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this._versionLabel.Location = new System.Drawing.Point(381, 213);
            this._versionLabel.Name = "_versionLabel";
            this._versionLabel.Size = new System.Drawing.Size(90, 21);
            this._versionLabel.TabIndex = 40;
            this._versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // OracleConnectionData
            // 
            this.Controls.Add(this._schemasListView);
            this.Controls.Add(this.label1);
            this.Controls.Add(this._versionLabel);
            this.Controls.Add(this._disconnectButton);
            this.Controls.Add(this._schemaToUseLabel);
            this.Controls.Add(this._connectButton);
            this.Controls.Add(this._connectionInformationGroupBox);
            this.Controls.Add(this._serverTextBox);
            this.Controls.Add(this._serverLabel);
            this.Name = "OracleConnectionData";
            this.Size = new System.Drawing.Size(480, 240);
            this._connectionInformationGroupBox.ResumeLayout(false);
            this._connectionInformationGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        #region Properties in interfaces to implement

        /// <summary>
        /// Gets or sets the driver to use in the UI
        /// </summary>
        public BRINENOR.GalbeRa.DBDriverCore.IDBDriver DriverToUse
        {
            get { return _driverToUse; }
            set { _driverToUse = value; }
        }

        /// <summary>
        /// Gets or sets the connection element hashtable. The getter will construct a new hashtable based on the state
        /// of the controls in this panel. The setter sets the values of the controls to the value objects with the element keys
        /// specified in the Elements of connection string (and more) enum.
        /// </summary>
        public Hashtable ConnectionElements
        {
            // The getter builds a new table on every call. The setter uses the single-argument
            // FillControls, so the schema lists are not changed.
            get { return ConstructConnectionElementsList(); }
            set { FillControls(value); }
        }

        #endregion
    }
}
