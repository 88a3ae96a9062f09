namespace Ixtador.Conversion.Files.Writers.Svi
{
    /// <summary>
    /// How much an SVI writer writes: every vector, or only the internal basic shapes.
    /// </summary>
    public enum FileWritingLevel
    {
        AllVectors,
        InternalBasic
    }

    /// <summary>
    /// Settings of the SVI writer: the file description and the writing level.
    /// </summary>
    public sealed class SviWriterSetting : WriterSetting
    {
        private string description;
        private FileWritingLevel levelOfFileWriting;

        public SviWriterSetting() : base()
        {
        }

        public string FileDescription
        {
            get { return description; }
            set { description = value; }
        }

        public FileWritingLevel LevelOfFileWriting
        {
            get { return levelOfFileWriting; }
            set { levelOfFileWriting = value; }
        }
    }
}
