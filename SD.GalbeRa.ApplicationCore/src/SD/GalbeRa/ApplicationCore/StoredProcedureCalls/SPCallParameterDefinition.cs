using System;
using System.Xml;

using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;

using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.StoredProcedureCalls
{
	/// <summary>
	/// SPCallParameterDefinition class. contains a parameter of a stored procedure call definition.
	/// </summary>
	public class SPCallParameterDefinition : FieldElement
	{
		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">representing element, e.g. stored procedure call</param>
		public SPCallParameterDefinition(GroupableModelElement containingElement)
			: base(containingElement, FrameworkSettingTargetElementType.SPCallParameter)
		{
		}


		/// <summary>
		/// Initializes a new instance of the SPCallParameterDefinition class.
		/// </summary>
		/// <param name="containingElement">The containing element.</param>
		/// <param name="bindEvents">if set to true, the internal event handlers are added. For use by deserialization only</param>
		internal SPCallParameterDefinition(GroupableModelElement containingElement, bool bindEvents = true)
			: base(containingElement, FrameworkSettingTargetElementType.SPCallParameter, bindEvents)
		{
		}



		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">Containing element.</param>
		/// <param name="fieldName"></param>
		/// <param name="target">The target.</param>
		/// <param name="fieldType">Type of the field.</param>
		internal SPCallParameterDefinition(GroupableModelElement containingElement, string fieldName, IProjectElementFieldMapTargetElement target, 
										IFieldType fieldType)
			: base(containingElement, fieldName, target, fieldType, FrameworkSettingTargetElementType.SPCallParameter)
		{
		}

		#endregion


		/// <summary>
		/// gets the element name for xml
		/// </summary>
		/// <returns>Xml element name used</returns>
		protected internal override string GetElementNameForXml()
		{
			return "Parameter";
		}
	}
}
