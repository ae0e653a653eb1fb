using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class defining a value type, a type which can be used in field definitions. Isn't per se a DB object, therefore it doesn't
	/// have an object of its own in a DDL object tree.
	/// </summary>
	public class ValueTypeDefinition : EntityBaseElement, IFieldType, INotifyPropertyChanged, INotifyAsChanged, IComparable
	{
		/// <summary>
		/// CTor
		/// </summary>
		public ValueTypeDefinition() : this(string.Empty, string.Empty)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of group.</param>
		/// <param name="name">New name of element</param>
		public ValueTypeDefinition(string groupName, string name) : base(groupName, name, FrameworkSettingTargetElementType.ValueType, FrameworkSettingTargetElementType.NormalField)
		{
		}


		/// <summary>
		/// Creates an object which can be used to request user interaction on the model element stored in this instance.
		/// </summary>
		/// <returns></returns>
		/// <remarks>Used when the element is validated</remarks>
		public override SourceLocationData CreateSourceLocationDataObject()
		{
			return new ValueTypeDefinitionSourceLocationData(this);
		}


		/// <summary>
		/// Signals the user that the element stored in this instance has changed a property
		/// </summary>
		/// <param name="typeOfChange">Type of the change that happens.</param>
		protected internal override void MarkElementAsChanged(GroupableModelElementChangeType typeOfChange)
		{
			base.MarkElementAsChanged(typeOfChange);

			// TypeName is derived from FullName, so it changes when either the group name or the
			// name changes. Bound views are notified under that property name.
			if((typeOfChange == GroupableModelElementChangeType.GroupName) || (typeOfChange == GroupableModelElementChangeType.Name))
			{
				// propagate event
				OnPropertyChanged("TypeName");
			}
		}
		

		/// <summary>
		/// Deserializes the object from reader passed in. Should be populated by Xml read from a file.
		/// </summary>
		/// <param name="reader">Reader to retrieve data from.</param>
		/// <param name="containingProject">Owning project.</param>
		/// <exception cref="ArgumentException">Thrown when the information retrieved from the reader isn't valid</exception>
		/// <remarks>Descendent classes will override this method</remarks>
		public override void DeserializeFromReader(XmlReader reader, Project containingProject)
		{
			// deserialize own data. 
			base.DeserializeFromReader(reader, containingProject);

			// put this instance into the deserialization temp area as a double reference could be made after
			// we're finished (we need all field types to do that). 
			containingProject.DeserializationTempData.ValueTypePerFullName.Add(this.FullNameForXml, this);
		}


		/// <summary>
		/// Returns the name for the element type for use in an Xml element.
		/// </summary>
		/// <returns></returns>
		protected internal override string GetElementNameForXml()
		{
			return "ValueTypeDefinition";
		}


		/// <summary>
		/// Returns the name for the element type for use in error dispatching
		/// </summary>
		/// <returns></returns>
		public override string GetElementNameForErrorReporting()
		{
			return "Value Type";
		}


		/// <summary>
		/// Validates the element stored in this instance. If invalid, a message is dispatched to the messaging system to signal the user
		/// what is wrong
		/// </summary>
		/// <param name="containingProject">Project used for the validation. Is used by passing it to the manager, and the property ContainingProject of
		/// the element. This is to be able to reuse instances in a different project or to be able to validate an instance more than once with different
		/// settings </param>
		/// <param name="silentValidation">if true, no messages are dispatched for invalid instances during validation.</param>
		/// <returns>true if valid, false otherwise.</returns>
		protected internal override bool Validate(Project containingProject, bool silentValidation)
		{
			bool toReturn = true;
			// A value type with no mappable fields is invalid. The false argument is passed as it
			// stands to GetAllMappableFields.
			if(GetAllMappableFields(false).Count() <= 0)
			{
				// an empty value type: no values. 
				toReturn = false;
				if(!silentValidation)
				{
					MessageManagerSingleton.GetInstance().DispatchMessage(new ErrorMessage(this.FullName, true, "The value type '{0}' has no fields.", this.FullName)
												.AddCorrection(string.Format("Open '{0}' in its editor and manually add one or more fields.", this.FullName), 1, () => { MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(CreateSourceLocationDataObject()); })
												.AddCorrection(string.Format("Remove '{0}' from the project", this.FullName), 2, () =>
																																			{
																																				// The correction returns true after the value type
																																				// is removed from the project in which it is
																																				// contained.
																																				ContainingProject.RemoveValueTypeDefinition(this);
																																				return true;
																																			}));
				}
			}
			// The base validation runs first and always runs, even when there are no fields, so
			// its messages are still sent. The result is valid only when both checks pass.
			return base.Validate(containingProject, silentValidation) && toReturn;
		}

		#region Interface implementation for IFieldType

		/// <summary>
		/// Used for interface IFieldType. Returns a kind of fieldType, as enum value. Predefined fieldtypes are simply convertings
		/// of the values in the enum to their specization. If the field isn't one of the predefined types, FieldType_ValueTypeDefinition
		/// is returned. 
		/// </summary>
		public FieldTypeKind KindOfType
		{
			get { return FieldTypeKind.ValueTypeDefinition; }
		}


		/// <summary>
		/// Interface implementation for IFieldType. Returns the typename as .net type as string so it's usable inside a template. Property is
		/// set after project has been deserialized.
		/// </summary>
		public string TypeName
		{
			get
			{
				// TypeName and FieldTypeForXml return the name forms of this element rather than a
				// .NET type name.
				return this.FullName;
			}
		}


		/// <summary>
		/// Interface implementation for IFieldType. Is used by some databindings to acquire proper names for datatypes.
		/// </summary>
		public string FieldTypeForXml
		{
			get
			{
				return this.FullNameForXml;
			}
		}


		/// <summary>
		/// Property for RepresentedType. Interface implementation for IFieldType
		/// </summary>
		public Type RepresentedType
		{
			get
			{
				// All value types report the same RepresentedType, so checks against
				// typeof(string) and similar types never match a value type.
				return typeof(ValueTypeDefinition);
			}
		}


		/// <summary>
		/// Property for DefaultLength. Interface implementation for IFieldType. Has no meaning, always 0.
		/// </summary>
		public int DefaultLength
		{
			// Value types have no length, precision or scale of their own, so all three defaults
			// are 0.
			get { return 0; }
		}


		/// <summary>
		/// Property for DefaultPrecision. Interface implementation for IFieldType. Has no meaning, always 0.
		/// </summary>
		public int DefaultPrecision
		{
			get { return 0; }
		}


		/// <summary>
		/// Property for DefaultScale. Interface implementation for IFieldType. Has no meaning, always 0.
		/// </summary>
		public int DefaultScale
		{
			get { return 0; }
		}
		#endregion

		
		/// <summary>
		/// Compares this instance to the entity passed in. 
		/// </summary>
		/// <param name="obj">Entity to compare to.</param>
		/// <returns>int less than zero if this.Name &lt; other.Name, 
		/// zero if this.Name == other.Name, or int greater than zero if this.Name > other.Name</returns>
		public int CompareTo(object obj)
		{
			var other = obj as IFieldType;
			if(other == null)
			{
				// Anything that is not an IFieldType, including null, sorts before this instance.
				return -1;
			}
			// The comparison uses the ToString text of both types with the current culture's
			// string rules.
			return this.ToString().CompareTo(other.ToString());
		}
	}
}
