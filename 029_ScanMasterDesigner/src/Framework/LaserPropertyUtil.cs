using System.IO;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Laser property helpers: the recipe files the mapping editor offers, unit scaling.
    /// </summary>
    public static partial class LaserPropertyUtil
    {
        /// <summary>
        /// The laser recipe files of the profile folder (full paths), as the laser profile list
        /// reads them; none when the folder is missing.
        /// </summary>
        public static string[] GetLaserRecipeNameList()
        {
            return GetProfileFiles("LaserProfiles", "*.*");
        }

        /// <summary>
        /// The hatch recipe files (full paths), saved as ProfileFolder\HatchProfile\name.xml; none
        /// when the folder is missing.
        /// </summary>
        public static string[] GetHatchRecipeNameList()
        {
            return GetProfileFiles("HatchProfile", "*.xml");
        }

        /// <summary>
        /// Rescales the distance values of laser properties (jump and marking speed, wobble
        /// thickness, maximum radial error) from one unit to another, as a drilling recipe's unit
        /// change does.
        /// </summary>
        public static void ScaleLaserProperties(LaserProperties laserProperties, Unit fromUnit, Unit toUnit)
        {
            float scaleFactor = Unit.ConvertToUnits(fromUnit, toUnit, 1);
            laserProperties.JumpSpeed *= scaleFactor;
            laserProperties.MarkingSpeed *= scaleFactor;
            laserProperties.WobbleThickness *= scaleFactor;
            laserProperties.MaxRadialError *= scaleFactor;
        }

        private static string[] GetProfileFiles(string folderName, string searchPattern)
        {
            string folder = Path.Combine(ApplicationFolders.ProfileFolder, folderName);
            return Directory.Exists(folder) ? Directory.GetFiles(folder, searchPattern) : new string[0];
        }

        /// <summary>
        /// The laser properties a new image of a project starts with: the laser's default
        /// modulation frequency and duty cycle, the other values those of new laser properties.
        /// </summary>
        public static LaserProperties GetLaserProperties(LaserSettings laserSettings, Unit unit)
        {
            LaserProperties laserProperties = new LaserProperties();
            laserProperties.ModulationFrequency = (float)laserSettings.Config.Default.ModulationFrequencyDefault;
            laserProperties.DutyCycleOne = (float)laserSettings.Config.Default.DutyCycleDefault;
            return laserProperties;
        }

        /// <summary>
        /// Gives a shape the colour the canvas draws it in (its laser variable's, or black).
        /// </summary>
        public static void AssignColor(Ixtador.Framework.Shapes.IxtadorShape shape, int color)
        {
            shape.Color = color;
        }
    }
}
