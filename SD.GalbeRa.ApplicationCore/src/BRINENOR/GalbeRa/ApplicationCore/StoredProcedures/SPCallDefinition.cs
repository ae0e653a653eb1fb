using System;
using System.Runtime.Serialization;
using System.Data;
using System.Globalization;
using BRINENOR.GalbeRa.DBDriverCore;

namespace BRINENOR.GalbeRa.ApplicationCore.StoredProcedures
{
	/// <summary>
	/// Definition of a Stored Procedure call in the project
	/// </summary>
	[Serializable]
	public class SPCallDefinition : ISerializable, IProjectElement
	{
		#region Members
		#region Class Member Declarations
		private string _name;
		private IDBStoredProcedure _targetStoredProcedure;
		private SPCallParameterCollection _parameters;
		private CustomProperties _customProperties;
		private ElementVersion _version;

		[NonSerialized]
		private SPCallContainer _container;
		[NonSerialized]
		private bool _isChanged;
		[NonSerialized]
		private object _tag;
		#endregion

		#region Event triggers
		/// <summary> triggered when something in the SP call definition has changed.</summary>
		public event ChangeSignalEventHandler SPCallDefinitionChanged;
		/// <summary> triggered when the SP call definition is marked for deletion</summary>
		public event System.EventHandler SPCallMarkedForDeletion;
		/// <summary> triggered when the element is marked for deletion</summary>
		public event System.EventHandler ElementMarkedForDeletion;
		#endregion
		#endregion

		#region Class Property Definitions
		/// <summary>
		/// Gets a version identifier for this element
		/// </summary>
		public ElementVersion Version
		{
			get { return _version; }
		}

		/// <summary>
		/// Gets the type of element
		/// </summary>
		public ProjectElementType TypeOfElement
		{
			get 
			{ 
				// Any resultset makes this a retrieval call; zero resultsets mean an action call.
				// Throws if no target stored procedure is set.
				if(_targetStoredProcedure.AmountResultsets > 0)
				{
					return ProjectElementType.RetrievalSPCall;
				}
				else
				{
					return ProjectElementType.ActionSPCall;
				}
			}
		}


		/// <summary>
		/// Tag field, null until set
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public object Tag
		{
			set { _tag = value; }
			get { return _tag; }
		}

		/// <summary>
		/// Flag indicating wether the definition is changed and thus requires persistence
		/// </summary>
		public bool IsChanged
		{
		    get { return this._isChanged; }
			set { this._isChanged = value; }
		}

		/// <summary>
		/// Sets the container of this SP call definition. Internal use only
		/// </summary>
		internal SPCallContainer Container
		{
			set { _container = value; }
		}

		/// <summary>
		/// gets the amount of resultsets in the targeted SP call. 
		/// </summary>
		public int AmountResultsets
		{
			get { return _targetStoredProcedure.AmountResultsets; }
		}

		/// <summary> Contains the parameters for this SP Call</summary>
		public SPCallParameterCollection Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets or sets the name of this SP Call definition. This must only be set already
		/// BEFORE the SP Call is added to the container.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set 
			{
				_name = value;
				// Every rename raises SPCallCore, so rename only before adding to the container,
				// which doesn't re-key on this change.
				MarkSPCallDefinitionAsChanged(ObjectChangeType.SPCallCore);
			}
		}

		/// <summary> The target stored procedure is the actual sp managed by the server we're targeting. We'll add
		/// information by the users to this SPCallDefinition object to modify the name and include parameter conversions.
		/// </summary>
		public IDBStoredProcedure TargetStoredProcedure
		{
			get { return this._targetStoredProcedure; }
			set { _targetStoredProcedure = value; }
		}

		/// <summary> list of custom properties for this SP call. A custom property is a xml element given a name, type and value. By default
		/// it's string. Custom properties can be used to tweak generation, which can then use the custom property value instead of the current
		/// value. These tweaks are user defined.
		/// </summary>
		public CustomProperties CustomProperties
		{
			get { return this._customProperties; }
		}

		#region IProjectElement Members

