#region using directives
using System;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using System.Collections.Generic;
using System.Windows.Forms;
#endregion

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Action for editing Ixtador bezier path
    /// </summary>
    public class BezierPathEditingAction : ShapeEditingAction, IDisposable
    {
        #region member variables
        private IxtadorBezierPath m_EditingBezierPath;          // bezier path under editing
        private IxtadorBezierPath m_EditingBezierPathCopy;      // copy of bezier path under editing for dragging
        private EditActionMode m_EditMode;                  // editing mode
        private PointGettingAction m_TotalPointGettingAction; // point getting action for moving a hot spot

        private PointGettingAction m_TuningPointGettingAction; // tuning point getting action
        private int m_TunnedPointIndex;                     // tunned point index
        private float m_ClosestParameter;                   // closest parameter relative to the point to adjust the location

        private IxtadorPoint m_MouseDownLocation;                 // mouse down location
        private IxtadorPoint m_LastMouseDragLocation;             // last mouse drag location

        private ContextMenuItemInfo m_ShowSymmetricMenu;    // show symmetric menu 
        private ContextMenuItemInfo m_ShowAntiAlignedMenu;  // show anti alignment menu
        private ContextMenuItemInfo m_OpenPathMenu;         // open path menu
        private ContextMenuItemInfo m_ShowIsolatedMenu;     // show isolated menu
        private ContextMenuItemInfo m_ClosePathMenu;        // close path menu
        private bool showCorrespondingMenu;                 // whether corresponding menu should show?
        private CanvasTooltip m_Tooltip;                    // Canvas tooltip
        private float m_LastRotateAngle;                    // last rotated angle
        private bool disposed = false;

        // action's states
        private enum EditActionMode
        {
            Initial = 0x00000000,                           // initial state
            HotSpotSelected = 0x00000001,                   // a hot spot is selected for tuning
            HotSpotMoving = 0x00000002,                     // the selected hot spot is moving
            TrailingPointMoving = 0x00000004,               // a trailing point is moving
            PointMoved = 0x00000008,                        // a point has been moved
            InCurveDragging = 0x00000010,                   // in curve dragging
            ShapeMoving = 0x00000020,                       // shape moving
            /// <summary>
            /// These values are compared only by equality, never combined as flags.
            /// </summary>
            Rotating = 0x00000021,                          // rotating
            SelectedHotSpotsMoving = 0x00000022             // selected hot spots moving
        }
        #endregion

        #region constructors and destructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Each property is set to its respective default value.
        /// </remarks>
        public BezierPathEditingAction()
        {
            m_EditMode = EditActionMode.Initial;

            // craete tooltip 
            m_Tooltip = new CanvasTooltip();
            m_Tooltip.Visible = false;
            m_Tooltip.Tooltip = Strings.ShapeEditing_PointOfInterest;
        }

        /// <summary>
        /// Creates the action for the given path, as the editing action factory does.
        /// </summary>
        /// <param name="bezierPath">the path to edit</param>
        public BezierPathEditingAction(IxtadorBezierPath bezierPath)
            : this()
        {
            EditingBezierPath = bezierPath;
        }
        #endregion

        /// <summary>
        /// Gets or sets the Ixtador Bezier path under editing.
        /// </summary>
        public IxtadorBezierPath EditingBezierPath
        {
            get
            {
                return m_EditingBezierPath;
            }
            set
            {
                m_EditingBezierPath = value;
                // The preview copy is cloned here, so drags never touch the edited path before
                // commit. A null value would fail at Clone.
                m_EditingBezierPathCopy = ClonePath(m_EditingBezierPath);
            }
        }

        /// <summary>
        /// Gets the rotation referal location.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                // Rotation is about the centre of the path's bounds.
                IxtadorRectangle bounds = new IxtadorRectangle();
                m_EditingBezierPath.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// Gets the rotation locations.
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                IxtadorRectangle bounds = new IxtadorRectangle();
                m_EditingBezierPath.Boundary(bounds);
                return bounds.Center;
            }
        }

        /// <summary>
        /// Gets whether current shape is rotatable 
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        #region private methods
        #region DrawEditing
        /// <summary>
        /// Draw hotspots and trailing points in single-shape editing
        /// </summary>
        /// <param name="startIndex">Start index</param>
        /// <param name="endIndex">End index</param>
        /// <param name="pointList">Points to be drawn</param>
        /// <param name="graphics">Graphics context</param>
        private void DrawTcEclipse(int startIndex, int endIndex, IList<IxtadorPoint> pointList, IShapeDraw graphics)
        {
            int pointColor = this.IActionReceiver.Environment.EditableHotspotColor;
            int hotPointColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float pointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            int penColor = this.IActionReceiver.Environment.EditingShapeColor;

            // Both ends of the window are hot spots and are drawn in the point colour. Everything
            // in between is highlighted.
            for (int i = startIndex; i <= endIndex; ++i)
            {
                // draw point
                if (i == startIndex || i == endIndex)
                {
                    graphics.DrawHotspot(pointList[i], pointSize, pointColor);
                }
                else
                {
                    graphics.DrawHotspot(pointList[i], pointSize, hotPointColor);
                }
            }

            graphics.SetDrawingColor(penColor);

            // draw tcline
            if ((startIndex == 0) && (endIndex == 3))
            {
                graphics.DrawLine(pointList[startIndex], pointList[startIndex + 1]);
                graphics.DrawLine(pointList[startIndex + 2], pointList[startIndex + 3]);
            }
            else if (endIndex == 3)
            {
                graphics.DrawLine(pointList[startIndex], pointList[startIndex + 1]);
                graphics.DrawLine(pointList[startIndex + 2], pointList[startIndex + 3]);
            }
            else if (startIndex == pointList.Count - 4)
            {
                graphics.DrawLine(pointList[startIndex], pointList[startIndex + 1]);
                graphics.DrawLine(pointList[startIndex + 2], pointList[startIndex + 3]);
            }
            else
            {
                graphics.DrawLine(pointList[startIndex], pointList[startIndex + 1]);
                graphics.DrawLine(pointList[startIndex + 2], pointList[startIndex + 3]);
                graphics.DrawLine(pointList[startIndex + 3], pointList[startIndex + 4]);
                graphics.DrawLine(pointList[startIndex + 5], pointList[startIndex + 6]);
            }

        }

        /// <summary>
        /// Draw hotspots and trailing points around the closing point of a closed path
        /// </summary>
        /// <param name="startIndex">start index</param>
        /// <param name="endIndex">end index</param>
        /// <param name="pointList">points ready to be drawn</param>
        /// <param name="graphics">graphics context</param>
        private void DrawHotSpotsAndTrailingPoints(int startIndex, int endIndex, IList<IxtadorPoint> pointList, IShapeDraw graphics)
        {
            int pointColor = this.IActionReceiver.Environment.EditableHotspotColor;
            int hotPointColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float pointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            int penColor = this.IActionReceiver.Environment.EditingShapeColor;

            int i = startIndex;

            // The window wraps across the closing point. It first draws from startIndex to Count -
            // 2, then from 0 to endIndex. Count - 1 is skipped because it repeats index 0.
            while (i <= pointList.Count - 2)
            {
                // draw point
                if ((i == startIndex) || (i == endIndex))
                {
                    graphics.DrawHotspot(pointList[i], pointSize, pointColor);
                }
                else
                {
                    graphics.DrawHotspot(pointList[i], pointSize, hotPointColor);
                }

                i++;
            }

            for (int j = 0; j <= endIndex; j++)
            {
                // draw point
                if ((j == startIndex) || (j == endIndex))
                {
                    graphics.DrawHotspot(pointList[j], pointSize, pointColor);
                }
                else
                {
                    graphics.DrawHotspot(pointList[j], pointSize, hotPointColor);
                }
            }

            graphics.SetDrawingColor(penColor);

            i = startIndex;

            // Handle lines go pairwise from startIndex. They rely on startIndex and endIndex lying
            // on the even offsets set by DrawTuningPoints.
            while (i < pointList.Count - 1)
            {
                graphics.DrawLine(pointList[i], pointList[i + 1]);
                i += 2;
            }

            for (int j = 0; j < endIndex; j += 2)
            {
                graphics.DrawLine(pointList[j], pointList[j + 1]);
            }

        }

        /// <summary>
        /// Draws the trailing points around the tunned point.
        /// </summary>
        /// <param name="graphics">graphics context</param>
        /// <param name="ixtadorBezierPath">bezier path to be drawn</param>
        private void DrawTuningPoints(IShapeDraw graphics, IxtadorBezierPath ixtadorBezierPath)
        {
            IList<IxtadorPoint> pointList = ixtadorBezierPath.ControlPoints;

            // The tuned index is checked against the list because the list can shrink after a
            // removal.
            if (pointList.Count >= 4 && m_TunnedPointIndex <= pointList.Count - 1)
            {
                if (m_TunnedPointIndex == 0)
                {
                    if (IsClosed(EditingBezierPath))
                    {
                        this.DrawHotSpotsAndTrailingPoints(pointList.Count - 4, m_TunnedPointIndex + 3, pointList, graphics);
                    }
                    else
                    {
                        this.DrawTcEclipse(m_TunnedPointIndex, m_TunnedPointIndex + 3, pointList, graphics);
                    }
                }
                else if (m_TunnedPointIndex == 1)
                {
                    if (IsClosed(EditingBezierPath))
                    {
                        this.DrawHotSpotsAndTrailingPoints(pointList.Count - 4, m_TunnedPointIndex + 2, pointList, graphics);
                    }
                    else
                    {
                        this.DrawTcEclipse(m_TunnedPointIndex - 1, m_TunnedPointIndex + 2, pointList, graphics);
                    }
                }
                else if (m_TunnedPointIndex == pointList.Count - 2)
                {
                    if (IsClosed(EditingBezierPath))
                    {
                        this.DrawHotSpotsAndTrailingPoints(m_TunnedPointIndex - 2, 3, pointList, graphics);
                    }
                    else
                    {
                        this.DrawTcEclipse(m_TunnedPointIndex - 2, m_TunnedPointIndex + 1, pointList, graphics);
                    }
                }
                else if (m_TunnedPointIndex == pointList.Count - 1)
                {
                    if (IsClosed(EditingBezierPath))
                    {
                        this.DrawHotSpotsAndTrailingPoints(m_TunnedPointIndex - 3, 3, pointList, graphics);
                    }
                    else
                    {
                        this.DrawTcEclipse(m_TunnedPointIndex - 3, m_TunnedPointIndex, pointList, graphics);
                    }
                }
                else if (m_TunnedPointIndex % 3 == 0)
                {
                    this.DrawTcEclipse(m_TunnedPointIndex - 3, m_TunnedPointIndex + 3, pointList, graphics);
                }
                else if (m_TunnedPointIndex % 3 == 1)
                {
                    // A handle just after a hot spot is shown with that hot spot's two segments,
                    // tuned - 4 .. tuned + 2.
                    this.DrawTcEclipse(m_TunnedPointIndex - 4, m_TunnedPointIndex + 2, pointList, graphics);
                }
                else if (m_TunnedPointIndex % 3 == 2)
                {
                    // A handle just before a hot spot is shown with that hot spot's two segments,
                    // tuned - 2 .. tuned + 4.
                    this.DrawTcEclipse(m_TunnedPointIndex - 2, m_TunnedPointIndex + 4, pointList, graphics);
                }
            }
        }
        #endregion

        #region adjust&adjustIt
        /// <summary>
        /// Moves a hot spot together with its trailing points.
        /// </summary>
        /// <param name="ixtadorBezierPath">bezier path that will be adjusted</param>
        /// <param name="pointIndex">index of hot point</param>
        /// <param name="location">new location of the hot point</param>
        private void ApplyHotSpotMoving(IxtadorBezierPath ixtadorBezierPath, int pointIndex, IxtadorPoint location)
        {
            IList<IxtadorPoint> pointList = ixtadorBezierPath.ControlPoints;
            IxtadorPoint hotPoint;
            IxtadorPoint otherPoint;
            float dx, dy;

            if (pointIndex == 0)
            {
                if (IsClosed(EditingBezierPath))
                {
                    // Offsets are measured from the committed path, while writes go to the given
                    // list. Repeated MouseMove calls on the preview copy therefore use the total
                    // offset and do not accumulate. Callers pass m_TunnedPointIndex as pointIndex.
                    hotPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex];
                    dx = location.X - hotPoint.X;
                    dy = location.Y - hotPoint.Y;
                    otherPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex + 1];
                    pointList[m_TunnedPointIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                    pointList[m_TunnedPointIndex].SetLocation(location);
                    // In a closed path the duplicate end point and the handle at Count - 2 move
                    // with hot spot 0, keeping the path closed.
                    pointList[EditingBezierPath.ControlPoints.Count - 1].SetLocation(location);
                    otherPoint = EditingBezierPath.ControlPoints[EditingBezierPath.ControlPoints.Count - 2];
                    pointList[EditingBezierPath.ControlPoints.Count - 2].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                }
                else
                {
                    hotPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex];
                    dx = location.X - hotPoint.X;
                    dy = location.Y - hotPoint.Y;
                    otherPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex + 1];
                    pointList[m_TunnedPointIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                    pointList[m_TunnedPointIndex].SetLocation(location);
                }
            }
            else if (pointIndex == pointList.Count - 1)
            {
                hotPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex];
                dx = location.X - hotPoint.X;
                dy = location.Y - hotPoint.Y;
                otherPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex - 1];
                pointList[m_TunnedPointIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                pointList[m_TunnedPointIndex].SetLocation(location);
            }
            else if (pointIndex % 3 == 0)
            {
                hotPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex];
                dx = location.X - hotPoint.X;
                dy = location.Y - hotPoint.Y;
                otherPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex - 1];
                pointList[m_TunnedPointIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                pointList[m_TunnedPointIndex].SetLocation(location);
                otherPoint = EditingBezierPath.ControlPoints[m_TunnedPointIndex + 1];
                pointList[m_TunnedPointIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
            }
        }

        /// <summary>
        /// Moves a trailing point according to the connection mode of its hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">bezier path that will be adjusted</param>
        /// <param name="pointIndex">index of the trailing point</param>
        /// <param name="location">new location of the trailing point</param>
        private void ApplyTrailingPointMoving(IxtadorBezierPath ixtadorBezierPath, int pointIndex, IxtadorPoint location)
        {
            int hotSpotIndex = 0;
            bool moved = false;
            IList<IxtadorPoint> pointList = ixtadorBezierPath.ControlPoints;

            // In an open path the first and last handles belong to end hot spots that have no
            // partner handle, so they move freely. In a closed path they fall through to the mode
            // of hot spot 0.
            if (pointIndex == 1 || pointIndex == pointList.Count - 2)
            {
                if (IsClosed(ixtadorBezierPath))
                {
                    moved = false;
                }
                else
                {
                    pointList[pointIndex].SetLocation(location);
                    moved = true;
                }
            }
            else if (pointIndex % 3 == 1)
            {
                hotSpotIndex = pointIndex - 1;
                moved = false;
            }
            else if (pointIndex % 3 == 2)
            {
                hotSpotIndex = pointIndex + 1;
                moved = false;
            }

            if (!moved)
            {
                // hotSpotIndex stays 0 for handles 1 and Count - 2 of a closed path. Both belong
                // to hot spot 0, which wraps.
                switch (ixtadorBezierPath.ConnectionModes[hotSpotIndex / 3])
                {
                    case BezierConnectionMode.Symmetrical:
                        this.MoveSymmetricTrailingPoint(ixtadorBezierPath, pointIndex, location);
                        break;

                    case BezierConnectionMode.Smooth:
                        this.MoveAntiAlignedTrailingPoint(ixtadorBezierPath, pointIndex, location);
                        break;

                    case BezierConnectionMode.Cusp:
                        MoveIsolatedTrailingPoint(ixtadorBezierPath, pointIndex, location);
                        break;
                }
            }
        }

        /// <summary>
        /// Moves a trailing point and mirrors the opposite trailing point with the same length.
        /// </summary>
        /// <param name="ixtadorBezierPath">bezier path that will be adjusted</param>
        /// <param name="pointIndex">index of the trailing point</param>
        /// <param name="location">new location of the trailing point</param>
        private void MoveSymmetricTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, IxtadorPoint location)
        {
            IList<IxtadorPoint> pointList = ixtadorBezierPath.ControlPoints;
            float angle, dist;
            IxtadorPoint hotPoint;
            IxtadorPoint oppositePoint;

            if (pointIndex % 3 == 1)
            {
                // Handle 1 of a closed path mirrors into Count - 2, because the handle before hot
                // spot 0 is stored at the end.
                if (IsClosed(EditingBezierPath) && pointIndex == 1)
                {
                    hotPoint = pointList[0];
                    // The opposite handle is placed at the same distance from the hot spot, on the
                    // side given by the direction from the cursor to the hot spot.
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, location);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointList.Count - 2].SetLocation(oppositePoint);
                }
                else
                {
                    hotPoint = pointList[pointIndex - 1];
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, location);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointIndex - 2].SetLocation(oppositePoint);
                }
            }
            else if (pointIndex % 3 == 2)
            {
                if (IsClosed(EditingBezierPath) && pointIndex == pointList.Count - 2)
                {
                    hotPoint = pointList[0];
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, location);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[1].SetLocation(oppositePoint);
                }
                else
                {
                    hotPoint = pointList[pointIndex + 1];
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, location);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointIndex + 2].SetLocation(oppositePoint);
                }
            }
        }

        /// <summary>
        /// Moves a trailing point without touching any other point.
        /// </summary>
        /// <param name="ixtadorBezierPath">bezier path that will be adjusted</param>
        /// <param name="pointIndex">index of the trailing point</param>
        /// <param name="location">new location of the trailing point</param>
        private static void MoveIsolatedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, IxtadorPoint location)
        {
            ixtadorBezierPath.ControlPoints[pointIndex].SetLocation(location);
        }

        /// <summary>
        /// Moves a trailing point and aligns the opposite trailing point, keeping its length.
        /// </summary>
        /// <param name="ixtadorBezierPath">bezier path that will be adjusted</param>
        /// <param name="pointIndex">index of the trailing point</param>
        /// <param name="location">new location of the trailing point</param>
        private void MoveAntiAlignedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, IxtadorPoint location)
        {
            IList<IxtadorPoint> pointList = ixtadorBezierPath.ControlPoints;
            float angle, dist;
            IxtadorPoint hotPoint;
            IxtadorPoint oldOppositePoint;
            IxtadorPoint oppositePoint;

            if (pointIndex % 3 == 1)
            {
                if (IsClosed(EditingBezierPath) && pointIndex == 1)
                {
                    hotPoint = pointList[0];
                    // The old position is copied first, because the opposite point is overwritten
                    // below.
                    oldOppositePoint = new IxtadorPoint();
                    oldOppositePoint.SetLocation(pointList[pointList.Count - 2]);
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    // Anti-aligned uses the opposite handle's old length, so only its direction
                    // follows the dragged handle.
                    dist = IxtadorMath.PointDistance(hotPoint, oldOppositePoint);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointList.Count - 2].SetLocation(oppositePoint);
                }
                else
                {
                    hotPoint = pointList[pointIndex - 1];
                    oldOppositePoint = new IxtadorPoint();
                    oldOppositePoint.SetLocation(pointList[pointIndex - 2]);
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, oldOppositePoint);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointIndex - 2].SetLocation(oppositePoint);
                }
            }
            else if (pointIndex % 3 == 2)
            {
                if (IsClosed(EditingBezierPath) && pointIndex == pointList.Count - 2)
                {
                    hotPoint = pointList[0];
                    oldOppositePoint = new IxtadorPoint();
                    oldOppositePoint.SetLocation(pointList[1]);
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, oldOppositePoint);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[1].SetLocation(oppositePoint);
                }
                else
                {
                    hotPoint = pointList[pointIndex + 1];
                    oldOppositePoint = new IxtadorPoint();
                    oldOppositePoint.SetLocation(pointList[pointIndex + 2]);
                    angle = IxtadorMath.LineAngle(location, hotPoint);
                    dist = IxtadorMath.PointDistance(hotPoint, oldOppositePoint);
                    oppositePoint = new IxtadorPoint();
                    oppositePoint.X = (float)(hotPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(hotPoint.Y + dist * Math.Sin(angle));
                    pointList[pointIndex].SetLocation(location);
                    pointList[pointIndex + 2].SetLocation(oppositePoint);
                }
            }
        }

        /// <summary>
        /// Reshapes the curve segment so that it passes through the given point.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">index of the hot spot starting the segment</param>
        /// <param name="parameter">parameter of the dragged location on the segment</param>
        /// <param name="closePoint">close point</param>
        private void AdjustCurve(IxtadorBezierPath ixtadorBezierPath, int pointIndex, float parameter, IxtadorPoint closePoint)
        {
            // The tuning index stays at the segment start for both halves. Both the start and end
            // corrections evaluate the same four points.
            int tuningPointIndex = pointIndex;

            switch (ixtadorBezierPath.ConnectionModes[pointIndex / 3])
            {
                case BezierConnectionMode.Symmetrical:
                    AdjustNextSymmetricTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;

                case BezierConnectionMode.Smooth:
                    AdjustNextAntiAlignedTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;

                case BezierConnectionMode.Cusp:
                    AdjustNextIsolatedTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;
            }

            // adjust the hot spot ending the segment
            if (IsClosed(EditingBezierPath))
            {
                if (pointIndex == ixtadorBezierPath.ControlPoints.Count - 4)
                {
                    pointIndex = 0;
                }
                else
                {
                    pointIndex += 3;
                }
            }
            else
            {
                pointIndex += 3;
            }

            // pointIndex now names the hot spot that ends the segment. Its mode decides how the
            // handle before it moves.
            switch (ixtadorBezierPath.ConnectionModes[pointIndex / 3])
            {
                case BezierConnectionMode.Symmetrical:
                    AdjustPreviousSymmetricTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;

                case BezierConnectionMode.Smooth:
                    AdjustPreviousAntiAlignedTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;

                case BezierConnectionMode.Cusp:
                    AdjustPreviousIsolatedTrailingPoint(ixtadorBezierPath, pointIndex, tuningPointIndex, parameter, closePoint);
                    break;
            }
        }
        #endregion

        #region utilities
        /// <summary>
        /// Whether the path is closed. The written path keeps no flag: a closed path repeats its
        /// first point as its last (ClosePath appends it), the rule 024's ConvertToPathAction
        /// reads as well.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <returns>whether the first and last control points coincide</returns>
        private static bool IsClosed(IxtadorBezierPath ixtadorBezierPath)
        {
            IList<IxtadorPoint> points = ixtadorBezierPath.ControlPoints;
            return points.Count > 0 && points[0].EqualXY(points[points.Count - 1]);
        }

        /// <summary>
        /// Copies the path with copies of its points. Clone alone shares the point objects with
        /// the source, and the edits here move points in place, so the undo snapshots and the
        /// drag preview take their own points.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <returns>the copy</returns>
        private static IxtadorBezierPath ClonePath(IxtadorBezierPath ixtadorBezierPath)
        {
            IxtadorBezierPath copy = (IxtadorBezierPath)ixtadorBezierPath.Clone();
            AdjustLocation(copy, IxtadorPoint.ClonePoints(ixtadorBezierPath.ControlPoints));
            return copy;
        }

        /// <summary>
        /// Whether the press is on a hot spot that is already selected.
        /// </summary>
        /// <param name="mouseEventArgs">the mouse event args</param>
        /// <returns>whether a selected hot spot is under the cursor</returns>
        private bool OnSelectedHotspot(CanvasMouseEventArgs mouseEventArgs)
        {
            IList<IxtadorPoint> points = EditingBezierPath.ControlPoints;

            foreach (HotspotDescription hotspot in SelectedHotspots)
            {
                if (hotspot.Index < points.Count && this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, points[hotspot.Index]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adjusts global location of path coordinates.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointList">other location</param>
        private static void AdjustLocation(IxtadorBezierPath ixtadorBezierPath, IList<IxtadorPoint> pointList)
        {
            // adjust x value and y value to global value
            ixtadorBezierPath.ControlPoints.Clear();

            foreach (IxtadorPoint other in pointList)
            {
                ixtadorBezierPath.ControlPoints.Add(other);
            }
        }

        /// <summary>
        /// Adjusts the trailing point after an anti aligned hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustNextAntiAlignedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            IxtadorPoint middlePoint;
            float dx, dy;
            IxtadorPoint oppositePoint;
            IxtadorPoint nearPoint;
            float angle, dist;

            if (pointIndex == 0)
            {
                if (ixtadorBezierPathBezier.Count == 4)
                {
                    // Five correction passes. Each pass measures the gap between the curve point
                    // at the parameter and the target, then moves the first handle by gap * (1 -
                    // t). The handle's influence is largest near the start hot spot, so the curve
                    // converges on the cursor.
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        // The weight 1 - t pushes the handle near the start harder when the
                        // grabbed location is near the start. For example, at t = 0.25 a gap of 4
                        // moves the handle by 3.
                        float a = 1f - parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                    }
                }
                else if (IsClosed(ixtadorBezierPath))
                {
                    // In a closed path the handle before hot spot 0 is stored at Count - 2. It is
                    // re-aligned through hot spot 0 in every pass, keeping its own length.
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = 1f - parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                        nearPoint = ixtadorBezierPathBezier[pointIndex];
                        IxtadorPoint farPoint = ixtadorBezierPathBezier[pointIndex + 1];
                        oppositePoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];

                        angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                        // Anti-aligned keeps the opposite handle's current length and changes only
                        // its direction.
                        dist = IxtadorMath.PointDistance(nearPoint, oppositePoint);

                        oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                        oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                        ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].SetLocation(oppositePoint);
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = 1f - parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                    }
                }
            }
            else
            {
                // For an inner hot spot the handle before it (pointIndex - 1) is kept on the
                // opposite side of the hot spot in every pass.
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = 1f - parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                    ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                    nearPoint = ixtadorBezierPathBezier[pointIndex];
                    IxtadorPoint farPoint = ixtadorBezierPathBezier[pointIndex + 1];
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];

                    angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                    dist = IxtadorMath.PointDistance(nearPoint, oppositePoint);

                    oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint);
                }
            }
        }

        /// <summary>
        /// Adjusts the trailing point after a symmetric hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustNextSymmetricTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            // The symmetric variants skip all work when the parameter is outside [0, 1]. The other
            // variants rely on the sampled parameter already being in range.
            if (parameter >= 0 && parameter <= 1)
            {
                IxtadorPoint middlePoint;
                float dx, dy;
                IxtadorPoint oppositePoint;
                IxtadorPoint nearPoint;
                IxtadorPoint farPoint;
                float angle, dist;

                if (pointIndex == 0)
                {
                    if (ixtadorBezierPathBezier.Count == 4)
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                            dx = closePoint.X - middlePoint.X;
                            dy = closePoint.Y - middlePoint.Y;

                            float a = 1f - parameter;
                            oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                            ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                        }
                    }
                    else if (IsClosed(ixtadorBezierPath))
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                            dx = closePoint.X - middlePoint.X;
                            dy = closePoint.Y - middlePoint.Y;

                            float a = 1f - parameter;
                            oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                            ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                            nearPoint = ixtadorBezierPathBezier[pointIndex];
                            farPoint = ixtadorBezierPathBezier[pointIndex + 1];
                            oppositePoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];

                            angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                            // Symmetric copies the adjusted handle's length onto the opposite
                            // handle, so both handles stay equal in length.
                            dist = IxtadorMath.PointDistance(nearPoint, farPoint);

                            oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                            oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                            ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].SetLocation(oppositePoint);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 5; i++)
                        {
                            middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                            dx = closePoint.X - middlePoint.X;
                            dy = closePoint.Y - middlePoint.Y;

                            float a = 1f - parameter;
                            oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                            ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = 1f - parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                        nearPoint = ixtadorBezierPathBezier[pointIndex];
                        farPoint = ixtadorBezierPathBezier[pointIndex + 1];
                        oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];

                        angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                        dist = IxtadorMath.PointDistance(nearPoint, farPoint);

                        oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                        oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                        ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the trailing point after an isolated hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustNextIsolatedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            IxtadorPoint middlePoint;
            float dx, dy;
            IxtadorPoint oppositePoint;

            // The isolated mode moves only the handle after the start hot spot. The handle on the
            // other side of that hot spot is left alone.
            for (int i = 0; i < 5; i++)
            {
                middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                dx = closePoint.X - middlePoint.X;
                dy = closePoint.Y - middlePoint.Y;

                float a = 1f - parameter;
                oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];
                ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
            }
        }

        /// <summary>
        /// Adjusts the trailing point before an anti aligned hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustPreviousAntiAlignedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            IxtadorPoint middlePoint;
            float dx, dy;
            IxtadorPoint oppositePoint;
            IxtadorPoint nearPoint;
            IxtadorPoint farPoint;
            float angle, dist;

            // A single-segment path has no neighbouring segment, so only the handle before the end
            // hot spot is corrected.
            if (ixtadorBezierPathBezier.Count == 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    // For the end of the segment the weight is t, so the handle near the end hot
                    // spot gets most of the correction when the grab is near the end.
                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
            else if (pointIndex == 0)
            {
                // pointIndex 0 here means the segment wraps in a closed path. Its end handle is at
                // Count - 2, and the partner handle at 1 is re-aligned through hot spot 0.
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];
                    ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                    nearPoint = ixtadorBezierPathBezier[pointIndex];
                    farPoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];
                    oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];

                    angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                    dist = IxtadorMath.PointDistance(nearPoint, oppositePoint);

                    oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                    ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint);
                }
            }
            else if (pointIndex == ixtadorBezierPathBezier.Count - 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                    nearPoint = ixtadorBezierPathBezier[pointIndex];
                    farPoint = ixtadorBezierPathBezier[pointIndex - 1];
                    oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];

                    angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                    dist = IxtadorMath.PointDistance(nearPoint, oppositePoint);

                    oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                    oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                    ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint);
                }
            }
        }

        /// <summary>
        /// Adjusts the trailing point before a symmetric hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustPreviousSymmetricTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            if (parameter >= 0 && parameter <= 1)
            {
                IxtadorPoint middlePoint;
                float dx, dy;
                IxtadorPoint oppositePoint;
                IxtadorPoint nearPoint;
                IxtadorPoint farPoint;
                float angle, dist;

                if (ixtadorBezierPathBezier.Count == 4)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                        ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                    }
                }
                else if (pointIndex == 0)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = parameter;
                        oppositePoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];
                        ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                        nearPoint = ixtadorBezierPathBezier[pointIndex];
                        farPoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];

                        angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                        dist = IxtadorMath.PointDistance(nearPoint, farPoint);

                        oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                        oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint);
                    }
                }
                else if (pointIndex == ixtadorBezierPathBezier.Count - 1)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                        ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                        dx = closePoint.X - middlePoint.X;
                        dy = closePoint.Y - middlePoint.Y;

                        float a = parameter;
                        oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                        ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);

                        nearPoint = ixtadorBezierPathBezier[pointIndex];
                        farPoint = ixtadorBezierPathBezier[pointIndex - 1];
                        oppositePoint = ixtadorBezierPathBezier[pointIndex + 1];

                        angle = IxtadorMath.LineAngle(farPoint, nearPoint);
                        dist = IxtadorMath.PointDistance(nearPoint, farPoint);

                        oppositePoint.X = (float)(nearPoint.X + dist * Math.Cos(angle));
                        oppositePoint.Y = (float)(nearPoint.Y + dist * Math.Sin(angle));
                        ixtadorBezierPathBezier[pointIndex + 1].SetLocation(oppositePoint);
                    }
                }
            }
        }

        /// <summary>
        /// Adjusts the trailing point before an isolated hot spot.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="pointIndex">point index</param>
        /// <param name="tuningPointIndex">tuning point index</param>
        /// <param name="parameter">parameter</param>
        /// <param name="closePoint">close point</param>
        private static void AdjustPreviousIsolatedTrailingPoint(IxtadorBezierPath ixtadorBezierPath, int pointIndex, int tuningPointIndex, float parameter, IxtadorPoint closePoint)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = ixtadorBezierPath.ControlPoints;

            IxtadorPoint middlePoint;
            float dx, dy;
            IxtadorPoint oppositePoint;

            if (ixtadorBezierPathBezier.Count == 4)
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
            else if (pointIndex == 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2];
                    ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
            else if (pointIndex == ixtadorBezierPathBezier.Count - 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    middlePoint = Draw3Bezier(ixtadorBezierPathBezier[tuningPointIndex], ixtadorBezierPathBezier[tuningPointIndex + 1], ixtadorBezierPathBezier[tuningPointIndex + 2], ixtadorBezierPathBezier[tuningPointIndex + 3], parameter);

                    dx = closePoint.X - middlePoint.X;
                    dy = closePoint.Y - middlePoint.Y;

                    float a = parameter;
                    oppositePoint = ixtadorBezierPathBezier[pointIndex - 1];
                    ixtadorBezierPathBezier[pointIndex - 1].SetLocation(oppositePoint.X + dx * a, oppositePoint.Y + dy * a);
                }
            }
        }

        /// <summary>
        /// Calculates bezier points for a nomal 3-point bezier(a point in the middle)
        /// </summary>
        /// <param name="point0">point0</param>
        /// <param name="point1">point1</param>
        /// <param name="point2">point2</param>
        /// <param name="point3">point3</param>
        /// <param name="parameter">parameter</param>
        /// <returns>a point on the bezier</returns>
        private static IxtadorPoint Draw3Bezier(IxtadorPoint point0, IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3, float parameter)
        {
            // Stays null when the parameter is outside [0, 1], so callers must pass a parameter in
            // that range.
            IxtadorPoint distancePoint = null;

            if (parameter >= 0 && parameter <= 1)
            {
                float t = parameter;

                distancePoint = new IxtadorPoint();

                // This is the cubic Bernstein form. At t = 0.5 the weights are 1/8, 3/8, 3/8 and
                // 1/8.
                float tpX = (float)((1 - t) * (1 - t) * (1 - t) * point0.X + 3 * t * (1 - t) * (1 - t) * point1.X + 3 * t * t * (1 - t) * point2.X + t * t * t * point3.X);
                float tpY = (float)((1 - t) * (1 - t) * (1 - t) * point0.Y + 3 * t * (1 - t) * (1 - t) * point1.Y + 3 * t * t * (1 - t) * point2.Y + t * t * t * point3.Y);

                distancePoint.X = tpX;
                distancePoint.Y = tpY;
            }

            return distancePoint;
        }

        /// <summary>
        /// Calculates the minimum distance between a bezier segment and a given point.
        /// </summary>
        /// <param name="point0">point0</param>
        /// <param name="point1">point1</param>
        /// <param name="point2">point2</param>
        /// <param name="point3">point3</param>
        /// <param name="point">given point</param>
        /// <param name="parameter">parameter of the closest location on the segment</param>
        /// <returns>the minimum distance</returns>
        private static float CalcPointToCurveDistance(IxtadorPoint point0, IxtadorPoint point1, IxtadorPoint point2, IxtadorPoint point3, IxtadorPoint point, out float parameter)
        {
            float x, y;
            // A step of 0.0005 gives about 2000 samples. t never reaches exactly 1, so the end hot
            // spot is approximated by the last sample.
            float step = 0.0005f;
            float t, distance;
            // Starts at float.MaxValue so the first sample always wins. The returned parameter is
            // then always inside [0, 1).
            float minDistance = float.MaxValue;

            parameter = 0f;
            t = 0f;

            while (t < 1f)
            {
                x = (1f - t) * (1f - t) * (1f - t) * point0.X + 3f * t * (1f - t) * (1f - t) * point1.X + 3f * t * t * (1f - t) * point2.X + t * t * t * point3.X;
                y = (1f - t) * (1f - t) * (1f - t) * point0.Y + 3f * t * (1f - t) * (1f - t) * point1.Y + 3f * t * t * (1f - t) * point2.Y + t * t * t * point3.Y;

                distance = IxtadorMath.PointDistance(point.X, point.Y, x, y);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    parameter = t;
                }

                t += step;
            }

            return minDistance;
        }

        /// <summary>
        /// Splits a bezier segment at the given parameter.
        /// </summary>
        /// <param name="points">the four points of the segment</param>
        /// <param name="parameter">parameter</param>
        /// <returns>the seven points of the two resulting segments</returns>
        private static List<IxtadorPoint> SplitBezier(List<IxtadorPoint> points, float parameter)
        {
            // This is de Casteljau subdivision. Level n holds 4 - n points, and each point is a
            // lerp of two neighbours on the level above.
            IxtadorPoint[][] levels = new IxtadorPoint[4][];

            for (int i = 0; i < levels.Length; i++)
            {
                levels[i] = new IxtadorPoint[4 - i];
                // Level 0 copies the inputs, so the caller's points are not changed.
                levels[0][i] = points[i].Copy();
            }

            for (int level = 1; level < 4; level++)
            {
                for (int j = 0; j < 4 - level; j++)
                {
                    levels[level][j] = new IxtadorPoint();
                    float x = levels[level - 1][j].X * (1f - parameter) + levels[level - 1][j + 1].X * parameter;
                    float y = levels[level - 1][j].Y * (1f - parameter) + levels[level - 1][j + 1].Y * parameter;
                    levels[level][j].SetLocation(x, y);
                }
            }

            // The seven points are the left segment (0..3) and the right segment (3..6), which
            // share the split point. Example at 0.5 with (0,0), (0,3), (3,3), (3,0): the split
            // point is (1.5, 2.25), the left handles are (0,1.5) and (0.75,2.25), and the right
            // handles are (2.25,2.25) and (3,1.5).
            List<IxtadorPoint> splitPoints = new List<IxtadorPoint>();
            splitPoints.Add(levels[0][0]);
            splitPoints.Add(levels[1][0]);
            splitPoints.Add(levels[2][0]);
            splitPoints.Add(levels[3][0]);
            splitPoints.Add(levels[2][1]);
            splitPoints.Add(levels[1][2]);
            splitPoints.Add(levels[0][3]);

            return splitPoints;
        }

        /// <summary>
        /// Removes some points from the bezier path.
        /// </summary>
        /// <param name="ixtadorBezierPath">ixtador bezier path</param>
        /// <param name="startIndex">index of the first point to remove</param>
        /// <param name="count">count of points to remove</param>
        private static void RemoveBezierPoints(IxtadorBezierPath ixtadorBezierPath, int startIndex, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // Each removal shifts later points down, so the same index is removed count times.
                ixtadorBezierPath.ControlPoints.RemoveAt(startIndex);
            }
        }

        /// <summary>
        /// Check if given index is among the indices of path points 
        /// </summary>
        /// <param name="index">index of the point</param>
        /// <param name="innerPointCount">count of the points to be edited</param>
        /// <returns>
        ///   found or not
        /// </returns>
        private static bool ShouldPointBeTunned(int index, int innerPointCount)
        {
            return (index >= 0) && (index < innerPointCount);
        }

        /// <summary>
        /// To see whether a hotspot or a trailing point is under cursor, and starts moving it.
        /// </summary>
        /// <param name="ixtadorBezierPathPointList">point list of a bezier shape</param>
        /// <param name="point">given point</param>
        /// <returns>
        /// Whether a point is under the cursor.
        /// </returns>
        private bool HotPointPicked(IList<IxtadorPoint> ixtadorBezierPathPointList, IxtadorPoint point)
        {
            bool pointFound = false;
            // In a closed path the last point duplicates index 0 and is excluded, so it cannot be
            // picked twice.
            int innerPointCount = IsClosed(EditingBezierPath) ? ixtadorBezierPathPointList.Count - 1 : ixtadorBezierPathPointList.Count;

            // Holding Shift tries the hot spot before its trailing points. Without Shift, trailing
            // points win, which lets a zero-length handle lying on its hot spot still be grabbed.
            if (Control.ModifierKeys == Keys.Shift)
            {
                for (int i = 0; i < ixtadorBezierPathPointList.Count; i += 3)
                {
                    if (this.PickTunedHotSpot(ixtadorBezierPathPointList, point, i, innerPointCount))
                    {
                        pointFound = true;
                        break;
                    }

                    if (this.PickTrailingPoint(ixtadorBezierPathPointList, point, i, innerPointCount))
                    {
                        pointFound = true;
                        break;
                    }

                    // A plain hit on a hot spot only re-targets the tuned index. Moving it needs a
                    // second press while it is the tuned one.
                    if (ShouldPointBeTunned(i, innerPointCount))
                    {
                        if (this.OnHotspot(point.X, point.Y, ixtadorBezierPathPointList[i]))
                        {
                            m_TunnedPointIndex = i;
                            pointFound = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                int j = 0;

                while (j < ixtadorBezierPathPointList.Count)
                {
                    if (this.PickTrailingPoint(ixtadorBezierPathPointList, point, j, innerPointCount))
                    {
                        pointFound = true;
                        break;
                    }

                    if (this.PickTunedHotSpot(ixtadorBezierPathPointList, point, j, innerPointCount))
                    {
                        pointFound = true;
                        break;
                    }

                    if (ShouldPointBeTunned(j, innerPointCount))
                    {
                        if (this.OnHotspot(point.X, point.Y, ixtadorBezierPathPointList[j]))
                        {
                            m_TunnedPointIndex = j;
                            pointFound = true;
                            break;
                        }
                    }

                    j += 3;
                }
            }

            return pointFound;
        }

        /// <summary>
        /// Checks whether a trailing point of the given hot spot is under the cursor and starts moving it.
        /// </summary>
        /// <param name="ixtadorBezierPathPointList">point list of a bezier shape</param>
        /// <param name="point">given point</param>
        /// <param name="hotSpotIndex">index of the hot spot</param>
        /// <param name="innerPointCount">count of the points to be edited</param>
        /// <returns>whether a trailing point is picked</returns>
        private bool PickTrailingPoint(IList<IxtadorPoint> ixtadorBezierPathPointList, IxtadorPoint point, int hotSpotIndex, int innerPointCount)
        {
            bool pointFound = false;

            // The handle before the hot spot is tried first. When both handles lie under the
            // cursor, the previous one is picked.
            if (ShouldPointBeTunned(hotSpotIndex - 1, innerPointCount) && this.OnHotspot(point.X, point.Y, ixtadorBezierPathPointList[hotSpotIndex - 1]))
            {
                m_TunnedPointIndex = hotSpotIndex - 1;
                m_EditMode = EditActionMode.TrailingPointMoving;
                m_TuningPointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                m_TuningPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(TuningPointGettingAction_Completed);
                m_TuningPointGettingAction.Initialize(this.IActionReceiver, ixtadorBezierPathPointList[m_TunnedPointIndex].Copy());
                // The point getting action starts from the current handle position, so a cancelled
                // or unmoved drag leaves it in place.
                m_TuningPointGettingAction.Point = ixtadorBezierPathPointList[m_TunnedPointIndex].Copy();
                this.IActionReceiver.PushAction(m_TuningPointGettingAction);
                pointFound = true;
            }
            else if (ShouldPointBeTunned(hotSpotIndex + 1, innerPointCount) && this.OnHotspot(point.X, point.Y, ixtadorBezierPathPointList[hotSpotIndex + 1]))
            {
                m_TunnedPointIndex = hotSpotIndex + 1;
                m_EditMode = EditActionMode.TrailingPointMoving;
                m_TuningPointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                m_TuningPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(TuningPointGettingAction_Completed);
                m_TuningPointGettingAction.Initialize(this.IActionReceiver, ixtadorBezierPathPointList[m_TunnedPointIndex].Copy());
                m_TuningPointGettingAction.Point = ixtadorBezierPathPointList[m_TunnedPointIndex].Copy();
                this.IActionReceiver.PushAction(m_TuningPointGettingAction);
                pointFound = true;
            }

            return pointFound;
        }

        /// <summary>
        /// Checks whether the tunned hot spot is under the cursor and starts moving it.
        /// </summary>
        /// <param name="ixtadorBezierPathPointList">point list of a bezier shape</param>
        /// <param name="point">given point</param>
        /// <param name="hotSpotIndex">index of the hot spot</param>
        /// <param name="innerPointCount">count of the points to be edited</param>
        /// <returns>whether the hot spot is picked</returns>
        private bool PickTunedHotSpot(IList<IxtadorPoint> ixtadorBezierPathPointList, IxtadorPoint point, int hotSpotIndex, int innerPointCount)
        {
            bool pointFound = false;

            if (ShouldPointBeTunned(hotSpotIndex, innerPointCount))
            {
                // Moving starts only when the hit hot spot is already the tuned one. The first
                // click selects it, and a later press drags it.
                if (this.OnHotspot(point.X, point.Y, ixtadorBezierPathPointList[hotSpotIndex]) && m_TunnedPointIndex == hotSpotIndex)
                {
                    m_EditMode = EditActionMode.HotSpotMoving;
                    m_TotalPointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                    m_TotalPointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(TotalPointGettingAction_Completed);
                    m_TotalPointGettingAction.Initialize(this.IActionReceiver, ixtadorBezierPathPointList[m_TunnedPointIndex].Copy());
                    m_TotalPointGettingAction.Point = ixtadorBezierPathPointList[m_TunnedPointIndex].Copy();
                    this.IActionReceiver.PushAction(m_TotalPointGettingAction);
                    pointFound = true;
                }
            }

            return pointFound;
        }

        /// <summary>
        /// Handles the completion of the trailing point getting action.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void TuningPointGettingAction_Completed(object sender, ActionResultEventArgs e)
        {
            // The action is popped first, so the canvas stops routing input to it whether or not
            // the result was cancelled.
            this.IActionReceiver.RemoveAction(m_TuningPointGettingAction);
            // The snapshot is taken before the move so the undo command can restore the previous
            // shape.
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            if (!e.Cancelled)
            {
                m_EditMode = EditActionMode.PointMoved;
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

                IxtadorPoint location = m_TuningPointGettingAction.Point;
                this.ApplyTrailingPointMoving(EditingBezierPath, m_TunnedPointIndex, location);

                this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                actionToken.AddCommand(undoCommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                // The drag preview copy is re-synced after each commit. Otherwise the next drag
                // would start from stale points.
                m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Handles the completion of the hot spot getting action.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void TotalPointGettingAction_Completed(object sender, ActionResultEventArgs e)
        {
            this.IActionReceiver.RemoveAction(m_TotalPointGettingAction);
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            if (!e.Cancelled)
            {
                m_EditMode = EditActionMode.PointMoved;
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

                IxtadorPoint location = m_TotalPointGettingAction.Point;
                this.ApplyHotSpotMoving(EditingBezierPath, m_TunnedPointIndex, location);

                this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                actionToken.AddCommand(undoCommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Check whether given point is close to a curve segment of the shape; remembers the closest segment and parameter.
        /// </summary>
        /// <param name="ixtadorBezierPathPointList">point list of current shape</param>
        /// <param name="mousePt">given point</param>
        /// <returns>
        /// found or not
        /// </returns>
        private bool PointOnShape(IList<IxtadorPoint> ixtadorBezierPathPointList, IxtadorPoint mousePt)
        {
            bool ptIsOnShape = false;
            // Only segments within half the picking box count. The closest one is kept along with
            // its parameter for the curve drag.
            float minDistance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance / 2f);
            float parameter;
            int i = 0;

            // Stepping by 3 visits each segment start, so i + 3 is always a valid index.
            while (i < ixtadorBezierPathPointList.Count - 3)
            {
                float distance = CalcPointToCurveDistance(ixtadorBezierPathPointList[i], ixtadorBezierPathPointList[i + 1], ixtadorBezierPathPointList[i + 2], ixtadorBezierPathPointList[i + 3], mousePt, out parameter);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    m_TunnedPointIndex = i;
                    m_ClosestParameter = parameter;
                    ptIsOnShape = true;
                }

                i += 3;
            }

            return ptIsOnShape;
        }

        /// <summary>
        /// Moves the selected hot spot with its trailing points.
        /// </summary>
        /// <param name="dx">Offset along X axis</param>
        /// <param name="dy">Offset along Y axis</param>
        /// <returns>whether the move is applied</returns>
        private bool ApplySelectedHotSpotsMove(float dx, float dy)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;
            IxtadorPoint middlePoint;

            if (SelectedHotspotCount > 0)
            {
                IxtadorPoint otherPoint;
                int j = 0;
                int hotSpotIndex = SelectedHotspots[j].Index;

                if (hotSpotIndex % 3 == 0)
                {
                    if (hotSpotIndex == 0)
                    {
                        if (IsClosed(EditingBezierPath))
                        {
                            // Offsets are added to the committed positions. The list is the
                            // committed path itself, so each call moves it again by dx, dy.
                            middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                            otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];
                            ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                            ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                            // The duplicate end point of a closed path is set after hot spot 0
                            // moves, so the two stay equal.
                            ixtadorBezierPathBezier[EditingBezierPath.ControlPoints.Count - 1].SetLocation(ixtadorBezierPathBezier[hotSpotIndex]);
                            otherPoint = EditingBezierPath.ControlPoints[EditingBezierPath.ControlPoints.Count - 2];
                            ixtadorBezierPathBezier[EditingBezierPath.ControlPoints.Count - 2].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        }
                        else
                        {
                            middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                            otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];
                            ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                            ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                        }
                    }
                    else if (hotSpotIndex == ixtadorBezierPathBezier.Count - 1)
                    {
                        middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                        otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex - 1];
                        ixtadorBezierPathBezier[hotSpotIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                    }
                    else if (hotSpotIndex % 3 == 0)
                    {
                        middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                        otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex - 1];
                        ixtadorBezierPathBezier[hotSpotIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                        otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];
                        ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                    }
                }
            }

            // Always reports success, so callers always record an undo command.
            return true;
        }

        /// <summary>
        /// Shows the tooltip when the cursor is above a hot spot that is worth to be tuned.
        /// </summary>
        /// <param name="location">cursor location</param>
        private void UpdateTooltip(IxtadorPoint location)
        {
            m_Tooltip.Visible = false;
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;

            // The tooltip shows only while the cursor is over the tuned hot spot.
            if (this.OnHotspot(location.X, location.Y, ixtadorBezierPathBezier[m_TunnedPointIndex]))
            {
                if (ShouldHighLightTrailingPoint(m_TunnedPointIndex))
                {
                    m_Tooltip.Visible = true;
                }
            }
        }

        /// <summary>
        /// Check whether given point should highlighted, which is a shape points.
        /// </summary>
        /// <param name="pickedIndex">selected point</param>
        /// <returns>is the close or not</returns>
        private bool ShouldHighLightTrailingPoint(int pickedIndex)
        {
            int trailingPointIndex1 = 0;
            int trailingPointIndex2 = 0;
            bool shouldShowPoint = false;

            // Only hot spots are checked. The result is true when one of their handles coincides
            // with the hot spot, meaning that handle sits under the hot spot and is hard to see.
            if ((pickedIndex % 3) == 0)
            {
                IList<IxtadorPoint> ixtadorBezierPath = EditingBezierPath.ControlPoints;
                IxtadorPoint pointToBeTuned = ixtadorBezierPath[pickedIndex];

                if (IsClosed(EditingBezierPath))
                {
                    // Hot spot 0 and its duplicate share handles 1 and Count - 2.
                    if (pickedIndex == 0 || pickedIndex == ixtadorBezierPath.Count - 1)
                    {
                        trailingPointIndex1 = 1;
                        trailingPointIndex2 = ixtadorBezierPath.Count - 2;
                    }
                    else
                    {
                        trailingPointIndex1 = pickedIndex - 1;
                        // The modulo applies only at the last point. For inner hot spots
                        // pickedIndex + 1 is already in range.
                        trailingPointIndex2 = (pickedIndex + 1) % ixtadorBezierPath.Count;
                    }
                }
                else
                {
                    if (pickedIndex == 0)
                    {
                        // An end hot spot of an open path has one handle, so both indices name it.
                        trailingPointIndex1 = 1;
                        trailingPointIndex2 = 1;
                    }
                    else if (pickedIndex == ixtadorBezierPath.Count - 1)
                    {
                        trailingPointIndex1 = ixtadorBezierPath.Count - 2;
                        trailingPointIndex2 = ixtadorBezierPath.Count - 2;
                    }
                    else
                    {
                        trailingPointIndex1 = pickedIndex - 1;
                        trailingPointIndex2 = (pickedIndex + 1) % ixtadorBezierPath.Count;
                    }
                }

                shouldShowPoint = IsSamePoint(ixtadorBezierPath[trailingPointIndex1], ixtadorBezierPath[trailingPointIndex2], pointToBeTuned);
            }

            return shouldShowPoint;
        }

        /// <summary>
        /// To see whether input point 0 or 1 equals point 2.
        /// </summary>
        /// <param name="point0">point0</param>
        /// <param name="point1">point1</param>
        /// <param name="point2">point2</param>
        /// <returns>is same or not</returns>
        private static bool IsSamePoint(IxtadorPoint point0, IxtadorPoint point1, IxtadorPoint point2)
        {
            bool theSamePoint = false;

            if (point0.Equals(point2))
            {
                theSamePoint = true;
            }
            else if (point1.Equals(point2))
            {
                theSamePoint = true;
            }

            return theSamePoint;
        }
        #endregion

        #region event handler in context menu
        /// <summary>
        /// Handles the Click event of IsolatedMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void IsolatedMenuItem_Click(object sender, EventArgs e)
        {
            // A running point drag is stopped first, so its completion cannot apply a move after
            // the mode change.
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            m_EditMode = EditActionMode.Initial;
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            // Switching to isolated only relabels the hot spot. No point moves.
            EditingBezierPath.ConnectionModes[m_TunnedPointIndex / 3] = BezierConnectionMode.Cusp;

            EditingBezierPath.InvalidateShape();

            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            return;
        }

        /// <summary>
        /// Handles the Click event of AntiAlignedMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AntiAlignedMenuItem_Click(object sender, EventArgs e)
        {
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            m_EditMode = EditActionMode.Initial;
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            IxtadorPoint middlePoint;
            IxtadorPoint endPoint0;
            IxtadorPoint endPoint1;
            IList<IxtadorPoint> ixtadorBezierPathBezier;
            ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;
            // Hot spot 0 takes its previous handle from Count - 2, which exists only in a closed
            // path. The context menu offers these options for index 0 only when the path is
            // closed.
            if (m_TunnedPointIndex == 0)
            {
                endPoint0 = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].PlainPoint;
                middlePoint = ixtadorBezierPathBezier[m_TunnedPointIndex].PlainPoint;
                endPoint1 = ixtadorBezierPathBezier[m_TunnedPointIndex + 1].PlainPoint;

                float angle = IxtadorMath.LineAngle(endPoint0, middlePoint);
                // Anti-aligned keeps the next handle's own length and turns it to face away from
                // the previous handle.
                float dist = IxtadorMath.PointDistance(endPoint1, middlePoint);

                endPoint1.X = (float)(middlePoint.X + dist * Math.Cos(angle));
                endPoint1.Y = (float)(middlePoint.Y + dist * Math.Sin(angle));
                // The computed point is stored as a new point object rather than moved in place.
                ixtadorBezierPathBezier[m_TunnedPointIndex + 1] = endPoint1.PlainPoint;

                EditingBezierPath.ConnectionModes[m_TunnedPointIndex / 3] = BezierConnectionMode.Smooth;
            }
            else
            {
                endPoint0 = ixtadorBezierPathBezier[m_TunnedPointIndex - 1].PlainPoint;
                middlePoint = ixtadorBezierPathBezier[m_TunnedPointIndex].PlainPoint;
                endPoint1 = ixtadorBezierPathBezier[m_TunnedPointIndex + 1].PlainPoint;

                float angle = IxtadorMath.LineAngle(endPoint0, middlePoint);
                float dist = IxtadorMath.PointDistance(endPoint1, middlePoint);

                endPoint1.X = (float)(middlePoint.X + dist * Math.Cos(angle));
                endPoint1.Y = (float)(middlePoint.Y + dist * Math.Sin(angle));
                ixtadorBezierPathBezier[m_TunnedPointIndex + 1] = endPoint1.PlainPoint;

                EditingBezierPath.ConnectionModes[m_TunnedPointIndex / 3] = BezierConnectionMode.Smooth;
            }

            EditingBezierPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            return;
        }

        /// <summary>
        /// Handles the Click event of ShowSymmetricMenu control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ShowSymmetricMenu_Click(object sender, EventArgs e)
        {
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            m_EditMode = EditActionMode.Initial;
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            IxtadorPoint middlePoint;
            IxtadorPoint endPoint0;
            IxtadorPoint endPoint1;
            IList<IxtadorPoint> ixtadorBezierPathBezier;
            ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;
            if (m_TunnedPointIndex == 0)
            {
                endPoint0 = ixtadorBezierPathBezier[ixtadorBezierPathBezier.Count - 2].PlainPoint;
                middlePoint = ixtadorBezierPathBezier[m_TunnedPointIndex].PlainPoint;
                endPoint1 = ixtadorBezierPathBezier[m_TunnedPointIndex + 1].PlainPoint;

                float angle = IxtadorMath.LineAngle(endPoint0, middlePoint);
                // Symmetric gives the next handle the previous handle's length as well as the
                // opposite direction.
                float dist = IxtadorMath.PointDistance(endPoint0, middlePoint);

                endPoint1.X = (float)(middlePoint.X + dist * Math.Cos(angle));
                endPoint1.Y = (float)(middlePoint.Y + dist * Math.Sin(angle));
                ixtadorBezierPathBezier[m_TunnedPointIndex + 1] = endPoint1.PlainPoint;

                EditingBezierPath.ConnectionModes[m_TunnedPointIndex / 3] = BezierConnectionMode.Symmetrical;
            }
            else
            {
                endPoint0 = ixtadorBezierPathBezier[m_TunnedPointIndex - 1].PlainPoint;
                middlePoint = ixtadorBezierPathBezier[m_TunnedPointIndex].PlainPoint;
                endPoint1 = ixtadorBezierPathBezier[m_TunnedPointIndex + 1].PlainPoint;

                float angle = IxtadorMath.LineAngle(endPoint0, middlePoint);
                float dist = IxtadorMath.PointDistance(endPoint0, middlePoint);

                endPoint1.X = (float)(middlePoint.X + dist * Math.Cos(angle));
                endPoint1.Y = (float)(middlePoint.Y + dist * Math.Sin(angle));
                ixtadorBezierPathBezier[m_TunnedPointIndex + 1] = endPoint1.PlainPoint;

                EditingBezierPath.ConnectionModes[m_TunnedPointIndex / 3] = BezierConnectionMode.Symmetrical;
            }

            EditingBezierPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            return;
        }

        /// <summary>
        /// Handles the Click event of ClosePathMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ClosePathMenuItem_Click(object sender, EventArgs e)
        {
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            m_EditMode = EditActionMode.Initial;
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            this.ClosePath();

            EditingBezierPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Handles the Click event of OpenPathMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void OpenPathMenuItem_Click(object sender, EventArgs e)
        {
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            m_EditMode = EditActionMode.Initial;
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            // Dropping the last three points removes the closing segment, and the path becomes
            // open at hot spot 0.
            RemoveBezierPoints(EditingBezierPath, EditingBezierPath.ControlPoints.Count - 3, 3);

            EditingBezierPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Closes the path by appending a segment from the last hot spot to the first one.
        /// </summary>
        private void ClosePath()
        {
            IList<IxtadorPoint> ixtadorBezierPathPointList = EditingBezierPath.ControlPoints;
            IxtadorPoint insertedPoint0 = new IxtadorPoint();
            IxtadorPoint insertedPoint1 = new IxtadorPoint();
            IxtadorPoint firstPoint, lastPoint;
            float angle;

            // calculate the trailing point before the first hot spot
            float dist = IxtadorMath.PointDistance(ixtadorBezierPathPointList[0], ixtadorBezierPathPointList[1]);
            angle = IxtadorMath.LineAngle(ixtadorBezierPathPointList[1], ixtadorBezierPathPointList[0]);
            firstPoint = ixtadorBezierPathPointList[0].PlainPoint;
            insertedPoint0.X = (float)(firstPoint.X + dist * Math.Cos(angle));
            insertedPoint0.Y = (float)(firstPoint.Y + dist * Math.Sin(angle));

            // calculate the trailing point after the last hot spot
            dist = IxtadorMath.PointDistance(ixtadorBezierPathPointList[ixtadorBezierPathPointList.Count - 1], ixtadorBezierPathPointList[ixtadorBezierPathPointList.Count - 2]);
            angle = IxtadorMath.LineAngle(ixtadorBezierPathPointList[ixtadorBezierPathPointList.Count - 2], ixtadorBezierPathPointList[ixtadorBezierPathPointList.Count - 1]);
            lastPoint = ixtadorBezierPathPointList[ixtadorBezierPathPointList.Count - 1].PlainPoint;
            insertedPoint1.X = (float)(lastPoint.X + dist * Math.Cos(angle));
            insertedPoint1.Y = (float)(lastPoint.Y + dist * Math.Sin(angle));

            // The order is handle after the last hot spot, handle before the first, then a repeat
            // of hot spot 0. This adds one segment. For example, 4 points become 7.
            EditingBezierPath.ControlPoints.Add(insertedPoint1.PlainPoint);
            EditingBezierPath.ControlPoints.Add(insertedPoint0.PlainPoint);
            EditingBezierPath.ControlPoints.Add(firstPoint.PlainPoint);
        }

        /// <summary>
        /// Removes the hot spot at the given index together with its trailing points.
        /// </summary>
        /// <param name="pointIndex">index of the hot spot</param>
        private void RemoveHotSpot(int pointIndex)
        {
            IxtadorShape oldData = ClonePath(EditingBezierPath);
            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

            if (IsClosed(EditingBezierPath))
            {
                // A closed path must keep more than two segments, so anything with 9 or fewer
                // points is left as is. An open path must keep more than one segment.
                if (EditingBezierPath.ControlPoints.Count > 9)
                {
                    if (pointIndex == 0)
                    {
                        // Hot spot 0 and both closing trailers are removed. ClosePath then
                        // rebuilds the closing segment from the new first hot spot.
                        RemoveBezierPoints(EditingBezierPath, pointIndex, 3);
                        RemoveBezierPoints(EditingBezierPath, EditingBezierPath.ControlPoints.Count - 3, 3);
                        EditingBezierPath.ConnectionModes.RemoveAt(pointIndex / 3);
                        this.ClosePath();
                    }
                    else
                    {
                        // Removing the hot spot and its two handles, starting at the previous
                        // handle, leaves the neighbouring segments joined.
                        RemoveBezierPoints(EditingBezierPath, pointIndex - 1, 3);
                        EditingBezierPath.ConnectionModes.RemoveAt(pointIndex / 3);
                    }
                }
            }
            else if (EditingBezierPath.ControlPoints.Count > 4)
            {
                if (pointIndex == 0)
                {
                    // The first hot spot of an open path drops itself and the next two points,
                    // which makes the old index 3 the new start.
                    RemoveBezierPoints(EditingBezierPath, pointIndex, 3);
                }
                else if (pointIndex == EditingBezierPath.ControlPoints.Count - 1)
                {
                    // The last hot spot drops itself and the two points before it.
                    RemoveBezierPoints(EditingBezierPath, pointIndex - 2, 3);
                }
                else
                {
                    RemoveBezierPoints(EditingBezierPath, pointIndex - 1, 3);
                }

                EditingBezierPath.ConnectionModes.RemoveAt(pointIndex / 3);
            }

            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            m_EditMode = EditActionMode.Initial;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Inserts a new hot spot on the curve segment closest to the given location.
        /// </summary>
        /// <param name="location">given location</param>
        private void InsertBezierAtPoint(IxtadorPoint location)
        {
            IList<IxtadorPoint> ixtadorBezierPathPointList = EditingBezierPath.ControlPoints;
            bool segmentFound = false;
            // Same pick rule as PointOnShape. When no segment is within half the picking box,
            // nothing is inserted and no undo entry is pushed.
            float minDistance = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance / 2f);
            float parameter = 0f;
            int i = 0;

            while (i < ixtadorBezierPathPointList.Count - 3)
            {
                float distance = CalcPointToCurveDistance(ixtadorBezierPathPointList[i], ixtadorBezierPathPointList[i + 1], ixtadorBezierPathPointList[i + 2], ixtadorBezierPathPointList[i + 3], location, out parameter);

                if (distance < minDistance)
                {
                    minDistance = distance;
                    m_TunnedPointIndex = i;
                    m_ClosestParameter = parameter;
                    segmentFound = true;
                }

                i += 3;
            }

            if (segmentFound)
            {
                IxtadorShape oldData = ClonePath(EditingBezierPath);
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

                List<IxtadorPoint> segmentPoints = new List<IxtadorPoint>();
                // The segment is split using copies, so the removed points do not share identity
                // with the inserted ones.
                segmentPoints.Add(ixtadorBezierPathPointList[m_TunnedPointIndex].PlainPoint);
                segmentPoints.Add(ixtadorBezierPathPointList[m_TunnedPointIndex + 1].PlainPoint);
                segmentPoints.Add(ixtadorBezierPathPointList[m_TunnedPointIndex + 2].PlainPoint);
                segmentPoints.Add(ixtadorBezierPathPointList[m_TunnedPointIndex + 3].PlainPoint);

                List<IxtadorPoint> splitPoints = SplitBezier(segmentPoints, m_ClosestParameter);
                // Four points are replaced by seven, so the list grows by 3 and the hot spot
                // layout holds. For example, an open path of 7 becomes 10.
                RemoveBezierPoints(EditingBezierPath, m_TunnedPointIndex, 4);

                int insertIndex = m_TunnedPointIndex;

                foreach (IxtadorPoint splitPoint in splitPoints)
                {
                    EditingBezierPath.ControlPoints.Insert(insertIndex, splitPoint);
                    insertIndex++;
                }

                // The new hot spot's mode goes right after the split segment's start mode and
                // always starts as symmetric.
                EditingBezierPath.ConnectionModes.Insert(m_TunnedPointIndex / 3 + 1, BezierConnectionMode.Symmetrical);

                this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                actionToken.AddCommand(undoCommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
                // This moves the tuned index onto the newly inserted hot spot.
                m_TunnedPointIndex += 3;
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }
        #endregion
        #endregion

        #region public methods

        #region HotSpots
        /// <summary>
        /// Move the selected hotspots accordingly.
        /// </summary>
        /// <param name="dx">Offset along X axis</param>
        /// <param name="dy">Offset along Y axis</param>
        /// <param name="undoCommands">All undo commands current action has.</param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            if (ApplySelectedHotSpotsMove(dx, dy))
            {
                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                undoCommands.Add(undoCommand);
            }
        }

        /// <summary>
        /// Applies hot spot moving.
        /// </summary>
        /// <param name="dx">shifted value along x axis</param>
        /// <param name="dy">shifted value along y axis</param>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            bool applied = ApplySelectedHotSpotsMove(dx, dy);
        }

        /// <summary>
        /// Gets whether is or isn't interested in some given point.
        /// </summary>
        /// <param name="x">X coordinate value of the point.</param>
        /// <param name="y">Y coordinate value of the point.</param>
        /// <returns>
        /// Returns true if is or isn't interested in some given point; otherwise, returns false.
        /// </returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool captured = false;
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;

            if (IsShapeEditable(EditingBezierPath))
            {
                if (SelectedHotspotCount == 0)
                {
                    for (int i = 0; i < ixtadorBezierPathBezier.Count; i += 3)
                    {
                        if (this.OnHotspot(x, y, ixtadorBezierPathBezier[i]))
                        {
                            ToggleHotspot(i);
                            captured = true;
                            break;
                        }
                    }
                }
                else if (SelectedHotspotCount == 1)
                {
                    // With one hot spot selected, only a click on that same hot spot is captured.
                    // A click on another hot spot captures nothing.
                    for (int i = 0; i < ixtadorBezierPathBezier.Count; i += 3)
                    {
                        if (this.OnHotspot(x, y, ixtadorBezierPathBezier[i]))
                        {
                            if (SelectedHotspots[0].Index != i)
                            {
                                break;
                            }

                            ToggleHotspot(i);
                            captured = true;
                            break;
                        }
                    }
                }
            }

            return captured;
        }

        /// <summary>
        /// Gets whether is or isn't interested in some given point.
        /// </summary>
        /// <param name="mouseEventArgs">the given point.</param>
        /// <returns>
        /// Returns true if is or isn't interested in some given point; otherwise, returns false.
        /// </returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_mouseEventArgs);
            }

            bool captured = false;
            IList<IxtadorPoint> ixtadorBezierPathPointList = EditingBezierPath.ControlPoints;

            if (IsShapeEditable(EditingBezierPath))
            {
                if (SelectedHotspotCount == 0)
                {
                    int i = 0;

                    while (i < ixtadorBezierPathPointList.Count)
                    {
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, ixtadorBezierPathPointList[i]))
                        {
                            AddHotspot(i);
                            captured = true;
                            break;
                        }

                        i += 3;
                    }
                }
                else if (SelectedHotspotCount == 1)
                {
                    int i = 0;

                    while (i < ixtadorBezierPathPointList.Count)
                    {
                        if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, ixtadorBezierPathPointList[i]))
                        {
                            if (SelectedHotspots[0].Index != i)
                            {
                                break;
                            }

                            captured = true;
                            break;
                        }

                        i += 3;
                    }
                }
            }

            return captured;
        }
        #endregion

        #region DrawEditing
        /// <summary>
        /// Renders the editing state with given graphics context.
        /// </summary>
        /// <param name="graphics">given graphics context.</param>
        /// <param name="dx">Offset along X axis</param>
        /// <param name="dy">Offset along Y axis</param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = m_EditingBezierPathCopy.ControlPoints;
            int pointColor = this.IActionReceiver.Environment.EditableHotspotColor;
            float pointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            IxtadorPoint middlePoint = new IxtadorPoint();

            #region draw trailing points first
            // The preview copy gets the committed positions plus the offset, so redraws do not
            // accumulate movement.
            if (SelectedHotspotCount > 0)
            {
                int j = 0;
                int hotSpotIndex = SelectedHotspots[j].Index;

                if (hotSpotIndex % 3 == 0)
                {
                    if (hotSpotIndex == 0)
                    {
                        if (IsClosed(EditingBezierPath))
                        {
                            middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                            IxtadorPoint otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];

                            ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                            ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                            ixtadorBezierPathBezier[EditingBezierPath.ControlPoints.Count - 1].SetLocation(ixtadorBezierPathBezier[hotSpotIndex]);
                            otherPoint = EditingBezierPath.ControlPoints[EditingBezierPath.ControlPoints.Count - 2];
                            ixtadorBezierPathBezier[EditingBezierPath.ControlPoints.Count - 2].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        }
                        else
                        {
                            middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                            IxtadorPoint otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];
                            ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                            ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                        }
                    }
                    else if (hotSpotIndex == ixtadorBezierPathBezier.Count - 1)
                    {
                        middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                        IxtadorPoint otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex - 1];
                        ixtadorBezierPathBezier[hotSpotIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                    }
                    else if (hotSpotIndex % 3 == 0)
                    {
                        middlePoint = EditingBezierPath.ControlPoints[hotSpotIndex];
                        IxtadorPoint otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex - 1];
                        ixtadorBezierPathBezier[hotSpotIndex - 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                        ixtadorBezierPathBezier[hotSpotIndex].SetLocation(middlePoint.X + dx, middlePoint.Y + dy);
                        otherPoint = EditingBezierPath.ControlPoints[hotSpotIndex + 1];
                        ixtadorBezierPathBezier[hotSpotIndex + 1].SetLocation(otherPoint.X + dx, otherPoint.Y + dy);
                    }
                }
            }
            #endregion

            // The closing duplicate is skipped so hot spot 0 is drawn only once.
            int innerPointCount = IsClosed(EditingBezierPath) ? EditingBezierPath.ControlPoints.Count - 1 : EditingBezierPath.ControlPoints.Count;

            for (int i = 0; i < innerPointCount; i += 3)
            {
                graphics.DrawHotspot(EditingBezierPath.ControlPoints[i], pointSize, pointColor);
            }

            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            // The preview copy is drawn while the committed points mark where the hot spots were.
            graphics.DrawBezierPath(m_EditingBezierPathCopy);
        }

        /// <summary>
        /// Renders the editing state with given graphics context.
        /// </summary>
        /// <param name="graphics">given graphics context.</param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;
            int hotPointColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float hotPointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            if (SelectedHotspotCount > 0)
            {
                int j = 0;
                int hotSpotIndex = SelectedHotspots[j].Index;

                if (hotSpotIndex % 3 == 0)
                {
                    graphics.DrawHotspot(ixtadorBezierPathBezier[hotSpotIndex], hotPointSize, hotPointColor);
                }
            }
        }
        #endregion

        #region Drag
        /// <summary>
        /// Gets whether is or isn't interested in some given point.
        /// </summary>
        /// <param name="x">X coordinate value of the point.</param>
        /// <param name="y">Y coordinate value of the point.</param>
        /// <returns>
        /// Returns true if is or isn't interested in some given point; otherwise, returns false.
        /// </returns>
        public override bool OnShape(float x, float y)
        {
            if (EditingBezierPath.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance / 2f))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Return whether given point is above some hot spots?
        /// </summary>
        /// <param name="x">X coordinate value of the point.</param>
        /// <param name="y">Y coordinate value of the point.</param>
        /// <returns>Whether given point is above some hot spots</returns>
        public override bool OnHotspots(float x, float y)
        {
            bool found = false;
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;

            int i = 0;

            // Every point counts, handles included, not just hot spots.
            while (i < ixtadorBezierPathBezier.Count)
            {
                if (this.OnHotspot(x, y, ixtadorBezierPathBezier[i]))
                {
                    found = true;
                    break;
                }

                i++;
            }

            return found;
        }

        /// <summary>
        /// Move the target Shape dx and dy.
        /// </summary>
        /// <param name="dx">Offset along x axis</param>
        /// <param name="dy">Offset along y axis</param>
        /// <param name="undoCommands">All undo commands current action has.</param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(EditingBezierPath))
            {
                IxtadorShape oldData = ClonePath(EditingBezierPath);
                EditingBezierPath.Move(dx, dy);
                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                undoCommands.Add(undoCommand);
            }
        }

        /// <summary>
        /// Renders the moving state with given graphics context.
        /// </summary>
        /// <param name="graphics">given graphics context.</param>
        /// <param name="dx">Offset along X axis</param>
        /// <param name="dy">Offset along Y axis</param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(EditingBezierPath))
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
                m_EditingBezierPathCopy.Move(dx, dy);
                graphics.DrawBezierPath(m_EditingBezierPathCopy);
            }
        }
        #endregion

        #region rotate
        /// <summary>
        /// Rotates the shape with given angle and rotation reference locations.
        /// </summary>
        /// <param name="rotationAngle">given angle.</param>
        /// <param name="rotationRefPoint">given rotation reference locations.</param>
        /// <param name="undoCommands">All undo commands current action has.</param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(EditingBezierPath))
            {
                if (this.ShapeRotatable)
                {
                    IxtadorShape oldData = ClonePath(EditingBezierPath);
                    EditingBezierPath.Rotate(rotationAngle, rotationRefPoint);
                    ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                    undoCommands.Add(undoCommand);
                }
            }
        }

        /// <summary>
        /// Rotation action is completed.
        /// </summary>
        /// <param name="rotationAngle">given rotation angle</param>
        protected override void RotationCompleted(float rotationAngle)
        {
            m_EditMode = EditActionMode.Rotating;

            ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.CadRotation_Caption);
            IxtadorShape oldData = ClonePath(EditingBezierPath);

            EditingBezierPath.Rotate(rotationAngle, RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            EditingBezierPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

            ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
            actionToken.AddCommand(undoCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
        }

        /// <summary>
        /// Renders the rotating state with given graphics context.
        /// </summary>
        /// <param name="graphics">given graphics context.</param>
        /// <param name="rotationAngle">given angle.</param>
        /// <param name="rotationRefPoint">given rotation reference locations</param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int penColor = this.IActionReceiver.Environment.EditingShapeColor;
            // The preview copy is rotated only by the change since the last draw, because earlier
            // rotations stay on the copy.
            m_EditingBezierPathCopy.Rotate((rotationAngle - m_LastRotateAngle), rotationRefPoint);
            graphics.SetDrawingColor(penColor);
            graphics.DrawBezierPath(m_EditingBezierPathCopy);
            m_LastRotateAngle = rotationAngle;
        }
        #endregion

        /// <summary>
        /// Renders the editing state with given graphics context.
        /// </summary>
        /// <param name="graphics">given graphics context.</param>
        public override void Draw(IShapeDraw graphics)
        {
            int pointColor = this.IActionReceiver.Environment.EditableHotspotColor;
            float hotPointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            int penColor = this.IActionReceiver.Environment.EditingShapeColor;
            IList<IxtadorPoint> ixtadorBezierPathBezier = EditingBezierPath.ControlPoints;
            int pointsToIterate = IsClosed(EditingBezierPath) ? ixtadorBezierPathBezier.Count - 1 : ixtadorBezierPathBezier.Count;
            for (int i = 0; i < pointsToIterate; i += 3)
            {
                // draw points
                graphics.DrawHotspot(ixtadorBezierPathBezier[i], hotPointSize, pointColor);
            }

            switch (m_EditMode)
            {
                case EditActionMode.Initial:
                case EditActionMode.Rotating:
                    graphics.SetDrawingColor(penColor);
                    graphics.DrawBezierPath(m_EditingBezierPathCopy);
                    this.DrawRotationSupportedHotspots(graphics, false);
                    this.DrawMultipleSelectedHotspots(graphics);
                    break;

                case EditActionMode.SelectedHotSpotsMoving:
                    this.DrawRotationSupportedHotspots(graphics, true);
                    break;

                case EditActionMode.ShapeMoving:                // used for redrawing moving shape
                    // The total drag offset is applied to a copy that MouseMove resets to the
                    // committed points.
                    float dx = m_LastMouseDragLocation.X - m_MouseDownLocation.X;
                    float dy = m_LastMouseDragLocation.Y - m_MouseDownLocation.Y;

                    if ((dx != 0) || (dy != 0))
                    {
                        m_EditingBezierPathCopy.Move(dx, dy);
                        graphics.SetDrawingColor(penColor);
                        graphics.DrawBezierPath(m_EditingBezierPathCopy);
                    }

                    for (int i = 0; i < ixtadorBezierPathBezier.Count; i += 3)
                    {
                        graphics.DrawHotspot(ixtadorBezierPathBezier[i], hotPointSize, pointColor);
                    }

                    break;

                case EditActionMode.HotSpotSelected:
                    this.DrawTuningPoints(graphics, m_EditingBezierPathCopy);
                    graphics.SetDrawingColor(penColor);
                    graphics.DrawBezierPath(m_EditingBezierPathCopy);

                    m_Tooltip.Show(graphics, m_LastMouseDragLocation);

                    break;

                case EditActionMode.HotSpotMoving:
                case EditActionMode.TrailingPointMoving:
                case EditActionMode.InCurveDragging:            // for redrawing dragging curve
                    graphics.SetDrawingColor(penColor);
                    graphics.DrawBezierPath(m_EditingBezierPathCopy);

                    this.DrawTuningPoints(graphics, m_EditingBezierPathCopy);

                    break;
            }
        }

        #region context menu
        /// <summary>
        /// Appends some context menu items for later displaying.
        /// </summary>
        /// <param name="menus">List for storing context menu item informations.</param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);

            if (menus == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_menus);
            }

            if (IsShapeEditable(EditingBezierPath) && m_EditMode != EditActionMode.SelectedHotSpotsMoving)
            {
                // Menu items are built once and reused on every later menu request.
                if (m_ShowIsolatedMenu == null)
                {
                    m_ShowIsolatedMenu = new ContextMenuItemInfo(Strings.ShapeEditing_SwitchToIsolated, Strings.ShapeEditing_SwitchToIsolated_Definition, new EventHandler(IsolatedMenuItem_Click));
                }

                if (m_ShowAntiAlignedMenu == null)
                {
                    m_ShowAntiAlignedMenu = new ContextMenuItemInfo(Strings.ShapeEditing_SwitchToAntisymmetric, Strings.ShapeEditing_SwitchToAntisymmetric_Definition, new EventHandler(AntiAlignedMenuItem_Click));
                }

                if (m_ShowSymmetricMenu == null)
                {
                    m_ShowSymmetricMenu = new ContextMenuItemInfo(Strings.ShapeEditing_SwitchToSymmetric, Strings.ShapeEditing_SwitchToSymmetric_Definition, new EventHandler(ShowSymmetricMenu_Click));
                }

                if (m_ClosePathMenu == null)
                {
                    m_ClosePathMenu = new ContextMenuItemInfo(Strings.ShapeEditing_AddRoundingPoint, Strings.ShapeEditing_AddRoundingPoint_Definition, new EventHandler(ClosePathMenuItem_Click));
                }

                if (m_OpenPathMenu == null)
                {
                    m_OpenPathMenu = new ContextMenuItemInfo(Strings.ShapeEditing_SwitchToSmoothConnection, Strings.ShapeEditing_SwitchToSmoothConnection_Definition, new EventHandler(OpenPathMenuItem_Click));
                }

                if (showCorrespondingMenu)
                {
                    bool menuShouldShow = true;

                    // End hot spots of an open path have one handle, so no connection-mode items
                    // are offered for them.
                    if (m_TunnedPointIndex == 0 || m_TunnedPointIndex == m_EditingBezierPathCopy.ControlPoints.Count - 1)
                    {
                        if (IsClosed(EditingBezierPath))
                        {
                            menuShouldShow = true;
                        }
                        else
                        {
                            menuShouldShow = false;
                        }
                    }

                    if (menuShouldShow)
                    {
                        // Only the two modes other than the current one are listed.
                        if (m_EditingBezierPathCopy.ConnectionModes[m_TunnedPointIndex / 3] == BezierConnectionMode.Cusp)
                        {
                            menus.Add(m_ShowAntiAlignedMenu);
                            menus.Add(m_ShowSymmetricMenu);
                        }

                        if (m_EditingBezierPathCopy.ConnectionModes[m_TunnedPointIndex / 3] == BezierConnectionMode.Smooth)
                        {
                            menus.Add(m_ShowIsolatedMenu);
                            menus.Add(m_ShowSymmetricMenu);
                        }

                        if (m_EditingBezierPathCopy.ConnectionModes[m_TunnedPointIndex / 3] == BezierConnectionMode.Symmetrical)
                        {
                            menus.Add(m_ShowIsolatedMenu);
                            menus.Add(m_ShowAntiAlignedMenu);
                        }
                    }
                }

                // A closed path offers opening, and an open one offers closing. Exactly one of the
                // two is always added.
                if (IsClosed(EditingBezierPath))
                {
                    menus.Add(m_OpenPathMenu);
                }
                else
                {
                    menus.Add(m_ClosePathMenu);
                }
            }
        }
        #endregion
        #endregion

        #region initialization and termination
        /// <summary>
        /// Initializes shape editing action's state with given action receiver and the initial invalidity rectangle area.
        /// </summary>
        /// <param name="actReceiver">Action receiver</param>
        public override void Initialize(IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);

            // The preview is rebuilt from the path given before Initialize, so EditingBezierPath
            // must already be set.
            m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
            m_LastMouseDragLocation = new IxtadorPoint();
            m_MouseDownLocation = new IxtadorPoint();
            m_TunnedPointIndex = 0;

            // initialize tooltip 
            m_Tooltip.Initialize(actReceiver);
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Handles the KeyDown event.
        /// </summary>
        /// <param name="keyEventArgs">The key event args.</param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_keyEventArgs);
            }

            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (m_EditMode != EditActionMode.Initial)
                {
                    if (m_EditMode == EditActionMode.HotSpotMoving)
                    {
                        m_TotalPointGettingAction.Terminate();
                    }
                    else if (m_EditMode == EditActionMode.TrailingPointMoving)
                    {
                        m_TuningPointGettingAction.Terminate();
                    }

                    keyEventArgs.Handled = true;
                    // Escape drops any partial tuning and returns the canvas to its base action
                    // state.
                    this.PerformActionCompleted(new ActionResultEventArgs(true, true));
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
            }
            else
            {
                bool btAppied = this.Nudge(keyEventArgs, EditingBezierPath);
            }
        }

        /// <summary>
        /// Handles the KeyUp event of the BezierPathEditingAction control.
        /// </summary>
        /// <param name="keyEventArgs">The key event args.</param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Handles the MouseDown event of the BezierPathEditingAction control.
        /// </summary>
        /// <param name="mouseEventArgs">The mouse event args.</param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_mouseEventArgs);
            }

            IxtadorPoint mouseDownLocation = new IxtadorPoint();
            mouseDownLocation.X = mouseEventArgs.X;
            mouseDownLocation.Y = mouseEventArgs.Y;

            bool hotPointFound = false;
            int pointFoundIndex = 0;

            if (IsShapeEditable(EditingBezierPath))
            {
                IList<IxtadorPoint> ixtadorBezierPathPointList = EditingBezierPath.ControlPoints;
                int pointsCount = IsClosed(EditingBezierPath) ? ixtadorBezierPathPointList.Count - 1 : ixtadorBezierPathPointList.Count;

                for (int i = 0; i < pointsCount; i += 3)
                {
                    if (this.OnHotspot(mouseDownLocation.X, mouseDownLocation.Y, ixtadorBezierPathPointList[i]))
                    {
                        hotPointFound = true;
                        pointFoundIndex = i;
                        break;
                    }
                }

                // A double click removes the hot spot under the cursor. Otherwise it splits the
                // curve at the last mouse-move position.
                if (mouseEventArgs.Clicks == 2)
                {
                    if (hotPointFound)
                    {
                        this.RemoveHotSpot(pointFoundIndex);
                    }
                    else
                    {
                        this.InsertBezierAtPoint(m_LastMouseDragLocation);
                    }

                    mouseEventArgs.Handled = true;
                }
                else
                {
                    if (mouseEventArgs.Button == MouseButtons.Left)
                    {
                        // mouse left button pressed
                        if (m_EditMode == EditActionMode.Initial)
                        {
                            // A press on an already selected hot spot starts a group move before
                            // single-point tuning is considered.
                            if (this.OnSelectedHotspot(mouseEventArgs))
                            {
                                m_EditMode = EditActionMode.SelectedHotSpotsMoving;
                                mouseEventArgs.Handled = true;
                            }
                            else if (hotPointFound)
                            {
                                m_EditMode = EditActionMode.HotSpotSelected;
                                m_TunnedPointIndex = pointFoundIndex;
                                mouseEventArgs.Handled = true;
                            }
                            else if ((Control.ModifierKeys & Keys.Shift) == 0)
                            {
                                if (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                                {
                                    m_EditMode = EditActionMode.ShapeMoving;
                                    m_MouseDownLocation.X = mouseEventArgs.X;
                                    m_MouseDownLocation.Y = mouseEventArgs.Y;
                                    m_LastMouseDragLocation.X = mouseEventArgs.X;
                                    m_LastMouseDragLocation.Y = mouseEventArgs.Y;
                                    mouseEventArgs.Handled = true;
                                }
                            }
                        }
                        else if (m_EditMode == EditActionMode.HotSpotSelected)
                        {
                            // Once a hot spot is selected, a press may grab a handle, grab the hot
                            // spot again, or grab the curve. Missing all three drops the
                            // selection.
                            hotPointFound = this.HotPointPicked(ixtadorBezierPathPointList, mouseDownLocation);

                            if (hotPointFound)
                            {
                                mouseEventArgs.Handled = true;
                            }
                            else if (this.PointOnShape(ixtadorBezierPathPointList, mouseDownLocation))
                            {
                                m_EditMode = EditActionMode.InCurveDragging;
                                m_MouseDownLocation.X = mouseEventArgs.X;
                                m_MouseDownLocation.Y = mouseEventArgs.Y;
                                m_LastMouseDragLocation.X = mouseEventArgs.X;
                                m_LastMouseDragLocation.Y = mouseEventArgs.Y;
                                mouseEventArgs.Handled = true;
                            }
                            else
                            {
                                m_EditMode = EditActionMode.Initial;
                            }
                        }
                        else if (m_EditMode == EditActionMode.HotSpotMoving)
                        {
                            mouseEventArgs.Handled = true;
                        }
                        else if (m_EditMode == EditActionMode.TrailingPointMoving)
                        {
                            mouseEventArgs.Handled = true;
                        }
                        else if (m_EditMode == EditActionMode.PointMoved)
                        {
                            mouseEventArgs.Handled = true;
                            m_EditMode = EditActionMode.HotSpotSelected;
                        }

                        // This overwrites the flags set above. The event counts as handled
                        // whenever the action left the initial state.
                        mouseEventArgs.Handled = m_EditMode != EditActionMode.Initial;
                    }

                    if (mouseEventArgs.Button == MouseButtons.Right)
                    {
                        // A right click over a hot spot makes it the tuned one, so the context
                        // menu shows its mode items.
                        showCorrespondingMenu = false;

                        if (hotPointFound)
                        {
                            showCorrespondingMenu = true;
                            m_TunnedPointIndex = pointFoundIndex;
                            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, true);
                        }
                    }
                }
            }
            else if (m_EditMode == EditActionMode.Rotating)
            {
                m_EditMode = EditActionMode.Initial;
                mouseEventArgs.Handled = true;
            }

            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Handles the MouseMove event of the BezierPathEditingAction control.
        /// </summary>
        /// <param name="mouseEventArgs">The mouse event args.</param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_mouseEventArgs);
            }

            // With && binding tighter than ||, the moving cursor shows while already shape-moving
            // regardless of the view setting.
            if (this.IActionReceiver.Environment.AllowEditing && (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)) || m_EditMode == EditActionMode.ShapeMoving)
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            m_LastMouseDragLocation.X = mouseEventArgs.X;
            m_LastMouseDragLocation.Y = mouseEventArgs.Y;

            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                this.ApplyHotSpotMoving(m_EditingBezierPathCopy, m_TunnedPointIndex, m_LastMouseDragLocation);
            }
            else if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                this.ApplyTrailingPointMoving(m_EditingBezierPathCopy, m_TunnedPointIndex, m_LastMouseDragLocation);
            }
            else if (m_EditMode == EditActionMode.ShapeMoving)
            {
                // The preview is reset to the committed points on every move. Draw then offsets it
                // by the total drag, so offsets never stack.
                AdjustLocation(m_EditingBezierPathCopy, IxtadorPoint.ClonePoints(EditingBezierPath.ControlPoints));
            }
            else if (m_EditMode == EditActionMode.InCurveDragging)
            {
                // The curve adjust works on the preview copy only. The real path changes on mouse
                // up.
                this.AdjustCurve(m_EditingBezierPathCopy, m_TunnedPointIndex, m_ClosestParameter, m_LastMouseDragLocation);
            }
            else if (m_EditMode == EditActionMode.HotSpotSelected)
            {
                this.UpdateTooltip(m_LastMouseDragLocation);
            }

            mouseEventArgs.Handled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Handles the MouseUp event of the BezierPathEditingAction control.
        /// </summary>
        /// <param name="mouseEventArgs">The mouse event args.</param>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(Strings.Exception_Param_Null + Strings.General_Key_mouseEventArgs);
            }

            IxtadorPoint mouseLocation = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);

            if (m_EditMode == EditActionMode.ShapeMoving)
            {
                m_EditMode = EditActionMode.Initial;

                // The offset is taken from the press position. A click without movement adds no
                // undo entry.
                float dx = mouseEventArgs.X - m_MouseDownLocation.X;
                float dy = mouseEventArgs.Y - m_MouseDownLocation.Y;

                if ((dx != 0) || (dy != 0))
                {
                    IxtadorShape oldData = ClonePath(EditingBezierPath);
                    ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_DragCurve);

                    EditingBezierPath.Move(dx, dy);
                    this.m_EditingBezierPathCopy = ClonePath(EditingBezierPath);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    EditingBezierPath.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

                    ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                    actionToken.AddCommand(undoCommand);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);
                }

                mouseEventArgs.Handled = true;

                return;
            }

            if (m_EditMode == EditActionMode.InCurveDragging)
            {
                m_EditMode = EditActionMode.HotSpotSelected;

                IxtadorShape oldData = ClonePath(EditingBezierPath);
                ActionToken actionToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, Strings.Commands_ModifyBezierPath);

                // The adjust runs once more at the release point. The preview's points are then
                // cloned into the real path, so the two do not share point objects.
                this.AdjustCurve(m_EditingBezierPathCopy, m_TunnedPointIndex, m_ClosestParameter, mouseLocation);
                AdjustLocation(EditingBezierPath, IxtadorPoint.ClonePoints(m_EditingBezierPathCopy.ControlPoints));

                this.IActionReceiver.ShapePropertyChanged(EditingBezierPath);

                ICommand undoCommand = this.CreateShapePropertyChangedCmd(oldData, EditingBezierPath);
                actionToken.AddCommand(undoCommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(actionToken);

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Handles the MouseWheel event of the BezierPathEditingAction control.
        /// </summary>
        /// <param name="mouseEventArgs">The mouse event args.</param>
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }
        #endregion

        /// <summary>
        /// Terminate the action
        /// </summary>
        public override void Terminate()
        {
            // A running point drag is stopped before the action ends so it cannot fire afterwards.
            if (m_EditMode == EditActionMode.HotSpotMoving)
            {
                m_TotalPointGettingAction.Terminate();
            }

            if (m_EditMode == EditActionMode.TrailingPointMoving)
            {
                m_TuningPointGettingAction.Terminate();
            }

            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        #region IDisposable members

        /// <summary>
        /// Disposes this object
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes this object
        /// </summary>
        /// <param name="disposing">whether disposing</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Release the managed resources you added in
                    // this derived class here.

                    if (m_TotalPointGettingAction != null)
                    {
                        m_TotalPointGettingAction.Dispose();
                    }

                    if (m_TuningPointGettingAction != null)
                    {
                        m_TuningPointGettingAction.Dispose();
                    }
                    if (m_Tooltip != null)
                    {
                        m_Tooltip.Dispose();
                    }
                }
            }

            // Set after the checks, so later Dispose calls do nothing.
            disposed = true;
        }
        #endregion
    }
}
