/*
 * Holds an estimated cycle time and a flag marking it ready; a new instance starts at zero and not
 * ready.
 */
using WelveVex.ScanDevice.ScanInterface;
using System.Runtime.CompilerServices;

using System.Windows.Forms;

namespace WelveVex.ScanDevice.LightningII
{
    public class CycleTimeEstimatedData
    {
        public double EstimatedCycleTime;
        /// <summary>
        /// While false, EstimatedCycleTime may still hold the constructor's zero rather than an
        /// estimate.
        /// </summary>
        public bool IsEstimatedCycleTimeReady;

        public CycleTimeEstimatedData()
        {
            EstimatedCycleTime = 0;
            IsEstimatedCycleTimeReady = false;
        }
    }
}
