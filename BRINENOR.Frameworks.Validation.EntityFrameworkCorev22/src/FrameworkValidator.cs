using BRINENOR.Frameworks.Validation.EntityFrameworkCorev21;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev22 {
	/// <summary>
	/// <para>Framework validator for EntityFramework Core 2.2.x.</para>
	/// </summary>
	public class FrameworkValidator : EntityFrameworkCorev21.FrameworkValidator {
	}
}
