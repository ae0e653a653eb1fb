using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;

namespace SD.GalbeRa.Gui.Controls
{
	/// <summary>
	/// The application output pane: shows the lines logged by the gui and the normal messages dispatched through the message manager, each
	/// with the time and its source. Verbose lines are only shown if Verbose is set.
	/// </summary>
	internal class ApplicationOutput : XtraUserControl
	{
		#region Class Member Declarations
		private MemoEdit _outputTextBox;
		private readonly MessageManager _messageManager;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal ApplicationOutput()
		{
			InitializeComponent();
			_messageManager = MessageManagerSingleton.GetInstance();
			_messageManager.NormalMessageDispatched += _messageManager_NormalMessageDispatched;
		}


		/// <summary>
		/// Logs the line specified to the output.
		/// </summary>
		/// <param name="lineToLog">The line to log. If args are specified, it's a format string with the args as its arguments.</param>
		/// <param name="source">The source of the line.</param>
		/// <param name="isVerboseMessage">if set to true, the line is only shown if Verbose is set.</param>
		/// <param name="appendNewLine">if set to true, a new line is appended after the line.</param>
		/// <param name="args">The arguments for the format string in lineToLog.</param>
		internal void LogLine(string lineToLog, string source, bool isVerboseMessage, bool appendNewLine, params object[] args)
		{
			if(isVerboseMessage && !this.Verbose)
			{
				return;
			}
			string text = ((args == null) || (args.Length == 0)) ? lineToLog : string.Format(lineToLog, args);
			string toAppend = string.Format("[{0:HH:mm:ss}] {1}: {2}{3}", DateTime.Now, source, text, appendNewLine ? Environment.NewLine : string.Empty);
			if(this.InvokeRequired)
			{
				this.BeginInvoke((MethodInvoker)(() => AppendText(toAppend)));
				return;
			}
			AppendText(toAppend);
		}


		/// <summary>
		/// Appends the text specified to the output and shows the end of the output.
		/// </summary>
		private void AppendText(string toAppend)
		{
			if(this.IsDisposed)
			{
				return;
			}
			_outputTextBox.Text = _outputTextBox.Text + toAppend;
			_outputTextBox.SelectionStart = _outputTextBox.Text.Length;
			_outputTextBox.ScrollToCaret();
		}


		/// <summary>
		/// Handles the NormalMessageDispatched event of the message manager: the message is logged.
		/// </summary>
		private void _messageManager_NormalMessageDispatched(object sender, ContainerEventArgs<NormalMessage> e)
		{
			var message = e.Value;
			if(message == null)
			{
				return;
			}
			string source = message.ContainsErrorInformation ? message.Source + " (error)" : message.Source;
			LogLine(message.MessageText, source, message.IsVerboseInformation, true);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				_messageManager.NormalMessageDispatched -= _messageManager_NormalMessageDispatched;
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
			_outputTextBox = new MemoEdit();
			this.SuspendLayout();
			// 
			// _outputTextBox
			// 
			_outputTextBox.Dock = DockStyle.Fill;
			_outputTextBox.Name = "_outputTextBox";
			_outputTextBox.Properties.ReadOnly = true;
			_outputTextBox.TabIndex = 0;
			// 
			// ApplicationOutput
			// 
			this.Controls.Add(_outputTextBox);
			this.Name = "ApplicationOutput";
			this.Size = new System.Drawing.Size(600, 150);
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets or sets a value indicating whether verbose lines are shown.
		/// </summary>
		internal bool Verbose { get; set; }
		#endregion
	}
}
