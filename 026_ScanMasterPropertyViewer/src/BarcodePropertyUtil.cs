/*
 * Barcode helpers for the property viewer: filling a DotNetBar combo box with marking-order
 * choices, computing line-gap limits from a calibration factor, re-measuring linear barcode
 * dimensions, reading the effective bar height, and turning a WPF combo box into a type-to-filter
 * list. UpdateBarcodeSettingsDimensions builds a temporary barcode shape from a clone of the
 * settings and passes it to CalculateBarDimensions. That method measures the generated outline and
 * writes the measured size and the old-to-new ratios back into the original settings, which
 * GetBarcodeBarHeight multiplies back together. MakeComboBoxSearchable defers its wiring to the
 * Loaded event and uses the editable text box's Tag as a flag shared by its key, text and
 * selection handlers. Every catch block passes the exception and its values to an A.ZWK method and
 * rethrows it.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Wpf.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Property viewer utility functions
    /// </summary>
    public static class BarcodePropertyUtil
    {
        #region methods
        /// <summary>
        /// Fills the marking order types combo box.
        /// </summary>
        /// <param name="comboBox">The combo box to be filled with the possible marking order types.</param>
        public static void FillMarkingOrderTypesComboBox(ComboBoxEx comboBox)
        {
            try
            {
                // BeginUpdate and EndUpdate bracket the four additions. Each item's Tag carries
                // the MarkingOrder value, so callers read the choice from the selected item's Tag
                // rather than from its display text.
                comboBox.BeginUpdate();
                AddCollectionItem(comboBox, A.VPK.DynamicUIData_BarcodePropertyGrid_HatchBeforeOutline, MarkingOrder.HatchBeforeOutline);
                AddCollectionItem(comboBox, A.VPK.DynamicUIData_BarcodePropertyGrid_HatchOnly, MarkingOrder.HatchOnly);
                AddCollectionItem(comboBox, A.VPK.DynamicUIData_BarcodePropertyGrid_OutlineBeforeHatch, MarkingOrder.OutlineBeforeHatch);
                AddCollectionItem(comboBox, A.VPK.DynamicUIData_BarcodePropertyGrid_OutlineOnly, MarkingOrder.OutlineOnly);
                comboBox.EndUpdate();
            }
            catch (Exception ex)
            {
                A.ZWK.A(ex, comboBox);
                throw;
            }
        }

        #region marking line gap
        /// <summary>
        /// Gets the min marking line gap value in the displayed unit of measurement.
        /// </summary>
        /// <param name="unit">The unit of measure [Inches or Millimeters or CustomUnits].</param>
        /// <param name="calFactor">The cal factor.</param>
        /// <returns>Min marking line gap value in the displayed unit of measurement.</returns>
        public static float GetMinimumLineGapValue(Unit unit, float calFactor)
        {
            float dotPitchinInches = default(float);

            try
            {
                // The gap is computed in inches from calFactor and three A.AWK.aex constants, then
                // converted from Unit.Inches to the requested unit. A calFactor of zero does not
                // throw, because the division is floating point and yields an infinite or NaN
                // value.
                dotPitchinInches = A.AWK.aex(44) / calFactor / A.AWK.aex(48) * A.AWK.aex(52);
                return Unit.ConvertToUnits(Unit.Inches, unit, dotPitchinInches);

            }
            catch (Exception ex)
            {
                A.ZWK.B(ex, unit, calFactor, dotPitchinInches);
                throw;
            }
        }

        /// <summary>
        /// Gets the max marking line gap value in the displayed unit of measurement.
        /// </summary>
        /// <param name="unit">The unit of measure [Inches or Millimeters or CustomUnits].</param>
        /// <param name="calFactor">The cal factor.</param>
        /// <returns>Max marking line gap value in the displayed unit of measurement.</returns>
        public static float GetMaximumLineGapValue(Unit unit, float calFactor)
        {
            try
            {
                // Unlike the minimum, this result is scaled by unit.CustomUnitsPerInch directly
                // instead of through Unit.ConvertToUnits. The (float) cast applies only to the
                // Math.Pow term; the remaining divisions and multiplications by calFactor and the
                // A.AWK constants run left to right.
                return (float)Math.Pow(A.AWK.aey(56), A.AWK.aey(64)) / calFactor * A.AWK.aex(72) / A.AWK.aex(76) * unit.CustomUnitsPerInch;
            }
            catch (Exception ex)
            {
                A.ZWK.D(ex, unit, calFactor);
                throw;
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Wraps the text and tag in a DotNetBar ComboBoxItem and appends it, so items appear in
        /// the order of the calls.
        /// </summary>
        static void AddCollectionItem(ComboBoxEx comboBox, string text, object tag)
        {
            DevComponents.DotNetBar.ComboBoxItem item = default(DevComponents.DotNetBar.ComboBoxItem);

            try
            {
                item = new DevComponents.DotNetBar.ComboBoxItem();
                item.Text = text;
                item.Tag = tag;
                int indx = comboBox.Items.Add(item);
            }
            catch (Exception ex)
            {
                A.ZWK.E(ex, comboBox, text, tag, item);
                throw;
            }
        }

        /// <summary>
        /// Updates the barcode settings dimensions.
        /// </summary>
        public static void UpdateBarcodeSettingsDimensions(BarcodeSettings barcodeSettings)
        {
            LinearBarcodeSettings settings = default(LinearBarcodeSettings);
            float fBarHeight = 0f;

            LinearBarcodeSettings fakeSettings = default(LinearBarcodeSettings);

            try
            {
                // A null or non-linear settings object gives null here, and the method returns
                // without changing anything.
                settings = barcodeSettings as LinearBarcodeSettings;
                if (settings != null)
                {
                    fBarHeight = settings.Height;

                    // Only settings whose Width and Height both exceed the A.AWK.aex thresholds
                    // are re-measured.
                    if (settings.Width > A.AWK.aex(80))
                    {
                        if (fBarHeight > A.AWK.aex(84))
                        {
                            IxtadorBarcode tempBarcodeShape = (IxtadorBarcode)ShapeFactory.CreateShape(IxtadorShapeType.Barcode);
                            // The ratio overrides go onto the clone, not onto settings, and only
                            // the clone is attached to the temporary shape. The original receives
                            // new values only through CalculateBarDimensions below.
                            fakeSettings = (LinearBarcodeSettings)settings.Clone();
                            fakeSettings.HeightRatio = A.AWK.aex(92);
                            fakeSettings.WidthRatio = A.AWK.aex(96);
                            tempBarcodeShape.BarcodeSettings = fakeSettings;
                            // Detect Bar height and width
                            CalculateBarDimensions(tempBarcodeShape, settings);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                A.ZWK.E(ex, barcodeSettings, settings, fBarHeight, fakeSettings);
                throw;
            }
        }

        /// <summary>
        /// Generates the temporary barcode's data, collects outline coordinates into points and
        /// finds their bounding rectangle. If the rectangle is large enough, it stores that size in
        /// settings together with the ratios of old to new size. The cast below expects tempBarcode
        /// to carry LinearBarcodeSettings, which UpdateBarcodeSettingsDimensions provides.
        /// </summary>
        static void CalculateBarDimensions(IxtadorBarcode tempBarcode, LinearBarcodeSettings settings)
        {
            int outlinePtsCount = default(int);
            BarcodeData data = default(BarcodeData);
            PointF[] outlinePoints2Dim = null;
            List<PointF> outlinePointsList = null;

            int i = default(int);
            int j = default(int);
            IxtadorRectangle boundingShape = default(IxtadorRectangle);
            float shapeWidth = default(float);
            float shapeHeight = default(float);
            int index2d = default(int);
            float wRatio = default(float);
            float hRatio = default(float);
            try
            {
                data = tempBarcode.GetBarcodeData(out outlinePtsCount);
                float zOrder = tempBarcode.Location.Z;
                outlinePoints2Dim = null;
                // With no outline data, outlinePoints2Dim stays null, the measuring step below is
                // skipped and settings keep their values.
                if (data.OutlineData != null && data.OutlineData.Length > 0)
                {
                    outlinePointsList = new List<PointF>();

                    if (tempBarcode.BarcodeSettings.MarkingOrder == MarkingOrder.OutlineOnly)
                    {
                        // For an outline-only barcode with human-readable text, points from
                        // FilledData are collected first and then the outline points. Both arrays
                        // are flat float sequences in which each point is an element and the
                        // element one A.AWK offset after it.
                        if (((LinearBarcodeSettings)tempBarcode.BarcodeSettings).HumanReadableTextData != null)
                        {
                            // Hack.  BarcodeData for human readable menu is bogus with bad min/max values.
                            for (j = A.AWK.A(100); j < data.FilledData.Length; j += A.AWK.A(108))
                            {
                                outlinePointsList.Add(new PointF(data.FilledData[j], data.FilledData[j + A.AWK.A(104)]));
                            }
                        }
                    }

                    // The loop steps by A.AWK.A(120), taking element i as X and the element
                    // A.AWK.A(116) further on as Y.
                    for (i = A.AWK.A(112); i < data.OutlineData.Length; i += A.AWK.A(120))
                    {
                        outlinePointsList.Add(new PointF(data.OutlineData[i], data.OutlineData[i + A.AWK.A(116)]));
                    }

                    outlinePoints2Dim = new PointF[outlinePointsList.Count];
                    outlinePointsList.CopyTo(outlinePoints2Dim);
                }

                if (outlinePoints2Dim != null && outlinePoints2Dim.Length > 0)
                {
                    boundingShape = new IxtadorRectangle();
                    // The rectangle starts from the coordinates of the points at the A.AWK-given
                    // indices. The loop then moves LowerLeftPoint to the smallest and
                    // UpperRightPoint to the largest X and Y it visits.
                    boundingShape.UpperRightPoint.X = outlinePoints2Dim[A.AWK.A(124)].X;
                    boundingShape.UpperRightPoint.Y = outlinePoints2Dim[A.AWK.A(128)].Y;
                    boundingShape.LowerLeftPoint.X = outlinePoints2Dim[A.AWK.A(132)].X;
                    boundingShape.LowerLeftPoint.Y = outlinePoints2Dim[A.AWK.A(136)].Y;
                    for (index2d = A.AWK.A(140); index2d < outlinePoints2Dim.Length; index2d += A.AWK.A(144))
                    {
                        if (outlinePoints2Dim[index2d].X < boundingShape.LowerLeftPoint.X)
                        {
                            boundingShape.LowerLeftPoint.X = outlinePoints2Dim[index2d].X;
                        }

                        if (outlinePoints2Dim[index2d].Y < boundingShape.LowerLeftPoint.Y)
                        {
                            boundingShape.LowerLeftPoint.Y = outlinePoints2Dim[index2d].Y;
                        }

                        if (outlinePoints2Dim[index2d].X > boundingShape.UpperRightPoint.X)
                        {
                            boundingShape.UpperRightPoint.X = outlinePoints2Dim[index2d].X;
                        }

                        if (outlinePoints2Dim[index2d].Y > boundingShape.UpperRightPoint.Y)
                        {
                            boundingShape.UpperRightPoint.Y = outlinePoints2Dim[index2d].Y;
                        }
                    }

                    shapeWidth = boundingShape.Width;
                    shapeHeight = boundingShape.Height;
                    // Both measured sizes must pass the A.AWK.aex thresholds; otherwise settings
                    // stay as they were.
                    if (shapeWidth > A.AWK.aex(148))
                    {
                        if (shapeHeight > A.AWK.aex(152))
                        {
                            // Each ratio is the old size divided by the measured size, and the
                            // measured size then replaces the old one. For example, Height 10 and
                            // shapeHeight 4 give HeightRatio 2.5 and Height 4, so
                            // GetBarcodeBarHeight later returns 4 * 2.5 = 10.
                            hRatio = (settings.Height) / shapeHeight;
                            wRatio = (settings.Width) / shapeWidth;
                            settings.Height = shapeHeight;
                            settings.Width = shapeWidth;
                            settings.HeightRatio = hRatio;
                            settings.WidthRatio = wRatio;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                A.ZWK.A(ex, tempBarcode, settings, outlinePtsCount, data, outlinePoints2Dim, outlinePointsList, j, i, boundingShape, shapeWidth, shapeHeight, index2d, hRatio, wRatio);
                throw;
            }
        }

        /// <summary>
        /// Calculate the height of the barcode in Custom Units
        /// </summary>
        /// <param name="barcodeSettings"></param>
        /// <returns>the height of the barcode bar</returns>
        public static float GetBarcodeBarHeight(BarcodeSettings barcodeSettings)
        {
            float height = default(float);
            LinearBarcodeSettings lbs = default(LinearBarcodeSettings);

            try
            {
                // Non-linear settings report Height as is, while linear settings report Height
                // times HeightRatio, the pair that CalculateBarDimensions stores. A null argument
                // throws on this line and reaches the catch.
                height = barcodeSettings.Height;
                lbs = barcodeSettings as LinearBarcodeSettings;
                if (lbs != null)
                {
                    height = lbs.Height * lbs.HeightRatio;
                }

                return height;
            }
            catch (Exception ex)
            {
                A.ZWK.B(ex, barcodeSettings, height, lbs);
                throw;
            }
        }

        /// <summary>
        /// Makes the combo box searchable.
        /// </summary>
        /// <param name="targetComboBox">The target combo box.</param>
        public static void MakeComboBoxSearchable(this System.Windows.Controls.ComboBox targetComboBox)
        {
            // This try covers only attaching the Loaded handler. The handlers run later, when
            // their events fire, so each has its own try and catch.
            try
            {
                // set up filtering
                targetComboBox.Loaded += (loadedSender, loadedArgs) =>
                {
                    try
                    {
                        targetComboBox.Items.IsLiveFiltering = A.AWK.A(30508) != 0;

                        // FindName searches the applied template for the part named by
                        // A.ZVK.A(80459). The lookup runs inside Loaded because a template's named
                        // parts are available only after the template has been applied.
                        var textBox = targetComboBox.Template.FindName(A.ZVK.A(80459), targetComboBox) as TextBox;

                        // Without that text box the method stops here, leaving IsEditable,
                        // IsTextSearchEnabled and every handler below unset; IsLiveFiltering has
                        // already been assigned.
                        if (textBox == null)
                        {
                            return;
                        }

                        targetComboBox.IsEditable = A.AWK.A(30512) != 0;
                        targetComboBox.IsTextSearchEnabled = A.AWK.A(30516) != 0;

                        // Tag holds one of two A.ZVK strings as a mode flag: the A.ZVK.A(80500)
                        // value after a selection, and the A.ZVK.A(80519) value once the user
                        // presses a key. TextChanged filters only in the second mode, so text the
                        // combo box writes for a selection does not start a search.
                        textBox.Tag = A.ZVK.A(80500);

                        textBox.PreviewKeyDown += (sender, args) =>
                        {
                            try
                            {
                                // The three keys compared here return before the flag changes,
                                // leaving the mode and the current selection as they are.
                                if (args.Key == (Key)A.AWK.A(30520)
                                    || args.Key == (Key)A.AWK.A(30524)
                                    || args.Key == (Key)A.AWK.A(30528))
                                {
                                    return;
                                }

                                textBox.Tag = A.ZVK.A(80519);

                                // PreviewKeyDown runs before the key's text reaches the box. If an
                                // item is selected, its selection and text are cleared, so typing
                                // starts from an empty box.
                                if (targetComboBox.SelectedItem != null)
                                {
                                    targetComboBox.SelectedItem = null;
                                    targetComboBox.Text = string.Empty;
                                }
                            }
                            catch (Exception ex)
                            {
                                A.ZWK.B(ex, targetComboBox, sender, args);
                                throw;
                            }
                        };

                        textBox.TextChanged += (sender, args) =>
                        {
                            try
                            {
                                string filter = string.Empty;

                                // Only filter data if the user has entered data
                                if (!string.IsNullOrWhiteSpace(textBox.Text))
                                {
                                    // Filtering happens only in typing mode. In selection mode, or
                                    // when the text is empty or whitespace, the filter is replaced
                                    // by the A.AWK constant predicate.
                                    if ((string)textBox.Tag == A.ZVK.A(80519))
                                    {
                                        targetComboBox.SelectedItem = null;
                                        targetComboBox.IsDropDownOpen = A.AWK.A(30532) != 0;

                                        // The filter text is lowercased once and captured by the
                                        // predicate below, which also lowercases each name. This
                                        // gives a case-insensitive substring match: typing "BO"
                                        // keeps an item whose FontName is "Bold Sans".
                                        filter = textBox.Text.ToLowerInvariant();

                                        // The selection starts at the end of the current text,
                                        // after the drop-down has been opened, keeping the caret
                                        // after what the user typed.
                                        textBox.Select(textBox.Text.Length, A.AWK.A(30536));

                                        targetComboBox.Items.Filter = value =>
                                        {
                                            try
                                            {
                                                // Every item must be a FontHolder. Any other item
                                                // makes this cast throw, and the exception is passed
                                                // to A.ZWK.D and rethrown.
                                                return ((FontHolder)value).FontName.ToString().ToLowerInvariant().Contains(filter);
                                            }
                                            catch (Exception ex)
                                            {
                                                A.ZWK.D(ex, filter, value);
                                                throw;
                                            }
                                        };
                                    }
                                    else
                                    {
                                        // remove the filter on the items as the user selected an existing item
                                        targetComboBox.Items.Filter = value => A.AWK.A(30500) != 0;
                                    }
                                }
                                else
                                {
                                    // Remove the filter on the items as there is no user filter
                                    targetComboBox.Items.Filter = value => A.AWK.A(30500) != 0;
                                }

                                // this refreshes the collection view and does the filtering to the items again
                                targetComboBox.Items.Refresh();
                            }
                            catch (Exception ex)
                            {
                                A.ZWK.B(ex, targetComboBox, sender, args);
                                throw;
                            }
                        };

                        targetComboBox.SelectionChanged += (sender, args) =>
                        {
                            try
                            {
                                if (targetComboBox.SelectedItem != null)
                                {
                                    // Resetting the flag to selection mode keeps the text that the
                                    // selection writes into the box from being treated as a
                                    // search.
                                    textBox.Tag = A.ZVK.A(80500);

                                    // Remove the filter on the items as there is user selected item
                                    targetComboBox.Items.Filter = value => A.AWK.A(30504) != 0;

                                    // this refreshes the collection view and does the filtering to the items again
                                    targetComboBox.Items.Refresh();
                                }
                            }
                            catch (Exception ex)
                            {
                                A.ZWK.B(ex, targetComboBox, sender, args);
                                throw;
                            }
                        };
                    }
                    catch (Exception ex)
                    {
                        A.ZWK.B(ex, targetComboBox, loadedSender, loadedArgs);
                        throw;
                    }
                };
            }
            catch (Exception ex)
            {
                A.ZWK.A(ex, targetComboBox);
                throw;
            }

        }
    }
}
