namespace Ixtador.Framework.Logging
{
    /// <summary>
    /// When a rolling log file starts a new file.
    /// </summary>
    public enum RollingMode
    {
        Once,
        Size,
        Daily,
        Monthly,
    }
}
