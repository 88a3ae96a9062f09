namespace A
{
    /// <summary>
    /// View model of one opened scan project: its editors (images, models, scripts, wizards,
    /// automation steps, marking processes) and the state the editors share.
    /// </summary>
    internal class QPJ
    {
    }
}
