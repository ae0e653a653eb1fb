using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;

namespace ILOG.Diagrammer.Serialization
{
	/// <summary>
	/// What a serializer writes or reads for an object: its declaration (the element naming its
	/// type), its properties, or both.
	/// </summary>
	[Flags]
	public enum XmlSerializationScopes
	{
		Declaration = 1,
		Properties = 2,
		Full = Declaration | Properties
	}

	/// <summary>
	/// The context a serializer works in (pushed on the context stack of the manager): the
	/// property being written or read, the object owning it, and the scope.
	/// </summary>
	public class XmlSerializerContext : ITypeDescriptorContext
	{
		private PropertyDescriptor _propertyDescriptor;
		private object _instance;
		private XmlSerializationScopes _scopes;
		private IExtenderProvider[] _extenderProviders;

		public XmlSerializerContext(PropertyDescriptor propertyDescriptor, object instance, XmlSerializationScopes scopes)
		{
			_propertyDescriptor = propertyDescriptor;
			_instance = instance;
			_scopes = scopes;
		}

		/// <summary>
		/// The property written or read, or null for an object that is no property value.
		/// </summary>
		public PropertyDescriptor PropertyDescriptor
		{
			get { return _propertyDescriptor; }
		}

		/// <summary>
		/// The object owning the property.
		/// </summary>
		public object Instance
		{
			get { return _instance; }
		}

		public XmlSerializationScopes Scopes
		{
			get { return _scopes; }
		}

		public bool SerializeClass
		{
			get { return (_scopes & XmlSerializationScopes.Declaration) != 0; }
		}

		public bool SerializeProperties
		{
			get { return (_scopes & XmlSerializationScopes.Properties) != 0; }
		}

		/// <summary>
		/// The extender providers whose properties an unsited component is written with, or
		/// null.
		/// </summary>
		public IExtenderProvider[] ExtenderProviders
		{
			get { return _extenderProviders; }
			set { _extenderProviders = value; }
		}

		IContainer ITypeDescriptorContext.Container
		{
			get { return null; }
		}

		bool ITypeDescriptorContext.OnComponentChanging()
		{
			return true;
		}

		void ITypeDescriptorContext.OnComponentChanged()
		{
		}

		object IServiceProvider.GetService(Type serviceType)
		{
			return null;
		}
	}

	/// <summary>
	/// Compares objects by identity.
	/// </summary>
	internal sealed class ReferenceComparer : IEqualityComparer<object>
	{
		internal static readonly ReferenceComparer Instance = new ReferenceComparer();

		public new bool Equals(object x, object y)
		{
			return Object.ReferenceEquals(x, y);
		}

		public int GetHashCode(object obj)
		{
			return RuntimeHelpers.GetHashCode(obj);
		}
	}

	/// <summary>
	/// The serialization manager of the XML format of diagrams: it finds the serializer of each
	/// object, maps the objects to their elements (so that an object met twice is written once
	/// and referenced), names the elements after the types, and keeps the definitions that
	/// references point to.
	/// </summary>
	public class XmlSerializationManager : IDesignerSerializationManager, IServiceProvider
	{
		internal const string NullNamespace = "Null";
		internal const string DefinitionsNamespace = "Definitions";
		private const string ClrNamespacePrefix = "clr-namespace:";
		private const string AssemblyPart = ";assembly=";

		private IServiceProvider _provider;
		private IContainer _container;
		private ContextStack _context = new ContextStack();
		private Dictionary<object, XmlElement> _elements = new Dictionary<object, XmlElement>(ReferenceComparer.Instance);
		private Dictionary<XmlElement, object> _instances = new Dictionary<XmlElement, object>();
		private Hashtable _defNames = new Hashtable();
		private XmlElement _definitions;
		private List<ExtendedPropertyBinding> _extendedProperties = new List<ExtendedPropertyBinding>();
		private Dictionary<Type, ObjectXmlSerializerBase> _serializers = new Dictionary<Type, ObjectXmlSerializerBase>();
		private List<IDesignerSerializationProvider> _providers = new List<IDesignerSerializationProvider>();
		private Dictionary<object, string> _names = new Dictionary<object, string>(ReferenceComparer.Instance);
		private Hashtable _properties = new Hashtable();
		private int _lastId;

