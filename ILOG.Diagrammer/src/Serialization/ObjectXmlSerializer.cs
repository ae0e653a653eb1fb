using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.Xml;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Serialization
{
    /// <summary>
    /// Serializer for reference types and for value types or strings. Reference types get a class
    /// element plus their properties. An object seen twice is written once, with a def:Name on the
    /// first element and a ref:Name on each later one. An object that equals a public static field
    /// of its own type is written as a ref:Member naming that field.
    /// </summary>
    public class ObjectXmlSerializer : ObjectXmlSerializerBase
    {
        /// <summary>
        /// Cache of the declared public static fields per type, shared by all instances and never
        /// cleared. Dictionary is not thread-safe, so concurrent serializations could race on it.
        /// </summary>
        private static Dictionary<Type, FieldInfo[]> _staticField = new Dictionary<Type, FieldInfo[]>();

        private const string DefNameAttribute = "def:Name";
        private const string RefNameAttribute = "ref:Name";
        private const string RefMemberAttribute = "ref:Member";

        protected internal ObjectXmlSerializer()
        {
        }

        public override void Serialize(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            // decl holds the type element. wrapper is the property-named element around it.
            // parentElement is where properties go.
            XmlElement decl = null; // this is initialized with user type element
            XmlElement wrapper = null; // if we have property descriptor we wrap the type element
            XmlElement parentElement = parent; // this is initialized with either type element or wrapper

            // get the context
            XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;

            // A null instance is written as a null marker under the parent, with no wrapper and no
            // declaration.
            if (instance == null)
            {
                XmlUtilities.SerializeNullInstance(manager, document, context, parent);
                return;
            }

            // Types with no default constructor are skipped unless they can be rebuilt from a
            // static field or are content properties.
            if (!ShouldSerialize(instance, manager, document, context))
            {
                return;
            }

            // if we get here -  we definitely have some serializable data,
            // either declaration or properties
            if ((context != null) && (context.PropertyDescriptor != null))
            {
                // this is property wrapper
                wrapper = document.CreateElement(parent.Prefix, context.PropertyDescriptor.Name,
                    parent.NamespaceURI);
                parentElement = wrapper;
            }

            // before we serialize anything we need to know whether current instance
            // is root of the serialized tree
            bool isRoot = false; // root is always owned by the serialization manager

            try
            {
                // decide whether to go for declaration or not.
                bool shouldSerializeDeclaration = ShouldSerializeDeclaration(instance,
                    manager, document, context);

                // make sure we serialize properties
                bool serializeProperties = ((context != null) && context.SerializeProperties);

                // check if there is a ref element, if there is one then update attributes
                // to reflect the relationship between circurlar references
                XmlElement refElement = manager.GetElement(instance);

                bool isDefinition = manager.IsDefinition(refElement);
                if (refElement != null)
                {
                    // The instance is already written, and this occurrence only needs a ref:Name
                    // on the wrapper. Writing a new class element here would duplicate the object.
                    if (serializeProperties && wrapper != null && !isDefinition)
                        shouldSerializeDeclaration = false; // we are not serializing declaration but defintion
                }

                if (shouldSerializeDeclaration)
                {
                    // Value-type object serialization.
                    Type type = instance.GetType();
                    // Strings and value types become text through their TypeConverter, using the
                    // invariant culture so the output does not depend on the machine's locale.
                    // They have no separate properties.
                    if (type.IsValueType || type == typeof(string))
                    {
                        serializeProperties = false;

                        // create element wrapper
                        decl = manager.CreateClassElement(document, type);

                        TypeConverter converter = TypeDescriptor.GetConverter(type);
                        string text = (string)converter.ConvertTo(context, CultureInfo.InvariantCulture, instance, typeof(string));
                        XmlText xmlText = document.CreateTextNode(text);
                        decl.AppendChild(xmlText);
                    }
                    // check for circurlar references, if there is one then  break it by
                    // adding definition element
                    else if (isDefinition)
                    {
                        manager.RemoveDefinition(refElement);
                        parentElement = refElement;
                        decl = refElement;
                    }
                    else
                    {
                        // When refElement is not null, SerializeDeclaration returns an element
                        // that only carries ref:Name.
                        decl = SerializeDeclaration(manager, instance, document, parent, refElement);
                        if (refElement != null)
                        {
                            // we have reference element and definition element thus
                            // no need to serialize properties
                            serializeProperties = false;
                        }
                        else
                        {
                            parentElement = decl;

                            // An instance that equals one of its type's static fields is stored by
                            // field name. Deserialization reads that field back, so the identity
                            // is kept and no properties are needed.
                            FieldInfo fieldInfo = GetStaticField(type, instance);
                            if (fieldInfo != null)
                            {
                                // its a static field reference
                                XmlAttribute refMemberAttribute = document.CreateAttribute(RefMemberAttribute, "References");
                                refMemberAttribute.Value = fieldInfo.Name;
                                decl.Attributes.Append(refMemberAttribute);

                                serializeProperties = false; // no need to serialize properties
                            }
                        }
                    }
                }

                if (serializeProperties)
                {
                    // A repeated instance inside a property wrapper is written as a reference, not
                    // as its properties a second time.
                    if ((wrapper != null) && (refElement != null) && !isDefinition)
                        MakeRefDefRelationship(manager, document, refElement, wrapper, instance);
                    else
                        SerializeProperties(manager, instance, document, parentElement);
                }
            }
            finally
            {
                if (isRoot)
                {
                    manager.Container.Remove(instance as IComponent);
                }
            }


            if (decl != null)
            {
                // Elements are attached only after all properties are written. Until then they are
                // built detached from the document.
                if (wrapper != null)
                {
                    wrapper.AppendChild(decl);
                    parent.AppendChild(wrapper);
                }
                else
                {
                    parent.AppendChild(decl);
                }
            }
            else if ((decl == null) && (wrapper != null))
            {
                // if there are properties serialized, but no declaration then append it
                if (!wrapper.IsEmpty || wrapper.HasAttributes)
                {
                    parent.AppendChild(wrapper);
                }
                // else don't do anything, because it would be empty element and we would bring
                // no additional information with it - so the database size would grow - we don't
                // want that, so the best think is not to do anything.
            }
        }

        /// <summary>
        /// By default the type element is written only when the current context asks for the class
        /// scope.
        /// </summary>
        protected virtual bool ShouldSerializeDeclaration(object instance, XmlSerializationManager manager,
            XmlDocument document, XmlSerializerContext context)
        {
            return (context != null) && (context.SerializeClass);
        }

        protected virtual bool ShouldSerialize(object instance, XmlSerializationManager manager,
            XmlDocument document, XmlSerializerContext context)
        {
            Type type = instance.GetType();
            if (type.IsValueType || (type == typeof(string)))
            {
                return true;
            }
            // Deserialization creates objects with the parameterless constructor, so any other
            // type must be recoverable some other way.
            if (type.GetConstructor(Type.EmptyTypes) == null)
            {
                // if the type does not have the default constructor
                // may be it's a static field???
                if (GetStaticField(type, instance) != null)
                {
                    return true;
                }
                // may be it's an object with PersistContent visibility (?)
                if ((context != null) && (context.PropertyDescriptor != null) &&
                    (context.PropertyDescriptor.SerializationVisibility == DesignerSerializationVisibility.Content))
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the class element for the instance. A first occurrence is registered with the
        /// manager. A repeat is only linked to the first element.
        /// </summary>
        protected virtual XmlElement SerializeDeclaration(XmlSerializationManager manager, object instance,
            XmlDocument document, XmlElement parent, XmlElement refElement)
        {
            Type tInstance = instance.GetType();
            XmlElement element = manager.CreateClassElement(document, tInstance);

            // This is to handle circular references  in Serialization e.g - MainObject contains Object1 & Object2, Object1 contains reference to Object2 and
            // Object2 contains reference to Object1. So when we serialize MainObject. it will serialize Object1 and then Object2. As Object2 need reference
            // to Object1 which is already serialized, we will not serialize it, but we will add ref-def attribute to show this reference.
            if (refElement != null)
            {
                MakeRefDefRelationship(manager, document, refElement, element, instance);
            }
            else
                manager.SetElement(instance, element);

            return element;
        }

        // MakeRefDefRelationship : Add definition tag i.e def:Name, setting it to unique ID and updating ref attribute of element
        // to this Unique ID to let the serialization manager know that it need referente to the element which is tagged as definition.
        private static void MakeRefDefRelationship(XmlSerializationManager manager, XmlDocument document, XmlElement refElement, XmlElement element, object instance)
        {
            XmlAttribute att = refElement.Attributes[DefNameAttribute];
            string defName;
            if (att != null)
            {
                // it already is a definition of a previously serialized element
                // just need to add a ref  to the definition for the current element
                // to be serialized
                defName = att.Value;
            }
            else
            {
                //create definition and ref
                defName = manager.GenerateId(instance);
                att = document.CreateAttribute(DefNameAttribute, "Definitions");
                att.Value = defName;
                refElement.Attributes.Append(att);
            }

            att = document.CreateAttribute(RefNameAttribute, "References");
            att.Value = defName;
            element.Attributes.Append(att);
        }

        /// <summary>
        /// Returns the first public static field declared directly on the type whose value is this
        /// same object (reference equality), or null. Inherited static fields are not searched.
        /// </summary>
        private static FieldInfo GetStaticField(Type instanceType, object instance)
        {
            FieldInfo[] fieldInfos = null; 
            if(!_staticField.TryGetValue(instanceType, out fieldInfos))
            {
                fieldInfos =  instanceType.GetFields(BindingFlags.DeclaredOnly |
                                                         BindingFlags.Public | BindingFlags.Static);
                _staticField[instanceType] = fieldInfos;
            }

            foreach (FieldInfo fi in fieldInfos)
            {
                // The == here compares object references, so a boxed value type never matches.
                if (instance == fi.GetValue(null))
                {
                    return fi;
                }
            }
            return null; // not found
        }

        // Get Extended Properties in the case the the object being serialized is extended
        private static PropertyDescriptorCollection GetExtendedProperties(XmlSerializationManager manager, object instance)
        {
            // serialized instances will be a collection of all the serialized objects
            if (manager.SerializedInstances == null) { } 

            XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;
            // This assumes a context is on the stack. The caller only calls this after checking
            // that context is not null.
            IExtenderProvider[] providers = context.ExtenderProviders;

            if ((providers == null) || (providers.Length == 0))
            {
                return PropertyDescriptorCollection.Empty;
            }

            List<PropertyDescriptor> propertyList = new List<PropertyDescriptor>();
            Type instanceType = instance.GetType();
            foreach (IExtenderProvider provider in providers)
            {
                // see if this provider extends this object. If it doesn't, we don't care about
                // any of its properties.
                if (provider.CanExtend(instance))
                {
                    // This is one of our extender properties.  Create a property
                    // descriptor for it and add it to the list.
                    Type providerType = provider.GetType();
                    AttributeCollection attributes = TypeDescriptor.GetAttributes(providerType);

                    foreach (Attribute attr in attributes)
                    {
                        // find the provided attribute
                        ProvidePropertyAttribute pp = attr as ProvidePropertyAttribute;

                        if (pp == null)
                        {
                            continue;
                        }

                        // see if this extended object is compatible with the designated extendee type
                        Type extendeeType = GetTypeFromName(pp.ReceiverTypeName);
                        if ((extendeeType == null) || (extendeeType.IsAssignableFrom(instanceType) == false))
                        {
                            continue;
                        }

                        // now see if the object really was extended by checking some
                        // methods.  First, find the getter method.
                        MethodInfo getter = providerType.GetMethod("Get" + pp.PropertyName, new Type[] { extendeeType });

                        if ((getter != null) && (getter.IsStatic == false) && (getter.IsPublic))
                        {
                            ExtenderProviderPropertyDescriptor ExProvPropDesc =
                                            new ExtenderProviderPropertyDescriptor(provider,
                                            providerType, pp.PropertyName, getter.ReturnType, extendeeType, getter);
                            propertyList.Add(ExProvPropDesc);
                        }
                    }
                }
            }
            if (propertyList == null)
            {
                return PropertyDescriptorCollection.Empty;
            }
            else
            {
                return new PropertyDescriptorCollection(propertyList.ToArray(), true);
            }
        }

        /// <summary>
        /// Tries the full type name first. If that fails, it retries with everything from the first
        /// comma onward removed. For example, "A.B, Asm" is retried as "A.B".
        /// </summary>
        private static Type GetTypeFromName(string typeName)
        {
            Type t = Type.GetType(typeName);
            if (t == null)
            {
                int pos = typeName.IndexOf(',');
                if (pos != -1)
                {
                    t = Type.GetType(typeName.Substring(0, pos));
                }
            }
            return t;
        }

        // Like any good serializer, this method will spit out all properties no matter if
        // they are read only or not.  DesignerSerializationVisibility.Hidden means "don't
        // serialize this property at all", and DesignerSerializationVisibility.Content
        // means "treat me as a content property, and don't serialize my type, ID, or
        // designation."  Read-Only properties are automatically promoted to content
        // properties.

        protected virtual void SerializeProperties(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent)
        {
            PropertyDescriptorCollection props = null;

            // this method checks if the object to serialize is extended, then gets extended properties collection
            // and returns it
            XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;
            // An unsited component carries no extender properties through TypeDescriptor, so they
            // are collected directly from the context's providers. In that case only the extender
            // properties are written.
            if (context != null && context.ExtenderProviders != null && instance is IComponent && ((IComponent)instance).Site == null)
            {
                props = GetExtendedProperties(manager, instance);
            }
            else
            {
                props = TypeDescriptor.GetProperties(instance, true);
            }

            int count = props.Count;
            for (int i = 0; i < count; i++)
            {
                PropertyDescriptor prop = props[i];
                SerializeProperty(manager, instance, document, parent, prop);
            }
        }


        protected virtual void SerializeProperty(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement parent, PropertyDescriptor pdesc)
        {
            Type type = pdesc.PropertyType;
            // Properties of non-public types are never written.
            if (type.IsPublic || type.IsNestedPublic || type.IsEnum)
            {
                bool persistContent = false; // content property
                bool ro = false; // read-only property
                bool skip = false; // skip this property
                string propertyDefName = null; // property def name - if truly extender property then no default value serialization

                ro = pdesc.IsReadOnly;
                //---------------------------------------------------------------------
                // Extender property processing.
                //---------------------------------------------------------------------
                ExtenderProviderPropertyDescriptor extPropDesc = pdesc as ExtenderProviderPropertyDescriptor;
                // The provider must have an element in the document before a property can refer to
                // it. If it has none, a definition placeholder is made. If that cannot be done,
                // the property is skipped.
                if (extPropDesc != null && instance is IComponent)
                {
                    IExtenderProvider extender = extPropDesc.Provider;
                    XmlElement el = manager.GetElement(extender);
                    if (el == null)
                    {
                        el = AddDefinitionElement(document, manager, extender);
                    }
                    if (el == null)
                    {
                        skip = true;
                    }
                    // The provider's def name qualifies the property name in the output. If no
                    // name can be obtained, the placeholder is withdrawn and the property is
                    // skipped.
                    propertyDefName = manager.GetDefName(document, extender, true);
                    if (propertyDefName == null)
                    {
                        manager.RemoveDefinition(el);
                        skip = true;
                    }
                }

                //---------------------------------------------------------------------
                // Get attributes and check visibility (value only - not attribute)
                //---------------------------------------------------------------------
                if (skip == false)
                {
                    AttributeCollection atts = pdesc.Attributes;
                    if (atts.Contains(DesignerSerializationVisibilityAttribute.Content))
                    {
                        persistContent = true;
                    }
                    else if (atts.Contains(DesignerSerializationVisibilityAttribute.Hidden))
                    {
                        skip = true;
                    }
                    else if (atts.Contains(DesignerSerializationVisibilityAttribute.Visible))
                    {
                        // A property that is both visible and read-only cannot be restored by
                        // setting it, so it is not written.
                        if (ro)
                        {
                            skip = true;
                        }
                    }

                    if ((skip == false) && (instance is IComponent))
                    {
                        //---------------------------------------------------------------------
                        // If the Extender Provider hasn't been serialized, do it now.
                        //---------------------------------------------------------------------
                        ExtenderProvidedPropertyAttribute extenderProvidedAttrib = (ExtenderProvidedPropertyAttribute)pdesc.Attributes[typeof(ExtenderProvidedPropertyAttribute)];
                        if (extenderProvidedAttrib != null && extenderProvidedAttrib.Provider != null)
                        {
                            IExtenderProvider provider = extenderProvidedAttrib.Provider;
                            XmlElement el = manager.GetElement(provider);
                            if (el == null)
                            {
                                el = AddDefinitionElement(document, manager, provider);
                            }
                            if (el == null)
                            {
                                skip = true;
                            }
                            else
                            {
                                propertyDefName = manager.GetDefName(document, provider, true);
                                if (propertyDefName == null)
                                {
                                    manager.RemoveDefinition(el);
                                    skip = true;
                                }
                            }
                        }
                    }
                }

                //---------------------------------------------------------------------
                // Serialize data.
                //---------------------------------------------------------------------
                if (!skip)
                {
                    // A read-only property is written only when it is marked as content. Its value
                    // is then filled in place on load.
                    if (persistContent || (!ro))
                    {
                        if (propertyDefName != null)
                        {
                            // The property is renamed with the provider's def name, which tells it
                            // apart from the object's own properties.
                            pdesc = new ExtendedPropertyDescriptor(pdesc, propertyDefName);
                        }

                        // it is some serializable property
                        if (pdesc.ShouldSerializeValue(instance))
                        {
                            object value = GetPropertyValue(instance, pdesc);

                            // A content property writes only its properties. Any other value also
                            // gets its type declaration.
                            XmlSerializationScopes xmlSerializationScopes = persistContent ? XmlSerializationScopes.Properties : XmlSerializationScopes.Full;
                            ((IDesignerSerializationManager)manager).Context.Push(new XmlSerializerContext(pdesc, instance, xmlSerializationScopes));
                            //is null property
                            if (value == null)
                            {
                                XmlUtilities.SerializeNullProperty(manager, document, pdesc, parent);
                            }
                            else
                            {
                                ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(pdesc, value.GetType());
                                if (serializer != null)
                                {
                                    serializer.Serialize(manager, value, document, parent);
                                }
                            }
                            ((IDesignerSerializationManager)manager).Context.Pop();
                        }
                    }
                }
            } // if property is public
        }

        protected virtual object GetPropertyValue(object instance, PropertyDescriptor pdesc)
        {
            return pdesc.GetValue(instance);
        }

        // this has internal visibility because XmlUtilities is calling it as well
        internal static XmlElement AddDefinitionElement(XmlDocument document, XmlSerializationManager manager, object obj)
        {
            // check if the type does have  public default constructor - if not possibly its a compiler-generated
            // singleton type in a module and we can ignore this object
            if (obj.GetType().GetConstructor(Type.EmptyTypes) == null)
            {
                return null;
            }

            // The element is registered both as a definition and as the object's element. A later
            // Serialize of the same object then finds it and fills it in place.
            XmlElement el = manager.CreateClassElement(document, obj.GetType());
            // add the definition element as a part of resources for the serializationManager
            manager.AddDefinition(obj, document, el);
            // set the result to be this element
            manager.SetElement(obj, el);

            return el;
        }

        public override object Deserialize(XmlSerializationManager manager, object instance, XmlDocument document, XmlElement element)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }
            if (XmlSerializationManager.IsNullElement(element))
            {
                return null;
            }

            // get the context
            XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;

            // With the class scope, a new instance is created or an existing one found from the
            // element. Otherwise the instance passed in is filled.
            if ((context != null) && context.SerializeClass)
            {
                instance = DeserializeDeclaration(manager, document, element);
            }
            if ((instance != null) && (context != null) && context.SerializeProperties)
            {
                bool isRefElement = IsRefElement(element);
                ISupportInitialize initialize = null;
                // A ref element points to an object that is already built, so no BeginInit session
                // is opened for it.
                if (!isRefElement)
                {
                    initialize = instance as ISupportInitialize;
                    if (initialize != null)
                    {
                        initialize.BeginInit();
                    }
                }
                DeserializeProperties(manager, document, instance, element);
                // EndInit is skipped when the manager does not end sessions. BeginInit may then
                // stay unmatched here.
                if ((initialize != null) &&
                    (manager.EndsSupportInitalizeSession == true))
                {
                    initialize.EndInit();
                }
            }
            return instance; // return the serialized instance
        }

        // check whether this is reference element or not
        private static bool IsRefElement(XmlElement element)
        {
            string refElementName = null;

            if (element.HasAttribute(RefNameAttribute))
                refElementName = element.GetAttribute(RefNameAttribute);
            return !string.IsNullOrEmpty(refElementName);
        }

        protected virtual object DeserializeDeclaration(XmlSerializationManager manager, XmlDocument document, XmlElement objectElement)
        {
            // get the serialized object
            object obj = manager.GetInstance(objectElement);

            // An element that was already deserialized returns the same object, so shared
            // references stay shared.
            if (obj != null)
            {
                return obj;
            }

            //------------------------------------------------
            // to check whether current element is a ref
            // this is property set to ref name
            string refName = null;

            if (objectElement.HasAttribute(RefNameAttribute))
            {
                refName = objectElement.GetAttribute(RefNameAttribute);
            }

            if ((refName != null) && (refName.Length > 0))
            {
                // going for a StaticField reference, just update context.
                return GetReference(manager, document, refName);
            }

            //------------------------------------------------
            // create instance
            Type objType = manager.ResolveType(objectElement);
            if (objType == null)
            {
                throw new ArgumentException("Cannot resolve type :" + objectElement.LocalName);
            }

            // find if type is a value object
            if (objType.IsValueType || (objType == typeof(string)))
            {
                string str = null;
                XmlNode val = objectElement.FirstChild;
                // Only the first text child is used. Other nodes, such as comments, are skipped.
                while ((val != null) && (val.NodeType != XmlNodeType.Text))
                {
                    val = val.NextSibling;
                }
                if (val != null)
                    str = val.Value;

                // Empty text leaves obj null, not a default value.
                if ((str != null) && (str.Length > 0))
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(objType);
                    XmlSerializerContext context = ((IDesignerSerializationManager)manager).Context[typeof(XmlSerializerContext)] as XmlSerializerContext;
                    obj = converter.ConvertFrom(context, CultureInfo.InvariantCulture, str);
                }
            }
            else
            {
                // very special case, if this serialized class is a static type initializer, then just
                // update the context and return result.
                string name = null;
                if (objectElement.HasAttribute(RefMemberAttribute))
                {
                    string staticMemberInitializerName = objectElement.GetAttribute(RefMemberAttribute);
                    // Only public fields are found, which matches the fields GetStaticField can
                    // write.
                    FieldInfo fInfo = objType.GetField(staticMemberInitializerName);
                    if (fInfo == null)
                    {
                        throw new InvalidOperationException(string.Format("Cannot resolve member {0} of Type {1}", staticMemberInitializerName, objType));
                    }
                    obj = fInfo.GetValue(null);
                }
                else
                {
                    // create instance
                    // find if its a component
                    if (typeof(IComponent).IsAssignableFrom(objType) && objectElement.HasAttribute("Name"))
                    {
                        name = objectElement.GetAttribute("Name");
                        INameCreationService ncs = ((IServiceProvider)manager).GetService(typeof(INameCreationService)) as INameCreationService;
                        if (ncs == null || !ncs.IsValidName(name))
                        {
                            name = null;
                        }
                    }
                    obj = CreateInstance(manager, document, objType, name, objectElement);
                    if (obj == null)
                    {
                        throw new ArgumentException("Cannot create instance of type " + objType);
                    }
                    // Registered before the properties are read, so any circular reference back to
                    // this object resolves to it.
                    manager.SetElement(obj, objectElement);
                }
            }

            return obj;
        }

        private object GetReference(XmlSerializationManager manager, XmlDocument document, string refName)
        {
            object refObject = null;
            // find a ref in reference collection
            XmlElement definitionElement = (XmlElement)manager.DefNameMapping[refName];
            // An unknown ref name gives null without an error.
            if (definitionElement != null)
            {
                refObject = manager.GetInstance(definitionElement);
                if (refObject != null)
                {
                    return refObject;
                }
                else
                {
                    // The definition is deserialized with whatever context is currently on the
                    // stack.
                    refObject = Deserialize(manager, null, document, definitionElement);
                }
            }
            return refObject;
        }

        //--------------------------------------------------------
        // here when we instantiate a new object
        protected virtual object CreateInstance(IDesignerSerializationManager manager, XmlDocument document, Type objType, string name, XmlElement element)
        {
            object instance = null;
            if (instance == null)
            {
                instance = manager.CreateInstance(objType, null, name, true); // we always use default constructor
            }

            return instance;
        }

        protected virtual void DeserializeProperties(XmlSerializationManager manager, XmlDocument document, object instance, XmlElement objectElement)
        {
            IComponent component = instance as IComponent;
            // always require all properties - to set proper attribute
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance, true);

            //-----------------------------------------------------
            // going through attributes - they are always value properties
            XmlAttributeCollection propertyAttributes = objectElement.Attributes;

            foreach (XmlAttribute attribute in propertyAttributes)
            {
                // Hmmmmm this is bit trickier - we do not serialize xmlns attributes, right?
                // may be the best way is to ask the manager to verify if this is a property
                // may be there is a service based solution - so this mean we need a property name
                if (attribute.Prefix.Length <= 0)
                {
                    string propName = attribute.LocalName;
                    PropertyDescriptor pDesc = properties[propName];
                    // A dotted name that is not a known property is an extender-provided property.
                    // It is queued and applied later, once the providers exist.
                    if ((pDesc == null) && (instance is IComponent))
                    {
                        // extender provided property 
                        int dotIndex = propName.IndexOf('.');
                        if (dotIndex == -1)
                        {
                            // if the name does not have corresponding type, then just ignore
                            // this - do not update a database
                            continue;
                        }
                        // this is an extender provided property if include dot property
                        manager.AddExtenderProvidedProperty(instance, attribute); // add extender for delayed deserialization
                    }
                    if (pDesc != null)
                    {
                        // if the property is an attribute thus it is a value property, but not a content property!!!
                        ((IDesignerSerializationManager)manager).Context.Push(new XmlSerializerContext(pDesc, instance, XmlSerializationScopes.Declaration));
                        ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(pDesc, null);
                        if (serializer != null)
                        {
                            object value = serializer.Deserialize(manager, null, document, objectElement);
                            // A sited component is not renamed from the file unless the manager
                            // uses the default container.
                            if ((component != null) && (component.Site != null) && "Name".Equals(pDesc.Name) && (manager.IsDefaultContainer == false) && (pDesc.IsReadOnly == false))
                            {
                                ((IDesignerSerializationManager)manager).Context.Pop();
                                continue;
                            }
                            if ((value != null) && (pDesc.IsReadOnly == false))
                            {
                                pDesc.SetValue(instance, value);
                            }
                        }
                        ((IDesignerSerializationManager)manager).Context.Pop();
                    }
                }
            } // foreach attribute

            //-------------------------------------------------------------
            // the best way to get properties is to call a serializer - it will return
            // us the required objects
            XmlNodeList objectProperties = objectElement.ChildNodes;
            foreach (XmlNode node in objectProperties)
            {
                XmlElement element = node as XmlElement;
                if (element != null)
                {
                    string propName = element.LocalName;

                    //Note we need to use  data  for some properties that are not serialized on
                    // declaration. Content PDs are serialized in the outer element
                    object objectValue = null;
                    bool doSet = true;

                    PropertyDescriptor pDesc = properties[propName];
                    if (pDesc == null)
                    {
                        int dotIndex = propName.IndexOf('.');
                        if (dotIndex != -1)
                        {
                            // means it's an extender provided property
                            manager.AddExtenderProvidedProperty(instance, element);
                        }
                    }
                    else
                    {
                        DesignerSerializationVisibilityAttribute att =
                            (DesignerSerializationVisibilityAttribute)pDesc.Attributes[typeof(DesignerSerializationVisibilityAttribute)];
                        // content
                        if ((att != null) && (att.Visibility == DesignerSerializationVisibility.Content))
                        {
                            objectValue = GetPropertyValue(instance, pDesc);
                            // do not need to set it again - it's a content property value
                            // are set by reference
                            doSet = false;
                        }
                        if (doSet == false)
                        {
                            ((IDesignerSerializationManager)manager).Context.Push(new XmlSerializerContext(pDesc, instance, XmlSerializationScopes.Properties));
                            ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(pDesc, null);
                            if (serializer != null)
                            {
                                DiagramUtil.RaiseComponentChanging(instance as IComponent, pDesc.Name);
                                objectValue = serializer.Deserialize(manager, objectValue, document, element);
                                DiagramUtil.RaiseComponentChanged(instance as IComponent, pDesc.Name);
                            }
                            ((IDesignerSerializationManager)manager).Context.Pop();
                        }
                        else if (element.HasAttribute(RefNameAttribute))
                        {
                            string refName = element.GetAttribute(RefNameAttribute);
                            // just need a reference, already serialized
                            objectValue = GetReference(manager, document, refName);
                        }
                        else
                        {
                            //Handle bag and collection props here
                            XmlElement objectElem = XmlUtilities.GetFirstChildElement(element);
                            if ((objectElem != null) && !XmlSerializationManager.IsNullElement(objectElem))
                            {
                                Type objectType = manager.ResolveType(objectElem);
                                if (objectType == null)
                                {
                                    throw new ArgumentException("Cannot resolve type " + objectElem.LocalName);
                                }
                                ((IDesignerSerializationManager)manager).Context.Push(new XmlSerializerContext(pDesc, instance, XmlSerializationScopes.Full));
                                ObjectXmlSerializerBase serializer = (ObjectXmlSerializerBase)manager.GetSerializer(pDesc, objectType);
                                if (serializer != null)
                                {
                                    objectValue = serializer.Deserialize(manager, objectValue, document, objectElem);
                                }
                                ((IDesignerSerializationManager)manager).Context.Pop();
                            }
                        }
                        //check Read only
                        if ((doSet == true) && (pDesc.IsReadOnly == false))
                        {
                            pDesc.SetValue(instance, objectValue);
                        }
                    }
                }
            } // foreach node
        } // end of method

        // Property descriptor for a property provided by an extender provider
        internal sealed class ExtenderProviderPropertyDescriptor : PropertyDescriptor
        {
            public static readonly CodeAccessPermission FullReflection;
            /// <summary>
            /// Sentinel meaning "no DefaultValue attribute". It lets a default value of null be
            /// told apart from no default.
            /// </summary>
            private static readonly object None;
            private Type _extenderType;
            private Type _extendeeType;
            private Type _propertyType;
            private IExtenderProvider _extender;
            private MethodInfo _getter;
            private object _defaultValue;
            private MethodInfo _shouldSerializeMethod;

            static ExtenderProviderPropertyDescriptor()
            {
                None = new object();
                FullReflection = new ReflectionPermission(PermissionState.Unrestricted);
            }

            public ExtenderProviderPropertyDescriptor(IExtenderProvider extender, Type extenderType, string name,
                Type propertyType, Type extendeeType, MethodInfo getter)
                : base(name, null)
            {
                _extender = extender;
                _extenderType = extenderType;
                _propertyType = propertyType;
                _extendeeType = extendeeType;
                _getter = getter;
                InitializeMemberInfos();
            }

            private void InitializeMemberInfos()
            {
                Type[] args = new Type[] { _extendeeType };
                // The assert raises reflection rights only for the non-public method lookup and is
                // always reverted.
                FullReflection.Assert();
                try
                {
                    _shouldSerializeMethod = FindMethod(_extenderType, "ShouldSerialize" + Name, args, typeof(bool), false);
                }
                finally
                {
                    CodeAccessPermission.RevertAssert();
                }
                // Attributes is filled through FillAttributes, which needs _extenderType. That is
                // why this runs after the fields are assigned.
                Attribute defaultValueAttribute = Attributes[typeof(DefaultValueAttribute)];
                _defaultValue = (defaultValueAttribute != null) ? ((DefaultValueAttribute)defaultValueAttribute).Value : None;
            }

            protected override void FillAttributes(IList attributesList)
            {
                foreach (Attribute typeAttribute in TypeDescriptor.GetAttributes(PropertyType))
                {
                    attributesList.Add(typeAttribute);
                }

                BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Walks the base types below object, adding the attributes of each GetX it finds,
                // including non-public ones.
                for (Type currentType = _extenderType; (currentType != null) && (currentType != typeof(object)); currentType = currentType.BaseType)
                {
                    MemberInfo getterMember = currentType.GetMethod("Get" + Name, flags);
                    if (getterMember != null)
                    {
                        Attribute[] memberAttributes = (Attribute[])getterMember.GetCustomAttributes(typeof(Attribute), false);
                        foreach (Attribute memberAttribute in memberAttributes)
                        {
                            attributesList.Add(memberAttribute);
                        }
                    }
                }
                base.FillAttributes(attributesList);
            }

            public override object GetValue(object obj)
            {
                _extender = (IExtenderProvider)GetInvocationTarget(_extenderType, _extender);
                return _getter.Invoke(_extender, new object[] { obj });
            }

            public override bool ShouldSerializeValue(object component)
            {
                // A declared default takes priority over any ShouldSerializeX method.
                if (_defaultValue != None)
                {
                    return !object.Equals(_defaultValue, GetValue(component));
                }
                if (_shouldSerializeMethod != null)
                {
                    // If ShouldSerializeX throws, the value is written anyway.
                    try
                    {
                        IExtenderProvider target = (IExtenderProvider)GetInvocationTarget(_extenderType, _extender);
                        return (bool)_shouldSerializeMethod.Invoke(target, new object[] { component });
                    }
                    catch
                    {
                    }
                }
                return true;
            }

            public Type ExtendeeType
            {
                get { return _extendeeType; }
            }

            public IExtenderProvider Provider
            {
                get { return _extender; }
            }

            public override Type ComponentType
            {
                get { return _extenderType; }
            }

            public override Type PropertyType
            {
                get { return _propertyType; }
            }

            public override bool IsReadOnly
            {
                get { return false; }
            }

            public override bool CanResetValue(object component)
            {
                return true;
            }

            public override void ResetValue(object component)
            {
            }

            public override void SetValue(object component, object value)
            {
            }
        }

    }

}
