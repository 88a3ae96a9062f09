/*
 * Carries one file path, set at construction and exposed read-only through FilePath, to the
 * auto-save file events.
 */
using System;

namespace ScanMasterDesigner
{
    public class AutoSaveFileEventArgs : EventArgs
    {
        private string _fileName;

        public AutoSaveFileEventArgs(string fileName)
        {
            _fileName = fileName;
        }

        public string FilePath
        {
            get
            {
                return _fileName;
            }
        }
    }
}
