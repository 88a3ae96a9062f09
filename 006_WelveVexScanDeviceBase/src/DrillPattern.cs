using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Base class of the patterns that a drill shape fires at each of its points.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public abstract class DrillPattern
    {
        protected DrillPattern()
        {
        }

        /// <summary>
        /// Indicates the type of drill pattern this object defines.
        /// </summary>
        [SmapiCppIgnored]
        public abstract DrillPatternType PatternType { get; }

        /// <summary>
        /// Creates a copy of this pattern.
        /// </summary>
        [SmapiCppIgnored]
        public abstract DrillPattern Clone();
    }
}
