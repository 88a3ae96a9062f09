/*
 * Describes the project scanning mode: GetScanModeInfo returns a new ScanModeInfo whose Settings
 * holds one entry, ScanningMode mapped to the scan-project message, and reports and rethrows any
 * exception.
 */
using System;
using WelveVex.ScanDevice;
using Ixtador.Framework.Shapes;
namespace ScanMaster
{
    internal class ProjectScanMode : ScanModeBase
    {
        public ProjectScanMode() { }

        /// <summary>
        /// Gets the scanning mode settings of a scan project.
        /// </summary>
        /// <returns>The scanning mode settings.</returns>
        public ScanModeInfo GetScanModeInfo()
        {
            try
            {
                return new ScanModeInfo
                {
                    Settings =
                    {
                        {SettingGroup.ScanningMode, Messages.ScanningMode_ScanProject}
                    }
                };
            }
            catch (Exception ex_124)
            {
                // The exception and this instance are reported before the bare throw rethrows
                // them.
                Program.HandleException(ex_124,
                    this);
                throw;
            }
        }
    }
}
