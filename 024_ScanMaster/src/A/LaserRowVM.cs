/*
 * Defines view models for the rows of a laser settings panel, each row pairing a getter that reads
 * a LaserPropertyUIConfig from a LaserPropertiesVM with a setter that writes a value to a shape's
 * LaserProperties. Loading goes through AddValueFrom into a per-row LaserRowState, which raises no
 * notifications, so RaiseRowChanged must follow before bindings reread visibility, enablement,
 * value and, for numeric rows, limits. Edits never write that state: each Value setter hands the
 * new value and the row's setter to the panel's ApplyPropertyValue. The pulse waveform row also
 * keeps a lazily built list of choices and an error text computed from where the loaded value sits
 * in that list.
 */
using System;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    /// <summary>
    /// Pairs a predicate over a LaserPropertiesVM with two values. The caller evaluates Condition
    /// itself and picks TrueValue or FalseValue, as SwitchedNameFloatLaserRowVM does for its label.
    /// All three properties are set only in the constructor.
    /// </summary>
    internal class ConditionalValue<T0>
    {
        public ConditionalValue(Func<LaserPropertiesVM, bool> condition, T0 trueValue, T0 falseValue)
        {
            Condition = condition;
            TrueValue = trueValue;
            FalseValue = falseValue;
        }

        public Func<LaserPropertiesVM, bool> Condition { get; private set; }

        public T0 TrueValue { get; private set; }

        public T0 FalseValue { get; private set; }
    }

    /// <summary>
    /// Base for one row of the laser settings panel. AddValueFrom loads the row from the selection, ResetValue calls
    /// Reset on the row's data, and RaiseRowChanged raises change notifications so the view rereads the row.
    /// </summary>
    internal abstract class LaserRowVM : PropertyStoreViewModelBase
    {
        protected LaserRowVM()
        {
        }

        public abstract bool IsVisible { get; }

        public abstract bool IsEnabled { get; }

        /// <summary>
        /// Does nothing by default; in this code only PulseWaveformLaserRowVM overrides it, to
        /// rebuild its choice list and raise the properties that depend on it.
        /// </summary>
        internal virtual void RebuildChoices()
        {
        }

        internal abstract void RaiseRowChanged();

        internal abstract void ResetValue();

        internal abstract void AddValueFrom(LaserPropertiesVM source);
    }

    /// <summary>
    /// Row backed by a LaserRowState of value type T0; the struct constraint is what lets the
    /// subclasses expose their Value as T0?. The state object is created by each subclass
    /// constructor and passed in, and subclasses that need a typed view downcast it with as.
    /// </summary>
    internal abstract class LaserValueRowVM<T0> : LaserRowVM where T0 : struct
    {
        public LaserValueRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<T0>> getter, Action<IxtadorShape, LaserProperties, T0> setter, LaserRowState<T0> dataProperty)
        {
            LaserPropertiesVM = laserPropertiesVM;
            Name = name;
            Getter = getter;
            Setter = setter;
            DataProperty = dataProperty;
        }

        /// <summary>
        /// Reads one source's config for this row; AddValueFrom hands the result to
        /// DataProperty.Add.
        /// </summary>
        protected Func<LaserPropertiesVM, LaserPropertyUIConfig<T0>> Getter { get; private set; }

        /// <summary>
        /// Never invoked by the row; the Value setters pass it, with the new value, to
        /// LaserPropertiesVM.ApplyPropertyValue.
        /// </summary>
        protected Action<IxtadorShape, LaserProperties, T0> Setter { get; private set; }

        protected LaserRowState<T0> DataProperty { get; private set; }

        /// <summary>
        /// Typed LaserPropertiesPanelVM; it receives every edit through ApplyPropertyValue and
        /// supplies LaserSettings to the pulse waveform row.
        /// </summary>
        protected LaserPropertiesPanelVM LaserPropertiesVM { get; private set; }

        public string Name { get; protected set; }

        /// <summary>
        /// Assigned by whoever builds the row; nothing here sets or executes this or the two
        /// commands below.
        /// </summary>
        public DelegateCommand HelpCommand { get; set; }

        public DelegateCommand EditWobblePatternCommand { get; set; }

        public DelegateCommand ShowWobblePatternsCommand { get; set; }

        public override bool IsVisible
        {
            get
            {
                return this.DataProperty.IsVisible;
            }
        }

        public override bool IsEnabled
        {
            get
            {
                return this.DataProperty.IsEnabled;
            }
        }

        /// <summary>
        /// Reads the same DataProperty flag as IsEnabled.
        /// </summary>
        public bool CanEnableDisplayWobblePattern
        {
            get
            {
                return this.DataProperty.IsEnabled;
            }
        }

        /// <summary>
        /// Only loads the data. The view sees the change once RaiseRowChanged raises the notifications.
        /// </summary>
        internal override void AddValueFrom(LaserPropertiesVM source)
        {
            this.DataProperty.Add(this.Getter(source));
        }

        internal override void ResetValue()
        {
            this.DataProperty.Reset();
        }

        /// <summary>
        /// Raises only the two flags; every subclass except PulseWaveformLaserRowVM adds its Value
        /// notification, and the numeric rows their limits, after calling this.
        /// </summary>
        internal override void RaiseRowChanged()
        {
            base.RaisePropertyChanged<bool>(() => this.IsVisible);
            base.RaisePropertyChanged<bool>(() => this.IsEnabled);
        }
    }

    /// <summary>
    /// Yes/no row. An edited value is passed to the owning view model with the row's setter.
    /// </summary>
    internal class BoolLaserRowVM : LaserValueRowVM<bool>
    {
        public BoolLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> getter, Action<IxtadorShape, LaserProperties, bool> setter) : base(laserPropertiesVM, name, getter, setter, new BoolLaserRowState())
        {
            // The as cast cannot give null here, because this constructor has just passed a new
            // BoolLaserRowState to the base, which stores it as DataProperty.
            this.boolPropertyData = (DataProperty as BoolLaserRowState);
        }

        public bool? Value
        {
            get
            {
                return this.boolPropertyData.Value;
            }
            set
            {
                // This setter does not write DataProperty, so the getter shows the new value only
                // after the row is loaded again. The binding must pass a non-null value, since
                // Value on a null bool? throws InvalidOperationException.
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<bool?>(() => this.Value);
        }

        private BoolLaserRowState boolPropertyData;
    }

    internal class FloatLaserRowVM : LaserValueRowVM<float>
    {
        public FloatLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> getter, Action<IxtadorShape, LaserProperties, float> setter) : base(laserPropertiesVM, name, getter, setter, new FloatLaserRowState())
        {
            this.floatPropertyData = (DataProperty as FloatLaserRowState);
        }

        /// <summary>
        /// Min, Max and the two CanSet flags come from the loaded FloatLaserRowState and reach the
        /// view only through RaiseRowChanged.
        /// </summary>
        public float Min
        {
            get
            {
                return this.floatPropertyData.Min;
            }
        }

        public float Max
        {
            get
            {
                return this.floatPropertyData.Max;
            }
        }

        public bool CanSetMinimum
        {
            get
            {
                return this.floatPropertyData.CanSetMinimum;
            }
        }

        public bool CanSetMaximum
        {
            get
            {
                return this.floatPropertyData.CanSetMaximum;
            }
        }

        public float? Value
        {
            get
            {
                return this.floatPropertyData.Value;
            }
            set
            {
                // Same forwarding as BoolLaserRowVM.Value: the panel applies the edit and the row
                // state stays as loaded.
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<float?>(() => this.Value);
            base.RaisePropertyChanged<bool>(() => this.CanSetMaximum);
            base.RaisePropertyChanged<bool>(() => this.CanSetMinimum);
            base.RaisePropertyChanged<float>(() => this.Max);
            base.RaisePropertyChanged<float>(() => this.Min);
            // Name is raised as well, because SetName can rename the row.
            base.RaisePropertyChanged<string>(() => this.Name);
        }

        /// <summary>
        /// Changes only Name and raises nothing; the view shows the new label on the next
        /// RaiseRowChanged.
        /// </summary>
        public void SetName(string name)
        {
            this.Name = name;
        }

        private FloatLaserRowState floatPropertyData;
    }

    /// <summary>
    /// Float row whose label depends on the source: each load evaluates the condition and sets Name
    /// before the data itself is loaded.
    /// </summary>
    internal class SwitchedNameFloatLaserRowVM : FloatLaserRowVM
    {
        public SwitchedNameFloatLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<float>> getter, Action<IxtadorShape, LaserProperties, float> setter, ConditionalValue<string> nameCondition) : base(laserPropertiesVM, name, getter, setter)
        {
            this.nameCondition = nameCondition;
        }

        internal override void AddValueFrom(LaserPropertiesVM source)
        {
            // Each call overwrites Name, so when the row is loaded from two sources in turn the
            // later one decides. Example: the condition is true for the first source and false for
            // the second, leaving FalseValue as the label.
            if (this.nameCondition.Condition(source))
            {
                base.Name = this.nameCondition.TrueValue;
            }
            else
            {
                base.Name = this.nameCondition.FalseValue;
            }
            // Nothing is raised here, so the chosen name reaches the view only on RaiseRowChanged.
            base.AddValueFrom(source);
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<string>(() => this.Name);
        }

        private ConditionalValue<string> nameCondition;
    }

    /// <summary>
    /// Same pattern as FloatLaserRowVM with int limits; IntPropertyData is protected and Value
    /// virtual, so subclasses can reach the typed state and replace edit handling.
    /// </summary>
    internal class IntLaserRowVM : LaserValueRowVM<int>
    {
        public IntLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> getter, Action<IxtadorShape, LaserProperties, int> setter) : base(laserPropertiesVM, name, getter, setter, new IntLaserRowState())
        {
            this.IntPropertyData = (DataProperty as IntLaserRowState);
        }

        protected IntLaserRowState IntPropertyData { get; private set; }

        public int Min
        {
            get
            {
                return this.IntPropertyData.Min;
            }
        }

        public int Max
        {
            get
            {
                return this.IntPropertyData.Max;
            }
        }

        public bool CanSetMinimum
        {
            get
            {
                return this.IntPropertyData.CanSetMinimum;
            }
        }

        public bool CanSetMaximum
        {
            get
            {
                return this.IntPropertyData.CanSetMaximum;
            }
        }

        public virtual int? Value
        {
            get
            {
                return this.IntPropertyData.Value;
            }
            set
            {
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<int?>(() => this.Value);
            base.RaisePropertyChanged<bool>(() => this.CanSetMaximum);
            base.RaisePropertyChanged<bool>(() => this.CanSetMinimum);
            base.RaisePropertyChanged<int>(() => this.Max);
            base.RaisePropertyChanged<int>(() => this.Min);
        }
    }

    /// <summary>
    /// Int row presented as a choice list of pulse waveforms. It also stores the source's CW mode
    /// flag, which empties the error text and makes CWModePulseWaveform non-empty.
    /// </summary>
    internal class PulseWaveformLaserRowVM : LaserValueRowVM<int>
    {
        public PulseWaveformLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<int>> getter, Action<IxtadorShape, LaserProperties, int> setter) : base(laserPropertiesVM, name, getter, setter, new IntLaserRowState())
        {
            this.IntPropertyData = (DataProperty as IntLaserRowState);
        }

        /// <summary>
        /// Same object as DataProperty, typed IntLaserRowState so AddValueFrom can assign Value
        /// directly.
        /// </summary>
        private IntLaserRowState IntPropertyData { get; set; }

        /// <summary>
        /// Copied from the source's CWMode in AddValueFrom; false until the first load.
        /// </summary>
        private bool CWModeChecked { get; set; }

        public IEnumerable<KeyValuePair<int, string>> Choices
        {
            get
            {
                // Built on the first read, passing the still-null list and the panel's current
                // LaserSettings. IntChoiceValueError is raised afterwards because
                // GetChoiceValueError returns empty while the list is null, so its text can only
                // change once the list exists.
                if (this.pulseWaveforms == null)
                {
                    this.pulseWaveforms = LaserPropertyUtil.GetPulseWaveforms(this.pulseWaveforms, base.LaserPropertiesVM.LaserSettings, ROK.A(3200) != 0);
                    this.RaisePropertyChanged<string>(() => this.IntChoiceValueError);
                }
                // Later reads return the cached list until RebuildChoices replaces it.
                return this.pulseWaveforms;
            }
        }

        public int? Value
        {
            get
            {
                return this.IntPropertyData.Value;
            }
            set
            {
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        /// <summary>
        /// Empty unless the last load set CW mode; then it is the text form of the number returned
        /// by the call below.
        /// </summary>
        public string CWModePulseWaveform
        {
            get
            {
                int num = 0;
                if (this.CWModeChecked)
                {
                    num = ROK.A(3204);
                    return num.ToString();
                }
                return string.Empty;
            }
        }

        public string IntChoiceValueError
        {
            get
            {
                return this.GetChoiceValueError();
            }
        }

        /// <summary>
        /// The order matters: base.AddValueFrom loads the config first, then Value is assigned from
        /// the source's PulseWaveform, so that assignment is what Value returns afterwards.
        /// CWModeChecked is set before the notifications below, so CWModePulseWaveform and
        /// IntChoiceValueError are reread with the new mode.
        /// </summary>
        internal override void AddValueFrom(LaserPropertiesVM source)
        {
            base.AddValueFrom(source);
            this.IntPropertyData.Value = new int?(source.LaserPropertiesUIConfig.PulseWaveform.Value);
            this.CWModeChecked = source.LaserPropertiesUIConfig.CWMode.Value;
            // These are raised here rather than in RaiseRowChanged, because RaiseRowChanged only raises the base
            // notifications for this row.
            base.RaisePropertyChanged<int?>(() => this.Value);
            base.RaisePropertyChanged<string>(() => this.CWModePulseWaveform);
            base.RaisePropertyChanged<string>(() => this.IntChoiceValueError);
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
        }

        /// <summary>
        /// Rebuilds the list from the current LaserSettings, passing the old list, which is null if
        /// Choices was never read. Choices is then raised, together with the value and both texts
        /// shown beside it, so the view rereads them against the new list.
        /// </summary>
        internal override void RebuildChoices()
        {
            this.pulseWaveforms = LaserPropertyUtil.GetPulseWaveforms(this.pulseWaveforms, base.LaserPropertiesVM.LaserSettings, ROK.A(3208) != 0);
            base.RaisePropertyChanged<IEnumerable<KeyValuePair<int, string>>>(() => this.Choices);
            base.RaisePropertyChanged<int?>(() => this.Value);
            base.RaisePropertyChanged<string>(() => this.CWModePulseWaveform);
            base.RaisePropertyChanged<string>(() => this.IntChoiceValueError);
        }

        /// <summary>
        /// Returns empty in CW mode, when no value is loaded, or when the list is not built yet.
        /// Otherwise the message is set when the index of the first choice whose key equals Value
        /// is below the number returned by the call in the condition; FindIndex gives -1 when no
        /// key matches.
        /// </summary>
        private string GetChoiceValueError()
        {
            string result = string.Empty;
            if (this.CWModeChecked)
            {
                return result;
            }
            int? value = this.Value;
            if (value != null && null != this.pulseWaveforms && this.pulseWaveforms.FindIndex(new Predicate<KeyValuePair<int, string>>(this.MatchesValue)) < ROK.A(3212))
            {
                result = "Pulse Waveform has an invalid value";
            }
            return result;
        }

        /// <summary>
        /// Example: with Value null, GetValueOrDefault gives 0, so a choice with key 0 compares
        /// equal, but the null test makes the result false; with Value 5 only a key of 5 matches.
        /// </summary>
        private bool MatchesValue(KeyValuePair<int, string> choice)
        {
            int key = choice.Key;
            int? value = this.Value;
            return key == value.GetValueOrDefault() && value != null;
        }

        /// <summary>
        /// Null until Choices is first read or RebuildChoices runs.
        /// </summary>
        private List<KeyValuePair<int, string>> pulseWaveforms;
    }

    /// <summary>
    /// Velocity compensation mode row (its help command on the base). An edit is passed to the
    /// owning view model with the row's setter.
    /// </summary>
    internal class VelocityCompensationLaserRowVM : LaserValueRowVM<VelocityCompensationMode>
    {
        /// <summary>
        /// Uses a plain LaserRowState, so Value reads DataProperty directly with no downcast.
        /// </summary>
        public VelocityCompensationLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<VelocityCompensationMode>> getter, Action<IxtadorShape, LaserProperties, VelocityCompensationMode> setter) : base(laserPropertiesVM, name, getter, setter, new LaserRowState<VelocityCompensationMode>())
        {
        }

        public VelocityCompensationMode? Value
        {
            get
            {
                return this.DataProperty.Value;
            }
            set
            {
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<VelocityCompensationMode?>(() => this.Value);
        }
    }

    /// <summary>
    /// Wobble pattern type row (its edit command on the base).
    /// </summary>
    internal class WobblePatternTypeLaserRowVM : LaserValueRowVM<WobblePatternType>
    {
        /// <summary>
        /// Same pattern as the velocity compensation row: Value reads DataProperty, and edits go to
        /// the panel.
        /// </summary>
        public WobblePatternTypeLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<WobblePatternType>> getter, Action<IxtadorShape, LaserProperties, WobblePatternType> setter) : base(laserPropertiesVM, name, getter, setter, new LaserRowState<WobblePatternType>())
        {
        }

        public WobblePatternType? Value
        {
            get
            {
                return this.DataProperty.Value;
            }
            set
            {
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<WobblePatternType?>(() => this.Value);
        }
    }

    /// <summary>
    /// Enable wobble row (its show patterns command on the base); unlike BoolLaserRowVM its value is edited.
    /// </summary>
    internal class EnableWobbleLaserRowVM : LaserValueRowVM<bool>
    {
        /// <summary>
        /// Creates a BoolLaserRowState like BoolLaserRowVM but reads it through the base
        /// DataProperty, typed LaserRowState&lt;bool&gt;, so it keeps no typed field.
        /// </summary>
        public EnableWobbleLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<bool>> getter, Action<IxtadorShape, LaserProperties, bool> setter) : base(laserPropertiesVM, name, getter, setter, new BoolLaserRowState())
        {
        }

        public bool? Value
        {
            get
            {
                return this.DataProperty.Value;
            }
            set
            {
                // As in the other rows, a null value throws here, and the displayed value changes
                // only on the next load.
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<bool?>(() => this.Value);
        }
    }

    /// <summary>
    /// Circular wobble sub-type row.
    /// </summary>
    internal class CircularWobbleSubTypeLaserRowVM : LaserValueRowVM<CircularWobbleSubType>
    {
        /// <summary>
        /// Enum row with the same load and edit path as the wobble pattern type row.
        /// </summary>
        public CircularWobbleSubTypeLaserRowVM(LaserPropertiesPanelVM laserPropertiesVM, string name, Func<LaserPropertiesVM, LaserPropertyUIConfig<CircularWobbleSubType>> getter, Action<IxtadorShape, LaserProperties, CircularWobbleSubType> setter) : base(laserPropertiesVM, name, getter, setter, new LaserRowState<CircularWobbleSubType>())
        {
        }

        public CircularWobbleSubType? Value
        {
            get
            {
                return this.DataProperty.Value;
            }
            set
            {
                base.LaserPropertiesVM.ApplyPropertyValue(base.Setter, value.Value);
            }
        }

        internal override void RaiseRowChanged()
        {
            base.RaiseRowChanged();
            base.RaisePropertyChanged<CircularWobbleSubType?>(() => this.Value);
        }
    }
}
