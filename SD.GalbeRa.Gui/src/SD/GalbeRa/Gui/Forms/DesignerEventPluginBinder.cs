using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Dialog in which the user binds loaded plugins to designer events: a bound, enabled plugin is run when its event is raised. The
	/// bindings are edited on copies which replace the bindings of the DesignerEventController when OK is clicked.
	/// </summary>
	internal class DesignerEventPluginBinder : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _bindingsLabel;
		private CheckedListBoxControl _bindingsListBox;
		private LabelControl _eventLabel;
		private ComboBoxEdit _eventComboBox;
		private LabelControl _pluginLabel;
		private ComboBoxEdit _pluginComboBox;
		private SimpleButton _addButton;
		private SimpleButton _removeButton;
		private SimpleButton _okButton;
		private SimpleButton _cancelButton;
		private readonly List<DesignerEventPluginBinding> _editedBindings;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal DesignerEventPluginBinder()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			// Bindings are cloned so edits here leave the controller's bindings untouched until
			// OK; Cancel discards them.
			_editedBindings = DesignerEventController.DesignerEventPluginBindings.Select(b => b.Clone()).ToList();
			// Enum.GetValues returns one entry per name, so aliases sharing a value would
			// otherwise show twice.
			_eventComboBox.Properties.Items.AddRange(Enum.GetValues(typeof(DesignerEvent)).Cast<object>().Distinct().ToArray());
			var pluginStore = CoreStateSingleton.GetInstance().LoadedPluginStore;
			// Without a plugin store the plugin list stays empty and Bind does nothing.
			if(pluginStore != null)
			{
				_pluginComboBox.Properties.Items.AddRange(pluginStore.Values.OrderBy(p => p.ToString()).ToArray());
			}
			FillBindingsList();
		}


		private void FillBindingsList()
		{
			_bindingsListBox.Items.Clear();
			foreach(var binding in _editedBindings)
			{
				// The check mark mirrors IsEnabled of the binding.
				_bindingsListBox.Items.Add(new BindingItem(binding), binding.IsEnabled);
			}
		}


		/// <summary>
		/// ItemCheck is raised before the check state changes, so the new state is read from
		/// NewValue, not from the list.
		/// </summary>
		private void _bindingsListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			((BindingItem)_bindingsListBox.Items[e.Index]).Binding.IsEnabled = (e.NewValue == CheckState.Checked);
		}


		private void _addButton_Click(object sender, EventArgs e)
		{
			var plugin = _pluginComboBox.SelectedItem as PluginBase;
			if((_eventComboBox.SelectedItem == null) || (plugin == null))
			{
				return;
			}
			var boundEvent = (DesignerEvent)_eventComboBox.SelectedItem;
			// An event/plugin pair already bound is not added twice.
			if(_editedBindings.Any(b => (b.BoundEvent == boundEvent) && (b.BoundPlugin == plugin)))
			{
				return;
			}
			// New bindings start enabled.
			_editedBindings.Add(new DesignerEventPluginBinding(boundEvent, plugin, true));
			FillBindingsList();
		}


		private void _removeButton_Click(object sender, EventArgs e)
		{
			var selected = _bindingsListBox.SelectedItem as BindingItem;
			if(selected == null)
			{
				return;
			}
			// The item holds the same binding instance that is in _editedBindings, so Remove finds
			// it.
			_editedBindings.Remove(selected.Binding);
			FillBindingsList();
		}


		private void _okButton_Click(object sender, EventArgs e)
		{
			// The controller's list is cleared and refilled rather than replaced, so holders of
			// that list see the new bindings.
			DesignerEventController.DesignerEventPluginBindings.Clear();
			DesignerEventController.DesignerEventPluginBindings.AddRange(_editedBindings);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}


		private void _cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}


		private void InitializeComponent()
		{
			_bindingsLabel = new LabelControl();
			_bindingsListBox = new CheckedListBoxControl();
			_eventLabel = new LabelControl();
			_eventComboBox = new ComboBoxEdit();
			_pluginLabel = new LabelControl();
			_pluginComboBox = new ComboBoxEdit();
			_addButton = new SimpleButton();
			_removeButton = new SimpleButton();
			_okButton = new SimpleButton();
			_cancelButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _bindingsLabel
			// 
			_bindingsLabel.Location = new System.Drawing.Point(12, 12);
			_bindingsLabel.Name = "_bindingsLabel";
			_bindingsLabel.Size = new System.Drawing.Size(460, 16);
			_bindingsLabel.Text = "Plugins bound to designer events (checked bindings are enabled)";
			// 
			// _bindingsListBox
			// 
			_bindingsListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_bindingsListBox.CheckOnClick = true;
			_bindingsListBox.Location = new System.Drawing.Point(12, 32);
			_bindingsListBox.Name = "_bindingsListBox";
			_bindingsListBox.Size = new System.Drawing.Size(460, 200);
			_bindingsListBox.TabIndex = 0;
			_bindingsListBox.ItemCheck += new ItemCheckEventHandler(_bindingsListBox_ItemCheck);
			// 
			// _removeButton
			// 
			_removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_removeButton.Location = new System.Drawing.Point(397, 238);
			_removeButton.Name = "_removeButton";
			_removeButton.Size = new System.Drawing.Size(75, 23);
			_removeButton.TabIndex = 1;
			_removeButton.Text = "Remove";
			_removeButton.Click += new EventHandler(_removeButton_Click);
			// 
			// _eventLabel
			// 
			_eventLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_eventLabel.Location = new System.Drawing.Point(12, 273);
			_eventLabel.Name = "_eventLabel";
			_eventLabel.Size = new System.Drawing.Size(60, 16);
			_eventLabel.Text = "Event";
			// 
			// _eventComboBox
			// 
			_eventComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_eventComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_eventComboBox.Location = new System.Drawing.Point(78, 270);
			_eventComboBox.Name = "_eventComboBox";
			_eventComboBox.Size = new System.Drawing.Size(313, 20);
			_eventComboBox.TabIndex = 2;
			// 
			// _pluginLabel
			// 
			_pluginLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			_pluginLabel.Location = new System.Drawing.Point(12, 299);
			_pluginLabel.Name = "_pluginLabel";
			_pluginLabel.Size = new System.Drawing.Size(60, 16);
			_pluginLabel.Text = "Plugin";
			// 
			// _pluginComboBox
			// 
			_pluginComboBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_pluginComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_pluginComboBox.Location = new System.Drawing.Point(78, 296);
			_pluginComboBox.Name = "_pluginComboBox";
			_pluginComboBox.Size = new System.Drawing.Size(313, 20);
			_pluginComboBox.TabIndex = 3;
			// 
			// _addButton
			// 
			_addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_addButton.Location = new System.Drawing.Point(397, 295);
			_addButton.Name = "_addButton";
			_addButton.Size = new System.Drawing.Size(75, 23);
			_addButton.TabIndex = 4;
			_addButton.Text = "Bind";
			_addButton.Click += new EventHandler(_addButton_Click);
			// 
			// _okButton
			// 
			_okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_okButton.Location = new System.Drawing.Point(316, 334);
			_okButton.Name = "_okButton";
			_okButton.Size = new System.Drawing.Size(75, 23);
			_okButton.TabIndex = 5;
			_okButton.Text = "OK";
			_okButton.Click += new EventHandler(_okButton_Click);
			// 
			// _cancelButton
			// 
			_cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_cancelButton.Location = new System.Drawing.Point(397, 334);
			_cancelButton.Name = "_cancelButton";
			_cancelButton.Size = new System.Drawing.Size(75, 23);
			_cancelButton.TabIndex = 6;
			_cancelButton.Text = "Cancel";
			_cancelButton.Click += new EventHandler(_cancelButton_Click);
			// 
			// DesignerEventPluginBinder
			// 
			this.CancelButton = _cancelButton;
			this.ClientSize = new System.Drawing.Size(484, 369);
			this.Controls.Add(_bindingsLabel);
			this.Controls.Add(_bindingsListBox);
			this.Controls.Add(_removeButton);
			this.Controls.Add(_eventLabel);
			this.Controls.Add(_eventComboBox);
			this.Controls.Add(_pluginLabel);
			this.Controls.Add(_pluginComboBox);
			this.Controls.Add(_addButton);
			this.Controls.Add(_okButton);
			this.Controls.Add(_cancelButton);
			this.MinimizeBox = false;
			this.Name = "DesignerEventPluginBinder";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Designer event plugin bindings";
			this.ResumeLayout(false);
		}


		/// <summary>
		/// Item of the bindings list: shows the event and the plugin of a binding.
		/// </summary>
		private class BindingItem
		{
			internal BindingItem(DesignerEventPluginBinding binding)
			{
				this.Binding = binding;
			}

			public override string ToString()
			{
				return string.Format("{0}: {1}", this.Binding.BoundEvent, this.Binding.BoundPlugin);
			}

			internal DesignerEventPluginBinding Binding { get; private set; }
		}
	}
}
