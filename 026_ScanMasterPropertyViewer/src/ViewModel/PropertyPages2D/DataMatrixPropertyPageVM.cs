/*
 * Backs the property page for Data Matrix barcode shapes by passing per-shape lambdas to the base
 * helpers (GetFloatPropertyValue, GetEnumPropertyValue and the matching setters) and caching
 * accepted values with SetToStore. The constructors fill the size and format lookup tables the
 * page offers as choices. When the SEMI_T7_0516 flag is on, the size table and the hatch pattern
 * list each shrink to a single entry. A size or format change is first tried on a cloned settings
 * object; if it yields no encodable data it is refused with a message box and a deferred change
 * notification, so the page shows the shape's current value again. Every accessor reports
 * exceptions to App.DefaultExceptionHandler and then rethrows them, so callers still see the
 * failure.
 */
using DevComponents.DotNetBar.Rendering;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ScanMaster.Data;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using BarcodeHatchPatternType = Ixtador.Framework.Barcode.BarcodeHatchPatternType;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The DataTemplateView attribute ties this view model to its page. On top of
    /// TwoDBarcodePropertyPageVM it adds Data Matrix size, format, dot duration and the
    /// SEMI_T7_0516 mode.
    /// </summary>
    [DataTemplateView(typeof(View.Shapes2D.DataMatrixPropertyPage))]
    class DataMatrixPropertyPageVM : ChildClasses.TwoDBarcodePropertyPageVM
    {
        #region Construcors
        /// <summary>
        /// Initializes a new instance of the DataMatrixPropertyPageVM class.
        /// </summary>
        public DataMatrixPropertyPageVM(ObservableCollection<Shape2DViewModel> shapesVM, IShape2DPropertyPageService propertyPageService) : base(shapesVM, propertyPageService)
        {
            // FormatsInitialize does not depend on the flag, but SizesInitialize does. This
            // constructor never writes the flag, so the size table follows whatever the store
            // yields for IsSEMI_T7_0516 before any write.
            this.FormatsInitialize();
            this.SizesInitialize();
        }

        /// <summary>
        /// The flag must be stored before SizesInitialize runs, because that method reads
        /// IsSEMI_T7_0516 to choose between the one-entry 8x32 table and the full table. Moving
        /// this line below the initializers would build the table from the unset flag.
        /// </summary>
        public DataMatrixPropertyPageVM(ObservableCollection<Shape2DViewModel> shapesVM, IShape2DPropertyPageService propertyPageService, bool isSEMI_T7_0516) : base(shapesVM, propertyPageService)
        {
            this.IsSEMI_T7_0516 = isSEMI_T7_0516;

            this.FormatsInitialize();
            this.SizesInitialize();
        }
        #endregion

        #region Properties
        #region Shape Properties
        /// <summary>
        /// The dwell time in microsecond for the dot barcode.
        /// </summary>
        public float? DotDuration
        {
            // Reads the duration from the shape's extender as an int under DotDurationMSName and
            // hands it to GetFloatPropertyValue as a float.
            get
            {
                try
                {
                    return this.GetFloatPropertyValue(shape => shape.Extender.GetProperty<int>(DotDurationMSName));
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Null input is ignored and leaves the shapes unchanged.
                    if (value == null)
                    {
                        return;
                    }

                    // Out-of-range values are dropped silently, not clamped. For example, with a
                    // maximum of 1000, entering 1500 leaves the old duration on the shapes and
                    // nothing is stored.
                    if (value < this.DotDurationMinimum)
                    {
                        return;
                    }

                    if (value > this.DotDurationMaximum)
                    {
                        return;
                    }

                    // The cast to int truncates toward zero, so 12.7 is written to the shapes as
                    // 12. The store is written only when the helper reports a change.
                    bool changed = SetFloatPropertyValue((shape, state) => shape.Extender.SetProperty(DotDurationMSName, (int)state), value.Value);
                    if (changed) SetToStore(() => this.DotDuration, value);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The selected barcode data matrix size.
        /// </summary>
        public DataMatrixSize? SelectedDataMatrixSize
        {
            get
            {
                try
                {
                    // Size is held as an int in DataMatrixSettings and cast straight to the
                    // DataMatrixSize enum, so the enum values must match the integers the settings
                    // use. A shape that is not an IxtadorBarcode with DataMatrixSettings makes
                    // this cast chain throw.
                    return this.GetEnumPropertyValue(shape => (DataMatrixSize)((shape as IxtadorBarcode).BarcodeSettings as DataMatrixSettings).Size);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value == null)
                    {
                        return;
                    }

                    // The shape's own settings are not touched until a trial passes. The new Size
                    // goes onto a clone, GetBarcodeData encodes with that clone, and only a
                    // non-null result with non-empty FilledData lets the write at the end of the
                    // lambda happen.
                    var changed = this.SetEnumPropertyValue(
                        (shape, state) =>
                        {
                            var barcode = shape as IxtadorBarcode;
                            var setting = barcode.BarcodeSettings.Clone() as DataMatrixSettings;
                            setting.Size = (int)state;

                            int error;
                            var barcodeData = setting.GetBarcodeData(out error);
                            // A null result or an empty FilledData refuses the new size. Returning
                            // from the lambda leaves this shape's Size as it was.
                            if (barcodeData == null || barcodeData.FilledData.Length == 0)
                            {
                                // Show a message box and revert to the previous selection
                                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.None;
                                // The box uses right-to-left reading and alignment when the
                                // current UI culture is right-to-left. It is modal, so the setter
                                // waits until the user closes it.
                                var rs = System.Windows.MessageBox.Show(
                                    global::A.VPK.DataMatrixPropertyPage_SizeIsNotEnough,
                                    ApplicationInformation.ApplicationName,
                                    System.Windows.MessageBoxButton.OK,
                                    System.Windows.MessageBoxImage.Information,
                                    System.Windows.MessageBoxResult.OK,
                                    messageBoxOptions);

                                // the colletion is not refreshed if setting it very close to <initializecomponent>, therefore 
                                // need to wait unitl the dispatcher has some time to deal with the UI
                                System.Windows.Threading.DispatcherOperation op = System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                                    new Action(() => this.RaisePropertyChanged("SelectedDataMatrixSize")));

                                // Only this shape's update is abandoned here; whether the outer
                                // call reports a change is decided by SetEnumPropertyValue.
                                return;
                            }

                            ((shape as IxtadorBarcode).BarcodeSettings as DataMatrixSettings).Size = (int)state;

                        }, value.Value, false);
                    // The store write and UpdateReferencePositionUI run only after a reported
                    // change, so a refused size triggers neither.
                    if (changed)
                    {
                        SetToStore(() => this.SelectedDataMatrixSize, value);

                        UpdateReferencePositionUI();
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// The accepted data matrix size for referred symbologies and SEMI_T7_0516.
        /// </summary>
        public Dictionary<DataMatrixSize, String> DataMatrixSizes
        {
            // Holds the table built by SizesInitialize: DataMatrixSize keys paired with display
            // strings from BarcodeResources.
            get
            {
                try
                {
                    // The table is whatever was last stored; it is not rebuilt on read.
                    return this.GetFromStore(() => this.DataMatrixSizes);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    var changed = SetToStore(() => this.DataMatrixSizes, value);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// The selected barcode data matrix format.
        /// </summary>
        public DataMatrixFormat? SelectedDataMatrixFormat
        {
            // The format is read the same way as the size, as an int in DataMatrixSettings cast to
            // DataMatrixFormat.
            get
            {
                try
                {
                    // This hard cast assumes every selected shape is a IxtadorBarcode with
                    // DataMatrixSettings. Any other shape type throws here.
                    return this.GetEnumPropertyValue(shape => (DataMatrixFormat)((shape as IxtadorBarcode).BarcodeSettings as DataMatrixSettings).DataFormat);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The format setter follows the same steps as the size setter: null is
                    // ignored, the new DataFormat is tried on a cloned settings object, and an
                    // empty trial encoding refuses the change for that shape.
                    if(value == null)
                    {
                        return;
                    }

                    var changed = this.SetEnumPropertyValue(
                        (shape, state) =>
                        {
                            var barcode = shape as IxtadorBarcode;

                            var setting = barcode.BarcodeSettings.Clone() as DataMatrixSettings;
                            setting.DataFormat = (int)state;
                            int error;
                            var barcodeData = setting.GetBarcodeData(out error);
                            if (barcodeData == null || barcodeData.FilledData.Length == 0)
                            {
                                // Show a message box and revert to the previous selection
                                var messageBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : MessageBoxOptions.None;
                                // A refused format shows the same
                                // DataMatrixPropertyPage_SizeIsNotEnough text as the size setter.
                                var rs = System.Windows.MessageBox.Show(
                                    global::A.VPK.DataMatrixPropertyPage_SizeIsNotEnough,
                                    ApplicationInformation.ApplicationName,
                                    System.Windows.MessageBoxButton.OK,
                                    System.Windows.MessageBoxImage.Information,
                                    System.Windows.MessageBoxResult.OK,
                                    messageBoxOptions);

                               // the colletion is not refreshed if setting it very close to <initializecomponent>, therefore 
                               // need to wait unitl the dispatcher has some time to deal with the UI
                               System.Windows.Threading.DispatcherOperation op = System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                                    new Action(() => this.RaisePropertyChanged("SelectedDataMatrixFormat")));

                                // Returning leaves this shape's DataFormat unchanged; the deferred
                                // notification above makes the page re-read it.
                                return;
                            }

                            ((shape as IxtadorBarcode).BarcodeSettings as DataMatrixSettings).DataFormat = (int)state;
                        }, value.Value, false);
                    // As with the size, the store write and the reference-position refresh happen
                    // only when a change was reported.
                    if (changed)
                    {
                        SetToStore(() => this.SelectedDataMatrixFormat, value);

                        UpdateReferencePositionUI();
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Four formats filled by FormatsInitialize, the same whether or not SEMI_T7_0516 is on.
        /// </summary>
        public Dictionary<DataMatrixFormat, String> DataMatrixFormats
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => this.DataMatrixFormats);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    var changed = SetToStore(() => this.DataMatrixFormats, value);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }
        /// <summary>
        /// Get or set if the SEMI_T7_0516 symbology is turned on.
        /// </summary>
        public bool IsSEMI_T7_0516
        {
            // SizesInitialize reads this flag only from the constructors, while HatchPatterns
            // reads it on every get. Changing the flag later therefore alters the hatch pattern
            // list but leaves DataMatrixSizes as it was built.
            get
            {
                try
                {
                    return this.GetFromStore(() => this.IsSEMI_T7_0516);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => this.IsSEMI_T7_0516, value);
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Barcode hatch pattern types.
        /// </summary>
        public override Dictionary<BarcodeHatchPatternType, String> HatchPatterns
        {
            get
            {
                try
                {
                    // In SEMI_T7_0516 mode a new one-entry dictionary is returned on each read,
                    // offering only the dot pattern.
                    if (this.IsSEMI_T7_0516)
                    {
                        return new Dictionary<BarcodeHatchPatternType, String>
                        {
                            {BarcodeHatchPatternType.Dot, ScanMaster.PropertyViewer.BarcodeResources.BarcodeHatchPatternNameDot},
                        };
                    }
                    else
                    {
                        // Dictionary.Add throws ArgumentException on an existing key. This branch
                        // therefore needs base.HatchPatterns to return, on every read, a
                        // dictionary that does not already contain Circle or DotCircle; otherwise
                        // the exception is reported and rethrown.
                        var dict = base.HatchPatterns;
                        dict.Add(BarcodeHatchPatternType.Circle, ScanMaster.PropertyViewer.BarcodeResources.BarcodeHatchPatternNameCircle);
                        dict.Add(BarcodeHatchPatternType.DotCircle, ScanMaster.PropertyViewer.BarcodeResources.BarcodeHatchPatternNameDotCircle);
                        return dict;
                    }
                }
                catch (Exception e)
                {
                    App.DefaultExceptionHandler(e, this);
                    throw;
                }
            }
        }
        #endregion Shape Properties

        #endregion

        #region Methods
        /// <summary>
        /// Raises change notifications for LocationX and LocationY so the page re-reads both
        /// coordinates after the reference position moves. No other property is notified here.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            try
            {
                this.RaisePropertyChanged(() => this.LocationX);
                this.RaisePropertyChanged(() => this.LocationY);
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this);
                throw;
            }
        }
        #region Helper Methods
        /// <summary>
        /// Builds the size table from IsSEMI_T7_0516 and stores it through the DataMatrixSizes
        /// setter. It is called only from the constructors.
        /// </summary>
        private void SizesInitialize()
        {
            try
            {
                // In SEMI_T7_0516 mode the only size offered is the 8x32 rectangle.
                if (this.IsSEMI_T7_0516)
                {
                    this.DataMatrixSizes = new Dictionary<DataMatrixSize, string>()
                    {
                        {DataMatrixSize.S8x32, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare8x32},
                    };
                }
                else
                {
                    // Otherwise 30 sizes are offered: 24 squares from 10x10 to 144x144, then six
                    // rectangles from 8x18 to 16x48. The 8x32 entry appears in both tables.
                    this.DataMatrixSizes = new Dictionary<DataMatrixSize, string>()
                    {
                        {DataMatrixSize.S10x10, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare10},

                        {DataMatrixSize.S12x12, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare12},

                        {DataMatrixSize.S14x14, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare14},

                        {DataMatrixSize.S16x16, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare16},

                        {DataMatrixSize.S18x18, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare18},

                        {DataMatrixSize.S20x20, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare20},

                        {DataMatrixSize.S22x22, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare22},

                        {DataMatrixSize.S24x24, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare24},

                        {DataMatrixSize.S26x26, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare26},

                        {DataMatrixSize.S32x32, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare32},

                        {DataMatrixSize.S36x36, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare36},

                        {DataMatrixSize.S40x40, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare40},

                        {DataMatrixSize.S44x44, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare44},

                        {DataMatrixSize.S48x48, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare48},

                        {DataMatrixSize.S52x52, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare52},

                        {DataMatrixSize.S64x64, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare64},

                        {DataMatrixSize.S72x72, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare72},

                        {DataMatrixSize.S80x80, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare80},

                        {DataMatrixSize.S88x88, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare88},

                        {DataMatrixSize.S96x96, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare96},

                        {DataMatrixSize.S104x104, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare104},

                        {DataMatrixSize.S120x120, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare120},

                        {DataMatrixSize.S132x132, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare132},

                        {DataMatrixSize.S144x144, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare144},

                        {DataMatrixSize.S8x18, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare8x18},

                        {DataMatrixSize.S8x32, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare8x32},

                        {DataMatrixSize.S12x26, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare12x26},

                        {DataMatrixSize.S12x36, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare12x36},

                        {DataMatrixSize.S16x36, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare16x36},

                        {DataMatrixSize.S16x48, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixSizeSquare16x48},
                    };
                }
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this);
                throw;
            }
        }

        /// <summary>
        /// Stores the four Data Matrix formats with their display strings from BarcodeResources.
        /// </summary>
        private void FormatsInitialize()
        {
            try
            {
                // The table is fixed and does not consult IsSEMI_T7_0516.
                this.DataMatrixFormats = new Dictionary<DataMatrixFormat, String>
                {
                    {DataMatrixFormat.Default, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixFormatDefault },
                    {DataMatrixFormat.Industry, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixFormatIndustry },
                    {DataMatrixFormat.Macro05, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixFormatMacro05 },
                    {DataMatrixFormat.Macro06, ScanMaster.PropertyViewer.BarcodeResources.DataMatrixFormatMacro06 },
                };
            }
            catch (Exception e)
            {
                App.DefaultExceptionHandler(e, this);
                throw;
            }
        }
        #endregion
        #endregion
    }
}
