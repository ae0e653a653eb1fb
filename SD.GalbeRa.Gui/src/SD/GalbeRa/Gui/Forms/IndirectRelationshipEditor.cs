using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.Core;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Editor for editing / creating a many to many relationship edge
	/// </summary>
	internal class IndirectRelationshipEditor : XtraForm
	{
		private IndirectRelationshipEdge _edgeToEdit;
		private bool _startNavigatorValid, _endNavigatorValid;
		private EntityDefinition _startEntityToSelect;
		private Command<RelationshipEdge> _commandToRun;
		private System.ComponentModel.IContainer components;
		private global::DevExpress.XtraEditors.SimpleButton _cancelButton;
		private global::DevExpress.XtraEditors.SimpleButton _okButton;
		private global::DevExpress.XtraEditors.GroupControl _relationshipSpecificsGroupBox;
		private global::DevExpress.XtraEditors.GroupControl groupBox2;
		private System.Windows.Forms.Label _navigatorEndEntityLabel;
		private global::DevExpress.XtraEditors.TextEdit _endEntityNavigatorTextBox;
		private System.Windows.Forms.Label _navigatorStartEntityLabel;
		private global::DevExpress.XtraEditors.TextEdit _startEntityNavigatorTextBox;
		private SD.GalbeRa.Gui.Controls.RelationshipViewer _relationshipTwoViewer;
		private SD.GalbeRa.Gui.Controls.RelationshipViewer _relationshipOneViewer;
		private Label label1;
		private global::DevExpress.XtraEditors.TextEdit _endEntityTextBox;
		private Label label3;
		private Label label2;
		private System.Windows.Forms.BindingSource _firstRelationshipsBindingSource;
		private System.Windows.Forms.BindingSource _secondRelationshipsBindingSource;
		private System.Windows.Forms.BindingSource _startEntityBindingSource;
		private System.Windows.Forms.ErrorProvider _mainErrorProvider;
		private global::DevExpress.XtraEditors.LookUpEdit _startEntityComboBox;
		private global::DevExpress.XtraEditors.LookUpEdit _relationshipOneComboBox;
		private global::DevExpress.XtraEditors.LookUpEdit _relationshipTwoComboBox;
		

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="edgeToEdit">The edge to edit. Can be null which means a new relationship has to be created</param>
		internal IndirectRelationshipEditor(IndirectRelationshipEdge edgeToEdit)
		{
			InitializeComponent();
			_edgeToEdit = edgeToEdit;
			// The icons sit on the left because both text boxes span almost the full width of the
			// group.
			_mainErrorProvider.SetIconAlignment(_startEntityNavigatorTextBox, ErrorIconAlignment.MiddleLeft);
			_mainErrorProvider.SetIconAlignment(_endEntityNavigatorTextBox, ErrorIconAlignment.MiddleLeft);

            this.Icon = Resources.AppIcon_v5;
        }

		#region Class Property Definitions
		/// <summary>
		/// Override to handle form load form-init work. Override to init it yourself, but call back into base class first.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// start and end and the relations for start      
			IEnumerable<EntityDefinition> entities = GuiStateSingleton.GetInstance().CurrentProject.GetAllEntities().OrderBy(en=>en.FullName, ApplicationUtils.GetNameOrderingComparer());
			if(_startEntityToSelect!=null)
			{
				// When a start entity is preset, the list holds only that entity. It is empty if
				// the entity is not in the current project.
				entities = entities.Where(ed=> ed == _startEntityToSelect);
			}
			_startEntityBindingSource.DataSource = entities.ToList();
			// This runs before SelectElementsBasedOnEdgeToEdit, so the relationship lists and
			// labels reflect whatever start entity the lookup shows after the data source is
			// bound.
			HandleStartEntityComboBoxSelected();
			SelectElementsBasedOnEdgeToEdit();
			EnableOkButtonIfPossible();
			// Taken after load so the designed size becomes the lower bound.
			this.MinimumSize = this.Size;		// can't resize to smaller
		}
		

		/// <summary>
		/// Handles the start entity combo box value changed
		/// </summary>
		private void HandleStartEntityComboBoxSelected()
		{
			FillFirstRelationships();
			ReflectSelectedEntitiesInNavigatorLabels();
			EnableOkButtonIfPossible();
			CreateNavigatorStringsIfRequired();
		}


		/// <summary>
		/// Selects the elements based on the edge to edit. Doesn't run when a new edge is to be created.
		/// </summary>
		private void SelectElementsBasedOnEdgeToEdit()
		{
			// When editing, only the navigator group stays enabled. The start entity and both
			// relationships can't be changed by the user.
			_relationshipSpecificsGroupBox.Enabled = (_edgeToEdit==null);
			if(_edgeToEdit==null)
			{
				return;
			}

			// fill start entity first, since all it's relations don't have to be added first as it's already a filtered list
			_startEntityComboBox.EditValue = _edgeToEdit.StartVertex;
			_relationshipOneComboBox.EditValue = _edgeToEdit.Relationships.Value1;
			_relationshipTwoComboBox.EditValue = _edgeToEdit.Relationships.Value2;
			_startEntityNavigatorTextBox.Text = _edgeToEdit.StartEntityNavigator;
			_endEntityNavigatorTextBox.Text = _edgeToEdit.EndEntityNavigator;
			// The flags are set after the combo box assignments, because the handlers those
			// assignments trigger run first. CreateNavigatorStringsIfRequired returns early in
			// edit mode, so the names copied from the edge are not overwritten.
			_startNavigatorValid = true;			// no need to revalidate, these are all valid.
			_endNavigatorValid = true;
		}
				

		/// <summary>
		/// Fills the list of first relationships based on the start entity selected. This method is handling the case
		/// of a new m:n edge to be created. If the _edgeToEdit is filled, the code works as well but selects elements
		/// based on that edge, which is already set up to fill the comboboxes.
		/// </summary>
		private void FillFirstRelationships()
		{
			// Both lists are cleared first, so a second relationship list built for the previous
			// start entity can't survive an empty or changed selection.
			_firstRelationshipsBindingSource.DataSource = null;
			_secondRelationshipsBindingSource.DataSource = null;
			_relationshipOneComboBox.EditValue = null;
			_relationshipTwoComboBox.EditValue = null;
			EntityDefinition selectedEntity = _startEntityComboBox.EditValue as EntityDefinition;
			if(selectedEntity == null)
			{
				return;
			}
			// Add only relationships which start at an entity - the start entity & end entity relationships are added right away.			
			var potentialFirstEdges = GuiStateSingleton.GetInstance().CurrentProject.GetAllRelationshipsForEntity(selectedEntity, true).Where(relationship => 
					(relationship.RelationshipType == EntityRelationshipType.ManyToOne && relationship.EndVertex == selectedEntity) ||
					(relationship.RelationshipType == EntityRelationshipType.OneToMany && relationship.StartVertex == selectedEntity)															
					).ToList();
			_firstRelationshipsBindingSource.DataSource = potentialFirstEdges;
			HandleFirstRelationshipSelected();
		}
		

		/// <summary>
		/// Fills the list of the second relationships based on the previous relationship selected
		/// </summary>
		private void FillSecondRelationships()
		{
			_endEntityTextBox.Text = string.Empty;
			_secondRelationshipsBindingSource.DataSource = null;
			if(_startEntityComboBox.EditValue as EntityDefinition==null)
			{
				return;
			}
			NormalRelationshipEdge firstRelationship = _relationshipOneComboBox.EditValue as NormalRelationshipEdge;
			if(firstRelationship==null)
			{
				return;
			}
			// The intermediate entity is the many side of the first relationship.
			EntityDefinition intermediateEntity = firstRelationship.GetEntityOnManySide();
			if(intermediateEntity==null)
			{
				return;
			}
			// Keeps the relationships where the intermediate entity is on the many side, and
			// excludes the first relationship so the same edge can't be picked twice.
			var potentialEndVertexEdges = GuiStateSingleton.GetInstance().CurrentProject.GetAllRelationshipsForEntity(intermediateEntity, true).Where(relationship=>
					((relationship.RelationshipType == EntityRelationshipType.ManyToOne && relationship.StartVertex == intermediateEntity) ||
					(relationship.RelationshipType == EntityRelationshipType.OneToMany && relationship.EndVertex == intermediateEntity)) &&
					relationship != firstRelationship).ToList();
			_secondRelationshipsBindingSource.DataSource = potentialEndVertexEdges;
			HandleSecondRelationshipSelected();

		}
		

		/// <summary>
		/// Handles the selection of the first relationship by setting the viewer relationship and filling the second relationship box.
		/// </summary>
		private void HandleFirstRelationshipSelected()
		{
			_relationshipOneViewer.ToView = _relationshipOneComboBox.EditValue as RelationshipEdge;
			FillSecondRelationships();
			CreateNavigatorStringsIfRequired();
			ReflectSelectedEntitiesInNavigatorLabels();
			EnableOkButtonIfPossible();
		}


		/// <summary>
		/// Handles the selection of the second relationship by setting the viewer relationship.
		/// </summary>
		private void HandleSecondRelationshipSelected()
		{
			_relationshipTwoViewer.ToView = _relationshipTwoComboBox.EditValue as RelationshipEdge;
			// Cleared before recomputing, so a null second selection leaves the end entity box
			// empty.
			_endEntityTextBox.Text = string.Empty;
			EntityDefinition endEntity = GetEndEntitySelected();
			if(endEntity!=null)
			{
				// end entity is not intermediate entity
				_endEntityTextBox.Text = endEntity.FullName;
			}
			CreateNavigatorStringsIfRequired();
			ReflectSelectedEntitiesInNavigatorLabels();
			EnableOkButtonIfPossible();
		}
		

		/// <summary>
		/// Creates the default navigator strings if a new edge is being created. Can't do this 
		/// when they're set to the value of a edge to edit, because then dialog would give valid navigators for a
		/// edge which already had navigators defined. 
		/// </summary>
		private void CreateNavigatorStringsIfRequired()
		{
			if(_edgeToEdit!=null)
			{
				return;
			}
			EntityDefinition startEntity = _startEntityComboBox.EditValue as EntityDefinition;
			EntityDefinition endEntity = GetEndEntitySelected();
			EntityDefinition intermediateEntity = GetIntermediateEntitySelected();
			// All three entities are needed to build a name. A partial selection leaves the
			// current navigator texts as they are.
			if(startEntity == null || endEntity==null || intermediateEntity==null)
			{
				return;
			}
			string startEntityNavigator = ApplicationUtils.CreateNavigatorName(startEntity, endEntity, intermediateEntity, EntityRelationshipType.ManyToMany, GuiStateSingleton.GetInstance().CurrentProject.Properties, null, null);
			// The suggested name is made unique against the start entity's existing names. For
			// example, a clash on "Products" would yield a different name rather than a duplicate.
			startEntityNavigator = CoreUtils.MakeUniqueName(new FieldNameValidator(startEntity, GuiStateSingleton.GetInstance().CurrentProject), startEntityNavigator);
			_startEntityNavigatorTextBox.Text = startEntityNavigator;

			string endEntityNavigator;
			// When start and end are the same entity, the relationship is self-referencing and
			// only one navigator applies. The end navigator is left empty and its box is disabled.
			if(startEntity==endEntity)
			{
				// it's a selfservicing relationship: leave it empty so the editor will default to allowing any Navigator value :)
				// Make unique name will allow a "" value (empty string) to pass
				endEntityNavigator = string.Empty;
			}
			else
			{
				endEntityNavigator = ApplicationUtils.CreateNavigatorName(endEntity, startEntity, intermediateEntity, EntityRelationshipType.ManyToMany, GuiStateSingleton.GetInstance().CurrentProject.Properties, null, null);
				endEntityNavigator = CoreUtils.MakeUniqueName(new FieldNameValidator(endEntity, GuiStateSingleton.GetInstance().CurrentProject), endEntityNavigator);
			}
			_endEntityNavigatorTextBox.Text = endEntityNavigator;
			// just set it to enabled based on if it's a self servicing relationship
			_endEntityNavigatorTextBox.Enabled = !(startEntity == endEntity);
			// Generated names come out of MakeUniqueName, so both flags are set without running
			// the Validating handlers.
			_startNavigatorValid = true;		// no need to revalidate, these are all validated.
			_endNavigatorValid = true;		
		}


		/// <summary>
		/// Reflects the selected entities in navigator labels.
		/// </summary>
		private void ReflectSelectedEntitiesInNavigatorLabels()
		{
			EntityDefinition startEntity = _startEntityComboBox.EditValue as EntityDefinition;
			EntityDefinition endEntity = GetEndEntitySelected();
			
			_navigatorStartEntityLabel.Text = ProduceNavigatorLabelText(startEntity, endEntity);
			// A self-referencing relationship shows no second label, matching the disabled end
			// navigator box.
			_navigatorEndEntityLabel.Text = (startEntity == endEntity) ? string.Empty : ProduceNavigatorLabelText(endEntity, startEntity);
			_navigatorEndEntityLabel.Enabled = !(startEntity == endEntity);
		}
		

		/// <summary>
		/// Produces the navigator label text for the start or end entity navigator label
		/// </summary>
		/// <param name="startEntity">The start entity.</param>
		/// <param name="endEntity">The end entity.</param>
		/// <returns></returns>
		private static string ProduceNavigatorLabelText(EntityDefinition startEntity, EntityDefinition endEntity)
		{
			string startEntityName = string.Empty;
			string endEntityName = string.Empty;
			if(startEntity!=null)
			{
				startEntityName = startEntity.FullName;
			}
			if(endEntity!=null)
			{
				endEntityName = endEntity.FullName;
			}
			// The start name appears twice. For start "Order" and end "Product", the text is
			// "Navigator for 'Order' on: 'Order'  m:n  'Product'". A null entity yields an empty
			// name between the quotes.
			return  string.Format("Navigator for '{0}' on: '{0}'  m:n  '{1}'", startEntityName, endEntityName);
		}
		

		/// <summary>
		/// Retrieves the end entity selected in the relationship. Returns null if not possible
		/// </summary>
		private EntityDefinition GetEndEntitySelected()
		{
			EntityDefinition endEntity = null;
			// we got to get the end entity of the intermediate entity
			NormalRelationshipEdge secondRelationship = _relationshipTwoComboBox.EditValue as NormalRelationshipEdge;
			if(secondRelationship != null)
			{
				// The end entity is the one side of the second relationship. It is null until that
				// relationship is chosen.
				endEntity = secondRelationship.GetEntityOnOneSide();
			}
			return endEntity;
		}


		/// <summary>
		/// Gets the intermediate entity selected in the relationship. Returns null if not possible
		/// </summary>
		private EntityDefinition GetIntermediateEntitySelected()
		{
			EntityDefinition intermediateEntity = null;
			// we've got to get the end entity of the intermediate entity
			NormalRelationshipEdge secondRelationship = _relationshipTwoComboBox.EditValue as NormalRelationshipEdge;
			if(secondRelationship != null)
			{
				// The intermediate entity is taken from the second relationship's many side. This
				// matches the many side of the first relationship, because FillSecondRelationships
				// only offers edges whose many side is that entity.
				intermediateEntity = secondRelationship.GetEntityOnManySide();
			}
			return intermediateEntity;
		}
		

		/// <summary>
		/// This method is used to produce the EditResult property, which contains the edited edge or a newly
		/// created edge. It is also handling the Command property which contains a command which performs the change
		/// to the edge passed in via the constructor
		/// </summary>
		private void ProduceEditResult()
		{
			// get the values which will define an edge
			EntityDefinition startVertex = _startEntityComboBox.EditValue as EntityDefinition;
			EntityDefinition endVertex = GetEndEntitySelected();
			NormalRelationshipEdge firstRelationship = _relationshipOneComboBox.EditValue as NormalRelationshipEdge;
			NormalRelationshipEdge secondRelationship = _relationshipTwoComboBox.EditValue as NormalRelationshipEdge;
			
			// Edit the edgeToEdit so on return the calling code can use it to edit the already existing edge.
			// if start & end aren't changed, it's a lot simpler to just adjust the existing edge.
			if(_edgeToEdit==null || _edgeToEdit.StartVertex != startVertex || _edgeToEdit.EndVertex != endVertex)
			{
				// it's a new edge, create the edge. 
				_edgeToEdit = new IndirectRelationshipEdge(startVertex, endVertex, new NormalRelationshipPair(firstRelationship, secondRelationship), _startEntityNavigatorTextBox.Text, _endEntityNavigatorTextBox.Text);
				// no action
				_commandToRun = null;
			}
			else
			{
				// existing edge, create a command to perform the edit which can be undone/requeued
				_commandToRun = new Command<RelationshipEdge>(()=>
					{
						// The lambda reads the text boxes when the command runs, not when it is
						// created, so the boxes must still hold the edited navigator names at that
						// moment.
						_edgeToEdit.StartEntityNavigator = _startEntityNavigatorTextBox.Text;
						_edgeToEdit.EndEntityNavigator = _endEntityNavigatorTextBox.Text;
					}, null, "Edit relationship '{0}' properties".AsFormatted(_edgeToEdit.FullDescription));
			}
		}
				
		/// <summary>
		/// Enables or disables the OK button depending on the state of the dialog.
		/// </summary>
		private void EnableOkButtonIfPossible()
		{
			// All three selections plus both navigator flags are required. The flags are set only
			// by CreateNavigatorStringsIfRequired and SelectElementsBasedOnEdgeToEdit.
			_okButton.Enabled = (_startEntityComboBox.EditValue != null) &&
								(_relationshipOneComboBox.EditValue != null) &&
								(_relationshipTwoComboBox.EditValue != null) &&
								(_startNavigatorValid && _endNavigatorValid);
		}


		/// <summary>
		/// The result of the editor. If a new edge is being created, it is a edge implementatio which can be added to the
		/// project model. If an existing edge is being edited, it's the edge which is edited. 
		/// </summary>
		internal IndirectRelationshipEdge EditResult
		{
			get { return _edgeToEdit; }
		}


		/// <summary>
		/// Sets the start entity to show in the dialog. 
		/// </summary>
		internal EntityDefinition StartEntityToSelect
		{
			set { _startEntityToSelect = value; }
		}


		/// <summary>
		/// The command to run, for the edit operation. Is null if the edgeToEdit passed into the constructor was null, otherwise it's
		/// a command object with delegates set to expected implementation. 
		/// </summary>
		internal Command<RelationshipEdge> CommandToRun
		{
			get {return _commandToRun;}
		}
		#endregion


		#region Class Event Handlers
		/// <summary>
		/// Handles the EditValueChanged event of the _startEntityComboBox combobox.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments</param>
		private void _startEntityComboBox_EditValueChanged(object sender, EventArgs e)
		{
			HandleStartEntityComboBoxSelected();
		}



		/// <summary>
		/// Handles the EditValueChanged event of the _relationshipOneComboBox combobox.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments</param>
		private void _relationshipOneComboBox_EditValueChanged(object sender, EventArgs e)
		{
			HandleFirstRelationshipSelected();
		}


		/// <summary>
		/// Handles the EditValueChanged event of the _relationshipTwoComboBox combobox.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event arguments</param>
		private void _relationshipTwoComboBox_EditValueChanged(object sender, EventArgs e)
		{
			HandleSecondRelationshipSelected();
		}


		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Button.Click"/> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}


		/// <summary>
		/// Handles the <see cref="E:System.Windows.Forms.Button.Click"/> event.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		private void _okButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			// The result is produced before Close, so EditResult and CommandToRun are set by the
			// time ShowDialog returns OK.
			ProduceEditResult();
			Close();
		}

		private void _startEntityNavigatorTextBox_Validating(object sender, CancelEventArgs e)
		{
			string errorText;
			// true marks the start side. The edge being edited is passed so its own navigator
			// names can be taken into account when checking the entered name.
			GeneralGuiUtils.HandleNavigatorValidation(e, _startEntityComboBox.EditValue as EntityDefinition, _startEntityNavigatorTextBox.Text, _edgeToEdit, true, out errorText);
			_mainErrorProvider.SetError(_startEntityNavigatorTextBox, errorText);
		}


		private void _endEntityNavigatorTextBox_Validating(object sender, CancelEventArgs e)
		{
			string errorText;
			// The end entity comes from the second relationship. It is null when that relationship
			// isn't chosen yet.
			GeneralGuiUtils.HandleNavigatorValidation(e, GetEndEntitySelected(), _endEntityNavigatorTextBox.Text, _edgeToEdit, false, out errorText);
			_mainErrorProvider.SetError(_endEntityNavigatorTextBox, errorText);
		}
		#endregion

	
		#region Windows Forms Designer generated code 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            _cancelButton = new global::DevExpress.XtraEditors.SimpleButton();
            _okButton = new global::DevExpress.XtraEditors.SimpleButton();
            _relationshipSpecificsGroupBox = new global::DevExpress.XtraEditors.GroupControl();
            _relationshipTwoComboBox = new global::DevExpress.XtraEditors.LookUpEdit();
            _secondRelationshipsBindingSource = new System.Windows.Forms.BindingSource(components);
            _relationshipOneComboBox = new global::DevExpress.XtraEditors.LookUpEdit();
            _firstRelationshipsBindingSource = new System.Windows.Forms.BindingSource(components);
            _startEntityComboBox = new global::DevExpress.XtraEditors.LookUpEdit();
            _startEntityBindingSource = new System.Windows.Forms.BindingSource(components);
            _endEntityTextBox = new global::DevExpress.XtraEditors.TextEdit();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            _relationshipTwoViewer = new SD.GalbeRa.Gui.Controls.RelationshipViewer();
            _relationshipOneViewer = new SD.GalbeRa.Gui.Controls.RelationshipViewer();
            groupBox2 = new global::DevExpress.XtraEditors.GroupControl();
            _navigatorEndEntityLabel = new System.Windows.Forms.Label();
            _endEntityNavigatorTextBox = new global::DevExpress.XtraEditors.TextEdit();
            _navigatorStartEntityLabel = new System.Windows.Forms.Label();
            _startEntityNavigatorTextBox = new global::DevExpress.XtraEditors.TextEdit();
            _mainErrorProvider = new System.Windows.Forms.ErrorProvider(components);
            ((System.ComponentModel.ISupportInitialize)(_relationshipSpecificsGroupBox)).BeginInit();
            _relationshipSpecificsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_relationshipTwoComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_secondRelationshipsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_relationshipOneComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_firstRelationshipsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_endEntityTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(groupBox2)).BeginInit();
            groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_endEntityNavigatorTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityNavigatorTextBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_mainErrorProvider)).BeginInit();
            SuspendLayout();
            // 
            // _cancelButton
            // 
            _cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _cancelButton.CausesValidation = false;
            _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _cancelButton.Location = new System.Drawing.Point(285, 439);
            _cancelButton.Name = "_cancelButton";
            _cancelButton.Size = new System.Drawing.Size(75, 23);
            _cancelButton.TabIndex = 3;
            _cancelButton.Text = "&Cancel";
            _cancelButton.Click += _cancelButton_Click;
            // 
            // _okButton
            // 
            _okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            _okButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _okButton.Enabled = false;
            _okButton.Location = new System.Drawing.Point(204, 439);
            _okButton.Name = "_okButton";
            _okButton.Size = new System.Drawing.Size(75, 23);
            _okButton.TabIndex = 2;
            _okButton.Text = "&OK";
            _okButton.Click += _okButton_Click;
            // 
            // _relationshipSpecificsGroupBox
            // 
            _relationshipSpecificsGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _relationshipSpecificsGroupBox.Controls.Add(_relationshipTwoComboBox);
            _relationshipSpecificsGroupBox.Controls.Add(_relationshipOneComboBox);
            _relationshipSpecificsGroupBox.Controls.Add(_startEntityComboBox);
            _relationshipSpecificsGroupBox.Controls.Add(_endEntityTextBox);
            _relationshipSpecificsGroupBox.Controls.Add(label3);
            _relationshipSpecificsGroupBox.Controls.Add(label2);
            _relationshipSpecificsGroupBox.Controls.Add(label1);
            _relationshipSpecificsGroupBox.Controls.Add(_relationshipTwoViewer);
            _relationshipSpecificsGroupBox.Controls.Add(_relationshipOneViewer);
            _relationshipSpecificsGroupBox.Location = new System.Drawing.Point(5, 7);
            _relationshipSpecificsGroupBox.Name = "_relationshipSpecificsGroupBox";
            _relationshipSpecificsGroupBox.Size = new System.Drawing.Size(555, 294);
            _relationshipSpecificsGroupBox.TabIndex = 0;
            _relationshipSpecificsGroupBox.Text = "Relationship specifics";
            // 
            // _relationshipTwoComboBox
            // 
            _relationshipTwoComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _relationshipTwoComboBox.Location = new System.Drawing.Point(81, 158);
            _relationshipTwoComboBox.Name = "_relationshipTwoComboBox";
            _relationshipTwoComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _relationshipTwoComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] { new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullDescription", "FullDescription") });
            _relationshipTwoComboBox.Properties.DataSource = _secondRelationshipsBindingSource;
            _relationshipTwoComboBox.Properties.DisplayMember = "FullDescription";
            _relationshipTwoComboBox.Properties.DropDownRows = 15;
            _relationshipTwoComboBox.Properties.NullText = "";
            _relationshipTwoComboBox.Properties.ShowHeader = false;
            _relationshipTwoComboBox.Size = new System.Drawing.Size(466, 20);
            _relationshipTwoComboBox.TabIndex = 8;
            _relationshipTwoComboBox.EditValueChanged += _relationshipTwoComboBox_EditValueChanged;
            // 
            // _secondRelationshipsBindingSource
            // 
            _secondRelationshipsBindingSource.DataSource = typeof(NormalRelationshipEdge);
            // 
            // _relationshipOneComboBox
            // 
            _relationshipOneComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _relationshipOneComboBox.Location = new System.Drawing.Point(81, 51);
            _relationshipOneComboBox.Name = "_relationshipOneComboBox";
            _relationshipOneComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _relationshipOneComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] { new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullDescription", "FullDescription") });
            _relationshipOneComboBox.Properties.DataSource = _firstRelationshipsBindingSource;
            _relationshipOneComboBox.Properties.DisplayMember = "FullDescription";
            _relationshipOneComboBox.Properties.DropDownRows = 15;
            _relationshipOneComboBox.Properties.NullText = "";
            _relationshipOneComboBox.Properties.ShowHeader = false;
            _relationshipOneComboBox.Size = new System.Drawing.Size(466, 20);
            _relationshipOneComboBox.TabIndex = 7;
            _relationshipOneComboBox.EditValueChanged += _relationshipOneComboBox_EditValueChanged;
            // 
            // _firstRelationshipsBindingSource
            // 
            _firstRelationshipsBindingSource.DataSource = typeof(NormalRelationshipEdge);
            // 
            // _startEntityComboBox
            // 
            _startEntityComboBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _startEntityComboBox.Location = new System.Drawing.Point(9, 27);
            _startEntityComboBox.Name = "_startEntityComboBox";
            _startEntityComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            _startEntityComboBox.Properties.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] { new DevExpress.XtraEditors.Controls.LookUpColumnInfo("FullName", "FullName") });
            _startEntityComboBox.Properties.DataSource = _startEntityBindingSource;
            _startEntityComboBox.Properties.DisplayMember = "FullName";
            _startEntityComboBox.Properties.DropDownRows = 15;
            _startEntityComboBox.Properties.NullText = "";
            _startEntityComboBox.Properties.ShowHeader = false;
            _startEntityComboBox.Size = new System.Drawing.Size(538, 20);
            _startEntityComboBox.TabIndex = 6;
            _startEntityComboBox.EditValueChanged += _startEntityComboBox_EditValueChanged;
            // 
            // _startEntityBindingSource
            // 
            _startEntityBindingSource.DataSource = typeof(EntityDefinition);
            // 
            // _endEntityTextBox
            // 
            _endEntityTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _endEntityTextBox.Location = new System.Drawing.Point(81, 265);
            _endEntityTextBox.Name = "_endEntityTextBox";
            _endEntityTextBox.Properties.ReadOnly = true;
            _endEntityTextBox.Size = new System.Drawing.Size(466, 20);
            _endEntityTextBox.TabIndex = 5;
            _endEntityTextBox.TabStop = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(9, 268);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(27, 13);
            label3.TabIndex = 3;
            label3.Text = "with";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(9, 161);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(25, 13);
            label2.TabIndex = 3;
            label2.Text = "and";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 54);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(68, 13);
            label1.TabIndex = 3;
            label1.Text = "is related via";
            // 
            // _relationshipTwoViewer
            // 
            _relationshipTwoViewer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _relationshipTwoViewer.Location = new System.Drawing.Point(81, 180);
            _relationshipTwoViewer.Name = "_relationshipTwoViewer";
            _relationshipTwoViewer.Size = new System.Drawing.Size(466, 80);
            _relationshipTwoViewer.TabIndex = 0;
            _relationshipTwoViewer.TabStop = false;
            _relationshipTwoViewer.ToView = null;
            // 
            // _relationshipOneViewer
            // 
            _relationshipOneViewer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _relationshipOneViewer.Location = new System.Drawing.Point(81, 73);
            _relationshipOneViewer.Name = "_relationshipOneViewer";
            _relationshipOneViewer.Size = new System.Drawing.Size(466, 80);
            _relationshipOneViewer.TabIndex = 0;
            _relationshipOneViewer.TabStop = false;
            _relationshipOneViewer.ToView = null;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            groupBox2.Controls.Add(_navigatorEndEntityLabel);
            groupBox2.Controls.Add(_endEntityNavigatorTextBox);
            groupBox2.Controls.Add(_navigatorStartEntityLabel);
            groupBox2.Controls.Add(_startEntityNavigatorTextBox);
            groupBox2.Location = new System.Drawing.Point(5, 307);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(555, 123);
            groupBox2.TabIndex = 1;
            groupBox2.Text = "Navigators";
            // 
            // _navigatorEndEntityLabel
            // 
            _navigatorEndEntityLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _navigatorEndEntityLabel.AutoSize = true;
            _navigatorEndEntityLabel.Location = new System.Drawing.Point(17, 76);
            _navigatorEndEntityLabel.Name = "_navigatorEndEntityLabel";
            _navigatorEndEntityLabel.Size = new System.Drawing.Size(71, 13);
            _navigatorEndEntityLabel.TabIndex = 11;
            _navigatorEndEntityLabel.Text = "Navigator for";
            // 
            // _endEntityNavigatorTextBox
            // 
            _endEntityNavigatorTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _endEntityNavigatorTextBox.Location = new System.Drawing.Point(20, 92);
            _endEntityNavigatorTextBox.Name = "_endEntityNavigatorTextBox";
            _endEntityNavigatorTextBox.Size = new System.Drawing.Size(527, 20);
            _endEntityNavigatorTextBox.TabIndex = 1;
            _endEntityNavigatorTextBox.Validating += _endEntityNavigatorTextBox_Validating;
            // 
            // _navigatorStartEntityLabel
            // 
            _navigatorStartEntityLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _navigatorStartEntityLabel.AutoSize = true;
            _navigatorStartEntityLabel.Location = new System.Drawing.Point(17, 26);
            _navigatorStartEntityLabel.Name = "_navigatorStartEntityLabel";
            _navigatorStartEntityLabel.Size = new System.Drawing.Size(71, 13);
            _navigatorStartEntityLabel.TabIndex = 9;
            _navigatorStartEntityLabel.Text = "Navigator for";
            // 
            // _startEntityNavigatorTextBox
            // 
            _startEntityNavigatorTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            _startEntityNavigatorTextBox.Location = new System.Drawing.Point(20, 42);
            _startEntityNavigatorTextBox.Name = "_startEntityNavigatorTextBox";
            _startEntityNavigatorTextBox.Size = new System.Drawing.Size(527, 20);
            _startEntityNavigatorTextBox.TabIndex = 0;
            _startEntityNavigatorTextBox.Validating += _startEntityNavigatorTextBox_Validating;
            // 
            // _mainErrorProvider
            // 
            _mainErrorProvider.ContainerControl = this;
            // 
            // IndirectRelationshipEditor
            // 
            AcceptButton = _okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = _cancelButton;
            ClientSize = new System.Drawing.Size(565, 474);
            Controls.Add(groupBox2);
            Controls.Add(_relationshipSpecificsGroupBox);
            Controls.Add(_cancelButton);
            Controls.Add(_okButton);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "IndirectRelationshipEditor";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Many to Many Relationship Editor";
            ((System.ComponentModel.ISupportInitialize)(_relationshipSpecificsGroupBox)).EndInit();
            _relationshipSpecificsGroupBox.ResumeLayout(false);
            _relationshipSpecificsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_relationshipTwoComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_secondRelationshipsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_relationshipOneComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_firstRelationshipsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_endEntityTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(groupBox2)).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_endEntityNavigatorTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_startEntityNavigatorTextBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_mainErrorProvider)).EndInit();
            ResumeLayout(false);

		}
		#endregion
	}
}
