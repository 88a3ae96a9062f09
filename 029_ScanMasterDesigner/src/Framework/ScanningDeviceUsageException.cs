/*
 * A serializable exception that carries only a caller-supplied message.
 */
using System;

namespace ScanMasterDesigner.Framework
{
    [Serializable]
    public class ScanningDeviceUsageException : Exception
    {
        public ScanningDeviceUsageException(string message)
            : base(message)
        { }
    }
}
