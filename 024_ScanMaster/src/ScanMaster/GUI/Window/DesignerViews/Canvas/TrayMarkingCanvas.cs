/*
 * Hosts a CAD canvas inside a Windows Forms user control and configures it for editing a tray
 * marking automation object. The constructor builds the canvas, applies canvas properties,
 * snapping, grid and drawing handlers, installs an operation action factory, and subscribes to two
 * preference-change events that Dispose later unsubscribes. Grid style is taken from the viewer's
 * view preferences and kept in sync when that preference changes. Unit changes rescale the grid
 * box and viewport, and the zoom commands either forward to the canvas or compute a viewport from
 * the tray's marking bounds.
 */
namespace ScanMaster.GUI.Window.DesignerViews.Canvas
{
    using Ixtador.Forms;
    using Ixtador.Forms.Cad;
    using Ixtador.Forms.Cad.CustomShape;
    using Ixtador.Forms.Cad.Factory;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using ScanMaster.Data.Automation.TrayMarking;
    using ScanMasterDesigner.Framework;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Adapter that wraps a Ixtador canvas for tray marking. It holds the viewer and the automation
    /// object, sets up the grid and snapping, and forwards zoom, pan and function commands to the
    /// canvas.
    /// </summary>
    internal class TrayMarkingCanvas : UserControl, ICanvasAdapter
    {
        // == Private fields ==

        // Associated TrayMarkViewer
        // (it may be nicer to just pass components of TrayMarkViewer, but for now we'll hold a reference to it)
        private ITrayMarkViewer trayMarkViewer;

        // Document being edited
        private TrayMarkingAutomationObject automationObject;

        // Custom shape to customize shape drawing (e.g. fillets)
        private ICustomShape customShape;

        // Container for the control
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Created in InitializeComponent, so every member that uses it, including the Canvas
        /// property, depends on InitializeComponent having run first.
        /// </summary>
        private Ixtador.Forms.Canvas canvas;

        // == Constructor ==

        public TrayMarkingCanvas(ITrayMarkViewer trayMarkViewer, TrayMarkingAutomationObject automationObject, UndoRedoStack undoStack, int systemGridSpacing, IMessageLogger messageLogger)
        {
            // set the tray mark viewer
            this.trayMarkViewer = trayMarkViewer;

            // set the document
            this.automationObject = automationObject;

            // Initialize the component
            this.InitializeComponent();

            // Apply the canvas properties
            this.UpdateCanvasProperties();

            // Enable snapping on all snappable objects
            this.Canvas.Snap.SnappingTypesEnabled |= SnapTypes.All;
            // The compound assignments add every snapping flag to whatever the canvas already had
            // enabled rather than replacing the set.
            this.Canvas.Snap.ObjectSnappingTypesEnabled |= Ixtador.Forms.Cad.Snap.ObjectSnappingTypes.All;

            // Draw the grid
            this.UpdateRulerAndGrid(this.trayMarkViewer);

            // The factory receives the document, viewer, undo stack, grid spacing and logger, so
            // the canvas operations it creates work on this tray's data. It is installed before
            // the selection operation starts on the next line.
            this.canvas.SetCanvasOperationActionFactory(new TrayMarkingCanvasOperationActionFactory(automationObject, trayMarkViewer, undoStack, systemGridSpacing, messageLogger));

            // Start out in the selection state
            this.canvas.StartOperation(CanvasOperation.Selection);

            // Register for various events
            this.Canvas.ViewportChanged += new EventHandler<ViewportChangeEventArgs>(this.OnViewportChanged);

            // Add a custom draw handler for blanking shapes
            this.Canvas.SetDrawHandler(new BlankingShapeDrawHandler());

            // Both subscriptions are removed in Dispose; otherwise the preference services would
            // keep a reference to this control after it is disposed.
            trayMarkViewer.TwoDScanProjectService.ViewPreferences.ApplicationPreferenceChanged += this.OnApplicationPreferenceChanged;
            trayMarkViewer.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += this.OnPreferenceChanged;
        }

        // == Public properties ==

        /// <summary>
        /// Gets the back-end Ixtador Canvas
        /// </summary>
        public ICanvas Canvas
        {
            get
            {
                return this.canvas;
            }
        }

