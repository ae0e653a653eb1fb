/*
 * Part of the project explorer control: it passes the search box's search and clear events on to
 * the tree list, and frees the designer's component container when the control is disposed.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Runtime.InteropServices;

namespace SD.GalbeRa.Gui.Controls
{
	public partial class ProjectExplorer : DevExpress.XtraEditors.XtraUserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private BetterTreeList _mainTreeView;
		private BetterSearchControl _mainTreeViewSearchControl;


        private void _mainTreeViewSearchControl_AfterSearch(object sender, EventArgs e)
	    {
	        // An empty box, or a value that is not a string, skips the tree's after-search step.
	        if (!string.IsNullOrEmpty(_mainTreeViewSearchControl.EditValue as string))
	        {
	            _mainTreeView.PerformAfterSearch();
	        }
	    }

	    private void _mainTreeViewSearchControl_AfterClear(object sender, EventArgs e)
	    {
	        // The tree is told about a clear whatever the box now holds.
	        _mainTreeView.PerformAfterFilterClear();
	    }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing ) 
		{
            // With disposing false, as from a finalizer, the container is left alone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
			base.Dispose(disposing);
		}  
	}
} // namespace SD.GalbeRa.Gui.Controls
