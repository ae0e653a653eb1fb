using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Interfaces;
using SD.GalbeRa.Gui.Classes;
using SD.GalbeRa.Gui.Forms;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of the output settings of one or more elements (IOutputSettingValuesTarget): the framework setting values, the custom 
	/// properties, and the attributes, additional namespaces and additional interfaces, each with an optional rule. With more than one 
	/// element bound (bulk), the values shown are those of the first element and every change is applied to all elements bound.
	/// </summary>
	internal class OutputSettingsEditor : XtraUserControl
	{
		#region Class Member Declarations
		private XtraTabControl _tabControl;
		private XtraTabPage _settingsPage;
		private XtraTabPage _customPropertiesPage;
		private XtraTabPage _attributesPage;
		private XtraTabPage _additionalNamespacesPage;
		private XtraTabPage _additionalInterfacesPage;
		private LabelControl _bulkInfoLabel;
		private BetterPropertyGrid _settingsGrid;
		private CustomPropertyEditor _customPropertyEditor;
		private StringsWithRulesEditor _attributesEditor;
		private StringsWithRulesEditor _additionalNamespacesEditor;
		private StringsWithRulesEditor _additionalInterfacesEditor;
		private List<IOutputSettingValuesTarget> _targets;
		private bool _displaySettingsTab, _displayCustomPropertiesTab, _displayAttributesTab, _displayAdditionalNamespacesTab, _displayAdditionalInterfacesTab;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public OutputSettingsEditor()
		{
			InitializeComponent();
			_targets = new List<IOutputSettingValuesTarget>();
			_displaySettingsTab = true;
			_displayCustomPropertiesTab = true;
			_displayAttributesTab = true;
			_displayAdditionalNamespacesTab = true;
			_displayAdditionalInterfacesTab = true;
			_attributesEditor.Initialize("Attribute", c => c.AttributesWithRules, (c, l) => c.SetAttributesWithRules(l), c => c.IgnoredDefaultAttributes, 
										 () => _targets);
			_additionalNamespacesEditor.Initialize("Namespace", c => c.AdditionalNamespacesWithRules, (c, l) => c.SetAdditionalNamespacesWithRules(l),
												   c => c.IgnoredDefaultAdditionalNamespaces, () => _targets);
			_additionalInterfacesEditor.Initialize("Interface", c => c.AdditionalInterfacesWithRules, (c, l) => c.SetAdditionalInterfacesWithRules(l),
												   c => c.IgnoredDefaultAdditionalInterfaces, () => _targets);
		}


		/// <summary>
		/// Binds the element specified to this editor. Null binds nothing.
		/// </summary>
		/// <param name="target">The element to edit the output settings of.</param>
		internal void BindData(IOutputSettingValuesTarget target)
		{
			BindData(target == null ? new List<IOutputSettingValuesTarget>() : new List<IOutputSettingValuesTarget> { target });
		}


		/// <summary>
		/// Binds the elements specified to this editor. The values of the first element are shown, changes are applied to all elements.
		/// </summary>
		/// <param name="targets">The elements to edit the output settings of.</param>
		internal void BindData(List<IOutputSettingValuesTarget> targets)
		{
			_targets = targets ?? new List<IOutputSettingValuesTarget>();
			var first = _targets.FirstOrDefault();
			var frameworkHolder = this.FrameworkHolder ?? GuiStateSingleton.GetInstance().CurrentProject;
			this.Enabled = (first != null);
			if((first == null) || (frameworkHolder == null))
			{
				_settingsGrid.SelectedObject = null;
				_attributesEditor.Bind(null, null);
				_additionalNamespacesEditor.Bind(null, null);
				_additionalInterfacesEditor.Bind(null, null);
				return;
			}
			var propertyBag = first.OutputSettingValues.GetPropertyBagForEditing(frameworkHolder);
			if(_targets.Count > 1)
			{
				propertyBag.ValueSetterFunc = (n, v) => _targets.ForEach(t => t.OutputSettingValues.SetSettingValue(n, v));
			}
			_settingsGrid.SelectedObject = propertyBag;
			_customPropertyEditor.VisualizeCustomProperties(first.OutputSettingValues.CustomProperties);
			var defaults = (this.GetDefaultsContainerForElementTypeFunc == null) ? null : this.GetDefaultsContainerForElementTypeFunc(first.TargetElementType);
			_attributesEditor.Bind(first, defaults);
			_additionalNamespacesEditor.Bind(first, defaults);
			_additionalInterfacesEditor.Bind(first, defaults);
			UpdateTabVisibility();
		}


		/// <summary>
		/// Shows the tabs which have to be displayed. Custom properties are edited per element, so that tab isn't shown in bulk mode.
		/// </summary>
		private void UpdateTabVisibility()
		{
			_settingsPage.PageVisible = _displaySettingsTab;
			_customPropertiesPage.PageVisible = _displayCustomPropertiesTab && (_targets.Count <= 1) && !this.ForBulkOperations;
			_attributesPage.PageVisible = _displayAttributesTab;
			_additionalNamespacesPage.PageVisible = _displayAdditionalNamespacesTab;
			_additionalInterfacesPage.PageVisible = _displayAdditionalInterfacesTab;
		}


		private void InitializeComponent()
		{
			_tabControl = new XtraTabControl();
			_settingsPage = new XtraTabPage();
			_customPropertiesPage = new XtraTabPage();
			_attributesPage = new XtraTabPage();
			_additionalNamespacesPage = new XtraTabPage();
			_additionalInterfacesPage = new XtraTabPage();
			_bulkInfoLabel = new LabelControl();
			_settingsGrid = new BetterPropertyGrid();
			_customPropertyEditor = new CustomPropertyEditor();
			_attributesEditor = new StringsWithRulesEditor();
			_additionalNamespacesEditor = new StringsWithRulesEditor();
			_additionalInterfacesEditor = new StringsWithRulesEditor();
			this.SuspendLayout();
			// 
			// _bulkInfoLabel
			// 
			_bulkInfoLabel.Dock = DockStyle.Top;
			_bulkInfoLabel.Name = "_bulkInfoLabel";
			_bulkInfoLabel.Size = new System.Drawing.Size(600, 20);
			_bulkInfoLabel.Text = "The values shown are those of the first element selected. A value set here is set on all elements selected.";
			_bulkInfoLabel.Visible = false;
			// 
			// pages
			// 
			_settingsGrid.Dock = DockStyle.Fill;
			_settingsGrid.Name = "_settingsGrid";
			_settingsPage.Name = "_settingsPage";
			_settingsPage.Text = "Settings";
			_settingsPage.Controls.Add(_settingsGrid);
			_customPropertyEditor.Dock = DockStyle.Fill;
			_customPropertyEditor.Name = "_customPropertyEditor";
			_customPropertiesPage.Name = "_customPropertiesPage";
			_customPropertiesPage.Text = "Custom properties";
			_customPropertiesPage.Controls.Add(_customPropertyEditor);
			_attributesEditor.Dock = DockStyle.Fill;
			_attributesEditor.Name = "_attributesEditor";
			_attributesPage.Name = "_attributesPage";
			_attributesPage.Text = "Attributes";
			_attributesPage.Controls.Add(_attributesEditor);
			_additionalNamespacesEditor.Dock = DockStyle.Fill;
			_additionalNamespacesEditor.Name = "_additionalNamespacesEditor";
			_additionalNamespacesPage.Name = "_additionalNamespacesPage";
			_additionalNamespacesPage.Text = "Additional namespaces";
			_additionalNamespacesPage.Controls.Add(_additionalNamespacesEditor);
			_additionalInterfacesEditor.Dock = DockStyle.Fill;
			_additionalInterfacesEditor.Name = "_additionalInterfacesEditor";
			_additionalInterfacesPage.Name = "_additionalInterfacesPage";
			_additionalInterfacesPage.Text = "Additional interfaces";
			_additionalInterfacesPage.Controls.Add(_additionalInterfacesEditor);
			// 
			// _tabControl
			// 
			_tabControl.Dock = DockStyle.Fill;
			_tabControl.Name = "_tabControl";
			_tabControl.TabPages.Add(_settingsPage);
			_tabControl.TabPages.Add(_customPropertiesPage);
			_tabControl.TabPages.Add(_attributesPage);
			_tabControl.TabPages.Add(_additionalNamespacesPage);
			_tabControl.TabPages.Add(_additionalInterfacesPage);
			// 
			// OutputSettingsEditor
			// 
			this.Controls.Add(_tabControl);
			this.Controls.Add(_bulkInfoLabel);
			this.Name = "OutputSettingsEditor";
			this.Size = new System.Drawing.Size(600, 400);
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Sets a value indicating whether the panel with the information about editing more than one element is shown.
		/// </summary>
		internal bool DisplaySettingValuesBulkInfoPanel
		{
			set { _bulkInfoLabel.Visible = value; }
		}

		/// <summary>
		/// Sets a value indicating whether the framework settings tab is shown.
		/// </summary>
		internal bool DisplaySettingsTab
		{
			set
			{
				_displaySettingsTab = value;
				UpdateTabVisibility();
			}
		}

		/// <summary>
		/// Sets a value indicating whether the custom properties tab is shown.
		/// </summary>
		internal bool DisplayCustomPropertiesTab
		{
			set
			{
				_displayCustomPropertiesTab = value;
				UpdateTabVisibility();
			}
		}

		/// <summary>
		/// Sets a value indicating whether the attributes tab is shown.
		/// </summary>
		internal bool DisplayAttributesTab
		{
			set
			{
				_displayAttributesTab = value;
				UpdateTabVisibility();
			}
		}

		/// <summary>
		/// Sets a value indicating whether the additional namespaces tab is shown.
		/// </summary>
		internal bool DisplayAdditionalNamespacesTab
		{
			set
			{
				_displayAdditionalNamespacesTab = value;
				UpdateTabVisibility();
			}
		}

		/// <summary>
		/// Sets a value indicating whether the additional interfaces tab is shown.
		/// </summary>
		internal bool DisplayAdditionalInterfacesTab
		{
			set
			{
				_displayAdditionalInterfacesTab = value;
				UpdateTabVisibility();
			}
		}

		/// <summary>
		/// Sets a value indicating whether the rules of the attributes can be edited.
		/// </summary>
		internal bool DisplayAttributeRuleEditor
		{
			set { _attributesEditor.DisplayRuleEditor = value; }
		}

		/// <summary>
		/// Sets a value indicating whether the rules of the additional namespaces can be edited.
		/// </summary>
		internal bool DisplayAdditionalNamespacesRuleEditor
		{
			set { _additionalNamespacesEditor.DisplayRuleEditor = value; }
		}

		/// <summary>
		/// Sets a value indicating whether the rules of the additional interfaces can be edited.
		/// </summary>
		internal bool DisplayAdditionalInterfacesRuleEditor
		{
			set { _additionalInterfacesEditor.DisplayRuleEditor = value; }
		}

		/// <summary>
		/// Sets a value indicating whether the default attributes, namespaces and interfaces are shown, which can be switched off per element.
		/// </summary>
		internal bool DisplayDefaultElementsPanels
		{
			set
			{
				_attributesEditor.DisplayDefaultsPanel = value;
				_additionalNamespacesEditor.DisplayDefaultsPanel = value;
				_additionalInterfacesEditor.DisplayDefaultsPanel = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this editor is used to edit more than one element at once.
		/// </summary>
		internal bool ForBulkOperations { get; set; }

		/// <summary>
		/// Gets or sets the framework holder whose framework defines the settings to edit. If not set, the current project is used.
		/// </summary>
		internal ITargetFrameworkHolder FrameworkHolder { get; set; }

		/// <summary>
		/// Gets or sets the func which returns the container with the default output settings of an element type.
		/// </summary>
		internal Func<FrameworkSettingTargetElementType, OutputSettingValuesContainer> GetDefaultsContainerForElementTypeFunc { get; set; }
		#endregion


		/// <summary>
		/// Editor of a list of strings with optional rules (attributes, namespaces or interfaces) of the elements bound, with the defaults
		/// for the element type, which can be switched off per element.
		/// </summary>
		private class StringsWithRulesEditor : XtraUserControl
		{
			#region Class Member Declarations
			private ListBoxControl _valuesListBox;
			private TextEdit _newValueTextBox;
			private SimpleButton _addButton;
			private SimpleButton _removeButton;
			private SimpleButton _editRuleButton;
			private GroupControl _defaultsGroupBox;
			private CheckedListBoxControl _defaultsListBox;
			private string _elementTypeName;
			private Func<OutputSettingValuesContainer, List<Pair<string, SettingRule>>> _valuesGetter;
			private Action<OutputSettingValuesContainer, List<Pair<string, SettingRule>>> _valuesSetter;
			private Func<OutputSettingValuesContainer, List<string>> _ignoredDefaultsGetter;
			private Func<List<IOutputSettingValuesTarget>> _targetsGetter;
			private IOutputSettingValuesTarget _shownTarget;
			private List<Pair<string, SettingRule>> _values;
			private bool _bindingDefaults;
			#endregion


			internal StringsWithRulesEditor()
			{
				InitializeComponent();
				_values = new List<Pair<string, SettingRule>>();
			}


			internal void Initialize(string elementTypeName, Func<OutputSettingValuesContainer, List<Pair<string, SettingRule>>> valuesGetter,
									 Action<OutputSettingValuesContainer, List<Pair<string, SettingRule>>> valuesSetter,
									 Func<OutputSettingValuesContainer, List<string>> ignoredDefaultsGetter, Func<List<IOutputSettingValuesTarget>> targetsGetter)
			{
				_elementTypeName = elementTypeName;
				_valuesGetter = valuesGetter;
				_valuesSetter = valuesSetter;
				_ignoredDefaultsGetter = ignoredDefaultsGetter;
				_targetsGetter = targetsGetter;
			}


			/// <summary>
			/// Shows the values of the target specified and the defaults in the defaults container specified.
			/// </summary>
			internal void Bind(IOutputSettingValuesTarget target, OutputSettingValuesContainer defaults)
			{
				_shownTarget = target;
				_values = (target == null) ? new List<Pair<string, SettingRule>>() : _valuesGetter(target.OutputSettingValues);
				FillValuesList();
				_bindingDefaults = true;
				_defaultsListBox.Items.Clear();
				if((target != null) && (defaults != null))
				{
					var ignored = _ignoredDefaultsGetter(target.OutputSettingValues);
					foreach(var defaultValue in _valuesGetter(defaults).Select(p => p.Value1).Distinct())
					{
						_defaultsListBox.Items.Add(defaultValue, !ignored.Contains(defaultValue));
					}
				}
				_bindingDefaults = false;
			}


			private void FillValuesList()
			{
				_valuesListBox.Items.Clear();
				foreach(var value in _values)
				{
					_valuesListBox.Items.Add((value.Value2 == null || value.Value2.IsEmpty) ? value.Value1 : string.Format("{0}   [rule: {1}]", value.Value1, value.Value2));
				}
			}


			/// <summary>
			/// Stores the values edited in all elements bound.
			/// </summary>
			private void StoreValues()
			{
				foreach(var target in _targetsGetter())
				{
					_valuesSetter(target.OutputSettingValues, _values.Select(p => new Pair<string, SettingRule>(p.Value1, p.Value2)).ToList());
					target.OutputSettingValues.MarkElementAsChanged();
				}
				FillValuesList();
			}


			private void _addButton_Click(object sender, EventArgs e)
			{
				string toAdd = _newValueTextBox.Text.Trim();
				if((_shownTarget == null) || (toAdd.Length <= 0) || _values.Any(p => p.Value1 == toAdd))
				{
					return;
				}
				_values.Add(new Pair<string, SettingRule>(toAdd, null));
				_newValueTextBox.Text = string.Empty;
				StoreValues();
			}


			private void _removeButton_Click(object sender, EventArgs e)
			{
				int index = _valuesListBox.SelectedIndex;
				if((index < 0) || (index >= _values.Count))
				{
					return;
				}
				_values.RemoveAt(index);
				StoreValues();
			}


			private void _editRuleButton_Click(object sender, EventArgs e)
			{
				int index = _valuesListBox.SelectedIndex;
				if((_shownTarget == null) || (index < 0) || (index >= _values.Count))
				{
					return;
				}
				using(var ruleEditor = new ElementRuleEditor(_values[index].Value1, _shownTarget.TargetElementType, _values[index].Value2, _elementTypeName))
				{
					if(ruleEditor.ShowDialog(this) != DialogResult.OK)
					{
						return;
					}
					var editedRule = ruleEditor.EditedRule;
					_values[index].Value2 = ((editedRule == null) || editedRule.IsEmpty) ? null : editedRule;
				}
				StoreValues();
			}


			private void _defaultsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
			{
				if(_bindingDefaults)
				{
					return;
				}
				string defaultValue = (string)_defaultsListBox.Items[e.Index];
				foreach(var target in _targetsGetter())
				{
					var ignored = _ignoredDefaultsGetter(target.OutputSettingValues);
					ignored.Remove(defaultValue);
					if(e.NewValue != CheckState.Checked)
					{
						ignored.Add(defaultValue);
					}
					target.OutputSettingValues.MarkElementAsChanged();
				}
			}


			private void InitializeComponent()
			{
				_valuesListBox = new ListBoxControl();
				_newValueTextBox = new TextEdit();
				_addButton = new SimpleButton();
				_removeButton = new SimpleButton();
				_editRuleButton = new SimpleButton();
				_defaultsGroupBox = new GroupControl();
				_defaultsListBox = new CheckedListBoxControl();
				this.SuspendLayout();
				_valuesListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				_valuesListBox.Location = new System.Drawing.Point(3, 3);
				_valuesListBox.Size = new System.Drawing.Size(400, 200);
				_removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				_removeButton.Location = new System.Drawing.Point(409, 3);
				_removeButton.Size = new System.Drawing.Size(90, 23);
				_removeButton.Text = "Remove";
				_removeButton.Click += new EventHandler(_removeButton_Click);
				_editRuleButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				_editRuleButton.Location = new System.Drawing.Point(409, 32);
				_editRuleButton.Size = new System.Drawing.Size(90, 23);
				_editRuleButton.Text = "Edit rule...";
				_editRuleButton.Click += new EventHandler(_editRuleButton_Click);
				_newValueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				_newValueTextBox.Location = new System.Drawing.Point(3, 209);
				_newValueTextBox.Size = new System.Drawing.Size(400, 20);
				_addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
				_addButton.Location = new System.Drawing.Point(409, 207);
				_addButton.Size = new System.Drawing.Size(90, 23);
				_addButton.Text = "Add";
				_addButton.Click += new EventHandler(_addButton_Click);
				_defaultsListBox.CheckOnClick = true;
				_defaultsListBox.Dock = DockStyle.Fill;
				_defaultsListBox.ItemCheck += new ItemCheckEventHandler(_defaultsListBox_ItemCheck);
				_defaultsGroupBox.Dock = DockStyle.Bottom;
				_defaultsGroupBox.Size = new System.Drawing.Size(502, 120);
				_defaultsGroupBox.Text = "Defaults for this element type (uncheck to leave one out for the element)";
				_defaultsGroupBox.Controls.Add(_defaultsListBox);
				// sized as it is when docked, so the anchored controls keep their distances to its right and bottom edges.
				var valuesPanel = new Panel() { Size = new System.Drawing.Size(502, 235), Dock = DockStyle.Fill };
				valuesPanel.Controls.Add(_valuesListBox);
				valuesPanel.Controls.Add(_removeButton);
				valuesPanel.Controls.Add(_editRuleButton);
				valuesPanel.Controls.Add(_newValueTextBox);
				valuesPanel.Controls.Add(_addButton);
				this.Controls.Add(valuesPanel);
				this.Controls.Add(_defaultsGroupBox);
				this.Size = new System.Drawing.Size(502, 355);
				this.ResumeLayout(false);
			}


			/// <summary>
			/// Sets a value indicating whether the rules of the values can be edited.
			/// </summary>
			internal bool DisplayRuleEditor
			{
				set { _editRuleButton.Visible = value; }
			}

			/// <summary>
			/// Sets a value indicating whether the defaults panel is shown.
			/// </summary>
			internal bool DisplayDefaultsPanel
			{
				set { _defaultsGroupBox.Visible = value; }
			}
		}
	}
}
