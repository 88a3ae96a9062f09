namespace LorneLor.FTP
{
    /// <summary>
    /// One entry of a controller folder listing.
    /// </summary>
    public class FileItem
    {
        private string m_strFileTitle;
        private string m_strFilePath;
        private bool m_bIsDirectory;

        public FileItem(string strFileTitle, string strFilePath, bool bIsDirectory)
        {
            m_strFileTitle = strFileTitle;
            m_strFilePath = strFilePath;
            m_bIsDirectory = bIsDirectory;
        }

        /// <summary>Name of the entry inside its folder.</summary>
        public string FileTitle
        {
            get { return m_strFileTitle; }
        }

        /// <summary>Remote folder and name, joined with '/'.</summary>
        public string FilePath
        {
            get { return m_strFilePath; }
        }

        public bool IsDirectory
        {
            get { return m_bIsDirectory; }
        }
    }
}
