namespace A
{
    /// <summary>
    /// Tag of a window the session or the undo target manager shows (ShowWindow). No tag value is
    /// named in these files.
    /// </summary>
    internal enum BAJ
    {
    }
}
