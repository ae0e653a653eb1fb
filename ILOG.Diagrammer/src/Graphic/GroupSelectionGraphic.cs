using System.ComponentModel.Design;
using System.Windows.Forms;

namespace ILOG.Diagrammer.Graphic
{
	/// <summary>
	/// Selection graphic for the <see cref="GroupGraphic"/>.
	/// </summary>
	public class GroupSelectionGraphic : ILOG.Diagrammer.DefaultSelectionGraphic
	{
		/// <summary>
		/// Constructs a new <see cref="GroupSelectionGraphic" />.
		/// </summary>
		/// <param name="obj">The shape this graphic represents.</param>
		public GroupSelectionGraphic(GraphicObject obj) : base(obj)
		{
		}

		/// <summary>
		/// Indicates whether the selection graphic can show a move handle.
		/// </summary>
		/// <value>
		/// <c>True</c> if the graphic is large enough to show a move handle.
		/// </value>
		/// <remarks>
		/// <para>
		/// This implementation returns false when the graphic is small enough to not be able to show
		/// a move handle for the group, but when it is large enough to show all the resize handles.
		/// </para>
		/// </remarks>
		protected override bool ShowMoveHandle {
			get {
				// The move handle is shown only when the graphic is not small; a small group keeps
				// its resize handles but drops the move handle so the handles do not crowd each
				// other.
				return ! this.HasSmallSize;
			}
		}
	}
}
