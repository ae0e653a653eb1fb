using System;

namespace SD.GalbeRa.Core
{
	/// <summary>
	/// Interface for elements which can be excluded from the project: the element and its child elements are removed from the element
	/// which contains them.
	/// </summary>
	public interface IExcludable
	{
		/// <summary>
		/// Excludes this element and its child elements.
		/// </summary>
		void Exclude();
	}
}
