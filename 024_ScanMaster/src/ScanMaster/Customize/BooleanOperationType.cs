using System;

namespace ScanMaster.Customize
{
    /// <summary>
    /// Boolean operation type
    /// </summary>
    public enum BooleanOperationType
    {
        /// <summary>
        /// Boolean shape operations; DifferenceAB subtracts B from A.
        /// </summary>
        Union, 
        Intersection, 
        DifferenceAB,
    }
}
