#region Using Directives

using System;

#endregion

namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Provider type of the code completion data.
    /// </summary>
    public enum CodeCompletionDataProviderType
    {
        /// <summary>IntellisenseDataBlock </summary>
        IntellisenseDataBlock = 0,

        /// <summary>Namespace </summary>
        Namespace = 1,

        /// <summary>Class </summary>
        Class = 2,

        /// <summary>Function </summary>
        Function = 3,

        /// <summary>Property </summary>
        Property = 4,

        /// <summary>DataType </summary>
        DataType = 5,

        /// <summary>Enum </summary>
        Enum = 6,

        /// <summary>Keyword </summary>
        Keyword = 7,

        /// <summary>Object </summary>
        Object = 8,

        /// <summary>Variable </summary>
        Variable = 9
    }
}
