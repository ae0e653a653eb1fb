namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Helper class.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Transforms the given EncodingType to an Xml encoding specifier string.
		/// </summary>
		/// <param name="typeOfEncoding">The type of encoding.</param>
		/// <returns>encoding string for Xml files</returns>
		public static string EncodingTypeToXmlEncoding(EncodingType typeOfEncoding)
		{
			// Only Unicode and BigEndianUnicode map to "UTF-16". Every other value, including values not listed, gives
			// "UTF-8".
			string toReturn = "UTF-8";
			switch(typeOfEncoding)
			{
				case EncodingType.UTF8:
				case EncodingType.UTF7:
				case EncodingType.ASCII:
					toReturn = "UTF-8";
					break;
				case EncodingType.Unicode:
				case EncodingType.BigEndianUnicode:
					toReturn = "UTF-16";
					break;
			}
			return toReturn;
		}
	}
}
