namespace ScanMasterDesigner.View
{
    /// <summary>
    /// Whether an IO status row shows an input or an output pin; only outputs can be switched.
    /// </summary>
    internal enum PinTypeEnum
    {
        DigitalIn,
        DigitalOut,
    }
}
