/*
 * Adds two handles to the reshape selection of an arc-like shape, one for dragging the arc's start
 * and one for dragging its end. The handle positions come from the arc's rectangle and angles in
 * object coordinates, turned into view points. A drag on either handle goes through MoveHandle,
 * which converts the pointer to an angle around the rectangle's center and passes both angles to
 * DoMoveAngles. OnInteractionStarted and OnInteractionValidated wrap each angle drag in changing
 * and changed notifications for both angle properties, and ValidateGhostGraphic copies the ghost's
 * angles onto the object returned by Arc.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ILOG.Diagrammer.Properties;
using ILOG.Diagrammer.Util;

namespace ILOG.Diagrammer.Graphic {
    public class ArcSelectionGraphic : ReshapeSelectionGraphic {
        /// <summary>
        /// Lower indices belong to the base handles and are forwarded to the base class.
        /// GetHandlePoints appends the start point and then the end point, so these two indices
        /// only line up if the base list holds exactly 11 points.
        /// </summary>
        public const int FirstHandleIndex = 11;
        public const int MoveStartAngleHandleIndex = 11;
        public const int MoveSweepAngleHandleIndex = 12;
        public const int LastHandleIndex = 12;

        public ArcSelectionGraphic(GraphicObject obj) : base(obj) { }

        protected override bool IsTypeSupported(Type type) {
            return (typeof(IArcShape).IsAssignableFrom(type));
        }

        /// <summary>
        /// Gets the arc part of the edited ghost object.
        /// </summary>
        internal IArcShape Arc {
            get { return EditedObject as IArcShape; }
        }
        /// <summary>
        /// Gets whether the angles of the selected object can be edited.
        /// </summary>
        /// <value><c>true</c> if the angles of the selected object can be edited; <c>false</c> otherwise.</value>
        /// <remarks>The angles of the selected object can be edited only if the shape style
        /// of the selection style is <c>true</c>.
        /// If the selection style is <c>null</c>, the default selection style is used.
        /// </remarks>
        protected virtual bool CanEditSelectedObjectAngles {
            get {
                return SelectionStyle == null ? SelectionStyle.DefaultSelectionStyle.CanEditShape : SelectionStyle.CanEditShape;
            }
        }

        protected override String GetHandleDescription(int index, HandleDescriptionType type) {
            if (index == MoveStartAngleHandleIndex || index == MoveSweepAngleHandleIndex) {
                switch (type) {
                    case HandleDescriptionType.ToolTip:
                        return Resources.ArcSelectionGraphic_MoveAngleHandleToolTip;
                    case HandleDescriptionType.Transaction:
                        return Resources.ArcSelectionGraphic_MoveAngleHandleDescription;
                    default:
                        return Resources.ArcSelectionGraphic_MoveAngleHandleStatusBarText;
                }
            }
            return base.GetHandleDescription(index, type);
        }
        protected override bool IsHandleVisible(int index) {
            if (index == MoveStartAngleHandleIndex || index == MoveSweepAngleHandleIndex) {
                // The angle handles are hidden when shape editing is off or the selected object is
                // too small.
                return CanEditSelectedObjectAngles && !HasSmallSize;
            }
            return base.IsHandleVisible(index);
        }
        protected override Cursor GetHandleCursor(int index) {
            if (index == MoveStartAngleHandleIndex || index == MoveSweepAngleHandleIndex) return Cursors.Cross;
            return base.GetHandleCursor(index);
        }
        public override List<Point2D> GetHandlePoints() {
            List<Point2D> handlePoints = base.GetHandlePoints();
            Rectangle2D rect = Arc.Rectangle;
            // The end handle sits at start plus sweep. Both angles go through AdjustAngle before
            // being placed on the oval inscribed in the rectangle.
            Point2D startpoint = GeometryUtil.GetPointOnArc(rect, GeometryUtil.AdjustAngle(Arc.StartAngle));
            Point2D endpoint = GeometryUtil.GetPointOnArc(rect, GeometryUtil.AdjustAngle(Arc.StartAngle + Arc.SweepAngle));
            Transform t = GetSelectedObjectToViewTransform();
            handlePoints.Add(t.TransformPoint(startpoint));
            handlePoints.Add(t.TransformPoint(endpoint));
            return handlePoints;
        }

        /// <summary>
        /// Middle handles are turned off, so only corners and the two angle handles remain.
        /// </summary>
        protected override bool ShowMiddleHandles {
            get { return false; }
        }
        protected override void OnInteractionStarted() {
            base.OnInteractionStarted();
            // Both properties are announced for either handle, because dragging the start handle
            // rewrites the sweep as well.
            if (InteractiveHandle == MoveStartAngleHandleIndex || InteractiveHandle == MoveSweepAngleHandleIndex) {
                RaiseComponentChanging("StartAngle");
                RaiseComponentChanging("SweepAngle");
            }
        }
        protected override void OnInteractionValidated() {
            if (InteractiveHandle == MoveStartAngleHandleIndex || InteractiveHandle == MoveSweepAngleHandleIndex) {
                RaiseComponentChanged("StartAngle");
                RaiseComponentChanged("SweepAngle");
            }
            base.OnInteractionValidated();
        }
        /// <summary>
        /// Moves the angles.
        /// </summary>
        /// <param name="startAngle">The new start angle.</param>
        /// <param name="sweepAngle">The new sweep angle.</param>
        protected virtual void DoMoveAngles(float startAngle, float sweepAngle) {
            // StartAngle is set before SweepAngle, and each setter fires its own change and event.
            IArcShape arc = Arc;
            arc.StartAngle = startAngle;
            arc.SweepAngle = sweepAngle;
        }

        protected override void ValidateGhostGraphic(GraphicObject ghost) {
            base.ValidateGhostGraphic(ghost);
            IArcShape og = (IArcShape) ghost;
            IArcShape arc = Arc;
            arc.StartAngle = og.StartAngle;
            arc.SweepAngle = og.SweepAngle;
        }

        protected override void MoveHandle(int index, Point2D startPoint, Point2D lastPoint, Point2D point) {
            if (index < FirstHandleIndex) {
                base.MoveHandle(index, startPoint, lastPoint, point);
            } else if (index == MoveStartAngleHandleIndex || index == MoveSweepAngleHandleIndex) {
                // The angle is measured from the vector running from the center to the middle of
                // the right edge, to the vector from the center to the pointer, all in object
                // coordinates.
                point = TransformViewToSelectedObjectPoint(point);
                Rectangle2D rect = Arc.Rectangle;
                Point2D center = GeometryUtil.GetCenter(rect);
                Point2D right = new Point2D(rect.Right, center.Y);
                float angle = GeometryUtil.GetAngleBetweenVectors(center, right, center, point);
                bool snap = SnapToGrid;
                if (index == MoveStartAngleHandleIndex) {
                    // The start handle keeps the end fixed. For start 30 and sweep 90 the end is
                    // 120; dragging to 50 gives sweep AdjustAngle(120 - 50) = 70. Snapping happens
                    // before the sweep is derived, so the end stays put.
                    float end = Arc.StartAngle + Arc.SweepAngle;
                    if (snap) angle = SnapHandleAngle(index, angle);
                    DoMoveAngles(angle, GeometryUtil.AdjustAngle(end - angle));
                } else {
                    // The sweep handle keeps the start fixed. For start 30 with the pointer at
                    // 100, the sweep is AdjustAngle(70); snapping is applied to this sweep value,
                    // not to the pointer angle.
                    angle = GeometryUtil.AdjustAngle(angle - Arc.StartAngle);
                    if (snap) angle = SnapHandleAngle(index, angle);
                    DoMoveAngles(Arc.StartAngle, angle);
                }
            }
        }
        protected override Point2D SnapHandlePoint(int index, Point2D point) {
            // Angle handles skip point snapping because MoveHandle already snaps their angle.
            if (index == MoveStartAngleHandleIndex || index == MoveSweepAngleHandleIndex) return point;
            return base.SnapHandlePoint(index, point);
        }
    }
}
