using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Interface for elements which can serialize themselves to xml. The deserialization counterpart is a DeserializeFromReader method
	/// on the element itself, which takes the data the element needs next to the reader.
	/// </summary>
	public interface ISerializableToXml
	{
		/// <summary>
		/// Serializes this element and its child elements to the writer of the serializer specified.
		/// </summary>
		/// <param name="serializer">The serializer.</param>
		void SerializeToWriter(ISerializer serializer);
	}
}
