/*
 * Exposes the center, radius, start angle, sweep, turn count and direction of an arc to a WPF
 * property page, reading from and writing to IxtadorEllipticalArc objects through the base class's
 * GetFloatPropertyValue, SetFloatPropertyValue and bool counterparts. Each setter follows the same
 * path: it ignores null, checks the value with a validator or range test, and applies a lambda
 * that changes the shape. Only when that reports a change does it record the value with SetToStore
 * and raise follow-up notifications. Angles are shown in degrees while the arc holds radians, so
 * getters and setters convert with 180/π. Sweep angle, number of turns and direction are read from
 * the same arc, so a change to any one of them notifies the others.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using Ixtador.Framework.Shapes;
using System.Linq.Expressions;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Property page for a circular arc held as a IxtadorEllipticalArc. MajorLength serves as the
    /// radius, and angles are shown in degrees but stored in radians.
    /// </summary>
    [DataTemplateViewAttribute(typeof(CircularArcPropertyPage))]
    internal class CircularArcPropertyPageVM : TwoDShapePropertyPageVM
    {
        #region ctor
        /// <summary>
        /// Hands the observed shape view models and the page service to the base class; no state of
        /// its own is set here.
        /// </summary>
        public CircularArcPropertyPageVM( ObservableCollection<ScanMaster.PropertyViewer.ViewModel.Shapes2D.Shape2DViewModel> shapeViewModelParam ,
                    IShape2DPropertyPageService propertyPageService ) 
            : base( shapeViewModelParam, propertyPageService )
        {

        }

        #endregion

        #region properties

        #region X center
        public float? CenterX
        {
            get { return GetFloatPropertyValue( shape => ( shape as IxtadorEllipticalArc ).CenterPoint.X ); }
            set
            {
                // A null value from the binding is ignored and leaves the shape untouched.
                if( value == null )
                {
                    return;
                }

                // Values that ValidateLocationProperty rejects return early, before the shape or
                // the store is touched.
                if( !ValidateLocationProperty( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged =
                        SetFloatPropertyValue( ( shape, val ) => ( ( shape as IxtadorEllipticalArc )?.CenterPoint ).X = val, value.Value );

                // SetToStore and the reference position refresh run only when
                // SetFloatPropertyValue reports that the shape really changed, so an unchanged
                // value raises no extra notifications.
                if( propertyValueChanged )
                {
                    SetToStore( () => CenterX, value );
                    UpdateReferencePositionUI();
                }
            }
        }
        #endregion

        #region Y center
        public float? CenterY
        {
            get { return GetFloatPropertyValue( shape => ( shape as IxtadorEllipticalArc ).CenterPoint.Y ); }
            set
            {
                if( value == null )
                {
                    return;
                }

                if( !ValidateLocationProperty( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged =
                        SetFloatPropertyValue( ( shape, val ) => ( ( shape as IxtadorEllipticalArc )?.CenterPoint ).Y = val , value.Value );

                if( propertyValueChanged )
                {
                    SetToStore( () => CenterY, value );
                    UpdateReferencePositionUI();
                }
            }
        }
        #endregion

        #region Z center
        public float? CenterZ
        {
            get { return GetFloatPropertyValue( shape => ( shape as IxtadorEllipticalArc ).CenterPoint.Z ); }
            set
            {
                if( value == null )
                {
                    return;
                }

                if( !ValidateLocationProperty( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged =
                        SetFloatPropertyValue( ( shape, val ) => ( ( shape as IxtadorEllipticalArc )?.CenterPoint ).Z = val, value.Value );

                // Unlike X and Y, a Z change stores the value without calling
                // UpdateReferencePositionUI.
                if( propertyValueChanged )
                {
                    SetToStore( () => CenterZ, value );
                }
            }
        }

        #endregion

        #region radius
        public float? Radius
        {
            // The radius is read from MajorLength; the arc keeps no separate radius value.
            get { return GetFloatPropertyValue( shape => ( shape as IxtadorEllipticalArc ).MajorLength ); }
            set
            {
                if( value == null )
                {
                    return;
                }

                // The radius is checked with ValidateLengthProperty rather than the location check
                // used for the center.
                if( !ValidateLengthProperty( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged = SetFloatPropertyValue( ( shape, val ) => ( shape as IxtadorEllipticalArc ).MajorLength = val, value.Value );

                if( propertyValueChanged )
                {
                    SetToStore( () => Radius, value );
                    UpdateReferencePositionUI();
                }
            }
        }
        #endregion

        #region start angle
        public float? StartAngle
        {
            get
            {
                return GetFloatPropertyValue( shape =>
                    {
                        IxtadorEllipticalArc ixtadorShape = shape as IxtadorEllipticalArc;
                        // The shown angle is StartAngle plus AxisAngle, converted to degrees and
                        // taken modulo 360; e.g. StartAngle π/2 with AxisAngle π gives 3π/2, shown
                        // as 270. C#'s % keeps the sign of the dividend, so a negative sum stays
                        // negative, e.g. −π/2 shows as −90.
                        return ( ixtadorShape.StartAngle + ixtadorShape.AxisAngle ) * 180
                            / Convert.ToSingle( Math.PI ) % 360;
                    }
                );
            }
            set
            {
                if( value == null )
                {
                    return;
                }

                if( !ValidateAngleProperty( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged = SetFloatPropertyValue( ( shape, val ) =>
                {
#pragma warning disable IDE0004 // Remove Unnecessary Cast
                    IxtadorEllipticalArc ixtadorShape = ( shape as IxtadorEllipticalArc );
                    // Inverse of the getter: degrees become radians and AxisAngle is subtracted,
                    // so entering 270 with AxisAngle π stores StartAngle π/2, which reads back as
                    // 270.
                    ixtadorShape.StartAngle = val * Convert.ToSingle( Math.PI ) / 180 - ixtadorShape.AxisAngle;
#pragma warning restore IDE0004 // Remove Unnecessary Cast
                },
                value.Value );

                if( propertyValueChanged )
                {
                    SetToStore( () => StartAngle, value );
                    UpdateReferencePositionUI();
                }
            }
        }
        #endregion

        #region sweep angle
        public float? AbsoluteSweepAngle
        {
            // The sweep is shown as a magnitude in degrees, so SweepAngle −π/2 shows as 90; the
            // direction is shown separately by IsClockwise.
            get
            {
                // sweep angle to the view value
                float? sweepAngleInDegrees = GetFloatPropertyValue(
                    shape => Math.Abs( ( shape as IxtadorEllipticalArc ).SweepAngle * 180 / Convert.ToSingle( Math.PI ) )
                    );

                return sweepAngleInDegrees;
            }
            set
            {
                // Input must lie above AbsoluteSweepAngleMinimumValue and at or below
                // AbsoluteSweepAngleMaximumValue; null or out-of-range values are dropped.
                if( value == null || !AbsoluteSweepAngleValueInRange( value.Value ) )
                {
                    return;
                }

                bool propertyValueChanged = SetFloatPropertyValue( ( shape, val ) =>
                        {
                            //angle in Radians
#pragma warning disable IDE0004 // Remove Unnecessary Cast
                            IxtadorEllipticalArc ixtadorShape = shape as IxtadorEllipticalArc;
                            // Only the magnitude of the input is used, so −90 and 90 both become
                            // π/2.
                            float newValue = Math.Abs( val * Convert.ToSingle( Math.PI ) / 180 );
                            // The sign comes from the arc's current direction: when
                            // IsEllipticalArcClockwise reports clockwise, the stored sweep is
                            // −π/2, otherwise π/2, so editing the size keeps the direction.
                            ixtadorShape.SweepAngle = ( IsEllipticalArcClockwise( ixtadorShape ) ) ? -newValue : newValue;
#pragma warning restore IDE0004 // Remove Unnecessary Cast
                        }
                , value.Value );

                if( propertyValueChanged )
                {                    
                    SetToStore( () => AbsoluteSweepAngle, value );
                    // Turn count and direction are shown from the same arc, so their bindings are
                    // told to re-read after the sweep changes.
                    RaisePropertyChanged( () => NumberOfTurns );
                    RaisePropertyChanged( () => IsClockwise );
                    UpdateReferencePositionUI();
                }
            }
        }

        #region Number of turns

        public float? NumberOfTurns
        {
            get
            {
                // Read straight from the arc's NumberOfTurns, with no unit conversion.
                return GetFloatPropertyValue( shape => ( shape as IxtadorEllipticalArc ).NumberOfTurns );
            }
            set
            {
                if( value == null )
                {
                    return;
                }

                if( !NumberOfTurnsValueInRange( value.Value ) )
                {
                    return;
                }

                // Only the magnitude is stored, so an entry of −3 sets 3 turns.
                bool propertyValueChanged = SetFloatPropertyValue( ( shape, val ) => ( shape as IxtadorEllipticalArc ).NumberOfTurns = Math.Abs( val ),
                    value.Value );

                if( propertyValueChanged )
                {
                    SetToStore( () => NumberOfTurns, value );
                    // Sweep and direction bindings are notified so they re-read the arc after the
                    // turn count changes.
                    RaisePropertyChanged( () => AbsoluteSweepAngle );
                    RaisePropertyChanged( () => IsClockwise );
                    UpdateReferencePositionUI();
                }
            }
        }
        #endregion

        #region static properties

        /// <summary>
        /// 360 × 10 × 100 = 360000 degrees, which equals the 1000-turn limit of
        /// NumberOfTurnsMaximumValue times 360; the minimum values are the negatives.
        /// </summary>
        public static float AbsoluteSweepAngleMaximumValue { get { return 360 * 10 * 100f; } }
        public static float AbsoluteSweepAngleMinimumValue { get { return -1 * 360 * 10 * 100f; } }
        public static float NumberOfTurnsMaximumValue { get { return 10 * 100f; } }
        public static float NumberOfTurnsMinimumValue { get { return -1 * 10 * 100f; } }

        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Checks if the elliptical arc is going in clockwise direction or not
        /// </summary>
        public bool? IsClockwise
        {
            get
            {
                // Direction is read through IsEllipticalArcClockwise on the arc rather than from a
                // stored flag.
                return GetBoolPropertyValue( shape => IsEllipticalArcClockwise( shape as IxtadorEllipticalArc ) );
            }
            set
            {
                bool propertyValueChanged = SetBoolPropertyValue( ( shape, val ) =>
                {
#pragma warning disable IDE0004
                    IxtadorEllipticalArc ixtadorShape = ( shape as IxtadorEllipticalArc );
                    float sweepAngle = ixtadorShape.SweepAngle;
                    // XOR of the requested direction and the current one is true only when they
                    // differ, and only then is the sweep negated; a clockwise arc given false
                    // flips sign, while true leaves it as it is. The magnitude never changes.
                    ixtadorShape.SweepAngle = ( val ^ IsEllipticalArcClockwise( ixtadorShape ) ) ? -sweepAngle : sweepAngle;
#pragma warning restore IDE0004

                }, value );

                if( propertyValueChanged )
                {
                    SetToStore( () => IsClockwise, value );
                    // Turn count and sweep are re-read, since their bindings show values taken
                    // from the same arc.
                    RaisePropertyChanged( () => NumberOfTurns );
                    RaisePropertyChanged( () => AbsoluteSweepAngle );
                }
            }
        }

        private static bool AbsoluteSweepAngleValueInRange( float value )
        {
            // The minimum is exclusive and the maximum inclusive, so −360000 fails while 360000
            // passes.
            return ( value > AbsoluteSweepAngleMinimumValue && value <= AbsoluteSweepAngleMaximumValue );
        }

        private static bool NumberOfTurnsValueInRange( float value )
        {
            // Same half-open bounds as the sweep check: −1000 turns fails, while 1000 passes.
            return value > NumberOfTurnsMinimumValue && value <= NumberOfTurnsMaximumValue;
        }        

        /// <summary>
        /// Re-raises change notifications for all three center coordinates, so the page re-reads
        /// them from the arc.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged( () => CenterX );
            RaisePropertyChanged( () => CenterY );
            RaisePropertyChanged( () => CenterZ );
        }
    }
}
