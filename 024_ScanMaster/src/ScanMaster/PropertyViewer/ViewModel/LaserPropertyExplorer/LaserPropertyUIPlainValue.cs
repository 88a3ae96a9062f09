using System;
using System.Collections.Generic;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// VM class for UI elements holding the value of a string, double, or enum value laser parameter.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class LaserPropertyUIPlainValue<T> : LaserPropertyUIProperty<T> where T : struct, IComparable
    {
        #region attributes

        /// <summary>
        /// True if a valid value has been set for this property.
        /// </summary>
        private bool _ValueValiditySet;

        /// <summary>
        /// Null means not yet configured, or configurations disagreed.
        /// </summary>
        private Nullable<T> _Value;

        /// <summary>
        /// The default comparer honours IEquatable&lt;T&gt; or Equals overrides of T.
        /// </summary>
        private System.Collections.Generic.EqualityComparer<T> Comparer = System.Collections.Generic.EqualityComparer<T>.Default;
        #endregion attributes

        #region c'tors

        public LaserPropertyUIPlainValue() : base()
        {
        }
        #endregion c'tors

        #region Properties

        /// <summary>
        /// The value of the property
        /// </summary>
        public Nullable<T> Value
        {
            get { return _Value; }
            set
            {
                // Notifies only on a real change, so repeated null assignments raise one
                // notification.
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
        internal override void SetConfiguration(LaserPropertyUIConfig<T> config)
        {
            base.SetConfiguration(config);
            // update value
            if (this._ValueValiditySet)
            {
                Nullable<T> current = this.Value;
                // Unlike the numeric and bool properties, a value that is already null skips the
                // comparison; the value stays undefined until InvalidateConfiguration.
                if (current.HasValue)
                {
                    // value must be changed
                    if (!Comparer.Equals(current.Value, config.Value))
                    {
                        // A mismatch against the current value marks it undefined.
                        current = null; // to observe value changes
                        this.Value = current; // shows that the value is invalid now
                    }
                }
            }
            else
            {
                // The first configuration after a reset is taken as the value as it stands.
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
            this._ValueValiditySet = false;
            // Null together with the cleared flag makes the property unusable until the next
            // SetConfiguration.
            this.Value = null;
        }
        #endregion member functions
    }
}
