using WelveVex.ScanDevice.Base;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Defines Time Estimation Data Event Handler.
	/// </summary>
	/// <param name="sender">The sender.</param>
	/// <param name="e">The <see cref="CycleTimeEstimationDataEventArgs"/>.</param>
	public delegate void TimeEstimationDataEventHandler(object sender, CycleTimeEstimationDataEventArgs e);
}
