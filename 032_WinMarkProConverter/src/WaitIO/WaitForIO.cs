/*
 * An IShape record of wait-for-input settings. The constructor fixes Shape to "WaitForIO" and
 * stores the pin name, trigger name, timeout and debounce time, all of which stay settable
 * afterwards.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace WinMarkProConverter.WaitIO
{
    class WaitForIO :IShape
    {
        #region:- Constructors
        public WaitForIO(string ioPin,string triggerName,float timeOut,float debouceTime)
        {
            this.Shape = "WaitForIO";
            this.IO_Pin = ioPin;
            this.Trigger = triggerName;
            this.TimeOut = timeOut;
            // The debouceTime parameter is the value stored in Debounce_Time.
            this.Debounce_Time = debouceTime;
        }
        #endregion
        #region:- Properties

        public string Shape
        {
            get;
            set;
        }

        public string IO_Pin
        {
            get;
            set;
        }

        public string Trigger
        {
            get;
            set;
        }

        /// <summary>
        /// TimeOut and Debounce_Time are stored as given; no unit conversion is done here.
        /// </summary>
        public float TimeOut
        {
            get;
            set;
        }

        public float Debounce_Time
        {
            get;
            set;
        }
        #endregion

        #region Methods

        public void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase)
        {
            
        }

        #endregion
    }
}
