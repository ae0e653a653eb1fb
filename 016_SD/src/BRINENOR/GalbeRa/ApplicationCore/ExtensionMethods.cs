using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.GalbeRa.ApplicationCore.CodeGenerationMetaData.Templates;
using BRINENOR.GalbeRa.ApplicationCore.Configuration;

namespace BRINENOR.GalbeRa.ApplicationCore
{
	/// <summary>
	/// Extensions methods grouping class.
	/// </summary>
	public static class ExtensionMethods
	{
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
