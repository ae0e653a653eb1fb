using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Attributes;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Editor of a setting rule: a list of expressions, each comparing a property of the target element (one marked AllowInSettingRule) with
	/// a value, concatenated with and/or operators.
	/// </summary>
	internal class SettingRuleEditor : XtraUserControl
	{
		#region Class Member Declarations
		private ListBoxControl _expressionsListBox;
		private SimpleButton _removeButton;
		private ComboBoxEdit _concatenationOperatorComboBox;
		private ComboBoxEdit _propertyComboBox;
		private ComboBoxEdit _operatorComboBox;
		private TextEdit _valueTextBox;
		private SimpleButton _addButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public SettingRuleEditor()
		{
			InitializeComponent();
			// Both lists get every enum value and start at the first one, so Add always has an
			// operator to use.
			_concatenationOperatorComboBox.Properties.Items.AddRange(Enum.GetValues(typeof(SettingRuleOperator)).Cast<object>().ToArray());
			_operatorComboBox.Properties.Items.AddRange(Enum.GetValues(typeof(SettingRuleExpressionOperator)).Cast<object>().ToArray());
			_concatenationOperatorComboBox.SelectedIndex = 0;
			_operatorComboBox.SelectedIndex = 0;
		}


		/// <summary>
		/// Sets the rule to edit and the type of the element it's for.
		/// </summary>
		/// <param name="targetElementType">The type of the element the rule is for.</param>
		/// <param name="ruleToEdit">The rule to edit.</param>
		internal void SetData(FrameworkSettingTargetElementType targetElementType, SettingRule ruleToEdit)
		{
			// A null rule is replaced by a new empty rule, so RuleToEdit is never null after this
			// call.
			this.RuleToEdit = ruleToEdit ?? new SettingRule();
			_propertyComboBox.Properties.Items.Clear();
			// Only public properties carrying AllowInSettingRuleAttribute are offered, sorted by
			// their display name.
			_propertyComboBox.Properties.Items.AddRange(ApplicationUtils.ConvertFrameworkSettingTargetElementTypeToRealType(targetElementType).GetProperties()
																	.Where(p => p.GetCustomAttributes(typeof(AllowInSettingRuleAttribute), false).Any())
																	.Select(p => new PropertyItem(p)).OrderBy(p => p.ToString()).ToArray());
			// With no eligible property nothing is selected, and Add then does nothing.
			if(_propertyComboBox.Properties.Items.Count > 0)
			{
				_propertyComboBox.SelectedIndex = 0;
			}
			FillExpressionsList();
		}


		private void FillExpressionsList()
		{
			_expressionsListBox.Items.Clear();
			foreach(var expression in this.RuleToEdit.Expressions)
			{
				_expressionsListBox.Items.Add(expression);
			}
		}


		private void _addButton_Click(object sender, EventArgs e)
		{
			var propertyItem = _propertyComboBox.SelectedItem as PropertyItem;
			if((propertyItem == null) || (_operatorComboBox.SelectedItem == null))
			{
				return;
			}
			object value;
			try
			{
				value = ConvertValue(propertyItem.Property.PropertyType, _valueTextBox.Text);
			}
			catch(Exception ex)
			{
				GeneralGuiUtils.ShowMessage(this, string.Format("The value isn't valid for '{0}': {1}", propertyItem, ex.Message), "Invalid value",
											MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			var expression = new SettingRuleExpression(propertyItem.Property, (SettingRuleExpressionOperator)_operatorComboBox.SelectedItem, value);
			// The concatenation operator is set only when one is selected; otherwise the
			// expression keeps its default.
			if(_concatenationOperatorComboBox.SelectedItem != null)
			{
				expression.ConcatenationOperator = (SettingRuleOperator)_concatenationOperatorComboBox.SelectedItem;
			}
			this.RuleToEdit.AddSettingRuleExpression(expression);
			FillExpressionsList();
		}


		private void _removeButton_Click(object sender, EventArgs e)
		{
			// The list is rebuilt from Expressions in order after every change, so the list index
			// is also the index in the rule.
			int index = _expressionsListBox.SelectedIndex;
			if(index < 0)
			{
				return;
			}
			this.RuleToEdit.RemoveSettingRuleExpression(index);
			FillExpressionsList();
		}


		/// <summary>
		/// Converts the text entered to a value of the type of the property compared. Field types are compared by name.
		/// </summary>
		private static object ConvertValue(Type propertyType, string text)
		{
			// Field types are compared by name, so the text is kept as typed.
			if((propertyType == typeof(IFieldType)) || (propertyType == typeof(string)))
			{
				return text;
			}
			if(propertyType.IsEnum)
			{
				// The parse ignores case and throws on an unknown name; the caller reports it.
				return Enum.Parse(propertyType, text, true);
			}
			// Invariant culture, so a decimal is entered as "1.5" whatever the UI culture is.
			return TypeDescriptor.GetConverter(propertyType).ConvertFromInvariantString(text);
		}


		private void InitializeComponent()
		{
			_expressionsListBox = new ListBoxControl();
			_removeButton = new SimpleButton();
			_concatenationOperatorComboBox = new ComboBoxEdit();
			_propertyComboBox = new ComboBoxEdit();
			_operatorComboBox = new ComboBoxEdit();
			_valueTextBox = new TextEdit();
			_addButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _expressionsListBox
			// 
			_expressionsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_expressionsListBox.Location = new System.Drawing.Point(3, 3);
			_expressionsListBox.Name = "_expressionsListBox";
			_expressionsListBox.Size = new System.Drawing.Size(378, 90);
			_expressionsListBox.TabIndex = 0;
			// 
			// _removeButton
			// 
			_removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			_removeButton.Location = new System.Drawing.Point(387, 3);
			_removeButton.Name = "_removeButton";
			_removeButton.Size = new System.Drawing.Size(75, 23);
			_removeButton.TabIndex = 1;
			_removeButton.Text = "Remove";
			_removeButton.Click += new EventHandler(_removeButton_Click);
			// 
			// _concatenationOperatorComboBox
			// 
			_concatenationOperatorComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_concatenationOperatorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_concatenationOperatorComboBox.Location = new System.Drawing.Point(3, 101);
			_concatenationOperatorComboBox.Name = "_concatenationOperatorComboBox";
			_concatenationOperatorComboBox.Size = new System.Drawing.Size(60, 20);
			_concatenationOperatorComboBox.TabIndex = 2;
			// 
			// _propertyComboBox
			// 
			_propertyComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_propertyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_propertyComboBox.Location = new System.Drawing.Point(69, 101);
			_propertyComboBox.Name = "_propertyComboBox";
			_propertyComboBox.Size = new System.Drawing.Size(120, 20);
			_propertyComboBox.TabIndex = 3;
			// 
			// _operatorComboBox
			// 
			_operatorComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_operatorComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_operatorComboBox.Location = new System.Drawing.Point(195, 101);
			_operatorComboBox.Name = "_operatorComboBox";
			_operatorComboBox.Size = new System.Drawing.Size(90, 20);
			_operatorComboBox.TabIndex = 4;
			// 
			// _valueTextBox
			// 
			_valueTextBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_valueTextBox.Location = new System.Drawing.Point(291, 101);
			_valueTextBox.Name = "_valueTextBox";
			_valueTextBox.Size = new System.Drawing.Size(90, 20);
			_valueTextBox.TabIndex = 5;
			// 
			// _addButton
			// 
			_addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_addButton.Location = new System.Drawing.Point(387, 99);
			_addButton.Name = "_addButton";
			_addButton.Size = new System.Drawing.Size(75, 23);
			_addButton.TabIndex = 6;
			_addButton.Text = "Add";
			_addButton.Click += new EventHandler(_addButton_Click);
			// 
			// SettingRuleEditor
			// 
			this.Controls.Add(_expressionsListBox);
			this.Controls.Add(_removeButton);
			this.Controls.Add(_concatenationOperatorComboBox);
			this.Controls.Add(_propertyComboBox);
			this.Controls.Add(_operatorComboBox);
			this.Controls.Add(_valueTextBox);
			this.Controls.Add(_addButton);
			this.Name = "SettingRuleEditor";
			this.Size = new System.Drawing.Size(465, 125);
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Gets the rule edited.
		/// </summary>
		internal SettingRule RuleToEdit { get; private set; }


		/// <summary>
		/// Item of the property list: shows the friendly name of the property.
		/// </summary>
		private class PropertyItem
		{
			internal PropertyItem(PropertyInfo property)
			{
				this.Property = property;
			}

			public override string ToString()
			{
				// PropertyItem is only built for properties carrying the attribute, so First()
				// finds one.
				var attribute = (AllowInSettingRuleAttribute)this.Property.GetCustomAttributes(typeof(AllowInSettingRuleAttribute), false).First();
				return string.IsNullOrEmpty(attribute.FriendlyName) ? this.Property.Name : attribute.FriendlyName;
			}

			internal PropertyInfo Property { get; private set; }
		}
	}
}
