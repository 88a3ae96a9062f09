using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Concrete Class of ScanShape
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class WritePortShape : ScanShape
    {
        #region public properties

        /// <summary>
        /// The type of Scan Shape, same value as the name of the class.
        /// </summary>
        [Base.SmapiCppIgnoredAttribute]
        public override ScanShapeType ShapeType { get { return ScanShapeType.WritePort; } }

        /// <summary>
        /// Writing to a port that is not set as an output throws during marking, not here.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public WritePort Port
        {
            get { return port; }
            set { port = value; }
        }

        /// <summary>
        /// The value written to the port, passed on unchecked.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// The default shape name is set only in this constructor. The parameterised one leaves it
        /// unset.
        /// </summary>
        public WritePortShape()
            : base()
        {
            (this as IScanShape).ShapeName = "Write Port";
        }

        /// <summary>
        /// No ShapeName is assigned here, unlike in the default constructor.
        /// </summary>
        public WritePortShape(WritePort port, int value)
            : base()
        {
            this.port = port;
            this.value = value;
        }
        #endregion

        #region methods

        /// <summary>
        /// Copy is expected to reach CopyShape, which fills in the port and value.
        /// </summary>
        [Base.SmapiCppIncludedAttribute]
        public override ScanShape Clone()
        {
            WritePortShape newWritePortShape = new WritePortShape();
            newWritePortShape.Copy(this);
            return newWritePortShape;
        }

        [Base.SmapiCppIncludedAttribute]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // Throws InvalidCastException if the source is not a WritePortShape.
            WritePortShape newWritePortShape = (WritePortShape)sourceShape;
            this.port = newWritePortShape.Port;
            this.value = newWritePortShape.Value;
        }
        #endregion

        #region Private/Protected member variable

        /// <summary>
        /// Port number to write on. If the direction of the port
        /// is not defined as Output, an exception will be thrown
        /// during marking.
        /// </summary>
        private WritePort port;

        /// <summary>
        /// Digital value to be written on the port.
        /// </summary>
        private int value;
        #endregion
    }
}
