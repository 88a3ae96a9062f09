/*
 * Angle units (Radians or Degrees) and time units (Seconds or Microseconds), where zero picks the
 * first of each.
 */
using Ixtador.Framework;
using Newtonsoft.Json;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Shapes
{
    public enum AngleUnitType
    {
        Radians = 0,
        Degrees = 1
    }

    public enum TimeUnitType
    {
        Seconds = 0,
        Microseconds = 1
    }
}
