/*
 * Collects the face names of installed fonts once, at construction, by having GDI's
 * EnumFontFamiliesEx call back into an instance method for each font it reports. The constructor
 * makes a Control only to get a Graphics and a device context from it. EnumerateSystemFonts copies
 * a default LOGFONT into unmanaged memory and passes it with a delegate held in a field.
 * EnumFontFamExProc then filters the names and drops duplicates into listFontNames, and FontNames
 * exposes that list once construction returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.Native
{
    public class FontEnumerator
    {
        
        internal enum DeviceCapability : int 
        {
            DC_NONE = 0,
            DC_FIELDS =	1,
            DC_PAPERS = 2,
            DC_PAPERSIZE = 4,
        }

        /// <summary>
        /// The callback tests the literal bits 2 and 4, which equal DEVICE_FONTTYPE and
        /// TRUETYPE_FONTTYPE; a font reported only as RASTER_FONTTYPE (1) is skipped.
        /// </summary>
        const byte DEVICE_FONTTYPE = 2;
        const byte RASTER_FONTTYPE = 1;
        const byte TRUETYPE_FONTTYPE = 4;

        /// <summary>
        /// Holding the delegate in a field keeps it reachable while native code may still call it.
        /// If the delegate were collected during enumeration, the callback would land on freed
        /// code.
        /// </summary>
        Ixtador.Framework.Native.EnumFontExDelegate _funcProc = null;
        List<string> listFontNames;

        public FontEnumerator()
        {
            listFontNames = new List<string>();

            // The control serves only as a source for CreateGraphics, which supplies the device
            // context used for enumeration.
            Control f = new Control();

            EnumerateSystemFonts(f);
        }

        /// <summary>
        /// Zero sizes, normal weight, DEFAULT_CHARSET and an empty FaceName ask EnumFontFamiliesEx
        /// for every face name in every character set. As a result the same family can arrive once
        /// per charset.
        /// </summary>
        private static Ixtador.Framework.Native.LogFont DefaultLogFont()
        {
            Ixtador.Framework.Native.LogFont NewLogFont = new Ixtador.Framework.Native.LogFont();
            try
            {
                {
                    NewLogFont.Height = 0;
                    NewLogFont.Width = 0;
                    NewLogFont.Escapement = 0;
                    NewLogFont.Orientation = 0;
                    NewLogFont.Weight = Ixtador.Framework.Native.FontWeight.FW_NORMAL;
                    NewLogFont.Italic = false;
                    NewLogFont.Underline = 0;
                    NewLogFont.StrikeOut = 0;
                    NewLogFont.CharacterSet = (byte)Ixtador.Framework.Native.FontCharSet.DEFAULT_CHARSET;
                    NewLogFont.OutPrecision = Ixtador.Framework.Native.FontOutPrecision.OUT_DEFAULT_PRECIS;
                    NewLogFont.ClipPrecision = Ixtador.Framework.Native.FontClipPrecision.CLIP_DEFAULT_PRECIS;
                    NewLogFont.Quality = Ixtador.Framework.Native.FontQuality.DEFAULT_QUALITY;
                    NewLogFont.PitchAndFamily = Ixtador.Framework.Native.FontPitchAndFamily.DEFAULT_PITCH | Ixtador.Framework.Native.FontPitchAndFamily.FF_DONTCARE;
                    NewLogFont.FaceName = string.Empty;
                    return NewLogFont;
                }
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, NewLogFont);
                throw;
            }
        }

        /// <summary>
        /// Runs once per font reported by GDI. Names that start with "@" are ignored. A font is
        /// kept only if Font_Type has bit 2 or bit 4 set, and only if its name is not already
        /// listed. For example, Font_Type 5 gives 5 &amp; 4 = 4, so the font is kept; Font_Type 1
        /// fails both tests and the font is dropped.
        /// </summary>
        int EnumFontFamExProc(ref Ixtador.Framework.Native.EnumLogFontEx lpelfe, ref Ixtador.Framework.Native.NewTextMetricEx lpntme, int Font_Type, int Callback_Param)
        {
            string strcatchFontNurgin = string.Empty;
            Ixtador.Framework.Native.LogFont NLogFont = new Ixtador.Framework.Native.LogFont();
            try
            {
                NLogFont = lpelfe.LogFont;
                strcatchFontNurgin = NLogFont.FaceName;

                if (!strcatchFontNurgin.StartsWith("@", StringComparison.Ordinal))
                {
                    if (((Font_Type & 2) > 0) || ((Font_Type & 4) > 0))
                    {
                        // The Contains check drops the repeats that DEFAULT_CHARSET produces,
                        // where one family is reported once per charset. The lookup is a linear
                        // scan of the list.
                        if (listFontNames.Contains(strcatchFontNurgin) == false)
                        {
                            listFontNames.Add(strcatchFontNurgin);
                        }
                    }
                }

                // A nonzero return tells GDI to continue the enumeration; returning 0 would stop
                // it after this font.
                return -1;
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, this, lpelfe, lpntme, Font_Type, Callback_Param, strcatchFontNurgin, NLogFont);
                throw;
            }
        }

        void EnumerateSystemFonts(Control c)
        {
            IntPtr tmpdata = IntPtr.Zero;

            try
            {
                Ixtador.Framework.Native.LogFont default_log_font = DefaultLogFont();
                // The buffer is sized from the marshaled LOGFONT. fDeleteOld is false because
                // freshly allocated memory holds no earlier structure to release.
                tmpdata = Marshal.AllocHGlobal(Marshal.SizeOf(default_log_font));
                Marshal.StructureToPtr(default_log_font, tmpdata, false);

                try
                {
                    System.Drawing.Graphics g = c.CreateGraphics();
                    IntPtr lpLogFont = g.GetHdc();
                    _funcProc = new Ixtador.Framework.Native.EnumFontExDelegate(EnumFontFamExProc);
                    // EnumFontFamiliesEx calls EnumFontFamExProc synchronously for every match, so
                    // listFontNames is complete when this call returns. The last argument is the
                    // required zero flags value.
                    int i = Ixtador.Framework.Native.Gdi32NativeMethods.EnumFontFamiliesEx(lpLogFont, tmpdata, _funcProc, IntPtr.Zero, 0);
                    // The HDC taken by GetHdc is handed back before the Graphics is disposed.
                    g.ReleaseHdc(lpLogFont);
                    g.Dispose();
                }
                finally
                {
                    // Because this runs in finally, the unmanaged LOGFONT copy is destroyed and
                    // its buffer freed even if enumeration throws. DestroyStructure releases
                    // anything the marshaled fields own, and FreeHGlobal then releases the buffer
                    // itself.
                    Marshal.DestroyStructure(tmpdata, typeof(Ixtador.Framework.Native.LogFont));
                    Marshal.FreeHGlobal(tmpdata);
                }
            }
            catch (Exception e1)
            {
                Telemetry.InternalTrace(e1, this, c, tmpdata);
                throw;
            }
        }

        /// <summary>
        /// Returns the list itself rather than a copy, with names in the order GDI first reported
        /// them.
        /// </summary>
        public IEnumerable<string> FontNames
        {
            get 
            {
                try
                {
                    return listFontNames;
                }
                catch (Exception e1)
                {
                    Telemetry.InternalTrace(e1, this);
                    throw;
                }
            }
        }
    }
}
