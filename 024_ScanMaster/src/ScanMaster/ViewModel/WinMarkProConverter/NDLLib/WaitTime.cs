/*
 * Holds a wait step with a single time value; the int constructor converts its argument to float,
 * so 5 is stored as 5.0f. Shape always returns an empty string and has no setter, and
 * AddShapeFromExtentionDLL adds nothing.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace ScanMaster.ViewModel.WinMarkProConverter.NDLLib
{
    class WaitTime : IShape
    {
        #region Variable Declaration

        float time;

        #endregion Variable Declaration

        #region Constructor

        public WaitTime(float time)
        {
            Time = time;
        }

        public WaitTime(int time)
        {
            Time = time;
        }

        #endregion Constructor

        public string Shape
        {
            get { return ""; }
        }

        public float Time
        {
            get { return time; }
            set { time = value; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        { }
    }
}
