using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// Readonly definition list of TypedListField instances with write access for the constructors in the TypedListDefinition instance to fill the list.
	/// </summary>
	public class TypedListFieldList : CommandifiedList<TypedListFieldDefinition>, ISerializableToXml
	{
		#region Class Member Declarations
		private bool _deserializing;
		private IValidator<string> _fieldAliasValidator;
		private TypedListDefinition _containingTypedList;
		#endregion

		/// <summary>
		/// Event raised when a TypedListField instance in this list has changed
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<TypedListFieldChangeType, TypedListFieldDefinition>> TypedListFieldInListChanged;

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingTypedList">The typed list this list is part of</param>
		public TypedListFieldList(TypedListDefinition containingTypedList) : base(true)
		{
			_containingTypedList = containingTypedList;
		}


		/// <summary>
		/// Serializes this object to the serializer specified. For this to work the ISerializer's Writer property should be a XmlWriter which is assumed to be positioned on the start
		/// tag of the current element this object should serialize to. This method can also be used to serialize child objects, which are then serialized from the position in the stream
		/// the caller left it. This is useful to serialize several fixed sub-elements under 1 parent node.
		/// 
		/// It's up to the receiver to use the writer to serialize itself including their own start tag and end tag. It has to leave the position in the stream at the end tag of the element
		/// it serializes. Advanced writing of elements inside this call can be done by using the Writer.WriteRaw() method.
		/// </summary>
		/// <param name="serializer">Serializer to use</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// Nothing is written when the list is empty, so a typed list without fields has no
			// Fields element at all; loading must cope with it being absent.
			if(this.Count > 0)
			{
				serializer.Writer.WriteStartElement("Fields");
				foreach(TypedListFieldDefinition field in this)
				{
					field.SerializeToWriter(serializer);
				}
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Populates this typed list fields list by deserializing it from the reader specified.
		/// </summary>
		/// <param name="reader">Reader to read the data to populate this object with.</param>
		/// <param name="containingTypedList">The typed list the list is part of.</param>
		/// <param name="containingProject">Project the typed list is part of.</param>
		/// <exception cref="XMLDeserializationException">Thrown when the deserialization of the XML data has failed.</exception>
		internal void DeserializeFromReader(XmlReader reader, TypedListDefinition containingTypedList, Project containingProject)
		{
			var xmlSourceInfo = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				// While this flag is set, change events from fields are swallowed so that
				// rebuilding the list from XML doesn't look like user edits. The finally block
				// always clears it, also on failure.
				_deserializing = true;
				// Keys are the "alias.field" strings that the TargetField attribute holds.
				// ToDictionary throws on a duplicate key, and that exception is wrapped below as
				// an XmlReadException.
				Dictionary<string, TypedListFieldDefinition> allPotentialFieldsForTypedList = containingTypedList.GetAllPotentialTypedListFields().ToDictionary(f => f.MappedFieldWithSourceEntityAliasAsString);

				using(var xmlSubTreeReader = reader.GetSubtreeReader())
				{
					while(xmlSubTreeReader.ReadNext())
					{
						string targetFieldName = xmlSubTreeReader.GetAttribute("FieldAlias");
						string underlyingFieldName = xmlSubTreeReader.GetAttribute("TargetField");
						// GetValue gives null for an unknown key instead of throwing, which lets
						// the check below report which field reference is stale.
						TypedListFieldDefinition referencedField = allPotentialFieldsForTypedList.GetValue(underlyingFieldName);
						if(referencedField == null)
						{
							throw new XmlReadException(new XmlException(string.Format("The target field '{0}' for the typed list field '{1}' in Typed List '{2}' wasn't found.", underlyingFieldName, targetFieldName, containingTypedList.FullName)), xmlSourceInfo);
						}
						// A missing Caption falls back to the field alias, so the caption is never
						// absent after loading.
						string caption = xmlSubTreeReader.GetOptionalAttribute<string>("Caption", s => s, targetFieldName);
						// The aggregate function is stored as its integer value, so renumbering
						// AggregateFunction members would change what existing project files load
						// as.
						AggregateFunction aggregateFunctionToUse = xmlSubTreeReader.GetOptionalAttribute<AggregateFunction>("AggregateFunction", s => (AggregateFunction)XmlConvert.ToInt32(s), AggregateFunction.None);
						// Each entry builds a new definition and reuses only the mapped field and
						// source alias of the potential field. The potential field instance itself
						// never ends up in the list.
						TypedListFieldDefinition typedListField = new TypedListFieldDefinition(referencedField.MappedFieldWrapper, referencedField.SourceEntityAlias, targetFieldName, caption, aggregateFunctionToUse);
						typedListField.DeserializeOutputSettingValues(xmlSubTreeReader);
						// add the field
						this.Add(typedListField);
					}
				}
			}
			catch(XmlReadException)
			{
				// rethrow
				throw;
			}
			catch(XmlException)
			{
				// rethrow
				throw;
			}
			catch(Exception ex)
			{
				// wrap in XmlReadException
				throw new XmlReadException(ex, xmlSourceInfo);
			}
			finally
			{
				// Reset in finally so a failed load doesn't leave the list muting all later change
				// notifications.
				_deserializing = false;
			}
		}


		/// <summary>
		/// Propagates the validators to the objects stored in the collection. 
		/// </summary>
		internal void PropagateValidatorsToLoadedObjects()
		{
			foreach(TypedListFieldDefinition field in this)
			{
				// Needed after loading because fields added before the validator was assigned got
				// a null validator in OnAddingItem.
				field.FieldAliasValidatorToUse = _fieldAliasValidator;
			}
		}



		/// <summary>
		/// Called when an item is being added to the collection. Override this method to insert actions.
		/// </summary>
		/// <param name="item">Item being added</param>
		protected override void OnAddingItem(TypedListFieldDefinition item)
		{
			// Every added field is subscribed and bound, and OnRemovingItem and OnClearing undo
			// this, so a field leaving the list keeps no handler that points back to it.
			item.TypedListFieldChanged += _typedListField_TypedListFieldChanged;
			item.ContainingList = this;
			item.ContainingTypedList = _containingTypedList;
			item.FieldAliasValidatorToUse = _fieldAliasValidator;
			// BindEvents is called last so the field's own event wiring runs after its containing
			// list, typed list and validator are set.
			item.BindEvents();
			base.OnAddingItem(item);
		}


		/// <summary>
		/// Called when the collection is being cleared. Override this method to insert actions.
		/// </summary>
		protected override void OnClearing()
		{
			foreach(TypedListFieldDefinition field in this)
			{
				field.TypedListFieldChanged -= _typedListField_TypedListFieldChanged;
				field.ContainingList = null;
				// Clearing also detaches the containing typed list, but single removal below keeps
				// it.
				field.ContainingTypedList = null;
				field.FieldAliasValidatorToUse = null;
				field.UnbindEvents();
			}
			base.OnClearing();
		}



		/// <summary>
		/// Called when an item is being removed from the collection. Override this method to insert actions.
		/// </summary>
		/// <param name="item">Item being removed</param>
		protected override void OnRemovingItem(TypedListFieldDefinition item)
		{
			item.TypedListFieldChanged -= _typedListField_TypedListFieldChanged;
			item.ContainingList = null;
			item.FieldAliasValidatorToUse = null;
			item.UnbindEvents();
			base.OnRemovingItem(item);
		}


		/// <summary>
		/// Handles the event raised by a TypedListField instance in this list when the typed list has changed
		/// </summary>
		private void _typedListField_TypedListFieldChanged(object sender, ElementChangedEventArgs<TypedListFieldChangeType, TypedListFieldDefinition> e)
		{
			// Change events are forwarded only outside deserialization.
			if(!_deserializing)
			{
				this.TypedListFieldInListChanged.RaiseEvent(sender, e);
			}
		}


		#region Class Property definitions
		/// <summary>
		/// Gets or sets the validator to use for field names
		/// </summary>
		internal IValidator<string> FieldAliasValidatorToUse
		{
			get { return _fieldAliasValidator; }
			set { _fieldAliasValidator = value; }
		}
		#endregion
	}
}
