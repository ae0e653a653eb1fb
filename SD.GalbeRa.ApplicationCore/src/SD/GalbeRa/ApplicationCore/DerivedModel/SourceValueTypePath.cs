using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Using this class, you can define the entry point of a value type field in a model, which will be used by the model to determine what value is to be retrieved as e.g. this element's value in a DerivedElement
	/// </summary>
	public class SourceValueTypePath : INotifyAsRemoved, INotifyAsChanged, ISerializableToXml
	{
		#region Class Member Declarations
		private readonly List<IFieldElementCore> _pathElements;
		private bool _eventsBound;
		#endregion


		#region Events
		/// <summary>
		/// Fired when the element referred to by this instance is subject to be changed (contents changed)
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		
		/// <summary>
		/// Fired when the element referred to by this instance is subject to be removed from the project
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion

		
	
		#region Class Constructors
		/// <summary>
		/// Default constructor, an empty path is reset and initialized
		/// </summary>
		public SourceValueTypePath() : this(null)
		{
		}

		
		/// <summary>
		/// CTor, the given path is set.
		/// </summary>
		/// <param name="pathElements"> A series of valuetype elements(valuetypes and fields) which form the path through one or more valuetypes</param>
		public SourceValueTypePath(IEnumerable<IFieldElementCore> pathElements)
		{
			// The list is copied, so later changes to the caller's sequence don't alter this path;
			// null gives an empty path.
			_pathElements = pathElements == null ? new List<IFieldElementCore>() : new List<IFieldElementCore>(pathElements);
		}
		#endregion


		#region Public methods
		/// <summary>
		/// Returns the code which forms this instance, e.g. 'VTC.IBANElement'. If the path is empty, an empty string is returned. 
		/// </summary>
		public override string ToString()
		{
			// Names are joined with dots here, while serialization joins them with commas, so this
			// string can't be fed back to DeserializeFromReader.
			return IsEmpty ? string.Empty : string.Join(".", PathElements.Select(n=>n.Name).ToArray());
		}


		/// <summary>
		/// Binds the events to the elements in this path so modifications are called.
		/// </summary>
		public void BindEvents()
		{
			// The flag keeps a second call from subscribing twice, which would raise every change
			// and removal event twice per source event.
			if(_eventsBound)
			{
				return;
			}
			// Only the elements present at bind time are subscribed; elements added afterwards by
			// DeserializeFromReader get no handlers unless BindEvents runs after loading.
			foreach(var field in _pathElements)
			{
				field.IFieldElementCoreChanged += field_IFieldElementCoreChanged;
				field.HasBeenRemoved += field_HasBeenRemoved;
			}
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds all events
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			foreach(var field in _pathElements)
			{
				field.IFieldElementCoreChanged -= field_IFieldElementCoreChanged;
				field.HasBeenRemoved -= field_HasBeenRemoved;
			}
			// Cleared only after unsubscribing, so a later BindEvents subscribes again exactly
			// once.
			_eventsBound = false;
		}


		/// <summary>
		/// Serializes the current state of this instance into an XML attribute named 'ValueTypePath', which contains the names of the path elements,
		/// comma separated. If the path is empty, nothing is written.
		/// </summary>
		public void SerializeToWriter(ISerializer serializer)
		{
			// An empty path writes no attribute at all; on reading, a missing attribute is treated
			// as empty and may be borrowed from the parent.
			if(!_pathElements.Any())
			{
				return;
			}
			serializer.Writer.WriteAttributeString("ValueTypePath", string.Join(",", _pathElements.Select(e=>e.Name).ToArray()));
		}
		

		/// <summary>
		/// Indicates whether the current object is equal to another object of the same type.
		/// </summary>
		/// <param name="obj">An object to compare with this object.</param>
		/// <returns>
		/// true if the current object is equal to the <paramref name="obj"/> parameter; otherwise, false.
		/// </returns>
		public override bool Equals(object obj)
		{
			var otherInstance = obj as SourceValueTypePath;
			if(otherInstance == null)
			{
				return false;
			}
			
			// Paths of different length are never equal, so the element loop below can index both
			// lists safely.
			bool toReturn = otherInstance._pathElements.Count == _pathElements.Count;
			if(!toReturn)
			{
				return false;
			}

			for(int i = 0; i < _pathElements.Count; i++)
			{
				// Elements are compared by reference and in order, so a path A.B differs from B.A
				// and from a path holding equally named but distinct elements.
				toReturn &= _pathElements[i] == otherInstance._pathElements[i];
				if(!toReturn)
				{
					break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Returns the hash code. It's 0 if the path is empty, otherwise it's the GetHashCode of all path elements
		/// xor'ed. 
		/// </summary>
		public override int GetHashCode()
		{
			if(this.IsEmpty)
			{
				// All empty paths are equal, so they share one hash code.
				return 0;
			}

			// XOR ignores order, so A.B and B.A hash alike; Equals still tells them apart.
			// Starting from 0, a one-element path hashes to that element's own hash.
			return _pathElements.Aggregate(0, (current, field) => current ^ field.GetHashCode());
		}
		#endregion


		#region Public Properties
		/// <summary>
		/// Indicates whether this instance is an empty instance, which means that no path is defined.
		/// </summary>
		public bool IsEmpty
		{
			get { return !_pathElements.Any(); }
		}


		/// <summary>
		/// Gets the path elements.
		/// </summary>
		public IEnumerable<IFieldElementCore> PathElements
		{
			get { return _pathElements; }
		}


		/// <summary>
		/// Gets the length of the path, in the number of elements.
		/// </summary>
		public int Length
		{
			get { return _pathElements.Count; }
		}


		/// <summary>
		/// Gets the last path element's valuetype, if any, otherwise null.
		/// </summary>
		public ValueTypeDefinition PathEndValueTypeDefinition
		{
			// Null when the last element's field type is not a ValueTypeDefinition, not only when
			// the path is empty.
			get { return IsEmpty ? null : _pathElements.Last().FieldType as ValueTypeDefinition; }
		}
		#endregion


		#region Internal methods
		/// <summary>
		/// Gets the element located at the position index specified.
		/// </summary>
		/// <param name="pathIndex">Index which identifies the element to retrieve.</param>
		/// <returns>IFieldElementCore or null</returns>
		internal IFieldElementCore GetElement(int pathIndex)
		{
			// Out-of-range indices, negative ones included, give null instead of throwing.
			if(pathIndex < 0 || pathIndex >= _pathElements.Count)
			{
				return null;
			}
			return _pathElements[pathIndex];
		}


		/// <summary>
		/// Deserializes the current node of the reader into this instance. This means that the name of a valuetype path and the path elements which together
		/// form this path are read from the reader and applied to this instance. 
		/// </summary>
		/// <param name="reader">Reader to read from</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="parentReferencedElement">The parent referenced element, which references a model element at the next level up, which is the owner
		/// of the field this valuetype path points to</param>
		/// <param name="borrowFromParentIfEmpty">if set to true and the path is empty, it'll load the path from the parent referenced element, otherwise
		/// it'll leave the path empty if no path is defined in XML</param>
		internal void DeserializeFromReader(XmlReader reader, ProjectClasses.Project containingProject, ReferencedElement parentReferencedElement, bool borrowFromParentIfEmpty)
		{
			// A missing attribute yields an empty string and is handled the same as an empty
			// value.
			string path = reader.GetOptionalAttribute<string>("ValueTypePath", s=>s, string.Empty);
			if(string.IsNullOrEmpty(path))
			{
				// nothing read.
				if(borrowFromParentIfEmpty)
				{
					// Borrowing happens only when asked for and the parent actually references a
					// value type; otherwise the path stays empty.
					if(parentReferencedElement != null && !parentReferencedElement.NoValueType)
					{
						_pathElements.AddRange(parentReferencedElement.ReferencedValueType.Path.PathElements);
					}
				}
				return;
			}
			// A stored path needs a parent to resolve its first name against, so without one a
			// warning is dispatched and the path stays empty.
			if(parentReferencedElement == null)
			{
				// short path defined but no root field name element defined, abort.
				var msg = new WarningMessage("SourceValueTypePath.DeserializeFromReader", "DZ0034",
					false, "SourceValueTypePath has path element(s) '{0}' specified, yet no parent element is defined. Can't continue with source path. Do you miss a valuetype?", path);
				MessageManagerSingleton.GetInstance().DispatchMessage(msg);
				return;
			}

			// Split on commas, matching the separator SerializeToWriter writes.
			string[] pathElements = path.Split(',');

			if(!parentReferencedElement.NoValueType)
			{
				// The parent's path is copied in first, so the stored names may repeat it as a
				// prefix; that prefix is skipped below.
				_pathElements.AddRange(parentReferencedElement.ReferencedValueType.Path.PathElements);
			}

			// check how many names in this.Path match the names in the pathElements, find the first path element of the valuetypedefinition for the rest of
			// the path 
			int pathElementsUsed = 0;
			// Counts how many leading names equal the inherited path. Example: inherited path A.B
			// and stored "A,B,C" give 2, so only C is resolved.
			for(int i = 0; i < Math.Min(_pathElements.Count, pathElements.Length); i++)
			{
				if(_pathElements[i].Name != pathElements[i])
				{
					break;
				}
				else
				{
					pathElementsUsed++;
				}
			}
			// if the path names have all been consumed, we stop
			if(pathElementsUsed < pathElements.Length)
			{
				// find the path element with the name of the current path element in the pathElemets, so we can continue with the relative path
				var valueTypeDefinition = parentReferencedElement.FindFieldByName(pathElements[pathElementsUsed]);
				// If the first remaining name isn't found, the rest of the stored names are
				// dropped without any message.
				if(valueTypeDefinition != null)
				{
					_pathElements.Add(valueTypeDefinition);
					if((valueTypeDefinition.FieldType != null) &&
						(valueTypeDefinition.FieldType.KindOfType == FieldTypeKind.ValueTypeDefinition))
					{
						// it's a valuetype def, continue
						var valueType = valueTypeDefinition.FieldType as ValueTypeDefinition;
						if(valueType != null)
						{
							// continue with the rest of the path
							for(int i = pathElementsUsed + 1; i < pathElements.Length; i++)
							{
								string fieldName = pathElements[i];
								// Each name is looked up in the valuetype of the previous element;
								// resolving stops at the first name that isn't found.
								var field = valueType.FindFieldByName(fieldName, false);
								if(field == null)
								{
									break;
								}
								_pathElements.Add(field);
								valueType = field.FieldType as ValueTypeDefinition;
								if(valueType == null)
								{
									break;
								}
							}
						}
					}
				}
			}
		}
        #endregion


		#region Event handlers
		/// <summary>
		/// Called when a value type element was removed
		/// </summary>
		private void field_HasBeenRemoved(object sender, EventArgs e)
		{
			HasBeenRemoved.RaiseEvent(this);
		}

        
		/// <summary>
		/// Called when the event bound to an element's change type is invoked.
		/// </summary>
		private void field_IFieldElementCoreChanged(object sender, ElementChangedEventArgs<IFieldElementCoreChangeType, IFieldElementCore> e)
		{
			switch(e.TypeOfChange)
			{
				case IFieldElementCoreChangeType.FieldType:
					// A changed field type means the path no longer points at the same thing, so
					// it is reported as a removal rather than a change.
					HasBeenRemoved.RaiseEvent(this);
					break;
				// Other change types are ignored on purpose and raise nothing.
				case IFieldElementCoreChangeType.FieldTypeContents:
					HasBeenChanged.RaiseEvent(this);
					break;
			}
		}
		#endregion
	}
}
