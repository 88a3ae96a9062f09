using System.Collections.Generic;
using System.IO;
using System.Xml;
using Ixtador.Framework.Serialize;

namespace ScanMaster.Data.Laser
{
    /// <summary>
    /// The settings of one laser type: which laser it is, and its configuration (the ranges of its
    /// properties among them).
    /// </summary>
    public class LaserSettings
    {
        public LaserSettings()
        {
            this.Laser = new LaserIdentity();
            this.Config = new LaserConfiguration();
        }

        public LaserIdentity Laser { get; set; }

        public LaserConfiguration Config { get; set; }

        /// <summary>
        /// Writes these settings to the file as XML, in the form the laser type files are read.
        /// </summary>
        public void Serialize(string path)
        {
            using (XmlTextWriter writer = new XmlTextWriter(path, null))
            {
                writer.Formatting = Formatting.Indented;
                FastXmlSerializer.Serialize<LaserSettings>(writer, this);
            }
        }

        /// <summary>
        /// Reads the settings of a laser type file written by Serialize.
        /// </summary>
        public static LaserSettings Deserialize(string path)
        {
            using (XmlTextReader reader = new XmlTextReader(File.OpenText(path)))
            {
                reader.XmlResolver = null;
                return FastXmlSerializer.Deserialize<LaserSettings>(reader);
            }
        }

        /// <summary>
        /// Names the laser type.
        /// </summary>
        public class LaserIdentity
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// The laser type's configuration.
        /// </summary>
        public class LaserConfiguration
        {
            public LaserConfiguration()
            {
                this.MinMax = new MinMaxInfo();
                this.Default = new DefaultValues();
                this.Display = new DisplayOptions();
            }

            /// <summary>
            /// The values a new laser property starts with.
            /// </summary>
            public DefaultValues Default { get; set; }

            /// <summary>
            /// Which laser controls are shown, and how the modulation is shown.
            /// </summary>
            public DisplayOptions Display { get; set; }

            /// <summary>
            /// The smallest and largest value of each laser property.
            /// </summary>
            public MinMaxInfo MinMax { get; set; }

            /// <summary>
            /// The laser's power is its first duty cycle: the two are set together.
            /// </summary>
            public bool PowerDependsOnDutyCycle { get; set; }

            /// <summary>
            /// The modulation frequency of each pulse waveform, indexed by waveform; null where the
            /// laser has no such waveform.
            /// </summary>
            public List<float?> WaveformToFrequencyMap { get; set; } = new List<float?>();
        }

        public class DefaultValues
        {
            public double DutyCycleDefault { get; set; }

            public double ModulationFrequencyDefault { get; set; }

            /// <summary>
            /// The simmer current a marking starts with (a project's own overrides it).
            /// </summary>
            public float SimmerCurrentDefault { get; set; }

            /// <summary>
            /// The laser power a test fire starts with.
            /// </summary>
            public double PowerDefault { get; set; }

            /// <summary>
            /// The pulse waveform the laser starts with (the continuous wave one in that mode).
            /// </summary>
            public int PulseWaveformDefault { get; set; }

            /// <summary>
            /// The laser starts in continuous wave mode.
            /// </summary>
            public bool CWModeDefault { get; set; }
        }

        public class DisplayOptions
        {
            public bool ShowAsFrequencyAndDutyCycle { get; set; }

            public bool DutyCycleOneVisibility { get; set; }

            public bool DutyCycleTwoVisibility { get; set; }

            public bool CWModeVisibility { get; set; }

            public bool TraditionalModeControlsVisibility { get; set; }

            public bool PulseWaveformVisibility { get; set; }

            public bool ShowMaxRadialErrorAndBreakAngle { get; set; }

            public bool ShowVelocityCompensation { get; set; }
        }
    }
}
