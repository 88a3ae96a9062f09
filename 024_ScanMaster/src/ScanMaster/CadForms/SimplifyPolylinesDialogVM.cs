/*
 * View model for a canvas dialog that edits a polyline simplification tolerance and switches
 * between an add brush and a remove brush for segments. Initialize stores the action receiver,
 * seeds the tolerance from the environment and requests a first preview. ShowForm binds a new
 * SimplifyPolylinesToleranceView to this object. The view's commands and the tolerance input
 * callback then route into private handlers, which update the store-backed properties and raise
 * the dialog's events. Each accessor and method wraps its body in a try/catch that passes the
 * exception and its inputs to QPK, then rethrows.
 */
using A;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf;
using System;

using System.Windows;

namespace ScanMaster.CadForms
{
    internal class SimplifyPolylinesDialogVM : PropertyStoreViewModelBase, ISimplifyPolylinesDialog, ICanvasDialog
    {
        /// <summary>
        /// The window created by the latest ShowForm call; it is null until then, and HideForm and
        /// CloseForm do nothing while it is null.
        /// </summary>
        private SimplifyPolylinesToleranceView _view;
        /// <summary>
        /// Set by Initialize; in this class it is read only there, to derive the starting
        /// tolerance.
        /// </summary>
        private IActionReceiver _actionReceiver;
        /// <summary>
        /// Store-backed flag for the add brush; SelectAddBrush and SelectRemoveBrush always set it
        /// together with IsRemove.
        /// </summary>
        public bool IsAdd
        {
            get
            {
                try
                {                    
                    // The lambda names this property to the base class's store; every store-backed
                    // property here uses the same form.
                    return base.GetFromStore<bool>(() => IsAdd);
                }
                catch (Exception e)
                {
                    // The exception and this instance go to QPK.A and are rethrown unchanged;
                    // setters use QPK.D so the value being set is passed as well.
                    QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    base.SetToStore<bool>(() => IsAdd, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Initialize assigns this flag before anything else, and the brush selection methods
        /// change it afterwards.
        /// </summary>
        public bool IsRemove
        {
            get
            {
                try
                {
                    return base.GetFromStore<bool>(() => IsRemove);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = base.SetToStore<bool>(() => IsRemove, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Upper bound for an accepted tolerance: a fixed value from ROK.esw that depends on no
        /// other state.
        /// </summary>
        public float MaxSimplifyTolerance
        {
            get
            {
                try
                {
                    return ROK.esw(102451);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public float MinSimplifyTolerance
        {
            get
            {
                try
                {
                    // The lower bound is relative, being the current SimplifyTolerance divided by
                    // a ROK.esw constant, so each accepted entry moves the minimum used for the
                    // next check.
                    return SimplifyTolerance / ROK.esw(102455);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The tolerance being edited; Initialize sets it, each accepted entry in ValidateMaxError
        /// overwrites it, and MinSimplifyTolerance reads it.
        /// </summary>
        public float SimplifyTolerance
        {
            get
            {
                try
                {
                    return base.GetFromStore<float>(() => SimplifyTolerance);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    bool flag = base.SetToStore<float>(() => SimplifyTolerance, value);
                }
                catch (Exception e)
                {
                    QPK.D(e, this, value);
                    throw;
                }
            }
        }
        public Action<InputValidationArgs<float>> MaxErrorChangedCommand
        {
            get
            {
                try
                {
                    // Each read returns a new delegate; invoking it sends the InputValidationArgs
                    // through OnMaxErrorChanged to ValidateMaxError.
                    return new Action<InputValidationArgs<float>>(OnMaxErrorChanged);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public DelegateCommand OkCommand
        {
            get
            {
                try
                {
                    // Each read builds a new DelegateCommand; the OK, Cancel, Add, Remove and
                    // Closing commands map to OnOk, OnCancel, OnAdd, OnRemove and OnClosing.
                    return new DelegateCommand(OnOk);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public DelegateCommand CancelCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnCancel);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public DelegateCommand AddCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnAdd);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public DelegateCommand RemoveCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnRemove);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        public DelegateCommand ClosingCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnClosing);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Checks an entered tolerance against the current bounds and, if it is accepted, stores it
        /// and asks for a preview.
        /// </summary>
        private void ValidateMaxError(InputValidationArgs<float> args)
        {
            // Declared before the try so that the catch can hand their last values, along with
            // args, to QPK.C.
            float? nullable = default(float?);
            float n = default(float);
            bool num = default(bool);

            try
            {
                nullable = args.Value;
                // A null value leaves args.IsValid, the tolerance and the preview untouched.
                if (nullable.HasValue)
                {
                    nullable = args.Value;
                    n = (float)nullable.Value;
                    // Below MinSimplifyTolerance the outcome comes straight from ROK.A(102463).
                    // Otherwise n above MaxSimplifyTolerance yields 1 and n within it yields 0,
                    // and num is whether that result equals ROK.A(102459). Both bounds are read at
                    // this moment, so the minimum reflects the last accepted tolerance.
                    num = (!(n >= this.MinSimplifyTolerance) ? ROK.A(102463) : ((!(n <= this.MaxSimplifyTolerance) ? 1 : 0) == ROK.A(102459) ? 1 : 0)) != 0;
                    if (!num)
                    {
                        // Only a rejection is written to args.IsValid; on acceptance the flag
                        // keeps whatever value it already had.
                        args.IsValid = num;
                    }
                    else
                    {
                        // The tolerance is stored before PreviewRequested fires, so handlers see
                        // the new value. Storing it also shifts MinSimplifyTolerance for the next
                        // entry.
                        this.SimplifyTolerance = n;
                        if (this.PreviewRequested != null)
                        {
                            this.PreviewRequested(this, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception e)
            {
                QPK.C(e, this, args, (object)nullable, (object)n, num);
                throw;
            }
        }

        /// <summary>
        /// Raised only by OnOk, which backs OkCommand.
        /// </summary>
        private void RaiseValuesEntered()
        {
            try
            {
                // The null check skips raising when nobody has subscribed; an exception from a
                // handler reaches the catch and is rethrown.
                if (ValuesEntered != null)
                {
                    ValuesEntered(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Raised only by OnCancel through CancelCommand; it neither closes nor hides the view.
        /// </summary>
        private void RaiseTerminated()
        {
            try
            {
                if (Terminated != null)
                {
                    Terminated(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Both brush flags are set before SegmentAddBrushSelected fires, so handlers read the
        /// final pair. SelectRemoveBrush does the same in the opposite order.
        /// </summary>
        private void SelectAddBrush()
        {
            try
            {
                // Each flag takes its value from its own ROK.A lookup rather than from the other
                // flag.
                IsAdd = ROK.A(102467) != 0;
                IsRemove = ROK.A(102471) != 0;
                if (SegmentAddBrushSelected != null)
                {
                    SegmentAddBrushSelected(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        private void SelectRemoveBrush()
        {
            try
            {
                IsRemove = ROK.A(102475) != 0;
                IsAdd = ROK.A(102479) != 0;
                if (SegmentRemoveBrushSelected != null)
                {
                    SegmentRemoveBrushSelected(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        public event EventHandler ValuesEntered;

        public event EventHandler Terminated;

        public event EventHandler PreviewRequested;

        public event EventHandler SegmentRemoveBrushSelected;

        public event EventHandler SegmentAddBrushSelected;

        public event EventHandler DialogClosed;

        /// <summary>
        /// Stores the receiver, seeds IsRemove and SimplifyTolerance, then requests the first
        /// preview; this is the only place the receiver is set.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            try
            {
                IsRemove = ROK.A(102483) != 0;
                // The receiver must be assigned before the next line reads its Environment; a null
                // actReceiver fails there and is reported through QPK.D.
                _actionReceiver = actReceiver;
                // The starting tolerance is OnscreenValueBoxesMaxValue divided by a ROK.esw
                // constant; MinSimplifyTolerance divides it again, so the first lower bound
                // follows from it.
                SimplifyTolerance = _actionReceiver.Environment.OnscreenValueBoxesMaxValue / ROK.esw(102487);
                if (PreviewRequested != null)
                {
                    PreviewRequested(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.D(e, this, actReceiver);
                throw;
            }
        }

        public void ShowForm()
        {
            try
            {
                // Each call creates a fresh view and replaces _view, so later HideForm or
                // CloseForm calls act only on the newest window.
                _view = new SimplifyPolylinesToleranceView();
                // Setting the DataContext to this object lets the view's bindings reach the
                // properties and commands above.
                _view.DataContext = this;
                WindowHelper.Show(_view);
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        private void RaiseDialogClosed()
        {
            try
            {
                if (DialogClosed != null)
                {
                    DialogClosed(this, new EventArgs());
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Closes the current view if there is one; CloseForm raises no event itself, and
        /// DialogClosed comes only from OnClosing.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                if (_view != null)
                {
                    _view.Close();
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // Computed on every read: a ROK.A lookup cast to CanvasDialogType.
                    return (CanvasDialogType)ROK.A(102491);
                }
                catch (Exception e)
                {
                    QPK.A(e, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// Unlike CloseForm, this only hides the window, and _view keeps referring to it.
        /// </summary>
        public void HideForm()
        {
            try
            {
                if (_view != null)
                {
                    _view.Hide();
                }
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Target of MaxErrorChangedCommand; its own catch reports args at this level before
        /// rethrowing.
        /// </summary>
        private void OnMaxErrorChanged(InputValidationArgs<float> args)
        {
            try
            {
                ValidateMaxError(args);
            }
            catch (Exception e)
            {
                QPK.D(e, this, args);
                throw;
            }
        }



        private void OnOk()
        {
            try
            {
                RaiseValuesEntered();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        private void OnCancel()
        {
            try
            {
                RaiseTerminated();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// OnAdd and OnRemove only forward to the matching brush selection method.
        /// </summary>
        private void OnAdd()
        {
            try
            {
                SelectAddBrush();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        private void OnRemove()
        {
            try
            {
                SelectRemoveBrush();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }

        /// <summary>
        /// Backs ClosingCommand and is the only caller of RaiseDialogClosed.
        /// </summary>
        private void OnClosing()
        {
            try
            {
                RaiseDialogClosed();
            }
            catch (Exception e)
            {
                QPK.A(e, this);
                throw;
            }
        }
    }
}
