using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.ComponentModel;

using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Typed collection of FieldElement objects. This list is a binding list, allowing for databinding. 
	/// </summary>
	public class FieldList<TField> : FieldElementCoreList<TField>, ISerializableToXml where TField : FieldElement
	{
		#region Class Member Declarations
		private IValidator<int> _numericValidatorToUse;
		private GroupableModelElement _containingElement;
		#endregion


		/// <summary>
		/// Raised when a field in the list changes, which concerns the list itself, e.g. was added (but after this addition) or removed (BEFORE this removal)
		/// </summary>
		public event EventHandler<ElementInListChangedEventArgs<FieldElementChangeType, TField>> FieldInListChanged;

		/// <summary>
		/// Raised when the field indexes were updated (changed) as a whole, e.g. after a new field order was set or gaps in the ordering were fixed.
		/// </summary>
		public event EventHandler FieldIndexesUpdated;

		
		/// <summary>
		/// Initializes a new instance of the <see cref="FieldList{TField}"/> class.
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		public FieldList(GroupableModelElement containingElement) : base(true)
		{
			// May be null; then new fields get no ordering when the list is empty.
			_containingElement = containingElement;
		}


		/// <summary>
		/// Resets the field ordering, so none of the fields in this list will have a field ordering.
		/// </summary>
		public void ResetFieldOrdering()
		{
			foreach(var field in this)
			{
				// -1 means no ordering; HasFieldOrdering becomes false once every field is reset.
				field.FieldIndex = -1;
			}
		}


		/// <summary>
		/// Adds a new object to the collection.
		/// </summary>
		/// <returns>
		/// The new object added to the collection.
		/// </returns>
		public override object AddNew()
		{
			// Without a factory, creation falls back to the base list's behaviour and no field
			// index is assigned here.
			if(NewElementFactoryFunc == null)
			{
				return base.AddNew();
			}

			var newField = NewElementFactoryFunc();
			// The index is set before Add, so OnAddingItem sees it as already set and doesn't
			// compute it again.
			SetFieldIndexOnNewField(newField);
			newField.DatabindingContainer = this;

			Add(newField);
			return newField;
		}


		/// <summary>
		/// Serializes the content of this element to the writer specified.
		/// </summary>
		/// <param name="serializer">The serializer to use.</param>
		public virtual void SerializeToWriter(ISerializer serializer)
		{
			// An empty list writes nothing, not even the root element.
			if(this.Count <= 0)
			{
				return;
			}

			serializer.Writer.WriteStartElement(this.FieldRootNameForXml);
			// Sorted by name so the file is stable regardless of list or field-index order.
			foreach(var field in this.OrderBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				this.SerializeField(field, serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this element tree using the reader specified.
		/// </summary>
		/// <param name="reader">The reader to use to read this element from.</param>
		/// <param name="containingProject">The project this list is part of, which provides context for the deserialization.</param>
		public virtual void DeserializeFromReader(XmlReader reader, SD.GalbeRa.ApplicationCore.ProjectClasses.Project containingProject)
		{
			try
			{
				// Deserializing makes SetFieldIndexOnNewField keep indexes read from the file and
				// stops FieldInListChanged while loading.
				this.Deserializing = true;
				this.SuppressEvents = true;
				reader.PrepareReaderForFirstRead();
				using(var localReader = reader.GetSubtreeReader())
				{
					// each field of any type is always inside a 'Field' element. 
					while(localReader.ReadNext())
					{
						// Requires NewElementFactoryFunc to be set; the factory decides which
						// field type each element becomes.
						var field = this.NewElementFactoryFunc();
						field.DeserializeFromReader(localReader, containingProject);
						this.Add(field);
					}
				}
			}
			finally
			{
				// Flags are cleared in finally so a failed load doesn't leave the list muted or
				// stuck in load mode.
				this.SuppressEvents = false;
				this.Deserializing = false;
			}
		}


		/// <summary>
		/// Sets the validators for field specified.
		/// </summary>
		/// <param name="field">The field.</param>
		protected override void SetValidatorsForField(TField field)
		{
			base.SetValidatorsForField(field);
			field.NumericValidatorToUse = _numericValidatorToUse;
		}


		/// <summary>
		/// Registers event handler for all fields in the list
		/// </summary>
		internal void BindEventHandlers()
		{
			foreach(TField field in this)
			{
				field.BindEvents();
			}
		}


		/// <summary>
		/// Unbinds event handler for all fields in the list
		/// </summary>
		internal void UnbindEventHandlers()
		{
			foreach(TField field in this)
			{
				field.UnbindEvents();
			}
		}


		/// <summary>
		/// Fixup field order if necessary, especially if a gap is created.
		/// </summary>
		internal void FixupFieldOrderIfNecessary()
		{
			// fix the other field indexes now if a gap is created. 
			if(this.HasFieldOrdering)
			{
				if(this.DetermineIfFieldOrderingNeedsFixup())
				{
					// Runs as an undoable command; undo only re-raises the notifications, so
					// restoring the old indexes is left to the command undo of the silent index
					// setters.
					Command<TField>.DoNow(() =>
					{
						// Renumbers in current ordering, e.g. indexes 0, 2, 5 become 0, 1, 2, and
						// unordered fields get the next numbers.
						var fieldsInOrder = this.ApplyFieldOrdering().ToList();
						for(int i = 0; i < fieldsInOrder.Count; i++)
						{
							// Silent so each field change doesn't fire its own event; a single
							// Reset follows for the whole list.
							fieldsInOrder[i].SetFieldIndexSilently(i);
						}
						this.NotifyChange(ListChangedType.Reset, -1, -1);
						this.RaiseFieldIndexesUpdated();
					},
					() =>
					{
						this.NotifyChange(ListChangedType.Reset, -1, -1);
						this.RaiseFieldIndexesUpdated();
					}, "Resetting field ordering to fix gaps.");
				}
			}
		}


		/// <summary>
		/// Sets a new field order on the fields in the list, based on the fields specified
		/// </summary>
		/// <param name="toProcess">The fields to process. Fields in this list which aren't in parameter toProcess will not be processed.</param>
		internal void SetNewFieldOrder(List<TField> toProcess)
		{
			if(toProcess.IsNullOrEmpty())
			{
				return;
			}

			bool setFieldIndex = false;
			try
			{
				// merely adjusts the index numbers so toProcess is in the order indicated
				var items = new HashSet<TField>(this);
				int nextIndex = 0;
				foreach(TField field in toProcess)
				{
					if(items.Contains(field))
					{
						// Matching fields are numbered 0, 1, 2 in toProcess order; fields of this
						// list not in toProcess keep their old index, which may collide.
						field.SetFieldIndexSilently(nextIndex);
						nextIndex++;
						setFieldIndex = true;
					}
				}
			}
			finally
			{
				// Notifies even if the loop throws, but only when at least one index actually
				// changed.
				if(setFieldIndex)
				{
					this.NotifyChange(ListChangedType.Reset, -1, -1);
					this.RaiseFieldIndexesUpdated();
				}
			}
		}
		

		/// <summary>
		/// Notifies a change in the list done.
		/// </summary>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="oldIndex">Index was changed, previous index</param>
		/// <param name="newIndex">Index was changed, new index.</param>
		protected override void NotifyChange(ListChangedType changeType, int oldIndex, int newIndex)
		{
			base.NotifyChange(changeType, oldIndex, newIndex);
			switch(changeType)
			{
				// After a deletion the remaining indexes can have a gap, e.g. 0, 1, 3 after
				// removing 2, so they are renumbered.
				case ListChangedType.ItemDeleted:
					// fix up indexes.
					this.FixupFieldOrderIfNecessary();
					break;
			}
		}


		/// <summary>
		/// Raises the <see cref="FieldIndexesUpdated"/> event
		/// </summary>
		internal void RaiseFieldIndexesUpdated()
		{
			this.FieldIndexesUpdated.RaiseEvent(this);
		}


		/// <summary>
		/// Serializes the field specified.
		/// </summary>
		/// <param name="field">The field.</param>
		/// <param name="serializer">The serializer.</param>
		protected virtual void SerializeField(TField field, ISerializer serializer)
		{
			field.SerializeToWriter(serializer);
		}


		/// <summary>
		/// Called when an element is about to be added to the list.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnAddingItem(TField item)
		{
			item.NumericValidatorToUse = _numericValidatorToUse;
			// Unsubscribed again in PrepareFieldForListRemoval; both use the same handler method
			// so the removal matches.
			item.FieldElementChanged += new EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>>(_field_FieldElementChanged);
			item.ContainingList = this;
			item.BindEvents();
			// Runs for every add, including plain Add calls, so fields added without AddNew also
			// get the next index.
			this.SetFieldIndexOnNewField(item);
			base.OnAddingItem(item);
		}


		/// <summary>
		/// Prepares the field for removal from the list. Silently.
		/// </summary>
		/// <param name="field">The field.</param>
		protected override void PrepareFieldForListRemoval(TField field)
		{
			field.FieldElementChanged -= new EventHandler<ElementChangedEventArgs<FieldElementChangeType, FieldElement>>(_field_FieldElementChanged);
			field.UnbindEvents();
			base.PrepareFieldForListRemoval(field);
		}


		/// <summary>
		/// Called when an element is about to be removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItem(TField item)
		{
			this.PrepareFieldForListRemoval(item);
			// Cleared after unbinding so the field no longer refers to this list once removed.
			item.ContainingList = null;
			base.OnRemovingItem(item);
		}


		/// <summary>
		/// Called when an element is removed from the list.
		/// </summary>
		/// <param name="item">The item.</param>
		protected override void OnRemovingItemComplete(TField item)
		{
			base.OnRemovingItemComplete(item);
		}


		/// <summary>
		/// Determines if field ordering should be fixed up.
		/// </summary>
		/// <returns>true if it's necessary to do expensive work to fixup the field ordering, false if not.</returns>
		private bool DetermineIfFieldOrderingNeedsFixup()
		{
			bool fieldWithIndexFound = false;
			bool fieldWithoutIndexFound = false;
			bool indexMismatchFound = false;
			int iterator = 0;
			foreach(var field in this.ApplyFieldOrdering())
			{
				// In ordering sequence, the n-th field must have index n; the first mismatch means
				// renumbering is needed.
				indexMismatchFound |= (field.FieldIndex != iterator);
				fieldWithIndexFound |= (field.FieldIndex >= 0);
				// A mix of ordered and unordered fields also needs fixing, even if the ordered
				// ones are contiguous.
				fieldWithoutIndexFound |= (field.FieldIndex < 0);
				if(indexMismatchFound)
				{
					break;
				}
				if(fieldWithIndexFound && fieldWithoutIndexFound)
				{
					break;
				}
				iterator++;
			}
			// An all-unordered list returns false through the mismatch check only if
			// ApplyFieldOrdering puts them first; -1 against 0 already reports a mismatch.
			return indexMismatchFound || (fieldWithIndexFound && fieldWithoutIndexFound);
		}


		/// <summary>
		/// Sets the field index on new field. If it's not set, it calculates a new field index for new fields.
		/// </summary>
		/// <param name="newField">The new field.</param>
		private void SetFieldIndexOnNewField(TField newField)
		{
			// Fields loaded from the file or already carrying an index keep it.
			if(!this.Deserializing && newField.FieldIndex < 0)
			{
				// it's a new field, not set via deserialization. 
				bool elementShouldHaveFieldOrdering = _containingElement != null && _containingElement.DetermineIfElementShouldHaveFieldOrdering();
				int newFieldIndex = -1;
				if(this.Count > 0)
				{
					// determine the next field index number to assign
					int max = this.Max(f => f.FieldIndex);
					// Appends after the highest index, e.g. 0..4 gives 5; if no field is ordered
					// the new field stays unordered too.
					newFieldIndex = (max < 0) ? -1 : max + 1;
				}
				else
				{
					// no fields in this element. Ordering set at this point means for the first field we have to set a field order
					// of 0.
					newFieldIndex = elementShouldHaveFieldOrdering ? 0 : -1;
				}
				newField.FieldIndex = newFieldIndex;
			}
		}


		/// <summary>
		/// Handles field / child list events.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt;FieldElementChangeType, FieldElement&gt;"/> instance containing the event data.</param>
		void _field_FieldElementChanged(object sender, ElementChangedEventArgs<FieldElementChangeType, FieldElement> e)
		{
			if(!this.Deserializing)
			{
				// The cast assumes only fields of type TField subscribe here, which OnAddingItem
				// guarantees for items of this list.
				this.FieldInListChanged.RaiseEvent(this, new ElementInListChangedEventArgs<FieldElementChangeType, TField>(e.TypeOfChange, (TField)sender));
			}
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets a value indicating whether this instance can create a new element for the list.
		/// </summary>
		/// <value>
		///     <c>true</c> if this instance can create new; otherwise, <c>false</c>.
		/// </value>
		public override bool AllowNew
		{
			// New rows via data binding are only allowed once a factory is set, matching the
			// AddNew path.
			get { return this.NewElementFactoryFunc != null; }
		}

		/// <summary>
		/// Gets or sets the new element factory. This function that can be called to return a new field specific for this field list. 
		/// This factory function ensures only fields which are allowed to be in this list are added.
		/// </summary>
		public Func<TField> NewElementFactoryFunc { get; set; }


		/// <summary>
		/// Gets the numeric validator to use.
		/// </summary>
		/// <value>
		/// The numeric validator to use.
		/// </value>
		internal IValidator<int> NumericValidatorToUse
		{
			get { return _numericValidatorToUse; }
			set { _numericValidatorToUse = value; }
		}


		/// <summary>
		/// Gets or sets the name of the root element of the fields in this field list.
		/// </summary>
		/// <value>
		/// The name of the field root for XML.
		/// </value>
		internal string FieldRootNameForXml { get; set; }


		/// <summary>
		/// Gets a value indicating whether this list has any field ordering at all.
		/// </summary>
		public bool HasFieldOrdering
		{
			// True as soon as any field has an index of 0 or more, so one ordered field makes the
			// whole list count as ordered.
			get { return this.Any(f => f.FieldIndex >= 0); }
		}


		#endregion
	}
}
