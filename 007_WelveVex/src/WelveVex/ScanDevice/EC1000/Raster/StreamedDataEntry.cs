/*
 * Pairs an integer id with a block of streamed bytes; both can be reassigned, and the array is
 * held by reference, not copied.
 */
namespace WelveVex.ScanDevice.EC1000.Raster {
    internal class StreamedDataEntry {
        private int id;

        private byte[] streamedData;

        public StreamedDataEntry(int id, byte[] streamedData) {
            Id = id;
            StreamedData = streamedData;
        }

        public int Id {
            get => id;
            set => id = value;
        }

        public byte[] StreamedData {
            get => streamedData;
            set => streamedData = value;
        }
    }
}
