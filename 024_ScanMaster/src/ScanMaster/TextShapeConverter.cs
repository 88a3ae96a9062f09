/*
 * Converts a positioned text shape into a DynamicTextShape for the scan device and supplies the
 * geometry helpers it uses. CreateDynamicTextShape reads text settings from the shape's Extender
 * and places the result at the point given by GetReferenceLocation. It also copies scale, angle,
 * transform and text-box data, then adds converted hatch patterns. GetReferenceLocation builds the
 * four corners of the text's bounding box through GetCornerPoints. It picks a corner, edge
 * midpoint or center from the reference position and maps that point through one of two
 * transforms. ToFlipType maps flip flags to the device's flip type. Each method reports exceptions
 * with its locals and rethrows.
 */
using A;
using System;
using WelveVex.ScanDevice;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Shapes;
using ScanMaster.Extender;
using System.Drawing.Drawing2D;
using FlipType = WelveVex.ScanDevice.Base.FlipType;
namespace ScanMaster
{
    internal static class TextShapeConverter
    {
        /// <summary>
        /// Returns the bounding-box corners counter-clockwise from the lower left: index 0 is lower
        /// left, 1 lower right, 2 upper right and 3 upper left. For example, bounds (0,0) and
        /// (10,4) give (0,0), (10,0), (10,4), (0,4).
        /// </summary>
        private static IxtadorPoint[] GetCornerPoints(IxtadorText text)
        {

            try
            {
                if (text.CbnLowerLeft != null && text.CbnUpperRight != null)
                {
                    return new IxtadorPoint[]
                    {
                        text.CbnLowerLeft.ToIxtadorPoint(),
                        new IxtadorPoint(text.CbnUpperRight.X, text.CbnLowerLeft.Y),
                        text.CbnUpperRight.ToIxtadorPoint(),
                        new IxtadorPoint(text.CbnLowerLeft.X, text.CbnUpperRight.Y),
                    };
                }
            }
            catch (Exception ex_78)
            {
                Program.HandleException(ex_78, text);
                throw;
            }

            // This is reached only when either bound is null; GetReferenceLocation then leaves X
            // and Y at 0.
            return null;
        }

        /// <summary>
        /// Creates the WCR text shape.
        /// </summary>
        /// <param name="text">The Text shape.</param>
        /// <param name="elevationOffset">The offset added to the location height.</param>
        /// <returns>The dynamic text shape.</returns>
        public static DynamicTextShape CreateDynamicTextShape(IxtadorText text, float elevationOffset)
        {
            DynamicTextShape var_To = default;
            IxtadorText var_Original = default;
            TextProperties var_Extender = default;
            IxtadorPoint var_Location = default;
            System.Collections.Generic.IEnumerator<WelveVex.ScanDevice.Base.HatchPattern> enumerator_18 = default;
            WelveVex.ScanDevice.Base.HatchPattern var_HatchPattern = default;
            try
            {
                // The shape is created before the Extender check, so a text without an Extender
                // yields a shape with default values.
                var_To = new DynamicTextShape();

                if (text.Extender != null)
                {
                    var_Original = text;

                    // Text height, variable name, text, font, character gap and hatch list all
                    // come from this one TextProperties object.
                    var_Extender = var_Original.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);

                    // Only Z is shifted by elevationOffset; for example, a reference Z of 1 with
                    // an offset of 0.5 gives 1.5.
                    var_Location = GetReferenceLocation(var_Original);

                    var_To.Height = var_Extender.TextHeight;
                    var_To.Location.Copy(var_Location.X, var_Location.Y, var_Location.Z + elevationOffset);
                    var_To.VariableName = var_Extender.VariableName;

                    var_To.Text = var_Extender.Text;
                    var_To.EvaluateVariableTags = var_Extender.EvaluateVariableTags;

                    var_To.FontName = var_Extender.FontName;

                    var_To.CharacterGap = var_Extender.HorizontalCharacterGap;

                    var_To.ScaleX = var_Original.ScaleX;
                    var_To.ScaleY = var_Original.ScaleY;
                    var_To.Angle = var_Original.TextAngle;

                    // Dot duration is read as an int from the Extender under a key fetched from
                    // StringTable.
                    var_To.DotDurationInMicroseconds = text.Extender.GetProperty<int>(StringTable.Get(81823));

                    var_To.ReferencePosition = var_Original.ReferencePosition;

                    // The matrix is cloned so the new shape does not share a matrix object with
                    // the source text.
                    var_To.TransformationMatrix = var_Original.TransformationMatrix.Clone();

                    var_To.MarkingOrder = var_Original.MarkingOrder;

                    // The using block disposes the enumerator, and patterns are added in the order
                    // the converter yields them.
                    using (enumerator_18 = HatchPatternConverter.Convert(var_Extender.HatchPatternList).GetEnumerator())
                    {
                        while (enumerator_18.MoveNext())
                        {
                            var_HatchPattern = enumerator_18.Current;
                            var_To.AddHatchPattern(var_HatchPattern);
                        }
                    }

                    var_To.TextBoxHeight = text.TextBoxHeight;
                    var_To.TextBoxWidth = text.TextBoxWidth;
                    // X is kept and Y is lowered by the box height; for example, a location of
                    // (5,20) with a height of 8 gives (5,12,0). Z is always 0 here, unlike
                    // Location.
                    var_To.TextBoxLocation = new WelveVex.ScanDevice.Base.Point3D(
                        text.Location.X,
                        text.Location.Y - text.TextBoxHeight,
                        0
                    );

                    var_To.TextHorizontalAlign = text.HorizontalAlign;
                    var_To.TextVerticalAlign = text.VerticalAlign;
                }
            }
            catch (Exception ex_182)
            {
                Program.HandleException(ex_182,
                    text, elevationOffset, var_To, var_Original, var_Extender, var_Location, enumerator_18, var_HatchPattern);
                throw;
            }

