/*
 * Shows a custom properties collection in a grid and writes any edits, additions and removals back
 * to that collection. VisualizeCustomProperties must be called first, because every handler reads
 * the collection it stores. Each change sets IsManuallyChanged and calls MarkContentAsChanged.
 * Additions and removals also rebind the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRINENOR.GalbeRa.Core.GeneralDataStructures;
using BRINENOR.GalbeRa.Gui.Forms;

namespace BRINENOR.GalbeRa.Gui.Controls
{
	/// <summary>
	/// User control to edit custom properties.
	/// </summary>
	internal partial class CustomPropertyEditorSmall : UserControl
	{
		#region Class Member Declarations

		/// <summary>
		/// Null until VisualizeCustomProperties sets it.
		/// </summary>
		private CustomProperties _propertiesToEdit;

		#endregion

		#region Class Constructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public CustomPropertyEditorSmall()
		{
			InitializeComponent();
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		public void VisualizeCustomProperties(CustomProperties propertiesToEdit)
		{
			_propertiesToEdit = propertiesToEdit;
			AddCustomProperties();
		}

		#endregion

		#region Class Private Methods
		/// <summary>
		/// Wraps the entries for binding and hooks each wrapper's value change back into the
		/// collection, then makes that list the grid's data source.
		/// </summary>
		private void AddCustomProperties()
		{
			List<BindableCustomProperty> bindableProperties = _propertiesToEdit.GetBindableCustomProperties();
			foreach(BindableCustomProperty property in bindableProperties)
			{
				property.ValueChanged += new EventHandler(customPropertyValueChanged);
			}

			_customPropertiesGrid.DataSource = bindableProperties;
		}


		#endregion

		#region Event Handlers

		private void _newCustomPropertyButton_Click(object sender, EventArgs e)
		{
			bool allOkay = false;
			// Shows the dialog again until the user enters a key not yet in the collection or
			// cancels; a duplicate key is dropped without a message.
			while(!allOkay)
			{
				using(NewCustomPropertyInput dialog = new NewCustomPropertyInput())
				{
					DialogResult diag = dialog.ShowDialog(this);
					if(diag == DialogResult.Cancel)
					{
						break;
					}

					string key = dialog.Key;
					string value = dialog.Value;

					if(_propertiesToEdit.ContainsKey(key))
					{
						continue;
					}

					allOkay = true;
					_propertiesToEdit.Add(key, value);
					_propertiesToEdit.IsManuallyChanged = true;
					AddCustomProperties();
					_propertiesToEdit.MarkContentAsChanged();
				}
			}
		}

		private void _removeCustomProperties_Click(object sender, EventArgs e)
		{
			int count = _customPropertiesGrid.SelectedItems.Count;
			if(count <= 0)
			{
				return;
			}
			// Treats the first cell of each selected row as the key. The grid is rebound only
			// after the loop, so the selection stays the same while it is read.
			for(int i = 0; i < _customPropertiesGrid.SelectedItems.Count; i++)
			{
				_propertiesToEdit.Remove(_customPropertiesGrid.SelectedItems[i].GetRow().Cells[0].Value.ToString());
				_propertiesToEdit.IsManuallyChanged = true;
			}
			AddCustomProperties();
			_propertiesToEdit.MarkContentAsChanged();
		}

		private void customPropertyValueChanged(object sender, EventArgs e)
		{
			BindableCustomProperty property = (BindableCustomProperty)sender;
			// Stores the edited value under the wrapper's key.
			_propertiesToEdit[property.Key] = property.Value;
			_propertiesToEdit.IsManuallyChanged = true;
			_propertiesToEdit.MarkContentAsChanged();
		}

		private void _customPropertiesGrid_SelectionChanged(object sender, EventArgs e)
		{
			// Remove is enabled only while at least one row is selected.
			_removeCustomProperties.Enabled = (_customPropertiesGrid.SelectedItems.Count > 0);
		}
		#endregion
	}
}
