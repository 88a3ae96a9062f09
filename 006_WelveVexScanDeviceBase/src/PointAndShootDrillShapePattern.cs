using System.Collections.Generic;

namespace WelveVex.ScanDevice.Base
{
    public class PointAndShootDrillShapePattern: ControlledDrillPattern
    {
		#region Drill Pulse for Burst of Pulse

		/// <summary>
		/// Null until a burst pulse is added or a pulse-list constructor is used.
		/// </summary>
		private IList<DrillPulse> _drillPulseList; // new Pulse for Burst drill 
		#endregion
		/// <summary>
		/// Gets/sets the laser on time for the point and shoot pattern (milliseconds)
		/// </summary>
		[SmapiCppIncluded]
		public float LaserOnTime { get; set; }

		/// <summary>
		/// Gets the type of this drill pattern
		/// </summary>
		[SmapiCppIgnored]
		public override DrillPatternType PatternType => DrillPatternType.PointAndShoot;

		/// <summary>
		/// Gets/sets the laser paramters for this shape
		/// </summary>
        public override LaserParameters LaserParameters
        {
            get { return base.LaserParameters; }
            set { base.LaserParameters = value; }
        }

        public IList<DrillPulse> DrillPulseList
        {
            get { return _drillPulseList; }
            set { _drillPulseList = value; }
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        [SmapiCppIncluded]
        public PointAndShootDrillShapePattern()
        {
            _drillPulseList = null;
            UsePulseBurstMode = false;
        }

        [SmapiCppIncluded]
        public PointAndShootDrillShapePattern(float laserOnTime) : this()
        {
            LaserOnTime = laserOnTime;
            UsePulseBurstMode = false;
        }

        [SmapiCppIncluded]
        public PointAndShootDrillShapePattern(float laserOnTime, LaserParameters laserParameters): this()
        {
            this.LaserOnTime = laserOnTime;
            this.LaserParameters = laserParameters;
            UsePulseBurstMode = false;
        }

        /// <summary>
        /// This constructor does not chain to the default one; it starts burst mode with a single
        /// pulse.
        /// </summary>
        public PointAndShootDrillShapePattern(DrillPulse pulse)
        {
            _drillPulseList = new List<DrillPulse>();
            UsePulseBurstMode = true;
            AddDrillPulse(pulse);
        }

        public PointAndShootDrillShapePattern(IList<DrillPulse> pulseList)
        {
            UsePulseBurstMode = true;
            // The caller's list is stored without copying, so later changes to it show here.
            this._drillPulseList = pulseList;
        }

        public void AddDrillPulse(DrillPulse pulse)
        {
            if (_drillPulseList == null)
            {
                _drillPulseList = new List<DrillPulse>();
            }

            // After the null check above, the null-conditional here never skips the add.
            _drillPulseList?.Add(pulse);
        }

        public void DeleteDrillPulse(DrillPulse pulse)
        {
            // Does nothing while the list is null.
            _drillPulseList?.Remove(pulse);
        }

        public void ClearDrillPulse()
        { 
            _drillPulseList?.Clear(); 
        }

		/// <summary>
		/// Creates and populates a clone of this instance
		/// </summary>
		/// <returns>The cloned instance</returns>
		[SmapiCppIgnored]
		public override DrillPattern Clone()
        {
			// The clone gets its own copy of the pulse list and the same UsePulseBurstMode.
			// LaserParameters.Clone throws if the parameters
			// are null.
			return new PointAndShootDrillShapePattern()
			{
				LaserOnTime = this.LaserOnTime,
				LaserParameters = this.LaserParameters.Clone(),
				DrillPulseList = this.DrillPulseList == null ? null : new List<DrillPulse>(this.DrillPulseList),
				UsePulseBurstMode = this.UsePulseBurstMode
			};
        }

        public bool UsePulseBurstMode { get; set; }
	}
}
