using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Properties;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Editor of a normal (1:1, 1:n or m:1) relationship: the entities on both sides, the type, the navigators and whether it's model only. For
	/// a new relationship the foreign key fields are the fields of the foreign key side with the names of the primary key side's identifying
	/// fields; identifying fields without such a field get a new foreign key field.
	/// </summary>
	internal class NormalRelationshipEditor : XtraForm
	{
		#region Class Member Declarations
		private NormalRelationshipEdge _edgeToEdit;
		private Command<RelationshipEdge> _commandToRun;
		private ComboBoxEdit _startEntityComboBox;
		private ComboBoxEdit _endEntityComboBox;
		private ComboBoxEdit _relationshipTypeComboBox;
		private TextEdit _startEntityNavigatorTextBox;
		private TextEdit _endEntityNavigatorTextBox;
		private CheckEdit _modelOnlyCheckBox;
		private LabelControl _startEntityLabel;
		private LabelControl _endEntityLabel;
		private LabelControl _relationshipTypeLabel;
		private LabelControl _startEntityNavigatorLabel;
		private LabelControl _endEntityNavigatorLabel;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private ErrorProvider _mainErrorProvider;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="edgeToEdit">The relationship to edit. Null means a new relationship is created.</param>
		internal NormalRelationshipEditor(NormalRelationshipEdge edgeToEdit)
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			_edgeToEdit = edgeToEdit;
			this.FieldFieldPairsEdited = new List<Pair<string, FieldElement>>();
		}


		/// <summary>
		/// Fills the lists and shows the relationship edited, if any.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var project = GuiStateSingleton.GetInstance().CurrentProject;
			var entities = project == null ? new List<EntityDefinition>() : project.EntityModel.Vertices.OrderBy(v => v.FullName).ToList();
			_startEntityComboBox.Properties.Items.AddRange(entities.Cast<object>().ToArray());
			_endEntityComboBox.Properties.Items.AddRange(entities.Cast<object>().ToArray());
			_relationshipTypeComboBox.Properties.Items.AddRange(new object[] { EntityRelationshipType.OneToMany, EntityRelationshipType.ManyToOne, EntityRelationshipType.OneToOne });
			if(_edgeToEdit == null)
			{
				_startEntityComboBox.EditValue = this.StartEntityToSelect;
				_relationshipTypeComboBox.EditValue = EntityRelationshipType.OneToMany;
				this.Text = "New relationship";
			}
			else
			{
				_startEntityComboBox.EditValue = _edgeToEdit.StartVertex;
				_endEntityComboBox.EditValue = _edgeToEdit.EndVertex;
				_relationshipTypeComboBox.EditValue = _edgeToEdit.RelationshipType;
				_startEntityNavigatorTextBox.Text = _edgeToEdit.StartEntityNavigator;
				_endEntityNavigatorTextBox.Text = _edgeToEdit.EndEntityNavigator;
				_modelOnlyCheckBox.Checked = _edgeToEdit.ModelOnly;
				this.Text = "Edit relationship";
			}
		}


		/// <summary>
		/// Produces the edit result: a new relationship if there was none or the entities or the type changed, otherwise the command which
		/// changes the navigators and the model only flag of the relationship edited.
		/// </summary>
		private void ProduceEditResult()
		{
			var startEntity = _startEntityComboBox.EditValue as EntityDefinition;
			var endEntity = _endEntityComboBox.EditValue as EntityDefinition;
			var relationshipType = (EntityRelationshipType)_relationshipTypeComboBox.EditValue;
			if(_edgeToEdit == null || _edgeToEdit.StartVertex != startEntity || _edgeToEdit.EndVertex != endEntity || _edgeToEdit.RelationshipType != relationshipType)
			{
				_edgeToEdit = new NormalRelationshipEdge(startEntity, endEntity, relationshipType, _startEntityNavigatorTextBox.Text, _endEntityNavigatorTextBox.Text, 
														 _modelOnlyCheckBox.Checked);
				var pkSide = _edgeToEdit.StartEntityIsPkSide ? startEntity : endEntity;
				var fkSide = _edgeToEdit.StartEntityIsPkSide ? endEntity : startEntity;
				this.FieldFieldPairsEdited = pkSide.IdentifyingFields.OfType<FieldElement>()
												   .Select(pk => new Pair<string, FieldElement>(pk.Name, fkSide.Fields.FirstOrDefault(f => f.Name == pk.Name)))
												   .ToList();
				_commandToRun = null;
			}
			else
			{
				var edge = _edgeToEdit;
				string startNavigator = _startEntityNavigatorTextBox.Text;
				string endNavigator = _endEntityNavigatorTextBox.Text;
				bool modelOnly = _modelOnlyCheckBox.Checked;
				_commandToRun = new Command<RelationshipEdge>(() =>
					{
						edge.StartEntityNavigator = startNavigator;
						edge.EndEntityNavigator = endNavigator;
						if(edge.ModelOnly != modelOnly)
						{
							edge.ToggleModelOnlyFlag();
						}
					}, null, "Edit relationship '{0}' properties".AsFormatted(edge.FullDescription));
			}
		}


		private void EnableOkButtonIfPossible()
		{
			_okButton.Enabled = (_startEntityComboBox.EditValue is EntityDefinition) && (_endEntityComboBox.EditValue is EntityDefinition) && 
								(_relationshipTypeComboBox.EditValue is EntityRelationshipType);
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			if(!this.ValidateChildren())
			{
				// the validator's message is shown, not only marked next to the navigator.
				GeneralGuiUtils.ShowMessage(this, string.Join(Environment.NewLine, new Control[] { _startEntityNavigatorTextBox, _endEntityNavigatorTextBox }
																			.Select(c => _mainErrorProvider.GetError(c)).Where(t => t.Length > 0)),
											"Invalid navigator", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			this.DialogResult = DialogResult.OK;
			ProduceEditResult();
			Close();
		}


		private void _startEntityNavigatorTextBox_Validating(object sender, CancelEventArgs e)
		{
			string errorText;
			GeneralGuiUtils.HandleNavigatorValidation(e, _startEntityComboBox.EditValue as EntityDefinition, _startEntityNavigatorTextBox.Text, _edgeToEdit, true, out errorText);
			_mainErrorProvider.SetError(_startEntityNavigatorTextBox, errorText);
		}


		private void _endEntityNavigatorTextBox_Validating(object sender, CancelEventArgs e)
		{
			string errorText;
			GeneralGuiUtils.HandleNavigatorValidation(e, _endEntityComboBox.EditValue as EntityDefinition, _endEntityNavigatorTextBox.Text, _edgeToEdit, false, out errorText);
			_mainErrorProvider.SetError(_endEntityNavigatorTextBox, errorText);
		}


		private void InitializeComponent()
		{
			_startEntityLabel = new LabelControl();
			_startEntityComboBox = new ComboBoxEdit();
			_relationshipTypeLabel = new LabelControl();
			_relationshipTypeComboBox = new ComboBoxEdit();
			_endEntityLabel = new LabelControl();
			_endEntityComboBox = new ComboBoxEdit();
			_startEntityNavigatorLabel = new LabelControl();
			_startEntityNavigatorTextBox = new TextEdit();
			_endEntityNavigatorLabel = new LabelControl();
			_endEntityNavigatorTextBox = new TextEdit();
			_modelOnlyCheckBox = new CheckEdit();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			_mainErrorProvider = new ErrorProvider();
			this.SuspendLayout();
			var labels = new[] { _startEntityLabel, _relationshipTypeLabel, _endEntityLabel, _startEntityNavigatorLabel, _endEntityNavigatorLabel };
			var captions = new[] { "Start entity", "Relationship type", "End entity", "Navigator in start entity", "Navigator in end entity" };
			var editors = new Control[] { _startEntityComboBox, _relationshipTypeComboBox, _endEntityComboBox, _startEntityNavigatorTextBox, _endEntityNavigatorTextBox };
			for(int i = 0; i < labels.Length; i++)
			{
				labels[i].Location = new System.Drawing.Point(12, 15 + (i * 28));
				labels[i].Text = captions[i];
				labels[i].TabIndex = i * 2;
				editors[i].Location = new System.Drawing.Point(160, 12 + (i * 28));
				editors[i].Size = new System.Drawing.Size(300, 20);
				editors[i].TabIndex = (i * 2) + 1;
				this.Controls.Add(labels[i]);
				this.Controls.Add(editors[i]);
			}
			_startEntityComboBox.EditValueChanged += (s, e) => EnableOkButtonIfPossible();
			_endEntityComboBox.EditValueChanged += (s, e) => EnableOkButtonIfPossible();
			_relationshipTypeComboBox.EditValueChanged += (s, e) => EnableOkButtonIfPossible();
			_startEntityNavigatorTextBox.Validating += new CancelEventHandler(_startEntityNavigatorTextBox_Validating);
			_endEntityNavigatorTextBox.Validating += new CancelEventHandler(_endEntityNavigatorTextBox_Validating);
			_modelOnlyCheckBox.Location = new System.Drawing.Point(160, 152);
			_modelOnlyCheckBox.Text = "Relationship is model only";
			_modelOnlyCheckBox.Size = new System.Drawing.Size(300, 20);
			_modelOnlyCheckBox.TabIndex = 10;
			this.Controls.Add(_modelOnlyCheckBox);
			_okButton.Enabled = false;
			_okButton.Location = new System.Drawing.Point(304, 188);
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 11;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			_cancelButton.DialogResult = DialogResult.Cancel;
			_cancelButton.Location = new System.Drawing.Point(385, 188);
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 12;
			_cancelButton.Text = "Cancel";
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.AcceptButton = _okButton;
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(472, 223);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "NormalRelationshipEditor";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the relationship edited or created.
		/// </summary>
		internal NormalRelationshipEdge EditResult
		{
			get { return _edgeToEdit; }
		}

		/// <summary>
		/// Gets or sets the entity selected as start entity of a new relationship.
		/// </summary>
		internal EntityDefinition StartEntityToSelect { get; set; }

		/// <summary>
		/// Gets the command which applies the changes to the relationship edited, or null if a new relationship was produced.
		/// </summary>
		internal Command<RelationshipEdge> CommandToRun
		{
			get { return _commandToRun; }
		}

		/// <summary>
		/// Gets the pairs of primary key field name and foreign key field (null for a new foreign key field) of a new relationship.
		/// </summary>
		internal List<Pair<string, FieldElement>> FieldFieldPairsEdited { get; private set; }
		#endregion
	}
}
