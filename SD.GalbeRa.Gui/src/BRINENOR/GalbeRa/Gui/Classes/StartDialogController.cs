/*
 * Shows a start dialog on its own background STA thread while the caller waits. Show blocks until
 * the dialog's wait handle is signaled, Close marshals closing onto the dialog thread, and
 * WaitTillEnd joins and clears the thread before GetStartInfo reads the result.
 */
using System.Threading;
using SD.GalbeRa.Gui.Forms;

namespace SD.GalbeRa.Gui.Classes
{
	static class StartDialogController
	{
		static Thread _workerThread;
		static StartDialog _startDialog;

		/// <summary>
		/// Thread entry point: the caller's look-and-feel is assigned on this thread, then
		/// ShowDialog blocks it until the dialog closes.
		/// </summary>
		static void ShowThread(object data)
		{
			StartDialogData startDialogData = data as StartDialogData;
			if (startDialogData == null)
			{
				return;
			}

			_startDialog = new StartDialog();
			_startDialog.WaitHandle = startDialogData.WaitHandle;
			_startDialog.LoggedUIState = startDialogData.UIState;

			DevExpress.LookAndFeel.UserLookAndFeel.Default.Assign(startDialogData.LookAndFeel);

			_startDialog.ShowDialog();
		}

		public static void Close()
		{
			if (_workerThread == null || _startDialog == null)
			{
				return;
			}

			// Invoke runs Close on the dialog's own thread, as Windows Forms requires.
			if (_startDialog.InvokeRequired)
			{
				System.Windows.Forms.MethodInvoker closeMethod = _startDialog.Close;
				_startDialog.Invoke(closeMethod);
			}
		}

		public static void Show(LoggedUIState loggedUIState)
		{
			// A second call returns at once until WaitTillEnd clears the field.
			if (_workerThread != null)
			{
				return;
			}

			System.Threading.EventWaitHandle waitHandle = new System.Threading.EventWaitHandle(false, EventResetMode.AutoReset);
			StartDialogData startDialogData = new StartDialogData()
			{
				UIState = loggedUIState,
				WaitHandle = waitHandle,
				LookAndFeel = DevExpress.LookAndFeel.UserLookAndFeel.Default
			};

			_workerThread = new Thread(new ParameterizedThreadStart(ShowThread));
			_workerThread.IsBackground = true;
			_workerThread.SetApartmentState(ApartmentState.STA);
			_workerThread.Start(startDialogData);

			// Blocks the caller until the dialog signals the auto-reset handle.
			waitHandle.WaitOne();
			System.Threading.Thread.Sleep(500);
		}

		public static void WaitTillEnd()
		{
			_workerThread.Join();
			_workerThread = null;
		}

		public static StartInfo GetStartInfo()
		{
			return _startDialog.InfoCollected;
		}

		class StartDialogData
		{
			public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; set; }
			public System.Threading.EventWaitHandle WaitHandle { get; set; }
			public LoggedUIState UIState { get; set; }
		}
	}
}
