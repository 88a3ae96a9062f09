namespace ScanMaster.CadForms
{
    using Ixtador.Forms.Cad;
    using Ixtador.Framework;
    using ScanMaster.Data.Shapes;
    using ScanMasterDesigner.Framework.Wpf;
    using System;

    /// <summary>
    /// Dialog model of the marking quality: the maximum segmentation error of the shapes it is
    /// shown for, the number of lines they are marked with at that error, and whether only the
    /// marking paths are shown. Edits are announced through ValueChanged unless SuspendUIEvents is
    /// set; Save announces ValueChangedAndSaved, Cancel Terminated.
    /// </summary>
    public class SegmentationErrorVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Largest maximum segmentation error the dialog takes, in inches.
        /// </summary>
        private const float MaximumInches = 0.4523508f;

        private SegmentationErrorView view;

        public event EventHandler Terminated;
        public event EventHandler ValueChanged;
        public event EventHandler ValueChangedAndSaved;
        public event EventHandler MarkingPathsVisibleStatusChanged;
        public event EventHandler Closed;

        /// <summary>
        /// The view is given its value, limit and line count before it is shown; the limit is the
        /// inch limit in the document's units.
        /// </summary>
        public SegmentationErrorVM(IActionReceiver actionReceiver, float value, Unit units, SegmentationErrorView view)
        {
            this.view = view;
            this.SuspendUIEvents = true;
            this.MaximumValue = Unit.ConvertToUnits(Unit.Inches, units, MaximumInches);
            this.CurrentValue = value;
            this.SuspendUIEvents = false;
        }

        /// <summary>
        /// The shapes' extended property that holds their maximum segmentation error.
        /// </summary>
        public static string MaximumCostGapProperty
        {
            get { return ExtendedPropertyNames.MaximumSegmentationErrorName; }
        }

        /// <summary>
        /// While set, value edits and the view's closing are not announced.
        /// </summary>
        public bool SuspendUIEvents { get; set; }

        public float MaximumValue
        {
            get { return GetFromStore<float>(() => this.MaximumValue); }
            set { SetToStore(() => this.MaximumValue, value); }
        }

        public float CurrentValue
        {
            get
            {
                return GetFromStore<float>(() => this.CurrentValue);
            }
            set
            {
                SetToStore(() => this.CurrentValue, value);
                RaisePropertyChanged(() => this.CurrentValue);
                if (!this.SuspendUIEvents && this.ValueChanged != null)
                {
                    this.ValueChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The number of lines the shapes are marked with; null when no shape is chosen.
        /// </summary>
        public int? LineCount
        {
            get
            {
                return GetFromStore<int?>(() => this.LineCount);
            }
            set
            {
                SetToStore(() => this.LineCount, value);
                RaisePropertyChanged(() => this.LineCount);
            }
        }

        public bool MarkingPathsOnly
        {
            get
            {
                return GetFromStore<bool>(() => this.MarkingPathsOnly);
            }
            set
            {
                SetToStore(() => this.MarkingPathsOnly, value);
                RaisePropertyChanged(() => this.MarkingPathsOnly);
                if (this.MarkingPathsVisibleStatusChanged != null)
                {
                    this.MarkingPathsVisibleStatusChanged(this, EventArgs.Empty);
                }
            }
        }

        public DelegateCommand SaveCommand
        {
            get { return new DelegateCommand(OnSave); }
        }

        public DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(OnCancel); }
        }

        public void UpdateValue(float value)
        {
            this.CurrentValue = value;
        }

        public void SetLineCount(int count)
        {
            this.LineCount = count;
        }

        public void ClearLineCount()
        {
            this.LineCount = null;
        }

        /// <summary>
        /// Shows the view modeless; its closing is announced through Closed.
        /// </summary>
        public void ShowWindow(SegmentationErrorView window)
        {
            this.view = window;
            this.view.Closed += OnViewClosed;
            WindowHelper.Show(this.view);
        }

        private void OnSave()
        {
            if (this.ValueChangedAndSaved != null)
            {
                this.ValueChangedAndSaved(this, EventArgs.Empty);
            }
        }

        private void OnCancel()
        {
            if (this.Terminated != null)
            {
                this.Terminated(this, EventArgs.Empty);
            }
        }

        private void OnViewClosed(object sender, EventArgs e)
        {
            if (!this.SuspendUIEvents && this.Closed != null)
            {
                this.Closed(this, EventArgs.Empty);
            }
        }
    }
}
