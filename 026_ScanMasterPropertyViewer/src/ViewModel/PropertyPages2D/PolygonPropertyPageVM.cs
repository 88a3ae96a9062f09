/*
 * Exposes the center, inner and outer radius, number of sides and winding direction of the
 * selected polygons for editing on the polygon property page. Each public nullable property hands
 * a per-shape getter or setter delegate to base-class helpers, which also receive the selected
 * shapes and the flag constant. A setter first checks the value as a location, a length or a side
 * count in range. It then applies the value and, only if the helper reports success, records it
 * with SetToStore. Most setters then ask the base to refresh the reference-position UI, and the
 * override at the end re-announces only CenterX and CenterY.
 */
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using System.Collections.ObjectModel;
using ScanMaster.PropertyViewer.View.Shapes2D;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    [DataTemplateView(typeof(PolygonPropertyPage))]
    internal class PolygonPropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Inclusive bounds for the side count, enforced by validateNoOfSides and exposed read-only
        /// through the static MinimumNumberOfSides and MaximumNumberOfSides properties.
        /// </summary>
        private const int _minimumNumberOfSides = 3;
        private const int _maximumNumberOfSides = 100;
        // Passed as preserveReferencePosition: the page's edits move the shape's base point.
        private const bool _clearPreviousSelection = false;

        public PolygonPropertyPageVM(ObservableCollection<Shape2DViewModel> selectedShapesViewModels, IShape2DPropertyPageService shape2DPropertyPageService)
            : base(selectedShapesViewModels, shape2DPropertyPageService)
        {
        }

        #region Properties

        /// <summary>
        /// A null value from the view is ignored. A non-null value is validated as a location and
        /// applied through setCenterX. Only when the base helper returns true is it stored and the
        /// reference-position UI refreshed.
        /// </summary>
        public float? CenterX
        {
            get
            {
                return GetFloatPropertyValue(getCenterX);
            }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue(setCenterX, (float)value, _clearPreviousSelection))
                        {
                            SetToStore(() => CenterX, value);

                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as CenterX, applied along the Y axis through setCenterY.
        /// </summary>
        public float? CenterY
        {
            get
            {
                return GetFloatPropertyValue(getCenterY);
            }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue(setCenterY, (float)value, _clearPreviousSelection))
                        {
                            SetToStore(() => CenterY, value);

                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike X and Y, a successful Z change does not call UpdateReferencePositionUI, and the
        /// reference-position override does not re-raise CenterZ either.
        /// </summary>
        public float? CenterZ
        {
            get
            {
                return GetFloatPropertyValue(getCenterZ);
            }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLocationProperty((float)value))
                    {
                        if (SetFloatPropertyValue(setCenterZ, (float)value, _clearPreviousSelection))
                        {
                            SetToStore(() => CenterZ, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// InnerRadius and OuterRadius are validated as lengths rather than locations before
        /// SymmetricPolygonUtil resizes each polygon. The reference-position UI is refreshed after
        /// a successful change.
        /// </summary>
        public float? InnerRadius
        {
            get
            {
                return GetFloatPropertyValue(getInnerRadius);
            }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (SetFloatPropertyValue(setInnerRadius, (float)value, _clearPreviousSelection))
                        {
                            SetToStore(() => InnerRadius, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        public float? OuterRadius
        {
            get
            {
                return GetFloatPropertyValue(getOuterRadius);
            }
            set
            {
                if (value.HasValue)
                {
                    if (ValidateLengthProperty((float)value))
                    {
                        if (SetFloatPropertyValue(setOuterRadius, (float)value, _clearPreviousSelection))
                        {
                            SetToStore(() => OuterRadius, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The side count is range-checked by validateNoOfSides before any shape is touched, so an
        /// out-of-range entry leaves every polygon unchanged and nothing is stored.
        /// </summary>
        public int? NoOfSides
        {
            get
            {
                return GetIntPropertyValue(getNoOfSides);
            }
            set
            {
                if (value.HasValue)
                {
                    if (validateNoOfSides((int)value))
                    {
                        if (SetIntPropertyValue(setNoOfSides, (int)value, _clearPreviousSelection))
                        {
                            SetToStore(() => NoOfSides, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Instead of a HasValue check, this setter skips the write when the new value equals the
        /// current IsClockwise. The comparison is between nullable bools, so choosing the direction
        /// the selection already has does nothing.
        /// </summary>
        public bool? IsClockwise
        {
            get
            {
                return GetBoolPropertyValue(getIsClockwise);
            }
            set
            {
                if (IsClockwise != value)
                {
                    if (SetBoolPropertyValue(setIsClockwise, value, _clearPreviousSelection))
                    {
                        SetToStore(() => IsClockwise, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        public static int MaximumNumberOfSides
        {
            get
            {
                return _maximumNumberOfSides;
            }
        }

        public static int MinimumNumberOfSides
        {
            get
            {
                return _minimumNumberOfSides;
            }
        }

        #endregion Properties

        #region Setters & Getters

        /// <summary>
        /// Each getter and setter casts to IxtadorPolyline, so every shape in the selection is expected
        /// to be a polyline.
        /// </summary>
        private void setCenterX(IxtadorShape ixtadorShape, float value)
        {
            IxtadorPolyline ixtadorPoly = ixtadorShape as IxtadorPolyline;
            IxtadorPoint oldCenter = SymmetricPolygonUtil.GetCenterPoint(ixtadorShape as IxtadorPolyline);
            // The polygon is translated rather than rebuilt, which keeps its shape and size. The
            // offset is the requested X minus the current center X, so a center at 10 with a value
            // of 25 gives Move(15, 0).
            float delta = value - (float)(oldCenter.X);
            ixtadorPoly.Move(delta, 0);
        }

        private float getCenterX(IxtadorShape ixtadorShape)
        {
            return (float)(SymmetricPolygonUtil.GetCenterPoint(ixtadorShape as IxtadorPolyline).X);
        }

        /// <summary>
        /// Same as setCenterX, but the offset is taken from the center's Y and passed as the second
        /// Move argument.
        /// </summary>
        private void setCenterY(IxtadorShape ixtadorShape, float value)
        {
            IxtadorPolyline ixtadorPoly = ixtadorShape as IxtadorPolyline;
            IxtadorPoint oldCenter = SymmetricPolygonUtil.GetCenterPoint(ixtadorShape as IxtadorPolyline);
            float delta = value - (float)(oldCenter.Y);
            ixtadorPoly.Move(0, delta);
        }

        private float getCenterY(IxtadorShape ixtadorShape)
        {
            return (float)(SymmetricPolygonUtil.GetCenterPoint(ixtadorShape as IxtadorPolyline).Y);
        }

        private void setCenterZ(IxtadorShape ixtadorShape, float value)
        {
            IxtadorPolyline ixtadorPoly = ixtadorShape as IxtadorPolyline;
            // Z is assigned absolutely on every vertex rather than shifted by a delta. A polygon
            // whose vertices had differing Z values therefore ends up flat at the given height.
            for (int i = 0; i < ixtadorPoly.Vertices.Count; i++)
            {
                ixtadorPoly.Vertices[i].Z = value;
            }
        }

        private float getCenterZ(IxtadorShape ixtadorShape)
        {
            return (float)(SymmetricPolygonUtil.GetCenterPoint(ixtadorShape as IxtadorPolyline).Z);
        }

        /// <summary>
        /// Radius and side-count changes are delegated entirely to SymmetricPolygonUtil, which
        /// receives the polyline and the new value.
        /// </summary>
        private void setInnerRadius(IxtadorShape ixtadorShape, float value)
        {
            SymmetricPolygonUtil.SetInnerRadius(ixtadorShape as IxtadorPolyline, value);
        }

        private float getInnerRadius(IxtadorShape ixtadorShape)
        {
            return (float)(SymmetricPolygonUtil.GetInnerRadius(ixtadorShape as IxtadorPolyline));
        }

        private void setOuterRadius(IxtadorShape ixtadorShape, float value)
        {
            SymmetricPolygonUtil.SetOuterRadius(ixtadorShape as IxtadorPolyline, value);
        }

        private float getOuterRadius(IxtadorShape ixtadorShape)
        {
            return (float)(SymmetricPolygonUtil.GetOuterRadius(ixtadorShape as IxtadorPolyline));
        }

        private void setNoOfSides(IxtadorShape ixtadorShape, int value)
        {
            SymmetricPolygonUtil.SetNumberOfSides(ixtadorShape as IxtadorPolyline, value);
        }

        /// <summary>
        /// The side count is read as the vertex count, so a polygon stored with 6 vertices reports
        /// 6 sides.
        /// </summary>
        private int getNoOfSides(IxtadorShape ixtadorShape)
        {
            return ((ixtadorShape as IxtadorPolyline).Vertices.Count);
        }

        /// <summary>
        /// Winding is written and read through the base-class polyline helpers SetPolylineClockwise
        /// and IsPolylineClockwise, not through SymmetricPolygonUtil.
        /// </summary>
        private void setIsClockwise(IxtadorShape ixtadorShape, bool value)
        {
            SetPolylineClockwise(ixtadorShape as IxtadorPolyline, value);
        }

        private bool getIsClockwise(IxtadorShape ixtadorShape)
        {
            return IsPolylineClockwise(ixtadorShape as IxtadorPolyline);
        }

        private static bool validateNoOfSides(int value)
        {
            // Both ends of the range are inclusive, so 3 and 100 pass while 2 and 101 fail.
            if (value >= _minimumNumberOfSides && value <= _maximumNumberOfSides)
                return true;
            else
                return false;
        }

        #endregion Setters & Getters

        #region Methods

        /// <summary>
        /// Overrides the base hook for reference-position changes. Only CenterX and CenterY are
        /// raised so that bindings re-read their getters; the radius, side count, Z and winding
        /// values are not re-announced here.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => CenterX);
            RaisePropertyChanged(() => CenterY);
        }

        #endregion Methods
    }
}
