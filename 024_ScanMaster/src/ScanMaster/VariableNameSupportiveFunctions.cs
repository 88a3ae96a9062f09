/*
 * Checks whether a proposed variable name can be accepted, first for its format through
 * UserTextInputValidator and then for uniqueness. Uniqueness is tested, ignoring case, against the
 * context's variable names and the scan project's laser variable keys.
 */
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using System;
using A;

namespace ScanMaster
{
    public static class VariableNameSupportiveFunctions
    {
        /// <summary>
        /// Returns true when the name can be used; errorMessage is cleared first and set only on
        /// failure. Example: original "Serial" and new "SERIAL" is found as used but equals the
        /// original, so it passes.
        /// </summary>
        internal static bool IsValidNewVariableName(string variableName, string originalName, IScanProjectContext document
                                                , ref string errorMessage)
        {
            errorMessage = string.Empty;
            string strTemp = string.Empty;
            if (!UserTextInputValidator.IsValidVariableName(variableName, out strTemp))
            {
                errorMessage = strTemp;
                return false;
            }

            if (IsVariableNameUsed(variableName, document))
            {
                // With a null or empty originalName, any match counts as a conflict.
                if (!string.IsNullOrEmpty(originalName) &&
                      string.Compare(originalName, variableName, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
                errorMessage = MJJ.ErrorMsg_FormBarcode_VariableNameAlreadyUsed;
                return false;
            }
            return true;
        }


        internal static bool IsVariableNameUsed(string variableName, IScanProjectContext document)
        {
            // A null document has nothing to clash with, so the name counts as unused.
            if (document != null)
            {
                foreach (string strVar in document.VariableNames)
                {
                    if (string.Compare(variableName, strVar, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return true;
                    }
                }

                foreach (string strVal in document.ScanProject.LaserVariables.Keys)
                {
                    if (string.Compare(variableName, strVal, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
