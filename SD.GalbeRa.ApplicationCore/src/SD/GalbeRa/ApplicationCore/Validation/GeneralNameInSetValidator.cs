using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

namespace SD.GalbeRa.ApplicationCore.Validation
{
	/// <summary>
	/// Validator for names of element, which generates a set of such elements. These elements should have unique names (case insensitive) within this set. 
	/// Also Entity names for entities which use declarative projections have to be unique within this set.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public class GeneralNameInSetValidator<T> : GeneralNameValidator where T : class
	{
		#region Class Member Declarations
		private T _element;
		private Func<T, string> _nameRetrieverFunc;
		private IEnumerable<T> _containingSet;
		private string _elementDescription;
		#endregion
		
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="element">The element for which the name is to be checked</param>
		/// <param name="nameRetrieverFunc">The name retriever func to get the name of an element for comparison purposes</param>
		/// <param name="containingSet">The containing set of elements with which the element to check will be compared.</param>
		/// <param name="elementDescription">Description of an element</param>
		/// <param name="containingProject"></param>
		public GeneralNameInSetValidator(T element, Func<T, string> nameRetrieverFunc, IEnumerable<T> containingSet, string elementDescription, Project containingProject)
			: base(containingProject, false)
		{
			_element = element;
			_nameRetrieverFunc = nameRetrieverFunc;
			_containingSet = containingSet;
			_elementDescription = elementDescription;
		}

		/// <summary>
		/// Validates the name supplied if it's valid and optionally not in use by other elements. If so, sets the ValidationError property to a value. 
		/// The ValidationError property is set to string empty if valueToValidate is valid and is checked for duplicates.
		/// </summary>
		/// <param name="valueToValidate">Value to validate.</param>
		/// <param name="checkForDuplicates">Flag to indicate if the value should be checked for duplicate names.</param>
		/// <param name="correctValue">The corrected value of valueToValidate.</param>
		/// <returns>
		/// 	true if valueToValidate is valid and otherwise false. 
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override bool Validate(string valueToValidate, bool checkForDuplicates, out string correctValue)
		{
			correctValue = valueToValidate;
			// first check if the name is valid. For this we can call the base class. This call has removed all invalid characters from the
			// value to validate, which means that if after that step the correct value is different, the name isn't valid. We can set the validation
			// error in that case.
			bool nameIsValid;
			try
			{
				// The base call writes the cleaned name to correctValue; the duplicate check below
				// runs on that cleaned name, not on the raw input.
				nameIsValid = base.ValidateName(valueToValidate, true, out correctValue);
				// do case insensitive checks: convert all names (existing + new name) to lowercase and do a case sensitive compare. 
				var correctValueLowerCase = correctValue.ToLowerInvariant();
				if(nameIsValid && checkForDuplicates &&
					_containingSet.Any(m => _nameRetrieverFunc(m).ToLowerInvariant() == correctValueLowerCase && ((_element == null) || ((_element != null) && (m != _element)))))
				{
					base.SetLastValidationError(string.Format("The name '{0}' is already in use by another {1} (case insensitive check)", correctValueLowerCase, _elementDescription));
					nameIsValid = false;
				}
			}
			catch
			{
				// an exception was thrown by the validation routine. This might occur with a very bad name and names without a legal start. Signal we found an error
				base.SetLastValidationError(string.Format("The name '{0}' is not a valid name", valueToValidate));
				return false;
			}
			return nameIsValid;
		}

		/// <summary>
		/// Gets the element.
		/// </summary>
		/// <value>The element.</value>
		protected T Element
		{
			get { return _element; }
		}
	}
}
