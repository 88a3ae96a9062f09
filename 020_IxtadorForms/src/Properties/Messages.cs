namespace Ixtador.Forms.Properties
{
    /// <summary>
    /// Hidden strings that the actions name by their offset; each reads through A.VH.
    /// </summary>
    internal static class Messages
    {
        internal static string _3394 => global::A.VH.A(3394);

        internal static string _3484 => global::A.VH.A(3484);

        internal static string _14074 => global::A.VH.A(14074);

        internal static string _14097 => global::A.VH.A(14097);

        internal static string _27359 => global::A.VH.A(27359);

        internal static string _27424 => global::A.VH.A(27424);

        internal static string _31656 => global::A.VH.A(31656);

        internal static string _31728 => global::A.VH.A(31728);

        internal static string _32117 => global::A.VH.A(32117);
    }
}
