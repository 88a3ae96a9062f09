/*
 * Turns the selected canvas shapes into one raster image shape, all inside Initialize. Initialize
 * measures the selection's bounding box and uses message boxes to reject sizes that fail its
 * checks. Otherwise it opens a TVI dialog bounded by a computed minimum and maximum.
 * RenderSelection then produces a bitmap, from which Initialize builds an image shape with image
 * and laser properties. The shape goes either to projectHost.V in a new document or onto the
 * canvas. The input handlers are empty, and ActionCompleted is raised whenever Initialize finishes
 * without throwing.
 */
using System;
using System.Collections.Generic;

using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using Ixtador.Framework.Factory;
using System.Windows.Forms;
using System.Drawing;
using ScanMaster.Data.Image2D;
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Shapes;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using Newtonsoft.Json;
using System.Globalization;
using A;
using ScanMaster.PropertyViewer;

namespace A
{
    /// <summary>
    /// Canvas action whose whole effect happens in Initialize; the other IAction members run no
    /// logic, so there is no interactive phase.
    /// </summary>
    class RasterImageAction : IAction
    {
        /// <summary>
        /// Set in Initialize and read by RenderSelection, so RenderSelection must only run after
        /// Initialize has stored the receiver.
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// Supplies project settings (polygon scanning head data, default unit, segmentation error)
        /// and is given the separate document through its V member.
        /// </summary>
        private VVI projectHost;

        private ScanImage scanImage;

        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        public RasterImageAction(VVI projectHost, ScanImage scanImage)
        {
            this.projectHost = projectHost;
            this.scanImage = scanImage;
        }

