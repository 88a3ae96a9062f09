using System;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// The spiral drill pattern's limits, the values the spiral shape page (SpiralPropertyPageVM)
    /// uses for the same rules: 0 to 100 rotations, a pitch up to a quarter of the maximum length
    /// and an outer radius at most 4 pitches. The angle factors turn degrees into radians as
    /// value * DegreeToRadian / RadianToDegree.
    /// </summary>
    internal static class PropertyLimitParameters
    {
        internal const float MaximumRotations = 100;
        internal const float MinimumRotations = 0;
        internal const float MinimumPitchMultiplyFactor = 4;
        internal const float MaximumScanableRadiusMultiplyFactor = 4;
        internal const double DegreeToRadianMultiplyFactor = Math.PI;
        internal const double RadianToDegreeMultiplyFactor = 180;
    }
}
