/*
 * Fills the property panel's rows with the laser properties of the selected shape, layer or scan
 * image, and marks each row as shown, hidden, editable or read-only. Bind picks the properties to
 * display and sets UseParentSettings and LaserVariable first, because the BindValue helper and the
 * wobble overlap step read both to decide whether a row can be edited. Bind then passes the chosen
 * LaserProperties to a chain of private Bind* methods, one per group of rows, each writing into
 * the shared LaserPropertiesUIConfig. A raster image shape gets its frequency and speeds computed
 * rather than read directly, and its wobble overlap row is hidden.
 */
using A;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMaster.UndoRedo;
using ScanMasterDesigner.Framework;
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    internal partial class LaserPropertiesVM
    {
        private LaserPropertiesUIConfig _laserPropertiesUIConfig;
        /// <summary>
        /// Fetched once per instance; every Bind hands this same sequence to PulseWaveformItems.
        /// </summary>
        private readonly IEnumerable<int> _waveformValues = LaserPropertyUtil.GetPulseWaveforms();
        private LaserPropertiesPanelVM _laserMaterialVM;
        private IxtadorShape _shape;
        private IxtadorLayer _layer;
        private bool _useParentSettings;
        private string _laserVariable;
        private IEnumerable<int> _pulseWaveformItems;

        /// <summary>
        /// The panel view model supplies the binder service (shape document, units, image
        /// properties, modulation display flag) and the LaserSettings used for the waveform rows;
        /// the UI config created here is refilled by each Bind.
        /// </summary>
        public LaserPropertiesVM(LaserPropertiesPanelVM laserMaterialVM)
        {
            this._laserMaterialVM = laserMaterialVM;
            this._laserPropertiesUIConfig = new LaserPropertiesUIConfig();
        }

        public LaserPropertiesUIConfig LaserPropertiesUIConfig
        {
            get { return this._laserPropertiesUIConfig; }
            private set { this._laserPropertiesUIConfig = value; }
        }

        /// <summary>
        /// Read through the panel on every access, so it always uses whatever service the panel
        /// holds at that moment.
        /// </summary>
        private ILaserPropertyBinder LaserPropertyBinderService
        {
            get { return this._laserMaterialVM.LaserPropertyBinderService; }
        }

        public IxtadorShape Shape
        {
            get { return this._shape; }
            set { this._shape = value; }
        }

        public IxtadorLayer Layer
        {
            get { return this._layer; }
            set { this._layer = value; }
        }

        public bool UseParentSettings
        {
            get { return this._useParentSettings; }
            set { this._useParentSettings = value; }
        }

        public string LaserVariable
        {
            get { return this._laserVariable; }
            set { this._laserVariable = value; }
        }

        public IEnumerable<int> PulseWaveformItems
        {
            get { return this._pulseWaveformItems; }
            set { this._pulseWaveformItems = value; }
        }

        /// <summary>
        /// A Shape takes precedence over a Layer when both are set; with neither, the scan image's
        /// own properties are shown.
        /// </summary>
        public void Bind(ShapeCompositeIndexSearcher compsiteIndexSearcher, LaserSettings laserSettings)
        {
            LaserProperties laserProperties = null;
            CompositeIndex compositeIndex = null;

            // Reset on every call so a previous item's inherited state does not carry over; only
            // the fallback branches below set it back to true.
            this.UseParentSettings = false;

            if (Shape != null)
            {
                // A null result means the shape has no properties of its own, so it inherits from
                // its layer and then from the image.
                laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(Shape);
                if (laserProperties == null)
                {
                    this.UseParentSettings = true;

                    var shapeDocument = this.LaserPropertyBinderService.ShapeDocument;
                    // The shape's layer is found by its composite index, and its LayerIndex
                    // selects the entry in the document's layer list.
                    compositeIndex = compsiteIndexSearcher.FindShapeIndex(Shape);
                    laserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(shapeDocument.LayerList[compositeIndex.LayerIndex]);
                    if (laserProperties == null)
                    {
                        laserProperties = this.LaserPropertyBinderService.ImageLaserProperties;
                    }
                }
            }
            else if (Layer != null)
            {
                // A layer without its own properties inherits the image's, and its rows become
                // read-only through UseParentSettings.
                laserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(Layer);
                if (laserProperties == null)
                {
                    this.UseParentSettings = true;
                    laserProperties = this.LaserPropertyBinderService.ImageLaserProperties;
                }
            }
            else
            {
                // The image's own properties are shown with UseParentSettings false, so they stay
                // editable unless a variable is bound.
                laserProperties = this.LaserPropertyBinderService.ImageLaserProperties;
            }

            // Laser Lib Variable Bind
            if (!string.IsNullOrEmpty(laserProperties.VariableName))
            {
                // This must be set before the Bind calls below, since a non-empty variable name
                // makes every row read-only.
                this.LaserVariable = laserProperties.VariableName;
            }
            else
            {
                this.LaserVariable = string.Empty;
            }

            // Update runs before the values are written with the document units and settings;
            // wobble rows whose pattern type does not match then keep the value Update left.
            LaserPropertiesUIConfig.Update(this.LaserPropertyBinderService.ShapeDocument.Units, laserSettings);

            this.BindPowerProperties(laserProperties, laserSettings);
            this.BindMarkingProperties(laserProperties, laserSettings);

            // Pulse Waveform Bind
            this.BindLaserPulseWaveform(laserProperties);

            //Error Processing
            this.BindProcessingError(laserProperties);

            // Wobble stuff
            this.BindLaserWobble(laserProperties);
            this.BindLaserWobbleFrequency(laserProperties, laserSettings);
            this.BindLaserWobbleDiameter(laserProperties, laserSettings);
            this.BindLaserWobbleOverlap(laserProperties);
        }

        /// <summary>
        /// Sets one row's value and state: editable only when the item has its own settings and no
        /// laser variable (as the wobble overlap's step below), shown as asked.
        /// </summary>
        private void BindValue<T>(LaserPropertyUIConfig<T> config, T value, bool isVisible) where T : struct
        {
            config.Value = value;
            // For example, a shape with its own properties and an empty variable name gets an
            // editable row; an inherited or variable-bound item gets a read-only one.
            config.IsEnabled = !this.UseParentSettings && string.IsNullOrEmpty(this.LaserVariable);
            config.IsVisible = isVisible;
        }

        /// <summary>
        /// Power and modulation: the frequency and duty cycles when the project shows modulation as
        /// a frequency, else the pulse period and widths (a width is the period times the duty
        /// cycle percentage, as the limits are set); a raster image's frequency is its pixel
        /// frequency.
        /// </summary>
        private void BindPowerProperties(LaserProperties laserProperties, LaserSettings laserSettings)
        {
            bool showFrequency = this.LaserPropertyBinderService.ShowModulationAsFrequency;
            LaserSettings.DisplayOptions display = laserSettings.Config.Display;
            float frequency = LaserPropertiesUtilityFunctions.CalculateModulationFrequency(Shape, laserProperties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, this.LaserPropertyBinderService.ShapeDocument.Units);
            // A zero frequency gives a period of zero instead of a division by zero; for example,
            // a frequency of 20 gives a period of 0.05.
            float period = frequency == 0 ? 0 : 1 / frequency;
            this.BindValue(this.LaserPropertiesUIConfig.Power, laserProperties.Power, true);
            this.BindValue(this.LaserPropertiesUIConfig.Frequency, frequency, showFrequency);
            this.BindValue(this.LaserPropertiesUIConfig.PulsePeriod, period, !showFrequency);
            this.BindValue(this.LaserPropertiesUIConfig.DutyCycle1, laserProperties.DutyCycleOne, showFrequency && display.DutyCycleOneVisibility);
            this.BindValue(this.LaserPropertiesUIConfig.DutyCycle2, laserProperties.DutyCycleTwo, showFrequency && display.DutyCycleTwoVisibility);
            // With a period of 0.05 and DutyCycleOne at 40, the width is 0.05 * 40 / 100 = 0.02; a
            // zero frequency makes both widths zero.
            this.BindValue(this.LaserPropertiesUIConfig.PulseWidth1, period * laserProperties.DutyCycleOne / 100, !showFrequency && display.DutyCycleOneVisibility);
            this.BindValue(this.LaserPropertiesUIConfig.PulseWidth2, period * laserProperties.DutyCycleTwo / 100, !showFrequency && display.DutyCycleTwoVisibility);
        }

        /// <summary>
        /// Speeds (a raster image's marking speed its own), repeat count, delays and velocity
        /// compensation.
        /// </summary>
        private void BindMarkingProperties(LaserProperties laserProperties, LaserSettings laserSettings)
        {
            Unit units = this.LaserPropertyBinderService.ShapeDocument.Units;
            this.BindValue(this.LaserPropertiesUIConfig.MarkSpeed, LaserPropertiesUtilityFunctions.CalculateMarkingSpeeed(Shape, laserProperties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, units), true);
            this.BindValue(this.LaserPropertiesUIConfig.JumpSpeed, LaserPropertiesUtilityFunctions.CalculateJumpSpeed(Shape, laserProperties, this.LaserPropertyBinderService.PolygonScanningHeadSupportData, units), true);
            this.BindValue(this.LaserPropertiesUIConfig.RepeatCount, laserProperties.RepeatCount, true);
            this.BindValue(this.LaserPropertiesUIConfig.MarkDelay, laserProperties.MarkDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.JumpDelay, laserProperties.JumpDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.PolyDelay, laserProperties.PolyDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.LaserOnDelay, laserProperties.LaserOnDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.LaserOffDelay, laserProperties.LaserOffDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.PipelineDelay, laserProperties.PipelineDelay, true);
            this.BindValue(this.LaserPropertiesUIConfig.VelocityCompensationMode, laserProperties.VelocityCompensationMode, true);
            this.BindValue(this.LaserPropertiesUIConfig.VelocityCompensationLimit, laserProperties.VelocityCompensationLimit, true);
            this.BindValue(this.LaserPropertiesUIConfig.VelocityCompensationAggressiveness, laserProperties.VelocityCompensationAggressiveness, true);
        }

        /// <summary>
        /// The waveform (shown when the laser shows waveforms) and continuous wave mode (shown when
        /// the laser shows it; on when the waveform is the laser's continuous wave waveform).
        /// </summary>
        private void BindLaserPulseWaveform(LaserProperties laserProperties)
        {
            // Reads the panel's LaserSettings, not the settings passed to Bind, for the waveform
            // visibility and the continuous wave default.
            LaserSettings laserSettings = this._laserMaterialVM.LaserSettings;
            this.PulseWaveformItems = this._waveformValues;
            this.BindValue(this.LaserPropertiesUIConfig.PulseWaveform, laserProperties.PulseWaveform, laserSettings.Config.Display.PulseWaveformVisibility);
            // The check box is true only when the stored waveform equals the waveform that
            // GetDefaultPulseWaveform returns for continuous wave with these settings.
            this.BindValue(this.LaserPropertiesUIConfig.CWMode, LaserPropertyUtil.GetDefaultPulseWaveform(true, laserSettings) == laserProperties.PulseWaveform, laserSettings.Config.Display.CWModeVisibility);
        }

        /// <summary>
        /// The accuracy: the largest radial error and the break angle.
        /// </summary>
        private void BindProcessingError(LaserProperties laserProperties)
        {
            this.BindValue(this.LaserPropertiesUIConfig.MaxRadialError, laserProperties.MaxRadialError, true);
            this.BindValue(this.LaserPropertiesUIConfig.BreakAngle, laserProperties.BreakAngle, true);
        }

        /// <summary>
        /// Wobble on or off, its pattern type, and the circular sub-type and Lissajous phase of a
        /// pattern of that kind (the others keep the defaults Update gave).
        /// </summary>
        private void BindLaserWobble(LaserProperties laserProperties)
        {
            this.BindValue(this.LaserPropertiesUIConfig.EnableWobble, laserProperties.EnableWobble, true);
            this.BindValue(this.LaserPropertiesUIConfig.WobblePatternType, laserProperties.WobblePatternType, true);
            CircularWobblePattern circular = laserProperties.WobblePattern as CircularWobblePattern;
            // When the pattern is not circular, the row's current value is passed back, so only
            // its enabled and visible state is refreshed.
            this.BindValue(this.LaserPropertiesUIConfig.CircularWobbleSubType, circular != null ? circular.CircularWobbleSubType : this.LaserPropertiesUIConfig.CircularWobbleSubType.Value, true);
            LissajousWobblePattern lissajous = laserProperties.WobblePattern as LissajousWobblePattern;
            this.BindValue(this.LaserPropertiesUIConfig.LissajousWobbleXPhase, lissajous != null ? lissajous.XPhase : this.LaserPropertiesUIConfig.LissajousWobbleXPhase.Value, true);
        }

        /// <summary>
        /// The Lissajous and table patterns' frequencies.
        /// </summary>
        private void BindLaserWobbleFrequency(LaserProperties laserProperties, LaserSettings laserSettings)
        {
            LaserPropertiesUIConfig config = this.LaserPropertiesUIConfig;
            LissajousWobblePattern lissajous = laserProperties.WobblePattern as LissajousWobblePattern;
            CustomWobblePattern table = laserProperties.WobblePattern as CustomWobblePattern;
            // Each pattern row takes the pattern's value only when the wobble pattern is of that
            // row's class; otherwise it keeps its current value.
            this.BindValue(config.LissajousWobbleXFrequency, lissajous != null ? lissajous.XFrequency : config.LissajousWobbleXFrequency.Value, true);
            this.BindValue(config.LissajousWobbleYFrequency, lissajous != null ? lissajous.YFrequency : config.LissajousWobbleYFrequency.Value, true);
            this.BindValue(config.TableWobbleXFrequency, table != null ? table.XFrequency : config.TableWobbleXFrequency.Value, true);
            this.BindValue(config.TableWobbleYFrequency, table != null ? table.YFrequency : config.TableWobbleYFrequency.Value, true);
        }

        /// <summary>
        /// The wobble's sizes: its thickness, the Lissajous widths, the circular thickness and its
        /// second value (the overlap, or the period of the constant period sub-type).
        /// </summary>
        private void BindLaserWobbleDiameter(LaserProperties laserProperties, LaserSettings laserSettings)
        {
            LaserPropertiesUIConfig config = this.LaserPropertiesUIConfig;
            LissajousWobblePattern lissajous = laserProperties.WobblePattern as LissajousWobblePattern;
            CircularWobblePattern circular = laserProperties.WobblePattern as CircularWobblePattern;
            this.BindValue(config.WobbleThickness, laserProperties.WobbleThickness, true);
            this.BindValue(config.LissajousWobbleXWidth, lissajous != null ? lissajous.XWidth : config.LissajousWobbleXWidth.Value, true);
            this.BindValue(config.LissajousWobbleYWidth, lissajous != null ? lissajous.YWidth : config.LissajousWobbleYWidth.Value, true);
            this.BindValue(config.CircularThickness, circular != null ? circular.Thickness : config.CircularThickness.Value, true);
            // Starts from the row's current value, which is kept when the pattern is not circular
            // or is a circular pattern of another kind.
            float secondValue = config.CircularOverlap.Value;
            if (circular is ConstantFluenceCircularWobblePattern fluence)
            {
                secondValue = fluence.OverlapPercentage;
            }
            else if (circular is ConstantOverlapCircularWobblePattern overlap)
            {
                secondValue = overlap.OverlapPercentage;
            }
            else if (circular is ConstantPeriodCircularWobblePattern period)
            {
                secondValue = period.Period;
            }
            this.BindValue(config.CircularOverlap, secondValue, true);
        }

        /// <summary>
        /// Enables the overlap row only when the item has its own settings, no laser variable and a
        /// wobble thickness above zero (a thickness of 0 leaves it disabled), and hides it for a
        /// raster image shape.
        /// </summary>
        private void BindLaserWobbleOverlap(LaserProperties laserProperties)
        {
            LaserPropertyUIConfig<float> wobbleOverlap = this.LaserPropertiesUIConfig.WobbleOverlap;
            if (!this.UseParentSettings && string.IsNullOrEmpty(this.LaserVariable))
            {
                wobbleOverlap.IsEnabled = laserProperties.WobbleThickness > 0.0f;
            }
            else
            {
                wobbleOverlap.IsEnabled = false;
            }

            this.LaserPropertiesUIConfig.WobbleOverlap.Value = laserProperties.WobbleOverlapPercentage;
            // The visibility is ANDed with its current value, so this line can hide the row but
            // never shows it again; any shape other than IxtadorImage leaves the visibility
            // unchanged.
            this.LaserPropertiesUIConfig.WobbleOverlap.IsVisible &= ((Shape is IxtadorImage) == false);
        }
    }
}
