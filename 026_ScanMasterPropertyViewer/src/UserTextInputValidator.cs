using System.IO;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Checks names the user types before they are used.
    /// </summary>
    public static class UserTextInputValidator
    {
        /// <summary>
        /// A name can be a file name when it is not empty and holds no character a file name cannot
        /// have; otherwise errorMessage says why.
        /// </summary>
        public static bool IsValidFileName(string name, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = "Enter a name.";
            }
            else if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                errorMessage = string.Format("The name {0} holds a character a file name cannot have.", name);
            }
            return errorMessage.Length == 0;
        }
    }
}
