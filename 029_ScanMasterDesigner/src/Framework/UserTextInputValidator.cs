using System;
using System.Globalization;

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
    }
}
