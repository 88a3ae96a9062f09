using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Ixtador.Conversion.Files;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Util;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.PropertyViewer.Views.ShapeProperties.Barcode2D;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.PropertyViewer.Views.ShapeProperties.Barcode2D
{
    /// <summary>
    /// A view model for the CanvasBarcodeDialog. 
    /// </summary>
    internal partial class BarcodeViewModel : PropertyStoreViewModelBase, ICanvasDialog
    {
        /// <summary>
        /// TwoShortLines and the default branch read points in pairs. The default branch reads
        /// points[i + 1], so an odd point count throws IndexOutOfRangeException on the last point.
        /// </summary>
        private static void DrawPath(PointF[] points, float dotDiameter, BarcodeFilledDataType barcodeFilledDataType, Pen pen, Graphics graphics)
        {
            if (barcodeFilledDataType == BarcodeFilledDataType.TwoShortLines)
            {
                for (int i = 0; i < points.Length; i += 2)
                {
                    // Each mark is made from fixed offsets of 25 and 50 drawing units from the
                    // point, and only even-indexed points are used. Y is negated to match the
                    // flipped axis used in SetTransform.
                    graphics.DrawLine(pen, points[i].X, -(points[i].Y + 50), points[i].X + 25, -(points[i].Y + 25));
                    graphics.DrawLine(pen, points[i].X + 25, -(points[i].Y), points[i].X + 25, -(points[i].Y + 50));
                }
            }
            else if (barcodeFilledDataType == BarcodeFilledDataType.Circle)
            {
                // The circle diameter is half the dot diameter, capped at 50. Example: a dot of 80
                // gives 40, and a dot of 140 gives 50.
                var barcodeShapeDiameter = dotDiameter * 0.5f > 50 ? 50 : dotDiameter * 0.5f;
                var barcodeShapeRadius = barcodeShapeDiameter / 2;

                for (var i = 0; i < points.Length; i ++)
                {
                    // Draw the center mark
                    graphics.DrawEllipse(pen, points[i].X - barcodeShapeRadius, -points[i].Y - barcodeShapeRadius, barcodeShapeDiameter, barcodeShapeDiameter);
                }
            }
            else
            {
                for (int i = 0; i < points.Length; i += 2)
                {
                    graphics.DrawLine(pen, points[i].X, -points[i].Y, points[i + 1].X, -points[i + 1].Y);
                }
            }
        }

        /// <summary>
        /// The pen argument is replaced at once, so data is always drawn in black whatever pen is
        /// passed in.
        /// </summary>
        private static void DrawPath(PointF[] points, Pen pen, Graphics graphics)
        {
            // Draw Data
            pen = new Pen(Color.Black);
            for (int i = 0; i < points.Length; i += 2)
            {
                graphics.DrawLine(pen, points[i].X, -points[i].Y, points[i + 1].X, -points[i + 1].Y);
            }
        }

        private void SetTransform(List<PointF> points, bool isDisplay, Matrix matrix)
        {
            IxtadorRectangle boundary = new IxtadorRectangle();
            List<IxtadorPoint> data = new List<IxtadorPoint>();
            for (int i = 0; i < points.Count; i += 1)
            {
                // Y is negated here so the bounds match the preview, where the draw routines plot
                // every point at -Y.
                data.Add(new IxtadorPoint(points[i].X, -points[i].Y));
            }

            var isSuccess = ShapeUtil.BoundaryOfPointList(data, boundary);
            // An empty point list or all points on one line gives zero width or height, so the
            // scale becomes infinity or NaN and is passed to the matrix as is; isSuccess is not
            // checked.
            float scaleX = this.PreviewWidth / boundary.Width;
            float scaleY = this.PreviewHeight / boundary.Height;

            //scale must be equal in horizontal and vertical directions so that the bar code is not distorted 
            if (scaleX > scaleY)
                scaleX = scaleY;
            else
                scaleY = scaleX;

            float scaledDataWidth = scaleX * boundary.Width;
            float scaledDataHeight = scaleY * boundary.Height;
            // move to the center the available area
            float horzCenterOffset = ((this.PreviewWidth - scaledDataWidth) / 2);
            // The vertical offset is negative because the drawn data sits at -Y. Example: with a
            // 200 high preview and 100 high scaled data, the offset is -100 - 50 = -150.
            float vertCenterOffset = (-this.PreviewHeight / 2.0f) - (scaledDataHeight / 2.0f);

            if (FlipVertically)
            {
                // Mirroring negates the scale, so the data lands on the other side of its origin.
                // Adding the scaled extent back moves it into the same centred area.
                scaleY = -scaleY;
                vertCenterOffset += scaledDataHeight;
            }

            if (FlipHorizontally)
            {
                scaleX = -scaleX;
                horzCenterOffset += scaledDataWidth;
            }

            // The order matters: the scale is appended first and the translate second, so the
            // offsets are in preview pixels and are not multiplied by the scale.
            matrix.Scale(scaleX, scaleY, MatrixOrder.Append);
            matrix.Translate(horzCenterOffset, vertCenterOffset, MatrixOrder.Append);

        }

        /// <summary>
        /// Updates the properties changed by binding and updates the barcode preview
        /// </summary>
        /// <param name="propertyName"></param>
        protected override void OnPropertyChanged(string propertyName)
        {
            // Setting Preview raises this same notification. Skipping it stops the regeneration
            // from triggering itself over and over.
            if (propertyName != nameof(Preview))
            {
                this.updateBarcode = true;
                // The work is deferred to the dispatcher and gated by the flag. Several property
                // changes in one pass queue several calls, but only the first one regenerates; the
                // rest see the flag already cleared.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(UpdateBarcode));
            }
        }

        /// <summary>
        /// Update the barcode preview image
        /// </summary>
        private void UpdateBarcode()
        {
            if (this.updateBarcode)
            {
                // check for errors and show/hide error messages on screen
                if(SelectedBarcodeSubType != null)
                {
                    BarcodeSettings settings = this.GetBarcodeSettings();
                    int errorFlag = (int)BarcodeError.None;
                    BarcodeData barcodeData = settings.GetBarcodeData(out errorFlag);
                    // An error is shown only when no data was produced, or when the filled data is
                    // empty and an error flag is set. A non-empty result that carries a flag still
                    // counts as success.
                    if (barcodeData == null || (barcodeData.FilledData.Length == 0 && errorFlag != (int)BarcodeError.None))
                    {
                        this.TextError = this.GetErrorText(errorFlag);
                      
                    }
                    else
                    {
                        this.TextError = string.Empty;
                    }
                    // The preview is regenerated even when encoding failed.
                    this.Preview = this.GenerateImage(settings);               
                }
                else
                {
                    this.TextError = string.Empty;
                }
                this.updateBarcode = false;
            }
        }

        private string GetErrorText(int errorFlag)
        {
            var errorMessage = string.Empty;
            if (this.SelectedBarcodeSubType != null)
            {
                // Empty text gives no message, even when the encoder reported an error.
                if (!string.IsNullOrEmpty(this.Text))
                {
                    // Line breaks in the text take priority over the encoder's own error code for
                    // linear codes.
                    if (IsLinearBarcodeSelected && this.Text.IndexOfAny(new[] { '\r', '\n' }) >= 0)
                    {
                        errorMessage = Resources.Resources.ErrorMsg_BarcodeEdit_MultilineTextNotSupported;
                    }
                    else
                    {
                        errorMessage = BarcodeErrorSupport.GetBarcodeErrorText(errorFlag);
                    }
                }
            }

            return errorMessage;
        }
        /// <summary>
        /// Checks if the variable name is valid - unique and legal
        /// </summary>
        /// <param name="name">variable name to check</param>
        /// <returns></returns>
        private bool IsVariableNameValid(string name)
        {
            var variableNameOfShape = string.Empty;
            if (this.shape != null)
            {
                // get the variable name from the shape
                variableNameOfShape = shape.GetProperty<BarcodeProperties>(BarcodeProperties.PropertyName).VariableName;
            }
            var error = string.Empty;
            // The shape's current variable name is passed along so the barcode's own existing name
            // is not reported as a duplicate of itself.
            bool valid = VariableNameSupportiveFunctions.IsVariableNameValid(name, variableNameOfShape, ScanProjectServices, ref error);
            VariableNameError = error;
            return valid;
        }

        /// <summary>
        /// Creates a not existing random variable name
        /// </summary>
        /// <returns></returns>
        private string GetUniqueRandomVariableName()
        {
            var unique = "var";
            var number = 62839658;
            var variables = this.ScanProjectServices.VariableNames;
            // The candidate number rises in steps of 521 until it is unused. The loop ends once it
            // passes every existing name; only int overflow could make it wrap.
            while (variables.Any(variable => variable == unique + number.ToString(CultureInfo.InvariantCulture)))
            {
                number += 521;
            }
            return unique + number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Validates the horzontal hatching lines input
        /// </summary>
        /// <param name="e">validation arguments - holds the data to validate</param>
        private void ValidateNumberOfRows(InputValidationArgs<int> e)
        {
            // A null value leaves the current count unchanged.
            if (e.Value.HasValue)
            {
                this.NumberOfRows = e.Value.Value;
            }
        }

        /// <summary>
        /// Validates the vertical hatching lines input
        /// </summary>
        /// <param name="e">validation arguments - holds the data to validate</param>
        private void ValidateNumberOfColumns(InputValidationArgs<int> e)
        {
            if (e.Value.HasValue)
            {
                this.NumberOfColumns = e.Value.Value;
            }
        }

        /// <summary>
        /// Fills the marking order items with strings from resource file
        /// </summary>
        private void FillMarkingOrderItems()
        {
            this.MarkingOrders = new Dictionary<MarkingOrder, string>()
            {
                {MarkingOrder.HatchBeforeOutline, Resources.Resources.MarkingOrders_HatchBeforeOutline},
                {MarkingOrder.HatchOnly, Resources.Resources.MarkingOrders_HatchOnly},
                {MarkingOrder.OutlineBeforeHatch, Resources.Resources.MarkingOrders_OutlineBeforeHatch},
                {MarkingOrder.OutlineOnly, Resources.Resources.MarkingOrders_OutlineOnly},
            };
        }

        /// <summary>
        /// Fill hatching and hatch direction items
        /// </summary>
        private void FillHatchingDirectionsItems()
        {
            // The display texts are deliberately opposite to the enum key names, for example
            // BottomToTop shows the TopToBottom text. Bindings store the key, so changing a pair
            // alters what gets saved.
            HorizontalHatchingDirectionItems = new Dictionary<BarcodeScanDirection, string>()
            {
                {BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_TopToBottom},
                {BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_BottomToTop}
            };
            HorizontalHatchLineDirectionItems = new Dictionary<BarcodeScanDirection, string>()
            {
                {BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_RightToLeft},
                {BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_LeftToRight}
            };
            VerticalHatchingDirectionItems = new Dictionary<BarcodeScanDirection, string>()
            {
                {BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_RightToLeft},
                {BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_LeftToRight},
            };
            VerticalHatchLineDirectionItems = new Dictionary<BarcodeScanDirection, string>()
            {
                {BarcodeScanDirection.BottomToTop, BarcodeResources.BarcodeScanDirection_TopToBottom},
                {BarcodeScanDirection.TopToBottom, BarcodeResources.BarcodeScanDirection_BottomToTop}
            };
        }

        /// <summary>
        /// Set the Error Correction level in case when a linear barcode is selected with the Error Correction Level set to QR
        /// </summary>
        private void SetErrorCorrectionLevel()
        {
            if (this.SelectedBarcodeType != null)
            {
                if (this.SelectedBarcodeType == BarcodeBaseType.TwoDCode)
                {
                    // PDF417SecurityLevel is replaced only while the 2D type is selected. It falls
                    // back to QuarterCorrection.
                    if (QRCodeErrorCorrectionLevel == QRCodeErrorCorrectionLevel.PDF417SecurityLevel)
                    {
                        QRCodeErrorCorrectionLevel = QRCodeErrorCorrectionLevel.QuarterCorrection;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes when the Serialization Variable List changes
        /// </summary>
        private void OnSerializationVariableListChanged()
        {
            if (SerializationHelper.IsUpdateSerializationVariableList(this.SerializationVariableList,
                this.IsIgnoreNewLineInSerailizationText,
                this.ScanProjectServices))
            {
                // List is changed - update settings
                this.SelectedSerializationVariable = this.SerializationVariableList.LastOrDefault();
                RefreshHumanReadableText();
                RefreshBarcodePreview();
            }
        }

        /// <summary>
        /// Invokes when new selection is made from the Serialization Variable list
        /// </summary>
        private void OnSelectedSerializationVariableChanged()
        {
            if (this.SelectedSerializationVariable != null)
            {
                var selectedSerializationVariable = this.SelectedSerializationVariable;
                if (SerializationHelper.IsUpdateSerializationVariableList(this.SerializationVariableList, selectedSerializationVariable,
                    this.IsIgnoreNewLineInSerailizationText,
                    this.ScanProjectServices))
                {
                    // List is changed - update settings
                    this.SelectedSerializationVariable = selectedSerializationVariable;
                    RefreshHumanReadableText();
                    RefreshBarcodePreview();
                }
            }
        }

        /// <summary>
        /// Invokes when the Serialization Name List changes, need to refresh the UI
        /// </summary>
        private void OnSerializationNameListChanged()
        {
            SerializationUtil.UpdateSerializationNameList(SerializationVariableList, ScanProjectServices.SerialNumberServices);
            // The list is changed in place, so the change must be raised by hand for bindings to
            // re-read it.
            RaisePropertyChanged(() => SerializationVariableList);
            SelectedSerializationVariable = SerializationVariableList.FirstOrDefault();
        }

        /// <summary>
        /// Refresh/Update the human readable text according to the current setting
        /// This is used when new serialization variable is selected from the serialization variable list
        /// to update Text
        /// </summary>
        private void RefreshHumanReadableText()
        {
            // Serialization text is not rebuilt while the shape's settings are being loaded.
            // Initialize clears isUserInput for that time.
            if (this.isUserInput)
            {
                if (IsSerializationEnabled)
                {
                    // if serialization is enabled then update the Text accordingly
                    this.textPriorToSerializationEnabled = SerializationHelper.GetSerializationTextString(this.SelectedSerializationVariable,
                        IsIgnoreNewLineInSerailizationText,
                        this.ScanProjectServices);
                    // Only the stored serialization text changes here; raising Text makes the
                    // binding read it again.
                    RaisePropertyChanged(() => Text);
                }
            }
        }

        /// <summary>
        /// Serialization variable changed from the list, so the settings need to be updated
        /// </summary>
        private void OnSettingListChanged()
        {
            if (this.SelectedSerializationVariable != null)
            {
                var selectedSerializationVariable = this.SelectedSerializationVariable;
                var selectedIndex = this.SerializationVariableList.IndexOf(selectedSerializationVariable);
                this.SelectedSerializationVariable = SerializationHelper.GetUpdatedSerializationVariable(this.SerializationVariableList,
                    selectedSerializationVariable, ScanProjectServices);
                this.RefreshHumanReadableText();
                this.RefreshBarcodePreview();
            }
        }
        /// <summary>
        /// Called when window is opened
        /// </summary>
        /// <param name="documentUnit">unit of the document</param>
        public void Initialize(Unit documentUnit)
        {
            this.DocumentUnit = documentUnit;
            this.HumanReadableDataVM = new HumanReadableDataViewModel();
            this.HumanReadableDataVM.SetBarcodeSettingViewModel(this);
            this.InitializeItems();
        }

        /// <summary>
        /// Called to match the properties of the window to the barcode's current setting
        /// </summary>
        /// <param name="documentUnit">parent document unit, needered for measurement setting to convert the values to</param>
        /// <param name="barcode">barcode shape</param>
        public void Initialize(Unit documentUnit, IxtadorBarcode barcode)
        {
            // The flag must be off before ReadSettingFromShape so that loading does not count as
            // user edits. It is turned back on before the final refresh, so the text then reflects
            // the loaded serialization variable.
            isUserInput = false;
            this.Initialize(documentUnit);
            // The shape is assigned before its settings are read, and IsVariableNameValid relies
            // on it.
            this.shape = barcode;
            ReadSettingFromShape();
            isUserInput = true;
            this.RefreshHumanReadableText();
        }
    }

}
