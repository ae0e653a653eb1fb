using System;
using System.Xml;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Interface for serializer objects which are passed to ISerializableToXml implementations to serialize themselves with.
	/// </summary>
	public interface ISerializer
	{
		/// <summary>
		/// Gets the name ordering comparer, used for sorting element names so the output is stable.
		/// </summary>
		StringComparer GetNameOrderingComparer();
		/// <summary>
		/// Closes the serializer. Call after serialization.
		/// </summary>
		void Close();
		/// <summary>
		/// Gets or sets the writer to write xml to.
		/// </summary>
		XmlWriter Writer { get; set; }
	}
}
