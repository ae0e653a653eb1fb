/*
 * Lets the user edit a type-to-default-value dictionary in a grid and writes the converted values
 * back into that same dictionary. OnLoad copies the entries, sorted by type full name, into a
 * DataTable bound to the grid. The OK button converts each edited value to its row's type and
 * stores it. A value that fails conversion is skipped, so the dictionary keeps its previous entry
 * for that type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Form to edit designer defaults values per type, used for resultset processing
	/// </summary>
	public partial class DefaultValuesPerTypeEditor : DevExpress.XtraEditors.XtraForm
	{
		#region Members / class def
		/// <summary>
		/// The caller's dictionary, held by reference; HandleOkClick writes into it, so changes
		/// reach the caller without a return value.
		/// </summary>
		private Dictionary<Type, object> _defaultsPerType;
        /// <summary>
        /// Created in OnLoad, so HandleOkClick needs the form to have loaded first.
        /// </summary>
        private DataTable _boundTable;
		#endregion

		#region Constructor/Init
		/// <summary>
		/// CTor
		/// </summary>
		public DefaultValuesPerTypeEditor(Dictionary<Type, object> defaultsPerType)
		{
			InitializeComponent();
			_defaultsPerType = defaultsPerType;
            this.Icon = Resources.AppIcon_v5;
        }

        /// <summary>
        /// Raises the OnLoad event
        /// </summary>
        /// <param name="e">Event args</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            _boundTable = new DataTable();
            // Only the value column is editable, because the Type cell is later used as the
            // dictionary key.
            _boundTable.Columns.Add("Type", typeof(Type)).ReadOnly = true;
            _boundTable.Columns.Add("Default value", typeof(object));
            foreach(var typeToDefaultValuePair in _defaultsPerType.OrderBy(x=> x.Key.FullName, ApplicationUtils.GetNameOrderingComparer()))
            {
                _boundTable.Rows.Add(new object[] { typeToDefaultValuePair.Key, typeToDefaultValuePair.Value });
            }
            this._mainGrid.DataSource = _boundTable;
            _mainView.BestFitColumns();
        }
		#endregion

        #region Event handlers

        private void HandleOkClick()
        {
            foreach(DataRow row in _boundTable.AsEnumerable())
            {
                Type type = row["Type"] as Type;
                if(type==null)
                {
                    continue;
                }
                object defaultValue = row["Default value"];
                try
                {
                    // special handling for types which can't be converted through ChangeType but need a complicated parse method
                    object convertedValue = defaultValue;
                    // A value that is not a string becomes null here, so the Parse calls below
                    // throw and the catch leaves that type's entry unchanged.
                    string defaultValueAsString = defaultValue as string;
                    if (type == typeof(DateTimeOffset))
                    {
                        convertedValue = DateTimeOffset.Parse(defaultValueAsString);
                    }
                    else if (type == typeof(Guid))
                    {
                        convertedValue = Guid.Parse(defaultValueAsString);
                    }
                    else if (type == typeof(TimeSpan))
                    {
                        convertedValue = TimeSpan.Parse(defaultValueAsString);
                    }
                    else
                    {
                        // For example, "42" with type int gives 42, while "abc" throws
                        // FormatException and is skipped.
                        convertedValue = Convert.ChangeType(defaultValue, type);
                    }
                    // The indexer adds the key if it is missing and replaces its value otherwise.
                    _defaultsPerType[type] = convertedValue;
                }
                catch
                {
                }
            }
        }
        #endregion

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Values are written back before the form closes, and no DialogResult is set.
            HandleOkClick();
            this.Close();
        }


	}
}
