using System;
using System.Linq;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// VM class for UI elements holding the value of a bool laser parameter.
    /// </summary>
    internal class LaserPropertyUIBoolValue : LaserPropertyUIProperty<bool>
    {
        #region Attributes

        /// <summary>
        /// Flag indicating whether this property is already set from the laser.
        /// </summary>
        private bool _ValueValiditySet;

        /// <summary>
        /// Null until the first configuration after a reset, and null again when later
        /// configurations report a different value.
        /// </summary>
        private Nullable<bool> _Value;
        #endregion Attributes

        #region c'tor

        /// <summary>
        /// Default c'tor.
        /// </summary>
        public LaserPropertyUIBoolValue(){ }
        #endregion c'tor

        #region Properties
        /// <summary>
        /// The value of the property
        /// </summary>
        public Nullable<bool> Value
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

        #endregion Properties

        #region member functions

        /// <summary>
        /// sets the value of this property.
        /// </summary>
        /// <param name="config"></param>
        internal override void SetConfiguration(LaserPropertyUIConfig<bool> config)
        {
            // No range or permissions for bool; only the value is merged.
            base.SetConfiguration(config);
            // update value
            if (this._ValueValiditySet)
            {
                Nullable<bool> current = this.Value;
                bool newValue = config.Value;
                // value must be changed
                if (!Nullable.Equals(current,newValue))
                { 
                    // A configuration that differs from the current value makes it null, showing
                    // the value as undefined.
                    current = null; // to observe value changes
                    this.Value = current; // shows that the value is invalid now
                }
            }
            else
            {
                // The first configuration after construction or a reset is taken as the value as
                // it stands.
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
            // Clearing the flag makes the next SetConfiguration take its value instead of
            // comparing it.
            this._ValueValiditySet = false;
            this.Value = null;
        }
        #endregion member functions
    }
}
