/*
 * Filters a list of shapes against one comparison rule taken from a selection view model.
 * PropertyName picks which string field is parsed as an integer: the step field J.RA, J.PA, J.WA
 * or J.SA, or the shape's own RA. SelectedOperatorType picks the comparison against
 * EnteredFloatValue, and "between" also uses SendEnteredFloat as an inclusive upper bound. The
 * colored flag chooses between two rule sets: the non-colored set leaves out sentinel values (a
 * stored 0 that becomes -1, or a stored -2), while the colored set mostly keeps them. The result
 * is a lazy LINQ sequence, or null when no property and operator pair matches.
 */
using ScanMaster.CadForms;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixtador.Framework.Shapes;
using System.Diagnostics;


namespace A
{
    internal partial class ShapeSelectionFilter
    {
        /// <summary>
        /// ApplyVisibilityRule
        /// </summary>
        public IEnumerable<IxtadorShape> ApplyVisibilityRule(ShapeSelectionVM selection, IList<IxtadorShape> shapes, IxtadorShapeType shapeType, Boolean colored)
        {
            // The try only covers building the query and reading the selection properties, because
            // each Where predicate runs later.
            try
            {
                // Stays null if PropertyName or SelectedOperatorType matches none of the pairs
                // below, and that null is returned to the caller.
                IEnumerable<IxtadorShape> result = null;
                // The lower value is read once here and captured as a double, so later changes to
                // the selection do not affect it. The int field values are widened to double for
                // every comparison, so entering 2.5 with "less than" keeps zero-based values up to
                // 2, and no integer is equal to 2.5.
                Double enteredValue = selection.EnteredFloatValue;
                #region shapeID

                #region non colored

                // Every if below is tested in turn with no else, but each property and operator
                // pair appears once per branch, so at most one assignment to result runs.
                if (colored == false)
                {

                    #region Step Number
                    // Step Number reads J.RA as a one-based string and compares it zero-based by
                    // subtracting 1.
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "less than")
                    {
                        // A stored "3" becomes 2, which is kept for an entered 2.5. A stored "0"
                        // becomes -1 and is always left out by the second test.
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 < enteredValue && Int32.Parse(shape.J.RA) - 1 != -1);
                    }

                    // Same offset and -1 exclusion as "less than", with the comparison reversed.
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 > enteredValue && Int32.Parse(shape.J.RA) - 1 != -1);
                    }


