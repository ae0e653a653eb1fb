using BRINENOR.Frameworks.Validation.EntityFrameworkCorev2;
using SD.GalbeRa.ApplicationCore.Mapping;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using SD.GalbeRa.DBDriverCore;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev21
{
	/// <summary>
	/// Represents a custom validator for the Entity Framework Core targeting Frameworks
	/// </summary>
	public class FrameworkValidator : global::BRINENOR.Frameworks.Validation.EntityFrameworkCorev2.FrameworkValidator
	{
		#region Class Member Methods

		/// <summary>
		/// Checks the typed views in the toValidate object. Will add a message to the validation result 
		/// as soon as a typed view mapped on an entity is found, which isn't supported as mapping target. 
		/// Returns true if no issues were found, otherwise false.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="error">true if the correctable messages are to be shown as errors, false if they are info messages.</param>
		protected override bool ReportTypedViewsAsCorrectableMessages(Project toValidate, bool error)
		{
			// Starts true so a project with no typed views, or with only supported or unmapped
			// ones, passes; any unsupported mapping clears it.
			bool foundZeroTypedViews = true;
			// check any mappings for typed views. This framework doesn't support typed views, except when they're mapped on views in the DB or on DTO classes.
			if(toValidate.TypedViews.Count > 0)
			{
				// we have a typed view. Check if they are mapped on a type we don't support.  
				foreach(var typedViewDef in toValidate.TypedViews.ToListSafe())
				{
					// Every mapping of the typed view is checked, so one view with several
					// unsupported mappings produces one message per mapping, each offering the
					// same removal.
					var mappings = toValidate.GetAllMappingsForGroupableModelElement(typedViewDef, false);
					foreach(var mapping in mappings)
					{
						if(mapping.MappedTarget == null)
						{
							// unmapped element, skip
							continue;
						}

						// Views in the database and non-mapped types such as DTO classes are the
						// only accepted targets.
						if(mapping.MappedTarget.ElementType == ProjectElementMapTargetElementType.View || mapping.MappedTarget.ElementType == ProjectElementMapTargetElementType.NonMappedType)
						{
							// fine, skip
							continue;
						}
						foundZeroTypedViews = false;
						// The lambda runs later, when the user picks the correction, so it
						// captures this per-iteration copy rather than the foreach variable.
						var typedViewForClosure = typedViewDef;
						var correctableMessage = CreateCorrectableMessage(error, "DZ0037", true,
											"The target framework chosen doesn't support typed views mapped onto a target of type '{0}'. The Typed View '{1}' therefore has to be removed from the project.",
											new[] { mapping.MappedTarget.ElementType.ToString(), typedViewDef.FullName });
						// The correction returns true to report that the removal was carried out.
						correctableMessage.AddCorrection(string.Format("Remove typed view '{0}' from the project", typedViewDef.FullName), 1,
														 () => { toValidate.RemoveTypedViewDefinition(typedViewForClosure); return true; });
						DispatchCorrectableMessage(correctableMessage);
					}
				}
			}
			// False means at least one correctable message was dispatched.
			return foundZeroTypedViews;
		}
		
		
		/// <summary>
		/// Checks the usage of type converters. This target supports this feature, so nothing is reported.
		/// </summary>
		/// <param name="mappingData">toValidate.DatabaseMappingData.</param>
		/// <returns>true if no messages generated due to typeconverter usage, otherwise false</returns>
		protected override bool ReportTypeConverterUsage(DatabaseMappingData mappingData)
		{
			// typeconverter support has been added
			return true;
		}


		/// <summary>
		/// Checks if entities are mapped on views. This target supports this, so nothing is reported.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		/// <param name="mappingData">toValidate.DatabaseMappingData.</param>
		protected override bool ReportEntityMappedOnView(Project toValidate, DatabaseMappingData mappingData)
		{
			// entities mapped on views are supported
			return true;
		}
		
		#endregion
	}
}
