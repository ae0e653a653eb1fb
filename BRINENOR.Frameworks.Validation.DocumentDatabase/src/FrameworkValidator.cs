/*
 * Checks a project's derived models that target the "Document Database" framework and reports each
 * root derived element without an ID field as a correctable message. Validate runs the check with
 * reportAsError false, so offending elements produce warnings and the result stays true.
 */
using System.Linq;
using SD.GalbeRa.ApplicationCore.Extensibility;
using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.MessageReporting.SourceLocationDataClasses;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using SD.GalbeRa.Core;
using BRINENOR.Tools.BCLExtensions.SystemRelated;
using SD.GalbeRa.ApplicationCore.DerivedModel;

namespace BRINENOR.Frameworks.Validation.DocumentDatabase
{
	public class FrameworkValidator : FrameworkValidatorBase
	{
		/// <summary>
		/// Validates the specified project.
		/// </summary>
		/// <param name="toValidate">To validate.</param>
		public override bool Validate(Project toValidate)
		{
			return ReportRootDerivedElementsWithoutIDField(toValidate, false);
		}


		protected virtual bool ReportRootDerivedElementsWithoutIDField(Project toValidate,bool reportAsError)
		{
			bool validationResult = true;
			
			// The framework name must match "Document Database" exactly; models for other
			// frameworks are skipped.
			foreach(var model in toValidate.DerivedModels.ToListSafe().Where(m=> m.TargetFrameworkName=="Document Database"))
			{
				
				foreach(var rootDoc in model.ToListSafe().Where(r=> !r.HasIDField))
				{
					var rootDocForClosure = rootDoc;
					//Report a warning message
					var warning = CreateCorrectableMessage(reportAsError,"DD0001",true,"The root derived element '{0}' has no ID field specified. For Document Databases it's recommended to specify an ID field.",rootDoc.FullName);

					// When the correction is chosen later, it asks the message manager to navigate
					// to this element's definition.
					warning.AddCorrection("Open the root derived element '{0}' in its editor and add an ID field.".AsFormatted(rootDoc.FullName),1,()=> MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(new RootDocumentDefinitionSourceLocationData(rootDocForClosure) ) );

					DispatchCorrectableMessage(warning);

					// With reportAsError true, any offending element makes the result false; for
					// example, two offending elements give true & false & false = false.
					validationResult &= !reportAsError;
				}
			}
		
			return validationResult;
		}
	}
}
