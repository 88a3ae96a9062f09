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
    }
}
