using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SD.GalbeRa.Core.GeneralDataStructures
{
	/// <summary>
	/// Binding list with a snapshot of a sequence of elements, to bind to a grid which lets the user filter the rows.
	/// </summary>
	/// <typeparam name="T">The type of the elements.</typeparam>
	public class FilteringBindingList<T> : BindingList<T>
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="elements">The elements to put in the list.</param>
		public FilteringBindingList(IEnumerable<T> elements)
			: base((elements ?? Enumerable.Empty<T>()).ToList())
		{
		}
	}
}
