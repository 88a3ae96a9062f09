using System.Collections.Generic;
using Ixtador.Framework.Algorithms;
using Ixtador.Framework.Shapes;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using WelveVex.Extension.SMAPI.Operation;

namespace A
{
    /// <summary>
    /// Makes scan shapes and layers into the framework's. The outlines go through the scan
    /// device's own converter (VectorBase, which builds framework shapes for hatch boundaries),
    /// texts through ScanShapeSupporter; a dot, a group and a raster image become their framework
    /// kinds here. A kind with no framework shape (hatches, barcodes, spirals, device commands)
    /// gives null. Laser parameters ride in the framework shape's and layer's extender.
    /// </summary>
    internal static class ScanToIxtadorConverter
    {
        internal const string LaserParametersKey = "LaserParameters";

        // The raster shape an image came from, kept so that its raster settings come back with it.
        internal const string RasterImageKey = "RasterImageShape";

        internal static IxtadorShape ToIxtadorShape(ScanShape shape)
        {
            IxtadorShape result;
            switch (shape.ShapeType)
            {
                case ScanShapeType.Dot:
                    DotShape dot = (DotShape)shape;
                    IxtadorDot ixtadorDot = (IxtadorDot)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Dot);
                    ixtadorDot.X = dot.X;
                    ixtadorDot.Y = dot.Y;
                    ixtadorDot.Z = dot.Z;
                    result = ixtadorDot;
                    break;
                case ScanShapeType.Text:
                    result = ((TextShape)shape).GetIxtadorTextShape();
                    break;
                case ScanShapeType.ArcText:
                    result = ScanShapeSupporter.GetIxtadorPathTextShape((ArcTextShape)shape);
                    break;
                case ScanShapeType.GroupShape:
                    IxtadorGroup group = new IxtadorGroup();
                    foreach (ScanShape child in ((GroupShape)shape).ShapeList)
                    {
                        IxtadorShape childShape = ToIxtadorShape(child);
                        if (childShape != null)
                        {
                            group.AddShapes(new[] { childShape });
                        }
                    }
                    result = group;
                    break;
                case ScanShapeType.RasterImage:
                    RasterImageShape raster = (RasterImageShape)shape;
                    IxtadorImage image = new IxtadorImage();
                    image.Location = new IxtadorPoint(raster.Location.X, raster.Location.Y, raster.Location.Z);
                    image.Width = raster.Width;
                    image.Height = raster.Height;
                    image.Angle = raster.Angle;
                    image.ImageMagickImageData = raster.MagickImageData;
                    IxtadorToScanConverter.GetExtender(image).RegisterProperty(RasterImageKey, raster);
                    result = image;
                    break;
                default:
                    result = VectorBase.GetIxtadorHatchBoundaryShape(shape);
                    break;
            }
            if (result != null && shape.LaserParameters != null)
            {
                IxtadorToScanConverter.GetExtender(result).RegisterProperty(LaserParametersKey, shape.LaserParameters.Clone());
            }
            return result;
        }

