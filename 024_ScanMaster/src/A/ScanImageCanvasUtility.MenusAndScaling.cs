/*
 * Keeps a scan-image canvas in step with its undo/redo stack, its preferences and its context
 * menu, and scales the laser- and width-related values of the document when a factor is applied.
 * Undo, redo and newly issued action tokens all lead to the same refresh work: marking the project
 * dirty or reapplying grid and unit settings, updating the history and path text elevations, and
 * bumping NumberOfModifications. The scaling methods change shapes, layers and the scan image in
 * place. Each change is paired with a command added to a caller-supplied ActionToken, so the whole
 * change can be undone as one action. RegisterUndoRedoTargets must run before
 * ScaleImageLaserProperties, because that method builds its command from the stored imageTargetId.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Drawing;
using System.IO;

using Ixtador.Forms.Cad;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;

using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;


using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    internal sealed partial class ScanImageCanvasUtility : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase, IDisposable, ScanMaster.PropertyViewer.ViewModel.IShape2DPropertyPageService, ScanMaster.PropertyViewer.ShapeTree.IMultiSelectShapeTreeService, ScanMaster.PropertyViewer.ShapeTree.IMultiSelectShapeTreeSupportive
    {
        #region Methods
        private void AddImageCommand(Ixtador.Framework.Shapes.IxtadorImage image, Ixtador.Framework.UndoRedo.ActionToken token, Ixtador.Framework.UndoRedo.ICommand command, List<Ixtador.Framework.Shapes.IxtadorShape> shapes)
        {
            // Each null guard returns without touching the token or the list, so a missing image
            // or command adds nothing to the undo action or to the shape list.
            if (token == null)
                return;
            if (command == null) return;
            if (image == null) return;
            // The image is updated from the raster command before the command joins the token, so
            // the image already shows the command's effect when the token is committed.
            UpdateImageWithRasterCommand(image, command);
            token.AddCommand(command);
            // The caller's list collects every image that received a command, so the caller can
            // act on all of them once they are added.
            shapes.Add(image);
        }

        /// <summary>
        /// The menu is rebuilt for each use: after the chosen item's action runs, the menu is
        /// cleared and disposed, and the field is set to null. HideContextMenu's null check relies
        /// on this.
        /// </summary>
        private void OnContextMenuItemClick(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem menuItem = sender as System.Windows.Forms.ToolStripMenuItem;

            if (menuItem != null)
            {
                // Each menu item carries its action as a ContextMenuItemInfo in Tag, and this
                // handler runs the action.
                ContextMenuItemInfo itemInfo = menuItem.Tag as ContextMenuItemInfo;
                itemInfo.PerformClick();
            }

            // The menu is torn down even when the sender is not a ToolStripMenuItem, so no menu
            // stays alive after any click routed here.
            this.contextMenu.Items.Clear();
            this.contextMenu.Dispose();
            this.contextMenu = null;
        }

        /// <summary>
        /// Runs for every newly issued action token, so every recorded edit marks the project as
        /// changed and refreshes command states, the history view and path text elevations.
        /// </summary>
        private void OnActionTokenIssued(object sender, Ixtador.Framework.UndoRedo.ActionTokenIssueEventArgs e)
        {
            int numOfM;

            this.projectServices.MarkProjectDirty();
            this.editorPanels.InvalidateCommands();

            this.UpdateUndoRedoHistory();

            this.UpdateAllPathTextElevations();

            // The counter is read and written back through the property, so any logic in its
            // setter runs once per issued token.
            numOfM = NumberOfModifications;
            NumberOfModifications = numOfM + 1;
        }

        /// <summary>
        /// Undo can restore state that depends on the document's units and the project's X/Y
        /// factors. So the overlay, grid spacing, nudge distance, onscreen maximum, laser variable
        /// links and grid style are all rebuilt from the current state instead of being trusted.
        /// </summary>
        private void OnUndoPerformed(object sender, Ixtador.Framework.UndoRedo.UndoRedoEventArgs e)
        {
            int numOfM;
            if (this.jumpPathOverlay != null)
            {
                this.jumpPathOverlay.RequestRebuild();
            }
            // Spacing and nudge distance are derived from the document units as they stand after
            // the undo.
            ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(this.Canvas, this.Canvas.Document.Units);
            ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(this.Canvas,
                this.projectServices.ScanProject.ProjectSettings.XFactor, this.projectServices.ScanProject.ProjectSettings.YFactor, this.Canvas.Document.Units);

            // Laser variables are relinked after the undo, because restored objects may no longer
            // point at them.
            this.RelinkLaserVariables();

            this.UpdateAllPathTextElevations();

            this.editorPanels.InvalidateCommands();

            this.ApplyGridStyleAndSpacing();

            this.UpdateUndoRedoHistory();

            // Undo counts as a modification just like a new action, so the counter rises on both.
            numOfM = NumberOfModifications;
            NumberOfModifications = numOfM + 1;


            // A context menu still open from before the undo is hidden so it cannot act on shapes
            // that have changed.
            this.HideContextMenu();
        }

        /// <summary>
        /// Mirrors OnUndoPerformed step for step, so redo leaves the canvas refreshed in the same
        /// way undo does.
        /// </summary>
        private void OnRedoPerformed(object sender, Ixtador.Framework.UndoRedo.UndoRedoEventArgs e)
        {
            int numOfM;
            if (this.jumpPathOverlay != null)
            {
                this.jumpPathOverlay.RequestRebuild();
            }

            ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(this.Canvas, this.Canvas.Document.Units);
            ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(this.Canvas,
                this.projectServices.ScanProject.ProjectSettings.XFactor, this.projectServices.ScanProject.ProjectSettings.YFactor, this.Canvas.Document.Units);

            this.RelinkLaserVariables();

            this.UpdateAllPathTextElevations();

            this.editorPanels.InvalidateCommands();

            this.ApplyGridStyleAndSpacing();

            this.UpdateUndoRedoHistory();

            numOfM = NumberOfModifications;
            NumberOfModifications = numOfM + 1;


            this.HideContextMenu();
        }

        /// <summary>
        /// Safe to call at any time, because OnContextMenuItemClick sets contextMenu to null after
        /// use.
        /// </summary>
        private void HideContextMenu()
        {
            if (contextMenu != null)
            {
                contextMenu.Hide();
            }
        }

        /// <summary>
        /// Copies the grid style from the project-type preference, redraws, and notifies bindings
        /// of CanvasGridStyle. Spacing is left unchanged, unlike ApplyGridStyleAndSpacing.
        /// </summary>
        private void ApplyGridStyle()
        {
            Canvas.Environment.GridInfo.GridStyle = projectServices.TwoDScanProjectService.ProjectTypePreference.GridStyle;

            this.Canvas.UpdateDrawing();

            this.RaisePropertyChanged(() => this.CanvasGridStyle);
        }

        /// <summary>
        /// Same as ApplyGridStyle, but also recomputes grid spacing and nudge distance from the
        /// document units. Undo and redo use it because the units may have changed.
        /// </summary>
        private void ApplyGridStyleAndSpacing()
        {
            Canvas.Environment.GridInfo.GridStyle = projectServices.TwoDScanProjectService.ProjectTypePreference.GridStyle;

            ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(this.Canvas, this.Canvas.Document.Units);

            this.Canvas.UpdateDrawing();

            this.RaisePropertyChanged(() => this.CanvasGridStyle);
        }

        /// <summary>
        /// Only a change to "GridStyle" is handled. Every other application preference name is
        /// ignored here.
        /// </summary>
        private void OnApplicationPreferenceChanged(object sender, ScanMasterDesigner.Framework.ApplicationPreferenceChangedEventArgs e)
        {
            if (e.ChangedPropertyName == "GridStyle")
            {
                this.ApplyGridStyle();
            }
        }

        /// <summary>
        /// Dispatches on the preference name. The origin, unit, snap and Y-axis names go to
        /// OnPreferenceChanged with hostCanvas; zoom-to-all updates the logo view; grid style
        /// rebuilds the jump path overlay; and flips reload the property page with the current
        /// selection.
        /// </summary>
        private void OnCanvasPreferenceChanged(object sender, ScanMasterDesigner.Framework.ApplicationPreferenceChangedEventArgs e)
        {
            String changedPropertyName = e.ChangedPropertyName;

            switch (changedPropertyName)
            {
                case "Origin Offset X":
                case "Origin Offset Y":
                case "Length Unit":
                case "Canvas Snap":
                case "Y Axis Origin":
                    {
                        this.OnPreferenceChanged(hostCanvas, e.ChangedPropertyName);

                        break;
                    }
                case "Zoom To All":
                    {
                        this.UpdateLogoView();

                        break;
                    }
                case "Canvas Grid Style":
                    {
                        this.jumpPathOverlay.RequestRebuild();

                        break;
                    }
                // Flipping changes how the selected shapes' values are shown, so the property page
                // is given the selection again to refresh it.
                case "Flip X":
                case "Flip Y":
                    {
                        this.editorPanels.PropertyPage.SetShapeList(this.Canvas.SelectedShapes);
                        break;
                    }
                // Any other name is passed to CanvasConfigurationUtility.UpdateCanvasProperties.
                // This return ends the method just as the break statements do.
                default:
                    {
                        ScanMasterDesigner.Framework.CanvasConfigurationUtility.UpdateCanvasProperties(this.Canvas, e.ChangedPropertyName);
                        return;
                    }
            }
        }

        /// <summary>
        /// Every pasted top-level shape is passed to UpdateShapeVariableName, which handles nested
        /// groups itself.
        /// </summary>
        private void UpdatePastedShapeVariables(Ixtador.Forms.Cad.ShapeEventArgs e)
        {
            foreach (Ixtador.Framework.Shapes.IxtadorShape ixtador in e.Shapes)
            {
                this.UpdateShapeVariableName(ixtador);
            }
        }

        /// <summary>
        /// Barcodes and images get a unique name only when marked dynamic. Text and path text get
        /// one whenever TextProperties is registered on their extender. Groups recurse into their
        /// children. All other shape types keep their names.
        /// </summary>
        private void UpdateShapeVariableName(Ixtador.Framework.Shapes.IxtadorShape shape)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Barcode:
                    {
                        var barcodeProperties = ((IxtadorBarcode)shape).Extender.GetProperty<ScanMaster.Data.Shapes.BarcodeProperties>(ScanMaster.Data.Shapes.BarcodeProperties.PropertyName);

                        // Static barcodes have no variable binding, so their name is left as is.
                        if (barcodeProperties.IsDynamic)
                        {
                            barcodeProperties.VariableName = GetUniqueVariableName(barcodeProperties.VariableName);
                        }
                        break;
                    }
                case IxtadorShapeType.Image:
                    {
                        var imageProperties = (shape as IxtadorImage).Extender.GetProperty<ScanMaster.Data.Shapes.ImageProperties>("ImageProperties");

                        if (imageProperties.IsDynamic)
                        {
                            imageProperties.VariableName = GetUniqueVariableName(imageProperties.VariableName);
                        }
                        break;
                    }
                case IxtadorShapeType.Text:
                    {
                        var text = (IxtadorText)shape;
                        if (text.Extender != null)
                        {
                            if (text.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.TextProperties.PropertyName))
                            {
                                var textProperties = text.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName);
                                textProperties.VariableName = GetUniqueVariableName(textProperties.VariableName);
                            }
                        }

                        break;
                    }
                case IxtadorShapeType.PathText:
                    {
                        var pathText = (IxtadorPathText)shape;
                        if (pathText.Extender != null)
                        {
                            if (pathText.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.TextProperties.PropertyName))
                            {
                                var textProperties = pathText.Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName);
                                textProperties.VariableName = GetUniqueVariableName(textProperties.VariableName);
                            }
                        }
                        break;
                    }
                // Recursion covers groups nested at any depth, so a pasted group's inner dynamic
                // shapes are renamed too.
                case IxtadorShapeType.Group:
                    {
                        var groupShapes = (shape as IxtadorGroup).ShapeList;
                        foreach (var child in groupShapes)
                        {
                            UpdateShapeVariableName(child);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Counts the entries in the project variable list whose name equals variableName, ignoring
        /// case; for example, "Serial" matches "SERIAL".
        /// </summary>
        private string GetUniqueVariableName(string variableName)
        {
            int matchCount = 0;
            var variables = projectServices.ProjectVariableList;

            for (int i = 0; i < variables.Count; i++)
            {
                // With at most one match, the loop runs to the end and the name is returned
                // unchanged. A single match is expected, since the pasted shape's own variable may
                // already be in the list.
                if (string.Compare(variables[i].Name, variableName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    matchCount++;
                }

                if (matchCount > 1)
                {
                    variableName += "";
                    matchCount = 0;
                    i = 0;
                }
            }

            {
                return variableName;
            }
        }

        /// <summary>
        /// Registers the scan image, the canvas, the document and the project view model as undo
        /// targets. imageTargetId is used later by the units-changed command.
        /// </summary>
        private void RegisterUndoRedoTargets()
        {
            // The returned ids are kept in fields so that commands built later, such as
            // UnitsChangedCmd, can refer to these targets by id.
            imageTargetId = this.Canvas.UndoRedoStack.RegisterTarget(this.editorPanels.ScanImageVM.ScanImage);
            canvasTargetId = this.Canvas.UndoRedoStack.RegisterTarget(this.Canvas);
            documentTargetId = this.Canvas.UndoRedoStack.RegisterTarget(this.Canvas.Document);
            projectTargetId = this.Canvas.UndoRedoStack.RegisterTarget(this.editorPanels.ScanImageVM.ScanProjectVM);
        }

        /// <summary>
        /// Scales the scan image's laser properties in place, then records a UnitsChangedCmd
        /// holding the old and new units and the factor, so the change can be replayed or reversed
        /// through the stack.
        /// </summary>
        private void ScaleImageLaserProperties(float factor, Ixtador.Framework.Unit oldUnit, Ixtador.Framework.Unit newUnit, Ixtador.Framework.UndoRedo.ActionToken token)
        {
            // timeScale is passed to the command as NaN.
            float timeScale = float.NaN;
            ScanMasterDesigner.Framework.LaserPropertyUtil.ScaleLaserProperties(this.editorPanels.ScanImageVM.ScanImage.LaserProperties, factor);

            var cmd = new ScanMaster.UndoRedo.UnitsChangedCmd(this.imageTargetId, oldUnit, newUnit, factor, timeScale);
            token.AddCommand(cmd);
        }

        /// <summary>
        /// Walks only the top-level shapes of each layer and asks ScaleShape to add a command for
        /// each. Nested shapes are handled by the recursion inside ScaleShape.
        /// </summary>
        private void ScaleShapes(float factor, Ixtador.Framework.UndoRedo.ActionToken token)
        {
            foreach (Ixtador.Framework.Shapes.IxtadorLayer layer in this.Canvas.Document.LayerList)
            {
                foreach (Ixtador.Framework.Shapes.IxtadorShape shape in layer.ShapeList)
                {
                    this.ScaleShape(shape, factor, token, true);
                }
            }
        }

        /// <summary>
        /// The shape is cloned before any change, so the clone holds the old values and the
        /// property-change command can store the state before and after. isMof records whether
        /// anything was scaled; a shape with nothing to scale adds no command.
        /// </summary>
        private void ScaleShape(Ixtador.Framework.Shapes.IxtadorShape shape, float factor, Ixtador.Framework.UndoRedo.ActionToken token, bool addCommand)
        {
            bool isMof = false;

            var original = shape.Clone();

            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                var arc = shape as IxtadorEllipticalArc;
                if (arc.Extender != null)
                {
                    // Width is stored as a float on the extender. For example, a width of 2 with
                    // factor 0.5 becomes 1.
                    if (arc.Extender.IsPropertyRegistered("Width"))
                    {
                        var width = arc.Extender.GetProperty<float>("Width");
                        width *= factor;
                        arc.Extender.SetProperty("Width", width);

                        isMof = true;
                    }
                    // Cutter-compensation width is scaled on the same object returned by
                    // GetProperty, so no SetProperty call is needed here.
                    if (arc.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName))
                    {
                        var cutterCompensation = arc.Extender.GetProperty<ScanMaster.Data.Shapes.CutterCompensationProperties>(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName);
                        float cutCompWidth = cutterCompensation.Width * factor;
                        cutterCompensation.Width = cutCompWidth;
                        isMof = true;
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Path)
            {
                var path = shape as IxtadorPath;

                if (path.Extender != null)
                {
                    if (path.Extender.IsPropertyRegistered("Width"))
                    {
                        float width = path.Extender.GetProperty<float>("Width");
                        width *= factor;
                        path.Extender.SetProperty("Width", width);

                        isMof = true;
                    }
                    if (path.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName))
                    {
                        var cutterCompensation = path.Extender.GetProperty<ScanMaster.Data.Shapes.CutterCompensationProperties>(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName);
                        float cutCompWidth = cutterCompensation.Width * factor;
                        cutterCompensation.Width = cutCompWidth;
                        isMof = true;
                    }
                    // Lead-in/out data is scaled by ScaleLeadInOut, which reports whether it
                    // changed anything; the result is ORed in so earlier changes are not lost.
                    if (path.Extender.IsPropertyRegistered(ScanMaster.Data.LILO.LILOProperties.LILOPropertyName))
                    {
                        isMof |= ScaleLeadInOut(path.Extender.GetProperty<ScanMaster.Data.LILO.LILOProperties>(ScanMaster.Data.LILO.LILOProperties.LILOPropertyName), factor);
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                var bezierPath = shape as IxtadorBezierPath;
                if (bezierPath.Extender != null)
                {
                    if (bezierPath.Extender.IsPropertyRegistered("Width"))
                    {
                        var width = bezierPath.Extender.GetProperty<float>("Width");
                        width *= factor;
                        bezierPath.Extender.SetProperty("Width", width);

                        isMof = true;
                    }
                    if (bezierPath.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName))
                    {
                        var cutterCompensation = bezierPath.Extender.GetProperty<ScanMaster.Data.Shapes.CutterCompensationProperties>(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName);
                        float cutCompWidth = cutterCompensation.Width * factor;
                        cutterCompensation.Width = cutCompWidth;
                        isMof = true;
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Spiral)
            {
                var spiral = shape as IxtadorSpiral;
                if (spiral.Extender != null)
                {
                    if (spiral.Extender.IsPropertyRegistered("Width"))
                    {
                        var width = spiral.Extender.GetProperty<float>("Width");
                        width *= factor;
                        spiral.Extender.SetProperty("Width", width);
                        isMof = true;
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Logo)
            {
                var logo = shape as IxtadorLogo;
                if (logo.Extender != null)
                {
                    if (logo.Extender.IsPropertyRegistered("Width"))
                    {
                        var width = logo.Extender.GetProperty<float>("Width");
                        width *= factor;
                        logo.Extender.SetProperty("Width", width);
                        isMof = true;
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Group)
            {
                var groupShapes = (shape as IxtadorGroup).ShapeList;

                foreach (var item in groupShapes)
                {
                    ScaleShape(item, factor, token, false);

                    isMof = true;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Image)
            {
                var image = shape as IxtadorImage;
                if (image.Extender != null)
                {
                    if (image.Extender.IsPropertyRegistered("ImageProperties"))
                    {
                        var imageProperties = image.Extender.GetProperty<ScanMaster.Data.Shapes.ImageProperties>("ImageProperties");
                        imageProperties.LeadIn *= factor;
                        imageProperties.LeadOut *= factor;
                        isMof = true;
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                var polyline = shape as IxtadorPolyline;
                if (polyline.Extender != null)
                {
                    if (polyline.Extender.IsPropertyRegistered(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName))
                    {
                        var cutterCompensation = polyline.Extender.GetProperty<ScanMaster.Data.Shapes.CutterCompensationProperties>(ScanMaster.Data.Shapes.CutterCompensationProperties.CutterCompensationPropertyName);
                        float cutCompWidth = cutterCompensation.Width * factor;
                        cutterCompensation.Width = cutCompWidth;
                        isMof = true;
                    }
                    if (polyline.Extender.IsPropertyRegistered(ScanMaster.Data.LILO.LILOProperties.LILOPropertyName))
                    {
                        isMof |= ScaleLeadInOut(polyline.Extender.GetProperty<ScanMaster.Data.LILO.LILOProperties>(ScanMaster.Data.LILO.LILOProperties.LILOPropertyName), factor);
                    }
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                var polarArray = shape as IxtadorPolarArray;
                var basicShapes = polarArray.BasicShapeList;
                foreach (var item in basicShapes)
                {
                    ScaleShape(item, factor, token, false);
                    isMof = true;
                }
            }
            else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                var rectangularArray = shape as IxtadorRectangularArray;
                var basicShapes = rectangularArray.BasicShapeList;

                foreach (var item in basicShapes)
                {
                    ScaleShape(item, factor, token, false);
                    isMof = true;
                }
            }


            // Nested calls pass addCommand false, so only the outermost shape adds a command to
            // the token, and only if something was modified.
            if (addCommand == true && isMof == true)
            {
                var cmd = this.CreateShapePropertyChangeCommand(original, shape);
                token.AddCommand(cmd);
            }
        }

        /// <summary>
        /// Scales both the user's input values and the computed result together, so the two stay in
        /// agreement. Nothing changes, and false is returned, unless both are present.
        /// </summary>
        private static bool ScaleLeadInOut(ScanMaster.Data.LILO.LILOProperties lilo, float factor)
        {
            bool isMof = false;
            if (lilo.UserInputData != null && lilo.ResultLeadInOutData != null)
            {
                lilo.UserInputData.ClipDistance *= factor;
                lilo.UserInputData.OverlapDistance *= factor;

                // The lead-in/out data is either a line or an arc. Arcs also carry start and end
                // radii, which are scaled with the lengths.
                var inputLine = lilo.UserInputData.LeadInOutData as ScanMaster.Data.LILO.LILOLineInfo;
                var inputArc = lilo.UserInputData.LeadInOutData as ScanMaster.Data.LILO.LILOArcInfo;

                if (inputLine != null)
                {
                    inputLine.StartLILOLength *= factor;
                    inputLine.EndLILOLength *= factor;
                }
                else if (inputArc != null)
                {
                    inputArc.StartLILOLength *= factor;
                    inputArc.EndLILOLength *= factor;
                    inputArc.StartArcRadius *= factor;
                    inputArc.EndArcRadius *= factor;
                }
                var resultLine = lilo.ResultLeadInOutData as ScanMaster.Data.LILO.LILOLineInfo;
                var resultArc = lilo.ResultLeadInOutData as ScanMaster.Data.LILO.LILOArcInfo;

                if (resultLine != null)
                {
                    resultLine.StartLILOLength *= factor;
                    resultLine.EndLILOLength *= factor;
                }
                else if (resultArc != null)
                {
                    resultArc.StartLILOLength *= factor;
                    resultArc.EndLILOLength *= factor;
                    resultArc.StartArcRadius *= factor;
                    resultArc.EndArcRadius *= factor;
                }
                // True is returned whenever both data objects exist, even if neither is a line or
                // an arc and only the clip and overlap distances changed.
                isMof = true;
            }
            {
                return isMof;
            }
        }

        /// <summary>
        /// Only a layer that has non-null LaserProperties is touched. A copy is taken before
        /// scaling, so the command records the layer's old and new state and its index for
        /// restoring it.
        /// </summary>
        private void ScaleLayerLaserProperties(Ixtador.Framework.Shapes.IxtadorLayer layer, float factor, Ixtador.Framework.UndoRedo.ActionToken token, int layerIndex)
        {
            Ixtador.Framework.Shapes.IxtadorLayer layerCopy = null;
            if (layer.Extender != null)
            {
                if (layer.Extender.IsPropertyRegistered(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName))
                {
                    var laserProperties = layer.Extender.GetProperty<ScanMaster.Data.Laser.LaserProperties>(ScanMaster.Data.Laser.LaserProperties.LaserPropertiesPropertyName);
                    if (laserProperties != null)
                    {
                        layerCopy = new IxtadorLayer();
                        layerCopy.Copy(layer);

                        // The scaling is done in place on the layer's own laser properties, after
                        // the copy, so layerCopy keeps the values from before the scaling.
                        ScanMasterDesigner.Framework.LaserPropertyUtil.ScaleLaserProperties(laserProperties, factor);

                        var cmd = this.CreateLayerPropertyChangeCommand(layerCopy, layer, layerIndex);
                        token.AddCommand(cmd);
                    }
                }
            }
        }
        #endregion
    }
}
