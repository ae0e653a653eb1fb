using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using ContainedElementChangedEventArgs = BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<SD.GalbeRa.ApplicationCore.GroupableModelElementChangeType, SD.GalbeRa.ApplicationCore.EntityModel.GroupableModelElement>;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
    /// <summary>
    /// TElement instantiation of a CommandifiedList to access specific TElements, allowing simplified storage/ retrieval
    /// </summary>
    /// <typeparam name="TElement">The type of the element.</typeparam>
    public abstract class GroupableModelElementDefinitionList<TElement> : CommandifiedList<TElement>, ISerializableToXml
        where TElement : GroupableModelElement, new()
    {
        private bool _deserializing;
        private readonly Project _containingProject;

        /// <summary>
        /// Fires when a contained TElement changed.
        /// </summary>
        public event EventHandler<ContainedElementChangedEventArgs> ContainedElementDefinitionChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupableModelElementDefinitionList&lt;TElement&gt;"/> class.
        /// </summary>
        /// <param name="containingProject">The containing project.</param>
        protected GroupableModelElementDefinitionList(Project containingProject)
            : base(true)
        {
            _containingProject = containingProject;
        }

        /// <summary>
        /// Serializes the model to the given writer object.
        /// </summary>
        /// <param name="serializer">An already initialized serializer object to use for serializing the model to xml.</param>
        public void SerializeToWriter(ISerializer serializer)
        {
            // An empty list writes no XML element at all, not even an empty wrapper; loading must
            // therefore treat an absent element as an empty list.
            if(this.Count <= 0)
            {
                // nothing to do
                return;
            }

            // start writing collection element. Iterate over elements in collecton ordered by the full name of each element.
            serializer.Writer.WriteStartElement(GetElementNameForXml());
            // Ordering by full name with the project's name comparer gives a stable element order
            // in the saved file regardless of insertion order.
            foreach(var definition in this.OrderBy(e => e.FullName, ApplicationUtils.GetNameOrderingComparer()))
            {
                definition.SerializeToWriter(serializer);
            }
            serializer.Writer.WriteEndElement();
        }
        
        /// <summary>
        /// Deserializes this instance from the passed in XmlReader. The reader is positioned on the first element to process.
        /// </summary>
        /// <param name="reader">The reader with the xml fragment to process.</param>
        /// <param name="containingProject">The project in which the collection should be/ is contained</param>
        public void DeserializeFromReader(XmlReader reader, Project containingProject)
        {
            // The finally block restores both flags even if an element fails to deserialize, so a
            // failed load never leaves the list muted or stuck in deserializing mode.
            try
            {
                this._deserializing = true;
                this.SuppressEvents = true;

                reader.PrepareReaderForFirstRead();
                using (var childReader = reader.GetSubtreeReader())
                {
                    while(childReader.ReadNext())
                    {
                        // Each child element of the subtree becomes one TElement; validators are
                        // created and propagated before Add so the element is complete when
                        // OnAddingItem binds its events and sets its project.
                        var definition = new TElement();
                        definition.DeserializeFromReader(childReader, containingProject);
                        definition.CreateValidators(containingProject);
                        definition.PropagateValidatorsToLoadedObjects();
                        this.Add(definition);
                    }
                }
            }
            finally
            {
                this.SuppressEvents = false;
                this._deserializing = false;
            }
        }

        /// <summary>
        /// Gets all the elements grouped by name in ascending order by element name.
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IGrouping<string, TElement>> GetAllElementsByGroupName()
        {
            // Elements are sorted by name before grouping; GroupBy keeps source order inside each
            // group, so each group lists its elements in ascending name order. The groups
            // themselves come out in the order their first member appears in that sorted sequence.
            var orderedByName = from tv in this.OrderBy(tv => tv.Name)
                                select tv;

            // now group them.
            var byGroup = from tv in orderedByName
                          group tv by tv.GroupName into g
                          select g;
            return byGroup;
        }


        /// <summary>
        /// Validates the list, including the containing elements of this list
        /// </summary>
        /// <returns>true if all elements in the list passed validation, false otherwise</returns>
        protected internal virtual bool Validate()
        {
            var toReturn = true;
            // Work on a snapshot so validating elements cannot disturb the enumeration.
            var elementsList = this.ToListSafe();
            foreach(var v in elementsList)
            {
                // Using &= rather than returning early validates every element, so all errors are
                // reported in one pass.
                toReturn &= v.Validate(this._containingProject, false);
            }
            // Extra check: if groups are used as a visual grouping mechanism only, we have to check if the names are unique project wide.
            if(_containingProject.Properties.GroupUsage == GroupUsageType.AsVisualGroupingMechanism)
            {
                // project is used like that. Get all members and check if their names are unique. 
                foreach(var grouping in elementsList.GroupBy(v => v.Name).Where(g => g.Count() > 1))
                {
                    // Any duplicate fails validation even when every element passed its own
                    // checks.
                    toReturn = false;
                    var duplicatedName = grouping.Key;
                    var correctionIndex = 1;
                    var nameCollisionMessage = new ErrorMessage(
                        "The name '{0}'", true,
                        "The name '{0}' is used by multiple {1}s across different groups. This isn't allowed as the project's GroupUsage setting is set to 'AsVisualGroupingMechanism'.",
                        duplicatedName, grouping.First().GetElementNameForErrorReporting());
                    foreach(var involvedElement in grouping)
                    {
                        // Copy to a per-iteration local so each correction lambda captures its own
                        // element; this keeps every correction tied to the element it was created
                        // for, independent of how the compiler scopes the foreach variable.
                        var involvedElementTmpVariable = involvedElement;
                        nameCollisionMessage.AddCorrection(
                            string.Format("Open '{0}' in its editor and manually correct the name into a unique name.", involvedElementTmpVariable.FullName),
                            correctionIndex, () =>
                            { MessageManagerSingleton.GetInstance()
                                .RaiseGoLocationRequested(involvedElementTmpVariable.CreateSourceLocationDataObject()); }, CorrectionActionType.None);
                        correctionIndex++;
                    }
                    MessageManagerSingleton.GetInstance().DispatchMessage(nameCollisionMessage);
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Updates the output setting values containers with defaults from the passed in container.
        /// </summary>
        /// <param name="defaultsContainer">The defaults container.</param>
        internal void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
        {
            foreach(var definition in this)
            {
                // defer the updating to the contained definitions
                definition.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
            }
        }
        
        /// <summary>
        /// Returns the element name to use for the XML which is used to store this list.
        /// </summary>
        /// <returns>Element name</returns>
        /// <remarks>This method is used by <see cref="SerializeToWriter"/></remarks>
        protected virtual string GetElementNameForXml()
        {
            // Derived lists override this to give their own wrapper element name; the same name is
            // what the loader's subtree reader is positioned on.
            return "GroupableModelElementDefinitionList";
        }


        /// <summary>
        /// Called before adding an item. You can override this method to do comparability checks before the add is performed
        /// </summary>
        /// <param name="item"></param>
        protected override void OnAddingItem(TElement item)
        {
            // Subscribing here pairs with the unsubscribe in OnRemovingItem and OnClearing; every
            // element in the list has exactly one handler bound from this list, so removal must
            // always go through those overrides or the list keeps receiving its events.
            item.GroupableModelElementChanged += this.OnContainedElementChanged;
            item.BindEventHandlers();
            item.ContainingProject = this._containingProject;
            base.OnAddingItem(item);
        }


        /// <summary>
        /// Called when the list is going to be cleared
        /// </summary>
        protected override void OnClearing()
        {
            // unbind all children. 
            foreach(var definition in this)
            {
                // Clearing does not call OnRemovingItem per element, so the project reference,
                // change handler and element handlers are released here for each contained
                // element.
                definition.ContainingProject = null;
                definition.GroupableModelElementChanged -= OnContainedElementChanged;
                definition.UnbindEventHandlers();
            }
            base.OnClearing();
        }

        
        /// <summary>
        /// Called before an item gets removed from the list
        /// </summary>
        /// <param name="item">The item which is going to be removed</param>
        protected override void OnRemovingItem(TElement item)
        {
            item.GroupableModelElementChanged -= this.OnContainedElementChanged;
            item.UnbindEventHandlers();
            item.ContainingProject = null;
            base.OnRemovingItem(item);
        }

        
        /// <summary>
        /// Called after the item is actually removed from the list.
        /// </summary>
        /// <param name="item">The item which was removed.</param>
        protected override void OnRemovingItemComplete(TElement item)
        {
            base.OnRemovingItemComplete(item);
            // MarkElementAsRemoved runs only after the base removal has finished, so the element
            // is no longer in the list when it is marked.
            if(item != null)
            {
                item.MarkElementAsRemoved();
            }
        }


        /// <summary>
        /// Handles the ContainedElementChanged event from contained elements of this list. If deserializing, all events are suppressed, which are generated by the reader.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ContainedElementChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnContainedElementChanged(object sender, ContainedElementChangedEventArgs e)
        {
            // Elements loaded by the reader fire change events while being filled; these are
            // swallowed here so loading a project does not look like user edits. The flag is
            // cleared in the finally block of DeserializeFromReader.
            if(!this._deserializing)
            {
                this.ContainedElementDefinitionChanged.RaiseEvent(sender, e);
            }
        }


        /// <summary>
        /// Gets the project containing this list
        /// </summary>
        protected Project ContainingProject
        {
            get { return this._containingProject; }
        }
    }
}
