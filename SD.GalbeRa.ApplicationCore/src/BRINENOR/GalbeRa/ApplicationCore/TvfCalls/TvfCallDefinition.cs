using System;
using System.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using System.Linq;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.Core.Attributes;

namespace SD.GalbeRa.ApplicationCore.TvfCalls
{
	/// <summary>
	/// Public class which defines a single TVF call for a project. 
	/// </summary>
	public class TvfCallDefinition : GroupableModelElement 
	{
		#region Class Member Declarations
		private CommandifiedMember<GroupableModelElement, GroupableModelElementChangeType> _returnElement;
		private bool _eventsBound;
		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public TvfCallDefinition() : this(string.Empty, string.Empty, null)
		{
		}

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">The name of the group.</param>
		/// <param name="name">The name.</param>
		/// <param name="returnElement">The return element</param>
		public TvfCallDefinition(string groupName, string name, GroupableModelElement returnElement)
			: base(groupName, name, FrameworkSettingTargetElementType.TvfCall, FrameworkSettingTargetElementType.TvfCallParameter)
		{
			this.InitClass(returnElement);
		}


		/// <summary>
		/// Creates the mapping object for this instance. This is used by the constructor of derived mapping objects.
		/// </summary>
		/// <param name="driverID">driverID for which the mapping is constructed.</param>
		/// <returns></returns>
		internal override GroupableModelElementMapping CreateMappingObjectForThisInstance(string driverID)
		{
			return new TvfCallMapping(this, driverID);
		}


		/// <summary>
		/// Serializes additional attributes for this object to the xmlwriter specified.
		/// </summary>
		/// <param name="serializer">Serializer to use.</param>
		protected override void SerializeAdditionalAttributes(ISerializer serializer)
		{
			base.SerializeAdditionalAttributes(serializer);

			// write reference to an element it returns, if set.
			if(this.ReturnElement != null)
			{
				// The full XML name is written rather than the object, and deserialization
				// resolves it back through the per-full-name lookups.
				serializer.Writer.WriteAttributeString("ReturnElement", this.ReturnElement.FullNameForXml);
			}
		}


		/// <summary>
		/// Deserializes additional attributes for this object from the xmlreader specified.
		/// </summary>
		/// <param name="reader">The reader reading attributes from</param>
		/// <param name="containingProject">project containg this element</param>
		protected override void DeserializeAdditionalAttributes(XmlReader reader, Project containingProject)
		{
			// Events are unbound first because _returnElement may be replaced below. Handlers left
			// on the old member would keep firing for it, and the new one would get none.
			this.UnbindEvents();
			base.DeserializeAdditionalAttributes(reader, containingProject);

			// read return element if set. This is a reference
			var returnElementName = reader.GetOptionalAttribute<string>("ReturnElement", s => s);
			if(!string.IsNullOrEmpty(returnElementName))
			{
				// search the element with the name returnElementName in the project
				var mappedReturnElement = containingProject.DeserializationTempData.EntityPerFullName.GetValue(returnElementName) as GroupableModelElement
											?? containingProject.DeserializationTempData.TypedViewPerFullName.GetValue(returnElementName);
				// A missing reference gives only a warning and leaves ReturnElement unchanged, so
				// the later validation reports it as an error.
				if(mappedReturnElement == null)
				{
					// not found. Report this as warning now as well
					var warning = new WarningMessage("TvfCallDefinition.DeserializeFromReader", "DZ0002", false, "Return element '{0}' wasn't found in the project. Ignored.", returnElementName);
					MessageManagerSingleton.GetInstance().DispatchMessage(warning);
				}
				if(mappedReturnElement != null)
				{
					// found
					_returnElement = new CommandifiedMember<GroupableModelElement, GroupableModelElementChangeType>("ReturnElement", GroupableModelElementChangeType.ReturnElement);
					this.ReturnElement = mappedReturnElement;
				}
			}
			// Runs on every path, found or not, so the events are bound again to whichever
			// _returnElement is now current.
			this.BindEvents();
		}
		

		/// <summary>
		/// Creates a fully initialized instance of a SourceLocationData object, which references the element represented
		/// by this GroupableModelElement.
		/// </summary>
		/// <returns></returns>
		public override SourceLocationData CreateSourceLocationDataObject() 
		{
			return new TvfCallDefinitionSourceLocationData(this);
		}


