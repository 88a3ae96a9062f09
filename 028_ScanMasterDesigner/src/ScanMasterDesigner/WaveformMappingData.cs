/*
 * Pairs a waveform number with a frequency and the LaserSettingVM that owns it, and builds display
 * text from the frequency when it is asked for.
 */
namespace ScanMasterDesigner
{
    public class WaveformMappingData
    {
        public WaveformMappingData(int waveform, float frequency, LaserSettingVM parentViewModel)
        {
            this.ParentViewModel = parentViewModel;
            this.Frequency = frequency;
            this.Waveform = waveform;
        }

        private int waveform;
        public int Waveform
        {
            get { return waveform; }
            set { waveform = value; }
        }
        
        public string WaveformTofrequencyText
        {
            // Rebuilt from Frequency on every read, so it always shows the current value.
            get
            {
                string strFreq;
                float realFreq = Frequency;
                // The number format comes from A.CAL.A, and the result is placed between two other
                // strings taken from that same call.
                strFreq = realFreq.ToString(global::A.CAL.A(5203));
                return global::A.CAL.A(6077) + strFreq + global::A.CAL.A(6080);
            }
        }

        public float Frequency
        {
            get;
            set;
        }

        public LaserSettingVM ParentViewModel
        {
            get; set;
        }

    }
}
