/*
 * Holds the settings of a canvas dialog (ICanvasDialog) and derives DPI from its resolution.
 * Resolution, serpentine order, start position, progress and the add-as-new-image choice are kept
 * in the property store inherited from PropertyStoreViewModelBase. The constructor seeds the
 * defaults, and ExecuteOperationCommand routes to the private Execute and CanExecute methods.
 * Progress state is shared through ProgressValue and the _performingPeakFind flag, and the
 * progress helpers raise change notifications for both, moving onto the application dispatcher
 * when called off the UI thread. Most members log any exception with Trace.TraceError and rethrow
 * with a bare throw, which keeps the original stack trace.
 */
using ScanMaster.Misc;
using System;
using System.Linq;
using ScanMasterDesigner.Framework;
using System.Diagnostics;
using ScanMaster.Acquire;
using ScanMaster.Acquire.APIs;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Forms.Cad;
using System.Windows;
using System.Windows.Threading;

namespace ScanMaster.CadForms
{
    public partial class PercOptimizerVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        #region Public Events:
        public event EventHandler ValueEntered;
        public event EventHandler Terminated;
        #endregion


        /// <summary>
        ///  DPI: I am not sure whether DPI is related to Imaging resolution. So, I'll keep this logic here.
        /// </summary>
        public float DPI
        {
            get
            {
                try
                {
                    // DPI works out to 5000 divided by Resolution: a Resolution of 50 gives 100 /
                    // 1 = 100, and 25 gives 100 / 0.5 = 200. Because this is float arithmetic, a
                    // Resolution of 0 yields positive infinity rather than an exception.
                    return 100.0f / (this.Resolution / 50.0f);    // Calculate from resolution
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
        }


        public PercOptimizerVM()
        {
            // The starting Resolution is Percussion.DefaultResolution divided by PERCLIMIT. DPI is
            // derived from Resolution, so it follows both values.
            float PERCLIMIT = this.PERCLIMIT;
            this.Resolution = ScanMaster.Acquire.APIs.Percussion.DefaultResolution / PERCLIMIT;

            // The defaults are an automatic start position, serpentine order on and AddAsNewImage
            // on. Only the last two of these setters also raise PropertyChanged themselves.
            this.StartPositionType = ScanMaster.Misc.PercPositionStyle.Auto;
            this.IsSerpentineEnabled = true;
            this.AddAsNewImage = true;
        }

        #region Public Properties:

        public float Resolution
        {
            get
            {
                try
                {
                    // The value is read from the base class's property store, keyed by this
                    // property's expression. This setter raises no PropertyChanged itself, unlike
                    // the setter of IsSerpentineEnabled.
                    return this.GetFromStore(() => this.Resolution);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore(() => this.Resolution, value);
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
        }

        public Boolean IsSerpentineEnabled
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.IsSerpentineEnabled);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore(() => this.IsSerpentineEnabled, value);
                    // The notification comes after the store write, so listeners read the new
                    // value.
                    this.RaisePropertyChanged(() => this.IsSerpentineEnabled);
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
        }

        public PercPositionStyle StartPositionType
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.StartPositionType);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore(() => this.StartPositionType, value);
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
        }

        public float ProgressValue
        {
            get
            {
                try
                {
                    // This setter raises nothing itself. ResetProgress and the progress helpers
                    // raise the ProgressValue notification explicitly.
                    return this.GetFromStore(() => this.ProgressValue);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    this.SetToStore(() => this.ProgressValue, value);
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
        }

        public bool AddAsNewImage
        {
            set
            {
                try
                {
                    this.SetToStore(() => this.AddAsNewImage, value);
                    this.RaisePropertyChanged(() => this.AddAsNewImage);
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
            get
            {
                try
                {
                    return this.GetFromStore(() => this.AddAsNewImage);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// This is a constant that reports the dialog as CanvasDialogType.Others through
        /// ICanvasDialog; it is not kept in the property store.
        /// </summary>
        public CanvasDialogType DialogType { get { return CanvasDialogType.Others; } }

        public DelegateCommand ExecuteOperationCommand
        {
            get
            {
                try
                {
                    // Each read builds a new DelegateCommand with CanExecute as its predicate, so
                    // the command is enabled only while no run is flagged as in progress.
                    return new DelegateCommand(Execute, CanExecute);
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// This backing field lives outside the property store. Its setter raises no notification,
        /// so ResetProgress and the progress helpers raise IsPercExecutingInProgress after it
        /// changes.
        /// </summary>
        bool _performingPeakFind = false;
        public bool IsPercExecutingInProgress
        {
            get
            {
                try
                {
                    return this._performingPeakFind;
                }
                catch (Exception excp)
                {
                    Trace.TraceError(excp.ToString());
                    throw;
                }
            }
            set
            {
                try
                {
                    // This is a plain field write. CanExecute reads the flag to decide whether the
                    // command may run.
                    this._performingPeakFind = value;
                }
                catch (Exception excp)
                {
                    Trace.TraceError("Error: " + excp.ToString() + "  PropertyValue: " + value);
                    throw;
                }
            }
        }
        #endregion


        #region Event Integration

        public event EventHandler Closed;
        #endregion


        #region Private Methods:
        void OnCloseMe()
        {
            try
            {
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }
        void OnRunPercussion()
        {
            try
            {
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }
        #endregion


        #region Public Methods:

        private void OnProgressNotified()
        {
            try
            {
                // CheckAccess is true only on the dispatcher's own thread, where the notifications
                // can be raised directly. From any other thread, DispatcherInvokeDelegate is
                // queued asynchronously at Normal priority and raises them later on the UI thread.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    this.RaisePropertyChanged(() => this.IsPercExecutingInProgress);
                    this.RaisePropertyChanged(() => this.ProgressValue);
                }
                else
                {
                    var deleg = Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(DispatcherInvokeDelegate));
                }
                this.RaisePropertyChanged(() => this.IsPercExecutingInProgress);
                this.RaisePropertyChanged(() => this.ProgressValue);
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }

        private void NotifyProgressCompleted()
        {
            try
            {
                // Both notifications are raised on the calling thread, without the dispatcher
                // check that OnProgressNotified makes.
                this.RaisePropertyChanged(() => this.IsPercExecutingInProgress);
                this.RaisePropertyChanged(() => this.ProgressValue);
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }

        private void ResetProgress()
        {
            try
            {
                // The values are written before the notifications, so listeners read 0 and false.
                // The explicit raises are needed because neither setter raises one itself.
                this.ProgressValue = 0.0f;
                this.IsPercExecutingInProgress = false;
                this.RaisePropertyChanged(() => this.IsPercExecutingInProgress);
                this.RaisePropertyChanged(() => this.ProgressValue);
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }


        public void Initialize()
        {
            try
            {
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }

        private void Execute()
        {
            try
            {
                this.OnRunPercussion();
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }

        private bool CanExecute()
        {
            try
            {
                // This returns true only when no run is flagged; for example, after ResetProgress
                // clears the flag it returns true.
                bool executionStatus = this.IsPercExecutingInProgress == false;
                return executionStatus;
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }

        private void DispatcherInvokeDelegate()
        {
            try
            {
                // When queued by OnProgressNotified, this runs on the UI thread and raises the
                // same two notifications as the direct branch there.
                this.RaisePropertyChanged(() => this.IsPercExecutingInProgress);
                this.RaisePropertyChanged(() => this.ProgressValue);
            }
            catch (Exception excp)
            {
                Trace.TraceError(excp.ToString());
                throw;
            }
        }
        #endregion


    }
}
