using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel.ModelViews
{
	/// <summary>
	/// Represents a model view of the entity model. A model view is an extension on the EntityModel's MainGraph in which
	/// multiple views on the model can be created. This allows the project to have multiple views, e.g. one view per SQL Server
	/// database. 
	/// </summary>
	public class ModelView : SubGraphView<EntityDefinition, RelationshipEdge>, INotifyPropertyChanged, ISerializableToXml, IDataErrorInfo, INotifyAsChanged
	{
		private ValidatableMember<string, ModelViewChangeType> _name;
		private CommandifiedMember<string, ModelViewChangeType> _documentation;
		/// <summary>
		/// _deserializing suppresses every change event raised via MarkElementAsChanged.
		/// </summary>
		private bool _eventsBound, _deserializing;
		private readonly ErrorContainer _loggedErrors;
		private readonly InheritanceModelView _inheritanceView;
		/// <summary>
		/// Empty means the view still needs its initial layout; see
		/// PerformFullInitialLayoutIfDisplayed.
		/// </summary>
		private readonly Dictionary<EntityDefinition, Pair<float, float>> _coordinatesPerEntityDefinition;
		private readonly Dictionary<EntityDefinition, bool> _collapseStatePerEntityDefinition;

		/// <summary>
		/// Event which is raised when the model view is changed. 
		/// Signals that the instance has changed. The EventArgs instance has data to specify what exactly has changed.
		/// </summary>
		public new event EventHandler<ElementChangedEventArgs<ModelViewChangeType, ModelView>> ModelViewChanged;
		/// <summary>
		/// Event which is raised when a simple property of this class has changed. 
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Event which is raised if the instance has one of its members changed.
		/// </summary>
		public new event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>
		/// Event which is raised when an inheritance edge is added to the view.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<InheritanceEdge>> InheritanceEdgeAdded;
		/// <summary>
		/// Event which is raised when an inheritance edge is removed from the view.
		/// </summary>
		public event EventHandler<GraphChangeEventArgs<InheritanceEdge>> InheritanceEdgeRemoved;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModelView"/> class.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="name">The name.</param>
		public ModelView(Project containingProject, string name)
			: base(containingProject.EntityModel, true)
		{
			// _loggedErrors has to exist before _name, which records its validation errors there.
			_loggedErrors = new ErrorContainer("This model view contains one or more errors");
			_name = new ValidatableMember<string, ModelViewChangeType>("Name", ModelViewChangeType.Name, _loggedErrors, name);
			_documentation = new CommandifiedMember<string, ModelViewChangeType>("Documentation", ModelViewChangeType.Documentation, string.Empty);
			_inheritanceView = new InheritanceModelView(containingProject.InheritanceHierarchies);
			_coordinatesPerEntityDefinition = new Dictionary<EntityDefinition, Pair<float, float>>();
			_collapseStatePerEntityDefinition = new Dictionary<EntityDefinition, bool>();
			// Bound last, after every member the handlers attach to exists.
			BindEventHandlers();
		}


		/// <summary>
		/// Serializes the instance to the writer specified. This method will write the opening and closing tags.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			serializer.Writer.WriteStartElement("ModelView");
			serializer.Writer.WriteAttributeString("Name", this.Name);
			serializer.Writer.WriteStartElement("EntityDefinitions");
			// Ordering by full name makes the written entity list independent of vertex set order,
			// so an unchanged view serializes identically each time.
			foreach(EntityDefinition currentEntity in this.Vertices.OrderBy(e => e.FullName, ApplicationUtils.GetNameOrderingComparer()))
			{
				serializer.Writer.WriteStartElement("Entity");
				serializer.Writer.WriteAttributeString("Name", currentEntity.FullNameForXml);	// use xml version of the full name, this is not a model item name
				serializer.Writer.WriteEndElement();
			}
			serializer.Writer.WriteEndElement();
			serializer.Writer.WriteStartElement("Documentation");
			serializer.Writer.WriteCData(this.Documentation);
			serializer.Writer.WriteEndElement();
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Updates the stored entity glyph info. 
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="x">The x.</param>
		/// <param name="y">The y.</param>
		/// <param name="collapsed">if set to <c>true</c> [collapsed].</param>
		public void UpdateStoredEntityGlyphState(EntityDefinition entity, float x, float y, bool collapsed)
		{
			// Null here means the entity has no stored position yet.
			Pair<float, float> coordinates = _coordinatesPerEntityDefinition.GetValue(entity);
			bool isNew = false;
			if(coordinates == null)
			{
				coordinates = new Pair<float, float>(x, y);
				_coordinatesPerEntityDefinition.Add(entity, coordinates);
				isNew = true;
			}
			else
			{
				// already existed, just replace the values 
				coordinates.Value1 = x;
				coordinates.Value2 = y;
			}
			// update the collapsed state, as that might have changed
			_collapseStatePerEntityDefinition[entity] = collapsed;
			// Only the first stored position of an entity marks the view as changed. Later moves
			// just update the existing Pair and raise nothing here.
			if(isNew)
			{
				// if it's new, we have to flag the modelview as changed so when the project is saved, the full layout data is saved too.
				MarkElementAsChanged(ModelViewChangeType.LayoutCoordinates);
			}
		}


		/// <summary>
		/// Gets the stored coordinates for the entity passed in. If they're not stored, it will return null.
		/// </summary>
		/// <param name="entity">Entity.</param>
		/// <returns>Coordinates for the entity, or null if they're not available.</returns>
		public Pair<float, float> GetStoredCoordinates(EntityDefinition entity)
		{
			return _coordinatesPerEntityDefinition.GetValue(entity);
		}


		/// <summary>
		/// Gets the collapsed state for the entity in this model view.
		/// </summary>
		/// <param name="entity">Entity.</param>
		/// <returns>True if the entity is stored collapsed, otherwise false</returns>
		public bool GetCollapsedState(EntityDefinition entity)
		{
			// An entity without a stored state counts as not collapsed.
			bool toReturn = false;
			if(_collapseStatePerEntityDefinition.ContainsKey(entity))
			{
				toReturn = _collapseStatePerEntityDefinition[entity];
			}
			return toReturn;
		}


		/// <summary>
		/// Deserializes this instance from the reader specified. The reader will be positioned at the opening tag, the
		/// closing tag should be consumed as well.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		/// <param name="containingProject">The containing project.</param>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				// Set before anything is added, so OnVertexAdded and UpdateStoredEntityGlyphState
				// raise no change events while loading. The finally resets it to false, not to an
				// earlier value.
				_deserializing = true;
				// _name and _documentation are replaced below. Unbinding first detaches the
				// handlers from the old instances, and BindEventHandlers afterwards attaches them
				// to the new ones.
				this.UnbindEventHandlers();
				// wrap a subreader around the current reader, and use it instead of the current reader.
				// read the subtree reader
				reader.PrepareReaderForFirstRead();
				XmlSourceInfo sourceInfo = reader.GetXmlSourceInfoForCurrentElement();
				using(XmlReader subTreeReader = reader.GetSubtreeReader())
				{
					try
					{
						// A fresh member carries no validator, so CreateValidators or
						// NameValidator has to be applied after deserialization.
						_name = new ValidatableMember<string, ModelViewChangeType>("Name", ModelViewChangeType.Name, _loggedErrors, subTreeReader.GetMandatoryAttribute("Name"));
						// Elements other than EntityDefinitions and Documentation are ignored.
						while(subTreeReader.ReadNext())
						{
							switch(subTreeReader.LocalName)
							{
								case "EntityDefinitions":
									this.DeserializeEntities(subTreeReader, containingProject);
									break;
								case "Documentation":
									_documentation = new CommandifiedMember<string, ModelViewChangeType>("Documentation", ModelViewChangeType.Documentation, subTreeReader.ReadElementContentAsString() ?? string.Empty);
									break;
							}
						}
					}
					catch(XmlReadException)
					{
						// This exception already carries its own source info, so it is passed on
						// unchanged instead of being wrapped again.
						throw;
					}
					catch(Exception ex)
					{
						// Any other failure is wrapped with the source info of the ModelView
						// element itself.
						throw new XmlReadException(ex, sourceInfo);
					}
				}
				this.BindEventHandlers();
			}
			finally
			{
				_deserializing = false;
			}
		}


		/// <summary>
		/// Saves the layout information.
		/// </summary>
		/// <param name="writer">The writer.</param>
		internal void SaveLayoutInformation(XmlWriter writer)
		{
			// check what we have to do. 
			switch(this.PerformFullInitialLayoutIfDisplayed)
			{
				// An empty coordinate dictionary means the view has never been laid out. Writing
				// no element keeps it that way on load, so the layout engine runs when the view is
				// first displayed.
				case true:
					// write nothing, then the layout engine will be run for this modelview, when displayed, and it won't be stored in the XML
					// because it's loaded the next time.
					break;
				case false:
					// write this modelview's status info
					writer.WriteStartElement("ModelView");
					writer.WriteAttributeString("Name", this.Name);
					writer.WriteStartElement("EntityDefinitions");
					// Coordinates are written in dictionary order. The collapsed state is only
					// written for entities that also have coordinates.
					foreach(KeyValuePair<EntityDefinition, Pair<float, float>> coordinateInfoPerEntityDefinition in _coordinatesPerEntityDefinition)
					{
						writer.WriteStartElement("Entity");
						writer.WriteAttributeString("Name", coordinateInfoPerEntityDefinition.Key.FullNameForXml);
						// XmlConvert writes culture-invariant text, which matches
						// XmlConvert.ToSingle in DeserializeEntityLayoutInformation.
						writer.WriteAttributeString("X", XmlConvert.ToString(coordinateInfoPerEntityDefinition.Value.Value1));
						writer.WriteAttributeString("Y", XmlConvert.ToString(coordinateInfoPerEntityDefinition.Value.Value2));
						if(_collapseStatePerEntityDefinition.ContainsKey(coordinateInfoPerEntityDefinition.Key))
						{
							// here we can be sure there's a value in the dictionary, as it has to exist for a value in the _coordinatesPerEntityDefinition dictionary
							bool collapsedState = _collapseStatePerEntityDefinition[coordinateInfoPerEntityDefinition.Key];
							writer.WriteOptionalAttributeString("Collapsed", collapsedState, XmlConvert.ToString(collapsedState));
						}
						writer.WriteEndElement();
					}
					writer.WriteEndElement();
					writer.WriteEndElement();
					break;
			}
		}


		/// <summary>
		/// Deserializes the layout information.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="entityPerFullXmlName">Name of the entity per full XML.</param>
		internal void DeserializeLayoutInformation(XmlReader reader, Dictionary<string, EntityDefinition> entityPerFullXmlName)
		{
			// Only the EntityDefinitions child is read. Anything else in the element is skipped.
			using(XmlReader subTreeReader = reader.GetSubtreeReader())
			{
				// there is only one subelement in this element: EntityDefinition
				while(subTreeReader.ReadNext())
				{
					if(subTreeReader.LocalName == "EntityDefinitions")
					{
						// deserialize the glyph info
						this.DeserializeEntityLayoutInformation(subTreeReader, entityPerFullXmlName);
					}
				}
			}
		}


		/// <summary>
		/// Deserializes the layout information of the entities in this view.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="entityPerFullXmlName">Name of the entity per full XML.</param>
		private void DeserializeEntityLayoutInformation(XmlReader reader, Dictionary<string, EntityDefinition> entityPerFullXmlName)
		{
			// The previous value is restored instead of false, so a caller that is itself
			// deserializing keeps its flag.
			bool previousDeserializingState = _deserializing;
			try
			{
				// flag as deserializing so storing the glyph state won't mark this view as changed
				_deserializing = true;
				using(XmlReader subTreeReader = reader.GetSubtreeReader())
				{
					while(subTreeReader.ReadNext())
					{
						string entityName = subTreeReader.GetAttribute("Name");
						float x = XmlConvert.ToSingle(subTreeReader.GetAttribute("X"));
						float y = XmlConvert.ToSingle(subTreeReader.GetAttribute("Y"));
						// A missing Collapsed attribute reads as false.
						bool collapsed = subTreeReader.GetOptionalAttribute<bool>("Collapsed", s => XmlConvert.ToBoolean(s), false);
						EntityDefinition entity = entityPerFullXmlName.GetValue(entityName);
						// Entries for entities unknown to the lookup, or not in this view, are
						// skipped. Coordinates are therefore only kept for members of the view.
						if(entity != null && this.Contains(entity))
						{
							UpdateStoredEntityGlyphState(entity, x, y, collapsed);
						}
					}
				}
			}
			finally
			{
				_deserializing = previousDeserializingState;
			}
		}


		/// <summary>
		/// Creates the validators for this view
		/// </summary>
		/// <param name="containingProject">Containing project</param>
		internal void CreateValidators(Project containingProject)
		{
			// create the validators 
			_name.ValidatorToUse = new ModelViewNameValidator(containingProject, this);
		}


		/// <summary>
		/// Adds the entities to the view.
		/// </summary>
		/// <param name="entitiesToInclude">The entities to include.</param>
		internal void AddEntities(IEnumerable<EntityDefinition> entitiesToInclude)
		{
			// Null means there is nothing to add.
			if(entitiesToInclude==null)
			{
				return;
			}
			foreach(EntityDefinition entityToInclude in entitiesToInclude)
			{
				base.Add(entityToInclude);
			}
		}


		/// <summary>
		/// Removes the entities from the view.
		/// </summary>
		/// <param name="entitiesToRemove">The entities to remove.</param>
		internal void RemoveEntities(IEnumerable<EntityDefinition> entitiesToRemove)
		{
			if(entitiesToRemove == null)
			{
				return;
			}
			foreach(EntityDefinition entityToRemove in entitiesToRemove)
			{
				base.Remove(entityToRemove);
			}
		}


		/// <summary>
		/// Called when this view is being disposed.
		/// </summary>
		protected override void OnDisposing()
		{
			// Handlers are detached before the base graph and the inheritance view are disposed.
			this.UnbindEventHandlers();
			base.OnDisposing();
			_inheritanceView.Dispose();
		}
		

		/// <summary>
		/// Handles the edge added to main graph.
		/// </summary>
		/// <param name="edgeAdded">The edge added.</param>
		protected override void HandleEdgeAddedToMainGraph(RelationshipEdge edgeAdded)
		{
			base.HandleEdgeAddedToMainGraph(edgeAdded);
			// add the edge if both the startvertex and endvertex are in this view
			if(this.Contains(edgeAdded.StartVertex) && this.Contains(edgeAdded.EndVertex))
			{
				this.Add(edgeAdded);
			}
		}


		/// <summary>
		/// Called when a vertex is added.
		/// </summary>
		protected override void OnVertexAdded(EntityDefinition vertex)
		{
			// add the entity definition
			base.OnVertexAdded(vertex);

			// check if there are relationships with the vertex in this model view, if so also add those.
			foreach(RelationshipEdge edgeToAdd in this.MainGraph.GetEdgesFromStartVertex(vertex))
			{
				// A relationship is only taken into the view when both of its ends are in it.
				if(this.Contains(edgeToAdd.StartVertex) && this.Contains(edgeToAdd.EndVertex))
				{
					this.Add(edgeToAdd);
				}
			}

			// also check if there are inheritance hierarchies which are only partial present in this view with the added vertex. 
			// if so, add the edges as well. 
			HashSet<InheritanceEdge> edgesToCheck = _inheritanceView.MainGraph.GetEdgesFromStartVertex(vertex);
			// Inheritance edges are checked in both directions, so a newly added sub-type or
			// super-type links up with whichever side is already in the view.
			edgesToCheck.AddRange(_inheritanceView.MainGraph.GetEdgesToEndVertex(vertex));
			foreach(InheritanceEdge edgeToCheck in edgesToCheck)
			{
				if(this.Contains(edgeToCheck.StartVertex) && this.Contains(edgeToCheck.EndVertex))
				{
					_inheritanceView.Add(edgeToCheck);
				}
			}
			_inheritanceView.Add(vertex);
			this.MarkElementAsChanged(ModelViewChangeType.Entities);
		}


		/// <summary>
		/// Called when a vertex is removed.
		/// </summary>
		protected override void OnVertexRemoved(EntityDefinition vertex)
		{
			_inheritanceView.Remove(vertex);
			if(vertex != null)
			{
				// Dropping the coordinates means a re-added entity is placed anew. Removing the
				// last one makes PerformFullInitialLayoutIfDisplayed true again. Collapse state is
				// left in place.
				_coordinatesPerEntityDefinition.Remove(vertex);
			}
			base.OnVertexRemoved(vertex);
			this.MarkElementAsChanged(ModelViewChangeType.Entities);
		}


		/// <summary>
		/// Deserializes the entities.
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="containingProject">The containing project.</param>
		private void DeserializeEntities(XmlReader reader, Project containingProject)
		{
			using(XmlReader subTreeReader = reader.GetSubtreeReader())
			{
				while(subTreeReader.ReadNext())
				{
					string fullEntityName = reader.GetMandatoryAttribute("Name");
					// Names not found in the project's deserialization data are skipped. That data
					// has to be filled before this view is read.
					EntityDefinition entityDefinition = containingProject.DeserializationTempData.EntityPerFullName.GetValue(fullEntityName);
					if(entityDefinition != null)
					{
						this.Add(entityDefinition);
					}
				}
			}
		}


		/// <summary>
		/// Marks the element as changed.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		private void MarkElementAsChanged(ModelViewChangeType typeOfChange)
		{
			// While deserializing, no events go out. Otherwise listeners are notified in this
			// order: HasBeenChanged, then PropertyChanged with the change type's name as property
			// name, then ModelViewChanged.
			if(!_deserializing)
			{
				this.HasBeenChanged.RaiseEvent(this);
				this.PropertyChanged.RaiseEvent(this, typeOfChange.ToString());
				this.ModelViewChanged.RaiseEvent(this, new ElementChangedEventArgs<ModelViewChangeType, ModelView>(typeOfChange, this));
			}
		}


		/// <summary>
		/// Binds the event handlers.
		/// </summary>
		internal void BindEventHandlers()
		{
			// The flag stops repeated binding from subscribing handlers twice, and stops unbinding
			// from running when nothing is bound.
			if(!_eventsBound)
			{
				_name.ValueChanged += _member_ValueChanged;
				_documentation.ValueChanged += _member_ValueChanged;
				_inheritanceView.EdgeAdded += _inheritanceView_EdgeAdded;
				_inheritanceView.EdgeRemoved += _inheritanceView_EdgeRemoved;
				_inheritanceView.EdgeAddedToMainGraph += this._inheritanceView_EdgeAddedToMainGraph;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the event handlers.
		/// </summary>
		internal void UnbindEventHandlers()
		{
			if(_eventsBound)
			{
				_name.ValueChanged -= _member_ValueChanged;
				_documentation.ValueChanged -= _member_ValueChanged;
				_inheritanceView.EdgeAdded -= _inheritanceView_EdgeAdded;
				_inheritanceView.EdgeRemoved -= _inheritanceView_EdgeRemoved;
				_inheritanceView.EdgeAddedToMainGraph -= this._inheritanceView_EdgeAddedToMainGraph;
				_eventsBound = false;
			}
		}


		/// <summary>
		/// Raised when a member of this instance value has been changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs{ModelViewChangeType, String}"/> instance containing the event data.</param>
		private void _member_ValueChanged(object sender, MemberChangedEventArgs<ModelViewChangeType, string> e)
		{
			this.MarkElementAsChanged(e.TypeOfChange);
		}


		/// <summary>
		/// Handles the EdgeRemoved event of the _inheritanceView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;InheritanceEdge&gt;"/> instance containing the event data.</param>
		private void _inheritanceView_EdgeRemoved(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			this.InheritanceEdgeRemoved.RaiseEvent(this, e);
		}


		/// <summary>
		/// Handles the EdgeAdded event of the _inheritanceView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="SD.Tools.Algorithmia.Graphs.GraphChangeEventArgs&lt;InheritanceEdge&gt;"/> instance containing the event data.</param>
		private void _inheritanceView_EdgeAdded(object sender, GraphChangeEventArgs<InheritanceEdge> e)
		{
			this.InheritanceEdgeAdded.RaiseEvent(this, e);
		}


		/// <summary>
		/// Handles the EdgeAddedToMainGraph event of the _inheritanceView control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ContainerEventArgs&lt;InheritanceEdge&gt;"/> instance containing the event data.</param>
		private void _inheritanceView_EdgeAddedToMainGraph(object sender, ContainerEventArgs<InheritanceEdge> e)
		{
			// check if this edge should be added to inheritanceview too.
			InheritanceEdge newEdge = e.Value;
			// Same rule as for relationships: an inheritance edge only appears here when both of
			// its entities are in the view.
			if(this.Contains(newEdge.StartVertex) && this.Contains(newEdge.EndVertex))
			{
				// add
				_inheritanceView.Add(newEdge);
			}
		}


		#region Class Property Declarations
		/// <summary>Gets the error message indicating what is wrong with this object.</summary>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}


		/// <summary>
		/// Gets the error message for the property with the given name.
		/// </summary>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}
		

		/// <summary>
		/// Gets or sets the name of the view
		/// </summary>
		public string Name
		{
			get { return _name.MemberValue; }
			set { _name.MemberValue = value; }
		}
		

		/// <summary>
		/// Gets or sets the documentation for this view
		/// </summary>
		public string Documentation
		{
			get { return _documentation.MemberValue; }
			set { _documentation.MemberValue = value; }
		}
		
		/// <summary>
		/// Gets all inheritance edges in this view
		/// </summary>
		public IEnumerable<InheritanceEdge> InheritanceEdges
		{
			get { return _inheritanceView.Edges; }
		}


		/// <summary>
		/// Sets the name validator to all validated members in this view.
		/// </summary>
		internal EntityModelNameValidator NameValidator
		{
			// Replaces any validator set earlier by CreateValidators.
			set { _name.ValidatorToUse = value; }
		}
		
		/// <summary>
		/// Gets the coordinates per entity definition.
		/// </summary>
		public Dictionary<EntityDefinition, Pair<float, float>> CoordinatesPerEntityDefinition
		{
			// Changes made directly through this dictionary raise no change events.
			get { return _coordinatesPerEntityDefinition; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance should be fully laid out, so its member values in the CoordinatesPerEntityDefinition dictionary will
		/// be empty and thus the layout engine will be run first when the user switches to that model view.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance should perform its full initial layout if displayed; otherwise, <c>false</c>.
		/// </value>
		public bool PerformFullInitialLayoutIfDisplayed
		{
			get
			{
				// Zero entries means a full layout is due, for example for a new view or one whose
				// entities were all removed.
				return _coordinatesPerEntityDefinition.Count == 0;
			}
		}

		#endregion
	}
}
