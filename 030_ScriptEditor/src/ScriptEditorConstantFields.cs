/*
 * Holds string constants shared across the script editor: labels for images and variable kinds,
 * plus the lowercase control and block keywords of the script language.
 */
#region Using Directives
#endregion
namespace ScriptEditor
{
    internal static class ScriptEditorConstantFields
    {
        #region FieldDeclarations

        public const string Images = "Images";
        public const string VectorImage = "Vector Image";
        /// <summary>
        /// These three variable labels end in a space, so any text appended to them stays separated
        /// from the label.
        /// </summary>
        public const string CanvesVariable = "Canvas Variable ";
        public const string GlobalVariable = "Global Variable ";
        public const string LocalVariable = "Local Variable ";
        public const string TableVariable = "Table";
        /// <summary>
        /// Keyword values are exact lowercase text, so changing their case or spelling changes any
        /// comparison made against them.
        /// </summary>
        public const string NameIf = "if";
        public const string NameElse = "else";
        public const string NameElseIf = "elseif";
        public const string NameFor = "for";
        public const string NameWhile = "while";
        public const string NameRepeat = "repeat";
        public const string NameFunction = "function";
        public const string NameEnd = "end";
        public const string NameUntil = "until";
        public const string NameLocal = "local";
        #endregion
    }
}
