/*
 * Produces RenderImageSource, the image the control exposes for rendering, from BitmapUri and the
 * IsGrayscale flag. A change to either property reloads the bitmap from the URI. In grayscale mode
 * the pixels are averaged to gray, their contrast is reduced, and the original image is set as the
 * opacity mask so transparent areas stay transparent. The default style key is overridden so the
 * control's look comes from a style keyed by this type.
 */
#region Usings
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
#endregion

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class GrayscalableImage : UserControl
    {
        #region Dependency properties
        public static readonly DependencyProperty IsGrayscaleProperty =
            DependencyProperty.Register(
                "IsGrayscale",
                typeof(bool),
                typeof(GrayscalableImage),
                new UIPropertyMetadata(false, OnIsGrayscaleChanged));

        public static readonly DependencyProperty BitmapUriProperty =
            DependencyProperty.Register(
                "BitmapUri",
                typeof(Uri),
                typeof(GrayscalableImage),
                new UIPropertyMetadata(null, OnImageSourceChanged));

        /// <summary>
        /// Output only: RenderIt sets it each time BitmapUri or IsGrayscale changes.
        /// </summary>
        public static readonly DependencyProperty RenderImageSourceProperty =
            DependencyProperty.Register(
                "RenderImageSource",
                typeof(ImageSource),
                typeof(GrayscalableImage),
                new UIPropertyMetadata(null));
        #endregion

        #region Constructors
        public GrayscalableImage()
		{
		}

		static GrayscalableImage()
		{
			DefaultStyleKeyProperty.OverrideMetadata(
				typeof(GrayscalableImage),
				new FrameworkPropertyMetadata(typeof(GrayscalableImage)));
		}
        #endregion

        #region Properties
        public ImageSource RenderImageSource
        {
            get { return (ImageSource)GetValue(RenderImageSourceProperty); }
            set { SetValue(RenderImageSourceProperty, value); }
        }

        public bool IsGrayscale
        {
            get { return (bool)GetValue(IsGrayscaleProperty); }
            set { SetValue(IsGrayscaleProperty, value); }
        }

        public Uri BitmapUri
        {
            get { return (Uri)GetValue(BitmapUriProperty); }
            set { SetValue(BitmapUriProperty, value); }
        }
        #endregion

        #region Private stuff
        private static void OnImageSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GrayscalableImage).OnImagerOrIsGrayscaleChanged();
        }

        private void OnImagerOrIsGrayscaleChanged()
        {
            RenderIt();
        }
        #endregion

        #region Other stuff
        private static void OnIsGrayscaleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as GrayscalableImage).OnIsGrayscaleChanged();
        }

        private void OnIsGrayscaleChanged()
        {
            RenderIt();
        }

        private void RenderIt()
        {
            // With no URI nothing is reset, so the last rendered image and mask stay in place.
            if (this.BitmapUri != null)
            {
                if (IsGrayscale)
                {
                    var source = new BitmapImage(this.BitmapUri);
                    var bmp = ConvertToGrayScale(source);
                    this.RenderImageSource = bmp;
                    var brush = new ImageBrush(source);
                    // The mask uses the unconverted image, so its alpha decides which parts of the
                    // gray image show.
                    this.OpacityMask = brush;
                }
                else
                {
                    this.RenderImageSource = new BitmapImage(this.BitmapUri);
                    // Clearing the mask here undoes a mask left from an earlier grayscale render.
                    this.OpacityMask = null;
                }
            }
        }

        private static WriteableBitmap ConvertToGrayScale(BitmapImage source)
        {
            // The converter yields 32-bit BGRA pixels, four bytes each with alpha last.
            var format = new FormatConvertedBitmap();
            format.BeginInit();
            format.Source = source;
            format.DestinationFormat = PixelFormats.Bgra32;
            format.EndInit();

            var bmp = new WriteableBitmap(format);
            // Bgra32 has 32 bits per pixel, so bpp is 4; a 10x2 image needs an 80-byte buffer with
            // a 40-byte stride.
            var bpp = bmp.Format.BitsPerPixel / 8;
            var pixels = new Byte[bmp.PixelHeight * bmp.PixelWidth * bpp];
            var stride = bmp.PixelWidth * bpp;
            bmp.CopyPixels(pixels, stride, 0);
            for (var i = 0; i < pixels.Length; i += 4)
            {
                // Bgra32 stores blue first; the plain average below gives the same gray whichever
                // order the three colour bytes are read in.
                var r = pixels[i];
                var g = pixels[i + 1];
                var b = pixels[i + 2];
                var a = pixels[i + 3];
                // Example: bytes 30, 60 and 91 average to 60.33, which the byte cast truncates to
                // 60; alpha is written back unchanged.
                var x = (r + g + b) / 3d;
                pixels[i] = (byte)x;
                pixels[i + 1] = (byte)x;
                pixels[i + 2] = (byte)x;
                pixels[i + 3] = a;
            }
            var rect = new Int32Rect(0, 0, bmp.PixelWidth, bmp.PixelHeight);
            bmp.WritePixels(rect, pixels, stride, 0);
            // Applied after the gray pixels are written back, because AdjustContrast reads its
            // input from the bitmap itself.
            AdjustContrast(0.8, bmp);

            return bmp;
        }

        /// <summary>
        /// Pulls every colour byte toward or away from mid-gray by a factor derived from i and
        /// writes the result back into the same bitmap. It steps four bytes per pixel, matching the
        /// Bgra32 bitmap that ConvertToGrayScale passes.
        /// </summary>
        private static void AdjustContrast(double i, WriteableBitmap wb)
        {
            var format = wb.Format;
            var bpp = format.BitsPerPixel / 8;
            var pixels = new Byte[wb.PixelHeight * wb.PixelWidth * bpp];
            var stride = wb.PixelWidth * bpp;
            wb.CopyPixels(pixels, stride, 0);
            // The factor becomes ((i + 1) / 2) squared: for 0.8 that is 0.9 squared, or 0.81,
            // which is below 1, so contrast drops; an i above 1 gives a factor above 1 and more
            // contrast.
            i = (i + 1d) / 2d;
            i *= i;
            for (var j = 0; j < pixels.Length; j += 4)
            {
                var b = pixels[j];
                var g = pixels[j + 1];
                var r = pixels[j + 2];
                var a = pixels[j + 3];

                // Worked example with factor 0.81: 255 maps to (0.5 * 0.81 + 0.5) * 255 = 230.8,
                // cast to 230, and 0 maps to 24.2, cast to 24, so the output stays between 24 and
                // 230.
                var x = r / 255d;
                x = x - 0.5d;
                x = x * i;
                x = x + 0.5d;
                x = x * 255d;
                // The clamps keep results within a byte when the factor exceeds 1; with 0.8 they
                // never trigger.
                if (x > 255d)
                {
                    x = 255d;
                }
                else if (x < 0)
                {
                    x = 0;
                }

                var y = g / 255d;
                y = y - 0.5d;
                y = y * i;
                y = y + 0.5d;
                y = y * 255d;
                if (y > 255d)
                {
                    y = 255;
                }
                else if (y < 0)
                {
                    y = 0;
                }

                var z = b / 255d;
                z = z - 0.5d;
                z = z * i;
                z = z + 0.5d;
                z = z * 255d;
                if (z > 255)
                {
                    z = 255;
                }
                else if (z < 0)
                {
                    z = 0;
                }

                pixels[j] = (Byte)z;
                pixels[j + 1] = (Byte)y;
                pixels[j + 2] = (Byte)x;
                // Alpha is kept, so the contrast pass does not change transparency.
                pixels[j + 3] = a;
            }
            var rect = new Int32Rect(0, 0, wb.PixelWidth, wb.PixelHeight);
            wb.WritePixels(rect, pixels, stride, 0);
        }
        #endregion
    }
}
