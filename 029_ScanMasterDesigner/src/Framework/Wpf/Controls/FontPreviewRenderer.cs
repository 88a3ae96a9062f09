/*
 * Renders a preview image of a font by asking native text routines for the outline of the font's
 * own name. It draws that outline onto a GDI+ bitmap and converts the bitmap to a frozen WPF
 * BitmapSource. GetFontPreview is the entry point and keeps one image per font name in a static
 * dictionary, so a name that renders successfully is rendered once per process. RenderFontPreview
 * takes a native text handle through create, configure, append text, fetch outlines, free, finish
 * and release. It then passes the copied int array to DrawOutlines and the resulting bitmap to
 * ToBitmapSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using A;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Native;
using Ixtador.Framework.Util;

namespace ScanMasterDesigner.Framework.Wpf.Controls;
internal static class FontPreviewRenderer
{
    /// <summary>
    /// Keyed only by font name and never pruned, so the first successful render for a name is
    /// returned for every later request.
    /// </summary>
    private static Dictionary<string, BitmapSource> previewCache = new Dictionary<string, BitmapSource>();

    public static BitmapSource GetFontPreview(FontEntry fontEntry)
    {
        try
        {
            switch (fontEntry.FontEntryType)
            {
                // Entries of type None produce no image and leave the cache untouched.
                case FontEntryType.None:
                    return null;
                default:
                    // A failed render throws before the assignment, so nothing is cached for that
                    // name and the next call tries again.
                    if (!previewCache.ContainsKey(fontEntry.Name))
                    {
                        previewCache[fontEntry.Name] = RenderFontPreview(fontEntry.Name, NAL.afs(19900), NAL.A(19904), NAL.A(19908));
                    }
                    return previewCache[fontEntry.Name];
            }
        }
        catch (Exception ex)
        {
            MBL.A(ex, fontEntry);
            // A bare throw rethrows the original exception with its stack trace.
            throw;
        }
    }

    private static BitmapSource ToBitmapSource(Bitmap bitmap)
    {
        MemoryStream stream = default(MemoryStream);
        BitmapSource result = default(BitmapSource);
        try
        {
            stream = new MemoryStream();
            try
            {
                // Encoding to PNG in memory lets WPF decode its own copy of the pixels instead of
                // referencing the GDI+ bitmap.
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = NAL.A(19912);
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = (BitmapCacheOption)NAL.A(19916);
                image.StreamSource = stream;
                image.EndInit();
                // Freezing makes the image immutable and readable from any thread, which matters
                // because instances are shared through the static cache.
                image.Freeze();
                result = image;
            }
            finally
            {
                // The stream is disposed right after EndInit, whether or not decoding succeeded.
                stream?.Dispose();
            }
            return result;
        }
        catch (Exception ex)
        {
            MBL.B(ex, bitmap, stream, result);
            throw;
        }
    }

    private static BitmapSource RenderFontPreview(string fontName, float size, int width, int height)
    {
        TtfReturnType returnType = default(TtfReturnType);
        string fontPath = default(string);
        nint pointsPtr = default(nint);
        float[] extents = default(float[]);
        int count = default(int);
        int[] outline = default(int[]);
        BitmapSource result = default(BitmapSource);
        try
        {
            returnType = (TtfReturnType)NAL.A(19920);
            // The font file is resolved by name inside the application's fonts folder.
            fontPath = Path.Combine(ApplicationFolders.Fonts, fontName);
            nint textHandle = TextNativeMethods.CreateAndInitializeTextHandle();
            int defaults = TextNativeMethods.SetDefaults(textHandle);
            int fontFace = TextNativeMethods.SetFontFace(textHandle, fontPath);
            int fontStyle = TextNativeMethods.SetFontStyle(textHandle, (TtfFontStyle)NAL.A(19924));
            TextNativeMethods.SetTextHeight(textHandle, NAL.afs(19928));
            // The text whose outline is drawn is the font name itself.
            int appended = TextNativeMethods.AppendCharacters(textHandle, fontName);
            pointsPtr = NAL.A(19932);
            extents = new float[NAL.A(19936)];
            // Returns the number of ints in the native buffer whose address is written into
            // pointsPtr.
            count = TextNativeMethods.GetOutLines(textHandle, NAL.A(19940), returnType, ref pointsPtr, extents);
            outline = new int[count];
            // The copy into managed memory must happen before DeleteTtfData frees the native
            // buffer on the next line.
            Marshal.Copy(pointsPtr, outline, NAL.A(19944), count);
            TextNativeMethods.DeleteTtfData(textHandle, pointsPtr);
            int finished = TextNativeMethods.FinishText(textHandle);
            TextNativeMethods.ReleaseTextHandle(textHandle);
            using Bitmap bitmap = DrawOutlines(outline, size, width, height);
            result = ToBitmapSource(bitmap);
            return result;
        }
        catch (Exception ex)
        {
            MBL.A(ex, fontName, size, width, height, returnType, fontPath, pointsPtr, extents, count, outline, result);
            throw;
        }
    }

    private static Bitmap DrawOutlines(int[] outline, float size, int width, int height)
    {
        Bitmap bitmap = default(Bitmap);
        Graphics graphics = default(Graphics);
        Matrix matrix = default(Matrix);
        float factor = default(float);
        float x = default(float);
        float y = default(float);
        float startX = default(float);
        float startY = default(float);
        int index = default(int);
        try
        {
            bitmap = new Bitmap(width, height);
            graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = (SmoothingMode)NAL.A(19996);
            matrix = new Matrix();
            // The translation and the negative Y scale flip the coordinates so that outline Y
            // values grow upward from near the bottom edge.
            matrix.Translate(NAL.afs(20000), height - NAL.A(20004));
            // Converts native integer units to pixels. For example, with size 20 and an
            // IntegerScale of 100, factor is 0.2, so an offset of 500 units moves 100 pixels.
            factor = size / TextNativeMethods.IntegerScale;
            matrix.Scale(factor, -factor);
            graphics.Transform = matrix;
            x = NAL.afs(20008);
            y = NAL.afs(20012);
            // The outline is a flat run of fixed-size records, each an opcode followed by relative
            // X and Y offsets. Codes that match no branch are skipped.
            for (index = NAL.A(20016); index < outline.Length; index += NAL.A(20064))
            {
                // This opcode moves the current point without drawing.
                if (outline[index] == NAL.A(20020))
                {
                    x += outline[index + NAL.A(20024)];
                    y += outline[index + NAL.A(20028)];
                }
                else if (outline[index] == NAL.A(20032))
                {
                    // This opcode draws a line from the previous point to the newly moved point.
                    startX = x;
                    startY = y;
                    x += outline[index + NAL.A(20036)];
                    y += outline[index + NAL.A(20040)];
                    graphics.DrawLine(Pens.Black, startX, startY, x, y);
                }
                else if (outline[index] == NAL.A(20044))
                {
                    startX = x;
                    startY = y;
                    x += outline[index + NAL.A(20048)];
                    y += outline[index + NAL.A(20052)];
                    // This opcode moves the point like the others, but draws a fixed-size
                    // rectangle anchored at the previous point.
                    graphics.DrawRectangle(Pens.Black, startX, startY, NAL.afs(20056), NAL.afs(20060));
                }
            }
            // Graphics is disposed before returning so that the caller gets a bitmap no longer
            // bound to a drawing surface.
            graphics.Dispose();
            return bitmap;
        }
        catch (Exception ex)
        {
            MBL.A(ex, outline, size, width, height, bitmap, graphics, matrix, factor, x, y, startX, startY, index);
            throw;
        }
    }
}
