/*
 * Exposes a distance scale factor and laser variables keyed by string.
 */
using System.Collections.Generic;

namespace ScanMaster.Data.Laser
{
    public interface ILaserVariableService
    {
        float GetDistanceScaleFactor();
        Dictionary<string, LaserVariable> LaserVariables { get; }
    }
}
