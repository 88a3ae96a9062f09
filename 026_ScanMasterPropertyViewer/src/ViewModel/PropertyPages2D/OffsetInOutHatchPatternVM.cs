/*
 * Exposes the settings of an offset-in/offset-out hatch pattern as nullable or object-typed
 * properties. Each property reads through a base-class Get*PropertyValue helper, using a lambda
 * that casts the pattern to HatchPatternOffsetInOut, and writes through the matching
 * Set*PropertyValue helper; change notifications are raised only when that helper returns true.
 * Each inside and outside gap can be edited either as an absolute distance or as a beam overlap
 * percentage, and the two are converted using HatchPropertyHelper.BeamWidth. The entered
 * percentage and the chosen gap mode live in a HatchPatternOffsetInOutProperties record,
 * registered on the pattern's property extender under ExtendedPropertyNames.HatchPatternGap. Gap
 * and percentage setters notify both related properties, because one is derived from the other.
 */
using A;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using System;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Builds on HatchPatternVM, whose helpers do the actual reading and writing. Every lambda here
    /// expects a HatchPatternOffsetInOut: the direct casts throw InvalidCastException for any other
    /// pattern type, and the catch blocks rethrow that exception.
    /// </summary>
    public class OffsetInOutHatchPatternVM : HatchPatternVM
    {
        public OffsetInOutHatchPatternVM()
          : base()
        {
        }

        /// <summary>
        /// Absolute inside offset gap, read from and written to the pattern directly. It is the
        /// stored value that InsideBeamOverlapPercentage converts from when it has no percentage of
        /// its own to return.
        /// </summary>
        public float? InsideOffsetGap
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).InsideOffsetGap);
                }
                catch (Exception ex)
                {
                    // The exception is passed to ZWK.A together with this view model, and the bare
                    // throw then rethrows it with its original stack trace, so callers still see
                    // the failure.
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // A null value changes nothing and raises no notification; only a real number
                    // is handed to the setter helper.
                    float? nullable = value;
                    if (nullable.HasValue)
                    {
                        // The lambda receives each pattern and the unwrapped value. Notifications
                        // follow only when the helper reports true.
                        if (this.SetFloatPropertyValue((hatchPattern, gapValue) => ((HatchPatternOffsetInOut)hatchPattern).InsideOffsetGap = gapValue, nullable.Value))
                        {
                            // The percentage is raised as well because its getter recomputes from
                            // this absolute gap whenever the mode is Absolute or no gap record is
                            // registered. Editing the gap can therefore change the displayed
                            // percentage.
                            this.RaisePropertyChanged<float?>(() => this.InsideOffsetGap);
                            this.RaisePropertyChanged<float?>(() => this.InsideBeamOverlapPercentage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Number of inside offset passes, stored directly on the pattern. Nothing else is derived
        /// from it, so only this property is notified.
        /// </summary>
        public int? InsideOffsetCount
        {
            get
            {
                try
                {
                    return this.GetIntPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).InsideOffsetCount);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // As with the gaps, a null count is ignored rather than written.
                    int? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetIntPropertyValue((hatchPattern, countValue) => ((HatchPatternOffsetInOut)hatchPattern).InsideOffsetCount = countValue, nullable.Value))
                            this.RaisePropertyChanged<int?>(() => this.InsideOffsetCount);
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Outside counterpart of InsideOffsetGap, kept in step with OutsideBeamOverlapPercentage
        /// in the same way.
        /// </summary>
        public float? OutsideOffsetGap
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).OutsideOffsetGap);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    float? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetFloatPropertyValue((hatchPattern, gapValue) => ((HatchPatternOffsetInOut)hatchPattern).OutsideOffsetGap = gapValue, nullable.Value))
                        {
                            // OutsideBeamOverlapPercentage is raised too, since it can be computed
                            // from this gap.
                            this.RaisePropertyChanged<float?>(() => this.OutsideOffsetGap);
                            this.RaisePropertyChanged<float?>(() => this.OutsideBeamOverlapPercentage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Number of outside offset passes, read and written directly on the pattern with no
        /// derived values.
        /// </summary>
        public int? OutsideOffsetCount
        {
            get
            {
                try
                {
                    return this.GetIntPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).OutsideOffsetCount);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    int? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetIntPropertyValue((hatchPattern, countValue) => ((HatchPatternOffsetInOut)hatchPattern).OutsideOffsetCount = countValue, nullable.Value))
                            this.RaisePropertyChanged<int?>(() => this.OutsideOffsetCount);
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Typed as object so it can carry a boxed HatchCornerStyle. The getter reads it with
        /// GetEnumPropertyValue&lt;HatchCornerStyle&gt;.
        /// </summary>
        public object CornerStyle
        {
            get
            {
                try
                {
                    return this.GetEnumPropertyValue<HatchCornerStyle>(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).CornerStyle);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The null test runs first, so the helper is never called with null. The cast
                    // to HatchCornerStyle happens inside the lambda, once per pattern the helper
                    // applies it to.
                    if (value != null && this.SetEnumPropertyValue((hatchPattern, cornerStyle) =>
                    {
                        try
                        {
                            ((HatchPatternOffsetInOut)hatchPattern).CornerStyle = (HatchCornerStyle)cornerStyle;
                        }
                        catch (Exception ex)
                        {
                            // Failures inside the lambda are passed to ZWK.B with the pattern and
                            // the value being applied, then rethrown; the outer catch then handles
                            // them again with ZWK.D.
                            ZWK.B(ex, this, hatchPattern, cornerStyle);
                            throw;
                        }
                    }, value))
                        this.RaisePropertyChanged<object>(() => this.CornerStyle);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inside gap expressed as a beam overlap percentage. It is either the stored percentage or
        /// a value computed on the fly from the absolute gap and HatchPropertyHelper.BeamWidth.
        /// </summary>
        public float? InsideBeamOverlapPercentage
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(hatchPattern =>
                    {
                        try
                        {
                            HatchPatternOffsetInOut patternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                            float num;
                            // The stored percentage is used only when the extender exists and has
                            // the gap record registered. With no extender or no record, the
                            // percentage is always derived from InsideOffsetGap.
                            if (hatchPattern.Extender != null &&
                                hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                            {
                                HatchPatternOffsetInOutProperties offsetInOutProperties = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                // When the record's mode is Absolute, the stored percentage is
                                // ignored and recomputed from the current absolute gap, so it
                                // cannot go stale after InsideOffsetGap is edited directly. In any
                                // other mode, the percentage stored when it was last entered is
                                // returned.
                                num = offsetInOutProperties.InsideOffsetGapMode != HatchGapMode.Absolute ? offsetInOutProperties.InsideOffsetBeamOverlapPercentage : HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.InsideOffsetGap));
                            }
                            else
                                num = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.InsideOffsetGap));
                            return num;
                        }
                        catch (Exception ex)
                        {
                            ZWK.D(ex, (object)this, hatchPattern);
                            throw;
                        }
                    });
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    float? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetFloatPropertyValue((hatchPattern, percentageGapValue) =>
                        {
                            try
                            {
                                // BeamWidth is the factor used to turn the entered percentage back
                                // into an absolute distance.
                                float stretchFactor = HatchPropertyHelper.BeamWidth;
                                // The absolute gap is always written to the pattern, whether or
                                // not a gap record exists, so the geometry follows the percentage
                                // in every case.
                                float absoluteGap = HatchSupportiveFunctions.GetAbsoluteGap(stretchFactor, new float?(percentageGapValue));
                                ((HatchPatternOffsetInOut)hatchPattern).InsideOffsetGap = absoluteGap;
                                // This setter only updates an existing registered record and never
                                // creates one. Without a record, the getter falls back to
                                // recomputing the percentage from the gap just written.
                                if (hatchPattern.Extender != null &&
                                    hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                                {
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    property.InsideOffsetBeamOverlapPercentage = percentageGapValue;
                                    // The edited record is written back under the same key, so the
                                    // extender holds the new percentage afterwards whatever
                                    // GetProperty returned.
                                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                            }
                            catch (Exception ex)
                            {
                                ZWK.B(ex, this, hatchPattern, percentageGapValue);
                                throw;
                            }
                        }, nullable.Value))
                        {
                            // Both properties changed together: the absolute gap was rewritten and
                            // the percentage was stored or can be recomputed.
                            this.RaisePropertyChanged<float?>(() => this.InsideOffsetGap);
                            this.RaisePropertyChanged<float?>(() => this.InsideBeamOverlapPercentage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Inside gap mode, boxed as object. The getter reports HatchGapMode.Absolute when the
        /// pattern has no extender or no registered gap record.
        /// </summary>
        public object InsideOffsetHatchGapMode
        {
            get
            {
                try
                {
                    return this.GetEnumPropertyValue<HatchGapMode>(hatchPattern =>
                    {
                        try
                        {
                            HatchGapMode gapMode = HatchGapMode.Absolute;
                            if (hatchPattern.Extender != null &&
                                hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                            {
                                HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                gapMode = property.InsideOffsetGapMode;
                                hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                            }
                            return gapMode;
                        }
                        catch (Exception ex)
                        {
                            ZWK.D(ex, (object)this, hatchPattern);
                            throw;
                        }
                    });
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Checking for null first matters, because unboxing null with the
                    // (HatchGapMode)value cast below would throw a NullReferenceException.
                    if (value != null && this.SetEnumPropertyValue((hatchPattern, hatchGapMode) =>
                    {
                        try
                        {
                            // The pattern's current absolute inside gap is read from this
                            // reference in every branch below, to seed the stored percentage.
                            HatchPatternOffsetInOut patternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                            if (hatchPattern.Extender != null)
                            {
                                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                                {
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    // When leaving Absolute mode, the stored percentage is
                                    // refreshed from the gap actually in use, so the new mode
                                    // starts from a percentage that matches the current geometry.
                                    // If the mode was already non-Absolute, the percentage entered
                                    // earlier is kept unchanged.
                                    if (property.InsideOffsetGapMode == HatchGapMode.Absolute)
                                        property.InsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.InsideOffsetGap));
                                    property.InsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                                else
                                {
                                    // The existing extender is kept, and the record is then
                                    // added with RegisterProperty rather than SetProperty, because
                                    // the key is not registered on it.
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    // There is no earlier record to keep here, so the percentage
                                    // is always seeded from the current absolute gap before the
                                    // mode is set.
                                    property.InsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.InsideOffsetGap));
                                    property.InsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                    hatchPattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                            }
                            else
                            {
                                // With no extender at all, a new PropertyExtender is attached to
                                // the pattern first, giving the record somewhere to be registered.
                                // It is then filled and registered the same way as in the branch
                                // above.
                                hatchPattern.Extender = new PropertyExtender();
                                HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                property.InsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.InsideOffsetGap));
                                property.InsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                hatchPattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, property);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures while updating one pattern are passed to ZWK.B with the
                            // pattern and the requested mode, then rethrown to the outer handler.
                            ZWK.B(ex, this, hatchPattern, hatchGapMode);
                            throw;
                        }
                    }, (HatchGapMode)value))
                        this.RaisePropertyChanged<object>(() => this.InsideOffsetHatchGapMode);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Outside counterpart of InsideBeamOverlapPercentage, using OutsideOffsetGap,
        /// OutsideOffsetGapMode and OutsideOffsetBeamOverlapPercentage.
        /// </summary>
        public float? OutsideBeamOverlapPercentage
        {
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(hatchPattern =>
                    {
                        try
                        {
                            HatchPatternOffsetInOut patternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                            float num;
                            // As on the inside, the stored outside percentage is consulted only
                            // when the gap record is registered.
                            if (hatchPattern.Extender != null &&
                                hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                            {
                                HatchPatternOffsetInOutProperties offsetInOutProperties = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                // In Absolute mode the percentage is recomputed from
                                // OutsideOffsetGap; in any other mode the stored outside
                                // percentage is returned.
                                num = offsetInOutProperties.OutsideOffsetGapMode != HatchGapMode.Absolute ? offsetInOutProperties.OutsideOffsetBeamOverlapPercentage : HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.OutsideOffsetGap));
                            }
                            else
                                num = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.OutsideOffsetGap));
                            return num;
                        }
                        catch (Exception ex)
                        {
                            ZWK.D(ex, (object)this, hatchPattern);
                            throw;
                        }
                    });
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    float? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetFloatPropertyValue((hatchPattern, percentageGapValue) =>
                        {
                            try
                            {
                                // The percentage is converted to an absolute outside gap with the
                                // same BeamWidth factor used when reading it back.
                                float stretchFactor = HatchPropertyHelper.BeamWidth;
                                float absoluteGap = HatchSupportiveFunctions.GetAbsoluteGap(stretchFactor, new float?(percentageGapValue));
                                ((HatchPatternOffsetInOut)hatchPattern).OutsideOffsetGap = absoluteGap;
                                // Only an already registered record receives the entered
                                // percentage. Otherwise the getter later derives it from the
                                // absolute gap written just above.
                                if (hatchPattern.Extender != null &&
                                    hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                                {
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    property.OutsideOffsetBeamOverlapPercentage = percentageGapValue;
                                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                            }
                            catch (Exception ex)
                            {
                                ZWK.B(ex, this, hatchPattern, percentageGapValue);
                                throw;
                            }
                        }, nullable.Value))
                        {
                            // Both outside properties are notified, because the absolute gap
                            // changed and the percentage depends on it.
                            this.RaisePropertyChanged<float?>(() => this.OutsideOffsetGap);
                            this.RaisePropertyChanged<float?>(() => this.OutsideBeamOverlapPercentage);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Outside gap mode, defaulting to HatchGapMode.Absolute when no gap record is registered.
        /// </summary>
        public object OutsideOffsetHatchGapMode
        {
            get
            {
                try
                {
                    return this.GetEnumPropertyValue<HatchGapMode>(hatchPattern =>
                    {
                        try
                        {
                            HatchGapMode gapMode = HatchGapMode.Absolute;
                            if (hatchPattern.Extender != null &&
                                hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                            {
                                HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                gapMode = property.OutsideOffsetGapMode;
                                hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                            }
                            return gapMode;
                        }
                        catch (Exception ex)
                        {
                            ZWK.D(ex, (object)this, hatchPattern);
                            throw;
                        }
                    });
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The null test again guards the unboxing cast to HatchGapMode.
                    if (value != null && this.SetEnumPropertyValue((hatchPattern, hatchGapMode) =>
                    {
                        try
                        {
                            HatchPatternOffsetInOut patternOffsetInOut = hatchPattern as HatchPatternOffsetInOut;
                            if (hatchPattern.Extender != null)
                            {
                                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                                {
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    // When switching away from Absolute, the stored outside
                                    // percentage is first synced to the current outside gap; a
                                    // non-Absolute mode keeps its stored percentage.
                                    if (property.OutsideOffsetGapMode == HatchGapMode.Absolute)
                                        property.OutsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.OutsideOffsetGap));
                                    property.OutsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                                else
                                {
                                    // Extender present but key not registered: a record is
                                    // obtained, seeded from the current outside gap, and added
                                    // with RegisterProperty.
                                    HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                    property.OutsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.OutsideOffsetGap));
                                    property.OutsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                    hatchPattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, property);
                                }
                            }
                            else
                            {
                                // A missing extender is created before the record is registered,
                                // mirroring the inside mode setter.
                                hatchPattern.Extender = new PropertyExtender();
                                HatchPatternOffsetInOutProperties property = hatchPattern.Extender.GetProperty<HatchPatternOffsetInOutProperties>(ExtendedPropertyNames.HatchPatternGap);
                                property.OutsideOffsetBeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, new float?(patternOffsetInOut.OutsideOffsetGap));
                                property.OutsideOffsetGapMode = (HatchGapMode)hatchGapMode;
                                hatchPattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, property);
                            }
                        }
                        catch (Exception ex)
                        {
                            ZWK.B(ex, this, hatchPattern, hatchGapMode);
                            throw;
                        }
                    }, (HatchGapMode)value))
                        this.RaisePropertyChanged<object>(() => this.OutsideOffsetHatchGapMode);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Smoothing flag stored directly on the pattern.
        /// </summary>
        public bool? ApplySmoothing
        {
            get
            {
                try
                {
                    return this.GetBoolPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).ApplySmoothing);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Unlike the other setters, there is no HasValue check here: the nullable
                    // value goes to SetBoolPropertyValue as-is, and that helper decides what null
                    // means.
                    if (!this.SetBoolPropertyValue((hatchPattern, applySmoothing) =>
                    {
                        try
                        {
                            ((HatchPatternOffsetInOut)hatchPattern).ApplySmoothing = applySmoothing;
                        }
                        catch (Exception ex)
                        {
                            ZWK.B(ex, this, hatchPattern, applySmoothing);
                            throw;
                        }
                    }, value))
                        return;
                    // Reached only when the helper returned true; a false result returns early
                    // without notifying.
                    this.RaisePropertyChanged<bool?>(() => this.ApplySmoothing);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The view model property name differs from the pattern member it maps to, which is
        /// IndividualHatchLineRepeatCount.
        /// </summary>
        public int? IndividualLineRepeatCount
        {
            get
            {
                try
                {
                    return this.GetIntPropertyValue(hatchPattern => ((HatchPatternOffsetInOut)hatchPattern).IndividualHatchLineRepeatCount);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // A null repeat count is ignored, as with the other numeric properties.
                    int? nullable = value;
                    if (nullable.HasValue)
                    {
                        if (this.SetIntPropertyValue((hatchPattern, repeatCountValue) => ((HatchPatternOffsetInOut)hatchPattern).IndividualHatchLineRepeatCount = repeatCountValue, nullable.Value))
                            this.RaisePropertyChanged<int?>(() => this.IndividualLineRepeatCount);
                    }
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        /// <summary>
        /// This view model always reports true. The value does not depend on any pattern.
        /// </summary>
        public override bool IsPatternType
        {
            get
            {
                try
                {
                    return true;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The display name comes from a fixed static member; nothing is read from the patterns.
        /// </summary>
        public override string HatchPatternName
        {
            get
            {
                try
                {
                    return global::A.VPK.HatchPattern_OffsetInOutHatch;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Adds no work of its own beyond base.Initialize. It only passes any failure to ZWK.A with
        /// this view model before rethrowing it.
        /// </summary>
        public override void Initialize()
        {
            try
            {
                base.Initialize();
            }
            catch (Exception ex)
            {
                ZWK.A(ex, (object)this);
                throw;
            }
        }
    }
}
