using System;
using System.Collections.Generic;

namespace SD.GalbeRa.Core.Xml
{
	/// <summary>
	/// The kind of xml construct a (de)serialization definition targets.
	/// </summary>
	public enum SerializationDefinitionTargetType
	{
		/// <summary>
		/// A property element: &lt;elementName Name="name" Value="value"/&gt;. The value is passed to the setter registered for the name.
		/// </summary>
		Property
	}


	/// <summary>
	/// Definition of a value to serialize: the name under which it's stored and the func which produces the value to store. Written by
	/// ISerializer.SerializeDataToXml as &lt;elementName Name="name" Value="value"/&gt;
	/// </summary>
	public class SerializationDefinition
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="name">The name to store the value under.</param>
		/// <param name="valueProducerFunc">The func which produces the value to store, as string. Called at serialization time.</param>
		public SerializationDefinition(string name, Func<string> valueProducerFunc)
		{
			this.Name = name;
			this.ValueProducerFunc = valueProducerFunc;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the name under which the value is stored.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the func which produces the value to store.
		/// </summary>
		public Func<string> ValueProducerFunc { get; private set; }
		#endregion
	}


	/// <summary>
	/// Definition of how to deserialize the elements with a given name, read by XmlReader.DeserializeXmlToData. For the target type Property,
	/// the setter registered in MemberSetFuncPerNameValue for the Name attribute of the element is called with the Value attribute.
	/// </summary>
	public class DeserializationDefinition
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="memberSetFunc">The setter to call with the value read, used when no setter per name applies. Can be null.</param>
		/// <param name="targetType">The kind of xml construct to read.</param>
		public DeserializationDefinition(Action<string> memberSetFunc, SerializationDefinitionTargetType targetType)
		{
			this.MemberSetFunc = memberSetFunc;
			this.TargetType = targetType;
		}


		#region Class Property Declarations
		/// <summary>
		/// Gets the setter to call with the value read, if no setter per name is found.
		/// </summary>
		public Action<string> MemberSetFunc { get; private set; }

		/// <summary>
		/// Gets the kind of xml construct this definition reads.
		/// </summary>
		public SerializationDefinitionTargetType TargetType { get; private set; }

		/// <summary>
		/// Gets or sets the setters per name: the key is the value of the Name attribute of the element read, the value the setter to call
		/// with the value of the Value attribute.
		/// </summary>
		public Dictionary<string, Action<string>> MemberSetFuncPerNameValue { get; set; }
		#endregion
	}
}
