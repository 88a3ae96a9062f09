/*
 * Builds a DynamicArcTextShape for the scan device from a path text shape that runs along an
 * elliptical arc. All reads come from a clone of the input. Text settings, depth and dot duration
 * come from the clone's Extender. The arc's center and major length become the text circle's
 * center and radius. The text's start offset and direction are turned into a start angle and a
 * winding direction, and converted hatch patterns are added last. Any exception is reported with
 * every local's current value and then rethrown.
 */
using A;
using System;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;
namespace ScanMaster
{
    internal static class ArcTextShapeConverter
    {
        /// <summary>
        /// Creates the dynamic arc text shape from a path text shape.
        /// </summary>
        /// <param name="pathText">The path text shape.</param>
        /// <param name="elevationOffset">The offset added to the shape elevation.</param>
        /// <returns>The dynamic arc text shape.</returns>
        public static DynamicArcTextShape CreateDynamicArcTextShape(IxtadorPathText pathText, float elevationOffset)
        {
            // Locals are declared before the try so the catch block can report whatever values
            // they held when a step failed.
            IxtadorPathText var_IxtadorDrawingToolPathText = default;
            DynamicArcTextShape var_DynamicWCRArcTextShape = default;
            TextProperties var_TextProperties = default;
            float var_DynamicImageDepth = default;
            IxtadorEllipticalArc ixtadorEllipticalArc1 = default;
            bool var_Clockwise = default;
            float var_StartAngle = default, var_StartOffset = default;
            System.Collections.Generic.IEnumerator<WelveVex.ScanDevice.Base.HatchPattern> enumerator_36 = default;
            WelveVex.ScanDevice.Base.HatchPattern hatchPattern = default;
            DynamicArcTextShape var_To = default;

            try
            {
                // pathText is not read again after this clone except in the error report.
                Ixtador.Framework.Shapes.IxtadorShape clonedShape = pathText.Clone();
                var_IxtadorDrawingToolPathText = (IxtadorPathText)clonedShape;
                var_DynamicWCRArcTextShape = new DynamicArcTextShape();

                // Without an Extender nothing is copied, and the returned shape keeps the values
                // its constructor gave it.
                if (var_IxtadorDrawingToolPathText.Extender != null)
                {
                    var_TextProperties = var_IxtadorDrawingToolPathText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

                    var_DynamicImageDepth = var_IxtadorDrawingToolPathText.Extender.GetProperty<float>(StringTable.Get(82505));

                    var_DynamicWCRArcTextShape.Height = var_TextProperties.TextHeight;

                    var_DynamicWCRArcTextShape.VariableName = var_TextProperties.VariableName;
                    var_DynamicWCRArcTextShape.Text = var_TextProperties.Text;
                    // Elevation is the stored depth plus the caller's offset; for example, a depth
                    // of 2 with an offset of 0.5 gives 2.5.
                    var_DynamicWCRArcTextShape.Elevation = var_DynamicImageDepth + elevationOffset;
                    var_DynamicWCRArcTextShape.EvaluateVariableTags = var_TextProperties.EvaluateVariableTags;

                    var_DynamicWCRArcTextShape.FontName = var_TextProperties.FontName;

                    var_DynamicWCRArcTextShape.CharacterGap = var_TextProperties.HorizontalCharacterGap;

                    // The arc's center and major length define the circle the text follows; the
                    // minor length is not used, so the radius is always the major length.
                    ixtadorEllipticalArc1 = var_IxtadorDrawingToolPathText.Path as IxtadorEllipticalArc;
                    var_DynamicWCRArcTextShape.Center.X = ixtadorEllipticalArc1.CenterPoint.X;
                    var_DynamicWCRArcTextShape.Center.Y = ixtadorEllipticalArc1.CenterPoint.Y;
                    var_DynamicWCRArcTextShape.Center.Z = ixtadorEllipticalArc1.CenterPoint.Z;
                    var_DynamicWCRArcTextShape.Radius = ixtadorEllipticalArc1.MajorLength;

                    var_DynamicWCRArcTextShape.DotDurationInMicroseconds = var_IxtadorDrawingToolPathText.Extender.GetProperty<int>(StringTable.Get(81823));

                    // Winding starts as clockwise; only the counter-clockwise-arc/outside case and
                    // the clockwise-arc/inside case below switch it to false.
                    var_Clockwise = true;

                    var_StartOffset = var_IxtadorDrawingToolPathText.StartOffset;

                    // Converts the arc-length offset into an angle in radians, as the arc's own
                    // angles are, by dividing by the radius. For example, an offset of 5 on a
                    // radius of 10 gives 0.5.
                    var_StartAngle = var_StartOffset / ixtadorEllipticalArc1.MajorLength;
                    // On a counter-clockwise arc the offset angle is made absolute by adding the
                    // arc's start angle and axis angle; on a clockwise arc it is only mirrored or
                    // kept as is.
                    if (!ixtadorEllipticalArc1.Clockwise)
                    {
                        if (var_IxtadorDrawingToolPathText.TextDirection == PathTextDirection.Outside)
                        {
                            // For example, a start angle of 1, an axis angle of 0.2 and an offset
                            // angle of 0.5 give 1.7, wound counter-clockwise.
                            var_StartAngle = ixtadorEllipticalArc1.StartAngle + ixtadorEllipticalArc1.AxisAngle + var_StartAngle;
                            var_Clockwise = false;
                        }
                        else ///PathTextDirection.Inside
                        {
                            // Inside text is measured back from the arc's end; with a sweep of 3,
                            // an offset angle of 0.5, a start of 1 and an axis of 0, the result is
                            // 3.5, and the winding stays clockwise.
                            var_StartAngle = ixtadorEllipticalArc1.SweepAngle - var_StartAngle;
                            var_StartAngle = ixtadorEllipticalArc1.StartAngle + ixtadorEllipticalArc1.AxisAngle + var_StartAngle;
                        }
                    }
                    else
                    {
                        if (var_IxtadorDrawingToolPathText.TextDirection == PathTextDirection.Outside)
                        {
                            // Outside text on a clockwise arc is mirrored around the full circle.
                            // For example, an offset angle of 0.5 becomes 2π - 0.5.
                            var_StartAngle = (float)(2 * Math.PI) - var_StartAngle;
                        }
                        else ///PathTextDirection.Inside
                        {
                            // Inside text on a clockwise arc keeps the raw offset angle and winds
                            // counter-clockwise.
                            var_Clockwise = false;
                        }
                    }
                    var_DynamicWCRArcTextShape.StartAngle = var_StartAngle;
                    var_DynamicWCRArcTextShape.Clockwise = var_Clockwise;

                    var_DynamicWCRArcTextShape.Align = var_IxtadorDrawingToolPathText.TextAlign;

                    // The matrix is cloned so the new shape does not share a matrix object with
                    // the path text.
                    var_DynamicWCRArcTextShape.TransformationMatrix = var_IxtadorDrawingToolPathText.TransformationMatrix.Clone();

                    var_DynamicWCRArcTextShape.MarkingOrder = var_IxtadorDrawingToolPathText.MarkingOrder;

                    // The using block disposes the enumerator, and patterns are added in the order
                    // the converter yields them.
                    using (enumerator_36 = HatchPatternConverter.Convert(var_TextProperties.HatchPatternList).GetEnumerator())
                    {
                        while (enumerator_36.MoveNext())
                        {
                            hatchPattern = enumerator_36.Current;
                            var_DynamicWCRArcTextShape.AddHatchPattern(hatchPattern);
                        }
                    }
                }

                // The result is assigned only after every step has succeeded.
                var_To = var_DynamicWCRArcTextShape;
            }
            catch (Exception ex_94)
            {
                // The exception, the arguments and every local are passed to
                // Program.HandleException; the bare throw then rethrows with the original stack
                // trace kept.
                Program.HandleException(ex_94,
                    pathText, elevationOffset,
                    var_IxtadorDrawingToolPathText, var_DynamicWCRArcTextShape, var_TextProperties, var_DynamicImageDepth, ixtadorEllipticalArc1,
                    var_Clockwise, var_StartAngle, var_StartOffset, enumerator_36, hatchPattern);
                throw;
            }

            return var_To;
        }
    }
}
