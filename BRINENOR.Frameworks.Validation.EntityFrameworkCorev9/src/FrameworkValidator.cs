/*
 * Reuses the v8 validator's behavior unchanged under the v9 namespace, adding no members.
 */
using BRINENOR.Frameworks.Validation.EntityFrameworkCorev8;

namespace BRINENOR.Frameworks.Validation.EntityFrameworkCorev9
{
    public class FrameworkValidator : EntityFrameworkCorev8.FrameworkValidator { }
}
