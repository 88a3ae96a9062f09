/*
 * Holds a wait-on-port step: the shape label "WaitPort", an IO pin name, a trigger string, a
 * timeout and a debounce time. The constructor sets each of these through its public property, and
 * all of them can be changed afterwards. AddShapeFromExtentionDLL adds nothing to the collection
 * it receives.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace ScanMaster.ViewModel.WinMarkProConverter.NDLLib
{
    class WaitPort : IShape
    {
        #region Variable Declaration

        string shape;
        string ioPin;
        string trigger;
        /// <summary>
        /// TimeOut and Debounce_Time are stored exactly as given, with no unit conversion or range
        /// check.
        /// </summary>
        float timeOut;
        float debounceTime;

        #endregion Variable Declaration

        #region Constructor

        public WaitPort(string ioPin, string trigger, float timeOut, float debounceTime)
        {
            Shape = "WaitPort";
            IO_Pin = ioPin;
            Trigger = trigger;
            TimeOut = timeOut;
            Debounce_Time = debounceTime;
        }

        #endregion Constructor

        public string Shape
        {
            get { return shape; }
            set { shape = value; }
        }

        public string IO_Pin
        {
            get { return ioPin; }
            set { ioPin = value; }
        }

        public string Trigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

        public float TimeOut
        {
            get { return timeOut; }
            set { timeOut = value; }
        }

        public float Debounce_Time
        {
            get { return debounceTime; }
            set { debounceTime = value; }
        }

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        { }
    }
}
