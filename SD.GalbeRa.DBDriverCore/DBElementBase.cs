using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.EventArguments;
using SD.GalbeRa.Core.Xml;

namespace SD.GalbeRa.DBDriverCore
{
	/// <summary>
	/// The kind of action on a contained element, reported up to the catalog.
	/// </summary>
	internal enum ContainedElementActionKind
	{
		Added,
		Changed,
		Removed
	}


	/// <summary>
	/// Base class of all relational model elements. Keeps the state used for DDL SQL export (created by the designer, marked for deletion),
	/// the custom properties, and reports changes, additions and removals of elements up to the catalog which contains them.
	/// </summary>
	public abstract class DBElementBase : INotifyAsChanged, INotifyAsRemoved, IDBRenameableElement
	{
		#region Events
		/// <summary>
		/// Raised when the element changed.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>
		/// Raised when the element has been removed from the relational model.
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		#endregion

		#region Class Member Declarations
		private readonly CommandifiedMember<bool, DBElementChangeType> _markedForDeletion;
		#endregion


		/// <summary>
		/// CTor
		/// </summary>
		protected DBElementBase()
		{
			this.CustomProperties = new Dictionary<string, string>();
			this.OriginalName = string.Empty;
			_markedForDeletion = new CommandifiedMember<bool, DBElementChangeType>("MarkedForDeletion", DBElementChangeType.Definition, false);
			_markedForDeletion.ValueChanged += (s, e) => this.OnMarkedForDeletionChanged();
		}


		/// <summary>
		/// Marks this element and its child elements as removed from the relational model: HasBeenRemoved is raised on each of them, so
		/// elements bound to them (e.g. mappings) can react.
		/// </summary>
		public void MarkElementAsRemoved()
		{
			foreach(var child in this.GetChildElements().ToList())
			{
				child.MarkElementAsRemoved();
			}
			this.HasBeenRemoved.RaiseEvent(this);
		}


		#region Internal / protected methods
		/// <summary>
		/// Gets the child elements of this element (schemas of a catalog, fields of a table etc.).
		/// </summary>
		internal virtual IEnumerable<DBElementBase> GetChildElements()
		{
			return Enumerable.Empty<DBElementBase>();
		}


		/// <summary>
		/// Resets the DDL SQL export state of this element and its children after the changes have been exported: elements marked for
		/// deletion are removed, the other elements are no longer new, renamed or changed.
		/// </summary>
		/// <returns>true if any state was reset, false otherwise</returns>
		internal virtual bool ResetExportState()
		{
			bool toReturn = this.CreatedByDesigner || this.IsRenamed || this.IsChanged;
			this.CreatedByDesigner = false;
			this.IsChanged = false;
			this.OriginalName = string.Empty;
			foreach(var child in this.GetChildElements().ToList())
			{
				toReturn |= child.ResetExportState();
			}
			return toReturn;
		}


		/// <summary>
		/// Reports an action on a contained element to the element containing this element, up to the catalog, which raises the event.
		/// </summary>
		internal virtual void ReportContainedElementAction(ContainedElementActionKind kind, ContainedElementActionEventArgs e)
		{
			if(this.ContainingElement != null)
			{
				this.ContainingElement.ReportContainedElementAction(kind, e);
			}
		}


		/// <summary>
		/// Records a rename of this element: an element which exists in the database keeps its name in the database as original name, until
		/// the rename has been exported. Renaming it back to that name clears the rename.
		/// </summary>
		/// <param name="oldName">The name before the rename.</param>
		/// <param name="newName">The new name.</param>
		protected void RecordRename(string oldName, string newName)
		{
			if(this.CreatedByDesigner)
			{
				return;
			}
			if(string.IsNullOrEmpty(this.OriginalName))
			{
				this.OriginalName = oldName;
			}
			if(this.OriginalName == newName)
			{
				this.OriginalName = string.Empty;
			}
		}