        /// <summary>
        /// Draws nothing; the try block is empty, so its catch can never run.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, graphics);
                throw;
            }
        }

        /// <summary>
        /// Adds no context menu entries.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, menus);
                throw;
            }
        }

        /// <summary>
        /// Locals are declared before the try block so the catch can pass each one, at whatever
        /// value it reached, to EZJ.A; any not yet reached is still at its default.
        /// </summary>
        public void Initialize(IActionReceiver actReceiver)
        {
            IxtadorRectangle bounds = default(IxtadorRectangle);
            MessageBoxOptions emptyOptions = default(MessageBoxOptions);
            float length = 0f;
            float scale = 0f;
            float minimumDpi = 0f;
            float smallestSide = 0f;
            float maximumDpi = 0f;
            Unit units = default(Unit);
            MessageBoxOptions tooSmallOptions = default(MessageBoxOptions);
            MessageBoxOptions tooLargeOptions = default(MessageBoxOptions);
            TVI dialog = default(TVI);
            IxtadorImage image = default(IxtadorImage);
            Bitmap bitmap = default(Bitmap);
            float imageWidth = 0f;
            float imageHeight = 0f;
            float inchesToUnits = 0f;
            ImageProperties imageProperties = default(ImageProperties);
            LaserProperties laserProperties = default(LaserProperties);
            ShapeDocument document = default(ShapeDocument);
            ActionToken deleteToken = default(ActionToken);
            ActionToken token = default(ActionToken);
            try
            {
                this.actionReceiver = actReceiver;
                bounds = new IxtadorRectangle();
                // When ShapeUtil.Boundary returns false nothing is converted, but ActionCompleted
                // is still raised below.
                if (ShapeUtil.Boundary(this.actionReceiver.SelectedShapes, bounds))
                {
                    // Both sides at or under their limits shows the height-and-width message and
                    // ends the conversion.
                    if (bounds.Width <= FYJ.egw(6412) && bounds.Height <= FYJ.egw(6416))
                    {
                        // Picks one of two option values depending on whether the current UI
                        // culture reads right to left.
                        emptyOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FYJ.A(6424) : FYJ.A(6420));
                        MessageBox.Show(YWI.RasterImageAction_NonZeroHightAndWidth, ApplicationInformation.ApplicationName, (MessageBoxButtons)FYJ.A(6428), (MessageBoxIcon)FYJ.A(6432), (MessageBoxDefaultButton)FYJ.A(6436), emptyOptions);
                    }
                    else
                    {
                        length = Math.Max(bounds.Width * FYJ.egw(6440), bounds.Height * FYJ.egw(6444));
                        float factor = FYJ.egw(6448);
                        units = this.actionReceiver.Document.Units;
                        // scale is a constant divided by the document's custom units per inch;
                        // with 25.4 units per inch, a side of 4 units becomes 4 × constant / 25.4.
                        scale = factor / units.CustomUnitsPerInch;
                        minimumDpi = FYJ.egw(6452);
                        // Only the shorter side limits the minimum; for a 10 by 4 box, the 4 is
                        // scaled.
                        smallestSide = Math.Min(bounds.Width, bounds.Height) * scale;
                        // A non-positive side is skipped, which avoids dividing by zero; a side
                        // below the threshold raises the minimum to the ceiling of a constant over
                        // that side, so a quotient of 2.3 becomes 3.
                        if (smallestSide > 0f && smallestSide < FYJ.egw(6456))
                        {
                            minimumDpi = (float)Math.Ceiling((double)(FYJ.egw(6460) / smallestSide));
                        }
                        maximumDpi = FYJ.egw(6464);
                        // A minimum above its limit shows only the too-small message, and no
                        // dialog opens.
                        if (minimumDpi > FYJ.egw(6468))
                        {
                            tooSmallOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FYJ.A(6476) : FYJ.A(6472));
                            DialogResult tooSmallResult = MessageBox.Show(YWI.RasterImageAction_ShapeIsTooSmall, ApplicationInformation.ApplicationName, (MessageBoxButtons)FYJ.A(6480), (MessageBoxIcon)FYJ.A(6484), (MessageBoxDefaultButton)FYJ.A(6488), tooSmallOptions);
                        }
                        else if (maximumDpi < FYJ.egw(6492))
                        {
                            // Reached only when the minimum passed; the maximum set just above is
                            // compared with a limit, and a lower value shows the too-large
                            // message.
                            tooLargeOptions = (MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? FYJ.A(6500) : FYJ.A(6496));
                            DialogResult tooLargeResult = MessageBox.Show(YWI.RasterImageAction_ShapeIsTooLarge, ApplicationInformation.ApplicationName, (MessageBoxButtons)FYJ.A(6504), (MessageBoxIcon)FYJ.A(6508), (MessageBoxDefaultButton)FYJ.A(6512), tooLargeOptions);
                        }
                        else
                        {
                            // Before the range is offered, the minimum is raised to at least one
                            // constant and the maximum lowered to at most another.
                            minimumDpi = Math.Max(FYJ.egw(6516), minimumDpi);
                            maximumDpi = Math.Min(FYJ.egw(6520), maximumDpi);
                            dialog = new TVI(minimumDpi, maximumDpi);
                            // Everything after this needs the dialog to close with the expected
                            // result; any other result skips straight to raising ActionCompleted.
                            if (dialog.ShowDialog() == (DialogResult)FYJ.A(6524))
                            {
                                // length is reused as a margin: when the height or width equals
                                // the tested constant, the box is widened by length on both sides
                                // of that axis, adding twice length to its extent.
                                length = dialog.A / (dialog.A * scale);
                                if (bounds.Height == FYJ.egw(6528))
                                {
                                    bounds.LowerLeftPoint.Y -= length;
                                    bounds.UpperRightPoint.Y += length;
                                }
                                if (bounds.Width == FYJ.egw(6532))
                                {
                                    bounds.LowerLeftPoint.X -= length;
                                    bounds.UpperRightPoint.X += length;
                                }
                                // The cast throws InvalidCastException if the factory returns
                                // another shape type; the catch below passes that to EZJ.A and
                                // rethrows it.
                                image = (IxtadorImage)ShapeFactory.CreateShape((IxtadorShapeType)FYJ.A(6536));
                                // A null bitmap means RenderSelection got an error; no shape is
                                // created, yet the action still completes normally.
                                bitmap = this.RenderSelection(bounds, dialog.A, dialog.A, dialog.A);
                                if (bitmap != null)
                                {
                                    // Pixel counts are divided by dialog.A, then multiplied by
                                    // inchesToUnits, the result of converting a constant from
                                    // inches to the document units; for example, 300 pixels over a
                                    // dialog.A of 100 gives 3 before that conversion.
                                    imageWidth = bitmap.Width / dialog.A;
                                    imageHeight = bitmap.Height / dialog.A;
                                    inchesToUnits = Unit.ConvertToUnits(Unit.Inches, this.actionReceiver.Document.Units, FYJ.egw(6540));
                                    image.ImageMagickImageData = ImageUtil.GetMagickImage(bitmap);
                                    image.ImageHeight = imageHeight * inchesToUnits;
                                    image.ImageWidth = imageWidth * inchesToUnits;
                                    image.Location = bounds.LowerLeftPoint;
                                    imageProperties = (ImageProperties)PropertyFactory.CreateProperty(FYJ.A(6544));
                                    imageProperties.DpiHorizontal = dialog.A;
                                    imageProperties.DpiVertical = dialog.A;
                                    // The null check comes first, so projects without polygon head
                                    // data skip the color depth override instead of throwing.
                                    if (this.projectHost.ScanProject.ProjectSettings.PolygonScanningHeadSupportData != null && this.projectHost.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.PolygonScanningEnabled)
                                    {
                                        imageProperties.OutputImageColorDepth = (OutputImageColorDepthStyle)FYJ.A(6548);
                                    }
                                    image.Extender.SetProperty(EYJ.A(1963), imageProperties);
                                    // Laser settings start from LaserProperties.Clone() of the
                                    // scanImage's properties and are then adjusted for modulation
                                    // frequency, using the polygon head data and the document
                                    // units.
                                    laserProperties = this.scanImage.LaserProperties.Clone();
                                    ShapePropertyUtil.UpdateModulationFrequencyRelatedLaserPoperties(image, laserProperties, this.projectHost.ScanProject.ProjectSettings.PolygonScanningHeadSupportData, this.actionReceiver.Document.Units);
                                    if (ScanMasterDesigner.Framework.ApplicationPreference.Instance.IsDefaultRasterProfileUse)
                                    {
                                        if (!string.IsNullOrEmpty(ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName))
                                        {
                                            // Any exception while resolving the default raster
                                            // profile is swallowed, so a failing profile lookup
                                            // leaves the image without one rather than aborting
                                            // the conversion.
                                            try
                                            {
                                                if (RasterParameters.CreateRasterParameters(ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName) != null)
                                                {
                                                    imageProperties.UseRasterProfile = FYJ.A(6552) != 0;
                                                    imageProperties.RasterProfileName = ScanMasterDesigner.Framework.ApplicationPreference.Instance.DefaultRasterProfileName;
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                    image.Extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
                                    // dialog.B selects the separate-document path, where the image
                                    // is never added to the current canvas; otherwise it is added
                                    // and selected there.
                                    if (dialog.B)
                                    {
                                        document = new ShapeDocument();
                                        units = this.actionReceiver.Document.Units;
                                        document.Units = new Unit(units.UnitType);
                                        document.LayerList[FYJ.A(6556)].ShapeList.Add(image);
                                        // The new document, the value from EYJ.A(3734) and a fresh
                                        // DeviceLicenseKey array of constant length are passed to
                                        // projectHost.V.
                                        this.projectHost.V(document, EYJ.A(3734), new DeviceLicenseKey[FYJ.A(6560)]);
                                        // Unless dialog.C is set, the original selection is
                                        // deleted under its own undo token after the hand-off.
                                        if (!dialog.C)
                                        {
                                            deleteToken = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, QXI.UndoRedoToken_ConvertToRaster);
                                            this.actionReceiver.DeleteShapes(this.actionReceiver.SelectedShapes);
                                            this.actionReceiver.ClearSelectedShapes();
                                            this.actionReceiver.UndoRedoStack.ReturnToken(deleteToken);
                                            this.actionReceiver.InvalidateView((InvalidateViewLevels)FYJ.A(6564));
                                        }
                                    }
                                    else
                                    {
                                        // One token spans the optional delete, the add and the
                                        // reselection, so all these canvas edits are made under
                                        // the same undo token.
                                        token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, QXI.UndoRedoToken_ConvertToRaster);
                                        if (!dialog.C)
                                        {
                                            this.actionReceiver.DeleteShapes(this.actionReceiver.SelectedShapes);
                                        }
                                        this.actionReceiver.AddNewShapes(image);
                                        this.actionReceiver.ClearSelectedShapes();
                                        this.actionReceiver.AddToSelectedShapes(image);
                                        this.actionReceiver.UndoRedoStack.ReturnToken(token);
                                        this.actionReceiver.InvalidateView((InvalidateViewLevels)FYJ.A(6568));
                                    }
                                }
                            }
                        }
                    }
                }
                // Raised on every path that does not throw, including a cancelled dialog, rejected
                // sizes and a failed render; both result flags come from constants.
                if (this.ActionCompleted != null)
                {
                    this.ActionCompleted((object)this, new ActionResultEventArgs((FYJ.A(6572) != 0), (FYJ.A(6576) != 0)));
                }
            }
            catch (Exception ex)
            {
                EZJ.A(ex, this, actReceiver, bounds, emptyOptions, length, scale, minimumDpi, smallestSide, maximumDpi, units, tooSmallOptions, tooLargeOptions, dialog, image, bitmap, imageWidth, imageHeight, inchesToUnits, imageProperties, laserProperties, document, deleteToken, token);
                throw;
            }
        }

        /// <summary>
        /// All keyboard and mouse handlers below are empty, so canvas input is ignored.
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, keyEventArgs);
                throw;
            }
        }

        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, keyEventArgs);
                throw;
            }
        }

        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.D(ex, this, mouseEventArgs);
                throw;
            }
        }

        /// <summary>
        /// Does nothing; no state is reset, so actionReceiver keeps its last value.
        /// </summary>
        public void Terminate()
        {
            try
            {
            }
            catch (Exception ex)
            {
                EZJ.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Returns the bitmap from WIJ.A for the selected shapes inside bounds, or null whenever
        /// WIJ.A sets a non-empty error through its ref parameter; dpi, option and mode are
        /// forwarded unchanged.
        /// </summary>
        private Bitmap RenderSelection(IxtadorRectangle bounds, float dpi, bool option, int mode)
        {
            string error = string.Empty;
            float maximumError = 0f;
            Bitmap bitmap = default(Bitmap);
            try
            {
                // The maximum segmentation error is stored in the project's default unit, so it is
                // converted to the document's units before being passed on.
                maximumError = Unit.ConvertToUnits(this.projectHost.ScanProject.ProjectSettings.DefaultUnit, this.actionReceiver.Document.Units, this.projectHost.ScanProject.ProjectSettings.MaximumSegmentationError);
                bitmap = WIJ.A(this.actionReceiver.SelectedShapes.GetEnumerator(), bounds, this.actionReceiver.Document.Units, maximumError, dpi, option, mode, ref error);
                // An error outweighs any bitmap: even if one was produced, a non-empty error
                // string makes the method return null.
                if (string.IsNullOrEmpty(error))
                {
                    return bitmap;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                EZJ.G(ex, this, bounds, dpi, option, mode, error, maximumError, bitmap);
                throw;
            }
        }
    }
}
