using System.Collections.Generic;
using System.IO;
using Ixtador.Framework.Hatch;
using ApplicationFolders = WelveVex.ScanDevice.Base.ApplicationFolders;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// Helpers around hatch profiles.
    /// </summary>
    public static class HatchSupportiveFunctions
    {
        /// <summary>
        /// The hatch patterns of the named profile, read from the profile folder's HatchProfile
        /// folder (where the designer saves it as name.xml); null when the profile can't be read.
        /// </summary>
        public static IList<HatchPattern> GetDefaultHatchPatterns(string profileName)
        {
            string fullPath = Path.Combine(Path.Combine(ApplicationFolders.ProfileFolder, "HatchProfile"), profileName + ".xml");
            HatchProfile profile = new HatchProfile();
            string errorMessage;
            if (!profile.LoadHatchProfile(fullPath, out errorMessage))
            {
                return null;
            }
            return profile.HatchPatternList;
        }

        /// <summary>
        /// The beam overlap percentage of a gap between hatch lines: 0 when the lines just touch
        /// (gap equal to the beam width), 100 when they lie on each other, negative when apart
        /// wider than the beam. The hatch pattern pages show a gap both ways.
        /// </summary>
        public static float GetPercentageGap(float beamWidth, float? gap)
        {
            return (beamWidth - gap.GetValueOrDefault()) / beamWidth * 100f;
        }

        /// <summary>
        /// The gap between hatch lines that gives the beam overlap percentage (the inverse of
        /// GetPercentageGap).
        /// </summary>
        public static float GetAbsoluteGap(float beamWidth, float? beamOverlapPercentage)
        {
            return beamWidth * (1f - beamOverlapPercentage.GetValueOrDefault() / 100f);
        }
    }
}
