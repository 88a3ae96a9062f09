/*
 * Holds one row of the mapping editor: an inclusive waveform index range and the modulation
 * frequency shared by every index in it. The editor builds these rows from its map, and the add
 * and edit dialogs are seeded from them.
 */
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Laser
{
    public class PulseWaveformMappingVM : PropertyStoreViewModelBase
    {
		#region Fields

		private PulseWaveformMappingEditorVM _waveformMappingEditorVM;

		#endregion //Fields
		#region Constructors
		
		/// <summary>
		/// When from equals to, the range is stored with a null upper bound. The editor treats a
		/// null upper bound as the single index From; so (7,7,f) becomes From 7 with To null.
		/// </summary>
		public PulseWaveformMappingVM(int pulseWaveformFromValue, int? pulseWaveformToValue, float? modulationFrequency, PulseWaveformMappingEditorVM waveformMappingEditorVM)
		{
			this.PulseWaveFormFromValue = pulseWaveformFromValue;
			this.PulseWaveFormToValue = pulseWaveformToValue;

			if (pulseWaveformToValue.HasValue)
			{
				if ( pulseWaveformFromValue == pulseWaveformToValue.Value )
				{
					this.PulseWaveFormToValue = null;
				}
			}

			this.ModulationFrequency = modulationFrequency;
			this._waveformMappingEditorVM = waveformMappingEditorVM;
		}

		#endregion //Constructors

    #region Properties

		public float? ModulationFrequency { get; set; }

		public int PulseWaveFormFromValue { get; set; }

		public int? PulseWaveFormToValue { get; set; }

		#endregion //Properties
	}
}
