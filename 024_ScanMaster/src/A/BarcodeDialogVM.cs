/*
 * Holds the view-model state for a barcode dialog: the barcode family and subtype, the preview
 * bitmap, text, inversion, quiet-zone and auto-expand flags. Most values live in the base class's
 * property store through GetFromStore and SetToStore, while a few use plain fields. The
 * constructors run a fixed chain of Init methods, and only the IScanProjectContext overload
 * supplies the project services that the subtype setter reads for the default unit. Choosing a
 * family selects the first entry of its subtype map, which runs the subtype setter. That setter
 * adjusts hatch style and height and raises change notifications for the dependent flags. Every
 * accessor reports exceptions with its locals to QPK and rethrows them.
 */
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace A
{
    partial class BarcodeDialogVM : PropertyStoreViewModelBase, ICanvasDialog
    {
        #region Barcode Description

        /// <summary>
        /// Maps each barcode family to its subtypes and their display strings. BarcodeSubTypes
        /// indexes this map by the selected family, so any family that can be selected needs an
        /// entry, or the Dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private Dictionary<BarcodeBaseType, Dictionary<BarcodeType, string>> m_barcodeTypeDetails;
        #endregion

        private bool m_autoExpandMode;

        private IxtadorBarcode m_previewBarcode;

        /// <summary>
        /// Backing value for SelectedTabIndex. Its getter can overwrite this value for certain
        /// families, so what was last set is not always what is returned.
        /// </summary>
        int m_tabIndex;

        /// <summary>
        /// Backing field for Text, held outside the property store.
        /// </summary>
        string m_variable;
        private bool m_invert;
        private string password;
        private IScanProjectContext m_scanProjectServices;
        private Unit _unit;
        private BarcodeHumanReadableVM m_elementPropertiesModel;

        /// <summary>
        /// The Init calls run in the listed order before the preview size and scan directions are
        /// assigned. Those later assignments win over anything the Init calls set for the same
        /// properties.
        /// </summary>
        public BarcodeDialogVM()
        {
            InitPertyName();
            InitializeMemeber();
            InitBarcodeTypeDetails();
            InitComboboxsSource();
            InitMemeber();
            InitDefaults();
            InitSources();
            InitOptions();
            InitCommands();
            PreviewWidth = ROK.esw(106911);
            PreviewHeight = ROK.esw(106915);
            // This runs here with no ScanProjectServices yet. The IScanProjectContext constructor runs it again
            // once the services are available.
            Init2DBarcodefieldInvert();
            initPasswordForWoWTPropertyName();
            // Starts as an empty collection, so the property is non-null before anything reads it.
            SerializationVariableList = new ObservableCollection<SerialNumberVariableSettings>();

            // Init ScanDirection
            HorizontalHatchLineDirection = (BarcodeScanDirection)ROK.A(106919);
            HorizontalHatchingDirection = (BarcodeScanDirection)ROK.A(106923);
            VerticalHatchLineDirection = (BarcodeScanDirection)ROK.A(106927);
            VerticalHatchingDirection = (BarcodeScanDirection)ROK.A(106931);
            
        }

        /// <summary>
        /// Chaining to this() means the full default setup has already run by the time the services
        /// are stored.
        /// </summary>
        public BarcodeDialogVM(IScanProjectContext di) : this()
        {
            ScanProjectServices = di;
            Init2DBarcodefieldInvert();
        }

        /// <summary>
        /// This is assigned only through the IScanProjectContext constructor. It stays null when the model is built
        /// without services.
        /// </summary>
        public IScanProjectContext ScanProjectServices 
        {
            // The bare throw in each catch rethrows the original exception with its stack trace
            // intact, after QPK has received it along with this.
            get
            {
                try
                {
                    return m_scanProjectServices;
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    m_scanProjectServices = value;
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
            
        }
        /// <summary>
        /// Only code inside this class can assign it through the private setter. The subtype setter
        /// reads the unit from the project settings rather than from here.
        /// </summary>
        public Unit DocumentUnit
        {
            get
            {
                try
                {
                    return _unit;
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            private set
            {
                try
                {
                    _unit = value;
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }

        #region Binding definition



        #region BarcodeTypes
        /// <summary>
        /// Families and their display strings for the family selection list. The private setter
        /// keeps views from replacing it.
        /// </summary>
        public Dictionary<BarcodeBaseType, string> BarcodeTypes
        {
            get
            {
                try
                {
                    return GetFromStore(() => BarcodeTypes);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }

            }
            private set
            {
                try
                {
                    SetToStore(() => BarcodeTypes, value);
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Computed on each read rather than stored. It returns the subtype map of the selected
        /// family, or null when no family is selected. The SelectedBarcodeType setter raises its
        /// notification so the list is re-read after a family change.
        /// </summary>
        public Dictionary<BarcodeType, string> BarcodeSubTypes
        {
            get
            {
                BarcodeBaseType? selectedType = null;
                try
                {
                    selectedType = SelectedBarcodeType;
                    if (selectedType != null)
                    {
                        selectedType = SelectedBarcodeType;
                        return m_barcodeTypeDetails[selectedType.Value];
                    }
                    return null;
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, selectedType);
                    throw;
                }
            }
        }
        public BarcodeBaseType? SelectedBarcodeType
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedBarcodeType);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            // All follow-up work is inside the SetToStore check, so it runs only when SetToStore
            // returns true.
            set
            {
                KeyValuePair<BarcodeType, string> firstSubType = default(KeyValuePair<BarcodeType, string>);
                BarcodeType? barcodeSubType = null;
                try
                {
                    if (SetToStore(() => SelectedBarcodeType, value))
                    {
                        

                        RaisePropertyChanged(() => BarcodeSubTypes);

                        RaisePropertyChanged(() => SelectedTabIndex);

                        if (BarcodeSubTypes != null)
                        {
                            // First() takes the first pair in the dictionary's enumeration order.
                            // On an empty subtype map it throws InvalidOperationException, which
                            // the catch reports and rethrows.
                            firstSubType = BarcodeSubTypes.First();
                            barcodeSubType = firstSubType.Key;
                        }
                        else
                        {
                            // With no family selected, the subtype is cleared to null, and this
                            // still goes through the SelectedBarcodeSubType setter.
                            barcodeSubType = default(BarcodeType?);
                        }
                        // Assigning the subtype here runs its setter. That setter may reset hatch
                        // style and height and raises the subtype-dependent notifications before
                        // the family-level updates below.
                        SelectedBarcodeSubType = barcodeSubType;

                        RaisePropertyChanged(() => IsIgnoreNewLineEditable);
                        RaisePropertyChanged(() => IsIgnoreNewLineInSerailizationText);

                        // These two calls come after the subtype update, so they see the new
                        // family and subtype together.
                        SetBarcodeTypeHumanReadableFontOptionAvailability();
                        SetAspectRatioMaintainOption();
                    }
                }
                catch (Exception exception)
                {
                    QPK.E(exception,this, value, firstSubType, barcodeSubType);
                    throw;
                }
            }
        }
        /// <summary>
        /// The getter changes state. When the selected family matches any of six ROK.A values, it
        /// overwrites m_tabIndex with another ROK.A value before returning it, which replaces a tab
        /// set earlier through the setter. For other families, or none, it returns the last value
        /// set.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                BarcodeBaseType? nullable = null;
                BarcodeBaseType num = default(BarcodeBaseType);
                try
                {
                    nullable = SelectedBarcodeType;
                    if (nullable != null)
                    {
                        nullable = SelectedBarcodeType;
                        num = nullable.Value;
                        if ((int)num == ROK.A(104879) || (int)num == ROK.A(104883) || (int)num == ROK.A(104887) || (int)num == ROK.A(104891) || (int)num == ROK.A(104895) || (int)num == ROK.A(104899))
                        {
                            m_tabIndex = ROK.A(104903);
                        }
                    }
                    return m_tabIndex;
                }
                catch (Exception exception)
                {
                    QPK.B(exception,this, nullable, num);
                    throw;
                }
            }
            // Only stores the value and raises no notification. The SelectedBarcodeType setter
            // raises the change for this property instead.
            set
            {
                try
                {
                    m_tabIndex = value;
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }
        public BarcodeType? SelectedBarcodeSubType
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedBarcodeSubType);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            set
            {
                BarcodeType? barcodeType = null;
                BarcodeType num = default(BarcodeType);
                try
                {
                    // Nothing below runs unless SetToStore returns true.
                    if (SetToStore(() => SelectedBarcodeSubType, value))
                    {
                        // For a linear barcode, a hatch style equal to any of three ROK.A values
                        // is replaced with a fourth. The subtype check below can still overwrite
                        // it again.
                        if (IsLinearBarcodeSelected && ((int)HatchStyle == ROK.A(104907) || (int)HatchStyle == ROK.A(104911) || (int)HatchStyle == ROK.A(104915)))
                        {
                            HatchStyle = (BarcodeHatchPatternType)ROK.A(104919);
                        }

                        barcodeType = SelectedBarcodeSubType;
                        num = (BarcodeType)ROK.A(104923);
                        // Both checks are needed. For a null subtype, GetValueOrDefault returns
                        // default(BarcodeType), which would match whenever num equals that
                        // default, so HasValue excludes the null case.
                        if (barcodeType.GetValueOrDefault() == num && barcodeType.HasValue)
                        {
                            HatchStyle = (BarcodeHatchPatternType)ROK.A(104927);

                            // ScanProjectServices is only set by the IScanProjectContext constructor. With the
                            // parameterless constructor, choosing this subtype fails here. For
                            // units other than millimeters and inches, Height is left unchanged.
                            if (ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit == Unit.Millimeters)
                            {
                                Height = ROK.esw(104931);
                            }
                            else if (ScanProjectServices.ScanProject.ProjectSettings.DefaultUnit == Unit.Inches)
                            {
                                Height = ROK.esw(104935);
                            }
                        }
                        // These notifications are raised after hatch style and height are updated,
                        // so bindings that re-read these flags and Preview see the final state for
                        // the new subtype.
                        RaisePropertyChanged(() => CanSupportAutoExpand);
                        RaisePropertyChanged(() => CanSupportMultiline);
                        RaisePropertyChanged(() => HatchStyles);
                        RaisePropertyChanged(() => IsDataMatrixSelected);

                        RaisePropertyChanged(() => CanMergeCells);
                        RaisePropertyChanged(() => IsQRCodeSelected);
                        RaisePropertyChanged(() => IsMicroQRCodeSelected);

                        RaisePropertyChanged(() => IsLinearBarcodeSelected);
                        RaisePropertyChanged(() => ShowHumanReadablePanel);
                        RaisePropertyChanged(() => IsPDF417CommonSelected);
                        RaisePropertyChanged(() => IsPDF417Selected);
                        RaisePropertyChanged(() => IsMacroPDF417Selected);
                        RaisePropertyChanged(() => IsAspectRatioNotMaintain);
                        RaisePropertyChanged(() => EnableMicroQRCodeErrorCorrectionLevel);

                        RaisePropertyChanged(() => Preview);
                        RaisePropertyChanged(() => IsScanDirectionEnabled);
                        RaisePropertyChanged(() => IsHorizontalScanDirectionEnabled);
                        RaisePropertyChanged(() => IsVerticalScanDirectionEnabled);
                        RaisePropertyChanged(() => IsSEMI_T7_0516Selected);
                        RaisePropertyChanged(() => IsSEMI_T1_95Selected);

                    }
                }
                catch (Exception exception)
                {
                    QPK.E(exception,this, value, barcodeType, num);
                    throw;
                }
            }
        }

        #endregion
       

        #region Barcode
        public System.Drawing.Bitmap Preview
        {
            get
            {
                try
                {
                    return GetFromStore(() => Preview);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            // The old bitmap is fetched before the store is updated. It is disposed only when
            // SetToStore returns true. Bitmaps handed to this property become owned by the view
            // model: once replaced, the old one is disposed, so callers must not keep using it.
            set
            {
                System.Drawing.Bitmap bitmap = null;
                try
                {
                    bitmap = GetFromStore(() => Preview);
                    if (SetToStore(() => Preview, value))
                    {
                        if (bitmap != null)
                        {
                            bitmap.Dispose();
                        }
                    }
                }
                catch (Exception exception)
                {
                    QPK.B(exception, this, value, bitmap);
                    throw;
                }
            }
        }
        /// <summary>
        /// The setter raises notifications every time, even for an unchanged value. It also
        /// refreshes CanCommit, which is re-read whenever the text changes.
        /// </summary>
        public string Text
        {
            get
            {
                try
                {
                    return m_variable;
                }
                catch (Exception exception2)
                {
                    QPK.A(exception2,this);
                    throw;
                }
            }
            set
            {
                try
                {
                    m_variable = value;
                    RaisePropertyChanged(() => Text);
                    RaisePropertyChanged(() => CanCommit);
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// When SetToStore returns true, QuietZone is set to the same value, so turning inversion
        /// on also turns the quiet zone on. QuietZone can still be changed separately afterwards.
        /// </summary>
        public bool Invert
        {
            get
            {
                try
                {
                    return GetFromStore(() => Invert);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (SetToStore(() => Invert, value))
                    {
                        QuietZone = value;
                    }
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }

        #region QRCodeQuietZone
        /// <summary>
        /// Besides direct assignment, the Invert setter writes this value, keeping it equal to
        /// Invert whenever Invert changes.
        /// </summary>
        public bool QuietZone
        {
            get
            {
                try
                {
                    return GetFromStore(() => QuietZone);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            set
            {
                try
                {
                    var flag = SetToStore(() => QuietZone, value);
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }
        #endregion

        /// <summary>
        /// Only stores the flag. Whether the option applies to the current subtype is reported
        /// separately by CanSupportAutoExpand.
        /// </summary>
        public bool AutoExpand
        {
            get
            {
                try
                {
                    return GetFromStore(() => AutoExpand);
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
            set
            {
                try
                {
                    var flag = SetToStore(() => AutoExpand, value);
                }
                catch (Exception exception)
                {
                    QPK.D(exception,this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// For Data Matrix, QR or Micro QR, the result is a ROK.A value compared with zero. For any
        /// other subtype, it is IsPDF417CommonSelected. The subtype setter raises this property's
        /// notification, so it is re-read after each subtype change.
        /// </summary>
        public bool CanSupportAutoExpand
        {
            get
            {
                try
                {
                    if (!IsDataMatrixSelected && !IsQRCodeSelected)
                    {
                        if (!IsMicroQRCodeSelected)
                        {
                            return IsPDF417CommonSelected;
                        }
                    }
                    return ROK.A(104939) != 0;
                }
                catch (Exception exception)
                {
                    QPK.A(exception,this);
                    throw;
                }
            }
        }

        #endregion



        #endregion
    }
}
