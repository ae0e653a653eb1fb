using System;
using System.ComponentModel;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.EntityModel.TypedLists;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.Gui.Classes
{
    /// <summary>
    /// Class which wraps a typedlistfield object to make it bindable
    /// </summary>
    public class BindableTypedListField : INotifyPropertyChanged
    {
		#region Events
		/// <summary>
        /// For INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		private TypedListFieldDefinition _representedField;
        private TypedListDefinition _typedList;
        
        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="representedField">Field this object wraps</param>
        /// <param name="typedList">the typedlist which holds the field represented in the represented field parameter</param>
        public BindableTypedListField(TypedListFieldDefinition representedField, TypedListDefinition typedList)
        {
            // Neither argument is checked. A null typedList throws NullReferenceException on the
            // subscription below.
            _representedField = representedField;
            _typedList = typedList;
            // The typed list holds a reference to this wrapper through this handler. UnbindEvents
            // must be called when the wrapper is discarded, or it keeps receiving events and stays
            // reachable.
            _typedList.TypedListChanged += _typedList_TypedListChanged;
        }


        /// <summary>
        /// Unbinds all local event handlers.
        /// </summary>
        internal void UnbindEvents()
        {
            _typedList.TypedListChanged -= _typedList_TypedListChanged;
        }


        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="property">The property.</param>
        private void OnPropertyChanged(string property)
        {
            this.PropertyChanged.RaiseEvent(this, property);
        }


        /// <summary>
        /// Determines if the represented field is currently in the typedlist passed to this object in the contructor
        /// </summary>
        /// <returns>true if in typedlist, false otherwise</returns>
        private bool DetermineIfInTypedList()
        {
            // Membership is found by an equality search, not by reference, so the clone added in
            // AddRemoveFromTypedList counts as this field being in the list.
            return (_typedList.FindFieldEqualToSpecifiedField(_representedField) != null);
        }


        /// <summary>
        /// Adds / removes the field to or from the typedlist depending on the passed in value
        /// </summary>
        /// <param name="inTypedList">true if field has to be added, false otherwise</param>
        private void AddRemoveFromTypedList(bool inTypedList)
        {
            Action actionToPerform = null;
            string actionDescription;
            if(inTypedList)
            {
                actionDescription = string.Format("Add '{0}' to Typed List '{1}'", _representedField.MappedFieldWithSourceEntityAliasAsString, _typedList.FullName);
                // A clone is added, so the wrapper's own field instance is never inserted into the
                // typed list.
                actionToPerform = () => _typedList.AddField(_representedField.Clone());
            }
            else
            {
                actionDescription = string.Format("Remove '{0}' from Typed List '{1}'", _representedField.MappedFieldWithSourceEntityAliasAsString, _typedList.FullName);
                actionToPerform = () => _typedList.RemoveField(_representedField);
            }
            // The change runs as a command carrying the description, rather than by calling the
            // typed list directly.
            Command<TypedListFieldDefinition>.DoNow(actionToPerform, null, actionDescription);
        }

        #region Event Handlers
        /// <summary>
        /// Handles the TypedListChanged event of the _typedList control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;SD.GalbeRa.ApplicationCore.TypedListChangeType, SD.GalbeRa.ApplicationCore.EntityModel.TypedLists.TypedListDefinition&gt;"/> instance containing the event data.</param>
        void _typedList_TypedListChanged(object sender, ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
        {
			// Only FieldsChanged can alter membership. InTypedList's setter raises no notification
			// itself, so binding learns of an add or remove only through this handler.
			if(e.TypeOfChange == TypedListChangeType.Fields)
            {
                // if this is the case, our field candidate is possibly changed. The state of DetermineIfInTypedList
                // is possibly out of sync. So raise event
                this.OnPropertyChanged("InTypedList");
            }
        }
		#endregion

		#region Class Property Definitions

		/// <summary>
		/// Proxy for wrapped object. Provides the mapped field on string.
		/// </summary>
		public string MappedFieldAsString
        {
            get
            {
                return _representedField.MappedFieldAsString;
            }
        }


        /// <summary>
        /// Proxy for wrapped object. Returns the mapped field type as string
        /// </summary>
        public string MappedFieldTypeAsString
        {
            get
            {
                return _representedField.MappedFieldTypeAsString;
            }
        }


        /// <summary>
        /// Proxy for wrapped object. Returns the source entity alias (used by entityfield2 objects) as string.
        /// </summary>
        public string SourceEntityAliasAsString
        {
            get
            {
                return _representedField.SourceEntityAliasAsString;
            }
        }


        /// <summary>
        /// Simple proxy property for databinding. Returns if the field wrapped by this instance is currently in the typedlist passed to this object at instantiation.
        /// If set, the adds or removes the field depending on the state of the parameter value.
        /// </summary>
        public bool InTypedList
        {
            get
            {
                // Computed by a search on every read; no state is cached in this wrapper.
                return DetermineIfInTypedList();
            }
            set
            {
                // The current membership is not checked here; the value alone decides whether an
                // add or a remove command runs.
                AddRemoveFromTypedList(value);
            }
        }


        /// <summary>
        /// Returns the field this object represents
        /// </summary>
        public TypedListFieldDefinition RepresentedField
        {
            get
            {
                return _representedField;
            }
        }
        

        #endregion
    }
}
