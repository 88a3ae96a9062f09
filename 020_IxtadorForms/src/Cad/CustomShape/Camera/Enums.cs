using System;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// Marks whether a filter pin takes data in or sends data out.
    /// </summary>
    public enum PinDirection
    {
        Input,
        Output
    }

    /// <summary>
    /// Specifies stream control capabilities.
    /// Actually, 
    /// The capabilities and rules of any device will be marked in these flags. 
    /// Users can do strem control according to those flags.
    /// See
    /// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/directshow/htm/videocontrolflags.asp
    /// for details.     
    /// </summary>
    [Flags]
    public enum VideoControlFlags
    {
        None = 0,
        FlipHorizontal = 0x0001,
        FlipVertical = 0x0002,
        ExternalTriggerEnable = 0x0004,
        Trigger = 0x0008
    }

    /// <summary>
    /// Auto and Manual are separate bits that a device reports for a property.
    /// </summary>
    public enum VideoProcAmpFlag
    {
        None = 0,
        Auto = 0x0001,
        Manual = 0x0002
    }

    /// <summary>
    /// Members rely on implicit numbering from zero, so reordering them changes the values passed
    /// to the device.
    /// </summary>
    public enum VideoProcAmpProperty
    {
        Brightness,
        Contrast,
        Hue,
        Saturation,
        Sharpness,
        Gamma,
        ColorEnable,
        WhiteBalance,
        BacklightCompensation,
        Gain
    }
}
