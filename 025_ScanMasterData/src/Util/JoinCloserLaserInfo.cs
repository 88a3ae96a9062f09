using System.Collections.Generic;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// The laser settings of a join: the settings to give joined shapes, the settings found in
    /// conflict, and the scan image whose layers and master settings a shape falls back to.
    /// </summary>
    public class JoinCloserLaserInfo
    {
        public JoinCloserLaserInfo()
        {
            CommonLaserProperties = new LaserProperties();
            CurrentLaserPropertyList = new List<LaserProperties>();
        }

        public bool OverrideLaserProperties { get; set; }

        public LaserProperties CommonLaserProperties { get; set; }

        public List<LaserProperties> CurrentLaserPropertyList { get; set; }

        public bool CanCheckForParentLaserProperties { get; set; }

        public ScanImage ScanImage { get; set; }
    }
}
