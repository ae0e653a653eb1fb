/*
 * Rebuilds a Grid for the designer: a default Grid is created and each dictionary entry whose key
 * matches a Grid property is applied to it; returning true from GetCreateInstanceSupported makes
 * the framework rebuild through CreateInstance.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;

namespace ILOG.Diagrammer.Design
{
    internal class GridConverter : System.ComponentModel.ExpandableObjectConverter
    {
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues)
        {
            Grid grid = new Grid();

            foreach (DictionaryEntry entry in propertyValues)
            {
                string propName = entry.Key.ToString();
                PropertyDescriptor prop = TypeDescriptor.GetProperties(grid)[propName];
                // Keys that match no Grid property are skipped rather than failing.
                if (prop != null)
                {
                    prop.SetValue(grid, entry.Value);
                }
            }
            return grid;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
