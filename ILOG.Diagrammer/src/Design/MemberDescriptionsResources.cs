/*
 * Creates one ResourceManager for the MemberDescriptions resources embedded in this assembly on
 * first access, and returns that cached instance afterwards; both localized attribute classes read
 * their strings through it.
 */
namespace ILOG.Diagrammer.Design {
    internal static class MemberDescriptionsResources
    {
        private static System.Resources.ResourceManager resourceMan;

        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp =
                        new System.Resources.ResourceManager(
                                    "ILOG.Diagrammer.Design.MemberDescriptions",
                                    typeof(MemberDescriptionsResources).Assembly);
                    resourceMan = temp;                        
                }
                return resourceMan;
            }
        }
    }
}
