using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which defines a unique constraint. Basically a FieldList. 
	/// </summary>
	public class UniqueConstraint : FieldReferenceList, IDataErrorInfo, IEditableObject, INotifyAsRemoved
	{
		#region Class Member Declarations
		private ValidatableMember<string, UniqueConstraintChangeType> _name;
		private readonly ErrorContainer _loggedErrors;
		private readonly EditableObjectDataContainer _editableObjectContainer;

		/// <summary>
		/// Event for when a unique constraint has changed.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<UniqueConstraintChangeType, UniqueConstraint>> UniqueConstraintChanged;
		/// <summary>
		/// Event for when the element has been removed from its owning collection.
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion

		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public UniqueConstraint(): this(string.Empty)
		{
		}

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">New name of element</param>
		public UniqueConstraint(string name): base(false)
		{
			// The error container must exist before the name member is created, because the member
			// reports its validation errors into it.
			_loggedErrors = new ErrorContainer("This unique constraint has some invalid properties.");
			_name = new ValidatableMember<string, UniqueConstraintChangeType>("Name", UniqueConstraintChangeType.Name, _loggedErrors, name);
			// The container is created after _name so that 'this' is fully set up before edit
			// state is captured.
			_editableObjectContainer = new EditableObjectDataContainer(this);
			BindEvents();
		}
		#endregion

		#region Equals and GetHashcode


		/// <summary>
		/// Comparer function
		/// </summary>
		/// <param name="obj">Element to compare to</param>
		/// <returns>true if element equals input object, otherwise false</returns>
		public override bool Equals(object obj)
		{
			var uc = obj as UniqueConstraint;
			if(uc == null)
			{
				return false;
			}
			// Equality ignores Name and field order: two constraints are equal when they hold the
			// same set of fields, so renaming a constraint does not change how it compares.
			return this.SetEqual(uc);
		}


		/// <summary>
		/// Hashcode generation function.
		/// </summary>
		/// <returns>Hashcode of the instance</returns>
		public override int GetHashCode()
		{
			int hashCode = 0;
			foreach(var f in this)
			{
				// XOR keeps the hash independent of field order, which matches the set comparison
				// in Equals. Adding or removing a field changes the hash, so a constraint used as
				// a dictionary key must not be edited while it is stored there.
				hashCode ^= f.GetHashCode();
			}
			return hashCode;
		}
		#endregion


		#region Class Property Mappings
		/// <summary>
		/// Property for accessing the error string currently logged by this instance.
		/// </summary>
		public string Error => _loggedErrors.Error;


		/// <summary>
		/// Gets the error text at the columnName passed in, which contains the column/property name which has an error. If no error, String.Empty is returned.
		/// </summary>
		/// <param name="columnName">Name of the column/property which has an error, to retrieve			the error text for.</param>
		/// <returns>Error text for column/property if any, otherwise String.Empty</returns>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}


		/// <summary>
		/// Begins the edit sequence on this object
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}


		/// <summary>
		/// Cancels the edit sequence on this object
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}


		/// <summary>
		/// Ends the edit sequence on this object
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}


		/// <summary>
		/// Property for Name. 
		/// </summary>
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}


		/// <summary>
		/// Property for IsValid. 
		/// </summary>
		public bool IsValid
		{
			// IsValid runs the full check each time it is read and also updates _loggedErrors as
			// it does so.
			get { return Validate(); }
		}


		/// <summary>
		/// Property for UcNameValidatorToUse. Will be used by enclosing UC list
		/// </summary>
		internal IValidator<string> UCNameValidatorToUse
		{
			// This is write-only. The owning list sets it whenever a constraint is added, so a
			// constraint that was never added to a list has no name validator.
			set { _name.ValidatorToUse = value; }
		}


		/// <summary>
		/// Will be used by enclosing UC list
		/// </summary>
		internal IList DatabindingContainer
		{
			set { _editableObjectContainer.DatabindingContainer = value; }
		}
		#endregion

		#region Class Public Methods

		/// <summary>
		/// Validates using the supplied goLocationFunctor
		/// </summary>
		/// <param name="goLocationFunc">The go location func.</param>
		/// <param name="containingElement">The containing element.</param>
		/// <remarks>This method will be called when the project is validated.</remarks>
		internal bool Validate(Action goLocationFunc, EntityBaseElement containingElement)
		{
			// The full name is used only as the message source. It stays empty when there is no
			// containing element, and in that case no message is sent.
			var uniqueConstraintNameInMessages = containingElement==null ? string.Empty : $"{containingElement.FullName}.{Name}";

			// This always checks the name. With no goLocationFunc or no containing element the
			// check is silent: errors are only logged in _loggedErrors and no message is sent.
			var isValid = CoreUtils.Validate(_name.MemberValue, _name.MemberValue, _name.ValidatorToUse, false, false, "Name", _loggedErrors, false);
			if(!isValid && goLocationFunc!=null && containingElement!=null)
			{
				var correction1 = String.Format("Open containing element '{0}' in its editor and manually correct the error.", containingElement.FullName);
				var correction2 = String.Format("Remove unique constraint '{0}' from containing element '{1}", Name, containingElement.FullName);
				MessageManagerSingleton.GetInstance().DispatchMessage(
					new ErrorMessage(uniqueConstraintNameInMessages, true, "The unique constaint '{0}' in element '{1}' has an invalid name", Name, containingElement.FullName)
						.AddCorrection(correction1, 1, goLocationFunc)
						.AddCorrection(correction2, 2, () => containingElement.UniqueConstraints.Remove(this))
					);
			}
			if(Count <= 0)
			{
				// The error is stored under FieldsAsString so a bound grid shows it on the fields
				// column rather than on the name.
				_loggedErrors.SetPropertyError("FieldsAsString", "The unique constraint has no fields.");
				isValid = false;
				if(goLocationFunc!=null && containingElement!=null)
				{
					var correction1 = String.Format("Open containing element '{0}' in its editor and manually correct the error.", containingElement.FullName);
					var correction2 = String.Format("Remove unique constraint '{0}' from containing element '{1}", Name, containingElement.FullName);
					MessageManagerSingleton.GetInstance().DispatchMessage(
						new ErrorMessage(uniqueConstraintNameInMessages, true, "The unique constaint '{0}' in element '{1}' has no fields", Name, containingElement.FullName)
							.AddCorrection(correction1, 1, goLocationFunc)
							.AddCorrection(correction2, 2, () => containingElement.UniqueConstraints.Remove(this))
						);
				}
			}
			else
			{
				// validate fields of a size that are allowed in a Unique Constraint
				var invalidFields = this.ToListSafe().Where(f=>(f.FieldType != null) && (f.FieldType.KindOfType == FieldTypeKind.DotNetType) 
																  && (f.FieldType.RepresentedType == typeof(string)) && ((f.MaxLength == 0) || (f.MaxLength > 0x2000)));
				// Strings count as breaking when MaxLength is 0 or above 0x2000 (8192). For
				// example, MaxLength 8192 passes, 8193 fails, and 0 fails. Non-primitive and
				// non-string fields are never flagged.
				isValid &= (!invalidFields.Any());		// make sure we have no breaking fields (string fields of 8192+ length)

				// report issue for each field alone, but allow for correction on the constraint level only. 
				if(goLocationFunc != null && containingElement != null)
				{
					// invalidFields is a deferred query, so enumerating it here runs the filter
					// again on the current contents. One message is sent per field, and each
					// offers removing either that field or the whole constraint.
					foreach(var field in invalidFields)
					{
						// A local copy is captured for the closure so each correction removes its
						// own field.
						var fieldForClosure = field;
						var correction1 = String.Format("Remove field '{0}' from unique constraing '{1}'.", field.Name, containingElement.FullName);
						var correction2 = String.Format("Remove unique constraint '{0}' from containing element '{1}", Name, containingElement.FullName);
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(uniqueConstraintNameInMessages, true, "The field '{0}' in unique constaint '{1}' in element '{2}' has an invalid length. Only fields of a length smaller than 8KB are allowed in a Unique Constraint.", field.Name, Name, containingElement.FullName)
									.AddCorrection(correction1, 1, () => Remove(fieldForClosure))
									.AddCorrection(correction2, 2, () => containingElement.UniqueConstraints.Remove(this)));
					}
				}
			}
			return isValid;
		}


		/// <summary>
		/// Deserializes this element from the XML in the specified bucket
		/// </summary>
		/// <param name="bucket">bucket</param>
		/// <param name="fieldList">list of fields with which the field name references in this uniqueconstraint can be resolved. </param>
		internal void DeserializeFromBucket(UniqueConstraintReadXmlBucket bucket, IEnumerable<IFieldElementCore> fieldList)
		{
			try
			{
				// Both flags are set before the name member is replaced, so the rebuild and the
				// field adds below raise no change events. The finally block resets them even when
				// a field cannot be resolved.
				Deserializing = true;
				SuppressEvents = true;
				
				// 'normal' elements
				_name = new ValidatableMember<string, UniqueConstraintChangeType>("Name", UniqueConstraintChangeType.Name, _loggedErrors, bucket.Name);

				foreach(var fieldName in bucket.FieldNames)
				{
					// Field names are matched exactly. If several fields share a name, the first
					// one wins.
					var targetField = fieldList.Where(f => f.Name == fieldName).FirstOrDefault();
					if(targetField == null)
					{
						// fatal
						throw new Core.Exceptions.XmlReadException(new XmlException($"Field '{fieldName}' not found"), bucket.XmlInfo);
					}
					// add the field.
					Add(targetField);
				}
				BindEvents();
			}
			finally
			{
				SuppressEvents = false;
				Deserializing = false;
			}
		}
		#endregion


		#region Event handlers
		/// <summary>
		/// Handles remove of item by signaling changed state
		/// </summary>
		/// <param name="item"></param>
		protected override void OnRemovingItemComplete(IFieldElementCore item)
		{
			// The property change is raised before the base removal completes so bound views see
			// the new field text first. The empty check then runs on the count after the removal.
			OnPropertyChanged("FieldsAsString");
			base.OnRemovingItemComplete(item);
			if(Count <= 0)
			{
				// empty constraint, the uc will be removed.
				_loggedErrors.SetPropertyError("FieldsAsString", "The unique constraint is empty.");
				// An empty constraint asks to be removed. The owning UniqueConstraintList listens
				// to HasBeenRemoved and takes the constraint out of itself, so removing the last
				// field also removes the constraint.
				HasBeenRemoved.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Raises OnPropertyChanged and HasBeenRemoved
		/// </summary>
		protected override void OnClearingComplete()
		{
			base.OnClearingComplete();
			OnPropertyChanged("FieldsAsString");
			if(Count <= 0)
			{
				// empty constraint, the uc will be removed.
				_loggedErrors.SetPropertyError("FieldsAsString", "The unique constraint is empty.");
				HasBeenRemoved.RaiseEvent(this);
			}
		}


		/// <summary>
		/// Propagates the changes when a new item has been added
		/// </summary>
		/// <param name="item">added item</param>
		protected override void OnAddingItemComplete(IFieldElementCore item)
		{
			base.OnAddingItemComplete(item);
			OnPropertyChanged("FieldsAsString");
			// Adding any field clears the 'empty' or 'no fields' error set earlier, because the
			// constraint is no longer empty.
			_loggedErrors.SetPropertyError("FieldsAsString", string.Empty);
		}
		#endregion


		/// <summary>
		/// Returns the name for the element type for use in an Xml element.
		/// </summary>
		/// <returns></returns>
		protected override string GetElementNameForXml()
		{
			return "UniqueConstraint";
		}


		/// <summary>
		/// Serializes additional attributes. Override this method to be able to serialize your own attributes
		/// </summary>
		/// <param name="serializer">current serializer</param>
		protected override void SerializeAdditionalAttributes(ISerializer serializer)
		{
			serializer.Writer.WriteAttributeString("Name",this.Name);
			base.SerializeAdditionalAttributes(serializer);
		}


		/// <summary>
		/// Marks the element as changed
		/// </summary>
		/// <param name="typeOfChange">Type of change that happened</param>
		protected virtual void MarkElementAsChanged(UniqueConstraintChangeType typeOfChange)
		{
			// While events are suppressed, both UniqueConstraintChanged and the Name property
			// notification are skipped.
			if(SuppressEvents)
			{
				return;
			}
			UniqueConstraintChanged.RaiseEvent(this, new ElementChangedEventArgs<UniqueConstraintChangeType, UniqueConstraint>(typeOfChange, this));
			if(typeOfChange == UniqueConstraintChangeType.Name)
			{
				// propagate name change event
				OnPropertyChanged("Name");
			}
		}
		#region Event handlers

		/// <summary>
		/// Set up event handlers for internal use
		/// </summary>
		private void BindEvents()
		{
			_name.ValueChanged += _member_ValueChanged;
		}


		/// <summary>
		/// Name member value has been changed. mark as dirty.
		/// </summary>
		/// <typeparam name="TValue">Type of value</typeparam>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void _member_ValueChanged<TValue>(object sender, MemberChangedEventArgs<UniqueConstraintChangeType, TValue> e)
		{
			MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Validation without error reporting
		/// </summary>
		/// <returns>true if valid, false otherwise</returns>
		private bool Validate()
		{
			return Validate(null, null);
		}
		#endregion
	}
}
