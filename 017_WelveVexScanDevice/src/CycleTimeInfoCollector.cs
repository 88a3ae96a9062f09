/*
 * Accumulates cycle timings. The internal subclass stores each added CycleTimeInfo in a list and
 * adds its mark, jump and delay times to running totals, which the Summed properties return. The
 * base add method only stores the entry and leaves the totals alone. The totals are also publicly
 * settable, so they reflect only what came through AddCycleTimeInfo or was set directly.
 */
using System.Collections.Generic;

namespace WelveVex.ScanDevice
{
    internal class CycleTimeInfoCollector
    {
        private List<CycleTimeInfo> cycleTimeInfoList = null;

        public float MarkTime { get; set; }
        public float JumpTime { get; set; }
        public float DelayTime { get; set; }

        public CycleTimeInfoCollector()
        {
            cycleTimeInfoList = new List<CycleTimeInfo>();
        }

        public float SummedMarkTime
        {
            get
            {
                return MarkTime;
            }
        }

        public float SummedJumpTime
        {
            get
            {
                return JumpTime;
            }
        }

        public float SummedDelayTime
        {
            get
            {
                return DelayTime;
            }
        }

        public float SummedTotalTime
        {
            get
            {
                // Sums the three running totals: totals of 3, 1 and 2 give 6.
                return DelayTime + MarkTime + JumpTime;
            }
        }

        public void AddCycleTimeInfoToCollector(CycleTimeInfo cycleTimeInfo)
        {
            cycleTimeInfoList.Add(cycleTimeInfo);
        }
    }

    internal class CycleTimeInfoCollectorInternal : CycleTimeInfoCollector
    {
        public void AddCycleTimeInfo(CycleTimeInfo cycleTimeInfo)
        {
            // Storing comes first, then each total grows by the matching field of the added entry;
            // a null entry throws at the first field read, after it has already been stored.
            AddCycleTimeInfoToCollector(cycleTimeInfo);
            MarkTime += cycleTimeInfo.MarkTime;
            JumpTime += cycleTimeInfo.JumpTime;
            DelayTime += cycleTimeInfo.DelayTime;
        }
    }
}
