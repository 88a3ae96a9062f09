using System;

namespace ScanMasterDesigner
{
    /// <summary>
    /// Handed to the first running copy when a later copy starts: whether this is the first copy
    /// and the later copy's command line.
    /// </summary>
    internal class InstanceCallbackEventArgs : EventArgs
    {
        internal InstanceCallbackEventArgs(bool isFirstInstance, string[] commandLineArgs)
        {
            IsFirstInstance = isFirstInstance;
            CommandLineArgs = commandLineArgs;
        }

        public bool IsFirstInstance { get; private set; }

        public string[] CommandLineArgs { get; private set; }
    }
}
