using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using Ixtador.Framework.Logging;
using Ixtador.Framework.Security;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelveVex.ScanDevice.Base;
using Xunit;
using UnitType = Ixtador.Framework.UnitType;

namespace Tests.Ixtador
{
    public class LaserSettingsTests
    {
        private static string TempFile(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name);
        }

        [Fact]
        public void LaserRecipeJsonFileReadsBackWithItsProfileUnits()
        {
            var written = new LaserParameters { MarkingSpeed = 40f, JumpDelay = 250, RepeatCount = 3 };
            var profile = new JObject
            {
                ["name"] = "Cut",
                ["distance_unit_name"] = "inches",
                ["time_unit_name"] = "Seconds",
                ["material"] = "Steel",
                ["laser_properties"] = JObject.Parse(JsonConvert.SerializeObject(written)),
            };
            string path = TempFile("Cut.mpf");
            File.WriteAllText(path, "\n" + profile.ToString());

            LaserParameters read = LaserParameters.CreateLaserParameters(path);
            Assert.Equal(40f, read.MarkingSpeed);
            Assert.Equal(250, read.JumpDelay);
            Assert.Equal(3, read.RepeatCount);
            Assert.Equal("Cut", read.Name);
            Assert.Equal(DistanceUnit.Inches, read.DistanceUnit);
            Assert.Equal(TimeUnit.Seconds, read.TimeUnit);
            Assert.Equal("Steel", read.ProfileSettings.Material);

            Assert.Throws<FileNotFoundException>(() => LaserParameters.CreateLaserParameters(path + ".missing"));
        }

        [Fact]
        public void UnitChangesConvertTheValuesBeforeTheUnit()
        {
            var parameters = new LaserParameters { MarkingSpeed = 254f, JumpSpeed = 2540f, JumpDelay = 1500000 };
            parameters.SetDistanceUnit(DistanceUnit.Inches);
            Assert.Equal(10f, parameters.MarkingSpeed, 3);
            Assert.Equal(100f, parameters.JumpSpeed, 3);
            Assert.Equal(DistanceUnit.Inches, parameters.DistanceUnit);

            // Delays are whole numbers: 1.5 s becomes 1.
            parameters.SetTimeUnit(TimeUnit.Seconds);
            Assert.Equal(1, parameters.JumpDelay);

            parameters.SetDistanceUnit(DistanceUnit.Inches);
            Assert.Equal(10f, parameters.MarkingSpeed, 3);
        }

