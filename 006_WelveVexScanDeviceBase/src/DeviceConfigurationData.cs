using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Contains general configuration information related to the scan head
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class DeviceConfigurationData
    {
        /// <summary>
        /// z factor is used to transform integer value into float value for z scan control value. 
        /// scan control value * z factor = mm value
        /// </summary>
        [SmapiCppIncluded]
        public Single ZFactor { get; set; }

        /// <summary>
        /// x factor is used to transform integer value into float value for x scan control value. 
        /// scan control value * x factor = mm value
        /// </summary>
        [SmapiCppIncluded]
        public Single XFactor { get; set; }

        /// <summary>
        /// y factor is used to transform integer value into float value for y scan control value. 
        /// scan control value * y factor = mm value
        /// </summary>
        [SmapiCppIncluded]
        public Single YFactor { get; set; }

        /// <summary>
        /// Gets or sets the max value for z axis in mm scale
        /// </summary>
        [SmapiCppIncluded]
        public Single ZAxisMaxValue { get; set; }

        /// <summary>
        /// Gets or sets the min value for z axis in mm scale
        /// </summary>
        [SmapiCppIncluded]
        public Single ZAxisMinValue { get; set; }

        /// <summary>
        /// Gets or sets the MMToActuatorSpace transform
        /// </summary>
        [SmapiCppIncluded]
        public MMToActuatorSpaceTransform MMToActuatorSpace { get; set; }

        /// <summary>
        /// Gets or sets the head parameter data
        /// </summary>
        [SmapiCppIncluded]
        public HeadParameters HeadParameters { get; set; }

        /// <summary>
        /// Gets or sets the polygon scanning head configuration data
        /// </summary>
        [SmapiCppIncluded]
        public PolygonScanningHeadConfigurationData PolygonScanningHeadData { get; set; }

        /// <summary>
        /// Initializes a new instance of DeviceConfigurationData
        /// </summary>
        [SmapiCppIncluded]
        public DeviceConfigurationData()
        {
            // Default factor 500 for each axis; by the relation above a scan control value of 2
            // becomes 2 * 500 = 1000 mm.
            this.XFactor = 500;
            this.YFactor = 500;
            this.ZFactor = 500;
            this.HeadParameters = new HeadParameters();
            this.MMToActuatorSpace = new MMToActuatorSpaceTransform();
            this.PolygonScanningHeadData = new PolygonScanningHeadConfigurationData();
        }
    }


    /// <summary>
    /// Contains the MMToActuatorSpaceTransform
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class MMToActuatorSpaceTransform
    {
        /// <summary>
        /// Gets or sets the XX
        /// </summary>
        [SmapiCppIncluded]
        public Single XX { get; set; }

        /// <summary>
        /// Gets or sets the YX
        /// </summary>
        [SmapiCppIncluded]
        public Single YX { get; set; }

        /// <summary>
        /// Gets or sets the ZX
        /// </summary>
        [SmapiCppIncluded]
        public Single ZX { get; set; }

        /// <summary>
        /// Gets or sets the DX
        /// </summary>
        [SmapiCppIncluded]
        public Single DX { get; set; }

        /// <summary>
        /// Gets or sets the XY
        /// </summary>
        [SmapiCppIncluded]
        public Single XY { get; set; }

        /// <summary>
        /// Gets or sets the YY
        /// </summary>
        [SmapiCppIncluded]
        public Single YY { get; set; }

        /// <summary>
        /// Gets or sets the ZY
        /// </summary>
        [SmapiCppIncluded]
        public Single ZY { get; set; }

        /// <summary>
        /// Gets or sets the DY
        /// </summary>
        [SmapiCppIncluded]
        public Single DY { get; set; }

        /// <summary>
        /// Gets or sets the XZ
        /// </summary>
        [SmapiCppIncluded]
        public Single XZ { get; set; }

        /// <summary>
        /// Gets or sets the YZ
        /// </summary>
        [SmapiCppIncluded]
        public Single YZ { get; set; }

        /// <summary>
        /// Gets or sets the ZZ
        /// </summary>
        [SmapiCppIncluded]
        public Single ZZ { get; set; }

        /// <summary>
        /// Gets or sets the DZ
        /// </summary>
        [SmapiCppIncluded]
        public Single DZ { get; set; }
    }


    /// <summary>
    /// Contains the head parameters data
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [SmapiCppIncluded]
    public class HeadParameters
    {
        /// <summary>
        /// Gets or sets the x galvo mechanical half angle in deg
        /// </summary>
        public Single XGalvoMechanicalHalfAngleDeg { get; set; }

        /// <summary>
        /// Gets or sets the y galvo mechanical half angle in deg
        /// </summary>
        public Single YGalvoMechanicalHalfAngleDeg { get; set; }

        /// <summary>
        /// Gets or sets the x to y mirror distance in mm
        /// </summary>
        public Single XToYMirrorDistMM { get; set; }

        /// <summary>
        /// Gets or sets the y mirror to ref surface dist in mm
        /// </summary>
        public Single YMirrorToRefSurfaceDistMM { get; set; }

        /// <summary>
        /// Gets or sets the ref surface to work surface dist in mm
        /// </summary>
        public Single RefSurfaceToWorkSurfaceDistMM { get; set; }

        /// <summary>
        /// Gets or sets the lens focal length in mm
        /// </summary>
        public Single LensFocalLengthMM { get; set; }

        /// <summary>
        /// Gets or sets the lens max mechanical half angle in deg
        /// </summary>
        public Single LensMaxMechanicalHalfAngleDeg { get; set; }

        /// <summary>
        /// Gets or sets the x mirror to objective dist in mm
        /// </summary>
        public Single XMirrorToObjectiveDistMM { get; set; }

        /// <summary>
        /// Gets or sets the e1 e2 spacing in mm
        /// </summary>
        public Single E1E2SpacingMM { get; set; }

        /// <summary>
        /// Gets or sets the dfm position from home in mm
        /// </summary>
        public Single DfmPositionFromHomeMM { get; set; }
    }
}
