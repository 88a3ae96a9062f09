namespace WelveVex.ScanDevice.LightningII.Job
{
    /// <summary>
    /// Represents a streamed vector image with its id and data
    /// </summary>
    internal class StreamedVectorImage
    {
        public int Id
        {
            get;
            set;
        }

        public byte[] StreamedData
        {
            get;
            set;
        }

        public StreamedVectorImage(int id, byte[] streamedData)
        {
            Id = id;
            StreamedData = streamedData;
        }
    }
}
