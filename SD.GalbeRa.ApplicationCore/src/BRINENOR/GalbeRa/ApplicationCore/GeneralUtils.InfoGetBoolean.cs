using System.Runtime.Serialization;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Collection of general tools we just need to include somewhere
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Gets a bool from the serializationInfo passed in and decodes it. Doesn't cause exceptions
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns>
		/// bool which was decoded
		/// </returns>
		public static bool InfoGetBoolean(SerializationInfo info, string fieldName)
		{
			bool toReturn = false;

			// Only a missing field, which raises SerializationException, reads as false.
			// Conversion errors still propagate.
			try
			{
				toReturn = info.GetBoolean(fieldName);
			}
			catch(SerializationException)
			{
			}

			return toReturn;
		}
	}
}
