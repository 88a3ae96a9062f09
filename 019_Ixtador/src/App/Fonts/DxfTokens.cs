/*
 * Groups token strings as internal constants so that code in the assembly compares against one
 * shared spelling instead of repeating the literals; the class holds no state or behavior beyond
 * these constants.
 */
namespace App.Fonts
{
    /// <summary>
    /// データID
    /// </summary>
    internal sealed class DxfTokens
    {
        internal const string AcadVersion = "$ACADVER";
        internal const string Block = "BLOCK";
        internal const string EndBlock = "ENDBLK";
        internal const string EndSection = "ENDSEC";
        internal const string EndTable = "ENDTAB";
        internal const string InsUnits = "$INSUNITS";
        internal const string SeqEnd = "SEQEND";
        internal const string Vertex = "VERTEX";
        internal const string Zero = "0";
    }
}
