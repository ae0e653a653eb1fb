using System;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Simple dialog which shows an exception: its type, message and stack trace, and those of its inner exceptions.
	/// </summary>
	internal class SimpleExceptionViewer : XtraForm
	{
		#region Class Member Declarations
		private MemoEdit _exceptionTextBox;
		private LabelControl _headerLabel;
		private SimpleButton _closeButton;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="toShow">The exception to show.</param>
		/// <param name="caption">The caption of the dialog.</param>
		internal SimpleExceptionViewer(Exception toShow, string caption) : this(toShow, caption, false)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="toShow">The exception to show.</param>
		/// <param name="caption">The caption of the dialog.</param>
		/// <param name="isUnhandledException">if set to true, the exception wasn't handled by the application, which the dialog mentions.</param>
		internal SimpleExceptionViewer(Exception toShow, string caption, bool isUnhandledException)
		{
			InitializeComponent();
			this.Text = caption;
			this.Icon = Resources.AppIcon_v5;
			_headerLabel.Text = isUnhandledException ? "The following exception wasn't handled by the application:" : "The following exception occurred:";
			_exceptionTextBox.Text = DescribeException(toShow);
		}


		/// <summary>
		/// Shows the exception specified in a SimpleExceptionViewer dialog, owned by the owner specified.
		/// </summary>
		/// <param name="owner">The owner. Can be null.</param>
		/// <param name="toShow">The exception to show.</param>
		/// <param name="caption">The caption of the dialog.</param>
		/// <param name="isUnhandledException">if set to true, the exception wasn't handled by the application, which the dialog mentions.</param>
		internal static void Show(IWin32Window owner, Exception toShow, string caption, bool isUnhandledException)
		{
			using(var viewer = new SimpleExceptionViewer(toShow, caption, isUnhandledException))
			{
				viewer.ShowDialog(owner);
			}
		}


		/// <summary>
		/// Describes the exception specified and its inner exceptions: per exception the type, the message and the stack trace.
		/// </summary>
		private static string DescribeException(Exception toDescribe)
		{
			var builder = new StringBuilder();
			int level = 0;
			for(Exception current = toDescribe; current != null; current = current.InnerException)
			{
				if(level > 0)
				{
					builder.AppendLine();
					builder.AppendLine("Inner exception:");
				}
				builder.AppendFormat("{0}: {1}{2}", current.GetType().FullName, current.Message, Environment.NewLine);
				builder.AppendLine(current.StackTrace ?? string.Empty);
				level++;
			}
			return builder.ToString();
		}


		private void _closeButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}


		private void InitializeComponent()
		{
			_headerLabel = new LabelControl();
			_exceptionTextBox = new MemoEdit();
			_closeButton = new SimpleButton();
			this.SuspendLayout();
			// 
			// _headerLabel
			// 
			_headerLabel.Location = new System.Drawing.Point(12, 12);
			_headerLabel.Name = "_headerLabel";
			_headerLabel.Size = new System.Drawing.Size(560, 13);
			_headerLabel.TabIndex = 0;
			// 
			// _exceptionTextBox
			// 
			_exceptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_exceptionTextBox.Location = new System.Drawing.Point(12, 31);
			_exceptionTextBox.Name = "_exceptionTextBox";
			_exceptionTextBox.Properties.ReadOnly = true;
			_exceptionTextBox.Size = new System.Drawing.Size(560, 290);
			_exceptionTextBox.TabIndex = 1;
			// 
			// _closeButton
			// 
			_closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			_closeButton.DialogResult = DialogResult.OK;
			_closeButton.Location = new System.Drawing.Point(497, 327);
			_closeButton.Name = "_closeButton";
			_closeButton.Size = new System.Drawing.Size(75, 23);
			_closeButton.TabIndex = 2;
			_closeButton.Text = "Close";
			_closeButton.Click += new EventHandler(_closeButton_Click);
			// 
			// SimpleExceptionViewer
			// 
			this.AcceptButton = _closeButton;
			this.CancelButton = _closeButton;
			this.ClientSize = new System.Drawing.Size(584, 362);
			this.Controls.Add(_headerLabel);
			this.Controls.Add(_exceptionTextBox);
			this.Controls.Add(_closeButton);
			this.Name = "SimpleExceptionViewer";
			this.StartPosition = FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