		/// <summary>
		/// Raises HasBeenChanged and reports the change up to the catalog, with an ElementChangedEventArgs&lt;TChangeType, TElement&gt; as
		/// related event arguments.
		/// </summary>
		/// <typeparam name="TChangeType">The type of the change type.</typeparam>
		/// <typeparam name="TElement">The type of the element.</typeparam>
		/// <param name="typeOfChange">The type of change.</param>
		/// <param name="element">The element changed (this).</param>
		protected void OnElementChanged<TChangeType, TElement>(TChangeType typeOfChange, TElement element)
		{
			this.HasBeenChanged.RaiseEvent(this);
			this.ReportChange(new ElementChangedEventArgs<TChangeType, TElement>(typeOfChange, element));
		}


		/// <summary>
		/// Reports a change of this element up to the catalog.
		/// </summary>
		/// <param name="relatedEventArgs">The event arguments of the change.</param>
		internal virtual void ReportChange(EventArgs relatedEventArgs)
		{
			this.ReportContainedElementAction(ContainedElementActionKind.Changed, new ContainedElementActionEventArgs(this.TypeOfElement, relatedEventArgs));
		}


		/// <summary>
		/// Called when MarkedForDeletion changed. Reports the change.
		/// </summary>
		protected virtual void OnMarkedForDeletionChanged()
		{
			this.OnElementChanged(DBElementChangeType.Definition, this);
		}


		/// <summary>
		/// Reports the addition of the element specified to this element up to the catalog. 
		/// </summary>
		/// <typeparam name="TElement">The type of the element added.</typeparam>
		/// <param name="added">The element added.</param>
		internal void OnChildAdded<TElement>(TElement added)
			where TElement : DBElementBase
		{
			added.ContainingElement = this;
			this.ReportContainedElementAction(ContainedElementActionKind.Added, new ContainedElementActionEventArgs(added.TypeOfElement, new ContainerEventArgs<TElement>(added)));
		}


		/// <summary>
		/// Reports the removal of the element specified from this element up to the catalog. The removed element is marked as removed.
		/// </summary>
		/// <typeparam name="TElement">The type of the element removed.</typeparam>
		/// <param name="removed">The element removed.</param>
		internal void OnChildRemoved<TElement>(TElement removed)
			where TElement : DBElementBase
		{
			this.ReportContainedElementAction(ContainedElementActionKind.Removed, new ContainedElementActionEventArgs(removed.TypeOfElement, new ContainerEventArgs<TElement>(removed)));
			if(removed.ContainingElement == this)
			{
				removed.ContainingElement = null;
			}
		}


		/// <summary>
		/// Creates a list of child elements of this element, which sets the containing element of elements added to it and reports the
		/// additions and removals.
		/// </summary>
		/// <typeparam name="TElement">The type of the elements.</typeparam>
		internal CommandifiedList<TElement> CreateChildList<TElement>()
			where TElement : DBElementBase
		{
			return new ContainedElementList<TElement>(this, null);
		}


		/// <summary>
		/// Creates a list of child elements of this element, which sets the containing element of elements added to it. Additions and 
		/// removals are passed to the handler specified instead of being reported.
		/// </summary>
		/// <typeparam name="TElement">The type of the elements.</typeparam>
		/// <param name="addedRemovedHandler">The handler to call with an element added or removed.</param>
		internal CommandifiedList<TElement> CreateChildList<TElement>(Action<TElement> addedRemovedHandler)
			where TElement : DBElementBase
		{
			return new ContainedElementList<TElement>(this, addedRemovedHandler);
		}


		/// <summary>
		/// Writes the attributes every element has (custom properties are written as child element by WriteCustomProperties)
		/// </summary>
		internal void WriteBaseAttributes(XmlWriter writer)
		{
			writer.WriteOptionalAttributeString("CreatedByDesigner", this.CreatedByDesigner);
			writer.WriteOptionalAttributeString("MarkedForDeletion", this.MarkedForDeletion);
			writer.WriteOptionalAttributeString("OriginalName", this.OriginalName);
			writer.WriteOptionalAttributeString("IsChanged", this.IsChanged);
		}


