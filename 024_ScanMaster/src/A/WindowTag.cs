namespace A
{
    /// <summary>
    /// Tag of a window the session or the undo target manager shows (ShowWindow).
    /// </summary>
    internal enum WindowTag
    {
    }
}
