/*
 * Holds the laser settings for a shape edit: a common parameter set, a list of current parameter
 * sets, an override flag, a flag for checking parent parameters and an optional scan image. The
 * constructor creates the common set and an empty list. Both flags start false, and ScanImage
 * stays null until it is assigned.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice.Base;

namespace A
{
	internal class ShapeLaserInfo
	{
		private bool overrideLaserProperties;

		private LaserParameters commonLaserProperties;

		private IList<LaserParameters> currentLaserPropertyList;

		private bool canCheckForParentLaserProperties;

		private ScanImageInfo scanImage;

		public ShapeLaserInfo()
		{
			this.commonLaserProperties = new LaserParameters();
			this.currentLaserPropertyList = new List<LaserParameters>();
		}

		public bool OverrideLaserProperties
		{
			get
			{
				return this.overrideLaserProperties;
			}
			set
			{
				this.overrideLaserProperties = value;
			}
		}

		public LaserParameters CommonLaserProperties
		{
			get
			{
				return this.commonLaserProperties;
			}
			set
			{
				this.commonLaserProperties = value;
			}
		}

		public IList<LaserParameters> CurrentLaserPropertyList
		{
			get
			{
				return this.currentLaserPropertyList;
			}
			set
			{
				this.currentLaserPropertyList = value;
			}
		}

		public bool CanCheckForParentLaserProperties
		{
			get
			{
				return this.canCheckForParentLaserProperties;
			}
			set
			{
				this.canCheckForParentLaserProperties = value;
			}
		}

		public ScanImageInfo ScanImage
		{
			get
			{
				return this.scanImage;
			}
			set
			{
				this.scanImage = value;
			}
		}
	}
}
