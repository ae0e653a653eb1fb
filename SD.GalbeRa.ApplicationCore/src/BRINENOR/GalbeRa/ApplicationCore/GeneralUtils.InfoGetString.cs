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
		/// Gets a string value from the serializationInfo passed in and returns it.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>the decoded string or String.Empty in case of an exception</returns>
		public static string InfoGetString(SerializationInfo info, string fieldName)
		{
			// A missing field reads as an empty string.
			return InfoGetString(info, fieldName, string.Empty);
		}
		

		/// <summary>
		/// Gets a string value from the serializationInfo passed in and returns it.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>the decoded string or defaultValue in case of an exception</returns>
		public static string InfoGetString(SerializationInfo info, string fieldName, string defaultValue)
		{
			string toReturn = defaultValue;

			try
			{
				// A stored null comes back as null, not as defaultValue. The default applies only
				// when the field is absent.
				toReturn = info.GetString(fieldName);
			}
			catch(SerializationException)
			{
			}

			return toReturn;
		}
	}
}
