using System;
using System.Xml;

using BRINENOR.Tools.Algorithmia.Commands;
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
	/// SPCallDefinition class. contains definition for a stored procedure call
	/// </summary>
	public class SPCallDefinition : GroupableModelElement
	{
		#region Class Constructors
		/// <summary>
		/// CTor
		/// </summary>
		public SPCallDefinition()
			: this(String.Empty, String.Empty)
		{
		}

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="groupName">Name of the group.</param>
		/// <param name="name">The name.</param>
		public SPCallDefinition(string groupName, string name)
			: base(groupName, name, FrameworkSettingTargetElementType.SPCall, FrameworkSettingTargetElementType.SPCallParameter)
		{
			// The field list must be reconfigured here so that parameters, not plain fields, are
			// created and serialized under "Parameters".
			InitClass();
		}
		#endregion


		/// <summary>
		/// Creates the location data value for this object. which contains the location data for the current object
		/// </summary>
		/// <returns></returns>
		public override SourceLocationData CreateSourceLocationDataObject()
		{
			return new SPCallDefinitionSourceLocationData(this);
		}


		/// <summary>
		/// Creates the mapping object for this instance.
		/// </summary>
		/// <param name="driverID">The driver ID.</param>
		/// <returns></returns>
		internal override GroupableModelElementMapping CreateMappingObjectForThisInstance(string driverID)
		{
			return new SPCallMapping(this, driverID);
		}

		/// <summary>
		/// gets the element name for xml
		/// </summary>
		/// <returns>Xml element name used</returns>
		protected internal override string GetElementNameForXml()
		{
			return "SPCallDefinition";
		}

		/// <summary>
		/// Gets the element name for error reporting, so the error reporter can differentiate between entity, perspective etc. definitions
		/// </summary>
		/// <returns></returns>
		public override string GetElementNameForErrorReporting()
		{
			return "Stored Procedure Call";
		}


		/// <summary>
		/// Creates the field element for this type. by default this method returns FieldElement instances, however if a derived class needs a different child type
		/// it can override this method to create them.
		/// </summary>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="targetField">The target field.</param>
		/// <param name="fieldType">Type of the field.</param>
		/// <returns></returns>
		protected override FieldElement CreateFieldElement(string fieldName, IProjectElementFieldMapTargetElement targetField, IFieldType fieldType)
		{
			return new SPCallParameterDefinition(this, fieldName, targetField, fieldType);
		}
		

		private void InitClass()
		{
			// change the field root name for xml to Parameters
			this.Fields.FieldRootNameForXml = "Parameters";
			// New elements added through the field list become parameters of this call.
			this.Fields.NewElementFactoryFunc =()=> new SPCallParameterDefinition(this);
		}


		/// <summary>
		/// Deserialization creates parameters without binding their event handlers.
		/// </summary>
		protected internal override Func<FieldElement> DeserializationNewElementFactoryFunc
		{
			get
			{
				return () => new SPCallParameterDefinition(this, false);
			}
		}
	}
}
