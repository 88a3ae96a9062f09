namespace ScanMasterDesigner
{
    public partial class App
    {
        /// <summary>
        /// Unhandled exceptions of the application domain, the WinForms threads and this dispatcher
        /// go to the error reporter.
        /// </summary>
        private static void RegisterGlobalExceptionHandlers()
        {
            A.CBL.AttachExceptionHandler();
        }
    }
}
