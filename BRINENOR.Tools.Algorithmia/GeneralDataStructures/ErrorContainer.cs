using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures
{
	/// <summary>
	/// Container of error messages per property, usable for IDataErrorInfo implementations.
	/// </summary>
	public class ErrorContainer
	{
		#region Class Member Declarations
		private readonly string _defaultErrorMessage;
		private readonly Dictionary<string, string> _errorPerPropertyName;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorContainer"/> class.
		/// </summary>
		/// <param name="defaultErrorMessage">The message which heads the list of errors returned by Error.</param>
		public ErrorContainer(string defaultErrorMessage)
		{
			_defaultErrorMessage = defaultErrorMessage ?? string.Empty;
			_errorPerPropertyName = new Dictionary<string, string>();
		}


		/// <summary>
		/// Sets the error of the property specified, replacing an existing error. An empty or null error removes the error of the property.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="error">The error.</param>
		public void SetPropertyError(string propertyName, string error)
		{
			if(string.IsNullOrEmpty(error))
			{
				_errorPerPropertyName.Remove(propertyName);
				return;
			}
			_errorPerPropertyName[propertyName] = error;
		}


		/// <summary>
		/// Appends the error to the errors of the property specified, on a new line.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="error">The error.</param>
		public void AppendPropertyError(string propertyName, string error)
		{
			if(string.IsNullOrEmpty(error))
			{
				return;
			}
			string existingError;
			if(_errorPerPropertyName.TryGetValue(propertyName, out existingError))
			{
				error = existingError + Environment.NewLine + error;
			}
			_errorPerPropertyName[propertyName] = error;
		}


		/// <summary>
		/// Removes all errors.
		/// </summary>
		public void ClearErrors()
		{
			_errorPerPropertyName.Clear();
		}


		/// <summary>
		/// Gets the names of all properties which have an error.
		/// </summary>
		public IEnumerable<string> GetAllPropertyNamesWithErrors()
		{
			return _errorPerPropertyName.Keys.ToList();
		}


		/// <summary>
		/// Converts the errors to a list with one error per line.
		/// </summary>
		/// <param name="prefixWithPropertyName">If true, each error is prefixed with the name of its property.</param>
		/// <returns>The errors, one per line</returns>
		public string ConvertToNewLineDelimitedList(bool prefixWithPropertyName)
		{
			StringBuilder toReturn = new StringBuilder();
			foreach(KeyValuePair<string, string> pair in _errorPerPropertyName)
			{
				if(toReturn.Length > 0)
				{
					toReturn.Append(Environment.NewLine);
				}
				if(prefixWithPropertyName)
				{
					toReturn.AppendFormat("{0}: ", pair.Key);
				}
				toReturn.Append(pair.Value);
			}
			return toReturn.ToString();
		}


		/// <summary>
		/// Gets the error of the property specified, or an empty string if the property has no error.
		/// </summary>
		/// <param name="propertyName">Name of the property.</param>
		public string this[string propertyName]
		{
			get
			{
				string toReturn;
				if((propertyName == null) || !_errorPerPropertyName.TryGetValue(propertyName, out toReturn))
				{
					return string.Empty;
				}
				return toReturn;
			}
		}

		/// <summary>
		/// Gets the default error message followed by all errors, one per line, or an empty string if there are no errors.
		/// </summary>
		public string Error
		{
			get
			{
				if(_errorPerPropertyName.Count <= 0)
				{
					return string.Empty;
				}
				return _defaultErrorMessage + Environment.NewLine + this.ConvertToNewLineDelimitedList(false);
			}
		}
	}
}