		/// <summary>
		/// Gets the name of the element for XML serialization purposes.
		/// </summary>
		/// <returns>Name of the element for xml serialization purposes</returns>
		protected internal override string GetElementNameForXml()
		{
			return "TvfCallDefinition";
		}


		/// <summary>
		/// Gets the name of the element for error reporting.
		/// </summary>
		/// <returns></returns>
		public override string GetElementNameForErrorReporting()
		{
			return "Table Valued Function";
		}


		/// <summary>
		/// Creates a new FieldElementElement for the name specified which has itself as the parent, the ContainingElement
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="targetField">The target field.</param>
		/// <param name="fieldType">Type of the field.</param>
		/// <returns></returns>
		/// <remarks>This forces the returned element to be of type TvfCallParameterDefinition </remarks>
		protected override FieldElement CreateFieldElement(string fieldName, SD.GalbeRa.DBDriverCore.IProjectElementFieldMapTargetElement targetField, IFieldType fieldType)
		{
			return new TvfCallParameterDefinition(this, fieldName, targetField, fieldType);
		}


		/// <summary>
		/// Binds the event handlers if they need to be bound. This is default implmentation.
		/// </summary>
		protected internal override void BindEventHandlers()
		{
			base.BindEventHandlers();
			this.BindEvents();
		}
		

		/// <summary>
		/// Unbinds the event handlers if they need to be unbound. This is default implmentation
		/// </summary>
		protected internal override void UnbindEventHandlers()
		{
			base.UnbindEventHandlers();
			this.UnbindEvents();
		}


