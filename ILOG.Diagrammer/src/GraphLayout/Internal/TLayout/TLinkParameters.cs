/*
 * Holds optional tree-layout settings for one link and stores them on the graph model under the
 * layout's LINK_PROPERTY key. An instance is created only on demand through GetOrAllocate.
 * SetLinkStyle detaches it again when all of its data is back to the defaults. Readers call the
 * static Get or GetLinkStyle, which fall back to the default style when no instance is attached.
 */
using ILOG.Diagrammer.GraphLayout.Internal;
using ILOG.Diagrammer.GraphLayout.Internal.HLayout;
using ILOG.Diagrammer.GraphLayout;

namespace ILOG.Diagrammer.GraphLayout.Internal.TLayout
{
    /// <summary>
    /// The client-supplied parameters for a visual link.
    /// </summary>
    internal sealed class TLinkParameters
    {
        /// <summary>
        /// Style reported for links without an attached instance.
        /// </summary>
        const int DefaultLinkStyle = 1;

        bool _isCalcForwardTreeLink;
        bool _isCalcBackwardTreeLink;
        bool _isCalcNonTreeLink;
        int _linkStyle = DefaultLinkStyle;

        internal TLinkParameters(TreeLayout layout, object link)
        {
            _linkStyle = DefaultLinkStyle;
            _isCalcForwardTreeLink = false;
            _isCalcBackwardTreeLink = false;
            _isCalcNonTreeLink = false;

            // Registering in the constructor means every instance from GetOrAllocate is already
            // attached, so later Get calls find it.
            layout.GetGraphModel().SetProperty(link, layout.LINK_PROPERTY, this);
        }

        /// <summary>
        /// Returns true if this instance is needed, i.e. it has non-default data.
        /// </summary>
        /// <returns></returns>
        internal bool IsNeeded()
        {
            // Any non-default value keeps the instance attached; with all defaults it carries no
            // information.
            return (_linkStyle != DefaultLinkStyle)
                || _isCalcForwardTreeLink
                || _isCalcBackwardTreeLink
                || _isCalcNonTreeLink;
        }

        internal void Dispose(TreeLayout layout, object link)
        {
            layout.GetGraphModel().SetProperty(link, layout.LINK_PROPERTY, null);
        }

        internal static int GetLinkStyle(TreeLayout layout, object link)
        {
            TLinkParameters p = Get(layout, link);
            // Links without attached parameters report the default style.
            return (p != null) ? p._linkStyle
                : DefaultLinkStyle;
        }
        internal static void SetLinkStyle(TreeLayout layout, object link, int style)
        {
            TLinkParameters p = GetOrAllocate(layout, link);
            // Allocates first, then detaches if the result is all defaults; for example, setting
            // style 1 on a link with no other data creates an instance and removes it again.
            int oldStyle = p._linkStyle;
            p._linkStyle = style;
            if (!p.IsNeeded())
            {
                p.Dispose(layout, link);
            }
            // Listeners are notified only when the stored style actually changes, not on every
            // call.
            if (oldStyle != style)
            {
                layout.OnParameterChanged(link, "LinkStyle");
            }
        }
        internal static TLinkParameters Get(TreeLayout layout, object link)
        {
            IGraphModel model = layout.GetGraphModel();
            // Without a graph model there can be no stored parameters, so null is returned.
            if (model == null) return null;
            return (TLinkParameters)model.GetProperty(link, layout.LINK_PROPERTY);
        }
        internal static TLinkParameters GetOrAllocate(TreeLayout layout, object link)
        {
            TLinkParameters result = Get(layout, link);
            if (result == null)
            {
                result = new TLinkParameters(layout, link);
            }
            return result;
        }


        internal bool IsCalcForwardTreeLink()
        {
            return _isCalcForwardTreeLink;
        }
        /// <summary>
        /// This setter and the two flag setters below only store the flag; they neither detach the
        /// instance when all values are default nor raise OnParameterChanged.
        /// </summary>
        internal void SetCalcForwardTreeLink(bool flag)
        {
            _isCalcForwardTreeLink = flag;
        }

        internal bool IsCalcBackwardTreeLink()
        {
            return _isCalcBackwardTreeLink;
        }
        internal void SetCalcBackwardTreeLink(bool flag)
        {
            _isCalcBackwardTreeLink = flag;
        }

        internal bool IsCalcNonTreeLink()
        {
            return _isCalcNonTreeLink;
        }
        internal void SetCalcNonTreeLink(bool flag)
        {
            _isCalcNonTreeLink = flag;
        }
    }
}
