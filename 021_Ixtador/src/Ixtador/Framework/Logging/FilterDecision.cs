namespace Ixtador.Framework.Logging
{
    /// <summary>
    /// The decision of a log filter.
    /// </summary>
    public enum FilterDecision
    {
        Neutral,
        Accept,
        Reject,
    }
}
