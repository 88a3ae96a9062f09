/*
 * Declares a managed view of a native COM video-window interface. A caller holding a video
 * renderer object can cast it to this type to control the playback window's caption, styles,
 * position, size, owner, visibility and cursor. The runtime reaches each method through the
 * interface's vtable, so calls land correctly only while the declaration order matches the native
 * layout. Every method returns its native HRESULT as an int instead of throwing, which leaves
 * error checking to the caller.
 */
using System.Runtime.InteropServices;

namespace Ixtador.Forms.Cad.CustomShape.Camera
{
    /// <summary>
    /// The GUID is the interface identifier the runtime passes to QueryInterface when an object is
    /// cast to this type; if it is changed, the cast fails with InvalidCastException.
    /// </summary>
    [Guid("56a868b4-0ad4-11ce-b03a-0020af0ba770")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    public interface IVideoWindow
    {
        /// <summary>
        /// With PreserveSig the int is the raw HRESULT: a negative value signals failure and no
        /// exception is thrown, so callers must test it.
        /// </summary>
        [PreserveSig]
        int PutCaption([MarshalAs(UnmanagedType.BStr)] string? caption);

        [PreserveSig]
        int GetCaption([Out][MarshalAs(UnmanagedType.BStr)] out string? caption);

        [PreserveSig]
        int PutWindowStyle(int windowStyle);

        [PreserveSig]
        int GetWindowStyle(out int windowStyle);

        [PreserveSig]
        int PutWindowStyleEX(int windowStyleEX);

        [PreserveSig]
        int GetWindowStyleEX(out int windowStyleEX);

        [PreserveSig]
        int PutAutoShow(int autoShow);

        [PreserveSig]
        int GetAutoShow(out int autoShow);

        [PreserveSig]
        int PutWindowState(int windowState);

        [PreserveSig]
        int GetWindowState(out int windowState);

        [PreserveSig]
        int PutBackgroundPalette(int backgroundPalette);

        [PreserveSig]
        int GetBackgroundPalette(out int backgroundPalette);

        [PreserveSig]
        int PutVisible(int visible);

        [PreserveSig]
        int GetVisible(out int visible);

        [PreserveSig]
        int PutLeft(int left);

        [PreserveSig]
        int GetLeft(out int left);

        [PreserveSig]
        int PutWidth(int width);

        [PreserveSig]
        int GetWidth(out int width);

        [PreserveSig]
        int PutTop(int top);

        [PreserveSig]
        int GetTop(out int top);

        [PreserveSig]
        int PutHeight(int height);

        [PreserveSig]
        int GetHeight(out int height);

        /// <summary>
        /// Owner and message drain are window handles held as native-sized integers, so they are 32
        /// or 64 bits wide depending on the process.
        /// </summary>
        [PreserveSig]
        int PutOwner(nint owner);

        [PreserveSig]
        int GetOwner(out nint owner);

        [PreserveSig]
        int PutMessageDrain(nint drain);

        [PreserveSig]
        int GetMessageDrain(out nint drain);

        /// <summary>
        /// Get comes before Put for border color and full-screen mode, unlike the pairs above; this
        /// order is part of the vtable layout and must be kept.
        /// </summary>
        [PreserveSig]
        int GetBorderColor(out int color);

        [PreserveSig]
        int PutBorderColor(int color);

        [PreserveSig]
        int GetFullScreenMode(out int fullScreenMode);

        [PreserveSig]
        int PutFullScreenMode(int fullScreenMode);

        [PreserveSig]
        int SetWindowForeground(int focus);

        [PreserveSig]
        int NotifyOwnerMessage(nint handleWindow, int message, nint messageParameter1, nint messageParameter);

        /// <summary>
        /// Sets left, top, width and height in one call, rather than through four separate Put
        /// calls.
        /// </summary>
        [PreserveSig]
        int SetWindowPosition(int left, int top, int width, int height);

        [PreserveSig]
        int GetWindowPosition(out int left, out int top, out int width, out int height);

        [PreserveSig]
        int GetMinIdealImageSize(out int width, out int height);

        [PreserveSig]
        int GetMaxIdealImageSize(out int width, out int height);

        [PreserveSig]
        int GetRestorePosition(out int left, out int top, out int width, out int height);

        [PreserveSig]
        int HideCursor(int hide);

        [PreserveSig]
        int IsCursorHidden(out int hideCursor);
    }
}
