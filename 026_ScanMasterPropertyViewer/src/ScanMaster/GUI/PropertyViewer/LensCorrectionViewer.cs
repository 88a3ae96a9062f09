/*
 * Edits a lens-correction energy profile as a chain of cubic Bezier segments, drawn in a
 * PictureBox and changed with the middle mouse button. The profile list holds an anchor at every
 * index divisible by 3, with two control points between each pair, so segment k uses indices 3k to
 * 3k+3 and neighbouring segments share an endpoint. The mouse handlers turn pixels into 0..1
 * coordinates with y pointing up and hit-test control points, the curve and anchor markers. A hit
 * either splits a segment to add an anchor or starts a drag of an anchor or control point, and
 * DrawLensCorrectionCurve repaints from that same state. Init stores the axis ranges that the
 * background grid and MousePos read, and the selection flags carry over from one press to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using ScanMaster.Data.Shapes;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Rendering;

using Ixtador.Framework.Shapes;
using System.Globalization;

namespace ScanMaster.GUI.PropertyViewer
{
    /// <summary>
    /// Implements the viewer interface for the Bezier edit mode. Several members of that interface
    /// do no work here, and Dispose releases the fonts, pens and brushes created in the
    /// constructor.
    /// </summary>
    class LensCorrectionViewer : ImageEnergyProfileViewer, IDisposable
    {
        /// <summary>
        /// Axis identifiers set by the constructors, Init or the Axes setter; this class only
        /// stores and returns them.
        /// </summary>
        int[] _axes;
        /// <summary>
        /// Profile being edited. Anchors sit at indices 0, 3, 6, ..., so a list with n full
        /// segments has 3n+1 points, for example 7 points for two segments.
        /// </summary>
        BezierCurveEnergyProfile _energyProfile;
        /// <summary>
        /// Anchors drawn as squares and used by the anchor hit test. Copy builds this list in index
        /// order, but a segment split appends its new anchor at the end, so positions here do not
        /// follow profile order.
        /// </summary>
        List<IxtadorPoint> _displayedAnchorPoints;
        /// <summary>
        /// Largest distance, in 0..1 curve units, at which a middle click still counts as a hit on
        /// the curve; the test is strict, so a distance exactly equal to it misses.
        /// </summary>
        float _searchTolerance;
        /// <summary>
        /// Side of the square anchor marker in 0..1 units. The anchor hit test allows half of it in
        /// each direction, so the drawn square and the clickable box coincide.
        /// </summary>
        float _anchorDisplaySize;
        /// <summary>
        /// Radius of the round control-point marker in 0..1 units, and also the Euclidean hit
        /// radius of the control-point test.
        /// </summary>
        float _controlPointDisplaySize;
        /// <summary>
        /// True while an anchor is selected. It stays set after the button is released, which lets
        /// the next press grab one of that anchor's control points.
        /// </summary>
        bool _isAnchorMove;
        /// <summary>
        /// True when the current drag moves a control point rather than the anchor; it is read only
        /// together with _isAnchorMove.
        /// </summary>
        bool _isCpMove;
        /// <summary>
        /// Selected anchor. It is found again in the profile by comparing X and Y values, not by
        /// reference, so a different object with equal coordinates still matches.
        /// </summary>
        IxtadorPoint _selectedAnchorPoint;
        /// <summary>
        /// Index of the selected anchor within _displayedAnchorPoints, not within the profile.
        /// </summary>
        int _selectedAnchorIndex;
        /// <summary>
        /// Index within the profile of the control point hit by the last press.
        /// </summary>
        int _selectedCpIndex;
        /// <summary>
        /// Axis ranges and steps stored by Init and read when the background grid is drawn;
        /// _tmpYMin and _tmpYMax also feed the Y scale in MouseMove.
        /// </summary>
        float _tmpXMin;
        float _tmpYMin;
        float _tmpXMax;
        float _tmpYMax;
        float _tmpXStep;
        float _tmpYStep;
        /// <summary>
        /// Factors that turn the stored pixel position into axis values for MousePos. If both are
        /// zero, MouseMove reloads X from the constant and derives Y as the Y range per pixel of
        /// height.
        /// </summary>
        float _axesScaleX;
        float _axesScaleY;
        /// <summary>
        /// Last mouse position in client pixels, with y measured upward from the bottom edge.
        /// </summary>
        PointF _mousePos;
        bool drawRectangleForHighLightingPowerDataDuringMarking;

        /// <summary>
        /// Drawing resources are created once in the constructor and released in Dispose(bool).
        /// </summary>
        Font _axesLabellFont;
        Font _scaleLabellFont;
        Pen _axesLinePen;
        System.Drawing.Brush _axesLabelBrush;

        SolidBrush _anchorPointBrush;
        SolidBrush _controlPointBrush;
        Pen _lensCorrectionCurvePen;
        Pen _tangentLinePen, _highlightTangentLinePen;
        /// <summary>
        /// Set by Dispose(bool) so that a second call does nothing.
        /// </summary>
        bool disposed = false;

        #region Constructors

        /// <summary>
        /// Reads the sizes, tolerance and axis scales from Constants and builds the drawing
        /// resources. It leaves _energyProfile null, so each public constructor follows it with a
        /// Copy.
        /// </summary>
        internal LensCorrectionViewer()
            :
            base()
        {
            _searchTolerance = (float)Constants.SearchTolerance;
            _anchorDisplaySize = (float)Constants.AnchorDisplaySize;
            _controlPointDisplaySize = (float)Constants.ControlPointDisplaySize;

            _axesScaleX = (float)Constants.AxesXScaleForPixelToRealConversion;
            _axesScaleY = (float)Constants.AxesYScaleForPixelToRealConversion;
            drawRectangleForHighLightingPowerDataDuringMarking = Convert.ToBoolean(Constants.AxesYInvert);

            _axesLabellFont = new Font(Constants.ArialFontName, (float)Constants.AxesLabellFontSize);
            _scaleLabellFont = new Font(Constants.ArialFontName, (float)Constants.ScaleLabelFontSize);
            _anchorPointBrush = new SolidBrush(Color.Blue);
            _controlPointBrush = new SolidBrush(Color.Red);
            _lensCorrectionCurvePen = new Pen(Color.Blue, (float)Constants.LensCorrectionCurveThickness);
            _tangentLinePen = new Pen(Color.Red, (float)Constants.TangentLineThickness);
            _highlightTangentLinePen = new Pen(Color.FromArgb(Constants.HighlightTangentLineTransparency, Color.Red), (float)Constants.HighlightTangentLineThickness);

            // The cast throws InvalidCastException unless the DotNetBar global renderer is an
            // Office2007Renderer. The axes and labels are then drawn in the colour that renderer
            // uses for checkbox text.
            Color labelColor = ((Office2007Renderer)GlobalManager.Renderer).ColorTable.CheckBoxItem.Default.Text;
            _axesLinePen = new Pen(labelColor, (float)Constants.AxesLineThickness);
            _axesLinePen.Width = (float)Constants.AxesLineThickness;
            _axesLabelBrush = new SolidBrush(labelColor);

            _lensCorrectionCurvePen.Width = (float)Constants.LensCorrectionCurveThickness;
            _tangentLinePen.Width = (float)Constants.TangentLineThickness;
        }

        /// <summary>
        /// default Lens Correction
        /// </summary>
        /// <param name="axes"></param>
        public LensCorrectionViewer(int[] axes)
            :
            this()
        {
            // Builds one segment of four points: anchors at indices 0 and 3, control points at 1
            // and 2.
            _axes = axes;
            IList<IxtadorPoint> defaultEnergyProfile = new List<IxtadorPoint>();
            defaultEnergyProfile.Add(new IxtadorPoint(3000, 3000));
            defaultEnergyProfile.Add(new IxtadorPoint(20000, 30000));
            defaultEnergyProfile.Add(new IxtadorPoint(50000, 50000));
            defaultEnergyProfile.Add(new IxtadorPoint(55000, 52000));
            // The list's static type is IList, so this binds to the private Copy, which creates
            // the profile and the marker list.
            Copy(defaultEnergyProfile);
        }

        /// <summary>
        /// Any point count is accepted, but only full groups of four are drawn and hit-tested.
        /// </summary>
        public LensCorrectionViewer(int[] axes, IList<IxtadorPoint> energyProfile)
            :
            this()
        {
            _axes = axes;
            Copy(energyProfile);
        }

        /// <summary>
        /// Expects a BezierCurveEnergyProfile. For any other type the as-cast yields null, and
        /// reading EnergyProfile then throws.
        /// </summary>
        public LensCorrectionViewer(ImageEnergyProfile profile, int[] axes)
            :
            this()
        {
            // The point collection is not a List, so the private IList overload of Copy runs.
            Copy((profile as BezierCurveEnergyProfile).EnergyProfile);
            _axes = axes;
        }

        #endregion

        /// <summary>
        /// Returns the profile's own point list, so changes made through it appear on the next
        /// repaint.
        /// </summary>
        public IList<IxtadorPoint> EnergyProfilePoints
        {
            get
            {
                return _energyProfile.EnergyProfile;
            }
        }

        public ImageEnergyProfile EnergyProfile
        {
            get
            {
                return _energyProfile;
            }
        }

        /// <summary>
        /// Draws the grid, the lens correction curve, the anchor points and
        /// the tangents of the selected anchor point.
        /// </summary>
        public void DrawLensCorrectionCurve(Graphics graphics, PictureBox curve)
        {
            // The grid is drawn in pixels first. DisplayBackGroundImage resets the transform, so
            // it must run before the curve transform below is set.
            DisplayBackGroundImage(graphics, curve);

            // Appending a scale by (width, -height) and then a shift by height maps a profile
            // point (x, y) to pixel (x*width, height - y*height). In a 400 by 200 client area,
            // (0.5, 0.25) lands at (200, 150), so y grows upward.
            graphics.ScaleTransform(curve.ClientRectangle.Width, -curve.ClientRectangle.Height, MatrixOrder.Append);
            graphics.TranslateTransform(0, curve.ClientRectangle.Height, MatrixOrder.Append);

            int i = 0;
            while (i < _energyProfile.EnergyProfile.Count)
            {
                // Check if the next set of 4 points is available for drawing
                // with bezier function.
                if (_energyProfile.EnergyProfile.Count < i + 4) break;

                // Draws the segment from index i to i+3; when fewer than four points remain, the
                // loop ends.
                graphics.DrawBezier(_lensCorrectionCurvePen,
                    _energyProfile.EnergyProfile[i].X,
                    _energyProfile.EnergyProfile[i].Y,
                    _energyProfile.EnergyProfile[i + 1].X,
                    _energyProfile.EnergyProfile[i + 1].Y,
                    _energyProfile.EnergyProfile[i + 2].X,
                    _energyProfile.EnergyProfile[i + 2].Y,
                    _energyProfile.EnergyProfile[i + 3].X,
                    _energyProfile.EnergyProfile[i + 3].Y);

                // Advancing by 3 rather than 4 makes each segment start at the previous segment's
                // end anchor.
                i += 3;
            }

            // Markers are drawn in the same 0..1 space, so _anchorDisplaySize is a fraction of the
            // width and height, and each square is centred on its anchor.
            foreach (IxtadorPoint anchorPoint in _displayedAnchorPoints)
            {
                graphics.FillRectangle(_anchorPointBrush,
                    anchorPoint.X - _anchorDisplaySize / 2,
                    anchorPoint.Y - _anchorDisplaySize / 2,
                    _anchorDisplaySize, _anchorDisplaySize);
            }

            // While an anchor is selected, its neighbouring control points are shown with tangent
            // lines drawn from the anchor.
            if (_isAnchorMove)
            {
                for (int index = 0; index < _energyProfile.EnergyProfile.Count; ++index)
                {
                    // The search compares coordinates, so the first profile point equal to the
                    // selected anchor is used.
                    if (_energyProfile.EnergyProfile[index].X == _selectedAnchorPoint.X
                        && _energyProfile.EnergyProfile[index].Y == _selectedAnchorPoint.Y)
                    {
                        // An inner anchor has a control point on each side. The middle circle
                        // marks the anchor itself, and the line drawn to it has zero length.
                        if (index > 0 && index < _energyProfile.EnergyProfile.Count - 1)
                        {
                            graphics.FillEllipse(_controlPointBrush,
                                _energyProfile.EnergyProfile[index - 1].X - _controlPointDisplaySize,
                                _energyProfile.EnergyProfile[index - 1].Y - _controlPointDisplaySize,
                                _controlPointDisplaySize * 2, _controlPointDisplaySize * 2);
                            graphics.DrawLine(_tangentLinePen, _selectedAnchorPoint.X, _selectedAnchorPoint.Y,
                                _energyProfile.EnergyProfile[index - 1].X, _energyProfile.EnergyProfile[index - 1].Y);

                            graphics.FillEllipse(_controlPointBrush,
                                _energyProfile.EnergyProfile[index].X - _controlPointDisplaySize,
                                _energyProfile.EnergyProfile[index].Y - _controlPointDisplaySize,
                                _controlPointDisplaySize * 2, _controlPointDisplaySize * 2);
                            graphics.DrawLine(_tangentLinePen, _selectedAnchorPoint.X, _selectedAnchorPoint.Y,
                                _energyProfile.EnergyProfile[index].X, _energyProfile.EnergyProfile[index].Y);

                            graphics.FillEllipse(_controlPointBrush,
                                _energyProfile.EnergyProfile[index + 1].X - _controlPointDisplaySize,
                                _energyProfile.EnergyProfile[index + 1].Y - _controlPointDisplaySize,
                                _controlPointDisplaySize * 2, _controlPointDisplaySize * 2);
                            graphics.DrawLine(_tangentLinePen, _selectedAnchorPoint.X, _selectedAnchorPoint.Y,
                                _energyProfile.EnergyProfile[index + 1].X, _energyProfile.EnergyProfile[index + 1].Y);
                            break;
                        }

                        // The first anchor has only the control point after it.
                        if (index == 0)
                        {
                            graphics.FillEllipse(_controlPointBrush,
                                _energyProfile.EnergyProfile[index + 1].X - _controlPointDisplaySize,
                                _energyProfile.EnergyProfile[index + 1].Y - _controlPointDisplaySize,
                                _controlPointDisplaySize * 2, _controlPointDisplaySize * 2);
                            graphics.DrawLine(_tangentLinePen, _selectedAnchorPoint.X, _selectedAnchorPoint.Y,
                                _energyProfile.EnergyProfile[index + 1].X, _energyProfile.EnergyProfile[index + 1].Y);
                            break;
                        }

                        // The last anchor has only the control point before it.
                        if (index == _energyProfile.EnergyProfile.Count - 1)
                        {
                            graphics.FillEllipse(_controlPointBrush,
                                _energyProfile.EnergyProfile[index - 1].X - _controlPointDisplaySize,
                                _energyProfile.EnergyProfile[index - 1].Y - _controlPointDisplaySize,
                                _controlPointDisplaySize * 2, _controlPointDisplaySize * 2);
                            graphics.DrawLine(_tangentLinePen, _selectedAnchorPoint.X, _selectedAnchorPoint.Y,
                                _energyProfile.EnergyProfile[index - 1].X, _energyProfile.EnergyProfile[index - 1].Y);
                        }
                        break;
                    }
                }
            }

            // The cross is drawn last, after the curve, and sets its own pixel transform.
            DisplayMouseCross(graphics, curve);
        }

        #region Hit testing

        /// <summary>
        /// Only the middle button acts. It first tests the control points of an anchor already
        /// selected, then the curve. A curve hit selects an existing anchor marker or, if no marker
        /// is under the pointer, splits the segment at the nearest curve point to create one. A
        /// press away from everything clears both move flags.
        /// </summary>
        public void Viewer_MouseDown(PictureBox curve, MouseEventArgs e, System.Drawing.Point zoomPanOffset)
        {
            if (e.Button == MouseButtons.Middle)
            {
                // Pixels become 0..1 with y flipped: in a 400 by 200 area, a press at (100, 50)
                // gives x = 0.25 and y = (200 - 50) / 200 = 0.75.
                float x = (((float)e.X) / curve.ClientRectangle.Width);
                float y = (((float)(curve.ClientRectangle.Height - e.Y)) / curve.ClientRectangle.Height);

                // Cp Hit Test
                if (TargetHitTest(x, y,
                        _energyProfile.EnergyProfile, ref _selectedCpIndex) && _isAnchorMove)
                {
                    // This branch needs an anchor selected before the press. Because && evaluates
                    // the hit test first, _selectedCpIndex is written on a hit even when
                    // _isAnchorMove is false.
                    _isAnchorMove = true;
                    _isCpMove = true;
                }
                else if (TargetHitTest(x, y, _energyProfile.EnergyProfile))
                {
                    // Reset so that a missed marker test leaves a defined index.
                    _selectedAnchorIndex = 0;
                    // _displayedAnchorPoints is a List, so this call binds to the square
                    // anchor-marker test. The profile, a Collection, binds to the round
                    // control-point test used above.
                    if (!TargetHitTest(x, y,
                            _displayedAnchorPoints, ref _selectedAnchorIndex))
                    {
                        // No marker lies under the pointer, so the segment is split at the nearest
                        // sampled curve point. minT and minSegmentIndex keep their zero starting
                        // values if the profile has no full segment.
                        float minT = 0;
                        int minSegmentIndex = 0;
                        GetClosestPointToPoint(x, y,
                            _energyProfile.EnergyProfile, ref minT, ref minSegmentIndex);
                        // FindAnchorPoint rewrites the profile, which grows by three points. The
                        // returned anchor lands at index minSegmentIndex + 3, so it stays at an
                        // index divisible by 3.
                        _selectedAnchorPoint = FindAnchorPoint(_energyProfile.EnergyProfile, minT, minSegmentIndex);
                        // The new anchor goes to the end of the marker list, so its marker index
                        // is Count - 1.
                        _displayedAnchorPoints.Add(_selectedAnchorPoint);
                        _selectedAnchorIndex = _displayedAnchorPoints.Count - 1;
                    }
                    else if (_selectedAnchorIndex != -1)
                    {
                        _selectedAnchorPoint = _displayedAnchorPoints[_selectedAnchorIndex];
                    }

                    // In both cases an anchor, not a control point, is now selected for dragging.
                    _isCpMove = false;
                    _isAnchorMove = true;
                }
                else
                {
                    _isCpMove = false;
                    _isAnchorMove = false;
                }

                // Repaint so the markers and tangents reflect the new selection.
                curve.Invalidate();
            }
        }

        /// <summary>
        /// Updates the cursor cross on every move. While the middle button is held, it drags
        /// whichever point MouseDown selected, clamping the position through GetGridCoordinate
        /// first.
        /// </summary>
        public void Viewer_MouseMove(PictureBox curve, MouseEventArgs e)
        {
            // Both scales at zero means no conversion was configured, so Y is derived as the Y
            // axis range per pixel of client height.
            if (_axesScaleX == 0 && _axesScaleY == 0)
            {
                _axesScaleX = (float)Constants.AxesXScaleForPixelToRealConversion;
                _axesScaleY = (_tmpYMax - _tmpYMin) / curve.ClientRectangle.Height;
            }

            // Stored in pixels with y flipped to grow upward: e.Y = 50 in a 200-pixel-high area
            // gives 150. DisplayMouseCross flips it back.
            _mousePos = new PointF(e.X, curve.ClientRectangle.Height - e.Y);

            if (e.Button == MouseButtons.Middle)
            {
                float x = ((float)e.X) / curve.ClientRectangle.Width;
                float y = ((float)(curve.ClientRectangle.Height - e.Y)) / curve.ClientRectangle.Height;

                // Anchor drag. The selected anchor's profile index is found by coordinates and
                // must be divisible by 3.
                if (_isAnchorMove && !_isCpMove)
                {
                    for (int i = 0; i < _energyProfile.EnergyProfile.Count; ++i)
                    {
                        if (_energyProfile.EnergyProfile[i].X == _selectedAnchorPoint.X
                            && _energyProfile.EnergyProfile[i].Y == _selectedAnchorPoint.Y
                            && i % 3 == 0)
                        {
                            // x and y are clamped before the offset is taken, so the control
                            // points move by the clamped distance.
                            GetGridCoordinate(ref x, ref y, i);
                            // The offset is measured from the old anchor position, so both control
                            // points keep their offset from the anchor. An anchor moved from (0.5,
                            // 0.5) to (0.55, 0.4) shifts each neighbour by (0.05, -0.1).
                            float offsetX = x - _selectedAnchorPoint.X;
                            float offsetY = y - _selectedAnchorPoint.Y;

                            // A new point object replaces the anchor in both lists, so the profile
                            // entry and the marker at _selectedAnchorIndex stay equal for the next
                            // coordinate search.
                            _selectedAnchorPoint = new IxtadorPoint(x, y);
                            _energyProfile.EnergyProfile[i] = _selectedAnchorPoint;
                            _displayedAnchorPoints[_selectedAnchorIndex] = _selectedAnchorPoint;

                            // The control points move together with their anchor point.
                            if (i > 0 && i < _energyProfile.EnergyProfile.Count - 1)
                            {
                                // The control points are changed in place rather than replaced.
                                _energyProfile.EnergyProfile[i - 1].X += offsetX;
                                _energyProfile.EnergyProfile[i - 1].Y += offsetY;
                                _energyProfile.EnergyProfile[i + 1].X += offsetX;
                                _energyProfile.EnergyProfile[i + 1].Y += offsetY;
                                break;
                            }

                            // The last anchor has only a control point before it, and the first
                            // only one after it.
                            if (i == _energyProfile.EnergyProfile.Count - 1)
                            {
                                _energyProfile.EnergyProfile[i - 1].X += offsetX;
                                _energyProfile.EnergyProfile[i - 1].Y += offsetY;
                                break;
                            }

                            if (i == 0)
                            {
                                _energyProfile.EnergyProfile[i + 1].X += offsetX;
                                _energyProfile.EnergyProfile[i + 1].Y += offsetY;
                            }
                            break;
                        }
                    }
                }
                else if (_isAnchorMove && _isCpMove)
                {
                    // Control-point drag. The selected anchor is located again, and the clamped
                    // pointer position becomes the new control point.
                    for (int i = 0; i < _energyProfile.EnergyProfile.Count; ++i)
                    {
                        if (_energyProfile.EnergyProfile[i].X == _selectedAnchorPoint.X
                            && _energyProfile.EnergyProfile[i].Y == _selectedAnchorPoint.Y
                            && i % 3 == 0)
                        {
                            GetGridCoordinate(ref x, ref y, i);

                            if (i > 0 && i < _energyProfile.EnergyProfile.Count - 1)
                            {
                                IxtadorPoint controlPoint = new IxtadorPoint(x, y);
                                // direction is -2 when the grabbed point is after the anchor and 2
                                // when it is before. The grabbed point goes to i - direction/2 and
                                // its partner to i + direction/2. For anchor 3 and control point
                                // 4, direction -2 writes index 4 and mirrors the partner into
                                // index 2.
                                int direction = 0;
                                if (_selectedCpIndex > i)
                                    direction = -2;
                                else
                                    direction = 2;

                                // The opposite control point stays on the tangent line.
                                IxtadorPoint oppositePoint = GetMinTangentLine(controlPoint, _selectedAnchorPoint,
                                    _energyProfile.EnergyProfile[_selectedCpIndex + direction]);

                                _energyProfile.EnergyProfile[i - direction / 2] = controlPoint;
                                _energyProfile.EnergyProfile[i + direction / 2] = oppositePoint;
                                break;
                            }

                            // At the ends there is no opposite control point, so only the single
                            // neighbour moves and nothing is mirrored.
                            if (i == 0)
                            {
                                _energyProfile.EnergyProfile[i + 1] = new IxtadorPoint(x, y);
                                break;
                            }

                            if (i == _energyProfile.EnergyProfile.Count - 1)
                            {
                                _energyProfile.EnergyProfile[i - 1] = new IxtadorPoint(x, y);
                            }
                            break;
                        }
                    }
                }
            }

            // Repaints even with no button held, so the cross follows the pointer.
            curve.Invalidate();
        }

        /// <summary>
        /// Only repaints. The move flags stay set, so the selected anchor keeps its tangents and
        /// its control points can still be grabbed on the next press.
        /// </summary>
        public void Viewer_MouseUp(PictureBox curve, MouseEventArgs e)
        {
            curve.Invalidate();
        }

        #endregion

        /// <summary>
        /// Reads and writes the Description of the edited profile.
        /// </summary>
        public string Description
        {
            get
            {
                return ((ImageEnergyProfile)_energyProfile).Description;
            }
            set
            {
                ((ImageEnergyProfile)_energyProfile).Description = value;
            }
        }

        /// <summary>
        /// Always reports the Bezier curve mode.
        /// </summary>
        public ScanMaster.Data.Shapes.EnergyProfileEditMode EnergyProfileEditMode { get => ScanMaster.Data.Shapes.EnergyProfileEditMode.BezierCurve; }

        #region NON_PBZ_CODE
        /// <summary>
        /// Getter and setter for the axes array, written as two methods.
        /// </summary>
        public int[] Axes()
        {
            return _axes;
        }

        public void Axes(int[] axes)
        {
            _axes = axes;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets the image of the bezier curve on a grid.
        /// </summary>
        /// <returns>
        /// Image with the grid and the bezier curve.
        /// </returns>
        public static Bitmap ShowBezierCurveViewer(BezierCurveEnergyProfile energyProfile, int backgroundImageWidth, int backgroundImageHeight)
        {
            // Draws a standalone preview in pixels without touching any instance state. The
            // Graphics is disposed here, and the returned Bitmap belongs to the caller.
            Bitmap image = new Bitmap(backgroundImageWidth, backgroundImageHeight);

            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.FromArgb(224, 224, 255));

                // Create axes.
                using (Pen axes = new Pen(Color.FromArgb(96, 96, 96)))
                {
                    // The scale flips Y and the translation moves the drawing back into the
                    // bitmap, so y = 0 is the bottom edge.
                    graphics.ScaleTransform(1, -1);
                    graphics.TranslateTransform(0, -image.Height);

                    // Corners in pixels. The far corner is size minus 1, so the frame's right and
                    // top edges fall inside the bitmap.
                    IxtadorPoint leftBottomPoint = new IxtadorPoint(0, 0);
                    IxtadorPoint rightTopPoint = new IxtadorPoint(backgroundImageWidth - 1, backgroundImageHeight - 1);

                    graphics.DrawRectangle(axes, leftBottomPoint.X, leftBottomPoint.Y,
                                               rightTopPoint.X, rightTopPoint.Y);

                    // Ten grid lines per axis, at fractions 0, 0.1, ..., 0.9 of the span. For a
                    // 201-pixel-wide bitmap they fall every 20 pixels; the tenth position
                    // coincides with the frame edge.
                    int numTicks = 10;

                    for (int i = 0; i < numTicks; ++i)
                    {
                        // Draw the X axis tick marks.
                        float x = i * (rightTopPoint.X - leftBottomPoint.X) / (float)numTicks;
                        graphics.DrawLine(axes, x, leftBottomPoint.Y, x, rightTopPoint.Y);
                    }

                    for (int i = 0; i < numTicks; ++i)
                    {
                        // Draw the Y axis tick marks.
                        float y = i * (rightTopPoint.Y - leftBottomPoint.Y) / (float)numTicks;
                        graphics.DrawLine(axes, leftBottomPoint.X, y, rightTopPoint.X, y);
                    }
                }

                using (Pen curvePen = new Pen(Color.Blue))
                {
                    // Same segment walk as DrawLensCorrectionCurve: groups of four points,
                    // stepping by 3.
                    int i = 0;
                    while (i < energyProfile.EnergyProfile.Count)
                    {
                        // Check if the next set of 4 points is available for drawing
                        // with bezier function. 
                        if (energyProfile.EnergyProfile.Count < i + 4) break;

                        // Profile points are in 0..1, so they are multiplied by the bitmap size.
                        // The Y flip set above still applies here.
                        graphics.DrawBezier(curvePen,
                            energyProfile.EnergyProfile[i].X * backgroundImageWidth,
                            energyProfile.EnergyProfile[i].Y * backgroundImageHeight,
                            energyProfile.EnergyProfile[i + 1].X * backgroundImageWidth,
                            energyProfile.EnergyProfile[i + 1].Y * backgroundImageHeight,
                            energyProfile.EnergyProfile[i + 2].X * backgroundImageWidth,
                            energyProfile.EnergyProfile[i + 2].Y * backgroundImageHeight,
                            energyProfile.EnergyProfile[i + 3].X * backgroundImageWidth,
                            energyProfile.EnergyProfile[i + 3].Y * backgroundImageHeight);

                        i += 3;
                    }
                }

                // Returning inside the using block still disposes the Graphics first; the bitmap
                // itself is not disposed.
                return image;
            }
        }

        #endregion

        /// <summary>
        /// Ignores the argument and returns this viewer.
        /// </summary>
        public ImageEnergyProfileViewer MainImage(ImageEnergyProfileViewer viewer)
        {
            return this;
        }

        /// <summary>
        /// Part of the viewer interface with no effect here. The same holds for
        /// NotifyActiveCellChanged, and for GetMostRecentlyChangedCellValue, which always returns
        /// null.
        /// </summary>
        public void DrawBorders(DataGridViewX dataGridMain, bool areThereAnyUndefinedGraylevels)
        {
        }
        #region Public member functions

        /// <summary>
        /// Passes straight through to the profile's own value.
        /// </summary>
        public string NonMarkingGrayLevels { get => ((ImageEnergyProfile)_energyProfile).NonMarkingGrayLevels; set => ((ImageEnergyProfile)_energyProfile).NonMarkingGrayLevels = value; }

        /// <summary>
        /// Converts the stored pixel position to axis units: with _axesScaleY = 2.5, a stored y of
        /// 150 reads as 375.
        /// </summary>
        public PointF MousePos
        {
            get
            {
                return new PointF(_mousePos.X * _axesScaleX, _mousePos.Y * _axesScaleY);
            }
        }

        public void NotifyActiveCellChanged(DataGridViewCellEventArgs e)
        {
        }

        public object GetMostRecentlyChangedCellValue(int row, int col)
        {
            return null;
        }

        public bool DrawRectangleForHighLightingPowerDataDuringMarking
        {
            get
            {
                return drawRectangleForHighLightingPowerDataDuringMarking;
            }
            set
            {
                drawRectangleForHighLightingPowerDataDuringMarking = value;
            }
        }

        /// <summary>
        /// The cast is needed. Without it the call would bind to this same List overload and
        /// recurse without end; through IList it reaches the private copy routine.
        /// </summary>
        public void Copy(List<IxtadorPoint> source)
        {
            Copy(source as IList<IxtadorPoint>);
        }

        /// <summary>
        /// Copies into the existing profile, so _energyProfile must already exist, which every
        /// public constructor ensures. The markers are rebuilt from the source's anchors and stay
        /// empty if the source is not a BezierCurveEnergyProfile.
        /// </summary>
        public void Copy(ImageEnergyProfile source)
        {
            EnergyProfile.Copy(source);

            _displayedAnchorPoints = new List<IxtadorPoint>();

            var bezierCurveEnergyProfile = source as BezierCurveEnergyProfile;
            if (bezierCurveEnergyProfile != null)
            {
                for (int i = 0; i < bezierCurveEnergyProfile.EnergyProfile.Count; ++i)
                {
                    // Every third point, starting at index 0, is an anchor.
                    if (0 == i % 3)
                    {
                        _displayedAnchorPoints.Add(bezierCurveEnergyProfile.EnergyProfile[i]);
                    }
                }
            }
        }

        /// <summary>
        /// The accessors store nothing, so handlers attached through the interface are neither kept
        /// nor invoked by this class.
        /// </summary>
        event EventHandler ImageEnergyProfileViewer.EnergyProfileChanged
        {
            add
            {
            }
            remove
            {
            }
        }

        /// <summary>
        /// Stores the ranges and steps used by the grid drawing and MousePos. It then draws ticks,
        /// values and titles around the plot area into a new bitmap the size of curve and sets that
        /// bitmap as curve.Image. curveBackground gives the plot area's position and size within
        /// the bitmap.
        /// </summary>
        public void Init(PictureBox curve, PictureBox curveBackground, int[] axes,
                         float XMin, float XMax, float YMin, float YMax, float yStep,
                         string axesLabelX, string axesLabelY)
        {
            _axes = axes;

            // The X step is fixed at 500 here; no X step parameter is taken.
            float newXStep = 500;

            _tmpXMin = XMin;
            _tmpYMin = YMin;
            _tmpXMax = XMax;
            _tmpYMax = YMax;
            _tmpXStep = newXStep;
            _tmpYStep = yStep;

            // Length in pixels of the tick marks below and to the left of the plot area, and also
            // the offset of the X labels.
            float bottomLineMargin = 20;

            Bitmap image = new Bitmap(curve.Width, curve.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // Estimated character width in pixels, used only to centre and align the labels.
            float valueFontSize = 10;

            if (_tmpXMax != _tmpXMin)
            {
                // Runs one step past the range so the last tick is reached: with XMin 0 and XMax
                // 2000 it draws i = 0 to 5.
                for (int i = 0; i <= (int)((_tmpXMax - _tmpXMin) / newXStep) + 1; ++i)
                {
                    // Tick values count from zero, not from XMin, in steps of 500.
                    float value = newXStep * i;
                    // The first line sits 1 unit in from 0, and each later one 1 unit before its
                    // step value. A line past the right edge is pinned to width - 1, as happens
                    // for i = 5 (2499 units) in the example above.
                    float line = i == 0 ? 1 : newXStep * i - 1;
                    float lineX = line * (curveBackground.Width / (float)(_tmpXMax - _tmpXMin));
                    if (lineX > curveBackground.Width)
                        lineX = curveBackground.Width - 1;

                    graphics.DrawLine(_axesLinePen,
                                      lineX + curveBackground.Location.X,
                                      curveBackground.Location.Y + curveBackground.Height,
                                      lineX + curveBackground.Location.X,
                                      curveBackground.Location.Y + curveBackground.Height + bottomLineMargin);

                    // Shifts the label left by half its estimated width, 5 pixels per character:
                    // for the value 1500 that is 4 characters, or 20 pixels.
                    float valueX = lineX - value.ToString(CultureInfo.InvariantCulture).Length * valueFontSize / 2;

                    graphics.DrawString(value.ToString(CultureInfo.CurrentCulture),
                        _scaleLabellFont, _axesLabelBrush,
                        new PointF(valueX + curveBackground.Location.X,
                                   curveBackground.Location.Y + curveBackground.Height + bottomLineMargin + 2));
                }
            }

            // The X axis title is centred under the plot by the same character estimate and placed
            // below the tick values.
            graphics.DrawString(axesLabelX, _axesLabellFont, _axesLabelBrush,
                new PointF(curveBackground.Location.X + curveBackground.Width / 2 - axesLabelX.Length * valueFontSize / 2,
                           curveBackground.Location.Y + curveBackground.Height + bottomLineMargin + 15));

            // Generate y-axis grid lines and labels.
            if (_tmpYMax != _tmpYMin)
            {
                // Y ticks at 0, step, 2·step, ..., up to the range, measured upward from the
                // plot's bottom edge. With YMin 0, YMax 100 and step 25 on a 200-pixel plot, ticks
                // fall 50 pixels apart.
                for (int i = 0; i <= (int)((_tmpYMax - _tmpYMin) / _tmpYStep); ++i)
                {
                    float powerTickValue = _tmpYStep * i;
                    float powerTickY = powerTickValue * (curveBackground.Height / (_tmpYMax - _tmpYMin));

                    graphics.DrawLine(_axesLinePen,
                                      curveBackground.Location.X,
                                      curveBackground.Location.Y + curveBackground.Height - powerTickY,
                                      curveBackground.Location.X - bottomLineMargin,
                                      curveBackground.Location.Y + curveBackground.Height - powerTickY);

                    // Labels are right-aligned 5 pixels left of the tick, estimated at 10 pixels
                    // per character, and raised 7 pixels to centre them on the tick.
                    float labelHalfHeight = 7;
                    float valueWidth = powerTickValue.ToString(CultureInfo.CurrentCulture).Length * valueFontSize;

                    graphics.DrawString(powerTickValue.ToString(CultureInfo.CurrentCulture),
                        _scaleLabellFont,
                        _axesLabelBrush,
                        new PointF(curveBackground.Location.X - valueWidth - 5,
                                   curveBackground.Location.Y + curveBackground.Height - powerTickY - labelHalfHeight));
                }
            }

            // Rotating by -90 degrees maps a point (x, y) to (y, -x), so the point (-a, 0) below
            // is drawn at (0, a) with the text running upward. Since a is the plot's vertical
            // middle plus half the label's estimated length, the title ends up centred beside the
            // plot.
            graphics.RotateTransform(-90, MatrixOrder.Append);
            graphics.ScaleTransform(1, 1, MatrixOrder.Append);

            graphics.DrawString(axesLabelY, _axesLabellFont,
                _axesLabelBrush,
                new PointF(-(curveBackground.Height / 2 + curveBackground.Location.Y + axesLabelY.Length * valueFontSize / 2), 0));

            // The finished frame replaces the PictureBox image.
            curve.Image = image;
        }

        #endregion

        #region Private member functions

        // IDispose
        public void Dispose()
        {
            // Call the virtual method that cleans up.
            Dispose(true);
            // Tell the garbage collection to dismiss the items.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// On the Dispose() path the drawing objects are disposed. On both paths the references are
        /// cleared and the flag is set, so any later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.

            if (!this.disposed)
            {

                // If disposing equals true, dispose all managed  
                // and unmanaged resources.  
                if (disposing)
                {
                    // Dispose managed resources. 
                    if (_axesLabellFont != null)
                    {
                        _axesLabellFont.Dispose();
                    }

                    if (_scaleLabellFont != null)
                    {
                        _scaleLabellFont.Dispose();
                    }

                    if (_axesLinePen != null)
                    {
                        _axesLinePen.Dispose();
                    }

                    if (_anchorPointBrush != null)
                    {
                        _anchorPointBrush.Dispose();
                    }

                    if (_controlPointBrush != null)
                    {
                        _controlPointBrush.Dispose();
                    }

                    if (_lensCorrectionCurvePen != null)
                    {
                        _lensCorrectionCurvePen.Dispose();
                    }

                    if (_tangentLinePen != null)
                    {
                        _tangentLinePen.Dispose();
                    }

                    if (_highlightTangentLinePen != null)
                    {
                        _highlightTangentLinePen.Dispose();
                    }

                    if (_axesLabelBrush != null)
                    {
                        _axesLabelBrush.Dispose();
                    }
                }

                // If disposing is false,  
                // only the following code is executed. 
                _axesLabellFont = null;
                _scaleLabellFont = null;
                _axesLinePen = null;
                _highlightTangentLinePen = null;
                _anchorPointBrush = null;
                _controlPointBrush = null;
                _lensCorrectionCurvePen = null;
                _tangentLinePen = null;
                _axesLabelBrush = null;

                // Indicate that the instance has been disposed.
                this.disposed = true;
            }
        }

        /// <summary>
        /// Samples the cubic curve at t = 0, 0.001, ... while t &lt; 1 and returns the smallest
        /// distance to point, so accuracy is limited by the sampling step. t never reaches 1, so
        /// segmentEnd itself is not sampled; for inner anchors, the next segment samples it at t =
        /// 0.
        /// </summary>
        static float DistanceFromSegmentToPoint(IxtadorPoint segmentStart, IxtadorPoint controlPoint1, IxtadorPoint controlPoint2, IxtadorPoint segmentEnd, IxtadorPoint point)
        {
            float minLength = float.MaxValue;

            for (float t = 0.0f; t < 1.0f; t += 0.001f)
            {
                // Cubic Bernstein form: at t = 0.5 the weights are 0.125, 0.375, 0.375 and 0.125.
                float x = (1 - t) * (1 - t) * (1 - t) * segmentStart.X +
                            3 * t * (1 - t) * (1 - t) * controlPoint1.X +
                            3 * t * t * (1 - t) * controlPoint2.X +
                            t * t * t * segmentEnd.X;
                float y = (1 - t) * (1 - t) * (1 - t) * segmentStart.Y +
                            3 * t * (1 - t) * (1 - t) * controlPoint1.Y +
                            3 * t * t * (1 - t) * controlPoint2.Y +
                            t * t * t * segmentEnd.Y;

                float curDistance = point.DistanceTo(x, y);
                if (curDistance < minLength)
                {
                    minLength = curDistance;
                }
            }

            return minLength;
        }

        /// <summary>
        /// Returns true when any full segment comes closer to the pointer than _searchTolerance. An
        /// empty or too-short list leaves the minimum at float.MaxValue and yields false.
        /// </summary>
        bool TargetHitTest(float mouseX, float mouseY,
                                       IList<IxtadorPoint> points)  // curve test
        {
            float minDistanceToBezier = float.MaxValue;
            for (int segmentIndex = 0; segmentIndex < points.Count; /* no increment */)
            {
                // Make sure we have at least 4 points left.
                if (points.Count < segmentIndex + 4) break;

                float distance =
                    DistanceFromSegmentToPoint(
                            points[segmentIndex],
                            points[segmentIndex + 1],
                            points[segmentIndex + 2],
                            points[segmentIndex + 3],
                            new IxtadorPoint(mouseX, mouseY));

                if (distance < minDistanceToBezier)
                {
                    minDistanceToBezier = distance;
                }

                segmentIndex += 3;
            }

            if (minDistanceToBezier < _searchTolerance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Square test around each marker that accepts the first match in list order;
        /// selectedPointIndex is written only on a hit.
        /// </summary>
        bool TargetHitTest(float mouseX, float mouseY,
                           List<IxtadorPoint> points,
                           ref int selectedPointIndex)  // anchor points test
        {
            for (int index = 0; index < points.Count; ++index)
            {
                if (Math.Abs(points[index].X - mouseX) <= _anchorDisplaySize / 2)
                {
                    if (Math.Abs(points[index].Y - mouseY) <= _anchorDisplaySize / 2)
                    {
                        selectedPointIndex = index;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same sampling as DistanceFromSegmentToPoint, over every full segment, and
        /// reports the nearest sample's segment start and t through the ref arguments. On a tie the
        /// earliest sample wins, because the comparison is strict. The refs are left unchanged when
        /// no full segment exists.
        /// </summary>
        static IxtadorPoint GetClosestPointToPoint(float pixelX, float pixelY,
                                      IList<IxtadorPoint> points,
                                      ref float minT,
                                      ref int fourPointStartIndex)
        {
            float minDistanceToBezier = float.MaxValue;
            IxtadorPoint anchor = new IxtadorPoint();

            for (int segmentIndex = 0; segmentIndex < points.Count; /* no increment */)
            {
                // Make sure we have at least 4 points left.
                if (points.Count < segmentIndex + 4) break;

                for (float t = 0.0f; t < 1.0f; t += 0.001f)
                {
                    float x = (1 - t) * (1 - t) * (1 - t) * points[segmentIndex].X +
                                3 * t * (1 - t) * (1 - t) * points[segmentIndex + 1].X +
                                3 * t * t * (1 - t) * points[segmentIndex + 2].X +
                                t * t * t * points[segmentIndex + 3].X;
                    float y = (1 - t) * (1 - t) * (1 - t) * points[segmentIndex].Y +
                                3 * t * (1 - t) * (1 - t) * points[segmentIndex + 1].Y +
                                3 * t * t * (1 - t) * points[segmentIndex + 2].Y +
                                t * t * t * points[segmentIndex + 3].Y;

                    float curLength = new IxtadorPoint(pixelX, pixelY).DistanceTo(x, y);

                    if (curLength < minDistanceToBezier)
                    {
                        fourPointStartIndex = segmentIndex;
                        minT = t;
                        minDistanceToBezier = curLength;
                        anchor = new IxtadorPoint(x, y);
                    }
                }

                segmentIndex += 3;
            }

            // The nearest sampled curve point, or a default point when nothing was sampled;
            // MouseDown uses only the ref results.
            return anchor;
        }

        bool TargetHitTest(float mouseX, float mouseY,
                           IList<IxtadorPoint> points,
                           ref int selectedPointIndex)  // control points test
        {
            // i counts 0, 1 and is then set to -2, so the next two steps give -1 (skipped) and 0.
            // Starting at index 1, this tests indices 1, 2, 4, 5, 7, 8, ... and skips anchors 3,
            // 6, ...
            for (int i = 0, index = 1; index < points.Count; ++i, ++index)
            {
                // Only the two control points between anchor points are tested.
                if (i == 0 || i == 1)
                {
                    if ((float)Math.Sqrt(
                            ((points[index].X - mouseX) * (points[index].X - mouseX)) +
                            ((points[index].Y - mouseY) * (points[index].Y - mouseY))) <= _controlPointDisplaySize)
                    {
                        selectedPointIndex = index;
                        return true;
                    }

                    if (i == 1) i = -2;
                }
            }

            return false;
        }

        /// <summary>
        /// Splits one segment at parameter t using de Casteljau's construction and writes the two
        /// halves back into points. The profile gains three points and the curve keeps its shape.
        /// </summary>
        static IxtadorPoint FindAnchorPoint(Collection<IxtadorPoint> points, float t, int segmentIndex)
        {
            List<IxtadorPoint> curves = new List<IxtadorPoint>();
            curves.Add(points[segmentIndex]);
            curves.Add(points[segmentIndex + 1]);
            curves.Add(points[segmentIndex + 2]);
            curves.Add(points[segmentIndex + 3]);

            const int RowColSize = 4;

            // Triangular table: row 0 holds clones of the four original points, and each lower row
            // has one point fewer.
            IxtadorPoint[][] result = new IxtadorPoint[RowColSize][];
            for (int i = 0; i < result.Length; ++i)
            {
                result[i] = new IxtadorPoint[RowColSize - i];
                result[0][i] = curves[i].Clone2D();
            }

            for (int row = 1; row < RowColSize; ++row)
            {
                for (int col = 0; col < (RowColSize - row); ++col)
                {
                    result[row][col] = new IxtadorPoint();

                    // Each point is the interpolation (1 - t)·left + t·right of two neighbours in
                    // the row above, so row 3 holds the curve point at t.
                    float px = (result[row - 1][col].X * (1 - t)) + (result[row - 1][col + 1].X * t);
                    float py = (result[row - 1][col].Y * (1 - t)) + (result[row - 1][col + 1].Y * t);
                    result[row][col].Copy(px, py);
                }
            }

            // The left half is the table's left edge read downward and the right half its right
            // edge read upward, sharing result[3][0]. For t = 0.5 and points (0,0), (0,1), (1,1),
            // (1,0), this gives (0,0), (0,0.5), (0.25,0.75), (0.5,0.75), (0.75,0.75), (1,0.5),
            // (1,0).
            List<IxtadorPoint> newCurveSet = new List<IxtadorPoint>();
            newCurveSet.Add(result[0][0]);
            newCurveSet.Add(result[1][0]);
            newCurveSet.Add(result[2][0]);
            newCurveSet.Add(result[3][0]);
            newCurveSet.Add(result[2][1]);
            newCurveSet.Add(result[1][2]);
            newCurveSet.Add(result[0][3]);

            // 기존 것 제거
            for (int i = segmentIndex; i < segmentIndex + 4; ++i)
            {
                // Removing at the same index four times deletes all four old points, because later
                // items shift down after each removal.
                points.RemoveAt(segmentIndex);
            }

            for (int i = 0; i < newCurveSet.Count; ++i)
            {
                // Inserting in order fills indices segmentIndex to segmentIndex + 6. The first and
                // last entries are clones of the old end anchors.
                points.Insert(i + segmentIndex, newCurveSet[i]);
            }

            // The new middle anchor, which sits at segmentIndex + 3.
            return result[3][0];
        }

        /// <summary>
        /// Places the opposite control point on the line from cp through ap, beyond ap, at its
        /// current distance from ap, so the tangent stays straight and that handle keeps its
        /// length. The formula is ap + (ap - cp)·cpLength/lineLength: for cp (0.4, 0.5), ap (0.5,
        /// 0.5) and an opposite point 0.2 away, the result is (0.7, 0.5).
        /// </summary>
        static IxtadorPoint GetMinTangentLine(IxtadorPoint cp, IxtadorPoint ap, IxtadorPoint oppositeCp)
        {
            float lineLength = cp.DistanceTo(ap);
            float cpLength = oppositeCp.DistanceTo(ap);

            float resultX = oppositeCp.X;
            float resultY = oppositeCp.Y;
            // When cp is within Constants.Zero of the anchor there is no direction, so the
            // opposite point stays where it is.
            if (lineLength > Constants.Zero)
            {
                resultX = ((ap.X * (lineLength + cpLength)) - (cp.X * cpLength)) / lineLength;
                resultY = ((ap.Y * (lineLength + cpLength)) - (cp.Y * cpLength)) / lineLength;
            }

            return new IxtadorPoint(resultX, resultY);
        }

        // Limits the dragged position so that the points keep their order.
        private void GetGridCoordinate(ref float pixelX, ref float pixelY, int indexX)
        {
            // Works in 0..1 units, and indexX is the selected anchor's profile index. During an
            // anchor drag the end anchors are pinned to x = 0 and x = 1, and an inner anchor may
            // move only as far as keeps its control points from passing the neighbouring anchors.
            if (_isAnchorMove)
            {
                if (!_isCpMove)
                {
                    if (indexX == 0)
                        pixelX = 0;
                    else if (indexX == _energyProfile.EnergyProfile.Count - 1)
                        pixelX = 1;
                    else
                    {
                        // Prevent overlapping with my previous point.
                        float minPixelX = _energyProfile.EnergyProfile[indexX - 3].X + (_energyProfile.EnergyProfile[indexX].X - _energyProfile.EnergyProfile[indexX - 1].X);
                        // Prevent overlapping with my next point.
                        float maxPixelX = _energyProfile.EnergyProfile[indexX + 3].X - (_energyProfile.EnergyProfile[indexX + 1].X - _energyProfile.EnergyProfile[indexX].X);

                        // With the previous anchor at x 0.2, this anchor at 0.5 and its left
                        // control point at 0.4, the minimum is 0.3, where the left control point
                        // would land exactly on 0.2.
                        if (pixelX < minPixelX)
                            pixelX = minPixelX;
                        if (pixelX > maxPixelX)
                            pixelX = maxPixelX;
                    }
                }
            }

            // During a control-point drag, x stays between the selected anchor and the next anchor
            // when the grabbed point is after the anchor, and between the previous anchor and the
            // selected one when it is before.
            if (_isAnchorMove && _isCpMove)
            {
                float prevConstraint = 0;
                float nextConstraint = 1;

                if (_selectedCpIndex > indexX)
                {
                    prevConstraint = _energyProfile.EnergyProfile[indexX].X;
                    nextConstraint = _energyProfile.EnergyProfile[indexX + 3].X;
                }
                else
                {
                    prevConstraint = _energyProfile.EnergyProfile[indexX - 3].X;
                    nextConstraint = _energyProfile.EnergyProfile[indexX].X;
                }

                if (prevConstraint > pixelX)
                    pixelX = prevConstraint;
                if (nextConstraint < pixelX)
                    pixelX = nextConstraint;
            }

            // The final clamp to the unit square applies in every mode and is the only limit on y.
            if (pixelX < 0) pixelX = 0;
            if (pixelX > 1) pixelX = 1;

            if (pixelY < 0) pixelY = 0;
            if (pixelY > 1) pixelY = 1;
        }

        /// <summary>
        /// Creates the profile on first use, replaces its points with the source's in order, and
        /// rebuilds the markers from indices 0, 3, 6, ...
        /// </summary>
        void Copy(IList<IxtadorPoint> source)
        {
            if (_energyProfile == null)
            {
                _energyProfile = new BezierCurveEnergyProfile();
            }

            // Clearing the points and replacing the marker list keeps old entries from surviving a
            // second Copy.
            _energyProfile.EnergyProfile.Clear();
            _displayedAnchorPoints = new List<IxtadorPoint>();

            for (int i = 0; i < source.Count; ++i)
            {
                _energyProfile.EnergyProfile.Add(source[i]);
            }

            for (int i = 0; i < source.Count; ++i)
            {
                if (i % 3 == 0)
                {
                    _displayedAnchorPoints.Add(source[i]);
                }
            }
        }

        /// <summary>
        /// Draws the frame and grid in plain pixels with y pointing down, using the range and steps
        /// last stored by Init.
        /// </summary>
        void DisplayBackGroundImage(Graphics graphics, PictureBox curve)
        {
            graphics.ResetTransform();

            // Draw the x, y axes onto the picture.
            graphics.DrawRectangle(_axesLinePen, Constants.DefaultDrawingPointX, Constants.DefaultDrawingPointY,
                                       curve.ClientRectangle.Width - 1, curve.ClientRectangle.Height - 1);

            // Vertical lines every _tmpXStep axis units, scaled by width over range: with a range
            // of 2000, a step of 500 and a width of 400, they fall every 100 pixels from x = 0.
            for (int i = 0; i <= (int)((_tmpXMax - _tmpXMin) / _tmpXStep); ++i)
            {
                float x = (_tmpXStep * i) *
                             (curve.Width / (float)(_tmpXMax - _tmpXMin));       // resize the coordinate based on the image's actual width
                graphics.DrawLine(_axesLinePen, x, curve.Location.Y + curve.Height, x, 0);
            }

            if (_tmpYMax != _tmpYMin)
            {
                // Horizontal lines are subtracted from the height, so their spacing starts at the
                // bottom edge.
                for (int i = 0; i <= (int)((_tmpYMax - _tmpYMin) / _tmpYStep); ++i)
                {
                    float y = (_tmpYStep * i) *
                                 (curve.Height / (float)(_tmpYMax - _tmpYMin));       // resize the coordinate based on the image's actual height

                    graphics.DrawLine(_axesLinePen,
                                      0,
                                      curve.Height - y,
                                      curve.Width,
                                      curve.Height - y);
                }
            }
        }

        /// <summary>
        /// Draws a full-width and a full-height line through the stored mouse position with the
        /// semi-transparent highlight pen.
        /// </summary>
        void DisplayMouseCross(Graphics graphics, PictureBox curve) // display mouse position cross line
        {
            graphics.ResetTransform();
            // Only y is flipped, in pixels, which undoes the flip made when _mousePos was stored:
            // a stored y of 150 in a 200-pixel area is drawn at 50, under the pointer.
            graphics.ScaleTransform(1, -1, MatrixOrder.Append);
            graphics.TranslateTransform(0, curve.ClientRectangle.Height, MatrixOrder.Append);

            float mouseX = _mousePos.X;
            float mouseY = _mousePos.Y;
            graphics.DrawLine(_highlightTangentLinePen,
                              0,
                              mouseY,
                              curve.ClientRectangle.Width,
                              mouseY);
            graphics.DrawLine(_highlightTangentLinePen,
                              mouseX,
                              0,
                              mouseX,
                              curve.ClientRectangle.Height);
        }

        #endregion
    }
}
