namespace Ixtador.Conversion.Files.Misc
{
    /// <summary>
    /// The writer that raises a custom commands event, so that a handler can add commands in that
    /// writer's own language.
    /// </summary>
    public enum FileWriterType
    {
        Cmd,
        GCode
    }
}
