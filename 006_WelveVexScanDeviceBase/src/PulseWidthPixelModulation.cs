/*
 * Pixel modulation of the pulse-width kind, which adds no settings of its own to
 * PixelModulationBase.
 */
using Newtonsoft.Json;
namespace WelveVex.ScanDevice.Base
{
    [JsonObject(MemberSerialization.OptOut)]
    public class PulseWidthPixelModulation : PixelModulationBase
    {

        [SmapiCppIgnored]
        public override PixelModulation ModulationType
        {
            get
            {
                return PixelModulation.PulseWidth;
            }
        }

        /// <summary>
        /// This type has no fields of its own to take from source.
        /// </summary>
        [SmapiCppIgnored]
        public override void Copy(PixelModulationBase source)
        {
        }
    }
}
