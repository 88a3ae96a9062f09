/*
 * Exposes sleep time, wait type, dot duration and X/Y/Z location of the selected delay shapes to
 * the DelayPropertyPage view. Each getter hands the base GetFloatPropertyValue or
 * GetStringPropertyValue a lambda that reads one value off a shape cast to IxtadorDelay. Each
 * setter first drops rejected input, then pushes the value into the shapes through the matching
 * Set helper. Only when that helper returns true does it record the value with SetToStore. Sleep
 * time is shown in units a thousand times larger than the ones held on the shapes.
 */
using Ixtador.Framework.Shapes;
using System.Collections.ObjectModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// This viewModel implementation should support the shape DelayPropertyPage.xaml
    /// </summary>
    [DataTemplateView(typeof(DelayPropertyPage))]
    class DelayPropertyPageVM : TwoDShapePropertyPageVM
    {
        /// <summary>
        /// Backing fields for SleepParameterMinimumValue and SleepParameterMaximumValue; the
        /// minimum starts at 0 because the field is left at its default, the maximum at 5000.
        /// </summary>
        private float m_sleepParameterMinimumValue;
        /// <summary>
        /// The initial list has two entries; the WaitTypes setter can swap in a whole new
        /// collection, and SelectedWaitType never reads this list.
        /// </summary>
        private ObservableCollection<string> m_waitTypes = new ObservableCollection<string>() { "", "" };
        private float m_sleepParameterMaximumValue = 5000;

        /// <summary>
        /// Both arguments are passed unchanged to the base constructor; this class keeps no fields
        /// of its own from them.
        /// </summary>
        public DelayPropertyPageVM(ObservableCollection<Shape2DViewModel> theshape, IShape2DPropertyPageService shape2DPropertyPageService)
            : base(theshape, shape2DPropertyPageService)
        {
        }

        public float? SleepParameterValue
        {
            get
            {
                // Reads the raw sleep value from the shapes through the base helper, before any
                // scaling.
                float? nanoSeondsValue = GetFloatPropertyValue((IxtadorShape s) => { return (s as IxtadorDelay).SleepParameterValue; });
                float timeScaleValue = 1.0E3f;

                // A null from the helper is passed straight through, so the page shows no value
                // rather than a scaled one.
                if (!nanoSeondsValue.HasValue)
                    return null;

                // Divides by 1000 for display, so a stored 2500 is shown as 2.5.
                return (float)(nanoSeondsValue / timeScaleValue);
            }
            set
            {
                // Null is ignored, like the other setters here. Shown 2.5 becomes 2500 before
                // it reaches the shapes.
                if (value == null)
                    return;

                // Scales back to the shapes' units, the inverse of the getter's division.
                float convertedNanoSeconds = (float)value.Value * 1.0E3f;

                // A false result from the helper stops here, so the store is only written for
                // values the shapes accepted.
                if (SetFloatPropertyValue((IxtadorShape s, float v) => { (s as IxtadorDelay).SleepParameterValue = v; }, convertedNanoSeconds, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.SleepParameterValue, (float?)convertedNanoSeconds);
            }
        }

        public float SleepParameterMaximumValue
        {
            get { return this.m_sleepParameterMaximumValue; }
            set { this.m_sleepParameterMaximumValue = value; }
        }

        public float SleepParameterMinimumValue
        {
            get { return this.m_sleepParameterMinimumValue; }
            set { this.m_sleepParameterMinimumValue = value; }
        }

        public ObservableCollection<string> WaitTypes
        {
            get { return this.m_waitTypes; }
            set { this.m_waitTypes = value; }
        }

        public string SelectedWaitType
        {
            get
            {
                // The wait type comes from the shapes through the base helper; the WaitTypes list
                // plays no part in the result.
                return GetStringPropertyValue((IxtadorShape s) => { return (s as IxtadorDelay).WaitType; });
            }
            set
            {
                // Unlike the float setters there is no null check, so the value goes directly to
                // the shapes and, if accepted, to the store.
                if (SetStringPropertyValue((IxtadorShape s, string v) => { (s as IxtadorDelay).WaitType = v; }, value, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.SelectedWaitType, value);
            }
        }

        public float? DotDuration
        {
            get
            {
                // Dot duration is kept in each shape's Extender as an int under the base-class key
                // DotDurationMSName, and is widened to float for the page.
                return GetFloatPropertyValue((IxtadorShape s) => { return s.Extender.GetProperty<int>(TwoDShapePropertyPageVM.DotDurationMSName); });
            }
            set
            {
                if (value == null)
                    return;

                // Values outside DotDurationMinimum to DotDurationMaximum are dropped silently,
                // leaving both the shapes and the store untouched.
                if ((float)value < this.DotDurationMinimum)
                    return;

                if ((float)value > this.DotDurationMaximum)
                    return;

                // The cast to int truncates toward zero, so 12.9 is written to the Extender as 12.
                if (SetFloatPropertyValue((IxtadorShape s, float v) => { s.Extender.SetProperty(TwoDShapePropertyPageVM.DotDurationMSName, (int)v); }, (float)value, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.DotDuration, value);
            }
        }

        public float? LocationX
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape s) => { return (s as IxtadorDelay).X; });
            }
            set
            {
                if (value == null)
                    return;

                // ValidateLocationProperty from the base decides whether a coordinate is
                // acceptable; a rejected value leaves the shapes unchanged.
                if (!ValidateLocationProperty((float)value))
                    return;

                if (SetFloatPropertyValue((IxtadorShape s, float v) => { (s as IxtadorDelay).X = v; }, (float)value, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.LocationX, value);
            }
        }

        public float? LocationY
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape s) => { return (s as IxtadorDelay).Y; });
            }
            set
            {
                if (value == null)
                    return;

                // Same null, validation, set and store sequence as LocationX, applied to Y.
                if (!ValidateLocationProperty((float)value))
                    return;

                if (SetFloatPropertyValue((IxtadorShape s, float v) => { (s as IxtadorDelay).Y = v; }, (float)value, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.LocationY, value);
            }
        }

        public float? LocationZ
        {
            get
            {
                return GetFloatPropertyValue((IxtadorShape s) => { return (s as IxtadorDelay).Z; });
            }
            set
            {
                if (value == null)
                    return;

                // Z follows the same null, validation, set and store sequence as X and Y.
                if (!ValidateLocationProperty((float)value))
                    return;

                if (SetFloatPropertyValue((IxtadorShape s, float v) => { (s as IxtadorDelay).Z = v; }, (float)value, false) == false)
                    return;

                // write the property to the store
                base.SetToStore(() => this.LocationZ, value);
            }
        }
    }
}