		public event ResolveNameEventHandler ResolveName;
		public event EventHandler SerializationComplete;

		public XmlSerializationManager()
			: this(null, null)
		{
		}

		/// <summary>
		/// A manager that asks <paramref name="provider"/> for services and adds the components
		/// it creates to <paramref name="container"/> (none when null).
		/// </summary>
		public XmlSerializationManager(IServiceProvider provider, IContainer container)
		{
			_provider = provider;
			_container = container;
		}

		#region Elements and instances

		/// <summary>
		/// The container the components read are added to, or null.
		/// </summary>
		public IContainer Container
		{
			get { return _container; }
		}

		/// <summary>
		/// True when the manager adds the components it reads to no container of a designer.
		/// </summary>
		public bool IsDefaultContainer
		{
			get { return _container == null; }
		}

		/// <summary>
		/// Whether BeginInit of the objects read is matched by EndInit once their properties
		/// are set.
		/// </summary>
		public bool EndsSupportInitalizeSession
		{
			get { return true; }
		}

		/// <summary>
		/// The objects written so far.
		/// </summary>
		public ICollection SerializedInstances
		{
			get { return new List<object>(_elements.Keys); }
		}

		/// <summary>
		/// The elements carrying a definition name, by that name.
		/// </summary>
		public IDictionary DefNameMapping
		{
			get { return _defNames; }
		}

		public XmlElement GetElement(object instance)
		{
			XmlElement element;
			if (instance != null && _elements.TryGetValue(instance, out element))
				return element;
			return null;
		}

		public void SetElement(object instance, XmlElement element)
		{
			_elements[instance] = element;
			_instances[element] = instance;
		}

		public object GetInstance(XmlElement element)
		{
			object instance;
			if (element != null && _instances.TryGetValue(element, out instance))
				return instance;
			return null;
		}

		/// <summary>
		/// The element of the definitions written outside the tree of the objects.
		/// </summary>
		private XmlElement GetDefinitionsElement(XmlDocument document)
		{
			if (_definitions == null)
			{
				_definitions = document.CreateElement("def", "Definitions", DefinitionsNamespace);
				if (document.DocumentElement != null)
					document.DocumentElement.AppendChild(_definitions);
			}
			return _definitions;
		}

		/// <summary>
		/// Writes <paramref name="element"/> (the element of <paramref name="obj"/>) among the
		/// definitions.
		/// </summary>
		public void AddDefinition(object obj, XmlDocument document, XmlElement element)
		{
			GetDefinitionsElement(document).AppendChild(element);
		}

		public bool IsDefinition(XmlElement element)
		{
			return element != null && _definitions != null && element.ParentNode == _definitions;
		}

		public void RemoveDefinition(XmlElement element)
		{
			if (IsDefinition(element))
				_definitions.RemoveChild(element);
		}

		/// <summary>
		/// A name for the definition of <paramref name="instance"/>, unique in the document:
		/// its component name or its type name, with a number when needed.
		/// </summary>
		public string GenerateId(object instance)
		{
			string name = null;
			IComponent component = instance as IComponent;
			if (component != null && component.Site != null)
				name = component.Site.Name;
			if (string.IsNullOrEmpty(name))
				name = instance.GetType().Name + (++_lastId).ToString(CultureInfo.InvariantCulture);
			string id = name;
			while (_defNames.ContainsKey(id))
				id = name + "_" + (++_lastId).ToString(CultureInfo.InvariantCulture);
			return id;
		}

		/// <summary>
		/// The definition name of the element of <paramref name="obj"/>; when it has none and
		/// <paramref name="create"/> is true, one is given to it. Null when the object has no
		/// element.
		/// </summary>
		public string GetDefName(XmlDocument document, object obj, bool create)
		{
			XmlElement element = GetElement(obj);
			if (element == null)
				return null;
			string name = element.GetAttribute("def:Name");
			if (string.IsNullOrEmpty(name))
			{
				if (!create)
					return null;
				name = GenerateId(obj);
				XmlAttribute attribute = document.CreateAttribute("def:Name", DefinitionsNamespace);
				attribute.Value = name;
				element.Attributes.Append(attribute);
			}
			_defNames[name] = element;
			return name;
		}