        /// <summary>
        /// The framework layer of a scan layer, without its shapes: its name and laser parameters.
        /// </summary>
        internal static IxtadorLayer ToIxtadorLayer(ScanLayer layer)
        {
            IxtadorLayer result = new IxtadorLayer();
            result.LayerName = layer.LayerName;
            if (layer.LaserParameters != null)
            {
                result.Extender = new PropertyExtender();
                result.Extender.RegisterProperty(LaserParametersKey, layer.LaserParameters.Clone());
            }
            return result;
        }
    }

    /// <summary>
    /// Makes framework shapes into scan shapes: dots, lines, polylines and arcs through the scan
    /// device's converter (VectorBase.GetScanShape), an image as a raster image, anything else
    /// exploded into those first, as the scan document does.
    /// </summary>
    internal static class IxtadorToScanConverter
    {

        internal static IList<ScanShape> ToScanShapes(IxtadorShape shape)
        {
            List<ScanShape> result = new List<ScanShape>();
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                case IxtadorShapeType.Line:
                case IxtadorShapeType.Polyline:
                case IxtadorShapeType.EllipticalArc:
                    result.Add(VectorBase.GetScanShape(shape, false, 0f, 0, 0f));
                    break;
                case IxtadorShapeType.Image:
                    result.Add(ToRasterImage((IxtadorImage)shape));
                    break;
                default:
                    ShapeExplodeResult exploded = ShapeExploder.ExplodeShapes(shape, ExplodeOption.DotsLinesPolylinesAndArcs, true, DefaultValue.MinimumSegmentSize);
                    foreach (IxtadorShape piece in exploded.ResultShapes)
                    {
                        IxtadorShapeType type = piece.ShapeType;
                        if (type == IxtadorShapeType.Dot || type == IxtadorShapeType.Line || type == IxtadorShapeType.Polyline || type == IxtadorShapeType.EllipticalArc)
                        {
                            result.Add(VectorBase.GetScanShape(piece, false, 0f, 0, 0f));
                        }
                    }
                    break;
            }
            LaserParameters laserParameters = GetLaserParameters(shape);
            if (laserParameters != null)
            {
                foreach (ScanShape scanShape in result)
                {
                    scanShape.LaserParameters = laserParameters.Clone();
                }
            }
            return result;
        }

        /// <summary>
        /// Gives each shape of the list the laser parameters.
        /// </summary>
        internal static void SetLaserParameters(IList<IxtadorShape> shapes, LaserParameters laserParameters)
        {
            if (laserParameters == null)
            {
                return;
            }
            foreach (IxtadorShape shape in shapes)
            {
                IPropertyExtender extender = GetExtender(shape);
                if (extender.IsPropertyRegistered(ScanToIxtadorConverter.LaserParametersKey))
                {
                    extender.SetProperty(ScanToIxtadorConverter.LaserParametersKey, laserParameters.Clone());
                }
                else
                {
                    extender.RegisterProperty(ScanToIxtadorConverter.LaserParametersKey, laserParameters.Clone());
                }
            }
        }

        /// <summary>
        /// Gives the pieces of an exploded shape the laser parameters of the shape.
        /// </summary>
        internal static void CopyLaserParameters(IxtadorShape source, IList<IxtadorShape> pieces)
        {
            SetLaserParameters(pieces, GetLaserParameters(source));
        }

        /// <summary>
        /// Gives one shape the laser parameters.
        /// </summary>
        internal static void SetLaserParameters(IxtadorShape shape, LaserParameters laserParameters)
        {
            SetLaserParameters(new[] { shape }, laserParameters);
        }

        /// <summary>
        /// A named value kept in the shape's extender, or null; and one set there.
        /// </summary>
        internal static object GetExtenderValue(IxtadorShape shape, string name)
        {
            return shape.Extender != null && shape.Extender.IsPropertyRegistered(name) ? shape.Extender.GetProperty(name) : null;
        }

        internal static void SetExtenderValue(IxtadorShape shape, string name, object value)
        {
            IPropertyExtender extender = GetExtender(shape);
            if (extender.IsPropertyRegistered(name))
            {
                extender.SetProperty(name, value);
            }
            else
            {
                extender.RegisterProperty(name, value);
            }
        }

        internal static IPropertyExtender GetExtender(IxtadorShape shape)
        {
            if (shape.Extender == null)
            {
                shape.Extender = new PropertyExtender();
            }
            return shape.Extender;
        }

        /// <summary>
        /// The laser parameters a shape or layer carries, or null.
        /// </summary>
        internal static LaserParameters GetLaserParameters(IxtadorShape shape)
        {
            return GetLaserParameters(shape.Extender);
        }

        internal static LaserParameters GetLaserParameters(IxtadorLayer layer)
        {
            return GetLaserParameters(layer.Extender);
        }

        private static LaserParameters GetLaserParameters(IPropertyExtender extender)
        {
            if (extender != null && extender.IsPropertyRegistered(ScanToIxtadorConverter.LaserParametersKey))
            {
                return extender.GetProperty(ScanToIxtadorConverter.LaserParametersKey) as LaserParameters;
            }
            return null;
        }

        private static RasterImageShape ToRasterImage(IxtadorImage image)
        {
            RasterImageShape raster = null;
            if (image.Extender != null && image.Extender.IsPropertyRegistered(ScanToIxtadorConverter.RasterImageKey))
            {
                raster = (image.Extender.GetProperty(ScanToIxtadorConverter.RasterImageKey) as RasterImageShape)?.Clone() as RasterImageShape;
            }
            if (raster == null)
            {
                raster = new RasterImageShape();
            }
            raster.Location = new Point3D(image.Location.X, image.Location.Y, image.Location.Z);
            raster.Width = image.Width;
            raster.Height = image.Height;
            raster.Angle = image.Angle;
            raster.MagickImageData = image.ImageMagickImageData;
            return raster;
        }
    }
}
