/*
 * Edits the field mappings of one groupable model element mapping. The control holds a grid of
 * field mappings with per-row lookups for target field, sequence and type converter, a details
 * panel bound to the current row's target field, and buttons to create, edit, auto-map,
 * reverse-engineer and sync fields. BindData binds a mapping and sets panel visibility and button
 * states, and HandleTargetChanged switches the mapping to another target. Project controller
 * events feed handlers that either refresh at once or queue mapping changes in a throttler, which
 * delivers one refresh per burst. Edits to the relational model run inside commands so each is
 * undone as one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// The control holds no mapping until BindData is called. Until then, the handlers and
	/// button-state methods see a null _mappingToEdit and return early or disable their buttons.
	/// </summary>
	internal class FieldMappingsEditor : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components=null;

		#region Class Member Declarations
		#region Private Fields
		/// <summary>
		/// Set only by BindData. Null means nothing is bound, and most handlers and Enable/Disable
		/// methods test for that first.
		/// </summary>
		private SD.GalbeRa.ApplicationCore.Mapping.GroupableModelElementMapping _mappingToEdit;

		// used to add a dummy item to the type converter list
		private SD.GalbeRa.ApplicationCore.GeneralDataStructures.TypeConverterDefinition _dummyForNull;

		// To suppress event handling while making changes to the collection of field mappings in response to certain actions. 
		private BRINENOR.Tools.Algorithmia.GeneralDataStructures.CommandifiedMember<bool, SD.GalbeRa.ApplicationCore.GeneralPurposeChangeType> _suppressEventHandling;
		/// <summary>
		/// Keyed by the mapping. It is filled by controller_GroupableModelElementMappingChanged and
		/// emptied into _groupableModelElementMappingChangedThrottler_EventThrottled, which does
		/// the actual UI refresh.
		/// </summary>
		private BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventThrottler<ApplicationCore.Mapping.GroupableModelElementMapping, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>> _groupableModelElementMappingChangedThrottler;

		// The action combinations the selected target's driver supports
		private List<ApplicationCore.ActionCombinationType> _determinedSupportedActionCombinations;
		/// <summary>
		/// Becomes true once SetupActionCombinations has run with a current project. Later calls
		/// then return at once, so the combo never gets its items added twice.
		/// </summary>
		private bool _actionCombinationsDetermined;
		#endregion
		#endregion

		/// <summary>
		/// InitializeComponent must run first, because SetupActionCombinations writes to the panel
		/// and combo it creates. If no project exists yet, SetupActionCombinations leaves its flag
		/// false and BindData tries again.
		/// </summary>
		public FieldMappingsEditor()
		{
			InitializeComponent();
			// A single instance is kept so _typeConverterLookup_ParseEditValue can recognise the
			// placeholder by reference.
			_dummyForNull = new SD.GalbeRa.ApplicationCore.GeneralDataStructures.TypeConverterDefinition() { TypeFullName = "<None>" };
			// Starts empty so Any and IndexOf in BindData work even when SetupActionCombinations
			// returned early without a project.
			_determinedSupportedActionCombinations = new List<ApplicationCore.ActionCombinationType>();
			SetupActionCombinations();
			// Waits 250 ms and uses the comparer to treat equal change events for one mapping as
			// duplicates, so many rapid changes give one EventThrottled call.
			_groupableModelElementMappingChangedThrottler = new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventThrottler<ApplicationCore.Mapping.GroupableModelElementMapping, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>>(
						this, 250, new BRINENOR.Tools.Algorithmia.GeneralDataStructures.EqualityComparers.ElementChangedEventArgsComparer<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>());
			// Starts false and is set true only inside the command in HandleTargetChanged.
			_suppressEventHandling = new BRINENOR.Tools.Algorithmia.GeneralDataStructures.CommandifiedMember<bool, SD.GalbeRa.ApplicationCore.GeneralPurposeChangeType>("SuppressEventHandling", SD.GalbeRa.ApplicationCore.GeneralPurposeChangeType.None, false);

			// Handlers are only attached when a project controller exists at construction time;
			// without one this control never reacts to project changes.
			var projectController = Classes.GuiStateSingleton.GetInstance().ProjectController;
			if(projectController != null)
			{
				// Dispose unhooks the four controller events but not this throttler subscription;
				// the throttler is owned by this control, so it goes with it.
				_groupableModelElementMappingChangedThrottler.EventThrottled += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>>(_groupableModelElementMappingChangedThrottler_EventThrottled);
				// Each of these four controller subscriptions has a matching removal in Dispose,
				// and the two sets must be kept in step.
				projectController.GroupableModelElementMappingChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>>(controller_GroupableModelElementMappingChanged);
				projectController.GroupableModelElementMappingRemoved += new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.Mapping.GroupableModelElementMapping>>(controller_GroupableModelElementMappingRemoved);
				projectController.MetaDataElementChanged += new EventHandler<SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs>(controller_MetaDataElementChanged);
				projectController.SequenceSetInvalidated += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<string>>(controller_SequenceSetInvalidated);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// A text editor with a custom formatter replaces the default display for the order
			// column; it is added here, once the control has loaded.
			colMappedFieldFieldIndex.ColumnEdit = _fieldMappingsGrid.RepositoryItems.Add("TextEdit");
			// A custom format type makes the column use the formatter object assigned on the next
			// line instead of a format string.
			colMappedFieldFieldIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
			colMappedFieldFieldIndex.DisplayFormat.Format = new Classes.FieldIndexFormatter();
		}

		/// <summary>
		/// Selects the field mapping of the field specified in the grid.
		/// </summary>
		internal void SelectFieldMapping(ApplicationCore.IFieldElementCore field)
		{
			// With nothing bound or no field given there is nothing to select.
			if((field == null) || (_mappingToEdit == null))
			{
				return;
			}
			// The lookup goes through the bound mapping. A field that has no mapping in it yields
			// null, and the grid's active row is left unchanged.
			var fieldMapping = _mappingToEdit.GetFieldMappingOfField(field);
			if(fieldMapping == null)
			{
				return;
			}
			_fieldMappingsGrid.SetActiveRow(fieldMapping);
		}

		/// <summary>
		/// Sets the target specified as the new target of the mapping being edited.
		/// </summary>
		internal void HandleTargetChanged(DBDriverCore.IProjectElementMapTargetElement selectedTarget)
		{
			// The whole target switch, including the UI refresh, runs as one command, so it is
			// done and undone as a single step.
			BRINENOR.Tools.Algorithmia.Commands.Command<ApplicationCore.Mapping.GroupableModelElementMapping>.DoNow(() =>
				{
					try
					{
						_suppressEventHandling.MemberValue = true;
						// Reassigning the target raises mapping-changed events for this same
						// mapping; the suppress flag keeps them out of the throttler so the UI is
						// refreshed once, directly, by the calls that follow.
						Classes.GuiStateSingleton.GetInstance().CurrentProject.MappingData.SetExistingTargetOnGroupableModelElementMapping(_mappingToEdit, selectedTarget, true);
						// Reloads the target field and sequence lists for the new target and
						// best-fits the grid, reading MappedTarget as it stands after the
						// assignment above.
						RefreshTargetFieldsInUI();
						EnableDisableAutoMapUnmappedFieldsButton();
						// Both button states depend on MappedTarget, which has just changed, so
						// they are re-evaluated inside the same command.
						EnableDisableSyncSelectedButton();
					}
					finally
					{
						// Reset in finally so a failure while setting the target never leaves
						// change events suppressed for the rest of this editor's life.
						_suppressEventHandling.MemberValue = false;
					}
				});
		}

		/// <summary>
		/// Binds the mapping specified to the controls.
		/// </summary>
		internal void BindData(ApplicationCore.Mapping.GroupableModelElementMapping mappingToEdit)
		{
			// Runs before the mapping is set because the combo items and the supported list must
			// exist before SelectedIndex is set below; it is a no-op after the first success.
			SetupActionCombinations();
			// Assigned before anything else reads it, because SetTargetsInMappingUI and the
			// Enable/Disable methods all work from this field.
			_mappingToEdit = mappingToEdit;
			if(_mappingToEdit == null)
			{
				// An empty list rather than null keeps the grid and the detail boxes bound to
				// MappedTarget.* working with zero rows.
				_fieldMappingsBindingSource.DataSource = new List<ApplicationCore.Mapping.FieldMapping>();
				_allowedActionsPanel.Visible = false;
			}
			else
			{
				// The mapping is validated each time it is bound, before its field mappings reach
				// the grid.
				_mappingToEdit.Validate();
				_fieldMappingsBindingSource.DataSource = _mappingToEdit.FieldMappings;
				// This must follow the assignment to _mappingToEdit, because SetTargetsInMappingUI
				// reads its mapping type to decide whether to load sequences.
				SetTargetsInMappingUI(_mappingToEdit.MappedTarget);
				// The result is discarded; the call only makes sure the driver instance is in the
				// cache before the grid and editors use it.
				ApplicationCore.Configuration.CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_mappingToEdit.DriverID, false);
				// Only entity mappings load sequences in SetTargetsInMappingUI, so the sequence
				// column is shown only for them.
				colSequenceToUse.Visible = (_mappingToEdit.TypeOfMapping == ApplicationCore.MappingType.EntityMapping);
				bool isTypedViewMapping = (_mappingToEdit.TypeOfMapping == ApplicationCore.MappingType.TypedViewMaping);
				// Typed view mappings hide both the auto-map row and the field edit buttons, so
				// only the grid and details stay usable.
				_autoMapFieldsButtonPanel.Visible = !isTypedViewMapping;
				_fieldEditButtonsPanel.Visible = !isTypedViewMapping;
				// The panel is shown only for entity mappings that the user made, and only when
				// the target framework supports at least one action combination.
				_allowedActionsPanel.Visible = (_mappingToEdit.MappedElement is ApplicationCore.EntityModel.EntityDefinition) && !_mappingToEdit.IsAutoCreated &&
											   _determinedSupportedActionCombinations.Any();
				// The combo's item order matches _determinedSupportedActionCombinations only when
				// every supported value had a description; SetupActionCombinations skips values
				// without one.
				_allowedActionsComboBox.SelectedIndex = _determinedSupportedActionCombinations.IndexOf(_mappingToEdit.ActionCombination);
			}
			// Runs for both the empty and the bound case, after the data source is set, so widths
			// match the new rows.
			_mainGridView.BestFitColumns();
			// These three calls also run for a null mapping. Each one checks _mappingToEdit and
			// then disables its button.
			EnableDisableSyncSelectedButton();
			EnableDisableAutoMapUnmappedFieldsButton();
			EnableDisableReverseEngineerFieldsButton();
		}

		/// <summary>
		/// Fills the type converter list with the type converters usable for the field mapping at the row specified.
		/// </summary>
		private void RefreshTypeConvertersInUI(int rowHandle)
		{
			// GetRow gives null for a handle with no data row. The cast passes null through, which
			// is why fieldMapping is tested below.
			var fieldMapping = (ApplicationCore.Mapping.FieldMapping)_mainGridView.GetRow(rowHandle);
			Type modelFieldType = null;
			Type targetFieldType = null;
			// A null row handle result or an untyped model field leaves both types null.
			if((fieldMapping != null) && (fieldMapping.MappedFieldInstance.FieldType != null))
			{
				modelFieldType = fieldMapping.MappedFieldInstance.FieldType.RepresentedType;
				if(fieldMapping.MappedTarget != null)
				{
					// The target side is the target field's database type expressed as a .NET
					// type, so both filter arguments are .NET types.
					targetFieldType = fieldMapping.MappedTarget.TypeDefinition.DBTypeAsNETType;
				}
			}
			// Either type may be null when the model field has no type or the field is unmapped,
			// and the filter is then given a null for that side.
			var typeConverters = Classes.GuiStateSingleton.GetInstance().CurrentProject.GetTypeConvertersUsingTypeFilter(modelFieldType, targetFieldType);
			// The placeholder goes first so the user can choose "no converter"; ParseEditValue
			// turns it back into null before it reaches the field mapping.
			typeConverters.Insert(0, _dummyForNull);
			// The list is rebound for the row whose editor is opening, so each row sees only the
			// converters matching its own types.
			_typeConverterBindingSource.DataSource = typeConverters;
		}

		private void EnableDisableAutoMapUnmappedFieldsButton()
		{
			// The && stops CheckIfAutoMapToNewFieldsIsNecessary from being called when nothing is
			// bound.
			_autoMapUnmappedFieldsButton.Enabled = (_mappingToEdit != null) && _mappingToEdit.CheckIfAutoMapToNewFieldsIsNecessary();
		}

		private void EnableDisableReverseEngineerFieldsButton()
		{
			var project = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			// With no current project the button keeps whatever state it had before.
			if(project == null)
			{
				return;
			}
			// The button is enabled only when the target has at least one field not yet used by
			// this mapping. Any stops at the first one found.
			_reverseEngineerUnmappedFieldsButton.Enabled = (_mappingToEdit != null) && (_mappingToEdit.MappedTarget != null) &&
														   project.GetAllUnmappedTargetFieldsForGroupableModelElementMapping(_mappingToEdit).Any();
		}

		private void EnableDisableSyncSelectedButton()
		{
			bool targetIsSet = (_mappingToEdit != null) && (_mappingToEdit.MappedTarget != null);
			// Syncing needs a target and at least one selected grid row. GetSelectedFieldMappings
			// supplies those rows when a menu item is clicked.
			_syncSelectedButton.Enabled = targetIsSet && (_mainGridView.SelectedRowsCount > 0);
			// Reset first so the menu item is off whenever any test below fails.
			_syncTargetFieldWithModelFieldMenuItem.Enabled = false;
			// The target-with-model sync changes the target table, so it needs a table whose
			// schema allows new elements; model-with-target sync follows only the button.
			if(_syncSelectedButton.Enabled && targetIsSet)
			{
				_syncTargetFieldWithModelFieldMenuItem.Enabled = (_mappingToEdit.MappedTarget.ElementType == DBDriverCore.ProjectElementMapTargetElementType.Table) &&
																 (_mappingToEdit.MappedTarget.ContainingSchema != null) &&
																 _mappingToEdit.MappedTarget.ContainingSchema.AllowsNewElements;
			}
		}

		/// <summary>
		/// Fills the target field and sequence lists for the target specified.
		/// </summary>
		private void SetTargetsInMappingUI(DBDriverCore.IProjectElementMapTargetElement selectedTarget)
		{
			// With no target, both lookups get empty lists, so no stale fields or sequences from
			// an earlier target remain.
			if(selectedTarget == null)
			{
				_targetFieldBindingSource.DataSource = new List<DBDriverCore.IProjectElementFieldMapTargetElement>();
				_sequenceBindingSource.DataSource = new List<DBDriverCore.DBSequence>();
			}
			else
			{
				// _mappingToEdit is non-null here, because both callers pass its own MappedTarget
				// after checking it.
				if(_mappingToEdit.TypeOfMapping == ApplicationCore.MappingType.EntityMapping)
				{
					_sequenceBindingSource.DataSource = ((ApplicationCore.Mapping.EntityMapping)_mappingToEdit).GetAllPotentialSequences(Classes.GuiStateSingleton.GetInstance().CurrentProject);
				}
				else
				{
					// Non-entity mappings use no sequences, so the list is emptied.
					_sequenceBindingSource.DataSource = new List<DBDriverCore.IProjectElementFieldMapTargetElement>();
				}
				var project = Classes.GuiStateSingleton.GetInstance().CurrentProject;
				if(project != null)
				{
					// ToList materialises the fields now. Without a current project the list keeps
					// its previous contents.
					_targetFieldBindingSource.DataSource = project.GetAllMappableTargetFields(_mappingToEdit, selectedTarget).ToList();
				}
			}
			// Runs in both branches because the edit buttons depend on the target that was just
			// set.
			EnableDisableTargetFieldDetailsEditButtons();
		}

		/// <summary>
		/// Resizes the popup of the target field lookup so all its columns are visible.
		/// </summary>
		private void HandlePopupEditor(object sender)
		{
			// The handler is attached to the target field lookup's Popup, and the column checks
			// confirm that the grid is editing that column.
			if(_mainGridView.FocusedColumn == null)
			{
				return;
			}
			if(_mainGridView.FocusedColumn != colMappedTarget)
			{
				return;
			}
			var lookupEditor = sender as DevExpress.XtraEditors.GridLookUpEdit;
			if(lookupEditor == null)
			{
				return;
			}
			// Columns are best-fitted first so ColumnTotalWidth below reflects their content
			// widths.
			lookupEditor.Properties.View.BestFitColumns();
			var viewInfo = lookupEditor.Properties.View.GetViewInfo() as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridViewInfo;
			if(viewInfo == null)
			{
				return;
			}
			// The popup view lives in its own form, and that form's client size is what gets
			// widened.
			var popupForm = lookupEditor.Properties.View.GridControl.FindForm();
			if(popupForm == null)
			{
				return;
			}
			var clientSize = popupForm.ClientSize;
			// Width covers all columns, the row indicator, a vertical scrollbar and 10 pixels of
			// margin, but never exceeds the working area minus 10. Example: columns 600, indicator
			// 20, scrollbar 17 give 647 on a 1920-wide area.
			clientSize.Width = Math.Min(System.Windows.Forms.SystemInformation.WorkingArea.Width - 10,
										viewInfo.ViewRects.ColumnTotalWidth + viewInfo.ViewRects.IndicatorWidth + System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 10);
			popupForm.ClientSize = clientSize;
		}

		private void HandleAutoMapUnmappedFields()
		{
			// Auto-mapping creates new target fields, so it is only offered for tables, not views.
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null) || (_mappingToEdit.MappedTarget.ElementType != DBDriverCore.ProjectElementMapTargetElementType.Table))
			{
				return;
			}
			// Only tables reach this point. Auto-mapping a view is silently ignored by the guard
			// above.
			Classes.GuiStateSingleton.GetInstance().CurrentProject.AutoMapUnmappedFieldsInElementMapping(_mappingToEdit);
			// Fields the auto-map could not type stay without a target, which is how failure is
			// detected here.
			if(_mappingToEdit.FieldMappings.Count(efm => efm.MappedTarget == null) > 0)
			{
				// Fields that did map keep their new targets. The message only reports that some
				// rows are left to map by hand.
				Classes.GeneralGuiUtils.ShowMessage(this, "One or more fields couldn't be mapped to a new database field because it was impossible to produce a properly typed database field from the .NET type of the entity field. Please map this field manually to a new field",
													"Not all fields could be mapped", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Uses the same table-only guard as the auto-map, but works on the current row instead of
		/// on all unmapped fields.
		/// </summary>
		private void HandleAutoNewTargetField()
		{
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null) || (_mappingToEdit.MappedTarget.ElementType != DBDriverCore.ProjectElementMapTargetElementType.Table))
			{
				return;
			}
			// The current row comes from the binding source position, not from the grid selection.
			var fieldMapping = (ApplicationCore.Mapping.FieldMapping)Classes.ExtensionMethods.GetCurrent(_fieldMappingsBindingSource);
			if(fieldMapping == null)
			{
				return;
			}
			// A false result means no typed target field could be produced, and the mapping is
			// then left without a target.
			if(!Classes.GuiStateSingleton.GetInstance().CurrentProject.AutoMapFieldToNewTarget(fieldMapping))
			{
				Classes.GeneralGuiUtils.ShowMessage(this, "The field couldn't be mapped to a new database field because it was impossible to produce a properly typed database field from the .NET type of the entity field. Please map this field manually to a new field",
													"The field could not be mapped", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
			}
		}

		private void RefreshTargetFieldsInUI()
		{
			// The default is to best-fit the grid after reloading the target lists.
			RefreshTargetFieldsInUI(true);
		}

		/// <summary>
		/// resizeGrid is false only from the throttled handler while a cell editor is open.
		/// </summary>
		private void RefreshTargetFieldsInUI(bool resizeGrid)
		{
			if(_mappingToEdit == null)
			{
				return;
			}
			SetTargetsInMappingUI(_mappingToEdit.MappedTarget);
			if(resizeGrid)
			{
				_mainGridView.BestFitColumns();
			}
		}

		/// <summary>
		/// With no selected rows this returns an empty list, which is what the sync actions
		/// receive.
		/// </summary>
		private List<ApplicationCore.Mapping.FieldMapping> GetSelectedFieldMappings()
		{
			// Null rows, such as group rows, are dropped before the cast.
			return _mainGridView.GetSelectedRows()
								.Select(rowHandle => _mainGridView.GetRow(rowHandle))
								.Where(selectedElement => selectedElement != null)
								.Cast<ApplicationCore.Mapping.FieldMapping>()
								.ToList();
		}

		private void EnableDisableTargetFieldDetailsEditButtons()
		{
			bool targetIsSet = (_mappingToEdit != null) && (_mappingToEdit.MappedTarget != null);
			// Starts as targetIsSet so that with no target the result is false without reading the
			// schema.
			bool schemaAllowsNewElements = targetIsSet;
			if(targetIsSet)
			{
				// ContainingSchema is read without a null check here, while the sync button code
				// checks it; a target without a schema would fail here.
				schemaAllowsNewElements = _mappingToEdit.MappedTarget.ContainingSchema.AllowsNewElements;
			}
			// A new field can be added only to a table whose schema allows new elements.
			_newTargetFieldForFieldMappingButton.Enabled = targetIsSet && schemaAllowsNewElements &&
														   (_mappingToEdit.MappedTarget.ElementType == DBDriverCore.ProjectElementMapTargetElementType.Table);
			// Auto-new uses exactly the same conditions as New field, so the two buttons are
			// always enabled together.
			_autoNewTargetFieldButton.Enabled = _newTargetFieldForFieldMappingButton.Enabled;
			// The edit button needs a current row whose field is already mapped, since
			// HandleEditTargetField treats an unmapped current field as an internal error.
			_editTargetFieldDetailsButton.Enabled = targetIsSet && (Classes.ExtensionMethods.GetCurrent(_fieldMappingsBindingSource) != null) && schemaAllowsNewElements &&
													(((ApplicationCore.Mapping.FieldMapping)Classes.ExtensionMethods.GetCurrent(_fieldMappingsBindingSource)).MappedTarget != null) &&
													(_mappingToEdit.MappedTarget.ElementType == DBDriverCore.ProjectElementMapTargetElementType.Table);
		}

		/// <summary>
		/// Creates a new field in the target table and maps the current field mapping onto it.
		/// </summary>
		private void HandleCreateNewTargetField()
		{
			// The New field button is enabled only when a target is set and it is a table, so
			// reaching either throw means the handler was called in another way.
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null))
			{
				throw new SD.GalbeRa.Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), "_mappingToEdit is null or there's no target set in the mapping!");
			}
			if(_mappingToEdit.MappedTarget.ElementType != DBDriverCore.ProjectElementMapTargetElementType.Table)
			{
				throw new SD.GalbeRa.Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), "The target of _mappingToEdit is a view!");
			}
			// Stays empty when no row is current, so the dialog opens without a proposed name and
			// the new field is created but mapped to nothing.
			string fieldName = string.Empty;
			var fieldMapping = (ApplicationCore.Mapping.FieldMapping)Classes.ExtensionMethods.GetCurrent(_fieldMappingsBindingSource);
			if(fieldMapping != null)
			{
				// The driver configuration supplies case sensitivity and the name length limit,
				// both used when building the proposed name.
				var driverConfiguration = ApplicationCore.Configuration.CoreStateSingleton.GetInstance().GetDriverConfigurationFromCache(_mappingToEdit.DriverID);
				fieldName = ApplicationCore.ApplicationUtils.CreateMetaDataElementName(fieldMapping.MappedFieldNameForTargetFieldName, Classes.GuiStateSingleton.GetInstance().CurrentProject.Properties,
																					 driverConfiguration.CaseSensitiveElementNames, driverConfiguration.NameLengthLimit);
				// The proposed name is made unique among the table's existing field names,
				// honouring the driver's case sensitivity so names differing only in case count as
				// equal on case-insensitive drivers.
				fieldName = SD.GalbeRa.Core.CoreUtils.MakeUniqueName(_mappingToEdit.MappedTarget.Fields.Cast<DBDriverCore.IProjectElementFieldMapTargetElement>().Select(f => f.FieldName),
																	   fieldName, driverConfiguration.CaseSensitiveElementNames);
			}
			// These are declared outside the using block so the dialog's values survive its
			// disposal and can be used in the command below.
			int dbType;
			int maxLengthValue;
			int precisionValue;
			int scaleValue;
			bool isNullable;
			// The dialog gets the table, the driver and the proposed name, which may be empty when
			// no row is current.
			using(var editor = new Forms.TableFieldEditor((DBDriverCore.DBTable)_mappingToEdit.MappedTarget, _mappingToEdit.DriverID, fieldName))
			{
				// Only Cancel aborts. Every other dialog result goes on to the type check below.
				if(editor.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
				{
					return;
				}
				dbType = editor.DbType;
				fieldName = editor.FieldName;
				maxLengthValue = editor.MaxLengthValue;
				precisionValue = editor.PrecisionValue;
				scaleValue = editor.ScaleValue;
				isNullable = editor.IsNullable;
			}
			// A negative type means no database type was chosen in the dialog, so nothing is
			// created.
			if(dbType < 0)
			{
				return;
			}
			// Field creation and mapping run as one named command so they are undone together.
			BRINENOR.Tools.Algorithmia.Commands.Command<DBDriverCore.DBTableField>.DoNow(() =>
				{
					// The driver instance comes from the cache that BindData warmed, and every
					// value entered in the dialog is passed through.
					var newField = ((DBDriverCore.DBTable)_mappingToEdit.MappedTarget).CreateNewField(ApplicationCore.Configuration.CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_mappingToEdit.DriverID, false),
																									 dbType, fieldName, maxLengthValue, precisionValue, scaleValue, isNullable);
					// When no row was current, or creation returned null, the field, if made,
					// stays unmapped and no primary-key flag is set.
					if((newField != null) && (fieldMapping != null))
					{
						fieldMapping.MappedTarget = newField;
						// The new field becomes part of the primary key exactly when the model
						// field is part of the identifying fields.
						newField.IsPrimaryKey = fieldMapping.MappedFieldWrapper.IsPartOfIdentifyingFields;
					}
				}, null, string.Format("Create and set new field '{0}' in table '{1}'", fieldName, _mappingToEdit.MappedTarget.Name));
		}

		/// <summary>
		/// Edits the target field of the current field mapping.
		/// </summary>
		private void HandleEditTargetField()
		{
			// These guards match the edit button's enabling rules, so failing them is treated as
			// an internal error rather than ignored.
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null))
			{
				throw new SD.GalbeRa.Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), "_mappingToEdit is null or there's no target set in the mapping!");
			}
			if(_mappingToEdit.MappedTarget.ElementType != DBDriverCore.ProjectElementMapTargetElementType.Table)
			{
				throw new SD.GalbeRa.Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), "The target of _mappingToEdit is a view!");
			}
			// A missing current row is a plain no-op, unlike the other preconditions, which throw.
			var fieldMapping = (ApplicationCore.Mapping.FieldMapping)Classes.ExtensionMethods.GetCurrent(_fieldMappingsBindingSource);
			if(fieldMapping == null)
			{
				return;
			}
			if(fieldMapping.MappedTarget == null)
			{
				throw new SD.GalbeRa.Core.Exceptions.InternalErrorException(System.Reflection.MethodBase.GetCurrentMethod(), string.Format("The target of field '{0}' is null which was unexpected!", fieldMapping.MappedFieldName));
			}
			// Cast is valid only because the target was checked to be a table above.
			var fieldToEdit = (DBDriverCore.DBTableField)fieldMapping.MappedTarget;
			string fieldName;
			int dbType;
			int maxLengthValue;
			int precisionValue;
			int scaleValue;
			bool isNullable;
			// This overload gets the existing field, so the dialog opens with that field's current
			// values.
			using(var editor = new Forms.TableFieldEditor((DBDriverCore.DBTable)_mappingToEdit.MappedTarget, fieldToEdit, _mappingToEdit.DriverID))
			{
				if(editor.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
				{
					return;
				}
				dbType = editor.DbType;
				fieldName = editor.FieldName;
				maxLengthValue = editor.MaxLengthValue;
				precisionValue = editor.PrecisionValue;
				scaleValue = editor.ScaleValue;
				isNullable = editor.IsNullable;
			}
			// A negative type from the dialog leaves the field unchanged, as in
			// HandleCreateNewTargetField.
			if(dbType < 0)
			{
				return;
			}
			// Read before the command runs so the command description names the field as it was
			// before renaming.
			string originalFieldName = fieldToEdit.FieldName;
			// Name, type and nullability are changed in one command, so a single undo restores all
			// three together.
			BRINENOR.Tools.Algorithmia.Commands.Command<DBDriverCore.DBTableField>.DoNow(() =>
				{
					fieldToEdit.FieldName = fieldName;
					// SetDBType gets the driver instance along with length, precision and scale,
					// applied as one type change.
					fieldToEdit.TypeDefinition.SetDBType(dbType, ApplicationCore.Configuration.CoreStateSingleton.GetInstance().GetDriverInstanceFromCache(_mappingToEdit.DriverID, false),
														 maxLengthValue, precisionValue, scaleValue);
					fieldToEdit.IsNullable = isNullable;
				}, null, string.Format("Set relational model data of field '{0}' in table '{1}' to new values", originalFieldName, _mappingToEdit.MappedTarget.Name));
		}

		/// <summary>
		/// Determines the action combinations supported by the target framework and fills the allowed actions combo box with them.
		/// </summary>
		private void SetupActionCombinations()
		{
			// SetupActionCombinations is called from both the constructor and BindData, and this
			// flag makes every call after a successful one return at once.
			if(_actionCombinationsDetermined)
			{
				return;
			}
			// Without a project the flag stays false, so the next BindData retries once a project
			// exists.
			var project = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			if(project == null)
			{
				return;
			}
			// Worked example: if the framework supports values 0 and 4, the combo shows the first
			// and the fifth descriptions, and combo indexes 0 and 1 map back to positions 0 and 1
			// of the supported list.
			var actionCombinationDescriptions = new List<string>()
				{
					"Create / Retrieve / Update / Delete",
					"Create / Retrieve / Update",
					"Create / Retrieve",
					"Create / Retrieve / Delete",
					"Retrieve",
					"Retrieve / Update",
					"Retrieve / Update / Delete",
					"Retrieve / Delete"
				};
			var descriptionsToShow = new List<string>();
			// Replaces the empty list set in the constructor. BindData and both combo handlers
			// index into this list.
			_determinedSupportedActionCombinations = project.GetSupportedActionCombinationsOfTargetFramework();
			foreach(var actionCombination in _determinedSupportedActionCombinations)
			{
				// The enum value is used as an index into the description list, so the list order
				// must match the ActionCombinationType values; values of 8 or more get no entry.
				int index = (int)actionCombination;
				if(index < actionCombinationDescriptions.Count)
				{
					descriptionsToShow.Add(actionCombinationDescriptions[index]);
				}
			}
			// With no supported combinations the panel stays hidden and the combo stays empty.
			if(descriptionsToShow.Count <= 0)
			{
				_allowedActionsPanel.Visible = false;
			}
			else
			{
				_allowedActionsPanel.Visible = true;
				// AddRange appends to the combo, so calling this again without the flag would
				// duplicate the items.
				_allowedActionsComboBox.Properties.Items.AddRange(descriptionsToShow.ToArray());
			}
			// Set even when nothing was added, so an empty result is not asked for again.
			_actionCombinationsDetermined = true;
		}

		private void HandleReverseEngineerUnmappedFields()
		{
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null))
			{
				return;
			}
			// The reverse-engineer action itself is delegated to the GUI controller, and only the
			// bound mapping is passed.
			Classes.GuiStateSingleton.GetInstance().GuiController.PerformReverseEngineerFieldsAction(_mappingToEdit);
		}

		private void HandleFieldMappingsSelectionChanged()
		{
			EnableDisableSyncSelectedButton();
		}

		/// <summary>
		/// Used for schema changes, since AllowsNewElements on the target's schema affects all
		/// three button groups.
		/// </summary>
		private void EnableDisableModelFirstButtons()
		{
			EnableDisableAutoMapUnmappedFieldsButton();
			EnableDisableTargetFieldDetailsEditButtons();
			EnableDisableSyncSelectedButton();
		}

		private void controller_MetaDataElementChanged(object sender, SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs e)
		{
			// Events from other drivers, or with no target bound, cannot affect this mapping's
			// target fields.
			if((_mappingToEdit == null) || (_mappingToEdit.MappedTarget == null) || (_mappingToEdit.DriverID != e.DriverID))
			{
				return;
			}
			// Any other contained element type is ignored by this editor.
			switch(e.TypeOfContainedElement)
			{
				case SD.GalbeRa.Core.ContainedElementType.Schema:
					EnableDisableModelFirstButtons();
					break;
				case SD.GalbeRa.Core.ContainedElementType.TableField:
					// For table field events the related arguments are cast to the table field
					// change type without a check.
					var fieldChangedArgs = (BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<DBDriverCore.DBTableFieldChangeType, DBDriverCore.DBTableField>)e.RelatedEventArgs;
					// Compared by reference so only changes to fields of this mapping's own table
					// trigger a refresh.
					if((object)fieldChangedArgs.InvolvedElement.ParentTable == (object)_mappingToEdit.MappedTarget)
					{
						RefreshTargetFieldsInUI();
					}
					break;
			}
		}

		private void _targetFieldLookup_Popup(object sender, EventArgs e)
		{
			HandlePopupEditor(sender);
		}

		private void controller_SequenceSetInvalidated(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<string> e)
		{
			// Only entity mappings show sequences, so invalidations are ignored for any other
			// mapping type.
			if((_mappingToEdit == null) || (_mappingToEdit.TypeOfMapping != ApplicationCore.MappingType.EntityMapping))
			{
				return;
			}
			// Sequence sets are kept per driver, so only an invalidation for this mapping's driver
			// reloads the list.
			if(e.Value == _mappingToEdit.DriverID)
			{
				_sequenceBindingSource.DataSource = ((ApplicationCore.Mapping.EntityMapping)_mappingToEdit).GetAllPotentialSequences(Classes.GuiStateSingleton.GetInstance().CurrentProject);
			}
		}

		private void controller_GroupableModelElementMappingChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping> e)
		{
			// Compared by reference, so events for other mappings are dropped before anything is
			// queued.
			if(e.InvolvedElement != _mappingToEdit)
			{
				return;
			}
			// Suppressed changes are not queued, but the allowed-actions combo below is still
			// synced, because the suppress flag only guards the field-list refresh.
			if(!_suppressEventHandling.MemberValue)
			{
				// Changes are queued rather than handled at once; the throttler built in the
				// constructor folds a burst of equal events within 250 ms into one refresh.
				_groupableModelElementMappingChangedThrottler.EnqueueEvent(e.InvolvedElement, e);
			}
			// IndexOf yields -1 when the combination is not among the supported ones, which clears
			// the combo selection instead of throwing.
			if(e.TypeOfChange == ApplicationCore.GroupableModelElementMappingChangeType.ActionCombination)
			{
				_allowedActionsComboBox.SelectedIndex = _determinedSupportedActionCombinations.IndexOf(_mappingToEdit.ActionCombination);
			}
		}

		/// <summary>
		/// Called once per burst of equal change events, instead of once for each event.
		/// </summary>
		private void _groupableModelElementMappingChangedThrottler_EventThrottled(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping> e)
		{
			// While a cell editor is open the grid is not best-fitted, so column widths do not
			// jump under the user's cursor mid-edit.
			RefreshTargetFieldsInUI(_mainGridView.ActiveEditor == null);
			// The same three states are set as at the end of BindData, since a mapping change can
			// alter the target or the field set.
			EnableDisableAutoMapUnmappedFieldsButton();
			EnableDisableReverseEngineerFieldsButton();
			EnableDisableSyncSelectedButton();
		}

		private void controller_GroupableModelElementMappingRemoved(object sender, ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.Mapping.GroupableModelElementMapping> e)
		{
			// Only the removal of the bound mapping matters, and the UI is refreshed from whatever
			// target it still holds.
			if(e.InvolvedElement != _mappingToEdit)
			{
				return;
			}
			RefreshTargetFieldsInUI();
		}

		/// <summary>
		/// Lookups are assigned per cell when an editor opens, not as fixed column editors, so the
		/// lists can depend on the row.
		/// </summary>
		private void _mainGridView_CustomRowCellEditForEditing(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
		{
			if(e.Column == colMappedTarget)
			{
				e.RepositoryItem = _targetFieldLookup;
			}
			if(e.Column == colTypeConverterToUse)
			{
				// Converters depend on the row's model and target types, so the list is rebuilt
				// each time an editor opens for that column.
				RefreshTypeConvertersInUI(e.RowHandle);
				// The converter list is filled before the editor is assigned, so the editor opens
				// with this row's list.
				e.RepositoryItem = _typeConverterLookup;
			}
		}

		/// <summary>
		/// The edit button depends on whether the current row has a target, and that changes as the
		/// position moves.
		/// </summary>
		private void _fieldMappingsBindingSource_PositionChanged(object sender, EventArgs e)
		{
			EnableDisableTargetFieldDetailsEditButtons();
		}

		/// <summary>
		/// Each click handler only forwards to the matching Handle method, which does its own
		/// checks.
		/// </summary>
		private void _newTargetFieldButton_Click(object sender, EventArgs e)
		{
			HandleCreateNewTargetField();
		}

		private void _editTargetFieldDetailsButton_Click(object sender, EventArgs e)
		{
			HandleEditTargetField();
		}

		private void _autoMapUnmappedFieldsButton_Click(object sender, EventArgs e)
		{
			HandleAutoMapUnmappedFields();
		}

		private void _autoNewTargetFieldButton_Click(object sender, EventArgs e)
		{
			HandleAutoNewTargetField();
		}

		private void _reverseEngineerUnmappedFieldsButton_Click(object sender, EventArgs e)
		{
			HandleReverseEngineerUnmappedFields();
		}

		private void _mainGridView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
		{
			HandleFieldMappingsSelectionChanged();
		}

		private void _barManager_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			var guiController = Classes.GuiStateSingleton.GetInstance().GuiController;
			if(guiController == null)
			{
				return;
			}
			// Items are matched by their Name strings, which must equal the names set in
			// InitializeComponent.
			switch(e.Item.Name)
			{
				case "_syncTargetFieldWithModelFieldMenuItem":
					guiController.PerformSyncTargetFieldsWithModelFieldsAction(_mappingToEdit, GetSelectedFieldMappings());
					// Target fields change in place during that sync, so the currency manager is
					// refreshed to update the bound detail boxes.
					_fieldMappingsBindingSource.CurrencyManager.Refresh();
					break;
				case "_syncModelFieldWithTargetFieldMenuItem":
					// No currency refresh is done here, since that refresh is only done after the
					// target-field sync above.
					guiController.PerformSyncModelFieldsWithTargetFieldsAction(GetSelectedFieldMappings());
					break;
			}
		}

		/// <summary>
		/// Runs when the lookup turns the chosen item into the cell value, before it is written to
		/// the field mapping.
		/// </summary>
		private void _typeConverterLookup_ParseEditValue(object sender, DevExpress.XtraEditors.Controls.ConvertEditValueEventArgs e)
		{
			// The "<None>" placeholder is a real object in the list; mapping it to null here
			// stores no converter on the field mapping.
			if(e.Value == _dummyForNull)
			{
				e.Value = null;
				// Handled tells the editor to use the null just set instead of its own conversion.
				e.Handled = true;
			}
		}

		/// <summary>
		/// This also fires after a lookup selection, so the grid re-fits once the user picks a
		/// target or converter.
		/// </summary>
		private void _mainGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// Best-fit only while editing, so changes from code do not resize columns.
			if(_mainGridView.ActiveEditor != null)
			{
				_mainGridView.BestFitColumns();
			}
		}

		private void _allowedActionsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Hidden panel means this mapping may not change its actions, so programmatic index
			// changes are ignored then.
			if((_mappingToEdit == null) || !_allowedActionsPanel.Visible)
			{
				return;
			}
			// Guards against the -1 set when the current combination is not supported, and against
			// indexes beyond the supported list.
			if((_allowedActionsComboBox.SelectedIndex < 0) || (_allowedActionsComboBox.SelectedIndex >= _determinedSupportedActionCombinations.Count))
			{
				return;
			}
			// The combo index is used directly as a position in the supported list, which is why
			// the bounds are checked above.
			_mappingToEdit.ActionCombination = _determinedSupportedActionCombinations[_allowedActionsComboBox.SelectedIndex];
		}

		/// <summary>
		/// Only the name column has a custom sort mode set in InitializeComponent, so other columns
		/// return here.
		/// </summary>
		private void _mainGridView_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
		{
			if(e.Column.Name != colMappedFieldName.Name)
			{
				return;
			}
			// as string gives null for values that are not strings, and the comparer then receives
			// null.
			var name1 = _mainGridView.GetListSourceRowCellValue(e.ListSourceRowIndex1, e.Column) as string;
			var name2 = _mainGridView.GetListSourceRowCellValue(e.ListSourceRowIndex2, e.Column) as string;
			// Only the name column is sorted here, with the application's name ordering instead of
			// plain string order.
			e.Handled = true;
			e.Result = ApplicationCore.ApplicationUtils.GetNameOrderingComparer().Compare(name1, name2);
		}
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup, including unhooking the controller events, runs only on an explicit
			// Dispose, not from a finalizer.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				// Handlers are removed from the controller present at dispose time; a different
				// controller would keep this control alive through its events.
				var projectController = Classes.GuiStateSingleton.GetInstance().ProjectController;
				if(projectController != null)
				{
					projectController.GroupableModelElementMappingChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<ApplicationCore.GroupableModelElementMappingChangeType, ApplicationCore.Mapping.GroupableModelElementMapping>>(controller_GroupableModelElementMappingChanged);
					projectController.GroupableModelElementMappingRemoved -= new EventHandler<ApplicationCore.EventArguments.ProjectElementAddedRemovedEventArgs<ApplicationCore.Mapping.GroupableModelElementMapping>>(controller_GroupableModelElementMappingRemoved);
					projectController.SequenceSetInvalidated -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ContainerEventArgs<string>>(controller_SequenceSetInvalidated);
					projectController.MetaDataElementChanged -= new EventHandler<SD.GalbeRa.Core.EventArguments.ContainedElementActionEventArgs>(controller_MetaDataElementChanged);
				}
			}
			// The base control is disposed last, after the controller no longer holds these
			// handlers.
			base.Dispose( disposing );
		}

		#region Code for designer
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this._fieldMappingsBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this._targetFieldBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this._fieldMappingsGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
            this._mainGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colMappedFieldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMappedFieldFieldIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMappedFieldTypeAsString = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMappedTarget = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSequenceToUse = new DevExpress.XtraGrid.Columns.GridColumn();
            this._sequenceLookup = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this._sequenceBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this._sequenceLookupView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFullName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTypeConverterToUse = new DevExpress.XtraGrid.Columns.GridColumn();
            this._targetFieldLookup = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this._targetFieldLookupView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colFieldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDbTypeAsString = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNETTypeAsString = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLength = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPrecision = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colScale = new DevExpress.XtraGrid.Columns.GridColumn();
            this._typeConverterLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this._typeConverterBindingSource = new System.Windows.Forms.BindingSource( this.components );
            this._fieldEditButtonsPanel = new System.Windows.Forms.Panel();
            this._autoNewTargetFieldButton = new DevExpress.XtraEditors.SimpleButton();
            this._newTargetFieldForFieldMappingButton = new DevExpress.XtraEditors.SimpleButton();
            this._editTargetFieldDetailsButton = new DevExpress.XtraEditors.SimpleButton();
            this.label8 = new DevExpress.XtraEditors.LabelControl();
            this._isNullableCheckBox = new DevExpress.XtraEditors.CheckEdit();
            this._targetFieldDetailScaleTextBox = new DevExpress.XtraEditors.TextEdit();
            this._targetFieldDetailDBTypeTextBox = new DevExpress.XtraEditors.TextEdit();
            this.label7 = new DevExpress.XtraEditors.LabelControl();
            this.label3 = new DevExpress.XtraEditors.LabelControl();
            this._targetFieldDetailPrecisionTextBox = new DevExpress.XtraEditors.TextEdit();
            this.label6 = new DevExpress.XtraEditors.LabelControl();
            this._targetFieldDetailNETTypeTextBox = new DevExpress.XtraEditors.TextEdit();
            this._targetFieldDetailMaxLengthTextBox = new DevExpress.XtraEditors.TextEdit();
            this.label2 = new DevExpress.XtraEditors.LabelControl();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this._targetFieldDetailFieldNameTextBox = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new DevExpress.XtraEditors.LabelControl();
            this._mainTooltip = new System.Windows.Forms.ToolTip( this.components );
            this._autoMapUnmappedFieldsButton = new DevExpress.XtraEditors.SimpleButton();
            this._autoMapFieldsButtonPanel = new System.Windows.Forms.Panel();
            this._syncSelectedButton = new DevExpress.XtraEditors.DropDownButton();
            this._syncSelectedMenu = new DevExpress.XtraBars.PopupMenu( this.components );
            this._syncTargetFieldWithModelFieldMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._syncModelFieldWithTargetFieldMenuItem = new DevExpress.XtraBars.BarButtonItem();
            this._barManager = new DevExpress.XtraBars.BarManager( this.components );
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this._reverseEngineerUnmappedFieldsButton = new DevExpress.XtraEditors.SimpleButton();
            this._allowedActionsPanel = new System.Windows.Forms.Panel();
            this._allowedActionsComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this._targetElementDetailsGroup = new DevExpress.XtraEditors.GroupControl();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            ( (System.ComponentModel.ISupportInitialize)( this._fieldMappingsBindingSource ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldBindingSource ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._fieldMappingsGrid ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._mainGridView ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceLookup ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceBindingSource ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceLookupView ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldLookup ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldLookupView ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._typeConverterLookup ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._typeConverterBindingSource ) ).BeginInit();
            this._fieldEditButtonsPanel.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this._isNullableCheckBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailScaleTextBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailDBTypeTextBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailPrecisionTextBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailNETTypeTextBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailMaxLengthTextBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailFieldNameTextBox.Properties ) ).BeginInit();
            this._autoMapFieldsButtonPanel.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this._syncSelectedMenu ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._barManager ) ).BeginInit();
            this._allowedActionsPanel.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this._allowedActionsComboBox.Properties ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetElementDetailsGroup ) ).BeginInit();
            this._targetElementDetailsGroup.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1 ) ).BeginInit();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1.Panel1 ) ).BeginInit();
            this.splitContainerControl1.Panel1.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1.Panel2 ) ).BeginInit();
            this.splitContainerControl1.Panel2.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _fieldMappingsBindingSource
            // 
            this._fieldMappingsBindingSource.DataSource = typeof( ApplicationCore.Mapping.FieldMapping );
            this._fieldMappingsBindingSource.PositionChanged += new System.EventHandler( this._fieldMappingsBindingSource_PositionChanged );
            // 
            // _targetFieldBindingSource
            // 
            this._targetFieldBindingSource.DataSource = typeof( DBDriverCore.IProjectElementFieldMapTargetElement );
            // 
            // _fieldMappingsGrid
            // 
            this._fieldMappingsGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this._fieldMappingsGrid.DataSource = this._fieldMappingsBindingSource;
            this._fieldMappingsGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fieldMappingsGrid.Location = new System.Drawing.Point( 0, 25 );
            this._fieldMappingsGrid.MainView = this._mainGridView;
            this._fieldMappingsGrid.Name = "_fieldMappingsGrid";
            this._fieldMappingsGrid.RepositoryItems.AddRange( new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this._targetFieldLookup,
            this._sequenceLookup,
            this._typeConverterLookup} );
            this._fieldMappingsGrid.Size = new System.Drawing.Size( 734, 434 );
            this._fieldMappingsGrid.TabIndex = 1;
            this._fieldMappingsGrid.ViewCollection.AddRange( new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainGridView} );
            // 
            // _mainGridView
            // 
            this._mainGridView.Columns.AddRange( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colMappedFieldName,
            this.colMappedFieldFieldIndex,
            this.colMappedFieldTypeAsString,
            this.colMappedTarget,
            this.colSequenceToUse,
            this.colTypeConverterToUse} );
            this._mainGridView.GridControl = this._fieldMappingsGrid;
            this._mainGridView.Name = "_mainGridView";
            this._mainGridView.OptionsSelection.MultiSelect = true;
            this._mainGridView.OptionsView.ColumnAutoWidth = false;
            this._mainGridView.OptionsView.ShowGroupPanel = false;
            this._mainGridView.SortInfo.AddRange( new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo( this.colMappedFieldFieldIndex, DevExpress.Data.ColumnSortOrder.Ascending ),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo( this.colMappedFieldName, DevExpress.Data.ColumnSortOrder.Ascending )} );
            this._mainGridView.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler( this._mainGridView_CustomRowCellEditForEditing );
            this._mainGridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler( this._mainGridView_SelectionChanged );
            this._mainGridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler( this._mainGridView_CellValueChanged );
            this._mainGridView.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler( this._mainGridView_CustomColumnSort );
            // 
            // colMappedFieldName
            // 
            this.colMappedFieldName.Caption = "Element name";
            this.colMappedFieldName.FieldName = "MappedFieldName";
            this.colMappedFieldName.Name = "colMappedFieldName";
            this.colMappedFieldName.OptionsColumn.AllowEdit = false;
            this.colMappedFieldName.OptionsColumn.ReadOnly = true;
            this.colMappedFieldName.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            this.colMappedFieldName.Visible = true;
            this.colMappedFieldName.VisibleIndex = 0;
            this.colMappedFieldName.Width = 233;
            // 
            // colMappedFieldFieldIndex
            // 
            this.colMappedFieldFieldIndex.Caption = "Order";
            this.colMappedFieldFieldIndex.FieldName = "MappedFieldFieldIndex";
            this.colMappedFieldFieldIndex.Name = "colMappedFieldFieldIndex";
            this.colMappedFieldFieldIndex.OptionsColumn.AllowEdit = false;
            this.colMappedFieldFieldIndex.OptionsColumn.ReadOnly = true;
            this.colMappedFieldFieldIndex.Visible = true;
            this.colMappedFieldFieldIndex.VisibleIndex = 1;
            this.colMappedFieldFieldIndex.Width = 54;
            // 
            // colMappedFieldTypeAsString
            // 
            this.colMappedFieldTypeAsString.Caption = ".NET Type";
            this.colMappedFieldTypeAsString.FieldName = "MappedFieldTypeAsString";
            this.colMappedFieldTypeAsString.Name = "colMappedFieldTypeAsString";
            this.colMappedFieldTypeAsString.OptionsColumn.AllowEdit = false;
            this.colMappedFieldTypeAsString.OptionsColumn.ReadOnly = true;
            this.colMappedFieldTypeAsString.Visible = true;
            this.colMappedFieldTypeAsString.VisibleIndex = 2;
            // 
            // colMappedTarget
            // 
            this.colMappedTarget.Caption = "Target element name";
            this.colMappedTarget.FieldName = "MappedTarget";
            this.colMappedTarget.Name = "colMappedTarget";
            this.colMappedTarget.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            this.colMappedTarget.Visible = true;
            this.colMappedTarget.VisibleIndex = 3;
            this.colMappedTarget.Width = 145;
            // 
            // colSequenceToUse
            // 
            this.colSequenceToUse.Caption = "Sequence";
            this.colSequenceToUse.ColumnEdit = this._sequenceLookup;
            this.colSequenceToUse.FieldName = "SequenceToUse";
            this.colSequenceToUse.Name = "colSequenceToUse";
            this.colSequenceToUse.Visible = true;
            this.colSequenceToUse.VisibleIndex = 4;
            // 
            // _sequenceLookup
            // 
            this._sequenceLookup.AutoHeight = false;
            this._sequenceLookup.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Combo )} );
            this._sequenceLookup.DataSource = this._sequenceBindingSource;
            this._sequenceLookup.DisplayMember = "FullNameWithCatalog";
            this._sequenceLookup.Name = "_sequenceLookup";
            this._sequenceLookup.NullText = "";
            this._sequenceLookup.PopupView = this._sequenceLookupView;
            // 
            // _sequenceBindingSource
            // 
            this._sequenceBindingSource.DataSource = typeof( DBDriverCore.DBSequence );
            // 
            // _sequenceLookupView
            // 
            this._sequenceLookupView.Columns.AddRange( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFullName} );
            this._sequenceLookupView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this._sequenceLookupView.Name = "_sequenceLookupView";
            this._sequenceLookupView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._sequenceLookupView.OptionsView.ShowGroupPanel = false;
            // 
            // colFullName
            // 
            this.colFullName.Caption = "Sequence name";
            this.colFullName.FieldName = "FullNameWithCatalog";
            this.colFullName.Name = "colFullName";
            this.colFullName.Visible = true;
            this.colFullName.VisibleIndex = 0;
            // 
            // colTypeConverterToUse
            // 
            this.colTypeConverterToUse.Caption = "TypeConverter to use";
            this.colTypeConverterToUse.FieldName = "TypeConverterToUse";
            this.colTypeConverterToUse.Name = "colTypeConverterToUse";
            this.colTypeConverterToUse.Visible = true;
            this.colTypeConverterToUse.VisibleIndex = 5;
            this.colTypeConverterToUse.Width = 163;
            // 
            // _targetFieldLookup
            // 
            this._targetFieldLookup.AutoHeight = false;
            this._targetFieldLookup.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Combo )} );
            this._targetFieldLookup.DataSource = this._targetFieldBindingSource;
            this._targetFieldLookup.Name = "_targetFieldLookup";
            this._targetFieldLookup.NullText = "";
            this._targetFieldLookup.PopupView = this._targetFieldLookupView;
            this._targetFieldLookup.Popup += new System.EventHandler( this._targetFieldLookup_Popup );
            // 
            // _targetFieldLookupView
            // 
            this._targetFieldLookupView.Columns.AddRange( new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colFieldName,
            this.colDbTypeAsString,
            this.colNETTypeAsString,
            this.colLength,
            this.colPrecision,
            this.colScale} );
            this._targetFieldLookupView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this._targetFieldLookupView.Name = "_targetFieldLookupView";
            this._targetFieldLookupView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this._targetFieldLookupView.OptionsView.ColumnAutoWidth = false;
            this._targetFieldLookupView.OptionsView.ShowGroupPanel = false;
            this._targetFieldLookupView.SortInfo.AddRange( new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo( this.colFieldName, DevExpress.Data.ColumnSortOrder.Ascending )} );
            // 
            // colFieldName
            // 
            this.colFieldName.Caption = "Field name";
            this.colFieldName.FieldName = "FieldName";
            this.colFieldName.Name = "colFieldName";
            this.colFieldName.OptionsColumn.ReadOnly = true;
            this.colFieldName.Visible = true;
            this.colFieldName.VisibleIndex = 0;
            this.colFieldName.Width = 134;
            // 
            // colDbTypeAsString
            // 
            this.colDbTypeAsString.Caption = "DB type";
            this.colDbTypeAsString.FieldName = "DbTypeAsString";
            this.colDbTypeAsString.Name = "colDbTypeAsString";
            this.colDbTypeAsString.OptionsColumn.ReadOnly = true;
            this.colDbTypeAsString.Visible = true;
            this.colDbTypeAsString.VisibleIndex = 1;
            this.colDbTypeAsString.Width = 70;
            // 
            // colNETTypeAsString
            // 
            this.colNETTypeAsString.Caption = ".NET type";
            this.colNETTypeAsString.FieldName = "NETTypeAsString";
            this.colNETTypeAsString.Name = "colNETTypeAsString";
            this.colNETTypeAsString.OptionsColumn.ReadOnly = true;
            this.colNETTypeAsString.Visible = true;
            this.colNETTypeAsString.VisibleIndex = 2;
            // 
            // colLength
            // 
            this.colLength.Caption = "Length";
            this.colLength.FieldName = "Length";
            this.colLength.Name = "colLength";
            this.colLength.OptionsColumn.ReadOnly = true;
            this.colLength.Visible = true;
            this.colLength.VisibleIndex = 3;
            this.colLength.Width = 74;
            // 
            // colPrecision
            // 
            this.colPrecision.Caption = "Precision";
            this.colPrecision.FieldName = "Precision";
            this.colPrecision.Name = "colPrecision";
            this.colPrecision.OptionsColumn.ReadOnly = true;
            this.colPrecision.Visible = true;
            this.colPrecision.VisibleIndex = 4;
            this.colPrecision.Width = 100;
            // 
            // colScale
            // 
            this.colScale.Caption = "Scale";
            this.colScale.FieldName = "Scale";
            this.colScale.Name = "colScale";
            this.colScale.OptionsColumn.ReadOnly = true;
            this.colScale.Visible = true;
            this.colScale.VisibleIndex = 5;
            this.colScale.Width = 139;
            // 
            // _typeConverterLookup
            // 
            this._typeConverterLookup.AutoHeight = false;
            this._typeConverterLookup.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Combo )} );
            this._typeConverterLookup.Columns.AddRange( new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo( "DataBindingDescription", "Type Converters Available", 350, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near, DevExpress.Data.ColumnSortOrder.Ascending, DevExpress.Utils.DefaultBoolean.Default )} );
            this._typeConverterLookup.DataSource = this._typeConverterBindingSource;
            this._typeConverterLookup.DisplayMember = "DataBindingDescription";
            this._typeConverterLookup.Name = "_typeConverterLookup";
            this._typeConverterLookup.NullText = "";
            this._typeConverterLookup.PopupWidth = 350;
            this._typeConverterLookup.ParseEditValue += new DevExpress.XtraEditors.Controls.ConvertEditValueEventHandler( this._typeConverterLookup_ParseEditValue );
            // 
            // _typeConverterBindingSource
            // 
            this._typeConverterBindingSource.DataSource = typeof( ApplicationCore.GeneralDataStructures.TypeConverterDefinition );
            // 
            // _fieldEditButtonsPanel
            // 
            this._fieldEditButtonsPanel.Controls.Add( this._autoNewTargetFieldButton );
            this._fieldEditButtonsPanel.Controls.Add( this._newTargetFieldForFieldMappingButton );
            this._fieldEditButtonsPanel.Controls.Add( this._editTargetFieldDetailsButton );
            this._fieldEditButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._fieldEditButtonsPanel.Location = new System.Drawing.Point( 629, 23 );
            this._fieldEditButtonsPanel.Name = "_fieldEditButtonsPanel";
            this._fieldEditButtonsPanel.Size = new System.Drawing.Size( 103, 105 );
            this._fieldEditButtonsPanel.TabIndex = 7;
            // 
            // _autoNewTargetFieldButton
            // 
            this._autoNewTargetFieldButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._autoNewTargetFieldButton.Enabled = false;
            this._autoNewTargetFieldButton.Location = new System.Drawing.Point( 4, 66 );
            this._autoNewTargetFieldButton.Name = "_autoNewTargetFieldButton";
            this._autoNewTargetFieldButton.Size = new System.Drawing.Size( 97, 23 );
            this._autoNewTargetFieldButton.TabIndex = 1;
            this._autoNewTargetFieldButton.Text = "Auto-new field";
            this._autoNewTargetFieldButton.Click += new System.EventHandler( this._autoNewTargetFieldButton_Click );
            // 
            // _newTargetFieldForFieldMappingButton
            // 
            this._newTargetFieldForFieldMappingButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._newTargetFieldForFieldMappingButton.Enabled = false;
            this._newTargetFieldForFieldMappingButton.Location = new System.Drawing.Point( 4, 38 );
            this._newTargetFieldForFieldMappingButton.Name = "_newTargetFieldForFieldMappingButton";
            this._newTargetFieldForFieldMappingButton.Size = new System.Drawing.Size( 97, 23 );
            this._newTargetFieldForFieldMappingButton.TabIndex = 1;
            this._newTargetFieldForFieldMappingButton.Text = "Ne&w field...";
            this._mainTooltip.SetToolTip( this._newTargetFieldForFieldMappingButton, "Create a new field in the selected target and maps the currently selected entity" +
                    " field on it" );
            this._newTargetFieldForFieldMappingButton.Click += new System.EventHandler( this._newTargetFieldButton_Click );
            // 
            // _editTargetFieldDetailsButton
            // 
            this._editTargetFieldDetailsButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._editTargetFieldDetailsButton.Enabled = false;
            this._editTargetFieldDetailsButton.Location = new System.Drawing.Point( 4, 10 );
            this._editTargetFieldDetailsButton.Name = "_editTargetFieldDetailsButton";
            this._editTargetFieldDetailsButton.Size = new System.Drawing.Size( 97, 23 );
            this._editTargetFieldDetailsButton.TabIndex = 0;
            this._editTargetFieldDetailsButton.Text = "Edi&t field...";
            this._mainTooltip.SetToolTip( this._editTargetFieldDetailsButton, "Edit the current target field details" );
            this._editTargetFieldDetailsButton.Click += new System.EventHandler( this._editTargetFieldDetailsButton_Click );
            // 
            // label8
            // 
            this.label8.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label8.Location = new System.Drawing.Point( 495, 81 );
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size( 48, 13 );
            this.label8.TabIndex = 6;
            this.label8.Text = "Is nullable";
            // 
            // _isNullableCheckBox
            // 
            this._isNullableCheckBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._isNullableCheckBox.DataBindings.Add( new System.Windows.Forms.Binding( "Checked", this._fieldMappingsBindingSource, "MappedTarget.IsNullable", true ) );
            this._isNullableCheckBox.Enabled = false;
            this._isNullableCheckBox.Location = new System.Drawing.Point( 563, 79 );
            this._isNullableCheckBox.Name = "_isNullableCheckBox";
            this._isNullableCheckBox.Size = new System.Drawing.Size( 17, 19 );
            this._isNullableCheckBox.TabIndex = 5;
            this._isNullableCheckBox.TabStop = false;
            // 
            // _targetFieldDetailScaleTextBox
            // 
            this._targetFieldDetailScaleTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._targetFieldDetailScaleTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.Scale", true ) );
            this._targetFieldDetailScaleTextBox.Enabled = false;
            this._targetFieldDetailScaleTextBox.Location = new System.Drawing.Point( 563, 54 );
            this._targetFieldDetailScaleTextBox.Name = "_targetFieldDetailScaleTextBox";
            this._targetFieldDetailScaleTextBox.Size = new System.Drawing.Size( 60, 20 );
            this._targetFieldDetailScaleTextBox.TabIndex = 3;
            this._targetFieldDetailScaleTextBox.TabStop = false;
            // 
            // _targetFieldDetailDBTypeTextBox
            // 
            this._targetFieldDetailDBTypeTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._targetFieldDetailDBTypeTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.DbTypeAsString", true ) );
            this._targetFieldDetailDBTypeTextBox.Enabled = false;
            this._targetFieldDetailDBTypeTextBox.Location = new System.Drawing.Point( 92, 78 );
            this._targetFieldDetailDBTypeTextBox.Name = "_targetFieldDetailDBTypeTextBox";
            this._targetFieldDetailDBTypeTextBox.Size = new System.Drawing.Size( 384, 20 );
            this._targetFieldDetailDBTypeTextBox.TabIndex = 3;
            this._targetFieldDetailDBTypeTextBox.TabStop = false;
            // 
            // label7
            // 
            this.label7.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label7.Location = new System.Drawing.Point( 495, 57 );
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size( 25, 13 );
            this.label7.TabIndex = 2;
            this.label7.Text = "Scale";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point( 10, 81 );
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size( 40, 13 );
            this.label3.TabIndex = 2;
            this.label3.Text = "DB Type";
            // 
            // _targetFieldDetailPrecisionTextBox
            // 
            this._targetFieldDetailPrecisionTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._targetFieldDetailPrecisionTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.Precision", true ) );
            this._targetFieldDetailPrecisionTextBox.Enabled = false;
            this._targetFieldDetailPrecisionTextBox.Location = new System.Drawing.Point( 563, 30 );
            this._targetFieldDetailPrecisionTextBox.Name = "_targetFieldDetailPrecisionTextBox";
            this._targetFieldDetailPrecisionTextBox.Size = new System.Drawing.Size( 60, 20 );
            this._targetFieldDetailPrecisionTextBox.TabIndex = 3;
            this._targetFieldDetailPrecisionTextBox.TabStop = false;
            // 
            // label6
            // 
            this.label6.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.label6.Location = new System.Drawing.Point( 495, 33 );
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size( 42, 13 );
            this.label6.TabIndex = 2;
            this.label6.Text = "Precision";
            // 
            // _targetFieldDetailNETTypeTextBox
            // 
            this._targetFieldDetailNETTypeTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._targetFieldDetailNETTypeTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.NETTypeAsString", true ) );
            this._targetFieldDetailNETTypeTextBox.Enabled = false;
            this._targetFieldDetailNETTypeTextBox.Location = new System.Drawing.Point( 92, 54 );
            this._targetFieldDetailNETTypeTextBox.Name = "_targetFieldDetailNETTypeTextBox";
            this._targetFieldDetailNETTypeTextBox.Size = new System.Drawing.Size( 384, 20 );
            this._targetFieldDetailNETTypeTextBox.TabIndex = 3;
            this._targetFieldDetailNETTypeTextBox.TabStop = false;
            // 
            // _targetFieldDetailMaxLengthTextBox
            // 
            this._targetFieldDetailMaxLengthTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.Length", true ) );
            this._targetFieldDetailMaxLengthTextBox.Enabled = false;
            this._targetFieldDetailMaxLengthTextBox.Location = new System.Drawing.Point( 92, 102 );
            this._targetFieldDetailMaxLengthTextBox.Name = "_targetFieldDetailMaxLengthTextBox";
            this._targetFieldDetailMaxLengthTextBox.Size = new System.Drawing.Size( 123, 20 );
            this._targetFieldDetailMaxLengthTextBox.TabIndex = 1;
            this._targetFieldDetailMaxLengthTextBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point( 10, 57 );
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size( 48, 13 );
            this.label2.TabIndex = 2;
            this.label2.Text = ".NET type";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point( 10, 105 );
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size( 57, 13 );
            this.label4.TabIndex = 0;
            this.label4.Text = "Max. length";
            // 
            // _targetFieldDetailFieldNameTextBox
            // 
            this._targetFieldDetailFieldNameTextBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._targetFieldDetailFieldNameTextBox.DataBindings.Add( new System.Windows.Forms.Binding( "Text", this._fieldMappingsBindingSource, "MappedTarget.FieldName", true ) );
            this._targetFieldDetailFieldNameTextBox.Enabled = false;
            this._targetFieldDetailFieldNameTextBox.Location = new System.Drawing.Point( 92, 30 );
            this._targetFieldDetailFieldNameTextBox.Name = "_targetFieldDetailFieldNameTextBox";
            this._targetFieldDetailFieldNameTextBox.Size = new System.Drawing.Size( 384, 20 );
            this._targetFieldDetailFieldNameTextBox.TabIndex = 1;
            this._targetFieldDetailFieldNameTextBox.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point( 10, 33 );
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size( 27, 13 );
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // _autoMapUnmappedFieldsButton
            // 
            this._autoMapUnmappedFieldsButton.Enabled = false;
            this._autoMapUnmappedFieldsButton.Location = new System.Drawing.Point( 130, 2 );
            this._autoMapUnmappedFieldsButton.Name = "_autoMapUnmappedFieldsButton";
            this._autoMapUnmappedFieldsButton.Size = new System.Drawing.Size( 240, 23 );
            this._autoMapUnmappedFieldsButton.TabIndex = 1;
            this._autoMapUnmappedFieldsButton.Text = "Auto-map unmapped fields to new target fields";
            this._mainTooltip.SetToolTip( this._autoMapUnmappedFieldsButton, "Creates new target fields for unmapped entity fields and maps the entity fields o" +
                    "nto the newly created table fields" );
            this._autoMapUnmappedFieldsButton.Click += new System.EventHandler( this._autoMapUnmappedFieldsButton_Click );
            // 
            // _autoMapFieldsButtonPanel
            // 
            this._autoMapFieldsButtonPanel.Controls.Add( this._syncSelectedButton );
            this._autoMapFieldsButtonPanel.Controls.Add( this._reverseEngineerUnmappedFieldsButton );
            this._autoMapFieldsButtonPanel.Controls.Add( this._autoMapUnmappedFieldsButton );
            this._autoMapFieldsButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._autoMapFieldsButtonPanel.Location = new System.Drawing.Point( 0, 459 );
            this._autoMapFieldsButtonPanel.Name = "_autoMapFieldsButtonPanel";
            this._autoMapFieldsButtonPanel.Size = new System.Drawing.Size( 734, 28 );
            this._autoMapFieldsButtonPanel.TabIndex = 2;
            // 
            // _syncSelectedButton
            // 
            this._syncSelectedButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.Show;
            this._syncSelectedButton.DropDownControl = this._syncSelectedMenu;
            this._syncSelectedButton.Location = new System.Drawing.Point( 1, 2 );
            this._syncSelectedButton.Name = "_syncSelectedButton";
            this._syncSelectedButton.Size = new System.Drawing.Size( 123, 23 );
            this._syncSelectedButton.TabIndex = 3;
            this._syncSelectedButton.Text = "Sync selected...";
            // 
            // _syncSelectedMenu
            // 
            this._syncSelectedMenu.LinksPersistInfo.AddRange( new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo( this._syncTargetFieldWithModelFieldMenuItem ),
            new DevExpress.XtraBars.LinkPersistInfo( this._syncModelFieldWithTargetFieldMenuItem )} );
            this._syncSelectedMenu.Manager = this._barManager;
            this._syncSelectedMenu.Name = "_syncSelectedMenu";
            // 
            // _syncTargetFieldWithModelFieldMenuItem
            // 
            this._syncTargetFieldWithModelFieldMenuItem.Caption = "Sync Target Field With Model Field";
            this._syncTargetFieldWithModelFieldMenuItem.Id = 0;
            this._syncTargetFieldWithModelFieldMenuItem.Name = "_syncTargetFieldWithModelFieldMenuItem";
            // 
            // _syncModelFieldWithTargetFieldMenuItem
            // 
            this._syncModelFieldWithTargetFieldMenuItem.Caption = "Sync Model Field With Target Field";
            this._syncModelFieldWithTargetFieldMenuItem.Id = 2;
            this._syncModelFieldWithTargetFieldMenuItem.Name = "_syncModelFieldWithTargetFieldMenuItem";
            // 
            // _barManager
            // 
            this._barManager.DockControls.Add( this.barDockControlTop );
            this._barManager.DockControls.Add( this.barDockControlBottom );
            this._barManager.DockControls.Add( this.barDockControlLeft );
            this._barManager.DockControls.Add( this.barDockControlRight );
            this._barManager.Form = this;
            this._barManager.Items.AddRange( new DevExpress.XtraBars.BarItem[] {
            this._syncTargetFieldWithModelFieldMenuItem,
            this._syncModelFieldWithTargetFieldMenuItem} );
            this._barManager.MaxItemId = 3;
            this._barManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler( this._barManager_ItemClick );
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point( 0, 0 );
            this.barDockControlTop.Manager = this._barManager;
            this.barDockControlTop.Size = new System.Drawing.Size( 734, 0 );
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point( 0, 627 );
            this.barDockControlBottom.Manager = this._barManager;
            this.barDockControlBottom.Size = new System.Drawing.Size( 734, 0 );
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point( 0, 0 );
            this.barDockControlLeft.Manager = this._barManager;
            this.barDockControlLeft.Size = new System.Drawing.Size( 0, 627 );
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point( 734, 0 );
            this.barDockControlRight.Manager = this._barManager;
            this.barDockControlRight.Size = new System.Drawing.Size( 0, 627 );
            // 
            // _reverseEngineerUnmappedFieldsButton
            // 
            this._reverseEngineerUnmappedFieldsButton.Location = new System.Drawing.Point( 376, 2 );
            this._reverseEngineerUnmappedFieldsButton.Name = "_reverseEngineerUnmappedFieldsButton";
            this._reverseEngineerUnmappedFieldsButton.Size = new System.Drawing.Size( 215, 23 );
            this._reverseEngineerUnmappedFieldsButton.TabIndex = 2;
            this._reverseEngineerUnmappedFieldsButton.Text = "Reverse-engineer unmapped target fields";
            this._reverseEngineerUnmappedFieldsButton.Click += new System.EventHandler( this._reverseEngineerUnmappedFieldsButton_Click );
            // 
            // _allowedActionsPanel
            // 
            this._allowedActionsPanel.Controls.Add( this._allowedActionsComboBox );
            this._allowedActionsPanel.Controls.Add( this.label5 );
            this._allowedActionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._allowedActionsPanel.Location = new System.Drawing.Point( 0, 0 );
            this._allowedActionsPanel.Name = "_allowedActionsPanel";
            this._allowedActionsPanel.Size = new System.Drawing.Size( 734, 25 );
            this._allowedActionsPanel.TabIndex = 7;
            this._allowedActionsPanel.Visible = false;
            // 
            // _allowedActionsComboBox
            // 
            this._allowedActionsComboBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this._allowedActionsComboBox.Location = new System.Drawing.Point( 101, 1 );
            this._allowedActionsComboBox.Name = "_allowedActionsComboBox";
            this._allowedActionsComboBox.Properties.Buttons.AddRange( new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton( DevExpress.XtraEditors.Controls.ButtonPredefines.Combo )} );
            this._allowedActionsComboBox.Properties.DropDownRows = 8;
            this._allowedActionsComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this._allowedActionsComboBox.Size = new System.Drawing.Size( 426, 20 );
            this._allowedActionsComboBox.TabIndex = 1;
            this._allowedActionsComboBox.SelectedIndexChanged += new System.EventHandler( this._allowedActionsComboBox_SelectedIndexChanged );
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point( 6, 4 );
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size( 74, 13 );
            this.label5.TabIndex = 0;
            this.label5.Text = "Allowed actions";
            // 
            // _targetElementDetailsGroup
            // 
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailMaxLengthTextBox );
            this._targetElementDetailsGroup.Controls.Add( this._fieldEditButtonsPanel );
            this._targetElementDetailsGroup.Controls.Add( this.label8 );
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailNETTypeTextBox );
            this._targetElementDetailsGroup.Controls.Add( this.label6 );
            this._targetElementDetailsGroup.Controls.Add( this._isNullableCheckBox );
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailPrecisionTextBox );
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailScaleTextBox );
            this._targetElementDetailsGroup.Controls.Add( this.label2 );
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailFieldNameTextBox );
            this._targetElementDetailsGroup.Controls.Add( this.label3 );
            this._targetElementDetailsGroup.Controls.Add( this._targetFieldDetailDBTypeTextBox );
            this._targetElementDetailsGroup.Controls.Add( this.label4 );
            this._targetElementDetailsGroup.Controls.Add( this.label1 );
            this._targetElementDetailsGroup.Controls.Add( this.label7 );
            this._targetElementDetailsGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this._targetElementDetailsGroup.Location = new System.Drawing.Point( 0, 0 );
            this._targetElementDetailsGroup.Name = "_targetElementDetailsGroup";
            this._targetElementDetailsGroup.Size = new System.Drawing.Size( 734, 130 );
            this._targetElementDetailsGroup.TabIndex = 8;
            this._targetElementDetailsGroup.Text = "Target element details";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.CollapsePanel = DevExpress.XtraEditors.SplitCollapsePanel.Panel2;
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point( 0, 0 );
            this.splitContainerControl1.Name = "splitContainerControl1";
            // 
            // splitContainerControl1.Panel1
            // 
            this.splitContainerControl1.Panel1.Controls.Add( this._fieldMappingsGrid );
            this.splitContainerControl1.Panel1.Controls.Add( this._allowedActionsPanel );
            this.splitContainerControl1.Panel1.Controls.Add( this._autoMapFieldsButtonPanel );
            this.splitContainerControl1.Panel1.Text = "Panel1";
            // 
            // splitContainerControl1.Panel2
            // 
            this.splitContainerControl1.Panel2.Controls.Add( this._targetElementDetailsGroup );
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size( 734, 627 );
            this.splitContainerControl1.SplitterPosition = 130;
            this.splitContainerControl1.TabIndex = 13;
            this.splitContainerControl1.Text = "splitContainerControl1";
            // 
            // FieldMappingsEditor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add( this.splitContainerControl1 );
            this.Controls.Add( this.barDockControlLeft );
            this.Controls.Add( this.barDockControlRight );
            this.Controls.Add( this.barDockControlBottom );
            this.Controls.Add( this.barDockControlTop );
            this.Name = "FieldMappingsEditor";
            this.Size = new System.Drawing.Size( 734, 627 );
            ( (System.ComponentModel.ISupportInitialize)( this._fieldMappingsBindingSource ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldBindingSource ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._fieldMappingsGrid ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._mainGridView ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceLookup ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceBindingSource ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._sequenceLookupView ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldLookup ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldLookupView ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._typeConverterLookup ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._typeConverterBindingSource ) ).EndInit();
            this._fieldEditButtonsPanel.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this._isNullableCheckBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailScaleTextBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailDBTypeTextBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailPrecisionTextBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailNETTypeTextBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailMaxLengthTextBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetFieldDetailFieldNameTextBox.Properties ) ).EndInit();
            this._autoMapFieldsButtonPanel.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this._syncSelectedMenu ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._barManager ) ).EndInit();
            this._allowedActionsPanel.ResumeLayout( false );
            this._allowedActionsPanel.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this._allowedActionsComboBox.Properties ) ).EndInit();
            ( (System.ComponentModel.ISupportInitialize)( this._targetElementDetailsGroup ) ).EndInit();
            this._targetElementDetailsGroup.ResumeLayout( false );
            this._targetElementDetailsGroup.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1.Panel1 ) ).EndInit();
            this.splitContainerControl1.Panel1.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1.Panel2 ) ).EndInit();
            this.splitContainerControl1.Panel2.ResumeLayout( false );
            ( (System.ComponentModel.ISupportInitialize)( this.splitContainerControl1 ) ).EndInit();
            this.splitContainerControl1.ResumeLayout( false );
            this.ResumeLayout( false );
            this.PerformLayout();
		}

		#endregion

        /// <summary>
        /// Drives the grid and the read-only detail boxes, whose bindings read MappedTarget.* of
        /// the current row.
        /// </summary>
        private System.Windows.Forms.BindingSource _fieldMappingsBindingSource;
        /// <summary>
        /// Filled by SetTargetsInMappingUI with the fields of the current target that can be
        /// mapped.
        /// </summary>
        private System.Windows.Forms.BindingSource _targetFieldBindingSource;
        private DevExpress.XtraGrid.Views.Grid.GridView _mainGridView;
        private DevExpress.XtraGrid.Columns.GridColumn colMappedFieldName;
        private DevExpress.XtraGrid.Columns.GridColumn colMappedTarget;
        private DevExpress.XtraGrid.Columns.GridColumn colSequenceToUse;
        private DevExpress.XtraGrid.Columns.GridColumn colTypeConverterToUse;
        /// <summary>
        /// Not set as the column editor. CustomRowCellEditForEditing hands it to the target column
        /// when a cell editor opens.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit _targetFieldLookup;
        private DevExpress.XtraGrid.Views.Grid.GridView _targetFieldLookupView;
        private DevExpress.XtraGrid.Columns.GridColumn colFieldName;
        private DevExpress.XtraGrid.Columns.GridColumn colDbTypeAsString;
        private DevExpress.XtraGrid.Columns.GridColumn colLength;
        private DevExpress.XtraGrid.Columns.GridColumn colPrecision;
        private DevExpress.XtraGrid.Columns.GridColumn colScale;
        /// <summary>
        /// Reloaded by SetTargetsInMappingUI and again on a sequence-set invalidation for this
        /// mapping's driver.
        /// </summary>
        private System.Windows.Forms.BindingSource _sequenceBindingSource;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit _sequenceLookup;
        private DevExpress.XtraGrid.Views.Grid.GridView _sequenceLookupView;
        private DevExpress.XtraGrid.Columns.GridColumn colNETTypeAsString;
        private DevExpress.XtraGrid.Columns.GridColumn colMappedFieldTypeAsString;
        /// <summary>
        /// Like the target lookup, it is assigned per cell, and its list is rebuilt by
        /// RefreshTypeConvertersInUI for each row.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit _typeConverterLookup;
        private System.Windows.Forms.BindingSource _typeConverterBindingSource;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailScaleTextBox;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailDBTypeTextBox;
        private DevExpress.XtraEditors.LabelControl label7;
        private DevExpress.XtraEditors.LabelControl label3;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailPrecisionTextBox;
        private DevExpress.XtraEditors.LabelControl label6;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailNETTypeTextBox;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailMaxLengthTextBox;
        private DevExpress.XtraEditors.LabelControl label2;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.TextEdit _targetFieldDetailFieldNameTextBox;
        private DevExpress.XtraEditors.LabelControl label1;
        private DevExpress.XtraEditors.SimpleButton _editTargetFieldDetailsButton;
        private DevExpress.XtraEditors.SimpleButton _newTargetFieldForFieldMappingButton;
        private System.Windows.Forms.ToolTip _mainTooltip;
        private DevExpress.XtraEditors.CheckEdit _isNullableCheckBox;
        private DevExpress.XtraEditors.LabelControl label8;
        private System.Windows.Forms.Panel _autoMapFieldsButtonPanel;
        private DevExpress.XtraEditors.SimpleButton _autoMapUnmappedFieldsButton;
        private System.Windows.Forms.Panel _fieldEditButtonsPanel;
        private DevExpress.XtraEditors.SimpleButton _autoNewTargetFieldButton;
        private DevExpress.XtraEditors.SimpleButton _reverseEngineerUnmappedFieldsButton;
        private DevExpress.XtraGrid.Columns.GridColumn colFullName;
        private DevExpress.XtraGrid.Columns.GridColumn colMappedFieldFieldIndex;
        /// <summary>
        /// Its SetActiveRow is used by SelectFieldMapping to focus a given field mapping.
        /// </summary>
        private BetterXtraGrid _fieldMappingsGrid;
        private System.Windows.Forms.Panel _allowedActionsPanel;
        private DevExpress.XtraEditors.LabelControl label5;
        /// <summary>
        /// Its item positions must line up with _determinedSupportedActionCombinations for the
        /// index mapping in BindData and SelectedIndexChanged.
        /// </summary>
        private DevExpress.XtraEditors.ComboBoxEdit _allowedActionsComboBox;
        private DevExpress.XtraEditors.DropDownButton _syncSelectedButton;
        private DevExpress.XtraBars.PopupMenu _syncSelectedMenu;
        /// <summary>
        /// Enabled separately from the sync button, only for targets whose schema allows new
        /// elements.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem _syncTargetFieldWithModelFieldMenuItem;
        private DevExpress.XtraBars.BarButtonItem _syncModelFieldWithTargetFieldMenuItem;
        private DevExpress.XtraBars.BarManager _barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraEditors.GroupControl _targetElementDetailsGroup;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
	}
}
