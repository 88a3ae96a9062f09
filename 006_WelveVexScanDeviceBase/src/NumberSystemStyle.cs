using System;


namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies all possible number system. 
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true)]
    public enum NumberSystemStyle
    {
        /// <summary>
        /// Using decimal system to convert.
        /// </summary>
        [ScriptField("NumberSystem.Decimal")]
        [SmapiCppIncluded]
        Decimal,

        /// <summary>
        /// Using hexadecimal lower system to convert.
        /// </summary>
        [ScriptField("NumberSystem.HexadecimalLower")]
        [SmapiCppIncluded]
        Hexadecimal_Lowercase,

        /// <summary>
        /// Using hexadecimal upper system to convert.
        /// </summary>
        [ScriptField("NumberSystem.HexadecimalUpper")]
        [SmapiCppIncluded]
        Hexadecimal_Uppercase
    }
}
