using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Defines a cycle eventing class the cycle estimation data event arguments
    /// </summary>
    [SmapiCppIgnored]
    public class CycleTimeEstimationDataEventArgs:EventArgs
    {
        #region Private Data Members
        private double estimatedCycleTime;
        #endregion

        #region Public Properties

		/// <summary>
		///  This property gets the estimated cycle time value.
		/// </summary>
		public double EstimatedCycleTime
		{
			get
			{
				return estimatedCycleTime;
			}
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Instance of the CycleTimeEstimationDataEventArgs class created along with the cycle time parameter.
		/// </summary>
		/// <param name="cycleTime">
		/// A parameter containing the estimated complete file run - from job start to end - based on the current parameter settings, such as pen over difference, rate of acceleration etc.
		/// </param>
		public CycleTimeEstimationDataEventArgs(double cycleTime)
		{
			// The value is fixed at construction; the property is read-only.
			this.estimatedCycleTime = cycleTime;
		}
		#endregion
	}
}
