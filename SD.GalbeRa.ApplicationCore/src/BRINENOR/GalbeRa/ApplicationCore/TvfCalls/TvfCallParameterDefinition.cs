using System;
using SD.GalbeRa.ApplicationCore.EntityModel;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.Core.Attributes;
using SD.GalbeRa.DBDriverCore;

namespace SD.GalbeRa.ApplicationCore.TvfCalls
{
	/// <summary>
	/// Class which defines TvfCall Parameter Definitions.
	/// </summary>
	public class TvfCallParameterDefinition : FieldElement
	{
		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">containing element to use as parent element.</param>
		public TvfCallParameterDefinition(GroupableModelElement containingElement)
			: base(containingElement, FrameworkSettingTargetElementType.TvfCallParameter)
		{ 
		}


		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">containing element to use as parent element.</param>
		/// <param name="bindEvents">should the event handlers be bound? should always be true, except for
		/// deserialization. ONLY set this to false if you're SURE you won't need events.</param>
		internal TvfCallParameterDefinition(GroupableModelElement containingElement, bool bindEvents=true)
			: base(containingElement, FrameworkSettingTargetElementType.TvfCallParameter, bindEvents)
		{ 
		}
		

		/// <summary>
		/// CTor
		/// </summary>
		/// <param name="containingElement">The parent element</param>
		/// <param name="fieldName">name of the field.</param>
		/// <param name="target">the FieldMap member of the FieldMapTargetElement DBDriverStructure object containing
		/// the metadata for that field.</param>
		/// <param name="fieldType">Type of the field.</param>
		internal TvfCallParameterDefinition(GroupableModelElement containingElement, string fieldName, IProjectElementFieldMapTargetElement target, IFieldType fieldType)
			: base(containingElement, fieldName, target, fieldType, FrameworkSettingTargetElementType.TvfCallParameter)
		{
		}
		
		
		/// <summary>
		/// Gets the element name for use by XML serialization methods.
		/// </summary>
		/// <returns></returns>
		protected internal override string GetElementNameForXml()
		{
			// This is the XML element name for each parameter, written inside the Parameters root
			// set by TvfCallDefinition.
			return "Parameter";
		}
	}
}
