namespace Ixtador.Conversion.Files.Readers.Gcm
{
    /// <summary>
    /// An include of a GCM file, identified by the tag that caused it (its number and alpha, 0 when
    /// the include is in the window table).
    /// </summary>
    internal abstract class IncludeItem
    {
        private int tagNumber;
        private string tagAlpha;
        private IncludeType includeType;

        protected IncludeItem()
        {
        }

        public int TagNumber
        {
            get { return tagNumber; }
            set { tagNumber = value; }
        }

        public string TagAlpha
        {
            get { return tagAlpha; }
            set { tagAlpha = value; }
        }

        public IncludeType IncludeType
        {
            get { return includeType; }
            set { includeType = value; }
        }
    }
}
