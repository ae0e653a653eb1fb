using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.TypedViews;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Mapping of a typed view onto a table, a view or the resultset of a stored procedure.
	/// </summary>
	public class TypedViewMapping : GroupableModelElementMapping
	{
		#region Constants
		internal const string MappedElementAttributeNameForXml = "TypedViewName";
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedTypedView">The typed view mapped.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		public TypedViewMapping(TypedViewDefinition mappedTypedView, string driverID) : this(mappedTypedView, null, driverID, true)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedTypedView">The typed view mapped.</param>
		/// <param name="mappedTarget">The target the typed view is mapped onto. Can be null.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		/// <param name="initFieldMappings">if true, the field mappings are created for the fields of the mapped element.</param>
		public TypedViewMapping(TypedViewDefinition mappedTypedView, IProjectElementMapTargetElement mappedTarget, string driverID, bool initFieldMappings) :
					base(mappedTypedView, mappedTarget, driverID, initFieldMappings, MappingType.TypedViewMaping, ActionCombinationType.Retrieve)
		{
		}
		#endregion


		#region Class redefines for GroupableModelElementMapping
		protected internal override string GetFieldStripPatternForMappedElement(ProjectClasses.ProjectProperties properties)
		{
			return properties.TypedViewFieldNameStripPattern;
		}


		protected override string GetElementNameForXml()
		{
			return "TypedViewMapping";
		}


		protected override string GetMappedElementAttributeNameForXml()
		{
			return TypedViewMapping.MappedElementAttributeNameForXml;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the types of the targets a typed view can be mapped onto: a table, a view or the resultset of a stored procedure.
		/// </summary>
		public override List<ProjectElementMapTargetElementType> UsableTargetTypes
		{
			get { return new List<ProjectElementMapTargetElementType>() { ProjectElementMapTargetElementType.Table, ProjectElementMapTargetElementType.View, ProjectElementMapTargetElementType.StoredProcedureResultset }; }
		}
		#endregion
	}
}
