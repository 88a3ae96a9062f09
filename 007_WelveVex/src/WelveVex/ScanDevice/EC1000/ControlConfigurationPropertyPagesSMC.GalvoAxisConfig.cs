/*
 * Adds to the SMC configuration page class an enum of eight per-head galvo axis options: flip X, Y
 * or Z, or swap X and Y, for head 1 and then head 2.
 */
using System.Windows.Forms;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.ScanInterface;
using DevComponents.DotNetBar;
using Ixtador.Framework.Interfaces;
using System.Drawing.Imaging;

namespace WelveVex.ScanDevice.EC1000
{
    #region "Control Configuration Property Pages - SMC"

    /// <summary>
    /// System Setup representation. 
    /// </summary>
    internal partial class ControlConfigurationPropertyPagesSMC : DeviceConfigurationPageBase
    {
        #region constants

        /// <summary>
        /// Members take default values 0 to 7 in declaration order, so reordering them changes
        /// their values.
        /// </summary>
        enum GalvoAxisConfig
        {
            chkFlipX_Head1,
            chkFlipY_Head1,
            chkFlipZ_Head1,
            chkSwapXandY_Head1,
            /// <summary>
            /// The head 2 options repeat the head 1 pattern four higher. For example,
            /// chkFlipY_Head2 is 5 where chkFlipY_Head1 is 1.
            /// </summary>
            chkFlipX_Head2,
            chkFlipY_Head2,
            chkFlipZ_Head2,
            chkSwapXandY_Head2,
        }
        #endregion
    }

    #endregion



}
