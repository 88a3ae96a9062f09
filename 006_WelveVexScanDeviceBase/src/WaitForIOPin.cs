using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Wait for IO trigger that comprise of pin number and value.
    /// </summary>
    [Obsolete("This class is obsolete. Use WaitForIOPort enumeration instead.")]
    public class WaitForIOPin
    {
        private string pinName;
        /// <summary>
        /// Gets or sets the pin name.
        /// </summary>
        public string PinName
        {
            get { return pinName; }
            set { pinName = value; }
        }

        private int pinValue;

        /// <summary>
        /// Gets or sets the pin value.
        /// </summary>
        public int PinValue
        {
            get { return pinValue; }
            set { pinValue = value; }
        }

        private int pinIndex;

        /// <summary>
        /// Gets or sets the pin index.
        /// </summary>
        public int PinIndex
        {
            get { return pinIndex; }
            set { pinIndex = value; }
        }
    }
}
