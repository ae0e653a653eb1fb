/*
 * Description attribute whose given text is a resource key, replaced by the localized string from
 * the shared member-descriptions resources the first time Description is read.
 */
using System;
using System.ComponentModel;

namespace ILOG.Diagrammer.Design
{
    [AttributeUsage(AttributeTargets.All)]
    class LocalizedDescriptionAttribute : DescriptionAttribute
    {
        bool _localized = false;
        public LocalizedDescriptionAttribute(string descr)
            : base(descr)
        {
        }

        public override string Description
        {
            get
            {
                // The flag makes the lookup run only once; when no resource matches, the key
                // itself stays as the description.
                if (!_localized)
                {
                    string s = MemberDescriptionsResources.ResourceManager.GetString(base.Description);
                    if (s != null)
                        DescriptionValue = s;
                    _localized = true;
                }
                return base.Description;
            }
        }
    }
}
