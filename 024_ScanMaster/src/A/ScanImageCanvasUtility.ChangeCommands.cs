/*
 * Builds undoable commands for shape, hatch, path-text, image, drill and layer property changes,
 * and rescales a whole document when its measurement units change. Each shape command factory
 * locates the changed shape's layer and shape position through shapeIndexSearcher and throws an
 * ArgumentException when the shape is not in the document. ChangeUnits drives the scaling path: it
 * switches the document units, scales laser properties, lines, hatches and every other shape layer
 * by layer, and adds a command for each change plus the association updates to one undo token. It
 * then rescales the viewport origin and grid box and hands the token back to the undo stack.
 * Snapping preferences are copied onto the canvas in ApplySnappingInfo, and Dispose unhooks
 * preference events and releases owned objects. Every method hands its exception and local state
 * to a QPK method and rethrows, so callers still see the failure.
 */
using ScanMaster.Designer.Framework;
using System.Collections.Generic;
using ScanMaster.Data.Project;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using ScanMaster.UndoRedo;
using ScanMaster.Data.Shapes;
using ScanMaster.Actions;
using System;
using System.Linq;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador;
using Ixtador.Framework;
using Ixtador.Forms.CustomShapes.Camera;
using ScanMaster.NewStructure;
using System.Windows.Forms;
using System.Reflection;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel;
using Ixtador.Framework.Util;
using System.Management;

namespace A
{
    internal sealed partial class ScanImageCanvasUtility : PropertyStoreViewModelBase,
      IDisposable,
      IShape2DPropertyPageService,
      IMultiSelectShapeTreeService,
      IMultiSelectShapeTreeSupportive
    {
        /// <summary>
        /// Copies the snap types, object snap types and grid enforcement flag from the 2D scan
        /// project's type preference onto the canvas snapping settings.
        /// </summary>
        public void ApplySnappingInfo()
        {
            // Declared before the try so the catch can pass whatever was read to QPK; it is still
            // the default value if reading the preference itself failed.
            SnappingInfo snappingInfo = default(SnappingInfo);
            try
            {
                snappingInfo = this.projectServices.TwoDScanProjectService.ProjectTypePreference.SnappingInfo;
                this.Canvas.Snap.SnappingTypesEnabled = snappingInfo.SnapTypes;
                this.Canvas.Snap.ObjectSnappingTypesEnabled = snappingInfo.ObjectSnappingTypes;
                // Enforced grid snapping is the canvas's grid snapping threshold mode.
                this.Canvas.Environment.SnapInfo.GridSnappingThresholdMode = snappingInfo.EnforceGridSnapping;
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, snappingInfo);
                throw;
            }
        }

