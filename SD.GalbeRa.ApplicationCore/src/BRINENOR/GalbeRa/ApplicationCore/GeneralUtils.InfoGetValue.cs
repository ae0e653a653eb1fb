using System;
using System.Runtime.Serialization;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Contains several 'behaviour less' helper functions.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Gets the value for the fieldname passed in with the type of typeOfValue. Doesn't throw an exception in case of an error, returns null
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="typeOfValue">The type of value.</param>
		/// <returns>the value with the type specified or null in case of an error</returns>
		public static object InfoGetValue(SerializationInfo info, string fieldName, Type typeOfValue)
		{
			object toReturn = null;

			// A missing field and a value that cannot be cast to typeOfValue both give null, so
			// they cannot be told apart from a stored null.
			try
			{
				toReturn = info.GetValue(fieldName, typeOfValue);
			}
			catch(SerializationException)
			{
			}
			catch(InvalidCastException)
			{
			}
			return toReturn;
		}
	}
}
