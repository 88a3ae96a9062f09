using System;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The log-on data file is not one this computer wrote, or not a log-on data file at all.
    /// </summary>
    [Serializable]
    public class InvalidLogOnDataFoundException : Exception
    {
        public InvalidLogOnDataFoundException(string message)
            : base(message)
        {
        }
    }
}
