namespace WelveVex.ScanDevice.EC1000;

/// <summary>
/// Provides the energy profile of a pixel
/// </summary>
internal interface IPixelEnergyProfiler
{
    /// <summary>
    /// Profile of the pixel's energy distribution as a bar graph.
    /// </summary>
    BarGraphEnergyProfile BarEnergyProfile { get; }

    /// <summary>
    /// Whether edits made in the data grid are taken over into the profile.
    /// </summary>
    bool AcceptDataGridChanges { get; set; }
}
