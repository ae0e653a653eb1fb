/*
 * Lets the user view and edit one ModelView: the constructor stores it, OnLoad binds it to the
 * binding source behind the name and documentation text boxes, form title and error provider, and
 * hands it to the embedded model viewer control. OnShown then lets that control show its entity
 * selector, and OnClosed reports the closing to the parent main window.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.UI.CommandBars;
using Janus.Windows.UI.Dock;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel.ModelViews;
using SD.GalbeRa.Gui.Classes;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>For viewing and editing model views.</summary>
	internal partial class ModelViewViewer : Form
	{
		#region Class Member Declarations
		private readonly ModelView _editedModelView;
		#endregion

		#region Constructor
		public ModelViewViewer( ModelView toEdit )
		{
			ArgumentVerifier.CantBeNull( toEdit, "toEdit" );
			InitializeComponent();

			_editedModelView = toEdit;
			_mainErrorProvider.SetIconAlignment( _nameTextBox, ErrorIconAlignment.MiddleLeft );
		}


		/// <summary>Forces the viewer to store the edge bendpoints and entity sizes and coordinates into the model view which is edited.</summary>
		internal void StoreCoordinatesInModelView()
		{
			_modelViewer.StoreCoordinatesInModelView();
		}
		#endregion


		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );
			// Binding is done here, not in the constructor, so the designer-made bindings pick up
			// the model view only once the form loads.
			_mainBindingSource.DataSource = _editedModelView;
			_modelViewer.BindData( _editedModelView );
		}


		protected override void OnShown( EventArgs e )
		{
			_modelViewer.DisplayEntitySelectorIfNecessary();
		}
		
		
		protected override void OnClosing(CancelEventArgs e)
		{
			// Clears any earlier cancel request; handlers of the Closing event raised by the base
			// call can still cancel.
			e.Cancel = false;
			base.OnClosing(e);
		}


		/// <summary>
		/// The form must be an MDI child of MainWindow: any other parent fails the cast, and no
		/// parent fails the call.
		/// </summary>
		protected override void OnClosed( EventArgs e )
		{
			( ( MainWindow )( Object )this.MdiParent ).OnMdiChildClosed( this );
			base.OnClosed( e );
		}


		private void _locateElementInProjectExplorerButton_Click( object sender, EventArgs e )
		{
			GuiStateSingleton.GetInstance().GuiController.PerformLookupInProjectExplorerAction(_editedModelView);
		}


		#region Class Property Declarations
		/// <summary>Gets the edited model view.</summary>
		internal ModelView EditedModelView
		{
			get { return _editedModelView; }
		}
		#endregion
	}
}
