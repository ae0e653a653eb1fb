using System.Collections.Generic;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// Task preset element. Represents a Task to perform when the preset this element is part of is selected and applied to
	/// a runqueue.
	/// </summary>
	public class TaskPreset : TaskGroupPresetElement
	{
		#region Class Member Declarations
		private Dictionary<string,string> _parameters;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public TaskPreset() : base(TaskGroupElementType.Task)
		{
			// Parameters is read-only but the dictionary it returns can be changed; callers fill
			// it in place.
			_parameters = new Dictionary<string,string>();
		}

		#region Class Property definitions
		/// <summary>
		/// Gets the parameters for the Task declared in this preset.
		/// </summary>
		public Dictionary<string,string> Parameters
		{
			get	{ return _parameters;}
		}
		#endregion
	}
}
