using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SD.GalbeRa.Gui.Properties;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Window which shows the progress of a task and its subtasks. The handlers it offers can be called from any thread: they're marshalled
	/// to the thread of the window.
	/// </summary>
	internal class ProgressViewer : XtraForm
	{
		#region Class Member Declarations
		private LabelControl _taskLabel;
		private ProgressBar _taskProgressBar;
		private LabelControl _subTaskLabel;
		private ProgressBar _subTaskProgressBar;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		internal ProgressViewer()
		{
			InitializeComponent();
			this.Icon = Resources.AppIcon_v5;
			this.TaskProgressInitHandler = n => RunOnWindowThread(() => InitProgress(_taskProgressBar, _taskLabel, n));
			this.TaskProgressTaskStartHandler = d => RunOnWindowThread(() => _taskLabel.Text = d ?? string.Empty);
			this.TaskProgressTaskCompletedHandler = () => RunOnWindowThread(() => StepProgress(_taskProgressBar));
			this.SubTaskProgressInitHandler = n => RunOnWindowThread(() => InitProgress(_subTaskProgressBar, _subTaskLabel, n));
			this.SubTaskProgressTaskStartHandler = d => RunOnWindowThread(() => _subTaskLabel.Text = d ?? string.Empty);
			this.SubTaskProgressTaskCompletedHandler = () => RunOnWindowThread(() => StepProgress(_subTaskProgressBar));
		}


		/// <summary>
		/// Resets the progress shown.
		/// </summary>
		internal void Init()
		{
			RunOnWindowThread(() =>
								{
									InitProgress(_taskProgressBar, _taskLabel, 0);
									InitProgress(_subTaskProgressBar, _subTaskLabel, 0);
								});
		}


		/// <summary>
		/// Sets the visible flag of this window.
		/// </summary>
		/// <param name="visible">the new value of the flag</param>
		internal void SetVisibleProperty(bool visible)
		{
			this.Visible = visible;
		}


		private static void InitProgress(ProgressBar progressBar, LabelControl label, int numberOfTasks)
		{
			progressBar.Minimum = 0;
			progressBar.Maximum = Math.Max(0, numberOfTasks);
			progressBar.Value = 0;
			label.Text = string.Empty;
		}


		private static void StepProgress(ProgressBar progressBar)
		{
			if(progressBar.Value < progressBar.Maximum)
			{
				progressBar.Value++;
			}
		}


		private void RunOnWindowThread(Action toRun)
		{
			if(this.IsDisposed)
			{
				return;
			}
			if(this.InvokeRequired)
			{
				this.BeginInvoke(toRun);
			}
			else
			{
				toRun();
			}
		}


		private void InitializeComponent()
		{
			_taskLabel = new LabelControl();
			_taskProgressBar = new ProgressBar();
			_subTaskLabel = new LabelControl();
			_subTaskProgressBar = new ProgressBar();
			this.SuspendLayout();
			// 
			// _taskLabel
			// 
			_taskLabel.Location = new System.Drawing.Point(12, 12);
			_taskLabel.Name = "_taskLabel";
			_taskLabel.Size = new System.Drawing.Size(400, 16);
			// 
			// _taskProgressBar
			// 
			_taskProgressBar.Location = new System.Drawing.Point(12, 32);
			_taskProgressBar.Name = "_taskProgressBar";
			_taskProgressBar.Size = new System.Drawing.Size(400, 18);
			// 
			// _subTaskLabel
			// 
			_subTaskLabel.Location = new System.Drawing.Point(12, 60);
			_subTaskLabel.Name = "_subTaskLabel";
			_subTaskLabel.Size = new System.Drawing.Size(400, 16);
			// 
			// _subTaskProgressBar
			// 
			_subTaskProgressBar.Location = new System.Drawing.Point(12, 80);
			_subTaskProgressBar.Name = "_subTaskProgressBar";
			_subTaskProgressBar.Size = new System.Drawing.Size(400, 18);
			// 
			// ProgressViewer
			// 
			this.ClientSize = new System.Drawing.Size(424, 112);
			this.ControlBox = false;
			this.Controls.Add(_taskLabel);
			this.Controls.Add(_taskProgressBar);
			this.Controls.Add(_subTaskLabel);
			this.Controls.Add(_subTaskProgressBar);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ProgressViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Progress";
			this.ResumeLayout(false);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the handler which initializes the task progress with the number of tasks.
		/// </summary>
		internal Action<int> TaskProgressInitHandler { get; private set; }

		/// <summary>
		/// Gets the handler which shows the description of the task started.
		/// </summary>
		internal Action<string> TaskProgressTaskStartHandler { get; private set; }

		/// <summary>
		/// Gets the handler which marks a task as completed.
		/// </summary>
		internal Action TaskProgressTaskCompletedHandler { get; private set; }

		/// <summary>
		/// Gets the handler which initializes the subtask progress with the number of subtasks.
		/// </summary>
		internal Action<int> SubTaskProgressInitHandler { get; private set; }

		/// <summary>
		/// Gets the handler which shows the description of the subtask started.
		/// </summary>
		internal Action<string> SubTaskProgressTaskStartHandler { get; private set; }

		/// <summary>
		/// Gets the handler which marks a subtask as completed.
		/// </summary>
		internal Action SubTaskProgressTaskCompletedHandler { get; private set; }
		#endregion
	}
}
