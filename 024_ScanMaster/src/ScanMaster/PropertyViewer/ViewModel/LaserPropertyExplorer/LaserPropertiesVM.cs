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

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    internal partial class LaserPropertiesVM
    {
        private LaserPropertiesUIConfig _laserPropertiesUIConfig;
        /// <summary>
        /// Only these three galvo filter values are offered; any other enum member is left out of
        /// the list.
        /// </summary>
        private readonly IEnumerable<int> _filterValues = new[] { (int)GalvoScanFilter.Off, (int)GalvoScanFilter.Lag7, (int)GalvoScanFilter.Lag8 };
        private readonly IEnumerable<int> _waveformValues = LaserPropertyUtil.GetPulseWaveforms();
        private YKJ _laserMaterialVM;
        private IxtadorShape _shape;
        private IxtadorLayer _layer;
        private bool _useParentSettings;
        private string _laserVariable;
        private IEnumerable<int> _pulseWaveformItems;

        /// <summary>
        /// The material view model supplies the binder service, so it must be set before Bind is
        /// called.
        /// </summary>
        public LaserPropertiesVM(YKJ laserMaterialVM)
        {
            this._laserMaterialVM = laserMaterialVM;
            this._laserPropertiesUIConfig = new LaserPropertiesUIConfig();
        }

        public LaserPropertiesUIConfig LaserPropertiesUIConfig
        {
            get { return this._laserPropertiesUIConfig; }
            private set { this._laserPropertiesUIConfig = value; }
        }

        private ZKJ LaserPropertyBinderService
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

        public void Bind(ShapeCompositeIndexSearcher compsiteIndexSearcher, LaserSettings laserSettings)
        {
            LaserProperties laserProperties = null;
            CompositeIndex compositeIndex = null;

            // Reset on every bind, so the flag from a previously selected shape or layer never
            // carries over.
            this.UseParentSettings = false;

            // Precedence is shape, then its layer, then the override-off settings. A shape wins
            // over Layer when both are set.
            if (Shape != null)
            {
                laserProperties = LaserPropertiesUtilityFunctions.GetShapeLaserProperties(Shape);
                if (laserProperties == null)
                {
                    // Set before the fallback lookups: the shape has no settings of its own, so
                    // the controls bound below treat whatever is shown as inherited.
                    this.UseParentSettings = true;

                    var shapeDocument = this.LaserPropertyBinderService.ShapeDocument;
                    // The shape's layer is found by composite index in the document. The shape
                    // must be in the searcher's index for LayerIndex to be valid.
                    compositeIndex = compsiteIndexSearcher.FindShapeIndex(Shape);
                    laserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(shapeDocument.LayerList[compositeIndex.LayerIndex]);
                    if (laserProperties == null)
                    {
                        // Last resort, so laserProperties is never null when the bind steps below
                        // run.
                        laserProperties = this.LaserPropertyBinderService.IB;
                    }
                }
            }
            else if (Layer != null)
            {
                laserProperties = LaserPropertiesUtilityFunctions.GetLayerLaserProperties(Layer);
                if (laserProperties == null)
                {
                    this.UseParentSettings = true;
                    laserProperties = this.LaserPropertyBinderService.IB;
                }
            }
            else
            {
                laserProperties = this.LaserPropertyBinderService.IB;
            }

            // Laser Lib Variable Bind
            if (!string.IsNullOrEmpty(laserProperties.VariableName))
            {
                this.LaserVariable = laserProperties.VariableName;
            }
            else
            {
                this.LaserVariable = string.Empty;
            }

            // The UI config is refreshed for the document units before any bind step writes values
            // into it.
            LaserPropertiesUIConfig.Update(this.LaserPropertyBinderService.ShapeDocument.Units, laserSettings);

            this.BindPowerProperties(laserProperties, laserSettings);
            this.BindMarkingProperties(laserProperties, laserSettings);

            // Created Overlap Bind
            this.BindTXFillOverlap(laserProperties);

            //Created Point Spacing Bind
            this.BindTXSpacing(laserProperties);

            // Scan Angle Bind
            this.BindTXScanAngle(laserProperties);

            // Hatch Lag Bind
            this.BindLaserGalvoFilter(laserProperties);

            // Pulse Waveform Bind
            this.BindLaserPulseWaveform(laserProperties);

            // Bind Laser Library
            this.BindLaserLibrary(laserProperties);

            //Error Processing
            this.BindProcessingError(laserProperties);

            this.BindLaserAccessCode(laserProperties);
            this.BindLaserDriftCompensation(laserProperties);
            this.BindLaserAcceleratedVectorTime(laserProperties);

            // Wobble stuff
            this.BindLaserWobble(laserProperties);
            this.BindLaserWobbleFrequency(laserProperties, laserSettings);
            this.BindLaserWobbleDiameter(laserProperties, laserSettings);
            this.BindLaserWobbleTransverseSpeed(laserProperties);
            this.BindLaserWobbleOverlap(laserProperties);

            this.BindLaserSource(laserProperties);

            // Runs after the plain bind steps. The override bindings that follow take
            // laserSettings and may change what those steps set, so this order matters.
            this.BindOverrideSettings(laserProperties, laserSettings);

            // Overrides
            this.BindLaserGalvoFilter(laserProperties, laserSettings);
            this.BindLaserPowerOnOffShape(laserProperties, laserSettings);
            this.BindLaserFillGridCorrection(laserProperties, laserSettings);
            this.BindLaserPointSpacing(laserProperties, laserSettings);
            this.BindLaserPulseGridCorrection(laserProperties, laserSettings);
            this.BindLaserFillContourMeander(laserProperties, laserSettings);
            this.BindLaserPowerDuringLinejump(laserProperties, laserSettings);
            this.BindLaserControlSignalDuringLinejump(laserProperties, laserSettings);

            this.BindLaserTXFillOverlap(laserProperties, laserSettings);
            this.BindLaserTXSpacing(laserProperties, laserSettings);
            this.BindLaserTXScanAngle(laserProperties, laserSettings);
        }

        private void BindLaserWobbleOverlap(LaserProperties laserProperties)
        {
            LaserPropertyUIConfig<float> wobbleOverlap = this.LaserPropertiesUIConfig.WobbleOverlap;
            // Editable only when the item has its own settings and no laser variable. Otherwise
            // the value comes from a parent or a preset.
            if (!this.UseParentSettings && string.IsNullOrEmpty(this.LaserVariable))
            {
                // Overlap only has meaning with a wobble of non-zero thickness.
                wobbleOverlap.IsEnabled = laserProperties.WobbleThickness > 0.0f;
            }
            else
            {
                wobbleOverlap.IsEnabled = false;
            }

            this.LaserPropertiesUIConfig.WobbleOverlap.Value = laserProperties.WobbleOverlapPercentage;
            // The &= can only hide the control, never show it again. Images always hide it, and
            // any earlier hide stays in place.
            this.LaserPropertiesUIConfig.WobbleOverlap.IsVisible &= ((Shape is IxtadorImage) == false);
        }
    }
}
