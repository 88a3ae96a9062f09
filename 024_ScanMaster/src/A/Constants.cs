namespace A
{
    /// <summary>
    /// The names, formats and values the scan document builder (ScanDocumentBuilder) writes into a document: its
    /// script chunks' names, the tags of the trace and align markscript, the simmer current code
    /// and the hardware profiles' script names. The prescript and postscript chunks carry the
    /// designer's reserved script names; the simmer sentinel is the project's default simmer
    /// current; the markscript template TraceAlignScriptResource takes the markscript's id, its
    /// tagged scripts and the marking count.
    /// </summary>
    internal static partial class Constants
    {
        internal const string PreScriptChunkName = "PreScriptD09BDCE5469BE39EB62DF7";

        internal const string PostScriptChunkName = "PostScriptD09BDCE545FD4a369BGF7";

        internal const string UserScriptChunkName = "UserScript";

        internal const string UserScriptChunkScript = "";

        internal const string TraceAlignPreScript = "";

        internal const string TraceAlignScriptResource = "ScanMaster.Resources.TraceAlignScript.txt";

        internal const string Markscript = "Markscript";

        internal const string LaserMarkScript = "LaserMarkScript";

        internal const string MarkinscriptReplace = "MarkinscriptReplace";

        /// <summary>
        /// {0} the markscript's id, {1} the script's index.
        /// </summary>
        internal const string ScriptPreTag = "//Pre_{0}_{1}";

        /// <summary>
        /// {0} the markscript's id, {1} the script's index, {2} the script's name.
        /// </summary>
        internal const string ScriptMarkCommentTag = "//Mark_{0}_{1} {2}";

        /// <summary>
        /// {0} the markscript's id, {1} the script's index, {2} the script.
        /// </summary>
        internal const string ScriptMarkTag = "//Script_{0}_{1}\r\n{2}";

        /// <summary>
        /// The project's simmer current that leaves the laser type's own in force.
        /// </summary>
        internal const float NoSimmerCurrent = -1.0f;

        internal const string LaserSimmerCodeScriptName = "LaserSimmerCode";

        /// <summary>
        /// {0} the simmer current in hundredths.
        /// </summary>
        internal const string SimmerCodeFormat = "SimmerCurrent = {0};";

        /// <summary>
        /// {0} the hardware profile's name, {1} its script's name.
        /// </summary>
        internal const string HardwareProfileComment = "{0}: {1}";

        internal const string HardwareProfileScriptDisabled = "Disabled";

        /// <summary>
        /// {0} the missing hardware profile's name.
        /// </summary>
        internal const string HardwareProfileScript = "// {0}";

        internal const float InchInMM = 25.4f;
    }
}
