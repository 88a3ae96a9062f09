/*
 * Lists 35 port choices, exposed to COM, with each member marked SmapiCppIncluded. Values are
 * implicit and sequential from Start 0 to Spk_LIII_InPosition 34. Inserting or reordering a member
 * therefore renumbers every later one and changes what stored or COM-passed integers mean.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum WaitForIOPort
    {
        [SmapiCppIncluded]
        Start,
        [SmapiCppIncluded]
        Gpi1,
        [SmapiCppIncluded]
        Gpi2,
        [SmapiCppIncluded]
        Gpi3,
        [SmapiCppIncluded]
        Gpi4,
        /// <summary>
        /// Aux_Start is 5, because Gpi1 to Gpi4 take 1 to 4, so each Gpi number equals its value.
        /// </summary>
        [SmapiCppIncluded]
        Aux_Start,
        [SmapiCppIncluded]
        Abort,
        [SmapiCppIncluded]
        Laser_stat0,
        [SmapiCppIncluded]
        Laser_stat1,
        [SmapiCppIncluded]
        Laser_stat2,
        [SmapiCppIncluded]
        Laser_stat3,
        [SmapiCppIncluded]
        Laser_stat4,
        [SmapiCppIncluded]
        Laser_stat5,
        [SmapiCppIncluded]
        Laser_stat6,
        [SmapiCppIncluded]
        XY2_InPosition,
        [SmapiCppIncluded]
        LIII_InPosition,
        /// <summary>
        /// Aux_Gpi0 through Aux_Gpi15 run from 16 to 31, so subtracting 16 from the value gives the
        /// suffix number.
        /// </summary>
        [SmapiCppIncluded]
        Aux_Gpi0,
        [SmapiCppIncluded]
        Aux_Gpi1,
        [SmapiCppIncluded]
        Aux_Gpi2,
        [SmapiCppIncluded]
        Aux_Gpi3,
        [SmapiCppIncluded]
        Aux_Gpi4,
        [SmapiCppIncluded]
        Aux_Gpi5,
        [SmapiCppIncluded]
        Aux_Gpi6,
        [SmapiCppIncluded]
        Aux_Gpi7,
        [SmapiCppIncluded]
        Aux_Gpi8,
        [SmapiCppIncluded]
        Aux_Gpi9,
        [SmapiCppIncluded]
        Aux_Gpi10,
        [SmapiCppIncluded]
        Aux_Gpi11,
        [SmapiCppIncluded]
        Aux_Gpi12,
        [SmapiCppIncluded]
        Aux_Gpi13,
        [SmapiCppIncluded]
        Aux_Gpi14,
        [SmapiCppIncluded]
        Aux_Gpi15,
        /// <summary>
        /// The Spk_ members take 32 to 34, distinct from Laser_stat6 13, XY2_InPosition 14 and
        /// LIII_InPosition 15.
        /// </summary>
        [SmapiCppIncluded]
        Spk_Laser_stat6,
        [SmapiCppIncluded]
        Spk_XY2_InPosition,
        [SmapiCppIncluded]
        Spk_LIII_InPosition
    }
}
