using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

using Ixtador.Forms.Cad;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;

using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;

using ScanMasterDesigner.Framework.Wpf;
using DataMatrixFormat = WelveVex.ScanDevice.Base.DataMatrixFormat;
using DataMatrixSize = WelveVex.ScanDevice.Base.DataMatrixSize;
using MicroQRCodeSize = WelveVex.ScanDevice.Base.MicroQRCodeSize;
using MicroQRCodeMaskPattern = WelveVex.ScanDevice.Base.MicroQRCodeMaskPattern;

namespace A
{
    /// <summary>
    /// The barcode dialog's state and setup: its hatching, symbol size and PDF417 values, the
    /// lists the view offers, the serialization variable commands, the barcode settings and
    /// properties it gives, and the preview's drawing.
    /// </summary>
    internal partial class BarcodeDialogVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        // The variable name the dialog was given; while it is empty a dynamic barcode gets a new
        // one (CreateUniqueVariableName).
        private string m_variableName;

        // The readable text page of the linear barcodes.
        private BarcodeHumanReadableVM m_humanReadableDataVM;

        #region Setup

        /// <summary>
        /// The text and the variable name start empty.
        /// </summary>
        private void InitPertyName()
        {
            try
            {
                this.m_variable = string.Empty;
                this.m_variableName = string.Empty;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void InitializeMemeber()
        {
            try
            {
                this.m_humanReadableDataVM = new BarcodeHumanReadableVM();
                this.m_humanReadableDataVM.Initialize(this);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void InitBarcodeTypeDetails()
        {
            try
            {
                this.InitializeBarcodeTypes();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The lists of the combo boxes: the families, the symbol sizes, the QR code modes and the
        /// masks.
        /// </summary>
        private void InitComboboxsSource()
        {
            try
            {
                this.InitBarcodeTypes();
                this.InitDataMatrixSizes();
                this.InitSEMI_T7_0516Sizes();
                this.InitQRCodeSizes();
                this.InitQRCodeEncodingModes();
                this.InitMicroQRCodeSizes();
                this.InitQRCodeMaskPatterns();
                this.InitMicroQRCodeMaskPatterns();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The dialog opens on its first page.
        /// </summary>
        private void InitMemeber()
        {
            try
            {
                this.m_tabIndex = 0;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Sizes are taken in millimetres until the document's unit is given (ActiveUnit).
        /// </summary>
        private void InitDefaults()
        {
            try
            {
                this.DocumentUnit = Unit.Millimeters;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void InitSources()
        {
            try
            {
                this.MarkingOrders = new Dictionary<MarkingOrder, string>
                {
                    { MarkingOrder.HatchOnly, MJJ.MarkingOrders_HatchOnly },
                    { MarkingOrder.OutlineOnly, MJJ.MarkingOrders_OutlineOnly },
                    { MarkingOrder.HatchBeforeOutline, MJJ.MarkingOrders_HatchBeforeOutline },
                };
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Horizontal hatch lines run left or right and follow each other up or down; vertical
        /// ones the other way round.
        /// </summary>
        private void InitOptions()
        {
            try
            {
                this.HorizontalHatchLineDirectionItems = this.CreateDirectionItems(BarcodeScanDirection.LeftToRight, BarcodeScanDirection.RightToLeft);
                this.HorizontalHatchingDirectionItems = this.CreateDirectionItems(BarcodeScanDirection.TopToBottom, BarcodeScanDirection.BottomToTop);
                this.VerticalHatchLineDirectionItems = this.CreateDirectionItems(BarcodeScanDirection.TopToBottom, BarcodeScanDirection.BottomToTop);
                this.VerticalHatchingDirectionItems = this.CreateDirectionItems(BarcodeScanDirection.LeftToRight, BarcodeScanDirection.RightToLeft);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private Dictionary<BarcodeScanDirection, string> CreateDirectionItems(BarcodeScanDirection first, BarcodeScanDirection second)
        {
            try
            {
                return new Dictionary<BarcodeScanDirection, string>
                {
                    { first, first.ToString() },
                    { second, second.ToString() },
                };
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, first, second);
                throw;
            }
        }

        /// <summary>
        /// The commands are made on each read; the view is told to read the variable commands.
        /// </summary>
        private void InitCommands()
        {
            try
            {
                this.RaiseVariableCommandsChanged();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// A barcode is flipped the way the project's scan field is inverted, so that the mark
        /// reads the right way round; without the project nothing changes.
        /// </summary>
        private void Init2DBarcodefieldInvert()
        {
            try
            {
                if (this.ScanProjectServices != null && this.ScanProjectServices.ScanProject != null)
                {
                    this.FlipHorizontally = this.ScanProjectServices.ScanProject.ProjectSettings.InvertX;
                    this.FlipVertically = this.ScanProjectServices.ScanProject.ProjectSettings.InvertY;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void initPasswordForWoWTPropertyName()
        {
            try
            {
                this.password = string.Empty;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The document the barcode goes into: its unit, its project's serialization variables,
        /// and every setting back at its default in that unit.
        /// </summary>
        public Unit ActiveUnit
        {
            set
            {
                try
                {
                    this.DocumentUnit = value;
                    if (this.ScanProjectServices != null)
                    {
                        SerializationUtil.UpdateSerializationNameList(this.SerializationVariableList, this.ScanProjectServices.SerialNumberServices);
                    }
                    this.ResetToDefaults();
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        #endregion Setup

        #region Properties

        public BarcodeHatchPatternType HatchStyle
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.HatchStyle);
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
                    if (this.SetToStore(() => this.HatchStyle, value))
                    {
                        this.RaisePropertyChanged(() => this.IsLineHatchSelected);
                        this.RaisePropertyChanged(() => this.IsDotHatchSelected);
                        this.RaisePropertyChanged(() => this.IsLineOrHelixHatchSelected);
                        this.RaisePropertyChanged(() => this.IsCircleHatchSelected);
                        this.RaisePropertyChanged(() => this.IsDotCircleHatchSelected);
                        this.RaisePropertyChanged(() => this.IsScanDirectionEnabled);
                        this.RaisePropertyChanged(() => this.IsHorizontalScanDirectionEnabled);
                        this.RaisePropertyChanged(() => this.IsVerticalScanDirectionEnabled);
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
        /// The hatch patterns of the selected kind: the bars of a linear barcode are hatched by
        /// lines or a helix; the cells of the other kinds also by dots and circles.
        /// </summary>
        public Dictionary<BarcodeHatchPatternType, string> HatchStyles
        {
            get
            {
                Dictionary<BarcodeHatchPatternType, string> styles = null;
                try
                {
                    styles = new Dictionary<BarcodeHatchPatternType, string>();
                    styles.Add(BarcodeHatchPatternType.Line, MJJ.DynamicUIData_FormBarcode_HatchStyleLine);
                    styles.Add(BarcodeHatchPatternType.Helix, MJJ.DynamicUIData_FormBarcode_HatchStyleHelix);
                    if (!this.IsLinearBarcodeSelected)
                    {
                        styles.Add(BarcodeHatchPatternType.Dot, MJJ.DynamicUIData_FormBarcode_HatchStyleDot);
                        styles.Add(BarcodeHatchPatternType.Circle, BarcodeHatchPatternType.Circle.ToString());
                        styles.Add(BarcodeHatchPatternType.DotCircle, BarcodeHatchPatternType.DotCircle.ToString());
                    }
                    return styles;
                }
                catch (Exception ex)
                {
                    QPK.B(ex, this, styles);
                    throw;
                }
            }
        }

        public float HatchLineSpace
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.HatchLineSpace);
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
                    this.SetToStore(() => this.HatchLineSpace, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public float HatchCircleRadius
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.HatchCircleRadius);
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
                    this.SetToStore(() => this.HatchCircleRadius, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public int DotsPerCircle
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.DotsPerCircle);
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
                    this.SetToStore(() => this.DotsPerCircle, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool IsHatchLineSerpentine
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.IsHatchLineSerpentine);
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
                    this.SetToStore(() => this.IsHatchLineSerpentine, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Vertical hatch lines take the vertical scan directions, horizontal ones the horizontal.
        /// </summary>
        public bool IsHatchLineVertical
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.IsHatchLineVertical);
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
                    if (this.SetToStore(() => this.IsHatchLineVertical, value))
                    {
                        this.RaisePropertyChanged(() => this.IsHorizontalScanDirectionEnabled);
                        this.RaisePropertyChanged(() => this.IsVerticalScanDirectionEnabled);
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
        /// The time the laser stays on each dot of a dot hatch.
        /// </summary>
        public int HatchDotDuration
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.HatchDotDuration);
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
                    this.SetToStore(() => this.HatchDotDuration, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public DataMatrixSize DataMatrixSize
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.DataMatrixSize);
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
                    this.SetToStore(() => this.DataMatrixSize, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public DataMatrixFormat DataMatrixFormat
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.DataMatrixFormat);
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
                    this.SetToStore(() => this.DataMatrixFormat, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public SEMI_T7_0516Size SEMI_T7_0516Size
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.SEMI_T7_0516Size);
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
                    this.SetToStore(() => this.SEMI_T7_0516Size, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public Dictionary<SEMI_T7_0516Size, string> SEMI_T7_0516Sizes
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.SEMI_T7_0516Sizes);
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
                    this.SetToStore(() => this.SEMI_T7_0516Sizes, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The ratio of the wide bars to the narrow ones of a linear barcode.
        /// </summary>
        public float PrintRatio
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.PrintRatio);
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
                    this.SetToStore(() => this.PrintRatio, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public int NumberOfRows
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.NumberOfRows);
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
                    this.SetToStore(() => this.NumberOfRows, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        public int NumberOfColumns
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.NumberOfColumns);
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
                    this.SetToStore(() => this.NumberOfColumns, value);
                }
                catch (Exception ex)
                {
                    QPK.D(ex, this, value);
                    throw;
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// The preview shows the barcode of the settings as they now stand.
        /// </summary>
        public void OnBarcodeDataChanged()
        {
            BarcodeSettings settings = null;
            try
            {
                settings = this.GetBarcodeSettings();
                if (settings != null)
                {
                    BarcodePropertyUtil.UpdateBarcodeSettingsDimensions(settings);
                    this.Preview = this.CreatePreviewBitmap(settings);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, settings);
                throw;
            }
        }

        /// <summary>
        /// After the settings were reset: the preview and whether the dialog can be accepted.
        /// </summary>
        private void OnSettingsReset()
        {
            try
            {
                this.OnBarcodeDataChanged();
                this.RaisePropertyChanged(() => this.VariableName);
                this.RaisePropertyChanged(() => this.CanCommit);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// While serialization is on, the barcode shows the selected variable's current value.
        /// </summary>
        private void UpdateSerializedText()
        {
            string serializedText = null;
            try
            {
                if (this.IsSerializationEnabled && this.SelectedSerializationVariable != null && this.ScanProjectServices != null)
                {
                    serializedText = SerializationUtil.GetSerializedText(true, this.SelectedSerializationVariable, this.IsIgnoreNewLineInSerailizationText, this.ScanProjectServices.SerialNumberServices);
                    if (serializedText != null)
                    {
                        this.Text = serializedText;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, serializedText);
                throw;
            }
        }

        /// <summary>
        /// The edit and delete commands depend on the selected variable.
        /// </summary>
        private void RaiseVariableCommandsChanged()
        {
            try
            {
                this.RaisePropertyChanged(() => this.EditSerializationVariableCommand);
                this.RaisePropertyChanged(() => this.DeleteSerializationVariableCommand);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Adds a serialization variable to the project through the variable dialog and selects
        /// it.
        /// </summary>
        private void AddSerializationVariable()
        {
            try
            {
                if (SerialVariableDialogHelper.AddVariable(this.SerializationVariableList, this.IsIgnoreNewLineInSerailizationText, this.ScanProjectServices))
                {
                    SerializationUtil.UpdateSerializationNameList(this.SerializationVariableList, this.ScanProjectServices.SerialNumberServices);
                    if (this.SerializationVariableList.Count > 0)
                    {
                        this.SelectedSerializationVariable = this.SerializationVariableList[this.SerializationVariableList.Count - 1];
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private void EditSerializationVariable()
        {
            SerialNumberVariableSettings variable = null;
            try
            {
                variable = this.SelectedSerializationVariable;
                if (SerialVariableDialogHelper.EditVariable(this.SerializationVariableList, variable, this.IsIgnoreNewLineInSerailizationText, this.ScanProjectServices))
                {
                    this.UpdateSerializedText();
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, variable);
                throw;
            }
        }

        private bool CanEditSerializationVariable()
        {
            try
            {
                return this.SelectedSerializationVariable != null;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Deletes the selected variable from the project and selects the one the variable dialog
        /// gives next.
        /// </summary>
        private void DeleteSerializationVariable()
        {
            try
            {
                this.SelectedSerializationVariable = SerialVariableDialogHelper.RemoveVariable(this.SerializationVariableList, this.SelectedSerializationVariable, this.ScanProjectServices);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        private bool CanDeleteSerializationVariable()
        {
            try
            {
                return this.SelectedSerializationVariable != null;
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The first name of the barcode node's name and a number that no variable of the project
        /// has.
        /// </summary>
        private string CreateUniqueVariableName()
        {
            string name = null;
            int index = 0;
            try
            {
                do
                {
                    index++;
                    name = string.Format(CultureInfo.InvariantCulture, "{0}{1}", MJJ.DynamicUIData_TreeExplorer_BarcodeTreeNode, index);
                }
                while (this.ScanProjectServices != null && this.ScanProjectServices.VariableNames.Contains(name));
                return name;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, name, index);
                throw;
            }
        }

        /// <summary>
        /// The readable text page depends on the family.
        /// </summary>
        private void SetBarcodeTypeHumanReadableFontOptionAvailability()
        {
            try
            {
                this.RaisePropertyChanged(() => this.ShowHumanReadablePanel);
                this.RaisePropertyChanged(() => this.HumanReadableDataVM);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The square codes keep no aspect ratio of their own: their width follows the symbol.
        /// </summary>
        private void SetAspectRatioMaintainOption()
        {
            try
            {
                this.RaisePropertyChanged(() => this.IsAspectRatioNotMaintain);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// The rows of a PDF417 symbol: 0 lets the generator choose, else 3 to 90.
        /// </summary>
        private void ValidateNumberOfRows(InputValidationArgs<int> args)
        {
            int rows = 0;
            try
            {
                if (args.Value.HasValue)
                {
                    rows = args.Value.Value;
                    args.IsValid = rows == 0 || (rows >= 3 && rows <= 90);
                    if (args.IsValid)
                    {
                        this.NumberOfRows = rows;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, args, rows);
                throw;
            }
        }

        /// <summary>
        /// The data columns of a PDF417 symbol: 0 lets the generator choose, else 1 to 30.
        /// </summary>
        private void ValidateNumberOfColumns(InputValidationArgs<int> args)
        {
            int columns = 0;
            try
            {
                if (args.Value.HasValue)
                {
                    columns = args.Value.Value;
                    args.IsValid = columns == 0 || (columns >= 1 && columns <= 30);
                    if (args.IsValid)
                    {
                        this.NumberOfColumns = columns;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, args, columns);
                throw;
            }
        }

        /// <summary>
        /// The settings of the selected kind as the dialog holds them, or null while no kind is
        /// selected. A linear barcode also takes the readable text page's settings.
        /// </summary>
        public BarcodeSettings GetBarcodeSettings()
        {
            BarcodeHatchPattern hatchPattern = null;
            BarcodeType? subType = null;
            DataMatrixSettings dataMatrixSettings = null;
            QRCodeSettings qrCodeSettings = null;
            MicroQRCodeSettings microQRCodeSettings = null;
            PDF417BarcodeSetting pdf417BarcodeSetting = null;
            LinearBarcodeSettings linearBarcodeSettings = null;
            try
            {
                subType = this.SelectedBarcodeSubType;
                if (subType == null)
                {
                    return null;
                }
                hatchPattern = this.CreateHatchPattern();
                if (this.IsDataMatrixSelected || this.IsSEMI_T7_0516Selected)
                {
                    dataMatrixSettings = this.IsDataMatrixSelected ? new DataMatrixSettings() : new SEMI_T7_0516Settings();
                    dataMatrixSettings.Size = this.IsDataMatrixSelected ? (int)this.DataMatrixSize : (int)this.SEMI_T7_0516Size;
                    dataMatrixSettings.DataFormat = (int)this.DataMatrixFormat;
                    dataMatrixSettings.AutoExpand = this.AutoExpand;
                    // Only a line hatch of a SEMI code is scanned in a direction of its own.
                    if (this.IsVerticalScanDirectionEnabled)
                    {
                        dataMatrixSettings.HatchingDirection = this.VerticalHatchingDirection;
                        dataMatrixSettings.HatchLineDirection = this.VerticalHatchLineDirection;
                    }
                    else if (this.IsHorizontalScanDirectionEnabled)
                    {
                        dataMatrixSettings.HatchingDirection = this.HorizontalHatchingDirection;
                        dataMatrixSettings.HatchLineDirection = this.HorizontalHatchLineDirection;
                    }
                    return this.ApplyCommonSettings(dataMatrixSettings, hatchPattern);
                }
                if (this.IsQRCodeSelected)
                {
                    qrCodeSettings = new QRCodeSettings();
                    qrCodeSettings.AutoExpand = this.AutoExpand;
                    qrCodeSettings.ErrorCorrectionLevel = this.QRCodeErrorCorrectionLevel;
                    qrCodeSettings.QRCodeSize = this.QRCodeSize;
                    qrCodeSettings.EncodingMode = this.QRCodeEncodingMode;
                    qrCodeSettings.MaskPattern = this.QRCodeMaskPattern;
                    return this.ApplyCommonSettings(qrCodeSettings, hatchPattern);
                }
                if (this.IsMicroQRCodeSelected)
                {
                    microQRCodeSettings = new MicroQRCodeSettings();
                    microQRCodeSettings.AutoExpand = this.AutoExpand;
                    microQRCodeSettings.ErrorCorrectionLevel = this.QRCodeErrorCorrectionLevel;
                    microQRCodeSettings.Version = (int)this.MicroQRCodeSize;
                    microQRCodeSettings.EncodeMode = (int)this.QRCodeEncodingMode;
                    microQRCodeSettings.Mask = (int)this.MicroQRCodeMaskPattern;
                    return this.ApplyCommonSettings(microQRCodeSettings, hatchPattern);
                }
                if (this.IsPDF417CommonSelected)
                {
                    pdf417BarcodeSetting = this.IsMacroPDF417Selected ? new MacroPDF417BarcodeSetting() : new PDF417BarcodeSetting();
                    pdf417BarcodeSetting.Width = this.Width;
                    pdf417BarcodeSetting.AutoExpand = this.AutoExpand;
                    pdf417BarcodeSetting.Rows = this.NumberOfRows;
                    pdf417BarcodeSetting.Columns = this.NumberOfColumns;
                    return this.ApplyCommonSettings(pdf417BarcodeSetting, hatchPattern);
                }
                linearBarcodeSettings = new LinearBarcodeSettings();
                linearBarcodeSettings.BarcodeType = subType.Value;
                linearBarcodeSettings.Width = this.Width;
                linearBarcodeSettings.PrintRatio = this.PrintRatio;
                this.ApplyCommonSettings(linearBarcodeSettings, hatchPattern);
                this.HumanReadableDataVM.SaveSettings(linearBarcodeSettings);
                return linearBarcodeSettings;
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[] { this, hatchPattern, subType, dataMatrixSettings, qrCodeSettings, microQRCodeSettings, pdf417BarcodeSetting, linearBarcodeSettings });
                throw;
            }
        }

        /// <summary>
        /// The values every kind takes from the dialog.
        /// </summary>
        private BarcodeSettings ApplyCommonSettings(BarcodeSettings settings, BarcodeHatchPattern hatchPattern)
        {
            try
            {
                settings.Height = this.Height;
                settings.InvertImage = this.Invert;
                settings.QuietZone = this.QuietZone;
                settings.HatchPattern = hatchPattern;
                settings.Text = this.Text;
                settings.MarkingOrder = this.MarkingOrder;
                return settings;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, settings, hatchPattern);
                throw;
            }
        }

        /// <summary>
        /// The barcode's properties that the dialog holds beside its settings: the readable text's
        /// embedded font ranges of a linear barcode.
        /// </summary>
        public void SetBarcodeProperties(BarcodeProperties barcodeProperties)
        {
            try
            {
                if (this.IsLinearBarcodeSelected)
                {
                    this.HumanReadableDataVM.ApplyEmbedSettings(barcodeProperties);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, barcodeProperties);
                throw;
            }
        }

        /// <summary>
        /// Fits the matrix so that the points fill the preview with y upwards; a code of the
        /// stretched kinds fills its width and height, the others keep their proportions.
        /// </summary>
        private void FitPreviewMatrix(List<PointF> points, bool stretch, Matrix matrix)
        {
            float minX = float.MaxValue;
            float minY = float.MaxValue;
            float maxX = float.MinValue;
            float maxY = float.MinValue;
            float scaleX = 1f;
            float scaleY = 1f;
            try
            {
                if (points.Count == 0)
                {
                    return;
                }
                foreach (PointF point in points)
                {
                    minX = Math.Min(minX, point.X);
                    minY = Math.Min(minY, point.Y);
                    maxX = Math.Max(maxX, point.X);
                    maxY = Math.Max(maxY, point.Y);
                }
                if (maxX > minX)
                {
                    scaleX = this.PreviewWidth / (maxX - minX);
                }
                if (maxY > minY)
                {
                    scaleY = this.PreviewHeight / (maxY - minY);
                }
                if (!stretch)
                {
                    scaleX = Math.Min(scaleX, scaleY);
                    scaleY = scaleX;
                }
                matrix.Reset();
                matrix.Translate(0f, this.PreviewHeight);
                matrix.Scale(scaleX, -scaleY);
                matrix.Translate(-minX, -minY);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, points, stretch, matrix, minX, minY, maxX, maxY, scaleX, scaleY);
                throw;
            }
        }

        /// <summary>
        /// Draws the outline's segments, a start and an end point each.
        /// </summary>
        private void DrawSegments(PointF[] segments, Pen pen, Graphics graphics)
        {
            int index = 0;
            try
            {
                for (index = 0; index + 1 < segments.Length; index += 2)
                {
                    graphics.DrawLine(pen, segments[index], segments[index + 1]);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, segments, pen, graphics, index);
                throw;
            }
        }

        /// <summary>
        /// Fills the modules, two opposite corners each: round ones of a dot or round fill as
        /// ellipses, the others as rectangles.
        /// </summary>
        private void FillModules(PointF[] modules, float cellRadius, BarcodeFilledDataType filledDataType, Pen pen, Graphics graphics)
        {
            Brush brush = null;
            RectangleF cell = RectangleF.Empty;
            int index = 0;
            try
            {
                brush = new SolidBrush(pen.Color);
                for (index = 0; index + 1 < modules.Length; index += 2)
                {
                    cell = RectangleF.FromLTRB(Math.Min(modules[index].X, modules[index + 1].X), Math.Min(modules[index].Y, modules[index + 1].Y), Math.Max(modules[index].X, modules[index + 1].X), Math.Max(modules[index].Y, modules[index + 1].Y));
                    if (cellRadius > 0f && (filledDataType == BarcodeFilledDataType.Dot || filledDataType == BarcodeFilledDataType.Round))
                    {
                        graphics.FillEllipse(brush, cell);
                    }
                    else
                    {
                        graphics.FillRectangle(brush, cell);
                    }
                }
                brush.Dispose();
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, modules, cellRadius, filledDataType, pen, graphics, brush, cell, index);
                throw;
            }
        }

        #endregion Methods
    }
}
