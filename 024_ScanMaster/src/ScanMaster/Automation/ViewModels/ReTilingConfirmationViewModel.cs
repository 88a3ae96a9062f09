/*
 * Asks the user to confirm re-tiling with a Yes/No dialog and reports the answer. The constructor
 * creates one dialog window and binds it to this view model. ShowMessageBox displays that window
 * through WindowHelper and then returns the stored result. The Yes and No commands write their
 * answer into the shared result field and then close the window. IsApplyDecisionToAll is only
 * stored here, for the caller to read afterward. Each accessor and method except the constructor
 * logs any exception with this instance and rethrows it.
 */
namespace ScanMaster.Automation.ViewModels
{
    using System;
    using System.Drawing;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using ScanMaster.Automation.Tiling;
    using ScanMasterDesigner.Framework.Wpf;

    /// <summary>
    /// View model for the confirmation dialog shown when tiling-defining parameters change.
    /// </summary>
    internal class ReTilingConfirmationViewModel : PropertyStoreViewModelBase
    {
        #region Fields
        /// <summary>
        /// Starts as None, but the constructor replaces it with No before the dialog can be shown.
        /// </summary>
        private System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.None;
        /// <summary>
        /// The single window this view model drives. It is created once in the constructor, shown
        /// by ShowMessageBox and closed by Close.
        /// </summary>
        private readonly ReTilingConfirmationDialog dialog;
        private bool isApplyDecisionToAll;
        #endregion

        #region Construction
        /// <summary>
        /// Initializes a new instance of the <see cref="ReTilingConfirmationViewModel"/> class.
        /// </summary>
        public ReTilingConfirmationViewModel()
        {
            // No is the default, so ShowMessageBox reports No if the window closes without either
            // command running.
            this.dialogResult = System.Windows.Forms.DialogResult.No;
            // Setting DataContext to this instance lets the dialog's bindings reach MessageIcon,
            // IsApplyDecisionToAll and the two commands.
            this.dialog = new ReTilingConfirmationDialog()
            {
                DataContext = this
            };
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the Image of the MessageBox
        /// </summary>
        public ImageSource MessageIcon
        {
            get
            {
                try
                {
                    // Asks for the 64 by 64 version of the system question icon. A new Icon and
                    // bitmap are built on every read of this property.
                    Icon icon = new Icon(SystemIcons.Question, 64, 64);
                    // Converts the GDI icon handle into a WPF BitmapSource. Int32Rect.Empty takes
                    // the whole icon, and the empty size options keep its own size.
                    return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                catch (Exception ex)
                {
                    ex.Log(this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user's choice should automatically be applied to all FOVs.
        /// </summary>
        public bool IsApplyDecisionToAll
        {
            get
            {
                try
                {
                    // A plain backing field, not the property store the base class provides. The
                    // setter raises no change notification.
                    return this.isApplyDecisionToAll;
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
                    this.isApplyDecisionToAll = value;
                }
                catch (Exception ex)
                {
                    ex.Log(this, value);
                    throw;
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Gets a <see cref="DelegateCommand"/> that sets the <see cref="System.Windows.Forms.DialogResult"/> to 
        /// Yes.
        /// </summary>
        public DelegateCommand YesCommand
        {
            get
            {
                try
                {
                    // Each read returns a new DelegateCommand that wraps YesClick.
                    return new DelegateCommand(this.YesClick);
                }
                catch (Exception ex)
                {
                    ex.Log(this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a <see cref="DelegateCommand"/> that sets the <see cref="System.Windows.Forms.DialogResult"/> to 
        /// No.
        /// </summary>
        public DelegateCommand NoCommand
        {
            get
            {
                try
                {
                    // Each read returns a new DelegateCommand that wraps NoClick.
                    return new DelegateCommand(this.NoClick);
                }
                catch (Exception ex)
                {
                    ex.Log(this);
                    throw;
                }
            }
        }
        #endregion

        #region Non-Public Methods
        private void Yes()
        {
            try
            {
                // The result is written before Close, so it is already set when ShowMessageBox
                // returns it after the dialog.
                this.dialogResult = System.Windows.Forms.DialogResult.Yes;
                this.Close();
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }

        private void YesClick()
        {
            try
            {
                this.Yes();
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }

        private void NoClick()
        {
            try
            {
                this.No();
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }

        /// <summary>
        /// Closes the <see cref="ReTilingConfirmationDialog"/>.
        /// </summary>
        private void Close()
        {
            try
            {
                // Closing the window ends the display that ShowMessageBox started.
                this.dialog.Close();
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }

        private void No()
        {
            try
            {
                // Writes No explicitly, so the No button gives the same result as the
                // constructor's default.
                this.dialogResult = System.Windows.Forms.DialogResult.No;
                this.Close();
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Shows the <see cref="ReTilingConfirmationDialog"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="System.Windows.Forms.DialogResult"/>.
        /// </returns>
        public System.Windows.Forms.DialogResult ShowMessageBox()
        {
            try
            {
                WindowHelper.ShowDialog(this.dialog);
                // Returns Yes if YesCommand ran, and otherwise No, from NoCommand or from the
                // constructor's default.
                return this.dialogResult;
            }
            catch (Exception ex)
            {
                ex.Log(this);
                throw;
            }
        }
        #endregion
    }
}
