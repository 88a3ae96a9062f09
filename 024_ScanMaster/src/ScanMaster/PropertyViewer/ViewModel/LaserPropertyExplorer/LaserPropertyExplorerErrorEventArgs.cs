using System;
using System.Collections.Generic;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    /// <summary>
    /// Event args holding info about an error occurred during processing laser configuration and displaying it in the explorer UI.
    /// </summary>
    internal class LaserPropertyExplorerErrorEventArgs : EventArgs
    {
        #region Attributes

        /// <summary>
        /// Kept as passed in; the dictionary itself is not copied, so the caller can still change
        /// its contents.
        /// </summary>
        private Dictionary<string, string> _Configuration;
        private Exception _Error;

        #endregion Attributes

        #region c'tor
        /// <summary>
        /// Neither argument is checked, so both Configuration and Error may be null.
        /// </summary>
        internal LaserPropertyExplorerErrorEventArgs(Dictionary<string,string> config, Exception err)
        {
            this._Configuration = config;
            this._Error = err;
        }
        #endregion c'tor

        #region Properties

        /// <summary>
        /// The laser configuration (list of params and their values).
        /// </summary>
        public Dictionary<string, string> Configuration { get { return this._Configuration; } }

        /// <summary>
        /// The error occurred during processing.
        /// </summary>
        public Exception Error { get { return this._Error; } }
        #endregion Properties
    }
}
