/*
 * Scales shapes and drill data, keeps the canvas selection consistent after undo and redo, runs
 * the camera overlay on the host canvas, and relinks laser variables across a scan project. Each
 * scaling method clones the shape before changing it and pairs the clone with the changed shape in
 * a property-change command added to the caller's ActionToken, so the change joins that action's
 * undo history. The camera code centres on the cameraElement field and the isVideoEnabled flag:
 * InitializeCamera opens a camera and AttachCamera hooks its events and adds it to the canvas,
 * while DetachCamera reverses both. ApplyVideoVisibility only shows or hides the video, and
 * SetVideoEnabled also stores the flag that later refreshes restore. Every method logs the
 * exception with its locals and rethrows it, so callers still see the original failure.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using ScanMasterDesigner.Framework;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data.Laser;
using ScanMaster.Actions;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ShapeTree;
using ScanMaster.PropertyViewer.ViewModel;
using Ixtador.Forms.CustomShapes.Camera;

namespace A {
    internal sealed partial class ScanImageCanvasUtility : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase, IDisposable, IShape2DPropertyPageService, IMultiSelectShapeTreeService, IMultiSelectShapeTreeSupportive {
        /// <summary>
        /// Children are collected only for groups, polar arrays and rectangular arrays. For any
        /// other shape type children stays null, so neither the child loop nor the switch runs, but
        /// a command is still recorded from the clone and the shape.
        /// </summary>
        private void ScaleCompositeShape(IxtadorShape shape, Single scale, ActionToken token) {
            IxtadorShape original = null;
            IList<IxtadorShape> children = null;
            ICommand command = null;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorShape child = null;
            IxtadorHatch hatch = null;
            IxtadorShapeType shapeType = IxtadorShapeType.None;
            try {
                // The clone must be taken before any scaling so the command holds the pre-scale
                // state. Cloning after the loop would make the old and new states the same.
                original = shape.Clone();
                children = null;
                if (shape.ShapeType == IxtadorShapeType.Group) {
                    children = (shape as IxtadorGroup).ShapeList;
                }
                else if (shape.ShapeType == IxtadorShapeType.PolarArray) {
                    children = (shape as IxtadorPolarArray).BasicShapeList;
                }
                else if (shape.ShapeType == IxtadorShapeType.RectangularArray) {
                    children = (shape as IxtadorRectangularArray).BasicShapeList;
                }
                if (children != null) {
                    enumerator = children.GetEnumerator();
                    try {
                        while (enumerator.MoveNext()) {
                            child = enumerator.Current;
                            // A hatch child gets its hatch-specific scaling first and then falls
                            // through to the four general steps below, like every other child.
                            if (child.ShapeType == IxtadorShapeType.Hatch) {
                                hatch = child as IxtadorHatch;
                                ScaleHatch(scale, hatch, token, false);
                            }
                            // These steps scale the non-geometric data of each child (dynamic
                            // text, RTF text, Z and laser properties). The container's own
                            // geometry is scaled once afterwards by the switch.
                            ShapeScaling.ScaleDynamicText(child, scale);
                            ShapeScaling.ScaleRtfText(child, scale);
                            ShapeScaling.ScaleZ(child, scale);
                            ShapeScaling.ScaleLaserProperties(child, scale);
                        }
                    }
                    finally {
                        // Disposing in finally means the enumerator is released even when one
                        // child's scaling throws.
                        if (enumerator != null) {
                            enumerator.Dispose();
                        }
                    }
                    // The container is scaled only after all its children's properties have been
                    // adjusted. The case picks the type-specific routine, and the default falls
                    // back to the shape's own Scale.
                    shapeType = shape.ShapeType;
                    switch (shapeType) {
                        case IxtadorShapeType.Group:
                            ScaleGroup(shape as IxtadorGroup, scale);
                            break;
                        case IxtadorShapeType.RectangularArray:
                            ScaleRectangularArray(shape as IxtadorRectangularArray, scale);
                            break;
                        case IxtadorShapeType.PolarArray:
                            ScalePolarArray(shape as IxtadorPolarArray, scale);
                            break;
                        case IxtadorShapeType.Text:
                            ShapeGeometryUtil.ScaleText(shape as IxtadorText, scale);
                            break;
                        case IxtadorShapeType.PathText:
                            ShapeGeometryUtil.ScalePathText(shape as IxtadorPathText, scale);
                            break;
                        default:
                            shape.Scale(scale);
                            break;
                    }
                }
                // The command ties the pre-scale clone to the now-scaled shape. Adding it to the
                // token lets the whole change be undone as part of the current action.
                command = CreateShapePropertyChangeCommand(original, shape);
                token.AddCommand(command);
            }
            catch (Exception ex) {
                // All locals are logged for diagnosis, and the bare throw keeps the original stack
                // trace for the caller.
                ApplicationLog.AddException(ex, this, shape, scale, token, original, children, command, enumerator, child, hatch, shapeType);
                throw;
            }
        }
        /// <summary>
        /// Scales the radii and pitch of a drill shape's pattern in place. Types other than circle
        /// and spiral are left as they are, and nothing happens when no pattern is found.
        /// </summary>
        private static void ScaleDrillPattern(ScanMaster.Data.Shapes.DrillShape drillShape, Single scale) {
            IList<ScanMaster.Data.Drill.DrillPassRecipe> passRecipes = null;
            ScanMaster.Data.Drill.DrillPattern pattern = null;
            ScanMaster.Data.Drill.DrillPatternType patternType = default(ScanMaster.Data.Drill.DrillPatternType);
            try {
                passRecipes = new List<ScanMaster.Data.Drill.DrillPassRecipe>();
                pattern = default(ScanMaster.Data.Drill.DrillPattern);
                // The utility fills the recipe list and hands the pattern back through the ref
                // argument. The pattern may come back null, which the next check handles.
                DrillShapePropertyUtil.UpdatePassRecipeAndDrillPattern(drillShape, passRecipes, ref pattern);
                if (pattern != null) {
                    patternType = pattern.DrillingType;
                    switch (patternType) {
                        // Circle radii use the signed scale, so with scale -2 a MaxRadius of 3
                        // becomes -6.
                        case ScanMaster.Data.Drill.DrillPatternType.Circle:
                            (pattern as ScanMaster.Data.Drill.CircleDrillPattern).MaxRadius *= scale;
                            (pattern as ScanMaster.Data.Drill.CircleDrillPattern).MinRadius *= scale;
                            (pattern as ScanMaster.Data.Drill.CircleDrillPattern).DeltaRadius *= scale;
                            break;
                        // Spiral values use the absolute scale, so a mirroring scale of -2 turns
                        // an InnerRadius of 0.5 into 1.0 and keeps it positive.
                        case ScanMaster.Data.Drill.DrillPatternType.Spiral:
                            (pattern as ScanMaster.Data.Drill.SpiralDrillPattern).InnerRadius *= Math.Abs(scale);
                            (pattern as ScanMaster.Data.Drill.SpiralDrillPattern).OuterRadius *= Math.Abs(scale);
                            (pattern as ScanMaster.Data.Drill.SpiralDrillPattern).Pitch *= Math.Abs(scale);
                            break;
                    }
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, drillShape, scale, passRecipes, pattern, patternType);
                throw;
            }
        }
        /// <summary>
        /// Multiplies every drill point's radius by the signed scale. A scale of 0.5 turns a radius
        /// of 4 into 2, and an empty point list changes nothing.
        /// </summary>
        private static void ScaleDrillPointRadii(ScanMaster.Data.Shapes.DrillShape drillShape, Single scale) {
            IEnumerator<ScanMaster.Data.Shapes.DrillPoint> enumerator = null;
            try {
                enumerator = drillShape.DrillPointList.GetEnumerator();
                try {
                    while (enumerator.MoveNext()) {
                        enumerator.Current.Radius *= scale;
                    }
                }
                finally {
                    if (enumerator != null) {
                        enumerator.Dispose();
                    }
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, drillShape, scale, enumerator);
                throw;
            }
        }
        /// <summary>
        /// Clears both the canvas selection and the property page, so that no shapes selected
        /// before the undo or redo stay listed. It then makes sure a current layer exists and
        /// points the laser panel and shape tree at it.
        /// </summary>
        private void ResetSelectionToCurrentLayer() {
            try {
                this.Canvas.SelectShapes(new List<IxtadorShape>());
                this.editorPanels.PropertyPage.SetShapeList(new List<IxtadorShape>());
                // A document with no layers gets a fresh empty layer first, so indexing
                // LayerList[0] cannot fail. An existing current layer is kept as it is.
                if (this.Canvas.CurrentLayer == null) {
                    if (this.Canvas.Document.LayerList.Count == 0) {
                        this.Canvas.Document.LayerList.Add(new IxtadorLayer());
                    }
                    this.Canvas.CurrentLayer = this.Canvas.Document.LayerList[0];
                }
                this.editorPanels.LaserPropertiesVM.SelectLayer(this.Canvas.CurrentLayer);
                SelectTreeLayer(this.Canvas.CurrentLayer);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Undoes up to count steps from the canvas stack, gated by the UndoRedo license feature.
        /// </summary>
        private void UndoMultiple(Int32 count) {
            try {
                // When the license check returns false, the stack is left untouched and the
                // selection is not reset.
                if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.UndoRedo)) {
                    this.Canvas.UndoRedoStack.UndoMultiple(count);
                    // The reset runs after the stack has changed the document, so the panels refer
                    // to the restored state.
                    this.ResetSelectionToCurrentLayer();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, count);
                throw;
            }
        }
        /// <summary>
        /// Mirror of UndoMultiple for redo. It uses the same license gate and the same selection
        /// reset after the stack moves.
        /// </summary>
        private void RedoMultiple(Int32 count) {
            try {
                if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.Standard.UndoRedo)) {
                    this.Canvas.UndoRedoStack.RedoMultiple(count);
                    this.ResetSelectionToCurrentLayer();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, count);
                throw;
            }
        }
        /// <summary>
        /// Copies the canvas stack's undo and redo histories into the two history view models. Call
        /// it after the stack changes, or the lists will show stale entries.
        /// </summary>
        private void UpdateUndoRedoHistory() {
            try {
                this.UndoHistoryData.UpdateHistory(this.Canvas.UndoRedoStack.UndoHistory);
                this.RedoHistoryData.UpdateHistory(this.Canvas.UndoRedoStack.RedoHistory);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Looks through the given shapes for any text, path text or barcode whose properties
        /// report serialization support. If it finds one, it asks the serial number services once
        /// to refresh the variable states.
        /// </summary>
        private void UpdateSerializationStates(IEnumerable<IxtadorShape> shapes) {
            Boolean hasSerialization = false;
            IEnumerator<IxtadorShape> enumerator = null;
            IxtadorShape shape = null;
            IxtadorShapeType shapeType = IxtadorShapeType.None;
            try {
                hasSerialization = false;
                enumerator = shapes.GetEnumerator();
                try {
                    // The loop keeps going after a match, but the flag only ever goes from false
                    // to true. Ten matching shapes therefore still cause one update, and an empty
                    // sequence causes none.
                    while (enumerator.MoveNext()) {
                        shape = enumerator.Current;
                        shapeType = shape.ShapeType;
                        // Only these three shape types are checked. Every other type is ignored
                        // whatever its properties hold.
                        if (shapeType == IxtadorShapeType.Text) {
                            if (((shape as IxtadorText).Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName)).IsSerializationSupport) {
                                hasSerialization = true;
                            }
                        }
                        else if (shapeType == IxtadorShapeType.PathText) {
                            if (((shape as IxtadorPathText).Extender.GetProperty<ScanMaster.Data.Shapes.TextProperties>(ScanMaster.Data.Shapes.TextProperties.PropertyName)).IsSerializationSupport) {
                                hasSerialization = true;
                            }
                        }
                        else if (shapeType == IxtadorShapeType.Barcode) {
                            if (((shape as IxtadorBarcode).Extender.GetProperty<ScanMaster.Data.Shapes.BarcodeProperties>(ScanMaster.Data.Shapes.BarcodeProperties.PropertyName)).IsSerializationSupport) {
                                hasSerialization = true;
                            }
                        }
                    }
                }
                finally {
                    if (enumerator != null) {
                        enumerator.Dispose();
                    }
                }
                if (hasSerialization) {
                    this.projectServices.SerialNumberServices.UpdateSerializationVariableStates();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, shapes, hasSerialization, enumerator, shape, shapeType);
                throw;
            }
        }
        /// <summary>
        /// Applies the same snapshot-then-command pattern as composite scaling, but changes only
        /// the line's stroke data.
        /// </summary>
        private void ScaleLine(IxtadorLine line, Single scale, ActionToken token) {
            IxtadorShape original = null;
            ICommand command = null;
            try {
                original = line.Clone();
                ShapeScaling.ScaleLineStroke(line, scale);
                command = CreateShapePropertyChangeCommand(original, line);
                token.AddCommand(command);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, line, scale, token, original, command);
                throw;
            }
        }
        /// <summary>
        /// Opens and attaches a camera only when none is attached, preferences exist, a camera name
        /// is set and the capability index is zero or more. Whatever happens, it then recomputes
        /// CanEnableVideo and raises change notifications for both video properties.
        /// </summary>
        private void InitializeCamera(CameraPreferences preferences) {
            Single lowerLeftX = 0;
            Single upperRightX = 0;
            Single lowerLeftY = 0;
            Single upperRightY = 0;
            String calibrationPath = null;
            CameraElement camera = null;
            try {
                if (this.cameraElement == null) {
                    if (preferences != null) {
                        if (!String.IsNullOrEmpty(preferences.CameraName)) {
                            // A capability index of -1 or lower means no capability is chosen, so
                            // no camera is opened.
                            if (preferences.CameraCapabilityIndex > -1) {
                                lowerLeftX = 0;
                                upperRightX = 0;
                                lowerLeftY = 0;
                                upperRightY = 0;
                                // The zeroes above are only initial values. The boundary comes
                                // straight from the preferences with no unit conversion.
                                GetVideoBoundary(preferences, ref lowerLeftX, ref lowerLeftY, ref upperRightX, ref upperRightY);
                                // A calibration image in the user's local application data folder
                                // takes priority. In that branch the camera name, capability,
                                // refresh rate and boundary read above are not passed to the
                                // manager.
                                calibrationPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Calibration.png");
                                if (System.IO.File.Exists(calibrationPath)) {
                                    camera = projectServices.TwoDScanProjectService.CameraManager.OpenCameraWithCalibrationData(this, calibrationPath);
                                }
                                else {
                                    camera = projectServices.TwoDScanProjectService.CameraManager.OpenCamera(this, preferences.CameraName, preferences.CameraCapabilityIndex, preferences.VideoRefreshRate, lowerLeftX, lowerLeftY, upperRightX, upperRightY);
                                }
                                // AttachCamera stores whatever the manager returned and hooks
                                // events only when it is not null.
                                AttachCamera(camera);
                            }
                        }
                    }
                }
                // Availability is checked against the global preference instance's camera name,
                // not the preferences argument. It is recomputed even when no camera was opened.
                CanEnableVideo = CameraManager.IsCameraAvailable(ApplicationPreference.Instance.CameraPreferences.CameraName);
                RaisePropertyChanged(() => CanEnableVideo);
                RaisePropertyChanged(() => IsVideoEnabled);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, preferences, lowerLeftX, upperRightX, lowerLeftY, upperRightY, calibrationPath, camera);
                throw;
            }
        }
        private void OnCameraPropertyChanged(Object sender, CameraElementEventArgs e) {
            try {
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// Closing and stopping both lead to DetachCamera, so either event unhooks the handlers,
        /// removes the overlay and clears cameraElement.
        /// </summary>
        private void OnCameraClosing(Object sender, EventArgs e) {
            try {
                DetachCamera();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, sender, e);
                throw;
            }
        }
        private void OnCameraStopped(Object sender, EventArgs e) {
            try {
                DetachCamera();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// Accepts the start, then reapplies the stored isVideoEnabled flag so a freshly started
        /// camera shows or hides its video to match the current setting.
        /// </summary>
        private void OnCameraStarted(Object sender, CameraElementEventArgs e) {
            try {
                e.Accepted = true;
                this.ApplyVideoVisibility(this.isVideoEnabled);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, sender, e);
                throw;
            }
        }
        /// <summary>
        /// Assigns the field before the null check, so passing null clears cameraElement. Events
        /// are subscribed before the element is added to the canvas.
        /// </summary>
        private void AttachCamera(CameraElement camera) {
            try {
                this.cameraElement = camera;
                if (this.cameraElement != null) {
                    this.cameraElement.CameraClosing += this.OnCameraClosing;
                    this.cameraElement.CameraPropertyChanged += this.OnCameraPropertyChanged;
                    this.cameraElement.CameraStarted += this.OnCameraStarted;
                    this.cameraElement.CameraStopped += this.OnCameraStopped;
                    (this.hostCanvas as Ixtador.Forms.Cad.ICanvas).AddCustomShape(this.cameraElement);
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, camera);
                throw;
            }
        }
        /// <summary>
        /// Reverses AttachCamera: it hides the video while the element is still on the canvas,
        /// removes the four handlers that were added, takes the element off the canvas and clears
        /// the field so InitializeCamera can open another camera. It does nothing when no camera is
        /// attached and does not dispose the element.
        /// </summary>
        private void DetachCamera() {
            try {
                if (this.cameraElement != null) {
                    this.ApplyVideoVisibility(false);
                    this.cameraElement.CameraClosing -= this.OnCameraClosing;
                    this.cameraElement.CameraPropertyChanged -= this.OnCameraPropertyChanged;
                    this.cameraElement.CameraStarted -= this.OnCameraStarted;
                    this.cameraElement.CameraStopped -= this.OnCameraStopped;
                    (this.hostCanvas as Ixtador.Forms.Cad.ICanvas).RemoveCustomShape(this.cameraElement);
                    this.cameraElement = null;
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Reacts to one changed camera preference, chosen by property name. Names not listed here
        /// are ignored.
        /// </summary>
        private void OnPreferenceChanged(Ixtador.Forms.Cad.ICanvas canvas, String propertyName) {
            CameraPreferences preferences = null;
            try {
                preferences = ApplicationPreference.Instance.CameraPreferences;
                // A new, non-empty name renames an attached camera or, with none attached,
                // recomputes availability. Either way the camera is reinitialized. The canvas is
                // redrawn even when the new name is empty.
                if (propertyName == nameof(CameraPreferences.CameraName)) {
                    if (!String.IsNullOrEmpty(preferences.CameraName)) {
                        if (this.cameraElement != null) {
                            this.projectServices.TwoDScanProjectService.CameraManager.ChangeCameraName(this.cameraElement, preferences.CameraName);
                        }
                        else {
                            this.CanEnableVideo = CameraManager.IsCameraAvailable(ApplicationPreference.Instance.CameraPreferences.CameraName);
                            RaisePropertyChanged(() => CanEnableVideo);
                        }
                        this.ReinitializeCamera();
                    }
                    canvas.UpdateDrawing();
                }
                else if (propertyName == nameof(CameraPreferences.ShowVideo)) {
                    // The ShowVideo value is read through the project service's preference object
                    // rather than the Instance read above.
                    this.SetVideoEnabled(this.projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences.ShowVideo);
                }
                else if (propertyName == nameof(CameraPreferences.CameraCapabilityIndex)) {
                    // A capability or refresh-rate change is only passed to a camera that is
                    // already attached. Without one it waits until the next InitializeCamera,
                    // which reads it from the preferences.
                    if (this.cameraElement != null) {
                        this.projectServices.TwoDScanProjectService.CameraManager.ChangeCameraCapabilityIndex(this.cameraElement, this.projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences.CameraCapabilityIndex, true);
                    }
                }
                else if (propertyName == nameof(CameraPreferences.VideoRefreshRate)) {
                    if (this.cameraElement != null) {
                        this.projectServices.TwoDScanProjectService.CameraManager.ChangeCameraFrameRate(this.cameraElement, this.projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences.VideoRefreshRate, true);
                    }
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, canvas, propertyName, preferences);
                throw;
            }
        }
        /// <summary>
        /// Copies the four boundary values out of the preferences exactly as stored, with no unit
        /// conversion.
        /// </summary>
        private static void GetVideoBoundary(CameraPreferences preferences, ref Single lowerLeftX, ref Single lowerLeftY, ref Single upperRightX, ref Single upperRightY) {
            try {
                lowerLeftX = preferences.VideoBoundaryRectangleLowerLeftX;
                lowerLeftY = preferences.VideoBoundaryRectangleLowerLeftY;
                upperRightX = preferences.VideoBoundaryRectangleUpperRightX;
                upperRightY = preferences.VideoBoundaryRectangleUpperRightY;
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, preferences, lowerLeftX, lowerLeftY, upperRightX, upperRightY);
                throw;
            }
        }
        /// <summary>
        /// Unlike GetVideoBoundary, this reads the stored boundary values as centimetres and
        /// converts them into the document's units. For example, a millimetre document would get
        /// ten times the stored number. It writes the results into the caller's two points rather
        /// than returning new ones.
        /// </summary>
        private void GetVideoBoundaryPoints(CameraPreferences preferences, IxtadorPoint lowerLeft, IxtadorPoint upperRight) {
            Unit sourceUnit = null;
            Unit documentUnit = null;
            try {
                sourceUnit = new Unit(UnitType.Centimeter);
                documentUnit = this.Canvas.Document.Units;
                lowerLeft.X = Unit.ConvertToUnits(sourceUnit, documentUnit, preferences.VideoBoundaryRectangleLowerLeftX);
                lowerLeft.Y = Unit.ConvertToUnits(sourceUnit, documentUnit, preferences.VideoBoundaryRectangleLowerLeftY);
                upperRight.X = Unit.ConvertToUnits(sourceUnit, documentUnit, preferences.VideoBoundaryRectangleUpperRightX);
                upperRight.Y = Unit.ConvertToUnits(sourceUnit, documentUnit, preferences.VideoBoundaryRectangleUpperRightY);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, preferences, lowerLeft, upperRight, sourceUnit, documentUnit);
                throw;
            }
        }
        /// <summary>
        /// Pushes the preference boundary onto the attached camera, then reapplies the stored
        /// visibility and redraws. It is a no-op when no camera is attached.
        /// </summary>
        private void ApplyCameraViewBoundary() {
            Single lowerLeftX = 0;
            Single upperRightX = 0;
            Single lowerLeftY = 0;
            Single upperRightY = 0;
            try {
                if (this.cameraElement != null) {
                    CameraPreferences preferences = ApplicationPreference.Instance.CameraPreferences;
                    lowerLeftX = 0;
                    upperRightX = 0;
                    lowerLeftY = 0;
                    upperRightY = 0;
                    GetVideoBoundary(preferences, ref lowerLeftX, ref lowerLeftY, ref upperRightX, ref upperRightY);
                    this.projectServices.TwoDScanProjectService.CameraManager.UpdateCameraViewBoundary(this.cameraElement, lowerLeftX, lowerLeftY, upperRightX, upperRightY, true);
                    this.ApplyVideoVisibility(this.isVideoEnabled);
                    this.Canvas.UpdateDrawing();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, lowerLeftX, upperRightX, lowerLeftY, upperRightY);
                throw;
            }
        }
        /// <summary>
        /// Updates the visibility and stores the flag only while a camera is attached. With no
        /// camera the request is dropped and isVideoEnabled keeps its old value.
        /// </summary>
        private void SetVideoEnabled(Boolean enabled) {
            try {
                if (this.cameraElement != null) {
                    this.ApplyVideoVisibility(enabled);
                    this.isVideoEnabled = enabled;
                    RaisePropertyChanged(() => IsVideoEnabled);
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, enabled);
                throw;
            }
        }
        /// <summary>
        /// Sets the element's ShowVideo and then invalidates and redraws the whole view so the
        /// change appears at once. It never touches isVideoEnabled, which is why callers can hide
        /// the video temporarily and restore it later from the flag.
        /// </summary>
        private void ApplyVideoVisibility(Boolean visible) {
            try {
                if (this.cameraElement != null) {
                    if (visible) {
                        this.cameraElement.ShowVideo = true;
                    }
                    else {
                        this.cameraElement.ShowVideo = false;
                    }
                    (this.hostCanvas as Ixtador.Forms.Cad.IActionReceiver).InvalidateView(Ixtador.Forms.Cad.InvalidateViewLevels.All, false);
                    this.Canvas.UpdateDrawing();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, visible);
                throw;
            }
        }
        /// <summary>
        /// Hides the video, then runs the full reinitialization. Because isVideoEnabled is left
        /// unchanged, ApplyCameraViewBoundary restores the previous visibility at the end of that
        /// path.
        /// </summary>
        private void RefreshCamera() {
            try {
                this.ApplyVideoVisibility(false);
                this.ReinitializeCamera();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// InitializeCamera reuses an already attached camera and only refreshes availability. If
        /// the camera is then found unavailable, the element is disposed through the manager and
        /// video is switched off.
        /// </summary>
        public void ReinitializeCamera() {
            try {
                this.InitializeCamera(this.projectServices.TwoDScanProjectService.ApplicationService.ApplicationPreference.CameraPreferences);
                if (!this.CanEnableVideo) {
                    if (this.cameraElement != null) {
                        this.projectServices.TwoDScanProjectService.CameraManager.DisposeCameraElement(this.cameraElement);
                        // SetVideoEnabled only acts while cameraElement is still set, so it stores
                        // false only if disposal has not already cleared the field.
                        this.SetVideoEnabled(false);
                    }
                }
                // With no camera attached this call does nothing. Otherwise it reapplies the
                // boundary and the stored visibility.
                ApplyCameraViewBoundary();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Walks every scan image in the project by index and rebinds laser properties whose
        /// variable name matches a project laser variable. This covers the image's own properties,
        /// each layer's properties and those of each shape held directly in a layer's ShapeList.
        /// </summary>
        public void RelinkLaserVariables() {
            TwoDScanProjectEditorVM projectVM = null;
            Boolean modified = false;
            Int32 index = 0;
            ScanMaster.ViewModel.ScanImageVM imageVM = null;
            IEnumerator<IxtadorLayer> layerEnumerator = null;
            IxtadorLayer layer = null;
            LaserProperties layerLaser = null;
            IEnumerator<IxtadorShape> shapeEnumerator = null;
            LaserProperties shapeLaser = null;
            Int32 modifications = 0;
            try {
                projectVM = this.editorPanels.ScanImageVM.ScanProjectVM;
                modified = false;
                index = 0;
                while (index < projectVM.ScanImageVMCollection.Count) {
                    imageVM = projectVM.ScanImageVMCollection[index];
                    // A null result from FindLaserVariable means either no name or no match, and
                    // that reference is left as it is.
                    if ((FindLaserVariable(imageVM.ScanImage.LaserProperties.VariableName, projectVM)) != null) {
                        imageVM.ScanImage.LaserProperties.UpdateLaserVariableReference(imageVM as ILaserVariableService);
                        modified = true;
                    }
                    layerEnumerator = imageVM.ScanImage.ShapeDocument.LayerList.GetEnumerator();
                    try {
                        while (layerEnumerator.MoveNext()) {
                            layer = layerEnumerator.Current;
                            // Null entries in the layer list are skipped, together with their
                            // shapes.
                            if (layer != null) {
                                layerLaser = GetLayerLaserProperties(layer);
                                if (layerLaser != null) {
                                    if ((FindLaserVariable(layerLaser.VariableName, projectVM)) != null) {
                                        layerLaser.UpdateLaserVariableReference(imageVM as ILaserVariableService);
                                        modified = true;
                                    }
                                }
                                // Only top-level shapes of the layer are visited. Children inside
                                // groups or arrays are not examined here.
                                shapeEnumerator = layer.ShapeList.GetEnumerator();
                                try {
                                    while (shapeEnumerator.MoveNext()) {
                                        shapeLaser = GetShapeLaserProperties(shapeEnumerator.Current);
                                        if (shapeLaser != null) {
                                            if ((FindLaserVariable(shapeLaser.VariableName, projectVM)) != null) {
                                                shapeLaser.UpdateLaserVariableReference(imageVM as ILaserVariableService);
                                                modified = true;
                                            }
                                        }
                                    }
                                }
                                finally {
                                    if (shapeEnumerator != null) {
                                        shapeEnumerator.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally {
                        if (layerEnumerator != null) {
                            layerEnumerator.Dispose();
                        }
                    }
                    // The modification counter goes up at most once per pass of the outer loop,
                    // read and written back through the NumberOfModifications property.
                    if (modified) {
                        modifications = this.NumberOfModifications;
                        this.NumberOfModifications = modifications + 1;
                    }
                    index += 1;
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this, projectVM, modified, index, imageVM, layerEnumerator, layer, layerLaser, shapeEnumerator, shapeLaser, modifications);
                throw;
            }
        }
        /// <summary>
        /// Returns the shape's laser properties only when it has an extender with that property
        /// registered. Otherwise it returns null, which callers treat as having nothing to relink.
        /// </summary>
        private static LaserProperties GetShapeLaserProperties(IxtadorShape shape) {
            try {
                if (shape.Extender != null) {
                    if (shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName)) {
                        return shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                    }
                }
                return null;
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, shape);
                throw;
            }
        }
        /// <summary>
        /// Same lookup as for shapes but for a layer. The short-circuit keeps the registration
        /// check from running on a null extender.
        /// </summary>
        private static LaserProperties GetLayerLaserProperties(IxtadorLayer layer) {
            try {
                if (layer.Extender != null && layer.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName)) {
                    return layer.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName);
                }
                return null;
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, layer);
                throw;
            }
        }
        /// <summary>
        /// A null or empty name returns null without any lookup. Otherwise the project's variable
        /// collection indexer decides the result, and callers only test it for null.
        /// </summary>
        private static LaserVariable FindLaserVariable(String variableName, TwoDScanProjectEditorVM projectVM) {
            LaserVariable variable = null;
            try {
                variable = null;
                if (!String.IsNullOrEmpty(variableName)) {
                    variable = projectVM.ScanProject.LaserVariables[variableName];
                }
                return variable;
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, variableName, projectVM, variable);
                throw;
            }
        }
        /// <summary>
        /// Passes the host canvas, the document's units and the project's X and Y factors to the
        /// shared configuration utility, which recomputes the grid box limits.
        /// </summary>
        public void UpdateGridBoxLimits() {
            try {
                CanvasConfigurationUtility.UpdateGridBoxLimits(this.hostCanvas, this.Canvas.Document.Units, this.projectServices.ScanProject.ProjectSettings.XFactor, this.projectServices.ScanProject.ProjectSettings.YFactor);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Hides, closes and disposes the current context menu when one exists. The field keeps its
        /// reference afterwards.
        /// </summary>
        public void CloseContextMenu() {
            try {
                if (this.contextMenu != null) {
                    this.contextMenu.Hide();
                    this.contextMenu.Close(ToolStripDropDownCloseReason.Keyboard);
                    this.contextMenu.Dispose();
                }
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Re-applies settings in order: snapping is applied and then announced, action dialogs are
        /// shown, the camera is fully refreshed and the ribbon zoom is updated.
        /// </summary>
        public void RefreshSettings() {
            try {
                this.ApplySnappingInfo();
                this.RaiseSnappingChanged();
                this.Canvas.ShowAllActionDialogs(true);
                this.RefreshCamera();
                this.UpdateRibbonZoom();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Hides the action dialogs before showing the video overlay. It changes only the element's
        /// visibility, not the stored isVideoEnabled flag.
        /// </summary>
        public void ShowVideo() {
            try {
                this.Canvas.ShowAllActionDialogs(false);
                this.ApplyVideoVisibility(true);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Hides the action dialogs, then runs the hide-and-reinitialize camera refresh, which ends
        /// by restoring the stored visibility.
        /// </summary>
        public void RefreshCameraView() {
            try {
                this.Canvas.ShowAllActionDialogs(false);
                this.RefreshCamera();
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
        /// <summary>
        /// Counterpart of ShowVideo: it hides the dialogs and the video overlay and leaves
        /// isVideoEnabled untouched, so a later refresh can show the video again.
        /// </summary>
        public void HideVideo() {
            try {
                this.Canvas.ShowAllActionDialogs(false);
                this.ApplyVideoVisibility(false);
            }
            catch (Exception ex) {
                ApplicationLog.AddException(ex, this);
                throw;
            }
        }
    }
}
