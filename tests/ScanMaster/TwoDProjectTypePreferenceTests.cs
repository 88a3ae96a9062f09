using Ixtador.Forms.Cad;
using ScanMaster.NewStructure;
using ScanMasterDesigner.Framework;
using Xunit;

namespace Tests.ScanMasterPart
{
    /// <summary>
    /// Job 10 (preferences): the 2D project type's application preferences are saved as XML and
    /// loaded back into a fresh preference set.
    /// </summary>
    public class TwoDProjectTypePreferenceTests
    {
        [Fact]
        public void SavedApplicationPreferencesLoadBack()
        {
            var saved = new TwoDProjectTypePreference { GridStyle = GridStyle.Line, DockLayoutSettings = "layout" };
            saved.RecentlyUsedFontNames.Add("Arial");
            saved.SurfaceMarkingPreferences.SurfaceMarkingMoveStep = 0.5;

            var loaded = new TwoDProjectTypePreference();
            loaded.LoadFromXml(saved.SaveToXml(PreferenceType.ApplicationPreferences), PreferenceType.ApplicationPreferences);

            Assert.Equal(GridStyle.Line, loaded.GridStyle);
            Assert.Equal("layout", loaded.DockLayoutSettings);
            Assert.Equal(new[] { "Arial" }, loaded.RecentlyUsedFontNames);
            Assert.Equal(0.5, loaded.SurfaceMarkingPreferences.SurfaceMarkingMoveStep);
        }
    }
}
