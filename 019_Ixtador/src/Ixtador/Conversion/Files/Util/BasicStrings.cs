namespace Ixtador.Conversion.Files.Util
{
    /// <summary>
    /// Plain strings the writers put between values.
    /// </summary>
    internal static class BasicStrings
    {
        internal const string CommaAndSpace = ", ";
        internal const string ZeroString = "0";
        internal const string EmptyString = "";
    }
}
