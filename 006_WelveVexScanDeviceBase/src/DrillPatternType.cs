using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies all possible drill pattern types.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum DrillPatternType
    {
        /// <summary>
        /// The whole file is only one point.
        /// </summary>
        [SmapiCppIncluded]
        PointAndShoot = 0,
        /// <summary>
        /// This value is obsolete.
        /// </summary>
        [SmapiCppIncluded]
        [Obsolete("This enumeration value is obsolete. Use JumpAndDrill enumeration value instead.")]
        JumpAndFire = 1,
        /// <summary>
        /// The drill pattern consists of 3D points which come from an arc entity in a DXF file ( in a 2D plane).
        /// </summary>
        [SmapiCppIncluded]
        ArcShape = 2,
        /// <summary>
        /// The drill pattern consists of 3D points which come from a circle entity in a DXF file ( in a 2D plane).
        /// </summary>
        [SmapiCppIncluded]
        CircleShape = 3,
        /// <summary>
        /// The drill pattern consists of the 3D points coming from a spiral entity in a DXF file ( in a 2D plane).
        /// </summary>
        [SmapiCppIncluded]
        SpiralShape = 4,
        /// <summary>
        /// The drill pattern consists of the 3D points coming from a polyline entity in a DXF file ( in a 2D plane).
        /// </summary>
        [SmapiCppIncluded]
        PolylineShape = 5,
        /// <summary>
        /// The drill pattern consists of 3D points which come from a 3D polyline entity in a DXF file (i.e., in the 3D space).
        /// </summary>
        [SmapiCppIncluded]
        Point3DShape = 6,
        /// <summary>
        /// The whole file is only one point.
        /// </summary>
        [SmapiCppIncluded]
        JumpAndDrill,
        PulseBurstMode,
        Tracer,
        AlignmentSpot,
    }
}
