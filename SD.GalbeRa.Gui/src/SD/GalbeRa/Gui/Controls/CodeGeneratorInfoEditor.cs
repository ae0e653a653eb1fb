/*
 * Lets the user pick an output-setting target from an image combo box and edit it in the embedded
 * OutputSettingsEditor. RefreshElements rebuilds the combo items and tries to keep the previous
 * selection, matched by reference. Selecting an item raises EditValueChanged, whose handler binds
 * the target into the editor. The handler also shows each of the three rule editors only when its
 * stored flag is set and the target's real type has at least one property marked
 * AllowInSettingRuleAttribute. The other Display properties only forward to the inner editor, and
 * IconIndex values match the images the designer inserts at positions 0 to 12.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Interfaces;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// User control which lets the user select an element and edit its output settings.
	/// </summary>
	internal partial class CodeGeneratorInfoEditor : XtraUserControl
	{
		/// <summary>
		/// Set only inside RefreshElements, while an already-bound element is re-selected, so the
		/// change handler does not bind it a second time.
		/// </summary>
		private bool _suppressEvents;
		/// <summary>
		/// The three flags below keep what the caller asked for, so each selection change can
		/// combine them with the selected element's own rule support.
		/// </summary>
		private bool _displayAttributeRuleEditor;
		private bool _displayAdditionalInterfacesRuleEditor;
		private bool _displayAdditionalNamespacesRuleEditor;

		public CodeGeneratorInfoEditor()
		{
			InitializeComponent();
			_suppressEvents = false;
		}

		/// <summary>
		/// A null argument is ignored and keeps the current selection; any other value becomes the
		/// combo's EditValue, which raises the change handler and binds it.
		/// </summary>
		internal void SelectElement(object elementToSelect)
		{
			if(elementToSelect == null)
			{
				return;
			}
			_outputSettingsElementComboBox.EditValue = elementToSelect;
		}

		/// <summary>
		/// The list must be non-null, because Count is read directly. An empty list clears the
		/// items and returns without selecting anything.
		/// </summary>
		internal void RefreshElements(List<IOutputSettingValuesTarget> elements)
		{
			// Read before Clear, because clearing the items would lose the selection used for
			// matching below.
			object currentValue = _outputSettingsElementComboBox.EditValue;
			_outputSettingsElementComboBox.Properties.Items.Clear();
			if(elements.Count <= 0)
			{
				return;
			}
			List<ImageComboBoxItem> itemsToAdd = new List<ImageComboBoxItem>();
			int indexToSelect = 0;
			int index = 0;
			bool currentValueNotFound = true;
			foreach(IOutputSettingValuesTarget element in elements)
			{
				itemsToAdd.Add(new ImageComboBoxItem(element.TargetName, element, GetIconIndex(element.TargetElementType)));
				// Compared by reference, not by Equals. If the same element appears twice, the
				// later index wins.
				if((object)element == currentValue)
				{
					indexToSelect = index;
					currentValueNotFound = false;
				}
				index++;
			}
			_outputSettingsElementComboBox.Properties.Items.AddRange(itemsToAdd.ToArray());
			if(itemsToAdd.Count > 0)
			{
				// Example: the old selection is at position 2 of 4, so index 2 is selected with
				// events suppressed and nothing rebinds. If there was no match, index 0 is
				// selected with events on, so the first element is bound.
				_suppressEvents = !currentValueNotFound;
				_outputSettingsElementComboBox.SelectedIndex = indexToSelect;
				_suppressEvents = false;
			}
		}

		/// <summary>
		/// Types not listed here fall back to the Entity icon. For example, TvfCallParameter maps
		/// to Parameter, which is position 8 in the designer's image list.
		/// </summary>
		private static int GetIconIndex(FrameworkSettingTargetElementType targetElementType)
		{
			int iconIndex = (int)IconIndex.Entity;
			switch(targetElementType)
			{
				case FrameworkSettingTargetElementType.Entity:
					iconIndex = (int)IconIndex.Entity;
					break;
				case FrameworkSettingTargetElementType.ValueType:
					iconIndex = (int)IconIndex.ValueType;
					break;
				case FrameworkSettingTargetElementType.NormalField:
				case FrameworkSettingTargetElementType.ValueTypeDefinitionField:
				case FrameworkSettingTargetElementType.TypedViewField:
					iconIndex = (int)IconIndex.Field;
					break;
				case FrameworkSettingTargetElementType.NavigatorSingleValue:
				case FrameworkSettingTargetElementType.NavigatorCollection:
					iconIndex = (int)IconIndex.Navigator;
					break;
				case FrameworkSettingTargetElementType.TypedList:
					iconIndex = (int)IconIndex.TypedList;
					break;
				case FrameworkSettingTargetElementType.TypedView:
					iconIndex = (int)IconIndex.TypedView;
					break;
				case FrameworkSettingTargetElementType.FieldMappedOntoRelatedField:
					iconIndex = (int)IconIndex.Forf;
					break;
				case FrameworkSettingTargetElementType.SPCall:
					iconIndex = (int)IconIndex.SPCall;
					break;
				case FrameworkSettingTargetElementType.SPCallParameter:
				case FrameworkSettingTargetElementType.TvfCallParameter:
					iconIndex = (int)IconIndex.Parameter;
					break;
				case FrameworkSettingTargetElementType.TvfCall:
					iconIndex = (int)IconIndex.TvfCall;
					break;
				case FrameworkSettingTargetElementType.DerivedElementFieldScalar:
				case FrameworkSettingTargetElementType.EmbeddedDocumentField:
				case FrameworkSettingTargetElementType.ValueTypeDocumentField:
					iconIndex = (int)IconIndex.DocumentField;
					break;
				case FrameworkSettingTargetElementType.EmbeddedDerivedElement:
					iconIndex = (int)IconIndex.EmbeddedDocument;
					break;
				case FrameworkSettingTargetElementType.RootDerivedElement:
					iconIndex = (int)IconIndex.RootDocument;
					break;
			}
			return iconIndex;
		}

		private void _outputSettingsElementComboBox_Properties_EditValueChanged(object sender, EventArgs e)
		{
			if(_suppressEvents)
			{
				return;
			}
			// EditValue holds the element object given to each ImageComboBoxItem, so this cast
			// succeeds for any item built in RefreshElements.
			IOutputSettingValuesTarget selectedTarget = (IOutputSettingValuesTarget)_outputSettingsElementComboBox.EditValue;
			if(selectedTarget == null)
			{
				return;
			}
			_outputSettingsEditor.BindData(selectedTarget);
			// Type.GetProperties() without flags returns only public properties, and attributes
			// are looked up on each property without inheritance.
			bool hasRuleProperties = ApplicationUtils.ConvertFrameworkSettingTargetElementTypeToRealType(selectedTarget.TargetElementType).GetProperties()
												.Any(p => p.GetCustomAttributes(typeof(AllowInSettingRuleAttribute), false).Any());
			// A non-short-circuit AND on two bools. The rule editor appears only if the caller
			// enabled it and the selected element's type has rule-capable properties.
			_outputSettingsEditor.DisplayAttributeRuleEditor = _displayAttributeRuleEditor & hasRuleProperties;
			_outputSettingsEditor.DisplayAdditionalInterfacesRuleEditor = _displayAdditionalInterfacesRuleEditor & hasRuleProperties;
			_outputSettingsEditor.DisplayAdditionalNamespacesRuleEditor = _displayAdditionalNamespacesRuleEditor & hasRuleProperties;
		}

		internal bool DisplaySettingsTab
		{
			set { _outputSettingsEditor.DisplaySettingsTab = value; }
		}

		internal bool DisplayCustomPropertiesTab
		{
			set { _outputSettingsEditor.DisplayCustomPropertiesTab = value; }
		}

		internal bool DisplayAttributesTab
		{
			set { _outputSettingsEditor.DisplayAttributesTab = value; }
		}

		internal bool DisplayAdditionalNamespacesTab
		{
			set { _outputSettingsEditor.DisplayAdditionalNamespacesTab = value; }
		}

		internal bool DisplayAdditionalInterfacesTab
		{
			set { _outputSettingsEditor.DisplayAdditionalInterfacesTab = value; }
		}

		internal string OutputSettingsElementLabel
		{
			set { _outputSettingsElementLabel.Text = value; }
		}

		internal bool DisplayDefaultElementsPanels
		{
			set { _outputSettingsEditor.DisplayDefaultElementsPanels = value; }
		}

		/// <summary>
		/// Applies the flag to the inner editor at once, without the rule-property check; the next
		/// selection change applies that check again.
		/// </summary>
		internal bool DisplayAttributeRuleEditor
		{
			set
			{
				_displayAttributeRuleEditor = value;
				_outputSettingsEditor.DisplayAttributeRuleEditor = _displayAttributeRuleEditor;
			}
		}

		internal bool DisplayAdditionalInterfacesRuleEditor
		{
			set
			{
				_displayAdditionalInterfacesRuleEditor = value;
				_outputSettingsEditor.DisplayAdditionalInterfacesRuleEditor = _displayAdditionalInterfacesRuleEditor;
			}
		}

		internal bool DisplayAdditionalNamespacesRuleEditor
		{
			set
			{
				_displayAdditionalNamespacesRuleEditor = value;
				_outputSettingsEditor.DisplayAdditionalNamespacesRuleEditor = _displayAdditionalNamespacesRuleEditor;
			}
		}

		internal bool DisplaySettingValuesBulkInfoPanel
		{
			set { _outputSettingsEditor.DisplaySettingValuesBulkInfoPanel = value; }
		}

		/// <summary>
		/// Passes straight through, so reading it returns whatever the inner editor currently
		/// holds.
		/// </summary>
		internal Func<FrameworkSettingTargetElementType, OutputSettingValuesContainer> GetDefaultsContainerForElementTypeFunc
		{
			get { return _outputSettingsEditor.GetDefaultsContainerForElementTypeFunc; }
			set { _outputSettingsEditor.GetDefaultsContainerForElementTypeFunc = value; }
		}
	}
}
