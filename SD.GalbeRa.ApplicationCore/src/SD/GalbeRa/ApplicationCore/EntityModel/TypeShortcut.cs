using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.WorkBroker;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.Core.Xml;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures.EventArguments;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which represents a 'type' shortcut. This shortcut is bound to a .NET type (NOT a db type ;)). 
	/// </summary>
	public class TypeShortcut : IFieldType
	{
		#region Class Member Declarations
		private ValidatableMember<string, TypeShortcutChangeType> _shortcut;
		private CommandifiedMember<Type, TypeShortcutChangeType> _representedType;
		private readonly ErrorContainer _loggedErrors;
		private readonly EditableObjectDataContainer _editableObjectContainer;
		private bool _eventsBound, _deserializing, _isChanged;
		private readonly string _lastChangedProperty;
		private int _defaultLength, _defaultPrecision, _defaultScale;
		private Dictionary<string, TypeShortcutDefaults> _defaultValuesPerDriverID;
		#endregion


		/// <summary>
		/// Event which is raised when a property has been changed. 
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Event which is raised when a value of an element has been changed.
		/// </summary>
		public event MemberValueElementChangedHandler HasBeenChanged;
		/// <summary>
		/// Event raised when the element is removed.
		/// </summary>
		public event MemberValueElementRemovedHandler HasBeenRemoved;
		
		
		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public TypeShortcut() : this(string.Empty, null, false)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="shortcut">The shortcut.</param>
		/// <param name="representedType">The type this shortcut represents.</param>
		/// <param name="isSystemTypeShortcut">Flag whether this is a system type shortcut</param>
		public TypeShortcut(string shortcut, Type representedType, bool isSystemTypeShortcut)
		{
			// Create the member objects. 
			_loggedErrors = new ErrorContainer("This TypeShortcut has some invalid properties");
			_shortcut = new ValidatableMember<string, TypeShortcutChangeType>("Shortcut", TypeShortcutChangeType.Shortcut, _loggedErrors, shortcut);
			_representedType = new CommandifiedMember<Type, TypeShortcutChangeType>("RepresentedType", TypeShortcutChangeType.RepresentedType, _loggedErrors, representedType);
			_editableObjectContainer = new EditableObjectDataContainer(this);
			_lastChangedProperty = string.Empty;
			this.IsSystemTypeShortcut = isSystemTypeShortcut;
			ID = System.Guid.NewGuid();
			_defaultLength = 0;
			_defaultScale = 0;
			_defaultPrecision = 0;
			_isChanged = false;
			_defaultValuesPerDriverID = new Dictionary<string, TypeShortcutDefaults>();
			BindEvents();
		}
		#endregion


		#region Public IPersistenceInfoProvider methods
		/// <summary>
		/// Serializes this TypeShortcut to the writer specified.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		public void SerializeToWriter(ISerializer serializer)
		{
			// The element layout written here is what DeserializeFromReader reads back: the
			// Shortcut and Type attributes, the optional defaults, then an optional Defaults
			// element with one Default child per driver.
			serializer.Writer.WriteStartElement("TypeShortcut");
			serializer.Writer.WriteAttributeString("Shortcut", Shortcut);
			string typeName = RepresentedType.GetFullTypeName();
			// Types from SD.GalbeRa assemblies are written as "FullName, AssemblyName" without
			// version details. The loader strips ", Version..." from such names, so both forms
			// load.
			if(typeName.StartsWith("SD.GalbeRa"))
			{
				// don't use the assemblyqualified name to allow for version changes.
				typeName = string.Format("{0}, {1}", RepresentedType.FullName, RepresentedType.Assembly.GetName().Name);
			}
			serializer.Writer.WriteAttributeString("Type", typeName);

			// write the optional attributes : DefaultLength, DefaultPrecision, DefaultScale
			serializer.Writer.WriteOptionalAttributeString("DefaultLength", _defaultLength);
			serializer.Writer.WriteOptionalAttributeString("DefaultPrecision", _defaultPrecision);
			serializer.Writer.WriteOptionalAttributeString("DefaultScale", _defaultScale);
			if(_defaultValuesPerDriverID.Count > 0)
			{
				serializer.Writer.WriteStartElement("Defaults");	// <Defaults>
				// Entries are sorted by driver ID, then by value, so the same dictionary always
				// writes the same element order whatever order the entries were added in.
				foreach(KeyValuePair<string, TypeShortcutDefaults> defaultForDriver in _defaultValuesPerDriverID.OrderBy(x => x.Key, ApplicationUtils.GetNameOrderingComparer()).ThenBy(x => x.Value.Value, ApplicationUtils.GetNameOrderingComparer()))
				{
					serializer.Writer.WriteStartElement("Default");	// <Default>
					serializer.Writer.WriteAttributeString("DriverID", defaultForDriver.Key);
					serializer.Writer.WriteAttributeString("Value", defaultForDriver.Value.Value);
					// AlsoOnPkFields is given the default false and PreferredDbType the default
					// -1. These match the fallbacks DeserializeDefaults uses when the attribute is
					// absent.
					serializer.Writer.WriteOptionalAttributeString("AlsoOnPkFields", defaultForDriver.Value.AlsoOnPkFields, XmlConvert.ToString(defaultForDriver.Value.AlsoOnPkFields), false);
					serializer.Writer.WriteOptionalAttributeString("PreferredDbType", defaultForDriver.Value.PreferredDbType, XmlConvert.ToString(defaultForDriver.Value.PreferredDbType), -1);
					serializer.Writer.WriteEndElement();                // </Default>
				}
				serializer.Writer.WriteEndElement();                // </Defaults>
			}
			serializer.Writer.WriteEndElement();				// </TypeShortcut>
		}


		/// <summary>
		/// Deserializes this TypeShortcut from the reader specified
		/// </summary>
		/// <param name="reader">The reader.</param>
		/// <param name="typeConverterCoreTypes">Collection of core types from the type converter dlls loaded into the project</param>
		public void DeserializeFromReader(XmlReader reader, Dictionary<string, Type> typeConverterCoreTypes)
		{
			try
			{
				// While this flag is set, MarkElementAsChanged and SetIsChanged do nothing, so
				// loading raises no change events and sets no changed flag. The finally block
				// always clears it.
				_deserializing = true;
				// This also resets _eventsBound, so BindEvents at the end attaches the handlers to
				// the newly created members.
				UnbindEvents();

				string shortcut = reader.GetMandatoryAttribute("Shortcut");
				string typeName = reader.GetMandatoryAttribute("Type");
                Type representedType;
                // we have problems with the typename SqlGeometry/SqlGeography, as this type isn't available anywhere and it's better
                // to have the type converted into a system type as some areas can't deal with 'default type converters'.
                // So we special case these two types and convert them to byte[]s. The user can always change the type.
                try
                {
	                // The switch is on the shortcut name, not on the Type attribute. A shortcut
	                // called SqlGeometry or SqlGeography always maps to the DBDriverCore spatial
	                // type, whatever type was stored.
	                switch(shortcut)
	                {
		                case "SqlGeometry":
			                representedType = typeof(DBDriverCore.SpatialGeometry);
			                break;
		                case "SqlGeography":
			                representedType = typeof(DBDriverCore.SpatialGeography);
			                break;
		                default:
							var fullTypeName = typeName;
							if(fullTypeName.StartsWith("SD.GalbeRa"))
							{
								// The type name could have been persisted along with the assembly name. Older versions
								// persisted the assemblyqualified name. We want to ignore it to load all shortcuts which version
								// they were persisted. 
								int assemblyLocation = fullTypeName.IndexOf(", Version");
								// The result must be greater than zero, so a name that starts with
								// ", Version" is left as is. "A.B, Asm, Version=..., Culture=..."
								// becomes "A.B, Asm".
								if(assemblyLocation > 0)
								{
									fullTypeName = fullTypeName.Substring(0, assemblyLocation);
								}
							}
							representedType = Type.GetType(fullTypeName);
			                if(representedType == null)
			                {
				                // fall back to a lookup in the dictionary of type converter types, with the full assemblyqualified name specified.
				                representedType = typeConverterCoreTypes.GetValue(fullTypeName);
				                if(representedType == null)
				                {
					                // Thrown only so that the catch below handles this case the
					                // same way as a TypeLoadException from Type.GetType.
					                throw new TypeLoadException($"Type specification '{fullTypeName}' could not be loaded");
				                }
			                }
		                    break;
	                }
                }
                catch(TypeLoadException)
                {
	                // type couldn't be found, fall back to system.string
	                representedType = typeof(string);

					var warning = new WarningMessage(MessageSourceConstants.ProjectIO, "DZ0005", true,
						"The type shortcut '{0}' has been reverted to System.String, because its original type '{1}' wasn't found among the loadable TypeConverters nor the imported enum types. Are you missing a type converter / .typeimports file?", shortcut, typeName);
					warning.AddCorrection("If the error is type converter related: don't save the project, close the GalbeRa designer, and place the correct type converter into a reachable TypeConverter folder, then re-load the project.", 1, CorrectionActionType.None);
					warning.AddCorrection("If the error is enum/typeimports file related: don't save the project, close the GalbeRa designer, and place the correct .typeimports file into a reachable TypeConverter folder, then re-load the project.", 2, CorrectionActionType.None);
					warning.AddCorrection("If the TypeConverters folder isn't defined yet in the project properties: define the AdditionalTypeConverters property in the project properties, save the project, close the GalbeRa designer, and place the correct .typeimports file or type converter dll into the AdditionalTypeConverter folder specified, re-load the project and correct the TypeShortcut with the correctly loaded type.", 3, CorrectionActionType.None);
	                MessageManagerSingleton.GetInstance().DispatchMessage(warning);
				}

                _defaultLength = reader.GetOptionalAttribute("DefaultLength", s => System.Xml.XmlConvert.ToInt32(s), 0);
				_defaultPrecision = reader.GetOptionalAttribute("DefaultPrecision", s => System.Xml.XmlConvert.ToInt32(s), 0);
				_defaultScale = reader.GetOptionalAttribute("DefaultScale", s => System.Xml.XmlConvert.ToInt32(s), 0);
				// An empty element has no children, so no subtree is read and the per-driver
				// defaults stay as they are.
				if(!reader.IsEmptyElement)
				{
					using(XmlReader subtree = reader.GetSubtreeReader())
					{
						while(subtree.ReadNext())
						{
							switch(subtree.LocalName)
							{
								case "Defaults":
									DeserializeDefaults(subtree);
									break;
							}
						}
					}
				}

				// The members are recreated with the loaded values rather than assigned through
				// the properties.
				_shortcut = new ValidatableMember<string, TypeShortcutChangeType>("Shortcut", TypeShortcutChangeType.Shortcut, _loggedErrors, shortcut);
				_representedType = new CommandifiedMember<Type, TypeShortcutChangeType>("RepresentedType", TypeShortcutChangeType.RepresentedType, _loggedErrors, representedType);
				BindEvents();
			}
			finally
			{
				_deserializing = false;
			}
		}
		#endregion


		/// <summary>
		/// Gets the defaults for the driver ID.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		public TypeShortcutDefaults GetDefaultsForDriverID(string driverID)
		{
			// An unknown driver ID gives a fresh TypeShortcutDefaults that is not stored. An
			// existing entry is returned as the stored instance, not a copy.
			return _defaultValuesPerDriverID.GetValue(driverID) ?? new TypeShortcutDefaults();
		}


		#region Public class methods
		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override string ToString()
		{
			return ((IFieldType)this).TypeName;
		}


		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
		internal TypeShortcut Clone()
		{
			// The clone keeps the same ID and gets its own copies of the per-driver defaults. The
			// defaults are set through the properties, so SetIsChanged runs on the clone.
			return new TypeShortcut(this.Shortcut, this.RepresentedType, this.IsSystemTypeShortcut) { ID = this.ID, DefaultLength = this.DefaultLength, DefaultScale = this.DefaultScale, DefaultPrecision = this.DefaultPrecision, _defaultValuesPerDriverID = this.CloneDefaultValues()};
		}
		
		
		/// <summary>
		/// Sets the defaults for driver id.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <param name="alsoOnPkFields">if set to <c>true</c> [also on pk fields].</param>
		/// <param name="preferredDbType"></param>
		internal void SetDefaultsForDriverId(string driverID, string defaultValue, bool alsoOnPkFields, int preferredDbType)
		{
			// An empty value with a negative preferred db type is treated as "no defaults". The
			// entry is removed rather than stored, and later reads get a fresh instance.
			if(string.IsNullOrEmpty(defaultValue) && preferredDbType < 0)
			{
				_defaultValuesPerDriverID.Remove(driverID);
			}
			else
			{
				// When an entry already exists, this mutates the stored instance in place. Anyone
				// holding a reference from GetDefaultsForDriverID sees the new values.
				var defaults = GetDefaultsForDriverID(driverID);
				defaults.Value = defaultValue;
				defaults.AlsoOnPkFields = alsoOnPkFields;
				defaults.PreferredDbType = preferredDbType;

				_defaultValuesPerDriverID[driverID] = defaults;
			}
			// This raises only the TypeName PropertyChanged and HasBeenChanged. It does not set
			// _isChanged, so it creates no propagator work item.
			this.MarkElementAsChanged(TypeShortcutChangeType.DefaultValues);
		}


		/// <summary>
		/// Gets the change propagator work item this instance should send around, if any. If no work item is to be created, null is returned.
		/// </summary>
		/// <returns></returns>
		internal WorkItemBase GetChangePropagatorWorkItem()
		{
			// The flag is reset on read. Each batch of changes yields one work item, and later
			// calls return null until a property setter records another change.
			if(_isChanged)
			{
				_isChanged = false;
				return new TypeShortcutChangePropagator(this);
			}
			return null;
		}

		
		/// <summary>
		/// Sets the default values for all drivers.
		/// </summary>
		/// <param name="newValues">The new values.</param>
		internal void SetDefaultsPerDriver(Dictionary<string, TypeShortcutDefaults> newValues)
		{
			if(newValues == null)
			{
				// Null clears the current dictionary in place. Any other value replaces the
				// dictionary with a copy whose value instances are shared with newValues. Neither
				// path raises change events.
				_defaultValuesPerDriverID.Clear();
				return;
			}
			_defaultValuesPerDriverID = new Dictionary<string, TypeShortcutDefaults>(newValues);
		}


		/// <summary>
		/// Marks the element as removed, by raising the HasBeenRemoved event.
		/// </summary>
		internal void MarkAsRemoved()
		{
			HasBeenRemoved.RaiseEvent(this);
		}
		#endregion


		#region Class property Declarations
		/// <summary>
		/// Although this class is a FieldType, it isn't of a special kind. This property returns always FieldType.DotNetType 
		/// </summary>
		/// <value>FieldType.DotNetType</value>
		public FieldTypeKind KindOfType { get { return FieldTypeKind.DotNetType; } }

		/// <summary>
		/// Gets the name of the type. This is an user-friendly valid name for the type being a type shortcut 
		/// </summary>
		public string TypeName
		{
			get 
			{ 
				// For example, shortcut "int" with System.Int32 gives "int (System.Int32)". With
				// no type it gives "int (<null>)".
				string typeName = "<null>";
				if(this.RepresentedType != null)
				{
					typeName = this.RepresentedType.FullName;
				}
				return string.Format("{0} ({1})", this.Shortcut, typeName); 
			}
		}

		/// <summary>
		/// Gets the type of the field for writing the xml file.
		/// </summary>
		/// <value></value>
		public string FieldTypeForXml { get { return this.Shortcut; } }
		#endregion

		
		#region IDataErrorInfo Members
		/// <summary>
		/// Gets an error message indicating what is wrong with this object.
		/// </summary>
		/// <value></value>
		public string Error
		{
			get { return _loggedErrors.Error; }
		}

		/// <summary>Gets the <see cref="T:System.String"/> with the specified column name. 
		/// This property is read-only.</summary>
		/// <value></value>
		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}
		#endregion

		#region Construction Methods
		/// <summary>
		/// Begins the edit.
		/// </summary>
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}


		/// <summary>
		/// Cancels the edit.
		/// </summary>
		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}


		/// <summary>
		/// Ends the edit.
		/// </summary>
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}
		#endregion
		

		#region Interface implementations
		/// <summary>
		/// IComparable implementation which sorts TypeShortcuts by typename
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj)
		{
			var fieldType = (obj as IFieldType);
			if(fieldType == null)
			{
				// A null argument or one that is not an IFieldType compares as smaller than...
				// rather, this instance compares as smaller than it.
				return -1;
			}
			// Ordinal comparison of the TypeName strings, "Shortcut (FullName)".
			return string.Compare(this.ToString(), fieldType.ToString(), StringComparison.Ordinal);
		}

		#endregion


		#region Public properties
		/// <summary>
		/// Gets or sets the shortcut. This is the string to address this IFieldType in an ICodeElement for example.
		/// </summary>
		public string Shortcut
		{
			get { return this._shortcut.MemberValue; }
			set{ this._shortcut.MemberValue = value; }
		}

		/// <summary>
		/// Gets or sets the type this TypeShortcut represents. This is a valid .NET type. 
		/// </summary>
		public Type RepresentedType
		{
			get { return this._representedType.MemberValue; } 
			set{ _representedType.MemberValue = value; }
		}

		/// <summary>
		/// Gets the full name of the type this TypeShortcut represents. '&lt;None&gt;' if the represented type is null. 
		/// </summary>
		/// <value></value>
		public string RepresentedTypeFullName
		{
			get
			{ 
				string typeFullName = "<None>";
				if(this.RepresentedType != null)
				{
					typeFullName = this.RepresentedType.GetFullTypeName();
				}
				return typeFullName; 
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is a system type shortcut.
		/// </summary>
		public bool IsSystemTypeShortcut { get; private set;}


		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public System.Guid ID { get; internal set; }


		/// <summary>
		/// Sets the databinding container value. Used by the View when a TypeShortcut is added.
		/// </summary>
		/// <value>The databinding container.</value>
		internal IList DatabindingContainer
		{
			set { this._editableObjectContainer.DatabindingContainer = value; }
		}

		/// <summary>
		/// Sets the validator to use for the shortcut.
		/// </summary>
		public IValidator<string> ShortcutValidator
		{
			set { this._shortcut.ValidatorToUse = value; }
		}


		/// <summary>
		/// Gets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public bool IsValid
		{
			get { return this.Validate(); }
		}


		/// <summary>
		/// Gets the last name of the changed property.
		/// </summary>
		/// <value>The last name of the changed property.</value>
		public string LastChangedProperty
		{
			get { return _lastChangedProperty; }
		}


		/// <summary>
		/// Gets or sets the default length.
		/// </summary>
		/// <value>The default length.</value>
		public int DefaultLength
		{
			get { return _defaultLength; }
			set
			{
				// Values below -1 are dropped without error and the old value is kept. No
				// PropertyChanged is raised; only the changed flag is updated. The same applies to
				// DefaultPrecision and DefaultScale.
				if(value >= -1)
				{
					int oldValue = this._defaultLength;
					this._defaultLength = value;
					this.SetIsChanged(oldValue != value);
				}
			}
		}


		/// <summary>
		/// Gets or sets the default precision.
		/// </summary>
		/// <value>The default precision.</value>
		public int DefaultPrecision
		{
			get { return _defaultPrecision; }
			set
			{
				if(value >= -1)
				{
					int oldValue = this._defaultPrecision;
					this._defaultPrecision = value;
					this.SetIsChanged(oldValue != value);
				}
			}
		}


		/// <summary>
		/// Gets or sets the default scale.
		/// </summary>
		/// <value>The default scale.</value>
		public int DefaultScale
		{
			get { return _defaultScale; }
			set
			{
				if(value >= -1)
				{
					int oldValue = this._defaultScale;
					this._defaultScale = value;
					this.SetIsChanged(oldValue != value);
				}
			}
		}


		/// <summary>
		/// Gets the default values per driver ID.
		/// </summary>
		/// <value>The default values per driver ID.</value>
		public Dictionary<string, TypeShortcutDefaults> DefaultValuesPerDriverID
		{
			get { return _defaultValuesPerDriverID; }
		}
		#endregion


		#region Class protected methods and overrides
		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			this.PropertyChanged.RaiseEvent(this, propertyName);
		}
		#endregion


		#region Event binding/unbinding
		/// <summary>
		/// Method to bind events to event handling methods
		/// </summary>
		private void BindEvents()
		{
			if(!_eventsBound)
			{
				_shortcut.ValueChanged += this._member_ValueChanged<string>;
				_representedType.ValueChanged += this._member_ValueChanged<Type>;
				_eventsBound = true;
			}
		}


		/// <summary>
		/// Unbinds the events bound to event handling methods
		/// </summary>
		private void UnbindEvents()
		{
			if(_eventsBound)
			{
				_shortcut.ValueChanged -= this._member_ValueChanged<string>;
				_representedType.ValueChanged -= this._member_ValueChanged<Type>;
				_eventsBound = false;
			}
		}
		#endregion


		#region Class private methods and overrides

		/// <summary>
		/// Marks the is changed element.
		/// </summary>
		/// <param name="typeOfChange">Type of the change.</param>
		private void MarkElementAsChanged(TypeShortcutChangeType typeOfChange)
		{
			// Suppressed while loading, so reading a project raises no PropertyChanged or
			// HasBeenChanged.
			if(_deserializing) 
			{
				return;
			}
			switch(typeOfChange)
			{
				case TypeShortcutChangeType.Shortcut:
					OnPropertyChanged("Shortcut");
					break;
				case TypeShortcutChangeType.RepresentedType:
					OnPropertyChanged("RepresentedType");
					break;
			}
			// TypeName is built from Shortcut and RepresentedType, so it is reported for every
			// change type.
			OnPropertyChanged("TypeName");
			HasBeenChanged.RaiseEvent(this);
		}
		

		/// <summary>
		/// Validates this instance.
		/// </summary>
		/// <returns>true if this instance is valid, false otherwise</returns>
		private bool Validate()
		{
			bool allPropertiesAreValid = true;

			// Mandatory fields are : Shortcut and RepresentedType
			if(this.RepresentedType == null)
			{
				allPropertiesAreValid = false;
				_loggedErrors.SetPropertyError("RepresentedType", "RepresentedType can't be null");
			}
			// This result is combined with &= so all checks run and every error is logged, not
			// only the first one.
			allPropertiesAreValid &= _shortcut.MemberValue.Validate(_shortcut.MemberValue, _shortcut.ValidatorToUse, true, false, "Shortcut", _loggedErrors, false);

			// -1 is allowed for length, precision and scale.
			allPropertiesAreValid &= _defaultLength >= -1;
			allPropertiesAreValid &= _defaultPrecision >= -1;
			allPropertiesAreValid &= _defaultScale >= -1;
			// The check applies only when both values are non-negative. Precision 5 with scale 7
			// fails; precision -1 with scale 7 passes.
			if((_defaultPrecision >= 0) && (_defaultScale >= 0))
			{
				if(_defaultPrecision < _defaultScale)
				{
					allPropertiesAreValid = false;
					_loggedErrors.SetPropertyError("DefaultPrecision", "Precision can't be smaller than scale");
				}
			}

			return allPropertiesAreValid;
		}



		/// <summary>
		/// Deserializes this instance from the reader specified
		/// </summary>
		/// <param name="reader">The reader data is read from.</param>
		private void DeserializeDefaults(XmlReader reader)
		{
			using(XmlReader subtree = reader.GetSubtreeReader())
			{
				while(subtree.ReadNext())
				{
					// Dictionary.Add throws on a duplicate DriverID. Entries are added to the
					// existing dictionary, which is not cleared first.
					_defaultValuesPerDriverID.Add(subtree.GetMandatoryAttribute("DriverID"), new TypeShortcutDefaults()
					{
						Value = subtree.GetMandatoryAttribute("Value"),
						AlsoOnPkFields = subtree.GetOptionalAttribute("AlsoOnPkFields", s => XmlConvert.ToBoolean(s), false),
						PreferredDbType = subtree.GetOptionalAttribute("PreferredDbType", s => XmlConvert.ToInt32(s), -1),
					});
				}
			}
		}


		/// <summary>
		/// Handles the ValueChanged event of the members
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="MemberChangedEventArgs&lt;TypeShortcutChangeType, T&gt;"/> instance containing the event data.</param>
		private void _member_ValueChanged<T>(object sender, MemberChangedEventArgs<TypeShortcutChangeType, T> e) 
		{
			MarkElementAsChanged(e.TypeOfChange);
		}
		

		/// <summary>
		/// Sets the is changed flag to the new value specified. 
		/// </summary>
		/// <param name="newValue">if set to <c>true</c> [new value].</param>
		private void SetIsChanged(bool newValue)
		{
			// System type shortcuts and loading never set the flag, so they never produce a change
			// propagator work item. The flag is OR-ed, so once true it stays true until
			// GetChangePropagatorWorkItem resets it.
			if(_deserializing || this.IsSystemTypeShortcut)
			{
				return;
			}
			_isChanged |= newValue;
		}
		

		/// <summary>
		/// Clones the default values.
		/// </summary>
		/// <returns></returns>
		private Dictionary<string, TypeShortcutDefaults> CloneDefaultValues()
		{
			var toReturn = new Dictionary<string, TypeShortcutDefaults>();
			foreach(var driverDefaults in _defaultValuesPerDriverID)
			{
				// Each defaults instance is cloned, so edits on the copy don't reach the original.
				toReturn.Add(driverDefaults.Key, driverDefaults.Value.Clone());
			}
			return toReturn;
		}
		#endregion
	}
}
