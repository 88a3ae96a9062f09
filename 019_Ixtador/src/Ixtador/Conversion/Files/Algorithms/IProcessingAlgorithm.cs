namespace Ixtador.Conversion.Files.Algorithms
{
    /// <summary>
    /// A step a file reader runs on the read document, before or after its own post-processing.
    /// </summary>
    public interface IProcessingAlgorithm
    {
        ProcessingType TypeOfProcess { get; set; }

        /// <summary>
        /// When set, later pre-processors of the same type are skipped once this one has run.
        /// </summary>
        bool IgnoreSameProcesses { get; }

        void InvokeProcessing();
    }
}
