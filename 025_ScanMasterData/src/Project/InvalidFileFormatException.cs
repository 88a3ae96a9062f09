using System;

namespace ScanMaster.Data.Project
{
    /// <summary>
    /// Thrown when a file being read is not in the format expected, or is from a newer version.
    /// </summary>
    [Serializable]
    public class InvalidFileFormatException : Exception
    {
        public InvalidFileFormatException(string message) : base(message)
        {
        }
    }
}
