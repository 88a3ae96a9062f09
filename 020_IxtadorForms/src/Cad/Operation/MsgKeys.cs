namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Keys of the breaking action's texts; the canvas turns each into its text through its
    /// LocalizeString event and shows the key itself when nothing answers.
    /// </summary>
    internal static class MsgKeys
    {
        internal const string seletcConnect = "seletcConnect";
        internal const string Str_Edit_Entity_Breaking = "Str_Edit_Entity_Breaking";
        internal const string Str_Entity_Handling = "Str_Entity_Handling";
        internal const string Str_Entity_SelectBreakingPoint = "Str_Entity_SelectBreakingPoint";
    }
}
