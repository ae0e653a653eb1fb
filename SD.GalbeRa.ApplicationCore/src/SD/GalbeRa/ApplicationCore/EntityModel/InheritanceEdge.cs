using SD.GalbeRa.ApplicationCore.MessageReporting;
using SD.GalbeRa.ApplicationCore.ProjectClasses;
using BRINENOR.Tools.Algorithmia.Graphs;
using BRINENOR.Tools.BCLExtensions.SystemRelated;

namespace SD.GalbeRa.ApplicationCore.EntityModel
{
	public class InheritanceEdge : DirectedEdge<EntityDefinition>
	{
		/// <summary>
		/// Start vertex is the sub-type, end vertex the super-type, as in the '{0} -&gt; {1}'
		/// message.
		/// </summary>
		public InheritanceEdge(EntityDefinition subType, EntityDefinition superType)
			: base(subType, superType)
		{
		}

		/// <summary>
		/// Validates the state of the InheritanceEdge object. When groups are used as separate projects, the sub-type and
		/// super-type have to be in the same group; if not, an error message is dispatched.
		/// </summary>
		/// <param name="containingProject">The project containing the inheritance edge</param>
		/// <returns>True if validation succeeded, false otherwise</returns>
		internal bool Validate(Project containingProject)
		{
			// True means valid; only a group mismatch sets it false.
			var error = true;

			// Other group usages, or an edge missing either end, skip the check and count as
			// valid.
			if (containingProject.Properties.GroupUsage == GroupUsageType.AsSeparateProjects && this.StartVertex != null && this.EndVertex != null)
			{
				// Ordinal, case-sensitive comparison; two null group names count as one group.
				if (this.StartVertex.GroupName != this.EndVertex.GroupName)
				{
					error = false;
					MessageManagerSingleton.GetInstance().DispatchMessage(
						new ErrorMessage("Inheritance relationship '{0} -> {1}'".AsFormatted(this.StartVertex.FullName, this.EndVertex.FullName),
										true, 
										"The super-type and sub-type entities are not in the same group. This isn't allowed as the GroupUsage setting in the project properties is set to 'AsSeparateProjects'.")
									.AddCorrection(string.Format("Open '{0}' in its editor and manually set the super-type to a valid value.", this.StartVertex.FullName), 1,
													() => MessageManagerSingleton.GetInstance().RaiseGoLocationRequested(this.StartVertex.CreateSourceLocationDataObject()),
													CorrectionActionType.None));
				}
			}

			return error;
		}
	}
}
