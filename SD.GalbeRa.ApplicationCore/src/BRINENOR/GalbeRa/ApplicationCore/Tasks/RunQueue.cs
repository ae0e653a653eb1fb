using System;

namespace BRINENOR.GalbeRa.ApplicationCore.Tasks
{
	/// <summary>
	/// RunQueue is the root node of the tree of tasks to execute (by the generator). 
	/// </summary>
	public class RunQueue : TaskGroup, System.ComponentModel.INotifyPropertyChanged
	{
		#region Class Member Declarations
		private Preset _originatingPreset;
		#endregion
		
		/// <summary>
		/// Event which is thrown when there's a property change
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="originatingPreset">The originating preset.</param>
		public RunQueue(Preset originatingPreset)
		{
			if(originatingPreset==null)
			{
				throw new ArgumentNullException("originatingPreset", "originatingPreset can't be null");
			}
			_originatingPreset = originatingPreset;
			this.Name = originatingPreset.Name;
			// These lists are shared with the preset, not copied, so changes on either side show
			// up in both.
			this.SupportedPlatforms = originatingPreset.SupportedPlatforms;
			this.SupportedTemplateGroups = originatingPreset.SupportedTemplateGroups;
		}
		

		#region Class Property Definitions
		/// <summary>
		/// Gets a value which is the name of the run queue and a '*' if the run queue is changed.
		/// </summary>
		public string DisplayName
		{
			get
			{
				if(this.IsChanged)
				{
					return this.Name + " *";
				}
				else
				{
					return this.Name;
				}
			}
		}


		/// <summary>
		/// Gets the originating preset for this runqueue.
		/// </summary>
		public Preset OriginatingPreset
		{
			get { return _originatingPreset; }
		}
		#endregion


		/// <summary>
		/// Raises the changed event and the INotifyPropertyChanged.PropertyChanged event indicating the DisplayName property has changed.
		/// </summary>
		protected override void OnChanged()
		{
			base.OnChanged ();
			// Every change raises PropertyChanged for DisplayName, because that property adds a "
			// *" marker while IsChanged is true.
			this.OnPropertyChanged();
		}


		/// <summary>
		/// Called when [property changed].
		/// </summary>
		private void OnPropertyChanged()
		{
			if(this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("DisplayName"));
			}
		}
	}
}