        /// <summary>
        /// Unhooks the two preference-change handlers, then releases the context menu, the camera
        /// element and the qs and qt objects in that order; each release is skipped when its field
        /// is null.
        /// </summary>
        public void Dispose()
        {
            try
            {
                this.projectServices.TwoDScanProjectService.ProjectTypePreference.ApplicationPreferenceChanged -= OnApplicationPreferenceChanged;
                this.projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged -= OnCanvasPreferenceChanged;
                if (this.contextMenu != null)
                {
                    // The menu items are cleared before the menu itself is disposed.
                    this.contextMenu.Items.Clear();
                    this.contextMenu.Dispose();
                }
                if (this.cameraElement != null)
                    this.projectServices.TwoDScanProjectService.CameraManager.DisposeCameraElement(this.cameraElement);
                if (this.qs != null)
                {
                    // Stop is called before Dispose, both for qs and for qt.
                    this.qs.Stop();
                    this.qs.Dispose();
                }
                // This early return only skips qt's own cleanup, because qt is released last;
                // every other release has already run.
                if (this.qt == null)
                    return;
                this.qt.Stop();
                this.qt.Dispose();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Only asks the jump path overlay to rebuild; ChangeUnits calls it after the viewport has
        /// been moved to the rescaled origin.
        /// </summary>
        public void RefreshProperties()
        {
            try
            {
                this.jumpPathOverlay.RequestRebuild();
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Locates newHatch in the document and wraps the old and new hatch states in a
        /// HatchShapePropertyChangeCmd at that shape and layer position; ScaleHatch calls it only
        /// when its recordCommand flag is true.
        /// </summary>
        public ICommand CreateHatchShapePropertyChangeCommand(IxtadorHatch oldHatch, IxtadorHatch newHatch)
        {
            CompositeIndex index = default(CompositeIndex);
            try
            {
                // The lookup uses the new hatch, so newHatch must be the instance that is in the
                // document; ScaleHatch passes a clone taken before scaling as oldHatch.
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) newHatch);
                // A null index means the shape is not in the document; the factory throws instead
                // of building a command with no position.
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, ScanMasterDesignerMessage.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
                return (ICommand) new HatchShapePropertyChangeCmd(this.documentTargetId, newHatch, oldHatch, index.ShapeIndex, index.LayerIndex);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, oldHatch, newHatch, index);
                throw;
            }
        }

        /// <summary>
        /// Chooses the command class by the old shape's type and places it at the new shape's
        /// position in the document; ChangeUnits uses it for text, drill and other shapes after
        /// scaling them.
        /// </summary>
        public ICommand CreateShapePropertyChangeCommand(IxtadorShape oldShape, IxtadorShape newShape)
        {
            CompositeIndex index = default(CompositeIndex);
            ICommand command = default(ICommand);
            try
            {
                // As in the hatch factory, the position comes from newShape, which must be the
                // shape held by the document.
                index = this.shapeIndexSearcher.FindShapeIndex(newShape);
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, ScanMasterDesignerMessage.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
                // Starts as null so the catch reports null if the type dispatch fails; the
                // barcode, text and path-text commands also receive projectTargetId, while the
                // generic ShapePropertyChangeCmd gets only the document id.
                command = (ICommand) null;
                // The command type is chosen from the old shape's type. For PathText both shapes
                // are cast, so both must be IxtadorPathText.
                if (oldShape.ShapeType == IxtadorShapeType.Barcode)
                    command = (ICommand) new BarcodeShapePropertyChangeCmd(this.projectTargetId, this.documentTargetId, newShape, oldShape, index.ShapeIndex, index.LayerIndex);
                else if (oldShape.ShapeType == IxtadorShapeType.Text)
                    command = (ICommand) new TextShapePropertyChangeCmd(this.projectTargetId, this.documentTargetId, newShape, oldShape, index.ShapeIndex, index.LayerIndex);
                else if (oldShape.ShapeType == IxtadorShapeType.PathText)
                    command = (ICommand) new CustomPathTextPropertyChangeCmd(this.projectTargetId, this.documentTargetId, (IxtadorPathText) newShape, (IxtadorPathText) oldShape, index.ShapeIndex, index.LayerIndex);
                else
                    command = (ICommand) new ShapePropertyChangeCmd(this.documentTargetId, newShape, oldShape, index.ShapeIndex, index.LayerIndex);
                return command;
            }
            catch (Exception ex)
            {
                QPK.C(ex, this, oldShape, newShape, index, command);
                throw;
            }
        }

        /// <summary>
        /// Builds an ImageWithRasterPropertyChangeCmd from the image alone rather than from an old
        /// and new pair; UpdateImageWithRasterCommand later calls UpdateCommandAfterImageChanged on
        /// such a command with the image.
        /// </summary>
        private ICommand CreateImageWithRasterChangeCommand(IxtadorImage image)
        {
            CompositeIndex index = default(CompositeIndex);
            try
            {
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) image);
                // Unlike the shape and hatch factories, this throw passes a different message and
                // parameter text; a missing image still ends the call with an ArgumentException.
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, QOK.A(158489));
                return (ICommand) new ImageWithRasterPropertyChangeCmd(this.documentTargetId, image, index.ShapeIndex, index.LayerIndex);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, image, index);
                throw;
            }
        }

        /// <summary>
        /// Counterpart of the raster factory that builds an ImageWithoutRasterPropertyChangeCmd;
        /// UpdateImageWithoutRasterCommand is the matching update step.
        /// </summary>
        private ICommand CreateImageWithoutRasterChangeCommand(IxtadorImage image)
        {
            CompositeIndex index = default(CompositeIndex);
            try
            {
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) image);
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, QOK.A(158489));
                return (ICommand) new ImageWithoutRasterPropertyChangeCmd(this.documentTargetId, image, index.ShapeIndex, index.LayerIndex);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, image, index);
                throw;
            }
        }

        /// <summary>
        /// Builds a DrillShapeWithoutDrillPointsChangeCmd at the drill shape's position;
        /// UpdateDrillShapeCommand is the matching step that passes the shape to the command's
        /// InitAfterState.
        /// </summary>
        private ICommand CreateDrillShapeChangeCommand(DrillShape drillShape)
        {
            CompositeIndex index = default(CompositeIndex);
            try
            {
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) drillShape);
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_CanvasHelper_CreateImageWithRasterImageChanged, QOK.A(158524));
                return (ICommand) new DrillShapeWithoutDrillPointsChangeCmd(this.documentTargetId, drillShape, index.ShapeIndex, index.LayerIndex);
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, drillShape, index);
                throw;
            }
        }

        /// <summary>
        /// Accepts any command: when it is not an ImageWithRasterPropertyChangeCmd, or is null, the
        /// "as" cast gives null and the method returns without doing anything.
        /// </summary>
        private static void UpdateImageWithRasterCommand(IxtadorImage image, ICommand command)
        {
            ImageWithRasterPropertyChangeCmd imageCommand = default(ImageWithRasterPropertyChangeCmd);
            try
            {
                imageCommand = command as ImageWithRasterPropertyChangeCmd;
                if (imageCommand == null)
                    return;
                imageCommand.UpdateCommandAfterImageChanged(image);
            }
            catch (Exception ex)
            {
                QPK.B(ex, image, command, imageCommand);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as the raster update, for ImageWithoutRasterPropertyChangeCmd; commands of
        /// any other type pass through untouched.
        /// </summary>
        private static void UpdateImageWithoutRasterCommand(IxtadorImage image, ICommand command)
        {
            ImageWithoutRasterPropertyChangeCmd imageCommand = default(ImageWithoutRasterPropertyChangeCmd);
            try
            {
                imageCommand = command as ImageWithoutRasterPropertyChangeCmd;
                if (imageCommand == null)
                    return;
                imageCommand.UpdateCommandAfterImageChanged(image);
            }
            catch (Exception ex)
            {
                QPK.B(ex, image, command, imageCommand);
                throw;
            }
        }

        /// <summary>
        /// Same type-tested pattern as the image updates; a null or foreign command is ignored.
        /// </summary>
        private static void UpdateDrillShapeCommand(DrillShape drillShape, ICommand command)
        {
            DrillShapeWithoutDrillPointsChangeCmd drillCommand = default(DrillShapeWithoutDrillPointsChangeCmd);
            try
            {
                drillCommand = command as DrillShapeWithoutDrillPointsChangeCmd;
                if (drillCommand == null)
                    return;
                // Only a DrillShapeWithoutDrillPointsChangeCmd reaches this call, and it receives
                // the drill shape as passed in.
                drillCommand.InitAfterState(drillShape);
            }
            catch (Exception ex)
            {
                QPK.B(ex, drillShape, command, drillCommand);
                throw;
            }
        }

        /// <summary>
        /// Returns either association-removal commands or a single HatchPropertyChangeCmd. For
        /// example, old Associativity true and new false gives the unregister commands followed by
        /// a HatchAssociationRemoveCmd; false to true, true to true or false to false each give one
        /// HatchPropertyChangeCmd.
        /// </summary>
        private IList<ICommand> CreateHatchPropertyChangeCommands(IxtadorHatch oldHatch, IxtadorHatch newHatch)
        {
            List<ICommand> commands = default(List<ICommand>);
            CompositeIndex index = default(CompositeIndex);
            IList<ICommand> unregisterCommands = default(IList<ICommand>);
            ICommand removeCommand = default(ICommand);
            HatchPropertyChangeCmd changeCommand = default(HatchPropertyChangeCmd);
            try
            {
                commands = new List<ICommand>();
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) newHatch);
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, ScanMasterDesignerMessage.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
                // Only the switch from associative to non-associative takes this branch; turning
                // associativity on is recorded as an ordinary property change.
                if (oldHatch.Associativity && !newHatch.Associativity)
                {
                    // The unregister commands come from the document's association registry and
                    // are placed in the list before the removal command, so the list keeps that
                    // order.
                    unregisterCommands = this.Canvas.Document.ShapeAssociations.UnregisterAssociatedShape((IxtadorShape) newHatch, this.documentTargetId);
                    // Receives the hatchBoundaryShapes field and the new hatch's current boundary
                    // list as two separate shape sets.
                    removeCommand = (ICommand) new HatchAssociationRemoveCmd(this.documentTargetId, this.Canvas.Document, newHatch, (IEnumerable<IxtadorShape>) this.hatchBoundaryShapes, (IEnumerable<IxtadorShape>) newHatch.BoundaryShapeList);
                    commands.AddRange((IEnumerable<ICommand>) unregisterCommands);
                    commands.Add(removeCommand);
                }
                else
                {
                    changeCommand = new HatchPropertyChangeCmd(this.documentTargetId, newHatch, oldHatch, index.ShapeIndex, index.LayerIndex);
                    commands.Add((ICommand) changeCommand);
                }
                return (IList<ICommand>) commands;
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, oldHatch, newHatch, commands, index, unregisterCommands, removeCommand, changeCommand);
                throw;
            }
        }

        /// <summary>
        /// Same decision as the hatch version: losing associativity yields unregister commands plus
        /// a PathTextAssociationRemoveCmd, and any other combination yields one
        /// CustomPathTextPropertyChangeCmd.
        /// </summary>
        public IEnumerable<ICommand> CreatePathTextPropertyChangeCommands(IxtadorPathText oldPathText, IxtadorPathText newPathText)
        {
            CompositeIndex index = default(CompositeIndex);
            List<ICommand> commands = default(List<ICommand>);
            IList<ICommand> unregisterCommands = default(IList<ICommand>);
            ICommand removeCommand = default(ICommand);
            CustomPathTextPropertyChangeCmd changeCommand = default(CustomPathTextPropertyChangeCmd);
            try
            {
                index = this.shapeIndexSearcher.FindShapeIndex((IxtadorShape) newPathText);
                commands = new List<ICommand>();
                // The empty command list is created before this check, but the throw discards it,
                // so a missing shape still produces no commands.
                if (index == null)
                    throw new ArgumentException(ScanMasterDesignerMessage.ErrorMsg_ScanImageEditor_ChangedShapeDoesNotExist, ScanMasterDesignerMessage.ExceptionParam_ScanImageEditor_InternalExpChangedShape);
                if (oldPathText.Associativity && !newPathText.Associativity)
                {
                    unregisterCommands = this.Canvas.Document.ShapeAssociations.UnregisterAssociatedShape((IxtadorShape) newPathText, this.documentTargetId);
                    removeCommand = (ICommand) new PathTextAssociationRemoveCmd(this.documentTargetId, this.Canvas.Document, newPathText, this.pathTextPath, newPathText.Path);
                    commands.AddRange((IEnumerable<ICommand>) unregisterCommands);
                    commands.Add(removeCommand);
                    // The pathTextPath field is cleared once it has been passed to the removal
                    // command, so a later call does not hand the same path to another removal.
                    this.pathTextPath = (IxtadorShape) null;
                }
                else
                {
                    changeCommand = new CustomPathTextPropertyChangeCmd(this.projectTargetId, this.documentTargetId, newPathText, oldPathText, index.ShapeIndex, index.LayerIndex);
                    commands.Add((ICommand) changeCommand);
                }
                return (IEnumerable<ICommand>) commands;
            }
            catch (Exception ex)
            {
                QPK.G(ex, this, oldPathText, newPathText, index, commands, unregisterCommands, removeCommand, changeCommand);
                throw;
            }
        }

        /// <summary>
        /// Returns the association commands that ShapeAssociations produces for the shapes; it does
        /// not add them to any token, so the caller must do so.
        /// </summary>
        private IList<ICommand> NotifyShapePropertiesChanged(IEnumerable<IxtadorShape> shapes)
        {
            try
            {
                return this.Canvas.Document.ShapeAssociations.ShapePropertyChanged(shapes, this.documentTargetId);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, shapes);
                throw;
            }
        }

        /// <summary>
        /// Performs no document lookup: the caller supplies layerIndex, and the command takes the
        /// new layer before the old one, as the shape commands do.
        /// </summary>
        public ICommand CreateLayerPropertyChangeCommand(IxtadorLayer oldLayer, IxtadorLayer newLayer, int layerIndex)
        {
            try
            {
                return (ICommand)new LayerPropertyChangeCmd(this.documentTargetId, newLayer, oldLayer, layerIndex);
            }
            catch (Exception ex)
            {
                QPK.E(ex, this, oldLayer, newLayer, layerIndex);
                throw;
            }
        }

        /// <summary>
        /// Adds angle to each Line and RectLine pattern's angle and rotates its base point by angle
        /// about center; patterns of any other style are left as they are. For example, a line
        /// pattern at 30 rotated by 15 ends at 45, with its base point turned about center by the
        /// same 15. Commands are recorded only if at least one pattern changed.
        /// </summary>
        public void RotateHatchPatterns(IxtadorHatch hatch, ActionToken token, float angle, IxtadorPoint center)
        {
            IxtadorShape originalHatch = default(IxtadorShape);
            bool changed = default(bool);
            IEnumerator<HatchPattern> patternEnumerator = default(IEnumerator<HatchPattern>);
            HatchPattern pattern = default(HatchPattern);
            HatchPatternLine line = default(HatchPatternLine);
            IxtadorPoint lineBase = default(IxtadorPoint);
            float lineAngle = default(float);
            HatchPatternRectLine rectLine = default(HatchPatternRectLine);
            IxtadorPoint rectLineBase = default(IxtadorPoint);
            float rectLineAngle = default(float);
            HatchingStyle style = default(HatchingStyle);
            CompositeIndex index = default(CompositeIndex);
            HatchPropertyChangeCmd command = default(HatchPropertyChangeCmd);
            try
            {
                // The clone is taken before any pattern is touched and serves as the old state in
                // the change command.
                originalHatch = ((IxtadorShape)hatch).Clone();
                changed = false;
                patternEnumerator = hatch.PatternList.GetEnumerator();
                try
                {
                    while (patternEnumerator.MoveNext())
                    {
                        pattern = patternEnumerator.Current;
                        style = pattern.Style;
                        if (style == HatchingStyle.Line)
                        {
                            line = pattern as HatchPatternLine;
                            // The base point is copied into a new point so it can be rotated
                            // before being written back to BaseX and BaseY.
                            lineBase = new IxtadorPoint(line.BaseX, line.BaseY);
                            lineAngle = line.Angle + angle;
                            // The base point is rotated only by the given angle around the
                            // center; the pattern angle takes the new total.
                            lineBase.Rotate(angle, center);
                            line.Angle = lineAngle;
                            line.BaseX = lineBase.X;
                            line.BaseY = lineBase.Y;
                            changed = true;
                        }
                        else if (style == HatchingStyle.RectLine)
                        {
                            rectLine = pattern as HatchPatternRectLine;
                            // The RectLine branch reads and writes the same angle and base members
                            // through HatchPatternLine and applies the identical update.
                            rectLineBase = new IxtadorPoint(((HatchPatternLine)rectLine).BaseX, ((HatchPatternLine)rectLine).BaseY);
                            rectLineAngle = ((HatchPatternLine)rectLine).Angle + angle;
                            rectLineBase.Rotate(angle, center);
                            ((HatchPatternLine)rectLine).Angle = rectLineAngle;
                            ((HatchPatternLine)rectLine).BaseX = rectLineBase.X;
                            ((HatchPatternLine)rectLine).BaseY = rectLineBase.Y;
                            changed = true;
                        }
                    }
                }
                finally
                {
                    if (patternEnumerator != null)
                        patternEnumerator.Dispose();
                }
                // If the hatch has no Line or RectLine pattern, nothing is invalidated and the
                // token receives no command.
                if (!changed)
                    return;
                // The loaded data is invalidated only after at least one pattern was edited.
                hatch.InvalidateLoadedData();
                // The position is found with a new ShapeCompositeIndexSearcher over the current
                // document rather than with the shapeIndexSearcher field.
                index = new ShapeCompositeIndexSearcher(this.Canvas.Document).FindShapeIndex((IxtadorShape)hatch);
                command = new HatchPropertyChangeCmd(this.documentTargetId, hatch, (IxtadorHatch)originalHatch, index.ShapeIndex, index.LayerIndex);
                token.AddCommand((ICommand)command);
                // The association commands are added after the hatch change command, so they
                // follow it in the token.
                token.AddCommand((IEnumerable<ICommand>)this.Canvas.Document.ShapeAssociations.ShapePropertyChanged((IxtadorShape)hatch, this.documentTargetId));
                originalHatch = ((IxtadorShape)hatch).Clone();
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[]
                {
                  this,
                  hatch,
                  token,
                  angle,
                  center,
                  originalHatch,
                  changed,
                  patternEnumerator,
                  pattern,
                  line,
                  lineBase,
                  lineAngle,
                  rectLine,
                  rectLineBase,
                  rectLineAngle,
                  style,
                  index,
                  command
                });
                throw;
            }
        }

        /// <summary>
        /// Clones the hatch as its old state, scales one Extender float value and the hatch
        /// geometry by factor, and records a HatchShapePropertyChangeCmd only when recordCommand is
        /// true; ChangeUnits passes false.
        /// </summary>
        public void ScaleHatch(float factor, IxtadorHatch hatch, ActionToken token, bool recordCommand)
        {
            ICommand command = default(ICommand);
            IxtadorHatch originalHatch = default(IxtadorHatch);
            try
            {
                originalHatch = (IxtadorHatch)((IxtadorShape)hatch).Clone();
                ((IxtadorShape)hatch).Extender.SetProperty(QOK.A(82505), ((IxtadorShape)hatch).Extender.GetProperty<float>(QOK.A(82505)) * factor);
                ShapeScaling.ScaleHatch(hatch, factor);
                // With recordCommand false the hatch is still scaled, but no command is created
                // and the token is left untouched.
                if (!recordCommand)
                    return;
                command = this.CreateHatchShapePropertyChangeCommand(originalHatch, hatch);
                token.AddCommand(command);
            }
            catch (Exception ex)
            {
                QPK.D(ex, this, factor, hatch, token, recordCommand, command, originalHatch);
                throw;
            }
        }

        /// <summary>
        /// Removes OnCanvasViewportChanged from the canvas ViewportChanged event.
        /// </summary>
        internal void DetachViewportChangedHandler()
        {
            try
            {
                this.Canvas.ViewportChanged -= new EventHandler<ViewportChangeEventArgs>(this.OnCanvasViewportChanged);
            }
            catch (Exception ex)
            {
                QPK.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Switches the document to the given units and rescales everything measured in the old
        /// ones. All changes are gathered in one undo token: image and layer laser properties, a
        /// ScaleShapes pass, per-layer line and hatch scaling, a second per-layer pass over the
        /// shapes with per-type scaling, association updates, and finally the viewport change.
        /// factor applies to geometry and laser properties, secondaryFactor only to Z values.
        /// </summary>
        public void ChangeUnits(float factor, float secondaryFactor, Unit units)
        {
            Unit previousUnits = default(Unit);
            ActionToken token = default(ActionToken);
            IxtadorShape originalShape = default(IxtadorShape);
            IList<ICommand> associationCommands = default(IList<ICommand>);
            int layerIndex = default(int);
            float viewOriginX = default(float);
            float viewOriginY = default(float);
            ICommand viewportCommand = default(ICommand);
            IEnumerator<IxtadorLayer> layerEnumerator = default(IEnumerator<IxtadorLayer>);
            IxtadorLayer layer = default(IxtadorLayer);
            IList<IxtadorShape> layerShapes = default(IList<IxtadorShape>);
            IxtadorRectangle boundary = default(IxtadorRectangle);
            IEnumerator<IxtadorShape> shapeEnumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            IxtadorShapeType shapeType = default(IxtadorShapeType);
            IxtadorShape scaledShape = default(IxtadorShape);
            ICommand command = default(ICommand);
            IxtadorPathText originalPathText = default(IxtadorPathText);
            IxtadorPathText pathText = default(IxtadorPathText);
            IEnumerable<ICommand> pathTextCommands = default(IEnumerable<ICommand>);
            try
            {
                // Without a document there is nothing to rescale; the method returns before any
                // token is issued or units are changed.
                if (this.Canvas.Document == null)
                    return;
                // Running canvas actions are ended before the units or any shape are changed.
                this.Canvas.TerminateCurrentActions();
                // The old units are captured before they are overwritten, because
                // ScaleImageLaserProperties receives both the old and the new units.
                previousUnits = this.Canvas.Document.Units;
                // A single token collects every command this call produces and is returned to the
                // undo stack only at the end.
                token = this.Canvas.UndoRedoStack.IssueNewToken(this.Canvas.CanvasId, EMJ.UndoRedoToken_ScanImageEditor_UnitChange);
                originalShape = (IxtadorShape)null;
                associationCommands = (IList<ICommand>)new List<ICommand>();
                layerIndex = 0;
                // The units are switched first, then the grid style, image laser properties and
                // ScaleShapes run, and only then the per-layer passes.
                this.Canvas.Document.Units = units;
                this.ApplyGridStyleAndSpacing();
                this.ScaleImageLaserProperties(factor, previousUnits, units, token);
                this.ScaleShapes(factor, token);
                layerEnumerator = this.Canvas.Document.LayerList.GetEnumerator();
                try
                {
                    while (layerEnumerator.MoveNext())
                    {
                        layer = layerEnumerator.Current;
                        // Null layers are skipped, but layerIndex is still increased below, so it
                        // stays equal to the layer's position in LayerList.
                        if (layer != null)
                        {
                            this.ScaleLayerLaserProperties(layer, factor, token, layerIndex);
                            layerShapes = (IList<IxtadorShape>)new List<IxtadorShape>();
                            // First pass: every shape of the layer is collected, and lines and
                            // hatches are scaled here, hatches without recording a command.
                            shapeEnumerator = layer.ShapeList.GetEnumerator();
                            try
                            {
                                while (shapeEnumerator.MoveNext())
                                {
                                    shape = shapeEnumerator.Current;
                                    layerShapes.Add(shape);
                                    shapeType = shape.ShapeType;
                                    if (shapeType == IxtadorShapeType.Line)
                                        this.ScaleLine((IxtadorLine)shape, factor, token);
                                    else if (shapeType == IxtadorShapeType.Hatch)
                                        this.ScaleHatch(factor, (IxtadorHatch)shape, token, false);
                                }
                            }
                            finally
                            {
                                if (shapeEnumerator != null)
                                    shapeEnumerator.Dispose();
                            }
                            // The collected list is passed through FilterAssociatedHatch before
                            // the second pass and the association update both work on it.
                            layerShapes = Ixtador.Forms.Cad.CanvasUtil.FilterAssociatedHatch(layerShapes);
                            boundary = new IxtadorRectangle();
                            // Fills the rectangle with the combined bounds of the filtered shapes.
                            ShapeUtil.Boundary((IEnumerable<IxtadorShape>)layerShapes, boundary);
                            shapeEnumerator = layerShapes.GetEnumerator();
                            try
                            {
                                while (shapeEnumerator.MoveNext())
                                {
                                    scaledShape = shapeEnumerator.Current;
                                    // Shapes containing a DLine are passed to ScaleCompositeShape
                                    // together with the token; every other shape is cloned, scaled
                                    // and recorded in this loop.
                                    if (ShapeScaling.ContainsDLine(scaledShape))
                                    {
                                        this.ScaleCompositeShape(scaledShape, factor, token);
                                    }
                                    else
                                    {
                                        // The clone taken before scaling is the old state handed
                                        // to the command factory.
                                        originalShape = scaledShape.Clone();
                                        command = (ICommand)null;
                                        shapeType = scaledShape.ShapeType;
                                        // Text gets its geometry, dynamic text, RTF text and laser
                                        // properties scaled by factor, and its Z by
                                        // secondaryFactor, before one command records it.
                                        if (shapeType == IxtadorShapeType.Text)
                                        {
                                            ShapeGeometryUtil.ScaleText((IxtadorText)scaledShape, factor);
                                            ShapeScaling.ScaleDynamicText(scaledShape, factor);
                                            ShapeScaling.ScaleRtfText(scaledShape, factor);
                                            ShapeScaling.ScaleZ(scaledShape, secondaryFactor);
                                            ShapeScaling.ScaleLaserProperties(scaledShape, factor);
                                            command = this.CreateShapePropertyChangeCommand(originalShape, scaledShape);
                                            token.AddCommand(command);
                                        }
                                        else if (shapeType == IxtadorShapeType.PathText)
                                        {
                                            originalPathText = originalShape as IxtadorPathText;
                                            pathText = scaledShape as IxtadorPathText;
                                            // Copying associativity (and the path when
                                            // associative) onto the clone makes old and new agree,
                                            // so CreatePathTextPropertyChangeCommands takes its
                                            // change-command branch here and never the
                                            // association-removal branch.
                                            originalPathText.Associativity = pathText.Associativity;
                                            if (pathText.Associativity)
                                                originalPathText.Path = pathText.Path;
                                            ShapeGeometryUtil.ScalePathText((IxtadorPathText)scaledShape, factor);
                                            ShapeScaling.ScaleDynamicText(scaledShape, factor);
                                            ShapeScaling.ScaleRtfText(scaledShape, factor);
                                            ShapeScaling.ScaleZ(scaledShape, secondaryFactor);
                                            ShapeScaling.ScaleLaserProperties(scaledShape, factor);
                                            pathTextCommands = this.CreatePathTextPropertyChangeCommands(originalPathText, pathText);
                                            token.AddCommand(pathTextCommands);
                                        }
                                        else if (shapeType == DrillShape.DrillShapeType)
                                        {
                                            // Drill shapes are scaled as shapes, then their
                                            // pattern and drill-point radii are scaled separately
                                            // by the same factor.
                                            scaledShape.Scale(factor);
                                            ScaleDrillPattern(scaledShape as DrillShape, factor);
                                            ScaleDrillPointRadii(scaledShape as DrillShape, factor);
                                            ShapeScaling.ScaleZ(scaledShape, secondaryFactor);
                                            ShapeScaling.ScaleLaserProperties(scaledShape, factor);
                                            command = this.CreateShapePropertyChangeCommand(originalShape, scaledShape);
                                            token.AddCommand(command);
                                        }
                                        else
                                        {
                                            // Any other shape goes through ScaleShape, which
                                            // dispatches groups, arrays and lead-in/lead-out
                                            // shapes to their own routines.
                                            this.ScaleShape(scaledShape, factor);
                                            ShapeScaling.ScaleZ(scaledShape, secondaryFactor);
                                            ShapeScaling.ScaleLaserProperties(scaledShape, factor);
                                            command = this.CreateShapePropertyChangeCommand(originalShape, scaledShape);
                                            token.AddCommand(command);
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                if (shapeEnumerator != null)
                                    shapeEnumerator.Dispose();
                            }
                            // After each layer, the association commands for all of its filtered
                            // shapes are produced and added to the token.
                            associationCommands = this.Canvas.Document.ShapeAssociations.ShapePropertyChanged((IEnumerable<IxtadorShape>)layerShapes, this.documentTargetId);
                            token.AddCommand((IEnumerable<ICommand>)associationCommands);
                        }
                        layerIndex += 1;
                    }
                }
                finally
                {
                    if (layerEnumerator != null)
                        layerEnumerator.Dispose();
                }
                // The view origin is scaled so the same area stays in view: an origin of (100, 50)
                // with factor 25.4 becomes (2540, 1270).
                viewOriginX = this.Canvas.ViewOriginX * factor;
                viewOriginY = this.Canvas.ViewOriginY * factor;
                // Grid spacing and nudge distance are set for the new units, then both grid box
                // corners are scaled by factor.
                CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(this.Canvas, units);
                this.Canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Scale(factor);
                this.Canvas.Environment.GridInfo.GridBox.UpperRightPoint.Scale(factor);
                this.Canvas.UpdateViewport(viewOriginX, viewOriginY, this.Canvas.ZoomFactor);
                this.RefreshProperties();
                this.Canvas.UpdateDrawing();
                // The viewport command is added after the drawing update and is the last command
                // in the token.
                viewportCommand = (ICommand)new ViewPortChangedCmd(this.canvasTargetId, factor);
                token.AddCommand(viewportCommand);
                // The token is returned only once every command, including the viewport one, has
                // been added.
                this.Canvas.UndoRedoStack.ReturnToken(token);
                // The onscreen maximum is recomputed from the project's XFactor and YFactor with
                // the document's new units.
                CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(this.Canvas, this.projectServices.ScanProject.ProjectSettings.XFactor, this.projectServices.ScanProject.ProjectSettings.YFactor, this.Canvas.Document.Units);
                this.RaiseCursorPositionChanged();
                // The laser properties selection is cleared once the unit change is complete.
                this.editorPanels.LaserPropertiesVM.DeselectAll();
            }
            catch (Exception ex)
            {
                QPK.A(ex, new object[]
                {
                  this,
                  factor,
                  secondaryFactor,
                  units,
                  previousUnits,
                  token,
                  originalShape,
                  associationCommands,
                  layerIndex,
                  viewOriginX,
                  viewOriginY,
                  viewportCommand,
                  layerEnumerator,
                  layer,
                  layerShapes,
                  boundary,
                  shapeEnumerator,
                  shape,
                  shapeType,
                  scaledShape,
                  command,
                  originalPathText,
                  pathText,
                  pathTextCommands
                });
                throw;
            }
        }

        /// <summary>
        /// Dispatches by shape type: groups, rectangular arrays, polar arrays and lead-in/lead-out
        /// shapes use their own routines, and any other shape is scaled with its own Scale method.
        /// </summary>
        private void ScaleShape(IxtadorShape shape, float factor)
        {
            try
            {
                if (shape.ShapeType == IxtadorShapeType.Group)
                {
                    this.ScaleGroup((IxtadorGroup)shape, factor);
                }
                else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
                {
                    this.ScaleRectangularArray((IxtadorRectangularArray)shape, factor);
                }
                else if (shape.ShapeType == IxtadorShapeType.PolarArray)
                {
                    this.ScalePolarArray((IxtadorPolarArray)shape, factor);
                }
                else
                {
                    // Any type that is not a lead-in/lead-out shape takes the plain Scale call and
                    // returns.
                    if (shape.ShapeType != LeadInLeadOutShape.LeadInLeadOutShapeType)
                    {
                        shape.Scale(factor);
                        return;
                    }
                    this.ScaleLeadInLeadOut((LeadInLeadOutShape)shape, factor);
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, this, shape, factor);
                throw;
            }
        }

        /// <summary>
        /// Walks the group's members by index: text and path text are scaled through
        /// ShapeGeometryUtil, nested groups recursively, and any other member, nested arrays
        /// included, through its own Scale. Unlike ChangeUnits, it does not scale members' Z, laser
        /// properties, dynamic text or RTF text.
        /// </summary>
        private void ScaleGroup(IxtadorGroup group, float factor)
        {
            int index = default(int);
            IxtadorShape member = default(IxtadorShape);
            IxtadorShapeType memberType = default(IxtadorShapeType);
            try
            {
                index = 0;
                // The count is read on each pass, so the loop bound follows the member list as it
                // stands.
                while (index < group.ShapeList.Count)
                {
                    member = group.ShapeList[index];
                    memberType = member.ShapeType;
                    switch (memberType)
                    {
                        case IxtadorShapeType.Text:
                            ShapeGeometryUtil.ScaleText((IxtadorText)member, factor);
                            break;
                        case IxtadorShapeType.PathText:
                            ShapeGeometryUtil.ScalePathText((IxtadorPathText)member, factor);
                            break;
                        case IxtadorShapeType.Group:
                            // The recursion goes as deep as the group nesting, with each level
                            // scaled by the same factor.
                            this.ScaleGroup((IxtadorGroup)member, factor);
                            break;
                        default:
                            member.Scale(factor);
                            break;
                    }
                    index += 1;
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, group, factor, index, member, memberType);
                throw;
            }
        }

        /// <summary>
        /// As for a rectangular array: the members of the exploded array shapes are scaled, text
        /// and path text by their own scaling and groups through ScaleGroup.
        /// </summary>
        private void ScalePolarArray(IxtadorPolarArray array, float factor)
        {
            IEnumerator<IxtadorShape> shapeEnumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape member = default(IxtadorShape);
            IxtadorShapeType memberType = default(IxtadorShapeType);
            try
            {
                // Only the exploded array shapes are scaled here; no Scale call is made on the
                // array shape itself.
                shapeEnumerator = array.ExplodedArrayShapes.GetEnumerator();
                try
                {
                    while (shapeEnumerator.MoveNext())
                    {
                        member = shapeEnumerator.Current;
                        memberType = member.ShapeType;
                        switch (memberType)
                        {
                            case IxtadorShapeType.Text:
                                ShapeGeometryUtil.ScaleText((IxtadorText)member, factor);
                                break;
                            case IxtadorShapeType.PathText:
                                ShapeGeometryUtil.ScalePathText((IxtadorPathText)member, factor);
                                break;
                            case IxtadorShapeType.Group:
                                this.ScaleGroup((IxtadorGroup)member, factor);
                                break;
                            default:
                                member.Scale(factor);
                                break;
                        }
                    }
                }
                finally
                {
                    if (shapeEnumerator != null)
                        shapeEnumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, array, factor, shapeEnumerator, member, memberType);
                throw;
            }
        }

        /// <summary>
        /// A lead-in/lead-out shape is scaled about the origin in two steps: in place about its
        /// boundary's centre, with its lead lengths, radii, clip and overlap distances, then moved
        /// so that centre lands on its scaled position. Without a boundary nothing changes.
        /// </summary>
        private void ScaleLeadInLeadOut(LeadInLeadOutShape shape, float factor)
        {
            IxtadorRectangle boundary = default(IxtadorRectangle);
            IxtadorPoint center = default(IxtadorPoint);
            IxtadorRectangle newBoundary = default(IxtadorRectangle);
            try
            {
                boundary = new IxtadorRectangle();
                // If the shape reports no boundary, the method returns before any property is
                // scaled.
                if (!shape.Boundary(boundary))
                    return;
                // The centre is cloned because boundary.Center is also the pivot of the in-place
                // scale; the clone keeps the pre-scale value that is scaled below.
                center = boundary.Center.Clone();
                shape.Scale(factor, factor, boundary.Center);
                shape.LeadInOutProperties.UserInputData.ClipDistance *= factor;
                shape.LeadInOutProperties.UserInputData.OverlapDistance *= factor;
                // Arc lead data has its lengths and arc radii scaled, line lead data only its
                // lengths; any other lead type keeps its data and only the clip and overlap
                // distances change.
                if (shape.LeadInOutProperties.UserInputData.LeadInOutData is ScanMaster.Data.LILO.LILOArcInfo arc)
                {
                    arc.StartLILOLength *= factor;
                    arc.EndLILOLength *= factor;
                    arc.StartArcRadius *= factor;
                    arc.EndArcRadius *= factor;
                }
                else if (shape.LeadInOutProperties.UserInputData.LeadInOutData is ScanMaster.Data.LILO.LILOLineInfo line)
                {
                    line.StartLILOLength *= factor;
                    line.EndLILOLength *= factor;
                }
                // The shape is invalidated after its lead data changes and before its boundary is
                // read again.
                shape.InvalidateShape();
                // For example, a centre of (10, 20) with factor 2 becomes (20, 40); if the
                // in-place scale left the boundary centre at (10, 20), the move is (10, 10) wait
                // applied as the difference, that is (20 - 10, 40 - 20) = (10, 20).
                center.Scale(factor);
                newBoundary = new IxtadorRectangle();
                // When no boundary can be found after scaling, the move is skipped and the shape
                // stays scaled about its old centre.
                if (shape.Boundary(newBoundary))
                    shape.Move(center.X - newBoundary.Center.X, center.Y - newBoundary.Center.Y);
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, shape, factor, boundary, center, newBoundary);
                throw;
            }
        }

        /// <summary>
        /// Same member handling as the polar array: text and path text are scaled through
        /// ShapeGeometryUtil, groups through ScaleGroup, and any other member through its own
        /// Scale.
        /// </summary>
        private void ScaleRectangularArray(IxtadorRectangularArray array, float factor)
        {
            IEnumerator<IxtadorShape> shapeEnumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape member = default(IxtadorShape);
            IxtadorShapeType memberType = default(IxtadorShapeType);
            try
            {
                // Only the exploded array shapes are scaled; no Scale call is made on the array
                // shape itself.
                shapeEnumerator = array.ExplodedArrayShapes.GetEnumerator();
                try
                {
                    while (shapeEnumerator.MoveNext())
                    {
                        member = shapeEnumerator.Current;
                        memberType = member.ShapeType;
                        switch (memberType)
                        {
                            case IxtadorShapeType.Text:
                                ShapeGeometryUtil.ScaleText((IxtadorText)member, factor);
                                break;
                            case IxtadorShapeType.PathText:
                                ShapeGeometryUtil.ScalePathText((IxtadorPathText)member, factor);
                                break;
                            case IxtadorShapeType.Group:
                                this.ScaleGroup((IxtadorGroup)member, factor);
                                break;
                            default:
                                member.Scale(factor);
                                break;
                        }
                    }
                }
                finally
                {
                    if (shapeEnumerator != null)
                        shapeEnumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, this, array, factor, shapeEnumerator, member, memberType);
                throw;
            }
        }
    }
}
