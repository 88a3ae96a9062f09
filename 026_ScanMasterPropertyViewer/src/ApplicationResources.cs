namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Names of the profiles the application itself provides.
    /// </summary>
    internal static class ApplicationResources
    {
        /// <summary>
        /// The hatch profile the project optimisation's phase estimation provides, in the profile
        /// folder (the code does not give its name: this one is made from the member's).
        /// </summary>
        internal const string HatchProjectOptimizationPhaseEstimatedHatchName = "PhaseEstimatedHatch.xml";
    }
}
