using ScanMasterDesigner.Framework;

namespace HelpViewer
{
    /// <summary>
    /// The type of command that can be bound in the RibbonUIModel.
    /// </summary>
    internal enum ProjectUICommand
    {
        /// <summary>
        /// Copy
        /// </summary>
        Copy,
    }
}
