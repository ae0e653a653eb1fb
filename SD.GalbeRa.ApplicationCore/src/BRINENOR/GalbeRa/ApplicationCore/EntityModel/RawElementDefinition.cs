using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SD.GalbeRa.ApplicationCore.EntityModel.Validation;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.DBDriverCore;
using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using BRINENOR.Tools.BCLExtensions.CollectionsRelated;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// Class which contains the definition of an element ('table, view, sp, function). This class implements IDataErrorInfo and will validate the element's
	/// name and group name when changed, so they're in sync with the mapper. If names are invalid, IDataErrorInfo.Error returns the reason of failure (the entire error) and indexed property[columnname]
	/// for example this[columnname] where columnname=GroupName returns which error happened for this property.
	/// </summary>
	public class RawElementDefinition : IRawCatalogElement, IDataErrorInfo, INotifyPropertyChanged
	{
		#region Class Member Declarations
		private readonly IProjectElementMapTargetElement _target;
		private string _elementName, _groupName, _returnElementName;
		private readonly bool _includeCatalogName, _targetHasAlreadyElementMapped;
		private bool _nameIsValid, _groupIsValid, _nameManuallyChanged, _addToProject;
		private readonly List<RawElementDefinition> _containingList;
		private readonly ErrorContainer _loggedErrors;
		private readonly EditableObjectDataContainer _editableObjectContainer;
		private readonly HashSet<string> _allNamesInProject;
		private readonly string _originalTargetName;
		public static string DefaultReturnElementName = "(New TypedView, in same group)";
		private readonly Project _containingProject;
		#endregion

		#region Events
		/// <summary>
		/// Event which is raised when a property of the rawdefinition has been changed
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion

		#region Constructor
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="target">The target for the RED</param>
		/// <param name="groupName">Name of the group</param>
		/// <param name="elementName">Name of the element.</param>
		/// <param name="includeCatalogName">if set to true [include catalog name].</param>
		/// <param name="containingList">The containing list.</param>
		/// <param name="containingProject">The containing project.</param>
		/// <param name="targetAlreadyHasElementMapped">if set to <c>true</c> [target already has element mapped].</param>
		/// <param name="allNamesInProject">all qualified names of all mapped targets in the project, which are not subject to this raw definition. When
		/// creating this hashset, please make sure that the names are lowercase and all use the correct case-sensitivity for the project's language.</param>
		/// <param name="originalTargetName">Original name of the target, with catalog and schema</param>
		/// <exception cref="ArgumentNullException">Thrown when target, containingList, containingProject or allNamesInProject is null</exception>
		public RawElementDefinition(IProjectElementMapTargetElement target, string groupName, string elementName, bool includeCatalogName, List<RawElementDefinition> containingList,
								   Project containingProject, bool targetAlreadyHasElementMapped, HashSet<string> allNamesInProject, string originalTargetName)
		{
			ArgumentVerifier.CantBeNull(target, "target");
			ArgumentVerifier.CantBeNull(containingList, "containingList");
			ArgumentVerifier.CantBeNull(containingProject, "containingProject");
			ArgumentVerifier.CantBeNull(allNamesInProject, "allNamesInProject");
			_allNamesInProject = allNamesInProject;

			_target = target;
			_groupName = groupName;
			_elementName = elementName;
			_containingProject = containingProject;

			// This raises no event, since the field already defaults to false and AddToProject
			// only raises PropertyChanged on a real change.
			AddToProject = false;
			_containingList = containingList;
			_includeCatalogName = includeCatalogName;
			_targetHasAlreadyElementMapped = targetAlreadyHasElementMapped;

			_loggedErrors = new ErrorContainer("This RawElementDefinition has some invalid properties");
			_editableObjectContainer = new EditableObjectDataContainer(this);
			// Both flags start valid because the constructor does not validate the initial names.
			// They only change once GroupName or ElementName is set.
			_nameIsValid = _groupIsValid = true;
			_nameManuallyChanged = false;
			_originalTargetName = originalTargetName;
			_returnElementName = DefaultReturnElementName;
			SuppressNameReset = false;
		}
		#endregion
		
		#region Class Property Definitions


       /// <summary>
        /// sets the elementname through a dbname to code name conversion.
        /// </summary>
        public void ResetElementName()
        {
            // This check comes before the manual-change check, so a suppressed definition is never
            // renamed, whatever its history.
            if(SuppressNameReset)
            {
                // this prevents the name reset for all raw element definitions added in code, so they don't interfere with the creation progress.
                return;
            }
            if (_nameManuallyChanged)
            {
                // name was manually changed, don't overwrite it, otherwise existing mappings will break
                return;
            }

            // build a hashset with all elementnames of all raw definitions which aren't this one and which are in the same group. 
            HashSet<string> namesToUse = new HashSet<string>(_allNamesInProject);

            // one-liner select candidate names from other RawDefinitions in _containingList in the same group
            namesToUse.AddRange(_containingList.Where(red => red != this &&
                        (string.Compare(red.GroupName, GroupName, StringComparison.OrdinalIgnoreCase) == 0)).Select(red => red.ElementName.ToLowerInvariant()));

            string targetNameResult;
            string newName = ApplicationUtils.CreateUniqueElementName(NameCreatorFunc, namesToUse, _target, _groupName, _containingProject.Properties, true,
                                                                      out targetNameResult);
            // The field is written directly rather than through ElementName so that
            // _nameManuallyChanged stays false and later group changes can still regenerate it.
            _elementName = newName;
            PropertyChanged.RaiseEvent(this, "ElementName");
        }
				

        private void ValidateGroupName(string nameToValidate)
        {
            // The group name may not be stored yet, so the value under validation is passed in
            // rather than read from _groupName.
            EntityModel.Validation.GroupNameValidator gnv = new EntityModel.Validation.GroupNameValidator(null, _containingProject);
            string failedReason = string.Empty;
            string columnNameToValidate;
            _groupIsValid = gnv.Validate(nameToValidate, false, out columnNameToValidate);
            if(!_groupIsValid)
            {
                // did fail
                failedReason = gnv.ValidationError;
            }
            // An empty reason clears any earlier GroupName error.
            _loggedErrors.SetPropertyError("GroupName", failedReason);
        }


		/// <summary>
		/// Validates the name. The result is set to _nameIsValid and the instance: this[ECColumnName.ElementName].
		/// </summary>
		/// <param name="nameToValidate">Name to check</param>
		private void ValidateName(string nameToValidate)
		{
			string failedReason = string.Empty;
			
			// start by assuming the value passed is valid. 
			_nameIsValid = true;
			// first check manual name against the current set of raw definitions, all same group ones
			string newNameWithGroup = nameToValidate.ToLowerInvariant();
			if(!string.IsNullOrEmpty(GroupName))
			{
				// The set of project names holds lowercase qualified names. For example, group
				// "Sales" with name "Order" is checked as "sales.order", and with an empty group
				// just "order".
				newNameWithGroup = string.Format("{0}.{1}", GroupName, nameToValidate).ToLowerInvariant();
			}
			// Siblings in the list are matched on group and name, ignoring case, excluding this
			// instance. Project names are matched on the qualified form.
			if(CheckIfCurrentRawDefinitionsContainName(nameToValidate) || _allNamesInProject.Contains(newNameWithGroup))
			{
				failedReason = string.Format("The name '{0}' is already present in the group '{1}'.", nameToValidate, GroupName);
				_nameIsValid = false;
			}

			// The name-rule validator only runs when there is no clash, so at most one reason is
			// logged, and a clash takes precedence.
			if (_nameIsValid)
			{
				EntityModelNameValidator emv = new EntityModelNameValidator(_containingProject);
				string columnNameToValidate;
				_nameIsValid = emv.Validate(nameToValidate, true, out columnNameToValidate);
				if (!_nameIsValid)
				{
					// did fail
					failedReason = emv.ValidationError;
				}
			}
			// An empty reason clears any earlier error for this property.
			_loggedErrors.SetPropertyError("ElementName", failedReason);
		}


		private bool CheckIfCurrentRawDefinitionsContainName(string nameToValidate)
		{
			return _containingList.Any(red => (red != this) && 
				(red.GroupName.ToLowerInvariant().CompareTo(GroupName.ToLowerInvariant()) == 0) && 
				(red.ElementName.ToLowerInvariant().CompareTo(nameToValidate.ToLowerInvariant()) == 0));
		}
		#endregion

		#region Class Public Methods
		#region IDataErrorInfo Members
		public string Error
		{
			get { return _loggedErrors.Error; }
		}

		public string this[string columnName]
		{
			get { return _loggedErrors[columnName]; }
		}
		#endregion

		#region IEditableObject Members
		public void BeginEdit()
		{
			_editableObjectContainer.BeginEdit();
		}

		public void CancelEdit()
		{
			_editableObjectContainer.CancelEdit();
		}
		
		public void EndEdit()
		{
			_editableObjectContainer.EndEdit();
		}
		#endregion
		#endregion

		#region IRawCatalogElement Members
		string IRawCatalogElement.GroupName
		{
			get { return GroupName; }
			set { GroupName = value; }
		}


		/// <summary>
		/// Gets the name of the mapped catalog element. If no target was previously mapped, the name will be empty. 
		/// </summary>
		public string MappedCatalogElementName
		{
			get { return TargetName; }
		}

		#endregion

		#region RawCatalogElement Members
		/// <summary>
		/// Gets a value indicating whether the target had already an element mapped in the previous version of the project.
		/// </summary>
		public bool TargetHasAlreadyElementMapped
		{
			get { return _targetHasAlreadyElementMapped; }
		}	
		#endregion

		#region Class Property Declarations

		/// <summary>
		/// Gets a value indicating whether this instance is valid
		/// </summary>
		public bool IsValid
		{
			// The definition is valid only when both the last name validation and the last group
			// validation passed.
			get { return _nameIsValid && _groupIsValid; }
		}


		/// <summary>
		/// Gets the target of this RawElementDefinition
		/// </summary>
		[Browsable(false)]
		public IProjectElementMapTargetElement Target
		{
			get { return _target; }
		}


		/// <summary>
		/// Gets the target name of the target of this RED. 
		/// </summary>
		public string TargetName
		{
			// The catalog is prefixed only when the definition was created with includeCatalogName
			// set.
			get { return _includeCatalogName ? _target.FullNameWithCatalog : _target.FullName; }
		}


		/// <summary>
		/// Gets or sets the name of the group. After setting, <see cref="ResetElementName"/> is called which resets the <see cref="ElementName"/> to a
		/// fresh valid name.
		/// </summary>
		public string GroupName
		{
			get { return _groupName; }
			set 
			{
				// The group is validated before it is stored, but an invalid value is still
				// stored; the failure only shows through IsValid and the error indexer.
				ValidateGroupName(value);
				_groupName = value; 
				PropertyChanged.RaiseEvent(this, "GroupName");
				// The order matters: the new group must be stored before ResetElementName, which
				// collects the same-group names to avoid using _groupName. The reset is skipped if
				// the name was set by hand or resets are suppressed, so the current name is then
				// re-checked for clashes in the new group.
				ResetElementName();
				ValidateName(ElementName);
			}
		}
		

		/// <summary>
		/// Gets or sets the name of the element. If the name is invalid, IDataErrorInfo.Error will return the error encountered.
		/// </summary>
		public string ElementName
		{
			get { return _elementName; }
			set 
			{
				// The name is validated before it is stored, and an invalid name is still kept so
				// the UI can show it with its error.
				ValidateName(value);
				_elementName = value; 
				// Once set here, later group changes no longer regenerate the name.
				_nameManuallyChanged = true;
				PropertyChanged.RaiseEvent(this, "ElementName");
			}
		}


		/// <summary>
		/// Gets or sets the name of the return element. It can be an existing typed view (-> or create a new one) or <see cref="DefaultReturnElementName"/>. Only meaningful for stored procedures.
		/// </summary>
		public string ReturnElementName
		{
			get { return _returnElementName; }
			set { _returnElementName = value; PropertyChanged.RaiseEvent(this, "ReturnElementName"); }
		}


		/// <summary>
		/// Special property: if set to true, this entry will be added to the project, otherwise it's ignored.
		/// </summary>
		public bool AddToProject
		{
			get { return _addToProject; }
			set 
			{
				bool oldValue = _addToProject;
				_addToProject = value;
				// Raising only on an actual change avoids redundant notifications to bound UI
				// rows.
				if(oldValue != value)
				{
					PropertyChanged.RaiseEvent(this, "AddToProject");
				}
			}
		}


		/// <summary>
		/// Gets the containing list
		/// </summary>
		[Browsable(false)]
		public List<RawElementDefinition> ContainingList
		{
			get { return _containingList; }
		}
		
		/// <summary>
		/// The function to use to create new names.
		/// </summary>
		public Func<IProjectElementMapTargetElement, string> NameCreatorFunc { get;set; }

		/// <summary>
		/// Gets / sets if name reset should be suppressed.
		/// </summary>
		public bool SuppressNameReset { get; set; }

        #endregion
	}
}
