namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// Gives the menu showing pattern for not applicable scaling modes.
    /// </summary>
    public enum NotApplicableMenuShowingStateInScaling
    {
        /// <summary>
        /// Chooses whether scaling menu items that do not apply are disabled or hidden.
        /// </summary>
        Disable,
        Hide
    }
}