        [Fact]
        public void BinaryLaserParametersKeepNameAndUnits()
        {
            var parameters = new LaserParameters(DistanceUnit.Inches, AngleUnit.Degrees, TimeUnit.Seconds) { Name = "Mark Ä", PulseWaveform = 7 };
            var stream = new MemoryStream();
            parameters.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new LaserParameters();
            read.Deserialize(new BinaryReader(stream));
            Assert.Equal("Mark Ä", read.Name);
            Assert.Equal(7, read.PulseWaveform);
            Assert.Equal(DistanceUnit.Inches, read.DistanceUnit);
            Assert.Equal(AngleUnit.Degrees, read.AngleUnit);
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void ToolMappingJsonFileReadsBack()
        {
            var mapping = new LaserToolMapping { MappingFileName = "Drills", RecipeMapMode = LaserToolMapMode.LayerName };
            mapping.MappingData.Add("T1", new LaserToolMapDetails("Cut", "Fill"));
            string path = TempFile("Drills.lmf");
            File.WriteAllText(path, JsonConvert.SerializeObject(mapping, Formatting.Indented));

            LaserToolMapping read = LaserToolMapping.CreateLaserToolMapping(path);
            Assert.Equal("Drills", read.MappingFileName);
            Assert.Equal(LaserToolMapMode.LayerName, read.RecipeMapMode);
            Assert.Equal("Cut", read.MappingData["T1"].LaserRecipeName);
            Assert.Equal("Fill", read.MappingData["T1"].HatchRecipeName);

            // The older "map_details" form names only the laser recipe; empty entries are skipped.
            LaserToolMapping old = LaserToolMapping.CreateLaserToolMappingFromJsonString("{\"map_details\":{\"T2\":\"Mark\",\"T3\":\"\"}}");
            Assert.Equal("Mark", old.MappingData["T2"].LaserRecipeName);
            Assert.Equal(string.Empty, old.MappingData["T2"].HatchRecipeName);
            Assert.False(old.MappingData.ContainsKey("T3"));
        }

        [Fact]
        public void BarcodeHatchPatternsReadBackWhatTheyWrite()
        {
            var line = (LineBarcodeHatchPattern)BarcodeHatchPattern.CreateLineHatchPattern(0.05f, true, false);
            var circle = (DotCircleBarcodeHatchPattern)BarcodeHatchPattern.CreateDotCircleHatchPattern(0.2f, 12, 40);
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            line.Serialize(writer);
            circle.Serialize(writer);
            stream.Position = 0;

            var reader = new BinaryReader(stream);
            var readLine = new LineBarcodeHatchPattern();
            readLine.Deserialize(reader);
            var readCircle = new DotCircleBarcodeHatchPattern();
            readCircle.Deserialize(reader);
            Assert.Equal(0.05f, readLine.LineSpace);
            Assert.True(readLine.Vertical);
            Assert.False(readLine.Serpentine);
            Assert.Equal(0.2f, readCircle.CircleRadius);
            Assert.Equal(12, readCircle.DotsPerCircle);
            Assert.Equal(stream.Length, stream.Position);
        }

        [Fact]
        public void DotCircleBarcodeHatchPatternKeepsItsDotDuration()
        {
            var stream = new MemoryStream();
            BarcodeHatchPattern.CreateDotCircleHatchPattern(0.2f, 12, 40).Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new DotCircleBarcodeHatchPattern();
            read.Deserialize(new BinaryReader(stream));
            Assert.Equal(40, read.DotDuration);
        }

        [Fact]
        public void WobblePatternInARecipeReadsBackInItsUnit()
        {
            var wobble = new ConstantOverlapCircularWobblePattern(0.02f, 30f);
            wobble.SetDistanceUnits(UnitType.Inch);
            var stream = new MemoryStream();
            new LaserParameters { WobblePattern = wobble }.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new LaserParameters();
            read.Deserialize(new BinaryReader(stream));
            var readWobble = Assert.IsType<ConstantOverlapCircularWobblePattern>(read.WobblePattern);
            Assert.Equal(0.02f, readWobble.Thickness);
            Assert.Equal("Inch", readWobble.DistanceUnitName);
        }

        [Fact]
        public void CustomWobbleWithoutControlPointsIsWrittenWhole()
        {
            var x = new float[1024];
            x[5] = 0.25f;
            var stream = new MemoryStream();
            new LaserParameters { WobblePattern = new CustomWobblePattern(x, new float[1024], 2f, 3f) }.Serialize(new BinaryWriter(stream));
            stream.Position = 0;

            var read = new LaserParameters();
            read.Deserialize(new BinaryReader(stream));
            var readWobble = Assert.IsType<CustomWobblePattern>(read.WobblePattern);
            Assert.Equal(0.25f, readWobble.X[5]);
            Assert.Equal(3f, readWobble.YFrequency);
        }

        [Fact]
        public void CircularWobbleInCentimetresConvertsToMillimetres()
        {
            var wobble = new ConstantFluenceCircularWobblePattern(0.5f, 20f);
            wobble.SetDistanceUnits(UnitType.Centimeter);
            wobble.ConvertToUnits(UnitType.Millimeter);
            Assert.Equal(5f, wobble.Thickness, 4);
        }

        [Fact]
        public void ClonedBurstDrillPatternKeepsItsOwnPulses()
        {
            var pattern = new PointAndShootDrillShapePattern(new DrillPulse(1f, 2f, 3)) { LaserParameters = new LaserParameters() };
            var clone = (PointAndShootDrillShapePattern)pattern.Clone();
            clone.AddDrillPulse(new DrillPulse(4f, 5f, 6));

            Assert.True(clone.UsePulseBurstMode);
            Assert.Single(pattern.DrillPulseList);
            Assert.Equal(2, clone.DrillPulseList.Count);
        }

        [Fact]
        public void CopiedRasterRecipeKeepsItsOwnPixelModulation()
        {
            var source = new RasterParameters();
            source.PixelModulation.LeadIn = 2f;
            var copy = new RasterParameters();
            copy.Copy(source);
            Assert.Equal(2f, copy.PixelModulation.LeadIn);
            copy.PixelModulation.LeadIn = 3f;

            Assert.Equal(2f, source.PixelModulation.LeadIn);
        }
    }

