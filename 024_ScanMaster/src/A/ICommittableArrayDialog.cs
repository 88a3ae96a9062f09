namespace A
{
    /// <summary>
    /// An array dialog whose OK is allowed or refused by the array view model it hosts (RectangularArrayPageVM/CEK):
    /// the view model sets CanCommitChanges from its error state.
    /// </summary>
    internal interface ICommittableArrayDialog
    {
        bool CanCommitChanges { get; set; }
    }
}
