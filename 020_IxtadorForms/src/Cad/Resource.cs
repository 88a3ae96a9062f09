namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// Texts of the canvas's length getting action: its value box's tooltip and validation
    /// message, the orthogonal option's menu item, and the receiver argument's name.
    /// </summary>
    internal static class Resource
    {
        internal static string Cad_Common_ActionReceiver => "actReceiver";

        internal static string Cad_Common_Orthogonal => "Orthogonal";

        internal static string Cad_Common_Orthogonal_Tooltip => "Keep the length along the horizontal or vertical direction";

        internal static string Editor_Cad_LengthGettingAction_ValidationFail => "The length is not valid.";

        internal static string Editor_Cad_LengthGettingAction_ValueCouldBeEdited => "The value can be edited";
    }
}