		/// <summary>
		/// Reads the attributes written by WriteBaseAttributes.
		/// </summary>
		internal void ReadBaseAttributes(XmlReader reader)
		{
			this.CreatedByDesigner = reader.GetOptionalAttribute("CreatedByDesigner", s => XmlConvert.ToBoolean(s), false);
			_markedForDeletion.SetInitialValue(reader.GetOptionalAttribute("MarkedForDeletion", s => XmlConvert.ToBoolean(s), false));
			this.OriginalName = reader.GetOptionalAttribute("OriginalName", s => s, string.Empty);
			this.IsChanged = reader.GetOptionalAttribute("IsChanged", s => XmlConvert.ToBoolean(s), false);
		}


		/// <summary>
		/// Writes the custom properties, if any, as &lt;CustomProperties&gt; element with a &lt;Property Name Value/&gt; element per property.
		/// </summary>
		internal void WriteCustomProperties(XmlWriter writer)
		{
			if(this.CustomProperties.Count <= 0)
			{
				return;
			}
			writer.WriteStartElement("CustomProperties");
			XmlUtils.SerializeNameValuePairs(writer, this.CustomProperties, true, false, "Property");
			writer.WriteEndElement();
		}


		/// <summary>
		/// Reads the custom properties element the reader is positioned on.
		/// </summary>
		internal void ReadCustomProperties(XmlReader reader)
		{
			XmlUtils.DeserializeNameValuePairs(reader, this.CustomProperties, true);
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the custom properties of this element (name, value).
		/// </summary>
		public Dictionary<string, string> CustomProperties { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether this element was created in the designer and doesn't exist in the database yet.
		/// </summary>
		public bool CreatedByDesigner { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this element is marked for deletion: it's removed from the database with the next DDL
		/// SQL export.
		/// </summary>
		public bool MarkedForDeletion
		{
			get { return _markedForDeletion.MemberValue; }
			set { _markedForDeletion.MemberValue = value; }
		}

		/// <summary>
		/// Gets the name of this element in the database, before it was renamed. Empty if it wasn't renamed.
		/// </summary>
		public string OriginalName { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this element was renamed since it was last synced with the database.
		/// </summary>
		public bool IsRenamed
		{
			get { return !string.IsNullOrEmpty(this.OriginalName); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this element exists in the database and changed since it was last synced with the 
		/// database, so the change has to be exported as DDL SQL.
		/// </summary>
		internal bool IsChanged { get; set; }

		/// <summary>
		/// Marks this element as changed, if it exists in the database.
		/// </summary>
		internal void MarkAsChanged()
		{
			if(!this.CreatedByDesigner)
			{
				this.IsChanged = true;
			}
		}

		/// <summary>
		/// Gets the type of this element, as reported in contained element events.
		/// </summary>
		internal abstract ContainedElementType TypeOfElement { get; }

		/// <summary>
		/// Gets or sets the element which contains this element.
		/// </summary>
		internal DBElementBase ContainingElement { get; set; }
		#endregion


		#region Nested types
		/// <summary>
		/// List of child elements, which sets the containing element of the elements added and reports additions and removals.
		/// </summary>
		private class ContainedElementList<TElement> : CommandifiedList<TElement>
			where TElement : DBElementBase
		{
			private readonly DBElementBase _owner;
			private readonly Action<TElement> _addedRemovedHandler;

			public ContainedElementList(DBElementBase owner, Action<TElement> addedRemovedHandler) : base(true)
			{
				_owner = owner;
				_addedRemovedHandler = addedRemovedHandler;
			}

			protected override void OnAddingItemComplete(TElement item)
			{
				base.OnAddingItemComplete(item);
				if(_addedRemovedHandler == null)
				{
					_owner.OnChildAdded(item);
				}
				else
				{
					item.ContainingElement = _owner;
					_addedRemovedHandler(item);
				}
			}

			protected override void OnRemovingItemComplete(TElement item)
			{
				base.OnRemovingItemComplete(item);
				if(_addedRemovedHandler == null)
				{
					_owner.OnChildRemoved(item);
				}
				else
				{
					_addedRemovedHandler(item);
				}
			}
		}
		#endregion
	}
}
