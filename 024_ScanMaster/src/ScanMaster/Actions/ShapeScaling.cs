/*
 * Static helpers that scale one aspect of a shape by a factor: its Z coordinate, dynamic text
 * settings, laser settings, hatch spacing, dash stroke or RTF text. Each public method is
 * independent and changes the shape in place, so callers choose the ones that apply and pass the
 * same factor to each. Shapes are told apart by ShapeType and then cast to the matching class, so
 * the casts rely on ShapeType agreeing with the actual object. Shape types a method does not
 * handle are left unchanged.
 */
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using System.Collections.Generic;


namespace ScanMaster.Actions
{
    internal static class ShapeScaling
    {
        /// <summary>
        /// Multiplies only Z values and leaves X and Y alone: with factor 2, a line from (1,1,3) to
        /// (4,4,5) becomes one from (1,1,6) to (4,4,10). Arcs, spirals, paths, polar arrays, images
        /// and barcodes scale a single anchor point, while groups, rectangular arrays and path text
        /// multiply a stored _RenderScale instead of any coordinate.
        /// </summary>
        public static void ScaleZ(IxtadorShape shape, float factor)
        {
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Dot:
                    ((IxtadorDot)(object)shape).Z *= factor;
                    return;
                case IxtadorShapeType.Line:
                    {
                        IxtadorLine ixtadorLine = (IxtadorLine)(object)shape;
                        ixtadorLine.StartPoint.Z *= factor;
                        ixtadorLine.EndPoint.Z *= factor;
                        return;
                    }
                case IxtadorShapeType.EllipticalArc:
                    (shape as IxtadorEllipticalArc).CenterPoint.Z *= factor;
                    return;
                case IxtadorShapeType.Polyline:
                    foreach (IxtadorPoint vertex in (shape as IxtadorPolyline).Vertices)
                    {
                        vertex.Z *= factor;
                    }
                    return;
                case IxtadorShapeType.Text:
                    {
                        IxtadorText ixtadorText = shape as IxtadorText;
                        // The location is converted to a point, scaled and written back through
                        // SetLocation rather than being changed in place.
                        IxtadorPoint point = (shape as IxtadorText).Location.ToIxtadorPoint();
                        point.Z *= factor;
                        ixtadorText.SetLocation(point);
                        return;
                    }
                case IxtadorShapeType.Logo:
                    {
                        IxtadorLogo ixtadorLogo = shape as IxtadorLogo;
                        // A fresh point is built and passed to SetLocation, with X and Y copied
                        // unchanged and only Z scaled.
                        IxtadorPoint ixtadorPoint = new IxtadorPoint();
                        ixtadorPoint.X = ixtadorLogo.Location.X;
                        ixtadorPoint.Y = ixtadorLogo.Location.Y;
                        ixtadorPoint.Z = ixtadorLogo.Location.Z * factor;
                        ixtadorLogo.SetLocation(ixtadorPoint);
                        return;
                    }
                case IxtadorShapeType.BezierPath:
                    foreach (IxtadorPoint controlPoint in (shape as IxtadorBezierPath).ControlPoints)
                    {
                        controlPoint.Z *= factor;
                    }
                    return;
                case IxtadorShapeType.Group:
                    {
                        IxtadorGroup ixtadorGroup = shape as IxtadorGroup;
                        ((IxtadorShape)ixtadorGroup).Extender.SetProperty("_RenderScale", ((IxtadorShape)ixtadorGroup).Extender.GetProperty<float>("_RenderScale") * factor);
                        return;
                    }
                case IxtadorShapeType.Path:
                    (shape as IxtadorPath).StartPointOfPath.Z *= factor;
                    return;
                case IxtadorShapeType.Spiral:
                    (shape as IxtadorSpiral).CenterPoint.Z *= factor;
                    return;
                case IxtadorShapeType.PolarArray:
                    (shape as IxtadorPolarArray).Center.Z *= factor;
                    return;
                case IxtadorShapeType.RectangularArray:
                    {
                        IxtadorRectangularArray ixtadorRectangularArray = shape as IxtadorRectangularArray;
                        ((IxtadorShape)ixtadorRectangularArray).Extender.SetProperty("_RenderScale", ((IxtadorShape)ixtadorRectangularArray).Extender.GetProperty<float>("_RenderScale") * factor);
                        return;
                    }
                case IxtadorShapeType.PathText:
                    {
                        IxtadorPathText ixtadorPathText = shape as IxtadorPathText;
                        ((IxtadorShape)ixtadorPathText).Extender.SetProperty("_RenderScale", ((IxtadorShape)ixtadorPathText).Extender.GetProperty<float>("_RenderScale") * factor);
                        return;
                    }
                case IxtadorShapeType.Image:
                    (shape as IxtadorImage).Location.Z *= factor;
                    return;
                case IxtadorShapeType.Barcode:
                    (shape as IxtadorBarcode).Location.Z *= factor;
                    return;
                // Any other shape type is left unchanged.
                default:
                    return;
            }
        }

        /// <summary>
        /// Only text marked dynamic is changed: its horizontal character gap and each of its hatch
        /// patterns are multiplied by the factor. A text without an Extender is left as it is.
        /// </summary>
        private static void ScaleTextProperties(IxtadorText text, float factor)
        {
            if (((IxtadorShape)text).Extender != null)
            {
                TextProperties properties = ((IxtadorShape)text).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                if (properties.IsDynamic)
                {
                    properties.HorizontalCharacterGap *= factor;
                    foreach (HatchPattern hatchPattern in properties.HatchPatternList)
                    {
                        hatchPattern.Scale(factor);
                    }
                }
            }
        }

