using Ixtador.Framework;
using Ixtador.Framework.Shapes;

using ScanMaster.Data;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Util;

namespace ScanMaster.PropertyViewer
{
    /// <summary>
    /// The laser values that follow a shape's modulation frequency. A raster image takes them from
    /// the raster and polygon scanning head rules of RasterShapeSupportiveUtil; any other shape
    /// keeps the values of its laser properties. The laser properties a shape or a layer holds are
    /// read and set here too.
    /// </summary>
    public static class LaserPropertiesUtilityFunctions
    {
        /// <summary>
        /// The shape's own laser properties; null when it has none.
        /// </summary>
        public static LaserProperties GetShapeLaserProperties(IxtadorShape shape)
        {
            return GetOwnLaserProperties(shape.Extender);
        }

        /// <summary>
        /// The shape's own laser properties, else its layer's, else the scan image's.
        /// </summary>
        public static LaserProperties GetShapeLaserProperties(IxtadorShape shape, IxtadorLayer layer, ScanImage scanImage)
        {
            return GetShapeLaserProperties(shape) ?? GetLayerLaserProperties(layer, scanImage);
        }

        /// <summary>
        /// The layer's own laser properties; null when it has none.
        /// </summary>
        public static LaserProperties GetLayerLaserProperties(IxtadorLayer layer)
        {
            return GetOwnLaserProperties(layer.Extender);
        }

        /// <summary>
        /// The shape's own laser properties, else those of the layer the searcher finds it on in
        /// the document, else the given fallback (the image's own).
        /// </summary>
        public static LaserProperties GetShapeLaserProperties(IxtadorShape shape, ShapeCompositeIndexSearcher searcher, LaserProperties fallback, ShapeDocument document)
        {
            return GetShapeLaserProperties(shape) ?? GetLayerLaserProperties(document.LayerList[searcher.FindShapeIndex(shape).LayerIndex], fallback);
        }

        /// <summary>
        /// The layer's own laser properties, else the given fallback.
        /// </summary>
        public static LaserProperties GetLayerLaserProperties(IxtadorLayer layer, LaserProperties fallback)
        {
            return GetLayerLaserProperties(layer) ?? fallback;
        }

        public static LaserProperties GetLayerLaserProperties(IxtadorLayer layer, ScanImage scanImage)
        {
            return JoiningAlgorithm.GetLayerLaserProperties(layer, scanImage);
        }

        /// <summary>
        /// Gives the shape its own laser properties; null takes them away, so it follows its layer.
        /// </summary>
        public static void SetShapeLaserProperties(IxtadorShape shape, LaserProperties laserProperties)
        {
            if (shape.Extender == null && laserProperties != null)
            {
                shape.Extender = new PropertyExtender();
            }
            SetOwnLaserProperties(shape.Extender, laserProperties);
        }

        public static void SetLayerLaserProperties(IxtadorLayer layer, LaserProperties laserProperties)
        {
            if (layer.Extender == null && laserProperties != null)
            {
                layer.Extender = new PropertyExtender();
            }
            SetOwnLaserProperties(layer.Extender, laserProperties);
        }

        private static LaserProperties GetOwnLaserProperties(IPropertyExtender extender)
        {
            return extender != null && extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName)
                ? extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName)
                : null;
        }

        private static void SetOwnLaserProperties(IPropertyExtender extender, LaserProperties laserProperties)
        {
            if (extender == null)
            {
                return;
            }
            bool registered = extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName);
            if (laserProperties == null)
            {
                if (registered)
                {
                    extender.UnregisterProperty(LaserProperties.LaserPropertiesPropertyName);
                }
            }
            else if (registered)
            {
                extender.SetProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
            }
            else
            {
                extender.RegisterProperty(LaserProperties.LaserPropertiesPropertyName, laserProperties);
            }
        }

        public static float CalculateMarkingSpeeed(IxtadorShape shape, LaserProperties laserProperties,
                                                   PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            IxtadorImage image = shape as IxtadorImage;
            return image != null
                ? RasterShapeSupportiveUtil.CalculateRasterMarkingSpeed(image, laserProperties, polygonScanningHeadData, units)
                : laserProperties.MarkingSpeed;
        }

        public static float CalculateModulationFrequency(IxtadorShape shape, LaserProperties laserProperties,
                                                         PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            IxtadorImage image = shape as IxtadorImage;
            return image != null
                ? RasterShapeSupportiveUtil.CalculatePolygonScanningHeadModulationFrequency(image, laserProperties, polygonScanningHeadData, units)
                : laserProperties.ModulationFrequency;
        }

        /// <summary>
        /// The jump speed does not follow the frequency: the laser's own stays.
        /// </summary>
        public static float CalculateJumpSpeed(IxtadorShape shape, LaserProperties laserProperties,
                                               PolygonScanningHeadSettings polygonScanningHeadData, Unit units)
        {
            return laserProperties.JumpSpeed;
        }

        /// <summary>
        /// The duty cycle does not follow the frequency: channel one's stays, and the caller gives
        /// it to both channels.
        /// </summary>
        public static float CalculateDutyCycle(IxtadorShape shape, LaserProperties laserProperties)
        {
            return laserProperties.DutyCycleOne;
        }

        /// <summary>
        /// Gives a shape that joins a document the extended properties every shape there holds:
        /// its maximum segmentation error.
        /// </summary>
        public static void SetDefaultExtenderProperties(IxtadorShape shape, float maximumSegmentationError)
        {
            ShapePropertyUtil.UnProtectedSetProperties(shape, maximumSegmentationError);
        }

        /// <summary>
        /// The segmentation error to break a shape into segments with: the shape's own maximum
        /// segmentation error, kept in its document's unit, where it holds one; else the given one.
        /// </summary>
        public static float GetSegmentationErrorBasedOnUnit(IxtadorShape shape, float segmentationError)
        {
            string name = ScanMaster.Data.Shapes.ExtendedPropertyNames.MaximumSegmentationErrorName;
            if (shape.Extender != null && shape.Extender.IsPropertyRegistered(name))
            {
                return shape.Extender.GetProperty<float>(name);
            }
            return segmentationError;
        }
    }
}
