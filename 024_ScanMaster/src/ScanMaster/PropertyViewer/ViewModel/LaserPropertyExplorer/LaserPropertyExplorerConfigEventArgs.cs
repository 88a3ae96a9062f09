using System;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// Event args holding info about the success or failure of handling a new laser config.
    /// </summary>
    internal class LaserPropertyExplorerConfigEventArgs : EventArgs
    {
        #region Attributes

        /// <summary>
        /// Success and Error are stored independently; the constructor does not check that a
        /// failure carries an error.
        /// </summary>
        private bool _Success;
        private Exception _Error;

        #endregion Attributes

        #region c'tor
        /// <summary>
        /// The arguments are stored as passed in; err may be null, and it is not checked against
        /// success.
        /// </summary>
        public LaserPropertyExplorerConfigEventArgs(bool success, Exception err)
        {
            this._Success = success;
            this._Error = err;
        }
        #endregion c'tor

        #region Properties

        /// <summary>
        /// True if no problems occurred while handling the laser config.
        /// </summary>
        public bool Success { get { return this._Success; } }

        /// <summary>
        /// The error occurred processing the laser config.
        /// </summary>
        public Exception Error { get { return this._Error; } }
        #endregion Properties
    }
}
