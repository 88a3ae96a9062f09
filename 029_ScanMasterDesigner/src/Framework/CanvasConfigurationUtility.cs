using System;
using System.Windows.Forms;
using System.Windows.Interop;
using Ixtador.Framework;
using Ixtador.Forms.Cad;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Implements Helper support classes to update 2d canvas properties
    /// </summary>
    public static class CanvasConfigurationUtility
    {
        #region Compute the onscreen maximum value
        /// <summary>Updates the Grid box and nudge distance limits.</summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="newUnit">Display unit to be used on the canvas.</param>
        /// <param name="xFactor">The ration between Canvas width and ScanController Frame limit X.</param>
        /// <param name="yFactor">The ration between Canvas height and ScanController Frame limit Y.</param>
        public static void UpdateGridBoxLimits(ICanvas canvas, Unit newUnit, float xFactor, float yFactor)
        {
            float defaultGridBoxLimitX = 0.0F;
            float defaultGridBoxLimitY = 0.0F;
            float limitInCustomUnitsPerInch = 0.0F;
            try
            {
                //Set the canvas display unit.
                canvas.Document.Units = newUnit;

                // Grid box half-width in canvas units: the beam limit divided by the
                // canvas-to-frame ratio, then scaled to the display unit on the next lines.
                float canvasWidth = Limit.MAX_BEAM_X / xFactor;//1 inch in Canvas units.
                float canvasHeight = Limit.MAX_BEAM_Y / yFactor;//1 inch in canvas units
                // Captured outside the scaled products so the catch block can log it even when a
                // later step throws.
                limitInCustomUnitsPerInch = newUnit.CustomUnitsPerInch;

                defaultGridBoxLimitX = canvasWidth * limitInCustomUnitsPerInch;
                defaultGridBoxLimitY = canvasHeight * limitInCustomUnitsPerInch;

                // Order matters: the grid box and spacing are set first, then the onscreen
                // maximum, and the redraw comes last so every value box picks up the new limits.
                UpdateGridBoxLimitsWithCanvasSize(canvas, newUnit, defaultGridBoxLimitX, defaultGridBoxLimitY);
                UpdateCanvasOnscreenMaximumValue(canvas, xFactor, yFactor, newUnit);

                //IMPORTANT: the canvas needs to refresh needs to be refreshed otherwise
                //off screen value boxes may have used the initial value.
                canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                // Every intermediate value is logged before rethrowing, so the values a failure
                // saw can be read back from the log.
                Logger.Log(ex, canvas, newUnit, xFactor, yFactor, defaultGridBoxLimitX,
                    defaultGridBoxLimitY, limitInCustomUnitsPerInch);
                throw;
            }
        }

        /// <summary>Updates the canvas grid box limits with canvas size.</summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="newUnit">The unit.</param>
        /// <param name="defaultGridBoxLimitX">Canvas value that represents 100mm</param>
        /// <param name="defaultGridBoxLimitY">Canvas value that represents 100mm</param>
        public static void UpdateGridBoxLimitsWithCanvasSize(ICanvas canvas, Unit newUnit, 
            float defaultGridBoxLimitX, float defaultGridBoxLimitY)
        {
            try
            {
                // The grid origin and angle are reset so the box below is centred on the origin
                // with no rotation.
                canvas.Environment.GridInfo.BaseX = 0;
                canvas.Environment.GridInfo.BaseY = 0;
                canvas.Environment.GridInfo.Angle = 0F;
                //Note: usually we don't see the canvas zoomed beyond GridBox. Hence setting these values for now.
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.X = -defaultGridBoxLimitX;
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Y = -defaultGridBoxLimitY;
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Z = 0F;
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.X = defaultGridBoxLimitX;
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.Y = defaultGridBoxLimitY;
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.Z = 0F;

                // Spacing and nudge depend on the unit, so they are reapplied each time the box is
                // rebuilt for a new unit.
                UpdateCanvasGridSpacingAndNudgeDistance(canvas, newUnit);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, newUnit, defaultGridBoxLimitX, defaultGridBoxLimitY);
                throw;
            }
        }

        /// <summary>
        /// Scale the canvas grid using a <b>scale factor</b>.
        /// </summary>
        /// <param name="canvas">Canvas whose grid need to updated.</param>
        /// <param name="scaleFactor">The scale factor.</param>
        public static void ScaleTheCanvasGrid(ICanvas canvas, float scaleFactor)
        {
            try
            {
                // Spacing and both box corners are scaled by the same factor, so the number of
                // grid lines inside the box stays the same.
                canvas.Environment.GridInfo.SpacingX *= scaleFactor;
                canvas.Environment.GridInfo.SpacingY *= scaleFactor;
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Scale(scaleFactor);
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.Scale(scaleFactor);

                canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, scaleFactor);
                throw;
            }
        }

        /// <summary>
        /// Updates the canvas on screen maximum value.
        /// </summary>
        /// <param name="canvas">Input canvas.</param>
        /// <param name="xFactor">Scale ratio in X axis.</param>
        /// <param name="yFactor">Scale ratio in Y axis.</param>
        public static void UpdateCanvasOnscreenMaximumValue(ICanvas canvas, float xFactor, float yFactor, Unit unit)
        {
            float minFactor = 0F;
            float maxVal = 0F;
            try
            {
                // The smaller ratio gives the larger maximum, so both axes fit under one limit.
                minFactor = Math.Min(xFactor, yFactor);
                maxVal = CalculateCanvasMaxVal(unit.UnitType, minFactor);
                // The computed maximum is multiplied by 1000 before it is stored.
                canvas.Environment.OnscreenValueBoxesMaxValue = maxVal * 1000.0f;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, xFactor, yFactor, unit, minFactor, maxVal);
                throw;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// <para>Calculates canvas maximum limit value</para>
        /// <para>Values are computed based on following formula</para>
        /// <list type="bullet">
        /// <item>
        /// <term>For INCH Mode</term>
        /// <description>(Canvas maximum desired limit)/(minFactor)</description>
        /// </item>
        /// <item>
        /// <term>For MM Mode</term>
        /// <description>(Canvas maximum desired limit * 25.4)/(minFactor)</description>
        /// </item>
        /// </list>
        /// </summary>
        /// <param name="unitType">Unit.</param>
        /// <param name="minFactor">The minimum factor.</param>
        /// <returns>Canvas maximum limit value computed based on unit and scale factor value supplied</returns>
        private static float CalculateCanvasMaxVal(UnitType unitType, float minFactor)
        {
            try
            {
                // Any unit other than Inch takes the converted branch below.
                if (unitType == UnitType.Inch)
                {
                    return Limit.MAX_BEAM_X_IN_INCH / minFactor;
                }
                // Converts from inches to millimetres; the formula in the summary names
                // 25.4 for millimetre mode.
                return (Limit.MAX_BEAM_X_IN_INCH / minFactor) * 25.4F;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, unitType, minFactor);
                throw;
            }
        }

        #region Update canvas grid spacing and nudge distance
        /// <summary>
        /// Update canvas grid spacing and nudge distance based on horizontal direction
        /// </summary>
        public static void UpdateCanvasGridSpacingAndNudgeDistance(ICanvas canvas, Unit unit)
        {
            try
            {
                //Verify the unit type
                if (unit.UnitType == UnitType.Inch)
                {
                    canvas.Environment.GridInfo.SpacingX = ApplicationPreference.Instance.GridSpacingInchModeIn2D;
                    canvas.Environment.GridInfo.SpacingY = ApplicationPreference.Instance.GridSpacingInchModeIn2D;
                    canvas.Environment.NudgeDistanceInReal = ApplicationPreference.Instance.
                        TwoDCanvasPreferences.NudgeDistanceInInchMode;
                }
                else if (unit.UnitType == UnitType.Millimeter)
                {
                    canvas.Environment.GridInfo.SpacingX = ApplicationPreference.Instance.GridSpacingMMModeIn2D;
                    canvas.Environment.GridInfo.SpacingY = ApplicationPreference.Instance.GridSpacingMMModeIn2D;
                    canvas.Environment.NudgeDistanceInReal = ApplicationPreference.Instance.
                        TwoDCanvasPreferences.NudgeDistanceInMMMode;
                }
                // The pixel nudge distance does not depend on the unit, so it is set outside both
                // branches.
                canvas.Environment.NudgeDistanceInPixels = ApplicationPreference.Instance.
                    TwoDCanvasPreferences.NudgeDistanceInPixels;
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, unit);
                throw;
            }
        }
        #endregion
        #endregion

        #region Canvas viewing methods
        /// <summary>
        /// Sets the current view field on the canvas
        /// </summary>
        /// <param name="canvas">Canvas which would be updated with the new view</param>
        /// <param name="centerX">Canvas center in X axis</param>
        /// <param name="centerY">Canvas center in Y axis</param>
        public static void ShowField(ICanvas canvas, float centerX, float centerY)
        {
            float gridBoxHeight = 0.0F;
            float gridBoxWidth = 0.0F;
            float scaleFactorX = 0.0F;
            float scaleFactorY = 0.0F;
            float minimumScalingFactor = 0.0F;

            try
            {
                // The visible size is the clipping rectangle times the current zoom.
                float portalHeight = canvas.ClippingRectangle.Height * canvas.ZoomFactor;
                float portalWidth = canvas.ClippingRectangle.Width * canvas.ZoomFactor;
                gridBoxHeight = canvas.Environment.GridInfo.GridBox.Height;
                gridBoxWidth = canvas.Environment.GridInfo.GridBox.Width;
                // A zero grid box width or height gives an infinite or NaN factor here.
                scaleFactorX = portalWidth / gridBoxWidth;
                scaleFactorY = portalHeight / gridBoxHeight;

                // The smaller factor is used so the whole grid box fits in both directions, with
                // margin left on the other axis.
                minimumScalingFactor = scaleFactorX <= scaleFactorY ? scaleFactorX : scaleFactorY;

                canvas.UpdateViewport(centerX, centerY, minimumScalingFactor);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, centerX, centerY, gridBoxHeight, gridBoxWidth,
                    scaleFactorX, scaleFactorY, minimumScalingFactor);
                throw;
            }
        }
        #endregion

        #region Update canvas colors
        /// <summary>
        /// Updates the canvas colors.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="twoDEditorPreferences">The two D editor preferences.</param>
        private static void UpdateCanvasColors(ICanvas canvas, EditorPreferences.TwoDCanvasPreferences twoDEditorPreferences)
        {
            try
            {
                canvas.Environment.CanvasBackgroundColor = IxtadorColor.GetIxtadorColor(twoDEditorPreferences.CanvasBackgroundColor);
                canvas.Environment.RulerInfo.RulerBackgroundColor = IxtadorColor.GetIxtadorColor(twoDEditorPreferences.RulerBackgroundColor);
                canvas.Environment.RulerInfo.RulerTickColor = IxtadorColor.GetIxtadorColor(twoDEditorPreferences.RulerTextColor);
                canvas.Environment.GridInfo.GridColor = IxtadorColor.GetIxtadorColor(twoDEditorPreferences.GridLineColor);
                canvas.Environment.AxisColor = IxtadorColor.GetIxtadorColor(twoDEditorPreferences.GridAxisColor);
                // Nudge mode and zoom direction are applied together with the colours because they
                // come from the same preference group.
                canvas.Environment.NudgeMode = twoDEditorPreferences.NudgeMode;
                canvas.Environment.CanvasZoomDirection = twoDEditorPreferences.CanvasZoomDirection;
                // Uses the unit already on the document, so spacing and nudge match the current
                // display mode.
                UpdateCanvasGridSpacingAndNudgeDistance(canvas, canvas.Document.Units);
                canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, twoDEditorPreferences);
                throw;
            }
        }
        #endregion

        #region Update canvas colors
        /// <summary>
        /// Updates the canvas colors.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        public static void UpdateCanvasProperties(ICanvas canvas)
        {
            try
            {
                UpdateCanvasColors(canvas, ApplicationPreference.Instance.TwoDCanvasPreferences);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas);
                throw;
            }
        }

        /// <summary>
        /// Updates the canvas color.
        /// </summary>
        /// <param name="changedPropertyName">Name of the changed property.</param>
        /// <param name="canvas">The canvas.</param>
        public static void UpdateCanvasProperties(ICanvas canvas, string changedPropertyName)
        {
            const string TwoDCanvasPropertyName = "TwoDCanvasPreferences";
            EditorPreferences.TwoDCanvasPreferences twoDCanvasPreferences = null;
            try
            {
                // A null canvas is ignored without an error.
                if (canvas != null)
                {
                    twoDCanvasPreferences = ApplicationPreference.Instance.TwoDCanvasPreferences;
                    switch (changedPropertyName)
                    {
                        // A change to the whole preference group reapplies every canvas setting at
                        // once.
                        case TwoDCanvasPropertyName:
                            UpdateCanvasProperties(canvas);
                            break;

                        case "CanvasBackgroundColor":
                            canvas.Environment.CanvasBackgroundColor = IxtadorColor.GetIxtadorColor(twoDCanvasPreferences.CanvasBackgroundColor);
                            canvas.UpdateDrawing();
                            break;

                        case "RulerBackgroundColor":
                            canvas.Environment.RulerInfo.RulerBackgroundColor = IxtadorColor.GetIxtadorColor(twoDCanvasPreferences.RulerBackgroundColor);
                            canvas.UpdateDrawing();
                            break;

                        case "RulerTextColor":
                            canvas.Environment.RulerInfo.RulerTickColor = IxtadorColor.GetIxtadorColor(twoDCanvasPreferences.RulerTextColor);
                            canvas.UpdateDrawing();
                            break;

                        case "GridLineColor":
                            canvas.Environment.GridInfo.GridColor = IxtadorColor.GetIxtadorColor(twoDCanvasPreferences.GridLineColor);
                            canvas.UpdateDrawing();
                            break;

                        case "GridAxisColor":
                            canvas.Environment.AxisColor = IxtadorColor.GetIxtadorColor(twoDCanvasPreferences.GridAxisColor);
                            canvas.UpdateDrawing();
                            break;

                        // Nudge mode and zoom direction do not change what is drawn, so these
                        // cases skip the redraw.
                        case "NudgeMode":
                            canvas.Environment.NudgeMode = twoDCanvasPreferences.NudgeMode;
                            break;

                        case "TwoDCanvasZoomDirection":
                            canvas.Environment.CanvasZoomDirection = twoDCanvasPreferences.CanvasZoomDirection;
                            break;

                        // Any one of these preferences reapplies spacing and nudge together for
                        // the current unit.
                        case "GridSpacingInchModeIn2D":
                        case "GridSpacingMMModeIn2D":
                        case "NudgeDistanceInMMMode":
                        case "NudgeDistanceInInchMode":
                        case "NudgeDistanceInPixels":
                            UpdateCanvasGridSpacingAndNudgeDistance(canvas, canvas.Document.Units);
                            canvas.UpdateDrawing();
                            break;

                        default:
                            //Other properties doesnt impact the canvas. hence not doing any update.
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, changedPropertyName, twoDCanvasPreferences);
                throw;
            }
        }

        /// <summary>
        /// Sets the canvas parent form.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="currentMainWindow">The current main window.</param>
        public static void SetCanvasParentForm(ICanvas canvas, System.Windows.Window currentMainWindow)
        {
            WindowInteropHelper helper;
            System.Windows.Forms.IWin32Window windowHandle = null;
            try
            {
                // Wraps the WPF window handle in a Windows Forms owner so the canvas can parent
                // its dialogs to it.
                helper = new WindowInteropHelper(currentMainWindow);
                windowHandle = new WrapperWindow(helper.Handle);
                canvas.SetParentForm(windowHandle);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, canvas, currentMainWindow, windowHandle);
                throw;
            }
        }
        #endregion
    }

    /// <summary>
    /// Implements IWindow32 interface
    /// </summary>
    class WrapperWindow : System.Windows.Forms.IWin32Window
    {
        #region Private Members
        private IntPtr mHandle;
        #endregion
        
        #region Constructor
        public WrapperWindow(IntPtr handle)
        {
            mHandle = handle;
        }
        #endregion
        
        #region IWin32Window interface methods
        /// <summary>
        /// Handle properties.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                try
                {
                    return mHandle;
                }
                catch (Exception ex)
                {
                    Logger.Log(ex, this);
                    throw;
                }
            }
        }
        #endregion
    }
}
