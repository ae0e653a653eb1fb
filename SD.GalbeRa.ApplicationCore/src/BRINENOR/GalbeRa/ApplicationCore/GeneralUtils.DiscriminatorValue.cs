using System;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Collection of general tools we just need to include somewhere
	/// </summary>
	public partial class GeneralUtils
	{
		/// <summary>
		/// Checks the type of discriminator value and returns an object of the right type in case it can be typed. If not, it will return null
		/// </summary>
		/// <param name="discriminatorFieldType">Type of the discriminator field.</param>
		/// <param name="valueAsText">The value as text.</param>
		/// <returns>
		/// object of the same type as discriminatorFieldType with the value as valueAsText.
		/// </returns>
		public static object CheckTypeOfDiscriminatorValue(Type discriminatorFieldType, string valueAsText)
		{
			object result = null;
			// Only the short type name is matched. A type not listed gives null, and so does text
			// that fails to convert, because conversion errors are swallowed.
			switch(discriminatorFieldType.UnderlyingSystemType.Name)
			{
				case "Int64":
					try
					{
						// A null valueAsText converts to 0 in the numeric cases but gives null for
						// Guid, which throws on null.
						result = Convert.ToInt64(valueAsText);
					}
					catch
					{
					}
					break;
				case "Int32":
					try
					{
						result = Convert.ToInt32(valueAsText);
					}
					catch
					{
					}
					break;
				case "Int16":
					try
					{
						result = Convert.ToInt16(valueAsText);
					}
					catch
					{
					}
					break;
				case "Byte":
					try
					{
						result = Convert.ToByte(valueAsText);
					}
					catch
					{
					}
					break;
				case "String":
					result = valueAsText;
					break;
				case "Guid":
					try
					{
						result = new Guid(valueAsText);
					}
					catch
					{
					}
					break;
				case "Decimal":
					try
					{
						// Convert uses the current culture, so the decimal separator accepted
						// depends on the machine's settings.
						result = Convert.ToDecimal(valueAsText);
					}
					catch
					{
					}
					break;
			}
			
			return result;
		}
	}
}
