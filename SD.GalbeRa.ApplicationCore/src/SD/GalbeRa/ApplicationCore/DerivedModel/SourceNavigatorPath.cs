using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.DerivedModel
{
	/// <summary>
	/// Path to a navigator. This is a wrapper object when pointing to a field in a related other entity instance.
	/// </summary>
	public class SourceNavigatorPath : INotifyAsRemoved, INotifyAsChanged, ISerializableToXml
	{
		#region Events + Class Member Declarations
		/// <summary>
		/// Event which will fire when the underlying changed
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;

		/// <summary>
		/// Event which will fire when the underlying member value object has been removed (via de-serialization by the factory or 
		/// directly).
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;

		private readonly List<Navigator> _pathElements;
		private bool _eventsBound;

		#endregion


		/// <summary>
		/// Ctor
		/// </summary>
		public SourceNavigatorPath() : this(null)
		{
		}


		/// <summary>
		/// Ctor. Creates a new path of navigators
		/// </summary>
		/// <param name="pathElements">The path elements.</param>
		public SourceNavigatorPath(IEnumerable<Navigator> pathElements)
		{
			// The incoming sequence is copied, so later changes to the caller's collection do not
			// affect this path. The navigators themselves are shared.
			_pathElements = (pathElements == null) ? new List<Navigator>() : new List<Navigator>(pathElements);
		}


		/// <summary>
		/// Returns a string representation of the current instance.
		/// </summary>
		/// <returns>
		/// If the instance represents a valid path, a list of Navigator names separated by a '.', otherwise an empty string.
		/// </returns>
		public override string ToString()
		{
			if(!this.IsEmpty)
			{
				return string.Join(".", _pathElements.Select(n => n.NavigatorName).ToArray());
			}
			else
			{
				return string.Empty;
			}
		}


		/// <summary>
		/// Converts the current instance to a string, skipping the first elements covered by the passed in path
		/// </summary>
		/// <param name="pathToExclude">The path to exclude.</param>
		/// <returns>
		/// If the instance represents a valid path, a list of Navigator names separated by a '.', except those leading to the passed in list,
		/// which are skipped in the output otherwise an empty string.
		/// </returns>
		public string ToString(SourceNavigatorPath pathToExclude)
		{
			if(this.IsEmpty)
			{
				return string.Empty;
			}
			// Nothing is skipped when the path to exclude is longer than this path. Only its
			// length is used, never its navigator names.
			if((pathToExclude == null) || pathToExclude.IsEmpty || (pathToExclude.Length > this.Length))
			{
				return this.ToString();
			}
			List<Navigator> pathElements = new List<Navigator>();
			// For example, a path A.B.C with a path to exclude of length 1 yields "B.C". Equal
			// lengths yield an empty string.
			for(int i = pathToExclude.Length; i < this.Length; i++)
			{
				pathElements.Add(_pathElements[i]);
			}

			if(pathElements.Count > 0)
			{
				return string.Join(".", pathElements.Select(n => n.NavigatorName).ToArray());
			}
			else
			{
				return string.Empty;
			}
		}


		/// <summary>
		/// Binds to the events of the elements contained within this instance so we can forward these events to the outside world.
		/// Multiple calls are safe, though some processing is done for each call of BindEvents().
		/// </summary>
		public void BindEvents()
		{
			if(_eventsBound)
			{
				return;
			}
			foreach(Navigator currentNav in _pathElements)
			{
				currentNav.NavigatorChanged += new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<NavigatorChangeType, Navigator>>(navigator_NavigatorChanged);
				currentNav.HasBeenRemoved += new MemberValueElementRemovedHandler(navigator_HasBeenRemoved);
			}
			_eventsBound = true;
		}


		/// <summary>
		/// Unbinds the event handlers which are hooked up in BindEvents(). Multiple calls are safe, though some processing is done for
		/// each call of UnbindEvents().
		/// </summary>
		public void UnbindEvents()
		{
			if(!_eventsBound)
			{
				return;
			}
			foreach(Navigator currentNav in _pathElements)
			{
				currentNav.NavigatorChanged -= new EventHandler<BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<NavigatorChangeType, Navigator>>(navigator_NavigatorChanged);
				currentNav.HasBeenRemoved -= new MemberValueElementRemovedHandler(navigator_HasBeenRemoved);
			}
			_eventsBound = false;
		}


		/// <summary>
		/// Creates a new path from the elements of this path, starting at the index specified.
		/// </summary>
		/// <param name="startIndex">The start index.</param>
		/// <returns>A new path. If startIndex is out of range, a copy of the whole path.</returns>
		public SourceNavigatorPath NewFromIndex(int startIndex)
		{
			// An out-of-range index, including a negative one, returns a full copy rather than an
			// empty path.
			if((startIndex < 0) || (startIndex >= _pathElements.Count))
			{
				return new SourceNavigatorPath(_pathElements);
			}
			List<Navigator> pathElements = new List<Navigator>();
			for(int i = startIndex; i < this.Length; i++)
			{
				pathElements.Add(_pathElements[i]);
			}
			return new SourceNavigatorPath(pathElements);
		}


		/// <summary>
		/// Serializes to writer.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			if(!_pathElements.Any())
			{
				return;
			}
			// When saved, the names are joined with ',', but ToString joins them with '.'.
			// DeserializeFromReader splits on ','.
			serializer.Writer.WriteAttributeString("NavigatorPath", string.Join(",", _pathElements.Select(e => e.NavigatorName).ToArray()));
		}


		/// <summary>
		/// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
		/// <returns>
		///   <c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			// 2 navigator paths are equal if they contain equal elements in the same order.
			SourceNavigatorPath otherInstance = obj as SourceNavigatorPath;
			if(otherInstance == null)
			{
				return false;
			}
			bool toReturn = (otherInstance._pathElements.Count == _pathElements.Count);
			if(!toReturn)
			{
				return false;
			}
			for(int i = 0; i < _pathElements.Count; i++)
			{
				// The navigators are compared by reference, because == is used on the Navigator
				// type.
				toReturn &= (_pathElements[i] == otherInstance._pathElements[i]);
				if(!toReturn)
				{
					break;
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		/// </returns>
		public override int GetHashCode()
		{
			// All empty paths are equal, so they share one hash code.
			if(this.IsEmpty)
			{
				return 0;
			}
			else
			{
				// The hash uses XOR, so it ignores order. A.B and B.A get the same hash, while
				// Equals, which checks order, still tells them apart.
				return _pathElements.Aggregate(0, (current, navigator) => current ^ navigator.GetHashCode());
			}
		}


		/// <summary>
		/// Gets the element at path index.
		/// </summary>
		/// <param name="pathIndex">Index of the path.</param>
		/// <returns>Navigator at the specified pathIndex, or null if not found.</returns>
		internal Navigator GetElement(int pathIndex)
		{
			if(pathIndex < 0 || pathIndex >= _pathElements.Count)
			{
				return null;
			}
			return _pathElements[pathIndex];
		}


		/// <summary>
		/// Deserializes from the reader passed in. Positions the reader at the same element as when the method was called. 
		/// </summary>
		/// <param name="reader">Reader to read serialized information from</param>
		/// <param name="containingProject">The project instance containing all the model information, like stored projects.</param>
		/// <param name="parentReferencedEntity">The parent referenced entity. Can be null, only if borrowFromParentIfEmpty is false</param>
		/// <param name="borrowFromParentIfEmpty">if set to <c>true</c> and the path in this instance is empty, the path of the parentReferencedEntity is
		/// taken at the current path.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject, ReferencedEntity parentReferencedEntity, bool borrowFromParentIfEmpty)
		{
			string navigatorPath = reader.GetOptionalAttribute("NavigatorPath", s => s, string.Empty);
			if(string.IsNullOrEmpty(navigatorPath))
			{
				// With no saved path, the parent's path is reused only when borrowing is
				// requested. Otherwise the path stays as it was.
				if(borrowFromParentIfEmpty && (parentReferencedEntity != null))
				{
					// borrow path of parent entity
					_pathElements.AddRange(parentReferencedEntity.Path.PathElements);
				}
				return;
			}
			// the path has been supplied, split it into element names.
			string[] pathElementNames;
			// add the points to traverse starting with the pathelements of the parent element
			if((parentReferencedEntity == null) || (parentReferencedEntity.Entity == null))
			{
				WarningMessage warning = new WarningMessage("SourceNavigatorPath.DeserializeFromReader", "DZ0032", false,
					"SourceNavigatorPath has path element(s) '{0}' specified, yet no parent entity is defined. Can't continue with source path. Do you miss a root entity?", navigatorPath);
				MessageManagerSingleton.GetInstance().DispatchMessage(warning);
				return;
			}

			// Add parent elements to the path first (which we can be sure are part of the path). 
			_pathElements.AddRange(parentReferencedEntity.Path.PathElements);

			// Now split the path list passed in into navigator names and omit the ones already in _pathElements
			pathElementNames = navigatorPath.Split(',');
			List<string> navigatorNamesToProcess = new List<string>();
			for(int i = 0; i < pathElementNames.Length; i++)
			{
				// A saved name that matches the parent navigator at the same position is skipped.
				// Every other name is resolved, so a mismatch early on means all later names are
				// resolved again from the parent entity.
				if((i >= _pathElements.Count) || (pathElementNames[i] != _pathElements[i].NavigatorName))
				{
					// new pathelement which isn't already part of the path
					navigatorNamesToProcess.Add(pathElementNames[i]);
				}
			}

			// Starting at the end of the current path, try to find the name of the navigator using the names left over.
			AddNavigatorsToPath(containingProject, parentReferencedEntity.Entity, navigatorNamesToProcess, 0);
		}


		/// <summary>
		/// Starting with a current path, try to resolve the navigators using naming of the navigators left over and
		/// add this to the path in this instance. The navigatorNamesToProcess have to be adjacent to eachother.
		/// </summary>
		/// <param name="containingProject">The containing project - the model/project to use to find the navigator.</param>
		/// <param name="containingEntity">The containing entity.</param>
		/// <param name="navigatorNamesToProcess">Together with the entity developed in outputPathElements, this is a path of non-single
		/// related navigator names.</param>
		/// <param name="indexInNavigatorNames">The index to start reading in the XML pathElements list of names.</param>
		private void AddNavigatorsToPath(Project containingProject, EntityDefinition containingEntity, List<string> navigatorNamesToProcess, int indexInNavigatorNames)
		{
			// The recursion ends once all names are used, or, as the check near the end shows, at
			// the first name that cannot be resolved. Any names after that one are dropped without
			// a warning.
			if(indexInNavigatorNames >= navigatorNamesToProcess.Count)
			{
				return;
			}

			// get all relationships of the entity, with a flag whether the entity is at the start side of the relationship
			List<Pair<RelationshipEdge, bool>> startOrEndOfRelationships = containingProject.GetAllRelationshipsOfSpecificTypesForEntity(containingEntity, true, new HashSet<EntityRelationshipType> { EntityRelationshipType.ManyToMany, EntityRelationshipType.ManyToOne, EntityRelationshipType.OneToMany, EntityRelationshipType.OneToOne }).ToList();
			string currentName = navigatorNamesToProcess[indexInNavigatorNames];
			Navigator newPathElement = null;
			foreach(Pair<RelationshipEdge, bool> currentPair in startOrEndOfRelationships)
			{
				// Value2 tells whether the entity sits at the start side of the relationship. In
				// that case the name is matched against the start navigator, otherwise against the
				// end navigator.
				if(currentPair.Value2)
				{
					if(currentPair.Value1.StartEntityNavigator == currentName)
					{
						newPathElement = currentPair.Value1.GetStartNavigatorAsObject();
					}
				}
				else
				{
					if(currentPair.Value1.EndEntityNavigator == currentName)
					{
						newPathElement = currentPair.Value1.GetEndNavigatorAsObject();
					}
				}
				if(newPathElement != null)
				{
					_pathElements.Add(newPathElement);
					break;
				}
			}

			// recursive call only if newpathelement != null
			if(newPathElement != null)
			{
				// The next name is looked up on the entity this navigator leads to, so the names
				// must form an unbroken chain.
				AddNavigatorsToPath(containingProject, newPathElement.RelatedEntity, navigatorNamesToProcess, indexInNavigatorNames + 1);
			}
		}


		/// <summary>
		/// Determines the cardinality of field at the end of the path, i.e. the cardinality used by the last entity in the path, which is the
		/// cardinality of the navigator to get to the entity with the field
		/// </summary>
		/// <returns>Cardinality of the field with which this path is instantiated</returns>
		private CardinalityType DeterminePathEndCardinality()
		{
			CardinalityType toReturn = CardinalityType.Unknown;
			if(_pathElements.Any())
			{
				toReturn = _pathElements[_pathElements.Count - 1].Cardinality;
			}
			else
			{
				// An empty path points directly at a field of the entity itself, so the field
				// counts as a single element.
				toReturn = CardinalityType.SingleElement;
			}
			return toReturn;
		}


		/// <summary>
		/// Determines if the path is a full single element path, meaning it doesn't traverse over a navigator with a multielement
		/// cardinality. An empty path is a full single element path.
		/// </summary>
		/// <returns>True if the path is a full single element path, false otherwise.</returns>
		private bool DetermineFullSingleElementPath()
		{
			return !_pathElements.Any(n => n.Cardinality == CardinalityType.MultiElement);
		}


		/// <summary>
		/// Handles the HasBeenRemoved event of the navigator control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void navigator_HasBeenRemoved(object sender, EventArgs e)
		{
			this.HasBeenRemoved.RaiseEvent(this);
		}


		/// <summary>
		/// Handles the NavigatorChanged event of the navigator control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The event data holding the type of change and the changed navigator.</param>
		private void navigator_NavigatorChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.ElementChangedEventArgs<NavigatorChangeType, Navigator> e)
		{
			switch(e.TypeOfChange)
			{
				case NavigatorChangeType.NavigatorName:
					// An empty navigator name is treated as the navigator being removed.
					if(string.IsNullOrEmpty(e.InvolvedElement.NavigatorName))
					{
						// remove the element
						this.HasBeenRemoved.RaiseEvent(this);
					}
					else
					{
						this.HasBeenChanged.RaiseEvent(this);
					}
					break;
				case NavigatorChangeType.Cardinality:
					HasBeenChanged.RaiseEvent(this);
					// A path that now crosses a multi-element navigator reports both a change and
					// then a removal. A path of length 1 never reports the removal.
					if((_pathElements.Count > 1) && !IsFullSingleElementPath)
					{
						HasBeenRemoved.RaiseEvent(this);
					}
					break;
			}
		}


		#region Class Property Definitions

		/// <summary>
		/// Gets a value indicating whether this instance is empty. 
		/// </summary>
		/// <remarks>This means the path points directly to a field in the
		/// entity the source field is defined in, meaning we have a scalar / single element relation</remarks>
		/// <value>
		///   <c>true</c> if this instance is empty; otherwise, <c>false</c>.
		/// </value>
		public bool IsEmpty
		{
			get { return !_pathElements.Any(); }
		}


		/// <summary>
		/// The cardinality used by the last segment in the path, which is the cardinality used to navigate from the last navigator and
		/// contains the field the path points to.
		/// </summary>
		/// <value>The path end cardinality.</value>
		public CardinalityType PathEndCardinality
		{
			get { return this.DeterminePathEndCardinality(); }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is a full single element path, meaning it doesn't traverse over
		/// a navigator with a multielement cardinality. An empty path is a full single element path.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is full single element path; otherwise, <c>false</c>.
		/// </value>
		public bool IsFullSingleElementPath
		{
			get { return this.DetermineFullSingleElementPath(); }
		}


		/// <summary>
		/// The path elements
		/// </summary>
		public IEnumerable<Navigator> PathElements
		{
			get
			{
				return _pathElements;
			}
		}


		/// <summary>
		/// Gets the length of the path
		/// </summary>
		/// <value>The length.</value>
		public int Length
		{
			get
			{
				return _pathElements.Count;
			}
		}

		#endregion
	}
}
