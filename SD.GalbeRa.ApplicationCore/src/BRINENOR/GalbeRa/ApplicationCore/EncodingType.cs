using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Enum with available encoding (.NET) types
	/// </summary>
	public enum EncodingType
	{
		/// <summary>
		/// utf8
		/// </summary>
		UTF8=0,
		/// <summary>
		/// utf7
		/// </summary>
		UTF7,
		/// <summary>
		/// unicode
		/// </summary>
		Unicode,
		/// <summary>
		/// bigendianunicode
		/// </summary>
		BigEndianUnicode,
		/// <summary>
		/// ascii
		/// </summary>
		ASCII
	};
}
