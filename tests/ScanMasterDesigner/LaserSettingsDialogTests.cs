using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Ixtador.Forms.Wpf.Controls;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Laser;
using Xunit;

namespace Tests.ScanMasterDesigner
{
    // Laser properties: the laser settings dialog of the laser preference page
    // (LaserSettingsViewModel) edits each laser type through its LaserSettingVM and writes it
    // back to its laser file; the per-laser editor's waveform, frequency and limit rules.
    public class LaserSettingsDialogTests
    {
        [Fact]
        public void TheSelectedLaserTypesEditsReachItsFileAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "LaserSettingsDialogTests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Write(folder, "alpha.lsr", Settings("Alpha", 4000, null));
                LaserSettings beta = Settings("Beta", 20, new List<float?> { null, 2000f });
                beta.Config.Default.PowerDefault = 10;
                Write(folder, "beta.lsr", beta);
                File.WriteAllText(Path.Combine(folder, "junk.lsr"), "not a laser file");
                var dialog = new LaserSettingsViewModel(new Collection<string> { "Beta" }, new Unit(UnitType.Millimeter), 10, false);

                dialog.InitializeViewModel(folder, "Beta", 200);
                LaserSettingVM selected = dialog.SelectedLaserSettingsVM;
                selected.Power = 40;
                selected.ModulationFrequency = 30;
                selected.LaserName = "Gamma";
                dialog.CommitChangesCommand.Execute(null);

                Assert.Equal(new[] { "Alpha", "Gamma" }, dialog.LaserSettingsList.Select(l => l.LaserName));
                Assert.True(dialog.LaserNameAlreadyTaken("Alpha"));
                Assert.False(dialog.LaserNameAlreadyTaken("Gamma"));
                LaserSettings read = LaserSettings.Deserialize(Path.Combine(folder, "beta.lsr"));
                Assert.Equal("Gamma", read.Laser.Name);
                Assert.Equal(40, read.Config.Default.PowerDefault);
                Assert.Equal(30, read.Config.Default.ModulationFrequencyDefault);
                Assert.Equal(new float?[] { null, 2000f }, read.Config.WaveformToFrequencyMap);
                Assert.Equal("Alpha", LaserSettings.Deserialize(Path.Combine(folder, "alpha.lsr")).Laser.Name);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void AFrequencyPicksTheNearestMappedWaveformOnlyWithReverseMapping()
        {
            LaserSettingVM reverse = Editor(Settings("Fiber", 4000, new List<float?> { null, 2000f, null, 5000f }), true);
            LaserSettingVM plain = Editor(Settings("Fiber", 4000, new List<float?> { null, 2000f, null, 5000f }), false);

            Assert.Equal(new[] { 1, 3 }, reverse.PulseWaveformValues.Select(m => m.Waveform));
            Assert.Equal(3, reverse.PulseWaveform);
            reverse.ModulationFrequency = 2600;
            plain.ModulationFrequency = 2600;
            Assert.Equal(1, reverse.PulseWaveform);
            Assert.Equal(2600f, reverse.ModulationFrequency);
            Assert.Equal(3, plain.PulseWaveform);

            reverse.PulseWaveformMappingData = reverse.PulseWaveformValues[1];
            Assert.Equal(3, reverse.PulseWaveform);
            Assert.Equal(5000f, reverse.ModulationFrequency);
        }

        [Fact]
        public void ContinuousWaveModeTakesItsWaveformAndGivesTheSelectionBack()
        {
            LaserSettings settings = Settings("Fiber", 3000, new List<float?> { null, 2000f, 3000f });
            settings.Config.Display.CWModeVisibility = true;
            LaserSettingVM editor = Editor(settings, false);

            editor.CWModeChecked = true;
            Assert.Equal(LaserPropertyUtil.ContinuousWavePulseWaveform, editor.PulseWaveform);
            Assert.Null(editor.PulseWaveformMappingData);
            Assert.False(editor.IsPulseWaveformEnable);
            Assert.Equal(3000f, editor.ModulationFrequency);

            editor.CWModeChecked = false;
            Assert.Equal(2, editor.PulseWaveform);
            Assert.Equal(2, editor.PulseWaveformMappingData.Waveform);
            Assert.Equal(string.Empty, editor.CWModePulseWaveform);
        }

        [Fact]
        public void DeletingAMappedRangeUnmapsEachOfItsWaveforms()
        {
            var mapping = new PulseWaveformMappingEditorVM(new List<float?> { 5f, 5f, null, 7f });

            Assert.Equal(new[] { "0-1:5", "3-:7" }, mapping.WaveformMappingVMList.Select(Range));
            mapping.DeleteMappingCommand.Execute(null);

            Assert.Equal(new[] { "3-:7" }, mapping.WaveformMappingVMList.Select(Range));
            Assert.Equal(new float?[] { null, null, null, 7f }, mapping.WaveformToFrequencyMapList.Take(4));
            Assert.Equal(4096, mapping.WaveformToFrequencyMapList.Count);
            Assert.Equal(3, mapping.SelectedMappingVM.PulseWaveFormFromValue);
        }

        [Fact]
        public void LimitsAcceptedByTheirValidatorsClearTheRangeError()
        {
            LaserSettings settings = Settings("Fiber", 20, null);
            settings.Config.MinMax.FrequencyMin = 500;
            settings.Config.MinMax.FrequencyMax = 100;
            LaserSettingVM editor = Editor(settings, false);
            Assert.NotEqual(string.Empty, editor.FrequencyMinMaxError);

            var maximum = new InputValidationArgs<float> { Value = 600 };
            editor.CustomFrequencyMaxValidationCommand(maximum);
            var empty = new InputValidationArgs<float>();
            editor.CustomPowerMinValidationCommand(empty);

            Assert.True(maximum.IsValid);
            Assert.Equal(600, settings.Config.MinMax.FrequencyMax);
            Assert.Equal(string.Empty, editor.FrequencyMinMaxError);
            Assert.True(empty.IsValid);
            Assert.Equal(0, editor.PowerMin);
        }

        [Fact]
        public void APulseWidthSetsTheDutyCycleAndAPowerTiedToItFollows()
        {
            LaserSettings settings = Settings("Fiber", 20, null);
            settings.Config.Default.PowerDefault = 60;
            LaserSettingVM editor = Editor(settings, false);

            editor.IsPowerDependsOnDutyCycle = true;
            Assert.Equal(60f, editor.DutyCycle);
            editor.PulseWidth = 0.01f;

            Assert.Equal(0.05f, editor.PulsePeriod, 5);
            Assert.Equal(20f, editor.DutyCycle, 3);
            Assert.Equal(20f, editor.Power, 3);
        }

        private static LaserSettings Settings(string name, double frequency, List<float?> waveformToFrequencyMap)
        {
            var settings = new LaserSettings();
            settings.Laser.Name = name;
            settings.Config.Default.ModulationFrequencyDefault = frequency;
            if (waveformToFrequencyMap != null)
            {
                settings.Config.WaveformToFrequencyMap = waveformToFrequencyMap;
                settings.Config.Display.PulseWaveformVisibility = true;
            }
            return settings;
        }

        private static LaserSettingVM Editor(LaserSettings settings, bool reverseMapping)
        {
            return new LaserSettingVM(200, reverseMapping) { LaserSettings = settings };
        }

        private static void Write(string folder, string file, LaserSettings settings)
        {
            settings.Serialize(Path.Combine(folder, file));
        }

        private static string Range(PulseWaveformMappingVM range)
        {
            return range.PulseWaveFormFromValue + "-" + range.PulseWaveFormToValue + ":" + range.ModulationFrequency;
        }
    }
}
