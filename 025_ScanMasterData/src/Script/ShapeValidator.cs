using System.Collections.Generic;
using System.Drawing.Text;
using System.Linq;
using System.Text.RegularExpressions;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;

namespace ScanMaster.Data.Script
{
    /// <summary>
    /// Checks a project's shapes before it is opened: whether the devices they need are licensed,
    /// and which fonts their texts name that this computer lacks (and replaces those).
    /// </summary>
    public class ShapeValidator
    {
        // A font of an RTF font table: {\f0\fswiss\fcharset0 Arial;}
        private static readonly Regex RtfFont = new Regex(@"\{\\f\d+[^ ;{}]*\s+([^;{}]+);\}");

        /// <summary>
        /// Images that need a device licence key are not licensed.
        /// </summary>
        public bool AreShapesLicensed(ScanProject scanProject)
        {
            return scanProject.ScanImageList.All(image => image.RequiredDeviceLicenseKeys.Count == 0);
        }

        /// <summary>
        /// The fonts the project's texts name that are not installed, each once.
        /// </summary>
        public IEnumerable<string> GetMissingFonts(ScanProject scanProject)
        {
            HashSet<string> installed;
            using (InstalledFontCollection fonts = new InstalledFontCollection())
            {
                installed = new HashSet<string>(fonts.Families.Select(family => family.Name), System.StringComparer.OrdinalIgnoreCase);
            }
            return Texts(scanProject).SelectMany(text => RtfFont.Matches(text.RtfText ?? string.Empty).Cast<Match>().Select(match => match.Groups[1].Value.Trim()))
                .Where(font => !installed.Contains(font)).Distinct().ToList();
        }

        /// <summary>
        /// The texts name the installed font given for each missing one.
        /// </summary>
        public void UpdateShapesMissingFonts(ScanProject scanProject, IDictionary<string, string> missingFontsLookUpTable)
        {
            foreach (IxtadorText text in Texts(scanProject))
            {
                text.RtfText = RtfFont.Replace(text.RtfText ?? string.Empty, match =>
                {
                    string font = match.Groups[1].Value.Trim();
                    string installedFont;
                    return missingFontsLookUpTable.TryGetValue(font, out installedFont) ? match.Value.Replace(font, installedFont) : match.Value;
                });
            }
        }

        private static IEnumerable<IxtadorText> Texts(ScanProject scanProject)
        {
            return scanProject.ScanImageList.SelectMany(image => image.ShapeDocument.LayerList.SelectMany(layer => layer.ShapeList)).OfType<IxtadorText>();
        }
    }
}
