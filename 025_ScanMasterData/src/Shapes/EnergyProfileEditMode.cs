/*
 * An energy profile is edited either as Bezier (0) or as Bar (1).
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace ScanMaster.Data.Shapes
{
    public enum EnergyProfileEditMode
    {
        Bezier = 0,
        Bar = 1,
    }
}
