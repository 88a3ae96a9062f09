/*
 * Backs a dialog for resizing one or more raster images. It keeps one horizontal and one vertical
 * scale factor, the DPI fields, and derives every displayed value from them: pixel counts,
 * percentages and resolutions in a chosen unit. The constructor compares the first image's raster
 * size with its converted size and leaves a factor null when the images' ratios differ. Each
 * editable property converts its input back to a DPI through the HorizontalDpi or VerticalDpi
 * setter, which copies one axis to the other while the aspect-ratio lock is on. It then raises
 * change notifications so bound views re-read the derived values, and input bounds are computed on
 * demand from MaxDpi and MinDpi.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    using System;
    using System.Collections.Generic;
    using ImageMagick;
    using Ixtador.Framework;
    using Ixtador.Framework.Shapes;
    using ScanMaster.CadForms;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMasterDesigner.Framework;
    using ScanMaster;

    /// <summary>
    /// Derived values are recomputed in getters rather than cached. Only horizontalDpi, verticalDpi
    /// and the store-backed choices carry editable state, while pixelWidth, pixelHeight,
    /// imageWidthInPixels and imageHeightInPixels are fixed once the constructor finishes.
    /// </summary>
    internal class ImageResizeViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Scale factor from converted image width to raster pixels. When it is null,
        /// HorizontalPixels, HorizontalResolutionPercentage and HorizontalResolution all return
        /// null as well.
        /// </summary>
        private float? horizontalDpi;
        private float? verticalDpi;
        /// <summary>
        /// Raster width of the first image as reported by ImageMagick; divided by
        /// imageWidthInPixels it gives the reference ratio used by the percentage properties and
        /// the per-axis resolution bounds.
        /// </summary>
        private float pixelWidth;
        private float pixelHeight;
        /// <summary>
        /// First image's ImageWidth after Unit.ConvertToUnits with the caller's unit and a pixel
        /// unit; it is the multiplier between a DPI factor and a pixel count. It stays zero for an
        /// empty list, and the float divisions in the getters then yield NaN or infinity instead of
        /// throwing.
        /// </summary>
        private float imageWidthInPixels;
        private float imageHeightInPixels;
        /// <summary>
        /// Field-backed and raises no change notification when set.
        /// </summary>
        private PixelInterpolateMethod interpolationMethod;
        /// <summary>
        /// Limits of the DPI range, 100000 and 100 after construction; every Max/Min bound property
        /// is computed from them.
        /// </summary>
        private float maxDpi;
        private float minDpi;
        /// <summary>
        /// Unit choices offered to the view, keyed by enum value, with display names that match the
        /// strings ResolutionUnitText returns.
        /// </summary>
        private Dictionary<RasterResolutionUnitStyle, string> resolutionUnitList;
        private bool isMultipleImages;

        /// <summary>
        /// Only the first image supplies the stored sizes; the others are used just to test whether
        /// its width and height ratios hold for all of them. A null list throws
        /// NullReferenceException at images.Count, and the catch rethrows it unchanged.
        /// </summary>
        public ImageResizeViewModel(List<IxtadorImage> images, Unit unit)
        {
            try
            {
                this.MaxDpi = 100000f;
                this.MinDpi = 100f;
                // Both factors start null, so with an empty list every derived axis value reports
                // null.
                this.horizontalDpi = null;
                this.verticalDpi = null;
                // Display names for the offered ImageMagick interpolation methods, placed in the
                // property store for binding.
                this.InterpolationMethodItems = new Dictionary<PixelInterpolateMethod, string>()
                {
                    { PixelInterpolateMethod.Undefined, "Undefined" },
                    { PixelInterpolateMethod.Average, "Average" },
                    { PixelInterpolateMethod.Average9, "Average9" },
                    { PixelInterpolateMethod.Average16, "Average16" },
                    { PixelInterpolateMethod.Background, "Background" },
                    { PixelInterpolateMethod.Bilinear, "Bilinear" },
                    { PixelInterpolateMethod.Blend, "Blend" },
                    { PixelInterpolateMethod.Catrom, "Catrom" },
                    { PixelInterpolateMethod.Integer, "Integer" },
                    { PixelInterpolateMethod.Mesh, "Mesh" },
                    { PixelInterpolateMethod.Nearest, "Nearest" }
                };
                // The IsMaintainAspectRatio setter runs its coupling here; both DPI fields are
                // still null, so it only copies null and raises notifications.
                this.InterpolationMethod = PixelInterpolateMethod.Undefined;
                this.IsMaintainAspectRatio = true;
                // The ResizeMode setter also raises the full set of resolution notifications.
                this.ResizeMode = ImageResizeStyle.Pixels;
                this.ResolutionUnitList = new Dictionary<RasterResolutionUnitStyle, string>();
                this.ResolutionUnitList.Add(RasterResolutionUnitStyle.Pixel, "Pixel");
                this.ResolutionUnitList.Add(RasterResolutionUnitStyle.Centimeter, "Centimeter");
                this.ResolutionUnitList.Add(RasterResolutionUnitStyle.Inch, "Inch");
                this.ResolutionUnitList.Add(RasterResolutionUnitStyle.Feet, "Feet");
                this.ResolutionUnitList.Add(RasterResolutionUnitStyle.Centiinch, "Centiinch");
                // The starting unit comes from the application-wide preference.
                this.ResolutionUnit = ApplicationPreference.Instance.ResolutionUnit;
                this.IsMultipleImages = images.Count > 1;
                // With no images the size fields stay zero and both DPI fields stay null.
                if (images.Count > 0)
                {
                    IxtadorImage firstImage = images[0];
                    // imageWidth is ImageWidth converted between the caller's unit and pixels,
                    // while width is the actual raster width. Their ratio is the starting factor:
                    // a raster 1000 wide whose converted width is 500 gives horizontalRatio 2, so
                    // HorizontalPixels starts at 2 × 500 = 1000.
                    float imageWidth = Unit.ConvertToUnits(unit, new Unit(UnitType.Pixel), firstImage.ImageWidth);
                    float imageHeight = Unit.ConvertToUnits(unit, new Unit(UnitType.Pixel), firstImage.ImageHeight);
                    float width = (float)firstImage.ImageMagickImageData.Width;
                    float height = (float)firstImage.ImageMagickImageData.Height;
                    float horizontalRatio = width / imageWidth;
                    float verticalRatio = height / imageHeight;
                    this.imageWidthInPixels = imageWidth;
                    this.imageHeightInPixels = imageHeight;
                    this.pixelWidth = width;
                    this.pixelHeight = height;
                    bool isSameHorizontal = true;
                    bool isSameVertical = true;
                    // Each further image's ratios are compared with the first image's by exact
                    // float equality, so values that differ only by rounding count as different. A
                    // single image skips the loop and keeps both flags true.
                    for (int i = 1; i < images.Count; i++)
                    {
                        IxtadorImage item = images[i];
                        float itemImageWidth = Unit.ConvertToUnits(unit, new Unit(UnitType.Pixel), item.ImageWidth);
                        float itemImageHeight = Unit.ConvertToUnits(unit, new Unit(UnitType.Pixel), item.ImageHeight);
                        float itemWidth = (float)item.ImageMagickImageData.Width;
                        float itemHeight = (float)item.ImageMagickImageData.Height;
                        float itemHorizontalRatio = itemWidth / itemImageWidth;
                        float itemVerticalRatio = itemHeight / itemImageHeight;
                        if (itemHorizontalRatio != horizontalRatio)
                        {
                            isSameHorizontal = false;
                        }
                        if (itemVerticalRatio != verticalRatio)
                        {
                            isSameVertical = false;
                        }
                        // Once both flags are false no later image can change the outcome, so the
                        // scan stops early.
                        if (!isSameVertical && !isSameHorizontal)
                        {
                            break;
                        }
                    }
                    // The fields are written directly rather than through HorizontalDpi and
                    // VerticalDpi, so the aspect-ratio copying in those setters does not run and
                    // the two factors can start different even though the lock is on. A field
                    // whose flag test fails stays null.
                    if (isSameVertical)
                    {
                        this.horizontalDpi = new float?(horizontalRatio);
                    }
                    if (isSameHorizontal)
                    {
                        this.verticalDpi = new float?(verticalRatio);
                    }
                }
                // Raised once after all fields are set, so bound views read consistent derived
                // values.
                this.RaiseResolutionPropertiesChanged();
            }
            catch (System.Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Expresses HorizontalDpi against the first image's reference ratio, scaled by the
        /// constant 0.0393701: dpi × 0.0393701 / (pixelWidth / imageWidthInPixels). With ratio 2
        /// and dpi 4 this gives 4 × 0.0393701 / 2 = 0.0787402; a null DPI gives null.
        /// </summary>
        public float? HorizontalResolutionPercentage
        {
            get
            {
                try
                {
                    float? horizontalDpi = this.HorizontalDpi;
                    if (horizontalDpi.HasValue)
                    {
                        float imageWidth = this.pixelWidth / this.imageWidthInPixels;
                        horizontalDpi = this.HorizontalDpi;
                        return new float?(horizontalDpi.Value * 0.0393701f / imageWidth);
                    }
                    horizontalDpi = null;
                    return horizontalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    float imageWidthRatio = this.pixelWidth / this.imageWidthInPixels;
                    float? percentage = value;
                    float ratio = imageWidthRatio;
                    // Inverse of the getter: dpi = percentage × ratio / 0.0393701, so 0.0787402
                    // with ratio 2 gives back 4, and null clears the factor. Writing through
                    // HorizontalDpi lets the lock copy the value to the vertical axis, which is
                    // why both percentages are raised.
                    this.HorizontalDpi = (percentage.HasValue ? new float?(percentage.GetValueOrDefault() * ratio / 0.0393701f) : null);
                    this.RaisePropertyChanged(() => VerticalResolutionPercentage);
                    this.RaisePropertyChanged(() => HorizontalResolutionPercentage);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of HorizontalResolutionPercentage, using pixelHeight /
        /// imageHeightInPixels as the reference ratio.
        /// </summary>
        public float? VerticalResolutionPercentage
        {
            get
            {
                try
                {
                    float? verticalDpi = this.VerticalDpi;
                    if (verticalDpi.HasValue)
                    {
                        float imageHeight = this.pixelHeight / this.imageHeightInPixels;
                        verticalDpi = this.VerticalDpi;
                        return new float?(verticalDpi.Value * 0.0393701f / imageHeight);
                    }
                    verticalDpi = null;
                    return verticalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    float imageHeightRatio = this.pixelHeight / this.imageHeightInPixels;
                    float? percentage = value;
                    float ratio = imageHeightRatio;
                    // Mirrors the horizontal setter with the height ratio; null clears
                    // VerticalDpi, and with the lock on HorizontalDpi too.
                    this.VerticalDpi = (percentage.HasValue ? new float?(percentage.GetValueOrDefault() * ratio / 0.0393701f) : null);
                    this.RaisePropertyChanged(() => VerticalResolutionPercentage);
                    this.RaisePropertyChanged(() => HorizontalResolutionPercentage);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Pixel count along the width: HorizontalDpi × imageWidthInPixels. Because the constructor
        /// sets the factor to pixelWidth / imageWidthInPixels, this starts equal to the raster
        /// width up to float rounding.
        /// </summary>
        public float? HorizontalPixels
        {
            get
            {
                try
                {
                    float? horizontalDpi = this.HorizontalDpi;
                    if (horizontalDpi.HasValue)
                    {
                        horizontalDpi = this.HorizontalDpi;
                        float width = this.imageWidthInPixels;
                        return (horizontalDpi.HasValue ? new float?(horizontalDpi.GetValueOrDefault() * width) : null);
                    }
                    horizontalDpi = null;
                    return horizontalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Unlike the percentage and resolution setters, a null input is ignored and
                    // leaves the factor unchanged.
                    if (value.HasValue)
                    {
                        // The new factor is value / imageWidthInPixels, so 1500 with a width of
                        // 500 gives 3. VerticalPixels is raised because the lock may have copied
                        // that factor to the vertical axis.
                        this.HorizontalDpi = new float?(value.Value / this.imageWidthInPixels);
                        this.RaisePropertyChanged(() => VerticalPixels);
                    }
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of HorizontalPixels: VerticalDpi × imageHeightInPixels.
        /// </summary>
        public float? VerticalPixels
        {
            get
            {
                try
                {
                    float? verticalDpi = this.VerticalDpi;
                    if (verticalDpi.HasValue)
                    {
                        verticalDpi = this.VerticalDpi;
                        float height = this.imageHeightInPixels;
                        return (verticalDpi.HasValue ? new float?(verticalDpi.GetValueOrDefault() * height) : null);
                    }
                    verticalDpi = null;
                    return verticalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    if (value.HasValue)
                    {
                        // value / imageHeightInPixels, with HorizontalPixels raised because the
                        // lock may have changed the horizontal factor.
                        this.VerticalDpi = new float?(value.Value / this.imageHeightInPixels);
                        this.RaisePropertyChanged(() => HorizontalPixels);
                    }
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Shows HorizontalDpi in the selected unit through ConvertDpiToResolution; null stays
        /// null.
        /// </summary>
        public float? HorizontalResolution
        {
            get
            {
                try
                {
                    return ConvertDpiToResolution(this.HorizontalDpi, this.ResolutionUnit);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // ConvertResolutionToDpi inverts the getter's conversion for the same unit, so
                    // reading back returns the typed value. Both axes are raised because the lock
                    // may have changed the other one.
                    this.HorizontalDpi = ConvertResolutionToDpi(value, this.ResolutionUnit, this.imageWidthInPixels);
                    this.RaisePropertyChanged(() => HorizontalResolution);
                    this.RaisePropertyChanged(() => VerticalResolution);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        public float? VerticalResolution
        {
            get
            {
                try
                {
                    return ConvertDpiToResolution(this.VerticalDpi, this.ResolutionUnit);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Same round trip for the vertical factor through VerticalDpi.
                    this.VerticalDpi = ConvertResolutionToDpi(value, this.ResolutionUnit, this.imageHeightInPixels);
                    this.RaisePropertyChanged(() => HorizontalResolution);
                    this.RaisePropertyChanged(() => VerticalResolution);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        public bool IsMaintainAspectRatio
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => IsMaintainAspectRatio);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // The value is stored before it is read back, so the check sees the new
                    // setting.
                    this.SetToStore(() => IsMaintainAspectRatio, value);
                    if (this.IsMaintainAspectRatio)
                    {
                        // Turning the lock on copies the horizontal factor onto the vertical one,
                        // field to field, so horizontal wins. Turning it off leaves both factors
                        // as they are.
                        this.verticalDpi = this.horizontalDpi;
                        this.RaiseResolutionPropertiesChanged();
                    }
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        public ImageResizeStyle ResizeMode
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => ResizeMode);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Every resolution notification is raised on each set, whether or not the
                    // stored value changed.
                    bool changed = this.SetToStore(() => ResizeMode, value);
                    this.RaiseResolutionPropertiesChanged();
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        public Dictionary<PixelInterpolateMethod, string> InterpolationMethodItems
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => InterpolationMethodItems);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    // Store-backed; setting it raises nothing beyond what SetToStore itself does.
                    bool changed = this.SetToStore(() => InterpolationMethodItems, value);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        public PixelInterpolateMethod InterpolationMethod
        {
            get
            {
                try
                {
                    return this.interpolationMethod;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.interpolationMethod = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Applies the HorizontalResolutionPercentage formula to MaxDpi: with reference ratio 2 it
        /// is 100000 / 2 × 0.0393701 = 1968.505.
        /// </summary>
        public float MaxHorizontalResolution
        {
            get
            {
                try
                {
                    float imageWidth = this.pixelWidth / this.imageWidthInPixels;
                    return this.MaxDpi / imageWidth * 0.0393701f;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Same formula with MinDpi: 100 / 2 × 0.0393701 = 1.968505 for reference ratio 2.
        /// </summary>
        public float MinHorizontalResolution
        {
            get
            {
                try
                {
                    float imageWidth = this.pixelWidth / this.imageWidthInPixels;
                    return this.MinDpi / imageWidth * 0.0393701f;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of MaxHorizontalResolution, using pixelHeight /
        /// imageHeightInPixels.
        /// </summary>
        public float MaxVerticalResolution
        {
            get
            {
                try
                {
                    float imageHeight = this.pixelHeight / this.imageHeightInPixels;
                    return this.MaxDpi / imageHeight * 0.0393701f;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of MinHorizontalResolution, using pixelHeight /
        /// imageHeightInPixels.
        /// </summary>
        public float MinVerticalResolution
        {
            get
            {
                try
                {
                    float imageHeight = this.pixelHeight / this.imageHeightInPixels;
                    return this.MinDpi / imageHeight * 0.0393701f;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Pixel bounds reuse the HorizontalPixels formula with the DPI limits: 100000 × a width of
        /// 500 = 50,000,000. With an empty list all four pixel bounds are zero.
        /// </summary>
        public float MaxHorizontalPixels
        {
            get
            {
                try
                {
                    return this.MaxDpi * this.imageWidthInPixels;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Upper pixel bound along the height: MaxDpi × imageHeightInPixels.
        /// </summary>
        public float MaxVerticalPixels
        {
            get
            {
                try
                {
                    return this.MaxDpi * this.imageHeightInPixels;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Lower pixel bound along the width: 100 × 500 = 50,000 for a width of 500.
        /// </summary>
        public float MinHorizontalPixels
        {
            get
            {
                try
                {
                    return this.MinDpi * this.imageWidthInPixels;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Lower pixel bound along the height: MinDpi × imageHeightInPixels.
        /// </summary>
        public float MinVerticalPixels
        {
            get
            {
                try
                {
                    return this.MinDpi * this.imageHeightInPixels;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain field with no change notification. Bounds derived from it refresh only when a view
        /// re-reads them, for example after RaiseResolutionPropertiesChanged.
        /// </summary>
        public float MaxDpi
        {
            get
            {
                try
                {
                    return this.maxDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.maxDpi = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Plain field with no change notification; lower bounds and, for reciprocal units,
        /// MaxResolution read it.
        /// </summary>
        public float MinDpi
        {
            get
            {
                try
                {
                    return this.minDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.minDpi = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Replacing the list raises no notification.
        /// </summary>
        public Dictionary<RasterResolutionUnitStyle, string> ResolutionUnitList
        {
            get
            {
                try
                {
                    return this.resolutionUnitList;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.resolutionUnitList = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Store-backed; every resolution value and MaxResolution and MinResolution depend on it,
        /// so the setter raises them all.
        /// </summary>
        public RasterResolutionUnitStyle ResolutionUnit
        {
            get
            {
                try
                {
                    return this.GetFromStore(() => ResolutionUnit);
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    bool changed = this.SetToStore(() => ResolutionUnit, value);
                    this.RaiseResolutionPropertiesChanged();
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Display name for the current unit, matching the strings in ResolutionUnitList; any enum
        /// value outside the switch falls back to "Pixel".
        /// </summary>
        public string ResolutionUnitText
        {
            get
            {
                try
                {
                    string str = "Pixel";
                    RasterResolutionUnitStyle resolutionUnit = this.ResolutionUnit;
                    switch (resolutionUnit)
                    {
                        case RasterResolutionUnitStyle.Pixel:
                            {
                                str = "Pixel";
                                break;
                            }
                        case RasterResolutionUnitStyle.Centimeter:
                            {
                                str = "Centimeter";
                                break;
                            }
                        case RasterResolutionUnitStyle.Inch:
                            {
                                str = "Inch";
                                break;
                            }
                        case RasterResolutionUnitStyle.Feet:
                            {
                                str = "Feet";
                                break;
                            }
                        case RasterResolutionUnitStyle.Centiinch:
                            {
                                str = "Centiinch";
                                break;
                            }
                    }
                    return str;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Bound for the resolution fields in the current unit; see GetMaxResolution.
        /// </summary>
        public float MaxResolution
        {
            get
            {
                try
                {
                    return this.GetMaxResolution();
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Bound for the resolution fields in the current unit; see GetMinResolution.
        /// </summary>
        public float MinResolution
        {
            get
            {
                try
                {
                    return this.GetMinResolution();
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Every horizontal editor ends its write here. With the lock on, the vertical field gets
        /// the same value, null included, and VerticalDpi is raised; HorizontalDpi itself is not
        /// raised, so callers raise the derived properties they affect.
        /// </summary>
        public float? HorizontalDpi
        {
            get
            {
                try
                {
                    return this.horizontalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.horizontalDpi = value;
                    if (this.IsMaintainAspectRatio)
                    {
                        this.verticalDpi = this.horizontalDpi;
                        this.RaisePropertyChanged(() => VerticalDpi);
                    }
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Mirror of HorizontalDpi. With the lock on, whichever axis is written last sets both.
        /// </summary>
        public float? VerticalDpi
        {
            get
            {
                try
                {
                    return this.verticalDpi;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    this.verticalDpi = value;
                    if (this.IsMaintainAspectRatio)
                    {
                        this.horizontalDpi = this.verticalDpi;
                        this.RaisePropertyChanged(() => HorizontalDpi);
                    }
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Set once in the constructor from the list count; the private setter raises no
        /// notification.
        /// </summary>
        public bool IsMultipleImages
        {
            get
            {
                try
                {
                    return this.isMultipleImages;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
            private set
            {
                try
                {
                    this.isMultipleImages = value;
                }
                catch (System.Exception e)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Raises every unit- and DPI-dependent property after a change that can affect several at
        /// once. The per-axis Max/Min bounds are not in the list because they depend only on
        /// MaxDpi, MinDpi and the image sizes, none of which the edits routed here change.
        /// </summary>
        private void RaiseResolutionPropertiesChanged()
        {
            try
            {
                this.RaisePropertyChanged(() => HorizontalPixels);
                this.RaisePropertyChanged(() => VerticalPixels);
                this.RaisePropertyChanged(() => HorizontalResolutionPercentage);
                this.RaisePropertyChanged(() => VerticalResolutionPercentage);
                this.RaisePropertyChanged(() => ResolutionUnit);
                this.RaisePropertyChanged(() => ResolutionUnitText);
                this.RaisePropertyChanged(() => MaxResolution);
                this.RaisePropertyChanged(() => MinResolution);
                this.RaisePropertyChanged(() => VerticalResolution);
                this.RaisePropertyChanged(() => HorizontalResolution);
            }
            catch (System.Exception e)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns a value shown in unit back into a DPI factor, the inverse of
        /// ConvertDpiToResolution. Null stays null, and Pixel and any enum value outside the switch
        /// pass through unchanged.
        /// </summary>
        private static float? ConvertResolutionToDpi(float? resolution, RasterResolutionUnitStyle unit, float size)
        {
            float? result;
            float? source;
            float factor;
            try
            {
                result = resolution;
                if (resolution.HasValue)
                {
                    switch (unit)
                    {
                        case RasterResolutionUnitStyle.Pixel:
                            {
                                result = resolution;
                                break;
                            }
                        // Centimeter, Feet and Centiinch use k / x, which is its own inverse, so
                        // one constant serves both directions: Feet turns 7.62 into 30.48 / 7.62 =
                        // 4, and ConvertDpiToResolution turns 4 back into 7.62. A zero input
                        // yields infinity by float division, not an exception.
                        case RasterResolutionUnitStyle.Centimeter:
                            {
                                factor = 0.393701f;
                                source = resolution;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                        // Inch is the one linear case. It multiplies by 2.54 here and divides in
                        // ConvertDpiToResolution, so 2 becomes 5.08 and back.
                        case RasterResolutionUnitStyle.Inch:
                            {
                                source = resolution;
                                factor = 2.54f;
                                result = (source.HasValue ? new float?(source.GetValueOrDefault() * factor) : null);
                                break;
                            }
                        case RasterResolutionUnitStyle.Feet:
                            {
                                factor = 30.48f;
                                source = resolution;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                        case RasterResolutionUnitStyle.Centiinch:
                            {
                                factor = 100f;
                                source = resolution;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Forms a factor as pixels / size, then applies the per-unit formulas of
        /// ConvertDpiToResolution to it. For example, 1000 pixels over a size of 500 gives 2, shown
        /// as 2 / 2.54 ≈ 0.787 in Inch or 30.48 / 2 = 15.24 in Feet. A size of zero gives infinity
        /// or NaN rather than an exception, and units outside the switch keep pixels / size.
        /// </summary>
        private static float ConvertPixelsToResolution(float pixels, RasterResolutionUnitStyle unit, float size)
        {
            float result;
            try
            {
                result = pixels / size;
                switch (unit)
                {
                    case RasterResolutionUnitStyle.Pixel:
                        {
                            result = pixels / size;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centimeter:
                        {
                            result = 0.393701f / result;
                            break;
                        }
                    case RasterResolutionUnitStyle.Inch:
                        {
                            result = result / 2.54f;
                            break;
                        }
                    case RasterResolutionUnitStyle.Feet:
                        {
                            result = 30.48f / result;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centiinch:
                        {
                            result = 100f / result;
                            break;
                        }
                }
            }
            catch (System.Exception e)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Shows a DPI factor in unit. Pixel and unlisted values pass through, Inch divides by
        /// 2.54, and Centimeter, Feet and Centiinch take a constant over the factor (0.393701,
        /// 30.48, 100). Null passes through as null.
        /// </summary>
        private static float? ConvertDpiToResolution(float? dpi, RasterResolutionUnitStyle unit)
        {
            float? result;
            float? source;
            float factor;
            try
            {
                result = dpi;
                if (dpi.HasValue)
                {
                    switch (unit)
                    {
                        case RasterResolutionUnitStyle.Pixel:
                            {
                                result = dpi;
                                break;
                            }
                        case RasterResolutionUnitStyle.Centimeter:
                            {
                                factor = 0.393701f;
                                source = result;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                        case RasterResolutionUnitStyle.Inch:
                            {
                                source = result;
                                factor = 2.54f;
                                result = (source.HasValue ? new float?(source.GetValueOrDefault() / factor) : null);
                                break;
                            }
                        case RasterResolutionUnitStyle.Feet:
                            {
                                factor = 30.48f;
                                source = result;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                        case RasterResolutionUnitStyle.Centiinch:
                            {
                                factor = 100f;
                                source = result;
                                result = (source.HasValue ? new float?(factor / source.GetValueOrDefault()) : null);
                                break;
                            }
                    }
                }
            }
            catch (System.Exception e)
            {
                throw;
            }
            return result;
        }

        /// <summary>
        /// Upper bound in the current unit. For the reciprocal units a larger DPI shows as a
        /// smaller value, so the maximum comes from MinDpi: Feet gives 30.48 / 100 = 0.3048. Pixel
        /// and Inch keep the order and use MaxDpi, Inch giving 100000 / 2.54 ≈ 39370.08; units
        /// outside the switch return MaxDpi.
        /// </summary>
        private float GetMaxResolution()
        {
            float maxDpi;
            try
            {
                maxDpi = this.MaxDpi;
                RasterResolutionUnitStyle resolutionUnit = this.ResolutionUnit;
                switch (resolutionUnit)
                {
                    case RasterResolutionUnitStyle.Pixel:
                        {
                            maxDpi = this.MaxDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centimeter:
                        {
                            maxDpi = 0.393701f / this.MinDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Inch:
                        {
                            maxDpi = this.MaxDpi / 2.54f;
                            break;
                        }
                    case RasterResolutionUnitStyle.Feet:
                        {
                            maxDpi = 30.48f / this.MinDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centiinch:
                        {
                            maxDpi = 100f / this.MinDpi;
                            break;
                        }
                }
            }
            catch (System.Exception e)
            {
                throw;
            }
            return maxDpi;
        }

        /// <summary>
        /// Mirror of GetMaxResolution: reciprocal units take MaxDpi, so Feet gives 30.48 / 100000 =
        /// 0.0003048, while Inch gives 100 / 2.54 ≈ 39.37. Units outside the switch return MinDpi
        /// unchanged.
        /// </summary>
        private float GetMinResolution()
        {
            float minDpi;
            try
            {
                minDpi = this.MinDpi;
                RasterResolutionUnitStyle resolutionUnit = this.ResolutionUnit;
                switch (resolutionUnit)
                {
                    case RasterResolutionUnitStyle.Pixel:
                        {
                            minDpi = this.MinDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centimeter:
                        {
                            minDpi = 0.393701f / this.MaxDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Inch:
                        {
                            minDpi = this.MinDpi / 2.54f;
                            break;
                        }
                    case RasterResolutionUnitStyle.Feet:
                        {
                            minDpi = 30.48f / this.MaxDpi;
                            break;
                        }
                    case RasterResolutionUnitStyle.Centiinch:
                        {
                            minDpi = 100f / this.MaxDpi;
                            break;
                        }
                }
            }
            catch (System.Exception e)
            {
                throw;
            }
            return minDpi;
        }
    }
}
