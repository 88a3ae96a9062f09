using System.Collections.Generic;

namespace ScanMasterDesigner.Framework.Scanning
{
    /// <summary>
    ///     Event argument for use with Output window find text events.
    /// </summary>
    public class OutputWindowFindTextEventArgs : System.EventArgs
    {
        /// <summary>
        /// Holds the caller's list itself; changes made through Data by any handler are seen by the
        /// raiser and by other handlers.
        /// </summary>
        private List<object> m_data;
        
        /// <summary>
        ///     Creates the event arguments with the given data.
        /// </summary>
        public OutputWindowFindTextEventArgs(List<object> data)
        {
            // A null list is accepted as is; handlers must allow Data to be null.
            Data = data;
        }

        /// <summary>
        ///     Data collection carried by the find text event.
        /// </summary>
        public List<object> Data
        {
            get
            {
                return m_data;
            }
            set
            {
                m_data = value;
            }
        }
    }
}
