using System;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The object the first running copy serves over IPC remoting. A later copy sets its values
    /// through the proxy; the first copy's InstanceWatcher then hands them to its callback.
    /// </summary>
    internal class InstanceProxy : MarshalByRefObject
    {
        public static bool IsFirstInstance { get; set; }

        public static string[] CommandLineArgs { get; set; }

        public void SetCommandLineArgs(bool isFirstInstance, string[] commandLineArgs)
        {
            IsFirstInstance = isFirstInstance;
            CommandLineArgs = commandLineArgs;
        }
    }
}
