using System;
using System.Windows.Forms;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Descriptive information container object for a plugin.
	/// </summary>
	public class PluginDescription
	{
		#region Class member definitions
		string _name;
		string _description;
		string _vendor;
		string _version;
		string _build;
		Guid _id;
		PluginType _typeOfPlugin;
		PluginTargetType _targetType;
		bool _showProgressViewerDuringExecution;
		bool _surpressProjectExplorerRedraw;
		bool _requiresProjectBackup;
		Cursor _executionCursor;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		public PluginDescription()
		{
			// Text fields start empty so ToString never formats null values; a fresh instance
			// gives " v. by ".
			_name = string.Empty;
			_description = string.Empty;
			_vendor = string.Empty;
			_version = string.Empty;
			_build = string.Empty;
			_typeOfPlugin = PluginType.SingleAndMultiElementPlugin;
			_targetType = PluginTargetType.None;
			// Guid.Empty marks an instance whose Id has not been assigned yet.
			_id = Guid.Empty;
			_showProgressViewerDuringExecution = true;
			// These defaults mean a plugin shows a progress viewer, uses the wait cursor and
			// requires a project backup unless it turns these off.
			_executionCursor = Cursors.WaitCursor;
			_surpressProjectExplorerRedraw = false;
			_requiresProjectBackup = true;
		}


		/// <summary>
		/// Overriden to create a descriptive representation of this object.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Version and build are joined with a dot, e.g. name "Gen", version "2", build "5",
			// vendor "X" gives "Gen v2.5 by X".
			return string.Format("{0} v{1}.{2} by {3}", _name, _version, _build, _vendor);
		}


		/// <summary>
		/// Gets/Sets RequiresProjectBackup field.
		/// </summary>
		public bool RequiresProjectBackup
		{
			get {return _requiresProjectBackup;}
			set {_requiresProjectBackup = value;}
		}


		/// <summary>
		/// Gets/Sets SurpressProjectExplorerFieldRedraw field.
		/// </summary>
		public bool SurpressProjectExplorerRedraw
		{
			get {return _surpressProjectExplorerRedraw;}
			set {_surpressProjectExplorerRedraw = value;}
		}


		/// <summary>
		/// Gets/Sets ExecutionCursor field.
		/// </summary>
		public Cursor ExecutionCursor
		{
			get {return _executionCursor;}
			set {_executionCursor = value;}
		}


		/// <summary>
		/// Gets/Sets ShowProgressViewerDuringExecution field.
		/// </summary>
		public bool ShowProgressViewerDuringExecution
		{
			get{return _showProgressViewerDuringExecution;}
			set{_showProgressViewerDuringExecution = value;}
		}


		/// <summary>Gets/Sets Id field.</summary>
		public virtual Guid Id
		{
			get{return _id;}
			set{_id = value;}
		}


		/// <summary>Gets/Sets Name field.</summary>
		public string Name
		{
			get{return _name;}
			set{_name = value;}
		}


		/// <summary>Gets/Sets Description field.</summary>
		public string Description
		{
			get{return _description;}
			set{_description = value;}
		}


		/// <summary>Gets/Sets Vendor field.</summary>
		public string Vendor
		{
			get{return _vendor;}
			set{_vendor = value;}
		}


		/// <summary>Gets/Sets Version field</summary>
		public string Version
		{
			get{return _version;}
			set{_version = value;}
		}


		/// <summary>Gets/Sets Build field</summary>
		public string Build
		{
			get{return _build;}
			set{_build = value;}
		}

		/// <summary>
		/// Gets/Sets TypeOfPlugin field
		/// </summary>
		public PluginType TypeOfPlugin
		{
			get{return _typeOfPlugin;}
			set{_typeOfPlugin = value;}
		}


		/// <summary>
		/// Gets/Sets TargetType field
		/// </summary>
		public PluginTargetType TargetType
		{
			get{return _targetType;}
			set{_targetType = value;}
		}
	}
}
