namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Specifies the sub type of a circular wobble.
    /// </summary>
    public enum CircularWobbleSubType
    {
        /// <summary>
        /// Keeps the fluence constant.
        /// </summary>
        ConstantFluence = 0,
        /// <summary>
        /// Keeps the overlap constant.
        /// </summary>
        ConstantOverlap = 1,
        /// <summary>
        /// Keeps the period constant.
        /// </summary>
        ConstantPeriod = 2,
    }
}
