namespace Ixtador.Forms
{
    /// <summary>
    /// The hidden message reader (A.VH) under the name the camera files call it by.
    /// </summary>
    internal sealed class Language
    {
        private static readonly Language instance = new Language();

        internal static Language Instance()
        {
            return instance;
        }

        internal string TeldenoMessage(int offset)
        {
            return global::A.VH.A(offset);
        }
    }
}
