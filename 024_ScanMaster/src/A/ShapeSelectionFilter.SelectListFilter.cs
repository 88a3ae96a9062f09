/*
 * Filters a list of shapes by one numeric attribute: a colour channel (R, G or B), the line width
 * or the text size in inches. Each shape's value is compared with an entered number using one of
 * five comparisons (==, <, <=, >, >=), and the match can be inverted. L reads the number, a
 * property key and an operator key from a ShapeSelectionVM. It picks a branch by comparing those
 * keys with values from QOK.A, then returns a deferred LINQ query over the passed list, with both
 * sides rounded to two decimals. If no branch matches, the result is null; if building the query
 * throws, the exception, inputs and locals go to QPK.D and the exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;

namespace A
{
    partial class ShapeSelectionFilter
    {
        /// <summary>
        /// get Select List
        /// </summary>
        /// <param name="selection">Property, operator and value to filter by</param>
        /// <param name="shapes">Shapes to filter</param>
        /// <param name="selectedShapeType">Selected shape type</param>
        /// <param name="negate">Select the shapes that do not match</param>
        /// <returns>Matching shapes</returns>
        public IEnumerable<IxtadorShape> L(ShapeSelectionVM selection, IList<IxtadorShape> shapes, IxtadorShapeType selectedShapeType, bool negate)
        {
            // Initialised to 0 so the catch block still has a defined value to pass on if reading
            // EnteredFloatValue throws, for example when selection is null.
            double value = 0;
            // Stays null when no property/operator pair matches any branch, so callers get null
            // rather than an empty sequence and must check before enumerating.
            IEnumerable<IxtadorShape> result = null;
            // Only building the query runs inside this try. Each query is deferred, so an
            // exception raised while reading a shape's Color, lineWidth or TextSizeInches appears
            // when the caller enumerates the result, not here.
            try
            {
                // The queries below capture this local, and it is assigned only once, so every
                // branch compares against the same number.
                value = selection.EnteredFloatValue;
                // The negate flag chooses between two parallel sets of branches with the same key
                // pairs. In the second set each comparison is wrapped in !(...), which keeps the
                // shapes that fail the test.
                if (!negate)
                {
                    // Each condition requires both keys to match. Key 213607 pairs with Color.R,
                    // and operator keys 213140, 213143, 213148, 213151 and 213156 go with ==, <,
                    // <=, > and >= in the query bodies.
                    if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Both sides are rounded to two decimals before comparing, with
                        // Math.Round's default to-even midpoint rule. A channel of 0.446 and an
                        // entered 0.45 both become 0.45 and match, while 0.444 becomes 0.44 and
                        // does not.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.R, 2) == System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Because rounding comes first, a strict test can fail on raw values that
                        // differ. R = 0.447 and an entered 0.449 both round to 0.45, so this shape
                        // is not selected.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.R, 2) < System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        // Same rounding as above, so <= also accepts any raw value that rounds to
                        // the entered number; for example, 0.452 against 0.45 is accepted.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.R, 2) <= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // With rounding, > selects only shapes whose rounded value is at least one
                        // hundredth above the rounded entry.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.R, 2) > System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.R, 2) >= System.Math.Round(value, 2)
                            select shape);
                    }

                    // The blue-channel branches start a new if instead of continuing the red chain
                    // with else if. These keys are therefore tested even after a red branch has
                    // run, and a match here would replace result.
                    if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Same pattern as the red branches, reading Color.B; entered 0.3 selects
                        // shapes whose blue channel rounds to 0.30.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.B, 2) == System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.B, 2) < System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.B, 2) <= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.B, 2) > System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.B, 2) >= System.Math.Round(value, 2)
                            select shape);
                    }

                    // The green-channel group starts another new if. From here the green,
                    // line-width and text-size branches are one else-if chain, so at most one of
                    // them assigns result.
                    if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Reads Color.G with the same two-decimal rounding; G = 0.995 and an
                        // entered 1 would differ only if the rounding of 0.995 lands on 0.99.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.G, 2) == System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.G, 2) < System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.G, 2) <= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.G, 2) > System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.Color.G, 2) >= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Key 213642 selects lineWidth. It is rounded like the colour channels, so
                        // a width of 0.254 becomes 0.25 and equals an entered 0.25.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.lineWidth, 2) == System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.lineWidth, 2) < System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.lineWidth, 2) <= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Strict greater-than on rounded widths: 0.255 may round to 0.25 or 0.26
                        // depending on its binary value, so entries near midpoints can give
                        // unexpected matches.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.lineWidth, 2) > System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.lineWidth, 2) >= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Key 213651 selects TextSizeInches, shifted up by 0.005 before rounding,
                        // which moves values toward the next hundredth. For example, 0.113 becomes
                        // 0.118 and rounds to 0.12, whereas rounding 0.113 directly gives 0.11.
                        // The entered value is not shifted.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.TextSizeInches + 0.005, 2) == System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // Because of the offset, TextSizeInches 0.113 counts as 0.12, so "< 0.12"
                        // rejects it even though the raw size is smaller.
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.TextSizeInches + 0.005, 2) < System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.TextSizeInches + 0.005, 2) <= System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.TextSizeInches + 0.005, 2) > System.Math.Round(value, 2)
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Same offset as the other text-size branches; TextSizeInches 0.113 passes
                        // ">= 0.12".
                        result = (
                            from shape in shapes
                            where System.Math.Round(shape.TextSizeInches + 0.005, 2) >= System.Math.Round(value, 2)
                            select shape);
                    }
                }
                else
                {
                    // The negated set repeats the same key pairs. The red group is again a
                    // separate if, followed by its own chain.
                    if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Keeps every shape whose rounded red channel differs from the rounded
                        // entry, which is the complement of the matching non-negated branch.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.R, 2) == System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        // For ordinary numbers !(a < b) equals a >= b. Every comparison with NaN
                        // is false, though, so a NaN value fails all non-negated tests and passes
                        // all negated ones.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.R, 2) < System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.R, 2) <= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Negated > keeps shapes whose rounded red value is at or below the
                        // rounded entry.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.R, 2) > System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213607) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.R, 2) >= System.Math.Round(value, 2))
                            select shape);
                    }

                    // In this set the blue group is joined by else if to the green, line-width and
                    // text-size branches, forming one chain after the red group.
                    if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Selects shapes whose rounded blue channel is not equal to the rounded
                        // entry.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.B, 2) == System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.B, 2) < System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.B, 2) <= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.B, 2) > System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213620) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.B, 2) >= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Negated green branches follow the same pattern, wrapping the rounded
                        // comparison in !(...).
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.G, 2) == System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.G, 2) < System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.G, 2) <= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.G, 2) > System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213633) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.Color.G, 2) >= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // Negated line-width equality: with an entry of 0.25, a width of 0.254 is
                        // excluded because it rounds to 0.25.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.lineWidth, 2) == System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.lineWidth, 2) < System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.lineWidth, 2) <= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Negated > on widths keeps shapes whose rounded width is at or below the
                        // rounded entry.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.lineWidth, 2) > System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213642) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.lineWidth, 2) >= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213140))
                    {
                        // The text-size offset of 0.005 applies here too, so TextSizeInches 0.113
                        // counts as 0.12 and is excluded by an entry of 0.12.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.TextSizeInches + 0.005, 2) == System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213143))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.TextSizeInches + 0.005, 2) < System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213148))
                    {
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.TextSizeInches + 0.005, 2) <= System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213151))
                    {
                        // Keeps text sizes whose shifted and rounded value is at or below the
                        // rounded entry.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.TextSizeInches + 0.005, 2) > System.Math.Round(value, 2))
                            select shape);
                    }
                    else if (selection.PropertyName == QOK.A(213651) && selection.SelectedOperatorType == QOK.A(213156))
                    {
                        // Last negated branch: if neither the property nor the operator key
                        // matches any branch in either group, result stays null.
                        result = (
                            from shape in shapes
                            where !(System.Math.Round(shape.TextSizeInches + 0.005, 2) >= System.Math.Round(value, 2))
                            select shape);
                    }
                }
                // Returns an unevaluated query or null. Each enumeration re-runs the filter over
                // the current contents of shapes, so changes to that list after this call change
                // what the caller sees.
                return result;
            }
            catch (Exception ex)
            {
                // Passes the exception, this instance, every argument and both locals to QPK.D.
                // value and result show how far the try got before the failure.
                QPK.D(ex, this, selection, shapes, selectedShapeType, negate, value, result);
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure after QPK.D has run.
                throw;
            }
        }
    }
}