        /// <summary>
        /// On-screen boxes max value
        /// </summary>
        public float OnscreenValueBoxesMaxValue
        {
            get
            {
                // Read live from the canvas environment, where InitializeComponent sets it to 50
                // unless other code changes it later.
                return this.Canvas.Environment.OnscreenValueBoxesMaxValue;
            }
        }

        // == Public methods ==

        /// <summary>
        /// UpdateRulerAndGrid
        /// </summary>
        /// <param name="trayMarkViewer"></param>
        public void UpdateRulerAndGrid(ITrayMarkViewer trayMarkViewer)
        {
            Ixtador.Framework.Unit drawingUnit;
            float x;
            float y;
            GridStyle gridStyle;

            // Unit and the two grid-box factors come from the project settings, while the grid
            // style comes from the view preferences.
            drawingUnit = trayMarkViewer.ScanProject.ProjectSettings.DefaultUnit;
            x = trayMarkViewer.ScanProject.ProjectSettings.XFactor;
            y = trayMarkViewer.ScanProject.ProjectSettings.YFactor;

            gridStyle = trayMarkViewer.TwoDScanProjectService.ViewPreferences.GridStyle;

            this.Canvas.Environment.GridInfo.GridStyle = gridStyle;

            // The grid box limits are computed from the unit and the two factors, and this runs
            // after the style has been set.
            CanvasConfigurationUtility.UpdateGridBoxLimits(this.Canvas, drawingUnit, x, y);
        }

        /// <summary>
        /// Update the canvas properties
        /// </summary>
        public void UpdateCanvasProperties()
        {
            CanvasConfigurationUtility.UpdateCanvasProperties(this.Canvas);
        }

        /// <summary>
        /// Add a custom shape
        /// </summary>
        /// <param name="customShape"></param>
        public void AddCustomShape(ICustomShape customShape)
        {
            this.customShape = customShape;

            this.Canvas.AddCustomShape(this.customShape);
        }

        /// <summary>
        /// Remove the custom shape
        /// </summary>
        public void RemoveCustomShape(ICustomShape customShape)
        {
            // Stores the given shape and repaints the canvas.
            this.customShape = customShape;
            this.canvas.Refresh();
        }

        /// <summary>
        /// Scale and update grid factors with the given unit type.
        /// </summary>
        /// <param name="targetUnit"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="gridStyle"></param>
        public void UpdateGridFactors(Ixtador.Framework.Unit targetUnit, float x, float y, GridStyle gridStyle)
        {
            Ixtador.Framework.Unit originalUnit;
            float unitMultiplier;

            originalUnit = this.Canvas.Document.Units;
            
            // The multiplier is one original document unit expressed in the target unit. For
            // example, if one original unit equals 10 target units, the multiplier is 10.
            unitMultiplier = Ixtador.Framework.Unit.ConvertToUnits(this.Canvas.Document.Units, targetUnit, 1f);

            // Nothing happens when the unit type is unchanged, including the grid style and limits
            // passed in, so callers cannot use this method only to change the style.
            if (targetUnit.UnitType != originalUnit.UnitType)
            {
                float viewportCenterX;
                float viewportCenterY;

                // The view origin is converted before the grid spacing changes. With a multiplier
                // of 10, an origin of (2, 3) becomes (20, 30), so the same spot stays in view.
                viewportCenterX = this.Canvas.ViewOriginX * unitMultiplier;
                viewportCenterY = this.Canvas.ViewOriginY * unitMultiplier;

                // The grid box corners are scaled in place by the same multiplier, keeping the box
                // the same physical size in the new units.
                this.Canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Scale(unitMultiplier);
                this.Canvas.Environment.GridInfo.GridBox.UpperRightPoint.Scale(unitMultiplier);

                CanvasConfigurationUtility.UpdateCanvasGridSpacingAndNudgeDistance(this.Canvas, targetUnit);

                // The current zoom factor is kept, and only the centre moves to the converted
                // coordinates.
                this.Canvas.UpdateViewport(viewportCenterX, viewportCenterY, this.Canvas.ZoomFactor);

                this.Canvas.Environment.GridInfo.GridStyle = gridStyle;

                // Recomputes the grid box limits for the target unit from the given factors after
                // the manual scaling above.
                CanvasConfigurationUtility.UpdateGridBoxLimits(Canvas, targetUnit, x, y);
            }
        }

