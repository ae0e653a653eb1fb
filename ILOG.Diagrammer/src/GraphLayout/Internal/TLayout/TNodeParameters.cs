/*
 * Stores tree-layout parameters for each node as a property on the layout's graph model under
 * layout.NODE_PROPERTY. A record is created on demand and removed once every field is back at its
 * default. The setters follow the same sequence: fetch or allocate the record, write the field,
 * drop the record if it is no longer needed, and notify the layout only when the value changed.
 * BeforeLayout attaches the node's layout object and AfterLayout detaches it, dropping the record
 * if nothing else keeps it. The getters return the defaults, -1 for root preference and 0 for
 * alignment, when no record exists.
 */
using System;
namespace ILOG.Diagrammer.GraphLayout.Internal.TLayout
{
    internal sealed class TNodeParameters
    {
        /// <summary>
        /// Construction has a side effect: the record registers itself on the model for the node.
        /// That is how GetOrAllocate makes a new record reachable through Get.
        /// </summary>
        internal TNodeParameters(TreeLayout layout, Object node)
        {
            _rootPreference = -1;
            _alignment = 0;
            _eastNeighbor = null;
            _westNeighbor = null;
            _isSpecRoot = false;
            _isCalcRoot = false;
            _node = null;
            layout.GetGraphModel().SetProperty(node, layout.NODE_PROPERTY, this);
        }

        /// <summary>
        /// True while any field differs from its default, meaning -1 for root preference, 0 for
        /// alignment, false for the flags and null for the references.
        /// </summary>
        internal bool IsNeeded()
        {
            return _rootPreference >= 0 ||
                   _alignment != 0 ||
                   _eastNeighbor != null ||
                   _westNeighbor != null ||
                   _isSpecRoot ||
                   _isCalcRoot ||
                   _node != null;
        }

        /// <summary>
        /// Clears the references and sets the node's model property to null, so later Get calls
        /// return null.
        /// </summary>
        internal void Dispose(TreeLayout layout, Object node)
        {
            _eastNeighbor = null;
            _westNeighbor = null;
            _node = null;
            layout.GetGraphModel().SetProperty(node, layout.NODE_PROPERTY, null);
        }

        internal static void BeforeLayout(TreeLayout layout, Object nodeObj,
                                          TNode node)
        {
            // Allocates a record even when all other fields are at their defaults, because the
            // attached node alone keeps IsNeeded true until AfterLayout.
            TNodeParameters data = GetOrAllocate(layout, nodeObj);
            data._node = node;
        }

        internal static void AfterLayout(TreeLayout layout, Object nodeObj)
        {
            TNodeParameters data = Get(layout, nodeObj);
            if (data != null)
            {
                data._node = null;
                // After the node is detached, a record with only default values is removed. A
                // record that still holds a preference, alignment, neighbour or root flag is kept.
                if (!data.IsNeeded())
                {
                    data.Dispose(layout, nodeObj);
                }
            }
        }

        internal static int GetRootPreference(TreeLayout layout, Object node)
        {
            TNodeParameters data = Get(layout, node);
            if (data != null)
            {
                return data._rootPreference;
            }
            return -1;
        }

        internal static void SetRootPreference(TreeLayout layout, Object node, int pref)
        {
            TNodeParameters data = GetOrAllocate(layout, node);
            int oldpref = data._rootPreference;
            data._rootPreference = pref;

            // deallocate node data if not needed
            if (!data.IsNeeded())
            {
                // The record is dropped before the notification. Setting the preference back to -1
                // on a record holding only the value 2 removes the record and then reports the
                // change.
                data.Dispose(layout, node);
            }

            // notify changed
            if (oldpref != pref)
            {
                layout.OnParameterChanged(node, "RootPreference");
            }
        }

        internal static int GetAlignment(TreeLayout layout, Object node)
        {
            TNodeParameters data = Get(layout, node);
            if (data != null)
            {
                return data._alignment;
            }
            return 0;
        }

        internal static void SetAlignment(TreeLayout layout, Object node, int alignment)
        {
            TNodeParameters data = GetOrAllocate(layout, node);
            int oldalign = data._alignment;
            data._alignment = alignment;

            // deallocate node data if not needed
            if (!data.IsNeeded())
            {
                // Same sequence as SetRootPreference: setting alignment back to 0 on a record that
                // holds nothing else removes it.
                data.Dispose(layout, node);
            }

            // notify changed
            if (oldalign != alignment)
            {
                layout.OnParameterChanged(node, "Alignment");
            }
        }

        internal static TNodeParameters Get(TreeLayout layout, Object node)
        {
            IGraphModel model = layout.GetGraphModel();
            // With no graph model there is nowhere to store records, so Get returns null and the
            // getters fall back to their defaults.
            if (model == null)
            {
                return null;
            }
            return (TNodeParameters)model.GetProperty(node, layout.NODE_PROPERTY);
        }

        internal static TNodeParameters GetOrAllocate(TreeLayout layout, Object node)
        {
            TNodeParameters data = Get(layout, node);
            if (data == null)
            {
                // The new record is already registered on the model by its constructor, so nothing
                // more is stored here.
                data = new TNodeParameters(layout, node);
            }
            return data;
        }

        internal Object GetEastNeighbor()
        {
            return _eastNeighbor;
        }

        /// <summary>
        /// The instance setters only write the field. They do not check IsNeeded or drop the
        /// record.
        /// </summary>
        internal void SetEastNeighbor(Object node)
        {
            _eastNeighbor = node;
        }

        internal Object GetWestNeighbor()
        {
            return _westNeighbor;
        }

        internal void SetWestNeighbor(Object node)
        {
            _westNeighbor = node;
        }

        internal bool IsSpecRoot()
        {
            return _isSpecRoot;
        }

        internal void SetSpecRoot(bool flag)
        {
            _isSpecRoot = flag;
        }

        internal bool IsCalcRoot()
        {
            return _isCalcRoot;
        }

        internal void SetCalcRoot(bool flag)
        {
            _isCalcRoot = flag;
        }

        /// <summary>
        /// Returns the layout node attached by BeforeLayout; it is null outside a layout run.
        /// </summary>
        internal TNode GetNode()
        {
            return _node;
        }

        private int _rootPreference;
        private int _alignment;
        private Object _eastNeighbor;
        private Object _westNeighbor;
        private bool _isSpecRoot;
        private bool _isCalcRoot;
        private TNode _node;
    }
}
