using System;
using System.Linq;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// VM class for UI elements holding the value of a float laser parameter.
    /// </summary>
    internal class LaserPropertyUIFloatValue : LaserPropertyUIProperty<float>
    {
        #region Attributes

        /// <summary>
        /// True if a valid value has been set for this property.
        /// </summary>
        private bool _ValueValiditySet;

        /// <summary>
        /// Null until the first SetConfiguration after construction or InvalidateConfiguration; set
        /// back to null when a later configuration reports a different value.
        /// </summary>
        private Nullable<float> _Value;

        #endregion Attributes

        #region c'tors

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public LaserPropertyUIFloatValue() : base()
        {
        }
        #endregion c'tors

        #region Properties

        /// <summary>
        /// The value of the property
        /// </summary>
        public Nullable<float> Value
        {
            get { return _Value; }
            set
            {
                // Raises the change notification only on a real change, so assigning null twice in
                // a row notifies the binding once.
                if (!Nullable.Equals(value, _Value))
                {
                    _Value = value;
                    this.OnPropertyChanged(nameof(Value));
                }
            }
        }

        /// <summary>
        /// The minimum value of the property
        /// </summary>
        public float Min { get; set; }

        /// <summary>
        /// The maximum value of the property
        /// </summary>
        public float Max { get; set; }

        /// <summary>
        /// Indicates wether the property can be set to minimum value
        /// </summary>
        public bool CanSetMinimum { get; set; }

        /// <summary>
        /// Indicates whether the property can ve set to maximum value
        /// </summary>
        public bool CanSetMaximum { get; set; }

        #endregion Properties

        #region member functions

        /// <summary>
        /// sets the value and min max configuration of this property.
        /// </summary>
        /// <param name="config"></param>
        internal override void SetConfiguration(LaserPropertyUIConfig<float> config)
        {
            // Called first so the base class can apply its own part of the configuration before
            // the range and value are narrowed.
            base.SetConfiguration(config);
            // update min/max values
            if (this.Min < config.Min)
                this.Min = config.Min;
            // The range only ever narrows across configurations: Min takes the largest and Max the
            // smallest value seen. Example: configs with Min 0 and Min 5 leave Min at 5; a later
            // Min 2 does not lower it.
            if (this.Max > config.Max)
                this.Max = config.Max;

            // if this property can be set to extreme values but now it's lower
            // then further info from laser parameters is needed, the info is always true here because
            // before the first init no property can be false, but the binding triggers an undefined event.
            // It happens because the xaml UI needs some object properties to know whether the
            // controls has to be enabled or disabled and since this UI refers to the xml file
            // of laser parameters initally the properties are undefined.
            // Blocking this triggering is harder than accepting it.
            if (!config.CanSetMinimum)
                if (this.CanSetMinimum)
                    this.CanSetMinimum = false;
            // Permissions can only be revoked here; once any configuration forbids the maximum, it
            // stays false until InvalidateConfiguration sets it back to true.
            if (!config.CanSetMaximum)
                if (this.CanSetMaximum)
                    this.CanSetMaximum = false;
            // update value
            if (this._ValueValiditySet)
            {
                // Reached only for the second and later configurations; the first one already
                // fixed the value.
                Nullable<float> current = this.Value;
                float newValue = config.Value;
                // value must be changed
                if (!Nullable.Equals(current, newValue))
                {
                    // When configurations disagree the value becomes null rather than the newest
                    // value, so the control shows it as undefined. A matching value leaves it
                    // unchanged, and once it is null it stays null.
                    current = null; // to observe value changes
                    this.Value = current; // shows that the value is invalid now
                }
            }
            else
            {
                // The first configuration after a reset is taken as the value as it stands, and
                // later ones are only compared against it.
                this.Value = config.Value;
                this._ValueValiditySet = true;
            }
        }

        /// <summary>
        /// Resets the property so that cannot be used until SetConfiguration() is called next.
        /// </summary>
        internal override void InvalidateConfiguration()
        {
            base.InvalidateConfiguration();
            // Start from the widest range of the type so the first configuration's Min and Max
            // always narrow it.
            this.Min = float.MinValue;
            this.Max = float.MaxValue;
            // Cleared so the next SetConfiguration takes its value as it stands instead of
            // comparing it.
            this._ValueValiditySet = false;
            this.Value = null;
            // Start as allowed so that any configuration forbidding the extreme can switch it off.
            this.CanSetMinimum = true;
            this.CanSetMaximum = true;
        }
        #endregion member functions
    }

    /// <summary>
    /// VM class for UI elements holding the value of an integer laser parameter.
    /// </summary>
    internal class LaserPropertyUIIntValue : LaserPropertyUIProperty<int>
    {
        #region Attributes

        /// <summary>
        /// True if a valid value has been set for this property.
        /// </summary>
        private bool _ValueValiditySet;

        /// <summary>
        /// Same rules as the float property: null until the first configuration, null again when
        /// later configurations disagree.
        /// </summary>
        private Nullable<int> _Value;

        #endregion Attributes

        #region c'tors

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public LaserPropertyUIIntValue() : base()
        {
        }
        #endregion c'tors

        #region Properties

        /// <summary>
        /// The value of the property
        /// </summary>
        public Nullable<int> Value
        {
            get { return _Value; }
            set
            {
                if (!Nullable.Equals(value, _Value))
                {
                    _Value = value;
                    this.OnPropertyChanged(nameof(Value));
                }
            }
        }

        /// <summary>
        /// The minimum value of the property
        /// </summary>
        public int Min { get; set; }

        /// <summary>
        /// The maximum value of the property
        /// </summary>
        public int Max { get; set; }

        /// <summary>
        /// Indicates wether the property can be set to minimum value
        /// </summary>
        public bool CanSetMinimum { get; set; }

        /// <summary>
        /// Indicates whether the property can ve set to maximum value
        /// </summary>
        public bool CanSetMaximum { get; set; }

        #endregion Properties

        #region member functions

        /// <summary>
        /// sets the value and min max configuration of this property.
        /// </summary>
        /// <param name="config"></param>
        internal override void SetConfiguration(LaserPropertyUIConfig<int> config)
        {
            base.SetConfiguration(config);
            // update min/max values
            if (this.Min < config.Min)
                this.Min = config.Min;
            // As with the float property, Max keeps the smallest value seen and Min the largest.
            if (this.Max > config.Max)
                this.Max = config.Max;

            // Only true to false transitions happen here; true is restored solely by
            // InvalidateConfiguration.
            if (!config.CanSetMinimum)
                if (this.CanSetMinimum)
                    this.CanSetMinimum = false;
            if (!config.CanSetMaximum)
                if (this.CanSetMaximum)
                    this.CanSetMaximum = false;
            // update value
            if (this._ValueValiditySet)
            {
                Nullable<int> current = this.Value;
                int newValue = config.Value;
                // value must be changed
                if (!Nullable.Equals(current, newValue))
                {
                    // Disagreeing configurations turn the value into null, meaning undefined.
                    current = null; // to observe value changes
                    this.Value = current; // shows that the value is invalid now
                }
            }
            else
            {
                this.Value = config.Value;
                this._ValueValiditySet = true;
            }
        }

        /// <summary>
        /// Resets the property so that cannot be used until SetConfiguration() is called next.
        /// </summary>
        internal override void InvalidateConfiguration()
        {
            base.InvalidateConfiguration();
            // Widest int range, so the first configuration always narrows it.
            this.Min = int.MinValue;
            this.Max = int.MaxValue;
            this._ValueValiditySet = false;
            this.Value = null;
            this.CanSetMinimum = true;
            this.CanSetMaximum = true;
        }
        #endregion member functions
    }
}