		/// <summary>
		/// Records a property given by an extender provider (a node named "Provider.Property"),
		/// set once all the objects are read.
		/// </summary>
		public void AddExtenderProvidedProperty(object extendee, XmlNode propertyNode)
		{
			_extendedProperties.Add(new ExtendedPropertyBinding(extendee, propertyNode));
		}

		#endregion

		#region Types and elements

		/// <summary>
		/// The element declaring an object of type <paramref name="type"/>: named after the
		/// type, in a namespace naming its CLR namespace and assembly.
		/// </summary>
		public XmlElement CreateClassElement(XmlDocument document, Type type)
		{
			string ns = type.Namespace ?? "";
			string name = type.FullName;
			if (ns.Length > 0 && name.StartsWith(ns + "."))
				name = name.Substring(ns.Length + 1);
			string uri = ClrNamespacePrefix + ns + AssemblyPart + type.Assembly.GetName().Name;
			return document.CreateElement(XmlConvert.EncodeLocalName(name), uri);
		}

		/// <summary>
		/// The type an element declares, or null.
		/// </summary>
		public Type ResolveType(XmlElement element)
		{
			string uri = element.NamespaceURI;
			if (!uri.StartsWith(ClrNamespacePrefix))
				return null;
			int assemblyIndex = uri.IndexOf(AssemblyPart, StringComparison.Ordinal);
			if (assemblyIndex < 0)
				return null;
			string ns = uri.Substring(ClrNamespacePrefix.Length, assemblyIndex - ClrNamespacePrefix.Length);
			string assembly = uri.Substring(assemblyIndex + AssemblyPart.Length);
			string name = XmlConvert.DecodeName(element.LocalName);
			string fullName = ns.Length > 0 ? ns + "." + name : name;
			Type type = GetType(fullName + ", " + assembly);
			if (type != null)
				return type;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.GetName().Name == assembly)
				{
					type = a.GetType(fullName, false);
					if (type != null)
						return type;
				}
			}
			return null;
		}

		/// <summary>
		/// The element standing for a null value.
		/// </summary>
		public static XmlElement CreateNullElement(XmlDocument document)
		{
			return document.CreateElement("Null", NullNamespace);
		}

		public static bool IsNullElement(XmlElement element)
		{
			return element != null && element.LocalName == "Null" && element.NamespaceURI == NullNamespace;
		}

		#endregion

		#region Serializers

		/// <summary>
		/// The serializer of the value of <paramref name="property"/> of type
		/// <paramref name="type"/> (the type of the property when null): the one the property
		/// names, else that of the type.
		/// </summary>
		public object GetSerializer(PropertyDescriptor property, Type type)
		{
			if (property != null)
			{
				PropertyDesignerSerializerAttribute attribute =
					(PropertyDesignerSerializerAttribute)property.Attributes[typeof(PropertyDesignerSerializerAttribute)];
				if (attribute != null && typeof(ObjectXmlSerializerBase).IsAssignableFrom(attribute.BaseSerializerType))
					return CreateSerializer(attribute.SerializerType);
			}
			if (type == null)
				type = property != null ? property.PropertyType : typeof(object);
			if (property != null && !type.IsValueType && type != typeof(string)
				&& TextXmlSerializer.CanConvert(property.Converter) && !HasXmlSerializerAttribute(type))
				return TextXmlSerializer.Instance;
			return ((IDesignerSerializationManager)this).GetSerializer(type, typeof(ObjectXmlSerializerBase));
		}

		private static bool HasXmlSerializerAttribute(Type type)
		{
			return GetSerializerTypeName(type, typeof(ObjectXmlSerializerBase)) != null;
		}

		private static string GetSerializerTypeName(Type type, Type serializerBaseType)
		{
			foreach (Attribute attribute in TypeDescriptor.GetAttributes(type))
			{
				DesignerSerializerAttribute serializerAttribute = attribute as DesignerSerializerAttribute;
				if (serializerAttribute == null)
					continue;
				Type baseType = Type.GetType(serializerAttribute.SerializerBaseTypeName);
				if (baseType == serializerBaseType)
					return serializerAttribute.SerializerTypeName;
			}
			return null;
		}

		private static ObjectXmlSerializerBase CreateSerializer(Type serializerType)
		{
			return (ObjectXmlSerializerBase)Activator.CreateInstance(serializerType, true);
		}

		object IDesignerSerializationManager.GetSerializer(Type objectType, Type serializerType)
		{
			if (serializerType != typeof(ObjectXmlSerializerBase))
			{
				foreach (IDesignerSerializationProvider provider in _providers)
				{
					object serializer = provider.GetSerializer(this, null, objectType, serializerType);
					if (serializer != null)
						return serializer;
				}
				return null;
			}
			ObjectXmlSerializerBase result;
			if (_serializers.TryGetValue(objectType, out result))
				return result;
			string typeName = GetSerializerTypeName(objectType, serializerType);
			if (typeName != null)
			{
				Type type = Type.GetType(typeName) ?? objectType.Assembly.GetType(typeName);
				if (type != null)
					result = CreateSerializer(type);
			}
			if (result == null)
			{
				foreach (IDesignerSerializationProvider provider in _providers)
				{
					result = provider.GetSerializer(this, null, objectType, serializerType) as ObjectXmlSerializerBase;
					if (result != null)
						break;
				}
			}
			if (result == null)
				result = (ObjectXmlSerializerBase)XmlSerializationProvider.Default.GetSerializer(this, null, objectType, serializerType);
			_serializers[objectType] = result;
			return result;
		}

		#endregion

		#region Extended properties

		/// <summary>
		/// Sets the properties given by extender providers, read as "Provider.Property" nodes,
		/// once all the objects (the providers among them) are read.
		/// </summary>
		internal void ApplyExtendedProperties(XmlDocument document)
		{
			foreach (ExtendedPropertyBinding binding in _extendedProperties)
			{
				string name = binding.propertyNode.LocalName;
				int dot = name.IndexOf('.');
				if (dot < 0)
					continue;
				XmlElement definition = (XmlElement)_defNames[name.Substring(0, dot)];
				object provider = GetInstance(definition);
				if (provider == null)
					continue;
				string propertyName = name.Substring(dot + 1);
				MethodInfo setter = null;
				foreach (MethodInfo method in provider.GetType().GetMethods())
				{
					ParameterInfo[] parameters = method.GetParameters();
					if (method.Name == "Set" + propertyName && parameters.Length == 2
						&& parameters[0].ParameterType.IsInstanceOfType(binding.extendee))
					{
						setter = method;
						break;
					}
				}
				if (setter == null)
					continue;
				Type valueType = setter.GetParameters()[1].ParameterType;
				object value;
				if (binding.propertyNode is XmlAttribute)
				{
					value = TypeDescriptor.GetConverter(valueType).ConvertFromInvariantString(binding.propertyNode.Value);
				}
				else
				{
					XmlElement valueElement = XmlUtilities.GetFirstChildElement(binding.propertyNode);
					if (valueElement == null || IsNullElement(valueElement))
						value = null;
					else
					{
						Type type = ResolveType(valueElement) ?? valueType;
						_context.Push(new XmlSerializerContext(null, binding.extendee, XmlSerializationScopes.Full));
						try
						{
							ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)((IDesignerSerializationManager)this).GetSerializer(type, typeof(ObjectXmlSerializerBase));
							value = serializer.Deserialize(this, null, document, valueElement);
						}
						finally
						{
							_context.Pop();
						}
					}
				}
				setter.Invoke(provider, new object[] { binding.extendee, value });
			}
			_extendedProperties.Clear();
		}

		/// <summary>
		/// Records the definitions of a document read (the elements carrying a definition
		/// name).
		/// </summary>
		internal void ReadDefinitions(XmlElement element)
		{
			string name = element.GetAttribute("def:Name");
			if (!string.IsNullOrEmpty(name))
				_defNames[name] = element;
			foreach (XmlNode child in element.ChildNodes)
			{
				XmlElement childElement = child as XmlElement;
				if (childElement != null)
					ReadDefinitions(childElement);
			}
		}

		internal void OnSerializationComplete()
		{
			if (SerializationComplete != null)
				SerializationComplete(this, EventArgs.Empty);
		}

		#endregion

		#region IDesignerSerializationManager

		public ContextStack Context
		{
			get { return _context; }
		}

		public PropertyDescriptorCollection Properties
		{
			get { return new PropertyDescriptorCollection(new PropertyDescriptor[0]); }
		}

		public void AddSerializationProvider(IDesignerSerializationProvider provider)
		{
			if (!_providers.Contains(provider))
				_providers.Add(provider);
		}

		public void RemoveSerializationProvider(IDesignerSerializationProvider provider)
		{
			_providers.Remove(provider);
		}

		/// <summary>
		/// Creates an object of <paramref name="type"/>; a component is added to
		/// <see cref="Container"/> (if any) under <paramref name="name"/> when asked.
		/// </summary>
		public object CreateInstance(Type type, ICollection arguments, string name, bool addToContainer)
		{
			object[] args = null;
			if (arguments != null && arguments.Count > 0)
			{
				args = new object[arguments.Count];
				arguments.CopyTo(args, 0);
			}
			object instance = Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance, null, args, null);
			if (name != null)
				_names[instance] = name;
			IComponent component = instance as IComponent;
			if (addToContainer && component != null && _container != null)
				_container.Add(component, name);
			return instance;
		}

		public object GetInstance(string name)
		{
			foreach (KeyValuePair<object, string> pair in _names)
			{
				if (pair.Value == name)
					return pair.Key;
			}
			if (_container != null && _container.Components[name] != null)
				return _container.Components[name];
			if (ResolveName != null)
			{
				ResolveNameEventArgs args = new ResolveNameEventArgs(name);
				ResolveName(this, args);
				return args.Value;
			}
			return null;
		}

		public string GetName(object value)
		{
			string name;
			if (value != null && _names.TryGetValue(value, out name))
				return name;
			IComponent component = value as IComponent;
			return component != null && component.Site != null ? component.Site.Name : null;
		}

		public void SetName(object instance, string name)
		{
			_names[instance] = name;
		}

		public Type GetType(string typeName)
		{
			ITypeResolutionService resolution = (ITypeResolutionService)GetService(typeof(ITypeResolutionService));
			Type type = resolution != null ? resolution.GetType(typeName) : null;
			if (type == null)
			{
				try
				{
					type = Type.GetType(typeName);
				}
				catch (Exception)
				{
					type = null;
				}
			}
			return type;
		}

		public void ReportError(object errorInformation)
		{
			throw errorInformation as Exception ?? new InvalidOperationException(Convert.ToString(errorInformation, CultureInfo.InvariantCulture));
		}

		public object GetService(Type serviceType)
		{
			if (serviceType == typeof(IDesignerSerializationManager) || serviceType == typeof(XmlSerializationManager))
				return this;
			if (serviceType == typeof(IContainer))
				return _container;
			return _provider != null ? _provider.GetService(serviceType) : null;
		}

		#endregion
	}

	/// <summary>
	/// Gives the default serializers: the collection serializer for lists, the serializer of
	/// properties for other objects.
	/// </summary>
	public class XmlSerializationProvider : IDesignerSerializationProvider
	{
		internal static readonly XmlSerializationProvider Default = new XmlSerializationProvider();

		public object GetSerializer(IDesignerSerializationManager manager, object currentSerializer, Type objectType, Type serializerType)
		{
			if (serializerType != typeof(ObjectXmlSerializerBase))
				return null;
			if (currentSerializer != null)
				return currentSerializer;
			if (typeof(IList).IsAssignableFrom(objectType) && !objectType.IsArray)
				return new CollectionXmlSerializer();
			return new ObjectXmlSerializer();
		}
	}

	/// <summary>
	/// The serializer of a list: its items are written one after the other under its element
	/// (for a content property, under the element of the property) and read back into it.
	/// </summary>
	internal class CollectionXmlSerializer : ObjectXmlSerializer
	{
		protected override void SerializeProperties(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent)
		{
			IDesignerSerializationManager designerManager = manager;
			foreach (object item in (IList)instance)
			{
				designerManager.Context.Push(new XmlSerializerContext(null, instance, XmlSerializationScopes.Full));
				try
				{
					if (item == null)
					{
						XmlUtilities.SerializeNullValue(manager, document, parent);
						continue;
					}
					ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(null, item.GetType());
					serializer.Serialize(manager, item, document, parent);
				}
				finally
				{
					designerManager.Context.Pop();
				}
			}
		}

		/// <summary>
		/// Replaces the items of the list by those read.
		/// </summary>
		protected override void DeserializeProperties(XmlSerializationManager manager, XmlDocument document, object instance, XmlElement objectElement)
		{
			IList list = (IList)instance;
			IDesignerSerializationManager designerManager = manager;
			List<object> items = new List<object>();
			foreach (XmlNode node in objectElement.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null || element.NamespaceURI == XmlSerializationManager.DefinitionsNamespace)
					continue;
				if (XmlSerializationManager.IsNullElement(element))
				{
					items.Add(null);
					continue;
				}
				Type type = manager.ResolveType(element);
				if (type == null)
					throw new ArgumentException("Cannot resolve type " + element.LocalName);
				designerManager.Context.Push(new XmlSerializerContext(null, instance, XmlSerializationScopes.Full));
				try
				{
					ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(null, type);
					items.Add(serializer.Deserialize(manager, null, document, element));
				}
				finally
				{
					designerManager.Context.Pop();
				}
			}
			if (list.IsReadOnly)
				return;
			list.Clear();
			foreach (object item in items)
				list.Add(item);
		}
	}

	/// <summary>
	/// The serializer of an object written as text through its type converter (e.g. a
	/// transform or a font): an element of its type holding the text.
	/// </summary>
	internal sealed class TextXmlSerializer : ObjectXmlSerializerBase
	{
		internal static readonly TextXmlSerializer Instance = new TextXmlSerializer();

		/// <summary>
		/// Whether a converter writes and reads text.
		/// </summary>
		internal static bool CanConvert(TypeConverter converter)
		{
			return converter != null && converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string))
				&& !(converter is ReferenceConverter);
		}

		private static TypeConverter GetConverter(XmlSerializerContext context, Type type)
		{
			if (context != null && context.PropertyDescriptor != null)
				return context.PropertyDescriptor.Converter;
			return TypeDescriptor.GetConverter(type);
		}

		public override void Serialize(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent)
		{
			XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;
			if (instance == null)
			{
				XmlUtilities.SerializeNullInstance(manager, document, context, parent);
				return;
			}
			string text;
			try
			{
				text = GetConverter(context, instance.GetType()).ConvertToInvariantString(context, instance);
			}
			catch (Exception)
			{
				// A value the converter cannot write (e.g. a cursor that is no standard one) is
				// left out.
				return;
			}
			XmlElement element = manager.CreateClassElement(document, instance.GetType());
			element.AppendChild(document.CreateTextNode(text ?? ""));
			if (context != null && context.PropertyDescriptor != null)
			{
				XmlElement wrapper = document.CreateElement(parent.Prefix, context.PropertyDescriptor.Name, parent.NamespaceURI);
				wrapper.AppendChild(element);
				parent.AppendChild(wrapper);
			}
			else
			{
				parent.AppendChild(element);
			}
		}

		public override object Deserialize(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement element)
		{
			if (XmlSerializationManager.IsNullElement(element))
				return null;
			Type type = manager.ResolveType(element);
			if (type == null)
				return instance;
			XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;
			return GetConverter(context, type).ConvertFromInvariantString(context, element.InnerText);
		}
	}

	/// <summary>
	/// The name of a property given by an extender provider as written in the XML:
	/// "Provider.Property", where Provider is the definition name of the provider.
	/// </summary>
	internal sealed class ExtendedPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor _property;

		internal ExtendedPropertyDescriptor(PropertyDescriptor property, string providerName)
			: base(providerName + "." + property.Name, null)
		{
			_property = property;
		}

		public override AttributeCollection Attributes
		{
			get { return _property.Attributes; }
		}

		public override TypeConverter Converter
		{
			get { return _property.Converter; }
		}

		public override Type ComponentType
		{
			get { return _property.ComponentType; }
		}

		public override bool IsReadOnly
		{
			get { return _property.IsReadOnly; }
		}

		public override Type PropertyType
		{
			get { return _property.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return _property.CanResetValue(component);
		}

		public override object GetValue(object component)
		{
			return _property.GetValue(component);
		}

		public override void ResetValue(object component)
		{
			_property.ResetValue(component);
		}

		public override void SetValue(object component, object value)
		{
			_property.SetValue(component, value);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return _property.ShouldSerializeValue(component);
		}
	}

	/// <summary>
	/// Writes objects (graphic objects, anchors, styles, lists of them) as XML and reads them
	/// back.
	/// </summary>
	public class DiagramXmlSerializer
	{
		private const string RootName = "Diagram";
		private IServiceProvider _provider;
		private IContainer _container;

		public DiagramXmlSerializer()
		{
		}

		/// <summary>
		/// A serializer whose managers ask <paramref name="provider"/> for services and add the
		/// components they read to <paramref name="container"/>.
		/// </summary>
		public DiagramXmlSerializer(IServiceProvider provider, IContainer container)
		{
			_provider = provider;
			_container = container;
		}

		public void Serialize(object value, Stream stream)
		{
			XmlDocument document = Serialize(value);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			using (XmlWriter writer = XmlWriter.Create(stream, settings))
			{
				document.Save(writer);
			}
		}

		public object Deserialize(Stream stream)
		{
			XmlDocument document = new XmlDocument();
			document.Load(stream);
			return Deserialize(document);
		}

		/// <summary>
		/// The document holding <paramref name="value"/>.
		/// </summary>
		public XmlDocument Serialize(object value)
		{
			XmlDocument document = new XmlDocument();
			XmlElement root = document.CreateElement(RootName);
			document.AppendChild(root);
			XmlSerializationManager manager = new XmlSerializationManager(_provider, _container);
			IDesignerSerializationManager designerManager = manager;
			designerManager.Context.Push(new XmlSerializerContext(null, null, XmlSerializationScopes.Full));
			try
			{
				if (value == null)
				{
					XmlUtilities.SerializeNullValue(manager, document, root);
				}
				else
				{
					ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(null, value.GetType());
					serializer.Serialize(manager, value, document, root);
				}
			}
			finally
			{
				designerManager.Context.Pop();
			}
			manager.OnSerializationComplete();
			return document;
		}

		/// <summary>
		/// The object a document holds.
		/// </summary>
		public object Deserialize(XmlDocument document)
		{
			XmlElement root = document.DocumentElement;
			if (root == null)
				return null;
			XmlSerializationManager manager = new XmlSerializationManager(_provider, _container);
			manager.ReadDefinitions(root);
			XmlElement element = null;
			foreach (XmlNode node in root.ChildNodes)
			{
				element = node as XmlElement;
				if (element != null && element.NamespaceURI != XmlSerializationManager.DefinitionsNamespace)
					break;
				element = null;
			}
			if (element == null || XmlSerializationManager.IsNullElement(element))
				return null;
			Type type = manager.ResolveType(element);
			if (type == null)
				throw new ArgumentException("Cannot resolve type " + element.LocalName);
			IDesignerSerializationManager designerManager = manager;
			object result;
			designerManager.Context.Push(new XmlSerializerContext(null, null, XmlSerializationScopes.Full));
			try
			{
				ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(null, type);
				result = serializer.Deserialize(manager, null, document, element);
				manager.ApplyExtendedProperties(document);
			}
			finally
			{
				designerManager.Context.Pop();
			}
			manager.OnSerializationComplete();
			return result;
		}
	}
}
