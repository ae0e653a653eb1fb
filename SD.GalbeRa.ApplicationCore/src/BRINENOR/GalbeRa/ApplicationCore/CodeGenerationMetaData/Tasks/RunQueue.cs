/*
 * Builds a task group from a preset: the constructor rejects a null preset and takes the preset's
 * name, supported platforms and supported template groups. The queue keeps the preset for later
 * lookup. Each change reported by the base raises PropertyChanged for DisplayName, which marks
 * unsaved state with a trailing asterisk.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Tasks
{
    public class RunQueue : TaskGroup, INotifyPropertyChanged
    {
        #region Class Member Declarations
        /// <summary>
        /// Set once in the constructor and never reassigned.
        /// </summary>
        private readonly Preset _originatingPreset;
        #endregion


        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion


        /// <summary> CTor</summary>
        /// <param name="originatingPreset">The preset from which this queue spawned.</param>
        public RunQueue(Preset originatingPreset)
        {
            if(originatingPreset == null)
            {
                throw new ArgumentNullException("originatingPreset", "originatingPreset can't be null");
            }
            _originatingPreset = originatingPreset;
            // These values are read from the preset only here, at construction.
            this.Name = originatingPreset.Name;
            this.SupportedPlatforms = originatingPreset.SupportedPlatforms;
            this.SupportedTemplateGroups = originatingPreset.SupportedTemplateGroups;
        }

        /// <summary>returns this.DisplayName</summary>
        public override string ToString()
        {
            return this.DisplayName;
        }

        protected override void OnChanged()
        {
            base.OnChanged();
            // Listeners are told DisplayName changed, since the asterisk marker depends on
            // IsChanged.
            this.OnPropertyChanged();
        }

        private void OnPropertyChanged()
        {
            // Nothing is raised when no handler is subscribed.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
            }
        }

        #region Properties
        /// <summary>Returns display name for this queue by appending the IsChanged marker to the base.DisplayName</summary>
        public override string DisplayName
        {
            get
            {
                // Example: a base name "Default" shows as "Default *" while IsChanged is true.
                return this.IsChanged ? base.DisplayName + " *" : base.DisplayName;
            }
        }


        /// <summary> Gets the preset this queue was based on.</summary>
        public Preset OriginatingPreset
        {
            get
            {
                return _originatingPreset;
            }
        }
        #endregion
    }
}
