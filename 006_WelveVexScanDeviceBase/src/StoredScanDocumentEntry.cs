using System.Runtime.InteropServices;


namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// This structure is used to represent information stored on a scanhead's memory card. It contains the name of the scan document stored on the scanhead memory card and its location.
	/// Represents a COM visible class for the scan document stored.
    /// </summary>
    [ComVisible(true)]
	[ClassInterface (ClassInterfaceType.AutoDual)]
    public class StoredScanDocumentEntry
    {
        /// <summary>
        /// Initializes a new instance of the StoredScanDocumentEntry class.
        /// </summary>
        public StoredScanDocumentEntry()
        {
        }

        /// <summary>
        /// Instance of the StoredScanDocumentEntry class created. Also initializes the fileName and storageLocation.
        /// </summary>
        /// <param name="fileName">
        /// The FileName parameter is the name of the scan document stored on the scanhead. This name will be unique for all entries in a call of ScanDevice.RetrieveStoredScanDocumentList.
        /// </param>
        /// <param name="storageLocation">
        /// The storageLocation parameter is the location of the memory card that holds the scan document.
        /// </param>
        public StoredScanDocumentEntry(string fileName, StorageLocation storageLocation)
        {
            // No checks are made here; a null file name is stored as given.
            this.storageLocation = storageLocation;
            this.fileName = fileName;
        }

        string fileName;

        /// <summary>
        /// A property that gets or sets the value of the fileName.
        /// </summary>
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        StorageLocation storageLocation;

        /// <summary>
        /// A property that gets or sets the storage location of the memory card that holds the scan document.
        /// </summary>
        public StorageLocation StorageLocation
        {
            get { return storageLocation; }
            set { storageLocation = value; }
        }
    }
}
