/*
 * Represents a delay step that carries only an integer Time and no geometry. Clone makes a new
 * DelayShape and passes this one to the inherited Copy, and CopyShape transfers just Time.
 */
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.ScanInterface;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class DelayShape : ScanShape
    {
        [SmapiCppIgnored]
        public override ScanShapeType ShapeType
        {
            get { return ScanShapeType.Delay; }
        }

        public DelayShape() : base()
        {
            ((IScanShape)this).ShapeName = "Delay";
        }

        /// <summary>
        /// Time has no range check, so zero or negative values are kept as given.
        /// </summary>
        private int time;
        [SmapiCppIncluded]
        public int Time
        {
            get { return time; }
            set { time = value; }
        }

        [SmapiCppIncluded]
        public override ScanShape Clone()
        {
            DelayShape returnShape = new DelayShape();
            returnShape.Copy(this);
            return returnShape;
        }

        [SmapiCppIncluded]
        protected override void CopyShape(ScanShape sourceShape)
        {
            // The cast throws InvalidCastException when the source is not a DelayShape.
            DelayShape source = (DelayShape)sourceShape;

            //Copy all parameters
            Time = source.Time;
        }
    }
}
