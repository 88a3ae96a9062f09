/*
 * Plain settings for a polygon scanning head with fixed defaults: scanning off, speed selection 0,
 * ten facets and preset speed lists.
 */
namespace WelveVex.ScanDevice.Base
{
	public class PolygonScanningHeadConfigurationData
	{
		[SmapiCppIncluded]
		public bool IsPolygonScanningEnabled { get; set; }

		[SmapiCppIncluded]
		public bool IsPolygonFileUsedInControlConfig { get; set; }

		[SmapiCppIncluded]
		public int DiscreteSpeedSelection { get; set; }

		[SmapiCppIncluded]
		public string DiscreteSpeedsInLinesPerSec { get; set; }

		[SmapiCppIncluded]
		public int NumFacets { get; set; }

		[SmapiCppIncluded]
		public float ScanFieldInDegrees { get; set; }

		[SmapiCppIncluded]
		public int SpeedControlMode { get; set; }

		[SmapiCppIncluded]
		public float VariableSpeedSetPoint { get; set; }

		[SmapiCppIncluded]
		public string VariableSpeedRange { get; set; }


		public PolygonScanningHeadConfigurationData()
		{
			this.IsPolygonScanningEnabled = false;
			this.IsPolygonFileUsedInControlConfig = false;
			this.DiscreteSpeedSelection = 0;
			// Speed lists and ranges are kept as comma-separated text, not parsed here.
			this.DiscreteSpeedsInLinesPerSec = "150,300,600,800";
			this.NumFacets = 10;
			this.ScanFieldInDegrees = 12.34f;
			this.SpeedControlMode = 0;
			this.VariableSpeedSetPoint = 100f;
			this.VariableSpeedRange = "100,1000";
		}
	}
}
