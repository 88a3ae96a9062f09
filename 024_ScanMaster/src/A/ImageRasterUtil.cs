/*
 * Edits an IxtadorImage's ImageMagick raster in place: gray conversion, negation, brightness and
 * contrast, dithering to a fixed number of gray levels, and resampling to a target resolution.
 * Once a public method has changed ImageMagickImageData, it stamps ImageDataChangeSequenceId with
 * a new unique id, so each change gets a fresh id. If an exception is thrown, the method passes
 * it, together with its arguments and locals, to QPK and then rethrows it. The private helpers
 * build a gray lookup table, a gray palette and a bytes-per-pixel count, and only the palette is
 * used here, by the dithering.
 */
using ImageMagick;
using System;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.Shapes;
using Ixtador.Framework.Factory;
using System.Security.Permissions;
using System.Drawing.Imaging;
using ScanMaster.Customize;
using Ixtador.Framework;
namespace A {
  internal static class ImageRasterUtil {
    public static void ConvertToGray(IxtadorImage image) {
      try {
        image.ImageMagickImageData.ColorSpace = ColorSpace.Gray;
        // The id is refreshed only after the color space change succeeds, so a throw leaves the
        // old id in place.
        image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.A(e, image);
        // A bare throw rethrows the same exception with its original stack trace once QPK.A has
        // received it.
        throw;
      }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
    public static void Negate(IxtadorImage image) {
      try {
        // Only the RGB channels are inverted, so an alpha channel keeps its values.
        image.ImageMagickImageData.Negate(Channels.RGB);
        image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.A(e, image);
        throw;
      }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
    public static void AdjustBrightness(IxtadorImage image, int brightness) {
      try {
        // Brightness is passed as a percentage with contrast held at 0, so only brightness
        // changes. AdjustContrast below does the same with the two roles swapped.
        image.ImageMagickImageData.BrightnessContrast(new Percentage(brightness), new Percentage(0));
        image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.D(e, image, brightness);
        throw;
      }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
    public static void AdjustContrast(IxtadorImage image, int contrast) {
      try {
        image.ImageMagickImageData.BrightnessContrast(new Percentage(0), new Percentage(contrast));
        image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.D(e, image, contrast);
        throw;
      }
    }

    /// <summary>
    /// Builds a 256-entry table that splits the byte range into a number of bands equal to levels,
    /// with one value per band. When levels is 1 or less, the table passed in is left as it is.
    /// Each band is floor(255/levels) entries wide, and it gets one extra entry whenever the
    /// running sum of the fractions exceeds 1.0. For levels = 4 that is 63.75, so the bands are 63,
    /// 64, 64 and 63 entries wide.
    /// </summary>
    private static void FillGrayLevelTable(ref int[] table, int levels) {
      int num = 0;
      double num2 = 0.0;
      int num3 = 0;
      double num4 = 0.0;
      int num5 = 0;
      int num6 = 0;
      int num7 = 0;
      int num8 = 0;
      try {
        if (levels > 1) {
          table = new int[256];
          double num9 = (double)byte.MaxValue / (double)levels;
          num = (int)Math.Floor(num9);
          num2 = num9 - (double)num;
          num3 = 0;
          num4 = 0.0;
          num5 = 1;
          num6 = 0;
          num7 = 0;
          while (num7 < levels) {
            num4 += num2;
            if (num4 > 1.0) {
              num3 = num + 1;
              num4 -= 1.0;
            } else {
              num3 = num;
            }
            // The first band holds 255 and the last band holds 0, and the bands in between use the
            // formula.
            if (num7 == 0) {
              num5 = 255;
            } else if (num7 == levels - 1) {
              num5 = 0;
            } else {
              num5 = (num7 * -255 + 255) * 255 / (255 * levels);
            }
            for (num8 = 0; num8 < num3; num8 += 1) {
              table[num6] = num5;
              num6 += 1;
            }
            num7 += 1;
          }
          // If the fraction sum is still above 1.0 after the loop, the last table entry takes the
          // last band's value.
          if (num4 > 1.0) {
            table[(int)byte.MaxValue] = num5;
          }
        }
      } catch (Exception ex) {
        Exception e = ex;
        QPK.H(e, table, levels, num, num2, num3, num4, num5, num6, num7, num8);
        throw;
      }
    }

    /// <summary>
    /// Returns bytes per pixel. 32bpp RGB and premultiplied ARGB count as 3, and any format not
    /// listed counts as 4.
    /// </summary>
    private static int GetPixelSize(PixelFormat format) {
      int result = 0;
      try {
        result = 0;
        switch (format) {
        case PixelFormat.Format8bppIndexed:
          result = 1;
          break;
        case PixelFormat.Format16bppGrayScale:
          result = 2;
          break;
        case PixelFormat.Format24bppRgb:
          result = 3;
          break;
        default:
          if (format == PixelFormat.Format32bppRgb) {
            result = 3;
          } else if (format == PixelFormat.Format32bppPArgb) {
            result = 3;
          } else {
            result = 4;
          }
          break;
        }
        return result;
      } catch (Exception ex) {
        Exception e = ex;
        QPK.D(e, format, result);
        throw;
      }
    }

    /// <summary>
    /// Builds evenly spaced grays starting from black. The step is 255/(levels-1), cut down to a
    /// byte, so levels = 4 gives 0, 85, 170, 255 while levels = 3 gives 0, 127, 254. The method
    /// returns null when levels is 1 or less.
    /// </summary>
    private static MagickColor[] CreateGrayPalette(int levels) {
      MagickColor[] result = default(MagickColor[]);
      float num = 0.0F;
      byte b = 0;
      int num2 = 0;
      int num3 = 0;
      byte b2 = 0;
      try {
        if (levels > 1) {
          num = (float)((double)byte.MaxValue / (double)(levels - 1));
          b = (byte)((num > 255f) ? 255f : num);
          result = new MagickColor[levels];
          num2 = 0;
          while (num2 < levels) {
            num3 = num2 * (int)b;
            b2 = (byte)((num3 > 255) ? byte.MaxValue : num3);
            result[num2] = MagickColor.FromRgb(b2, b2, b2);
            num2++;
          }
        } else {
          result = null;
        }
        return result;
      } catch (Exception ex) {
        Exception e = ex;
        QPK.D(e, levels, result, num, b, num2, num3, b2);
        throw;
      }
    }

    [SecurityPermission(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.UnmanagedCode)]
		public static void DiffuseToGrayLevels(IxtadorImage image, int levels) {
      MagickColor[] array = default(MagickColor[]);
      QuantizeSettings quantizeSettings = default(QuantizeSettings);
      MagickImageCollection magickImageCollection = default(MagickImageCollection);
      int num = 0;
      MagickImage magickImage = default(MagickImage);
      try {
        // levels must be above 1. Otherwise the palette is null, and reading its Length below
        // throws, which the catch logs and rethrows.
        array = ImageRasterUtil.CreateGrayPalette(levels);
        quantizeSettings = new QuantizeSettings
        {
          DitherMethod = DitherMethod.FloydSteinberg
        };
        magickImageCollection = new MagickImageCollection();
        try {
          num = 0;
          while (num < array.Length) {
            // Each gray becomes a 1x1 image. Appended side by side, they form the strip whose
            // colors Remap limits the image to, and Floyd–Steinberg dithering spreads the rounding
            // error.
            magickImageCollection.Add(new MagickImage(array[num], 1, 1));
            num++;
          }
          magickImage = (MagickImage)magickImageCollection.AppendHorizontally();
          try {
            IMagickErrorInfo magickErrorInfo = image.ImageMagickImageData.Remap(magickImage, quantizeSettings);
            image.ImageMagickImageData.Format = MagickFormat.Png;
          } finally {
            // The strip is disposed first and then the collection, each in its own finally block,
            // even when Remap throws. The sequence id is refreshed only if all of this succeeds.
            if (magickImage != null) {
              magickImage.Dispose();
            }
          }
        } finally {
          if (magickImageCollection != null) {
            magickImageCollection.Dispose();
          }
        }
        image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
      } catch (Exception ex) {
        Exception e = ex;
        QPK.D(e, image, levels, array, quantizeSettings, magickImageCollection, num, magickImage);
        throw;
      }
    }

    /// <summary>
    /// Resizes the pixels so that the image's physical size matches the given dpi. An axis with no
    /// dpi keeps its current pixel count, and when neither dpi is set nothing happens.
    /// </summary>
    public static void Resample(IxtadorImage image, float? dpiHorizontal, float? dpiVertical, PixelInterpolateMethod interpolateMethod, Unit unit) {
      ImageProperties imageProperties = null;
      int width = 0;
      int height = 0;
      float customUnitsPerInch = 0.0F;
      float num = 0.0F;
      float num2 = 0.0F;
      try {
        if (dpiHorizontal.HasValue || dpiVertical.HasValue) {
          // If no image properties are stored under this key, nothing is resized.
          imageProperties = image.Extender.GetProperty<ImageProperties>("{CA2BEE6B-91CC-4AE5-8573-4DE7F3F8DF79}");
          if (imageProperties != null) {
            width = 0;
            height = 0;
            customUnitsPerInch = unit.CustomUnitsPerInch;
            if (dpiHorizontal.HasValue) {
              // The physical size in inches is the absolute image size divided by the unit's
              // CustomUnitsPerInch. For example, ImageWidth 50.8 with 25.4 units per inch is 2
              // inches, and 300 dpi then gives 600 pixels.
              num = (float)Math.Abs(image.ImageWidth) / customUnitsPerInch;
              width = (int)Math.Round((double)(dpiHorizontal.Value * num));
            } else {
              width = (int)image.ImageMagickImageData.Width;
            }
            if (dpiVertical.HasValue) {
              num2 = (float)Math.Abs(image.ImageHeight) / customUnitsPerInch;
              height = (int)Math.Round((double)(dpiVertical.Value * num2));
            } else {
              height = (int)image.ImageMagickImageData.Height;
            }
            image.ImageMagickImageData.InterpolativeResize((uint)width, (uint)height, interpolateMethod);
            image.ImageDataChangeSequenceId = IdFactory.GetUniqueId();
            // The stored dpi values are updated only when UseRasterProfile is false. Otherwise
            // only the pixels change.
            if (!imageProperties.UseRasterProfile) {
              if (image.ImageMagickImageData != null) {
                if (dpiHorizontal.HasValue) {
                  imageProperties.DpiHorizontal = dpiHorizontal.Value;
                }
                if (dpiVertical.HasValue) {
                  imageProperties.DpiVertical = dpiVertical.Value;
                }
              }
            }
          }
        }
      } catch (Exception ex) {
        Exception e = ex;
        QPK.A(e, image, dpiHorizontal, dpiVertical, interpolateMethod, unit, imageProperties, width, height, customUnitsPerInch, num, num2);
        throw;
      }
    }
  }
}