    public class FrameworkLoggingTests
    {
        [Fact]
        public void LoggerWritesWhatTheFiltersLetThrough()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "log.txt");
            var listener = new FileLogListener { FileName = path, FlushImmediately = true };
            listener.Filters.Add(new MatchFilter { MatchMessage = true, StringToMatch = "secret", AcceptOnMatch = false });
            listener.Filters.Add(new AcceptAllFilter());
            LogManager.Listeners.Add(listener);
            try
            {
                ILogger logger = LogManager.GetLogger(typeof(FrameworkLoggingTests));
                Assert.Same(logger, LogManager.GetLogger("Tests.Ixtador.FrameworkLoggingTests"));
                logger.Log("Info", "laser {0} ready", 2);
                logger.Log("Info", "the SECRET key");
            }
            finally
            {
                LogManager.Shutdown();
            }

            string text = File.ReadAllText(path);
            Assert.Contains("Tests.Ixtador.FrameworkLoggingTests", text);
            Assert.Contains("laser 2 ready", text);
            Assert.DoesNotContain("SECRET", text);
        }

        [Fact]
        public void ConfigurationBuildsListenerFromXml()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            LogManager.LoadConfiguration(
                "<LoggingSection><listener type=\"Ixtador.Framework.Logging.FileLogListener\">" +
                "<FileName value=\"" + path + "\"/><FlushImmediately value=\"true\"/><FieldsToUpdate value=\"threadname\"/>" +
                "<filters><filter type=\"Ixtador.Framework.Logging.AcceptAllFilter\"/></filters>" +
                "</listener></LoggingSection>");
            try
            {
                LogManager.GetLogger("Config").Log("Warn", "from config");
            }
            finally
            {
                LogManager.Shutdown();
            }

            string text = File.ReadAllText(path);
            Assert.Contains("from config", text);
            Assert.Contains("Thread:", text);

            Assert.Throws<TypeLoadException>(() => LogManager.LoadConfiguration(
                "<LoggingSection><listener type=\"No.Such.Listener\"/></LoggingSection>"));
            var error = Assert.Throws<ConfigurationErrorsException>(() => LogManager.LoadConfiguration("<LoggingSection><listeners/></LoggingSection>"));
            Assert.Contains("instead of <listeners>", error.Message);
        }

        // Every flag of a space-separated list is set, and a filter's attributes set its
        // properties, leaving the next filter in the list in place.
        [Fact]
        public void ConfigurationReadsEveryFlagAndTheFilterAttributes()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
            LogManager.LoadConfiguration(
                "<LoggingSection><listener type=\"Ixtador.Framework.Logging.FileLogListener\">" +
                "<FileName value=\"" + path + "\"/><FlushImmediately value=\"true\"/><FieldsToUpdate value=\"StackTrace ThreadName\"/>" +
                "<filters><filter type=\"Ixtador.Framework.Logging.MatchFilter\" MatchMessage=\"true\" StringToMatch=\"secret\" AcceptOnMatch=\"false\"/>" +
                "<filter type=\"Ixtador.Framework.Logging.AcceptAllFilter\"/></filters>" +
                "</listener></LoggingSection>");
            try
            {
                LogManager.GetLogger("Config").Log("Warn", "the secret key");
                LogManager.GetLogger("Config").Log("Warn", "laser ready");
            }
            finally
            {
                LogManager.Shutdown();
            }

            string text = File.ReadAllText(path);
            Assert.Contains("laser ready", text);
            Assert.Contains("Thread:", text);
            Assert.DoesNotContain("secret", text);
        }
    }

    public class LicenceCheckTests
    {
        private class Parameters : ILicenseParameters
        {
            public string UserLicenseFile { get; set; }
            public string RsaPublicKeyXml { get { return "<RSAKeyValue/>"; } }
            public string HashContents { get { return "CPU|BIOS"; } }
        }

        [LicenseProvider(typeof(IxtadorLicenseProvider))]
        private class Licensed
        {
        }

        [Fact]
        public void LicenceCheckRefusesWithoutALicenceFile()
        {
            var parameters = new Parameters { UserLicenseFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dat") };
            Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(Licensed), parameters));
            Assert.Null(new IxtadorLicenseProvider().GetLicense(null, typeof(Licensed), parameters, false));
        }
    }
}
