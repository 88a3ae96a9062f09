/*
 * Exposes the editable geometry of selected elliptical arcs (center, axis lengths, minor/major
 * ratio, axis angle and sweep direction) as nullable properties for a WPF property page. Each
 * public property hands a private per-shape getter or setter delegate to the inherited
 * GetFloatPropertyValue, SetFloatPropertyValue or SetBoolPropertyValue helpers. When a helper
 * reports that a write succeeded, the setter records the value with SetToStore and, for most
 * properties, refreshes the reference-position display. Minor length is never stored on the shape:
 * it is derived from MajorLength and RatioMinorMajor, so those three properties depend on each
 * other.
 */
using System;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Media.Media3D;
using Ixtador.Framework.Shapes;
using Ixtador.Framework;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;

namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// The attribute pairs this view model with the EllipsePropertyPage view. The class inherits
    /// the shared property-page plumbing and adds only the ellipse-specific delegates.
    /// </summary>
    [ScanMasterDesigner.Framework.Wpf.Controls.Docking.DataTemplateView(typeof(ScanMaster.PropertyViewer.View.Shapes2D.EllipsePropertyPage))]
    class EllipsePropertyPageVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.TwoDShapePropertyPageVM
    {
        #region Constructors and LifeCycle

        /// <summary>
        /// The selected-shape collection and the page service go straight to the base class; the
        /// constructor adds no state of its own.
        /// </summary>
        public EllipsePropertyPageVM(ObservableCollection<ScanMaster.PropertyViewer.ViewModel.Shapes2D.Shape2DViewModel> modelsSelectedShape, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService service)
            : base(modelsSelectedShape, service)
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the CenterX property.  
        /// </summary>
        public float? CenterX
        {
            get
            {
                // The base helper applies GetCenterX to the shapes it handles.
                return GetFloatPropertyValue(GetCenterX);
            }

            set
            {
                // A null value arrives when the field is cleared and is ignored, so the shape
                // keeps its previous value.
                if (value == null) return;
                if (!ValidateLocationProperty((float)value)) return;

                // The final true argument goes to the base helper, and storing and refreshing
                // happen only when the helper returns true.
                if (SetFloatPropertyValue(SetCenterX, (float)value, true))
                {
                    SetToStore(() => CenterX, value);
                    // Moving the center changes the reference position, so the UI for it is
                    // refreshed after the value is stored.
                    UpdateReferencePositionUI();
                }
            }
        }


        /// <summary>
        /// Gets or sets the CenterY property.  
        /// </summary>
        public float? CenterY
        {
            get
            {
                return GetFloatPropertyValue(GetCenterY);
            }

            set
            {
                if (value == null) return;
                if (!ValidateLocationProperty((float)value)) return;

                if (SetFloatPropertyValue(SetCenterY, (float)value, true))
                {
                    SetToStore(() => CenterY, value);
                    UpdateReferencePositionUI();
                }

            }
        }

        /// <summary>
        /// Gets or sets the CenterZ property.  
        /// </summary>
        public float? CenterZ
        {
            get
            {
                return GetFloatPropertyValue(GetCenterZ);
            }

            set
            {
                if (value == null) return;
                if (!ValidateLocationProperty((float)value)) return;

                if (SetFloatPropertyValue(SetCenterZ, (float)value, true))
                {
                    // Only the value is stored here; no reference-position refresh follows a Z
                    // change.
                    SetToStore(() => CenterZ, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the MajorLength property.  
        /// </summary>
        public float? MajorLength
        {
            get
            {
                return GetFloatPropertyValue(GetMajorLength);
            }

            set
            {
                if (value == null) return;
                if (!ValidateLengthProperty((float)value)) return;
                // SetMajorLength keeps the minor length fixed by rescaling the ratio, so the
                // shape's minor/major ratio changes with the major length.
                if (SetFloatPropertyValue(SetMajorLength, (float)value, true))
                {
                    SetToStore(() => MajorLength, value);
                    // MinorLength is re-read from ratio times major length, so the page is told to
                    // refresh it after the major length changes.
                    RaisePropertyChanged(() => MinorLength);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the MinorLength property.  
        /// </summary>
        public float? MinorLength
        {
            get
            {
                return GetFloatPropertyValue(GetMinorLength);
            }

            set
            {
                if (value == null) return;
                if (!ValidateLengthProperty((float)value)) return;

                // SetMinorLength writes only the ratio, so a change of minor length shows up on
                // the shape as a new RatioMinorMajor.
                if (SetFloatPropertyValue(SetMinorLength, (float)value, true))
                {
                    SetToStore(() => MinorLength, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the RatioMinorMajor property.  
        /// </summary>
        public float? RatioMinorMajor
        {
            get
            {
                return GetFloatPropertyValue(GetRatioMinorMajor);
            }

            set
            {
                if (value == null) return;

                // No range check runs before this write; the ratio goes to the helper as entered.
                if (SetFloatPropertyValue(SetRatioMinorMajor, (float)value, true))
                {
                    SetToStore(() => RatioMinorMajor, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the AxisAngle property.  
        /// </summary>
        public float? AxisAngle
        {
            get
            {
                return (GetFloatPropertyValue(GetAxisAngle));
            }

            set
            {
                if (value == null) return;
                if (!ValidateAngleProperty((float)value)) return;

                // The page shows degrees; SetAxisAngle converts them to radians before writing
                // them to the shape.
                if (SetFloatPropertyValue(SetAxisAngle, ((float)value), true))
                {
                    SetToStore(() => AxisAngle, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the IsClockwise property.  
        /// </summary>
        public bool? IsClockwise
        {
            get
            {
                return (GetBoolPropertyValue(GetIsClockwise));
            }

            set
            {
                // The current value is read through the getter so that an unchanged selection
                // causes no write; two nulls also count as equal.
                bool? oldVal = IsClockwise;
                bool? newVal = value;

                if (oldVal == newVal) return;
                // The nullable value goes to the helper unchanged, and SetIsClockwise receives a
                // plain bool per shape.
                if (SetBoolPropertyValue(SetIsClockwise, value, true))
                {
                    SetToStore(() => IsClockwise, value);
                }

            }
        }


        #endregion


        #region Private Properties

        #region Center Property Setters/Getters

        // Set the CenterPoint.X value for EllipticalArc
        private void SetCenterX(IxtadorShape _eA, float _val)
        {
            (_eA as IxtadorEllipticalArc).CenterPoint.X = _val;
        }

        // Get the CenterPoint.X value for EllipticalArc
        private float GetCenterX(IxtadorShape _eA)
        {
            // The as cast yields null for a shape that is not a IxtadorEllipticalArc, and the member
            // access then throws. Every shape passed here must be an elliptical arc.
            return (_eA as IxtadorEllipticalArc).CenterPoint.X;
        }

        // Set the CenterPoint.Y value for EllipticalArc
        private void SetCenterY(IxtadorShape _eA, float _val)
        {
            (_eA as IxtadorEllipticalArc).CenterPoint.Y = _val;
        }

        // Get the CenterPoint.Y value for EllipticalArc
        private float GetCenterY(IxtadorShape _eA)
        {
            return (_eA as IxtadorEllipticalArc).CenterPoint.Y;
        }

        // Set the CenterPoint.Z value for EllipticalArc
        private void SetCenterZ(IxtadorShape _eA, float _val)
        {
            (_eA as IxtadorEllipticalArc).CenterPoint.Z = _val;
        }

        // Get the CenterPoint.Z value for EllipticalArc
        private float GetCenterZ(IxtadorShape _eA)
        {
            return (_eA as IxtadorEllipticalArc).CenterPoint.Z;
        }
        #endregion

        #region Length Property Setters/Getters

        // Set the MajorLength value for EllipticalArc
        private void SetMajorLength(IxtadorShape _eA, float _val)
        {
            IxtadorEllipticalArc arc = _eA as IxtadorEllipticalArc;

            // The old minor length is saved first because it is computed from the ratio and the
            // major length that is about to change.
            float lngOldRatioXSave = arc.RatioMinorMajor * arc.MajorLength;
            arc.MajorLength = _val;

            // With ratio 0.5 and major 10 the minor length is 5; setting major to 20 gives ratio 5
            // / 20 = 0.25, so the minor length stays 5. This is float division, so a major length
            // of zero gives an infinite or NaN ratio rather than an exception.
            arc.RatioMinorMajor = (lngOldRatioXSave / arc.MajorLength);
        }

        // Get the MajorLength value for EllipticalArc
        private float GetMajorLength(IxtadorShape _eA)
        {
            return (_eA as IxtadorEllipticalArc).MajorLength;
        }

        // Set the MinorLength value for EllipticalArc
        private void SetMinorLength(IxtadorShape _eA, float _val)
        {
            IxtadorEllipticalArc arc = _eA as IxtadorEllipticalArc;

            // With major 10, a minor length of 4 gives ratio 0.4; the major length itself is left
            // unchanged.
            arc.RatioMinorMajor = (_val / arc.MajorLength);
        }

        // Get the MinorLength value for EllipticalArc
        private float GetMinorLength(IxtadorShape _eA)
        {
            IxtadorEllipticalArc arc = _eA as IxtadorEllipticalArc;
            // With ratio 0.25 and major 20 this returns 5.
            return arc.RatioMinorMajor * arc.MajorLength;
        }

        #endregion

        #region Attitude Setters/Getters
        // Get the RatioMinorMajor value for EllipticalArc

        private float GetRatioMinorMajor(IxtadorShape _eA)
        {
            return (_eA as IxtadorEllipticalArc).RatioMinorMajor;
        }

        // Set the RatioMinorMajor value for EllipticalArc
        private void SetRatioMinorMajor(IxtadorShape _eA, float _val)
        {
            (_eA as IxtadorEllipticalArc).RatioMinorMajor = _val;
        }

        // Set the AxisAngle value for EllipticalArc
        private void SetAxisAngle(IxtadorShape _eA, float _val)
        {
            (_eA as IxtadorEllipticalArc).AxisAngle = (float)((_val * Math.PI) / 180);
        }

        // Get the AxisAngle value for EllipticalArc
        private float GetAxisAngle(IxtadorShape _eA)
        {
            // The stored radians become degrees and are reduced modulo 360. C# % keeps the
            // dividend's sign, so 2.5π rad gives 450 and then 90, while -π/2 gives -90 rather than
            // 270.
            return (float)((((_eA as IxtadorEllipticalArc).AxisAngle * 180) / Math.PI) % 360);
        }
        #endregion

        #region IsClockWise Setters/Getters
        // Set the IsClockWise value for EllipticalArc
        private void SetIsClockwise(IxtadorShape _eA, bool _val)
        {
            // Direction is encoded as the sign of the sweep angle, so a change of direction only
            // negates it and keeps its size.
            float val = 0;

            val = (_eA as IxtadorEllipticalArc).SweepAngle;
            // XOR is true only when the requested direction differs from the arc's current one; a
            // sweep of 90 then becomes -90, and a matching request writes the same value back.
            if (_val ^ IsEllipticalArcClockwise(_eA as IxtadorEllipticalArc))
                val = (-1) * val;

                (_eA as IxtadorEllipticalArc).SweepAngle = val;
        }

        // Get the  is in "clockwise" mode
        private bool GetIsClockwise(IxtadorShape _eA)
        {
            // Uses the same shared test that SetIsClockwise uses to decide whether the sweep must
            // be flipped.
            return TwoDShapePropertyPageVM.IsEllipticalArcClockwise(_eA as IxtadorEllipticalArc);
        }

        #endregion

        #endregion

        #region Private Methods
        /// <summary>
        /// The base class calls this after the reference position changes, so the bindings re-read
        /// all three center coordinates from the shapes.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => CenterX);
            RaisePropertyChanged(() => CenterY);
            RaisePropertyChanged(() => CenterZ);

        }
        #endregion
    }

}
