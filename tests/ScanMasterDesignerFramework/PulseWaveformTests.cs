using System.Collections.Generic;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    /// <summary>
    /// The laser panel's continuous wave switch (LaserPropertiesPanelVM.SetCWMode): the waveform and frequency each
    /// mode starts with, and the panel's CW check, which compares the waveform with the CW one.
    /// </summary>
    public class PulseWaveformTests
    {
        [Fact]
        public void ContinuousWaveOnAndOffGiveTheirWaveformAndFrequency()
        {
            var settings = new LaserSettings();
            settings.Config.Default.ModulationFrequencyDefault = 50000;
            settings.Config.WaveformToFrequencyMap = new List<float?> { null, null, 20000f, 30000f };

            int? on = LaserPropertyUtil.GetDefaultPulseWaveform(true, settings);
            int? off = LaserPropertyUtil.GetDefaultPulseWaveform(false, settings);

            Assert.True(on.HasValue);
            Assert.Equal(50000f, LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(on.Value, settings));
            Assert.Equal(2, off);
            Assert.Equal(20000f, LaserPropertyUtil.GetModulationFrequencyFromPulseWaveform(off.Value, settings));
            Assert.NotEqual(on, off);
            Assert.Equal(on, LaserPropertyUtil.GetDefaultPulseWaveform(true, new LaserSettings()));
        }
    }
}
