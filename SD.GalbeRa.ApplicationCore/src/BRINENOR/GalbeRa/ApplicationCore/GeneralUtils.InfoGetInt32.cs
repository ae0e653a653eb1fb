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
		/// Gets an Int32 value from the serializationInfo passed in and returns it.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>int</returns>
		public static int InfoGetInt32(SerializationInfo info, string fieldName)
		{
			// A missing field gives 0.
			return InfoGetInt32(info, fieldName, 0);
		}
		

		/// <summary>
		/// Gets an Int32 value from the serializationInfo passed in and returns it.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>int</returns>
		public static int InfoGetInt32(SerializationInfo info, string fieldName, int defaultValue)
		{
			int toReturn = defaultValue;

			// Only SerializationException, raised for a missing field, falls back to defaultValue.
			// A stored value that cannot be converted to Int32 still throws.
			try
			{
				toReturn = info.GetInt32(fieldName);
			}
			catch(SerializationException)
			{
			}

			return toReturn;
		}
	}
}
