using System.Collections.ObjectModel;
using Ixtador.Forms.Cad;
using ScanMaster.NewStructure;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using Xunit;

namespace Tests.ScanMasterPart
{
    // Preferences: the 2D project type keeps its preferences in the application preference
    // file as the XML SaveToXml gives, and LoadFromXml reads them back.
    public class TwoDProjectTypePreferenceTests
    {
        [Fact]
        public void ThePreferencesComeBackFromTheirXml()
        {
            var saved = new TwoDProjectTypePreference { GridStyle = GridStyle.Line, DockLayoutSettings = "<Layout />" };
            saved.QatItems = new Collection<RibbonQatItem> { new RibbonQatItem { CommandName = "ZoomIn" } };
            saved.SetRecentlyUsedFontNames(new Collection<string> { "Arial" });

            var loaded = new TwoDProjectTypePreference();
            loaded.LoadFromXml(saved.SaveToXml(PreferenceType.ApplicationPreferences), PreferenceType.ApplicationPreferences);

            Assert.Equal(GridStyle.Line, loaded.GridStyle);
            Assert.Equal("<Layout />", loaded.DockLayoutSettings);
            Assert.Equal("ZoomIn", Assert.Single(loaded.QatItems).CommandName);
            Assert.Equal("Arial", Assert.Single(loaded.RecentlyUsedFontNames));
        }

        [Fact]
        public void PreferencesOfAnotherTypeAreLeftOut()
        {
            string xml = new TwoDProjectTypePreference { DockLayoutSettings = "<Layout />" }.SaveToXml(PreferenceType.UserPreferences);

            Assert.DoesNotContain("DockLayoutSettings", xml);
        }
    }
}
