/*
 * Shows a radio button's checked and unchecked pictures, optionally turned gray with adjusted
 * contrast. Setting CheckedBitmapUri, UncheckedBitmapUri or IsGrayscale fires a property-changed
 * callback that ends in UpdateRenderImages. That method loads each non-null Uri into a BitmapImage
 * and publishes either that image or a grayscale copy through RenderCheckedImageSource and
 * RenderUncheckedImageSource. The grayscale copy comes from ConvertToGrayscale, which rewrites
 * Bgra32 pixels in a WriteableBitmap and then hands it to ApplyContrast. Next to each render
 * source, an ImageBrush over the unconverted bitmap is stored as an opacity mask.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ScanMasterDesigner.Framework.Wpf.Controls
{
	public class GrayscalableImageRadioButton : RadioButton
	{
		public static readonly DependencyProperty IsGrayscaleProperty;

		public static readonly DependencyProperty CheckedBitmapUriProperty;

		public static readonly DependencyProperty UncheckedBitmapUriProperty;

		/// <summary>
		/// The Render image properties are outputs written by UpdateRenderImages. They have no
		/// change callback, so setting one directly loads nothing, and the next rebuild overwrites
		/// it.
		/// </summary>
		public static readonly DependencyProperty RenderCheckedImageSourceProperty;

		public static readonly DependencyProperty RenderUncheckedImageSourceProperty;

		public static readonly DependencyProperty RenderImageSourceProperty;

		/// <summary>
		/// The masks are plain fields, not dependency properties, so assigning them raises no
		/// change notice; only UpdateRenderImages refreshes them.
		/// </summary>
		private System.Windows.Media.Brush checkedOpacityMask;

		private System.Windows.Media.Brush uncheckedOpacityMask;

		public ImageSource RenderImageSource
		{
			get
			{
				try
				{
					return (ImageSource)GetValue(GrayscalableImageRadioButton.RenderImageSourceProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.RenderImageSourceProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public ImageSource RenderCheckedImageSource
		{
			get
			{
				try
				{
					return (ImageSource)GetValue(GrayscalableImageRadioButton.RenderCheckedImageSourceProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.RenderCheckedImageSourceProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public ImageSource RenderUncheckedImageSource
		{
			get
			{
				try
				{
					return (ImageSource)GetValue(GrayscalableImageRadioButton.RenderUncheckedImageSourceProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.RenderUncheckedImageSourceProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public bool IsGrayscale
		{
			get
			{
				try
				{
					return (bool)GetValue(GrayscalableImageRadioButton.IsGrayscaleProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.IsGrayscaleProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public Uri CheckedBitmapUri
		{
			get
			{
				try
				{
					return (Uri)GetValue(GrayscalableImageRadioButton.CheckedBitmapUriProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.CheckedBitmapUriProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public Uri UncheckedBitmapUri
		{
			get
			{
				try
				{
					return (Uri)GetValue(GrayscalableImageRadioButton.UncheckedBitmapUriProperty);
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetValue(GrayscalableImageRadioButton.UncheckedBitmapUriProperty, value);
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Holds the ImageBrush built from the unconverted checked bitmap, even while IsGrayscale
		/// is true.
		/// </summary>
		public System.Windows.Media.Brush CheckedOpacityMask
		{
			get
			{
				try
				{
					return this.checkedOpacityMask;
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.checkedOpacityMask = value;
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		public System.Windows.Media.Brush UncheckedOpacityMask
		{
			get
			{
				try
				{
					return this.uncheckedOpacityMask;
				}
				catch (Exception exception)
				{
					A.HEL.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					this.uncheckedOpacityMask = value;
				}
				catch (Exception exception)
				{
					A.HEL.D(exception, this, value);
					throw;
				}
			}
		}

		/// <summary>
		/// Registers every dependency property once per type, before any instance exists. Both Uri
		/// properties share OnImageSourceChanged, IsGrayscale uses OnIsGrayscaleChanged, and the
		/// three Render properties have no callbacks. IsGrayscale's default comes from a constant
		/// comparison.
		/// </summary>
		static GrayscalableImageRadioButton()
		{
			GrayscalableImageRadioButton.IsGrayscaleProperty = DependencyProperty.Register(A.HDL.A(61680), typeof(bool), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(A.IDL.A(19416) != 0, new PropertyChangedCallback(GrayscalableImageRadioButton.OnIsGrayscaleChanged)));
			GrayscalableImageRadioButton.CheckedBitmapUriProperty = DependencyProperty.Register(A.HDL.A(61703), typeof(Uri), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(null, new PropertyChangedCallback(GrayscalableImageRadioButton.OnImageSourceChanged)));
			GrayscalableImageRadioButton.UncheckedBitmapUriProperty = DependencyProperty.Register(A.HDL.A(61736), typeof(Uri), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(null, new PropertyChangedCallback(GrayscalableImageRadioButton.OnImageSourceChanged)));
			GrayscalableImageRadioButton.RenderCheckedImageSourceProperty = DependencyProperty.Register(A.HDL.A(61773), typeof(ImageSource), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(null));
			GrayscalableImageRadioButton.RenderUncheckedImageSourceProperty = DependencyProperty.Register(A.HDL.A(61822), typeof(ImageSource), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(null));
			GrayscalableImageRadioButton.RenderImageSourceProperty = DependencyProperty.Register(A.HDL.A(61875), typeof(ImageSource), typeof(GrayscalableImageRadioButton), new UIPropertyMetadata(null));
			// Overriding DefaultStyleKey makes WPF look up a default style keyed by this type
			// rather than RadioButton's, so the template must come from such a style.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GrayscalableImageRadioButton), new FrameworkPropertyMetadata(typeof(GrayscalableImageRadioButton)));
		}

		public GrayscalableImageRadioButton()
		{
		}

		/// <summary>
		/// UpdateForImageSource and UpdateForGrayscale both only call UpdateRenderImages, so either
		/// change rebuilds both the checked and the unchecked side.
		/// </summary>
		private void UpdateForImageSource()
		{
			try
			{
				this.UpdateRenderImages();
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}

		private void UpdateForGrayscale()
		{
			try
			{
				this.UpdateRenderImages();
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, this);
				throw;
			}
		}

		/// <summary>
		/// Each side is handled on its own. A null Uri skips that side and leaves its earlier
		/// render source and mask in place. A new BitmapImage is created from the Uri on every
		/// call, so each property change reloads the image.
		/// </summary>
		private void UpdateRenderImages()
		{
			BitmapImage checkedBitmap = null;
			ImageBrush checkedBrush = null;
			WriteableBitmap checkedGrayscaleBitmap = null;
			BitmapImage uncheckedBitmap = null;
			ImageBrush uncheckedBrush = null;
			WriteableBitmap uncheckedGrayscaleBitmap = null;
			try
			{
				if (this.CheckedBitmapUri != null)
				{
					checkedBitmap = null;
					if (!this.IsGrayscale)
					{
						checkedBitmap = new BitmapImage(this.CheckedBitmapUri);
						this.RenderCheckedImageSource = checkedBitmap;
					}
					else
					{
						checkedBitmap = new BitmapImage(this.CheckedBitmapUri);
						// In the grayscale branch checkedBitmap is still kept for the mask brush
						// below; only the render source gets the converted copy.
						checkedGrayscaleBitmap = GrayscalableImageRadioButton.ConvertToGrayscale(checkedBitmap);
						this.RenderCheckedImageSource = checkedGrayscaleBitmap;
					}
					checkedBrush = new ImageBrush(checkedBitmap);
					this.CheckedOpacityMask = checkedBrush;
				}
				if (this.UncheckedBitmapUri != null)
				{
					uncheckedBitmap = null;
					if (!this.IsGrayscale)
					{
						uncheckedBitmap = new BitmapImage(this.UncheckedBitmapUri);
						this.RenderUncheckedImageSource = uncheckedBitmap;
					}
					else
					{
						// Mirrors the checked branch: the render source gets the grayscale copy,
						// and the mask below uses the unconverted bitmap.
						uncheckedBitmap = new BitmapImage(this.UncheckedBitmapUri);
						uncheckedGrayscaleBitmap = GrayscalableImageRadioButton.ConvertToGrayscale(uncheckedBitmap);
						this.RenderUncheckedImageSource = uncheckedGrayscaleBitmap;
					}
					uncheckedBrush = new ImageBrush(uncheckedBitmap);
					this.UncheckedOpacityMask = uncheckedBrush;
				}
			}
			catch (Exception exception)
			{
				A.HEL.D(exception, this, checkedBitmap, checkedBrush, checkedGrayscaleBitmap, uncheckedBitmap, uncheckedBrush, uncheckedGrayscaleBitmap);
				throw;
			}
		}

		/// <summary>
		/// Returns a new WriteableBitmap and does not write to the source BitmapImage. It converts
		/// the source to Bgra32 and copies every pixel into a byte array. It then gives each
		/// pixel's color channels one shared gray value, writes the array back and runs
		/// ApplyContrast on the result in place.
		/// </summary>
		private static WriteableBitmap ConvertToGrayscale(BitmapImage source)
		{
			WriteableBitmap writeableBitmap = null;
			int bytesPerPixel = 0;
			byte[] pixels = null;
			int stride = 0;
			Int32Rect rect = default(Int32Rect);
			PixelFormat pixelFormat = default(PixelFormat);
			int index = 0;
			byte green = 0;
			byte red = 0;
			byte alpha = 0;
			double gray = 0;
			try
			{
				FormatConvertedBitmap formatConvertedBitmap = new FormatConvertedBitmap();
				// FormatConvertedBitmap supports ISupportInitialize, so Source and
				// DestinationFormat are set between BeginInit and EndInit. Forcing Bgra32 gives
				// the loop a fixed 32-bit byte layout whatever format the source had.
				formatConvertedBitmap.BeginInit();
				formatConvertedBitmap.Source = source;
				formatConvertedBitmap.DestinationFormat = PixelFormats.Bgra32;
				formatConvertedBitmap.EndInit();
				writeableBitmap = new WriteableBitmap(formatConvertedBitmap);
				pixelFormat = writeableBitmap.Format;
				// bytesPerPixel comes from the format's bit count, and stride is width times
				// bytesPerPixel with no padding. For example, with 4 bytes per pixel a 10-by-20
				// image gives a stride of 40 and an 800-byte array.
				bytesPerPixel = pixelFormat.BitsPerPixel / A.IDL.A(18960);
				pixels = new byte[writeableBitmap.PixelHeight * writeableBitmap.PixelWidth * bytesPerPixel];
				stride = writeableBitmap.PixelWidth * bytesPerPixel;
				writeableBitmap.CopyPixels(pixels, stride, A.IDL.A(18964));
				index = A.IDL.A(18968);
				// Starts at a fixed index and advances by a fixed step, reading one pixel's
				// channel bytes on each pass.
				while (index < pixels.Length)
				{
					byte blue = pixels[index];
					green = pixels[index + A.IDL.A(18972)];
					red = pixels[index + A.IDL.A(18976)];
					alpha = pixels[index + A.IDL.A(18980)];
					// The gray level is the sum of the three color bytes divided by a constant,
					// and the cast to byte drops the fraction. All three color bytes get that same
					// value, while alpha is written back unchanged, so transparency is kept.
					gray = (double)(blue + green + red) / A.IDL.afy(18984);
					pixels[index] = (byte)gray;
					pixels[index + A.IDL.A(18992)] = (byte)gray;
					pixels[index + A.IDL.A(18996)] = (byte)gray;
					pixels[index + A.IDL.A(19000)] = alpha;
					index += A.IDL.A(19004);
				}
				// The rect spans PixelWidth by PixelHeight, so the single WritePixels call
				// replaces the whole image.
				rect = new Int32Rect(A.IDL.A(19008), A.IDL.A(19012), writeableBitmap.PixelWidth, writeableBitmap.PixelHeight);
				writeableBitmap.WritePixels(rect, pixels, stride, A.IDL.A(19016));
				// The contrast amount is a constant, so every grayscale image gets the same
				// adjustment.
				GrayscalableImageRadioButton.ApplyContrast((double)A.IDL.afy(19020), writeableBitmap);
				return writeableBitmap;
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, new object[] { source, writeableBitmap, bytesPerPixel, pixels, stride, rect, pixelFormat, index, green, red, alpha, gray });
				throw;
			}
		}

		/// <summary>
		/// Changes a bitmap's contrast in place with the same copy, modify and write-back loop as
		/// ConvertToGrayscale. The passed contrast is first mapped to contrast plus a constant,
		/// divided by a constant, then squared, so the factor applied to each channel is not
		/// negative.
		/// </summary>
		private static void ApplyContrast(double contrast, WriteableBitmap bitmap)
		{
			double blueValue = 0;
			double greenValue = 0;
			double redValue = 0;
			int bytesPerPixel = 0;
			byte[] pixels = null;
			int stride = 0;
			Int32Rect rect = default(Int32Rect);
			PixelFormat pixelFormat = default(PixelFormat);
			int index = 0;
			byte alpha = 0;
			try
			{
				blueValue = (double)A.IDL.afy(19080);
				greenValue = (double)A.IDL.afy(19088);
				redValue = (double)A.IDL.afy(19096);
				pixelFormat = bitmap.Format;
				bytesPerPixel = pixelFormat.BitsPerPixel / A.IDL.A(19104);
				pixels = new byte[bitmap.PixelHeight * bitmap.PixelWidth * bytesPerPixel];
				stride = bitmap.PixelWidth * bytesPerPixel;
				bitmap.CopyPixels(pixels, stride, A.IDL.A(19108));
				contrast = (contrast + (double)A.IDL.afy(19112)) / (double)A.IDL.afy(19120);
				contrast = contrast * contrast;
				index = A.IDL.A(19128);
				while (index < pixels.Length)
				{
					byte blue = pixels[index];
					byte green = pixels[index + A.IDL.A(19132)];
					byte red = pixels[index + A.IDL.A(19136)];
					alpha = pixels[index + A.IDL.A(19140)];
					// Each channel goes through the same steps: divide by a constant, subtract an
					// offset, multiply by the squared factor, add an offset, multiply by a
					// constant, then clamp between a lower and an upper bound.
					redValue = red;
					redValue = redValue / (double)A.IDL.afy(19144);
					redValue = redValue - (double)A.IDL.afy(19152);
					redValue = redValue * contrast;
					redValue = redValue + (double)A.IDL.afy(19160);
					redValue = redValue * (double)A.IDL.afy(19168);
					// Clamping holds the result within fixed bounds before the cast to byte below.
					if (redValue > (double)A.IDL.afy(19176))
					{
						redValue = (double)A.IDL.afy(19184);
					}
					else if (redValue < (double)A.IDL.afy(19192))
					{
						redValue = (double)A.IDL.afy(19200);
					}
					greenValue = green;
					greenValue = greenValue / (double)A.IDL.afy(19208);
					greenValue = greenValue - (double)A.IDL.afy(19216);
					greenValue = greenValue * contrast;
					greenValue = greenValue + (double)A.IDL.afy(19224);
					greenValue = greenValue * (double)A.IDL.afy(19232);
					if (greenValue > (double)A.IDL.afy(19240))
					{
						greenValue = (double)A.IDL.afy(19248);
					}
					else if (greenValue < (double)A.IDL.afy(19256))
					{
						greenValue = (double)A.IDL.afy(19264);
					}
					blueValue = blue;
					blueValue = blueValue / (double)A.IDL.afy(19272);
					blueValue = blueValue - (double)A.IDL.afy(19280);
					blueValue = blueValue * contrast;
					blueValue = blueValue + (double)A.IDL.afy(19288);
					blueValue = blueValue * (double)A.IDL.afy(19296);
					if (blueValue > (double)A.IDL.afy(19304))
					{
						blueValue = (double)A.IDL.afy(19312);
					}
					else if (blueValue < (double)A.IDL.afy(19320))
					{
						blueValue = (double)A.IDL.afy(19328);
					}
					// The color bytes are written only after all three are computed, and alpha is
					// restored unchanged.
					pixels[index] = (byte)blueValue;
					pixels[index + A.IDL.A(19336)] = (byte)greenValue;
					pixels[index + A.IDL.A(19340)] = (byte)redValue;
					pixels[index + A.IDL.A(19344)] = alpha;
					index += A.IDL.A(19348);
				}
				rect = new Int32Rect(A.IDL.A(19352), A.IDL.A(19356), bitmap.PixelWidth, bitmap.PixelHeight);
				bitmap.WritePixels(rect, pixels, stride, A.IDL.A(19360));
			}
			catch (Exception exception)
			{
				A.HEL.A(exception, new object[] { contrast, bitmap, blueValue, greenValue, redValue, bytesPerPixel, pixels, stride, rect, pixelFormat, index, alpha });
				throw;
			}
		}

		/// <summary>
		/// WPF calls this after either Uri property changes, and the whole image rebuild runs
		/// inside that property set.
		/// </summary>
		private static void OnImageSourceChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				(dependencyObject as GrayscalableImageRadioButton).UpdateForImageSource();
			}
			catch (Exception exception)
			{
				A.HEL.D(exception, dependencyObject, e);
				throw;
			}
		}

		/// <summary>
		/// WPF calls this after IsGrayscale changes, rebuilding both images in the new mode.
		/// </summary>
		private static void OnIsGrayscaleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				(dependencyObject as GrayscalableImageRadioButton).UpdateForGrayscale();
			}
			catch (Exception exception)
			{
				A.HEL.D(exception, dependencyObject, e);
				throw;
			}
		}
	}
}
