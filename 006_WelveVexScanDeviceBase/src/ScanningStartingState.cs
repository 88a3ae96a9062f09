/*
 * COM-visible starting state that holds a single flag, ResetLaserOn, and writes it to and reads it
 * from a binary stream.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class ScanningStartingState
    {
        private bool resetLaserOn;
        [SmapiCppIncluded]
        public bool ResetLaserOn
        {
            get
            {
                return resetLaserOn;
            }
            set
            {
                resetLaserOn = value;
            }
        }
        
        public ScanningStartingState()
        {
        }

        [SmapiCppIgnored]
        public void Serialize(BinaryWriter writer)
        {
            // The flag is written as one bool, and Deserialize reads exactly one bool back. The
            // two calls must therefore meet at the same position in the stream.
            writer.Write(resetLaserOn);
        }

        [SmapiCppIgnored]
        public void Deserialize(BinaryReader reader)
        {
            resetLaserOn = reader.ReadBoolean();
        }
    }
}
