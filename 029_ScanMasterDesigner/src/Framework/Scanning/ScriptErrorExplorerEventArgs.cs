/*
 * Carries a script location, a chunk name plus a line number, as event data. Both values are plain
 * settable properties with no checks.
 */
using System;

namespace ScanMasterDesigner.Framework.Scanning
{
    public class ScriptErrorExplorerEventArgs : EventArgs
    {
        private string _chunkName;

        private int _lineNumber;

        /// <summary>
        /// Leaves ChunkName null and LineNumber 0 until they are set.
        /// </summary>
        public ScriptErrorExplorerEventArgs()
        {
        }

        /// <summary>
        /// Goes through the property setters rather than the fields.
        /// </summary>
        public ScriptErrorExplorerEventArgs(string chunkName, int lineNumber)
        {
            this.ChunkName = chunkName;
            this.LineNumber = lineNumber;
        }

        /// <summary>
        /// Accepts any string, including null or empty.
        /// </summary>
        public string ChunkName
        {
            get
            {
                // Each accessor wraps its work in a try whose catch passes the exception to
                // Logger.LogAndRethrow, and the bare throw then rethrows it with its stack trace.
                try
                {
                    return _chunkName;
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _chunkName = value;
                }
                catch (Exception ex)
                {
                    ex.Data["this"] = this;
                    ex.Data["value"] = value;
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Accepts any int, including zero and negative values; nothing here fixes whether counting
        /// starts at 0 or 1.
        /// </summary>
        public int LineNumber
        {
            get
            {
                try
                {
                    return _lineNumber;
                }
                catch (Exception ex)
                {
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    _lineNumber = value;
                }
                catch (Exception ex)
                {
                    ex.Data["this"] = this;
                    ex.Data["value"] = value;
                    Logger.LogAndRethrow(ex, this);
                    throw;
                }
            }
        }
    }
}
