/*
 * Filters a list of shapes by comparing one numeric bound (Left, Bottom, Width, Top or Height)
 * against a value held by the selection view model, using the comparison operator that view model
 * names. A single method reads the entered number, picks the property and operator by matching the
 * view model's PropertyName and SelectedOperatorType against keys returned by QOK.A, and builds a
 * lazy LINQ query over the shapes. The result is returned unevaluated, so filtering happens only
 * when the caller enumerates it. Failures while building the query are passed to QPK.D together
 * with all the arguments and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;

namespace A
{
    internal partial class ShapeSelectionFilter
    {
        /// <summary>
        /// Returns a deferred query over shapes, or null when no property and operator pair
        /// matches. Keys from QOK.A decide the pairing: QOK.A(196965) selects Left, QOK.A(196980)
        /// Bottom, QOK.A(213301) Width, QOK.A(213326) Top and QOK.A(213351) Height. QOK.A(213140),
        /// 213143, 213148, 213151 and 213156 select &gt;, &gt;=, rounded equality, &lt;= and &lt;.
        /// shapeType does not affect which shapes are kept.
        /// </summary>
        public IEnumerable<IxtadorShape> D(ShapeSelectionVM selectionVM, IList<IxtadorShape> shapes, IxtadorShapeType shapeType, bool isDualOperator)
        {
            // Only exceptions raised while choosing and building the query land in this catch. An
            // exception thrown by a property getter inside a Where lambda surfaces later, when the
            // caller enumerates the result, and bypasses this handler.
            try
            {
                // Read once into a local that every lambda captures. Later changes to
                // EnteredFloatValue therefore do not alter a query that has already been built.
                double valueToCheck = selectionVM.EnteredFloatValue;
                // Stays null if neither if/else chain below matches. Callers must handle a null
                // return, for example when PropertyName holds a key outside the five listed.
                IEnumerable<IxtadorShape> list = null;

                // Both the single-operator and dual-operator branches apply the same property and
                // operator tests, so the flag does not change which shapes are kept.
                if (!isDualOperator)
                {
                    // The first chain handles only Left, Bottom and Width. Top and Height sit in a
                    // separate chain that starts after it ends.
                    if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        // Strict comparison on the raw double with no rounding. A shape whose Left
                        // is exactly equal to the entered value is excluded.
                        list = shapes.Where(s => s.Left > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Left >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        // Equality compares both sides after rounding to whole numbers, because
                        // exact double equality rarely holds. Math.Round uses banker's rounding by
                        // default, so midpoints go to the even neighbour. Left 10.4 and entered
                        // 9.6 both round to 10 and match. Left 2.5 rounds to 2 and entered 3.5
                        // rounds to 4, so those two do not match.
                        list = shapes.Where(s => Math.Round(s.Left, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Left <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Left < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        // Bottom is read straight from the shape. Any axis direction or sign
                        // convention comes from the shape type, not from this filter.
                        list = shapes.Where(s => s.Bottom > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Bottom >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Bottom, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Bottom <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Bottom < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        // Width, like the other bounds, is compared unrounded for every operator
                        // except rounded equality.
                        list = shapes.Where(s => s.Width > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Width >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Width, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Width <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Width < valueToCheck);
                    }

                    // This is a new if rather than an else-if. It is tested even after the first
                    // chain has assigned list. No overwrite occurs, because PropertyName matches
                    // at most one key, so only one chain can assign.
                    if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        // Top greater than the entered value keeps the shape. The same five
                        // operators are repeated here for Top and then for Height.
                        list = shapes.Where(s => s.Top > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Top >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        // Rounded equality for Top follows the same banker's rounding rule as
                        // Left.
                        list = shapes.Where(s => Math.Round(s.Top, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Top <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Top < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        // Height uses the same operator mapping as Width. Swapping a key's
                        // position in either chain would change which property an operator applies
                        // to.
                        list = shapes.Where(s => s.Height > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Height >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Height, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Height <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Height < valueToCheck);
                    }
                }
                else
                {
                    // Dual-operator path. It repeats the Left, Bottom and Width tests with the
                    // same keys and comparisons as the branch above.
                    if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        list = shapes.Where(s => s.Left > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Left >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        // Rounded equality, identical to the single-operator case. Both sides are
                        // rounded to zero decimals before comparing.
                        list = shapes.Where(s => Math.Round(s.Left, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Left <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196965) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Left < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        list = shapes.Where(s => s.Bottom > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Bottom >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Bottom, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Bottom <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(196980) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Bottom < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        list = shapes.Where(s => s.Width > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Width >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Width, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Width <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213301) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Width < valueToCheck);
                    }

                    // Second chain for the dual-operator path. It is again a separate if that can
                    // only assign when PropertyName matches the key for Top or Height.
                    if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        list = shapes.Where(s => s.Top > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Top >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Top, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Top <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213326) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Top < valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213140))
                    {
                        list = shapes.Where(s => s.Height > valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213143))
                    {
                        list = shapes.Where(s => s.Height >= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213148))
                    {
                        list = shapes.Where(s => Math.Round(s.Height, 0) == Math.Round(valueToCheck, 0));
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213151))
                    {
                        list = shapes.Where(s => s.Height <= valueToCheck);
                    }
                    else if (selectionVM.PropertyName == QOK.A(213351) && selectionVM.SelectedOperatorType == QOK.A(213156))
                    {
                        list = shapes.Where(s => s.Height < valueToCheck);
                    }
                }

                // Returns the unevaluated query or null. Enumerating it more than once runs the
                // predicate again over the current contents of shapes each time.
                return list;
            }
            catch (Exception exception)
            {
                // The exception and every argument, including shapeType and the flag, are handed
                // to QPK.D before the exception leaves the method.
                QPK.D(exception, this, selectionVM, shapes, shapeType, isDualOperator);
                // A bare throw rethrows the same exception object with its original stack trace.
                // Callers still see the failure after QPK.D has run.
                throw;
            }
        }
    }
}
