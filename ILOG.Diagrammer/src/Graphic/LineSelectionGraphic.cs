using System;
using System.Windows.Forms;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic {
    /// <summary>
    /// Selection graphic for shapes implementing ILineShape. It adds a start handle and an end
    /// handle after the handles supplied by the base.
    /// </summary>
    public class LineSelectionGraphic : DefaultSelectionGraphic {
        public LineSelectionGraphic(GraphicObject obj) : base(obj) {}

        protected override bool IsTypeSupported(Type type) {
            return (typeof(ILineShape).IsAssignableFrom(type));
        }
        protected override String GetHandleDescription(int index, HandleDescriptionType type) {
            // Handles 3 and 4 are the end-point handles. Lower indices keep the base descriptions.
            if (index == 3 || index == 4) {
                switch (type) {
                    case HandleDescriptionType.ToolTip:
                        return Resources.PolyPointsSelectionGraphic_MoveHandleToolTip;
                    case HandleDescriptionType.Transaction:
                        return Resources.PolyPointsSelectionGraphic_MoveHandleDescription;
                    default:
                        return Resources.PolyPointsSelectionGraphic_MoveHandleStatusBarText;
                }
            }
            return base.GetHandleDescription(index, type);
        }

        public override System.Collections.Generic.List<Point2D> GetHandlePoints() {
            System.Collections.Generic.List<Point2D> handlePoints = base.GetHandlePoints();
            // The start handle is added before the end handle. With the three base handles 0 to 2,
            // start becomes index 3 and end becomes index 4, which every override here relies on.
            handlePoints.Add(TransformSelectedObjectToViewPoint(Line.StartPoint));
            handlePoints.Add(TransformSelectedObjectToViewPoint(Line.EndPoint));
            return handlePoints;
        }

        public override SelectionHandleType GetHandleType(int index) {
            if (index > 2) return SelectionHandleType.Circle;
            return base.GetHandleType(index);
        }
        protected override Cursor GetHandleCursor(int index) {
            if (index > 2) return Cursors.Hand;
            return base.GetHandleCursor(index);
        }
        protected override Cursor GetHandleMovingCursor(int index) {
            if (index > 2) return Cursors.Cross;
            return base.GetHandleMovingCursor(index);
        }

        protected override bool IsHandleVisible(int index) {
            // Only handles 3 and 4 can ever be shown; the base handles are always hidden. They
            // also need shape editing allowed, editable points on a Line, and resizing allowed in
            // both directions.
            if (CanEditSelectedObjectPoints 
                && (!(SelectedObject is Line) || ((Line) SelectedObject).CanEditPoints) 
                && DiagramUtil.CanChangeSize(SelectedObject, Orientation.Horizontal)
                && DiagramUtil.CanChangeSize(SelectedObject, Orientation.Vertical)) {
                return (index == 3 || index == 4);
            }
            return false;
        }

        /// <summary>
        /// Get the line part of the edited ghost object.
        /// </summary>
        internal ILineShape Line {
            // This is null when the edited object is not an ILineShape.
            get { return EditedObject as ILineShape; }
        }
        protected virtual void DoMovePoint(bool start, Point2D point) {
            if (start) Line.StartPoint = point;
            else Line.EndPoint = point;
        }
        protected override void MoveHandle(int index, Point2D startPoint, Point2D lastPoint, Point2D point) {
            // Indices 0 to 2 go to the base. 3 moves the start point and 4 moves the end point.
            if (index < 3) {
                base.MoveHandle(index, startPoint, lastPoint, point);
                return;
            }
            index -= 3;
            // The dragged point is in view coordinates and has to be converted to object
            // coordinates before it is stored.
            point = TransformViewToSelectedObjectPoint(point);
            DoMovePoint(index == 0, point);
        }
        /// <summary>
        /// Gets whether the points of the selected object can be edited.
        /// </summary>
        /// <value><c>true</c> if the points of the selected object can be edited; <c>false</c> otherwise.</value>
        /// <remarks>The points of the selected object can be edited only if the shape style
        /// of the selection style is <c>true</c>.
        /// If the selection style is <c>null</c>, the default selection style is used.
        /// </remarks>
        public virtual bool CanEditSelectedObjectPoints {
            get {
                // A null selection style falls back to the default style's CanEditShape.
                return SelectionStyle == null ? SelectionStyle.DefaultSelectionStyle.CanEditShape : SelectionStyle.CanEditShape;
            }
        }
        /// <summary>
        /// Returns whether the selection graphic must draw the border of the selected object.
        /// </summary>
        /// <value>This property returns <c>false</c>.</value>
        /// <seealso cref="CornerSelectionGraphic.ShowBorder"/>
        protected override bool ShowBorder {
            get { return false; }
        }
        protected override bool CanRotateSelectedObject {
            get { return false; }
        }

        protected override void OnInteractionStarted() {
            base.OnInteractionStarted();
            // Changing is raised after the base has started the interaction, and Changed is raised
            // before the base validates it. The pair therefore brackets the point edit.
            if (InteractiveHandle > 2) RaisePointsChanging();
        }

        /// <summary>
        /// Raises the component changing notification for the moved point.
        /// </summary>
        protected virtual void RaisePointsChanging() {
            if (InteractiveHandle == 3) {
                RaiseComponentChanging("StartPoint");
            } else if (InteractiveHandle == 4) {
                RaiseComponentChanging("EndPoint");
            }
        }

        protected override void OnInteractionValidated() {
            if (InteractiveHandle > 2) RaisePointsChanged();
            base.OnInteractionValidated();
        }

        /// <summary>
        /// Raises the component changed notification for the moved point.
        /// </summary>
        protected virtual void RaisePointsChanged() {
            if (InteractiveHandle == 3) {
                RaiseComponentChanged("StartPoint");
            } else if (InteractiveHandle == 4) {
                RaiseComponentChanged("EndPoint");
            }
        }

        /// <summary>
        /// The ghost must implement ILineShape or the cast throws. Its end points are copied after
        /// the base validation has run.
        /// </summary>
        protected override void ValidateGhostGraphic(GraphicObject ghost) {
            base.ValidateGhostGraphic(ghost);
            Line.StartPoint = ((ILineShape) ghost).StartPoint;
            Line.EndPoint = ((ILineShape) ghost).EndPoint;
        }
    }
}
