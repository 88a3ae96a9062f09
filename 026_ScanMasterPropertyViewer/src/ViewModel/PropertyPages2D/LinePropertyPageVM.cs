/*
 * Exposes the start point, end point, length, elevation and dash spacing of the selected lines as
 * nullable float properties for the line property page. Each setter drops null and checks a range.
 * It then pushes the value into the lines through SetFloatPropertyValue, and only when that
 * returns true does it record the value with SetToStore and raise change notices for the
 * properties that depend on it. X and Y edits also call UpdateReferencePositionUI, while Z edits
 * refresh Elevation instead. The override at the end re-raises the X/Y, length and dash values
 * after a reference position change.
 */
using System.Linq.Expressions;

using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// View model for the line property page. Every getter and setter works on all selected lines
    /// at once through the base helpers, and every shape in ShapeList is cast to IxtadorLine.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes2D.LinePropertyPage))]
    class LinePropertyPageVM : TwoDShapePropertyPageVM
    {
        #region Manipulation
        public LinePropertyPageVM(System.Collections.ObjectModel.ObservableCollection<Shapes2D.Shape2DViewModel> shapeList, IShape2DPropertyPageService shapePropertyPageService):base(shapeList,shapePropertyPageService)
        {
            // The dash distance limit is 30.0 converted from inches into the canvas document unit
            // as it stands when the page is built. Only this constructor sets it, so a later
            // change of document unit does not move the limit.
            DashLineDistanceMaximumValue = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, Shape2DPropertyPageService.CanvasDocumentUnit, 30.0f);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Getter and setter both cast every shape to IxtadorLine; the setter passes the same value
        /// to all lines, so editing StartX moves the start of each selected line to the same X.
        /// </summary>
        public float? StartX
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).StartPoint.X;
                });
            }
            set
            {
                // A null value from the page is ignored outright, so clearing the field changes no
                // line and raises no notice.
                if (value != null)
                {
                    // An out-of-range value is dropped silently; nothing is stored and no
                    // notification fires.
                    if (ValidateLocationProperty((float)value))
                    {
                        // The follow-up steps below run only when SetFloatPropertyValue returns
                        // true; on false the shapes may be left as the helper left them, but
                        // nothing is stored or announced.
                        if (SetFloatPropertyValue((IxtadorShape Shape, float X) =>
                        {
                            ((IxtadorLine)Shape).StartPoint.X = X;
                        }, (float)value, true))
                        {
                            // Moving an endpoint changes the line's length, so Length is re-raised
                            // alongside the edited coordinate.
                            SetToStore(() => StartX, value);
                            RaisePropertyChanged(() => Length);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }
        public float? StartY
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).StartPoint.Y;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Y) =>
                        {
                            ((IxtadorLine)Shape).StartPoint.Y = Y;
                        }, (float)value, true))
                        {
                            SetToStore(() => StartY, value);
                            RaisePropertyChanged(() => Length);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Z edits follow the same pattern as X and Y but notify Elevation instead of refreshing
        /// the reference position.
        /// </summary>
        public float? StartZ
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).StartPoint.Z;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Z) =>
                        {
                            ((IxtadorLine)Shape).StartPoint.Z = Z;
                        }, (float)value, true))
                        {
                            SetToStore(() => StartZ, value);
                            RaisePropertyChanged(() => Length);
                            // Elevation depends on both Z values, so a change to either one can
                            // turn it from a number into null or back.
                            RaisePropertyChanged(() => Elevation);
                        }
                    }
                }
            }
        }
        public float? EndX
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).EndPoint.X;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float X) =>
                        {
                            ((IxtadorLine)Shape).EndPoint.X = X;
                        }, (float)value, true))
                        {
                            SetToStore(() => EndX, value);
                            RaisePropertyChanged(() => Length);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }
        public float? EndY
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).EndPoint.Y;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Y) =>
                        {
                            ((IxtadorLine)Shape).EndPoint.Y = Y;
                        }, (float)value, true))
                        {
                            SetToStore(() => EndY, value);
                            RaisePropertyChanged(() => Length);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }
        public float? EndZ
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    return ((IxtadorLine)Shape).EndPoint.Z;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Z) =>
                        {
                            ((IxtadorLine)Shape).EndPoint.Z = Z;
                        }, (float)value, true))
                        {
                            SetToStore(() => EndZ, value);
                            RaisePropertyChanged(() => Length);
                            RaisePropertyChanged(() => Elevation);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Read-only and derived from both endpoints; every coordinate setter re-raises it because
        /// none of them stores it.
        /// </summary>
        public float? Length
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    // GetLength measures from StartPoint to EndPoint with DistanceTo, so the
                    // result depends only on the two points and not on the dash settings.
                    return GetLength((IxtadorLine)Shape);
                });
            }
        }
        public float? Elevation
        {
            get
            {
                // Uses the nullable helper because a single line can itself have no elevation.
                return GetNullableFloatPropertyValue((IxtadorShape Shape) =>
                {
                    IxtadorLine LineShape = (IxtadorLine)Shape;
                    float? AvgZ = null;
                    float Z1 = 0.0f;
                    Z1 = LineShape.StartPoint.Z;
                    // A line has an elevation only when it is flat: start Z 2 and end Z 2 give 2,
                    // while start Z 2 and end Z 3 give null.
                    if (Z1 != LineShape.EndPoint.Z)
                        return null;
                    AvgZ = Z1;
                    return AvgZ;
                });
            }
            set
            {
                if (value != null)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        // Setting an elevation flattens each line by writing the same Z to both
                        // endpoints, e.g. 5 turns a line running from Z 2 to Z 3 into one at Z 5
                        // throughout.
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Z) =>
                        {
                            IxtadorLine LineShape = (IxtadorLine)Shape;
                            LineShape.StartPoint.Z = Z;
                            LineShape.EndPoint.Z = Z;
                        }, (float)value, true))
                        {
                            SetToStore(() => Elevation, value);
                            // Both endpoint Z fields change, so both are re-raised for the page.
                            RaisePropertyChanged(() => StartZ);
                            RaisePropertyChanged(() => EndZ);
                        }
                    }
                }
            }
        }
        public float? SpaceDistance
        {
            get
            {
                // A line whose stroke settings are not DashStrokeSettings reports a distance of 0
                // rather than null.
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    float Distance = 0.0f;
                    DashStrokeSettings DashStrokeSetting = ((IxtadorLine)Shape).LineStrokeSettings as DashStrokeSettings;
                    if (DashStrokeSetting != null)
                    {
                        Distance = DashStrokeSetting.SpaceDistance;
                    }

                    return Distance;
                });
            }
            set
            {
                if (value != null)
                {
                    // Accepted range is inclusive on both ends, from DashLineDistanceMinimumValue
                    // (0) to DashLineDistanceMaximumValue; anything outside is dropped without
                    // notice.
                    if ((float)value >= DashLineDistanceMinimumValue && (float)value <= DashLineDistanceMaximumValue)
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Distance) =>
                        {
                            DashStrokeSettings DashStrokeSetting = ((IxtadorLine)Shape).LineStrokeSettings as DashStrokeSettings;
                            // Lines without dash settings are skipped, so the value lands only on
                            // dashed lines in a mixed selection.
                            if (DashStrokeSetting != null)
                            {
                                DashStrokeSetting.SpaceDistance = Distance;
                            }
                        }, (float)value, true))
                        {
                            SetToStore(() => SpaceDistance, value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors SpaceDistance but reads and writes the dash length, with the same 0 fallback and
        /// the same range check.
        /// </summary>
        public float? DashDistance
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape Shape) =>
                {
                    float Distance = 0.0f;
                    DashStrokeSettings DashStrokeSetting = ((IxtadorLine)Shape).LineStrokeSettings as DashStrokeSettings;
                    if (DashStrokeSetting != null)
                    {
                        Distance = DashStrokeSetting.DashDistance;
                    }

                    return Distance;
                });
            }
            set
            {
                if (value != null)
                {
                    if ((float)value >= DashLineDistanceMinimumValue && (float)value <= DashLineDistanceMaximumValue)
                    {
                        if (SetFloatPropertyValue((IxtadorShape Shape, float Distance) =>
                        {
                            DashStrokeSettings DashStrokeSetting = ((IxtadorLine)Shape).LineStrokeSettings as DashStrokeSettings;
                            if (DashStrokeSetting != null)
                            {
                                DashStrokeSetting.DashDistance = Distance;
                            }
                        }, (float)value, true))
                        {
                            SetToStore(() => DashDistance, value);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Read-only flag for the page, computed over ShapeList on every read rather than stored.
        /// </summary>
        public bool IsDashLine
        {
            get
            {
                // Starts at true, so an empty selection reports true.
                bool IsAllDashLine = true;
                foreach (Shapes2D.Shape2DViewModel ShapeVM in ShapeList)
                {
                    // The loop stops at the first line whose pattern is not Dash. A single such
                    // line makes the whole selection report false.
                    IsAllDashLine = (ShapeVM.Shape as IxtadorLine).PatternType == StrokePatternType.Dash;
                    if (!IsAllDashLine)
                        break;
                }

                return IsAllDashLine;
            }
        }
        /// <summary>
        /// Fixed at ±30 as plain numbers, with no unit conversion, unlike the dash distance
        /// maximum.
        /// </summary>
        public override float LocationMaximumValue
        {
            get
            {
                return 30.0f;
            }
        }
        public override float LocationMinimumValue
        {
            get
            {
                return -30.0f;
            }
        }
        /// <summary>
        /// Set only in the constructor; the private setter keeps the page from changing it.
        /// </summary>
        public float DashLineDistanceMaximumValue
        {
            get;
            private set;
        }
        /// <summary>
        /// A distance of 0 is allowed, since the range check uses greater-or-equal.
        /// </summary>
        public float DashLineDistanceMinimumValue
        {
            get
            {
                return 0.0f;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Static helper shared by the Length getter; it takes a line and uses nothing from the
        /// view model.
        /// </summary>
        static float GetLength(IxtadorLine Line)
        {
            return Line.StartPoint.DistanceTo(Line.EndPoint);
        }
        /// <summary>
        /// Re-raises only the X/Y coordinates, Length and the two dash distances; StartZ, EndZ,
        /// Elevation and IsDashLine are not refreshed here.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => StartX);
            RaisePropertyChanged(() => StartY);
            RaisePropertyChanged(() => EndX);
            RaisePropertyChanged(() => EndY);
            RaisePropertyChanged(() => Length);
            RaisePropertyChanged(() => SpaceDistance);
            RaisePropertyChanged(() => DashDistance);
        }
        #endregion
    }
}
