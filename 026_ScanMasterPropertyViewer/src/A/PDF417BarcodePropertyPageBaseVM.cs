/*
 * Backs a property page for PDF417 and MacroPDF417 barcode shapes, letting a user edit row count,
 * column count, error correction level and compaction mode. Every edit is first tried on a clone
 * of each selected shape's barcode settings, and the real settings change only if the clone still
 * yields barcode data. Rows and Columns setters run that trial through CanSetRows/CanSetColumns,
 * then write through the base page's int-property helpers. Input controls call the same checks
 * through the two validation delegates. Failures show an error box and, for level and mode, queue
 * a property-changed notification on the current dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ChildClasses;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Barcode;

using ScanMasterDesigner.Framework.Extensions;
using Ixtador.Forms.Wpf.Controls;
using System.Windows.Threading;
using System.Windows.Forms;
using PDF417ErrorCorrectionLevel = WelveVex.ScanDevice.Base.Pdf417ErrorCorrectionLevel;
using PDF417CompactionMode = WelveVex.ScanDevice.Base.Pdf417CompactionMode;

namespace A
{
    /// <summary>
    /// Works on the page's ShapeList and expects each entry's Shape to be an IxtadorBarcode whose
    /// settings are PDF417 or MacroPDF417; for other barcode types the getters read 0 and the
    /// setters do nothing.
    /// </summary>
    class PDF417BarcodePropertyPageBaseVM : TwoDBarcodePropertyPageVM
    {
        public PDF417BarcodePropertyPageBaseVM(ObservableCollection<Shape2DViewModel> shapeList, IShape2DPropertyPageService pageService)
            : base(shapeList, pageService)
        {
            // Fills the error correction dictionary through the property store once, so a view
            // bound to ErrorCorrectionLevelItems has its choices as soon as the page exists.
            InitErrorCorrectionLevelItems();
        }

        public int? Rows
        {
            get
            {
                // Reads the row count of the selected shapes through the base helper, using
                // GetRows(IxtadorShape) per shape.
                return GetIntPropertyValue(GetRows);
            }
            set
            {
                string errorMessage = null;
                // A null value, for example from an empty input box, is ignored and leaves every
                // shape unchanged.
                if(value != null)
                {
                    errorMessage = string.Empty;
                    // Trials the new count on clones of every selected shape; on failure the
                    // message is the failing shape's error text followed by the reset hint, and
                    // nothing is written.
                    if(!CanSetRows(value.Value, ref errorMessage))
                    {
                        MessageBoxUtil.ShowError(errorMessage + VPK.BarcodeCommonProperty_ResetNumberOfRows);
                        return;
                    }
                    // Writes the count to each real shape through SetRows(IxtadorShape, int); a
                    // false result stops here, so the store and reference position are left as
                    // they were.
                    if(!SetIntPropertyValue(SetRows, value.Value, false))
                    {
                        return;
                    }
                    // Only after a successful write is the value stored and the reference position
                    // refreshed, since a new row count changes the barcode's size.
                    SetToStore(() => Rows, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        public int? Columns
        {
            get
            {
                return GetIntPropertyValue(GetColumns);
            }
            set
            {
                string errorMessage = null;
                if(value != null)
                {
                    errorMessage = string.Empty;
                    // Same trial as for rows: every selected shape is tested with the new column
                    // count on a cloned settings object before any real change.
                    if(!CanSetColumns(value.Value, ref errorMessage))
                    {
                        MessageBoxUtil.ShowError(errorMessage + VPK.BarcodeCommonProperty_ResetNumberOfColumns);
                        return;
                    }
                    // A false result skips the store update and the reference position refresh.
                    if(!SetIntPropertyValue(SetColumns, value.Value, false))
                    {
                        return;
                    }
                    SetToStore(() => Columns, value);
                    UpdateReferencePositionUI();
                }
            }
        }

        /// <summary>
        /// 行数的上限
        /// </summary>
        public static int RowsMaximum
        {
            // Fixed upper row bound of 90; the Rows setter and validators here test whether the
            // data still encodes rather than comparing with this value.
            get { return 90; }
        }

        /// <summary>
        /// 行数的下限
        /// </summary>
        public static int RowsMinimum
        {
            get { return 3; }
        }

        /// <summary>
        /// 列数的上限
        /// </summary>
        public static int ColumnsMaximum
        {
            // Fixed upper column bound of 30, used the same way as the row bounds.
            get { return 30; }
        }

        /// <summary>
        /// 列数的下限
        /// </summary>
        public static int ColumnsMinimum
        {
            get { return 1; }
        }

        public Dictionary<PDF417ErrorCorrectionLevel, string> ErrorCorrectionLevelItems
        {
            // Backed by the property store, so assigning a new dictionary notifies bound views.
            get { return GetFromStore(() => ErrorCorrectionLevelItems); }
            set { SetToStore(() => ErrorCorrectionLevelItems, value); }
        }

        public virtual IEnumerable<CompactionModes> CompactionModeItems
        {
            get
            {
                // Yields the enum values in declaration order: Text, Byte, Numeric. Virtual so a
                // derived page can offer a different set.
                return from CompactionModes mode in Enum.GetValues(typeof(CompactionModes)) select mode;
            }
        }
        /// <summary>
        /// SetValue casts these to PDF417CompactionMode by underlying value, so Text=0, Byte=1,
        /// Numeric=2 must match that enum's values in the same order.
        /// </summary>
        public enum CompactionModes
        {
            Text,//			文本压缩
            Byte,
            Numeric,//			数字压缩
        }

        public Action<InputValidationArgs<int>> CustomRowValidationCommand
        {
            // Hands the control a delegate to OnCustomRowValidation; a new delegate is created on
            // each read.
            get { return OnCustomRowValidation; }
        }

        public Action<InputValidationArgs<int>> CustomColomnValidationCommand
        {
            get { return OnCustomColumnValidation; }
        }

        #region Private Method

        private int GetRows(IxtadorShape val)
        {
            IxtadorBarcode Barcode = val as IxtadorBarcode;
            // Assumes every shape in the list is a IxtadorBarcode. Rows are read from its barcode
            // settings.
            return GetRows(Barcode.BarcodeSettings);
        }

        private int GetColumns(IxtadorShape val)
        {
            // Like GetRows, relies on the shape being an IxtadorBarcode.
            IxtadorBarcode Barcode = val as IxtadorBarcode;
            return GetColumns(Barcode.BarcodeSettings);
        }

        void SetRows(IxtadorShape ixtadorShape, int value)
        {
            IxtadorBarcode Barcode = ixtadorShape as IxtadorBarcode;
            SetRows(Barcode.BarcodeSettings, value);
        }

        void SetColumns(IxtadorShape ixtadorShape, int value)
        {
            IxtadorBarcode Barcode = ixtadorShape as IxtadorBarcode;
            SetColumns(Barcode.BarcodeSettings, value);
        }

        private void InitErrorCorrectionLevelItems()
        {
            // Maps each level, Default and Level0 through Level8, to its display text; the keys
            // are the values passed to SetValue(IxtadorShape, PDF417ErrorCorrectionLevel).
            ErrorCorrectionLevelItems = new Dictionary<PDF417ErrorCorrectionLevel, string>()
            {
                {PDF417ErrorCorrectionLevel.Default, VPK.PDFErrorCorrectionlevelDefault},
                {PDF417ErrorCorrectionLevel.Level0, VPK.PDFErrorCorrectionlevelLevel0},
                {PDF417ErrorCorrectionLevel.Level1, VPK.PDFErrorCorrectionlevelLevel1},
                {PDF417ErrorCorrectionLevel.Level2, VPK.PDFErrorCorrectionlevelLevel2},
                {PDF417ErrorCorrectionLevel.Level3, VPK.PDFErrorCorrectionlevelLevel3},
                {PDF417ErrorCorrectionLevel.Level4, VPK.PDFErrorCorrectionlevelLevel4},
                {PDF417ErrorCorrectionLevel.Level5, VPK.PDFErrorCorrectionlevelLevel5},
                {PDF417ErrorCorrectionLevel.Level6, VPK.PDFErrorCorrectionlevelLevel6},
                {PDF417ErrorCorrectionLevel.Level7, VPK.PDFErrorCorrectionlevelLevel7},
                {PDF417ErrorCorrectionLevel.Level8, VPK.PDFErrorCorrectionlevelLevel8},
            };
        }

        static bool ValidateBarcodeData(BarcodeSettings barcodeSetting, ref string errorString)
        {
            bool isSuccess = false;
            int errorCode = 0;
            // The settings count as valid only if they produce a non-null BarcodeData with at
            // least one filled entry.
            BarcodeData data = barcodeSetting.GetBarcodeData(out errorCode);
            if(data == null || data.FilledData.Length < 1)
            {
                isSuccess = false;
                errorString = BarcodeErrorSupport.GetBarcodeErrorText(errorCode);
                // On failure the caller receives the size-not-enough text from this assignment.
                errorString = VPK.Pdf417_SizeIsNotEnough;
            }
            else
            {
                isSuccess = true;
            }
            return isSuccess;
        }

        /// <summary>
        /// 对行数的合法性进行验证
        /// </summary>
        /// <param name="args">IsValid==true。表示验证成功</param>
        void RowsParameterValidation(InputValidationArgs<int> args)
        {
            // A null value is left as is, so an empty input does not mark the control invalid.
            int? val = args.Value;
            if(val != null)
            {
                int rows = val.Value;
                string errorString = string.Empty;
                bool isSuccess = CanSetRows(rows, ref errorString);
                if(!isSuccess)
                {
                    // Only failure is written back; on success IsValid keeps whatever value the
                    // caller set before.
                    args.IsValid = isSuccess;
                    args.Error = errorString;
                }
            }
        }

        /// <summary>
        /// 对列数的合法性进行验证
        /// </summary>
        /// <param name="args"> IsValid==true。表示验证成功</param>
        void ColumnsParameterValidation(InputValidationArgs<int> args)
        {
            int? val = args.Value;
            if(val != null)
            {
                int columns = val.Value;
                string errorString = string.Empty;
                // Uses the same whole-selection trial as the Columns setter, so the control and
                // the setter agree on what is accepted.
                bool isSuccess = CanSetColumns(columns, ref errorString);
                if(!isSuccess)
                {
                    args.IsValid = isSuccess;
                    args.Error = errorString;
                }
            }
        }

        static void SetRows(BarcodeSettings barcodeSetting, int value)
        {
            // Casts after checking the type tag; each branch returns so at most one settings type
            // is written.
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                (barcodeSetting as PDF417BarcodeSetting).Rows = value;
                return;
            }
            if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                (barcodeSetting as MacroPDF417BarcodeSetting).Rows = value;
                return;
            }
        }

        static void SetColumns(BarcodeSettings barcodeSetting, int value)
        {
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                (barcodeSetting as PDF417BarcodeSetting).Columns = value;
                return;
            }
            if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                (barcodeSetting as MacroPDF417BarcodeSetting).Columns = value;
                return;
            }
        }

        static void SetCompactMode(BarcodeSettings barcodeSetting, PDF417CompactionMode value)
        {
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                (barcodeSetting as PDF417BarcodeSetting).CompactMode = (int)value;
                return;
            }
            if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                (barcodeSetting as MacroPDF417BarcodeSetting).CompactMode = (int)value;
                return;
            }
        }

        static void SetErrorCorrectionLevel(BarcodeSettings barcodeSetting, PDF417ErrorCorrectionLevel value)
        {
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                (barcodeSetting as PDF417BarcodeSetting).ErrorCorrectionLevel = (int)value;
                return;
            }
            if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                (barcodeSetting as MacroPDF417BarcodeSetting).ErrorCorrectionLevel = (int)value;
                return;
            }
        }

        static int GetColumns(BarcodeSettings barcodeSetting)
        {
            int value = 0;
            // Any other barcode type leaves value at 0.
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                value = (barcodeSetting as PDF417BarcodeSetting).Columns;
            }
            else if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                value = (barcodeSetting as MacroPDF417BarcodeSetting).Columns;
            }
            return value;
        }

        static int GetRows(BarcodeSettings barcodeSetting)
        {
            int value = 0;
            if(barcodeSetting.BarcodeType == BarcodeType.PDF417)
            {
                value = (barcodeSetting as PDF417BarcodeSetting).Rows;
            }
            else if(barcodeSetting.BarcodeType == BarcodeType.MacroPDF417)
            {
                value = (barcodeSetting as MacroPDF417BarcodeSetting).Rows;
            }
            return value;
        }

        public bool CanSetRows(int value, ref string errorString)
        {
            bool isSuccess = true;
            // An empty ShapeList returns true with errorString unchanged.
            foreach(var item in ShapeList)
            {
                // Cloning keeps the trial off the real shape; only the clone gets the new row
                // count.
                BarcodeSettings barcodeSetting = (item.Shape as IxtadorBarcode).BarcodeSettings.Clone();
                SetRows(barcodeSetting, value);
                if(!ValidateBarcodeData(barcodeSetting, ref errorString))
                {
                    isSuccess = false;
                    // Stops at the first shape that cannot encode, so errorString holds that
                    // shape's message.
                    break;
                }
            }
            //errorString编辑错误信息
            return isSuccess;
        }

        public bool CanSetColumns(int val, ref string errorString)
        {
            bool isVaild = true;
            // Same per-shape clone trial as CanSetRows, but for columns.
            foreach(var item in ShapeList)
            {
                BarcodeSettings bs = (item.Shape as IxtadorBarcode).BarcodeSettings.Clone();
                SetColumns(bs, val);
                if(!ValidateBarcodeData(bs, ref errorString))
                {
                    isVaild = false;
                    break;
                }
            }

            return isVaild;
        }

        public void SetValue(IxtadorShape fl, PDF417ErrorCorrectionLevel level)
        {
            //是否可以做出有意义的条码
            IxtadorBarcode Barcode = fl as IxtadorBarcode;
            // The level is tried on a clone first; the real settings are left alone until the
            // clone proves it can still produce data.
            BarcodeSettings bs = Barcode.BarcodeSettings.Clone();
            SetErrorCorrectionLevel(bs, level);
            int errorCode = 0;
            BarcodeData data = bs.GetBarcodeData(out errorCode);
            if(data == null || data.FilledData.Length < 1)
            {
                LatestErrorMessage(bs);
                // Queued with BeginInvoke so the notification runs after the current call returns,
                // and bound views then reread the value that was kept.
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)RaiseErrorCorrectionUnableSideEffect);
                return;
            }
            // Reached only when the trial succeeded; the same level is now applied to the real
            // settings.
            SetErrorCorrectionLevel(Barcode.BarcodeSettings, level);
        }
        //压缩模式
        public void SetValue(IxtadorShape fl, CompactionModes cf)
        {
            IxtadorBarcode Barcode = fl as IxtadorBarcode;
            BarcodeSettings bs = Barcode.BarcodeSettings.Clone();
            // For example CompactionModes.Numeric, value 2, becomes PDF417CompactionMode with
            // value 2.
            SetCompactMode(bs, (PDF417CompactionMode)cf);

            int errorCode = 0;
            BarcodeData data = bs.GetBarcodeData(out errorCode);
            if(data == null || data.FilledData.Length < 1)
            {
                LatestErrorMessage(bs);
                // As with the level, the rejected mode is never written and the change
                // notification is queued for after this call.
                Dispatcher.CurrentDispatcher.BeginInvoke((Action)RaiseEditModeUnableSideEffect);
            }
            else
            {
                SetCompactMode(Barcode.BarcodeSettings, (PDF417CompactionMode)cf);
            }
        }

        static void LatestErrorMessage(BarcodeSettings bs)
        {
            // Picks the message by the settings' runtime type; anything not a PDF417BarcodeSetting
            // gets the MacroPDF417 text.
            if(bs is PDF417BarcodeSetting)
            {
                MessageBoxUtil.ShowError(VPK.Pdf417_SizeIsNotEnough);
            }
            else
            {
                MessageBoxUtil.ShowError(VPK.MacroPdf417_SizeIsNotEnough);
            }
        }

        /// <summary>
        /// Called by the base page when the reference position changes; the location shown depends
        /// on it, so both coordinates are re-raised.
        /// </summary>
        protected override void UpdatePropertyPageUIAccoringToReferencePositionChange()
        {
            RaisePropertyChanged(() => LocationX);
            RaisePropertyChanged(() => LocationY);
        }

        #endregion

        //控件校验
        void OnCustomRowValidation(InputValidationArgs<int> arge)
        {
            // Wired to the control through CustomRowValidationCommand.
            RowsParameterValidation(arge);
        }

        void OnCustomColumnValidation(InputValidationArgs<int> arge)
        {
            // Wired to the control through CustomColomnValidationCommand.
            ColumnsParameterValidation(arge);
        }

        private void RaiseErrorCorrectionUnableSideEffect()
        {
            // Raised by name, without a matching property in this class, so bound views can react
            // to a rejected error correction level.
            RaisePropertyChanged("ErrorCorrectionUnableSideEffect");
        }

        private void RaiseEditModeUnableSideEffect()
        {
            // Raised by name when a compaction mode was rejected.
            RaisePropertyChanged("EditModeUnableSideEffect");
        }
    }
}
