/*
 * Holds the mark, jump and delay times of one cycle as floats that start at zero, and reports
 * their sum on demand.
 */
namespace WelveVex.ScanDevice
{
    public class CycleTimeInfo
    {
        private float markTime = 0.0f;
        public float MarkTime
        {
            get {return markTime;}
            set { markTime = value; }
        }

        private float jumpTime = 0.0f;
        public float JumpTime
        {
            get { return jumpTime; }
            set { jumpTime = value; }
        }

        private float delayTime = 0.0f;
        public float DelayTime
        {
            get { return delayTime; }
            set { delayTime = value; }
        }

        public float TotalTime
        {
            // The total is recomputed on every read, so mark 1.5, jump 0.5 and delay 2 give 4.
            get { return delayTime + markTime + jumpTime; }
        }
    }
}
