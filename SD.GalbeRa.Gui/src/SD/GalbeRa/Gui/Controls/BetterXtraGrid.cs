using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Better representation of DevExpress GridControl
	/// </summary>
	public class BetterXtraGrid : GridControl
	{
		#region Methods
		/// <summary>
		/// Sets the active row on the rowobject.
		/// </summary>
		/// <param name="rowObject">The datarow to make active.</param>
		public void SetActiveRow(object rowObject)
		{
			// Only a focused GridView is handled; other view types are ignored.
			if(!(this.FocusedView is GridView focusedView))
			{
				return;
			}

			var row = focusedView.FindRow(rowObject);
			if(row < 0)
			{
				return;
			}

			var multiSelect = focusedView.OptionsSelection.MultiSelect;
			// MultiSelect is switched off while focusing so moving the focus doesn't extend a
			// selection, then restored before selecting the row.
			focusedView.OptionsSelection.MultiSelect = false;
			focusedView.ClearSelection();
			focusedView.FocusedRowHandle = row;
			focusedView.OptionsSelection.MultiSelect = multiSelect;
			focusedView.SelectRow(row);
		}
		#endregion


		/// <summary>
		/// Determines whether the specified key is a regular input key or a special key that requires preprocessing.
		/// </summary>
		/// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values.</param>
		/// <returns>
		/// true if the specified key is a regular input key; otherwise, false.
		/// </returns>
		protected override bool IsInputKey(Keys keyData)
		{
			if(!base.IsInputKey(keyData))
			{
				return false;
			}
			
			Keys keyCode = keyData & Keys.KeyCode;
			// F7 isn't an input key for this control.
			if(keyCode==Keys.F7)
			{
				return false;
			}

			// With Ctrl held only Ctrl+C, Ctrl+V and Ctrl+A stay input keys; other Ctrl
			// combinations go to preprocessing.
			if((keyData & Keys.Control)==Keys.Control)
			{
				// allow copy/paste/select all
				if(keyCode==Keys.C || keyCode==Keys.V || keyCode==Keys.A)
				{
					return true;
				}
				return false;
			}

			// Alt combinations are left for preprocessing, e.g. menu mnemonics.
			if((keyData & Keys.Alt) == Keys.Alt)
			{
				// alt combinations: all return false
				return false;
			}
			
			
			return true;
		}


		#region Designer generated code
		/// <summary>
		/// This method contains the custom code settings for this control
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			this.UseDirectXPaint = DevExpress.Utils.DefaultBoolean.True;
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
