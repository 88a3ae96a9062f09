/*
 * Extension methods on IxtadorShape that read and write values kept in the shape's
 * PropertyExtender under fixed string keys, plus two derived values: a default segmentation error
 * from the shape's bounds and an elevation from a representative point. Getters fall back to a
 * computed value, 0 or null when the extender or key is absent. Setters create the extender when
 * missing, register a key the first time and update it afterwards. The key strings in each getter
 * and setter pair must stay identical, or values written by one are not found by the other.
 */
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.LILO;
using ScanMaster.Data.Shapes;
using System;

namespace ScanMaster.Data.Util
{
    /// <summary>
    /// This class containing supportive extension methods which will be used to perform any
    /// calculations.
    /// </summary>
    public static class ShapeSupportiveExtensions
    {
        #region Public Methods

        /// <summary>
        /// Gets the maximum segmentation error.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public static float GetMaximumSegmentationError(this IxtadorShape shape)
        {
            // A registered MaximumSegmentationError takes priority over the computed value.
            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered("MaximumSegmentationError"))
                {
                    return shape.Extender.GetProperty<float>("MaximumSegmentationError");
                }
            }
            // The fallback is 1% of the bounding-box diagonal: a 30 by 40 box has a diagonal of 50
            // and gives 0.5; zero-size bounds give 0.
            var bounds = new IxtadorRectangle();
            shape.Boundary(bounds);
            return (float)Math.Sqrt((bounds.Height * bounds.Height) + (bounds.Width * bounds.Width)) * 0.01f;
        }

        /// <summary>
        /// Gets the elevation.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public static float GetElevation(this IxtadorShape shape)
        {
            var elevation = 0f;

            // Each case reads Z from one point of the shape (start, first vertex, centre or
            // location) and relies on ShapeType matching the concrete class for the cast.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Line:
                    elevation = ((IxtadorLine)shape).StartPoint.Z;
                    break;

                case IxtadorShapeType.Polyline:
                    var polyline = shape as IxtadorPolyline;
                    // An empty polyline keeps elevation 0.
                    if (polyline.Vertices.Count > 0)
                    {
                        elevation = polyline.Vertices[0].Z;
                    }
                    break;

                case IxtadorShapeType.BezierPath:
                    var bezier = shape as IxtadorBezierPath;
                    // An empty Bézier path likewise keeps elevation 0.
                    if (bezier.ControlPoints.Count > 0)
                    {
                        elevation = bezier.ControlPoints[0].Z;
                    }
                    break;

                case IxtadorShapeType.EllipticalArc:
                    elevation = ((IxtadorEllipticalArc)shape).CenterPoint.Z;
                    break;

                case IxtadorShapeType.Dot:
                    elevation = ((IxtadorDot)shape).Z;
                    break;

                case IxtadorShapeType.Spiral:
                    elevation = ((IxtadorSpiral)shape).CenterPoint.Z;
                    break;

                case IxtadorShapeType.Barcode:
                    elevation = ((IxtadorBarcode)shape).Location.Z;
                    break;

                case IxtadorShapeType.Text:
                    elevation = ((IxtadorText)shape).Location.Z;
                    break;

                case IxtadorShapeType.PolarArray:
                    elevation = ((IxtadorPolarArray)shape).Center.Z;
                    break;

                case IxtadorShapeType.Image:
                    elevation = ((IxtadorImage)shape).Location.Z;
                    break;

                case IxtadorShapeType.Logo:
                    elevation = ((IxtadorLogo)shape).Location.Z;
                    break;

                case IxtadorShapeType.Path:
                    elevation = ((IxtadorPath)shape).StartPointOfPath.Z;
                    break;

                // Other shape types use a registered Elevation value, or 0 when there is none.
                default:
                    if (shape.Extender != null)
                    {
                        if (shape.Extender.IsPropertyRegistered("Elevation"))
                        {
                            elevation = shape.Extender.GetProperty<float>("Elevation");
                        }
                    }
                    break;
            }
            return elevation;
        }

        /// <summary>
        /// Gets the lilo properties.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public static LILOProperties GetLILOProperty(this IxtadorShape shape)
        {
            // Null when there is no extender or no LILO Information entry, so callers must handle
            // null.
            LILOProperties liloProperties = null;

            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered("LILO Information"))
                {
                    liloProperties = shape.Extender.GetProperty<LILOProperties>("LILO Information");
                }
            }

            return liloProperties;
        }

        /// <summary>
        /// Gets the cutter compensation property.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public static CutterCompensationProperties GetCutterCompensationProperty(this IxtadorShape shape)
        {
            // Null when the shape has no Cutter Compensation entry.
            CutterCompensationProperties cutterCompProperties = null;

            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered("Cutter Compensation"))
                {
                    cutterCompProperties = shape.Extender.GetProperty<CutterCompensationProperties>("Cutter Compensation");
                }
            }

            return cutterCompProperties;
        }

        /// <summary>
        /// Sets the cutter compensation property.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="cutterCompensationProperties">The cutter compensation properties.</param>
        public static void SetCutterCompensationProperty(this IxtadorShape shape, CutterCompensationProperties cutterCompensationProperties)
        {
            // A null argument leaves the shape untouched, so this cannot clear an existing entry.
            if (cutterCompensationProperties != null)
            {
                if (shape.Extender != null)
                {
                    // SetProperty updates an existing key; RegisterProperty adds a new one.
                    if (shape.Extender.IsPropertyRegistered("Cutter Compensation"))
                    {
                        shape.Extender.SetProperty("Cutter Compensation", cutterCompensationProperties);
                    }
                    else
                    {
                        shape.Extender.RegisterProperty("Cutter Compensation", cutterCompensationProperties);
                    }
                }
                else
                {
                    // A shape without an extender gets a new one before the key is registered.
                    shape.Extender = new PropertyExtender();
                    shape.Extender.RegisterProperty("Cutter Compensation", cutterCompensationProperties);
                }
            }
        }

        /// <summary>
        /// Gets the skip marking property.
        /// </summary>
        /// <param name="shape">The shape.</param>
        public static SkipMarkingProperties GetSkipMarkingProperty(this IxtadorShape shape)
        {
            // Null unless SkipMarkingProperties is registered.
            SkipMarkingProperties skipMarkingProperties = null;

            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered("SkipMarkingProperties"))
                {
                    skipMarkingProperties = shape.Extender.GetProperty<SkipMarkingProperties>("SkipMarkingProperties");
                }
            }

            return skipMarkingProperties;
        }

        /// <summary>
        /// Sets the skip marking property.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <param name="skipMarkingProperties">The skip marking properties.</param>
        public static void SetSkipMarkingProperty(this IxtadorShape shape, SkipMarkingProperties skipMarkingProperties)
        {
            // Unlike the cutter setter, null is passed through, so this stores null under the key
            // and still creates an extender when none exists.
            if (shape.Extender != null)
            {
                if (shape.Extender.IsPropertyRegistered("SkipMarkingProperties"))
                {
                    shape.Extender.SetProperty("SkipMarkingProperties", skipMarkingProperties);
                }
                else
                {
                    shape.Extender.RegisterProperty("SkipMarkingProperties", skipMarkingProperties);
                }
            }
            else
            {
                shape.Extender = new PropertyExtender();
                shape.Extender.RegisterProperty("SkipMarkingProperties", skipMarkingProperties);
            }
        }

        #endregion Public Methods
    }
}
