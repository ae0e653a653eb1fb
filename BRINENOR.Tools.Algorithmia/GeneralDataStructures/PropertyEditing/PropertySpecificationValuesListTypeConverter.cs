using System.ComponentModel;

namespace BRINENOR.Tools.Algorithmia.GeneralDataStructures.PropertyEditing
{
	/// <summary>
	/// Type converter for string properties in a property bag whose values come from the value list of their property specification.
	/// </summary>
	public class PropertySpecificationValuesListTypeConverter : StringConverter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}


		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}


		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			var descriptor = (context == null) ? null : context.PropertyDescriptor as PropertySpecificationDescriptor;
			if(descriptor == null)
			{
				return new StandardValuesCollection(new string[0]);
			}
			return new StandardValuesCollection(descriptor.Specification.ValueList);
		}
	}
}
