namespace ScanMaster.Automation.ViewModels
{
    using System;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// View model for defining configuration that describes the intended scan area.
    /// </summary>
    internal class ScanAreaViewModel : PropertyStoreViewModelBase
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether to reorigin into the galvo's command space.
        /// </summary>
        public bool ReOriginIntoGalvoCommandSpace
        {
            get
            {
                try
                {
                    // The value is read from the property store, keyed by this property through
                    // the expression. What an unset entry returns depends on GetFromStore.
                    return this.GetFromStore(() => this.ReOriginIntoGalvoCommandSpace);
                }
                catch (Exception ex)
                {
                    ex.Log(this);
                    throw;
                }
            }

            set
            {
                try
                {
                    // Written under the same expression key that the getter reads, so both
                    // accessors must keep using this property.
                    this.SetToStore(() => this.ReOriginIntoGalvoCommandSpace, value);
                }
                catch (Exception ex)
                {
                    ex.Log(this, value);
                    throw;
                }
            }
        }

        #endregion
    }
}
