using System.Collections.Generic;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Need Elevation either from a elevation list and or a specific elevation to snap to
    /// </summary>
    public class GapCloserElevationInfo
    {
        /// <summary>
        /// Starts empty. The setter allows replacing the list, including with null.
        /// </summary>
        public GapCloserElevationInfo()
        {
            CurrentElevationList = new List<float>();
        }
        public float Elevation { get; set; }
        public bool OverrideElevation { get; set; }
        public IList<float> CurrentElevationList { get; set; }
    }
}
