using System.Text;
using BRINENOR.GalbeRa.ApplicationCore;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Contains several helper functions which are behavior less and don't fit in any core-class.
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Encodings the type to text encoding translator.
		/// </summary>
		/// <param name="typeOfEncoding">The type of encoding.</param>
		/// <returns>a TextEncoding type variable based on the typeOfEncoding</returns>
		public static System.Text.Encoding EncodingTypeToTextEncoding(EncodingType typeOfEncoding)
		{
			// Encoding.Unicode is little-endian UTF-16. It is also the result for any EncodingType
			// value not listed below.
			Encoding toReturn = Encoding.Unicode;
			switch(typeOfEncoding)
			{
				case EncodingType.UTF8:
					toReturn = Encoding.UTF8;
					break;
				case EncodingType.UTF7:
					toReturn = Encoding.UTF7;
					break;
				case EncodingType.ASCII:
					toReturn = Encoding.ASCII;
					break;
				case EncodingType.BigEndianUnicode:
					toReturn = Encoding.BigEndianUnicode;
					break;
				case EncodingType.Unicode:
					toReturn = Encoding.Unicode;
					break;
			}
			return toReturn;
		}
	}
}