        /// <summary>
        /// Works like the plain-text overload but also scales TextHeight: with factor 0.5, a height
        /// of 8 and a gap of 2 become 4 and 1.
        /// </summary>
        private static void ScaleTextProperties(IxtadorPathText text, float factor)
        {
            if (((IxtadorShape)text).Extender != null)
            {
                TextProperties properties = ((IxtadorShape)text).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                if (properties.IsDynamic)
                {
                    properties.TextHeight *= factor;
                    properties.HorizontalCharacterGap *= factor;
                    foreach (HatchPattern hatchPattern in properties.HatchPatternList)
                    {
                        hatchPattern.Scale(factor);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches to the overload that matches ShapeType; shapes other than text and path text
        /// are ignored.
        /// </summary>
        public static void ScaleDynamicText(IxtadorShape shape, float factor)
        {
            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                ScaleTextProperties((IxtadorText)(object)shape, factor);
                return;
            }

            if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                ScaleTextProperties((IxtadorPathText)(object)shape, factor);
            }
        }

        /// <summary>
        /// Does nothing when the shape has no Extender, has no laser properties registered, or its
        /// registered value is null; otherwise LaserPropertyUtil does the scaling.
        /// </summary>
        public static void ScaleLaserProperties(IxtadorShape shape, float factor)
        {
            if (shape.Extender != null)
            {
                if (!shape.Extender.IsPropertyRegistered(LaserProperties.LaserPropertiesPropertyName))
                {
                    return;
                }

                if (shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName) != null)
                {
                    LaserPropertyUtil.ScaleLaserProperties((LaserPropertyBase)shape.Extender.GetProperty<LaserProperties>(LaserProperties.LaserPropertiesPropertyName), factor);
                }
            }
        }

        /// <summary>
        /// Whether a direct child of a group, polar array or rectangular array is a double line.
        /// No shape is a double line, so the result is false.
        /// </summary>
        public static bool ContainsDLine(IxtadorShape shape)
        {
            IList<IxtadorShape> list = null;
            if (shape.ShapeType == IxtadorShapeType.Group)
            {
                list = (shape as IxtadorGroup).ShapeList;
            }
            else if (shape.ShapeType == IxtadorShapeType.PolarArray)
            {
                list = (shape as IxtadorPolarArray).BasicShapeList;
            }
            else if (shape.ShapeType == IxtadorShapeType.RectangularArray)
            {
                list = (shape as IxtadorRectangularArray).BasicShapeList;
            }

            bool result = false;
            return result;
        }

        /// <summary>
        /// Scales each pattern's distance settings according to its style: for Line, a spacing of
        /// 0.1 with factor 3 becomes 0.3, and border gap and base X/Y scale the same way. Offset,
        /// OffsetInOut and Helix scale only their gaps, RectLine also scales its start and end
        /// offsets and its line reduction, and any other style is left as is.
        /// </summary>
        public static void ScaleHatch(IxtadorHatch hatch, float factor)
        {
            foreach (HatchPattern hatchPattern in hatch.PatternList)
            {
                HatchingStyle style = hatchPattern.Style;
                switch (style)
                {
                    case HatchingStyle.Line:
                        {
                            HatchPatternLine linePattern = (HatchPatternLine)(object)hatchPattern;
                            linePattern.Spacing *= factor;
                            linePattern.BorderGap *= factor;
                            linePattern.BaseX *= factor;
                            linePattern.BaseY *= factor;
                            break;
                        }
                    case HatchingStyle.Offset:
                        ((HatchPatternOffset)(object)hatchPattern).OffsetGap *= factor;
                        break;
                    case HatchingStyle.OffsetInOut:
                        {
                            HatchPatternOffsetInOut offsetPattern = (HatchPatternOffsetInOut)(object)hatchPattern;
                            offsetPattern.InsideOffsetGap *= factor;
                            offsetPattern.OutsideOffsetGap *= factor;
                            break;
                        }
                    case HatchingStyle.Helix:
                        ((HatchPatternHelix)(object)hatchPattern).HelixGap *= factor;
                        break;
                    case HatchingStyle.RectLine:
                        {
                            HatchPatternRectLine rectLinePattern = (HatchPatternRectLine)(object)hatchPattern;
                            rectLinePattern.Spacing *= factor;
                            rectLinePattern.BorderGap *= factor;
                            rectLinePattern.BaseX *= factor;
                            rectLinePattern.BaseY *= factor;
                            rectLinePattern.StartOffset *= factor;
                            rectLinePattern.EndOffset *= factor;
                            rectLinePattern.LineReduction *= factor;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Only dash strokes are scaled, and only when the settings object really is
        /// DashStrokeSettings: dash 2 and space 1 at factor 1.5 become 3 and 1.5.
        /// </summary>
        public static void ScaleLineStroke(IxtadorLine line, float factor)
        {
            StrokePatternType patternType = line.PatternType;
            if (patternType == StrokePatternType.Dash)
            {
                DashStrokeSettings dashStrokeSettings = line.LineStrokeSettings as DashStrokeSettings;
                if (dashStrokeSettings != null)
                {
                    dashStrokeSettings.DashDistance *= factor;
                    dashStrokeSettings.SpaceDistance *= factor;
                }
            }
        }

        /// <summary>
        /// For text and path text, the text is replaced with the rescaled RTF string from TextUtil;
        /// other shapes are untouched.
        /// </summary>
        public static void ScaleRtfText(IxtadorShape shape, float factor)
        {
            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                IxtadorText ixtadorText = (IxtadorText)(object)shape;
                ixtadorText.Text = TextUtil.ScaleRtfText(ixtadorText.Text, factor, true);
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                IxtadorPathText ixtadorPathText = (IxtadorPathText)(object)shape;
                ixtadorPathText.Text = TextUtil.ScaleRtfText(ixtadorPathText.Text, factor, true);
            }
        }

    }
}
