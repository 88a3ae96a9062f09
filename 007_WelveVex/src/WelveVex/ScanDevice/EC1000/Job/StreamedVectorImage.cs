/*
 * Holds an integer id together with a byte array of streamed data, both settable after
 * construction.
 */
namespace WelveVex.ScanDevice.EC1000.Job
{
    internal class StreamedVectorImage
    {
        public int Id { get; set; }
        public byte[] StreamedData { get; set; }
        public StreamedVectorImage(int id, byte[] streamedData)
        {
            this.Id = id;
            StreamedData = streamedData;
        }
    }
}
