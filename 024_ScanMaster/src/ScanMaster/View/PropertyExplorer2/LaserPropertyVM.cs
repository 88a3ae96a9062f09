/*
 * Builds view-model wrappers for laser property editors. Three editors pick one value from a list
 * (velocity compensation mode, wobble pattern, circular wobble subtype) and one exposes a
 * read-only boolean. Each subclass creates a new data object and hands it to the
 * LaserPropertyBaseProperty constructor, then casts DataProperty back to its own typed data.
 * Choice lists are built on first read and cached for the life of the instance. Values are read
 * from the data object, while enum writes go through LaserPropertiesVM.ApplySetter with the setter
 * delegate; the RaiseAllPropertyChanged overrides add the members that bound views must re-read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.App;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.View.PropertyExplorer2
{
    #region Velocity Compensation Mode

    /// <summary>
    /// Base class for laser properties whose value is picked from a list of choices.
    /// </summary>
    abstract class LaserPropertyEnumProperty<T> : LaserPropertyBaseProperty<T> where T : struct, IComparable
    {
        /// <summary>
        /// Pairs each enum value with its display text; views bind to this list, and each subclass
        /// decides its members and their order.
        /// </summary>
        public abstract IEnumerable<KeyValuePair<T, string>> Choices
        {
            get;
        }

        public LaserPropertyEnumProperty(LaserPropertyModel model, string propertyName, Func<LaserProperties, LaserPropertyUIConfig<T>> getConfig, Action<IxtadorShape, LaserProperties, T> setter, LaserPropertyEnumData<T> viewModel)
            : base(model, propertyName, getConfig, setter, viewModel)
        {
            // The `as` cast yields null unless DataProperty is a LaserPropertyEnumData<T>, and
            // reading Value would then throw; the typed viewModel parameter is what callers pass
            // to satisfy this.
            this.EnumPropertyData = this.DataProperty as LaserPropertyEnumData<T>;
        }

        private LaserPropertyEnumData<T> EnumPropertyData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public T? Value
        {
            get
            {
                return this.EnumPropertyData.Value;
            }
            set
            {
                // value.Value throws InvalidOperationException when null is assigned, so the
                // setter only accepts a non-null selection, which it forwards with the setter
                // delegate rather than storing it here.
                LaserPropertiesVM.ApplySetter<T>(Setter, value.Value);
            }
        }
    }

    /// <summary>
    /// Class LaserPropertyRoPropertyProperty.
    /// </summary>

    class LaserPropertyRoPropertyProperty : LaserPropertyEnumProperty<VelocityCompensationMode>
    {
        /// <summary>
        /// Stays null until Choices is first read, then holds the single list returned on every
        /// later read.
        /// </summary>
        private List<KeyValuePair<VelocityCompensationMode, string>> _choices;

        public LaserPropertyRoPropertyProperty(LaserPropertyModel model, string propertyName, Func<LaserProperties, LaserPropertyUIConfig<VelocityCompensationMode>> getConfig, Action<IxtadorShape, LaserProperties, VelocityCompensationMode> setter) : base(model, propertyName, getConfig, setter, new LaserPropertyEnumData<VelocityCompensationMode>())
        {
        }

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<VelocityCompensationMode, string>> Choices
        {
            get
            {
                // Built once per instance, so the order Disabled, DutyCycle, Frequency, Power is
                // fixed and the resource texts are read only on the first access.
                if (_choices == null)
                {
                    _choices = new List<KeyValuePair<VelocityCompensationMode, string>>();
                    _choices.Add(
                        new KeyValuePair<VelocityCompensationMode, string>(VelocityCompensationMode.Disabled, ScanMasterResources.VelocityCompensationMode_Disabled));
                    _choices.Add(
                        new KeyValuePair<VelocityCompensationMode, string>(VelocityCompensationMode.DutyCycle, ScanMasterResources.VelocityCompensationMode_DutyCycle));
                    _choices.Add(
                        new KeyValuePair<VelocityCompensationMode, string>(VelocityCompensationMode.Frequency, ScanMasterResources.VelocityCompensationMode_Frequency));
                    _choices.Add(new KeyValuePair<VelocityCompensationMode, string>(VelocityCompensationMode.Power, ScanMasterResources.VelocityCompensationMode_Power));
                }
                return _choices;
            }
        }

        /// <inheritdoc />
        internal override void RaiseAllPropertyChanged()
        {
            base.RaiseAllPropertyChanged();
            // Choices and Value are raised after the base notifications so a bound list and its
            // selected item both refresh.
            RaisePropertyChanged(() => Choices);
            RaisePropertyChanged(() => Value);
        }
    }

    class LaserPropertyRoPropertyWobblePattern : LaserPropertyEnumProperty<WobblePatternType>
    {
        private List<KeyValuePair<WobblePatternType, string>> _choices;

        public LaserPropertyRoPropertyWobblePattern(LaserPropertyModel model, string propertyName, Func<LaserProperties, LaserPropertyUIConfig<WobblePatternType>> getConfig,
            Action<IxtadorShape, LaserProperties, WobblePatternType> setter) : base(model, propertyName, getConfig, setter, new LaserPropertyEnumData<WobblePatternType>())
        {
        }

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<WobblePatternType, string>> Choices
        {
            get
            {
                // Same one-time build as the compensation list, with three entries in the order
                // Circular, Sinusoid, Triangular.
                if (_choices == null)
                {
                    _choices = new List<KeyValuePair<WobblePatternType, string>>();
                    _choices.Add(
                        new KeyValuePair<WobblePatternType, string>(WobblePatternType.Circular, ScanMasterResources.WobblePatternType_Circular));
                    _choices.Add(
                        new KeyValuePair<WobblePatternType, string>(WobblePatternType.Sinusoid, ScanMasterResources.WobblePatternType_Sinusoid));
                    _choices.Add(
                        new KeyValuePair<WobblePatternType, string>(WobblePatternType.Triangular, ScanMasterResources.WobblePatternType_Triangular));
                }
                return _choices;
            }
        }

        /// <inheritdoc />
        internal override void RaiseAllPropertyChanged()
        {
            base.RaiseAllPropertyChanged();
            RaisePropertyChanged(() => Choices);
            RaisePropertyChanged(() => Value);
        }
    }

    /// <summary>
    /// Boolean property with a getter only; the setter delegate is just handed to the base
    /// constructor.
    /// </summary>
    class LaserPropertyRoPropertyBool : LaserPropertyBaseProperty<bool>
    {
        private LaserPropertyRoViewModel EnumPropertyData
        {
            get;
            set;
        }

        public LaserPropertyRoPropertyBool(LaserPropertyModel model, string propertyName, Func<LaserProperties, LaserPropertyUIConfig<bool>> getConfig, Action<IxtadorShape, LaserProperties, bool> setter)
            : base(model, propertyName, getConfig, setter, new LaserPropertyRoViewModel())
        {
            // As with the enum properties, a DataProperty of another type leaves this null and
            // makes Value throw.
            this.EnumPropertyData = this.DataProperty as LaserPropertyRoViewModel;

        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public bool? Value
        {
            get
            {
                return this.EnumPropertyData.Value;
            }
        }

        /// <inheritdoc />
        internal override void RaiseAllPropertyChanged()
        {
            base.RaiseAllPropertyChanged();
            RaisePropertyChanged(() => Value);
            // CanEnableDisplayWobblePatterns is derived from Value and DataProperty.IsEnabled, so
            // it has to be re-raised whenever Value is.
            RaisePropertyChanged(() => CanEnableDisplayWobblePatterns);
        }

        public bool CanEnableDisplayWobblePatterns
        {
            get
            {
                // Comparing with true maps both null and false to false; for example Value null
                // with IsEnabled true gives false, and only Value true with IsEnabled true gives
                // true.
                bool wobblePattern = Value == true;
                return DataProperty.IsEnabled && wobblePattern;
            }
        }
    }


    class LaserPropertyRoPropertyCircularSubType : LaserPropertyEnumProperty<CircularWobbleSubType>
    {
        private List<KeyValuePair<CircularWobbleSubType, string>> _choices;

        public LaserPropertyRoPropertyCircularSubType(LaserPropertyModel model, string propertyName, Func<LaserProperties, LaserPropertyUIConfig<CircularWobbleSubType>> getConfig,
            Action<IxtadorShape, LaserProperties, CircularWobbleSubType> setter) : base(model, propertyName, getConfig, setter, new LaserPropertyEnumData<CircularWobbleSubType>())
        {
        }

        /// <inheritdoc />
        public override IEnumerable<KeyValuePair<CircularWobbleSubType, string>> Choices
        {
            get
            {
                if (_choices == null)
                {
                    _choices = new List<KeyValuePair<CircularWobbleSubType, string>>();
                    // Unlike the other lists, labels are not resource names but each subtype's
                    // maximum circular wobble frequency, cast to double and formatted as a hertz
                    // string; because the list is cached, a later change in those maxima is not
                    // shown.
                    _choices.Add(new KeyValuePair<CircularWobbleSubType, string>(CircularWobbleSubType.Current, DisplayFormatUtils.GetHertzString((double)WobbleConstraintProvider.CurrentCircularWobbleFrequencyMax)));
                    _choices.Add(new KeyValuePair<CircularWobbleSubType, string>(CircularWobbleSubType.AverageCurrent, DisplayFormatUtils.GetHertzString((double)WobbleConstraintProvider.AverageCurrentCircularWobbleFrequencyMax)));
                    _choices.Add(new KeyValuePair<CircularWobbleSubType, string>(CircularWobbleSubType.Legacy, DisplayFormatUtils.GetHertzString((double)WobbleConstraintProvider.LegacyCircularWobbleFrequencyMax)));
                }
                return _choices;
            }
        }

        /// <inheritdoc />
        internal override void RaiseAllPropertyChanged()
        {
            // Choices is raised even though the list never changes after it is built, so a view
            // bound after creation still receives it alongside Value.
            base.RaiseAllPropertyChanged();
            RaisePropertyChanged(() => Choices);
            RaisePropertyChanged(() => Value);
        }
    }

    #endregion
}
