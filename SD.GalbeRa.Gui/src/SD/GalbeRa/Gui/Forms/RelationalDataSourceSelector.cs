using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace SD.GalbeRa.Gui.Forms {
	/// <summary>
	/// Dialog to choose how a relational model data container is added.
	/// </summary>
	public partial class RelationalDataSourceSelector : DevExpress.XtraEditors.XtraForm
	{
		#region Class Constructor

		 public RelationalDataSourceSelector() {
			 //
			 // Required for Windows Form Designer support
			 //
			 InitializeComponent();
			 // Stays Unknown if the dialog is closed without pressing either button, so callers
			 // should treat Unknown as cancel.
			 ActionChosen = ActionChosenType.Unknown;
		}
		#endregion

		#region Event handlers

		void _databaseFirstButton_Click(object sender, System.EventArgs e) {
			ActionChosen = ActionChosenType.DatabaseFirst;
			// The choice is stored before closing so it can be read after ShowDialog returns.
			Close();
		}

		void _modelFirstButton_Click(object sender, System.EventArgs e) {
			ActionChosen = ActionChosenType.ModelFirst;
			Close();
		}
		#endregion

		/// <summary>
		/// Selected action
		/// </summary>
		public ActionChosenType ActionChosen { get; set; }


		public enum ActionChosenType
		{
			/// <summary>
			/// Zero is the default, so an unset value also reads as Unknown.
			/// </summary>
			Unknown = 0,
			DatabaseFirst = 1,
			ModelFirst = 2
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( this.components != null ) {
					this.components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
