using ILOG.Diagrammer.Design;
using ILOG.Diagrammer.GraphLayout;
using ILOG.Diagrammer.Util;
using DesignerSerializationVisibility = System.ComponentModel.DesignerSerializationVisibility;
using Category = ILOG.Diagrammer.Design.LocalizedCategoryAttribute;
using Description = ILOG.Diagrammer.Design.LocalizedDescriptionAttribute;
using DisplayName = System.ComponentModel.DisplayNameAttribute;

namespace ILOG.Diagrammer.GraphLayout
{
    /// <summary>
    /// A constraint for <see cref="ILOG.Diagrammer.GraphLayout.TreeLayout"/> class.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This constraint allows to define 2 nodes/groups that should be put at the same depth and
    /// adjacent horizontally (in horizontal mode) or vertically (in vertical mode)
    /// </para>
    /// </remarks>
    /// <seealso cref="ILOG.Diagrammer.GraphLayout.TreeLayout" />
    /// <seealso cref="ILOG.Diagrammer.GraphLayout.GraphLayoutManager.Constraints" />
    /// <threadsafety static="false" instance="false"/>
    public class TreeConstraint: IGraphLayoutConstraint
    {
        private float _priority = 0;
        private Collection<GraphicObject> _firstSubject = new Collection<GraphicObject>();
        private Collection<GraphicObject> _secondSubject = new Collection<GraphicObject>();

        /// <summary>
        /// constructs a tree constraint
        /// </summary>
        public TreeConstraint() { }

        #region IGraphLayoutConstraint implementation
        /// <summary>
        /// Applies only when each side holds exactly one object. Any other count (empty, or several
        /// objects) withdraws the constraint rather than applying part of it. The layout must be a
        /// TreeLayout, otherwise the cast throws.
        /// </summary>
        void IGraphLayoutConstraint.Add(GraphLayout layout)
        {
            if ((_firstSubject.Count == 1) && (_secondSubject.Count == 1))
            {
                TreeLayout tl = (TreeLayout)layout;
                tl.SetEastWestNeighboring(_firstSubject[0], _secondSubject[0]);
            }
            else
            {
                ((IGraphLayoutConstraint)this).Remove(layout);
            }
        }

        /// <summary>
        /// Each single subject is cleared in both argument positions, so its pairing is dropped
        /// whichever side it was set on. A side with zero or several objects was never applied by
        /// Add and is left alone.
        /// </summary>
        void IGraphLayoutConstraint.Remove(GraphLayout layout)
        {
            if (_firstSubject.Count == 1)
            {
                TreeLayout tl = (TreeLayout)layout;
                tl.SetEastWestNeighboring(_firstSubject[0], null);
                tl.SetEastWestNeighboring(null, _firstSubject[0]);
            }
            if (_secondSubject.Count == 1)
            {
                TreeLayout tl = (TreeLayout)layout;
                tl.SetEastWestNeighboring(_secondSubject[0], null);
                tl.SetEastWestNeighboring(null, _secondSubject[0]);
            }
        }

        /// <summary>
        /// Subjects are single nodes only, and Add withdraws the constraint when a side holds more
        /// than one object.
        /// </summary>
        bool IGraphLayoutConstraint.SupportsNodeGroups()
        {
            return false;
        }

        /// <summary>
        /// Nodes or Groups of Nodes that this constraint applies on.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The layout is trying to put the subject of this constraint at the west of SecondSubject.
        /// </para>
        /// </remarks>
        /// <example>
        /// See <see href="examples/overview/graphLayout/Constraints.html">graph layout constraint editor example</see>
        /// </example>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Browsable(false)]
        public Collection<GraphicObject> FirstSubject
        {
            get
            {
                return _firstSubject;
            }
        }

        /// <summary>
        /// Nodes or Groups of Nodes that this constraint applies on.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The layout is trying to put the subject of this constraint at the east of FirstSubject.
        /// </para>
        /// </remarks>
        /// <example>
        /// See <see href="examples/overview/graphLayout/Constraints.html">graph layout constraint editor example</see>
        /// </example>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        [System.ComponentModel.Browsable(false)]
        public Collection<GraphicObject> SecondSubject
        {
            get
            {
                return _secondSubject;
            }
        }

        /// <summary>
        /// The order matches the subjects: the first entry describes FirstSubject (west), the
        /// second SecondSubject (east). A new array is built on each read.
        /// </summary>
        string[] IGraphLayoutConstraint.SubjectDescriptions
        {
            get
            {
                return new string[] { Diagrammer.Properties.Resources.ConstraintEditor_WestNeighbor,
                                      Diagrammer.Properties.Resources.ConstraintEditor_EastNeighbor };
            }
        }

        [System.ComponentModel.Browsable(false)]
        public float Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }
        #endregion
    }
}
