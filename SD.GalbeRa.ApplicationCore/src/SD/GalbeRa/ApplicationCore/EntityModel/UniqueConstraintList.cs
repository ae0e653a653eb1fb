using System;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EventArguments;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Xml;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Specialized grouped list for UniqueConstraints. 
	/// </summary>
	public class UniqueConstraintList : CommandifiedList<UniqueConstraint>, ISerializableToXml
	{
		#region Class Member Declarations
		private IValidator<string> _nameValidatorToUse;

		/// <summary>
		/// Event which signals that a constraint in the collection or the collection itself has changed
		/// </summary>
		public event EventHandler<UniqueConstraintListChangedEventArgs> UniqueConstraintInListChanged;
		#endregion

		/// <summary>
		/// CTor
		/// </summary>
		public UniqueConstraintList() : base(true)
		{
		}


		/// <summary>
		/// Property for a ucFactory
		/// </summary>
		public Func<UniqueConstraint> NewUcFactoryFunc { get; set; }


		/// <summary>
		/// If the NewUcFactoryFunc is not null, it uses that method to create a new uc. Otherwise, it tries to create a new uc using
		/// the type's ctor (which will most likely fail..)
		/// </summary>
		/// <returns>new uc</returns>
		public override object AddNew()
		{
			object toReturn;
			if(NewUcFactoryFunc == null)
			{
				// can't create a new uc
				toReturn = base.AddNew();
			}
			else
			{
				// create a new uc by using the provided factorymethod. We don't need templatebindings here. 
				var uc = NewUcFactoryFunc();
				toReturn = uc;
				// Linking the constraint to this list before Add lets its edit container cancel a
				// fresh row through data binding.
				uc.DatabindingContainer = this;
				Add(uc);
			}
			return toReturn;
		}


		/// <summary>
		/// Serialize the collection to the writer
		/// </summary>
		public void SerializeToWriter(ISerializer serializer)
		{
			// An empty list writes no UniqueConstraints element at all, so a reader must treat a
			// missing element as an empty list.
			if(Count <= 0)
			{
				return;
			}
			serializer.Writer.WriteStartElement("UniqueConstraints");
			// serialize all ucs in name ordering to prevent unneccessary diffs.
			foreach(var uc in this.OrderBy(uc=>uc.Name, ApplicationUtils.GetNameOrderingComparer()))
			{
				uc.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this instance from the reader specified. This method should be supplied with a fresh reader, which points to 
		/// the element in the Xml where this instance can deserialize itself from. 
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <exception cref="ArgumentException"> is thrown when the read information isn't valid.</exception>
		public void DeserializeFromReader(XmlReader reader, EntityBaseElement containingElement, Project containingProject)
		{
			try
			{
				// The finally block resets the flag even when a bucket fails to read.
				SuppressEvents = true;

				var xmlInfo = reader.GetXmlSourceInfoForCurrentElement();
				using(var subReader = reader.GetSubtreeReader())
				{
					while(subReader.ReadNext())
					{
						// Every bucket gets the same source info, that of the enclosing element,
						// so read errors point at the list rather than at a single constraint.
						var rbx = new UniqueConstraintReadXmlBucket(containingElement, xmlInfo);
						rbx.DeserializeFromReader(subReader);
						// add object to deserialization temp area. During deserialization the actual objects aren't created yet, so
						// it's not possible to store the object in the final configuration as the referencing object isn't available
						// at the time we happen to read it. In the FieldSourceInfo for all UCs we have to collect the names of the fields so
						// we have to deserialize the Xml first into buckets to have the entire model available to we still have all normal
						// field objects around and then resolve the FieldSourceInfo list with all these fields.
						containingProject.DeserializationTempData.UniqueConstraintReadXmlBuckets.Add(rbx);
					}
				}
			}
			finally
			{
				SuppressEvents = false;
			}
		}


		/// <summary>
		/// Propagates the current validators to any element which is directly bound to a control on the form or is used as local object
		/// copy during edit mode. These objects don't get their validators when deserialized, as this happens on an entity level. The user can't
		/// resolve invalid Xml data, so these validators are decorations.
		/// </summary>
		internal void PropagateValidatorsToLoadedObjects()
		{
			foreach(var uc in this)
			{
				// Only constraints already in the list are updated. Constraints added later get
				// the validator in OnAddingItem.
				uc.UCNameValidatorToUse = _nameValidatorToUse;
			}
		}


		/// <summary>
		/// Raises event for newly added element so isnertion can be undone
		/// </summary>
		/// <param name="item">item that was added</param>
		protected override void OnAddingItem(UniqueConstraint item)
		{
			// The validator is set before the base insert so the constraint validates its name
			// against the list's rules from the moment it joins.
			item.UCNameValidatorToUse = _nameValidatorToUse;
			base.OnAddingItem(item);
			BindEventHandlers(item);
		}


		/// <summary>
		/// Raises event which allows persistent changes to be undone.
		/// </summary>
		protected override void OnClearing()
		{
			// Handlers are unbound after the base clearing step while the items are still present
			// to enumerate. This stops cleared constraints from raising list events later.
			base.OnClearing();
			foreach(UniqueConstraint item in this)
			{
				UnbindEventHandlers(item);
			}
		}


		/// <summary>
		/// Binds event handlers on the uc passed in
		/// </summary>
		/// <param name="item">The item.</param>
		private void BindEventHandlers(UniqueConstraint item)
		{
			item.FieldElementCoreInListChanged += _uniqueConstraint_FieldInListChanged;
			item.ListChanged += _uniqueConstraint_ListChanged;
			item.UniqueConstraintChanged += _uniqueConstraint_NameChanged;
			item.HasBeenRemoved += _uniqueConstraint_ElementRemoved;
		}


		/// <summary>
		/// Unbinds event handlers on the uc passed in
		/// </summary>
		/// <param name="item">The item.</param>
		private void UnbindEventHandlers(UniqueConstraint item)
		{
			item.FieldElementCoreInListChanged -= _uniqueConstraint_FieldInListChanged;
			item.ListChanged -= _uniqueConstraint_ListChanged;
			item.UniqueConstraintChanged -= _uniqueConstraint_NameChanged;
			item.HasBeenRemoved -= _uniqueConstraint_ElementRemoved;
		}
		

		/// <summary>
		/// Raises event which allows persistent changes to be undone.
		/// </summary>
		/// <param name="item">Item being removed</param>
		/// <remarks>We can directly remove the field from its entity as the ConstraintList class is
		/// local to an entity.</remarks>
		protected override void OnRemovingItem(UniqueConstraint item)
		{
			base.OnRemovingItem(item);
			// Handlers are unbound after the base call, so HasBeenRemoved raised during removal is
			// no longer forwarded. This prevents a second Remove on the same item.
			UnbindEventHandlers(item);
		}


		/// <summary>
		/// Called when a UC wants to be removed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void _uniqueConstraint_ElementRemoved(object sender, EventArgs e)
		{
			// A constraint that becomes empty removes itself through this handler. Removal unbinds
			// the handlers, so the constraint is not tracked after that.
			Remove((UniqueConstraint)sender);
		}


		/// <summary>
		/// Handles the ListChanged event object by propagating it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _uniqueConstraint_FieldInListChanged(object sender, ElementInListChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
			OnUniqueConstraintChanged((UniqueConstraint)sender);
		}


		/// <summary>
		/// Handles the ListChanged event object by propagating it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _uniqueConstraint_ListChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			OnUniqueConstraintChanged((UniqueConstraint)sender);
		}


		/// <summary>
		/// Handles the NameChanged event of the uniqueConstraint by propagating it.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="eventArgs"></param>
		private void _uniqueConstraint_NameChanged(object sender, ElementChangedEventArgs<UniqueConstraintChangeType, UniqueConstraint> eventArgs)
		{
			OnUniqueConstraintChanged(eventArgs.InvolvedElement);
		}


		/// <summary>
		/// Called when [unique constraint changed].
		/// </summary>
		/// <param name="involvedUniqueConstraint">The involved unique constraint.</param>
		private void OnUniqueConstraintChanged(UniqueConstraint involvedUniqueConstraint)
		{
			UniqueConstraintInListChanged.RaiseEvent(this, new UniqueConstraintListChangedEventArgs(involvedUniqueConstraint));

			// issue a listchanged event for the involved unique constraint.
			base.NotifyChange(System.ComponentModel.ListChangedType.ItemChanged, -1, this.IndexOf(involvedUniqueConstraint));
		}


		/// <summary>
		/// Property for UcNameValidatorToUse. Passed to child elements, made available externally
		/// </summary>
		internal IValidator<string> NameValidatorToUse
		{
			set { _nameValidatorToUse = value; }
		}


		/// <summary>
		/// if a factory func is set, this is true, otherwise false.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				// New rows are offered only when a factory is set, which matches the branch AddNew
				// takes.
				return NewUcFactoryFunc != null;
			}
		}
	}
}
