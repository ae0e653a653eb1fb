using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.Commands;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Typed List which is specifically tailored to track and manage Field instances. This list needs its field instances to always know which field they belong to. The fields can belong
	/// to a class which is derived from an Entity element (entity, typedview). This class allows re-ordering, Field instances can be only member of 1 ordered list neglecting any events.
	/// </summary>
	public class FieldElementCoreList<TField> : CommandifiedList<TField>, INotifyPropertyChanged where TField : IFieldElementCore
	{
		/// <summary>
		/// Event handler used to notify when a FieldElement instance within this list has changed some fields.
		/// </summary>
		public event EventHandler<ElementInListChangedEventArgs<IFieldElementCoreChangeType, TField>> FieldElementCoreInListChanged;
		
		#region Class Member Declarations

		/// <summary>
		/// See NameValidatorToUse
		/// </summary>
		private IValidator<string> _nameValidatorToUse;

		/// <summary>
		/// See MarkRemovedFieldsAsRemoved
		/// </summary>
		private readonly bool _markRemovedFieldsAsRemoved;
		#endregion

		
		#region Class Property Definitions

		/// <summary>
		/// Gets or sets a value indicating whether this field collection is being deserialized.
		/// </summary>
		protected bool Deserializing
		{
			get; set;
		}


		/// <summary>
		/// Gets the fields as string.
		/// </summary>
		public string FieldsAsString
		{
			get
			{
				return GetFieldsAsString();
			}
		}


		/// <summary>
		/// Gets or sets the name validator to use when a name of a field is edited. May be null to indicate no name validation is possible.
		/// </summary>
		internal IValidator<string> NameValidatorToUse
		{
			get
			{
				return _nameValidatorToUse;
			}
			set
			{
				_nameValidatorToUse = value;
			}
		}
		#endregion

		
		#region Class Member Methods
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="markRemovedFieldsAsRemoved">If set to true, the fields removed from the list will be marked as removed, if possible.</param>
		public FieldElementCoreList(bool markRemovedFieldsAsRemoved)
			: base(true)
		{
			this.Deserializing = false;
			_markRemovedFieldsAsRemoved = markRemovedFieldsAsRemoved;
		}


		/// <summary>
		/// Sets the contents to newFields. The difference set will be calculated and minimal changes are applied to this list.
		/// </summary>
		/// <param name="newFields">The new fields.</param>
		public void SetAsNewContents(IEnumerable<TField> newFields)
		{
			// Membership is checked with Contains, so the result depends on the field type's
			// equality. newFields is enumerated once per existing element.
			var elementsToRemove = this.Where(f => !newFields.Contains(f)).ToList();
			var elementsToAdd = newFields.Where(f => !this.Contains(f)).ToList();
			if(elementsToAdd.Count <= 0 && elementsToRemove.Count <= 0)
			{
				return;
			}
			// commandify this
			Command<TField>.DoNow(() => this.UpdateContents(elementsToRemove, elementsToAdd), null, "Replace contents in FieldList with new contents");
		}


		/// <summary>
		/// Raises the reset. Called by the containing entity after it's initially deserialized, to make sure all data bindings know the entity has been loaded.
		/// </summary>
		internal void RaiseReset()
		{
			this.NotifyChange(ListChangedType.Reset, -1, -1);
		}
		#endregion

		#region Class Event Triggers
		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event ( PropertyChanged ).
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}
		#endregion
		
		#region Overriden methods
		/// <summary>
		/// This method is called before an item is added to the list.
		/// </summary>
		/// <param name="item">The item being added.</param>
		protected override void OnAddingItem(TField item)
		{
			// When no list validator is set, the item keeps whatever validator it already had;
			// SetValidatorsForField instead overwrites it, with null too.
			item.IFieldElementCoreChanged += this._field_FieldElementChanged;
			if(this._nameValidatorToUse != null)
			{
				item.NameValidatorToUse = this._nameValidatorToUse;
			}
			this.BindToINotifyAsRemoved(item);
			base.OnAddingItem(item);

			// Raised before the base add puts the item in, so a listener reading FieldsAsString at
			// that moment does not yet see the new field.
			this.OnPropertyChanged("FieldsAsString");
		}


		/// <summary>
		/// This method is called before the list is cleared.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(TField field in this)
			{
				PrepareFieldForListRemoval(field);
			}
			base.OnClearing();

			this.OnPropertyChanged("FieldsAsString");
		}


		/// <summary>
		/// This method is called before an item is removed from the list.
		/// </summary>
		/// <param name="item">The item which will be removed</param>
		protected override void OnRemovingItem(TField item)
		{
			PrepareFieldForListRemoval(item);
			base.OnRemovingItem(item);

			this.OnPropertyChanged("FieldsAsString");
		}


		/// <summary>
		/// Preps the field for removal from this list, by severing all relevant events and executing other preparation actions. 
		/// </summary>
		/// <param name="field">The field.</param>
		protected virtual void PrepareFieldForListRemoval(TField field)
		{
			field.IFieldElementCoreChanged -= this._field_FieldElementChanged;
			this.UnbindFromINotifyAsRemoved(field);
			if(_markRemovedFieldsAsRemoved)
			{
				// The removed field is marked removed only when the list was built with that
				// option.
				field.MarkAsRemoved();
			}
		}


		/// <summary>
		/// Propagates the provided nameValidator correctly.
		/// </summary>
		protected internal virtual void PropagateValidatorsToLoadedObjects()
		{
			foreach(TField field in this)
			{
				this.SetValidatorsForField(field);
			}
		}


		/// <summary>
		/// Sets the validators for field.
		/// </summary>
		/// <param name="field">The field.</param>
		protected virtual void SetValidatorsForField(TField field)
		{
			field.NameValidatorToUse = this._nameValidatorToUse;
		}
		

		/// <summary>
		/// Binds the field as a INofifyAsRemoved instance, when the field is an instance of that type, so we can listen to the removal of that field
		/// </summary>
		/// <param name="field">The field.</param>
		private void BindToINotifyAsRemoved(TField field)
		{
			var fieldAsRemoved = field as INotifyAsRemoved;
			if(fieldAsRemoved != null)
			{
				// field is a INotifyAsRemoved instance, bind so we know when it's removed.
				fieldAsRemoved.HasBeenRemoved += this.field_ElementRemoved;
			}
		}

		
		/// <summary>
		/// Unbinds the field from the INotifyAsRemoved instance, when the field is an instance of that type.
		/// </summary>
		/// <param name="field">The field.</param>
		private void UnbindFromINotifyAsRemoved(TField field)
		{
			var fieldAsRemoved = field as INotifyAsRemoved;
			if(fieldAsRemoved != null)
			{
				// field is a INotifyAsRemoved instance, unbind so we no longer know when it's removed.
				fieldAsRemoved.HasBeenRemoved -= this.field_ElementRemoved;
			}
		}
		#endregion
		
		#region Event handlers
		/// <summary>
		/// Event handler for the FieldElementChanged event of the field being added. We need this for referential 
		/// integrity checking of our indexes
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs&lt; FieldElementCoreChangeType, IFieldElementCore &gt;"/> instance containing the event data.</param>
		private void _field_FieldElementChanged(object sender, ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
			// While the list is deserializing, changes in its fields are neither forwarded nor
			// reported.
			if(!this.Deserializing)
			{
				// The sender is cast to TField, so only fields of this list's type may raise this
				// event.
				this.FieldElementCoreInListChanged.RaiseEvent(this, new ElementInListChangedEventArgs<IFieldElementCoreChangeType, TField>(e.TypeOfChange, (TField)sender));
				if(e.TypeOfChange == IFieldElementCoreChangeType.Name)
				{
					this.OnPropertyChanged("FieldsAsString");
				}
			}
		}
		#endregion

		
		#region Private Methods
		/// <summary>
		/// Updates the contents
		/// </summary>
		/// <param name="elementsToRemove">The elements to remove.</param>
		/// <param name="elementsToAdd">The elements to add.</param>
		private void UpdateContents(IEnumerable<TField> elementsToRemove, IEnumerable<TField> elementsToAdd)
		{
			foreach(var nf in elementsToAdd)
			{
				// Adds run before removes. A field that is both added and removed leaves the list
				// empty of it.
				this.Add(nf);
			}
			foreach(var rf in elementsToRemove)
			{
				this.Remove(rf);
			}
		}


		/// <summary>
		/// Gets the fields as string.
		/// </summary>
		/// <returns></returns>
		private string GetFieldsAsString()
		{
			// Sorted by name, so the string does not depend on the list's order; an empty list
			// gives "<empty>".
			var fieldNames = this.OrderBy(f => f.Name).Select(f => f.Name);
			string toReturn = string.Join(", ", fieldNames.ToArray());
			if(toReturn.Length <= 0)
			{
				toReturn = "<empty>";
			}
			return toReturn;
		}
		#endregion

		#region Event handlers
		private void field_ElementRemoved(object sender, System.EventArgs e)
		{
			// When a field reports it has been removed, it is taken out of this list. The removal
			// unhooks its handlers through OnRemovingItem.
			this.Remove((TField)sender);
		}
		#endregion
	}
}