            return var_To;
        }

        /// <summary>
        /// Gets a location taking the shape reference position as the basis.
        /// </summary>
        /// <param name="text">The Shape.</param>
        /// <returns>The location of the reference position.</returns>
        public static IxtadorPoint GetReferenceLocation(IxtadorText text)
        {
            // Locals are declared before the try so the catch block can report them.
            IxtadorPoint[] var_CornerPts = default;
            float var_LocX = default, var_LocY = default;
            bool transform = default;
            IxtadorPoint var_To = default;
            ReferencePositionStyle referencePosition = default;
            System.Drawing.Drawing2D.Matrix matrix_3 = default, matrix_4 = default;
            try
            {
                var_CornerPts = TextShapeConverter.GetCornerPoints(text);

                var_LocX = 0;
                var_LocY = 0;

                // This flag chooses which matrix maps the point at the end: the inverse
                // transformation matrix when true, the non-mirrored transform otherwise.
                transform = false;

                // When there are no corners the switch is skipped and the point starts at (0,0)
                // before the transform.
                if (var_CornerPts != null && var_CornerPts.Length > 0)
                {
                    referencePosition = text.ReferencePosition;
                    // With corners from (0,0) to (10,4), TCenter gives (5,4), LCenter (0,2),
                    // MCenter (5,2), BCenter (5,0) and BRight (10,0). A reference position not
                    // listed here leaves (0,0).
                    switch (referencePosition)
                    {
                        case ReferencePositionStyle.TLeft:
                            {
                                var_LocX = var_CornerPts[3].X;
                                var_LocY = var_CornerPts[3].Y;
                                break;
                            }
                        case ReferencePositionStyle.TCenter:
                            {
                                var_LocX = (var_CornerPts[3].X + var_CornerPts[2].X) / 2;
                                var_LocY = var_CornerPts[3].Y;
                                break;
                            }
                        case ReferencePositionStyle.TRight:
                            {
                                var_LocX = var_CornerPts[2].X;
                                var_LocY = var_CornerPts[2].Y;
                                break;
                            }
                        case ReferencePositionStyle.LCenter:
                            {
                                var_LocX = var_CornerPts[0].X;
                                var_LocY = (var_CornerPts[0].Y + var_CornerPts[3].Y) / 2;
                                break;
                            }
                        case ReferencePositionStyle.MCenter:
                            {
                                var_LocX = (var_CornerPts[0].X + var_CornerPts[1].X) / 2;
                                var_LocY = (var_CornerPts[2].Y + var_CornerPts[0].Y) / 2;
                                break;
                            }
                        case ReferencePositionStyle.RCenter:
                            {
                                var_LocX = var_CornerPts[1].X;
                                var_LocY = (var_CornerPts[1].Y + var_CornerPts[2].Y) / 2;
                                break;
                            }
                        case ReferencePositionStyle.BLeft:
                            {
                                var_LocX = var_CornerPts[0].X;
                                var_LocY = var_CornerPts[0].Y;
                                break;
                            }
                        case ReferencePositionStyle.BCenter:
                            {
                                var_LocX = (var_CornerPts[0].X + var_CornerPts[1].X) / 2;
                                var_LocY = var_CornerPts[0].Y;
                                break;
                            }
                        case ReferencePositionStyle.BRight:
                            {
                                var_LocX = var_CornerPts[1].X;
                                var_LocY = var_CornerPts[1].Y;
                                break;
                            }
                        // The four corner styles take their point from ShapeUtil's boundary-box
                        // lookup instead of the corner array, and set transform so the inverse
                        // matrix is applied below.
                        case ReferencePositionStyle.BLCorner:
                        case ReferencePositionStyle.BRCorner:
                        case ReferencePositionStyle.TLCorner:
                        case ReferencePositionStyle.TRCorner:
                            var_To = ShapeUtil.FindPointOfShapeAccordingToBoundaryBox(text.ReferencePosition, text).ToIxtadorPoint();

                            var_LocX = var_To.X;
                            var_LocY = var_To.Y;
                            transform = true;
                            break;
                    }
                }

                // Z always comes from the text's own location, whatever case was chosen above.
                var_To = new IxtadorPoint(var_LocX, var_LocY, text.Location.Z);
                if (!transform)
                {
                    // Box-derived points are mapped through the text's transform with the mirror
                    // part left out, as built by TextUtil.
                    matrix_3 = Ixtador.Framework.Util.TextUtil.GetTransformMatrixWithoutMirrorTransform(text);

                    var_To.Transform(matrix_3);
                }
                else
                {
                    // Corner-style points are mapped through the text's inverse transformation
                    // matrix instead.
                    matrix_4 = text.InverseTransformationMatrix;
                    var_To.Transform(matrix_4);
                }
            }
            catch (Exception ex_422)
            {
                Program.HandleException(ex_422,
                    text,
                    var_CornerPts,
                    var_LocX, var_LocY,
                    transform,
                    var_To,
                    referencePosition, matrix_3, matrix_4);
                throw;
            }

            return var_To;
        }

