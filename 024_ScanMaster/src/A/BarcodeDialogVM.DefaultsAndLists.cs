/*
 * Prepares the barcode dialog's settings and choice lists and exposes part of its settings as
 * properties. ResetToDefaults puts every barcode setting back to its starting value, and each Init
 * method replaces one dictionary that maps an enum value to the text shown for it. Most properties
 * here read and write the shared property store through GetFromStore and SetToStore. Some setters
 * then rebuild the serialized text or raise change events for dependent properties and commands.
 * Every member wraps its work in try/catch, passes the exception and its local state to QPK, and
 * rethrows it with "throw;" so the original stack trace is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;

using Ixtador.Forms.Cad;
using Ixtador.Framework.Barcode;

using ScanMaster.Data.SerialNumber;

using ScanMasterDesigner.Framework.Wpf;
using DataMatrixFormat = WelveVex.ScanDevice.Base.DataMatrixFormat;
using DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize;
using MicroQRCodeSize = WelveVex.ScanDevice.Base.MicroQRCodeSize;
using MicroQRCodeMaskPattern = WelveVex.ScanDevice.Base.MicroQRCodeMaskPattern;

namespace A
{
    internal partial class BarcodeDialogVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        #region Methods

        /// <summary>
        /// Restores every barcode setting, including the nested human-readable settings, to its
        /// starting value. Lengths come from fixed per-inch defaults multiplied by the document
        /// unit's CustomUnitsPerInch, so they match the unit the document is drawn in. For example,
        /// a default of 0.5 with a factor of 25.4 gives 12.7.
        /// </summary>
        private void ResetToDefaults()
        {
            // These locals are declared outside the try block so the catch block can pass them to
            // QPK. If the failure happens before they are assigned, they still hold their default
            // values.
            float unitsPerInch = default;
            float defaultHeight = default;
            float defaultWidth = default;
            float defaultLineSpace = default;
            Ixtador.Framework.Unit unit = default;
            try
            {
                // Type and subtype are set from stored constants, and the text is cleared to an
                // empty string rather than null.
                this.SelectedBarcodeType = (BarcodeBaseType)ROK.A(105195);
                this.SelectedBarcodeSubType = (BarcodeType)ROK.A(105199);
                this.Text = string.Empty;
                // The unit is read once, and its conversion factor scales the height, width, line
                // space and circle radius below.
                unit = this.DocumentUnit;
                unitsPerInch = unit.CustomUnitsPerInch;
                defaultHeight = (float)ROK.esw(105203);
                defaultWidth = (float)ROK.esw(105207);
                defaultLineSpace = (float)ROK.esw(105211);
                this.Height = defaultHeight * unitsPerInch;
                this.Width = defaultWidth * unitsPerInch;
                this.HatchLineSpace = defaultLineSpace * unitsPerInch;
                // The circle radius comes from the same line-space default divided by a further
                // constant, then scaled. It therefore changes in step with the hatch line space.
                this.HatchCircleRadius = defaultLineSpace / (float)ROK.esw(105215) * unitsPerInch;
                this.DotsPerCircle = ROK.A(105219);
                this.MarkingOrder = (Ixtador.Framework.MarkingOrder)ROK.A(105223);
                this.DataMatrixSize = (DataMatrixSize)ROK.A(105227);
                this.SEMI_T7_0516Size = (SEMI_T7_0516Size)ROK.A(105231);
                this.DataMatrixFormat = (DataMatrixFormat)ROK.A(105235);
                this.QRCodeSize = (QRCodeSize)ROK.A(105239);
                this.QRCodeMaskPattern = (QRCodeMaskPattern)ROK.A(105243);
                this.MicroQRCodeSize = (MicroQRCodeSize)ROK.A(105247);
                this.MicroQRCodeMaskPattern = (MicroQRCodeMaskPattern)ROK.A(105251);
                // PrintRatio is a plain float taken from ROK.esw and is not scaled by the document
                // unit.
                this.PrintRatio = (float)ROK.esw(105255);
                this.NumberOfRows = ROK.A(105259);
                this.NumberOfColumns = ROK.A(105263);
                this.HatchDotDuration = ROK.A(105267);
                // These flags come from integer constants, where any nonzero value means true.
                this.IsHatchLineSerpentine = ROK.A(105271) != 0;
                this.IsHatchLineVertical = ROK.A(105275) != 0;
                this.IsHatchLineMergeCells = ROK.A(105279) != 0;
                // The nested human-readable view model resets itself. OnSettingsReset runs last,
                // so it sees the settings after every assignment above has been made.
                this.HumanReadableDataVM.SetDefaults();
                this.OnSettingsReset();
            }
            catch (Exception ex)
            {
                // Passes the exception together with the partly computed values to QPK; the bare
                // throw then rethrows it with its original stack trace.
                QPK.F(ex, this, unitsPerInch, defaultHeight, defaultWidth, defaultLineSpace, unit);
                throw;
            }
        }

        /// <summary>
        /// Replaces BarcodeTypes with a new dictionary of 17 base types, each paired with a display
        /// string from MJJ. A collection initializer calls Add, so two keys that cast to the same
        /// value would throw ArgumentException, and the dictionary would not be assigned.
        /// </summary>
        private void InitBarcodeTypes()
        {
            try
            {
                this.BarcodeTypes = new Dictionary<BarcodeBaseType, string>()
                {
                    { (BarcodeBaseType)ROK.A(105283), (string)MJJ.BarcodeType_Codabar },
                    { (BarcodeBaseType)ROK.A(105287), (string)MJJ.BarcodeType_SemiT195 },
                    { (BarcodeBaseType)ROK.A(105291), (string)MJJ.BarcodeType_Code11 },
                    { (BarcodeBaseType)ROK.A(105295), (string)MJJ.BarcodeType_Code128 },
                    { (BarcodeBaseType)ROK.A(105299), (string)MJJ.BarcodeType_Code2of5 },
                    { (BarcodeBaseType)ROK.A(105303), (string)MJJ.BarcodeType_Code39 },
                    { (BarcodeBaseType)ROK.A(105307), (string)MJJ.BarcodeType_Code93 },
                    { (BarcodeBaseType)ROK.A(105311), (string)MJJ.BarcodeType_DataMatrix },
                    { (BarcodeBaseType)ROK.A(105315), (string)MJJ.BarcodeType_EAN },
                    { (BarcodeBaseType)ROK.A(105319), (string)MJJ.BarcodeType_MSI },
                    { (BarcodeBaseType)ROK.A(105323), (string)MJJ.BarcodeType_UPCA },
                    { (BarcodeBaseType)ROK.A(105327), (string)MJJ.BarcodeType_UPCE },
                    { (BarcodeBaseType)ROK.A(105331), (string)MJJ.BarcodeType_QRCode },
                    { (BarcodeBaseType)ROK.A(105335), (string)MJJ.BarcodeType_MicroQRCode },
                    { (BarcodeBaseType)ROK.A(105339), (string)MJJ.BarcodeType_PDF417 },
                    { (BarcodeBaseType)ROK.A(105343), (string)MJJ.BarcodeType_MacroPDF417 },
                    { (BarcodeBaseType)ROK.A(105347), (string)MJJ.BarcodeType_SEMI_T7_0516 },
                };
            }
            catch (Exception ex)
            {
                // The exception goes to QPK with only this instance, because the method has no
                // locals to report.
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Replaces DataMatrixSizes with 30 entries. Each key is cast from ROK.A, and each label
        /// comes from QOK.A. The order of the initializer is the dictionary's insertion order.
        /// </summary>
        private void InitDataMatrixSizes()
        {
            try
            {
                this.DataMatrixSizes = new Dictionary<DataMatrixSize, string>
                {
                    { (DataMatrixSize)ROK.A(105351), (string)QOK.A(221557) },
                    { (DataMatrixSize)ROK.A(105355), (string)QOK.A(221568) },
                    { (DataMatrixSize)ROK.A(105359), (string)QOK.A(221579) },
                    { (DataMatrixSize)ROK.A(105363), (string)QOK.A(221590) },
                    { (DataMatrixSize)ROK.A(105367), (string)QOK.A(221601) },
                    { (DataMatrixSize)ROK.A(105371), (string)QOK.A(221612) },
                    { (DataMatrixSize)ROK.A(105375), (string)QOK.A(221623) },
                    { (DataMatrixSize)ROK.A(105379), (string)QOK.A(221634) },
                    { (DataMatrixSize)ROK.A(105383), (string)QOK.A(221645) },
                    { (DataMatrixSize)ROK.A(105387), (string)QOK.A(221656) },
                    { (DataMatrixSize)ROK.A(105391), (string)QOK.A(221667) },
                    { (DataMatrixSize)ROK.A(105395), (string)QOK.A(221678) },
                    { (DataMatrixSize)ROK.A(105399), (string)QOK.A(221689) },
                    { (DataMatrixSize)ROK.A(105403), (string)QOK.A(221700) },
                    { (DataMatrixSize)ROK.A(105407), (string)QOK.A(221711) },
                    { (DataMatrixSize)ROK.A(105411), (string)QOK.A(221722) },
                    { (DataMatrixSize)ROK.A(105415), (string)QOK.A(221733) },
                    { (DataMatrixSize)ROK.A(105419), (string)QOK.A(221744) },
                    { (DataMatrixSize)ROK.A(105423), (string)QOK.A(221755) },
                    { (DataMatrixSize)ROK.A(105427), (string)QOK.A(221766) },
                    { (DataMatrixSize)ROK.A(105431), (string)QOK.A(221777) },
                    { (DataMatrixSize)ROK.A(105435), (string)QOK.A(221792) },
                    { (DataMatrixSize)ROK.A(105439), (string)QOK.A(221807) },
                    { (DataMatrixSize)ROK.A(105443), (string)QOK.A(221822) },
                    { (DataMatrixSize)ROK.A(105447), (string)QOK.A(221837) },
                    { (DataMatrixSize)ROK.A(105451), (string)QOK.A(221846) },
                    { (DataMatrixSize)ROK.A(105455), (string)QOK.A(221855) },
                    { (DataMatrixSize)ROK.A(105459), (string)QOK.A(221866) },
                    { (DataMatrixSize)ROK.A(105463), (string)QOK.A(221877) },
                    { (DataMatrixSize)ROK.A(105467), (string)QOK.A(221888) },
                };
            }
            catch (Exception ex)
            {
                // Passes the exception to QPK, then rethrows it unchanged.
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Builds a one-entry dictionary. Its label uses the same QOK.A argument as one of the
        /// DataMatrix size labels, so both lists show the same text for that entry.
        /// </summary>
        private void InitSEMI_T7_0516Sizes()
        {
            try
            {
                this.SEMI_T7_0516Sizes = new Dictionary<SEMI_T7_0516Size, string>
                {
                    { (SEMI_T7_0516Size)ROK.A(105471), (string)QOK.A(221846) },
                };
            }
            catch (Exception ex)
            {
                // Passes the exception to QPK, then rethrows it unchanged.
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Lists every QRCodeSize value except the enum's default (zero) value. The label is the
        /// value's enum name with its first N characters removed, where N comes from ROK.A. A name
        /// shorter than N would make Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private void InitQRCodeSizes()
        {
            // The enumerator, the current value and the disposable are kept outside the try block
            // so the catch block can report where enumeration stopped.
            var enumerator = default(System.Collections.IEnumerator);
            QRCodeSize size = default(QRCodeSize);
            System.IDisposable disposable = default(System.IDisposable);
            try
            {
                this.QRCodeSizes = new Dictionary<QRCodeSize, string>();

                // Walks the values by hand rather than with foreach. Enum.GetValues returns them
                // in order of their underlying numeric values.
                enumerator = System.Enum.GetValues(typeof(QRCodeSize)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        size = (QRCodeSize)enumerator.Current;
                        // Comparing with default(QRCodeSize) drops the member whose value is zero,
                        // so it never appears in the list.
                        if (size != default(QRCodeSize))
                        {
                            this.QRCodeSizes.Add(size, size.ToString().Substring(ROK.A(105475)));
                        }
                    }
                }
                finally
                {
                    // Disposes the enumerator only if it implements IDisposable, the same cleanup
                    // that foreach performs, and does so even when the loop throws.
                    disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the exception with the enumerator, the last size read and the
                // disposable, then rethrows it.
                QPK.E(ex, this, enumerator, size, disposable);
                throw;
            }
        }

        /// <summary>
        /// Builds QRCodeEncodingModes from every enum value and handles three cases. The default
        /// value gets a shortened label, cut from its name with a start index and length taken from
        /// ROK.A. The one mode whose integer value equals ROK.A(105487) is left out. Every other
        /// mode uses its full enum name.
        /// </summary>
        private void InitQRCodeEncodingModes()
        {
            var enumerator = default(System.Collections.IEnumerator);
            QRCodeEncodingMode mode = default(QRCodeEncodingMode);
            System.IDisposable disposable = default(System.IDisposable);
            try
            {
                this.QRCodeEncodingModes = new Dictionary<QRCodeEncodingMode, string>();

                enumerator = System.Enum.GetValues(typeof(QRCodeEncodingMode)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        mode = (QRCodeEncodingMode)enumerator.Current;
                        // Only the zero value takes this branch, so only it gets the Substring
                        // label. A name shorter than start plus length would throw here.
                        if (mode == default(QRCodeEncodingMode))
                        {
                            this.QRCodeEncodingModes.Add(mode, mode.ToString().Substring(ROK.A(105479), ROK.A(105483)));
                        }
                        else if ((int)mode != ROK.A(105487))
                        {
                            this.QRCodeEncodingModes.Add(mode, mode.ToString());
                        }
                    }
                }
                finally
                {
                    disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the exception with the enumeration state and the last mode read, then
                // rethrows it.
                QPK.E(ex, this, enumerator, mode, disposable);
                throw;
            }
        }

        /// <summary>
        /// Follows the same pattern as InitQRCodeSizes for MicroQRCodeSize: the zero value is
        /// skipped, and each label is the enum name minus a prefix whose length comes from ROK.A.
        /// </summary>
        private void InitMicroQRCodeSizes()
        {
            var enumerator = default(System.Collections.IEnumerator);
            MicroQRCodeSize size = default(MicroQRCodeSize);
            System.IDisposable disposable = default(System.IDisposable);
            try
            {
                this.MicroQRCodeSizes = new Dictionary<MicroQRCodeSize, string>();

                enumerator = System.Enum.GetValues(typeof(MicroQRCodeSize)).GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        size = (MicroQRCodeSize)enumerator.Current;
                        if (size != default(MicroQRCodeSize))
                        {
                            // Substring with one argument keeps everything from index N to the end
                            // of the name.
                            this.MicroQRCodeSizes.Add(size, size.ToString().Substring(ROK.A(105491)));
                        }
                    }
                }
                finally
                {
                    disposable = enumerator as System.IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the exception with the enumeration state and the last size read, then
                // rethrows it.
                QPK.E(ex, this, enumerator, size, disposable);
                throw;
            }
        }

        /// <summary>
        /// Replaces QRCodeMaskPatterns with nine entries: a default entry followed by masks
        /// labelled 0 to 7, each label taken from MJJ.
        /// </summary>
        private void InitQRCodeMaskPatterns()
        {
            try
            {
                this.QRCodeMaskPatterns = new Dictionary<QRCodeMaskPattern, string>()
                {
                    { (QRCodeMaskPattern)ROK.A(105495), (string)MJJ.QrCodeMaskDefault },
                    { (QRCodeMaskPattern)ROK.A(105499), (string)MJJ.QrCodeMask0 },
                    { (QRCodeMaskPattern)ROK.A(105503), (string)MJJ.QrCodeMask1 },
                    { (QRCodeMaskPattern)ROK.A(105507), (string)MJJ.QrCodeMask2 },
                    { (QRCodeMaskPattern)ROK.A(105511), (string)MJJ.QrCodeMask3 },
                    { (QRCodeMaskPattern)ROK.A(105515), (string)MJJ.QrCodeMask4 },
                    { (QRCodeMaskPattern)ROK.A(105519), (string)MJJ.QrCodeMask5 },
                    { (QRCodeMaskPattern)ROK.A(105523), (string)MJJ.QrCodeMask6 },
                    { (QRCodeMaskPattern)ROK.A(105527), (string)MJJ.QrCodeMask7 },
                };
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Builds five Micro QR mask entries, a default followed by masks 0 to 3. It reuses the
        /// same MJJ labels as the QR list, so the two lists show matching text for matching
        /// positions.
        /// </summary>
        private void InitMicroQRCodeMaskPatterns()
        {
            try
            {
                this.MicroQRCodeMaskPatterns = new Dictionary<MicroQRCodeMaskPattern, string>()
                {
                    { (MicroQRCodeMaskPattern)ROK.A(105531), (string)MJJ.QrCodeMaskDefault },
                    { (MicroQRCodeMaskPattern)ROK.A(105535), (string)MJJ.QrCodeMask0 },
                    { (MicroQRCodeMaskPattern)ROK.A(105539), (string)MJJ.QrCodeMask1 },
                    { (MicroQRCodeMaskPattern)ROK.A(105543), (string)MJJ.QrCodeMask2 },
                    { (MicroQRCodeMaskPattern)ROK.A(105547), (string)MJJ.QrCodeMask3 },
                };
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// A value held in the property store. The lambda refers to this same property and is
        /// passed to GetFromStore and SetToStore as the identifier for the entry.
        /// </summary>
        public BarcodeScanDirection HorizontalHatchingDirection
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.HorizontalHatchingDirection);
                    return ed;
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
                    // The setter ignores whether the store reports a change and runs no other
                    // logic.
                    var b0 = this.SetToStore
                    (
                        () => this.HorizontalHatchingDirection,
                        value
                    );
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// A hatch-line direction held in the property store, read and written the same way as the
        /// hatching directions.
        /// </summary>
        public BarcodeScanDirection VerticalHatchLineDirection
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.VerticalHatchLineDirection);
                    return ed;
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
                    var b0 = this.SetToStore
                    (
                        () => this.VerticalHatchLineDirection,
                        value
                    );
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// This setter discards the store result outright and has no follow-up work.
        /// </summary>
        public BarcodeScanDirection VerticalHatchingDirection
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.VerticalHatchingDirection);
                    return ed;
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
                    this.SetToStore
                    (
                        () => this.VerticalHatchingDirection,
                        value
                    );
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Turns serialization on or off. The setter also updates the text derived from
        /// serialization and the properties that depend on this flag.
        /// </summary>
        public bool IsSerializationEnabled
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.IsSerializationEnabled);
                    return ed;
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
                    // Because the result of SetToStore is discarded, the steps below run even when
                    // the new value equals the old one.
                    _ = this.SetToStore
                    (
                        () => this.IsSerializationEnabled,
                        value
                    );

                    // The serialized text is rebuilt first. The two change events that follow
                    // cover the getters below, which both read this flag or its effects.
                    this.UpdateSerializedText();
                    this.RaisePropertyChanged(() => this.IsIgnoreNewLineEditable);
                    this.RaisePropertyChanged(() => this.IsIgnoreNewLineInSerailizationText);
                    // Reads the flag back from the store rather than using value. When it is on,
                    // IsDynamic is set from a stored constant; turning it off leaves IsDynamic as
                    // it was.
                    if (this.IsSerializationEnabled)
                    {
                        this.IsDynamic = ROK.A(105183) != 0;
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
        /// A computed property with nothing stored. While serialization is enabled, it follows
        /// CanSupportMultiline. Otherwise it returns a fixed flag from ROK.A. Its change event is
        /// raised by the IsSerializationEnabled setter.
        /// </summary>
        public bool IsIgnoreNewLineEditable
        {
            get
            {
                try
                {
                    var z = this.IsSerializationEnabled ? this.CanSupportMultiline : ROK.A(105187) != 0;
                    return z;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// A stored flag that is overridden when multiline is not supported. In that case the
        /// getter returns a fixed ROK.A flag and ignores the stored value, which stays in the store
        /// unchanged.
        /// </summary>
        public bool IsIgnoreNewLineInSerailizationText
        {
            get
            {
                try
                {
                    // The store is read only when CanSupportMultiline is true.
                    var z = !this.CanSupportMultiline ? ROK.A(105191) != 0 : this.GetFromStore(() => this.IsIgnoreNewLineInSerailizationText);
                    return z;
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
                    // Stores the flag even when multiline is unsupported and then rebuilds the
                    // serialized text, even though the getter may hide the stored value.
                    _ = this.SetToStore
                    (
                        () => this.IsIgnoreNewLineInSerailizationText,
                        value
                    );

                    this.UpdateSerializedText();
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The list of serialization variables held in the store. Replacing the list goes through
        /// this setter; adding to or removing from the existing ObservableCollection does not.
        /// </summary>
        public ObservableCollection<SerialNumberVariableSettings> SerializationVariableList
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.SerializationVariableList);
                    return ed;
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
                    var flag = this.SetToStore
                    (
                        () => this.SerializationVariableList,
                        value
                    );
                    // Only a real change, as reported by SetToStore, refreshes the variable
                    // commands and CanCommit. Assigning the same list again does nothing further.
                    if (flag)
                    {
                        this.RaiseVariableCommandsChanged();
                        this.RaisePropertyChanged(() => this.CanCommit);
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
        /// The variable chosen in the list. Changing it rebuilds the serialized text and refreshes
        /// the variable commands, whose can-execute checks run again.
        /// </summary>
        public SerialNumberVariableSettings SelectedSerializationVariable
        {
            get
            {
                try
                {
                    var ed = this.GetFromStore(() => this.SelectedSerializationVariable);
                    return ed;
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
                    var b0 = this.SetToStore
                    (
                        () => this.SelectedSerializationVariable,
                        value
                    );
                    // Both follow-up steps run only when the store reports that the selection
                    // changed.
                    if (b0)
                    {
                        this.UpdateSerializedText();
                        this.RaiseVariableCommandsChanged();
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
        /// Each read creates a new DelegateCommand instance. Add has no can-execute predicate, so
        /// the command is always enabled.
        /// </summary>
        public DelegateCommand AddSerializationVariableCommand
        {
            get
            {
                try
                {
                    var ed = new DelegateCommand(this.AddSerializationVariable);
                    return ed;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new command that pairs EditSerializationVariable with its can-execute
        /// check, CanEditSerializationVariable.
        /// </summary>
        public DelegateCommand EditSerializationVariableCommand
        {
            get
            {
                try
                {
                    var ed = new DelegateCommand(this.EditSerializationVariable, this.CanEditSerializationVariable);
                    return ed;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read builds a new command that pairs DeleteSerializationVariable with its
        /// can-execute check, CanDeleteSerializationVariable.
        /// </summary>
        public DelegateCommand DeleteSerializationVariableCommand
        {
            get
            {
                try
                {
                    var ed = new DelegateCommand(this.DeleteSerializationVariable, this.CanDeleteSerializationVariable);
                    return ed;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, this);
                    throw;
                }
            }
        }

        #endregion Properties
    }
}
