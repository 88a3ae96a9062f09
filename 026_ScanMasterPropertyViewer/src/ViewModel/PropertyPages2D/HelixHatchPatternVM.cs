/*
 * Exposes the settings of a helix hatch pattern to a property page as bindable properties. Each
 * property is read and written through the base view model's typed get/set helpers, which receive
 * a lambda acting on the pattern cast to HatchPatternHelix. The helix gap is held in two forms: an
 * absolute HelixGap on the pattern, and a BeamOverlapPercentage in the HatchPatternGapProperties
 * stored on the pattern's Extender under ExtendedPropertyNames.HatchPatternGap. The two forms are
 * converted into each other against HatchPropertyHelper.BeamWidth. The gap mode in those extended
 * properties decides which form the getters read, so both gap setters write both forms and notify
 * both properties.
 */
using System.Windows;
using Ixtador.Framework.Hatch;
using ScanMaster.Data;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Util;
using DevComponents.DotNetBar;
using Ixtador.Framework;
using System.Windows.Controls;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// 以螺旋为图案的填充
    /// </summary>
    public class HelixHatchPatternVM : HatchPatternVM
    {
        /// <summary>
        /// 角落的样式
        /// </summary>
        public object CornerStyle
        {
            get
            {
                // The enum value comes back from the base helper's generic read and is exposed as
                // object so the page can bind to it directly.
                return GetEnumPropertyValue<HatchCornerStyle>((p) =>
                {
                    return (p as HatchPatternHelix).CornerStyle;
                });
            }
            set
            {
                // A null from the binding is ignored: the pattern is left unchanged and no
                // notification is raised.
                if (value == null) return;
                var result = SetEnumPropertyValue((p, q) =>
                {
                    (p as HatchPatternHelix).CornerStyle = (HatchCornerStyle)q;
                }, value);
                // Change notification is raised only when the base helper reports a result of
                // true.
                if (result) 
                {
                    RaisePropertyChanged(() => CornerStyle);
                }
            }
        }

        /// <summary>
        /// 螺旋间距
        /// </summary>
        public float? HelixGap
        {
            get
            {
                return GetFloatPropertyValue((p) =>
                {   
                    // The stored absolute gap is the default result. It is replaced only when the
                    // extender has gap properties registered and their mode is Percentage; then
                    // the gap is rebuilt from the stored overlap percentage and the beam width.
                    var gap = (p as HatchPatternHelix).HelixGap;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            if (hatchGapProp.GapMode == HatchGapMode.Percentage)
                            {
                                gap = HatchSupportiveFunctions.GetAbsoluteGap(HatchPropertyHelper.BeamWidth, hatchGapProp.BeamOverlapPercentage);
                            }
                        }
                    }
                    return gap;
                });
            }
            set
            {
                if (value == null) return;
                var result = SetFloatPropertyValue((p, q) =>
                {
                    // Here q is the absolute gap the user entered. It is stored on HelixGap
                    // unchanged, and its percentage form, computed against BeamWidth, is copied
                    // into the extended gap properties when they are registered.
                    var gapPercentage = q;
                    var gap = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, gapPercentage);
                    (p as HatchPatternHelix).HelixGap = gapPercentage;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            hatchGapProp.BeamOverlapPercentage = gap;
                            // After the edit, the gap properties are written back under the same
                            // key with SetProperty.
                            p.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, hatchGapProp);
                        }
                    }
                }, (float)value);
                if (result)
                {
                    // Both gap properties are notified, because one write changes both the
                    // absolute and the percentage form.
                    RaisePropertyChanged(() => HelixGap);
                    RaisePropertyChanged(() => BeamOverlapPercentage);
                }

            }
        }
        /// <summary>
        /// 螺旋样式
        /// </summary>
        public object HelixStyle
        {
            get
            {
                return GetEnumPropertyValue<Ixtador.Framework.Hatch.HelixStyle>((p) =>
                {
                    return (p as HatchPatternHelix).HelixStyle;
                });
            }
            set
            {
                if (value == null) return;
                var result = SetEnumPropertyValue((p, q) =>
                {
                    (p as HatchPatternHelix).HelixStyle = (Ixtador.Framework.Hatch.HelixStyle)q;
                }, value);
                if (result)
                {
                    RaisePropertyChanged(() => HelixStyle);
                }
            }
        }
        /// <summary>
        /// 光束重叠比例
        /// </summary>
        public float? BeamOverlapPercentage
        {
            get
            {
                return GetFloatPropertyValue((p) =>
                {
                    var ele = p as HatchPatternHelix;
                    // The value starts at 0, but every branch below assigns it.
                    var gapPercentage = 0.0f;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            // In Percentage mode the percentage is derived from the stored
                            // HelixGap. In any other registered mode the stored
                            // BeamOverlapPercentage is returned as is.
                            if (hatchGapProp.GapMode == HatchGapMode.Percentage)
                            {
                                gapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, ele.HelixGap);
                            }
                            else
                            {
                                gapPercentage = hatchGapProp.BeamOverlapPercentage;
                            }
                        }
                        else
                        {
                            // When the extender exists but has no gap properties registered, the
                            // percentage is derived from HelixGap, the same as when there is no
                            // extender.
                            gapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, ele.HelixGap);
                        }
                    }
                    else
                    {
                        gapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, ele.HelixGap);
                    }
                    return gapPercentage;
                });
            }
            set
            {
                if (value == null) return;
                var result = SetFloatPropertyValue((p, q) =>
                {
                    var gap = q;
                    // Here q is a percentage. GetAbsoluteGap turns it into the absolute gap stored
                    // on HelixGap, and q itself is stored unchanged as BeamOverlapPercentage.
                    var gapPercentage = HatchSupportiveFunctions.GetAbsoluteGap(HatchPropertyHelper.BeamWidth, gap);
                    (p as HatchPatternHelix).HelixGap = gapPercentage;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            hatchGapProp.BeamOverlapPercentage = q;
                            p.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, hatchGapProp);
                        }
                    }
                }, (float)value);
                if (result)
                {
                    // Both forms changed, so both properties are notified, the same as in the
                    // HelixGap setter.
                    RaisePropertyChanged(() => HelixGap);
                    RaisePropertyChanged(() => BeamOverlapPercentage);
                }

            }
        }

        /// <summary>
        /// 间距模式
        /// </summary>
        public object HelixHatchGapMode
        {
            get
            {
                return GetEnumPropertyValue<HatchGapMode>((p) =>
                {
                    // Percentage is reported when the pattern has no extender or no registered gap
                    // properties.
                    var gapMode = HatchGapMode.Percentage;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            gapMode = hatchGapProp.GapMode;
                            p.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, hatchGapProp);
                        }
                    }
                    return gapMode;
                });
            }
            set
            {
                if (value == null) return;
                var result = SetEnumPropertyValue((p, q) =>
                {
                    var ele = p as HatchPatternHelix;
                    if (p.Extender != null)
                    {
                        if (p.Extender.IsPropertyRegistered(ExtendedPropertyNames.HatchPatternGap))
                        {
                            var hatchGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                            // While the current mode is still Percentage, the stored percentage is
                            // refreshed from the current HelixGap before the new mode is written.
                            if (hatchGapProp.GapMode == HatchGapMode.Percentage)
                            {
                                hatchGapProp.BeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, ele.HelixGap);
                            }
                            hatchGapProp.GapMode = (HatchGapMode)q;
                            p.Extender.SetProperty(ExtendedPropertyNames.HatchPatternGap, hatchGapProp);
                            // Returning here skips the registration path below, which is only for
                            // patterns that lack registered gap properties.
                            return;
                        }
                    }
                    // Reached only when there is no extender or no registered gap properties; an
                    // extender is created only when none exists yet.
                    if (p.Extender == null) p.Extender = new Ixtador.Framework.Shapes.PropertyExtender();
                    // The new gap properties get the chosen mode and a percentage derived from the
                    // current HelixGap. They are then registered so that later reads through
                    // IsPropertyRegistered find them.
                    var newGapProp = p.Extender.GetProperty<HatchPatternGapProperties>(ExtendedPropertyNames.HatchPatternGap);
                    newGapProp.GapMode = (HatchGapMode)q;
                    newGapProp.BeamOverlapPercentage = HatchSupportiveFunctions.GetPercentageGap(HatchPropertyHelper.BeamWidth, ele.HelixGap);
                    p.Extender.RegisterProperty(ExtendedPropertyNames.HatchPatternGap, newGapProp);
                }, (HatchGapMode)value);
                // Only the mode is notified; HelixGap and BeamOverlapPercentage are not raised
                // again by this setter.
                if (result)
                {
                    RaisePropertyChanged(() => HelixHatchGapMode);
                }

            }
        }

        /// <summary>
        /// 应用平滑
        /// </summary>
        public bool? ApplySmoothing
        {
            get
            {
                return GetBoolPropertyValue((p) =>
                {
                    // Reads the pattern's ApplySmoothing flag; the bool? type lets the base helper
                    // return its combined result for the page.
                    return (p as HatchPatternHelix).ApplySmoothing;
                });
            }
            set
            {
                // The value is passed to the helper as given, with no null check before the call.
                var result = SetBoolPropertyValue((p, q) =>
                {
                    (p as HatchPatternHelix).ApplySmoothing = q;
                }, value);
                if (result)
                {
                    RaisePropertyChanged(() => ApplySmoothing);
                }
            }
        }
        /// <summary>
        /// 单独分割线的重复次数
        /// </summary>
        public int? IndividualLineRepeatCount
        {
            get
            {
                return GetIntPropertyValue((p) =>
                {
                    // The view model property IndividualLineRepeatCount maps onto the pattern's
                    // IndividualHatchLineRepeatCount.
                    return (p as HatchPatternHelix).IndividualHatchLineRepeatCount;
                });
            }
            set
            {
                // A null entry is ignored; otherwise the value is unwrapped to int before it
                // reaches the helper.
                if (value == null) return;
                var result = SetIntPropertyValue((p, q) =>
                {
                    (p as HatchPatternHelix).IndividualHatchLineRepeatCount = q;
                }, (int)value);
                if (result)
                {
                    RaisePropertyChanged(() => IndividualLineRepeatCount);
                }
            }
        }

        /// <summary>
        /// 是否是螺旋填充
        /// </summary>
        public override bool IsPatternType
        {
            get
            {
                // Always true for this view model.
                return true;
            }
        }

        /// <summary>
        /// 图案名称
        /// </summary>
        public override string HatchPatternName
        {
            get
            {
                return global::A.VPK.HatchPattern_HelixHatch;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Initialize()
        {
            // No setup is added beyond the base initialization.
            base.Initialize();
        }
    }
}
