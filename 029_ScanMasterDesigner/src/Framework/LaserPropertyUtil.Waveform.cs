using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ScanMaster.Data.Laser;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Pulse waveform rules of the laser panel: a laser's waveforms are the
    /// entries of its settings' waveform to frequency map that hold a frequency.
    /// </summary>
    public static partial class LaserPropertyUtil
    {
        /// <summary>
        /// The waveforms the pulse waveform row allows (the row's limits, 0 to 16).
        /// </summary>
        public static IEnumerable<int> GetPulseWaveforms()
        {
            return Enumerable.Range(0, 17);
        }

        /// <summary>
        /// The laser's waveforms with their texts (waveform and frequency), in waveform order. The
        /// given list is kept unless it is null or a rebuild is asked for.
        /// </summary>
        public static List<KeyValuePair<int, string>> GetPulseWaveforms(List<KeyValuePair<int, string>> pulseWaveforms, LaserSettings laserSettings, bool rebuild)
        {
            if (pulseWaveforms != null && !rebuild)
            {
                return pulseWaveforms;
            }
            List<KeyValuePair<int, string>> result = new List<KeyValuePair<int, string>>();
            List<float?> map = laserSettings.Config.WaveformToFrequencyMap;
            for (int waveform = 0; map != null && waveform < map.Count; waveform++)
            {
                if (map[waveform].HasValue)
                {
                    result.Add(new KeyValuePair<int, string>(waveform, string.Format(CultureInfo.CurrentCulture, "{0} ({1})", waveform, map[waveform].Value)));
                }
            }
            return result;
        }

        /// <summary>
        /// The modulation frequency of the waveform; the laser's default frequency when the map
        /// holds none for it.
        /// </summary>
        public static float GetModulationFrequencyFromPulseWaveform(int pulseWaveform, LaserSettings laserSettings)
        {
            List<float?> map = laserSettings.Config.WaveformToFrequencyMap;
            if (map != null && pulseWaveform >= 0 && pulseWaveform < map.Count && map[pulseWaveform].HasValue)
            {
                return map[pulseWaveform].Value;
            }
            return (float)laserSettings.Config.Default.ModulationFrequencyDefault;
        }

        /// <summary>
        /// The pulse waveform of continuous wave mode: no pulse waveform (a laser parameter's
        /// starting value, and the value the frequency rule gives in that mode). Its frequency is
        /// the laser's default one.
        /// </summary>
        public const int ContinuousWavePulseWaveform = -1;

        /// <summary>
        /// The waveform a mode starts with: the continuous wave waveform in that mode, else the
        /// laser's first waveform (none for a laser without waveforms).
        /// </summary>
        public static int? GetDefaultPulseWaveform(bool continuousWaveMode, LaserSettings laserSettings)
        {
            if (continuousWaveMode)
            {
                return ContinuousWavePulseWaveform;
            }
            List<KeyValuePair<int, string>> waveforms = GetPulseWaveforms(null, laserSettings, true);
            return waveforms.Count == 0 ? null : waveforms[0].Key;
        }

        /// <summary>
        /// The waveform whose frequency is closest to the given one (the lowest waveform of equally
        /// close ones), for a frequency entered out of continuous wave mode; -1 in that mode or when
        /// the laser has no waveforms.
        /// </summary>
        public static int GetUpdatedPulseWaveform(bool continuousWaveMode, float modulationFrequency, LaserSettings laserSettings)
        {
            int result = -1;
            List<float?> map = laserSettings.Config.WaveformToFrequencyMap;
            if (continuousWaveMode || map == null)
            {
                return result;
            }
            float closest = float.MaxValue;
            for (int waveform = 0; waveform < map.Count; waveform++)
            {
                if (map[waveform].HasValue && Math.Abs(map[waveform].Value - modulationFrequency) < closest)
                {
                    closest = Math.Abs(map[waveform].Value - modulationFrequency);
                    result = waveform;
                }
            }
            return result;
        }

        /// <summary>
        /// The waveform a waveform becomes when the laser's settings changed: none while it is
        /// still one of the laser's waveforms or in continuous wave mode, else the laser's first
        /// waveform (none when the laser has no waveforms).
        /// </summary>
        public static int? GetUpdatedPulseWaveform(bool continuousWaveMode, int pulseWaveform, LaserSettings laserSettings)
        {
            List<float?> map = laserSettings.Config.WaveformToFrequencyMap;
            if (continuousWaveMode || (map != null && pulseWaveform >= 0 && pulseWaveform < map.Count && map[pulseWaveform].HasValue))
            {
                return null;
            }
            return GetDefaultPulseWaveform(false, laserSettings);
        }
    }
}
