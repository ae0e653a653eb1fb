using System.ComponentModel;
using SD.GalbeRa.ApplicationCore.Synchronization;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Class which wraps a synctask to make it databindable
    /// </summary>
    public class BindableSyncTask : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private bool _isEnabled;
        private SyncTaskBase _wrappedSyncTask;
        private SyncTaskPerformResultType _progressionState;


        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="wrappedSyncTask">sync task to wrap</param>
        /// <exception cref="System.ArgumentNullException">When <em>wrappedSyncTask</em> is null</exception>
        public BindableSyncTask(SyncTaskBase wrappedSyncTask)
        {
            ArgumentVerifier.CantBeNull(wrappedSyncTask, "wrappedSyncTask");
            _isEnabled = true;
            _progressionState = SyncTaskPerformResultType.NotPerformedYet;
            _wrappedSyncTask = wrappedSyncTask;
        }


        /// <summary>
        /// updates preform result based on _isenabled
        /// </summary>
        private void UpdateProgressionState()
        {
            // Toggling IsEnabled overwrites any earlier result. Enabling resets it to
            // NotPerformedYet and disabling marks it Skipped, and both raise change
            // notifications through PerformResult.
            this.PerformResult = this._isEnabled ? SyncTaskPerformResultType.NotPerformedYet : SyncTaskPerformResultType.Skipped;
        }
        

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged.RaiseEvent(this, propertyName);
        }


        #region Class Property Definitions

        /// <summary>
        /// Proxy for wrapped object. Description of the sync type
        /// </summary>
        public string SyncType
        {
            get
            {
                return _wrappedSyncTask.TypeDescription;
            }
        }

        /// <summary>
        /// Indicates if the synctask is to be performed
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // There is no equality check, so assigning the same value still resets
                // PerformResult and notifies.
                this._isEnabled = value;
                this.UpdateProgressionState();
            }
        }


        /// <summary>
        /// Proxy for wrapped object. Returns a description of the involved element(s) in the synctask instance
        /// </summary>
        public string InvolvedElementsDescription
        {
            get
            {
                return _wrappedSyncTask.InvolvedElementsDescription;
            }
        }


        /// <summary>
        /// Gets / sets the perform result
        /// </summary>
        public SyncTaskPerformResultType PerformResult
        {
            get
            {
                return _progressionState;
            }
            set
            {
                this._progressionState = value;
                // PerformResultAsInt is derived from PerformResult, so it is notified here too,
                // keeping the grid image in step with the result.
                this.OnPropertyChanged("PerformResult");
                this.OnPropertyChanged("PerformResultAsInt");
            }
        }


        /// <summary>
        /// Gets / sets the performresult as int. This int is the same typed as the PerformResultType enum. Used to display an image in the UI in the grid on the given row. Doesn't notify when changed.
        /// </summary>
        public int PerformResultAsInt
        {
            get
            {
                // This is the enum's underlying integer value, so reordering or renumbering
                // SyncTaskPerformResultType changes which image is shown.
                return (int)this.PerformResult;
            }
        }


        /// <summary>
        /// Proxy for wrapped object. Indicates the source of the synctask instance, the Artifact or the Schema.
        /// </summary>
        public string SourceDescription
        {
            get
            {
                return _wrappedSyncTask.SourceDescription;
            }
        }
        

        /// <summary>
        /// Wrapped SyncTask
        /// </summary>
        internal SyncTaskBase WrappedTask
        {
            get
            {
                return _wrappedSyncTask;
            }
        }
        #endregion
    }
}
