namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// Names of the profiles the application itself provides.
    /// </summary>
    internal static class ApplicationResources
    {
        /// <summary>
        /// The hatch profile the project optimisation's phase estimation provides, in the profile
        /// folder.
        /// </summary>
        internal const string HatchProjectOptimizationPhaseEstimatedHatchName = "PhaseEstimatedHatch.xml";
    }
}
