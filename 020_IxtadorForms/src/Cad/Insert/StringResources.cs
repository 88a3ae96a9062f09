namespace Ixtador.Forms.Cad.Insert
{
    /// <summary>
    /// Texts of the image inserting action: its file dialog, prompts, undo step name and error
    /// messages.
    /// </summary>
    internal static class StringResources
    {
        internal const string cse_Action_EventArgsCanNotBeNull = "The event arguments cannot be null.";

        internal const string cse_Action_ReceiverCanNotBeNull = "The action receiver cannot be null.";

        internal const string cst_Action_Insert_Image = "Insert Image";

        /// <summary>
        /// The extensions IsValidExtension accepts.
        /// </summary>
        internal const string cst_Action_Insert_Image_Filter = "Image files|*.bmp;*.gif;*.exif;*.jpg;*.jpeg;*.jpe;*.png;*.tiff;*.tif;*.sp";

        internal const string cst_Action_Insert_Image_InvalidFile = "The selected file is not a supported image.";

        internal const string cst_Action_Point_FirstCorner = "Pick the first corner";

        internal const string cst_Action_Point_OppositeCorner = "Pick the opposite corner";

        internal const string cst_Add = "Add";

        internal const string cst_IXTADOR_508 = "The image file could not be read.";

        internal const string cst_IXTADOR_512 = "The bitmap file header is not valid.";
    }
}
