using System.Collections.Generic;
using SD.GalbeRa.ApplicationCore.StoredProcedureCalls;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.Mapping
{
	/// <summary>
	/// Mapping of a stored procedure call onto a stored procedure.
	/// </summary>
	public class SPCallMapping : GroupableModelElementMapping
	{
		#region Constants
		internal const string MappedElementAttributeNameForXml = "SPCallName";
		#endregion


		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedSPCall">The stored procedure call mapped.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		public SPCallMapping(SPCallDefinition mappedSPCall, string driverID) : this(mappedSPCall, null, driverID, true)
		{
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="mappedSPCall">The stored procedure call mapped.</param>
		/// <param name="mappedTarget">The target the stored procedure call is mapped onto. Can be null.</param>
		/// <param name="driverID">The driver ID of the database of the target.</param>
		/// <param name="initFieldMappings">if true, the field mappings are created for the fields of the mapped element.</param>
		public SPCallMapping(SPCallDefinition mappedSPCall, IProjectElementMapTargetElement mappedTarget, string driverID, bool initFieldMappings) :
					base(mappedSPCall, mappedTarget, driverID, initFieldMappings, MappingType.SPCallMapping, ActionCombinationType.Retrieve)
		{
		}
		#endregion


		#region Class redefines for GroupableModelElementMapping
		protected override string GetElementNameForXml()
		{
			return "SPCallMapping";
		}


		protected override string GetMappedElementAttributeNameForXml()
		{
			return SPCallMapping.MappedElementAttributeNameForXml;
		}
		#endregion


		#region Class Property Declarations
		/// <summary>
		/// Gets the types of the targets a stored procedure call can be mapped onto: a stored procedure.
		/// </summary>
		public override List<ProjectElementMapTargetElementType> UsableTargetTypes
		{
			get { return new List<ProjectElementMapTargetElementType>() { ProjectElementMapTargetElementType.StoredProcedure }; }
		}
		#endregion
	}
}