		/// <summary>
		/// Gets the name of the SP call definition
		/// </summary>
		public string ElementName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the name of the stored procedure the SP call definition is mapped upon
		/// </summary>
		public string ElementTargetName
		{
			get 
			{ 
				if(_targetStoredProcedure != null)
				{
					// Yields "owner.procedure", the schema owner qualified name of the target.
					return _targetStoredProcedure.ContainingSchema.SchemaOwner +"."+_targetStoredProcedure.StoredProcedureName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		#endregion
		#endregion

		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">Name of the SP Call to define</param>
		/// <param name="targetStoredProcedure">The SP which should be called by this SP Call definition. If the
		/// sp has resultsets, the call will be recognized as retrieval SP call.</param>
		/// <param name="properties">the project properties</param>
		/// <exception cref="ArgumentNullException">Thrown when targetStoredProcedure is null</exception>
		public SPCallDefinition(string name, IDBStoredProcedure targetStoredProcedure, ProjectProperties properties)
		{
			_tag = null;
			_name = name;
			_targetStoredProcedure = targetStoredProcedure;
			_parameters = new SPCallParameterCollection(this);
			_customProperties = new CustomProperties();
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			this._container = null;
			// create a version for this element
			_version = new ElementVersion();

			// add custom properties with default properties, if requested. We do this based upon the
			// custom properties which are available in the underlying IDBStoredProcedure.
			if(properties.RetrieveDBCustomProperties)
			{
				// Copies the database-level custom properties as defaults, only when the project
				// asks for them.
				foreach(System.Collections.DictionaryEntry entryPair in this._targetStoredProcedure.CustomProperties)
				{
					_customProperties.Add(entryPair.Key, entryPair.Value);
				}
			}

			// add parameters
			PopulateParameters(properties);

			// hook event on stored procedure target
			targetStoredProcedure.StoredProcedureChanged += new EventHandler(TargetStoredProcedure_StoredProcedureChanged);

			// A newly built definition hasn't been persisted yet, so it starts flagged as changed.
			this._isChanged = true;
		}


		/// <summary>
		/// CTor used for deserialization
		/// </summary>
		/// <param name="info">SerializationInfo object</param>
		/// <param name="context">StreamingContext object</param>
		private SPCallDefinition(SerializationInfo info, StreamingContext context)
		{
			_tag = null;

			_parameters = (SPCallParameterCollection)info.GetValue("_parameters", typeof(SPCallParameterCollection));
			_targetStoredProcedure = (IDBStoredProcedure)info.GetValue("_targetStoredProcedure", typeof(IDBStoredProcedure));
			_name = info.GetString("_name");
			// Older project files may lack _customProperties or _version, so missing values fall
			// back to fresh instances.
			_customProperties = (CustomProperties)GeneralUtils.InfoGetValue(info, "_customProperties", typeof(CustomProperties));
			if(_customProperties == null)
			{
				_customProperties = new CustomProperties();
			}
			
			_customProperties.ContentChanged += new EventHandler(_customProperties_ContentChanged);
			_version = (ElementVersion)GeneralUtils.InfoGetValue(info, "_version", typeof(ElementVersion));
			if(_version == null)
			{
				_version = new ElementVersion();
			}

			// The target stored procedure is read from the stream and must be non-null, otherwise
			// hooking its event throws.
			_targetStoredProcedure.StoredProcedureChanged += new EventHandler(TargetStoredProcedure_StoredProcedureChanged);
			// A freshly loaded definition matches its persisted state, so it starts unchanged.
			this._isChanged = false;
		}


		/// <summary>
		/// PostDeserializationLogic, called after the object was deserialized.
		/// </summary>
		internal void PostDeserializationLogic()
		{
			// Must be called after deserialization completes, because the parameter collection's
			// items aren't guaranteed to be fully deserialized inside the constructor.
			for(int i = 0; i < _parameters.Count; i++)
			{
				_parameters[i].SPCallParameterDefinitionChanged += new EventHandler(OnSPCallParameterDefinitionChanged);
			}
		}
		#endregion
		
		#region ISerializable Members
		/// <summary>
		/// Used for serialization
		/// </summary>
		/// <param name="info">SerializationInfo object</param>
		/// <param name="context">StreamingContext object</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("_parameters", _parameters, typeof(SPCallParameterCollection));
			info.AddValue("_targetStoredProcedure", _targetStoredProcedure, typeof(IDBStoredProcedure));
			info.AddValue("_name", _name);
			info.AddValue("_customProperties", _customProperties, typeof(CustomProperties));
			// Serializing counts as persisting, so the changed flag is reset here even though this
			// method otherwise only reads state.
			info.AddValue("_version", _version);
			// make sure it's been flagged as unchanged
			_isChanged = false;
		}
		#endregion

		#region Class Member methods

		/// <summary>
		/// Marks the sp call defnition as deleted. Removes event handlers. Called by SPCallContainer in RemoveItem.
		/// </summary>
		public void MarkSPCallDefinitionAsDeleted()
		{
			// Unhooks from the target procedure so a removed definition no longer reacts to its
			// changes or stays reachable through that event.
			this.TargetStoredProcedure.StoredProcedureChanged -= new EventHandler(this.TargetStoredProcedure_StoredProcedureChanged);		
			
			if(SPCallMarkedForDeletion!=null)
			{
				// Fire event
				SPCallMarkedForDeletion(this, new EventArgs());
			}
			if(ElementMarkedForDeletion != null)
			{
				ElementMarkedForDeletion(this, new EventArgs());
			}
		}

		/// <summary>
		/// Creates a new SPCallParameterCollection for this SPCallDefinition
		/// </summary>
		internal void ReaddNewParameterCollection()
		{
			// Clearing before replacing leaves the old collection empty for anyone still holding
			// it; the new collection is empty, ready for PopulateParameters.
			_parameters.Clear();
			_parameters = null;
			_parameters = new SPCallParameterCollection(this);
		}
		
		
		/// <summary>
		/// Marks the SP Call Definition as changed and fires an event when there are subscribers.
		/// </summary>
		/// <param name="typeOfChange">The type of change.</param>
		internal void MarkSPCallDefinitionAsChanged(ObjectChangeType typeOfChange)
		{
			// update the version identifier
			_version.MarkAsChanged();

			// _isChanged is only set when someone subscribes to SPCallDefinitionChanged, yet the
			// version is bumped either way; without subscribers the flag keeps its previous value.
			if (this.SPCallDefinitionChanged != null)
			{
				this._isChanged = true;
				SPCallDefinitionChanged(this, new ChangeSignalEventArgs(typeOfChange));
			}
		}


		/// <summary>
		/// Validates the parameter name. Does not check the 'available length' 
		/// </summary>
		/// <param name="nameToValidate">Name to validate</param>
		/// <param name="errorMessage">Error message noting why nameToValidate isn't valid when false is returned</param>
		/// <param name="clsCompliantVersion">name used instead if method returns false</param>
		/// <returns>true if the nameToValidate is valid and can be used as a name in the project, otherwise false. If false
		/// is returned, the errorMessage parameter contains the reason why the name isn't valid</returns>
		public bool ValidateParameterName(string nameToValidate, ref string errorMessage, ref string clsCompliantVersion)
		{
			// Requires the container to be set and attached to a project; before the call is added
			// to a container this overload throws a NullReferenceException.
			return this.ValidateParameterName(nameToValidate, ref errorMessage, ref clsCompliantVersion, _container.ContainingProject.Properties);
		}
		
		
		
		/// <summary>
		/// Validates the parameter name. Does not check the 'available length' 
		/// </summary>
		/// <param name="nameToValidate">Name to validate</param>
		/// <param name="errorMessage">Error message noting why nameToValidate isn't valid</param>
		/// <param name="clsCompliantVersion">CLS compliant version of this name. When false is returned, this name can be used to replace the input name</param>
		/// <param name="properties">the project properties</param>
		public bool ValidateParameterName(string nameToValidate, ref string errorMessage, ref string clsCompliantVersion, ProjectProperties properties)
		{
			bool toReturn = true;
			try
			{
				// 1: CLS compliancy: make CLS compliant name out of the nameToValidate
				string nameToValidateNoPlaceholder = nameToValidate.Replace("@", "");
				clsCompliantVersion = GeneralUtils.MakeCLSCompliantName(nameToValidateNoPlaceholder, false, 
					(properties.MakeElementNamePascalCasing && properties.EnforcePascalCasingAlways), properties.RemoveUnderscoresFromElementName);
				string clsCompliantVersionLower = clsCompliantVersion.ToLower(System.Globalization.CultureInfo.InvariantCulture);
				// A name is rejected whenever making it CLS compliant alters more than its casing;
				// e.g. "@OrderId" passes because only the '@' placeholder is stripped first, while
				// "Order Id" fails.
				if(clsCompliantVersion.ToLower(System.Globalization.CultureInfo.InvariantCulture) != nameToValidateNoPlaceholder.ToLower(System.Globalization.CultureInfo.InvariantCulture))
				{
					toReturn = false;
					errorMessage = "The name is not CLS compliant and/or is not usable as an identifier.";
				}
				else
				{ 
					// 2: check the already present parameters in the parameters collection. Check
					// the CLS compliant version with the available parameters, case insensitive check is used.
					bool namePresent = false;
					foreach(SPCallParameterDefinition parameterDef in this._parameters)
					{
						// Comparison is case-insensitive with invariant culture, so "orderid"
						// clashes with an existing "OrderId". All parameters are scanned, with no
						// early exit.
						namePresent |= (parameterDef.ParameterName.ToLower(System.Globalization.CultureInfo.InvariantCulture) == clsCompliantVersionLower);
					}

					if(namePresent)
					{
						toReturn = false;
						errorMessage = "There is already a field defined with this name present in the Entity.";
					}
				}
			}
			catch
			{
				errorMessage = "The name is not a valid name for a parameter definition.";
				toReturn = false;
			}
			return toReturn;
		}
		

		/// <summary>
		/// Populates the parameters with the target stored procedure. This method assumes the parameters are empty
		/// </summary>
		/// <exception cref="System.ArgumentNullException">Thrown when the target stored procedure is null</exception>
		/// <param name="properties">the project properties</param>
		internal void PopulateParameters(ProjectProperties properties)
		{
			if(_targetStoredProcedure == null)
			{
				throw new ArgumentNullException("TargetStoredProcedure", "Specified target stored procedure can't be null");
			}
			
			// Populating twice would duplicate every parameter, so a non-empty collection is
			// refused; call ReaddNewParameterCollection first to repopulate.
			if(this._parameters.Count > 0)
			{
				throw new InvalidOperationException("This SP Call definition is already populated.");
			}

			// transform the stored procedure parameters into project parameters using the name as the definition name
			// Make sure the name chosen is a .NET compliant identifier.
			for(int i = 0; i < _targetStoredProcedure.Parameters.Count; i++)
			{
				IDBStoredProcedureParameter param = (IDBStoredProcedureParameter)_targetStoredProcedure.Parameters.GetByIndex(i);

				// CLS compliancy: make CLS compliant name out of the name of the parameter
				string errorMessage = string.Empty, clsCompliantVersion = string.Empty;
				// Pascal casing here depends only on MakeElementNamePascalCasing, whereas
				// ValidateParameterName also requires EnforcePascalCasingAlways; validation still
				// passes because its comparison ignores case.
				string nameToUse = GeneralUtils.MakeCLSCompliantName(param.ParameterName, false, properties.MakeElementNamePascalCasing, 
					properties.RemoveUnderscoresFromElementName);
				// The loop always ends because each '_' yields a name that differs from all
				// existing parameter names; e.g. if "Id" is taken, "Id_" is tried next, then
				// "Id__". Validation compares the CLS-compliant form of the candidate, so when
				// underscores are removed from names a numeric suffix is appended instead.
				string baseNameToUse = nameToUse;
				int suffix = 1;
				while(!ValidateParameterName(nameToUse, ref errorMessage, ref clsCompliantVersion, properties))
				{
					if(properties.RemoveUnderscoresFromElementName)
					{
						// Keep on appending a number until the name is valid
						nameToUse = baseNameToUse + suffix.ToString(CultureInfo.InvariantCulture);
						suffix++;
					}
					else
					{
						// Keep on appending '_' until the name is valid
						nameToUse += "_";
					}
				}
				// name ok, use that name.
				SPCallParameterDefinition newParam = new SPCallParameterDefinition(param, i, nameToUse);
				// Parameters are inserted at the same index as in the target procedure, so
				// parameter order follows the stored procedure's order.
				_parameters.Insert(i, newParam);
				// Handlers are hooked here for new definitions; deserialized definitions get them
				// via PostDeserializationLogic instead, since events aren't restored by the
				// deserialization constructor.
				newParam.SPCallParameterDefinitionChanged += new EventHandler(OnSPCallParameterDefinitionChanged);
			}
		}
		#endregion

		#region Class Event handlers

		/// <summary>
		/// triggered when the parameter definition is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnSPCallParameterDefinitionChanged(object sender, EventArgs e)
		{
			MarkSPCallDefinitionAsChanged(ObjectChangeType.SPCallParameters);
		}
		
		
		/// <summary>
		/// triggered when the target stored procedure has changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void TargetStoredProcedure_StoredProcedureChanged(object sender, EventArgs e)
		{
			// target stored procedure changed, mark self as changed.
			MarkSPCallDefinitionAsChanged(ObjectChangeType.SPCallComplete);
		}


		/// <summary>
		/// Eventhandler for the custom properties content changed event
		/// </summary>
		/// <param name="sender">sender, ignored</param>
		/// <param name="e">Ignored</param>
		private void _customProperties_ContentChanged(object sender, EventArgs e)
		{
			this.MarkSPCallDefinitionAsChanged(ObjectChangeType.SPCallCustomProperties);
		}
		#endregion
	}
}
