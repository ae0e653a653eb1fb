using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.ApplicationCore.Configuration;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.BCLExtensions.SystemRelated;


namespace SD.GalbeRa.ApplicationCore.EntityModel.TypedLists
{
	/// <summary>
	/// List of all <see cref="TypedListDefinition"/> instances used in a project. 
	/// </summary>
	public partial class TypedListDefinitionList : CommandifiedList<TypedListDefinition>, ISerializableToXml
	{
		/// <summary> Event which is raised when any child TypedListDefinition instance has changed.</summary>
		public event EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>> TypedListDefinitionChanged;
		private bool _deserializing;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypedListDefinitionList"/> class.
		/// </summary>
		public TypedListDefinitionList()
			: base(true)
		{
		}


		/// <summary>
		/// Serializes this instance's relevant information with the currently set <see cref="SerializerBase.Writer"/> which should
		/// be a valid XmlWriter.
		/// </summary>
		/// <param name="serializer">The serializer invoking this method.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			if (this.Count <= 0)
			{
				return;
			}

			serializer.Writer.WriteStartElement("TypedListDefinitions");
			foreach (TypedListDefinition tl in this.OrderBy(tl => tl.FullName, ApplicationUtils.GetNameOrderingComparer()))
			{
				tl.SerializeToWriter(serializer);
			}
			serializer.Writer.WriteEndElement();
		}


		/// <summary>
		/// Deserializes this instance's relevant information with the currently set <see cref="SerializerBase.Reader"/> which should
		/// be a valid XmlReader.
		/// </summary>
		/// <param name="reader">The reader with the input.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <remarks>Upon entry of this method, the reader should be positioned at the start of the element. Upon exit of this method,
		/// the reader should be positioned AT THE LAST CHILD ELEMENT (or the element itself if there were no children).
		/// </remarks>
		internal void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			try
			{
				this._deserializing = true;
				this.SuppressEvents = true;
				reader.PrepareReaderForFirstRead();
				using(XmlReader subtreeReader = reader.GetSubtreeReader())
				{
					while(subtreeReader.ReadNext())
					{
						// typed list definition.
						TypedListDefinition tlToAdd = new TypedListDefinition(string.Empty, string.Empty, containingProject);
						tlToAdd.DeserializeFromReader(subtreeReader);
						tlToAdd.CreateValidators(containingProject);
						tlToAdd.PropagateValidatorsToLoadedObjects();
						this.Add(tlToAdd);
					}
				}
			}
			finally
			{
				this.SuppressEvents = false;
				this._deserializing = false;
			}
		}

		
		/// <summary>
		/// Removes the typed list definition
		/// </summary>
		/// <param name="toRemove">To remove.</param>
		public void RemoveTypedListDefinition(TypedListDefinition toRemove)
		{
			if(!DesignerEventController.OnTypedListBeforeDelete(toRemove))
			{
				return;
			}
			this.Remove(toRemove);
			DesignerEventController.OnTypedListAfterDelete(toRemove);
		}


		/// <summary>
		/// Gets all the typed lists in the project organized by group name, including alpha ordering of the typed lists in each group.
		/// </summary>
		/// <returns>All the typed lists ordered by group name and typed list name</returns>
		internal IEnumerable<IGrouping<string, TypedListDefinition>> GetAllTypedListsByGroupName()
		{
			return from tl in this.OrderBy(tl => tl.Name)
					group tl by tl.GroupName into g
					select g;
		}


		/// <summary>
		/// Validates the TypedListDefinition instances.
		/// </summary>
		/// <param name="containingProject">The containing project.</param>
		/// <returns>
		/// True if all typed list definitions' definition is valid, false otherwise
		/// </returns>
		internal bool Validate(Project containingProject)
		{
			// execute validation for all typed list definitions so they generate their validation messages
			bool toReturn = true;
			List<TypedListDefinition> typedLists = this.ToListSafe();
			foreach(TypedListDefinition typedListToValidate in typedLists)
			{
				toReturn &= typedListToValidate.Validate();
			}

			// additional validation which only takes place if the project is single group only.
			if(containingProject.Properties.GroupUsage == GroupUsageType.AsVisualGroupingMechanism)
			{
				foreach(var duplicatedNameTLs in typedLists.GroupBy(v => v.Name).Where(g => g.Count() > 1))
				{
					toReturn = false;
					string name = duplicatedNameTLs.Key;
					int correctionNumber = 1;
					ErrorMessage wrongNameTL = new ErrorMessage("The name '{0}'", true, "The name '{0}' is used by multiple typed lists across different groups. This isn't allowed as the project's GroupUsage setting is set to 'AsVisualGroupingMechanism'.", name);
					foreach (TypedListDefinition involvedElement in duplicatedNameTLs)
					{
						TypedListDefinition involvedElementTmpVariable = involvedElement;
						wrongNameTL.AddCorrection(string.Format("Open '{0}' in its editor and manually correct the name into a unique name.", involvedElementTmpVariable.FullName), correctionNumber++,
							() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new TypedListDefinitionSourceLocationData(involvedElementTmpVariable)), CorrectionActionType.None);
					}
					MessageManagerSingleton.GetInstance().DispatchMessage(wrongNameTL);
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Called when an item will be added to the list
		/// </summary>
		/// <param name="item">The item being added.</param>
		protected override void OnAddingItem(TypedListDefinition item)
		{
			item.TypedListChanged += new EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>>(this._typedListDefinition_EntityElementChanged);
			item.BindEvents();
			base.OnAddingItem(item);
		}


		/// <summary>
		/// Called when the list is being cleared
		/// </summary>
		protected override void OnClearing()
		{
			foreach(TypedListDefinition element in this)
			{
				element.TypedListChanged -= new EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>>(this._typedListDefinition_EntityElementChanged);
				element.UnbindEvents();
			}
			base.OnClearing();
		}


		/// <summary>
		/// Called when an item will be removed from the list
		/// </summary>
		/// <param name="item">The item being removed.</param>
		protected override void OnRemovingItem(TypedListDefinition item)
		{
			item.TypedListChanged -= new EventHandler<ElementChangedEventArgs<TypedListChangeType, TypedListDefinition>>(this._typedListDefinition_EntityElementChanged);
			item.UnbindEvents();
			base.OnRemovingItem(item);
		}

		
		/// <summary>
		/// Handles the TypedListChanged event of the TypedListDefinition instance.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="ElementChangedEventArgs{TypedListChangeType, TypedListDefinition}" /> instance containing the event data.</param>
		private void _typedListDefinition_EntityElementChanged(object sender, ElementChangedEventArgs<TypedListChangeType, TypedListDefinition> e)
		{
			if(!this._deserializing)
			{
				this.TypedListDefinitionChanged.RaiseEvent(sender, e);
			}
		}


		/// <summary>
		/// Updates the output setting values containers with defaults.
		/// </summary>
		/// <param name="defaultsContainer">The defaults container.</param>
		internal void UpdateOutputSettingValuesContainersWithDefaults(OutputSettingValuesContainer defaultsContainer)
		{
			foreach(TypedListDefinition tl in this)
			{
				tl.UpdateOutputSettingValuesContainersWithDefaults(defaultsContainer);
			}
		}
	}
}
