using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Ixtador.Forms.Cad;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using StringExtensions = ScanMasterDesigner.Framework.Extensions.StringExtensions;
using ApplicationFolders = WelveVex.ScanDevice.Base.ApplicationFolders;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    // Preferences: the shared preferences are written to and read from the preference
    // files in the application and user folders; the files there before a test are put back after.
    public class ApplicationPreferenceTests : IDisposable
    {
        private readonly string[] files =
        {
            Path.Combine(ApplicationFolders.ApplicationPreferencesFolder, "ApplicationPreferences.xml"),
            Path.Combine(ApplicationFolders.UserPreferencesFolder, "UserPreferences.xml"),
            Path.Combine(ApplicationFolders.UserPreferencesFolder, "OperatorUserPreferences.xml"),
        };

        private readonly Dictionary<string, byte[]> saved = new Dictionary<string, byte[]>();

        public ApplicationPreferenceTests()
        {
            foreach (string file in files)
            {
                if (File.Exists(file))
                {
                    saved[file] = File.ReadAllBytes(file);
                    File.Delete(file);
                }
            }
        }

        public void Dispose()
        {
            foreach (string file in files)
            {
                File.Delete(file);
                if (saved.ContainsKey(file))
                {
                    File.WriteAllBytes(file, saved[file]);
                }
            }
        }

        // Load reads the three files in order (application, user, operator; a later file wins)
        // in the form the writers give them: plain values, the application unit, the marking
        // group, the canvas preferences and the reopen list. (Save itself stops here at the
        // tiling preferences, whose defaults and element names are this part's hidden constants.)
        [Fact]
        public void LoadReadsThePreferenceFilesInTheirOrder()
        {
            File.WriteAllText(files[0], "<ApplicationPreferences><PreferredLaserType>Fiber 20W</PreferredLaserType><ScriptAssistantPort>6001</ScriptAssistantPort>"
                + "<PreferenceUnit><PrefixSystem>Inch</PrefixSystem><CustomUnitName>Inch</CustomUnitName><CustomUnitsPerInch>1</CustomUnitsPerInch></PreferenceUnit>"
                + "<MarkingPreference><XFactor>2.5</XFactor><DryRunCount>4</DryRunCount></MarkingPreference><ScriptEditorFont>Courier New</ScriptEditorFont></ApplicationPreferences>");
            File.WriteAllText(files[1], "<ApplicationPreferences><ScriptEditorFont>Consolas</ScriptEditorFont><EditorPreferences><TwoDCanvasPreferences><NudgeDistanceInMMMode>2.5</NudgeDistanceInMMMode></TwoDCanvasPreferences></EditorPreferences>"
                + "<ReopenItemList><ReopenItem><FilePath>/tmp/a.lsj</FilePath></ReopenItem></ReopenItemList></ApplicationPreferences>");
            File.WriteAllText(files[2], "<ApplicationPreferences><ScriptEditorFont>Arial</ScriptEditorFont></ApplicationPreferences>");
            ApplicationPreference preference = ApplicationPreference.Instance;
            preference.Load();

            Assert.Equal("Fiber 20W", preference.PreferredLaserType);
            Assert.Equal(6001, preference.ScriptAssistantPort);
            Assert.Equal(1f, preference.ApplicationDefaultUnit.CustomUnitsPerInch);
            Assert.Equal("Inch", preference.ApplicationDefaultUnit.UnitName);
            Assert.Same(preference.ApplicationDefaultUnit, ApplicationInformation.ApplicationDefaultUnit);
            Assert.Equal(2.5f, preference.XFactor);
            Assert.Equal(4, preference.DryRunCount);
            Assert.Equal("Arial", preference.ScriptEditorFont);
            Assert.Equal(2.5f, preference.TwoDCanvasPreferences.NudgeDistanceInMMMode);
            Assert.Equal("/tmp/a.lsj", Assert.Single(preference.ReopenItemList).FilePath);
        }

        // The script editor (030) and the preference screens (028) follow a setting through the
        // change event, by the setting's name.
        [Fact]
        public void AChangedSettingIsReportedByItsName()
        {
            var changes = new List<ApplicationPreferenceChangedEventArgs>();
            EventHandler<ApplicationPreferenceChangedEventArgs> handler = (sender, e) => changes.Add(e);
            ApplicationPreference.Instance.ApplicationPreferenceChanged += handler;
            try
            {
                ApplicationPreference.Instance.ScriptEditorFontSize = 14f;
                ApplicationPreference.Instance.ApplicationDefaultUnit = Unit.Inches;
            }
            finally
            {
                ApplicationPreference.Instance.ApplicationPreferenceChanged -= handler;
            }

            Assert.Equal(new[] { nameof(ApplicationPreference.ScriptEditorFontSize), ApplicationPreference.ApplicationDefaultUnitPropertyName }, changes.ConvertAll(e => e.ChangedPropertyName));
            Assert.Equal(14f, changes[0].ChangedProperty);
        }

        // A file that is not XML is skipped and leaves the script assistant on its default port;
        // a malformed value stops the load there, with the settings before it applied.
        [Fact]
        public void ADamagedPreferenceFileFallsBackOrStopsAtTheBadValue()
        {
            ApplicationPreference preference = ApplicationPreference.Instance;
            preference.ScriptAssistantPort = 6200;
            preference.PreferredLaserType = "CO2";
            File.WriteAllText(files[0], "<ApplicationPreferences><PreferredLaserType>Fiber");
            preference.Load();
            Assert.Equal(5000, preference.ScriptAssistantPort);
            Assert.Equal("CO2", preference.PreferredLaserType);

            File.WriteAllText(files[0], "<ApplicationPreferences><PreferredLaserType>Fiber</PreferredLaserType><AutoSaveInterval>ten</AutoSaveInterval><LoggedUserName>anna</LoggedUserName></ApplicationPreferences>");
            preference.LoggedUserName = string.Empty;
            Assert.Throws<FormatException>(() => preference.Load());
            Assert.Equal("Fiber", preference.PreferredLaserType);
            Assert.Equal(string.Empty, preference.LoggedUserName);
        }

        // The number boxes show the preference's count of decimal places after a decimal point.
        [Fact]
        public void TheNumberBoxFormatShowsTheDecimalPlaces()
        {
            Assert.Equal("#,0", StringExtensions.GenerateNumericTextBoxTextFormat(0));
            Assert.Equal("#,0.000", StringExtensions.GenerateNumericTextBoxTextFormat(3));
        }

        // The beam reaches 32768 bits from the centre: at 100 bits per millimetre that is 327.68 mm,
        // stored times 1000 as the value boxes' maximum, the same length as in inch mode.
        [Fact]
        public void TheValueBoxesMaximumInMillimetresIsTheBeamReach()
        {
            // (Its constructor makes WPF colours, which Mono does not load.)
            var environment = (CanvasEnvironmentVariables)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CanvasEnvironmentVariables));
            var canvas = (ICanvas)new CanvasOf(environment).GetTransparentProxy();
            CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(canvas, 100f, 100f, new Unit(UnitType.Millimeter));
            Assert.InRange(environment.OnscreenValueBoxesMaxValue, 327670f, 327690f);
            CanvasConfigurationUtility.UpdateCanvasOnscreenMaximumValue(canvas, 100f, 100f, new Unit(UnitType.Inch));
            Assert.InRange(environment.OnscreenValueBoxesMaxValue, 327670f / 25.4f, 327690f / 25.4f);
        }

        /// <summary>A canvas as the utility reads it: its environment.</summary>
        private class CanvasOf : RealProxy
        {
            private readonly CanvasEnvironmentVariables environment;
            public CanvasOf(CanvasEnvironmentVariables environment) : base(typeof(ICanvas)) { this.environment = environment; }
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                return new ReturnMessage(call.MethodName == "get_Environment" ? environment : null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
