using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing
{
	/// <summary>
	/// Creates property bags for properties of an object, which read and write the values of that object's properties.
	/// </summary>
	public class PropertyBagProvider
	{
		#region Class Member Declarations
		private readonly object _source;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBagProvider"/> class.
		/// </summary>
		/// <param name="source">The object whose properties are put in the property bags.</param>
		public PropertyBagProvider(object source)
		{
			if(source == null)
			{
				throw new ArgumentNullException("source");
			}
			_source = source;
		}


		/// <summary>
		/// Creates a property bag with the public properties of the source object whose names are specified. The attributes of the properties
		/// (category, description, editor, type converter, default value...) are taken over.
		/// </summary>
		/// <param name="propertyNames">The names of the properties to put in the bag.</param>
		/// <returns>The property bag</returns>
		public PropertyBag CreatePropertyBag(HashSet<string> propertyNames)
		{
			var toReturn = new PropertyBag();
			var propertiesPerName = new Dictionary<string, PropertyInfo>();
			foreach(PropertyInfo property in _source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if((propertyNames == null) || !propertyNames.Contains(property.Name) || (property.GetIndexParameters().Length > 0) ||
				   propertiesPerName.ContainsKey(property.Name))
				{
					continue;
				}
				propertiesPerName.Add(property.Name, property);
				var attributes = property.GetCustomAttributes(true).OfType<Attribute>().ToList();
				var category = attributes.OfType<CategoryAttribute>().Select(a => a.Category).FirstOrDefault();
				var description = attributes.OfType<DescriptionAttribute>().Select(a => a.Description).FirstOrDefault();
				var specification = new PropertySpecification(property.Name, property.PropertyType, category, description);
				var defaultValueAttribute = attributes.OfType<DefaultValueAttribute>().FirstOrDefault();
				if(defaultValueAttribute != null)
				{
					specification.DefaultValue = defaultValueAttribute.Value;
				}
				specification.Attributes.AddRange(attributes.Where(a => !(a is CategoryAttribute) && !(a is DescriptionAttribute) && !(a is DefaultValueAttribute)));
				if(!property.CanWrite || (property.GetSetMethod() == null))
				{
					specification.Attributes.Add(new ReadOnlyAttribute(true));
				}
				toReturn.PropertySpecifications.Add(specification);
			}
			toReturn.ValueGetterFunc = n => propertiesPerName[n].GetValue(_source, null);
			toReturn.ValueSetterFunc = (n, v) => propertiesPerName[n].SetValue(_source, v, null);
			return toReturn;
		}
	}
}
