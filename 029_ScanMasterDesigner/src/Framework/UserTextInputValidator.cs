using System;
using System.Globalization;
using System.IO;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Checks and proposes the names users give to variables and entities.
    /// </summary>
    public static class UserTextInputValidator
    {
        /// <summary>
        /// The first of baseName, baseName1, baseName2... that isUnique accepts.
        /// </summary>
        public static string GenerateUniqueVariableName(string baseName, Func<string, bool> isUnique)
        {
            string name = baseName;
            for (int index = 1; !isUnique(name); index++)
            {
                name = baseName + index.ToString(CultureInfo.InvariantCulture);
            }

            return name;
        }

        /// <summary>
        /// A name can be a file name when it is not empty and holds no character a file name cannot
        /// have (of a path, its last part; the material library saves a profile under its full
        /// path); otherwise errorMessage says why.
        /// </summary>
        public static bool IsValidFileName(string name, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = "Enter a name.";
            }
            else if (name.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || Path.GetFileName(name).IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                errorMessage = string.Format("The name {0} holds a character a file name cannot have.", name);
            }
            return errorMessage.Length == 0;
        }

        /// <summary>
        /// A material library item (profile file or folder) is listed when its name, without the
        /// extension, can be a file name.
        /// </summary>
        public static bool IsValidLaserProfileName(string filePath)
        {
            string errorMessage;
            return IsValidFileName(Path.GetFileNameWithoutExtension(filePath), out errorMessage);
        }

        /// <summary>
        /// A variable name starts with a letter or an underscore and holds only letters, digits
        /// and underscores; otherwise errorMessage says why.
        /// </summary>
        public static bool IsValidVariableName(string name, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrEmpty(name))
            {
                errorMessage = "Enter a variable name.";
            }
            else if (!(char.IsLetter(name[0]) || name[0] == '_'))
            {
                errorMessage = string.Format("The variable name {0} must start with a letter or an underscore.", name);
            }
            else
            {
                foreach (char character in name)
                {
                    if (!(char.IsLetterOrDigit(character) || character == '_'))
                    {
                        errorMessage = string.Format("The variable name {0} may hold only letters, digits and underscores.", name);
                        break;
                    }
                }
            }
            return errorMessage.Length == 0;
        }

        /// <summary>
        /// A shape or layer name must hold more than blanks; entityName names the kind of entity
        /// in errorMessage.
        /// </summary>
        public static bool IsValidShapeOrLayerEntityName(string name, string entityName, out string errorMessage)
        {
            errorMessage = string.Empty;
            if (string.IsNullOrWhiteSpace(name))
            {
                errorMessage = string.Format("Enter a name for the {0}.", entityName);
            }
            return errorMessage.Length == 0;
        }

        /// <summary>
        /// The text made a valid variable name: its characters other than letters, digits and
        /// underscores become underscores, and one that does not start with a letter or an
        /// underscore gets an underscore before it.
        /// </summary>
        public static string GenerateValidVariableName(string text)
        {
            System.Text.StringBuilder name = new System.Text.StringBuilder();
            foreach (char character in text ?? string.Empty)
            {
                name.Append(char.IsLetterOrDigit(character) ? character : '_');
            }
            if (name.Length == 0 || !(char.IsLetter(name[0]) || name[0] == '_'))
            {
                name.Insert(0, '_');
            }
            return name.ToString();
        }

        /// <summary>
        /// A script function name follows the rule of a variable name (it starts with a letter or
        /// an underscore and holds only letters, digits and underscores); otherwise errorMessage
        /// says why.
        /// </summary>
        public static bool IsValidFunctionName(string name, out string errorMessage)
        {
            bool valid = IsValidVariableName(name, out errorMessage);
            if (!valid)
            {
                errorMessage = errorMessage.Replace("variable name", "function name");
            }
            return valid;
        }
    }
}
