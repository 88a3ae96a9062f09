/*
 * Holds the view-state properties of the barcode editing dialog's view model. Editable values live
 * in the property store and are read and written through GetFromStore and SetToStore. Read-only
 * flags are computed from the selected barcode subtype and the hatch pattern, and a view can bind
 * to them to enable or show controls. The derived flags build on each other: the per-type flags
 * feed CanMergeCells, IsLinearBarcodeSelected, IsAspectRatioNotMaintain and
 * IsScanDirectionEnabled, and the last feeds the vertical and horizontal scan direction flags.
 * Setters whose value affects other members raise PropertyChanged for those dependents. Every
 * accessor catches any exception, passes it with the relevant values to a QPK method and rethrows
 * it with a bare throw, which keeps the original stack trace.
 */
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;

namespace A
{
    internal partial class BarcodeDialogVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// A plain stored flag. Its setter notifies no other property, and no derived flag in this
        /// file reads it.
        /// </summary>
        public Boolean IsHatchLineMergeCells
        {
            get
            {
                try
                {
                    // The lambda refers back to this same property, and evaluating it would call
                    // this getter again. It is there to name the store entry.
                    return GetFromStore(() => IsHatchLineMergeCells);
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
                    SetToStore(() => IsHatchLineMergeCells, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public Boolean IsDynamic
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsDynamic);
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
                    // The four notifications below are raised after every set, even when the
                    // stored value did not change. This differs from TextError and
                    // VariableNameError, which notify only when SetToStore returns true.
                    // VariableName has no setter and no store entry of its own, so this
                    // notification is the only signal that bound views should re-read it.
                    SetToStore(() => IsDynamic, value);
                    RaisePropertyChanged(() => VariableName);
                    RaisePropertyChanged(() => FlipHorizontally);
                    RaisePropertyChanged(() => FlipVertically);
                    RaisePropertyChanged(() => CanCommit);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// This is read-only and comes from the field m_variableName. If the barcode is dynamic and
        /// the field is "", each read calls CreateUniqueVariableName again, and this getter never
        /// writes the result back to the field. If the field holds "Lot" and the barcode is static,
        /// the getter returns String.Empty.
        /// </summary>
        public String VariableName
        {
            get
            {
                String text = default(String);
                try
                {
                    text = this.m_variableName;
                    // A stored name wins when the barcode is dynamic. An empty or null stored name
                    // falls back to CreateUniqueVariableName(). A static barcode always reports an empty name, even if
                    // one is stored.
                    if (String.IsNullOrEmpty(text) && IsDynamic)
                    {
                        text = this.CreateUniqueVariableName();
                    }
                    else if (!IsDynamic)
                    {
                        text = String.Empty;
                    }
                    return text;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, text);
                    throw;
                }
            }
        }
        public Boolean IsDataMatrixSelected
        {
            get
            {
                // These locals are declared outside the try so that the catch can pass whatever
                // values they held when the exception occurred.
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.DataMatrix;
                    // This has the same result as SelectedBarcodeSubType ==
                    // BarcodeType.DataMatrix. When the subtype is null, GetValueOrDefault returns
                    // the enum's default value, and the HasValue test keeps the result false even
                    // if DataMatrix happened to be that default. The same pattern recurs in every
                    // per-type flag below.
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same nullable test as IsDataMatrixSelected, applied to SEMI_T7_0516. This
        /// family counts as non-linear and keeps the aspect ratio unlocked.
        /// </summary>
        public Boolean IsSEMI_T7_0516Selected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.SEMI_T7_0516;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same nullable test, applied to SemiT195. IsLinearBarcodeSelected does not
        /// exclude this type, so it counts as linear, and ShowHumanReadablePanel therefore has to
        /// test it on its own.
        /// </summary>
        public Boolean IsSEMI_T1_95Selected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.SemiT195;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same nullable test, applied to QRCode.
        /// </summary>
        public Boolean IsQRCodeSelected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.QRCode;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }
        /// <summary>
        /// True only for DataMatrix, QRCode and MicroQRCode. Both PDF417 kinds, the SEMI families
        /// and linear types give false, as does a null subtype.
        /// </summary>
        public Boolean CanMergeCells
        {
            get
            {
                try
                {
                    return IsDataMatrixSelected || IsQRCodeSelected || IsMicroQRCodeSelected;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same nullable test, applied to MicroQRCode. It also gates
        /// EnableMicroQRCodeErrorCorrectionLevel.
        /// </summary>
        public Boolean IsMicroQRCodeSelected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.MicroQRCode;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }

        public Boolean IsPDF417CommonSelected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    // Trace: PDF417 fails the condition below and returns true. MacroPDF417 enters
                    // the branch and matches the second test. A null subtype fails both tests and
                    // returns false.
                    barcodeType = BarcodeType.PDF417;
                    // True for either kind of PDF417, plain or macro; each also has its own
                    // flag.
                    if (selectedBarcodeSubType.GetValueOrDefault() != barcodeType || !selectedBarcodeSubType.HasValue)
                    {
                        // The property is read a second time here. barcodeType is reassigned so
                        // that, if this path throws, the catch reports MacroPDF417 as the type
                        // being tested.
                        selectedBarcodeSubType = this.SelectedBarcodeSubType;
                        barcodeType = BarcodeType.MacroPDF417;
                        return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }
        /// <summary>
        /// Matches plain PDF417 only; MacroPDF417 gives false here. IsPDF417CommonSelected covers
        /// both kinds.
        /// </summary>
        public Boolean IsPDF417Selected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.PDF417;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }
        /// <summary>
        /// Matches MacroPDF417 only. IsScanDirectionEnabled tests it next to the common flag, even
        /// though the common flag already covers it.
        /// </summary>
        public Boolean IsMacroPDF417Selected
        {
            get
            {
                Nullable<BarcodeType> selectedBarcodeSubType = default(Nullable<BarcodeType>);
                BarcodeType barcodeType = default(BarcodeType);
                try
                {
                    selectedBarcodeSubType = this.SelectedBarcodeSubType;
                    barcodeType = BarcodeType.MacroPDF417;
                    return (selectedBarcodeSubType.GetValueOrDefault() == barcodeType ? selectedBarcodeSubType.HasValue : false);
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, selectedBarcodeSubType, barcodeType);
                    throw;
                }
            }
        }
        public Boolean IsLinearBarcodeSelected
        {
            get
            {
                try
                {
                    // The type is defined by exclusion, so anything not in this list counts as
                    // linear. That includes a null subtype and SemiT195. MacroPDF417 is excluded
                    // through IsPDF417CommonSelected.
                    return !IsDataMatrixSelected && !IsQRCodeSelected && !IsMicroQRCodeSelected && !IsPDF417CommonSelected && !IsSEMI_T7_0516Selected;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Boolean ShowHumanReadablePanel
        {
            get
            {
                try
                {
                    // Trace: any 2D or SEMI T7 subtype returns true here. A linear subtype
                    // continues to the SEMI T1-95 test. Since T1-95 always counts as linear, the
                    // result is false exactly when SemiT195 is selected.
                    if (!IsLinearBarcodeSelected)
                    {
                        return true;
                    }
                    if (IsSEMI_T1_95Selected)
                    {
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public CanvasDialogType DialogType
        {
            get
            {
                try
                {
                    // Always the barcode dialog; the value does not depend on state.
                    return CanvasDialogType.BarcodeEditing;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// A stored size with no dependent notifications. PreviewHeight below follows the same
        /// pattern.
        /// </summary>
        public Single PreviewWidth
        {
            get
            {
                try
                {
                    return GetFromStore(() => PreviewWidth);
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
                    SetToStore(() => PreviewWidth, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public Single PreviewHeight
        {
            get
            {
                try
                {
                    return GetFromStore(() => PreviewHeight);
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
                    SetToStore(() => PreviewHeight, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Holds the text validation message. A null or empty value means no error as far as
        /// CanCommit is concerned.
        /// </summary>
        public String TextError
        {
            get
            {
                try
                {
                    return GetFromStore(() => TextError);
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
                    // CanCommit is re-announced only when SetToStore returns true. Assigning the
                    // same message again therefore raises nothing extra.
                    if (SetToStore(() => TextError, value))
                    {
                        RaisePropertyChanged(() => CanCommit);
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// This mirrors TextError for the variable name. Any non-empty message blocks CanCommit.
        /// </summary>
        public String VariableNameError
        {
            get
            {
                try
                {
                    return GetFromStore(() => VariableNameError);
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
                    if (SetToStore(() => VariableNameError, value))
                    {
                        RaisePropertyChanged(() => CanCommit);
                    }
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }


        public Boolean IsLineHatchSelected
        {
            get
            {
                try
                {
                    // Only the line pattern. IsLineOrHelixHatchSelected also accepts the helix,
                    // so the two differ for that value.
                    return HatchStyle == BarcodeHatchPatternType.Line;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Boolean IsDotHatchSelected
        {
            get
            {
                try
                {
                    // The dot pattern counts as dot hatching.
                    return HatchStyle == BarcodeHatchPatternType.Dot;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Boolean IsLineOrHelixHatchSelected
        {
            get
            {
                try
                {
                    // Accepts the helix as well, unlike IsLineHatchSelected.
                    return HatchStyle == BarcodeHatchPatternType.Line || HatchStyle == BarcodeHatchPatternType.Helix;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Boolean IsCircleHatchSelected
        {
            get
            {
                try
                {
                    // Only the circle pattern counts.
                    return HatchStyle == BarcodeHatchPatternType.Circle;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Boolean IsDotCircleHatchSelected
        {
            get
            {
                try
                {
                    // Only the dot circle pattern counts.
                    return HatchStyle == BarcodeHatchPatternType.DotCircle;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The result depends on the Text, TextError and VariableNameError values and on
        /// HumanReadableDataVM.IsValidHRData. Example: Text "ABC", TextError null,
        /// VariableNameError "" and IsValidHRData true give true. An empty Text gives false
        /// whatever the errors are. If HumanReadableDataVM is null, the dereference throws, and the
        /// catch reports and rethrows it.
        /// </summary>
        public Boolean CanCommit
        {
            get
            {
                try
                {
                    // In this file, the IsDynamic, TextError and VariableNameError setters are the
                    // ones that raise change notifications for this property.
                    return !String.IsNullOrEmpty(Text) && String.IsNullOrEmpty(TextError) && String.IsNullOrEmpty(VariableNameError) && HumanReadableDataVM.IsValidHRData;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// True for DataMatrix, QRCode, MicroQRCode and SEMI T7. PDF417, MacroPDF417, SemiT195, the
        /// other linear types and a null subtype give false.
        /// </summary>
        public Boolean IsAspectRatioNotMaintain
        {
            get
            {
                try
                {
                    return IsDataMatrixSelected || IsQRCodeSelected || IsMicroQRCodeSelected || IsSEMI_T7_0516Selected;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Boolean EnableMicroQRCodeErrorCorrectionLevel
        {
            get
            {
                Boolean flag = default(Boolean);
                try
                {
                    // The flag starts false, so every subtype other than MicroQRCode returns false
                    // without reading MicroQRCodeSize.
                    flag = false;
                    if (IsMicroQRCodeSelected)
                    {
                        // Example: a Micro QR Code at size S11x11 gives false, and any other Micro
                        // QR size gives true.
                        flag = MicroQRCodeSize != WelveVex.ScanDevice.Base.MicroQRCodeSize.S11x11;
                    }
                    return flag;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, flag);
                    throw;
                }
            }
        }
        public Action<InputValidationArgs<Int32>> CustomRowValidationCommand
        {
            get
            {
                try
                {
                    // Each read creates a new delegate bound to this instance's
                    // ValidateNumberOfRows. Two reads give distinct objects, but they compare
                    // equal because delegate equality compares the target and the method.
                    return new Action<InputValidationArgs<Int32>>(this.ValidateNumberOfRows);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        public Action<InputValidationArgs<Int32>> CustomColomnValidationCommand
        {
            get
            {
                try
                {
                    // Same as CustomRowValidationCommand, but bound to ValidateNumberOfColumns.
                    return new Action<InputValidationArgs<Int32>>(this.ValidateNumberOfColumns);
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// This is backed by the field m_humanReadableDataVM and not by the store. Its setter
        /// raises no change notification, yet CanCommit reads IsValidHRData through it.
        /// </summary>
        public BarcodeHumanReadableVM HumanReadableDataVM
        {
            get
            {
                try
                {
                    return this.m_humanReadableDataVM;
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
                    this.m_humanReadableDataVM = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Four stored lookup tables: horizontal and vertical, each for hatching and for the hatch
        /// line. Each table maps a BarcodeScanDirection to a display string that a selector can
        /// list. None of the four setters notifies other members.
        /// </summary>
        public Dictionary<BarcodeScanDirection, String> HorizontalHatchingDirectionItems
        {
            get
            {
                try
                {
                    return GetFromStore(() => HorizontalHatchingDirectionItems);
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
                    SetToStore(() => HorizontalHatchingDirectionItems, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public Dictionary<BarcodeScanDirection, String> HorizontalHatchLineDirectionItems
        {
            get
            {
                try
                {
                    return GetFromStore(() => HorizontalHatchLineDirectionItems);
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
                    SetToStore(() => HorizontalHatchLineDirectionItems, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public Dictionary<BarcodeScanDirection, String> VerticalHatchLineDirectionItems
        {
            get
            {
                try
                {
                    return GetFromStore(() => VerticalHatchLineDirectionItems);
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
                    SetToStore(() => VerticalHatchLineDirectionItems, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
        public Dictionary<BarcodeScanDirection, String> VerticalHatchingDirectionItems
        {
            get
            {
                try
                {
                    return GetFromStore(() => VerticalHatchingDirectionItems);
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
                    SetToStore(() => VerticalHatchingDirectionItems, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// This gates both directional flags below. When it is false, the vertical and horizontal
        /// flags are both false.
        /// </summary>
        public Boolean IsScanDirectionEnabled
        {
            get
            {
                try
                {
                    // Needs the line pattern; the helix gives false, see IsLineHatchSelected.
                    // The 2D families and both PDF417 kinds disable it; the SEMI families keep
                    // it.
                    return IsLineHatchSelected && !IsDataMatrixSelected && !IsQRCodeSelected && !IsMicroQRCodeSelected && !IsPDF417CommonSelected && !IsMacroPDF417Selected;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Boolean IsVerticalScanDirectionEnabled
        {
            get
            {
                try
                {
                    // Because of && short-circuiting, IsHatchLineVertical is read only when
                    // scanning is enabled. This flag and the horizontal one are never true at the
                    // same time.
                    return IsScanDirectionEnabled && IsHatchLineVertical;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        public Boolean IsHorizontalScanDirectionEnabled
        {
            get
            {
                try
                {
                    // This is the complement of the vertical case. It is true when scanning is
                    // enabled and the hatch line is not vertical.
                    return IsScanDirectionEnabled && !IsHatchLineVertical;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }
        /// <summary>
        /// The stored horizontal hatch-line direction, a BarcodeScanDirection value. Its setter
        /// notifies no dependent property.
        /// </summary>
        public BarcodeScanDirection HorizontalHatchLineDirection
        {
            get
            {
                try
                {
                    return GetFromStore(() => HorizontalHatchLineDirection);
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
                    SetToStore(() => HorizontalHatchLineDirection, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }
    }
}
