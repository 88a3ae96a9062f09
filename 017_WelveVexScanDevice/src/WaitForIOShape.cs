using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Concrete Class of ScanShape.
    /// Use this class when you want to do pause in the middle of the marking process.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class WaitForIOShape : ScanShape
    {

        #region Constructors

        /// <summary>
        /// The default shape name is set only in this constructor. The parameterised one leaves it
        /// unset.
        /// </summary>
        public WaitForIOShape()
            : base()
        {
            (this as IScanShape).ShapeName = "Wait For IO";
        }

        /// <summary>
        /// No ShapeName is assigned here, unlike in the default constructor. All values are stored
        /// as given, including a wait time of -1.
        /// </summary>
        public WaitForIOShape(Base.WaitForIOPort port, Base.WaitForIOTriggerPolarity triggerPolarity, int waitTime, int debounceTime)
            : base()
        {
            this.port = port;
            this.triggerPolarity = triggerPolarity;
            this.waitTime = waitTime;
            this.debounceTime = debounceTime;
        }
        #endregion

        #region methods

        /// <summary>
        /// Attribute marks the member for the Smapi C++ interface. Copy is expected to reach
        /// CopyShape, which fills in the IO fields.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public override ScanShape Clone()
        {
            WaitForIOShape newWaitForIOShape = new WaitForIOShape();
            newWaitForIOShape.Copy(this);
            return newWaitForIOShape;
        }

        [Base.SmapiCppIncludedAttribute]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // Throws InvalidCastException if the source is not a WaitForIOShape.
            WaitForIOShape newWaitForIOShape = (WaitForIOShape)sourceShape;

            // Port is read from the field and the other values through their properties; both give
            // the same value.
            this.port = newWaitForIOShape.port;
            this.triggerPolarity = newWaitForIOShape.TriggerPolarity;
            this.waitTime = newWaitForIOShape.WaitTime;
            this.debounceTime = newWaitForIOShape.DebounceTime;
        }

        #endregion

        #region public properties

        /// <summary>
        /// Do not remove this annotation. It indicates that this property is not needed for Smapi c++ interface.
        /// </summary>
        [Base.SmapiCppIgnoredAttribute]
        public override ScanShapeType ShapeType { get { return ScanShapeType.WaitForIO; } }

        /// <summary>
        /// Whether the queue is released by a board input or by the wait time.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public WelveVex.ScanDevice.Base.WaitForIOPort Port
        {
            get { return port; }
            set { port = value; }
        }

        [Base.SmapiCppIncludedAttribute]
        public WelveVex.ScanDevice.Base.WaitForIOTriggerPolarity TriggerPolarity
        {
            get { return triggerPolarity; }
            set { triggerPolarity = value; }
        }

        /// <summary>
        /// The time, in microseconds, the trigger must stay steady before the queue is released.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public int DebounceTime
        {
            get { return debounceTime; }
            set { debounceTime = value; }
        }

        /// <summary>
        /// The wait in microseconds before the queue is released; -1 means wait for the board
        /// input. No range check is made.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public int WaitTime
        {
            get { return waitTime; }
            set { waitTime = value; }
        }
        #endregion

        #region Private/Protected member variable

        /// <summary>
        /// Defines whether if the queue is released by Board Input or
        /// by the property waitTime. 
        /// </summary>
        private Base.WaitForIOPort port;

        /// <summary>
        /// Defines the polarity of the trigger input signal to release the queue.
        /// </summary>
        private Base.WaitForIOTriggerPolarity triggerPolarity;

        /// <summary>
        /// The number representing the time, in microseconds, to wait
        /// before releasing the queue.
        /// If its value is -1, then it will wait until
        /// the Board Input.
        /// </summary>
        private int waitTime;

        /// <summary>
        /// The number representing the time, in microseconds, to keep constantly
        /// the trigger signal in order to release the queue.
        /// </summary>
        private int debounceTime;
        #endregion

    }
}
