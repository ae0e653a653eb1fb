using System;
using System.Text;


namespace ILOG.Diagrammer.Internal
{
    /// <summary>
    /// Utility class for key encryption/decryption.
    /// </summary>
    internal sealed class CryptUtil
    {
        /// <summary>
        /// Converts a String message into an array of bytes. Reverses their complement
        /// to 255. And converts each byte of this array to hexadecimal strings.
        /// </summary>
        /// <param name="message">the string message</param>
        /// <returns>the encrypted key</returns>
        internal static String EncryptKey(String message)
        {
            // Convert the string into a byte[].
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(message);
            // Each UTF-16 byte becomes its complement to 255, written in lowercase hex without
            // padding. For example, byte 0x41 becomes 0xBE, written "be", and 0xF0 becomes "f".
            // Entries are separated by single spaces.
            StringBuilder sb = new StringBuilder();

            foreach (byte theByte in bytes)
            {
                sb.Append(((byte)(255 - theByte)).ToString("x"));
                sb.Append(" ");
            }
            return sb.ToString().Trim();
        }


        /// <summary>
        /// This is the inverse of EncryptKey. An empty key or doubled spaces produce an empty
        /// token, and Byte.Parse then throws FormatException.
        /// </summary>
        internal static String DecryptKey(String key)
        {
            String[] strings = key.Split(' ');
            int j = 0;
            byte[] bytes = new byte[strings.Length];

            foreach (String s in strings)
            {
                bytes[j++] = (byte)(255 - Byte.Parse(s, System.Globalization.NumberStyles.HexNumber));
            }

            // An odd number of tokens leaves a trailing byte that cannot form a full UTF-16
            // character.
            return System.Text.Encoding.Unicode.GetString(bytes);
        }
    }
}
