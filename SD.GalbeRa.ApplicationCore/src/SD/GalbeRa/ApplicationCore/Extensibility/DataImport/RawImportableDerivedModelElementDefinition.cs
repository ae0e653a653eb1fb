using System;
using System.Reflection;
using System.Runtime.Serialization;
using BRINENOR.Tools.Algorithmia.UtilityClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Exceptions;

namespace SD.GalbeRa.ApplicationCore.Extensibility.DataImport
{
	/// <summary>
	/// Subclass of RawImportableElementDefinition which adds information for importing elements which aren't stand alone elements and are grouped in
	/// a derived model. This means defining/referencing the name of the derived model the element is in. 
	/// </summary>
	[Serializable]
	public class RawImportableDerivedModelElementDefinition : RawImportableElementDefinition
	{
		#region Class Member Declarations
		private string _destinationDerivedModelName;
		private bool _destinationDerivedModelNameIsValid;
		private IValidator<string> _derivedModelNameValidator;
		#endregion
		
		/// <summary>CTor</summary>
		/// <remarks>The destination derived model name will be set to the derived model name specified in the ctor</remarks>
		public RawImportableDerivedModelElementDefinition(ImportableElementType elementType, string sourceName, string derivedModelName)
			: base(sourceName, elementType)
		{
			// Null is rejected, but an empty name is accepted and leaves SourceFullName without a
			// prefix.
			ArgumentVerifier.CantBeNull(derivedModelName, nameof(derivedModelName));
			this.SourceDerivedModelName = derivedModelName;
			// The destination starts out equal to the source and is not validated here, since no
			// validator has been set yet.
			_destinationDerivedModelName = derivedModelName;
			// A newly built or deserialized instance is taken as valid until the destination name
			// is next assigned.
			InitCore();
		}

		
		/// <summary>Deserialization constructor</summary>
		protected RawImportableDerivedModelElementDefinition(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			this.SourceDerivedModelName = info.GetString("SourceDerivedModelName");
			// The serialization keys must match GetObjectData exactly, or deserialization fails.
			_destinationDerivedModelName = info.GetString("_destinationDerivedModelName");
			// The validity flag and the validator are not serialized, so after deserialization the
			// instance is valid again and SetDerivedModelNameValidator must be called before
			// setting DestinationDerivedModelName.
			InitCore();
		}
		
		
		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("SourceDerivedModelName", this.SourceDerivedModelName);
			// Only the two names are written; the validator and the validity flag are left out.
			info.AddValue("_destinationDerivedModelName", _destinationDerivedModelName);
		}
		
		
		/// <summary>
		/// Init core code
		/// </summary>
		private void InitCore()
		{
			_destinationDerivedModelNameIsValid = true;
		}


		/// <summary>
		/// Sets the derived model name validator.
		/// </summary>
		/// <param name="validatorToUse">The validator to use.</param>
		internal void SetDerivedModelNameValidator(IValidator<string> validatorToUse)
		{
			// when looping through the directed graph, we have to be able to determine if a target element together with
			// its source element can be brought into the project. This validator is used for that.
			ArgumentVerifier.CantBeNull(validatorToUse, nameof(validatorToUse));
			_derivedModelNameValidator = validatorToUse;
		}


		/// <summary>
		/// Validates the name of the derived model.
		/// </summary>
		/// <param name="nameToValidate">The name to validate.</param>
		/// <exception cref="SD.GalbeRa.Core.Exceptions.InternalErrorException">If _derivedModelNameValidator is null</exception>
		private void ValidateDerivedModelName(string nameToValidate)
		{
			if(_derivedModelNameValidator == null)
			{
				// Setting DestinationDerivedModelName before a validator has been supplied always
				// ends here.
				throw new InternalErrorException(MethodBase.GetCurrentMethod(), "_derivedModelNameValidator is null while the name has to be validated");
			}
			string errorMessage;
			string errorMessageToBind = string.Empty;
			_destinationDerivedModelNameIsValid = _derivedModelNameValidator.Validate(nameToValidate, false, out errorMessage);
			if(!_destinationDerivedModelNameIsValid)
			{
				// The message comes from the validator's ValidationError property; the out message
				// of Validate is not used.
				errorMessageToBind = _derivedModelNameValidator.ValidationError;
			}
			// An empty message is set when the name is valid, which clears any error reported
			// earlier for this property.
			base.SetPropertyError("DestinationDerivedModelName", errorMessageToBind);
		}


		/// <summary>
		/// Gets / sets the source derived model name. This is the name of the derived model the element is using, which is already SAFE (sanitized). The name is used in the Designer
		/// currently loaded project. Can be set during the analysis phase but can be changed using this property.
		/// </summary>
		public string SourceDerivedModelName { get; private set; }


		/// <summary>
		/// Gets / sets the destination derived model name. This is the name of the derived model the element is using in the current project. Should be sanitized. Is set to the value of
		/// SourceDerivedModelName by default.
		/// </summary>
		public string DestinationDerivedModelName
		{
			get { return _destinationDerivedModelName; }
			set
			{
				// Validation runs first, yet the value is stored even when it is invalid; the
				// outcome shows up in IsValid and the property error.
				ValidateDerivedModelName(value);
				_destinationDerivedModelName = value;
				OnPropertyChanged("DestinationDerivedModelName");
			}
		}


		/// <summary>
		/// Gets the source full name of the element. This value is used for locating the element in the code.
		/// </summary>
		public override string SourceFullName
		{
			get
			{
				string toReturn = string.Empty;
				// When there is no SourceName the result is empty, whatever the model name is.
				if(!string.IsNullOrEmpty(this.SourceName))
				{
					// For example model "M" and name "Orders" give "M.Orders"; with an empty model
					// name the result is just "Orders".
					string prefix = string.IsNullOrEmpty(this.SourceDerivedModelName) ? string.Empty : ((this.SourceDerivedModelName) + ".");
					toReturn = string.Format("{0}{1}", prefix, this.SourceName);
				}
				return toReturn;
			}
		}


		/// <summary>
		/// Gets a value indicating whether this instance is valid. This means the destination name is set to a valid value and the DerivedModel name is set to a valid value too.
		/// This value is most important when the graph is explored, and children elements have to be kept or removed from the project. This is only known when the derived model name
		/// will be in the project, or not.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public override bool IsValid
		{
			get
			{
				// Reflects only the most recent destination name validation; the base class
				// validity is not consulted here.
				return _destinationDerivedModelNameIsValid;
			}
		}
	}
}
