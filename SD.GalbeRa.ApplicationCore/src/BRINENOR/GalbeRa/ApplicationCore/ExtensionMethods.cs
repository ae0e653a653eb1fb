using System;
using System.Collections.Generic;
using System.Linq;
using SD.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using SD.GalbeRa.ApplicationCore.Configuration;

namespace SD.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Extensions methods grouping class.
	/// </summary>
	public static class ExtensionMethods
	{
		/// <summary>
		/// Gets the custom properties in the dictionary specified (e.g. the CustomProperties of a relational model data element) as 
		/// BindableCustomProperty objects, through CustomProperties.GetBindableCustomProperties.
		/// </summary>
		/// <param name="customProperties">The custom properties. Can be null.</param>
		/// <returns>a new list with a BindableCustomProperty per name-value pair</returns>
		public static List<BindableCustomProperty> GetBindableCustomProperties(this Dictionary<string, string> customProperties)
		{
			var toWrap = new CustomProperties();
			toWrap.MergeCustomProperties(customProperties);
			return toWrap.GetBindableCustomProperties();
		}


		/// <summary>
		/// Gets the attribute of the type specified which is defined on the enum member of the value specified.
		/// </summary>
		/// <typeparam name="TAttribute">The type of the attribute.</typeparam>
		/// <param name="enumValue">The enum value.</param>
		/// <returns>the first attribute of type TAttribute on a member with the value, or null if no such member has one</returns>
		public static TAttribute GetAttributeOfType<TAttribute>(this Enum enumValue)
			where TAttribute : Attribute
		{
			if(enumValue == null)
			{
				return null;
			}
			return enumValue.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
							.Where(f => Equals(f.GetValue(null), enumValue))
							.SelectMany(f => f.GetCustomAttributes(typeof(TAttribute), false).OfType<TAttribute>())
							.FirstOrDefault();
		}


		/// <summary>
		/// Creates a comparable name based on the current DatabaseDriverConfiguration's info.
		/// </summary>
		/// <param name="configuration">The configuration.</param>
		/// <param name="toConvert">To convert.</param>
		/// <returns>A string that can be used to compare names</returns>
		public static string CreateComparableName(this DatabaseDriverConfiguration configuration, string toConvert)
		{
			if(configuration == null || configuration.CaseSensitiveElementNames)
			{
				return toConvert;
			}
			return toConvert.ToLower(System.Globalization.CultureInfo.CurrentCulture);
		}


		/// <summary>
		/// Applies the ordering to factories oriented fields (first fieldindex, second name, with name using the name ordering comparer obtained from ApplicationUtils)
		/// </summary>
		/// <typeparam name="TField">The type of the field.</typeparam>
		/// <param name="toOrder">To order.</param>
		/// <returns>Ordered list of fields</returns>
		public static IEnumerable<TField> ApplyFieldOrdering<TField>(this IEnumerable<TField> toOrder)
			where TField : IFieldElementCore
		{
			// fields have to be returned in the order required by factories, which is based on the fieldindex, and the name if there are more fields with the identical index. We use the standard ordering
			// comparer for this, which is identical to MS's strCompare. 
			return toOrder == null ? toOrder : toOrder.OrderBy(f => f.FieldIndex).ThenBy(f => f.Name, ApplicationUtils.GetNameOrderingComparer());
		}


		/// <summary>
		/// Sorts the bindings in the passed in bindingsToUse, based on the last known order, stored in lastUsedTemplateBindings.
		/// </summary>
		/// <param name="bindingsToUse">The bindings to use.</param>
		/// <param name="lastUsedTemplateBindings">The last used template bindings.</param>
		public static void SortBindings(this IList<TemplateBindings> bindingsToUse, List<string> lastUsedTemplateBindings)
		{
			if((lastUsedTemplateBindings != null) && lastUsedTemplateBindings.Count > 0)
			{
				Dictionary<string, TemplateBindings> bindingsBackup = bindingsToUse.ToDictionary(bindings => bindings.Name);
				bindingsToUse.Clear();
				// first sort based on the passed in array
				foreach(string bindingsName in lastUsedTemplateBindings.Where(bindingsName => bindingsBackup.ContainsKey(bindingsName)))
				{
					bindingsToUse.Add(bindingsBackup[bindingsName]);
					bindingsBackup.Remove(bindingsName);
				}
				// now append the remainder based on precedence level
				foreach(TemplateBindings toAdd in bindingsBackup.Values)
				{
					bool added = false;
					for(int i = 0; i < bindingsToUse.Count; i++)
					{
						if(bindingsToUse[i].PrecedenceLevel <= toAdd.PrecedenceLevel)
						{
							bindingsToUse.Insert(i, toAdd);
							added = true;
							break;
						}
					}
					if(!added)
					{
						// at the end
						bindingsToUse.Add(toAdd);
					}
				}
			}
		}
	}
}
