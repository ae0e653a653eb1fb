using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Category = ILOG.Diagrammer.Design.LocalizedCategoryAttribute;
using Description = ILOG.Diagrammer.Design.LocalizedDescriptionAttribute;
using DisplayName = System.ComponentModel.DisplayNameAttribute;

namespace ILOG.Diagrammer
{
    /// <summary>
    /// ClipPath allows for the definition of custom clipping regions.
    /// </summary>
    /// <remarks>
    /// Graphic objects can be clipped to a shape specified by a ClipPath.
    /// </remarks>
    public class ClipPath: StyleBase
    {
        private PathData _pathData;
        private FillMode _clipMode = FillMode.Winding;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ClipPath()
        {
            // Every path edit is forwarded as an Appearance change, so owners are notified without
            // watching PathData themselves.
            _pathData = new PathData();
            _pathData.Changing += new EventHandler(PathDataChanging);
            _pathData.Changed += new EventHandler(PathDataChanged);
        }

        private void PathDataChanged(object sender, EventArgs e)
        {
            OnChanged(StyleChangeType.Appearance);
        }

        private void PathDataChanging(object sender, EventArgs e)
        {
            OnChanging(StyleChangeType.Appearance);
        }

        /// <summary>
        /// Gets the path data defining this clip path.
        /// </summary>
        [Description("ClipPath_PathDescription")]
        [System.ComponentModel.MergableProperty(false)]
        [Category("Appearance")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public PathData Path
        {
            get
            {
                return _pathData;
            }
        }

        /// <summary>
        /// Designer serialization hook: the path is written only when it has segments.
        /// </summary>
        private bool ShouldSerializePath()
        {
            return Path.Segments.Count != 0;
        }

        /// <summary>
        /// Clears the segments in place instead of replacing the PathData, so the change handlers
        /// stay attached.
        /// </summary>
        private void ResetPath()
        {
            Path.Segments.Clear();
        }

        /// <summary>
        /// The FillMode represents the various modes usable for filling complex shapes.
        /// </summary>
        [Category("Appearance")]
        [Description("ClipPath_ClipModeDescription")]
        [System.ComponentModel.DefaultValue(FillMode.Winding)]
        public FillMode ClipMode
        {
            get
            {
                return _clipMode;
            }
            set
            {
                // Assigning the current mode raises no Changing/Changed pair.
                if (value != _clipMode)
                {
                    OnChanging(StyleChangeType.Appearance);
                    _clipMode = value;
                    OnChanged(StyleChangeType.Appearance);
                }
            }
        }

        /// <summary>
        /// Create a region from his clip path definition.
        /// </summary>
        /// <returns>A new created System.Drawing.Region.</returns>
        public System.Drawing.Region GetClipRegion()
        {
            // The temporary GraphicsPath is disposed once the Region is built. The caller owns the
            // returned Region and must dispose it, as PushGraphicObject does.
            using (GraphicsPath path = new GraphicsPath(ClipMode))
            {
                Path.AddToGraphicsPath(path);
                return new Region(path);
            }
        }

        /// <summary>
        /// Creates a complete copy of this ClipPath.
        /// </summary>
        /// <returns>A clone of this ClipPath.</returns>
        public override object Clone()
        {
            // The copy gets its own PathData with handlers bound to the copy, so edits to one
            // clone never raise change events on the other.
            ClipPath result = (ClipPath)base.Clone();
            result._pathData = (PathData)_pathData.Clone();
            result._pathData.Changing += new EventHandler(result.PathDataChanging);
            result._pathData.Changed += new EventHandler(result.PathDataChanged);
            return result;
        }

        ///<summary>
        ///Returns the fully qualified type name of this instance.
        ///</summary>
        ///<returns>
        ///A <see cref="T:System.String" /> containing a fully qualified type name.
        ///</returns>
        ///<filterpriority>2</filterpriority>
        public override string ToString()
        {
            return "(ClipPath)";
        }
    }
}