		/// <summary>
		/// Handles a request for this type of object of a MarkElementAsChanged() request.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		protected override void HandleUnhandledMarkElementAsChanged(GroupableModelElementChangeType typeOfChange)
		{
			base.HandleUnhandledMarkElementAsChanged(typeOfChange);
			if(typeOfChange == GroupableModelElementChangeType.ReturnElement)
			{
				// This raises the property-changed notice for ReturnElement, which is the only
				// change type this class adds.
				this.OnPropertyChanged("ReturnElement");
			}
		}

		
		/// <summary>
		/// Validates this object by checking the property values of the object which have to be filled. It returns true if validation
		/// was successfull otherwise false. If the validation was unsuccessful AND silentValidation is false, the validator manager
		/// is used to fetch the correct validator object for the instance of this object and the failure is reported to the validator. 
		/// </summary>
		/// <param name="containingProject">project to which this element belongs</param>
		/// <param name="silentValidation">If true, validators aren't triggered, otherwise they are for each failure</param>
		/// <returns>true if successful, false otherwise</returns>
		protected internal override bool Validate(Project containingProject, bool silentValidation)
		{
			// base
			bool toReturn = base.Validate(containingProject, silentValidation);
			
			// do a check on the return element, it should be mapped. 
			if(this.ReturnElement == null)
			{
				toReturn = false;
				if(!silentValidation)
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The Table Valued Function '{0}' doesn't have a return element defined", FullName).AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", this.FullName),
							1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()), CorrectionActionType.None));
				}
			}
			else
			{
				// we have a return element. If the GroupUsage of the project is set to AsSeparateProjects, the group for both elements have to be the same.
				if((containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects) && this.GroupName != this.ReturnElement.GroupName)
				{
					toReturn = false;
					if(!silentValidation)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The Table Valued Function '{0}' is in group '{1}' but the return element '{2}' is in group '{3}'. This isn't allowed as the GroupUsage setting in the project properties is set to 'AsSeparateProjects'.", this.FullName, this.GroupName, this.ReturnElement.FullName, this.ReturnElement.GroupName).AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", this.FullName),
								1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()), CorrectionActionType.None));
					}
				}
				
				// if the return element isn't an entity and not a typed view, we have to log an error.
				if(!(this.ReturnElement is EntityDefinition) && !(this.ReturnElement is TypedViewDefinition))
				{
					toReturn = false;
					if(!silentValidation)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The Table Valued Function '{0}' returns elements of type '{1}' but Table Valued Function calls can only return Entity definitions or Typed View definitions.", this.FullName, this.ReturnElement.GetElementNameForErrorReporting()).AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", this.FullName),
								1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()), CorrectionActionType.None));
					}
				}

				// if the return element is an entity, check that it's not part of a hierarchy
				var returnElementAsEntity = this.ReturnElement as EntityDefinition;
				// Any inheritance type other than None fails here, even when the earlier type
				// check has already passed.
				if((returnElementAsEntity != null) && (returnElementAsEntity.InheritanceType != InheritanceHierarchyType.None))
				{
					toReturn = false;
					if(!silentValidation)
					{
						MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The Table Valued Function '{0}' returns elements of type '{1}' but '{1}' is in an inheritance hierarchy which isn't supported.", this.FullName, this.ReturnElement.FullName).AddCorrection(string.Format("Open '{0}' in its editor and manually correct the problem.", this.FullName),
								1, () => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.CreateSourceLocationDataObject()), CorrectionActionType.None));
					}
				}
			}
			return toReturn;
		}


		/// <summary>
		/// Binds the events to event handling methods.
		/// </summary>
		private void BindEvents()
		{
			// The _eventsBound flag makes binding idempotent, so BindEventHandlers and
			// DeserializeAdditionalAttributes can both call this without attaching the handlers
			// twice.
			if(!_eventsBound)
			{
				_returnElement.ValueChanged += _returnElement_ValueChanged;
				_returnElement.ValueElementRemoved += _returnElement_ValueElementRemoved;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events from event handling methods.
		/// </summary>
		private void UnbindEvents()
		{
			if(_eventsBound)
			{
				_returnElement.ValueChanged -= _returnElement_ValueChanged;
				_returnElement.ValueElementRemoved -= _returnElement_ValueElementRemoved;
				_eventsBound = false;
			}
		}


		#region Class Property Definitions
		/// <summary>
		/// Gets or sets the return element.
		/// </summary>
		[AllowInFilter(AttributeFlags.CanBeUsedInProjectConditionalExpressions)]
		public GroupableModelElement ReturnElement
		{
			get { return _returnElement.MemberValue; }
			set 
			{
				// The orphaned notice is sent before the value changes and the changed notice
				// after it. Both are sent only when the reference really differs, so assigning the
				// same element raises neither.
				var previousValue = _returnElement.MemberValue;
				if(previousValue != value)
				{
					EventRedispatcherSingleton.GetInstance().RedispatchTvfCallReturnElementMappingOrphaned(this, previousValue);
				}

				_returnElement.MemberValue = value;
				
				if(previousValue != value)
				{
					EventRedispatcherSingleton.GetInstance().RedispatchTvfCallReturnElementChanged(this, value);
				}
			}
		}


		/// <summary>
		/// Gets the new element factory func. This is called during deserialization to have the FieldRoot set the proper type for its new elements.
		/// </summary>
		protected internal override Func<FieldElement> DeserializationNewElementFactoryFunc
		{
			// The factory used during deserialization creates parameters without binding events.
			// The events are expected to be bound later through BindEventHandlers.
			get { return () => new TvfCallParameterDefinition(this, false); }
		}
		#endregion
		
		
		/// <summary>
		/// Inits this instance, to be called from the deserializing ctor
		/// </summary>
		/// <param name="returnElement">The return element.</param>
		private void InitClass(GroupableModelElement returnElement)
		{
			// Parameters are written under the Parameters XML element, and new fields created
			// through the field root are always TvfCallParameterDefinition instances.
			this.Fields.FieldRootNameForXml = "Parameters";
			this.Fields.NewElementFactoryFunc = () => new TvfCallParameterDefinition(this);
			_returnElement = new CommandifiedMember<GroupableModelElement, GroupableModelElementChangeType>("ReturnElement", GroupableModelElementChangeType.ReturnElement, returnElement);
		}


		/// <summary>
		/// Handles the ValueElementRemoved event of the _returnElement object
		/// </summary>
		/// <param name="sender">The source object of the event</param>
		/// <param name="e">Event data</param>
		void _returnElement_ValueElementRemoved(object sender, EventArgs e)
		{
			// Clearing the reference goes through the setter, so the orphaned and changed notices
			// are raised when the returned element is removed.
			this.ReturnElement = null;
		}

		/// <summary>
		/// Handles the ValueChanged event of the _returnElement object
		/// </summary>
		/// <param name="sender">The source object of the event</param>
		/// <param name="e">Event data</param>
		void _returnElement_ValueChanged(object sender, BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments.MemberChangedEventArgs<GroupableModelElementChangeType, GroupableModelElement> e)
		{
			// This forwards the change to the shared member handler, which then raises
			// HandleUnhandledMarkElementAsChanged with the ReturnElement change type.
			this._member_ValueChanged(sender, e);
		}
	}
}
