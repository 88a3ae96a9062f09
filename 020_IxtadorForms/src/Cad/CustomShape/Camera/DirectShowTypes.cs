using System;
using System.Runtime.InteropServices;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    // DirectShow (Windows SDK) identifiers and structures the capture device uses, beside the
    // declarations in DirectShow.cs: the values of uuids.h and the layouts of strmif.h.

    /// <summary>
    /// Major media types (MEDIATYPE_...).
    /// </summary>
    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    /// <summary>
    /// Media subtypes (MEDIASUBTYPE_...): the RGB formats, and the YUV formats named by their
    /// FOURCC code.
    /// </summary>
    public static class MediaSubtype
    {
        public static readonly Guid Rgb24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid Rgb32 = new Guid("e436eb7e-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid Rgb555 = new Guid("e436eb7c-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid Rgb565 = new Guid("e436eb7b-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid Iyuv = FourCC("IYUV");
        public static readonly Guid Uyvy = FourCC("UYVY");
        public static readonly Guid Y211 = FourCC("Y211");
        public static readonly Guid Y411 = FourCC("Y411");
        public static readonly Guid Y41P = FourCC("Y41P");
        public static readonly Guid Yuy2 = FourCC("YUY2");
        public static readonly Guid Yuyv = FourCC("YUYV");
        public static readonly Guid Yv12 = FourCC("YV12");
        public static readonly Guid Yvu9 = FourCC("YVU9");
        public static readonly Guid Yvyu = FourCC("YVYU");
        public static readonly Guid I420 = FourCC("I420");

        /// <summary>
        /// The subtype of a FOURCC: its four characters, the first in the low byte, followed by
        /// the fixed 0000-0010-8000-00AA00389B71.
        /// </summary>
        private static Guid FourCC(string code)
        {
            int value = code[0] | (code[1] << 8) | (code[2] << 16) | (code[3] << 24);
            return new Guid(value, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        }
    }

    /// <summary>
    /// Format block types (FORMAT_...).
    /// </summary>
    public static class FormatType
    {
        public static readonly Guid VideoInfo = new Guid("05589f80-c356-11ce-bf01-00aa0055595a");
    }

    /// <summary>
    /// Class ids of the DirectShow objects the capture creates.
    /// </summary>
    public static class Clsid
    {
        public static readonly Guid FilterGraph = new Guid("e436ebb3-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid SampleGrabber = new Guid("C1F400A0-3F08-11d3-9F0B-006008039E37");
        public static readonly Guid SystemDeviceEnum = new Guid("62BE5D10-60EB-11d0-BD3B-00A0C911CE86");
    }

    /// <summary>
    /// Device categories of the system device enumerator.
    /// </summary>
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    /// <summary>
    /// The OLE automation booleans the video window takes.
    /// </summary>
    public static class OABool
    {
        public const int True = -1;
        public const int False = 0;
    }

    [ComImport, Guid("BF87B6E1-8C27-11d0-B3F0-00AA003761C5")]
    public class CaptureGraphBuilder2
    {
    }

    /// <summary>
    /// The properties of a device moniker: FriendlyName and DevicePath.
    /// </summary>
    [ComImport, Guid("55272A00-42CB-11CE-8135-00AA004BB851"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPropertyBag
    {
        [PreserveSig]
        int Read([In, MarshalAs(UnmanagedType.LPWStr)] string propertyName, [Out, MarshalAs(UnmanagedType.Struct)] out object value, [In] IntPtr errorLog);
    }

    /// <summary>
    /// VIDEO_STREAM_CONFIG_CAPS: what a capture format allows. Frame intervals are in 100-nanosecond
    /// units.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoStreamConfigCaps
    {
        public Guid Guid;
        public int VideoStandard;
        public int InputSizeWidth;
        public int InputSizeHeight;
        public int MinCroppingSizeWidth;
        public int MinCroppingSizeHeight;
        public int MaxCroppingSizeWidth;
        public int MaxCroppingSizeHeight;
        public int CropGranularityX;
        public int CropGranularityY;
        public int CropAlignX;
        public int CropAlignY;
        public int MinOutputSizeWidth;
        public int MinOutputSizeHeight;
        public int MaxOutputSizeWidth;
        public int MaxOutputSizeHeight;
        public int OutputGranularityX;
        public int OutputGranularityY;
        public int StretchTapsX;
        public int StretchTapsY;
        public int ShrinkTapsX;
        public int ShrinkTapsY;
        public long MinFrameInterval;
        public long MaxFrameInterval;
        public int MinBitsPerSecond;
        public int MaxBitsPerSecond;
    }
}
