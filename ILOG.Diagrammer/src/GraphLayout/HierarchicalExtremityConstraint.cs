using System;

using ILOG.Diagrammer.GraphLayout.Internal.HLayout;

namespace ILOG.Diagrammer.GraphLayout
{
    /// <summary>
    /// A constraint that enforces a node to be placed on the first or last level.
    /// </summary>
    ///
    /// <remarks>
    /// The assignment of a node n to the first level means that n is assigned to the level
    /// that is preceding all the other nodes in the direction of the layout,
    /// which also refers to either the left-most or upper-most level.
    ///
    /// The assignment of a node n to the last level means that n is assigned to the level
    /// that is succeeding all the other nodes in the direction of the layout,
    /// which also refers the bottom-most or right-most of the graph.
    ///
    /// In the following example, the node N1 is assigned to the first level.
    ///
    ///  <HTML><BODY BGCOLOR="#ffffff">
    /// \htmlonly
    /// <BLOCKQUOTE>
    /// <PRE class="CSharpExample">
    /// <B>HierarchicalExtremityConstraint</B> constraint =
    ///    <B>new</B> HierarchicalExtremityConstraint(node, <B>HierarchicalLayoutSide.North</B>);
    /// graphLayout.<B>Constraints.Add</B>(constraint);
    /// </PRE>
    /// </BLOCKQUOTE>
    /// <br>
    /// \endhtmlonly
    /// </BODY></HTML>
    /// </remarks>
    ///
    public class HierarchicalExtremityConstraint : HierarchicalConstraint, IGraphLayoutConstraint
    {
        /// <summary>
        /// The node is stored as given, with no graph check until validation. The default
        /// constructor leaves it null.
        /// </summary>
        private Object _node;

        private HierarchicalLayoutSide _side;

        /// <summary>
        /// Constructs a HierarchicalExtremityConstraint.
        /// </summary>
        public HierarchicalExtremityConstraint() :
            this(null, HierarchicalLayoutSide.North)
        {
        }
        [System.ComponentModel.Browsable(false)]
        string[] IGraphLayoutConstraint.SubjectDescriptions
        {
          get
          {
            return new string[] {Properties.Resources.ConstraintEditor_ExtremityNode};
          }
        }

        /// <summary>
        /// Returning false tells the editor that only a single node, never a group, may be picked
        /// as the subject.
        /// </summary>
        bool IGraphLayoutConstraint.SupportsNodeGroups()
        { 
          return false; 
        }

        /// <summary>
        /// Creates a HierarchicalExtremityConstraint.
        /// </summary>
        /// <param name="node">the node.</param>
        /// <param name="side">the side of the extreme level to assign.</param>
        public HierarchicalExtremityConstraint(Object node, HierarchicalLayoutSide side) :
            base(2.7222588e+38f)
        {
            _node = node;
            _side = side;
        }

        /// <summary>
        /// Creates a copy of the constraint.
        /// </summary>
        /// <param name="source">the constraint to copy.</param>
        public HierarchicalExtremityConstraint(HierarchicalExtremityConstraint source) :
            base(source)
        {
            _node = source._node;
            _side = source._side;
        }


        /// <summary>
        /// Returns a copy of the object of this object.
        /// </summary>
        /// <returns>a copy of this object.</returns>
        public override HierarchicalConstraint Copy()
        {
            return new HierarchicalExtremityConstraint(this);
        }

        /// <summary>
        /// Returns the node that must be assigned to the first or the last level.
        /// </summary>
        /// <returns>the node.</returns>
        public Object GetNode()
        {
            return _node;
        }

        /// <summary>
        /// Sets or gets the side of the extreme level.
        /// </summary>
        /// <value>
        /// HierarchicalLayoutSide.North and HierarchicalLayoutSide.West refers
        /// to the first level, HierarchicalLayoutSide.East and HierarchicalLayoutSide.South
        /// refers to the last level.
        /// </value>
        [System.ComponentModel.Localizable(false)]
        [System.ComponentModel.Browsable(true)]
        [GraphLayoutDescription("HierarchicalExtremityConstraint_Side_Description")]
        [System.ComponentModel.DefaultValue(HierarchicalLayoutSide.North)]
        public HierarchicalLayoutSide Side
        {
            get
            {
                return _side;
            }
            set
            {
                // The side is stored without a check. Per the documentation, North and West select
                // the first level, and East and South select the last level.
                _side = value;
            }
        }
        internal override object GetFirstSubject()
        {
            return _node;
        }

        internal override void SetFirstSubject(object subject)
        {
            _node = subject;
        }

        internal override bool Validate(IGraphModel model)
        {
            return ValidateNode(model, GetNode());
        }

        internal override void ValidateForLayout(HGraph graph)
        {
            // The flag is set first so that the node check can reset it when the node is missing
            // from the layout graph.
            SetValidForLayout(true);
            ValidateNodeForLayout(graph, GetNode());
        }

        /// <summary>
        /// Nothing is registered with the manager because the subject is always a single node.
        /// </summary>
        internal override void ActAfterAdd(ConstraintManager manager)
        {
        }
    }
}
