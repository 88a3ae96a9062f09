/*
 * Exposes the settings of an offset hatch pattern as properties labelled with Category and
 * DisplayName attributes, each reading or writing through a lambda that casts a HatchPattern to
 * HatchPatternOffset and hands it to a base-class helper. A change notification is raised only
 * when the setter helper returns true. The absolute offset gap and the beam overlap percentage are
 * two views of one setting, converted with the beam width. The absolute value lives on the
 * pattern, and the percentage lives in gap properties registered on the pattern's extender, whose
 * gap mode decides which value the getters use.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class OffsetHatchPatternVM : HatchPatternVM
    {
        /// <summary>
        /// Adds no state of its own, so all setup comes from the base constructor and Initialize.
        /// </summary>
        public OffsetHatchPatternVM() : base()
        {
        }

        [Category("Pattern")]
        [DisplayName("Corner Style")]
        public object CornerStyle
        {
            // The lambda reads the value, and GetEnumPropertyValue turns it into the object this
            // property returns.
            get
            {
                //BeginOverride CornerStyle_Getter
                return GetEnumPropertyValue<HatchCornerStyle>(hp => ((HatchPatternOffset)hp).CornerStyle);
                //EndOverride CornerStyle_Getter
            }
            // A null value is ignored before the helper runs, so clearing the field in the editor
            // changes nothing.
            set
            {
                //BeginOverride CornerStyle_Setter
                if (value != null && this.SetEnumPropertyValue((hp, v) => ((HatchPatternOffset)hp).CornerStyle = (HatchCornerStyle)v, value))
                {
                    this.RaisePropertyChanged(() => CornerStyle);    
                }
                //EndOverride CornerStyle_Setter
            }
        }

        [Category("Pattern")]
        [DisplayName("Offset Gap")]
        public float? OffsetGap
        {
            // The gap is read through GetOffsetGap rather than the raw field, so in Percentage
            // mode it is derived from the stored overlap percentage.
            get
            {
                //BeginOverride OffsetGap_Getter
                return GetFloatPropertyValue(hp => GetOffsetGap(hp));
                //EndOverride OffsetGap_Getter
            }
            set
            {
                //BeginOverride OffsetGap_Setter
                if (value.HasValue)
                {
                    // SetOffsetGap writes both the absolute gap and the matching percentage, so
                    // one edit updates both views.
                    if (SetFloatPropertyValue((hp, v) => SetOffsetGap(hp, v), value.Value))
                    {
                        RaisePropertyChanged(() => OffsetGap);
                        // BeamOverlapPercentage is derived from the same data, so it must be
                        // refreshed too or the editor would show a stale percentage.
                        RaisePropertyChanged(() => BeamOverlapPercentage);
                    }
                }
                //EndOverride OffsetGap_Setter
            }
        }

        [Category("Pattern")]
        [DisplayName("Offset Style")]
        public object OffsetStyle
        {
            get
            {
                //BeginOverride OffsetStyle_Getter
                return GetEnumPropertyValue<HatchOffsetStyle>(hp => ((HatchPatternOffset)hp).OffsetStyle);
                //EndOverride OffsetStyle_Getter
            }
            set
            {
                //BeginOverride OffsetStyle_Setter
                if (value != null)
                {
                    // The boxed value is cast to HatchOffsetStyle inside the lambda, so it must
                    // hold that enum type.
                    if (SetEnumPropertyValue((hp, v) => ((HatchPatternOffset)hp).OffsetStyle = (HatchOffsetStyle)v, value))
                    {
                        RaisePropertyChanged(() => OffsetStyle);
                    }
                }
                //EndOverride OffsetStyle_Setter
            }
        }

        //PropertyOverride Property3 OverlapPercentage
        [Category("Pattern")]
        [DisplayName("Beam Overlap Percentage")]
        public float? BeamOverlapPercentage
        {
            // Reads through GetPercentageGap, which falls back to converting the absolute gap when
            // no gap properties are registered.
            get
            {
                //BeginOverride OverlapPercentage_Getter
                return GetFloatPropertyValue(hp => GetPercentageGap(hp));
                //EndOverride OverlapPercentage_Getter
            }
            set
            {
                //BeginOverride OverlapPercentage_Setter
                if (value.HasValue)
                {
                    // The input is treated as a percentage and converted to an absolute gap. For
                    // example, setting 20 stores 20 in the gap properties and writes
                    // GetAbsoluteGap(BeamWidth, 20) into OffsetGap.
                    if (SetFloatPropertyValue((hp, v) => SetAbsoluteStartingGap(hp, v), value.Value))
                    {
                        // Both properties are raised because the setter changed the absolute field
                        // as well as the percentage.
                        RaisePropertyChanged(() => OffsetGap);
                        RaisePropertyChanged(() => BeamOverlapPercentage);
                    }
                }
                //EndOverride OverlapPercentage_Setter
            }
        }
        //EndPropertyOverride OverlapPercentage

        //PropertyOverride Property3 OverlapHatchGapMode
        [Category("Pattern")]
        [DisplayName("Offset Hatch Gap Mode")]
        public object OffsetHatchGapMode
        {
            // Without registered gap properties this reports Absolute, since GetHatchGapMode
            // starts from that default.
            get
            {
                //BeginOverride OverlapHatchGapMode_Getter
                return GetEnumPropertyValue<HatchGapMode>(hp => GetHatchGapMode(hp));
                //EndOverride OverlapHatchGapMode_Getter
            }
            set
            {
                //BeginOverride OverlapHatchGapMode_Setter
                if (value != null)
                {
                    // Set_HatchGapMode may create and register the extender's gap properties the
                    // first time a mode is chosen.
                    if (SetEnumPropertyValue((hp, v) => Set_HatchGapMode(hp, (HatchGapMode)v), value))
                    {
                        RaisePropertyChanged(() => OffsetHatchGapMode);
                    }
                }
                //EndOverride OverlapHatchGapMode_Setter
            }
        }
        //EndPropertyOverride OverlapHatchGapMode

        [Category("Pattern")]
        [DisplayName("Apply Smoothing")]
        public bool? ApplySmoothing
        {
            get
            {
                //BeginOverride ApplySmoothing_Getter
                return GetBoolPropertyValue(hp => ((HatchPatternOffset)hp).ApplySmoothing);
                //EndOverride ApplySmoothing_Getter
            }
            // Unlike the numeric and enum setters, the value is passed on without a HasValue
            // check.
            set
            {
                //BeginOverride ApplySmoothing_Setter
                if (SetBoolPropertyValue((hp, v) => ((HatchPatternOffset)hp).ApplySmoothing = v, value))
                {
                    RaisePropertyChanged(() => ApplySmoothing);
                }
                //EndOverride ApplySmoothing_Setter
            }
        }

        [Category("Pattern")]
        [DisplayName("Enable Random Starting Locations")]
        public bool? RandomStartLocation
        {
            get
            {
                //BeginOverride RandomStartLocation_Getter
                return GetBoolPropertyValue(hp => ((HatchPatternOffset)hp).EnableRandomStartings);
                //EndOverride RandomStartLocation_Getter
            }
            set
            {
                //BeginOverride RandomStartLocation_Setter
                if (SetBoolPropertyValue((hp, v) => ((HatchPatternOffset)hp).EnableRandomStartings = v, value))
                {
                    RaisePropertyChanged(() => RandomStartLocation);
                }
                //EndOverride RandomStartLocation_Setter
            }
        }

        [Category("Pattern")]
        [DisplayName("Individual Line Repeat Count")]
        public int? IndividualLineRepeatCount
        {
            get
            {
                //BeginOverride IndividualLineRepeatCount_Getter
                return GetIntPropertyValue(hp => ((HatchPatternOffset)hp).IndividualHatchLineRepeatCount);
                //EndOverride IndividualLineRepeatCount_Getter
            }
            set
            {
                //BeginOverride IndividualLineRepeatCount_Setter
                if (value.HasValue)
                {
                    // Only set when a value is present, so an empty entry leaves the repeat count
                    // unchanged.
                    if (SetIntPropertyValue((hp, v) => ((HatchPatternOffset)hp).IndividualHatchLineRepeatCount = v, value.Value))
                    {
                        RaisePropertyChanged(() => IndividualLineRepeatCount);
                    }
                }
                //EndOverride IndividualLineRepeatCount_Setter
            }
        }

        /// <summary>
        /// Always true, marking this view model as one that edits a hatch pattern.
        /// </summary>
        public override bool IsPatternType
        {
            get
            {
                //BeginOverride IsPatternType_Getter
                return true;
                //EndOverride IsPatternType_Getter
            }
        }

        public override string HatchPatternName
        {
            // The display name comes from a static member rather than a literal.
            get
            {
                //BeginOverride HatchPatternName_Getter
                return global::A.VPK.HatchPattern_OffsetHatch;
                //EndOverride HatchPatternName_Getter
            }
        }

        /// <summary>
        /// Only defers to the base class, so nothing offset-specific is prepared here.
        /// </summary>
        public override void Initialize()
        {
            //BeginOverride Initialize
            base.Initialize();
            //EndOverride Initialize
        }

        //BeginAdditionalFile
        private float GetOffsetGap(HatchPattern hatchPattern)
        {
            // The raw field is the answer unless percentage-mode gap properties override it below.
            float offsetGap = ((HatchPatternOffset)hatchPattern).OffsetGap;

            //Special handling of ability to get percentage value from auxilary hatch gap properties extension
            if (hatchPattern.Extender != null)
            {
                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                    // In Percentage mode the stored overlap percentage is treated as the source,
                    // and the absolute gap is recomputed from it and the beam width.
                    if (gapProperties.GapMode == HatchGapMode.Percentage)
                    {
                        offsetGap = HatchSupportiveFunctions.GetAbsoluteGap(HatchPropertyHelper.BeamWidth, gapProperties.BeamOverlapPercentage);
                    }
                }
            }

            return offsetGap;
        }

        /// <summary>
        /// Takes an absolute gap, stores it on the pattern, and mirrors it as a percentage in any
        /// registered gap properties.
        /// </summary>
        private void SetOffsetGap(HatchPattern hatchPattern, float offsetGap)
        {
            // absGapPercentage holds the absolute gap as given, and absGapValue holds its
            // conversion to a percentage of the beam width.
            float absGapPercentage = offsetGap;
            float absGapValue = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, absGapPercentage);
            ((HatchPatternOffset)hatchPattern).OffsetGap = absGapPercentage;

            if (hatchPattern.Extender != null)
            {
                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);

                    // The percentage conversion is what goes into BeamOverlapPercentage, so the
                    // two views stay consistent.
                    gapProperties.BeamOverlapPercentage = absGapValue;

                    // Writes the gap properties back to the extender so the change is kept.
                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, gapProperties);
                }
            }
        }

        /// <summary>
        /// Picks where the percentage comes from: converted from OffsetGap when there is no
        /// extender, when gap properties are unregistered, or in Percentage mode, and otherwise the
        /// stored BeamOverlapPercentage.
        /// </summary>
        private float GetPercentageGap(HatchPattern hp)
        {
            HatchPatternOffset hatchPattern = (HatchPatternOffset)hp;
            // Every branch below assigns this, so the -1 start value is never returned.
            float absGapPercentage = -1;

            //Special handling of ability to get percentage value from auxilary hatch gap properties
            if (hatchPattern.Extender != null)
            {
                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);

                    if (gapProperties.GapMode == HatchGapMode.Percentage)
                    {
                        absGapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, hatchPattern.OffsetGap);
                    }
                    else
                    {
                        // Outside Percentage mode the stored percentage is returned as it is,
                        // without consulting OffsetGap.
                        absGapPercentage = gapProperties.BeamOverlapPercentage;
                    }
                }
                else
                {
                    absGapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, hatchPattern.OffsetGap);
                }
            }
            else
            {
                absGapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, hatchPattern.OffsetGap); 
            }

            return absGapPercentage;
        }

        /// <summary>
        /// The inverse of SetOffsetGap: takes a percentage, writes its absolute conversion to
        /// OffsetGap, and keeps the percentage in the gap properties.
        /// </summary>
        private void SetAbsoluteStartingGap(HatchPattern hatchPattern, float percentageGap)
        {
            float absGapPercentage = percentageGap;
            // Conversion uses the current BeamWidth, so the same percentage gives a different
            // absolute gap if the beam width changes.
            float absGapValue = HatchSupportiveFunctions.GetAbsoluteGap(HatchPropertyHelper.BeamWidth, absGapPercentage);
            ((HatchPatternOffset)hatchPattern).OffsetGap = absGapValue;

            //Special handling of ability to get percentage value from auxilary hatch gap properties
            if (hatchPattern.Extender != null)
            {
                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);

                    // The percentage as entered is stored rather than recomputed from the absolute
                    // gap.
                    gapProperties.BeamOverlapPercentage = absGapPercentage;

                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, gapProperties);
                }
            }
        }

        /// <summary>
        /// Returns the mode held in registered gap properties, or Absolute when there is no
        /// extender or no registration.
        /// </summary>
        private HatchGapMode GetHatchGapMode(HatchPattern hp)
        {
            HatchGapMode mode = HatchGapMode.Absolute;
            //Special handling of ability to get percentage value from auxilary hatch gap properties
            if (hp.Extender!= null)
            {
                if (hp.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hp.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);

                    mode = gapProperties.GapMode;

                    hp.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, gapProperties);
                }
            }

            return mode;
        }

        /// <summary>
        /// Changes the gap mode. When gap properties are not registered yet, it prepares and
        /// registers them instead.
        /// </summary>
        private void Set_HatchGapMode(HatchPattern hp, HatchGapMode mode)
        {
            HatchPatternOffset hatchPattern = (HatchPatternOffset)hp;

            if (hatchPattern.Extender !=  null)
            {
                if (hatchPattern.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                {
                    HatchPatternGapProperties gapProperties = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);

                    // While leaving Percentage mode, the percentage is refreshed from the current
                    // absolute gap, so the value kept for the next mode matches what was in
                    // effect.
                    if (gapProperties.GapMode == HatchGapMode.Percentage)
                    {
                        gapProperties.BeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, hatchPattern.OffsetGap);
                    }

                    // The mode is assigned after the refresh, because the refresh test depends on
                    // the old mode.
                    gapProperties.GapMode = mode;

                    // Writes the updated gap properties back before returning, so the registration
                    // path below runs only for patterns without registered gap properties.
                    hatchPattern.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, gapProperties);
                    return;
                }
            }

            // This point is reached when there is no extender or the gap properties are not
            // registered on it; an extender is created only when none exists yet, so other
            // properties held on an existing extender are kept.
            if (hatchPattern.Extender == null) hatchPattern.Extender = new PropertyExtender();

            // The gap properties come from the extender before they are registered, and only
            // their overlap percentage is set here, taken from the current absolute offset gap.
            HatchPatternGapProperties gp = hatchPattern.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
            gp.BeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, hatchPattern.OffsetGap);
            // Registration is the step that makes IsPropertyRegistered true, so later calls take
            // the branches above.
            hatchPattern.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, gp);
        }
        //EndAdditionalFile
    }
}
