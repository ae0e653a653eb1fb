using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Shows the splash screen during startup, on its own thread so it stays responsive while the main thread loads the system. The
	/// description shows the startup stage. All methods do nothing if the splash screen isn't shown.
	/// </summary>
	internal static class Splasher
	{
		#region Class Member Declarations
		private static Thread _splashThread;
		private static SplashForm _splashForm;
		private static readonly object _semaphore = new object();
		#endregion


		/// <summary>
		/// Shows the splash screen. Returns when the splash screen is visible.
		/// </summary>
		internal static void Show()
		{
			lock(_semaphore)
			{
				if(_splashThread != null)
				{
					return;
				}
				var splashShown = new ManualResetEvent(false);
				_splashThread = new Thread(() =>
										   {
											   var form = new SplashForm();
											   form.Shown += (s, e) => splashShown.Set();
											   _splashForm = form;
											   Application.Run(form);
										   });
				_splashThread.IsBackground = true;
				_splashThread.SetApartmentState(ApartmentState.STA);
				_splashThread.Start();
				splashShown.WaitOne();
			}
		}


		/// <summary>
		/// Sets the description shown on the splash screen.
		/// </summary>
		/// <param name="description">The description.</param>
		internal static void SetDescription(string description)
		{
			InvokeOnSplashForm(f => f.Description = description);
		}


		/// <summary>
		/// Closes the splash screen.
		/// </summary>
		internal static void Close()
		{
			lock(_semaphore)
			{
				// a dialog shown modally on another thread (the start dialog) can leave the splash form disabled (Mono disables the forms of all
				// threads), and a disabled form ignores Close: its thread's message loop then went on behind the main window.
				InvokeOnSplashForm(f => { f.Enabled = true; f.Close(); });
				_splashForm = null;
				_splashThread = null;
			}
		}


		/// <summary>
		/// Invokes the action on the splash form, on the thread of the splash form, if it's shown.
		/// </summary>
		private static void InvokeOnSplashForm(Action<SplashForm> toInvoke)
		{
			var form = _splashForm;
			if((form == null) || form.IsDisposed || !form.IsHandleCreated)
			{
				return;
			}
			try
			{
				form.Invoke((MethodInvoker)(() => toInvoke(form)));
			}
			catch(ObjectDisposedException)
			{
				// closed in the meantime
			}
			catch(InvalidOperationException)
			{
				// handle destroyed in the meantime
			}
		}


		/// <summary>
		/// The splash screen: the logo with the description of the startup stage below it.
		/// </summary>
		private class SplashForm : Form
		{
			private readonly Label _descriptionLabel;

			internal SplashForm()
			{
				var logoPictureBox = new PictureBox
									 {
										 Image = Resources.logo_pro,
										 SizeMode = PictureBoxSizeMode.Zoom,
										 Dock = DockStyle.Fill,
										 BackColor = Color.White
									 };
				_descriptionLabel = new Label
									{
										Dock = DockStyle.Bottom,
										Height = 24,
										TextAlign = ContentAlignment.MiddleLeft,
										BackColor = Color.White,
										Text = "Starting..."
									};
				this.SuspendLayout();
				this.FormBorderStyle = FormBorderStyle.None;
				this.StartPosition = FormStartPosition.CenterScreen;
				this.ShowInTaskbar = false;
				this.ClientSize = new Size(400, 260);
				this.BackColor = Color.White;
				this.Controls.Add(logoPictureBox);
				this.Controls.Add(_descriptionLabel);
				this.ResumeLayout(false);
			}

			internal string Description
			{
				set
				{
					_descriptionLabel.Text = value;
					_descriptionLabel.Refresh();
				}
			}
		}
	}
}
