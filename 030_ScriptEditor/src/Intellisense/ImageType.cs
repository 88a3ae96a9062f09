#region Using Directives


#endregion

namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Image type used by the CodeCompletioView.
    /// </summary>
    public enum ImageType
    {
        /// <summary>
        /// IntellisenseDataBlock type.
        /// </summary>
        IntellisenseDataBlock = 0,

        /// <summary>ScanScriptLibrary type.</summary>
        ScanScriptLibrary = 1,


        /// <summary>ScanScriptFunction type.</summary>
        ScanScriptFunction = 2,

        /// <summary>ScanScriptProperty type.</summary>
        ScanScriptProperty = 3,

        /// <summary>ScanScriptEnum type.</summary>
        ScanScriptEnum = 4,

        /// <summary>ScanScriptDataType type.</summary>
        ScanScriptDataType = 5,

        /// <summary>ScanScriptKeyword type.</summary>
        ScanScriptKeyword = 6,

        /// <summary>ScanScriptClass type.</summary>
        ScanScriptClass = 7,

        /// <summary>ScanScriptObject type.</summary>
        ScanScriptObject = 8,

        /// <summary>ScanScriptVariable type.</summary>
        ScanScriptVariable = 9,

        /// <summary>ScanScriptDescription type.</summary>
        ScanScriptDescription = 10,

        /// <summary>ScanScriptErrorCode type.</summary>
        ScanScriptErrorCode = 11,

        /// <summary>ScanScriptFunctionOverload type.</summary>
        ScanScriptFunctionOverload = 12,

        /// <summary>ScanScriptFunctionParameters type.</summary>
        ScanScriptFunctionParameters = 13,
    }
}
