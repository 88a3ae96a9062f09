using System;
using System.Runtime.InteropServices;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    // DirectShow (Windows) declarations the camera capture uses, beside the ones in
    // STPIIntlDeinterlace.cs: interface IDs and structure layouts of the Windows SDK. COM maps
    // methods by position, so each interface lists its methods in their native order up to the
    // last one this part calls; the rest are left out. Capture runs only where DirectShow is
    // installed.

    [ComImport, Guid("56a8689f-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph
    {
    }

    /// <summary>
    /// Derives from IFilterGraph in COM, so AddFilter is its first method.
    /// </summary>
    [ComImport, Guid("56a868a9-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGraphBuilder
    {
        [PreserveSig]
        int AddFilter([In] IBaseFilter filter, [In, MarshalAs(UnmanagedType.LPWStr)] string name);
    }

    [ComImport, Guid("56a86891-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPin
    {
    }

    [ComImport, Guid("56a86892-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumPins
    {
    }

    [ComImport, Guid("56a8689a-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IMediaSample
    {
    }

    [ComImport, Guid("a2104830-7c70-11cf-8bce-00aa00a3f1a6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSinkFilter
    {
    }

    [ComImport, Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMediaControl
    {
        [PreserveSig]
        int Run();

        [PreserveSig]
        int Pause();

        [PreserveSig]
        int Stop();
    }

    [ComImport, Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMediaEventEX
    {
        [PreserveSig]
        int GetEventHandle(out IntPtr eventHandle);

        [PreserveSig]
        int GetEvent(out int eventCode, out IntPtr param1, out IntPtr param2, int timeout);

        [PreserveSig]
        int WaitForCompletion(int timeout, out int eventCode);

        [PreserveSig]
        int CancelDefaultHandling(int eventCode);

        [PreserveSig]
        int RestoreDefaultHandling(int eventCode);

        [PreserveSig]
        int FreeEventParams(int eventCode, IntPtr param1, IntPtr param2);

        [PreserveSig]
        int SetNotifyWindow(IntPtr window, int message, IntPtr instanceData);
    }

    [ComImport, Guid("6B652FFF-11FE-4fce-92AD-0266B5D7C78F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISampleGrabber
    {
        [PreserveSig]
        int SetOneShot([In, MarshalAs(UnmanagedType.Bool)] bool oneShot);

        [PreserveSig]
        int SetMediaType([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType mediaType);

        [PreserveSig]
        int GetConnectedMediaType([Out, MarshalAs(UnmanagedType.LPStruct)] AMMediaType mediaType);

        [PreserveSig]
        int SetBufferSamples([In, MarshalAs(UnmanagedType.Bool)] bool bufferThem);

        [PreserveSig]
        int GetCurrentBuffer(ref int bufferSize, IntPtr buffer);

        [PreserveSig]
        int GetCurrentSample(out IMediaSample sample);

        /// <summary>whichMethod 0 calls SampleCB, 1 calls BufferCB.</summary>
        [PreserveSig]
        int SetCallback(ISampleGrabberCB callback, int whichMethod);
    }

    [ComImport, Guid("0579154A-2B53-4994-B0D0-E773148EFF85"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISampleGrabberCB
    {
        [PreserveSig]
        int SampleCB(double sampleTime, IMediaSample sample);

        [PreserveSig]
        int BufferCB(double sampleTime, IntPtr buffer, int bufferLength);
    }

    [StructLayout(LayoutKind.Sequential)]
    public class AMMediaType
    {
        public Guid MajorType;

        public Guid SubType;

        [MarshalAs(UnmanagedType.Bool)]
        public bool FixedSizeSamples;

        [MarshalAs(UnmanagedType.Bool)]
        public bool TemporalCompression;

        public int SampleSize;

        public Guid FormatType;

        public IntPtr Unknown;

        public int FormatSize;

        public IntPtr FormatPtr;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public DSRect SourceRectangle;

        public DSRect TargetRectangle;

        public int BitRate;

        public int BitErrorRate;

        /// <summary>In 100-nanosecond units.</summary>
        public long AverageTimePerFrame;

        public BitmapInfoHeader BmiHeader;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct FilterInfo
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string Name;

        public IFilterGraph Graph;
    }
}
