using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SD.GalbeRa.Core;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.ApplicationCore;
using SD.GalbeRa.ApplicationCore.DerivedModel;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.Xml;
using System.Xml;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Class which defines a reference to a value type instance which can be used inside fields (e.g. as target type of a field) const fields (e.g. as target type of a const field or as type for the
	/// value), discriminators, entity fields etc. Wrapper class for the value type which is referenced by this instance and this instance defines a source via the Source property if the 
	/// type of the value is based on a value type or simply a CLR type when this value type is sourced directly from some entity. As such, this can be used in all situations where a value 
	/// type reference has to be supplied, instead of a direct reference.
	/// This class is meant for the serializer to resolve references to value types easily.
	/// </summary>
	public class ReferencedValueType : INotifyAsRemoved, INotifyAsChanged
	{
		#region Events

		/// <summary>
		/// An instance has been changed / updated. Is used when the referencing fields and such have to be updated as well.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		/// <summary>
		/// An instance has been removed from the model. Is used when the referencing fields have to be removed
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;

		/// <summary>
		/// Notification event that the ValueType this instance contains has changed.
		/// </summary>
		public event EventHandler<ElementChangedEventArgs<GroupableModelElementChangeType, ValueTypeDefinition>> ValueTypeChanged;

		/// <summary>
		/// Notification event that the target type of the path of this instance has changed, when the target type of the path points to a string.
		/// </summary>
		public event EventHandler<MemberChangedEventArgs<GroupableModelElementChangeType, string>> ContainedStringPropertyChanged;

		#endregion

		#region Class Member Declarations
		private ValueTypeDefinition _valueType;
		private SourceValueTypePath _path;
		private bool _eventsBound;
		private IFieldElementCore _lastFieldCached;
		#endregion


		#region Constructors

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="valueType">The value type which denotes the value, or which denotes the value in which the value of the entity field can be stored, when the source is an entity field.</param>
		/// <param name="pathElements">The list of IFieldElementCore instance which defines the path to the actual value in the source. When the collection is empty, the source is a valuetype.</param>
		public ReferencedValueType(ValueTypeDefinition valueType, IEnumerable<IFieldElementCore> pathElements)
		{
			// The path may be empty, in which case the source is the value type itself and
			// LastField is null.
			ArgumentVerifier.CantBeNull(valueType, "valueType");
			_valueType = valueType;
			_path = new SourceValueTypePath(pathElements);
			// Cache the last path element so BindEvents and UnbindEvents subscribe and unsubscribe
			// on the same instance even after the path changes.
			_lastFieldCached = this.LastField;
		}


		/// <summary>
		/// CTor for view binding
		/// </summary>
		internal ReferencedValueType()
		{
		}
		#endregion


		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>Clone of this instance</returns>
		public ReferencedValueType Clone()
		{
			// The clone shares the same value type instance and path elements, and starts with no
			// events bound, so the caller must call BindEvents on it if notifications are needed.
			return new ReferencedValueType(_valueType, _path.PathElements);
		}


		/// <summary>
		/// Overridden to return the path if not empty, and the value type full name if the path is empty
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return this.Path.IsEmpty 
					? this.ValueType.FullName 
					: string.Format("{0} ({1})", this.ValueType.FullName, this.Path);
		}


		/// <summary>
		/// Binds to the events of all elements contained in this instance. 
		/// </summary>
		public void BindEvents()
		{
			// Guard against double binding, which would make every handler fire twice per
			// notification.
			if(_eventsBound)
			{
				return;
			}
			_valueType.GroupableModelElementChanged += _valueType_GroupableModelElementChanged;
			_valueType.HasBeenRemoved += _valueType_HasBeenRemoved;
			_valueType.ContainedStringPropertyChanged += _valueType_ContainedStringPropertyChanged;

			_path.HasBeenRemoved += _path_HasBeenRemoved;
			_path.HasBeenChanged += _path_HasBeenChanged;
			// Bind the path's own element events only after our handlers are attached, so removals
			// and changes it raises are forwarded from the start.
			_path.BindEvents();
			if(_lastFieldCached!=null)
			{
				_lastFieldCached.ContainedStringPropertyChanged += _lastFieldCached_ContainedStringPropertyChanged;
			}
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds from the events of all elements contained in this instance.
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			_valueType.GroupableModelElementChanged -= _valueType_GroupableModelElementChanged;
			_valueType.HasBeenRemoved -= _valueType_HasBeenRemoved;
			_valueType.ContainedStringPropertyChanged -= _valueType_ContainedStringPropertyChanged;

			_path.HasBeenRemoved -= _path_HasBeenRemoved;
			_path.HasBeenChanged -= _path_HasBeenChanged;
			_path.UnbindEvents();
			if(_lastFieldCached!=null)
			{
				_lastFieldCached.ContainedStringPropertyChanged -= _lastFieldCached_ContainedStringPropertyChanged;
			}
			_eventsBound = false;
		}
		

		/// <summary>
		/// Serializes this instance to the writer supplied. If startElementName is not empty, a new element is started with a name defined by the 
		/// parameter. This element is closed again after the contents have been written. startElementName can be empty, e.g. when serializing this reference into a field element.
		/// </summary>
		/// <param name="serializer"></param>
		/// <param name="startElementName">Name of start element, or empty if no start element has to be written, which is required to deserialize this instance from a fields element</param>
		public void SerializeToWriter(ISerializer serializer, string startElementName)
		{
			if(!string.IsNullOrEmpty(startElementName))
			{
				serializer.Writer.WriteStartElement(startElementName);
			}
			// The value type is always written, while the path is written by the path object.
			serializer.Writer.WriteAttributeString("ValueType", _valueType.FullNameForXml);
			_path.SerializeToWriter(serializer);
			if (!string.IsNullOrEmpty(startElementName))
			{
				serializer.Writer.WriteEndElement();
			}
		}


		/// <summary>
		/// Returns bool if this instance equals the object supplied in obj, otherwise it returns false.
		/// </summary>
		/// <param name="obj">Object to test</param>
		/// <returns>True if obj equals this instance, otherwise false</returns>
		public override bool Equals(object obj)
		{
			ReferencedValueType toCompareTo = obj as ReferencedValueType;
			if(toCompareTo == null)
			{
				return false;
			}

			// Value types are compared by reference, not by any overridden equality, so two
			// distinct definitions with the same name are not equal.
			return ((object)this.ValueType == (object)toCompareTo.ValueType) && (this.Path.Equals(toCompareTo.Path));
		}


		/// <summary>
		/// Gets the hash code for this instance.
		/// </summary>
		/// <returns>Hashcode of this instance</returns>
		public override int GetHashCode()
		{
			// Combines both parts with XOR, consistent with Equals using the value type and path.
			return this.ValueType.GetHashCode() ^ this.Path.GetHashCode();
		}


		/// <summary>
		/// Deserializes this instance from the xml deserializer. The reader's current position is the start element of the ReferencedValueType element.
		/// The deserialized element's name is not read.
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		/// <param name="containingProject">Project this instance is going to be part of</param>
		/// <param name="parentReferencedElement">The parent referenced element.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedElement parentReferencedElement)
		{
			XmlSourceInfo info = reader.GetXmlSourceInfoForCurrentElement();
			try
			{
				// An absent ValueType attribute means the value type is inherited from the parent
				// referenced element, when there is one.
				string fullValueTypeName = reader.GetOptionalAttribute<string>("ValueType", s=>s, string.Empty);
				ValueTypeDefinition parentValueType = parentReferencedElement == null || parentReferencedElement.NoValueType 
														? null : parentReferencedElement.ReferencedValueType.ValueType;
				_valueType = string.IsNullOrEmpty(fullValueTypeName) 
								? parentValueType
								: containingProject.DeserializationTempData.ValueTypePerFullName.GetValue(fullValueTypeName);
				// With no attribute and no parent value type there is nothing to resolve and the
				// path is left unread.
				if(_valueType == null)
				{
					if(string.IsNullOrEmpty(fullValueTypeName))
					{
						return;
					}
					// An unknown name only produces a warning and reading continues with a null
					// value type.
					WarningMessage wm = new WarningMessage("ReferencedValueType.DeserializeFromReader", "DZ0033", false, "ValueType '{0}' wasn't found in the project. Ignored.", fullValueTypeName);
					MessageManagerSingleton.GetInstance().DispatchMessage(wm);
				}
				_path = new SourceValueTypePath();
				// The last argument tells the path that the value type came from the parent rather
				// than from this element.
				_path.DeserializeFromReader(reader, containingProject, parentReferencedElement, string.IsNullOrEmpty(fullValueTypeName));
				// Refresh the cached last field for the deserialized path, because the
				// view-binding constructor left it unset.
				_lastFieldCached = this.LastField;
			}
			catch(XmlReadException)
			{
				// rethrow
				throw;
			}
			catch(Exception ex)
			{
				// raise new e.
				throw new XmlReadException(ex, info);
			}
		}
		

		private void _path_HasBeenChanged(object sender, EventArgs e)
		{
			// When the path's last element changed, move the string-property subscription from the
			// old last field to the new one, so renames of the old field no longer reach this
			// instance.
			if(_lastFieldCached!=this.LastField)
			{
				// last field changed, rebind events
				if(_lastFieldCached!=null)
				{
					_lastFieldCached.ContainedStringPropertyChanged -= _lastFieldCached_ContainedStringPropertyChanged;
				}
				_lastFieldCached = this.LastField;
				if(_lastFieldCached!=null)
				{
					_lastFieldCached.ContainedStringPropertyChanged += _lastFieldCached_ContainedStringPropertyChanged;
				}
			}
			HasBeenChanged.RaiseEvent(this);
		}
		

		private void _path_HasBeenRemoved(object sender, EventArgs e)
		{
			HasBeenRemoved.RaiseEvent(this);
		}
		

		private void _valueType_HasBeenRemoved(object sender, EventArgs e)
		{
			HasBeenRemoved.RaiseEvent(this);
		}


		private void _valueType_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<GroupableModelElementChangeType, string> e)
		{
			// Only renames of the value type are forwarded, other string property changes are
			// ignored.
			if(e.TypeOfChange != GroupableModelElementChangeType.Name)
			{
				return;
			}
			ContainedStringPropertyChanged.RaiseEvent(sender, e);
		}
		

		private void _lastFieldCached_ContainedStringPropertyChanged(object sender, MemberChangedEventArgs<IFieldElementCoreChangeType, string> e)
		{
			if(_lastFieldCached == null)
			{
				return;
			}
			// Field changes are re-raised with the Fields change type so listeners can tell them
			// apart from value type renames.
			ContainedStringPropertyChanged.RaiseEvent(sender, new MemberChangedEventArgs<GroupableModelElementChangeType, string>(GroupableModelElementChangeType.Fields, e.OriginalValue, e.NewValue));
		}


		private void _valueType_GroupableModelElementChanged(object sender, ElementChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// InvolvedElement is cast with as, so the forwarded element is null when it isn't a
			// ValueTypeDefinition.
			ValueTypeChanged.RaiseEvent(this, new ElementChangedEventArgs<GroupableModelElementChangeType, ValueTypeDefinition>(e.TypeOfChange, e.InvolvedElement as ValueTypeDefinition));
			HasBeenChanged.RaiseEvent(this);
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the value type this instance refers to.
		/// </summary>
		public ValueTypeDefinition ValueType
		{
			get { return _valueType; }
		}


		/// <summary>
		/// Gets the source value type path of this instance.
		/// </summary>
		public SourceValueTypePath Path
		{
			get	{ return _path; }
		}


		/// <summary>
		/// Gets the last field in the path, if the path isn't empty. Otherwise returns null.
		/// </summary>
		public IFieldElementCore LastField
		{
			// Last() would throw on an empty path, hence the IsEmpty check.
			get { return this.Path.IsEmpty ? null : this.Path.PathElements.Last(); }
		}
		
		#endregion
	}
}
