/*
 * Turns a System.Drawing.Bitmap into a WPF BitmapSource through a GDI bitmap handle, which is
 * released once the BitmapSource exists. Writing back is refused, and every failure is logged with
 * the call's arguments and rethrown.
 */
using System;
using System.Drawing;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace ScanMasterDesigner.Framework.Wpf.Converters
{
    public class BitmapToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Bitmap sourceBitmap = null;
            IntPtr hbitmap = IntPtr.Zero;

                try
                {
                    // A null value casts to null and yields null; any other non-Bitmap value
                    // throws InvalidCastException.
                    sourceBitmap = (Bitmap)value; 
                    if (sourceBitmap == null) return null;

                    // GetHbitmap allocates a GDI object owned by the caller, which is why
                    // DeleteObject follows once the BitmapSource has been created from it.
                    hbitmap = sourceBitmap.GetHbitmap();
                    // Int32Rect.Empty takes the whole bitmap, FromEmptyOptions keeps its pixel
                    // size, and IntPtr.Zero means no palette.
                    BitmapSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(hbitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    uint deleteResult = Ixtador.Framework.Native.Gdi32NativeMethods.DeleteObject(hbitmap);
                    return imageSource;
                }
                catch (System.Exception ex)
                {
                    BaseLogger.HandleException(ex, this, value, targetType, parameter, culture, sourceBitmap, hbitmap);
                    throw;
                }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) //Writing back to the value is not supported.
        {
            try
            {
                throw new NotSupportedException();
            }
            catch (System.Exception ex)
            {
                BaseLogger.HandleException(ex, this, value, targetType, parameter, culture);
                throw;
            }
        }
    }
}
