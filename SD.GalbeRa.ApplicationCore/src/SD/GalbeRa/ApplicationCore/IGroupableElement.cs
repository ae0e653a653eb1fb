using System.Collections.Generic;
using System.Collections;

using BRINENOR.Tools.Algorithmia.GeneralDataStructures;
using BRINENOR.Tools.Algorithmia.GeneralInterfaces;
using BRINENOR.Tools.Algorithmia.UtilityClasses;

using SD.GalbeRa.Core;
using SD.GalbeRa.Core.GeneralDataStructures;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore {
	/// <summary>
	/// Interface for elements which are groupable, e.g. normal fields in typedlists, fields in relationships and typedlist fields. Method added to centralize the set + declare a property to return the typename of the element for the generation of names by plugins and/or templates
	/// </summary>
	public interface IGroupableElement {
		/// <summary>
		/// Fixes duplicate names occuring after a refresh
		/// </summary>
		/// <param name="parentLogNode">The parent log node.</param>
		void FixDuplicateNamesAfterRefresh(LogNode parentLogNode);

		/// <summary>
		/// Gets the additional interfaces this element which requires them to be implemented in the additional/filter/embedded filter classes. They're output as-is in the declaration of the class. This is an optional method, only used for typedlist relationship edges
		/// to produce directions to hook up additional interfaces to additional filter classes. Can return null. If not, return a list of element types
		/// i.e. "System.ISomething" and not "ISomething where using System; is specified.
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>list of element types which are interfaces for the additional element. Can return null if no interfaces are specified</returns>
		IEnumerable<string> GetAdditionalInterfaces(Interfaces.ITargetFrameworkHolder frameworkHolder);

		/// <summary>
		/// Gets the namespaces this element depends on, which needs to be added to the file where the additional elements for this element are placed in (e.g. additional filter class for typedlist relationship edges)
		/// </summary>
		/// <param name="frameworkHolder">The framework holder.</param>
		/// <returns>list of namespaces the element depends on. Can return null</returns>
		IEnumerable<string> GetAdditionalNamespaces(Interfaces.ITargetFrameworkHolder frameworkHolder);

		/// <summary>
		/// Gets/sets the name of the field
		/// </summary>
		string Name { get; set; }

		/// <summary>
		/// Gets/sets the name of the group in the group set of the entity or typedlist the field is contained in
		/// </summary>
		string GroupName { get; set; }

		/// <summary>
		/// Gets the full name of the instance. For the type of field indicated by this method the full name
		/// has an area qualification e.g. a fieldsource.fieldname notation, or entityname.fieldname for entity
		/// fields. The length of FullName will never be 0.
		/// </summary>
		string FullName { get; }

		/// <summary>
		/// Gets the full name for Xml output. The difference between FullName and FullNameForXml is that the FullNameForXml produces
		/// the name prefixed with the complete area qualification of the field, with dots (.) as separators between the areas whereas
		/// FullName produces the Name prefixed with the name of the area the element is in.
		/// </summary>
		string FullNameForXml { get; }

		/// <summary>
		/// Gets the type of the element. If the Projectelement ID is equal to 0 it will return Field. Otherwise it's based on the Projectelement type.
		/// </summary>
		FrameworkSettingTargetElementType ElementType { get; }

		/// <summary>
		/// Gets the type of the element name in textual form.
		/// </summary>
		string ElementTypeName { get; }
	}
}
