/*
 * Rebuilds a PathData from the property values the designer has collected. It copies the Transform
 * and clones each segment into the new instance, so the new path shares no segment objects with
 * the old one. Reporting CreateInstance as supported makes the designer replace the whole PathData
 * when a sub-property is edited.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ILOG.Diagrammer.Design
{
    internal class PathDataConverter : ExpandableObjectConverter
    {
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            PathData result = new PathData();
            result.Transform = (Transform)propertyValues["Transform"];

            PathSegmentCollection segments = (PathSegmentCollection)propertyValues["Segments"];
            PathSegment[] array = new PathSegment[segments.Count];
            for (int i = 0; i < segments.Count; i++)
            {
                // Cloning keeps later edits on the new path from changing segments that the
                // previous PathData still holds.
                array[i] = segments[i].Clone() as PathSegment;
            }
            result.Segments.AddRange(array);

            return result;
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
