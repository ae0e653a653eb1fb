using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing
{
	/// <summary>
	/// Property descriptor of a property in a property bag.
	/// </summary>
	internal class PropertySpecificationDescriptor : PropertyDescriptor
	{
		#region Class Member Declarations
		private readonly PropertyBag _bag;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="PropertySpecificationDescriptor"/> class.
		/// </summary>
		internal PropertySpecificationDescriptor(PropertyBag bag, PropertySpecification specification)
			: base(specification.Name, CreateAttributes(specification))
		{
			_bag = bag;
			this.Specification = specification;
		}


		/// <summary>
		/// Attributes built from the specification's own fields come first, followed by its extra
		/// Attributes. A null or empty category or description adds no attribute, and neither does
		/// a null converter type or a null default.
		/// </summary>
		private static Attribute[] CreateAttributes(PropertySpecification specification)
		{
			var toReturn = new List<Attribute>();
			if(!string.IsNullOrEmpty(specification.Category))
			{
				toReturn.Add(new CategoryAttribute(specification.Category));
			}
			if(!string.IsNullOrEmpty(specification.Description))
			{
				toReturn.Add(new DescriptionAttribute(specification.Description));
			}
			if(specification.TypeConverterType != null)
			{
				toReturn.Add(new TypeConverterAttribute(specification.TypeConverterType));
			}
			if(specification.DefaultValue != null)
			{
				toReturn.Add(new DefaultValueAttribute(specification.DefaultValue));
			}
			toReturn.AddRange(specification.Attributes);
			return toReturn.ToArray();
		}


		public override bool CanResetValue(object component)
		{
			// Reset is offered only when a default exists and the current value differs from it,
			// so a property without a default can never be reset.
			return (this.Specification.DefaultValue != null) && !object.Equals(this.GetValue(component), this.Specification.DefaultValue);
		}


		public override object GetValue(object component)
		{
			// A null from the bag reads as the default value, so a stored null cannot be told
			// apart from a value that was never set.
			return _bag.GetValue(this.Specification.Name) ?? this.Specification.DefaultValue;
		}


		public override void ResetValue(object component)
		{
			this.SetValue(component, this.Specification.DefaultValue);
		}


		public override void SetValue(object component, object value)
		{
			// With ConvertEmptyStringToNull, "" is stored as null, and GetValue then reports it as
			// the default value.
			if(this.Specification.ConvertEmptyStringToNull && (value is string) && (((string)value).Length == 0))
			{
				value = null;
			}
			_bag.SetValue(this.Specification.Name, value);
			this.OnValueChanged(component, EventArgs.Empty);
		}


		public override bool ShouldSerializeValue(object component)
		{
			// Because GetValue falls back to the default, an unset or null value equals the
			// default and is not serialized.
			return !object.Equals(this.GetValue(component), this.Specification.DefaultValue);
		}


		public override Type ComponentType
		{
			get { return typeof(PropertyBag); }
		}

		public override bool IsReadOnly
		{
			// Read-only status comes only from ReadOnlyAttribute, including one passed in the
			// specification's Attributes.
			get { return this.Attributes.OfType<ReadOnlyAttribute>().Any(a => a.IsReadOnly); }
		}

		public override Type PropertyType
		{
			get { return this.Specification.PropertyType; }
		}

		/// <summary>
		/// Gets the specification of the property.
		/// </summary>
		internal PropertySpecification Specification { get; private set; }
	}
}
