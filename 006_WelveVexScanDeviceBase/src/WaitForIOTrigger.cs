using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Represents a class for the wait for IO trigger. 
    /// </summary>
    [Obsolete("This class is obsolete. Use WaitForIOTriggerPolarity enumeration instead.")]
    public class WaitForIOTrigger
    {
        private string triggerName;
        /// <summary>
        /// Gets or sets the name of the trigger.
        /// </summary>
        public string TriggerName
        {
            get { return triggerName; }
            set { triggerName = value; }
        }

        private int triggerIndex;
        /// <summary>
        /// Gets or sets the index of the trigger.
        /// </summary>
        public int TriggerIndex
        {
            get { return triggerIndex; }
            set { triggerIndex = value; }
        }

        private int triggerValue;
        /// <summary>
        /// Gets or sets the value of the trigger.
        /// </summary>
        public int TriggerValue
        {
            get { return triggerValue; }
            set { triggerValue = value; }
        }
    }
}
