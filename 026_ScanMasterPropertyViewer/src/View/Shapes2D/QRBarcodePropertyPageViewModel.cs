/*
 * View model for the property page that edits QR barcode options on the currently selected shapes.
 * The constructor fills four value-to-label dictionaries that list the choices for encoding mode,
 * error correction level, size and mask. Four nullable selection properties read and write those
 * options on every selected shape through the base class's generic helpers, each given a per-shape
 * getter and updater defined here. Each updater first encodes a cloned copy of the settings and
 * commits the new value to the real settings only if that trial yields data. On failure it shows
 * an error and queues a property-changed notification so the page re-reads the value that was
 * kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;

using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;

using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    /// <summary>
    /// Links this view model to the QRBarcodePropertyPage view through the attribute.
    /// </summary>
    [DataTemplateView(typeof(QRBarcodePropertyPage))]
    internal class QRBarcodePropertyPageViewModel : ChildClasses.TwoDBarcodePropertyPageVM
    {
        /// <summary>
        /// The selection and page service go straight to the base class, and the four lists are
        /// built before any binding reads them.
        /// </summary>
        public QRBarcodePropertyPageViewModel(ObservableCollection<Shape2DViewModel> selectedShapes, IShape2DPropertyPageService service)
            : base(selectedShapes, service)

        {
            InitQRCodeEncodingModes();
            InitQRCodeErrorCorrectionLevels();
            InitQRCodeSizes();
            InitQRCodeMasks();
        }

        /// <summary>
        /// Reads the encoding mode across the selection through GetEnumPropertyValue, which is
        /// given the single-argument getter overload below.
        /// </summary>
        public QRCodeEncodingMode? SelectedQRMode
        {
            get
            {
                return GetEnumPropertyValue<QRCodeEncodingMode>(UpdateQRModeEncodingMode);
            }
            set
            {
                // A null value is ignored, so clearing the selection in the page leaves every
                // shape unchanged.
                if (value.HasValue)
                {
                    // The value is saved to the store and the reference position UI is refreshed
                    // only when SetEnumPropertyValue reports true. The rejection path inside the
                    // updater does not change that result.
                    if (SetEnumPropertyValue<QRCodeEncodingMode>(UpdateQRModeEncodingMode, value.Value, false))
                    {
                        (this).SetToStore(() => (this).SelectedQRMode, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Same get/set pattern as SelectedQRMode, applied to the error correction level.
        /// </summary>
        public QRCodeErrorCorrectionLevel? SelectedQRErrorCorrectionLevel
        {
            get
            {
                return GetEnumPropertyValue<QRCodeErrorCorrectionLevel>(UpdateQRCodeErrorCorrectionLevel);
            }
            set
            {
                if (value.HasValue)
                {
                    if (SetEnumPropertyValue<QRCodeErrorCorrectionLevel>(UpdateQRCodeErrorCorrectionLevel, value.Value, false))
                    {
                        (this).SetToStore(() => (this).SelectedQRErrorCorrectionLevel, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, applied to the QR version (symbol size).
        /// </summary>
        public QRCodeSize? SelectedQRCodeSize
        {
            get
            {
                return GetEnumPropertyValue<QRCodeSize>(UpdateQRCodeSize);
            }
            set
            {
                if (value.HasValue)
                {
                    if (SetEnumPropertyValue<QRCodeSize>(UpdateQRCodeSize, value.Value, false))
                    {
                        (this).SetToStore(() => (this).SelectedQRCodeSize, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, applied to the mask pattern.
        /// </summary>
        public QRCodeMaskPattern? SelectedQRCodeMask
        {
            get
            {
                return GetEnumPropertyValue<QRCodeMaskPattern>(UpdateQRCodeMask);
            }
            set
            {
                if (value.HasValue)
                {
                    if (SetEnumPropertyValue<QRCodeMaskPattern>(UpdateQRCodeMask, value.Value, false))
                    {
                        (this).SetToStore(() => (this).SelectedQRCodeMask, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Choice list for the encoding mode, held in the base class's expression-keyed store. The
        /// other three lists use the same store pattern.
        /// </summary>
        public Dictionary<QRCodeEncodingMode, string> QRCodeEncodingModes
        {
            get
            {
                return (this).GetFromStore(() => (this).QRCodeEncodingModes);
            }
            set
            {
                (this).SetToStore(() => (this).QRCodeEncodingModes, value);
            }
        }

        public Dictionary<QRCodeErrorCorrectionLevel, string> QRCodeErrorCorrectionLevels
        {
            get
            {
                return (this).GetFromStore(() => (this).QRCodeErrorCorrectionLevels);
            }
            set
            {
                (this).SetToStore(() => (this).QRCodeErrorCorrectionLevels, value);
            }
        }

        public Dictionary<QRCodeSize, string> QRCodeSizes
        {
            get
            {
                return (this).GetFromStore(() => (this).QRCodeSizes);
            }
            set
            {
                (this).SetToStore(() => (this).QRCodeSizes, value);
            }
        }

        public Dictionary<QRCodeMaskPattern, string> QRCodeMasks
        {
            get
            {
                return (this).GetFromStore(() => (this).QRCodeMasks);
            }
            set
            {
                (this).SetToStore(() => (this).QRCodeMasks, value);
            }
        }

        /// <summary>
        /// Per-shape getter passed to GetEnumPropertyValue. Its name matches the two-argument
        /// updater, and the delegate type the helper expects decides which overload is chosen.
        /// </summary>
        private QRCodeEncodingMode UpdateQRModeEncodingMode(IxtadorShape item)
        {
            // The getter assumes every item is a IxtadorBarcode carrying QRCodeSettings. Any other
            // shape throws NullReferenceException here.
            return ((item as IxtadorBarcode).BarcodeSettings as QRCodeSettings).EncodingMode;
        }

        /// <summary>
        /// Per-shape updater for the encoding mode. It commits the mode only if encoding with that
        /// mode produces data.
        /// </summary>
        private void UpdateQRModeEncodingMode(IxtadorShape item, QRCodeEncodingMode mode)
        {
            bool isSuccess = true;
            int errorCode = 0;
            BarcodeData barcodeData = null;

            IxtadorBarcode barcode = item as IxtadorBarcode;

            // If the shape's settings are not QRCodeSettings, nothing is changed and isSuccess
            // stays true, so no error is shown.
            if ((barcode).BarcodeSettings as QRCodeSettings != null)
            {
                // The trial runs on a clone so that a rejected mode never reaches the shape's live
                // settings.
                QRCodeSettings newSettings = (barcode).BarcodeSettings.Clone() as QRCodeSettings;
                (newSettings).EncodingMode = mode;

                barcodeData = (newSettings as BarcodeSettings).GetBarcodeData(out errorCode);

                // The pattern check is a null test. The value counts as encodable only when the
                // result exists and FilledData has at least one element.
                if (barcodeData is BarcodeData &&
                    barcodeData.FilledData.Length > 0)
                {
                    ((barcode).BarcodeSettings as QRCodeSettings).EncodingMode = mode;
                }
                else
                {
                    isSuccess = false;
                }
            }

            // The error shown depends on the mode that was rejected, through GetErrMsg.
            if (!isSuccess)
            {
                MessageBoxUtil.ShowError(GetErrMsg(mode));
                // The notification is queued on the current thread's dispatcher rather than raised
                // inline. It therefore runs after the current property set returns, and the bound
                // control then re-reads the mode that is still stored.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RaiseQRModeChanged));
            }
        }

        /// <summary>
        /// Per-shape getter for the error correction level. Like the mode getter, it casts without
        /// checking the type.
        /// </summary>
        private QRCodeErrorCorrectionLevel UpdateQRCodeErrorCorrectionLevel(IxtadorShape item)
        {
            return ((item as IxtadorBarcode).BarcodeSettings as QRCodeSettings).ErrorCorrectionLevel;
        }

        /// <summary>
        /// Same clone, trial-encode and commit sequence as the mode updater, applied to the error
        /// correction level.
        /// </summary>
        private void UpdateQRCodeErrorCorrectionLevel(IxtadorShape item, QRCodeErrorCorrectionLevel errorCorrectionLevel)
        {
            bool isSuccess = true;
            IxtadorBarcode barcode = item as IxtadorBarcode;
            int errorCode = 0;
            BarcodeData barcodeData = null;

            if ((barcode).BarcodeSettings as QRCodeSettings != null)
            {
                QRCodeSettings newSettings = (barcode).BarcodeSettings.Clone() as QRCodeSettings;
                (newSettings).ErrorCorrectionLevel = errorCorrectionLevel;

                barcodeData = (newSettings as BarcodeSettings).GetBarcodeData(out errorCode);

                if (barcodeData is BarcodeData &&
                    barcodeData.FilledData.Length > 0)
                {
                    ((barcode).BarcodeSettings as QRCodeSettings).ErrorCorrectionLevel = errorCorrectionLevel;
                }
                else
                {
                    isSuccess = false;
                }
            }

            // On rejection it shows a fixed message resource instead of one chosen by value.
            if (!isSuccess)
            {
                MessageBoxUtil.ShowError(global::A.VPK.QRCodeSizeNotEnoughToFitDataString);
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RaiseQRErrorCorrectionLevelChanged));
            }
        }

        /// <summary>
        /// Updater for the size. Unlike the mode and level updaters, it has no check that the
        /// settings are QRCodeSettings before cloning.
        /// </summary>
        private void UpdateQRCodeSize(IxtadorShape item, QRCodeSize size)
        {
            IxtadorBarcode barcode = item as IxtadorBarcode;

            // For example, choosing Version01 for data that needs more room makes the trial on
            // this clone return no filled data. The shape then keeps its old size.
            QRCodeSettings newSettings = (barcode).BarcodeSettings.Clone() as QRCodeSettings;
            (newSettings).QRCodeSize = size;

            int errorCode;
            BarcodeData barcodeData = (newSettings as BarcodeSettings).GetBarcodeData(out errorCode);

            // Same null and non-empty test as the other updaters.
            if (barcodeData is BarcodeData &&
                barcodeData.FilledData.Length > 0)
            {
                ((barcode).BarcodeSettings as QRCodeSettings).QRCodeSize = size;
            }
            else
            {
                // Queues RaiseQRCodeSizeChanged so the size selector falls back to the stored size
                // after the message.
                MessageBoxUtil.ShowError(global::A.VPK.QRCodeSizeNotEnoughToFitDataString);
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RaiseQRCodeSizeChanged));
            }
        }

        /// <summary>
        /// Getter overload used by SelectedQRCodeSize to read each shape's current version.
        /// </summary>
        private QRCodeSize UpdateQRCodeSize(IxtadorShape item)
        {
            return ((item as IxtadorBarcode).BarcodeSettings as QRCodeSettings).QRCodeSize;
        }

        /// <summary>
        /// Updater for the mask, built on the same clone-and-trial pattern as the size updater,
        /// also without a settings type check.
        /// </summary>
        private void UpdateQRCodeMask(IxtadorShape item, QRCodeMaskPattern mask)
        {
            IxtadorBarcode barcode = item as IxtadorBarcode;

            QRCodeSettings newSettings = (barcode).BarcodeSettings.Clone() as QRCodeSettings;
            (newSettings).MaskPattern = mask;

            int errorCode;
            BarcodeData barcodeData = (newSettings as BarcodeSettings).GetBarcodeData(out errorCode);

            // The mask is copied into the live settings only after the clone encodes successfully.
            if (barcodeData is BarcodeData &&
                barcodeData.FilledData.Length > 0)
            {
                ((barcode).BarcodeSettings as QRCodeSettings).MaskPattern = mask;
            }
            else
            {
                // Queues the mask notification so the page re-reads the mask that was kept.
                MessageBoxUtil.ShowError(global::A.VPK.QRCodeSizeNotEnoughToFitDataString);
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(RaiseQRCodeMaskChanged));
            }
        }

        /// <summary>
        /// Getter overload used by SelectedQRCodeMask.
        /// </summary>
        private QRCodeMaskPattern UpdateQRCodeMask(IxtadorShape item)
        {
            return ((item as IxtadorBarcode).BarcodeSettings as QRCodeSettings).MaskPattern;
        }

        /// <summary>
        /// Builds the mode list from every enum value in declaration value order, leaving Numeric
        /// out of the list.
        /// </summary>
        private void InitQRCodeEncodingModes()
        {
            QRCodeEncodingModes = new Dictionary<QRCodeEncodingMode, string>();

            foreach (QRCodeEncodingMode item in Enum.GetValues(typeof(QRCodeEncodingMode)))
            {
                // The default member is listed under the first four characters of its name. Its
                // name must be at least four characters long, or Substring throws. If Numeric were
                // the default, this branch would still add it.
                if (item == default(QRCodeEncodingMode))
                {
                    (QRCodeEncodingModes).Add(item, item.ToString().Substring(0, 4));
                }
                else if (item != QRCodeEncodingMode.Numeric)
                {
                    (QRCodeEncodingModes).Add(item, item.ToString());
                }
            }
        }

        /// <summary>
        /// Fixed list of the four levels, each labelled with a localized resource string. The
        /// insertion order L, M, Q, H is also the order in which the dictionary enumerates them.
        /// </summary>
        private void InitQRCodeErrorCorrectionLevels()
        {
            QRCodeErrorCorrectionLevels = new Dictionary<QRCodeErrorCorrectionLevel, string>()
            {
                { QRCodeErrorCorrectionLevel.L, global::A.VPK.QRCodePropertyGrid_QRCodeErrorCorrectionLevel_L},
                { QRCodeErrorCorrectionLevel.M, global::A.VPK.QRCodePropertyGrid_QRCodeErrorCorrectionLevel_M},
                { QRCodeErrorCorrectionLevel.Q, global::A.VPK.QRCodePropertyGrid_QRCodeErrorCorrectionLevel_Q},
                { QRCodeErrorCorrectionLevel.H, global::A.VPK.QRCodePropertyGrid_QRCodeErrorCorrectionLevel_H},
            };

        }

        /// <summary>
        /// Labels follow the QR rule that version n is 17 + 4n modules on a side. For example,
        /// version 10 gives 17 + 40 = 57, and version 40 gives 177.
        /// </summary>
        private void InitQRCodeSizes()
        {
            QRCodeSizes = new Dictionary<QRCodeSize, string>()
            {
                { QRCodeSize.Version01, "Version1 - 21x21"},
                { QRCodeSize.Version02, "Version2 - 25x25"},
                { QRCodeSize.Version03, "Version3 - 29x29"},
                { QRCodeSize.Version04, "Version4 - 33x33"},
                { QRCodeSize.Version05, "Version5 - 37x37"},
                { QRCodeSize.Version06, "Version6 - 41x41"},
                { QRCodeSize.Version07, "Version7 - 45x45"},
                { QRCodeSize.Version08, "Version8 - 49x49"},
                { QRCodeSize.Version09, "Version9 - 53x53"},
                { QRCodeSize.Version10, "Version10 - 57x57"},
                { QRCodeSize.Version11, "Version11 - 61x61"},
                { QRCodeSize.Version12, "Version12 - 65x65"},
                { QRCodeSize.Version13, "Version13 - 69x69"},
                { QRCodeSize.Version14, "Version14 - 73x73"},
                { QRCodeSize.Version15, "Version15 - 77x77"},
                { QRCodeSize.Version16, "Version16 - 81x81"},
                { QRCodeSize.Version17, "Version17 - 85x85"},
                { QRCodeSize.Version18, "Version18 - 89x89"},
                { QRCodeSize.Version19, "Version19 - 93x93"},
                { QRCodeSize.Version20, "Version20 - 97x97"},
                { QRCodeSize.Version21, "Version21 - 101x101"},
                { QRCodeSize.Version22, "Version22 - 105x105"},
                { QRCodeSize.Version23, "Version23 - 109x109"},
                { QRCodeSize.Version24, "Version24 - 113x113"},
                { QRCodeSize.Version25, "Version25 - 117x117"},
                { QRCodeSize.Version26, "Version26 - 121x121"},
                { QRCodeSize.Version27, "Version27 - 125x125"},
                { QRCodeSize.Version28, "Version28 - 129x129"},
                { QRCodeSize.Version29, "Version29 - 133x133"},
                { QRCodeSize.Version30, "Version30 - 137x137"},
                { QRCodeSize.Version31, "Version31 - 141x141"},
                { QRCodeSize.Version32, "Version32 - 145x145"},
                { QRCodeSize.Version33, "Version33 - 149x149"},
                { QRCodeSize.Version34, "Version34 - 153x153"},
                { QRCodeSize.Version35, "Version35 - 157x157"},
                { QRCodeSize.Version36, "Version36 - 161x161"},
                { QRCodeSize.Version37, "Version37 - 165x165"},
                { QRCodeSize.Version38, "Version38 - 169x169"},
                { QRCodeSize.Version39, "Version39 - 173x173"},
                { QRCodeSize.Version40, "Version40 - 177x177"},
            };
        }

        /// <summary>
        /// The default pattern comes first, followed by the eight masks numbered 0 to 7, each with
        /// a localized label.
        /// </summary>
        private void InitQRCodeMasks()
        {
            QRCodeMasks = new Dictionary<QRCodeMaskPattern, string>()
            {
                { QRCodeMaskPattern.DefaultMaskPattern, global::A.VPK.QrCodeMaskDefault},
                { QRCodeMaskPattern.Mask0, global::A.VPK.QrCodeMask0},
                { QRCodeMaskPattern.Mask1, global::A.VPK.QrCodeMask1},
                { QRCodeMaskPattern.Mask2, global::A.VPK.QrCodeMask2},
                { QRCodeMaskPattern.Mask3, global::A.VPK.QrCodeMask3},
                { QRCodeMaskPattern.Mask4, global::A.VPK.QrCodeMask4},
                { QRCodeMaskPattern.Mask5, global::A.VPK.QrCodeMask5},
                { QRCodeMaskPattern.Mask6, global::A.VPK.QrCodeMask6},
                { QRCodeMaskPattern.Mask7, global::A.VPK.QrCodeMask7},
            };
        }

        /// <summary>
        /// Chooses the error message for a rejected encoding mode. Any mode not matched falls
        /// through to a general error string.
        /// </summary>
        private static string GetErrMsg(QRCodeEncodingMode mode)
        {
            switch (mode)
            {
                case QRCodeEncodingMode.Numeric:
                    return global::A.VPK.Barcode_ErrorMsgDefaultNotSupport;
                case QRCodeEncodingMode.Alphanumeric:
                    return global::A.VPK.Barcode_ErrorMsgSpecialCharacters;
                case QRCodeEncodingMode.Byte:
                    return global::A.VPK.MicroQRBarcode_ErrorMsgNumericCharactors;
                case QRCodeEncodingMode.Kanji:
                    return global::A.VPK.MicroQRBarcode_ErrorMsgKanjiModeSupports;
                default:
                    return global::A.VPK.MicroQRBarcode_ErrorOccured;
            }
        }

        /// <summary>
        /// Answers a reference position change by re-raising LocationX and LocationY, so the page
        /// re-reads both coordinates.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            base.RaisePropertyChanged(() => (this).LocationX);
            base.RaisePropertyChanged(() => (this).LocationY);
        }

        /// <summary>
        /// Deferred notification target for the mode updater. It uses the string name because it
        /// runs later through the dispatcher.
        /// </summary>
        private void RaiseQRModeChanged()
        {
            RaisePropertyChanged("SelectedQRMode");
        }

        /// <summary>
        /// Deferred notification target for the error correction updater.
        /// </summary>
        private void RaiseQRErrorCorrectionLevelChanged()
        {
            RaisePropertyChanged("SelectedQRErrorCorrectionLevel");
        }

        /// <summary>
        /// Deferred notification target for the size updater.
        /// </summary>
        private void RaiseQRCodeSizeChanged()
        {
            RaisePropertyChanged("SelectedQRCodeSize");
        }

        /// <summary>
        /// Deferred notification target for the mask updater.
        /// </summary>
        private void RaiseQRCodeMaskChanged()
        {
            RaisePropertyChanged("SelectedQRCodeMask");
        }
    }
}
