namespace ScriptEditor.Intellisense
{
    /// <summary>
    /// Tells where generated code goes: in the global scope or the local one.
    /// </summary>
    public enum Scope
    {
        /// <summary>
        /// This code should be placed in the global scope.
        /// </summary>
        Global,

        /// <summary>
        /// This code should be placed in the local scope.
        /// </summary>
        Local
    }
}
