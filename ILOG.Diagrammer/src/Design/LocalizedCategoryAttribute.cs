/*
 * Category attribute whose name is a key, looked up in the shared member-descriptions resources
 * when the category text is requested.
 */
using System.ComponentModel;

namespace ILOG.Diagrammer.Design
{
    class LocalizedCategoryAttribute : CategoryAttribute
    {
        public LocalizedCategoryAttribute(string category)
            : base(category)
        {
        }

        protected override string GetLocalizedString(string value)
        {
            return MemberDescriptionsResources.ResourceManager.GetString(value);
        }
    }
}
