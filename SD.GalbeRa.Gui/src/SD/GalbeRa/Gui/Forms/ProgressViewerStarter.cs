using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SD.GalbeRa.Core;
using SD.GalbeRa.ApplicationCore;

namespace SD.GalbeRa.Gui.Forms
{
	/// <summary>
	/// Interface to progress viewer and task progress callback functions
	/// </summary>
	internal class ProgressViewerStarter
	{
		#region Class members

		Action<int> _taskProgressInitHandler = null;
		Action<string> _taskProgressTaskStartHandler = null;
		Action _taskProgressTaskCompletedHandler = null;
		Action<int> _subTaskProgressInitHandler = null;
		Action<string> _subTaskProgressTaskStartHandler = null;
		Action _subTaskProgressTaskCompletedHandler = null;
		ProgressViewer _progressViewerWindow = null; 
		#endregion
		#region Class (public) member functions

		internal void Show(Control owner)
		{
			// Only one viewer window per starter; a second Show while one is open is ignored, so
			// the handlers keep pointing at the first window.
			if (this._progressViewerWindow != null)
				return;
			this._progressViewerWindow = new ProgressViewer();
			// The handlers are copied from the window here, so before the first Show every handler
			// property returns null.
			this._subTaskProgressInitHandler = this._progressViewerWindow.SubTaskProgressInitHandler;
			this._subTaskProgressTaskCompletedHandler = this._progressViewerWindow.SubTaskProgressTaskCompletedHandler;
			this._subTaskProgressTaskStartHandler = this._progressViewerWindow.SubTaskProgressTaskStartHandler;
			this._taskProgressInitHandler = this._progressViewerWindow.TaskProgressInitHandler;
			this._taskProgressTaskCompletedHandler = this._progressViewerWindow.TaskProgressTaskCompletedHandler;
			this._taskProgressTaskStartHandler = this._progressViewerWindow.TaskProgressTaskStartHandler;
			this._progressViewerWindow.TopLevel = true;
			this._progressViewerWindow.Show(owner);
		}


		internal void Init()
		{
			if (this._progressViewerWindow == null)
				return;
			this._progressViewerWindow.Init();
		}


		/// <summary>
		/// Closes the progress viewer
		/// </summary>
		internal void Close()
		{
			if(this._progressViewerWindow==null)
				return;
			try
			{
				// Close is marshalled to the window's UI thread so this can be called from a
				// worker thread. Exceptions are swallowed so the reference is still cleared if the
				// window is already gone.
				this._progressViewerWindow.Invoke(new MethodInvoker(this._progressViewerWindow.Close));
			}
			catch
			{
			}
			// Clearing the reference lets a later Show create a fresh window; the cached handlers
			// still point at the closed one until then.
			this._progressViewerWindow = null;
		}


		internal delegate void SetViewerVisibileFlagDelegate(bool visible);


		/// <summary>
		/// Sets the focus to _progressViewerWindow
		/// </summary>
		internal void SetFocus()
		{
			if (this._progressViewerWindow == null)
				return;
			// Invoke blocks the caller until the window's thread has activated it.
			this._progressViewerWindow.Invoke(new MethodInvoker(this._progressViewerWindow.Activate));
		}


		/// <summary>
		/// Returns all available callbackhandlers for a dictionary with key being the progress callback type and value the handler
		/// </summary>
		/// <returns></returns>
		internal Dictionary<SD.GalbeRa.Core.ProgressCallBack, object> GetAllCallBacks()
		{
			// Keyed by callback type; each key is added once, so adding a duplicate here would
			// throw. Values are null if Show has not run yet.
			Dictionary<ProgressCallBack, object> toReturn = new Dictionary<ProgressCallBack, object>();
			toReturn.Add(ProgressCallBack.InitSubtasks, this.SubTaskProgressInitHandler);
			toReturn.Add(ProgressCallBack.SubtaskComplete, this.SubTaskProgressTaskCompletedHandler);
			toReturn.Add(ProgressCallBack.SubtaskStart, this.SubTaskProgressTaskStartHandler);
			toReturn.Add(ProgressCallBack.InitTasks, this.TaskProgressInitHandler);
			toReturn.Add(ProgressCallBack.TaskComplete, this.TaskProgressTaskCompletedHandler);
			toReturn.Add(ProgressCallBack.TaskStart, this.TaskProgressTaskStartHandler);
			return toReturn;
		}
		#endregion

		#region Public properties

		/// <summary>
		/// Gets/Sets visible flag
		/// </summary>
		public bool Visible
		{
			// Unlike the other members, Visible has no null check and throws if Show has not been
			// called or Close has already run.
			get 
			{
				return this._progressViewerWindow.Visible;
			}
			set 
			{
				// Routed through Invoke so the visibility changes on the window's UI thread.
				this._progressViewerWindow.Invoke(new SetViewerVisibileFlagDelegate(this._progressViewerWindow.SetVisibleProperty), value);
			}
		}

		/// <summary>
		/// Gets the task progress init callback handler
		/// </summary>
		public Action<int> TaskProgressInitHandler
		{
			get { return _taskProgressInitHandler; }
		}

		/// <summary>
		/// Gets the task progress task start callback handler
		/// </summary>
		public Action<string> TaskProgressTaskStartHandler
		{
			get { return this._taskProgressTaskStartHandler; }
		}

		/// <summary>
		/// Gets the task progress task completed callback handler
		/// </summary>
		public Action TaskProgressTaskCompletedHandler
		{
			get { return this._taskProgressTaskCompletedHandler; }
		}
		
		/// <summary>
		/// Gets the subtask progress init callback handler
		/// </summary>
		public Action<int> SubTaskProgressInitHandler
		{
			get { return this._subTaskProgressInitHandler; }
		}

		/// <summary>
		/// Gets the subtask progress task start callback handler
		/// </summary>
		public Action<string> SubTaskProgressTaskStartHandler
		{
			get { return this._subTaskProgressTaskStartHandler; }
		}

		/// <summary>
		/// Gets the subtask progress task completed callback handler
		/// </summary>
		public Action SubTaskProgressTaskCompletedHandler
		{
			get { return this._subTaskProgressTaskCompletedHandler; }
		}
		#endregion
	}
}
