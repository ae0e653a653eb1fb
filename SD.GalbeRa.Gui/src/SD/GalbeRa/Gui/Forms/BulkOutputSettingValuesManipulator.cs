/*
 * Lets the user pick a model (the entity model or one of the project's derived models), then an
 * element type valid for that model. Every element of that type in the current project is listed
 * in a multi-select grid, and the selected rows are handed to an embedded OutputSettingsEditor so
 * their output setting values can be edited together. Control moves through event handlers in a
 * fixed cascade: loading fills the model list and selects its first entry, a model change refills
 * the element-type list, an element-type change rebinds the grid, and each grid selection change
 * rebinds the editor. Every step reads the current project afresh from GuiStateSingleton. The
 * dialog's size is restored on construction and saved again on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Gui.Controls;
using ProjectClasses = SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Form to manipulate the setting values of selected target elements in a bulk manner
	/// </summary>
	public class BulkOutputSettingValuesManipulator : DevExpress.XtraEditors.XtraForm
	{
		#region Class Member Declarations

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private DevExpress.XtraEditors.ImageComboBoxEdit	_outputSettingsElementComboBox;
		private DevExpress.XtraEditors.LabelControl			_outputSettingsElementLabel;
		private DevExpress.XtraEditors.GroupControl			groupBox1;
		private DevExpress.XtraGrid.Views.Grid.GridView		_mainView;
		private DevExpress.XtraEditors.SimpleButton			_okButton;
		private Panel panel1;
		private BetterXtraGrid								_foundElementsGrid;
		private SD.GalbeRa.Gui.Controls.OutputSettingsEditor _outputSettingsEditor;
		/// <summary>
		/// Element types that are never offered in the element-type list, even when their
		/// model-type attribute matches the selected model; filled once in the constructor.
		/// </summary>
		private HashSet<FrameworkSettingTargetElementType>	_elementTypesToIgnore;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraEditors.LabelControl			labelControl1;
		private DevExpress.XtraEditors.ComboBoxEdit			_modelSelector;
		private Controls.NotePanel							notePanel1;
		private DevExpress.Utils.ImageCollection			_outputSettingsComboBoxIcons;

		/// <summary>
		/// Positions of the images in _outputSettingsComboBoxIcons. Each value must equal the index
		/// at which InitializeComponent inserts the matching image, because GetIconIndex returns
		/// these numbers as the image index of each combo item.
		/// </summary>
		private enum IconIndex
		{
			Entity = 0,
			ValueType = 1,
			TypedList = 2,
			TypedView = 3,
			SPCall = 4,
			Field = 5,
			Navigator = 6,
			Forf = 7,
			Parameter = 8,
			TvfCall = 9,
			RootDocument = 10,
			EmbeddedDocument = 11,
			DocumentField = 12
		}
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public BulkOutputSettingValuesManipulator()
		{
			InitializeComponent();

			// The designer size is taken as the minimum before the saved size is applied. A
			// restored size can therefore enlarge the dialog, but the user can never shrink it
			// below its designed layout.
			this.MinimumSize = this.Size;
			Gui.Classes.GuiStateSingleton.GetInstance().SetDialogSizeToSavedSize(this, Gui.Classes.SizePersistableUIDialogType.BulkElementSettingManipulator);

			_elementTypesToIgnore = new HashSet<FrameworkSettingTargetElementType>()
			{
				FrameworkSettingTargetElementType.None,
				FrameworkSettingTargetElementType.FieldInRelatedElement,
				FrameworkSettingTargetElementType.Project
			};

			this.Icon = Gui.Properties.Resources.AppIcon_v5;
			
			// Hides the bulk info panel, the rule editors, the default element panels and the
			// custom properties tab of the embedded editor; BindElements later switches the
			// interfaces, namespaces and attributes tabs on or off per element type.
			_outputSettingsEditor.DisplaySettingValuesBulkInfoPanel = false;
			_outputSettingsEditor.DisplayAdditionalInterfacesRuleEditor = false;
			_outputSettingsEditor.DisplayAdditionalNamespacesRuleEditor = false;
			_outputSettingsEditor.DisplayAttributeRuleEditor = false;
			_outputSettingsEditor.DisplayDefaultElementsPanels = false;
			_outputSettingsEditor.DisplayCustomPropertiesTab = false;
		}


		/// <summary>
		/// Handles the OnLoaded event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Filling runs after the base load, and InitializeControls starts the cascade that
			// also fills the element-type list.
			this.InitializeControls();
		}

		
		/// <summary>
		/// Handles the OnClosed event. Stores the modified size of the dialog in the application state
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			// The size is stored under the same dialog type key that the constructor reads, so the
			// next instance opens at this size.
			Gui.Classes.GuiStateSingleton.GetInstance().StoreDialogSizeForDialogType(Gui.Classes.SizePersistableUIDialogType.BulkElementSettingManipulator, this.Size);
		}
		

		/// <summary>
		/// Initializes controls
		/// </summary>
		private void InitializeControls()
		{
			ProjectClasses.Project currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			// Without an open project both combo boxes stay empty, so no later step has anything
			// to bind.
			if(currentProject == null)
			{
				return;
			}

			// Entity Model
			_modelSelector.Properties.Items.Add("Entity Model");
			// Add any derived models
			_modelSelector.Properties.Items.AddRange(currentProject.DerivedModels.Select(dm => dm.Name).OrderBy(s=>s).ToList());
			// Selecting index 0 changes the edit value and so raises
			// _modelSelector_EditValueChanged, which fills the element-type list for the entity
			// model. Index 0 is always the entity model entry, with derived model names following
			// in sorted order; GetSelectedTargetFrameworkHolder depends on this layout.
			_modelSelector.SelectedIndex = 0;
		}

		
		/// <summary>
		/// Fills the ElementTypeComboBox with all available OutputSettingValueTarget names
		/// </summary>
		private void FillElementTypeComboBox()
		{
			// The items are cleared before the holder check, so when no model or project is
			// available the element-type list ends up empty.
			_outputSettingsElementComboBox.Properties.Items.Clear();
			var itemList = new List<ImageComboBoxItem>();

			var selectedTargetFrameworkHolder = GetSelectedTargetFrameworkHolder();
			if (selectedTargetFrameworkHolder == null)
			{
				return;
			}
			
			foreach (var fstValue in Enum.GetValues(typeof(FrameworkSettingTargetElementType)))
			{
				FrameworkSettingTargetElementType fst = (FrameworkSettingTargetElementType)(int)fstValue;
				ApplicationCore.Attributes.ModelTypeUsageAttribute mtup = fst.GetAttributeOfType<ApplicationCore.Attributes.ModelTypeUsageAttribute>();
				// An element type is offered only if it carries a ModelTypeUsageAttribute whose
				// ModelType equals the selected holder's ModelType, and it is not in
				// _elementTypesToIgnore; types without the attribute are skipped. The enum value
				// itself becomes the item value, which the element-type change handler casts back.
				if(mtup!=null && mtup.ModelType == selectedTargetFrameworkHolder.ModelType && !_elementTypesToIgnore.Contains(fst))
				{
					itemList.Add(new ImageComboBoxItem(fst.ToString(), fst, GetIconIndex(fst)));
				}
			}

			this._outputSettingsElementComboBox.Properties.Items.AddRange(itemList.ToArray());
			// No element type is preselected, so the grid is not rebound until the user chooses
			// one; the change handler ignores this -1 state.
			_outputSettingsElementComboBox.SelectedIndex = -1;
		}
		

		/// <summary>
		/// Gets the model selected in _modelSelector.
		/// </summary>
		/// <returns>The model selected in _modelSelector</returns>
		private ITargetFrameworkHolder GetSelectedTargetFrameworkHolder()
		{
			// Nothing selected
			if (_modelSelector.SelectedIndex < 0)
			{
				return null;
			}

			ProjectClasses.Project currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return null;
			}
			// the entity model is selected
			if (_modelSelector.SelectedIndex == 0)
			{
				// Index 0 maps to the project itself, acting as the entity-model holder and
				// matching the first entry added by InitializeControls.
				return currentProject;
			}
			else
			{
				// a derived model is selected.
				string selectedModelName = _modelSelector.EditValue as string;
				if(string.IsNullOrWhiteSpace(selectedModelName))
				{
					return null;
				}
				// A derived model is found by exact name, taking the first match; null is returned
				// when no derived model has that name.
				return currentProject.DerivedModels.FirstOrDefault(d=>d.Name==selectedModelName);
			}
		}

		/// <summary>
		/// Maps an element type to an image index in _outputSettingsComboBoxIcons. Several types
		/// share an image: the three field kinds use Field, both navigator kinds use Navigator,
		/// both related-field kinds use Forf, both parameter kinds use Parameter, and the three
		/// document field kinds use DocumentField. Any type not listed keeps the initial 0, the
		/// Entity image.
		/// </summary>
		private static int GetIconIndex(FrameworkSettingTargetElementType targetElementType)
		{
			var iconIndex = 0;
			switch (targetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
					iconIndex = (int)IconIndex.Entity;
					break;
				case FrameworkSettingTargetElementType.ValueType:
					iconIndex = (int)IconIndex.ValueType;
					break;
				case FrameworkSettingTargetElementType.TypedListField:
				case FrameworkSettingTargetElementType.TypedViewField:
				case FrameworkSettingTargetElementType.NormalField:
					iconIndex = (int) IconIndex.Field;
					break;
				case FrameworkSettingTargetElementType.NavigatorCollection:
				case FrameworkSettingTargetElementType.NavigatorSingleValue:
					iconIndex = (int) IconIndex.Navigator;
					break;
				case FrameworkSettingTargetElementType.TypedList:
					iconIndex = (int) IconIndex.TypedList;
					break;
				case FrameworkSettingTargetElementType.TypedView:
					iconIndex = (int) IconIndex.TypedView;
					break;
				case FrameworkSettingTargetElementType.SPCall:
					iconIndex = (int) IconIndex.SPCall;
					break;
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
				case FrameworkSettingTargetElementType.ForeignKeyField:
					iconIndex = (int) IconIndex.Forf;
					break;
				case FrameworkSettingTargetElementType.SPCallParameter:
					iconIndex = (int) IconIndex.Parameter;
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					iconIndex = (int) IconIndex.TvfCall;
					break;
				case FrameworkSettingTargetElementType.TvfCallParameter:
					iconIndex = (int) IconIndex.Parameter;
					break;
				case FrameworkSettingTargetElementType.RootDerivedElement:
					iconIndex = (int) IconIndex.RootDocument;
					break;
				case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
					iconIndex = (int) IconIndex.EmbeddedDocument;
					break;
				case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
				case FrameworkSettingTargetElementType.ExtractedIdentifier:
				case FrameworkSettingTargetElementType.FilterProperty:
					iconIndex = (int) IconIndex.DocumentField;
					break;
			}
			return iconIndex;
		}
		

		/// <summary>
		/// Binds the elements of the project found to _foundElementsGrid
		/// </summary>
		/// <param name="settingValuesTargetType">Selected setting value target type</param>
		private void BindElements(FrameworkSettingTargetElementType settingValuesTargetType)
		{
			ProjectClasses.Project currentProject = Classes.GuiStateSingleton.GetInstance().CurrentProject;
			if(currentProject == null)
			{
				return;
			}
			
			// find all elements of settingValuesTargetType and bind them
			IEnumerable<object> setValuesTargets = null;
			// The three flags start true, and each case turns off the tabs that do not apply. A
			// type with no case leaves setValuesTargets null and all three tabs visible, so the
			// grid is emptied.
			var showAdditionalInterfaces = true;
			var showAdditionalNamespaces = true;
			var showAttributes = true;
			
			switch(settingValuesTargetType)
			{
				case FrameworkSettingTargetElementType.Entity:
					// Each case wraps a sequence ordered by full name in a FilteringBindingList of
					// the concrete element type, and that type decides which columns the grid
					// generates.
					setValuesTargets = new FilteringBindingList<EntityDefinition>(currentProject.GetAllEntities().OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.ValueType:
					setValuesTargets = new FilteringBindingList<ValueTypeDefinition>(currentProject.ValueTypes.OrderBy(v=>v.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.NormalField:
					// Entities and value types are ordered separately and joined with Union, so
					// entities come first, then value types. Duplicate containers are dropped
					// before their Fields are flattened in that order.
					setValuesTargets = new FilteringBindingList<FieldElement>(currentProject.GetAllEntities().OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).Cast<GroupableModelElement>().Union(
																			  currentProject.ValueTypes.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).Cast<GroupableModelElement>()).SelectMany(e => e.Fields));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.TypedListField:
					// Typed list fields appear grouped by their typed list, in the typed lists'
					// name order; fields within a list keep their own order.
					setValuesTargets = new FilteringBindingList<TypedListFieldDefinition>(currentProject.TypedLists.OrderBy(tl=>tl.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(tl => tl.Fields));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.TypedViewField:
					// Typed view fields are bound as FieldElement, so the grid shows
					// FieldElement's columns for them.
					setValuesTargets = new FilteringBindingList<FieldElement>(currentProject.TypedViews.OrderBy(tv=>tv.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(tv => tv.Fields));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.NavigatorCollection:
					// Navigators are gathered per relation edge of the entity model and are not
					// sorted by name.
					setValuesTargets = new FilteringBindingList<Navigator>(currentProject.EntityModel.Edges.SelectMany(r => r.GetCollectionNavigators()));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.NavigatorSingleValue:
					setValuesTargets = new FilteringBindingList<Navigator>(currentProject.EntityModel.Edges.SelectMany(r => r.GetSingleElementNavigators()));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.TypedList:
					setValuesTargets = new FilteringBindingList<TypedListDefinition>(currentProject.TypedLists.OrderBy(tl=>tl.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.TypedView:
					setValuesTargets = new FilteringBindingList<TypedViewDefinition>(currentProject.TypedViews.OrderBy(tv=>tv.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
				case FrameworkSettingTargetElementType.ForeignKeyField:
					// Both related-field kinds list the same rows: every
					// FieldsMappedOntoRelatedFields entry of every entity, in entity name order.
					setValuesTargets = new FilteringBindingList<FieldMappedOntoRelatedField>(currentProject.GetAllEntities().OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(e => e.FieldsMappedOntoRelatedFields));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.SPCall:
					setValuesTargets = new FilteringBindingList<ApplicationCore.StoredProcedureCalls.SPCallDefinition>(currentProject.SPCalls.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					showAttributes = false;
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					setValuesTargets = new FilteringBindingList<ApplicationCore.TvfCalls.TvfCallDefinition>(currentProject.TvfCalls.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					showAttributes = false;
					break;
				case FrameworkSettingTargetElementType.SPCallParameter:
					// Cast requires every entry of an SP call's Fields to be an
					// SPCallParameterDefinition; the TvfCallParameter case below applies the same
					// rule to TVF call fields.
					setValuesTargets = new FilteringBindingList<ApplicationCore.StoredProcedureCalls.SPCallParameterDefinition>(currentProject.SPCalls.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(sp => sp.Fields).Cast<ApplicationCore.StoredProcedureCalls.SPCallParameterDefinition>());
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					showAttributes = false;
					break;
				case FrameworkSettingTargetElementType.TvfCallParameter:
					setValuesTargets = new FilteringBindingList<ApplicationCore.TvfCalls.TvfCallParameterDefinition>(currentProject.TvfCalls.OrderBy(e=>e.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(tvf => tvf.Fields).Cast<ApplicationCore.TvfCalls.TvfCallParameterDefinition>());
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					showAttributes = false;
					break;
				case FrameworkSettingTargetElementType.RootDerivedElement:
					// Enumerating a derived model yields its root documents; these are pooled
					// across all derived models and then ordered by full name.
					setValuesTargets = new FilteringBindingList<RootDocumentDefinition>(currentProject.DerivedModels.SelectMany(dm=>dm).OrderBy(d=>d.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
					setValuesTargets = new FilteringBindingList<EmbeddedDocumentDefinition>(GetAllEmbeddedDocuments(currentProject).OrderBy(d=>d.FullName, ApplicationUtils.GetNameOrderingComparer()));
					break;
				case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
					// The three document field cases share one query over the complete field tree
					// of every root document. They differ only in the Source.SourceType they keep:
					// EntityField here, Property for ExtractedIdentifier and FilterProperty for
					// FilterProperty.
					setValuesTargets = new FilteringBindingList<DocumentFieldDefinition>(currentProject.DerivedModels.SelectMany(dm => dm).OrderBy(d=>d.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(d=>d.GetFieldsOfCompleteTree()).Where(f=>f.Source.SourceType == DocumentFieldSourceType.EntityField));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.ExtractedIdentifier:
					setValuesTargets = new FilteringBindingList<DocumentFieldDefinition>(currentProject.DerivedModels.SelectMany(dm => dm).OrderBy(d=>d.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(d=>d.GetFieldsOfCompleteTree()).Where(f=>f.Source.SourceType == DocumentFieldSourceType.Property));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
				case FrameworkSettingTargetElementType.FilterProperty:
					setValuesTargets = new FilteringBindingList<DocumentFieldDefinition>(currentProject.DerivedModels.SelectMany(dm => dm).OrderBy(d=>d.FullName, ApplicationUtils.GetNameOrderingComparer()).SelectMany(d=>d.GetFieldsOfCompleteTree()).Where(f=>f.Source.SourceType == DocumentFieldSourceType.FilterProperty));
					showAdditionalInterfaces = false;
					showAdditionalNamespaces = false;
					break;
			}
			_outputSettingsEditor.DisplayAdditionalInterfacesTab = showAdditionalInterfaces;
			_outputSettingsEditor.DisplayAdditionalNamespacesTab = showAdditionalNamespaces;
			_outputSettingsEditor.DisplayAttributesTab = showAttributes;
			
			// Columns are cleared and the data source reset to null before the new list is
			// assigned, so the grid builds columns for the new element type rather than keeping
			// the previous type's columns. BestFitColumns then sizes them to the new content.
			_mainView.Columns.Clear();
			this._foundElementsGrid.DataSource = null;
			this._foundElementsGrid.DataSource = setValuesTargets;
			_mainView.BestFitColumns();
		}

		/// <summary>
		/// Collects the embedded documents reachable from every root document of every derived
		/// model, in model and root order.
		/// </summary>
		private IEnumerable<EmbeddedDocumentDefinition> GetAllEmbeddedDocuments(ProjectClasses.Project currentProject)
		{
			return currentProject.DerivedModels.SelectMany(dm => dm).SelectMany(r => r.GetAllEmbeddedDocuments());
		}

		/// <summary>
		/// Builds a flat list in which each root document of every derived model is followed
		/// directly by all of its embedded documents.
		/// </summary>
		private IList<DocumentDefinitionBase> GetAllDocuments(ProjectClasses.Project currentProject)
		{
			var documents = new List<DocumentDefinitionBase>();
			foreach (var derivedModel in currentProject.DerivedModels)
			{
				foreach (var root in derivedModel)
				{
					documents.Add(root);
					documents.AddRange(root.GetAllEmbeddedDocuments());
				}
			}
			return documents;
		}
		
		
		/// <summary>
		/// Handles the selection changed of the found element grid
		/// </summary>
		private void HandleElementGridSelectionChanged()
		{
			// Rows that do not implement IOutputSettingValuesTarget are skipped. With no row
			// selected, the list stays empty and is still passed on.
			List<IOutputSettingValuesTarget> setValuesTargets = new List<IOutputSettingValuesTarget>();
			foreach(int rowHandle in _mainView.GetSelectedRows())
			{
				IOutputSettingValuesTarget svt = _mainView.GetRow(rowHandle) as IOutputSettingValuesTarget;
				if(svt != null)
				{
					setValuesTargets.Add(svt);
				}
			}
			
			// When no model resolves, BindData is not called, so the editor is not rebound for
			// this selection.
			if(GetSelectedTargetFrameworkHolder() == null)
			{
				return;
			}
			// The editor always receives the whole current selection, not just the rows that
			// changed.
			_outputSettingsEditor.BindData(setValuesTargets);
		}
		

		#region Event handlers
		private void _outputSettingsElementComboBox_Properties_EditValueChanged(object sender, System.EventArgs e)
		{
			// FillElementTypeComboBox clears the items and sets the index to -1. This guard skips
			// those states so that the cast below only ever sees an item's enum value.
			if(_outputSettingsElementComboBox.SelectedIndex < 0 || _outputSettingsElementComboBox.EditValue == null)
			{
				return;
			}
			var settingValuesTargetType = (FrameworkSettingTargetElementType)_outputSettingsElementComboBox.EditValue;
			BindElements(settingValuesTargetType);
		}
		

		private void _okButton_Click(object sender, EventArgs e)
		{
            // OK only closes the form and applies nothing in this class; OnClosed then saves the
            // dialog size.
            this.Close();
		}


		private void _mainView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Runs on every change to the multi-select grid's selection, rebinding the editor each
			// time.
			HandleElementGridSelectionChanged();
		}

		private void _modelSelector_EditValueChanged(object sender, EventArgs e)
		{
			// Any model change rebuilds the element-type list, and its index of -1 holds off
			// rebinding the grid until a type is picked.
			FillElementTypeComboBox();
		}
		
		/// <summary>
		/// Moves focus to the grid so rows can be selected right after an element type is picked.
		/// </summary>
		private void _outputSettingsElementComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// put focus on the row view
			this._mainView.Focus();
		}
		#endregion


		#region Dispose and InitializeComponent

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the components container is disposed explicitly here; the controls in Controls
			// are disposed by the base form's Dispose.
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
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BulkOutputSettingValuesManipulator));
			this._outputSettingsElementComboBox = new DevExpress.XtraEditors.ImageComboBoxEdit();
			this._outputSettingsComboBoxIcons = new DevExpress.Utils.ImageCollection(this.components);
			this._outputSettingsElementLabel = new DevExpress.XtraEditors.LabelControl();
			this.groupBox1 = new DevExpress.XtraEditors.GroupControl();
			this._foundElementsGrid = new SD.GalbeRa.Gui.Controls.BetterXtraGrid();
			this._mainView = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.notePanel1 = new SD.GalbeRa.Gui.Controls.NotePanel();
			this._okButton = new DevExpress.XtraEditors.SimpleButton();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			this._outputSettingsEditor = new SD.GalbeRa.Gui.Controls.OutputSettingsEditor();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this._modelSelector = new DevExpress.XtraEditors.ComboBoxEdit();
			((System.ComponentModel.ISupportInitialize)(this._outputSettingsElementComboBox.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._outputSettingsComboBoxIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._foundElementsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).BeginInit();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._modelSelector.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// _outputSettingsElementComboBox
			// 
			this._outputSettingsElementComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._outputSettingsElementComboBox.Location = new System.Drawing.Point(394, 6);
			this._outputSettingsElementComboBox.Name = "_outputSettingsElementComboBox";
			this._outputSettingsElementComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._outputSettingsElementComboBox.Properties.DropDownRows = 15;
			this._outputSettingsElementComboBox.Properties.SmallImages = this._outputSettingsComboBoxIcons;
			this._outputSettingsElementComboBox.Properties.EditValueChanged += new System.EventHandler(this._outputSettingsElementComboBox_Properties_EditValueChanged);
			this._outputSettingsElementComboBox.Size = new System.Drawing.Size(298, 20);
			this._outputSettingsElementComboBox.TabIndex = 7;
			this._outputSettingsElementComboBox.SelectedIndexChanged += new System.EventHandler(this._outputSettingsElementComboBox_SelectedIndexChanged);
			// 
			// _outputSettingsComboBoxIcons
			// 
			this._outputSettingsComboBoxIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("_outputSettingsComboBoxIcons.ImageStream")));
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.EntityIcon_v5, "EntityIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 0);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(0, "EntityIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.ValueTypeIcon_v5, "ValueTypeIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 1);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(1, "ValueTypeIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.TypedListIcon_v5, "TypedListIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 2);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(2, "TypedListIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.TypedViewIcon_v5, "TypedViewIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 3);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(3, "TypedViewIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.StoredProcIcon_v5, "StoredProcIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 4);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(4, "StoredProcIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.EntityFieldIcon_v5, "EntityFieldIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 5);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(5, "EntityFieldIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.NavigatorIcon_v5, "NavigatorIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 6);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(6, "NavigatorIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.ForfIcon_v5, "ForfIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 7);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(7, "ForfIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.InputOutputParameterIcon_v5, "InputOutputParameterIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 8);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(8, "InputOutputParameterIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.TVFIcon_v5, "TVFIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 9);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(9, "TVFIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.RootDocumentIcon_v5, "RootDocumentIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 10);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(10, "RootDocumentIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.DocumentFieldEmbDocIcon_v5, "DocumentFieldEmbDocIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 11);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(11, "DocumentFieldEmbDocIcon_v5");
			this._outputSettingsComboBoxIcons.InsertImage(SD.GalbeRa.Gui.Properties.Resources.DocumentFieldIcon_v5, "DocumentFieldIcon_v5", typeof(SD.GalbeRa.Gui.Properties.Resources), 12);
			this._outputSettingsComboBoxIcons.Images.SetKeyName(12, "DocumentFieldIcon_v5");
			// 
			// _outputSettingsElementLabel
			// 
			this._outputSettingsElementLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._outputSettingsElementLabel.Location = new System.Drawing.Point(325, 9);
			this._outputSettingsElementLabel.Name = "_outputSettingsElementLabel";
			this._outputSettingsElementLabel.Size = new System.Drawing.Size(63, 13);
			this._outputSettingsElementLabel.TabIndex = 8;
			this._outputSettingsElementLabel.Text = "Element type";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this._foundElementsGrid);
			this.groupBox1.Controls.Add(this.notePanel1);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(688, 276);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.Text = "Found elements of selected type";
			// 
			// _foundElementsGrid
			// 
			this._foundElementsGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._foundElementsGrid.Cursor = System.Windows.Forms.Cursors.Default;
			this._foundElementsGrid.Location = new System.Drawing.Point(5, 23);
			this._foundElementsGrid.MainView = this._mainView;
			this._foundElementsGrid.Name = "_foundElementsGrid";
			this._foundElementsGrid.Size = new System.Drawing.Size(677, 216);
			this._foundElementsGrid.TabIndex = 2;
			this._foundElementsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this._mainView});
			// 
			// _mainView
			// 
			this._mainView.Appearance.GroupPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this._mainView.Appearance.GroupPanel.BackColor2 = System.Drawing.SystemColors.Control;
			this._mainView.Appearance.GroupPanel.Options.UseBackColor = true;
			this._mainView.GridControl = this._foundElementsGrid;
			this._mainView.Name = "_mainView";
			this._mainView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this._mainView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this._mainView.OptionsBehavior.AutoExpandAllGroups = true;
			this._mainView.OptionsBehavior.Editable = false;
			this._mainView.OptionsSelection.MultiSelect = true;
			this._mainView.OptionsView.ColumnAutoWidth = false;
			this._mainView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this._mainView_SelectionChanged);
			// 
			// notePanel1
			// 
			this.notePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.notePanel1.Location = new System.Drawing.Point(5, 245);
			this.notePanel1.Name = "notePanel1";
			this.notePanel1.Size = new System.Drawing.Size(677, 26);
			this.notePanel1.TabIndex = 3;
			this.notePanel1.TabStop = false;
			this.notePanel1.PanelText = "Use Shift or Ctrl to select multiple elements to set their settings in one go";
			// 
			// _okButton
			// 
			this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom));
			this._okButton.Location = new System.Drawing.Point(311, 641);
			this._okButton.Name = "_okButton";
			this._okButton.Size = new System.Drawing.Size(75, 23);
			this._okButton.TabIndex = 11;
			this._okButton.Text = "OK";
			this._okButton.Click += new System.EventHandler(this._okButton_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.groupBox1);
			this.panel1.Controls.Add(this.splitterControl1);
			this.panel1.Controls.Add(this._outputSettingsEditor);
			this.panel1.Location = new System.Drawing.Point(6, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(688, 603);
			this.panel1.TabIndex = 13;
			// 
			// splitterControl1
			// 
			this.splitterControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitterControl1.Location = new System.Drawing.Point(0, 276);
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.Size = new System.Drawing.Size(688, 5);
			this.splitterControl1.TabIndex = 7;
			this.splitterControl1.TabStop = false;
			// 
			// _outputSettingsEditor
			// 
			this._outputSettingsEditor.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._outputSettingsEditor.ForBulkOperations = true;
			this._outputSettingsEditor.Location = new System.Drawing.Point(0, 281);
			this._outputSettingsEditor.Name = "_outputSettingsEditor";
			this._outputSettingsEditor.Size = new System.Drawing.Size(688, 322);
			this._outputSettingsEditor.TabIndex = 10;
			// 
			// labelControl1
			// 
			this.labelControl1.Location = new System.Drawing.Point(6, 9);
			this.labelControl1.Name = "labelControl1";
			this.labelControl1.Size = new System.Drawing.Size(28, 13);
			this.labelControl1.TabIndex = 8;
			this.labelControl1.Text = "Model";
			// 
			// _modelSelector
			// 
			this._modelSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this._modelSelector.Location = new System.Drawing.Point(40, 6);
			this._modelSelector.Name = "_modelSelector";
			this._modelSelector.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this._modelSelector.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this._modelSelector.Size = new System.Drawing.Size(252, 20);
			this._modelSelector.TabIndex = 14;
			this._modelSelector.EditValueChanged += new System.EventHandler(this._modelSelector_EditValueChanged);
			// 
			// BulkOutputSettingValuesManipulator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(697, 671);
			this.Controls.Add(this._modelSelector);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this._okButton);
			this.Controls.Add(this._outputSettingsElementComboBox);
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this._outputSettingsElementLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "BulkOutputSettingValuesManipulator";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Set Output Setting Values in Bulk";
			((System.ComponentModel.ISupportInitialize)(this._outputSettingsElementComboBox.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._outputSettingsComboBoxIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupBox1)).EndInit();
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._foundElementsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._mainView)).EndInit();
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this._modelSelector.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
