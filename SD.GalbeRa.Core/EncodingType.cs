using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// The text encodings which can be used for the files written.
	/// </summary>
	public enum EncodingType
	{
		/// <summary>
		/// UTF-8
		/// </summary>
		Utf8,
		/// <summary>
		/// UTF-16 (little endian)
		/// </summary>
		Utf16,
		/// <summary>
		/// ASCII
		/// </summary>
		Ascii,
		/// <summary>
		/// US-ASCII
		/// </summary>
		UsAscii,
		/// <summary>
		/// UTF-7
		/// </summary>
		UTF7,
		/// <summary>
		/// UTF-16 (big endian)
		/// </summary>
		BigEndianUnicode
	}
}
