/*
 * Stores three integers and an AGJ value, then writes them in binary with kind first and first,
 * second, third after it.
 */
namespace WelveVex.ScanDevice.EC1000
{
    internal class DeviceRecord
    {
        private int first;
        private int second;
        private int third;
        private AGJ kind;
        public DeviceRecord(int first, int second, int third, AGJ kind)
        {
            this.first = first;
            this.second = second;
            this.third = third;
            this.kind = kind;
        }
        /// <summary>
        /// Writes four ints, 16 bytes in all, so a reader must take kind before the three values.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, System.Version version)
        {
            writer.Write((int)kind);
            writer.Write(first);
            writer.Write(second);
            writer.Write(third);
        }
    }
}
