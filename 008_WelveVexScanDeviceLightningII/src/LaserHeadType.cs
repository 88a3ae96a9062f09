namespace WelveVex.ScanDevice.LightningII
{
    /// <summary>The laser head kinds of a laser configuration; a new configuration starts at Default.</summary>
    internal enum LaserHeadType
    {
        Default
    }

    /// <summary>A sync domain's controller state, as the LightningII engine reports it.</summary>
    public enum ControllerStatus
    {
    }
}
