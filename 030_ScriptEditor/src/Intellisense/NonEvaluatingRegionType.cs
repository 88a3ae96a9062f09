#region Using Directives

using System;

#endregion

namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// This regionType is a type of none-evaluating regionType like String or Comment.
    /// </summary>
    internal enum NonEvaluatingRegionType
    {
        /// <summary>A string inside the quotation marks</summary>
        StringSegment,

        /// <summary>A comment inside with comment signs</summary>
        CommentSegment,
    }
}
