/*
 * Extends the button data with a collection of sub-buttons, a default index and a visibility flag.
 * RefreshButtonVM must be called before IsHorizontalButtonVisible is set for that set to raise
 * PropertyChanged and HorizontalButtonVisibilityChanged. Without that call, the new value is
 * stored silently.
 */
using System;
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
    public class MainButtonVM : ButtonVM
    {
        #region Private Variables
        private bool m_IsHorizontalButtonVisible;

        /// <summary>
        /// Set by RefreshButtonVM and cleared by the next IsHorizontalButtonVisible set, so each
        /// refresh allows one notification.
        /// </summary>
        private bool m_bIsAction;

        #endregion

        #region public Functions
        public MainButtonVM()
        {
            DefaultIndex=0;
            SubButtonItems = new Collection<ButtonVM>();
            // The flag is still false here, so this first set raises no notification.
            IsHorizontalButtonVisible = true;
        }

        #endregion

        #region Public Events
        public event EventHandler<EventArgs> HorizontalButtonVisibilityChanged;
        #endregion

        #region Public Variables

        public Collection<ButtonVM> SubButtonItems { get; private set; }

        public int DefaultIndex { get; set; }


        public bool IsHorizontalButtonVisible
        {
            get { return m_IsHorizontalButtonVisible; }
            set
            {
                m_IsHorizontalButtonVisible = value;
                if (m_bIsAction)
                {
                    m_bIsAction = false;
                    this.RaisePropertyChanged(() => IsHorizontalButtonVisible);

                    if (HorizontalButtonVisibilityChanged != null)
                    {
                        HorizontalButtonVisibilityChanged(this, new EventArgs());
                    }
                }
            }
        }

        public void RefreshButtonVM()
        {
            m_bIsAction = true;
        }
        #endregion
    }
}
