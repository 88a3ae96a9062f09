/*
 * COM-visible compensation modes where Disabled is 0, which is also the enum's default value,
 * followed by DutyCycle 1, Frequency 2 and Power 3.
 */
namespace WelveVex.ScanDevice.Base
{
    using System.Runtime.InteropServices;

    [ComVisible(true)]
    public enum VelocityCompensationMode
    {
        [SmapiCppIncluded]
        Disabled,
        [SmapiCppIncluded]
        DutyCycle,
        [SmapiCppIncluded]
        Frequency,
        [SmapiCppIncluded]
        Power
    }
}
