using System.Collections.Generic;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	/// <summary>
	/// List of FieldElements which identify this instance of an entity/elementcollection.
	/// This is a specific version of FieldReferenceList, but for readability purposes
	/// this class is supplied so intend is better visible in code comments. 
	/// </summary>
	public class IdentifyingFieldList : FieldReferenceList
	{
		#region Class Constructor
		/// <summary>
		/// CTor
		/// </summary>
		public IdentifyingFieldList()
			: base(false)
		{ }
		#endregion

		/// <summary>
		/// Gets the name of the element to use for this element serialized to XML.
		/// </summary>
		/// <returns></returns>
		protected override string GetElementNameForXml()
		{
			// Only the element name differs from the base list; this tag must match what is read
			// back for identifying fields.
			return "IdentifyingFields";
		}
	}
}
