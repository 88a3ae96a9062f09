/*
 * Backs the array-creation dialog by holding a rectangular page and a polar page and exposing
 * their values through the dialog interfaces. Initialize seeds both pages, computes the bounding
 * box of the given shapes and places the polar center on a point of that box. ShowForm builds the
 * view bound to this instance, and HideForm and CloseForm then act on that view. The view's
 * commands raise the ValuesEntered, Terminated and DialogClosed events, and Accept is enabled
 * through the stored CanCommitChanges. Most members pass any exception, with this instance and
 * their arguments, to QPK and rethrow it.
 */
using System;
using System.Collections.Generic;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMasterDesigner.Framework.Wpf;
using A;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Bindable values are read and written through GetFromStore and SetToStore of
    /// PropertyStoreViewModelBase, so they have no backing fields; the view and the shape boundary
    /// are the only state held in fields.
    /// </summary>
    class ArrayCreatingDlgVM : PropertyStoreViewModelBase, IArrayCreatingDialog, ICanvasDialog, ICommittableArrayDialog
    {
        /// <summary>
        /// Assigned only in ShowForm, so HideForm and CloseForm need ShowForm to have run first.
        /// </summary>
        private ArrayCreatingDlgView _dialog;
        /// <summary>
        /// Bounding box of the shapes passed to Initialize; GetBasePoint reads it, so BasePoint
        /// needs Initialize to have run first.
        /// </summary>
        private IxtadorRectangle _boundary;

        /// <summary>
        /// Both pages get the host, a flag from ROK.A and this instance, so they exist before
        /// Initialize seeds them.
        /// </summary>
        public ArrayCreatingDlgVM(IScanProjectContext host)
        {
            PolarArrayVM = new CEK(host, ROK.A(98955) != 0, this);
            RectangularArrayVM = new RectangularArrayPageVM(host, ROK.A(98959) != 0, this);
        }

        /// <summary>
        /// Terminated comes from Cancel, ValuesEntered from Accept and DialogClosed from Closing,
        /// each through its On... helper.
        /// </summary>
        public event EventHandler Terminated;
        public event EventHandler ValuesEntered;
        public event EventHandler DialogClosed;

        #region Selection Properties
        public bool IsRectangularArraySelected
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsRectangularArraySelected);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // The flag is stored, then read back from the store to choose the page: true points
            // SelectedArrayVM at the rectangular page, false at the polar page.
            // IsPolarArraySelected never touches SelectedArrayVM, so this setter alone decides the
            // shown page.
            set
            {
                try
                {
                    SetToStore(() => IsRectangularArraySelected, value);
                    if (IsRectangularArraySelected)
                    {
                        SelectedArrayVM = RectangularArrayVM;
                        return;
                    }
                    SelectedArrayVM = PolarArrayVM;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Only stored; SelectedArrayVM, IsPolarArray and RemoveSource all follow
        /// IsRectangularArraySelected instead.
        /// </summary>
        public bool IsPolarArraySelected
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsPolarArraySelected);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IsPolarArraySelected, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool CanCommitChanges
        {
            get
            {
                try
                {
                    return GetFromStore(() => CanCommitChanges);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            // Recomputed from whichever page is active: that page's ErrorContainer.HasError, as 0
            // or 1, is compared with a ROK.A value and the result is stored. The getter returns
            // the last stored result, so the accept command sees a new state only after this
            // setter runs.
            set
            {
                try
                {
                    if (IsRectangularArraySelected)
                    {
                        SetToStore(() => CanCommitChanges, (RectangularArrayVM.ErrorContainer.HasError ? 1 : 0) == ROK.A(98839));
                        return;
                    }
                    SetToStore(() => CanCommitChanges, (PolarArrayVM.ErrorContainer.HasError ? 1 : 0) == ROK.A(98843));
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Typed object because it holds either the CEK page or the RectangularArrayPageVM page.
        /// </summary>
        public object SelectedArrayVM
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedArrayVM);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => SelectedArrayVM, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public CEK PolarArrayVM
        {
            get
            {
                try
                {
                    return GetFromStore(() => PolarArrayVM);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => PolarArrayVM, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public RectangularArrayPageVM RectangularArrayVM
        {
            get
            {
                try
                {
                    return GetFromStore(() => RectangularArrayVM);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => RectangularArrayVM, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        #endregion Selection Properties

        #region Commands
        /// <summary>
        /// A new DelegateCommand is built on every read; it runs Accept and uses CanExecuteAccept,
        /// and through it the stored CanCommitChanges, as its can-execute check.
        /// </summary>
        public DelegateCommand AcceptCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(Accept, CanExecuteAccept);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Also rebuilt on every read; runs Cancel, which raises Terminated.
        /// </summary>
        public DelegateCommand CancelCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(Cancel);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read; runs Closing, which raises DialogClosed.
        /// </summary>
        public DelegateCommand ClosingCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(Closing);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        #endregion Commands

        #region Array Dialog Values
        /// <summary>
        /// Branches on the polar page's LockState compared with a ROK.A value. On a match the angle
        /// is derived from the total angle to fill and the item count: when the total and the count
        /// both differ from ROK values, the total is divided by the count less a ROK.A value,
        /// otherwise by the count itself, and either quotient is scaled by a ROK.esw factor. With
        /// any other lock state the page's own angle between items is scaled instead.
        /// </summary>
        public float AngleBetweenItems
        {
            get
            {
                try
                {
                    if ((int)PolarArrayVM.LockState == ROK.A(98847))
                    {
                        if (PolarArrayVM.PolarArrayTotlaAngleToFill != ROK.esw(98851))
                        {
                            if (PolarArrayVM.PolarArrayNumberOfItems != ROK.A(98855))
                            {
                                return PolarArrayVM.PolarArrayTotlaAngleToFill / (PolarArrayVM.PolarArrayNumberOfItems - ROK.A(98859)) * ROK.esw(98863);
                            }
                        }
                        return PolarArrayVM.PolarArrayTotlaAngleToFill / PolarArrayVM.PolarArrayNumberOfItems * ROK.esw(98867);
                    }
                    return PolarArrayVM.PolarArrayAngleBetweenItems * ROK.esw(98871);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Recomputed on every read from _boundary and the polar page's current base-point choice,
        /// so it follows later changes to that choice.
        /// </summary>
        public IxtadorPoint BasePoint
        {
            get
            {
                try
                {
                    return GetBasePoint();
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Built from the center coordinates stored on the polar page; Initialize fills them from
        /// the base point, and later edits on the page show up here.
        /// </summary>
        public IxtadorPoint Center
        {
            get
            {
                try
                {
                    return new IxtadorPoint(PolarArrayVM.PolarArrayCenterX, PolarArrayVM.PolarArrayCenterY);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public bool RotateEachItem
        {
            get
            {
                try
                {
                    return PolarArrayVM.IsRotateEachItem;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Not read from either page; the value comes from ROK.esw.
        /// </summary>
        public float StartingAngle
        {
            get
            {
                try
                {
                    return ROK.esw(98875);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public int NumberOfItems
        {
            get
            {
                try
                {
                    return PolarArrayVM.PolarArrayNumberOfItems;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Derived from IsRectangularArraySelected, not IsPolarArraySelected: that flag as 0 or 1
        /// is compared with a ROK.A value.
        /// </summary>
        public bool IsPolarArray
        {
            get
            {
                try
                {
                    return (IsRectangularArraySelected ? 1 : 0) == ROK.A(98939);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The page angle is multiplied by one ROK.esw value and divided by another before it is
        /// handed out.
        /// </summary>
        public float RectangularArrayAngle
        {
            get
            {
                try
                {
                    return RectangularArrayVM.RectArrayAngle * ROK.esw(98943) / ROK.esw(98947);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// WE fills both directions in one call and this getter keeps only the cell direction. The
        /// locals are declared outside try so QPK.B receives whatever WE had set if the call
        /// throws.
        /// </summary>
        public RectangularArrayCellScanningDirection RectangularArrayCellScanningDirection
        {
            get
            {
                RectangularArrayScanningDirection scanDirection = default;
                RectangularArrayCellScanningDirection cellScanDirection = default;
                try
                {
                    RectangularArrayVM.WE(out scanDirection, out cellScanDirection);
                    return cellScanDirection;
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, scanDirection, cellScanDirection);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same WE call as the getter above, returning the scan direction instead.
        /// </summary>
        public RectangularArrayScanningDirection RectangularArrayScanningDirection
        {
            get
            {
                RectangularArrayScanningDirection scanDirection = default;
                RectangularArrayCellScanningDirection cellScanDirection = default;
                try
                {
                    RectangularArrayVM.WE(out scanDirection, out cellScanDirection);
                    return scanDirection;
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, scanDirection, cellScanDirection);
                    throw;
                }
            }
        }

        /// <summary>
        /// This count and the three members after it are passed straight from the rectangular page;
        /// Initialize has already stored the default offsets in document units.
        /// </summary>
        public int RectangularColumnCount
        {
            get
            {
                try
                {
                    return RectangularArrayVM.RectArrayColumnCount;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public float RectangularColumnOffset
        {
            get
            {
                try
                {
                    return RectangularArrayVM.RectArrayColumnOffset;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public int RectangularRowCount
        {
            get
            {
                try
                {
                    return RectangularArrayVM.RectArrayRowCount;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public float RectangularRowOffset
        {
            get
            {
                try
                {
                    return RectangularArrayVM.RectArrayRowOffset;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Follows the active page, chosen by IsRectangularArraySelected.
        /// </summary>
        public bool RemoveSource
        {
            get
            {
                try
                {
                    if (IsRectangularArraySelected)
                    {
                        return RectangularArrayVM.IsSourceRemoved;
                    }
                    return PolarArrayVM.IsSourceRemoved;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The result of ROK.A is cast to CanvasDialogType.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    return (CanvasDialogType)ROK.A(98951);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        #endregion Array Dialog Values

        #region Public Methods
        /// <summary>
        /// Acts on the view created by the latest ShowForm.
        /// </summary>
        public void CloseForm()
        {
            try
            {
                _dialog.Close();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Hides the view from the latest ShowForm without closing it.
        /// </summary>
        public void HideForm()
        {
            try
            {
                _dialog.Hide();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Each call builds a new view bound to this instance and replaces the held reference, so
        /// HideForm and CloseForm then act on the newest view.
        /// </summary>
        public void ShowForm()
        {
            try
            {
                _dialog = new ArrayCreatingDlgView(this);
                WindowHelper.Show(_dialog);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Seeds the selection, then the rectangular page, then the boundary and the polar page.
        /// The boundary has to be filled before GetBasePoint runs, since that method reads
        /// _boundary to place the polar center.
        /// </summary>
        public void Initialize(IList<IxtadorShape> shapeList, bool startWithPolarArray, IActionReceiver actReceiver, bool canRemoveSource)
        {
            Unit units = default;
            IxtadorPoint basePoint = default;
            try
            {
                // startWithPolarArray, as 0 or 1, is compared with a ROK.A value; setting this
                // property also chooses SelectedArrayVM.
                IsRectangularArraySelected = (startWithPolarArray ? 1 : 0) == ROK.A(98879);
                IsPolarArraySelected = startWithPolarArray;
                // The document units are read first so the default offsets below, given in inches,
                // can be converted into them.
                units = actReceiver.Document.Units;

                // ConvertToUnits turns the ROK.esw value, taken as inches, into the document's
                // units.
                RectangularArrayVM.RectArrayColumnOffset = Unit.ConvertToUnits(Unit.Inches, units, ROK.esw(98883));
                RectangularArrayVM.RectArrayRowOffset = Unit.ConvertToUnits(Unit.Inches, units, ROK.esw(98887));
                RectangularArrayVM.RectArrayColumnCount = ROK.A(98891);
                RectangularArrayVM.RectArrayRowCount = ROK.A(98895);
                RectangularArrayVM.RectArrayAngle = ROK.esw(98899);
                // The remove-source option on this page is enabled only when canRemoveSource is
                // true.
                RectangularArrayVM.IsSourceRemovedEnabled = canRemoveSource;
                if (!canRemoveSource)
                {
                    RectangularArrayVM.IsSourceRemoved = canRemoveSource;
                }
                RectangularArrayVM.IsSourceRemoved = ROK.A(98903) != 0;
                // The two-argument WE sets both scanning directions from casts of ROK.A values;
                // the direction getters read them back through the out-parameter form.
                RectangularArrayVM.WE((RectangularArrayScanningDirection)ROK.A(98907), (RectangularArrayCellScanningDirection)ROK.A(98911));

                // ShapeUtil.Boundary fills a fresh rectangle from shapeList, giving the box
                // GetBasePoint works from.
                _boundary = new IxtadorRectangle();
                ShapeUtil.Boundary(shapeList, _boundary);
                // Computed with the polar page's base-point choice as it stands here, before
                // IsMiddleCenterBasePointSelected is set below, so the center placed on the page
                // follows that earlier choice.
                basePoint = GetBasePoint();

                PolarArrayVM.PolarArrayCenterX = basePoint.X;
                PolarArrayVM.PolarArrayCenterY = basePoint.Y;
                // The polar page's count and angles are seeded from ROK values.
                PolarArrayVM.PolarArrayNumberOfItems = ROK.A(98915);
                PolarArrayVM.PolarArrayAngleBetweenItems = ROK.esw(98919);
                PolarArrayVM.PolarArrayTotlaAngleToFill = ROK.esw(98923);
                // As for the rectangular page, the polar remove-source option is enabled only when
                // canRemoveSource is true.
                PolarArrayVM.IsSourceRemovedEnabled = canRemoveSource;
                if (!canRemoveSource)
                {
                    PolarArrayVM.IsSourceRemoved = canRemoveSource;
                }
                PolarArrayVM.IsMiddleCenterBasePointSelected = ROK.A(98927) != 0;
                PolarArrayVM.IsRotateEachItem = ROK.A(98931) != 0;
                PolarArrayVM.IsSourceRemoved = ROK.A(98935) != 0;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shapeList, startWithPolarArray, actReceiver, canRemoveSource, units, basePoint);
                throw;
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Raises ValuesEntered with empty EventArgs; with no subscribers nothing happens.
        /// </summary>
        private void OnValuesEntered()
        {
            try
            {
                if (ValuesEntered != null)
                {
                    ValuesEntered(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Reads the stored CanCommitChanges only; it does not recompute it.
        /// </summary>
        private bool CanAccept()
        {
            try
            {
                return CanCommitChanges;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Raises Terminated with empty EventArgs when there are subscribers.
        /// </summary>
        private void OnTerminated()
        {
            try
            {
                if (Terminated != null)
                {
                    Terminated(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Maps the nine base-point options of the polar page to points on _boundary, testing them
        /// in order from top-left to bottom-right and using the first one set. X comes from
        /// LowerLeftPoint, Center or UpperRightPoint for left, center or right; Y from
        /// UpperRightPoint, Center or LowerLeftPoint for top, middle or bottom. With LowerLeftPoint
        /// (0,0) and UpperRightPoint (10,4), top-left gives (0,4) and bottom-right gives (10,0).
        /// With no option set, the boundary's Center is returned.
        /// </summary>
        private IxtadorPoint GetBasePoint()
        {
            IxtadorPoint point = null;
            try
            {
                if (PolarArrayVM.IsTopLeftBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.LowerLeftPoint.X, _boundary.UpperRightPoint.Y);
                }
                else if (PolarArrayVM.IsTopCenterBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.Center.X, _boundary.UpperRightPoint.Y);
                }
                else if (PolarArrayVM.IsTopRightBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.UpperRightPoint.X, _boundary.UpperRightPoint.Y);
                }
                else if (PolarArrayVM.IsMiddleLeftBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.LowerLeftPoint.X, _boundary.Center.Y);
                }
                else if (PolarArrayVM.IsMiddleCenterBasePointSelected)
                {
                    point = _boundary.Center;
                }
                else if (PolarArrayVM.IsMiddleRightBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.UpperRightPoint.X, _boundary.Center.Y);
                }
                else if (PolarArrayVM.IsBottomLeftBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.LowerLeftPoint.X, _boundary.LowerLeftPoint.Y);
                }
                else if (PolarArrayVM.IsBottomCenterBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.Center.X, _boundary.LowerLeftPoint.Y);
                }
                else if (PolarArrayVM.IsBottomRightBasePointSelected)
                {
                    point = new IxtadorPoint(_boundary.UpperRightPoint.X, _boundary.LowerLeftPoint.Y);
                }
                else
                {
                    return _boundary.Center;
                }
                return point;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, point);
                throw;
            }
        }

        /// <summary>
        /// Raises DialogClosed with empty EventArgs when there are subscribers.
        /// </summary>
        private void OnDialogClosed()
        {
            try
            {
                if (DialogClosed != null)
                {
                    DialogClosed(this, new EventArgs());
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Accepting only raises ValuesEntered; listeners then read the dialog values from this
        /// instance.
        /// </summary>
        private void Accept()
        {
            try
            {
                OnValuesEntered();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Wraps CanAccept so the command gets its can-execute check.
        /// </summary>
        private bool CanExecuteAccept()
        {
            try
            {
                return CanAccept();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Cancelling only raises Terminated; the view is neither hidden nor closed here.
        /// </summary>
        private void Cancel()
        {
            try
            {
                OnTerminated();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Raises DialogClosed; _dialog is not touched here.
        /// </summary>
        private void Closing()
        {
            try
            {
                OnDialogClosed();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }
        #endregion Private Methods
    }
}