        // == Internal methods ==

        /// <summary>
        /// OnGridVisiblityChanged
        /// </summary>
        internal void OnGridVisibleCheckBoxChanged()
        {
            // Copies the preference style onto the canvas and redraws only when the two differ, so
            // repeated notifications cause no extra redraws.
            if (this.Canvas.Environment.GridInfo.GridStyle != this.trayMarkViewer.TwoDScanProjectService.ViewPreferences.GridStyle)
            {
                this.Canvas.Environment.GridInfo.GridStyle = this.trayMarkViewer.TwoDScanProjectService.ViewPreferences.GridStyle;
                this.Canvas.UpdateDrawing();
            }
        }

        /// <summary>
        /// Terminate canvas action.
        /// </summary>
        internal void TerminateCanvasAction()
        {
            // Cancels any operation in progress and returns the canvas to the selection state it
            // starts in after construction.
            this.Canvas.TerminateCurrentActions();
            this.Canvas.StartOperation(CanvasOperation.Selection);
        }

        // == Private methods ==

        /// <summary>
        /// Callback to update canvas as preferences change.
        /// </summary>
        /// <param name="sender">Unused</param>
        /// <param name="e">Application preference changed event args</param>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            // Only a change whose property name equals this exact string triggers a grid style
            // sync; other view preference changes are ignored here.
            if (e.ChangedPropertyName == "GridStylePreferenceName")
            {
                this.OnGridVisibleCheckBoxChanged();
            }
        }

        /// <summary>
        /// event handler - Reset the snapping info when the viewport changes
        /// </summary>
        /// <param name="sender">Event sender (unused)</param>
        /// <param name="e">Event args (unused)</param>
        private void OnViewportChanged(object sender, ViewportChangeEventArgs e)
        {
            // Any pan or zoom clears the viewer's snapping info, because it was gathered for the
            // previous viewport.
            this.ResetTrayMarkViewerSnappingInfo();
        }

