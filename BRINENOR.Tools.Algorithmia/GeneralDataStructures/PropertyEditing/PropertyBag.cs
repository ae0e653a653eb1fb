using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing
{
	/// <summary>
	/// Object with the properties described by property specifications, for editing in a property grid. Values are read and written through
	/// the value getter and setter funcs.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertyBag"/> class.
		/// </summary>
		public PropertyBag()
		{
			this.PropertySpecifications = new List<PropertySpecification>();
		}


		/// <summary>
		/// Gets the properties described by the property specifications.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			var descriptors = this.PropertySpecifications.Select(s => (PropertyDescriptor)new PropertySpecificationDescriptor(this, s)).ToArray();
			return new PropertyDescriptorCollection(descriptors);
		}


		/// <summary>
		/// Gets the value of the property with the name specified through the value getter func.
		/// </summary>
		internal object GetValue(string propertyName)
		{
			return this.ValueGetterFunc == null ? null : this.ValueGetterFunc(propertyName);
		}


		/// <summary>
		/// Sets the value of the property with the name specified through the value setter func.
		/// </summary>
		internal void SetValue(string propertyName, object value)
		{
			this.ValueSetterFunc?.Invoke(propertyName, value);
		}


		#region ICustomTypeDescriptor members
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return this.GetProperties(null);
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion


		/// <summary>
		/// Gets the specifications of the properties of this bag.
		/// </summary>
		public List<PropertySpecification> PropertySpecifications { get; private set; }

		/// <summary>
		/// Gets or sets the func which returns the value of the property with the name passed in.
		/// </summary>
		public Func<string, object> ValueGetterFunc { get; set; }

		/// <summary>
		/// Gets or sets the action which sets the value of the property with the name passed in.
		/// </summary>
		public Action<string, object> ValueSetterFunc { get; set; }
	}
}
