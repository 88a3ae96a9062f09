namespace Ixtador.Framework.DataStructures
{
    /// <summary>
    /// Number formats of the structures' text forms.
    /// </summary>
    internal static class DataFormats
    {
        /// <summary>
        /// A real number written so that it reads back to the same value.
        /// </summary>
        public const string RealNumberFormat = "R";
    }
}
