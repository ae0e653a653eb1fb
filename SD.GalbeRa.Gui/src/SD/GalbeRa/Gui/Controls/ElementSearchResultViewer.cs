using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Gui.Classes;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// Viewer of the results of an element search: lists the elements found. Double-clicking an element opens it in its editor.
	/// </summary>
	internal class ElementSearchResultViewer : XtraUserControl
	{
		#region Class Member Declarations
		private LabelControl _summaryLabel;
		private ListBoxControl _resultsListBox;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public ElementSearchResultViewer()
		{
			InitializeComponent();
		}


		/// <summary>
		/// Shows the results specified: a sequence of elements, or a single value.
		/// </summary>
		/// <param name="results">The results of the search.</param>
		/// <param name="elementType">The type of the elements searched.</param>
		internal void BindData(object results, SearchableElementType elementType)
		{
			_resultsListBox.Items.Clear();
			// A string is enumerable by character, so it is excluded and shown as one item rather
			// than one item per character. Any other non-enumerable result, null included, is
			// wrapped in a one-element array.
			var elements = ((results is IEnumerable) && !(results is string)) ? ((IEnumerable)results).Cast<object>().ToArray() : new[] { results };
			// Null entries are dropped, so a null result or a sequence of nulls shows zero
			// results, and the count in the summary covers only non-null items.
			_resultsListBox.Items.AddRange(elements.Where(r => r != null).ToArray());
			_summaryLabel.Text = string.Format("{0} result(s) found when searching elements of type {1}. Double-click an element to open it in its editor.",
											   _resultsListBox.Items.Count, elementType);
		}


		private void _resultsListBox_DoubleClick(object sender, EventArgs e)
		{
			var guiController = GuiStateSingleton.GetInstance().GuiController;
			object selected = _resultsListBox.SelectedItem;
			// Without a controller or a selection the double-click does nothing.
			if((guiController == null) || (selected == null))
			{
				return;
			}
			// Items of any type not listed below are ignored on double-click.
			if(selected is EntityDefinition)
			{
				guiController.OpenEntityInEditor((EntityDefinition)selected);
			}
			else if(selected is ValueTypeDefinition)
			{
				guiController.OpenValueTypeInEditor((ValueTypeDefinition)selected);
			}
			else if(selected is TypedListDefinition)
			{
				guiController.OpenTypedListInEditor((TypedListDefinition)selected);
			}
			else if(selected is TypedViewDefinition)
			{
				guiController.OpenTypedViewInEditor((TypedViewDefinition)selected);
			}
			else if(selected is SPCallDefinition)
			{
				guiController.OpenSPCallInEditor((SPCallDefinition)selected);
			}
			else if(selected is TvfCallDefinition)
			{
				guiController.OpenTvfCallInEditor((TvfCallDefinition)selected);
			}
			else if(selected is RootDocumentDefinition)
			{
				guiController.OpenRootDocumentInEditor((RootDocumentDefinition)selected);
			}
			else if(selected is RelationshipEdge)
			{
				guiController.OpenRelationshipInEditor((RelationshipEdge)selected);
			}
		}


		private void InitializeComponent()
		{
			_summaryLabel = new LabelControl();
			_resultsListBox = new ListBoxControl();
			this.SuspendLayout();
			// 
			// _summaryLabel
			// 
			_summaryLabel.Dock = DockStyle.Top;
			_summaryLabel.Name = "_summaryLabel";
			_summaryLabel.Size = new System.Drawing.Size(600, 20);
			// 
			// _resultsListBox
			// 
			_resultsListBox.Dock = DockStyle.Fill;
			_resultsListBox.Name = "_resultsListBox";
			_resultsListBox.TabIndex = 0;
			_resultsListBox.DoubleClick += new EventHandler(_resultsListBox_DoubleClick);
			// 
			// ElementSearchResultViewer
			// 
			this.Controls.Add(_resultsListBox);
			this.Controls.Add(_summaryLabel);
			this.Name = "ElementSearchResultViewer";
			this.Size = new System.Drawing.Size(600, 400);
			this.ResumeLayout(false);
		}
	}
}
