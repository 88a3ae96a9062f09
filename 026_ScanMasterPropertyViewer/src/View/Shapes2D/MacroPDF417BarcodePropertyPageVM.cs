/*
 * Exposes Macro PDF417 barcode settings (width, compaction mode and error-correction level) as
 * nullable bindable properties for a property page over a collection of 2D shapes. Each getter
 * hands a per-shape reader to a base helper. Each setter ignores null, writes through a base
 * helper, and only when that reports success records the value with SetToStore and calls
 * UpdateReferencePositionUI. The override at the end re-announces LocationX and LocationY.
 */
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using CompactionModes = A.PDF417BarcodePropertyPageBaseVM.CompactionModes;
using PDF417ErrorCorrectionLevel = WelveVex.ScanDevice.Base.Pdf417ErrorCorrectionLevel;

namespace ScanMaster.PropertyViewer.View.Shapes2D
{
    /// <summary>
    /// The attribute pairs this view model with the MacroPDF417BarcodePropertyPage view.
    /// </summary>
    [DataTemplateView(typeof(MacroPDF417BarcodePropertyPage))]
    internal class MacroPDF417BarcodePropertyPageVM : global::A.PDF417BarcodePropertyPageBaseVM
    {
        public MacroPDF417BarcodePropertyPageVM(
            ObservableCollection<Shape2DViewModel> inShapes,
            IShape2DPropertyPageService inService)
            : base(inShapes, inService)
        {
        }
        #region Property Bindings
        public float? Width
        {
            get => GetFloatPropertyValue(GetWidth);
            // Width must pass ValidateLengthProperty before anything is written, so a rejected
            // length leaves the shapes, the store and the UI untouched.
            set
            {
                if (value != null)
                {
                    if (ValidateLengthProperty(value.Value))
                    {
                        if (SetFloatPropertyValue(SetWidth, value.Value))
                        {
                            // The value is stored and the reference-position UI refreshed only
                            // after SetFloatPropertyValue returns true.
                            SetToStore(() => Width, value);
                            UpdateReferencePositionUI();
                        }
                    }
                }
            }
        }
        public CompactionModes? CompactionMode
        {
            get => GetEnumPropertyValue<CompactionModes>(GetCompactionModes);
            set
            {
                if (value != null)
                {
                    // The write goes through the base class's SetValue rather than a setter in
                    // this class, with false as the last argument; reading uses GetCompactionModes
                    // below.
                    if (SetEnumPropertyValue<CompactionModes>(SetValue, value.Value, false))
                    {
                        SetToStore(() => CompactionMode, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }
        public PDF417ErrorCorrectionLevel? ErrorCorrectionLevel
        {
            get => GetEnumPropertyValue<PDF417ErrorCorrectionLevel>(GetECLevel);
            set
            {
                if (value != null)
                {
                    // Uses the same base SetValue path as CompactionMode.
                    if (SetEnumPropertyValue<PDF417ErrorCorrectionLevel>(SetValue, value.Value, false))
                    {
                        SetToStore(() => ErrorCorrectionLevel, value);
                        UpdateReferencePositionUI();
                    }
                }
            }
        }
        #endregion

        #region Put Value Functions
        /// <summary>
        /// Assumes the shape is an IxtadorBarcode whose BarcodeSettings is a
        /// MacroPDF417BarcodeSetting; both casts use as, so any other type gives null.
        /// </summary>
        void SetWidth(IxtadorShape inShape, float inWidth)
        {
            var MPDF417 = inShape as IxtadorBarcode;
            var Setting = MPDF417.BarcodeSettings as MacroPDF417BarcodeSetting;
            Setting.Width = inWidth;
        }
        #endregion


        #region Get Value Functions
        float GetWidth(IxtadorShape inShape)
        {
            var MPDF417 = inShape as IxtadorBarcode;
            var Setting = MPDF417.BarcodeSettings as MacroPDF417BarcodeSetting;
            return Setting.Width;
        }
        CompactionModes GetCompactionModes(IxtadorShape inShape)
        {
            var MPDF417 = inShape as IxtadorBarcode;
            var Setting = MPDF417.BarcodeSettings as MacroPDF417BarcodeSetting;
            // The stored compaction mode is cast directly to the enum, so its numeric values must
            // match CompactionModes.
            return (CompactionModes)Setting.CompactMode;
        }
        PDF417ErrorCorrectionLevel GetECLevel(IxtadorShape inShape)
        {
            var MPDF417 = inShape as IxtadorBarcode;
            var Setting = MPDF417.BarcodeSettings as MacroPDF417BarcodeSetting;
            return (PDF417ErrorCorrectionLevel)Setting.ErrorCorrectionLevel;
        }
        #endregion

        /// <summary>
        /// Raising change notifications for LocationX and LocationY makes bound fields re-read the
        /// shape position after a reference-position change.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => LocationX);
            RaisePropertyChanged(() => LocationY);
        }
    }
}
