namespace SD.GalbeRa.ApplicationCore.EntityModel
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml;
    using SD.GalbeRa.ApplicationCore.ProjectClasses;
    using SD.GalbeRa.ApplicationCore.Xml;
    using SD.GalbeRa.Core;
    using SD.GalbeRa.Core.Xml;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
    using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
    using BRINENOR.Tools.BCLExtensions.SystemRelated;

    /// <summary>
    /// ForfList, list for (ForeignFieldOnRelatedField) instances.
    /// </summary>
    public class ForfList : CommandifiedList<FieldMappedOntoRelatedField>, ISerializableToXml
    {
        private bool _deserializing;
        private IValidator<string> _nameValidatorToUse;

        #region Events

        /// <summary>
        /// Event which is raised when a field in the list is changed
        /// </summary>
        public event EventHandler<ElementInListChangedEventArgs<ForfChangeType, FieldMappedOntoRelatedField>> ForfInListChanged;

        #endregion

        #region Class Property Declarations

        /// <summary>
        /// Gets/sets factory which generates new Field instances when AddNew is called, or null if not set.
        /// </summary>
        public Func<FieldMappedOntoRelatedField> NewElementFactoryFunc { get; set; }

        /// <inheritdoc />
        public override bool AllowNew => NewElementFactoryFunc != null;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ForfList" /> class.
        /// </summary>
        public ForfList() : base(true)
        {
        }

        /// <summary>
        /// Centralized code to create a new element which has to be added to the list
        /// </summary>
        /// <returns>New element, initialized. Element is added to the list.</returns>
        public override object AddNew()
        {
            object retval;
            if(NewElementFactoryFunc==null)
            {
                // With no factory the base class creates the element, although AllowNew then
                // reports false to bound controls.
                retval = base.AddNew();
            }
            else
            {
                // The factory item is added with Add, so OnAddingItem wires up its validator,
                // containing list and events as for any other item.
                var newElement = NewElementFactoryFunc();
                retval = newElement;
                newElement.DatabindingContainer = this;
                Add(newElement);
            }
            return retval;
        }
        
        /// <summary>Serializes the this instance to the passed in Xml Writer</summary>
        /// <param name="serializer">Serializer. It contains the Xml writer to use to 
        /// write the XML data.</param>
        public virtual void SerializeToWriter(ISerializer serializer)
        {
            // An empty list writes no Forfs element at all, so reading back has to cope with the
            // element being absent.
            if(this.Count > 0)
            {
                serializer.Writer.WriteStartElement("Forfs");
                // we will now write the fields ordered by name.
                foreach(var field in this.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()))
                {
                    field.SerializeToWriter(serializer);
                }
                serializer.Writer.WriteEndElement();
            }
        }
        

        /// <summary>
        /// Deserializes the fields using the reader object and links the newly read instances to the containingElement
        /// </summary>
        /// <param name="reader">XmlReader to read the element from</param>
        /// <param name="containingElement">The element which will contain the elements created from the read Xml</param>
        /// <param name="containingProject">The project the list containing element is part of.</param>
        public virtual void DeserializeFromReader(XmlReader reader, EntityDefinition containingElement, Project containingProject)
        {
            try
            {
                // The flag makes _field_ForfChanged ignore item changes, and SuppressEvents
                // silences list notifications while the XML is read.
                this._deserializing = true;
                this.SuppressEvents = true;
                var xmlSourceLocation = reader.GetXmlSourceInfoForCurrentElement();
                using(var subReader = reader.GetSubtreeReader())
                {
                    while(subReader.ReadNext())
                    {
                        // One bucket per child element; each holds the raw XML data and the source
                        // location of the whole Forfs element, and is handed to the project's
                        // temporary deserialization data instead of being added to this list.
                        var bucket = new ForfReadXmlBucket(containingElement, xmlSourceLocation);
                        bucket.DeserializeFromReader(subReader);
                        containingProject.DeserializationTempData.ForfReadXmlBuckets.Add(bucket);
                    }
                }
            }
            finally
            {
                // Reset in finally so that a read failure does not leave the list muted for the
                // rest of its lifetime.
                this.SuppressEvents = false;
                this._deserializing = false;
            }
        }
        

        /// <summary>
        /// Propagates the field validator to all items in the list
        /// </summary>
        internal void PropagateValidatorsToLoadedObjects()
        {
            // This is needed for items that were added while _nameValidatorToUse was still unset,
            // such as items loaded before the validator was assigned.
            foreach(var field in this)
            {
                field.NameValidatorToUse = _nameValidatorToUse;
            }
        }


        /// <summary>
        /// Binds the the event handlers for the events to the items in this list.
        /// </summary>
        internal void BindEventHandlers()
        {
            foreach(var field in this)
            {
                field.BindEvents();
            }
        }


        /// <summary>
        /// Unbinds the the event handlers for the events to the items in this list.
        /// </summary>
        internal void UnbindEventHandlers()
        {
            foreach(var field in this)
            {
                field.UnbindEvents();
            }
        }


        /// <summary>
        /// Serializes the field passed in. as the specified element with the specified name.
        /// </summary>
        /// <param name="field">Field to serialize</param>
        /// <param name="serializer">serializer to use</param>
        protected virtual void SerializeField(FieldMappedOntoRelatedField field, ISerializer serializer)
        {
            field.SerializeToWriter(serializer);
        }


        #region Class Event handlers

        /// <summary>
        /// Propagates the field validator to the element before the item is added.
        /// </summary>
        /// <param name="item">the item to add</param>
        protected override void OnAddingItem(FieldMappedOntoRelatedField item)
        {
            // The item gets the list's current validator. Items added before the validator was set
            // only receive it through PropagateValidatorsToLoadedObjects.
            item.NameValidatorToUse = this._nameValidatorToUse;
            // This subscription must be undone in OnRemovingItem and OnClearing, otherwise a
            // removed item would keep raising list events and would keep this list alive.
            item.ForfChanged += this._field_ForfChanged;
            item.ContainingList = this;
            item.BindEvents();
            base.OnAddingItem(item);
        }


        /// <summary>
        /// Called when clearing is executed.
        /// </summary>
        protected override void OnClearing()
        {
            // Detaches every item before the base class empties the list, because afterwards the
            // items can no longer be reached through the enumeration.
            foreach(var field in this)
            {
                field.ForfChanged -= this._field_ForfChanged;
                field.ContainingList = null;
                field.UnbindEvents();
            }
            base.OnClearing();
        }
        

        /// <summary>
        /// Called when removing an item from the list
        /// </summary>
        /// <param name="item">item to be removed from the list</param>
        protected override void OnRemovingItem(FieldMappedOntoRelatedField item)
        {
            // Mirrors OnAddingItem in reverse, so the item no longer points to this list or
            // reports changes to it.
            item.ForfChanged -= this._field_ForfChanged;
            item.ContainingList = null;
            item.UnbindEvents();
            base.OnRemovingItem(item);
        }


        /// <summary>
        /// Handles the ForfChanged event of the field instances in this collection. Will raise the event ForfInListChanged
        /// </summary>
        /// <param name="sender">object raising the event</param>
        /// <param name="e">event arguments</param>
        private void _field_ForfChanged(object sender, ElementChangedEventArgs<ForfChangeType, FieldMappedOntoRelatedField> e)
        {
            // Changes raised while deserializing are not forwarded to listeners or bound controls.
            if (this._deserializing)
            {
                return;
            }
            // The handler only runs for items subscribed in OnAddingItem, so the sender is always
            // an item of this list.
            this.ForfInListChanged.RaiseEvent(this, new ElementInListChangedEventArgs<ForfChangeType, FieldMappedOntoRelatedField>(e.TypeOfChange, (FieldMappedOntoRelatedField)sender));
            // Raises an ItemChanged notification on the list with the item's current position, so
            // bound controls refresh that row.
            this.NotifyChange(ListChangedType.ItemChanged, -1, this.IndexOf((FieldMappedOntoRelatedField)sender));
        }
        #endregion


        #region Other Member Declarations
        /// <summary>
        /// Setting this property only stores the validator for items added later; existing items
        /// keep their old validator until PropagateValidatorsToLoadedObjects is called.
        /// </summary>
        internal IValidator<string> NameValidatorToUse
        {
            get
            {
                return this._nameValidatorToUse;
            }
            set
            {
                this._nameValidatorToUse = value;
            }
        }
        #endregion
    }
}
