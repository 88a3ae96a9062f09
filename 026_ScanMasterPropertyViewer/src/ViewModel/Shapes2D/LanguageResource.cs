namespace ScanMaster.PropertyViewer.ViewModel.Shapes2D
{
    /// <summary>
    /// Texts of the layer rename dialog and its undo step.
    /// </summary>
    internal static class LanguageResource
    {
        internal static string PropertyViewer_EnterNewName
        {
            get { return "Enter a new name"; }
        }

        internal static string Entity_Name
        {
            get { return "Name"; }
        }

        internal static string Entity_Layer
        {
            get { return "layer"; }
        }

        /// <summary>
        /// {0} is the name asked for.
        /// </summary>
        internal static string ErroMsg_LayerNameAlreadyExist
        {
            get { return "A layer named {0} already exists."; }
        }

        internal static string UndoRedoToken_Layer2DVM_LayerRename
        {
            get { return "Rename layer"; }
        }
    }
}
