using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.TvfCalls;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Mapping of a table valued function call onto a table valued function.
	/// </summary>
	public class TvfCallMapping : GroupableModelElementMapping
	{
		#region Constants
		internal const string MappedElementAttributeNameForXml = "TvfCallName";
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedTvfCall">The table valued function call mapped.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		public TvfCallMapping(TvfCallDefinition mappedTvfCall, string driverID) : this(mappedTvfCall, null, driverID, true)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedTvfCall">The table valued function call mapped.</param>
		/// <param name="mappedTarget">The target the table valued function call is mapped onto. Can be null.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		/// <param name="initFieldMappings">if true, the field mappings are created for the fields of the mapped element.</param>
		public TvfCallMapping(TvfCallDefinition mappedTvfCall, IProjectElementMapTargetElement mappedTarget, string driverID, bool initFieldMappings) :
					base(mappedTvfCall, mappedTarget, driverID, initFieldMappings, MappingType.TvfCallMapping, ActionCombinationType.Retrieve)
		{
		}
		#endregion


		#region Class redefines for GroupableModelElementMapping
		protected override string GetElementNameForXml()
		{
			return "TvfCallMapping";
		}


		protected override string GetMappedElementAttributeNameForXml()
		{
			return TvfCallMapping.MappedElementAttributeNameForXml;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the table valued function call mapped.
		/// </summary>
		public TvfCallDefinition MappedTvfCall
		{
			get { return (TvfCallDefinition)this.MappedElement; }
		}


		/// <summary>
		/// Gets the types of the targets a table valued function call can be mapped onto: a table valued function.
		/// </summary>
		public override List<ProjectElementMapTargetElementType> UsableTargetTypes
		{
			get { return new List<ProjectElementMapTargetElementType>() { ProjectElementMapTargetElementType.TableValuedFunction }; }
		}
		#endregion
	}
}
