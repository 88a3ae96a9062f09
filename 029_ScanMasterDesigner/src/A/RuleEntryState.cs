namespace A
{
    /// <summary>
    /// The state of a rule entry, stored as a 32-bit int.
    /// </summary>
    internal enum RuleEntryState
    {
        Allow,
        Deny
    }
}