        /// <summary>
        /// Converts the IxtadorFlipType to FlipType.
        /// </summary>
        /// <param name="flipStyle">The flip style flags.</param>
        /// <returns>The matching flip type.</returns>
        public static FlipType ToFlipType(FlipStyleFlags flipStyle)
        {
            FlipType var_To = default;
            try
            {
                // None remains when neither the Horizontal flag nor the Vertical flag is set.
                var_To = FlipType.None;

                // The combined case is tested first because each single-flag test would also match
                // a value that has both flags. For example, Horizontal|Vertical gives
                // HorizontalVertical, and Vertical alone gives Vertical.
                if (((flipStyle & FlipStyleFlags.Horizontal) == FlipStyleFlags.Horizontal)
                    && ((flipStyle & FlipStyleFlags.Vertical) == FlipStyleFlags.Vertical))
                {
                    var_To = FlipType.HorizontalVertical;
                }
                else if ((flipStyle & FlipStyleFlags.Horizontal) == FlipStyleFlags.Horizontal)
                {
                    var_To = FlipType.Horizontal;
                }
                else if ((flipStyle & FlipStyleFlags.Vertical) == FlipStyleFlags.Vertical)
                {
                    var_To = FlipType.Vertical;
                }
            }
            catch (Exception ex_604)
            {
                // The input flags and the partly computed result are reported before the bare
                // throw rethrows.
                Program.HandleException(ex_604,
                    flipStyle, var_To);
                throw;
            }

            return var_To;
        }
    }
}
