/*
 * Holds the point-mode scan parameters for the Lightning II property page.
 * LightningIIConfigurationVM fills it in view scale: Velocity and LinkError at 1000 times the
 * model value, and LaserOnAdjust at 1,000,000 times. The remaining values are copied unchanged.
 */
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.Models;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    internal class PointParametersVM
    {
        private AcknowledgeType acknowledge;
        private AcknowledgeEvent ackEvent;
        /// <summary>
        /// Stores the scaled view value, e.g. 2500 for a model velocity of 2.5.
        /// </summary>
        private double velocity;
        private double linkRate;
        private double linkSettleTc;
        private double linkError;
        private PointMode mode;
        /// <summary>
        /// Stores the scaled view value, e.g. 15 for a model value of 0.000015.
        /// </summary>
        private double laserOnAdj;
        public AcknowledgeType Acknowledge
        {
            get { return acknowledge; }
            set { acknowledge = value; }
        }

        public AcknowledgeEvent AckEvent
        {
            get { return ackEvent; }
            set { ackEvent = value; }
        }

        public double Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }

        public double LinkRate
        {
            get { return linkRate; }
            set { linkRate = value; }
        }

        public double LinkSettleTC
        {
            get { return linkSettleTc; }
            set { linkSettleTc = value; }
        }

        public double LinkError
        {
            get { return linkError; }
            set { linkError = value; }
        }

        public PointMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public double LaserOnAdjust
        {
            get { return laserOnAdj; }
            set { laserOnAdj = value; }
        }
    }



}