        /// <summary>
        /// application preference changed
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">Application preference changed event args</param>
        private void OnPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            // The changed property name is passed on so the utility can update only the canvas
            // settings tied to that preference.
            CanvasConfigurationUtility.UpdateCanvasProperties(this.Canvas, e.ChangedPropertyName);
        }


        // == Interface implementations we are responsible for implementing ==

        // == ICanvasAdapter ==
        public void ChangeGridStyle(GridStyle gridStyle)
        {
            this.Canvas.Environment.GridInfo.GridStyle = gridStyle;
            // Refresh the canvas, to ensure the grid is correctly displayed.
            this.Canvas.UpdateDrawing();
        }

        public void Pan()
        {
            this.Canvas.Pan();
        }

        public void FitToSelectedField()
        {
            // Both arguments are passed as 1.
            CanvasConfigurationUtility.ShowField(this.Canvas, 1f, 1f);
        }

        public void ZoomToFitAllScaled()
        {
            IxtadorRectangle target;
            float canvasDiagonal;
            float imageAspectRatio;
            float scaleFactor;

            // The target is the tray's marking bounds with padding applied, so the fitted view
            // leaves a margin around the marks.
            target = RectangleMethods.ApplyPadding(TrayMarkingAutomationMethods.GetMarkingBounds(this.automationObject.MarkingTray));

            // Despite its name, this value is the clipping height times the current zoom.
            canvasDiagonal = this.Canvas.ClippingRectangle.Height * this.Canvas.ZoomFactor;

            // Width ratio: clipping width times zoom, divided by the padded target width times
            // GeometryConstants.OneHundred.
            imageAspectRatio = (this.Canvas.ClippingRectangle.Width * this.Canvas.ZoomFactor) / (target.Width * GeometryConstants.OneHundred);

            // Height ratio: the same calculation using heights.
            scaleFactor = canvasDiagonal / (target.Height * GeometryConstants.OneHundred);

            float scale;

            // The smaller ratio wins, so the target fits in both directions. For example, a width
            // ratio of 0.8 and a height ratio of 1.2 give a scale of 0.8, leaving spare room
            // vertically.
            if (imageAspectRatio <= scaleFactor)
            {
                scale = imageAspectRatio;
            }
            else
            {
                scale = scaleFactor;
            }

            // Centres the view on the padded bounds at the chosen scale.
            this.Canvas.UpdateViewport(target.Center.X, target.Center.Y, scale);
        }

        public void ZoomIn()
        {
            this.Canvas.ZoomIn();
        }

        public void ZoomOut()
        {
            this.Canvas.ZoomOut();
        }

        public void ZoomWindow()
        {
            this.Canvas.ZoomWindow();
        }

        public void ApplyFunctionToSelectedShapes(string functionName)
        {
            // The named function is executed by the helper against this canvas and the viewer, so
            // the action is determined by the function name string.
            FunctionActionHelper.HandleFunctionExecution(functionName, this.Canvas, this.trayMarkViewer);
        }

        /// <summary>
        /// Reset the snapping info of the tray mark viewer
        /// </summary>
        public void ResetTrayMarkViewerSnappingInfo()
        {
            // Also called by OnViewportChanged, so it runs after every viewport change as well as
            // on direct calls.
            FunctionActionHelper.ResetSnappingInfo(this.trayMarkViewer, this.Canvas);
        }

        /// <summary>
        /// Dispose of managed resources
        /// </summary>
        /// <param name="disposing">true if the managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Guarded because components may be null.
                if (this.components != null)
                { 
                    this.components.Dispose();
                }
                // Unhooks the handlers added in the constructor. This needs trayMarkViewer and its
                // services to still be reachable when the control is disposed.
                this.trayMarkViewer.TwoDScanProjectService.ViewPreferences.ApplicationPreferenceChanged -= this.OnApplicationPreferenceChanged;
                this.trayMarkViewer.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged -= this.OnPreferenceChanged;
            }

            // Called for both disposing and finalizer paths so the base control releases its own
            // resources.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.canvas = new Ixtador.Forms.Canvas();
            this.SuspendLayout();

            // Canvas
            this.canvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.canvas.Environment.ActionGuidesAndTextColor = System.Drawing.Color.Red;
            this.canvas.Environment.AllowDeletion = false;
            this.canvas.Environment.AllowEditing = false;
            this.canvas.Environment.AllowPanByMouseWheelButton = true;
            this.canvas.Environment.AllowSelection = true;
            this.canvas.Environment.AllowZoomByMouseWheel = true;
            this.canvas.Environment.AxisColor = System.Drawing.Color.Red;
            this.canvas.Environment.AxisLineThicknessInPixels = 3f;
            this.canvas.Environment.CanvasBackgroundColor = System.Drawing.Color.White;
            this.canvas.Environment.CanvasTooltipInfo.BackgroundCenterColor = System.Drawing.Color.MidnightBlue;
            this.canvas.Environment.CanvasTooltipInfo.BackgroundOuterColor = System.Drawing.Color.DarkBlue;
            this.canvas.Environment.CanvasTooltipInfo.TooltipFont = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.canvas.Environment.CanvasTooltipInfo.TooltipsEnabled = true;
            this.canvas.Environment.CanvasTooltipInfo.TooltipTextColor = System.Drawing.Color.Yellow;
            this.canvas.Environment.ChamferDistance1 = 0f;
            this.canvas.Environment.ChamferDistance2 = 0f;
            this.canvas.Environment.DefaultLineThicknessInPixels = 1f;
            this.canvas.Environment.EditableHotspotColor = System.Drawing.Color.Turquoise;
            this.canvas.Environment.EditingSelectedHotspotColor = System.Drawing.Color.Red;
            this.canvas.Environment.EditingShapeColor = System.Drawing.Color.Turquoise;
            this.canvas.Environment.FilletRadius = 0f;
            this.canvas.Environment.GridInfo.Angle = 0f;
            this.canvas.Environment.GridInfo.BaseX = 0f;
            this.canvas.Environment.GridInfo.BaseY = 0f;
            this.canvas.Environment.GridInfo.GridBox.LowerLeftPoint.X = -2.5f;
            this.canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Y = -2.5f;
            this.canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Z = 0f;
            this.canvas.Environment.GridInfo.GridBox.UpperRightPoint.X = 2.5f;
            this.canvas.Environment.GridInfo.GridBox.UpperRightPoint.Y = 2.5f;
            this.canvas.Environment.GridInfo.GridBox.UpperRightPoint.Z = 0f;
            this.canvas.Environment.GridInfo.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.canvas.Environment.GridInfo.GridLineThicknessInPixels = 1f;
            this.canvas.Environment.GridInfo.GridStyle = Ixtador.Forms.Cad.GridStyle.Dots;
            this.canvas.Environment.GridInfo.SpacingX = 10f;
            this.canvas.Environment.GridInfo.SpacingY = 10f;
            this.canvas.Environment.HighlightTheShapesSelecting = false;
            this.canvas.Environment.HotspotPixelSize = 8;
            this.canvas.Environment.InsertingShapeColor = System.Drawing.Color.Turquoise;
            this.canvas.Environment.LogoCbnLengthLargeLimit = false;
            this.canvas.Environment.LogoView = Ixtador.Forms.Cad.LogoViewOptions.Corner;
            this.canvas.Environment.MaximumZoomFactor = 50f;
            this.canvas.Environment.MinimumZoomFactor = 0.02f;
            this.canvas.Environment.NonEditableHotspotColor = System.Drawing.Color.Turquoise;
            this.canvas.Environment.NudgeDistanceInPixels = 1f;
            this.canvas.Environment.OffsettingGap = 2f;
            this.canvas.Environment.OnscreenValueBoxesMaxValue = 50f;
            this.canvas.Environment.RulerInfo.RulerBackgroundColor = System.Drawing.SystemColors.InfoText;
            this.canvas.Environment.RulerInfo.RulerPositionMarkerColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(128)))));
            this.canvas.Environment.RulerInfo.RulerTickColor = System.Drawing.Color.White;
            this.canvas.Environment.RulerInfo.RulerWidth = true;
            this.canvas.Environment.RulerInfo.ShowBottomRuler = true;
            this.canvas.Environment.RulerInfo.ShowLeftRuler = true;
            this.canvas.Environment.RulerInfo.ShowRightRuler = true;
            this.canvas.Environment.RulerInfo.ShowTopRuler = true;
            this.canvas.Environment.RulerInfo.TickFontFaceName = "Lucida Sans Typewriter";
            this.canvas.Environment.RulerInfo.TickFontHeight = 14f;
            this.canvas.Environment.SelectionMethod = Ixtador.Forms.Cad.CanvasSelectionMethods.OneClickSelectByPixelDistance;
            this.canvas.Environment.SelectionPixelDistance = 4;
            this.canvas.Environment.SelectionWindowBackgroundColorCrossesOrInsideShapes = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.canvas.Environment.SelectionWindowBackgroundColorInsideShapes = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.canvas.Environment.SelectionWindowBorderColorCrossesOrInsideShapes = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.canvas.Environment.SelectionWindowBorderColorInsideShapes = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.canvas.Environment.ShapeHighlightingColor = System.Drawing.Color.Red;
            this.canvas.Environment.ShowAxis = true;
            this.canvas.Environment.ShowOnscreenValueBoxes = false;
            this.canvas.Environment.SnapInfo.GridSnappingPixelThreshold = 8;
            this.canvas.Environment.SnapInfo.GridSnappingThresholdMode = false;
            this.canvas.Environment.SnapInfo.ObjectSnappingPixelThreshold = 8;
            this.canvas.Environment.SnapInfo.PolarSnappingStepSize = 15;
            this.canvas.Environment.SnapInfo.SnapMarkerPixelSize = 8;
            this.canvas.Environment.StrokeGap = 2f;
            this.canvas.Environment.ZoomInOrOutStep = 1.15f;
            this.canvas.Location = new System.Drawing.Point(0, 0);
            this.canvas.Name = "canvas";
            this.canvas.Size = new System.Drawing.Size(212, 205);
            this.canvas.TabIndex = 0;

            // Canvas
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.canvas);
            this.Name = "Canvas";
            this.Size = new System.Drawing.Size(212, 205);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
