/*
 * Holds the settings of a vector motion as plain properties over private fields, with no
 * validation, change notification or link to a device model. It has the same shape as
 * SpiralParametersVM: the caller fills and reads the values, and any range rules must be enforced
 * elsewhere.
 */
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    class VectorParametersVM
    {

        #region VMProperties
        public VectorMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public double EndVelocityRatio
        {
            get { return endVelocityRatio; }
            set { endVelocityRatio = value; }
        }

        public double MidVelocity
        {
            get { return midVelocity; }
            set { midVelocity = value; }
        }

        public double BreakAngle
        {
            get { return breakAngle; }
            set { breakAngle = value; }
        }

        /// <summary>
        /// The property is Acceleration but its field is accel, so a rename must keep the getter
        /// and setter on the same field.
        /// </summary>
        public double Acceleration
        {
            get { return accel; }
            set { accel = value; }
        }

        public double MaxRadialError
        {
            get { return maxRadialError; }
            set { maxRadialError = value; }
        }

        public double LinkRate
        {
            get { return linkRate; }
            set { linkRate = value; }
        }

        public double VertexSettleTC
        {
            get { return vertexSettleTc; }
            set { vertexSettleTc = value; }
        }

        public double LinkSettleTC
        {
            get { return linkSettleTc; }
            set { linkSettleTc = value; }
        }

        /// <summary>
        /// Backed by maxAccelRatio, separate from Acceleration above; both values are stored as
        /// given.
        /// </summary>
        public double MaxAccelerationRatio
        {
            get { return maxAccelRatio; }
            set { maxAccelRatio = value; }
        }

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

        public double LaserOnAdjust
        {
            get { return laserOnAdjust; }
            set { laserOnAdjust = value; }
        }

        public double LaserOffAdjust
        {
            get { return laserOffAdjust; }
            set { laserOffAdjust = value; }
        }
        #endregion

        #region PrivateFields

        /// <summary>
        /// No initializers, so mode, acknowledge and ackEvent start at their enums' zero values and
        /// every double starts at 0.0.
        /// </summary>
        private VectorMode mode;
        private double endVelocityRatio;
        private double midVelocity;
        private double breakAngle;
        private double accel;
        private double maxRadialError;
        private double linkRate;
        private double vertexSettleTc;
        private double linkSettleTc;
        private double maxAccelRatio;
        private AcknowledgeType acknowledge;
        private AcknowledgeEvent ackEvent;
        private double laserOnAdjust;
        private double laserOffAdjust;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets nothing, so a new instance holds only those defaults until its properties are
        /// assigned.
        /// </summary>
        public VectorParametersVM()
        {

        }
        #endregion
    }
}
