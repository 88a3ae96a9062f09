namespace LorneLor.CommonLib.ConstantValues
{
    /// <summary>Text constants of the log lines.</summary>
    public static class Constants
    {
        public const string LF = "\n";
    }
}