                    // This branch has no -1 exclusion, so a stored "0" matches only when -1 is
                    // entered.
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "equal to")
                    {
                        // Entering 0 keeps every shape whose J.RA parses to 1.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 == enteredValue));
                    }

                    // Keeps every zero-based value other than the entered one, but still drops a
                    // stored "0".
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 != enteredValue) &&
                                   Int32.Parse(shape.J.RA) - 1 != -1);
                    }

                    // "between" is inclusive at both ends.
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "between")
                    {
                        // SendEnteredFloat is read inside the lambda, so its value at enumeration
                        // time is used. With the range 1 to 3, stored "2" to "4" are kept. If the
                        // upper bound is below the lower bound, nothing is kept.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 >= enteredValue && Int32.Parse(shape.J.RA) - 1 <= selection.SendEnteredFloat) &&
                                   Int32.Parse(shape.J.RA) - 1 != -1);

                    }

                    #endregion

                    #region Scan Path Pass Number

                    // Scan Path Pass reads the same J.RA field with the same zero-based offset and
                    // -1 exclusion as Step Number, so both properties give identical results for
                    // each operator.
                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "less than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 < enteredValue && Int32.Parse(shape.J.RA) - 1 != -1);
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 > enteredValue && Int32.Parse(shape.J.RA) - 1 != -1);
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 == enteredValue));
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 != enteredValue) &&
                                   Int32.Parse(shape.J.RA) - 1 != -1);
                    }

                    // Inclusive range on the zero-based J.RA value, with a stored "0" excluded.
                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 >= enteredValue && (Int32.Parse(shape.J.RA) - 1 <= selection.SendEnteredFloat)) &&
                                   Int32.Parse(shape.J.RA) - 1 != -1);
                    }


                    #endregion


                    #region Step Type 

                    // Step Type compares J.PA with no offset. A stored -2 is left out of every
                    // operator in this branch.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "less than")
                    {
                        // With 1 entered, a PA of 0 or -1 is kept and -2 is dropped. The extra
                        // test for 0 with an entered 1 is joined by OR, so it can only add shapes.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) < enteredValue || (Int32.Parse(shape.J.PA) == 0 && enteredValue == 1)) &&
                                         Int32.Parse(shape.J.PA) != -2);
                    }

                    // Same -2 exclusion. The extra OR test keeps a PA of 3 when 2 is entered.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) > enteredValue || (Int32.Parse(shape.J.PA) == 3 && enteredValue == 2)) &&
                                         Int32.Parse(shape.J.PA) != -2);
                    }

                    // Exact match on the raw PA value, still excluding -2.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) == enteredValue) &&
                                         Int32.Parse(shape.J.PA) != -2);
                    }

                    // Keeps every PA other than the entered value and -2.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) != enteredValue) &&
                                         Int32.Parse(shape.J.PA) != -2);
                    }

                    // Inclusive raw range on PA, excluding -2.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => ((Int32.Parse(shape.J.PA) >= enteredValue) && (Int32.Parse(shape.J.PA) <= selection.SendEnteredFloat)) &&
                                         Int32.Parse(shape.J.PA) != -2);
                    }

                    #endregion

                    #region WeldIteration

                    // Weld Iteration follows the same rules as Step Type, but applied to J.WA: no
                    // offset, and a stored -2 is always left out.
                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "less than")
                    {
                        // With 1 entered, a WA of 0 is kept through the first test and again
                        // through the OR test.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) < enteredValue || (Int32.Parse(shape.J.WA) == 0 && enteredValue == 1)) &&
                                         Int32.Parse(shape.J.WA) != -2);
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "greater than")
                    {
                        // Keeps WA values above the entered one, and also 3 when 2 is entered. A
                        // stored -2 is dropped.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) > enteredValue || (Int32.Parse(shape.J.WA) == 3 && enteredValue == 2)) &&
                                         Int32.Parse(shape.J.WA) != -2);
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) == enteredValue) &&
                                         Int32.Parse(shape.J.WA) != -2);
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) != enteredValue) &&
                                         Int32.Parse(shape.J.WA) != -2);
                    }

                    // Inclusive raw range on WA, excluding -2.
                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => ((Int32.Parse(shape.J.WA) >= enteredValue) && (Int32.Parse(shape.J.WA) <= selection.SendEnteredFloat)) &&
                                         Int32.Parse(shape.J.WA) != -2);
                    }


                    #endregion

                    #region Step Status

                    // Step Status compares J.SA raw and drops a stored -2 for each operator in
                    // this branch.
                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "less than")
                    {
                        // Entering 2 keeps SA values 1, 0 and -1, but not -2.
                        result = shapes.Where(shape =>  Int32.Parse(shape.J.SA) < enteredValue  &&
                                         Int32.Parse(shape.J.SA) != -2);
                    }

                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.SA) > enteredValue &&
                                         Int32.Parse(shape.J.SA) != -2);
                    }

                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.SA) == enteredValue) &&
                                         Int32.Parse(shape.J.SA) != -2);
                    }

                    // The OR test adds status 3 when 1 is entered, but 3 already differs from 1.
                    // So entering 1 keeps every status except 1 and -2.
                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.SA) != enteredValue || Int32.Parse(shape.J.SA) == 3 && enteredValue == 1) &&
                                         Int32.Parse(shape.J.SA) != -2);
                    }

                    // Inclusive raw range on SA, excluding -2.
                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => ((Int32.Parse(shape.J.SA) >= enteredValue) && (Int32.Parse(shape.J.SA) <= selection.SendEnteredFloat)) &&
                                         Int32.Parse(shape.J.SA) != -2);
                    }


                    #endregion

                    #region Pass Number

                    // Pass Number reads the shape's own RA, not J.RA, with the same zero-based
                    // offset and -1 exclusion as Step Number.
                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "less than")
                    {
                        // A stored "1" becomes 0 and is kept for an entered 1. A stored "0"
                        // becomes -1 and is dropped.
                        result = shapes.Where(shape => Int32.Parse(shape.RA) - 1 < enteredValue && Int32.Parse(shape.RA) - 1 != -1);
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.RA) - 1 > enteredValue && Int32.Parse(shape.RA) - 1 != -1);
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "equal to")
                    {
                        // As in Step Number, equality has no -1 exclusion.
                        result = shapes.Where(shape => (Int32.Parse(shape.RA) - 1 == enteredValue));
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.RA) - 1 != enteredValue) &&
                                   Int32.Parse(shape.RA) - 1 != -1);
                    }

                    // Inclusive zero-based range on the shape's RA, with a stored "0" excluded.
                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => ((Int32.Parse(shape.RA) - 1 >= enteredValue) && (Int32.Parse(shape.RA) - 1 <= selection.SendEnteredFloat)) &&
                                   Int32.Parse(shape.RA) - 1 != -1);
                    }


                    #endregion
                }

                #endregion

                #region colored
                else
                {
                    #region Step Number
                    // In the colored branch, Step Number keeps the zero-based offset but drops the
                    // -1 exclusion, so a stored "0" (giving -1) can match.
                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "less than")
                    {
                        // A stored "0" becomes -1 and is kept for any entered value above -1.
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 < enteredValue);
                    }

                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 > enteredValue);
                    }

                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 == enteredValue));
                    }

                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "not equal to")
                    {
                        // Every shape whose zero-based J.RA differs from the entered value is
                        // kept, including a stored "0".
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 != enteredValue));
                    }

                    if (selection.PropertyName == "Step Number" && selection.SelectedOperatorType == "between")
                    {
                        // Inclusive zero-based range. A stored "0" is kept only when the lower
                        // bound is -1 or below.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 >= enteredValue && (Int32.Parse(shape.J.RA) - 1 <= selection.SendEnteredFloat)));
                    }

                    #endregion

                    #region Scan Path Pass

                    // Scan Path Pass again mirrors Step Number exactly on J.RA in this branch.
                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "less than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 < enteredValue);
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.RA) - 1 > enteredValue);
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 == enteredValue));
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 != enteredValue));
                    }

                    if (selection.PropertyName == "Scan Path Pass" && selection.SelectedOperatorType == "between")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.RA) - 1 >= enteredValue && (Int32.Parse(shape.J.RA) - 1 <= selection.SendEnteredFloat)));
                    }


                    #endregion


                    #region Step Type 

                    // Colored Step Type compares raw PA with no -2 exclusion, so a stored -2 is
                    // kept by "less than" for any entered value above -2.
                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "less than")
                    {
                        // && binds tighter than ||, so this reads as PA < entered OR (PA == 0 AND
                        // entered == 1).
                        result = shapes.Where(shape => ((Int32.Parse(shape.J.PA) < enteredValue || Int32.Parse(shape.J.PA) == 0 && enteredValue == 1)));
                    }

                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) > enteredValue || (Int32.Parse(shape.J.PA) == 3 && enteredValue == 2)));
                    }

                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.PA) == enteredValue);
                    }

                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.PA) != enteredValue);
                    }

                    if (selection.PropertyName == "Step Type" && selection.SelectedOperatorType == "between")
                    {
                        // Inclusive raw range on PA. A -2 is kept only if the range reaches down
                        // to -2.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.PA) >= enteredValue && (Int32.Parse(shape.J.PA) <= selection.SendEnteredFloat)));
                    }

                    #endregion

                    #region WeldIteration

                    // Colored Weld Iteration is the Step Type rule on J.WA, with no -2 exclusion.
                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "less than")
                    {
                        result = shapes.Where(shape => ((Int32.Parse(shape.J.WA) < enteredValue || Int32.Parse(shape.J.WA) == 0 && enteredValue == 1)));
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) > enteredValue || (Int32.Parse(shape.J.WA) == 3 && enteredValue == 2)));
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) == enteredValue));
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "not equal to")
                    {
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) != enteredValue));
                    }

                    if (selection.PropertyName == "Weld Iteration" && selection.SelectedOperatorType == "between")
                    {
                        // Inclusive raw range on WA.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.WA) >= enteredValue) && (Int32.Parse(shape.J.WA) <= selection.SendEnteredFloat));
                    }


                    #endregion

                    #region Step Status

                    // Colored Step Status compares raw SA with no exclusions.
                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "less than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.SA) < enteredValue);
                    }

                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.J.SA) > enteredValue);
                    }

                    // Unlike the non-colored branch, equality here is widened by an OR test.
                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "equal to")
                    {
                        // Entering 1 keeps both status 1 and status 3. Any other entered value is
                        // a plain exact match.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.SA) == enteredValue || Int32.Parse(shape.J.SA) == 3 && enteredValue == 1));
                    }

                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "not equal to")
                    {
                        // Entering 1 keeps every status except 1. Entering 3 keeps everything
                        // except 3.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.SA) != enteredValue || Int32.Parse(shape.J.SA) == 3 && enteredValue == 1));
                    }

                    if (selection.PropertyName == "Step Status" && selection.SelectedOperatorType == "between")
                    {
                        // Inclusive raw range on SA.
                        result = shapes.Where(shape => (Int32.Parse(shape.J.SA) >= enteredValue) && (Int32.Parse(shape.J.SA) <= selection.SendEnteredFloat));
                    }


                    #endregion

                    #region Pass Number

                    // Only "less than" and "greater than" in this branch apply the offset and the
                    // extra filter on shape.S. The three operators after them compare the raw
                    // stored RA.
                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "less than")
                    {
                        // This view compares zero-based and leaves out both a stored 0 (which
                        // gives -1) and EquipmentConnection shapes.
                        result = shapes.Where(shape => Int32.Parse(shape.RA) - 1 < enteredValue && Int32.Parse(shape.RA) - 1 != -1 &&
                                                                 shape.S != IxtadorShapeType.EquipmentConnection);
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "greater than")
                    {
                        result = shapes.Where(shape => Int32.Parse(shape.RA) - 1 > enteredValue && Int32.Parse(shape.RA) - 1 != -1 &&
                                                                 shape.S != IxtadorShapeType.EquipmentConnection);
                    }

                    // Equality here uses the raw RA value, not RA - 1.
                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "equal to")
                    {
                        // Entering 1 keeps shapes with a stored RA of 1 and also those with a
                        // stored 0. Entering 2 matches only a stored 2.
                        result = shapes.Where(shape => (Int32.Parse(shape.RA) == enteredValue || Int32.Parse(shape.RA) == 0 && enteredValue == 1));
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "not equal to")
                    {
                        // Entering 1 keeps every shape whose stored RA is not 1, since 0 already
                        // differs from 1.
                        result = shapes.Where(shape => (Int32.Parse(shape.RA) != enteredValue || Int32.Parse(shape.RA) == 0 && enteredValue == 1));
                    }

                    if (selection.PropertyName == "Pass Number" && selection.SelectedOperatorType == "between")
                    {
                        // Inclusive range on the raw stored RA, so the range 2 to 4 keeps stored
                        // "2" through "4". EquipmentConnection shapes are not filtered out here.
                        result = shapes.Where(shape => (Int32.Parse(shape.RA) >= enteredValue && Int32.Parse(shape.RA) <= selection.SendEnteredFloat));
                    }


                    #endregion


                    #endregion
                }

                #endregion

                // The query has not run yet. Int32.Parse failures (FormatException,
                // OverflowException, or ArgumentNullException for a null string) appear when the
                // caller enumerates, outside this try.
                return result;
            }
            catch (Exception ex)
            {
                // Writes the full exception text, including the stack trace, to debug output only.
                Debug.WriteLine("ApplyVisibilityRule:" + ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller still sees the failure.
                throw;
            }
        }
    }
}
