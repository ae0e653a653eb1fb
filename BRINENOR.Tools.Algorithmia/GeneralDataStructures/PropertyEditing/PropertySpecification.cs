using System;
using System.Collections.Generic;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing
{
	/// <summary>
	/// Specification of a property in a property bag.
	/// </summary>
	public class PropertySpecification
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PropertySpecification"/> class.
		/// </summary>
		/// <param name="name">The name of the property.</param>
		/// <param name="propertyType">The type of the property.</param>
		/// <param name="category">The category of the property.</param>
		/// <param name="description">The description of the property.</param>
		public PropertySpecification(string name, Type propertyType, string category, string description)
		{
			this.Name = name;
			this.PropertyType = propertyType ?? typeof(object);
			this.Category = category;
			this.Description = description;
			this.ValueList = new List<string>();
			this.Attributes = new List<Attribute>();
		}

		/// <summary>
		/// Gets the name of the property.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the type of the property.
		/// </summary>
		public Type PropertyType { get; private set; }

		/// <summary>
		/// Gets the category of the property.
		/// </summary>
		public string Category { get; private set; }

		/// <summary>
		/// Gets the description of the property.
		/// </summary>
		public string Description { get; private set; }

		/// <summary>
		/// Gets or sets the default value of the property. Null means there's no default value.
		/// </summary>
		public object DefaultValue { get; set; }

		/// <summary>
		/// Gets or sets the type of the type converter to use for the property.
		/// </summary>
		public Type TypeConverterType { get; set; }

		/// <summary>
		/// Gets the values the property can be set to, for use with <see cref="PropertySpecificationValuesListTypeConverter"/>.
		/// </summary>
		public List<string> ValueList { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether an empty string set as value is stored as null.
		/// </summary>
		public bool ConvertEmptyStringToNull { get; set; }

		/// <summary>
		/// Gets the additional attributes of the property.
		/// </summary>
		public List<Attribute> Attributes { get; private set; }
	}
}
