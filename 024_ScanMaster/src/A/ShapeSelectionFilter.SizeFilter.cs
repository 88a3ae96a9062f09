/*
 * Filters a list of shapes by comparing one numeric property with a number entered in a selection
 * view model. The method C reads the property name, the operator symbol and the entered value from
 * ShapeSelectionVM, picks a matching predicate through two nested switches, and returns a LINQ
 * query over the given list. With invert set, each operator is swapped for its complement, so the
 * result holds the shapes the plain filter would drop. A property name or operator that no case
 * lists leaves the result null.
 */
using System.Collections.Generic;
using System.Linq;
using ScanMaster.Design;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.CadForms;

namespace A
{
    partial class ShapeSelectionFilter
    {
        #region Methods

        /// <summary>
        /// Returns the shapes whose Height, Width, Length, X or Y passes the comparison chosen in
        /// selection; shapeType takes no part in the result. The query is deferred: shapes is only
        /// read when the caller enumerates the result, so items added to or removed from the list
        /// before then are seen by the filter.
        /// </summary>
        public IEnumerable<IxtadorShape> C(ShapeSelectionVM selection, IList<IxtadorShape> shapes, IxtadorShapeType shapeType, bool invert)
        {
            double value;
            // Stays null unless both the property name and the operator match a case below, and
            // the method then returns null rather than an empty sequence, so callers must check
            // for it.
            IEnumerable<IxtadorShape> ret = null;
            // The entered number is copied once into a local and captured by every lambda below,
            // so a later change to EnteredFloatValue does not alter a query that has already been
            // returned.
            value = selection.EnteredFloatValue;
            // The plain branch keeps shapes that satisfy the operator as written; the else branch
            // keeps exactly those that fail it.
            if (!invert)
            {
                // Property names are compared as ordinary C# strings, so the match is exact and
                // case-sensitive: "height" or "Height " reaches no case.
                switch (selection.PropertyName)
                {
                    case ("Height"):
                        // Operators arrive as display symbols; less-or-equal and greater-or-equal
                        // are the single characters ≤ and ≥, not the two-character forms "<=" and
                        // ">=", which match nothing here.
                        switch (selection.SelectedOperatorType)
                        {
                            // Equality is an exact double comparison, so with value 10.0 a shape
                            // of Height 9.9999999 is not selected.
                            case ("="):
                                ret = shapes.Where(shape => shape.Height == value);
                                break;
                            case ("<"):
                                // For example, with value 5 and shape heights 3, 5 and 7, "<"
                                // keeps only the shape of height 3.
                                ret = shapes.Where(shape => shape.Height < value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Height > value);
                                break;
                            case ("≤"):
                                // With the same heights 3, 5 and 7 and value 5, "≤" keeps the
                                // shapes of height 3 and 5.
                                ret = shapes.Where(shape => shape.Height <= value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Height >= value);
                                break;
                        }
                        break;
                    // Width, Length, X and Y repeat the Height pattern exactly, differing only in
                    // the property read inside each lambda.
                    case ("Width"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Width == value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Width < value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Width > value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Width <= value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Width >= value);
                                break;
                        }
                        break;
                    case ("Length"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Length == value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Length < value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Length > value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Length <= value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Length >= value);
                                break;
                        }
                        break;
                    // X and Y are compared as plain numbers like the size properties, so the same
                    // five operators select shapes by position against the entered value.
                    case ("X"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.X == value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.X < value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.X > value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.X <= value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.X >= value);
                                break;
                        }
                        break;
                    case ("Y"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Y == value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Y < value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Y > value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Y <= value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Y >= value);
                                break;
                        }
                        break;
                }
            }
            else
            {
                // In the inverted branch each operator maps to its logical complement: "=" to !=,
                // "<" to >=, ">" to <=, "≤" to >, and "≥" to <.
                switch (selection.PropertyName)
                {
                    case ("Height"):
                        switch (selection.SelectedOperatorType)
                        {
                            // Inverted "=" keeps every shape whose Height differs from the value,
                            // so with value 5 and heights 3, 5 and 7 it returns the shapes of
                            // height 3 and 7.
                            case ("="):
                                ret = shapes.Where(shape => shape.Height != value);
                                break;
                            // Inverted "<" keeps the boundary value: with value 5 and heights 3, 5
                            // and 7 it returns 5 and 7, the exact set the plain "<" left out.
                            case ("<"):
                                ret = shapes.Where(shape => shape.Height >= value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Height <= value);
                                break;
                            // Inverted "≤" drops the boundary: with value 5 and heights 3, 5 and 7
                            // only the shape of height 7 remains.
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Height > value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Height < value);
                                break;
                        }
                        break;
                    case ("Width"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Width != value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Width >= value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Width <= value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Width > value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Width < value);
                                break;
                        }
                        break;
                    case ("Length"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Length != value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Length >= value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Length <= value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Length > value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Length < value);
                                break;
                        }
                        break;
                    // Y is listed before X in this branch, but switch cases are matched by value,
                    // so their order has no effect on the result.
                    case ("Y"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.Y != value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.Y >= value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.Y <= value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.Y > value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.Y < value);
                                break;
                        }
                        break;
                    case ("X"):
                        switch (selection.SelectedOperatorType)
                        {
                            case ("="):
                                ret = shapes.Where(shape => shape.X != value);
                                break;
                            case ("<"):
                                ret = shapes.Where(shape => shape.X >= value);
                                break;
                            case (">"):
                                ret = shapes.Where(shape => shape.X <= value);
                                break;
                            case ("≤"):
                                ret = shapes.Where(shape => shape.X > value);
                                break;
                            case ("≥"):
                                ret = shapes.Where(shape => shape.X < value);
                                break;
                        }
                        break;
                }
            }
            // The caller receives either the deferred query built above or null; nothing has been
            // enumerated yet, so every pass over the result re-reads the list and re-runs the
            // chosen comparison.
            return ret;
        }
        #endregion
    }
}
