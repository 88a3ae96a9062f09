/*
 * Declares COM interop types for video capture: enumerating device categories, setting up a
 * capture graph and rendering its streams, reading and setting stream formats and capabilities,
 * driving a filter and its pins, and adjusting video amplifier properties. It also declares the
 * bitmap header, rectangle and analog standard types these calls use. Each interface binds to
 * native slots by declaration order. PreserveSig on every method returns the HRESULT as an int,
 * which callers must test, since no exception is thrown.
 */
using System.Runtime.InteropServices;
using System;
using Ixtador.Forms.Cad.CustomShape.Camera;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    [ComImport,
    ComVisible(true),
    Guid("C6E13340-30AC-11d0-A18C-00A0C9118956"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    ]
    public interface IAMStreamConfig
    {
        /// <summary>
        /// Members map to native slots by position, so these four must keep this order; inserting
        /// or reordering one makes calls land on the wrong native function.
        /// </summary>
        [PreserveSig]
        int SetFormat([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);
        [PreserveSig]
        int GetFormat(out AMMediaType media);
        /// <summary>
        /// The first out value is the number of capability entries, giving GetStreamCaps indexes 0
        /// to count minus 1; the second is the byte size of the buffer GetStreamCaps must be given.
        /// </summary>
        [PreserveSig]
        int GetNumberOfCapabilities(out int  pointerCount, out int  pointerSize);
        /// <summary>
        /// pointerArray is a caller-allocated unmanaged block of at least that size, which the call
        /// fills and the caller frees; the media type comes back separately through the out
        /// parameter.
        /// </summary>
        [PreserveSig]
        int GetStreamCaps(int index, out AMMediaType pmt, [In] IntPtr pointerArray);
    }
    
    [ComImport,
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("56a86895-0ad4-11ce-b03a-0020af0ba770")]
    public interface IBaseFilter
    {
        /// <summary>
        /// The seven methods up to GetSyncSource fill the native slots that come before EnumPins,
        /// so they are declared flat here and their order cannot change.
        /// </summary>
        [PreserveSig]
        int GetClassId(out Guid classId);
        [PreserveSig]
        int Stop();
        [PreserveSig]
        int Pause();
        [PreserveSig]
        int Run(long start);
        [PreserveSig]
        int GetState(int milliSecsTimeout, out int filterState);
        [PreserveSig]
        int SetSyncSource([In] IntPtr clock);
        [PreserveSig]
        int GetSyncSource(out IntPtr clock);
        [PreserveSig]
        int EnumPins(out IEnumPins pinEnum);
        [PreserveSig]
        int FindPin([In, MarshalAs(UnmanagedType.LPWStr)] string id,out IPin pin);
        [PreserveSig]
        int QueryFilterInfo(out FilterInfo info);
        [PreserveSig]
        int JoinFilterGraph([In] IFilterGraph graph, [In, MarshalAs(UnmanagedType.LPWStr)] string name);
        [PreserveSig]
        int QueryVendorInfo([MarshalAs(UnmanagedType.LPWStr)] out string vendorInfo);
    }
    
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("93E5A4E0-2D50-11d2-ABFA-00A0C9C6E38D")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaptureGraphBuilder2 
    {
        [PreserveSig]
        int SetFilterGraph([In]IGraphBuilder filterGraph);
        [PreserveSig]
        int GetFilterGraph(out IGraphBuilder filterGraph);
        [PreserveSig]
        int SetOutputFileName([In, MarshalAs(UnmanagedType.LPStruct)] System.Guid pointerType, [In, MarshalAs(UnmanagedType.LPWStr)] string fileName, out IBaseFilter multiplexerAddress, out IFileSinkFilter fileWriterAddress);
        /// <summary>
        /// The three GUIDs go by reference, and the found interface comes back as a plain
        /// IUnknown-marshalled object that the caller casts to the interface it asked for through
        /// interfaceIdentifier.
        /// </summary>
        [PreserveSig]
        int FindInterface([In]ref System.Guid pointerCategory, [In]ref System.Guid pointerType, [In]IBaseFilter baseFilter, [In]ref System.Guid interfaceIdentifier, [Out, MarshalAs(UnmanagedType.IUnknown)] out object pointerInterface);
        [PreserveSig]
        int RenderStream([In, MarshalAs(UnmanagedType.LPStruct)] System.Guid pinCategory,
                        [In, MarshalAs(UnmanagedType.LPStruct)] System.Guid mediaType,
                        [In, MarshalAs(UnmanagedType.IUnknown)] object pointerSource,
                        [In] IBaseFilter pointerCompressor,
                        [In] IBaseFilter pointerRender);
    }

    [ComImport]
    [ComVisible(true)]
    [Guid("29840822-5B84-11D0-BD3B-00A0C911CE86")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICreateDevEnum
    {
        [PreserveSig]
        int CreateClassEnumerator([In]ref System.Guid deviceCategory, out System.Runtime.InteropServices.ComTypes.IEnumMoniker pointerEnumMoniker, [In] int flags);
    }

    [StructLayout(LayoutKind.Sequential, Pack=2)]
    [ComVisible(false)]
    public struct BitmapInfoHeader
    {
        /// <summary>
        /// With sequential Pack=2 layout the fields sit in declared order without padding; biSize
        /// carries the byte count, nine 4-byte ints plus two 2-byte shorts making 40.
        /// </summary>
        internal int biSize;
        internal int biWidth;
        internal int biHeight;
        internal short biPlanes;
        internal short biBitCount;
        internal int biCompression;
        internal int biSizeImage;
        internal int biXPelsPerMeter;
        internal int biYPelsPerMeter;
        internal int biClrUsed;
        internal int biClrImportant;

        /// <summary>
        /// biWidth, biHeight and biBitCount of BITMAPINFOHEADER.
        /// </summary>
        internal int Width => biWidth;

        internal int Height => biHeight;

        internal short BitCount => biBitCount;
    }

    [ComVisible(false)]
    public struct DSRect
    {
        internal int left;
        internal int top;
        internal int right;
        internal int bottom;
    }

    [ComImport,
    Guid("C6E13360-30AC-11d0-A18C-00A0C9118956"),    
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMVideoProcAmp
    {
        /// <summary>
        /// A value for Set should lie within GetRange's limits on a step from the minimum, e.g. min
        /// 0, max 100, step 5 allows 0, 5, 10 up to 100.
        /// </summary>
        [PreserveSig]
        int GetRange([In]VideoProcAmpProperty propertyValue, out int minValue, out int maxValue, out int steppingDelta, out int defaultValue, out VideoProcAmpFlag capsFlags);
        [PreserveSig]
        int Set([In]VideoProcAmpProperty propertyValue, [In]int newValue, [In]VideoProcAmpFlag procAmpFlags);
        [PreserveSig]
        int Get([In] VideoProcAmpProperty propertyValue, out int currentValue, out VideoProcAmpFlag procAmpFlags);
    }

    [Flags]
    public enum AnalogVideoStandards
    {
        None        = 0x00,         // This stream has no analog video
        NTSC_M      = 0x01,         // 75 IRE Setup
        NTSC_M_J    = 0x02,         // Japan, uses 0 IRE Setup
        NTSC_433    = 0x04,

        PAL_B       = 0x00000010,
        PAL_D       = 0x00000020,
        PAL_G       = 0x00000040,
        PAL_H       = 0x00000080,
        PAL_I       = 0x00000100,
        PAL_M       = 0x00000200,
        PAL_N       = 0x00000400,
        PAL_60      = 0x00000800,

        SECAM_B     = 0x00001000,
        SECAM_D     = 0x00002000,
        SECAM_G     = 0x00004000,
        SECAM_H     = 0x00008000,
        SECAM_K     = 0x00010000,
        SECAM_K1    = 0x00020000,
        SECAM_L     = 0x00040000,
        SECAM_L1    = 0x00080000,

        PAL_N_COMBO = 0x00100000,      // Argentina

        // Helpers
        NTSCMask    = 0x00000007,
        /// <summary>
        /// PALMask covers PAL_B to PAL_60 (0xFF0) plus PAL_N_COMBO (0x00100000), NTSCMask the three
        /// NTSC bits and SECAMMask the eight SECAM bits, so a value ANDed with a mask is nonzero
        /// for any standard of that family.
        /// </summary>
        PALMask     = 0x00100FF0,
        SECAMMask   = 0x000FF000,
    }
}
