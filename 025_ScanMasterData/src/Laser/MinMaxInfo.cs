using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using System.Reflection;

namespace ScanMaster.Data.Laser
{
	/// <summary>
	/// structure containing the max and min values for a laser's properties
	/// </summary>
	[Obfuscation(Feature = "renaming", ApplyToMembers = true)]
	public class MinMaxInfo
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public MinMaxInfo()
		{
			maxFrequency = 10000; // 10 kHz, no need to drive the laser hotter!
			maxPower = 100; // 100W, also no need to drive the laser hotter.
			maxDutyCycle = 100; // 100%
			// Only the maximums get defaults; every minimum stays at the float default of zero.
			pulseWidthMax = 65535;
		}

		/// <summary>
		/// Set the frequency max and min values
		/// </summary>
		public float FrequencyMin
		{
			get { return minFrequency; }
			set { minFrequency = value; }
		}

		/// <summary>
		/// Set the frequency max and min values
		/// </summary>
		public float FrequencyMax
		{
			get { return maxFrequency; }
			set { maxFrequency = value; }
		}

		/// <summary>
		/// Set the power max and min values
		/// </summary>
		public float PowerMin
		{
			get { return minPower; }
			set { minPower = value; }
		}

		/// <summary>
		/// Set the power max and min values
		/// </summary>
		public float PowerMax
		{
			get { return maxPower; }
			set { maxPower = value; }
		}

		/// <summary>
		/// Set the duty cycle max and min values
		/// </summary>
		public float DutyCycleMin
		{
			get { return minDutyCycle; }
			set { minDutyCycle = value; }
		}

		/// <summary>
		/// Set the duty cycle max and min values
		/// </summary>
		public float DutyCycleMax
		{
			get { return maxDutyCycle; }
			set { maxDutyCycle = value; }
		}

		/// <summary>
		/// Set the pulse width max and min values
		/// </summary>
		public float PulseWidthMin
		{
			get { return pulseWidthMin; }
			set { pulseWidthMin = value; }
		}

		/// <summary>
		/// Set the pulse width max and min values
		/// </summary>
		public float PulseWidthMax
		{
			get { return pulseWidthMax; }
			set { pulseWidthMax = value; }
		}

		/// <summary>
		/// Make a deep copy.
		/// </summary>
		/// <returns></returns>
		public MinMaxInfo Clone()
		{
			// Every member is a float, so copying the eight properties gives an independent copy
			// with no shared state.
			return new MinMaxInfo()
			{
				FrequencyMin = FrequencyMin,
				FrequencyMax = FrequencyMax,
				PowerMin = PowerMin,
				PowerMax = PowerMax,
				DutyCycleMin = DutyCycleMin,
				DutyCycleMax = DutyCycleMax,
				PulseWidthMin = PulseWidthMin,
				PulseWidthMax = PulseWidthMax
			};
		}

		/// <summary>
		/// Tests the laser default values and ranges for equality.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A null or non-MinMaxInfo argument fails the cast and compares unequal. GetHashCode
			// is not overridden alongside this.
			MinMaxInfo laserDefaults = obj as MinMaxInfo;

			if (laserDefaults == null)
			{
				return false;
			}

			// Compares with exact float equality, so values that differ only by rounding are
			// unequal.
			return (laserDefaults.FrequencyMin == FrequencyMin
				&& laserDefaults.FrequencyMax == FrequencyMax
				&& laserDefaults.PowerMin == PowerMin
				&& laserDefaults.PowerMax == PowerMax
				&& laserDefaults.DutyCycleMin == DutyCycleMin
				&& laserDefaults.DutyCycleMax == DutyCycleMax
				&& laserDefaults.PulseWidthMin == PulseWidthMin
				&& laserDefaults.PulseWidthMax == PulseWidthMax);
		}

		/// <summary>
		/// Nothing enforces min &lt;= max; callers may set any combination.
		/// </summary>
		private float minFrequency;
		private float maxFrequency;
		private float minPower;
		private float maxPower;
		private float minDutyCycle;
		private float maxDutyCycle;
		private float pulseWidthMin;
		private float pulseWidthMax;
	}
}
