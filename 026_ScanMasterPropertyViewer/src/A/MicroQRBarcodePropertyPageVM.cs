/*
 * Edits the Micro QR settings (encoding mode, error correction level, symbol size and mask) of the
 * selected barcode shapes for a property page. Each Selected property reads through the base
 * GetEnumPropertyValue with a getter below, and writes through SetEnumPropertyValue with a
 * matching setter. Each setter tries the new value on a clone of the shape's MicroQRCodeSettings
 * and asks the clone for barcode data, committing to the real settings only when filled data comes
 * back. On failure it shows an error and queues a property-changed refresh on the dispatcher. The
 * constructor fills four dictionaries that supply the page's choice lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.View.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Globalization;
using System.Windows.Threading;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ChildClasses;
using MicroQRCodeSize = WelveVex.ScanDevice.Base.MicroQRCodeSize;
using MicroQRCodeMaskPattern = WelveVex.ScanDevice.Base.MicroQRCodeMaskPattern;

namespace A
{
    /// <summary>
    /// View model of the Micro QR barcode property page.
    /// </summary>
    [DataTemplateView(typeof(MicroQRBarcodePropertyPage))]
    internal class MicroQRBarcodePropertyPageVM : TwoDBarcodePropertyPageVM
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the Micro QR barcode property page view model.
        /// </summary>
        public MicroQRBarcodePropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService editService)
            : base(shapes, editService)
        {
            // All four choice dictionaries are filled here, so the lists exist before the page
            // binds to them; the encoding-mode setter also triggers a reference-position UI update
            // at this point.
            InitializeQRCodeEncondingModes();
            InitializeErrorCorrectionLevels();
            InitializeMicroQRCodeSizes();
            InitializeMicroQRCodeMasks();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reads and writes go through the base helpers with this class's per-shape getter and
        /// setter; the store and the UI are updated only when SetEnumPropertyValue reports true.
        /// </summary>
        public QRCodeEncodingMode? SelectedQRMode
        {
            get { return base.GetEnumPropertyValue<QRCodeEncodingMode>(this.GetFromIxtadorMicroQRCodeEncodingMode); }
            set
            {
                // A null coming from the binding is ignored, leaving every shape's setting as it
                // was.
                if (value.HasValue == true)
                {
                    if (this.SetEnumPropertyValue<QRCodeEncodingMode>(this.SetToIxtadorMicroQRCodeEncodingMode, value.Value, false) == true)
                    {
                        this.SetToStore(() => this.SelectedQRMode, value);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same pattern as SelectedQRMode, but the shape setter tries the new level on a
        /// cloned settings object before applying it.
        /// </summary>
        public QRCodeErrorCorrectionLevel? SelectedQRErrorCorrectionLevel
        {
            get { return base.GetEnumPropertyValue<QRCodeErrorCorrectionLevel>(this.GetFromIxtadorErrorCorrectionLevel); }
            set
            {
                if (value.HasValue == true)
                {
                    if (this.SetEnumPropertyValue<QRCodeErrorCorrectionLevel>(this.SetToIxtadorErrorCorrectionLevel, value.Value, false) == true)
                    {
                        this.SetToStore(() => this.SelectedQRErrorCorrectionLevel, value);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Besides the usual store and UI updates, a size change also re-raises
        /// EnableErrorCorrectionLevel, because that flag is computed from the size.
        /// </summary>
        public MicroQRCodeSize? SelectedQRCodeSize
        {
            get { return base.GetEnumPropertyValue<MicroQRCodeSize>(this.GetFromIxtadorQRCodeSize); }
            set
            {
                if (value.HasValue == true)
                {
                    if (this.SetEnumPropertyValue<MicroQRCodeSize>(this.SetToIxtadorQRCodeSize, value.Value, false) == true)
                    {
                        this.SetToStore(() => this.SelectedQRCodeSize, value);
                        // EnableErrorCorrectionLevel has no stored value, so the view learns of
                        // its new result only through this notification.
                        this.RaisePropertyChanged(() => this.EnableErrorCorrectionLevel);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Mask changes follow the same trial-then-commit path as size and encoding mode.
        /// </summary>
        public MicroQRCodeMaskPattern? SelectedQRCodeMask
        {
            get { return base.GetEnumPropertyValue<MicroQRCodeMaskPattern>(this.GetFromIxtadorQRCodeMask); }
            set
            {
                if (value.HasValue == true)
                {
                    if (this.SetEnumPropertyValue<MicroQRCodeMaskPattern>(this.SetToIxtadorQRCodeMask, value.Value, false) == true)
                    {
                        this.SetToStore(() => this.SelectedQRCodeMask, value);
                        this.UpdateReferencePositionUI();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other choice dictionaries, assigning this one also triggers
        /// UpdateReferencePositionUI.
        /// </summary>
        public Dictionary<QRCodeEncodingMode, string> QRCodeEncodingModes
        {
            get { return base.GetFromStore(() => this.QRCodeEncodingModes); }
            set
            {
                this.SetToStore(() => this.QRCodeEncodingModes, value);
                this.UpdateReferencePositionUI();
            }
        }

        public Dictionary<QRCodeErrorCorrectionLevel, string> QRCodeErrorCorrectionLevels
        {
            get { return base.GetFromStore(() => this.QRCodeErrorCorrectionLevels); }
            set { this.SetToStore(() => this.QRCodeErrorCorrectionLevels, value); }
        }

        public Dictionary<MicroQRCodeSize, string> MicroQRCodeSizes
        {
            get { return base.GetFromStore(() => this.MicroQRCodeSizes); }
            set { this.SetToStore(() => this.MicroQRCodeSizes, value); }
        }

        public Dictionary<MicroQRCodeMaskPattern, string> MicroQRCodeMasks
        {
            get { return base.GetFromStore(() => this.MicroQRCodeMasks); }
            set { this.SetToStore(() => this.MicroQRCodeMasks, value); }
        }

        /// <summary>
        /// Computed on each read from SelectedQRCodeSize. It is false when no size value is
        /// available (null) or when the size is S11x11, and true for any other size, for example
        /// S13x13.
        /// </summary>
        public bool EnableErrorCorrectionLevel
        {
            get
            {
                bool result = false;
                if (this.SelectedQRCodeSize.HasValue == true)
                {
                    result = (this.SelectedQRCodeSize.Value != MicroQRCodeSize.S11x11);
                }
                return result;
            }
        }
        #region Orverriden Properties

        /// <summary>
        /// The ignore-new-line option is never editable on this page.
        /// </summary>
        public override bool IsIgnoreNewLineEditable => false;
        #endregion
        #endregion

        #region Helper Methods
        #region Support Micro QR Code

        #region QR Encoding Mode

        /// <summary>
        /// Expects an IxtadorBarcode whose BarcodeSettings is MicroQRCodeSettings; either as cast
        /// yields null otherwise, and the member access would throw.
        /// </summary>
        private QRCodeEncodingMode GetFromIxtadorMicroQRCodeEncodingMode(IxtadorShape shape)
        {
            IxtadorBarcode barcodeShape = shape as IxtadorBarcode;
            MicroQRCodeSettings microQRCodeSettings = barcodeShape.BarcodeSettings as MicroQRCodeSettings;
            // The settings keep the mode as an int, so it is cast back to the enum here.
            return (QRCodeEncodingMode)microQRCodeSettings.EncodeMode;
        }

        private void SetToIxtadorMicroQRCodeEncodingMode(IxtadorShape shape, QRCodeEncodingMode encodingMode)
        {
            IxtadorBarcode barcodeShape = shape as IxtadorBarcode;
            // The size is read before any change because the error text depends on whether the
            // mode is allowed for that size; it is taken from this shape so it is known even
            // when the selected shapes have different sizes.
            MicroQRCodeSize currentQRCodeSize = this.GetFromIxtadorQRCodeSize(shape);
            // Stays true when the settings are not MicroQRCodeSettings, so no change and no error
            // message result in that case.
            bool isloadDataSuccessful = true;
            if (barcodeShape.BarcodeSettings is MicroQRCodeSettings)
            {
                // Temporary BarcodeSettings for getting the data
                MicroQRCodeSettings barcodeSettingsTemp = barcodeShape.BarcodeSettings.Clone() as MicroQRCodeSettings;
                // Set to new QRCodeEncodingMode
                barcodeSettingsTemp.EncodeMode = (int)encodingMode;

                // Only the returned data is tested for success; the trial settings are discarded
                // either way.
                int dataCapacityBits;
                BarcodeData data = barcodeSettingsTemp.GetBarcodeData(out dataCapacityBits);

                // After set to new QRCodeEncodingMode
                // If the whole data is filled properly, then apply this change

                // For example: Currently, this.SelectedQRMode is KANJI (Mode 4); this.QRCodeErrorCorrectionLevel is Error Correction L (7% Recover);
                // this.SelectedQRCodeMask is Mask-01, and data is "Test123Text".
                // If user is attempting to change this.SelectedQRMode to Numeric (Mode 1), it is not acceptable, because data includes alphabets.

                if (data != null && data.FilledData.Length > 0)
                {
                    // After set to new QRCodeEncodingMode
                    // If the whole data is filled properly.
                    ((barcodeShape.BarcodeSettings as MicroQRCodeSettings)).EncodeMode = (int)encodingMode;
                }
                else
                {
                    isloadDataSuccessful = false;
                }
            }
            // Reached when the trial with the new mode produced no data or empty filled data; the
            // real settings keep their old mode.
            if (isloadDataSuccessful == false)
            {
                // Current QR Code Encoding Mode unable to fit the entire data.

                MessageBoxUtil.ShowError(GetQRCodeEncodingModeNotEnoughToFitDataErrorMessage(encodingMode, currentQRCodeSize));
                // The refresh is queued instead of raised at once. It then runs after this setter
                // and the current binding update have returned, and the control re-reads the mode
                // the shape still holds.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.RefreshQRCodeEncodingModes), null);
            }
        }

        /// <summary>
        /// Picks the error text. If the mode is allowed for the size, the text depends on the mode.
        /// Otherwise a formatted not-supported text naming the mode is returned. For example,
        /// Numeric at S11x11 gets the numeric-characters message, while Alphanumeric at S11x11 gets
        /// the not-supported text.
        /// </summary>
        private static string GetQRCodeEncodingModeNotEnoughToFitDataErrorMessage(QRCodeEncodingMode encodingMode, MicroQRCodeSize qrCodeSize)
        {
            if (IsQRCodeEncodingModeSupported(encodingMode, qrCodeSize) == true)
            {
                // Modes without their own case get the generic error text.
                switch (encodingMode)
                {
                    case QRCodeEncodingMode.DefaultEncodingMode:
                        return VPK.Barcode_ErrorMsgDefaultNotSupport;

                    case QRCodeEncodingMode.Alphanumeric:
                        return VPK.Barcode_ErrorMsgSpecialCharacters;

                    case QRCodeEncodingMode.Numeric:
                        return VPK.MicroQRBarcode_ErrorMsgNumericCharactors;

                    case QRCodeEncodingMode.Byte:
                        return VPK.MicroQRBarcode_ErrorMsgByteModeSupport;

                    case QRCodeEncodingMode.Kanji:
                        return VPK.MicroQRBarcode_ErrorMsgKanjiModeSupports;

                    default:
                        return VPK.MicroQRBarcode_ErrorOccured;
                }
            }
            else
            {
                return String.Format(CultureInfo.CurrentCulture, VPK.MicroQRBarcode_ModeIsNotSupported, encodingMode);
            }
        }

        /// <summary>
        /// Only S11x11 and S13x13 have an allowed-mode list. S11x11 allows Default and Numeric, and
        /// S13x13 adds Alphanumeric. Every other size returns false, so a failing mode change at
        /// S15x15 or S17x17 always shows the not-supported text.
        /// </summary>
        private static bool IsQRCodeEncodingModeSupported(QRCodeEncodingMode encodingMode, MicroQRCodeSize qrCodeSize)
        {
            if (qrCodeSize == MicroQRCodeSize.S11x11)
            {
                if (encodingMode == QRCodeEncodingMode.DefaultEncodingMode
                    || encodingMode == QRCodeEncodingMode.Numeric)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (qrCodeSize == MicroQRCodeSize.S13x13)
            {
                if (encodingMode == QRCodeEncodingMode.DefaultEncodingMode
                    || encodingMode == QRCodeEncodingMode.Numeric
                    || encodingMode == QRCodeEncodingMode.Alphanumeric)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region Error Correction Level

        /// <summary>
        /// The settings store the level as the enum itself, so no cast is needed, unlike mode, size
        /// and mask.
        /// </summary>
        private QRCodeErrorCorrectionLevel GetFromIxtadorErrorCorrectionLevel(IxtadorShape shape)
        {
            IxtadorBarcode barcodeShape = shape as IxtadorBarcode;
            MicroQRCodeSettings microQRCodeSettings = barcodeShape.BarcodeSettings as MicroQRCodeSettings;
            return microQRCodeSettings.ErrorCorrectionLevel;
        }

        /// <summary>
        /// Applies the same trial as the mode setter. The level is set on a clone, and the real
        /// settings change only if the clone still yields filled data.
        /// </summary>
        private void SetToIxtadorErrorCorrectionLevel(IxtadorShape shape, QRCodeErrorCorrectionLevel errorCorrectionLevel)
        {
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            bool isErrorCorrectionLevelSupported = true;
            if (barcode.BarcodeSettings is MicroQRCodeSettings)
            {
                // Temporary BarcodeSettings for getting the data
                MicroQRCodeSettings barcodeSettingsTemp = barcode.BarcodeSettings.Clone() as MicroQRCodeSettings;
                // Set to new error correction level
                barcodeSettingsTemp.ErrorCorrectionLevel = errorCorrectionLevel;

                int dataCapacityBits;
                BarcodeData data = barcodeSettingsTemp.GetBarcodeData(out dataCapacityBits);

                if (data != null && data.FilledData.Length > 0)
                {
                    ((barcode.BarcodeSettings as MicroQRCodeSettings)).ErrorCorrectionLevel = errorCorrectionLevel;
                }
                else
                {
                    // The flag is cleared only when the trial fails; shapes whose settings are
                    // another type are left unchanged with no message.
                    isErrorCorrectionLevelSupported = false;
                }
            }
            if (isErrorCorrectionLevelSupported == false)
            {
                // Current error correction level unable to fit the entire data.

                MessageBoxUtil.ShowError(VPK.MicroQRCodeSizeNotEnoughToFitDataString);
                // Queued so that the refresh runs after the setter returns and the control
                // re-reads the unchanged level.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.RefreshQRCodeErrorCorrectionLevel), null);
            }
        }
        #endregion

        /// <summary>
        /// There is no type check here: the shape is assumed to hold MicroQRCodeSettings, since
        /// Version is set on the as-cast clone directly.
        /// </summary>
        private void SetToIxtadorQRCodeSize(IxtadorShape shape, MicroQRCodeSize microQRCodeSize)
        {
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            MicroQRCodeSettings tempMicroQRCodeSettings = barcode.BarcodeSettings.Clone() as MicroQRCodeSettings;
            // The Version property holds the size as its int enum value.
            tempMicroQRCodeSettings.Version = (int)microQRCodeSize;

            int dataCapacityBits;
            BarcodeData data = tempMicroQRCodeSettings.GetBarcodeData(out dataCapacityBits);

            // A size too small for the current data yields null or empty filled data, so the shape
            // keeps its old size.
            if (data != null && data.FilledData.Length > 0)
            {
                (barcode.BarcodeSettings as MicroQRCodeSettings).Version = (int)microQRCodeSize;
            }
            else
            {
                // Current QR Code Sizes unable to fit the entire data.
                MessageBoxUtil.ShowError(VPK.MicroQRCodeSizeNotEnoughToFitDataString);
                // The failure text comes from the same resource as the error-correction failure,
                // and the size list is refreshed after the setter returns.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.RefreshQRCodeSizes), null);
            }
        }

        /// <summary>
        /// Converts the int Version back to MicroQRCodeSize. The mode setter also calls this to
        /// choose its error text.
        /// </summary>
        private MicroQRCodeSize GetFromIxtadorQRCodeSize(IxtadorShape shape)
        {
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            MicroQRCodeSettings barcodeSettings = barcode.BarcodeSettings as MicroQRCodeSettings;
            return (MicroQRCodeSize)barcodeSettings.Version;
        }

        #region QR Code Masks

        /// <summary>
        /// The mask trial also runs on a clone, so the shape's real mask changes only after the
        /// data is confirmed to fill.
        /// </summary>
        private void SetToIxtadorQRCodeMask(IxtadorShape shape, MicroQRCodeMaskPattern microQRMask)
        {
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            MicroQRCodeSettings tempMicroQRCodeSettings = barcode.BarcodeSettings.Clone() as MicroQRCodeSettings;
            tempMicroQRCodeSettings.Mask = (int)microQRMask;

            int dataCapacityBits;
            BarcodeData barcodeData = tempMicroQRCodeSettings.GetBarcodeData(out dataCapacityBits);

            if (barcodeData != null && barcodeData.FilledData.Length > 0)
            {
                (barcode.BarcodeSettings as MicroQRCodeSettings).Mask = (int)microQRMask;
            }
            else
            {
                // Current QR Code Masks unable to fit the entire data.
                MessageBoxUtil.ShowError(VPK.MicroQRCodeSizeNotEnoughToFitDataString);
                // Queued so the mask control re-reads the mask the shape still holds once this
                // setter has returned.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(this.RefreshQRCodeMask), null);
            }
        }

        /// <summary>
        /// Mask is stored as an int and cast back to MicroQRCodeMaskPattern.
        /// </summary>
        private MicroQRCodeMaskPattern GetFromIxtadorQRCodeMask(IxtadorShape shape)
        {
            IxtadorBarcode barcode = shape as IxtadorBarcode;
            MicroQRCodeSettings barcodeSettings = barcode.BarcodeSettings as MicroQRCodeSettings;
            return (MicroQRCodeMaskPattern)barcodeSettings.Mask;
        }
        #endregion

        #region Dictionary Data
        /// <summary>
        /// Built from every value of QRCodeEncodingMode in enum order.
        /// </summary>
        private void InitializeQRCodeEncondingModes()
        {
            this.QRCodeEncodingModes = new Dictionary<QRCodeEncodingMode, string>();
            foreach (QRCodeEncodingMode encondingMode in Enum.GetValues(typeof(QRCodeEncodingMode)))
            {
                // The default mode is labeled with the two characters at index 5 of its enum name.
                // Alphanumeric is left out, so it is not offered in the list.
                if (encondingMode == QRCodeEncodingMode.DefaultEncodingMode)
                {
                    this.QRCodeEncodingModes.Add(encondingMode, encondingMode.ToString().Substring(5, 2));
                }
                else if (encondingMode != QRCodeEncodingMode.Alphanumeric)
                {
                    // All other modes are labeled with their plain enum name.
                    this.QRCodeEncodingModes.Add(encondingMode, encondingMode.ToString());
                }
            }
        }
        /// <summary>
        /// Only levels L, M and Q are offered.
        /// </summary>
        private void InitializeErrorCorrectionLevels()
        {
            this.QRCodeErrorCorrectionLevels = new Dictionary<QRCodeErrorCorrectionLevel, string>()
            {
                { QRCodeErrorCorrectionLevel.L, VPK.QrCodeLRecovers7 },
                { QRCodeErrorCorrectionLevel.M, VPK.QrCodeMRecovers15 },
                { QRCodeErrorCorrectionLevel.Q, VPK.QrCodeQRecovers25 }
            };
        }

        /// <summary>
        /// Four sizes are offered, from S11x11 to S17x17.
        /// </summary>
        private void InitializeMicroQRCodeSizes()
        {
            this.MicroQRCodeSizes = new Dictionary<MicroQRCodeSize, String>()
                                        {
                                            { MicroQRCodeSize.S11x11, ZVK.A(59351) },
                                            { MicroQRCodeSize.S13x13, ZVK.A(59362) },
                                            { MicroQRCodeSize.S15x15, ZVK.A(59373) },
                                            { MicroQRCodeSize.S17x17, ZVK.A(59384) }
                                        };
        }

        /// <summary>
        /// Offers the default pattern and masks 0 through 3.
        /// </summary>
        private void InitializeMicroQRCodeMasks()
        {
            this.MicroQRCodeMasks = new Dictionary<MicroQRCodeMaskPattern, string>()
                                        {
                                            { MicroQRCodeMaskPattern.Default, VPK.QrCodeMaskDefault },
                                            { MicroQRCodeMaskPattern.Mask0, VPK.QrCodeMask0 },
                                            { MicroQRCodeMaskPattern.Mask1, VPK.QrCodeMask1 },
                                            { MicroQRCodeMaskPattern.Mask2, VPK.QrCodeMask2 },
                                            { MicroQRCodeMaskPattern.Mask3, VPK.QrCodeMask3 }
                                        };
        }
        #endregion
        #region UI Update on Reference Position Change
        /// <summary>
        /// After a reference-position change, only the X and Y location bindings need to be
        /// re-read.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            this.RaisePropertyChanged(() => this.LocationX);
            this.RaisePropertyChanged(() => this.LocationY);
        }

        /// <summary>
        /// These four refresh methods are the dispatcher callbacks queued by failed setters. Each
        /// raises PropertyChanged by name, so the bound control reloads the current value from the
        /// shapes.
        /// </summary>
        private void RefreshQRCodeEncodingModes()
        {
            this.RaisePropertyChanged(ZVK.A(59395));
        }

        /// <summary>
        /// Queued by SetToIxtadorErrorCorrectionLevel when the new level does not fit the data.
        /// </summary>
        private void RefreshQRCodeErrorCorrectionLevel()
        {
            this.RaisePropertyChanged(ZVK.A(59424));
        }

        /// <summary>
        /// Queued by SetToIxtadorQRCodeSize when the new size is too small for the data.
        /// </summary>
        private void RefreshQRCodeSizes()
        {
            this.RaisePropertyChanged(ZVK.A(59485));
        }

        /// <summary>
        /// Queued by SetToIxtadorQRCodeMask when the trial mask yields no filled data.
        /// </summary>
        private void RefreshQRCodeMask()
        {
            this.RaisePropertyChanged(ZVK.A(59522));
        }
        #endregion
        #endregion
        #endregion
    }
}
